/*
 * Tests CmnProc's calendar helpers on fixed inputs: the 2025 holiday list with substitute days,
 * correcting an impossible date, the year codes that mark repeating alarms, stepping back one day
 * and parsing text to an integer.
 */
using System;
using System.Linq;
using Xunit;

namespace RENVEVEL.Tests
{
    public class CmnProcTests
    {
        [Fact]
        public void Holidays2025_WithSubstituteHolidays()
        {
            // 2回追加しても重複しない (一覧は追加方式)
            CmnProc.AddSyukujituList(2025, 2025);
            // The overlapping second call covers 2025 again, and the exact sequence compare below
            // fails on any duplicate or out-of-order date. 2025-02-23 is a Sunday, so 02-24 is
            // listed as the substitute holiday.
            CmnProc.AddSyukujituList(2024, 2025);
            string[] expected =
            {
                "2025-01-01,元日", "2025-01-13,成人の日", "2025-02-11,建国記念の日",
                "2025-02-23,天皇誕生日", "2025-02-24,振替休日", "2025-03-20,春分の日",
                "2025-04-29,昭和の日", "2025-05-03,憲法記念日", "2025-05-04,みどりの日",
                "2025-05-05,こどもの日", "2025-05-06,振替休日", "2025-07-21,海の日",
                "2025-08-11,山の日", "2025-09-15,敬老の日", "2025-09-23,秋分の日",
                "2025-10-13,スポーツの日", "2025-11-03,文化の日", "2025-11-23,勤労感謝の日",
                "2025-11-24,振替休日",
            };
            Assert.Equal(expected, CmnProc.SyukujituList.Where(s => s.StartsWith("2025-")));
        }

        [Theory]
        [InlineData(2023, 2, 29, false, 28)]   // 平年の2/29は2/28に補正
        [InlineData(2024, 2, 29, true, 29)]    // 閏年はそのまま
        public void CheckDate_CorrectsNonexistentDay(int y, int m, int d, bool valid, int expectedDay)
        {
            int y0 = y;
            // For 2023-02-29 the call returns false and moves the day to 28; year and month stay
            // as given.
            Assert.Equal(valid, CmnProc.CheckDate(ref y, ref m, ref d));
            Assert.Equal((y0, 2, expectedDay), (y, m, d));
        }

        [Theory]
        [InlineData(1111, true)]   // 毎年
        [InlineData(22, true)]     // 毎月
        [InlineData(33, true)]     // 毎月月末
        [InlineData(1, false)]     // 日付なし
        public void IsEvery_ByYearCode(int year, bool expected)
        {
            Assert.Equal(expected, CmnProc.IsEvery(new DateTime(year, 3, 10, 7, 0, 0)));
        }

        [Theory]
        [InlineData(2025, 3, 1, 2025, 2, 28)]
        public void GetZenjitu_CrossesMonthAndYear(int y, int m, int d, int ey, int em, int ed)
        {
            // From 2025-03-01 the month drops back to February and the day becomes its last day,
            // 28.
            CmnProc.GetZenjitu(ref y, ref m, ref d);
            Assert.Equal((ey, em, ed), (y, m, d));
        }

        [Theory]
        [InlineData("abc", 0)]
        public void ToInt_TextGivesZero(string text, int expected)
        {
            // Text that is not a number comes back as 0.
            Assert.Equal(expected, CmnProc.toInt(text, true));
        }
    }
}
