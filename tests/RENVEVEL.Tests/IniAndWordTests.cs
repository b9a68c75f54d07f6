/*
 * Exercises IniFileOperation, the logger and the Country text helpers through real files. Each INI
 * check writes through one instance and saves with SaveINI(false). A new instance on the same path
 * then reads the values back, so a value passes only if it reached the file. Logger, Country and
 * CurrentCulture settings are static, so the checks that change them put them back in a finally
 * block.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading;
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
            // The 4 sets the digit count: 0x1F is stored as "0x001F" and read back as 31 by
            // ReadHexValue.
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
            // The file holds raw code page 932 bytes with no byte-order mark, so reading "目覚まし"
            // back shows the reader handles that encoding.
            File.WriteAllBytes(path, Encoding.GetEncoding(932).GetBytes("[ALARM01]\r\nname=目覚まし\r\n"));

            var ini = new IniFileOperation(path);

            Assert.Equal("目覚まし", ini.ReadValue("ALARM01", "name"));
        }

        [Fact]
        public void AKeyIsRenamedAndAnotherDeleted()
        {
            var ini = TestIni.Use("[ALARM01]\r\nSelectTab=2\r\nALM01=a\r\nALM02=b\r\n");

            // Renaming keeps the value: ALM02's "b" ends up under ALM03, and ALM01 is untouched.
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
        public void SectionsAreWrittenRenamedAndDeletedByTheirNameWithOrWithoutBrackets()
        {
            var ini = TestIni.Use("[ALARM01]\r\nALM01=a\r\n[ALARM02]\r\nALM01=b\r\n[ALARM03]\r\nALM01=c\r\n");

            // WriteValue and DeleteSection accept bracketed names, and the sections are later
            // found by their bare names.
            Assert.True(ini.WriteValue("[ALARM04]", "ALM01", "d"));
            ini.DeleteSection("[ALARM03]");
            // the new name is taken: the rename fails and the old section stays
            Assert.False(ini.ModifySectionName("ALARM01", "ALARM02"));
            ini.SaveINI(false);

            var again = new IniFileOperation(ini.IniFileName);
            Assert.Equal("d", again.ReadValue("ALARM04", "ALM01"));
            Assert.False(again.IsExistSection("ALARM03"));
            Assert.Equal("a", again.ReadValue("ALARM01", "ALM01"));
            Assert.Equal("b", again.ReadValue("ALARM02", "ALM01"));
        }

        [Fact]
        public void AnIniThatCouldNotBeReadIsNotOverwritten()
        {
            string path = TestIni.NewPath();
            File.WriteAllText(path, "[COMMON]\r\nCountryLanguage=3\r\n", Encoding.UTF8);
            IniFileOperation ini;
            // FileShare.None keeps the constructor from reading the file. The lock is released
            // before SaveINI, so its false result comes from the failed read, and the original
            // text is still there.
            using (File.Open(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            {
                ini = new IniFileOperation(path);
            }

            Assert.False(ini.SaveINI(false));
            Assert.Contains("CountryLanguage=3", File.ReadAllText(path));
        }

        [Fact]
        public void AFullLogIsArchivedBesideItWithNoLineLost()
        {
            string dir = Path.GetDirectoryName(TestIni.NewPath());
            string logFile = Utilities.Logger.LogFile;
            int lineMax = Utilities.Logger.LogLineMax;
            Utilities.Logger.LogFile = Path.Combine(dir, "VTS.log");
            Utilities.Logger.Init(true, false, 3);
            try
            {
                // Archiving runs in the background, so the check waits up to 5000 ms for one
                // VTSLOG_*.zip and for the .tmp file to be gone.
                for (int i = 0; i < 5; i++) Utilities.Logger.LogWrite("", 0, "line {0}", i);
                // the log is moved aside to VTS.log.tmp while it is archived
                Assert.True(SpinWait.SpinUntil(() => Directory.GetFiles(dir, "VTSLOG_*.zip").Length == 1
                    && !File.Exists(Utilities.Logger.LogFile + ".tmp"), 5000));

                // Lines left in the live log plus lines in every zip entry must total exactly 5,
                // so none is lost or written twice while the file is moved aside; a missing log
                // counts as 0.
                int lines = File.Exists(Utilities.Logger.LogFile) ? File.ReadAllLines(Utilities.Logger.LogFile).Length : 0;
                using (var zip = ZipFile.OpenRead(Directory.GetFiles(dir, "VTSLOG_*.zip")[0]))
                {
                    foreach (var entry in zip.Entries)
                        using (var reader = new StreamReader(entry.Open()))
                            lines += reader.ReadToEnd().Split('\n', StringSplitOptions.RemoveEmptyEntries).Length;
                }
                Assert.Equal(5, lines);
            }
            finally
            {
                Utilities.Logger.LogFile = logFile;
                Utilities.Logger.LogLineMax = lineMax;
            }
        }

        [Fact]
        public void GetWordFollowsTheLanguageOfTheIni()
        {
            TestIni.Use("[COMMON]\r\nCountryLanguage=1\r\n");
            Country.Lang = Country.Language.None;
            try
            {
                // With Lang set to None, Init takes CountryLanguage=1 from the INI, and a word
                // missing from the table comes back unchanged.
                Country.Init();

                Assert.Equal("Exit", Country.GetWord("終了"));
                Assert.Equal("表にない語", Country.GetWord("表にない語"));

                // the Korean past-date prompt asks whether to move the alarm to next year
                Country.Lang = Country.Language.Kor;
                Country.Init();
                // The Korean text must end in an ASCII "?", not the full-width one in the Japanese
                // key.
                Assert.EndsWith("?", Country.GetWord("過去の日付が指定されています\r\n次年の同日に再設定しますか？"));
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
            // Invariant culture keeps the weekday as "Mon" on any machine; year code 1 gives an
            // empty string.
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
                // Exactly one "(" shows the weekday appears once, and the line still starts with
                // the year.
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
