using System.Globalization;
using Xunit;

namespace RENVEVEL.Tests
{
    /// <summary>issue 9 の修正のうちWPFを使わない規則</summary>
    public class SlipTests
    {
        // 設定画面の仮想hour秒・補正秒 (入力のたび) と目標値設定の3つのボックスの読み取り:
        // 空や途中の入力は0になり例外にならない、補正秒と増加値は小数を受け付ける
        [Theory]
        [InlineData("", 0, 0.0)]
        [InlineData("-", 0, 0.0)]
        [InlineData("3600", 3600, 3600.0)]
        [InlineData("1.5", 0, 1.5)]
        [InlineData("-0.25", 0, -0.25)]
        public void TypedBoxTextNeverThrows(string text, int asInt, double asDouble)
        {
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("ja-JP");
            try
            {
                Assert.Equal(asInt, CmnProc.toInt(text, true));
                Assert.Equal(asDouble, CmnProc.toDouble(text, true));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
