using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace RENVEVEL
{
    /// <summary>
    /// 共通処理 (WPFを使わない部分)
    /// </summary>
    public static partial class CmnProc
    {
        /// <summary>VTSのフォルダ (末尾に区切り文字あり)。Utilities.Loggerの初期化が読むので最初に設定する</summary>
        public static string VtsPath { get; set; } = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>設定ファイル (VTSと同じフォルダ)</summary>
        public static string VtsIniPath { get; set; } = Path.Combine(VtsPath, "VTS.ini");
        /// <summary>設定ファイル操作</summary>
        public static Utilities.IniFileOperation IniFile { get; set; } = new Utilities.IniFileOperation(VtsIniPath);
        /// <summary>アラーム履歴ファイル</summary>
        public static string AlarmHistoryFile { get; set; } = Path.Combine(VtsPath, "AlarmHistory.txt");

        /// <summary>
        /// 文字列を整数に変換する
        /// </summary>
        /// <param name="str">文字列</param>
        /// <param name="isZero">true:変換できない場合は0を返す false:例外を投げる</param>
        public static int toInt(string str, bool isZero)
        {
            if (int.TryParse(str, out int val)) return val;
            // Reached only after TryParse fails, so int.Parse is there to throw, e.g.
            // ArgumentNullException for null or FormatException.
            return isZero ? 0 : int.Parse(str);
        }

        /// <summary>
        /// 文字列を実数に変換する
        /// </summary>
        /// <param name="str">文字列</param>
        /// <param name="isZero">true:変換できない場合は0を返す false:例外を投げる</param>
        public static double toDouble(string str, bool isZero)
        {
            if (double.TryParse(str, out double val)) return val;
            // Reached only after TryParse fails, so double.Parse is there to throw.
            return isZero ? 0 : double.Parse(str);
        }

        /// <summary>
        /// 数字だけの文字列か
        /// </summary>
        /// <param name="str">文字列</param>
        /// <param name="isEmpty">空文字列の場合の戻り値</param>
        public static bool IsDigitValue(string str, bool isEmpty)
        {
            if (string.IsNullOrEmpty(str)) return isEmpty;
            foreach (char c in str)
            {
                // Only ASCII 0-9 pass, so signs, decimal points and full-width digits are
                // rejected.
                if (c < '0' || c > '9') return false;
            }
            return true;
        }

        /// <summary>
        /// 16進数の文字だけの文字列か
        /// </summary>
        public static bool IsHexValue(string str)
        {
            if (string.IsNullOrEmpty(str)) return false;
            foreach (char c in str)
            {
                // Accepts 0-9, a-f and A-F.
                if (!Uri.IsHexDigit(c)) return false;
            }
            return true;
        }

        /// <summary>
        /// 繰り返しの日付か (年が 1111:毎年 22:毎月 33:毎月月末)
        /// </summary>
        /// <param name="dt">アラーム日時</param>
        /// <returns>true:繰り返し false:日付指定(2000年以降)または日付なし(1年)</returns>
        public static bool IsEvery(DateTime dt)
        {
            return dt.Year == 1111 || dt.Year == 22 || dt.Year == 33;
        }

        /// <summary>
        /// 日付が存在するか調べ、存在しなければ存在する日付に補正する (例: 平年の2/29は2/28)
        /// </summary>
        /// <param name="y">年 (1..9999に補正)</param>
        /// <param name="m">月 (1..12に補正)</param>
        /// <param name="d">日 (1..月末日に補正)</param>
        /// <returns>true:存在する日付 false:補正した</returns>
        public static bool CheckDate(ref int y, ref int m, ref int d)
        {
            int y0 = y, m0 = m, d0 = d;
            y = Math.Min(Math.Max(y, 1), 9999);
            m = Math.Min(Math.Max(m, 1), 12);
            // DaysInMonth uses the already clamped y and m, so it cannot throw. Example: 2023/2/29
            // becomes 2023/2/28 and returns false.
            d = Math.Min(Math.Max(d, 1), DateTime.DaysInMonth(y, m));
            return y == y0 && m == m0 && d == d0;
        }

        /// <summary>
        /// 文字列を日時に変換する ("yyyyMMdd" または DateTime.ToString() の形式)
        /// </summary>
        /// <param name="str">文字列</param>
        /// <returns>日時 (変換できない場合は本日)</returns>
        public static DateTime GetDateTime(string str)
        {
            str = (str ?? "").Trim();
            // The exact format is tried first so "20240101" is read as a date. The fallback parses
            // with the current culture.
            if (DateTime.TryParseExact(str, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dt)) return dt;
            if (DateTime.TryParse(str, out dt)) return dt;
            // Midnight today.
            return DateTime.Now.Date;
        }

        /// <summary>
        /// 前日にする (月・年をまたぐ)
        /// </summary>
        /// <param name="y">年</param>
        /// <param name="m">月</param>
        /// <param name="d">日</param>
        public static void GetZenjitu(ref int y, ref int m, ref int d)
        {
            // Throws for an invalid date and for 0001/01/01.
            DateTime dt = new DateTime(y, m, d).AddDays(-1);
            y = dt.Year;
            m = dt.Month;
            d = dt.Day;
        }

        /// <summary>祝日一覧 ("yyyy-MM-dd,名称" 日付順)。AddSyukujituListで追加する</summary>
        public static List<string> SyukujituList { get; } = new List<string>();

        /// <summary>
        /// 祝日一覧に fromYear年から toYear年まで (両端を含む) の祝日・振替休日・国民の休日を追加する
        /// 一覧は消さずに追加する (既にある日は追加しない)。追加後は日付順に並べ直す
        /// </summary>
        /// <param name="fromYear">開始年</param>
        /// <param name="toYear">終了年</param>
        public static void AddSyukujituList(int fromYear, int toYear)
        {
            // 祝日法の施行 (1948/07/20) 以降
            for (int y = Math.Max(fromYear, 1948); y <= Math.Min(toYear, 9999); y++)
            {
                // Later Add calls on the same date overwrite the earlier name.
                var hol = new SortedDictionary<DateTime, string>();
                void Add(int m, int d, string name) { hol[new DateTime(y, m, d)] = name; }
                // 第n月曜日 (ハッピーマンデー)
                int Monday(int m, int n) { return 1 + (8 - (int)new DateTime(y, m, 1).DayOfWeek) % 7 + (n - 1) * 7; }
                // 春分・秋分の日 (近似式)
                int Equinox(double c1900, double c1980, double c2100)
                {
                    if (y < 1980) return (int)(c1900 + 0.242194 * (y - 1980) - (y - 1983) / 4);
                    // Integer division and the (int) cast truncate. For 2024 with c1980 20.8431:
                    // 20.8431 + 10.6565 - 11 = 20.4996, which is March 20.
                    return (int)((y < 2100 ? c1980 : c2100) + 0.242194 * (y - 1980) - (y - 1980) / 4);
                }

                Add(1, 1, "元日");
                if (y >= 2000) Add(1, Monday(1, 2), "成人の日"); else Add(1, 15, "成人の日");
                if (y >= 1967) Add(2, 11, "建国記念の日");
                if (y >= 2020) Add(2, 23, "天皇誕生日");
                Add(3, Equinox(20.8357, 20.8431, 21.8510), "春分の日");
                Add(4, 29, y >= 2007 ? "昭和の日" : y >= 1989 ? "みどりの日" : "天皇誕生日");
                Add(5, 3, "憲法記念日");
                if (y >= 2007) Add(5, 4, "みどりの日");
                Add(5, 5, "こどもの日");
                if (y == 2020) Add(7, 23, "海の日"); else if (y == 2021) Add(7, 22, "海の日");
                else if (y >= 2003) Add(7, Monday(7, 3), "海の日"); else if (y >= 1996) Add(7, 20, "海の日");
                if (y == 2020) Add(8, 10, "山の日"); else if (y == 2021) Add(8, 8, "山の日"); else if (y >= 2016) Add(8, 11, "山の日");
                if (y >= 2003) Add(9, Monday(9, 3), "敬老の日"); else if (y >= 1966) Add(9, 15, "敬老の日");
                Add(9, Equinox(23.2588, 23.2488, 24.2488), "秋分の日");
                if (y == 2020) Add(7, 24, "スポーツの日"); else if (y == 2021) Add(7, 23, "スポーツの日");
                else if (y >= 2000) Add(10, Monday(10, 2), y >= 2020 ? "スポーツの日" : "体育の日"); else if (y >= 1966) Add(10, 10, "体育の日");
                Add(11, 3, "文化の日");
                Add(11, 23, "勤労感謝の日");
                if (y >= 1989 && y <= 2018) Add(12, 23, "天皇誕生日");
                // 特別法による休日 (祝日扱い)
                if (y == 1959) Add(4, 10, "皇太子明仁親王の結婚の儀");
                if (y == 1989) Add(2, 24, "昭和天皇の大喪の礼");
                if (y == 1990) Add(11, 12, "即位礼正殿の儀");
                if (y == 1993) Add(6, 9, "皇太子徳仁親王の結婚の儀");
                if (y == 2019) { Add(5, 1, "天皇の即位の日"); Add(10, 22, "即位礼正殿の儀"); }

                // This copy is needed because adding to hol while enumerating its keys would
                // throw. It also keeps both loops over the statutory days only, without substitute
                // days.
                var syuku = new List<DateTime>(hol.Keys);
                foreach (DateTime day in syuku)
                {
                    // 振替休日 (1973/04/12以降): 日曜の祝日の翌日。2007年以降は祝日でない最も近い日
                    if (day.DayOfWeek != DayOfWeek.Sunday || day < new DateTime(1973, 4, 12)) continue;
                    DateTime next = day.AddDays(1);
                    while (y >= 2007 && hol.ContainsKey(next)) next = next.AddDays(1);
                    if (!hol.ContainsKey(next)) hol[next] = "振替休日";
                }
                foreach (DateTime day in syuku)
                {
                    // 国民の休日 (1986年以降): 前日と翌日が祝日の日 (日曜・休日を除く)
                    DateTime mid = day.AddDays(1);
                    // This runs after the substitute loop, so a day already marked as a substitute
                    // is never renamed.
                    if (y >= 1986 && syuku.Contains(day.AddDays(2)) && !hol.ContainsKey(mid) && mid.DayOfWeek != DayOfWeek.Sunday) hol[mid] = "国民の休日";
                }
                foreach (var kv in hol)
                {
                    // The clamp to 1948 still admits the early part of 1948, which this filters
                    // out.
                    if (kv.Key < new DateTime(1948, 7, 20)) continue;
                    string s = kv.Key.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + "," + kv.Value;
                    // An entry is skipped only when the whole "date,name" line matches, so
                    // repeated calls for the same years add nothing.
                    if (!SyukujituList.Contains(s)) SyukujituList.Add(s);
                }
            }
            // Lines start with a fixed-width yyyy-MM-dd, so ordinal order is date order.
            SyukujituList.Sort(string.CompareOrdinal);
        }

        /// <summary>
        /// 祝日一覧にある日か
        /// </summary>
        public static bool IsSyukujitu(DateTime day)
        {
            // The trailing comma anchors the match to the whole date field.
            string ymd = day.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + ",";
            return SyukujituList.Exists(s => s.StartsWith(ymd, StringComparison.Ordinal));
        }

        /// <summary>
        /// アラームが鳴る日か。アラーム日時の年で決まる: 2000以降 その日、1111 毎年その月日、22 毎月その日、33 毎月末日、
        /// それ以外 (日付なし) は曜日マスク (bit0 日曜..bit6 土曜、祝日はbit7)
        /// </summary>
        public static bool IsAlarmDay(DateTime alarm, int dayOfWeek, DateTime day)
        {
            if (alarm.Year >= 2000) return day.Date == alarm.Date;
            if (alarm.Year == 1111) return day.Month == alarm.Month && day.Day == alarm.Day;
            if (alarm.Year == 22) return day.Day == alarm.Day;
            if (alarm.Year == 33) return day.Day == DateTime.DaysInMonth(day.Year, day.Month);
            // A holiday checks bit7 instead of its weekday bit, e.g. mask 0x3E (Mon-Fri) does not
            // ring on a Monday holiday unless 0x80 is set.
            int bit = IsSyukujitu(day) ? 7 : (int)day.DayOfWeek;
            return (dayOfWeek & (1 << bit)) != 0;
        }

        /// <summary>
        /// 時分アラーム: 前回の確認 (prev) より後、今回 (now) までに、鳴る日のアラーム時刻が来たか
        /// </summary>
        public static bool IsAlarmDue(DateTime alarm, int dayOfWeek, DateTime prev, DateTime now)
        {
            // Every date from prev to now is checked, so a gap across midnight still catches a
            // time on the earlier day. It returns true at most once per call.
            for (DateTime day = prev.Date; day <= now.Date; day = day.AddDays(1))
            {
                DateTime t = day + alarm.TimeOfDay;
                if (prev < t && t <= now && IsAlarmDay(alarm, dayOfWeek, day)) return true;
            }
            return false;
        }

        /// <summary>
        /// 毎時アラーム: 前回の確認 (prev) より後、今回 (now) までに毎時のその分秒が来たか
        /// </summary>
        public static bool IsMaijiDue(DateTime alarm, DateTime prev, DateTime now)
        {
            // Starts at prev's whole hour. Example: prev 10:59:59, now 11:00:30 and alarm at
            // minute 00, second 10 gives 11:00:10, which is due.
            for (DateTime hour = prev.Date.AddHours(prev.Hour); hour <= now; hour = hour.AddHours(1))
            {
                DateTime t = hour.AddMinutes(alarm.Minute).AddSeconds(alarm.Second);
                if (prev < t && t <= now) return true;
            }
            return false;
        }

        /// <summary>
        /// タイマー: 終了時刻に達したか。まだ鳴らしていない (isCoolTimeOK) 動作中のタイマーが対象。
        /// 画面側が終了時に先に止めたタイマーも、終了から2秒以内なら鳴らす
        /// </summary>
        public static bool IsTimerEnd(bool timerActive, bool isCoolTimeOK, DateTime end, DateTime now)
        {
            // An end before year 2000 never fires, and isCoolTimeOK stops a second ring for the
            // same end.
            return isCoolTimeOK && end.Year >= 2000 && end <= now && (timerActive || (now - end).TotalSeconds < 2);
        }

        /// <summary>
        /// くり返しタイマーの次の終了時刻: 終了時刻 (end) から同じ長さ (span) ずつ進めた、今 (now) より後の最初の時刻。
        /// 止まっていた間に過ぎた回は鳴らさない
        /// </summary>
        public static DateTime NextTimerEnd(DateTime end, TimeSpan span, DateTime now)
        {
            // Example: end 10:00, span 30 min, now 11:10 gives skip = 70/30 = 2, so the result is
            // 11:30. When now equals end the next end is end+span. A span of zero or less gives
            // skip 0.
            long skip = span.Ticks > 0 && now > end ? (now - end).Ticks / span.Ticks : 0;
            return end + new TimeSpan(span.Ticks * (skip + 1));
        }

        /// <summary>
        /// アラーム履歴の1行 (page,index,ページ名,種類,名前,yyyy,MM,dd,HH,mm,ss,@VTS70@)。ページなし (クイックタイマー等) は page 99
        /// </summary>
        public static string GetAlarmHistoryLine(int page, int index, string pageName, string type, string name, DateTime dt)
        {
            // Commas in names become full-width commas so the field count stays fixed. The date
            // fills six comma-separated fields.
            return string.Join(",", page, index, (pageName ?? "").Replace(",", "，"), type, (name ?? "").Replace(",", "，"),
                dt.ToString("yyyy,MM,dd,HH,mm,ss", CultureInfo.InvariantCulture), "@VTS70@");
        }

        /// <summary>
        /// バージョン文字列を比較する (数字を.で区切った形式。部分ごとに数として比べるので 2.10 は 2.9 より新しい。足りない部分は0)
        /// </summary>
        /// <returns>1:aが新しい 0:同じ -1:aが古い null:どちらかが数字と.の形式でない</returns>
        public static int? CompareVersion(string a, string b)
        {
            string[] pa = (a ?? "").Trim().Split('.'), pb = (b ?? "").Trim().Split('.');
            // Empty text or an empty part such as "1..2" fails IsDigitValue and returns null.
            if (!Array.TrueForAll(pa, p => IsDigitValue(p, false)) || !Array.TrueForAll(pb, p => IsDigitValue(p, false))) return null;
            for (int i = 0; i < Math.Max(pa.Length, pb.Length); i++)
            {
                // 先頭の0を除き、桁数が多い方・同じ桁数なら文字順で大きい方が新しい (桁あふれしない)
                string x = i < pa.Length ? pa[i].TrimStart('0') : "", y = i < pb.Length ? pb[i].TrimStart('0') : "";
                // Comparing length first avoids parsing, so there is no overflow. "2.10" vs "2.9"
                // gives 1, "2.08" vs "2.8" gives 0, and "2" vs "2.0" gives 0.
                int c = x.Length != y.Length ? x.Length.CompareTo(y.Length) : string.CompareOrdinal(x, y);
                if (c != 0) return Math.Sign(c);
            }
            return 0;
        }
    }
}
