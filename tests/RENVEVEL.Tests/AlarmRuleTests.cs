/*
 * Checks CmnProc's alarm-timing helpers against fixed dates. It covers which days a year code and
 * day mask select, when a daily or hourly alarm is due between two checks, and when a timer ends.
 * It also checks where a repeating timer's next end falls and how a history line splits into
 * columns. Each due check takes the previous and current check times, so an alarm rings once only
 * if its time lies inside one such window.
 */
using System;
using Xunit;

namespace RENVEVEL.Tests
{
    /// <summary>アラームが鳴る時の規則 (MainWindow.CheckAlarmが使う)</summary>
    public class AlarmRuleTests
    {
        /// <summary>
        /// Weekday sets all eight bits and MonToFri sets bits 1 to 5; the holiday variant adds bit
        /// 7, which the case comment below names for holidays.
        /// </summary>
        const int Weekday = 0xFF, MonToFri = 0b0011_1110, MonToFriAndHoliday = 0b1011_1110;

        /// <summary>
        /// Year code 33 means month end: 2025-02-28 is the last day of February, but in 2024
        /// February runs to the 29th, so the 28th does not match.
        /// </summary>
        [Theory]
        [InlineData(2025, 3, 10, 0, "2025-03-10", true)]       // 日付指定: その日だけ
        [InlineData(2025, 3, 10, 0, "2026-03-10", false)]
        [InlineData(1111, 3, 10, 0, "2027-03-10", true)]       // 毎年その月日
        [InlineData(1111, 3, 10, 0, "2027-04-10", false)]
        [InlineData(22, 1, 10, 0, "2027-04-10", true)]         // 毎月その日
        [InlineData(22, 1, 10, 0, "2027-04-11", false)]
        [InlineData(33, 1, 1, 0, "2025-02-28", true)]          // 毎月月末
        [InlineData(33, 1, 1, 0, "2024-02-28", false)]
        [InlineData(1, 1, 1, MonToFri, "2025-03-10", true)]    // 日付なし: 月曜
        [InlineData(1, 1, 1, MonToFri, "2025-03-09", false)]   // 日曜
        [InlineData(1, 1, 1, MonToFri, "2025-02-24", false)]   // 月曜でも祝日 (振替休日) はbit7
        [InlineData(1, 1, 1, MonToFriAndHoliday, "2025-02-24", true)]
        public void AlarmDayFollowsTheYearCode(int year, int month, int day, int dayOfWeek, string date, bool expected)
        {
            // The 2025 holiday list is needed for the substitute-holiday cases; adding it again
            // for every case does not duplicate entries.
            CmnProc.AddSyukujituList(2025, 2025);
            var alarm = new DateTime(year, month, day, 7, 0, 0);
            Assert.Equal(expected, CmnProc.IsAlarmDay(alarm, dayOfWeek, DateTime.Parse(date)));
        }

        [Fact]
        public void AlarmRingsOnceWhenItsTimeIsPassed()
        {
            var alarm = new DateTime(1, 1, 1, 7, 0, 0);
            var before = new DateTime(2025, 3, 10, 6, 59, 59, 500);
            var at = new DateTime(2025, 3, 10, 7, 0, 0, 200);
            // 7:00 lies between 6:59:59.5 and 7:00:00.2, so the alarm is due; the next window
            // starts at 7:00:00.2, already past 7:00.
            Assert.True(CmnProc.IsAlarmDue(alarm, MonToFri, before, at));
            Assert.False(CmnProc.IsAlarmDue(alarm, MonToFri, at, at.AddSeconds(1)));   // 次の確認では鳴らない
            // 仮想時刻のように1回で何秒も進んでも、通り過ぎた時刻で鳴る
            Assert.True(CmnProc.IsAlarmDue(alarm, Weekday, before.AddMinutes(-1), at.AddMinutes(1)));
        }

        [Fact]
        public void HourlyAlarmRingsAtItsMinuteAndSecondOfEveryHour()
        {
            var alarm = new DateTime(1, 1, 1, 0, 30, 15);
            // Only minute and second count. 13:30:14.9 to 13:30:15.1 spans :30:15, a window that
            // starts exactly at 13:30:15 does not ring again, and minute 31 never matches.
            Assert.True(CmnProc.IsMaijiDue(alarm, new DateTime(2025, 3, 10, 13, 30, 14, 900), new DateTime(2025, 3, 10, 13, 30, 15, 100)));
            Assert.False(CmnProc.IsMaijiDue(alarm, new DateTime(2025, 3, 10, 13, 30, 15), new DateTime(2025, 3, 10, 13, 30, 16)));
            Assert.False(CmnProc.IsMaijiDue(alarm, new DateTime(2025, 3, 10, 13, 31, 14), new DateTime(2025, 3, 10, 13, 31, 15)));
        }

        [Fact]
        public void TimerEndsOnceAtItsEndTime()
        {
            var end = new DateTime(2025, 3, 10, 10, 18, 30);
            // With both flags true the timer ends once now passes end, and with the second flag
            // false it never ends. With only the second true it ends just after end but not five
            // minutes later, and an end in year 1 never ends.
            Assert.False(CmnProc.IsTimerEnd(true, true, end, end.AddSeconds(-1)));   // まだ
            Assert.True(CmnProc.IsTimerEnd(true, true, end, end.AddMilliseconds(100)));
            Assert.False(CmnProc.IsTimerEnd(true, false, end, end.AddSeconds(1)));   // 鳴らした後
            Assert.True(CmnProc.IsTimerEnd(false, true, end, end.AddSeconds(1)));    // 画面が終了時に先に止めた
            Assert.False(CmnProc.IsTimerEnd(false, true, end, end.AddMinutes(5)));   // 止めたタイマー
            Assert.False(CmnProc.IsTimerEnd(true, true, new DateTime(1, 1, 1, 10, 18, 30), end));  // 停止で日付なし
        }

        [Fact]
        public void RepeatingTimerStartedLateRingsOnceAndGoesToTheNextEndAfterNow()
        {
            var end = new DateTime(2025, 3, 10, 10, 0, 0);
            var span = TimeSpan.FromMinutes(30);
            Assert.Equal(end.AddMinutes(30), CmnProc.NextTimerEnd(end, span, end.AddSeconds(1)));   // 時間どおり
            // 8時間遅れて起動: 過ぎた16回は鳴らさず、次の終了は今より後
            DateTime next = CmnProc.NextTimerEnd(end, span, end.AddHours(8).AddMinutes(10));
            Assert.Equal(end.AddHours(8).AddMinutes(30), next);
            Assert.False(CmnProc.IsTimerEnd(true, true, next, end.AddHours(8).AddMinutes(10).AddSeconds(1)));
            Assert.Equal(end.AddHours(8).AddMinutes(30), CmnProc.NextTimerEnd(end, span, end.AddHours(8)));  // ちょうど終了時刻
        }

        [Fact]
        public void HistoryLineIsReadBackAsGenericDlgReadsIt()
        {
            // The page name and alarm name contain commas, yet the asserts read fixed columns, so
            // the line must keep those commas from adding columns.
            string line = CmnProc.GetAlarmHistoryLine(2, 31, "セット,3", "毎時アラーム", "朝,会", new DateTime(2025, 3, 10, 7, 5, 9));

            // GenericDlg.SetAlarmHistory: カンマで分け、0 ページ 1 番号 2 ページ名 3 種類 4 名前 5-7 年月日 8-10 時分秒、最後が@VTS70@
            string[] cols = line.Split(',');
            Assert.Equal("@VTS70@", cols[cols.Length - 1]);
            Assert.Equal(2, CmnProc.toInt(cols[0], true));
            Assert.Equal(31, CmnProc.toInt(cols[1], true));
            Assert.Equal("毎時アラーム", cols[3]);
            Assert.Equal(new DateTime(2025, 3, 10), new DateTime(int.Parse(cols[5]), int.Parse(cols[6]), int.Parse(cols[7])));
            Assert.Equal("07:05:09", $"{cols[8]}:{cols[9]}:{cols[10]}");
        }
    }
}
