using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Utilities;
using Xunit;

namespace RENVEVEL.Tests
{
    public class IniAndWordTests
    {
        [Fact]
        public void ValuesOfEachKindAreSavedAndReadBackByANewInstance()
        {
            var ini = TestIni.Use();
            ini.WriteValue("COMMON", "name", "アラーム,1");
            ini.WriteBoolValue("COMMON", "IsMute", true);
            ini.WriteIntValue("COMMON", "CountryLanguage", 3);
            ini.WriteDoubleValue("COMMON", "Width", 212.5);
            ini.WriteHexValue("ALARM01", "Color", 0x1F, 4);
            Assert.True(ini.SaveINI(false));

            var again = new IniFileOperation(ini.IniFileName);
            Assert.Equal("アラーム,1", again.ReadValue("COMMON", "name"));
            Assert.True(again.ReadBoolValue("COMMON", "IsMute", false));
            Assert.Equal(3, again.ReadIntValue("COMMON", "CountryLanguage"));
            Assert.Equal(212.5, again.ReadDoubleValue("COMMON", "Width"));
            Assert.Equal("0x001F", again.ReadValue("ALARM01", "Color"));
            Assert.Equal(0x1F, again.ReadHexValue("ALARM01", "Color"));
            // a missing key or section gives the default
            Assert.Equal("def", again.ReadValue("COMMON", "nothing", "def"));
            Assert.Equal(7, again.ReadIntValue("NOSECTION", "x", 7));
            Assert.False(again.IsExistKey("COMMON", "nothing"));
        }

        [Fact]
        public void AShiftJisFileIsRead()
        {
            string path = TestIni.NewPath();
            File.WriteAllBytes(path, Encoding.GetEncoding(932).GetBytes("[ALARM01]\r\nname=目覚まし\r\n"));

            var ini = new IniFileOperation(path);

            Assert.Equal("目覚まし", ini.ReadValue("ALARM01", "name"));
        }

        [Fact]
        public void AKeyIsRenamedAndAnotherDeleted()
        {
            var ini = TestIni.Use("[ALARM01]\r\nSelectTab=2\r\nALM01=a\r\nALM02=b\r\n");

            ini.ModifyKeyName("ALARM01", "ALM02", "ALM03");
            ini.DeleteKey("ALARM01", "SelectTab");
            ini.SaveINI(false);

            var again = new IniFileOperation(ini.IniFileName);
            Assert.False(again.IsExistKey("ALARM01", "SelectTab"));
            Assert.False(again.IsExistKey("ALARM01", "ALM02"));
            Assert.Equal("b", again.ReadValue("ALARM01", "ALM03"));
            Assert.Equal("a", again.ReadValue("ALARM01", "ALM01"));
        }

        [Fact]
        public void GetWordFollowsTheLanguageOfTheIni()
        {
            TestIni.Use("[COMMON]\r\nCountryLanguage=1\r\n");
            Country.Lang = Country.Language.None;
            try
            {
                Country.Init();

                Assert.Equal("Exit", Country.GetWord("終了"));
                Assert.Equal("表にない語", Country.GetWord("表にない語"));
            }
            finally
            {
                Country.Lang = Country.Language.Jp;
            }
        }

        // 年の値: 1111 毎年, 22 毎月, 33 毎月月末, 2000年以降は日付, 1 日付なし
        [Theory]
        [InlineData(1111, "EveryYear03/10Day")]
        [InlineData(22, "EveryMon10Day")]
        [InlineData(33, "EveryMonEndOfMon")]
        [InlineData(2025, "03-10-2025(Mon)")]
        [InlineData(1, "")]
        public void YmdStringFollowsTheYearCode(int year, string expected)
        {
            TestIni.Use("[COMMON]\r\nCountryLanguage=1\r\n");
            Country.Lang = Country.Language.None;
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                Country.Init();

                Assert.Equal(expected, Country.GetYmdString(new DateTime(year, 3, 10, 7, 0, 0)));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
                Country.Lang = Country.Language.Jp;
            }
        }

        [Fact]
        public void DateLineOfAnUnsetLanguageHasOneWeekday()
        {
            // CountryLanguage 6 (None) is read as Japanese; the user pattern (with its own weekday) is not used
            Country.Lang = Country.Language.None;
            Country.YmdFormat = Country.DateFormat.Country;
            Country.YmdFormatStr = "yyyy/MM/dd (ddd)";
            try
            {
                string ymd = Country.GetFullCountryYmdString(new DateTime(2025, 3, 10), "(", ")");

                Assert.Equal(1, ymd.Count(c => c == '('));
                Assert.StartsWith("2025", ymd);
            }
            finally
            {
                Country.Lang = Country.Language.Jp;
            }
        }
    }
}
