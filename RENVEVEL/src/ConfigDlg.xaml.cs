/*
 * Code-behind for a WPF settings window that edits alarm pages and common settings taken from the
 * main window, and uses itself as its own DataContext so XAML can bind to its many text
 * properties. The constructor resets the main window's fake time, takes the main window's
 * TempCmnData as ConfigDlgCmnData, fills AlarmPageWk from the main window's alarm pages, and gives
 * each tab a hex tag. Window_Loaded then shows the first settings page, syncs controls and
 * calendars, and either jumps to the alarm passed to the constructor or sorts the tabs. The tab
 * tags written in the constructor are parsed back in SelectTab, so both must use the same hex
 * format.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using static RENVEVEL.ConfigAlarmData;
using VtsApp;
using static VtsApp.MainWindow;
using Microsoft.Win32;
using System.Runtime.CompilerServices;

namespace RENVEVEL {
    /// <summary>
    /// ConfigDlg.xaml の相互作用ロジック
    /// </summary>
    public partial class ConfigDlg : Window, System.ComponentModel.INotifyPropertyChanged {
        private DispatcherTimer dlgUpdateTimer;
        public int Page { get; set; } = 0;
        /// <summary>
        /// Stays false through the constructor and becomes true only at the start of Window_Loaded.
        /// </summary>
        private bool IsInit = false;
        /// <summary>
        /// An ObservableCollection notifies bound lists when items are added or removed, but
        /// replacing the whole collection through this setter raises no change event.
        /// </summary>
        public ObservableCollection<ConfigAlarmData> ModifyAlarmDataList { get; set; } = new ObservableCollection<ConfigAlarmData>();

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName supplies the calling property's name; a caller outside a property
        /// setter must pass the property name explicitly, or the notification carries the wrong
        /// name.
        /// </summary>
        public void OnPropertyChanged([CallerMemberName] string propertyName = "") {
            //変更通知イベントを発生
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// SourceInitialized comes after the native window handle exists, so the CmnProc call runs
        /// once a handle is available; base runs first so normal WPF handling is not skipped.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e) {
            base.OnSourceInitialized(e);
            CmnProc.CreateCloseOnlyDialog(e, this);
        }
        #region Language

        #region ポップアップメニュー
        /// <summary>
        /// These text properties, like every string property in this region, are plain
        /// auto-properties that raise no PropertyChanged. A bound control shows the value present
        /// when its binding reads it, unless OnPropertyChanged is called with that property's name.
        /// </summary>
        public string MessageDispStr { get; set; }
        public string AlarmRingTimeStr { get; set; }
        public string SecStr { get; set; }
        public string AlarmStr { get; set; }
        public string AlarmVol { get; set; }
        public string AlarmMuteOFF { get; set; }
        public string DefaultStr { get; set; }
        public string TopMove { get; set; }
        public string NextMove { get; set; }
        public string PrevMove { get; set; }
        public string EndMove { get; set; }
        public string ClickThroughMode { get; set; }
        public string HDModeStr { get; set; }
        public string AddStr { get; set; }
        public string EditStr { get; set; }
        public string DeleteStr { get; set; }
        public string ClearStr { get; set; }
        public string EditDateTooltip { get; set; }
        public string Basic { get; set; }
        public string Display { get; set; }
        public string FontStr { get; set; }
        public string Other { get; set; }
        #endregion

        #region 基本設定

        public string Settings { get; set; }
        public string CountryLanguage { get; set; }
        public string DateFormat { get; set; }
        public string YmdFormatWeekdayLang { get; set; }
        public string Copy { get; set; }
        public string Paste { get; set; }
        public string ResetStr { get; set; }
        public string ResetTimeOnly { get; set; }
        public string MarkStr { get; set; }
        public string MainColorVal { get; set; }
        public string ClockColorVal { get; set; }
        public string ShadowColorVal { get; set; }
        public string TodayOnly { get; set; }
        public string FakeTimeDisplay { get; set; }
        public string HoursMinutesAndSecondsConversion { get; set; }
        public string UserCopy { get; set; }
        public string UserMove { get; set; }
        public string UserAdd { get; set; }
        public string UserDel { get; set; }
        public string UserClear { get; set; }
        public string Properties { get; set; }
        public string RealTime { get; set; }
        public string AlmTypeStr { get; set; }
        public string VirtualTime { get; set; }
        public string AlarmSet { get; set; }
        public string CommonSettings { get; set; }
        public string UserSettings { get; set; }
        public string VersionCheckAtStartup { get; set; }
        public string TaskTray { get; set; }
        public string MultiLaunchStr { get; set; }
        public string MultiMonitorStr { get; set; }
        public string DoNotDisplayTitleBar { get; set; }
        public string MainWindowTransparency { get; set; }
        public string MainBackColor { get; set; }
        public string InitialFocusWhenSettingScreenIsDisplayed { get; set; }
        public string Tab { get; set; }

        #endregion

        #region 表示

        public string TimeTextColor { get; set; }
        public string TimeTransparencyWhenSemiTransparent { get; set; }
        public string StartInSemiTransparentMode { get; set; }
        public string HideVTSForAFewSecondsWhenMouseIsHoveredOverIt { get; set; }
        public string StartInGameMode { get; set; }
        public string DisplayInVirtualTime { get; set; }
        public string DisplayInFront { get; set; }
        public string ChangeTextColorByTimeZone { get; set; }
        public string HolidayMainWindow { get; set; }
        public string KeyboardSettings { get; set; }
        public string YmdDisp { get; set; }
        public string Seconds { get; set; }
        public string MakeTheFontSizeOfSecondsTheSame { get; set; }
        public string InvertTheTimerProgressBarProgressDisplay { get; set; }
        public string RegisterAtStartup { get; set; }
        public string Hour1 { get; set; }
        public string SimulateInSeconds { get; set; }
        public string SecondCorrection { get; set; }

        #endregion

        #region フォント
        public string MainScreenFont { get; set; }
        public string Bold { get; set; }
        public string Italic { get; set; }
        public string DigitStyle { get; set; }
        public string KeepFontStretch { get; set; }
        public string TimeStr { get; set; }
        public string DateStr { get; set; }
        public string LeftMargin { get; set; }
        public string TopMargin { get; set; }
        public string RightMargin { get; set; }
        public string BottomMargin { get; set; }
        public string FontSizeRatio { get; set; }
        public string HorizontalPos { get; set; }
        public string LeftPos { get; set; }
        public string CenterPos { get; set; }
        public string RightPos { get; set; }
        public string AddShadow { get; set; }
        public string ShadowMargin { get; set; }
        public string ShadowColor { get; set; }
        #endregion

        #region その他

        public string OtherAppVolConStr { get; set; }
        public string OutputLog { get; set; }
        public string ProgramUsedToDisplayLog { get; set; }
        public string Reference { get; set; }
        public string LogDisplay { get; set; }
        public string LogClear { get; set; }
        public string INIDisplay { get; set; }
        #endregion

        #region アラーム関連
        public string TimeMinuteAlarm { get; set; }
        public string CancelDateSpecification { get; set; }
        public string CancelTheDateSpecification { get; set; }
        public string DoYouWantToCancelTheDateSelection { get; set; }
        public string Colon { get; set; }
        public string HourlyAlarm { get; set; }
        public string Minute { get; set; }
        public string TimerStr { get; set; }
        public string Timer1 { get; set; }
        public string Timer2 { get; set; }
        public string URLMonitoring { get; set; }
        public string SearchWord { get; set; }
        public string Cancel { get; set; }
        public string UseShortcutKeys { get; set; }
        #endregion

        public string TopStr { get; set; }
        public string BottomStr { get; set; }
        public string MainDlgOpacity { get; set; }
        public string TextOpacity { get; set; }
        public string VacationSetting { get; set; }
        public string OperationStr { get; set; }
        public string MuteStr { get; set; }
        public string AlarmOFFStr { get; set; }
        public string VTSEndStr { get; set; }
        public string NoChangeStr { get; set; }
        public string PowerOFFStr { get; set; }
        public string ForcePowerOFFStr { get; set; }
        /// <summary>
        /// A public field rather than a property, so WPF data binding cannot target it; it starts
        /// at None.
        /// </summary>
        public Country.Language SelectLang = Country.Language.None;
        #endregion

        /// <summary>
        /// These defaults are overwritten in the constructor from ConfigDlgCmnData before
        /// DataContext is set.
        /// </summary>
        public System.Windows.Visibility IniDisp { get; set; } = System.Windows.Visibility.Collapsed;
        public System.Windows.Visibility ScreenInfoDisp { get; set; } = System.Windows.Visibility.Visible;

        public List<int> ModPageList { get; set; } = new List<int>();
        public List<int> ModAlarmList { get; set; } = new List<int>();
        public List<ModifyInfo> ModInfoList { get; set; } = new List<ModifyInfo>();
        public string PrevTxt { get; set; } = "00";

        /// <summary>
        /// Built from a string array of ALM_MAX_NUM elements, so Count equals ALM_MAX_NUM from the
        /// start and every index below it is valid, though each entry is null until assigned.
        /// </summary>
        List<string> MarkColor = new List<string>(new string[ConfigAlarmData.ALM_MAX_NUM]);

        private DispatcherTimer configClockTimer = null;

        ConfigAlarmData prmAlmData = null;
        ConfigAlarmData PropAlmData = null;

        /// <summary>
        /// When almData is given, its Page and Index are used by Window_Loaded to open that alarm's
        /// page and tab; an out-of-range Page or Index then throws there.
        /// </summary>
        public ConfigDlg(VtsApp.MainWindow mainWindow, ConfigAlarmData almData = null) {
            InitializeComponent();

            SetupTimer();

            // Opening the dialog turns off the main window's fake time mode and clears its fake
            // date.
            mainWindow.FakeDateTimeMode = VtsApp.MainWindow.FAKE_NONE;
            mainWindow.FakeDateTime = DateTime.MinValue.Date;

            this.mainWindow = mainWindow;
            prmAlmData = almData;

            SetupDlgUpdateTimer();

            this.Top = 100d;
            // Centers the window horizontally on the primary screen; for example, a 1920-wide
            // screen and an 800-wide window give Left = (1920 - 800) / 2 = 560.
            this.Left = (System.Windows.SystemParameters.PrimaryScreenWidth - this.Width) / 2d;
            // Everything later in the dialog reads common settings through ConfigDlgCmnData.
            ConfigDlgCmnData = mainWindow.TempCmnData;
            // HD mode makes the window 760 high, sets the row to a fixed 600 pixels, and gives OK
            // and Cancel a top margin of 5.
            if (mainWindow.TempCmnData.IsHDMode == true) {
                this.Height = 760d;
                rowHDHeight.Height = new GridLength(600d, GridUnitType.Pixel);
                Thickness margin = OkButton.Margin;
                margin.Top = 5;
                OkButton.Margin = margin;
                CancelButton.Margin = margin;
            }
            // AlarmPageWk holds each page's Clone() result rather than the page objects in
            // mainWindow.ConfigVM.AlarmPage; all later lookups here go through AlarmPageWk.
            AlarmPageWk = new ObservableCollection<ConfigAlarmPage>();
            foreach (ConfigAlarmPage page in mainWindow.ConfigVM.AlarmPage) {
                AlarmPageWk.Add(page.Clone());
            }

            // The first tab keeps tag 0, the middle tabs get 1, 2, 4, 8 and so on, and the last
            // tab gets ALM_USER. With five tabs the tags are "0", "1", "2", "4" and ALM_USER in
            // hex, because ToString("X") writes uppercase hex with no prefix.
            int tabtag = 0;
            for (int i = 0; i < tabCtrl.Items.Count; i++) { 
                var item = tabCtrl.Items[i] as TabItem;
                item.Width = 130;
                if (i != 0) {
                    tabtag = (tabtag != 0) ? tabtag << 1 : 0x01; ;
                    tabtag = i == tabCtrl.Items.Count-1 ? ConfigAlarmData.ALM_USER : tabtag;
                }
                item.Tag = tabtag.ToString("X");

            }
            // OnInitDlg runs before DlgUpdateMethod, and DlgUpdateMethod is called directly with a
            // null sender and arguments, so it must not depend on either.
            OnInitDlg();
            DlgUpdateMethod(null, null);

            // Selects the first font whose LocalFontName equals the saved FontFamily; if none
            // matches, the combo box keeps its current selection.
            var flist = mainWindow.GetFontList();
            cmbFontFamily.DataContext = flist;
            for (int i = 0; i < flist.Length; i++) {
                if (ConfigDlgCmnData.FontFamily == flist[i].LocalFontName) {
                    cmbFontFamily.SelectedIndex = i;
                    break;
                }
            }

            // On every activation the window is brought forward and given the same SetWindowPos
            // call as in Window_Loaded. ForcusControl 0 focuses the alarm-set combo box, 1 focuses
            // the tab control, and any other value changes no focus.
            Activated += new EventHandler( (s,e) => {
                CmnProc.SetForegroundWindow(this);
                CmnProc.SetWindowPos(this, -1, 0, 0, 0, 0, 0x0001 | 0x0002);
                switch (ConfigDlgCmnData.ForcusControl) {
                    case 0:
                        this.cmbAlarmSet.Focus();
                        break;
                    case 1:
                        this.tabCtrl.Focus();
                        break;
                    default:
                        break;
                }
            });

            // These are set before DataContext, because neither property raises PropertyChanged
            // and bindings read them only when the context is applied.
            IniDisp = ConfigDlgCmnData.IniDisp;
            ScreenInfoDisp = ConfigDlgCmnData.ScreenInfoDisp;
            this.DataContext = this;
        }

        /// <summary>
        /// メインウィンドウ
        /// </summary>
        public VtsApp.MainWindow mainWindow;
        /// <summary>
        /// Drag state for tabs and list items starts empty: no start points, SrcIndex -1 and no
        /// drag data.
        /// </summary>
        private Point? tabStartPos = null;
        private int SrcIndex { get; set; } = -1;
        private DataObject tabDragData = null;
        private Point? listStartPos = null;
        private int? listDragItemIdx = null;
        private DataObject listDragData = null;

        /// <summary>
        /// Format name under which drag data is stored in a DataObject; drag and drop must use the
        /// same string to find it.
        /// </summary>
        private const String DRAG_DATA_FMT = "ItemsControlDragAndDropData";

        /// <summary>
        /// Window Loaded event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e) {

            IsInit = true;

            // The dialog always opens on the first settings page: sp0 and brdMain are shown, the
            // other panels are collapsed, and btnMain is drawn heavy to mark it.
            sp0.Visibility = System.Windows.Visibility.Visible;
            sp1.Visibility = System.Windows.Visibility.Collapsed;
            sp2.Visibility = System.Windows.Visibility.Collapsed;
            sp3.Visibility = System.Windows.Visibility.Collapsed;
            sp4.Visibility = System.Windows.Visibility.Collapsed;
            brdMain.Visibility = System.Windows.Visibility.Visible;
            brdDisp.Visibility = System.Windows.Visibility.Collapsed;
            brdFont.Visibility = System.Windows.Visibility.Collapsed;
            brdAlarm.Visibility = System.Windows.Visibility.Collapsed;
            brdOther.Visibility = System.Windows.Visibility.Collapsed;
            btnMain.FontWeight = System.Windows.FontWeights.Heavy;

            // Controls are synced from the common data before the calendars are filled from
            // ConfigDlgCmnData.
            CtrlToCommonData();
            SetCalendarDate();

            CmnProc.SetForegroundWindow(this);
            CmnProc.SetWindowPos(this, -1, 0, 0, 0, 0, 0x0001 | 0x0002);

            //新規アラーム追加ボタンオート幅
            btnAddAlarm.Width = btnAddAlarm.ActualWidth + 20;

            // The alarm that is selected and highlighted is the AlarmPageWk entry at prmAlmData's
            // Page and Index, not the prmAlmData object itself.
            if (prmAlmData != null) {
                ConfigAlarmData data = AlarmPageWk[prmAlmData.Page].AlarmData[prmAlmData.Index];
                cmbAlarmSet.SelectedIndex = prmAlmData.Page;
                SelectTab(data);
            } else {
                //現在時刻でソーティングだけしておく
                SortTab();
            }
        }

        /// <summary>
        /// Reads prmAlmData.Page, so it must only be called when prmAlmData is not null, as in
        /// Window_Loaded. If no tab matches, no tab is selected and no style is set.
        /// </summary>
        private void SelectTab( ConfigAlarmData almData) {

            for (int i = 0; i < tabCtrl.Items.Count; i++) {
                var item = tabCtrl.Items[i] as TabItem;
                // Parses the hex tag written by the constructor back to an int; for example "4"
                // gives 4.
                int tag = Convert.ToInt32((string)item.Tag, 16);
                // A tab matches when its tag equals the alarm's AlmType (real or virtual), or when the
                // alarm is a user alarm and the tab is the 0x8000 one. Only the first match is taken.
                if ((almData.AlmType & ~ALM_VIRTUAL) == tag || (almData.IsUser==true && tag == ConfigAlarmData.ALM_USER)) {
                    // Stores the matched tab's tag on the alarm's page, so that page remembers
                    // which tab was selected.
                    AlarmPageWk[prmAlmData.Page].SelectTabTag=item.Tag.ToString();
                    tabCtrl.SelectedItem = item;
                    // FindResource throws if no GridFlash style is found in the application's
                    // resources.
                    almData.GridStyle = (Style)Application.Current.FindResource("GridFlash");
                    break;
                }
            }
        }
        /// <summary>
        /// カレンダー表示
        /// </summary>
        private void SetCalendarDate() {
            var calView = CalendarCtrlMemory;
            DateTime now = DateTime.Now;
            int y = 0, m = 0, d = 0;
            // A SelectedIndex of -1 (nothing selected) is treated as entry 0.
            int idx = cmbReferenceDate.SelectedIndex < 0 ? 0 : cmbReferenceDate.SelectedIndex;
            // Reference dates are stored as "yyyyMMdd" strings, for example "20240315" becomes
            // 2024, 3, 15. No entry (all deleted) or anything shorter than 8 characters falls back
            // to today. A string of 8 or more characters that is not numeric makes int.Parse throw.
            if (idx < ConfigDlgCmnData.ReferenceDate.Count && ConfigDlgCmnData.ReferenceDate[idx].Length >= 8) {
                y = int.Parse(ConfigDlgCmnData.ReferenceDate[idx].Substring(0, 4));
                m = int.Parse(ConfigDlgCmnData.ReferenceDate[idx].Substring(4, 2));
                d = int.Parse(ConfigDlgCmnData.ReferenceDate[idx].Substring(6, 2));

                // Eight digits that parse but do not form a real date, such as a month of 13, make
                // the DateTime constructor throw.
                calView.SelectedDate = new DateTime(y, m, d);
            } else {
                calView.SelectedDate = new DateTime(now.Year, now.Month, now.Day);
            }

            // Calls the selection handler directly with null event args, so the memory calendar's
            // dependent display is refreshed even if the handler does not fire on its own.
            CalendarCtrlMemory_SelectedDatesChanged(calView, null);

            // An end date before year 2000, such as DateTime.MinValue, counts as no vacation set,
            // and the vacation calendars and labels are left unchanged.
            if (ConfigDlgCmnData.VacationDateEnd.Year >= 2000) {
                CalendarVacationDateStart.SelectedDate = ConfigDlgCmnData.VacationDateStart;
                lblVacationDateStart.Content = Country.GetCountryFullYmdString(ConfigDlgCmnData.VacationDateStart,"(",")");
                CalendarVacationDateEnd.SelectedDate = ConfigDlgCmnData.VacationDateEnd;
                lblVacationDateEnd.Content = Country.GetCountryFullYmdString(ConfigDlgCmnData.VacationDateEnd, "(", ")");
            }
            // Both vacation labels are black while today is on or before the end date and light
            // gray after it; an end date of yesterday gives gray, and today gives black. This also
            // runs when no vacation is set, where a year-1 end date gives gray.
            lblVacationDateStart.Foreground = DateTime.Now.Date <= ConfigDlgCmnData.VacationDateEnd.Date ? new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black) : new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.LightGray);
            lblVacationDateEnd.Foreground = lblVacationDateStart.Foreground;
        }
        /// <summary>
        /// These fields start as false, false and empty, and keep their values across events for
        /// the life of the dialog.
        /// </summary>
        bool isCalenderSelect = false;
        bool isCancel = false;
        string SelectedKey = string.Empty;
    }
}
