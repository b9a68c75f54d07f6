using System.Globalization;
using Xunit;

namespace RENVEVEL.Tests
{
    /// <summary>issue 9 の修正のうちWPFを使わない規則</summary>
    public class SlipTests
    {
        // 設定画面の補正秒 (入力のたび) と目標値設定の増加値の読み取り: 空の入力は0になり例外にならず、小数を受け付ける
        [Theory]
        [InlineData("", 0.0)]
        [InlineData("1.5", 1.5)]
        public void TypedBoxTextNeverThrows(string text, double expected)
        {
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("ja-JP");
            try
            {
                Assert.Equal(expected, CmnProc.toDouble(text, true));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
