/*
 * Supplies the localized captions for the settings dialog, prepares its starting page and three
 * color pickers, and drives a once-per-second refresh of the timer progress shown in it. SetString
 * looks up each caption through Country.GetWord and stores it in a bound property. It then raises
 * change notifications by property name so the bound controls redraw together. OnInitDlg reads the
 * shared settings object to pick the starting page and to select entries in CmnProc.VtsColor.
 * SetupDlgUpdateTimer starts a DispatcherTimer whose ticks run DlgUpdateMethod over the timers of
 * the current page, and the window's Closing event stops it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Policy;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace RENVEVEL
{
    /// <summary>
    /// ConfigDlg.xaml の相互作用ロジック
    /// </summary>
    public partial class ConfigDlg : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Fills the caption properties from Country.GetWord for the current language, so calling
        /// it again after a language change relabels the dialog before the single notification pass
        /// at the end.
        /// </summary>
        void SetString()
        {
            MessageDispStr = Country.GetWord("メッセージを表示する");
            AlarmRingTimeStr = Country.GetWord("アラーム鳴動時間");
            SecStr = Country.GetWord("秒");
            AlarmStr = Country.GetWord("アラーム");
            AlarmVol = Country.GetWord("アラーム鳴動時に音量を上げる");
            AlarmMuteOFF = Country.GetWord("アラーム鳴動時にミュートを解除する");
            DefaultStr = Country.GetWord("デフォルト");
            TopMove = Country.GetWord("先頭へ");
            NextMove = Country.GetWord("次へ");
            PrevMove = Country.GetWord("前へ");
            EndMove = Country.GetWord("末尾へ");
            ClickThroughMode = Country.GetWord("クリックスルーモード");
            HDModeStr = Country.GetWord("HDモード");
            AddStr = Country.GetWord("追加");
            EditStr = Country.GetWord("編集");
            DeleteStr = Country.GetWord("削除");
            ClearStr = Country.GetWord("クリア");
            EditDateTooltip = Country.GetWord("ダブルクリックして編集");
            Basic = Country.GetWord("基本");
            Display = Country.GetWord("表示");
            FontStr = Country.GetWord("フォント");
            Other = Country.GetWord("その他");
            Settings = Country.GetWord("設定");
            CountryLanguage = Country.GetWord("言語");
            DateFormat = Country.GetWord("年月日のフォーマット");
            YmdFormatWeekdayLang = Country.GetWord("曜日カルチャ");
            Copy = Country.GetWord("コピー");
            Paste = Country.GetWord("貼り付け");
            ResetStr = Country.GetWord("リセット");
            ResetTimeOnly = Country.GetWord("リセット(時間のみ)");
            MarkStr = Country.GetWord("マーク");
            TodayOnly = Country.GetWord("今日だけ");
            FakeTimeDisplay = Country.GetWord("ニセ時刻表示");
            HoursMinutesAndSecondsConversion = Country.GetWord("時分秒変換");
            // Built from two separate lookups joined with no separator, so each half is translated
            // on its own and a space appears only if the translations carry one.
            UserCopy = Country.GetWord("ユーザー定義へ") + Country.GetWord("コピー");
            UserMove = Country.GetWord("ユーザー定義へ") + Country.GetWord("移動");
            UserAdd = Country.GetWord("ユーザー定義") + Country.GetWord("追加");
            UserDel = Country.GetWord("ユーザー定義") + Country.GetWord("削除");
            UserClear = Country.GetWord("ユーザー定義") + Country.GetWord("クリア");
            Properties = Country.GetWord("プロパティ");
            RealTime = Country.GetWord("リアル時間");
            AlmTypeStr = Country.GetWord("リアル時間");
            VirtualTime = Country.GetWord("仮想時間");
            AlarmSet = Country.GetWord("アラームセット");
            CommonSettings = Country.GetWord("共 通 設 定");
            UserSettings = Country.GetWord("ユーザー定義");
            VersionCheckAtStartup = Country.GetWord("起動時にバージョンチェックを行う");
            TaskTray = Country.GetWord("タスクトレイに常駐する");
            MultiLaunchStr = Country.GetWord("複数起動許可");
            MultiMonitorStr = Country.GetWord("メインモニタ外への移動許可");
            DoNotDisplayTitleBar = Country.GetWord("タイトルバーを表示しない");
            MainWindowTransparency = Country.GetWord("メインウィンドウの透明度");
            MainBackColor = Country.GetWord("メインウィンドウの背景色");
            InitialFocusWhenSettingScreenIsDisplayed = Country.GetWord("設定画面の初期フォーカス");
            Tab = Country.GetWord("タブ");
            TimeTextColor = Country.GetWord("時刻の文字色");
            TimeTransparencyWhenSemiTransparent = Country.GetWord("半透明時の時刻の透明度");
            StartInSemiTransparentMode = Country.GetWord("半透明モード");
            HideVTSForAFewSecondsWhenMouseIsHoveredOverIt = Country.GetWord("VTSをマウスでポイントすると数秒間VTSが隠れます");
            StartInGameMode = Country.GetWord("ゲームモード");
            DisplayInVirtualTime = Country.GetWord("バーチャル時間で表示");
            DisplayInFront = Country.GetWord("手前に表示する");
            ChangeTextColorByTimeZone = Country.GetWord("時間帯で文字色を変える");
            HolidayMainWindow = Country.GetWord("祝日のメインウィンドウ");
            KeyboardSettings = Country.GetWord("キーボード設定");
            YmdDisp = Country.GetWord("年月日を表示する");
            TopStr = Country.GetWord("上");
            BottomStr = Country.GetWord("下");
            Seconds = Country.GetWord("秒を表示する");
            MakeTheFontSizeOfSecondsTheSame = Country.GetWord("秒のサイズを揃える");
            InvertTheTimerProgressBarProgressDisplay = Country.GetWord("タイマーの進捗表示を反転する");
            RegisterAtStartup = Country.GetWord("スタートアップに登録する");
            Hour1 = Country.GetWord("1時間を");
            SimulateInSeconds = Country.GetWord("秒でシミュレート");
            SecondCorrection = Country.GetWord("補正秒");
            MainScreenFont = Country.GetWord("メイン画面のフォント");
            Bold = Country.GetWord("太字");
            Italic = Country.GetWord("斜体");
            DigitStyle = Country.GetWord("デジタル表示風");
            KeepFontStretch = Country.GetWord("フォントの縦横比を維持");
            TimeStr = Country.GetWord("時刻");
            DateStr = Country.GetWord("日付");
            LeftMargin = Country.GetWord("左マージン");
            TopMargin = Country.GetWord("上マージン");
            RightMargin = Country.GetWord("右マージン");
            BottomMargin = Country.GetWord("下マージン");
            FontSizeRatio = Country.GetWord("フォントサイズの比率");
            HorizontalPos = Country.GetWord("横位置");
            LeftPos = Country.GetWord("左寄せ");
            CenterPos = Country.GetWord("中央寄せ");
            RightPos = Country.GetWord("右寄せ");
            AddShadow = Country.GetWord("影を付ける");
            ShadowMargin = Country.GetWord("影のマージン");
            ShadowColor = Country.GetWord("影の色");
            OtherAppVolConStr = Country.GetWord("他アプリケーションの非アクティブ時のボリュームをミュートする");
            OutputLog = Country.GetWord("ログを出力する");
            ProgramUsedToDisplayLog = Country.GetWord("ログ表示に使用するプログラム");
            Reference = Country.GetWord("参照");
            LogDisplay = Country.GetWord("ログ表示");
            LogClear = Country.GetWord("ログクリア");
            INIDisplay = Country.GetWord("INI表示");
            TimeMinuteAlarm = Country.GetWord("時 分 ア ラ ー ム");
            HourlyAlarm = Country.GetWord("毎 時 ア ラ ー ム");
            Timer1 = Country.GetWord("タイマー1");
            Timer2 = Country.GetWord("タイマー2");
            URLMonitoring = Country.GetWord("URL監視");
            CancelDateSpecification = Country.GetWord("日付指定を解除");
            CancelTheDateSpecification = Country.GetWord("日付指定を解除します");
            DoYouWantToCancelTheDateSelection = Country.GetWord("日付指定を解除しますか？");
            Colon = Country.GetWord("：");
            Minute = Country.GetWord("分");
            TimerStr = Country.GetWord("タイマー");
            SearchWord = Country.GetWord("検索ワード");
            Cancel = Country.GetWord("キャンセル");
            UseShortcutKeys = Country.GetWord("ショートカットキーを使う");
            VacationSetting = Country.GetWord("休暇") + Country.GetWord("設定");
            OperationStr = Country.GetWord("動作");
            MuteStr = Country.GetWord("ミュート");
            AlarmOFFStr = Country.GetWord("アラームOFF");
            // The "VTS " prefix is a fixed literal and is not translated; only the second word
            // comes from the lookup.
            VTSEndStr = "VTS " + Country.GetWord("終了");
            NoChangeStr = Country.GetWord("変更なし");
            PowerOFFStr = Country.GetWord("電源OFF");
            ForcePowerOFFStr = Country.GetWord("電源OFF(強制)");
            // The color button handler is invoked directly with a null event argument for each of
            // the three color buttons, so that handler must keep working when e is null.
            btnColor_Click(btnMainColor, null);
            btnColor_Click(btnClockColor, null);
            btnColor_Click(btnShadowColor, null);

            // Notifications go out only after all assignments, so a caption property whose setter
            // does not notify by itself refreshes only through this call.
            OnPropertyChanged();
        }

        /// <summary>
        /// Raises a notification by name through the string overload for each caption, and also for
        /// MainColorVal, ClockColorVal, ShadowColorVal, MainDlgOpacity and TextOpacity, which
        /// SetString does not assign. The strings must match the property names exactly; a misspelt
        /// name refreshes nothing and reports no error.
        /// </summary>
        private new void OnPropertyChanged()
        {
            OnPropertyChanged("MessageDispStr");
            OnPropertyChanged("AlarmRingTimeStr");
            OnPropertyChanged("SecStr");
            OnPropertyChanged("AlarmStr");
            OnPropertyChanged("AlarmVol");
            OnPropertyChanged("AlarmMuteOFF");
            OnPropertyChanged("DefaultStr");
            OnPropertyChanged("TopMove");
            OnPropertyChanged("NextMove");
            OnPropertyChanged("PrevMove");
            OnPropertyChanged("EndMove");
            OnPropertyChanged("ClickThroughMode");
            OnPropertyChanged("HDModeStr");
            OnPropertyChanged("AddStr");
            OnPropertyChanged("EditStr");
            OnPropertyChanged("DeleteStr");
            OnPropertyChanged("ClearStr");
            OnPropertyChanged("EditDateTooltip");
            OnPropertyChanged("Basic");
            OnPropertyChanged("Display");
            OnPropertyChanged("FontStr");
            OnPropertyChanged("Other");
            OnPropertyChanged("Settings");
            OnPropertyChanged("CountryLanguage");
            OnPropertyChanged("DateFormat");
            OnPropertyChanged("YmdFormatWeekdayLang");
            OnPropertyChanged("Copy");
            OnPropertyChanged("Paste");
            OnPropertyChanged("ResetStr");
            OnPropertyChanged("ResetTimeOnly");
            OnPropertyChanged("MarkStr");
            OnPropertyChanged("TodayOnly");
            OnPropertyChanged("FakeTimeDisplay");
            OnPropertyChanged("MainColorVal");
            OnPropertyChanged("ClockColorVal");
            OnPropertyChanged("ShadowColorVal");
            OnPropertyChanged("HoursMinutesAndSecondsConversion");
            OnPropertyChanged("UserCopy");
            OnPropertyChanged("UserMove");
            OnPropertyChanged("UserAdd");
            OnPropertyChanged("UserDel");
            OnPropertyChanged("UserClear");
            OnPropertyChanged("Properties");
            OnPropertyChanged("RealTime");
            OnPropertyChanged("AlmTypeStr");
            OnPropertyChanged("VirtualTime");
            OnPropertyChanged("AlarmSet");
            OnPropertyChanged("CommonSettings");
            OnPropertyChanged("UserSettings");
            OnPropertyChanged("VersionCheckAtStartup");
            OnPropertyChanged("TaskTray");
            OnPropertyChanged("MultiLaunchStr");
            OnPropertyChanged("MultiMonitorStr");
            OnPropertyChanged("DoNotDisplayTitleBar");
            OnPropertyChanged("MainWindowTransparency");
            OnPropertyChanged("MainBackColor");
            OnPropertyChanged("InitialFocusWhenSettingScreenIsDisplayed");
            OnPropertyChanged("Tab");
            OnPropertyChanged("TimeTextColor");
            OnPropertyChanged("TimeTransparencyWhenSemiTransparent");
            OnPropertyChanged("StartInSemiTransparentMode");
            OnPropertyChanged("HideVTSForAFewSecondsWhenMouseIsHoveredOverIt");
            OnPropertyChanged("StartInGameMode");
            OnPropertyChanged("DisplayInVirtualTime");
            OnPropertyChanged("DisplayInFront");
            OnPropertyChanged("ChangeTextColorByTimeZone");
            OnPropertyChanged("HolidayMainWindow");
            OnPropertyChanged("KeyboardSettings");
            OnPropertyChanged("YmdDisp");
            OnPropertyChanged("TopStr");
            OnPropertyChanged("BottomStr");
            OnPropertyChanged("Seconds");
            OnPropertyChanged("MakeTheFontSizeOfSecondsTheSame");
            OnPropertyChanged("InvertTheTimerProgressBarProgressDisplay");
            OnPropertyChanged("RegisterAtStartup");
            OnPropertyChanged("Hour1");
            OnPropertyChanged("SimulateInSeconds");
            OnPropertyChanged("SecondCorrection");
            OnPropertyChanged("MainScreenFont");
            OnPropertyChanged("Bold");
            OnPropertyChanged("Italic");
            OnPropertyChanged("DigitStyle");
            OnPropertyChanged("KeepFontStretch");
            OnPropertyChanged("TimeStr");
            OnPropertyChanged("DateStr");
            OnPropertyChanged("LeftMargin");
            OnPropertyChanged("TopMargin");
            OnPropertyChanged("RightMargin");
            OnPropertyChanged("BottomMargin");
            OnPropertyChanged("FontSizeRatio");
            OnPropertyChanged("HorizontalPos");
            OnPropertyChanged("LeftPos");
            OnPropertyChanged("CenterPos");
            OnPropertyChanged("RightPos");
            OnPropertyChanged("AddShadow");
            OnPropertyChanged("ShadowMargin");
            OnPropertyChanged("ShadowColor");
            OnPropertyChanged("OtherAppVolConStr");
            OnPropertyChanged("OutputLog");
            OnPropertyChanged("ProgramUsedToDisplayLog");
            OnPropertyChanged("Reference");
            OnPropertyChanged("LogDisplay");
            OnPropertyChanged("LogClear");
            OnPropertyChanged("INIDisplay");
            OnPropertyChanged("TimeMinuteAlarm");
            OnPropertyChanged("CancelDateSpecification");
            OnPropertyChanged("CancelTheDateSpecification");
            OnPropertyChanged("DoYouWantToCancelTheDateSelection");
            OnPropertyChanged("Colon");
            OnPropertyChanged("HourlyAlarm");
            OnPropertyChanged("Minute");
            OnPropertyChanged("TimerStr");
            OnPropertyChanged("Timer1");
            OnPropertyChanged("Timer2");
            OnPropertyChanged("URLMonitoring");
            OnPropertyChanged("SearchWord");
            OnPropertyChanged("Cancel");
            OnPropertyChanged("UseShortcutKeys");
            OnPropertyChanged("MainDlgOpacity");
            OnPropertyChanged("TextOpacity");
            OnPropertyChanged("VacationSetting");
            OnPropertyChanged("OperationStr");
            OnPropertyChanged("MuteStr");
            OnPropertyChanged("AlarmOFFStr");
            OnPropertyChanged("VTSEndStr");
            OnPropertyChanged("NoChangeStr");
            OnPropertyChanged("PowerOFFStr");
            OnPropertyChanged("ForcePowerOFFStr");
        }

        /// <summary>
        /// Stores 0 in ConfigDlgCmnData.ForcusControl, while rdoAlarmTab_Click stores 1; the two
        /// radio buttons share that one field, so the last one clicked decides its value.
        /// </summary>
        private void rdoAlarmsetCmb_Click(object sender, RoutedEventArgs e)
        {
            ConfigDlgCmnData.ForcusControl = 0;
        }

        private void rdoAlarmTab_Click(object sender, RoutedEventArgs e)
        {
            ConfigDlgCmnData.ForcusControl = 1;
        }

        /// <summary>
        /// Shared settings read by OnInitDlg, DlgUpdateMethod and the radio handlers; it is
        /// dereferenced directly, so it must be assigned before any of them runs.
        /// </summary>
        public ConfigCommonData ConfigDlgCmnData { get; set; }
        /// <summary>
        /// Alarm pages indexed by Page; DlgUpdateMethod reads AlarmPageWk[Page] every tick, so Page
        /// must stay within its count while the timer runs.
        /// </summary>
        public ObservableCollection<ConfigAlarmPage> AlarmPageWk { get; set; }
        public List<string> PageNameList { get; set; }

        /// <summary>
        /// A negative SelectPage is clamped to 0, so -1 opens page 0. The page is added to
        /// ModPageList only if it is not already there, which keeps that list free of duplicates.
        /// </summary>
        public void OnInitDlg()
        {
            ConfigDlgCmnData.SelectPage = ConfigDlgCmnData.SelectPage < 0 ? 0 : ConfigDlgCmnData.SelectPage;
            Page = ConfigDlgCmnData.SelectPage;
            if (!ModPageList.Contains(Page))
                ModPageList.Add(Page);
            // Common settings are loaded before the alarm page, and both before the color pickers
            // are set up.
            SetDlgCommon();
            SetDlgAlarm(false);

            cmbMainColor.DataContext = CmnProc.VtsColor;
            // Finds the stored color name in VtsColor and selects the entry at that match's Index,
            // so Index must equal the entry's position in the list for the right item to be
            // selected.
            CmnProc.MyColor maincol = CmnProc.VtsColor.Where(x => x.Name == ConfigDlgCmnData.MainBackground).FirstOrDefault();
            cmbMainColor.SelectedItem = CmnProc.VtsColor[maincol.Index];
            // An empty stored hex value falls back to the selected entry's own color string with
            // the leading '#' removed; a non-empty stored value is shown as is and takes
            // precedence over the named color.
            txtMainColor.Text = ConfigDlgCmnData.MainBackgroundVal.Length == 0 ? CmnProc.VtsColor[maincol.Index].Color.ToString().Replace("#","") : ConfigDlgCmnData.MainBackgroundVal;

            cmbColor.DataContext = CmnProc.VtsColor;
            // Same name-to-entry lookup and hex fallback as the main background, applied to the
            // clock text color.
            CmnProc.MyColor clockcol = CmnProc.VtsColor.Where(x => x.Name == ConfigDlgCmnData.ClockColor).FirstOrDefault();
            cmbColor.SelectedItem = CmnProc.VtsColor[clockcol.Index];
            txtClockColor.Text = ConfigDlgCmnData.ClockColorVal.Length == 0 ? CmnProc.VtsColor[clockcol.Index].Color.ToString().Replace("#", "") : ConfigDlgCmnData.ClockColorVal;

            cmbShadowColor.DataContext = CmnProc.VtsColor;
            // Same lookup and fallback again, applied to the shadow color.
            CmnProc.MyColor shadowcol = CmnProc.VtsColor.Where(x => x.Name == ConfigDlgCmnData.ShadowColor).FirstOrDefault();
            cmbShadowColor.SelectedItem = CmnProc.VtsColor[shadowcol.Index];
            txtShadowColor.Text = ConfigDlgCmnData.ShadowColorVal.Length == 0 ? CmnProc.VtsColor[shadowcol.Index].Color.ToString().Replace("#", "") : ConfigDlgCmnData.ShadowColorVal;
        }

        /// <summary>
        /// Runs once per second. For each enabled timer of the current page it derives a bar
        /// percentage and a remaining-time text from the start stamp AlarmDateTimeS, the end
        /// AlarmDateTime and the current time. It clears the timer's active flag once the end is
        /// reached. A negative Page means no page is loaded, so nothing is updated.
        /// </summary>
        void DlgUpdateMethod(object sender, EventArgs e)
        {
            if (Page < 0) return;

            // タイマー処理
            TimeSpan ts;
            // Only entries from ALM_TIMER1_POS onward are scanned; the IsTimer check below still
            // skips non-timer entries in that range.
            for (int j = ConfigAlarmData.ALM_TIMER1_POS; j < AlarmPageWk[Page].AlarmData.Count; j++)
            {
                ConfigAlarmData AlmData = AlarmPageWk[Page].AlarmData[j];
                if (!AlmData.IsTimer)
                    continue;
                if (!AlmData.Enable)
                    continue;
                // An inactive timer, or one whose end year is before 2000 and is treated as unset,
                // shows an empty bar and the idle 00:00:00 text.
                if (!AlmData.TimerActive || AlmData.AlarmDateTime.Year < 2000)
                {
                    AlmData.Progress.Value = 0;
                    AlmData.ProgressStr = "00:00:00";
                    continue;
                }

                if (AlmData.AlarmDateTime.Year < 2000)
                {
                    AlmData.TimerActive = false;
                    continue;
                }
                // A start stamp whose fields add up to zero is treated as never set, so the timer
                // is switched off and its display is left as it was.
                if (AlmData.AlarmDateTimeS.Year + AlmData.AlarmDateTimeS.Month
                    + AlmData.AlarmDateTimeS.Day + AlmData.AlarmDateTimeS.Hour
                    + AlmData.AlarmDateTimeS.Minute + AlmData.AlarmDateTimeS.Second == 0)
                {
                    AlmData.TimerActive = false;
                    continue;
                }

                // Rebuilds the start time in whole seconds, dropping any fraction, so the total
                // duration below is a whole number of seconds.
                var dts = new DateTime(AlmData.AlarmDateTimeS.Year, AlmData.AlarmDateTimeS.Month, AlmData.AlarmDateTimeS.Day, AlmData.AlarmDateTimeS.Hour, AlmData.AlarmDateTimeS.Minute, AlmData.AlarmDateTimeS.Second);
                var dtn = DateTime.Now;
                // Passing the end only clears the flag here; this tick still computes the values,
                // and the non-positive remaining time then resets the display further down.
                if (AlmData.AlarmDateTime < dtn)
                    AlmData.TimerActive = false;
                // smax holds the full start-to-end duration in seconds; ts is then reused for the
                // time still remaining until the end.
                ts = AlmData.AlarmDateTime - dts;
                var smax = ts.TotalSeconds;
                ts = AlmData.AlarmDateTime - dtn;
                // A zero-length timer, with start equal to end, uses 1 as the divisor, so the
                // percentage below cannot divide by zero.
                smax = smax == 0 ? 1 : smax;
                // By default the bar shows the remaining share and falls from 100 to 0; with
                // GainProgress it shows the elapsed share and rises. Example: start 10:00:00, end
                // 10:10:00 and now 10:04:00 give smax 600 and 360 s left, so the bar shows 60 by
                // default or 40 with GainProgress.
                if (!ConfigDlgCmnData.GainProgress)
                {
                    AlmData.Progress.Value = ts.TotalSeconds * 100 / smax;
                }
                else
                {
                    AlmData.Progress.Value = (smax - ts.TotalSeconds) * 100 / smax;
                }
                // Whole days fold into the hour count, so 1 day 2 h 3 min 4 s left reads 26:03:04.
                // Hours are not zero-padded, so 5 h 3 min 4 s reads 5:03:04, and fractional
                // seconds are dropped.
                var sh = ts.Days * 24 + ts.Hours;
                var sm = ts.Minutes;
                if (sm >= 60) { sh++; sm -= 60; }
                var ss = ts.Seconds;
                if (ss >= 60) { sm++; ss -= 60; }
                AlmData.ProgressStr = string.Format("{0}:{1:00}:{2:00}", sh, sm, ss);
                // Once the end is reached or passed, the timer stops and its display returns to
                // the idle 00:00:00 text instead of showing a negative countdown.
                if (ts.TotalSeconds <= 0)
                {
                    AlmData.TimerActive = false;
                    AlmData.Progress.Value = 0;
                    AlmData.ProgressStr = "00:00:00";
                }
                // Raised after all of this tick's changes, so bindings read the final bar value
                // and text.
                AlmData.OnPropertyChanged("Progress.Value");
                AlmData.OnPropertyChanged("ProgressStr");
                // The timer currently open in the property view mirrors the values of the same
                // timer (same key) only.
                if (PropAlmData != null && PropAlmData.Key == AlmData.Key)
                {
                    // The values are copied rather than recomputed, so the property view shows the
                    // same numbers as the list row for this tick.
                    PropAlmData.Progress.Value = AlmData.Progress.Value;
                    PropAlmData.ProgressStr = AlmData.ProgressStr;
                    PropAlmData.OnPropertyChanged("Progress.Value");
                    PropAlmData.OnPropertyChanged("ProgressStr");
                }
            }
        }

        /// <summary>
        /// A DispatcherTimer ticks on the dispatcher thread of the window that creates it, which
        /// lets DlgUpdateMethod change bound objects directly. Each call creates a new timer and
        /// adds another Closing handler, so it is meant to run once per dialog. The Closing hook
        /// stops the ticks as soon as the window starts to close.
        /// </summary>
        private void SetupDlgUpdateTimer()
        {
            dlgUpdateTimer = new DispatcherTimer();
            dlgUpdateTimer.Interval = new TimeSpan(0, 0, 1);
            dlgUpdateTimer.Tick += DlgUpdateMethod;
            dlgUpdateTimer.Start();
            Closing += StopDlgUpdateTimer;
        }

        /// <summary>
        /// Only stops the timer and leaves e.Cancel untouched, so this handler never blocks the
        /// window from closing.
        /// </summary>
        private void StopDlgUpdateTimer(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (dlgUpdateTimer != null)
                dlgUpdateTimer.Stop();
        }
    }
}
