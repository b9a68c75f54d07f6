/*
 * Holds one alarm's settings as a WPF binding source and moves them to and from one
 * comma-separated line in an INI file kept by CmnProc.IniFile. Each alarm lives in section
 * ALARMnn, or COMMON for the quick timer, under a key derived from Key ("page,index" becomes
 * ALMnn). LoadALM and SaveALM read and write the same field order, LoadALMV26 reads an older
 * layout, and DeleteALM removes the line. Property setters raise no change events; the UI
 * refreshes only when SetString or the parameterless OnPropertyChanged runs. Clone, Reset and
 * CheckModify copy, clear and compare the same field set, and IsModify marks unsaved changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

using System.Windows.Threading;
using System.Runtime.InteropServices;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography.X509Certificates;
using System.Net.Mail;
using static Utilities.Logger;

namespace RENVEVEL
{
    public class ConfigAlarmData : INotifyPropertyChanged
    {
        /// <summary>
        /// Slot ranges by index within a page: 0-29 hour-and-minute, 30-59 hourly, 60-74 timer 1,
        /// 75-89 timer 2, 90-104 URL, 105 and above user-defined. LoadALM and LoadALMV26 pick the
        /// default type, tab label and progress colour from these bounds.
        /// </summary>
        public const int ALM_NORMAL_POS = 0;
        public const int ALM_NORMAL_END_POS = 29;
        public const int ALM_MAIJI_POS = 30;
        public const int ALM_MAIJI_END_POS = 59;
        public const int ALM_TIMER1_POS = 60;
        public const int ALM_TIMER1_END_POS = 74;
        public const int ALM_TIMER2_POS = 75;
        public const int ALM_TIMER2_END_POS = 89;
        public const int ALM_TIMER_END_POS = 89;
        public const int ALM_URL_POS = 90;
        public const int ALM_URL_END_POS = 104;
        public const int ALM_USER_POS = 105;
        public const int ALM_MAX_POS = 105;
        public const int ALM_MAX_POS_VER20 = 60;
        public const int ALM_MAX_POS_VER24 = 90;
        public const int ALM_TEMP_POS = 90;
        public const int ALM_REAL = 0;
        public const int ALM_VIRTUAL = 0x1000;
        /// <summary>
        /// Type flags are separate bits and are tested with &amp;, so one AlmType can carry
        /// several. ALM_QUICK_TIMER is 32, which is 0x20 and clear of the other bits. ALM_VIRTUAL
        /// (0x1000) is another bit that AlmTypeStr tests.
        /// </summary>
        public const int ALM_NONE = 0x0,         // 無効
                        ALM_NORMAL = 0x01,      // 時分アラーム
                        ALM_MAIJI = 0x02,       // 毎時アラーム
                        ALM_TIMER1 = 0x04,      // タイマー１
                        ALM_TIMER2 = 0x08,      // タイマー２
                        ALM_URL = 0x10,         // URL監視
                        ALM_USER = 0x8000,      // ユーザー定義
                        ALM_QUICK_TIMER = 32,
                        ALM_NORMAL_MAJI = ALM_NORMAL | ALM_MAIJI,
                        ALM_TIMER       = ALM_TIMER1 | ALM_TIMER2;
        public const int NORMAL_ALM_NUM = 30;
        public const int MAIJI_ALM_NUM = 30;
        public const int TIMER_ALM_NUM = 15;
        public const int URL_ALM_NUM = 15;
        public const int ALM_MAX_NUM = 200; // 合計200

        public const int ALM_ENABLE = 1;                                // 有効/無効

        /// <summary>
        /// One bit per day plus a holiday bit. Weekday (0xFF) sets all eight, Holiday1 (0x7E) is
        /// Monday to Saturday and Holiday2 (0x3E) is Monday to Friday, all without the holiday bit.
        /// </summary>
        public const int Sunday = 0b0000_0001,  // 曜日
                        Monday = 0b0000_0010,
                        Tuesday = 0b0000_0100,
                        Wednesday = 0b0000_1000,
                        Thursday = 0b0001_0000,
                        Friday = 0b0010_0000,
                        Saturday = 0b0100_0000,
                        Syukujitu = 0b1000_0000,
                        Weekday = 0b1111_1111,
                        Holiday1 = 0b0111_1110,
                        Holiday2 = 0b0011_1110;
        /// <summary>
        /// Constructor modes: MODE_LOAD_INI reads the stored line, MODE_NEW_REC only names a new
        /// record, and MODE_NEW_REC_AND_SAVE reads (getting defaults if absent), names it and
        /// writes it back.
        /// </summary>
        public const int MODE_LOAD_INI = 0, MODE_NEW_REC = 1, MODE_NEW_REC_AND_SAVE = 2;
        public const int RENKEI_NONE = 0, RENKEI_ALM_ON = 1, RENKEI_OTHER = 8;
        /// <summary>
        /// Action values; LoadALMV26 treats ACT_REPEAT and ACT_SNOOZE as bits and may combine them.
        /// </summary>
        public const int ACT_OFF = 0, ACT_REPEAT = 1, ACT_SNOOZE = 2;

        /// <summary>
        /// Needed by LoadALMV26 to read the stored config version; it is null for objects made with
        /// the first constructor.
        /// </summary>
        VtsApp.MainWindow mainWindow;
        /// <summary>
        /// Backing flags for the day check boxes; each setter also updates the matching bit in
        /// DayOfWeek.
        /// </summary>
        private bool _IsSunday;
        private bool _IsMonday;
        private bool _IsTuesday;
        private bool _IsWednesday;
        private bool _IsThursday;
        private bool _IsFriday;
        private bool _IsSaturday;
        private bool _IsSyukujitu;
        /// <summary>
        /// Localised UI labels filled by SetString through Country.GetWord.
        /// </summary>
        public string Properties { get; set; }
        public string RealVirtual { get; set; }
        public string ProgressBarColor { get; set; }
        public string BackgroundColorWhenMarked { get; set; }
        public string RepeatStr { get; set; }

        public string IntervalLabel { get; set; }
        public string MonitoringURL { get; set; }
        public string SearchWord { get; set; }
        public string AlarmWhenSearchWordIsFoundInMonitoringURL { get; set; }
        public string SnoozeStr { get; set; }

        public string YmdReset { get; set; }
        public string SpecifyDate { get; set; }
        public string ThisYear { get; set; }
        public string EveryYear { get; set; }
        public string EveryMonth { get; set; }
        public string EndOfMonth { get; set; }
        public string DateCorrection { get; set; }
        public string ResetStr { get; set; }

        public string AlarmTime { get; set; }
        public string EveryHour { get; set; }

        public string Minute { get; set; }
        public string Second { get; set; }

        public string SetByYearMonthDayHourMinuteAndSecond { get; set; }
        public string ApplyAndStart { get; set; }
        /// <summary>
        /// Seeded here and refreshed by SetString, so the label exists even before SetString runs.
        /// </summary>
        public string DayStr { get; set; } = Country.GetWord("日");
        public string Start { get; set; }
        public string Stop { get; set; }

        public string Colon { get; set; } = "：";

        public string SetFromTargetValue { get; set; }
        public string RealPlaybackFile { get; set; }
        public string Reference { get; set; }
        public string Play { get; set; }
        public string StartStopStr { get; set; } = Country.GetWord("開始");
        public string ResetPlaybackFile { get; set; }
        public string VirtualPlaybackFile { get; set; }
        public string ExecuteExternalProgram { get; set; }
        public string Execute { get; set; }

        public string MondayStr { get; set; }
        public string TuesdayStr { get; set; }
        public string WednesdayStr { get; set; }
        public string ThursdayStr { get; set; }
        public string FridayStr { get; set; }
        public string SaturdayStr { get; set; }
        public string SundayStr { get; set; }
        public string HolidayStr { get; set; }
        public string SelectAll { get; set; }
        public string DeselectAll { get; set; }
        public string MemoStr { get; set; }
        public string DoubleClickURLToDisplayInBrowser { get; set; }
        public string Cancel { get; set; }
        public string HourAndMinuteAlarm { get; set; }
        public string HourlyAlarm { get; set; }
        public string Timer1 { get; set; }
        public string Timer2 { get; set; }
        public string ToStr { get; set; }
        /// <summary>
        /// True when the object differs from the stored line; LoadALM, SaveALM and DeleteALM clear
        /// it, Reset and the second constructor set it.
        /// </summary>
        public bool IsModify { get; set; } = false;
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged for one name; with no argument the caller's member name is used,
        /// and nothing happens when no handler is attached.
        /// </summary>
        public void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
                PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        // アラーム日時
        private DateTime _AlarmDateTime = DateTime.MinValue;

        /// <summary>
        /// Text forms of AlarmDateTime's time part; the AlarmDateTime setter rewrites them.
        /// </summary>
        public string Hour { get; set; } = "00";
        public string Min { get; set; } = "00";
        public string Sec { get; set; } = "00";
        private DateTime _AlarmDateTimeS = DateTime.MinValue;

        /// <summary>
        /// Text forms of AlarmDateTimeS's time part, kept in step by its setter.
        /// </summary>
        public string SHour { get; set; } = "00";
        public string SMin { get; set; } = "00";
        public string SSec { get; set; } = "00";

        private String _Name = "";
        private String _Key = "";
        private bool _Enable = false;

        /// <summary>
        /// Visibility values for the type-specific UI panels; they start collapsed.
        /// </summary>
        public Visibility NormalVisibility { get; set; } = Visibility.Collapsed;
        public Visibility MaijiVisibility { get; set; } = Visibility.Collapsed;
        public Visibility URLVisibility { get; set; } = Visibility.Collapsed;
        public Visibility TimerVisibility { get; set; } = Visibility.Collapsed;
        private int _AlmType = 0;

        public string TooltipYMD { get; set; } = string.Empty;

        /// <summary>
        /// Timer duration parts stored as text, normally two digits, and written to the INI line
        /// exactly as held.
        /// </summary>
        public string TimerDay { get; set; } = "00";
        private string _TimerHour = "00";

        public string TimerMin { get; set; } = "00";
        public string TimerSec { get; set; } = "00";

        public bool AlarmRing { get; set; } = false;

        public bool IsCoolTimeOK { get; set; } = true;
        /// <summary>
        /// Loaded from the optional field after Url; true unless that field reads "false". Reset
        /// sets it to true.
        /// </summary>
        bool ZumiAlarmRing = false;

        public bool TimerActive { get; set; } = false;

        public int Page { get; set; } = 0;

        public string Image { get; set; } = "";

        public string StrCalendar { get; set; } = "";
        /// <summary>
        /// Bit set of the days the alarm applies to, using the day constants; the default enables
        /// every day and holidays.
        /// </summary>
        public int DayOfWeek { get; set; } = Weekday;

        /// <summary>
        /// Each alarm owns its own ProgressBar control; Clone makes a new one instead of sharing
        /// it.
        /// </summary>
        public ProgressBar Progress { get; set; } = new ProgressBar();
        public bool IsRepeat { get; set; } = false;

        public bool IsSnooze { get; set; } = false;
        public int SnoozeInterval { get; set; } = 180;
        /// <summary>
        /// Two sound file paths; Reset and the load methods refill empty entries with the
        /// ConfigCommonData defaults, and the AlmFile property exposes the same array.
        /// </summary>
        private string[] almFile = new string[] { ConfigCommonData.ALM_FILE1, ConfigCommonData.ALM_FILE2 };
        public string Command { get; set; } = "";
        public string AlmTypeString { get; set; }
        public string AlmRingString { get; set; }
        public string Memo { get; set; } = "";
        /// <summary>
        /// Named mark colour plus its ARGB hex text; StringColor uses the name unless
        /// IsMarkColorUser is set, then the hex value.
        /// </summary>
        public string MarkColor { get; set; } = "Pink";
        public string MarkColorVal { get; set; } = "FFFFC0CB";
        public bool IsMarkColorUser { get; set; } = false;

        public string ProgressColor { get; set; } = "Lime";
        public bool IsProgressColorUser { get; set; } = false;

        public string ProgressColorVal { get; set; } = "FF00FF00";

        public string NewPrice { get; set; } = "";
        public bool Notify { get; set; } = false;
        public bool NotifyZumi { get; set; } = false;

        public List<string> ComboYearMonthItems { get; set; } = new List<string>();
        public int SelectedYearMonth { get; set; } = -1;

        public string YmdNormalStr { get; set; } = "";

        /// <summary>
        /// Lightweight constructor that reads nothing. With a parent page the key becomes
        /// "page,count", so page 2 holding 7 alarms gives "2,7"; a non-empty key argument always
        /// wins.
        /// </summary>
        public ConfigAlarmData(ConfigAlarmPage parentAlarmPage = null, int almType = 0, String key = "")
        {
            AlmType = almType;
            if (parentAlarmPage!=null)
            {
                Key = $"{parentAlarmPage.Page},{parentAlarmPage.AlarmData.Count}";
            }
            Key = key.Length > 0 ? key : Key;
        }

        /// <summary>
        /// Loads or creates the alarm at the next free index of the given page. Key is set to
        /// "page,index" before any load because LoadALM and SaveALM resolve their INI key from it.
        /// </summary>
        public ConfigAlarmData(VtsApp.MainWindow mainWindow, ConfigAlarmPage prentAlarmPage, int page, int mode = MODE_LOAD_INI, bool isConv = false)
        {
            // Must be set before LoadALMV26, which reads the config version through mainWindow.
            this.mainWindow = mainWindow;
            Page = page;
            int index = prentAlarmPage.AlarmData.Count;
            IsModify = true;
            Key = $"{page},{index}";
            // Conversion path: read the older layout, then write it back in the current layout
            // under the same ALMnn key, so the line is upgraded in place.
            if (isConv)
            {
                LoadALMV26(page, index);
                SaveALM(false);
            }
            else
            {
                if (mode == MODE_LOAD_INI || mode == MODE_NEW_REC_AND_SAVE)
                {
                    LoadALM(page, index);
                    if (mode == MODE_NEW_REC_AND_SAVE)
                    {
                        // Index and page are one-based in the name, so page 0, index 4 gives
                        // "ALM01_05".
                        Name = string.Format("ALM{0:00}_{1:00}", page + 1, index + 1);
                        // Reduces AlmType to the single flag GetAlarmType picks, by the order of
                        // tests there.
                        AlmType = GetAlarmType();
                        SaveALM(false);
                    }
                } else if (mode == MODE_NEW_REC)
                {
                    Name = string.Format("ALM{0:00}_{1:00}", page + 1, index + 1);
                    AlmType = GetAlarmType();
                }
            }

            // Fills labels and raises change events once the data is in place.
            SetString();
        }
        /// <summary>
        /// Fills every localised label, rebuilds TimerYMDHMS from AlarmDateTime, then notifies all
        /// bindings through the parameterless OnPropertyChanged.
        /// </summary>
        public void SetString()
        {

            Properties = Country.GetWord("プロパティ");
            RealVirtual = Country.GetWord("リアル/バーチャル");
            ProgressBarColor = Country.GetWord("プログレスバーの色");
            BackgroundColorWhenMarked = Country.GetWord("マーク色");
            RepeatStr = Country.GetWord("リピート");

            IntervalLabel = Country.GetWord("間隔");
            MonitoringURL = Country.GetWord("監視URL");
            SearchWord = Country.GetWord("検索ワード");
            AlarmWhenSearchWordIsFoundInMonitoringURL = Country.GetWord("監視URLで検索ワードが見つかった場合アラームで通知");
            SnoozeStr = Country.GetWord("スヌーズ");

            YmdReset = Country.GetWord("日付") + Country.GetWord("リセット");
            SpecifyDate = Country.GetWord("日付を指定");
            ThisYear = Country.GetWord("今年");
            EveryYear = Country.GetWord("毎年");
            EveryMonth = Country.GetWord("毎月");
            EndOfMonth = Country.GetWord("月末");
            DateCorrection = Country.GetWord("日付補正");
            ResetStr = Country.GetWord("リセット");

            AlarmTime = Country.GetWord("アラーム時刻");
            EveryHour = Country.GetWord("毎時");
            Minute = Country.GetWord("分");
            Second = Country.GetWord("秒");

            SetByYearMonthDayHourMinuteAndSecond = Country.GetWord("年月日時分秒で設定");
            ApplyAndStart = Country.GetWord("適用して開始");
            DayStr = Country.GetWord("日");
            Start = Country.GetWord("開始");
            Stop = Country.GetWord("停止");

            SetFromTargetValue = Country.GetWord("目標値から設定");
            RealPlaybackFile = Country.GetWord("リアル再生ファイル");
            Reference = Country.GetWord("参照");
            Play = Country.GetWord("再生");
            VirtualPlaybackFile = Country.GetWord("バーチャル再生ファイル");

            ExecuteExternalProgram = Country.GetWord("外部プログラムの実行");
            Execute = Country.GetWord("実行");

            MondayStr = Country.GetWord("月曜");
            TuesdayStr = Country.GetWord("火曜");
            WednesdayStr = Country.GetWord("水曜");
            ThursdayStr = Country.GetWord("木曜");
            FridayStr = Country.GetWord("金曜");
            SaturdayStr = Country.GetWord("土曜");
            SundayStr = Country.GetWord("日曜");
            HolidayStr = Country.GetWord("祝日");
            SelectAll = Country.GetWord("全選択");
            DeselectAll = Country.GetWord("全解除");

            MemoStr = Country.GetWord("メモ");
            DoubleClickURLToDisplayInBrowser = Country.GetWord("URLをダブルクリックでブラウザ表示");
            Cancel = Country.GetWord("キャンセル");

            HourAndMinuteAlarm = Country.GetWord("時分アラーム");
            HourlyAlarm = Country.GetWord("毎時アラーム");
            Timer1 = Country.GetWord("タイマー1");
            Timer2 = Country.GetWord("タイマー2");
            Colon = Country.GetWord("：");
            AlmTypeStr = Country.GetWord("リアル時間");
            StartStopStr = Country.GetWord("開始");
            ToStr = Country.GetWord("まで");
            // Only a year of 2000 or later, or a value CmnProc.IsEvery accepts, gets an end-time
            // text; otherwise TimerYMDHMS keeps its previous value.
            if (AlarmDateTime.Year >= 2000 || CmnProc.IsEvery(AlarmDateTime))
            {
                try
                {
                    // A year of 1111 skips the text.
                    if (AlarmDateTime.Year != 1111)
                    {
                        // A DateTime rebuilt from the components, formatted "yyyy/MM/dd HH:mm:ss";
                        // any exception is logged and TimerYMDHMS stays unchanged.
                        DateTime t = new DateTime(AlarmDateTime.Year, AlarmDateTime.Month, AlarmDateTime.Day, AlarmDateTime.Hour, AlarmDateTime.Minute, AlarmDateTime.Second);
                        // English places the "until" word before the date; other languages place
                        // it after.
                        if (Country.Lang == Country.Language.Eng)
                        {
                            TimerYMDHMS = Country.GetWord("まで") + " " + t.ToString("yyyy/MM/dd HH:mm:ss");
                        }
                        else
                        {
                            TimerYMDHMS = t.ToString("yyyy/MM/dd HH:mm:ss") + " " + Country.GetWord("まで");
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogWrite(__FILE__, __LINE__, "{0}", ex.Message);
                }
            }
            // Resolves to the parameterless overload below, not the CallerMemberName one, because
            // C# prefers the candidate with no omitted optional parameters.
            OnPropertyChanged();
        }
        /// <summary>
        /// リセットや削除時にプログレスバー等のUI表示をリセットして再表示するために呼ぶ
        /// </summary>
        public void OnPropertyChanged()
        {
            OnPropertyChanged("YmdNormalStr");
            OnPropertyChanged("SelectedYearMonth");

            OnPropertyChanged("AlarmDateTime");
            OnPropertyChanged("AlarmDateTimeS");
            OnPropertyChanged("TooltipYMD");
            OnPropertyChanged("Page");
            OnPropertyChanged("PageName");
            OnPropertyChanged("TabName");
            OnPropertyChanged("Image");
            OnPropertyChanged("StrCalendar");
            OnPropertyChanged("Index");
            OnPropertyChanged("Name");
            OnPropertyChanged("Enable");
            OnPropertyChanged("AlmType");
            OnPropertyChanged("Year");
            OnPropertyChanged("Month");
            OnPropertyChanged("Day");
            OnPropertyChanged("Hour");
            OnPropertyChanged("Min");
            OnPropertyChanged("Sec");
            OnPropertyChanged("SYear");
            OnPropertyChanged("SMonth");
            OnPropertyChanged("SDay");
            OnPropertyChanged("SHour");
            OnPropertyChanged("SMin");
            OnPropertyChanged("SSec");
            OnPropertyChanged("TimerDay");
            OnPropertyChanged("TimerHour");
            OnPropertyChanged("TimerMin");
            OnPropertyChanged("TimerSec");
            OnPropertyChanged("AlarmRing");
            OnPropertyChanged("ZumiAlarmRing");
            OnPropertyChanged("TimerActive");
            OnPropertyChanged("Key");
            OnPropertyChanged("Index");
            OnPropertyChanged("TimerYMDHMS");
            OnPropertyChanged("Progress");
            // Dotted names are passed as plain strings and reach handlers as that text.
            OnPropertyChanged("Progress.Minimum");
            OnPropertyChanged("Progress.Maximum");
            OnPropertyChanged("Progress.Value");
            OnPropertyChanged("ProgressStr");
            OnPropertyChanged("EnableStr");
            OnPropertyChanged("AlmTypeStr");
            OnPropertyChanged("DayOfWeek");
            OnPropertyChanged("Repeat");
            OnPropertyChanged("Snooze");
            OnPropertyChanged("AlmFile[0]");
            OnPropertyChanged("AlmFile[1]");
            OnPropertyChanged("Action");
            OnPropertyChanged("IsRepeat");
            OnPropertyChanged("IsSnooze");
            OnPropertyChanged("Command");
            OnPropertyChanged("ProgressDispColor");
            OnPropertyChanged("ProgressColor");
            OnPropertyChanged("ProgressColorVal");
            OnPropertyChanged("TargetVal");
            OnPropertyChanged("CurrentVal");
            OnPropertyChanged("GainVal");
            OnPropertyChanged("Memo");
            OnPropertyChanged("Mark");
            OnPropertyChanged("MarkDispColor");
            OnPropertyChanged("MarkColor");
            OnPropertyChanged("MarkColorVal");
            OnPropertyChanged("IsMarkColorUser");
            OnPropertyChanged("IsProgressBarColorUser");
            OnPropertyChanged("Url");
            OnPropertyChanged("Notify");
            OnPropertyChanged("NotifyZumi");
            OnPropertyChanged("GridStyle");

            OnPropertyChanged("AlarmTime");

            OnPropertyChanged("AlarmWhenSearchWordIsFoundInMonitoringURL");
            OnPropertyChanged("SnoozeStr");
            OnPropertyChanged("YmdReset");
            OnPropertyChanged("ApplyAndStart");

            OnPropertyChanged("BackgroundColorWhenMarked");
            OnPropertyChanged("BtnColor");

            OnPropertyChanged("Cancel");
            OnPropertyChanged("Colon");

            OnPropertyChanged("DateCorrection");
            OnPropertyChanged("DayStr");
            OnPropertyChanged("DeselectAll");
            OnPropertyChanged("DoubleClickURLToDisplayInBrowser");

            OnPropertyChanged("EndOfMonth");
            OnPropertyChanged("EveryHour");
            OnPropertyChanged("EveryMonth");
            OnPropertyChanged("EveryYear");
            OnPropertyChanged("Execute");
            OnPropertyChanged("ExecuteExternalProgram");

            OnPropertyChanged("FridayStr");
            OnPropertyChanged("HolidayStr");
            OnPropertyChanged("HourAndMinuteAlarm");
            OnPropertyChanged("HourlyAlarm");

            OnPropertyChanged("MemoStr");
            OnPropertyChanged("Minute");
            OnPropertyChanged("MondayStr");
            OnPropertyChanged("MonitoringURL");

            OnPropertyChanged("Play");
            OnPropertyChanged("ProgressBarColor");
            OnPropertyChanged("Properties");

            OnPropertyChanged("RealPlaybackFile");
            OnPropertyChanged("RealVirtual");
            OnPropertyChanged("Reference");
            OnPropertyChanged("RepeatStr");
            OnPropertyChanged("Reset");
            OnPropertyChanged("ResetPlaybackFile");

            OnPropertyChanged("SaturdayStr");
            OnPropertyChanged("SearchWord");
            OnPropertyChanged("Second");
            OnPropertyChanged("SelectAll");
            OnPropertyChanged("SetByYearMonthDayHourMinuteAndSecond");
            OnPropertyChanged("SetFromTargetValue");
            OnPropertyChanged("SpecifyDate");
            OnPropertyChanged("Start");
            OnPropertyChanged("StartStopStr");
            OnPropertyChanged("Stop");
            OnPropertyChanged("SundayStr");

            OnPropertyChanged("ThisYear");
            OnPropertyChanged("ThursdayStr");
            OnPropertyChanged("Timer1");
            OnPropertyChanged("Timer2");
            OnPropertyChanged("TimerYMDHMS");
            OnPropertyChanged("ToStr");
            OnPropertyChanged("TuesdayStr");

            OnPropertyChanged("VirtualPlaybackFile");

            OnPropertyChanged("WednesdayStr");

            OnPropertyChanged("IsSunday");
            OnPropertyChanged("IsMonday");
            OnPropertyChanged("IsTuesday");
            OnPropertyChanged("IsWednesday");
            OnPropertyChanged("IsThursday");
            OnPropertyChanged("IsFriday");
            OnPropertyChanged("IsSaturday");
            OnPropertyChanged("IsSyukujitu");

            OnPropertyChanged("StrCalendar");

            OnPropertyChanged("NormalVisibility");
            OnPropertyChanged("TimerVisibility");

        }
        /// <summary>
        /// プロパティを複製して使いたい場合に使用する
        /// このメソッドはプロパティの再表示の為のフラグの意味合いを持つID（_Key,_Index）以外は純粋にプロパティ値だけをコピーして返す。
        /// </summary>
        /// <returns></returns>
        public ConfigAlarmData Clone()
        {
            ConfigAlarmData o = new ConfigAlarmData();
            o.Key = Key;
            o.IsCoolTimeOK = IsCoolTimeOK;
            o.AlarmDateTime = AlarmDateTime;
            o.AlarmDateTimeS = AlarmDateTimeS;
            o.TooltipYMD = TooltipYMD;
            o.Page = Page;

            o.PageName = PageName;
            o.TabName = TabName;
            o.Image = Image;
            o.StrCalendar = StrCalendar;

            o.Name = Name;
            o.Enable = Enable;
            o.AlmType = AlmType;
            o.Hour = Hour;
            o.Min = Min;
            o.Sec = Sec;
            o.SHour = SHour;
            o.SMin = SMin;
            o.SSec = SSec;

            o.TimerDay = TimerDay;
            o.TimerHour = TimerHour;
            o.TimerMin = TimerMin;
            o.TimerSec = TimerSec;
            o.AlarmRing = AlarmRing;
            o.ZumiAlarmRing = ZumiAlarmRing;
            o.TimerActive = TimerActive;
            // Runtime display state is not carried over: the end-time text and progress text are
            // cleared and the bar gets a fresh control with Value 0.
            o.TimerYMDHMS = "";

            o.Progress = new ProgressBar();
            o.Progress.Minimum = Progress.Minimum;
            o.Progress.Maximum = Progress.Maximum;
            o.Progress.Value = 0;
            o.ProgressStr = "00:00:00";
            o.EnableStr = EnableStr;
            o.AlmTypeStr = AlmTypeStr;

            // Each day setter ORs or clears its bit in the copy's DayOfWeek; the direct DayOfWeek
            // copy after them makes the final bit set match the source exactly.
            o.IsSunday = IsSunday;
            o.IsMonday = IsMonday;
            o.IsTuesday = IsTuesday;
            o.IsWednesday = IsWednesday;
            o.IsThursday = IsThursday;
            o.IsFriday = IsFriday;
            o.IsSaturday = IsSaturday;
            o.IsSyukujitu = IsSyukujitu;
            o.DayOfWeek = DayOfWeek;
            // Writes into the copy's own array from its field initialiser, so the two objects
            // never share the file list.
            o.AlmFile[0] = AlmFile[0];
            o.AlmFile[1] = AlmFile[1];
            o.Action = Action;
            o.IsRepeat = IsRepeat;
            o.IsSnooze = IsSnooze;
            o.SnoozeInterval = SnoozeInterval;
            o.Command = Command;

            o.ProgressColor = ProgressColor;
            o.ProgressColorVal = ProgressColorVal;
            o.ProgressDispColor = ProgressDispColor;
            o.TargetVal = TargetVal;
            o.CurrentVal = CurrentVal;
            o.GainVal = GainVal;

            o.Memo = Memo;
            o.IsMark = IsMark;
            o.MarkColor = MarkColor;
            o.MarkColorVal = MarkColorVal;
            o.MarkDispColor = MarkDispColor;
            o.IsProgressColorUser = IsProgressColorUser;
            o.IsMarkColorUser = IsMarkColorUser;
            o.Url = Url;
            o.Notify = Notify;
            o.NotifyZumi = NotifyZumi;
            o.GridStyle = GridStyle;

            o.AlarmTime = AlarmTime;
            o.AlarmWhenSearchWordIsFoundInMonitoringURL = AlarmWhenSearchWordIsFoundInMonitoringURL;
            // A fresh copy counts as unmodified even though Key and values came from the source.
            o.IsModify = false;
            return o;
        }

        /// <summary>
        /// Returns the object to empty defaults while keeping the same Progress control and almFile
        /// array, then refreshes labels and bindings through SetString. IsModify is set last so the
        /// reset counts as an unsaved change.
        /// </summary>
        public void Reset()
        {
            // An empty Key leaves no second part for SaveALM or DeleteALM to use, so a real
            // "page,index" key must be set before either runs.
            Key = "";
            IsCoolTimeOK = true;
            AlarmDateTime = DateTime.MinValue;
            AlarmDateTimeS = DateTime.MinValue;
            TooltipYMD = "";
            PageName = "";
            TabName = "";
            Image = "";
            StrCalendar = "";
            Name = "";
            Enable = false;
            AlmType = 0;
            Hour = "00";
            Min = "00";
            Sec = "00";
            SHour = "00";
            SMin = "00";
            SSec = "00";
            TimerDay = "00";
            TimerHour = "00";
            TimerMin = "00";
            TimerSec = "00";
            AlarmRing = false;
            ZumiAlarmRing = true;
            TimerActive = false;
            TimerYMDHMS = "";
            Progress.Value = 0;
            ProgressStr = "";
            EnableStr = "OFF";
            AlmTypeStr = "";
            // Each day setter ORs its bit in; DayOfWeek is then set to Weekday directly, giving
            // 0xFF.
            IsSunday = true;
            IsMonday = true;
            IsTuesday = true;
            IsWednesday = true;
            IsThursday = true;
            IsFriday = true;
            IsSaturday = true;
            IsSyukujitu = true;
            DayOfWeek = Weekday;
            // Resets entries in place so anything holding the array sees the defaults.
            almFile[0] = ConfigCommonData.ALM_FILE1;
            almFile[1] = ConfigCommonData.ALM_FILE2;
            Action = 0;
            IsRepeat = false;
            IsSnooze = false;
            SnoozeInterval = 180;
            Command = "";
            ProgressColor = "Lime";
            ProgressColorVal = "FF00FF00";
            TargetVal = 0;
            CurrentVal = 0;
            GainVal = 0;
            Memo = "";
            IsMark = false;
            MarkColor = "Pink";
            MarkColorVal = "FFFFC0CB";
            IsProgressColorUser = false;
            IsMarkColorUser = false;
            Url = "";
            Notify = false;
            NotifyZumi = false;
            AlarmTime = "";
            AlarmWhenSearchWordIsFoundInMonitoringURL = "";
            SetString();
            IsModify = true;

        }
        /// <summary>
        /// Returns true when dst is flagged modified or differs from this object in any listed
        /// field; the checks stop at the first difference. Fields not listed here, such as
        /// MarkColor, PageName's display colours or GridStyle, do not count as changes.
        /// </summary>
        public bool CheckModify(ConfigAlarmData dst)
        {
            // dst's own flag wins even when all compared values match.
            if (dst.IsModify) return true;
            if (dst.AlarmDateTime != AlarmDateTime) return true;
            if (dst.AlarmDateTimeS != AlarmDateTimeS) return true;
            if (dst.Name != Name) return true;
            if (dst.Enable != Enable) return true;
            if (dst.AlmType != AlmType) return true;
            // ここから拡張
            if (dst.Page != Page) return true;
            if (dst.PageName != PageName) return true;
            if (dst.TabName != TabName) return true;
            if (dst.Hour != Hour) return true;
            if (dst.Min != Min) return true;
            if (dst.Sec != Sec) return true;
            if (dst.SHour != SHour) return true;
            if (dst.SMin != SMin) return true;
            if (dst.SSec != SSec) return true;
            if (dst.TimerDay != TimerDay) return true;
            if (dst.TimerHour != TimerHour) return true;
            if (dst.TimerMin != TimerMin) return true;
            if (dst.TimerSec != TimerSec) return true;
            if (dst.AlarmRing != AlarmRing) return true;
            if (dst.TimerActive != TimerActive) return true;
            if (dst.EnableStr != EnableStr) return true;
            if (dst.AlmTypeStr != AlmTypeStr) return true;
            if (dst.AlmFile[0] != AlmFile[0]) return true;
            if (dst.AlmFile[1] != AlmFile[1]) return true;
            if (dst.Action != Action) return true;
            if (dst.IsRepeat != IsRepeat) return true;
            if (dst.IsSnooze != IsSnooze) return true;
            if (dst.Command != Command) return true;
            if (dst.TargetVal != TargetVal) return true;
            if (dst.CurrentVal != CurrentVal) return true;
            if (dst.GainVal != GainVal) return true;
            if (dst.Memo != Memo) return true;
            if (dst.IsMark != IsMark) return true;
            if (dst.IsMarkColorUser != IsMarkColorUser) return true;
            if (dst.MarkColorVal != MarkColorVal) return true;
            if (dst.IsProgressColorUser != IsProgressColorUser) return true;
            if (dst.ProgressColor != ProgressColor) return true;
            if (dst.ProgressColorVal != ProgressColorVal) return true;
            if (dst.SnoozeInterval != SnoozeInterval) return true;
            if (dst.Url != Url) return true;
            if (dst.Notify != Notify) return true;
            if (dst.NotifyZumi != NotifyZumi) return true;
            if (dst.ResetPlaybackFile != ResetPlaybackFile) return true;
            if (dst.IsSunday != IsSunday) return true;
            if (dst.IsMonday != IsMonday) return true;
            if (dst.IsTuesday != IsTuesday) return true;
            if (dst.IsWednesday != IsWednesday) return true;
            if (dst.IsThursday != IsThursday) return true;
            if (dst.IsFriday != IsFriday) return true;
            if (dst.IsSaturday != IsSaturday) return true;
            if (dst.IsSyukujitu != IsSyukujitu) return true;
            if (dst.DayOfWeek != DayOfWeek) return true;

            return false;
        }

        public VtsApp.MainWindow MainWindow { get => mainWindow; set => mainWindow = value; }

        /// <summary>
        /// Parses the stored line for this alarm into the properties. The INI key comes from Key,
        /// not from index; index only picks the default type, tab label and progress colour used
        /// when the line is absent. Optional trailing fields that are absent fall back to fixed
        /// defaults.
        /// </summary>
        public void LoadALM(int page, int index)
        {
            string str = "";
            string def = "";
            string section = "";
            // Pages are one-based in section names, so page 0 reads section ALARM01.
            section = $"ALARM{page + 1:00}";
            // Default type by slot range, as four hex digits: index 62 falls in 60-74 and gives
            // "0004"; index 100 gives "0010".
            string almTypeVal = $"{(index <= ALM_NORMAL_END_POS ? ALM_NORMAL : index <= ALM_MAIJI_END_POS ? ALM_MAIJI : index <= ALM_TIMER1_END_POS ? ALM_TIMER1 : index <= ALM_TIMER_END_POS ? ALM_TIMER2 : index <= ALM_URL_END_POS ? ALM_URL : ALM_USER):X4}";
            TabName = index <= ALM_NORMAL_END_POS ? Country.GetWord("時分アラーム") : index <= ALM_MAIJI_END_POS ? Country.GetWord("毎時アラーム") : index <= ALM_TIMER1_END_POS ? Country.GetWord("タイマー1") : index <= ALM_TIMER_END_POS ? Country.GetWord("タイマー2") : index <= ALM_URL_END_POS ? Country.GetWord("URL監視") : Country.GetWord("ユーザー定義");
            // The quick timer reads from COMMON and keeps its current type as the default.
            if (AlmType == ALM_QUICK_TIMER)
            {
                section = "COMMON";
                almTypeVal = $"{AlmType:X4}";
            }
            // Default line in the stored field order; the date fields are 14 zero digits laid out
            // as yyyyMMddHHmmss.
            def = $"ALM{page + 1:00}_{index + 1:00}," +          // アラーム名
                    $"false," +                                     // 有効/無効
                    $"{almTypeVal}," +                       // アラームの種類
                    $"00000000000000," +                            // 日付->14桁の整数
                    $"00,00,00,00," +                               // 目標値
                    $"00000000000000," +                            // 日付->14桁の整数
                    $"false," +                                     // タイマー
                    $"{Weekday:X}," +                         // リアル曜日
                    $"{false}," +                                   // リピート
                    $"{false}," +                                   // スヌーズ
                    $"{180}," +                                     // スヌーズ間隔
                    $"{ConfigCommonData.ALM_FILE1}," +                  // 鳴動時ファイル名
                    $"{ConfigCommonData.ALM_FILE2}," +                  // 鳴動時ファイル名
                    $"{ACT_OFF:X}," +                                     // Action
                    $","
                ;   // コマンドライン
            // Only timer slots get a default progress colour. The added comma leaves an empty
            // trailing field, so the default line splits into 20 fields and the optional Memo read
            // below finds an empty string.
            if (index == -1)
            {
                def += $",";   // プログレスバーの色
            } else if (index <= ALM_NORMAL_END_POS)
            {
                def += $",";   // プログレスバーの色
            } else if (index <= ALM_MAIJI_END_POS)
            {
                def += $",";   // プログレスバーの色
            } else if (index <= ALM_TIMER1_END_POS)
            {
                def += "OrangeRed" + ",";   // プログレスバーの色
            } else if (index <= ALM_TIMER_END_POS)
            {
                def += "Lime" + ",";   // プログレスバーの色
            } else if (index <= ALM_URL_END_POS)
            {
                def += $",";   // プログレスバーの色
            } else
            {
                def += $",";   // プログレスバーの色
            }

            // Page title is read from the "Name" key of the same section.
            PageName = CmnProc.IniFile.ReadValue(section, "Name", "");

            int j = 0;
            // Key "0,5" gives second part "5", which IsDigitValue accepts, so the INI key becomes
            // "ALM06"; other text is used unchanged. Key needs at least one comma.
            string[] keys = Key.Split(',');
            keys[1] = CmnProc.IsDigitValue(keys[1],false) ? string.Format("ALM{0:00}", CmnProc.toInt(keys[1],true) + 1) : keys[1];
            str = CmnProc.IniFile.ReadValue(section, keys[1], def);
            string[] s = str.Split(',');
            // The quick timer keeps its current Name, but j still advances past the stored name
            // field.
            Name = AlmType != ALM_QUICK_TIMER ? s[j].Replace("@VTSCONMMA@", ",") : Name;
            j++;                                                    // アラーム名
            Enable = (s[j++].ToLower() == "true") ? true : false;   // 有効/無効

            // Parsed as hex; assigning through the setter also refreshes IsNormal, IsTimer and the
            // other type flags.
            AlmType = Convert.ToInt32(s[j++], 16);

            // Zero date parts are raised to 1, so the all-zero default becomes 0001/01/01
            // 00:00:00, equal to DateTime.MinValue.
            int year = int.Parse(s[j].Substring(0, 4));
            year = year < 1 ? 1 : year;
            int month = int.Parse(s[j].Substring(4, 2));
            month = month < 1 ? 1 : month;
            // A stored month of 22 becomes year 22, month 1, and a stored day of 33 becomes year
            // 33, day 1; the day rule runs after the month rule and overrides its year.
            if (month == 22)
            {
                year = 22;
                month = 1;
            }
            int day = int.Parse(s[j].Substring(6, 2));
            day = day < 1 ? 1 : day;
            if (day == 33)
            {
                year = 33;
                day = 1;
            }
            int hour = int.Parse(s[j].Substring(8, 2));
            int minute = int.Parse(s[j].Substring(10, 2));
            int second = int.Parse(s[j++].Substring(12, 2));
            // After the clamp year is at least 1, so the value is always assigned, and the setter
            // refreshes Hour, Min and Sec.
            if (year > 0) AlarmDateTime = new DateTime(year, month, day, hour, minute, second);
            // Tooltip date text only for years 2000 and later; otherwise it stays null.
            TooltipYMD = null;
            if (!(AlarmDateTime.Year < 2000))
            {
                TooltipYMD = Country.GetYmdString(AlarmDateTime);
            }
            TimerDay = s[j++];
            TimerHour = s[j++];
            TimerMin = s[j++];
            TimerSec = s[j++];

            // The second date is not clamped: a zero year skips the assignment and AlarmDateTimeS
            // keeps its old value.
            int year2 = int.Parse(s[j].Substring(0, 4));
            int month2 = int.Parse(s[j].Substring(4, 2));
            int day2 = int.Parse(s[j].Substring(6, 2));
            int hour2 = int.Parse(s[j].Substring(8, 2));
            int minute2 = int.Parse(s[j].Substring(10, 2));
            int second2 = int.Parse(s[j++].Substring(12, 2));
            if (year2 > 0) AlarmDateTimeS = new DateTime(year2, month2, day2, hour2, minute2, second2);
            TimerActive = (s[j++].ToLower() == "true") ? true : false;
            // Day bits are stored as hex, so "7E" gives 0x7E, Monday to Saturday.
            DayOfWeek = Convert.ToInt32(s[j++], 16);
            IsRepeat = (s[j++].ToLower() == "true") ? true : false;
            IsSnooze = (s[j++].ToLower() == "true") ? true : false;
            // An hour-and-minute alarm never repeats and a timer never snoozes, whatever was
            // stored; type 0x0004 loads with IsSnooze false.
            if ((AlmType & ALM_NORMAL) != 0)
            {
                IsRepeat = false;
            } else if ((AlmType & ALM_TIMER) != 0)
            {
                IsSnooze = false;
            }
            // Decimal here, unlike the hex parse of the same slot in LoadALMV26.
            SnoozeInterval = Convert.ToInt32(s[j++]);
            // File names, Command, Url, Name and GainVal store commas as @VTSCONMMA@ because a raw
            // comma would split the line.
            almFile[0] = s[j++].Replace("@VTSCONMMA@", ",");

            almFile[1] = s[j++].Replace("@VTSCONMMA@", ",");
            Action = Convert.ToInt32(s[j++], 16);
            Command = s[j++].Replace("@VTSCONMMA@", ",");
            ProgressColor = s[j++];
            // An empty stored path falls back to the default sound file.
            if (almFile[0].Length == 0) almFile[0] = ConfigCommonData.ALM_FILE1;
            if (almFile[1].Length == 0) almFile[1] = ConfigCommonData.ALM_FILE2;
            // The numeric trio is read only when three more fields exist; with the 20-field
            // default line, j is 19, 20 > 21 fails and the values become 60, 0 and 1.
            if (s.Count() > j + 2)
            {
                TargetVal = int.Parse(s[j++]);
                CurrentVal = int.Parse(s[j++]);
                GainVal = double.Parse(s[j++].Replace("@VTSCONMMA@", ","));
            } else
            {
                TargetVal = 60;
                CurrentVal = 0;
                GainVal = 1;
            }
            // Memo stores line breaks as @VTSCRLF@; the line-break token is restored before the
            // comma token.
            Memo = s.Count() > j ? s[j++] : "";
            Memo = Memo.Replace("@VTSCRLF@", "\r\n");
            Memo = Memo.Replace("@VTSCONMMA@", ",");
            // Each later field is optional; a missing one gives the default shown after the colon.
            IsMark = s.Count() > j ? (s[j++].ToLower() == "true") ? true : false : false;
            MarkColor = s.Count() > j ? s[j++] : "Pink";
            Url = s.Count() > j ? s[j++].Replace("@VTSCONMMA@", ",") : "";
            // True unless the field reads "false"; SaveALM writes False here, so a saved line
            // loads back false.
            ZumiAlarmRing = (s.Count() > j ? s[j++].ToLower() == "false" ? false : true : true) ? true : false;
            IsProgressColorUser = s.Count() > j ? s[j++].ToLower() == "true" ? true : false : false;
            ProgressColorVal = s.Count() > j ? s[j++] : "FF00FF00";

            IsMarkColorUser = s.Count() > j ? s[j++].ToLower() == "true" ? true : false : false;
            MarkColorVal = s.Count() > j ? s[j++] : "FFFFC0CB";
            // Brush for the mark background, built from the hex value, with Colors.White passed as
            // the second argument.
            MarkDispColor = CmnProc.GetSolidColorBrush(MarkColorVal, Colors.White);

            // Uses the clamped year, so the all-zero default date (year 1) gets no calendar icon.
            Image = (year < 2000) ? "" : "/Resources/calender24.ico";
            // The calendar glyph is hidden only for an hour-and-minute alarm with a year before
            // 2000.
            StrCalendar = (IsNormal && year < 2000) ? "" : "📅";

            str = null;
            Notify = false;

            // The object now matches the stored line.
            IsModify = false;
        }

        /// <summary>
        /// Writes all fields as one comma-joined line in the order LoadALM reads them, then writes
        /// it under the key derived from Key and clears IsModify.
        /// </summary>
        public void SaveALM(bool flash = false)
        {
            string str = "";
            string section = "";
            section = $"ALARM{Page + 1:00}";
            // The quick timer lives in COMMON; others use the page's ALARMnn section.
            if (AlmType == ALM_QUICK_TIMER)
            {
                section = "COMMON";
            }
            string r;

            // A null Name writes an empty first field.
            r = Name != null ? $"{Name.Replace(",", "@VTSCONMMA@")}" : "";
            str += r;                                                   // アラーム名

            r = $",{Enable}";
            str += r;   // 有効/無効

            r = $",{AlmType:X4}";
            str += r;

            // Date written as 14 digits yyyyMMddHHmmss with no separator, so DateTime.MinValue
            // becomes "00010101000000" and loads back as year 1.
            r = $",{AlarmDateTime.Year:0000}";
            str += r;   // 年

            r = $"{AlarmDateTime.Month:00}";
            str += r;   // 月

            r = $"{AlarmDateTime.Day:00}";
            str += r;   // 日

            r = $"{AlarmDateTime.Hour:00}";
            str += r;   // 時

            r = $"{AlarmDateTime.Minute:00}";
            str += r;   // 分

            r = $"{AlarmDateTime.Second:00}";
            str += r;   // 秒
            // The timer parts are strings, and the 00 format has no effect on strings, so the
            // stored text is written as held.
            r = $",{TimerDay:00}";
            str += r;

            r = $",{TimerHour:00}";
            str += r;

            r = $",{TimerMin:00}";
            str += r;

            r = $",{TimerSec:00}";
            str += r;

            r = $",{AlarmDateTimeS.Year:0000}";
            str += r;   // 年

            r = $"{AlarmDateTimeS.Month:00}";
            str += r;   // 月

            r = $"{AlarmDateTimeS.Day:00}";
            str += r;   // 日
            r = $"{AlarmDateTimeS.Hour:00}";
            str += r;   // 時

            r = $"{AlarmDateTimeS.Minute:00}";
            str += r;   // 分

            r = $"{AlarmDateTimeS.Second:00}";
            str += r;   // 秒
            // A bool ignores the 00 format and writes True or False; LoadALM lowercases before
            // comparing, so either case loads.
            r = $",{TimerActive:00}";
            str += r;   // タイマー
            // Hex without padding, so 0xFF writes "FF", which LoadALM parses with base 16.
            r = $",{DayOfWeek:X}";
            str += r;   // リアル曜日
            r = $",{IsRepeat}";
            str += r;   // アラームリピート
            r = $",{IsSnooze}";
            str += r;   // アラーム停止後のスヌーズ動作
            r = $",{SnoozeInterval}";
            str += r;   // スヌーズ間隔
            r = $",{almFile[0].Replace(",", "@VTSCONMMA@")}";
            str += r;   // 鳴動時ファイル名
            r = $",{almFile[1].Replace(",", "@VTSCONMMA@")}";
            str += r;   // 鳴動時ファイル名
            r = $",{Action:X}";
            str += r;
            r = $",{Command.Replace(",", "@VTSCONMMA@")}";
            str += r;
            r = $",{ProgressColor}";
            str += r;
            r = $",{TargetVal}";
            str += r;
            r = $",{CurrentVal}";
            str += r;
            // GainVal is written with the current culture; a decimal comma would split the field,
            // so it is escaped and LoadALM restores it before double.Parse.
            r = $",{GainVal.ToString().Replace(",", "@VTSCONMMA@")}";
            str += r;
            // Commas are escaped before line breaks; neither token contains a comma or a line
            // break, so the order cannot garble either.
            string escapedMemo = Memo.Replace(",", "@VTSCONMMA@");
            escapedMemo = escapedMemo.Replace("\r\n", "@VTSCRLF@");
            r = $",{escapedMemo}";
            str += r;

            r = $",{IsMark.ToString().ToLower()}";
            str += r;
            r = $",{MarkColor}";
            str += r;
            // A null Url writes an empty field.
            r = $",{Url?.Replace(",", "@VTSCONMMA@")}";
            str += r;   // URL

            // 20190428 バージョン2.4以降,追加分
            str += ",False";
            r = $",{IsProgressColorUser.ToString()}";
            str += r;
            // The colour hex strings are written as held; the X format has no effect on a string.
            r = $",{ProgressColorVal:X}";
            str += r;
            r = $",{IsMarkColorUser.ToString()}";
            str += r;
            r = $",{MarkColorVal:X}";
            str += r;
            // Same key rule as LoadALM: "2,0" writes key ALM01 in section ALARM03.
            string[] keys = Key.Split(',');
            keys[1] = CmnProc.IsDigitValue(keys[1],false) ? string.Format("ALM{0:00}", CmnProc.toInt(keys[1],true) + 1) : keys[1];
            CmnProc.IniFile.WriteValue(section, keys[1], str, flash);
            IsModify = false;
        }
        /// <summary>
        /// Removes this alarm's line from its section using the same key rule as SaveALM.
        /// </summary>
        public void DeleteALM(bool flash = false)
        {
            string section = "";

            section = $"ALARM{Page + 1:00}";
            if (AlmType == ALM_QUICK_TIMER)
            {
                section = "COMMON";
                // The quick timer's key is replaced with "COMMON,QuickTimer", so the line removed
                // is QuickTimer in COMMON and Key keeps that value afterwards.
                Key = section + ",QuickTimer";
            }
            string[] keys = Key.Split(',');
            keys[1] = CmnProc.IsDigitValue(keys[1],false) ? string.Format("ALM{0:00}", CmnProc.toInt(keys[1],true) + 1) : keys[1];
            CmnProc.IniFile.DeleteKey(section, keys[1], false);
            IsModify = false;
        }
        /// <summary>
        /// Reads the older line layout that the conversion constructor upgrades. The key comes from
        /// the index argument, and several field positions depend on the stored config version, so
        /// mainWindow must be set first. Repeat and snooze come from one action value, and the
        /// snooze interval is read twice.
        /// </summary>
        private void LoadALMV26(int page, int index)
        {
            string str = "";
            string def = "";
            string section = "";
            string strIndex = "";

            section = string.Format("ALARM{0:00}", page + 1);
            strIndex = string.Format("ALM{0:00}", index + 1);
            // This produces the same hex type mapping as LoadALM.
            string almTypeVal = string.Format("{0:X4}",
                index <= ALM_NORMAL_END_POS ? ALM_NORMAL :
                index <= ALM_MAIJI_END_POS ? ALM_MAIJI :
                index <= ALM_TIMER1_END_POS ? ALM_TIMER1 :
                index <= ALM_TIMER_END_POS ? ALM_TIMER2 :
                index <= ALM_URL_END_POS ? ALM_URL : ALM_USER
            );
            // Indices above the URL range also get the URL label here, unlike LoadALM.
            TabName = index <= ALM_NORMAL_END_POS ? Country.GetWord("時分アラーム") :
                    index <= ALM_MAIJI_END_POS ? Country.GetWord("毎時アラーム") :
                    index <= ALM_TIMER1_END_POS ? Country.GetWord("タイマー1") :
                    index <= ALM_TIMER_END_POS ? Country.GetWord("タイマー2") :
                    Country.GetWord("URL監視")
                    ;
            // defの値は初期値
            def = string.Format("ALM{0:00}_{1:00},", page + 1, index + 1) +          // アラーム名
                    string.Format("false,") +                                     // 有効/無効
                    string.Format("{0},", almTypeVal) +                       // アラームの種類
                    "00000000000000," +                            // 日付->14桁の整数
                    "00,00,00,00," +                               // 目標値
                    "00000000000000," +                            // 日付->14桁の整数
                    string.Format("false,") +                                     // タイマー
                    string.Format("{0:X},", Weekday) +                          // リアル曜日
                    string.Format("{0:X},", 1) +                               // アラームリピート
                    string.Format("{0:X},", 0) +                               // アラーム停止後のスヌーズ動作
                    ConfigCommonData.ALM_FILE1 + "," +                  // 鳴動時ファイル名
                    ConfigCommonData.ALM_FILE2 + "," +                  // 鳴動時ファイル名
                    string.Format("{0:X},", 1) +                       // Action
                    ","
                ; // コマンドライン
            // For indices above the URL range nothing is added, so the default line has one fewer
            // trailing field.
            if (index == -1)
            {
                def += ",";   // プログレスバーの色
            } else if (index <= ALM_NORMAL_END_POS)
            {
                def += ",";   // プログレスバーの色
            } else if (index <= ALM_MAIJI_END_POS)
            {
                def += ",";   // プログレスバーの色
            } else if (index <= ALM_TIMER1_END_POS)
            {
                def += "OrangeRed" + ",";   // プログレスバーの色
            }else if (index <= ALM_TIMER_END_POS)
            {
                def += "Lime" + ",";   // プログレスバーの色
            } else if (index <= ALM_URL_END_POS)
            {
                def += ",";   // プログレスバーの色
            } else def += "";   // プログレスバーの色
            PageName = CmnProc.IniFile.ReadValue(section, "Name", "");
            int j = 0;

            str = CmnProc.IniFile.ReadValue(section, strIndex, def);

            string[] s = str.Split(',');
            Name = s[j++].Replace("@VTSCONMMA@", ",");            // アラーム名
            Enable = (s[j++].ToLower() == "true") ? true : false;   // 有効/無効
            AlmType = Convert.ToInt32(s[j++], 16);
            int year = int.Parse(s[j].Substring(0, 4));
            year = year < 1 ? 1 : year;
            int month = int.Parse(s[j].Substring(4, 2));
            month = month < 1 ? 1 : month;
            int day = int.Parse(s[j].Substring(6, 2));
            day = day < 1 ? 1 : day;
            // Hour, Min and Sec are taken as text, then the AlarmDateTime setter rewrites them in
            // two-digit form.
            Hour = s[j].Substring(8, 2);
            Min = s[j].Substring(10, 2);
            Sec = s[j++].Substring(12, 2);
            // As in LoadALM, zero date parts are raised to 1, so the all-zero default date gives
            // 0001/01/01.
            AlarmDateTime = new DateTime(year, month, day, int.Parse(Hour), int.Parse(Min), int.Parse(Sec));
            TooltipYMD = null;
            if (!(year < 2000))
            {
                TooltipYMD = Country.GetYmdString(AlarmDateTime);
            }
            // Only enabled timers with a date from 2000 on get this check: the timer counts as
            // active while its start lies in the future.
            if ((AlmType & ALM_TIMER) != 0 && Enable)
            { // リアル時間ではない
                if (!(year < 2000))
                {
                    DateTime start = new DateTime(year, month, day, int.Parse(Hour), int.Parse(Min), int.Parse(Sec));
                    DateTime now = DateTime.Now;
                    TimerActive = start > now;
                }
            }
            // Configs from version 2.4 on store a day field before the timer hour; older ones do
            // not, so TimerDay becomes "00" and the next fields are read one slot earlier.
            if (CmnProc.toDouble(mainWindow.ConfigVM.CommonData.Version, true) >= 2.4)
            {
                TimerDay = s[j++];
            } else
            {
                TimerDay = "00";
            }
            TimerHour = s[j++];
            TimerMin = s[j++];
            TimerSec = s[j++];

            int year2 = int.Parse(s[j].Substring(0, 4));
            int month2 = int.Parse(s[j].Substring(4, 2));
            int day2 = int.Parse(s[j].Substring(6, 2));
            int hour2 = int.Parse(s[j].Substring(8, 2));
            int minute2 = int.Parse(s[j].Substring(10, 2));
            int second2 = int.Parse(s[j++].Substring(12, 2));
            if (year2 > 0) AlarmDateTimeS = new DateTime(year2, month2, day2, hour2, minute2, second2);
            TimerActive = (s[j++].ToLower() == "true") ? true : false;
            DayOfWeek = Convert.ToInt32(s[j++], 16);
            // One action value stands for both flags: 1 means repeat, 2 means snooze, and anything
            // else leaves both false.
            int act = Convert.ToInt32(s[j++], 16);
            IsRepeat = (act == 1) ? true : false; ;
            IsSnooze = (act == 2) ? true : false; ;
            // The interval is parsed as hex here, so "B4" gives 180; an optional decimal field
            // further on replaces it.
            SnoozeInterval = Convert.ToInt32(s[j++], 16);
            almFile[0] = s[j++];

            almFile[1] = s[j++];
            Action = 0;
            // The action field is only parsed from version 2.5 on, but j steps past its slot below
            // in every case.
            if (CmnProc.toDouble(mainWindow.ConfigVM.CommonData.Version, true) >= 2.5)
            {
                Action = Convert.ToInt32(s[j], 16);
            }
            // Any repeat or snooze bit turns on both: Action 2 becomes 3 with IsRepeat and
            // IsSnooze true.
            if ((Action & (ACT_REPEAT | ACT_SNOOZE)) != 0)
            {
                Action |= (ACT_REPEAT | ACT_SNOOZE);
                IsRepeat = true;
                IsSnooze = true;
            }
            // Versions before 2.6 had no holiday bit, so it is added: 0x7E becomes 0xFE.
            if (CmnProc.toDouble(mainWindow.ConfigVM.CommonData.Version, true) < 2.6)
            {
                DayOfWeek = DayOfWeek | Syukujitu;
            }
            j++;
            Command = s[j++];
            if (almFile[0].Length == 0) almFile[0] = ConfigCommonData.ALM_FILE1;
            if (almFile[1].Length == 0) almFile[1] = ConfigCommonData.ALM_FILE2;
            // Without a stored colour, timer slots get OrangeRed or Lime, other ranges an empty
            // name, and indices above the URL range keep the current value.
            if (s.Count() > j)
            {
                ProgressColor = s[j++];
            } else
            {
                if (index <= ALM_NORMAL_END_POS)
                {
                    ProgressColor = "";
                } else if (index <= ALM_MAIJI_END_POS)
                {
                    ProgressColor = "";
                } else if (index <= ALM_TIMER1_END_POS)
                {
                    ProgressColor = "OrangeRed";
                } else if (index <= ALM_TIMER_END_POS)
                {
                    ProgressColor = "Lime";
                } else if (index <= ALM_URL_END_POS)
                {
                    ProgressColor = "";
                }
            }
            // The numeric trio is read only when three more fields exist; otherwise 60, 0 and 1.
            if (s.Count() > j + 2)
            {
                TargetVal = int.Parse(s[j++]);
                CurrentVal = int.Parse(s[j++]);
                GainVal = double.Parse(s[j++]);
            } else
            {
                TargetVal = 60;
                CurrentVal = 0;
                GainVal = 1;
            }
            Memo = s.Count() > j ? s[j++] : "";
            Memo = Memo.Replace("@VTSCRLF@", "\r\n");
            Memo = Memo.Replace("@VTSCONMMA@", ",");
            IsMark = s.Count() > j ? (s[j++].ToLower() == "true") ? true : false : false;
            MarkColor = s.Count() > j ? s[j++] : "Pink";
            // The decimal interval field, when present, replaces the hex one; a missing field
            // gives 180, and a value of zero or less is also raised to 180.
            SnoozeInterval = s.Count() > j ? Convert.ToInt32(s[j++]) : 180;
            SnoozeInterval = SnoozeInterval > 0 ? SnoozeInterval : 180;
            Url = s.Count() > j ? s[j++] : "";
            // True unless the field reads "false".
            ZumiAlarmRing = (s.Count() > j ? s[j++].ToLower() == "false" ? false : true : true) ? true : false;
            Image = (year < 2000) ? "" : "/Resources/calender24.ico";
            str = null;
            IsModify = false;
        }
        /// <summary>
        /// Setting a new value also rewrites Hour, Min and Sec as two-digit text, so 07:05:09 gives
        /// "07", "05" and "09"; assigning the current value returns early and leaves them as they
        /// are.
        /// </summary>
        public DateTime AlarmDateTime
        {
            get
            {
                return _AlarmDateTime;
            }
            set
            {
                if (_AlarmDateTime == value) return;
                _AlarmDateTime = value;

                Hour = value.Hour.ToString("00");
                Min = value.Minute.ToString("00");
                Sec = value.Second.ToString("00");
            }
        }

        /// <summary>
        /// Same pattern as AlarmDateTime, feeding SHour, SMin and SSec.
        /// </summary>
        public DateTime AlarmDateTimeS
        {
            get
            {
                return _AlarmDateTimeS;
            }
            set
            {
                if (_AlarmDateTimeS == value) return;
                _AlarmDateTimeS = value;

                SHour = value.Hour.ToString("00");
                SMin = value.Minute.ToString("00");
                SSec = value.Second.ToString("00");
            }
        }

        public String Name
        {
            get
            {
                return _Name;
            }
            set
            {
                if (_Name == value) return;
                _Name = value;
            }
        }

        /// <summary>
        /// "page,index" text that LoadALM, SaveALM and DeleteALM turn into the INI key, and that
        /// Index parses.
        /// </summary>
        public String Key
        {
            get
            {
                return _Key;
            }
            set
            {
                _Key = value;
            }
        }

        /// <summary>
        /// Second part of Key through CmnProc.toInt, so "3,12" gives 12; a Key without a comma
        /// gives -1.
        /// </summary>
        public int Index
        {
            get
            {
                string[] keys = Key.Split(',');
                return keys.Length > 1 ? CmnProc.toInt(keys[1],true) : -1;
            }
        }


        public bool Enable
        {
            get
            {
                return _Enable;
            }
            set
            {
                if (_Enable == value) return;
                _Enable = value;
            }
        }
        /// <summary>
        /// Each assignment of a new value recomputes every Is flag from its bit, so a value with
        /// several bits, such as 0x0C, makes IsTimer1, IsTimer2 and IsTimer all true.
        /// </summary>
        public int AlmType
        {
            get
            {
                return _AlmType;
            }
            set
            {
                if (_AlmType == value) return;
                _AlmType = value;
                IsNormal = (_AlmType & ALM_NORMAL) != 0;
                IsMaiji = (_AlmType & ALM_MAIJI) != 0;
                IsTimer1 = (_AlmType & ALM_TIMER1) != 0;
                IsTimer2 = (_AlmType & ALM_TIMER2) != 0;
                IsTimer = (_AlmType & ALM_TIMER) != 0;
                IsURL = (_AlmType & ALM_URL) != 0;
                IsQuick = (_AlmType & ALM_QUICK_TIMER) != 0;
                IsUser = (_AlmType & ALM_USER) != 0;
            }
        }
        public Boolean IsNormal { get; private set; }
        public Boolean IsMaiji { get; private set; }
        public Boolean IsTimer1 { get; private set; }
        public Boolean IsTimer2 { get; private set; }
        public Boolean IsTimer { get; private set; }
        public Boolean IsURL { get; private set; }
        public bool IsQuick { get; private set; }
        public bool IsUser { get; private set; }

        /// <summary>
        /// Reduces the flags to one type by first match in the order shown: 0x1001 gives ALM_NORMAL
        /// and drops the virtual bit, and 0x0C gives ALM_TIMER1.
        /// </summary>
        public int GetAlarmType()
        {
            return IsNormal ? ALM_NORMAL : IsMaiji ? ALM_MAIJI : IsTimer1 ? ALM_TIMER1 : IsTimer2 ? ALM_TIMER2 : IsTimer ? ALM_TIMER : IsURL ? ALM_URL : IsQuick ? ALM_QUICK_TIMER : IsUser ? ALM_USER : 0;
        }
        public string TimerHour { get => _TimerHour; set => _TimerHour = value; }

        public string PageName { get; set; }
        public string TabName { get; set; }

        private String enableStr;
        private String almTypeStr;

        /// <summary>
        /// Each day setter stores the flag and sets or clears its bit in DayOfWeek; DayOfWeek
        /// changes made elsewhere do not update these flags.
        /// </summary>
        public bool IsSunday
        {
            get
            {
                return _IsSunday;
            }
            set
            {
                _IsSunday = value;
                DayOfWeek = value ? DayOfWeek | Sunday : DayOfWeek & ~Sunday;
            }
        }

        public bool IsMonday
        {
            get
            {
                return _IsMonday;
            }
            set
            {
                _IsMonday = value;
                DayOfWeek = value ? DayOfWeek | Monday : DayOfWeek & ~Monday;
            }
        }
        public bool IsTuesday
        {
            get
            {
                return _IsTuesday;
            }
            set
            {
                _IsTuesday = value;
                DayOfWeek = value ? DayOfWeek | Tuesday : DayOfWeek & ~Tuesday;
            }
        }
        public bool IsWednesday
        {
            get
            {
                return _IsWednesday;
            }
            set
            {
                _IsWednesday = value;
                DayOfWeek = value ? DayOfWeek | Wednesday : DayOfWeek & ~Wednesday;
            }
        }
        public bool IsThursday
        {
            get
            {
                return _IsThursday;
            }
            set
            {
                _IsThursday = value;
                DayOfWeek = value ? DayOfWeek | Thursday : DayOfWeek & ~Thursday;
            }
        }

        public bool IsFriday
        {
            get
            {
                return _IsFriday;
            }
            set
            {
                _IsFriday = value;
                DayOfWeek = value ? DayOfWeek | Friday : DayOfWeek & ~Friday;
            }
        }
        public bool IsSaturday
        {
            get
            {
                return _IsSaturday;
            }
            set
            {
                _IsSaturday = value;
                DayOfWeek = value ? DayOfWeek | Saturday : DayOfWeek & ~Saturday;
            }
        }
        public bool IsSyukujitu
        {
            get
            {
                return _IsSyukujitu;
            }
            set
            {
                _IsSyukujitu = value;
                DayOfWeek = value ? DayOfWeek | Syukujitu : DayOfWeek & ~Syukujitu;
            }
        }
        public string TimerYMDHMS { get; set; }

        public string ProgressStr { get; set; }
        /// <summary>
        /// The getter always derives ON or OFF from Enable; a value assigned through the setter is
        /// stored in enableStr and never returned.
        /// </summary>
        public string EnableStr { get => Enable ? "ON" : "OFF"; set => enableStr = value; }
        /// <summary>
        /// Shows the virtual-time word when bit 0x1000 is set, so 0x1001 reads as virtual, and the
        /// real-time word otherwise; assigned values are not returned.
        /// </summary>
        public string AlmTypeStr { get => (AlmType & ALM_VIRTUAL) == ALM_VIRTUAL ? Country.GetWord("バーチャル時間") : Country.GetWord("リアル時間"); set => almTypeStr = value; }
        /// <summary>
        /// The same array as almFile, so writes through AlmFile[0] change what SaveALM stores.
        /// </summary>
        public string[] AlmFile { get => almFile; set => almFile = value; }
        public int Action { get; set; }
        /// <summary>
        /// プログレスバーの背景色
        /// </summary>
        public string BtnColor { get; set; }
        /// <summary>
        /// プログレスバーの目標値
        /// </summary>

        public int TargetVal { get; set; }

        /// <summary>
        /// プログレスバーの現在値
        /// </summary>
        public int CurrentVal { get; set; }

        /// <summary>
        /// Read as a double and written with the current culture, with any comma escaped in the INI
        /// line.
        /// </summary>
        public double GainVal { get; set; }
        public bool IsMark { get; set; }

        /// <summary>
        /// Picks black or white text to contrast with the mark background: black when unmarked,
        /// otherwise chosen by CmnProc.IsLightColor on the user hex value or on the named colour
        /// found in CmnProc.VtsColor, and black when that name is not in the list.
        /// </summary>
        public string StringColor
        {
            get
            {
                if (!IsMark)
                {
                    return "#FF" + "000000";
                } else if (IsMarkColorUser)
                {
                    return CmnProc.IsLightColor(MarkColorVal) ? "#FF" + "000000" : "#FF" + "FFFFFF";
                } else
                {
                    CmnProc.MyColor c = CmnProc.VtsColor.Where(x => x.Name == MarkColor).FirstOrDefault();
                    if (c == null) return "#FF" + "000000";
                    return CmnProc.IsLightColor(c.Color.ToString()) ? "#FF" + "000000" : "#FF" + "FFFFFF";
                }
            }
        }
        public SolidColorBrush MarkDispColor { get; set; }
        public SolidColorBrush ProgressDispColor { get; set; }
        public String Url { get; set; }
        public Style GridStyle { get; set; }
    }
}
