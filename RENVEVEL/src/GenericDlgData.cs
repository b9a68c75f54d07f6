/*
 * Holds the data behind a shared dialog that can show an alarm history, holiday tables, Japanese
 * and Western year tables, world times, a calendar or an alarm search, each with its own
 * Visibility flag that starts out collapsed. The label strings are looked up through
 * Country.GetWord in SetString, which the constructor runs. SetString then raises PropertyChanged
 * for every label, so bound text follows a later change of language. The table lists, Visibility
 * flags, Page and year strings are plain auto-properties that raise no notification from this
 * class. The nested row types RekiData and SyukujituData read the "GridStatic" style from
 * Application.Current when they are created, so they can only be built while a WPF application
 * that defines that resource is running.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace RENVEVEL
{
    /// <summary>
    /// GenericDlgDataのデータ構造
    /// </summary>
    public class GenericDlgData : INotifyPropertyChanged
    {
        /// <summary>
        /// INPCのデリゲート
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// プロパティが変更した際に通知
        /// </summary>
        /// <param name="propertyName"></param>
        public void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // The null-conditional call raises nothing when no handler is attached. When the
            // argument is left out, CallerMemberName fills in the caller's name. A call written as
            // OnPropertyChanged() with no argument still binds to the parameterless overload
            // below, because C# prefers a candidate that needs no default values.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }


        #region 文言
        /// <summary>
        /// アラーム履歴
        /// </summary>
        public String AlarmHistoryTitle { get; set; }
        /// <summary>
        /// コピー
        /// </summary>
        public String Copy { get; set; }
        /// <summary>
        /// 時刻
        /// </summary>
        public String Time { get; set; }
        /// <summary>
        /// ページ
        /// </summary>
        public String PageStr { get; set; }
        /// <summary>
        /// 種別
        /// </summary>
        public String Type { get; set; }
        /// <summary>
        /// アラーム名
        /// </summary>
        public String AlarmName { get; set; }
        /// <summary>
        /// クリックでカレンダー表示
        /// </summary>
        public String ClickToDisplayCalendar { get; set; }
        /// <summary>
        /// 検索
        /// </summary>
        public String Search { get; set; }
        /// <summary>
        /// クリア
        /// </summary>
        public String Clear { get; set; }
        /// <summary>
        /// 閉じる
        /// </summary>
        public String Close { get; set; }
        /// <summary>
        /// 地域
        /// </summary>
        public String Area { get; set; }
        /// <summary>
        /// 日本との時差
        /// </summary>
        public String TimeDifferenceFromJapan { get; set; }
        /// <summary>
        /// 絞り込み地域を入力
        /// </summary>
        public String EnterA_RegionToNarrowDownYourSearch { get; set; }
        /// <summary>
        /// 祝日一覧
        /// </summary>
        public String ListOfHolidays { get; set; }
        /// <summary>
        /// 和暦西暦一覧
        /// </summary>
        public String ListOfJapaneseAndWesternCalendarYears { get; set; }
        /// <summary>
        /// 世界時刻一覧
        /// </summary>
        public String ListOfWorldTimes { get; set; }
        /// <summary>
        /// アラーム検索
        /// </summary>
        public String SearchForAlarms { get; set; }
        /// <summary>
        /// 年
        /// </summary>
        public String Year { get; set; }
        /// <summary>
        /// 以降
        /// </summary>
        public String After { get; set; }
        /// <summary>
        /// 以前
        /// </summary>
        public String Before { get; set; }
        /// <summary>
        /// ggyy年
        /// </summary>
        public String GgyyYear { get; set; }
        /// <summary>
        /// 西暦
        /// </summary>
        public String GregorianCalendarYear { get; set; }
        /// <summary>
        /// から
        /// </summary>
        public String From { get; set; }
        /// <summary>
        /// 元年
        /// </summary>
        public string FirstYear { get; set; }
        /// <summary>
        /// 明治元年
        /// </summary>
        public String FirstYearOfTheMeijiEra { get; set; }
        /// <summary>
        /// アラーム履歴をクリアしてよろしいですか？
        /// </summary>
        public String AreYouSureYouWantToClearTheAlarmHistory { get; set; }
        /// <summary>
        /// クリアしたアラームログは戻せません
        /// </summary>
        public String ClearedAlarmLogsCannotBeRestored { get; set; }
        #endregion

        /// <summary>
        /// アラーム履歴テーブルリスト
        /// </summary>
        public List<AlarmHistory> AlarmListHistoryList { get; set; }
        = new List<AlarmHistory>();
        /// <summary>
        /// 祝日テーブルリスト
        /// </summary>
        public List <List<SyukujituData>> SyukujituList { get; set; }
        = new List<List<SyukujituData>>();
        /// <summary>
        /// 祝日テーブル先頭文字列リスト
        /// </summary>
        public String[] SyukujituTabName { get; set; }
        = new string[] { "", "", "", "", "" };
        /// <summary>
        /// 和暦テーブルリスト
        /// </summary>
        public List<List<RekiData>> RekiList { get; set; } = new List<List<RekiData>>();
        /// <summary>
        /// 和暦テーブル先頭文字列リスト
        /// </summary>
        public String[] RekiTabName { get; set; }
        = new string[] { "", "", "", "", "" };
        /// <summary>
        /// 世界時刻テーブルリスト
        /// </summary>
        public List<WorldTime> WorldTimeList { get; set; } = new List<WorldTime>();
        /// <summary>
        /// アラーム履歴部分Visible
        /// </summary>
        public Visibility HistoryVisible { get; set; } = Visibility.Collapsed;
        /// <summary>
        /// 祝日部分Visible
        /// </summary>
        public Visibility SyukujituVisible { get; set; } = Visibility.Collapsed;
        /// <summary>
        /// 和暦部分Visible
        /// </summary>
        public Visibility RekiVisible { get; set; } = Visibility.Collapsed;
        /// <summary>
        /// 世界時刻部分Visible
        /// </summary>
        public Visibility WorldTimeVisible { get; set; } = Visibility.Collapsed;
        /// <summary>
        /// カレンダー部分Visible
        /// </summary>
        public Visibility CalendarVisible { get; set; } = Visibility.Collapsed;
        /// <summary>
        /// アラーム検索部分Visible
        /// </summary>
        public Visibility FindAlarmVisible { get; set; } = Visibility.Collapsed;

        /// <summary>
        /// 現在年度
        /// </summary>
        public int NowYear = 0;
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public GenericDlgData()
        {
            // Labels are filled at construction, so a new instance already holds localized text.
            // No handler can be attached yet, so the notifications SetString raises here reach
            // nobody.
            SetString();
        }

        /// <summary>
        /// 文言設定
        /// </summary>
        public void SetString()
        {
            // Each label is looked up with its Japanese text as the key. Calling SetString again
            // after the language changes reloads all 27 labels in place.
            AlarmHistoryTitle = Country.GetWord("アラーム履歴");
            Copy = Country.GetWord("コピー");
            Time = Country.GetWord("時刻");
            PageStr = Country.GetWord("ページ");
            // Type here is the String label property. The notification name "Type" below refers to
            // it, not to System.Type.
            Type = Country.GetWord("種別");
            AlarmName = Country.GetWord("アラーム名");
            ClickToDisplayCalendar = Country.GetWord("クリックでカレンダー表示");
            // The key contains a full-width space between its two characters, unlike the other
            // keys. GetWord receives it exactly as written, so editing the spacing changes the key
            // that is looked up.
            Search = Country.GetWord("検　索");
            Clear = Country.GetWord("クリア");
            Close = Country.GetWord("閉じる");
            Area = Country.GetWord("地域");
            TimeDifferenceFromJapan = Country.GetWord("日本との時差");
            EnterA_RegionToNarrowDownYourSearch = Country.GetWord("絞り込み地域を入力");
            ListOfHolidays = Country.GetWord("祝日一覧");
            ListOfJapaneseAndWesternCalendarYears = Country.GetWord("和暦西暦一覧");
            ListOfWorldTimes = Country.GetWord("世界時刻一覧");
            SearchForAlarms = Country.GetWord("アラーム検索");
            // This is the label text for "year". It is separate from the NowYear int field and
            // from the int Year of each SyukujituData row.
            Year = Country.GetWord("年");
            After = Country.GetWord("以降");
            Before = Country.GetWord("以前");
            // The key is passed as a literal, the same as the other keys. Nothing in this class
            // formats a date with it.
            GgyyYear = Country.GetWord("ggyy年");
            GregorianCalendarYear = Country.GetWord("西暦");
            From = Country.GetWord("から");
            FirstYear = Country.GetWord("元年");
            FirstYearOfTheMeijiEra = Country.GetWord("明治元年");
            AreYouSureYouWantToClearTheAlarmHistory = Country.GetWord("アラーム履歴をクリアしてよろしいですか？");
            // The last assignment must come before the notification call that follows. Bindings
            // re-read the properties when they are notified and would otherwise pick up old text.
            ClearedAlarmLogsCannotBeRestored = Country.GetWord("クリアしたアラームログは戻せません");
            // This resolves to the parameterless overload, which notifies every label by name in a
            // single pass.
            OnPropertyChanged();
        }

        /// <summary>
        /// プロパティ通知
        /// </summary>
        public void OnPropertyChanged()
        {
            // The names are string literals, so renaming a label property without updating its
            // entry here leaves that binding showing old text. The list holds 27 names, one for
            // each assignment in SetString, and the two must stay in step.
            OnPropertyChanged("AlarmHistoryTitle");
            OnPropertyChanged("Copy");
            OnPropertyChanged("Time");
            OnPropertyChanged("PageStr");
            OnPropertyChanged("Type");
            OnPropertyChanged("AlarmName");
            OnPropertyChanged("ClickToDisplayCalendar");
            OnPropertyChanged("Search");
            OnPropertyChanged("Clear");
            OnPropertyChanged("Close");
            OnPropertyChanged("Area");
            OnPropertyChanged("TimeDifferenceFromJapan");
            OnPropertyChanged("EnterA_RegionToNarrowDownYourSearch");
            OnPropertyChanged("ListOfHolidays");
            OnPropertyChanged("ListOfJapaneseAndWesternCalendarYears");
            OnPropertyChanged("ListOfWorldTimes");
            OnPropertyChanged("SearchForAlarms");
            OnPropertyChanged("Year");
            OnPropertyChanged("After");
            OnPropertyChanged("Before");
            OnPropertyChanged("GgyyYear");
            OnPropertyChanged("GregorianCalendarYear");
            OnPropertyChanged("From");
            OnPropertyChanged("FirstYear");
            OnPropertyChanged("FirstYearOfTheMeijiEra");
            OnPropertyChanged("AreYouSureYouWantToClearTheAlarmHistory");
            // Only the labels are notified. The table lists, Visibility flags, Page and year
            // strings are not included in this pass.
            OnPropertyChanged("ClearedAlarmLogsCannotBeRestored");
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~GenericDlgData()
        {
            // The finalizer runs only after the instance has become unreachable, on the finalizer
            // thread. It sets the four table lists to null and leaves the name arrays, flags and
            // labels as they are.
            AlarmListHistoryList = null;
            SyukujituList = null;
            RekiList = null;
            WorldTimeList = null;
        }

        /// <summary>
        /// Page and the year strings have no doc comments and raise no PropertyChanged. A binding
        /// sees a new value only if the value is set before the binding reads it, or if something
        /// else triggers a refresh.
        /// </summary>
        public int Page { get; set; }
        /// <summary>
        /// There are five year strings, ThisYear through OldYear3. That is the same count as the
        /// entries in SyukujituTabName and RekiTabName.
        /// </summary>
        public String ThisYear { get; set; }
        public String LastYear { get; set; }
        public String OldYear1 { get; set; }
        public String OldYear2 { get; set; }
        public String OldYear3 { get; set; }

        /// <summary>
        /// アラーム履歴
        /// </summary>
        public class AlarmHistory
        {
            /// <summary>
            /// インデックス
            /// </summary>
            public String Index { get; set; }
            /// <summary>
            /// 背景色
            /// </summary>
            public String BackColor { get; set; } = "White";
            /// <summary>
            /// 参照ボタン表示状態
            /// </summary>
            public Visibility RefButtonVisibility { get; set; } = Visibility.Visible;
            /// <summary>
            /// 参照
            /// </summary>
            public String Browse { get; set; } = Country.GetWord("参　照");
            /// <summary>
            /// ページ名
            /// </summary>
            public String PageName { get; set; }
            /// <summary>
            /// アラーム種別
            /// </summary>
            public String AlarmType { get; set; }
            /// <summary>
            /// 名称
            /// </summary>
            public String Name { get; set; }
            /// <summary>
            /// アラーム鳴動時刻
            /// </summary>
            public String AlarmRingString { get; set; }
            /// <summary>
            /// キー
            /// </summary>
            public String Key { get; set; }
        }

        /// <summary>
        /// 祝日
        /// </summary>
        public class SyukujituData
        {
            /// <summary>
            /// インデックス
            /// </summary>
            public String Index { get; set; }
            /// <summary>
            /// 年月日
            /// </summary>
            public String Ymd { get; set; }
            /// <summary>
            /// 名称
            /// </summary>
            public String Name { get; set; }
            /// <summary>
            /// キー
            /// </summary>
            public String Key { get; set; }
            /// <summary>
            /// カレンダー内アラーム表示用の年
            /// </summary>
            public int Year { get; set; }
            /// <summary>
            /// カレンダー内アラーム表示用の月
            /// </summary>
            public int Month { get; set; }
            /// <summary>
            /// カレンダー内アラーム表示用の日
            /// </summary>
            public int Day { get; set; }
            /// <summary>
            /// Grid表示スタイル
            /// </summary>
            public Style GridStyle { get; set; } = (Style)Application.Current.FindResource("GridStatic");
            /// <summary>
            /// 背景色
            /// </summary>
            public string BackColor { get; set; } = "White";
            /// <summary>
            /// 時分秒変換ボタン表示
            /// </summary>
            public Visibility BtnCopyVisible { get; set; } = Visibility.Collapsed;
            /// <summary>
            /// カレンダー内アラーム表示用のボタン高さ
            /// </summary>
            public int CalendarHeight { get; set; } = 30;
            /// <summary>
            /// ユーザー定義作成ボタン図形名
            /// </summary>
            public string CreateAlarmInformation { get; set; }
             = Country.GetWord("ユーザー定義") + Country.GetWord("追加");
            /// <summary>
            /// ※ ユーザー定義アラームに追加します
            /// </summary>
            public string CreatePasteInformationForHourAndMinuteAlarm { get; set; }
             = Country.GetWord("ユーザー定義アラームに追加します");
        }

        /// <summary>
        /// 和暦
        /// </summary>
        public class RekiData
        {
            /// <summary>
            /// インデックス
            /// </summary>
            public String Index { get; set; }
            /// <summary>
            /// 年月日
            /// </summary>
            public String Ymd { get; set; }
            /// <summary>
            /// 年月日(和暦)
            /// </summary>
            public String WarekiYmd { get; set; }
            /// <summary>
            /// 日付指定アラームで指定した日付
            /// </summary>
            public String SelectedYmd { get; set; }
            /// <summary>
            /// 備考
            /// </summary>
            public String Memo { get; set; }
            /// <summary>
            /// キー
            /// </summary>
            public String Key { get; set; }
            /// <summary>
            /// Grid表示スタイル
            /// </summary>
            public Style GridStyle { get; set; } = (Style)Application.Current.FindResource("GridStatic");
            /// <summary>
            /// 背景色
            /// </summary>
            public string BackColor { get; set; } = "White";

            /// <summary>
            /// Returns a new RekiData with Index, Ymd, WarekiYmd, SelectedYmd, Memo, Key and
            /// GridStyle copied from this row. The strings are immutable, so sharing them is
            /// harmless. The Style object itself is shared by reference, not duplicated.
            /// </summary>
            public GenericDlgData.RekiData Clone()
            {
                // Creating the copy runs the field initializers, including the FindResource lookup
                // of "GridStatic". Clone therefore has the same need for a running application as
                // any new row, even though the GridStyle it fetches is overwritten below.
                GenericDlgData.RekiData data = new GenericDlgData.RekiData();
                data.Index = Index;
                data.Ymd = Ymd;
                data.WarekiYmd = WarekiYmd;
                data.SelectedYmd = SelectedYmd;
                data.Memo = Memo;
                data.Key = Key;
                // After this assignment, the original row and the copy point at the same Style
                // instance. Assigning a different style to one row later does not affect the
                // other.
                data.GridStyle = GridStyle;
                // Changes to the returned row's properties do not reach this row, since every
                // copied property is either an immutable string or a reference that is reassigned
                // rather than modified.
                return data;
            }
        }

        /// <summary>
        /// 世界時刻
        /// </summary>
        public class WorldTime
        {
            /// <summary>
            /// インデックス
            /// </summary>
            public String Index { get; set; }
            /// <summary>
            /// 年月日
            /// </summary>
            public String Ymd { get; set; }
            /// <summary>
            /// 名称
            /// </summary>
            public String Name { get; set; }
            /// <summary>
            /// UTC+A表記
            /// </summary>
            public String Utc { get; set; }
            /// <summary>
            /// 日本時差
            /// </summary>
            public String TimeSpan { get; set; }
            /// <summary>
            /// 背景色
            /// </summary>
            public string BackColor { get; set; } = "White";
        }
    }
}
