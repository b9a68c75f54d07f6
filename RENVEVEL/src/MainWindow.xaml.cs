/*
 * Runs the main clock window. It shows real time, a scaled virtual time or a fake time. The
 * constructor loads settings, loads holidays, restores the saved position and size, and starts a
 * 100 ms timer. Each tick does work only when the second changes: it writes the time, redraws the
 * date when the date changes, and calls CheckAlarm. While the settings dialog previews settings,
 * VtsClockCommonData replaces the saved settings in DispData. DispData feeds VirtualDateTime, the
 * tick and the date line. Setting VtsClockCommonData back to null restores the saved view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using RENVEVEL;
using RENVEVEL.ViewModel;

namespace VtsApp
{
    /// <summary>
    /// VTSのメインウインドウ (時計表示)
    /// </summary>
    public partial class MainWindow : Window, INotifyPropertyChanged
    {
        /// <summary>アリバイ表示 (FakeDateTimeMode)</summary>
        public const int FAKE_NONE = 0, FAKE_LITE = 1, FAKE_PRO = 2;

        /// <summary>
        /// アラームセットのタブ表示順の値 (ConfigAlarmPage.TabSortOrder)
        /// </summary>
        public enum TabHeaderState
        {
            /// <summary>
            /// Every value other than commonState is a distinct power of two, so the values can be
            /// combined as bit flags. commonState is zero and sets no bit.
            /// </summary>
            commonState = 0,
            normalState = 1,
            maijiState = 2,
            timer1State = 4,
            timer2State = 8,
            urlState = 0x10,
            userState = 0x8000
        }

        /// <summary>フォント一覧の項目</summary>
        public class VtsFont
        {
            public string LocalFontName { get; set; }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The null-conditional call means raising a change with no subscriber does nothing.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>アプリケーション (終了処理用)</summary>
        public Vts2App App { get; set; }
        /// <summary>先行配布版の表示 (正式版は空)</summary>
        public string BetaString { get; set; } = "";
        /// <summary>設定データ</summary>
        public ConfigDataViewModel ConfigVM { get; set; }
        /// <summary>設定画面で編集する共通設定 (ConfigDlgDispが複製して渡す。それ以外から開いた設定画面には新しい複製)</summary>
        public ConfigCommonData TempCmnData
        {
            // With no field set, each read returns a new clone of the saved settings. Edits made
            // to one read's result are not seen by the next read.
            get => tempCmnData ?? ConfigVM.CommonData.Clone();
            set => tempCmnData = value;
        }
        private ConfigCommonData tempCmnData;
        /// <summary>設定画面のプレビュー中の共通設定 (null:ConfigVM.CommonDataを表示。設定画面が閉じてnullになったら表示と休暇中の判定を保存された設定に戻す)</summary>
        public ConfigCommonData VtsClockCommonData
        {
            get => vtsClockCommonData;
            set
            {
                vtsClockCommonData = value;
                // Clearing the preview recomputes the vacation flag from the real date and redraws
                // with the saved settings.
                if (value == null) { IsVacationDate = IsVacationToday(RealDateTime); UpdateWindow(); }
            }
        }
        private ConfigCommonData vtsClockCommonData;
        /// <summary>設定画面でコピーしたアラーム</summary>
        public ConfigAlarmData CopyAlmData { get; set; }
        /// <summary>クイックタイマー</summary>
        public ConfigAlarmData QuickAlmData { get; set; }
        /// <summary>表示中の子ウインドウ</summary>
        public List<Window> ChildDlgList { get; set; } = new List<Window>();
        /// <summary>設定保存中 (終了抑止)</summary>
        public bool IsSaving { get; set; } = false;
        public bool IsOpenStopwatchDlg { get; set; } = false;
        public bool IsGameMode { get; set; } = false;
        public bool IsVacationDate { get; set; } = false;
        public DateTime FakeDateTime { get; set; } = DateTime.MinValue;
        public int FakeDateTimeMode { get; set; } = FAKE_NONE;
        /// <summary>アラーム音再生</summary>
        public MediaPlayer _mPlayer = new MediaPlayer();
        public MediaTimeline _tLine;

        private Visibility hinomaruVisibility = Visibility.Collapsed;
        /// <summary>祝日マーク</summary>
        public Visibility HinomaruVisibility
        {
            get => hinomaruVisibility;
            // The change event fires on every set, even when the value is unchanged.
            set { hinomaruVisibility = value; OnPropertyChanged(nameof(HinomaruVisibility)); }
        }

        /// <summary>表示中の設定 (設定画面のプレビュー中はそのデータ)</summary>
        private ConfigCommonData DispData => VtsClockCommonData ?? ConfigVM.CommonData;

        /// <summary>現在時刻</summary>
        public DateTime RealDateTime => DateTime.Now;

        /// <summary>
        /// 仮想時刻: 仮想の1時間がvirtualHourSec秒で進む (3600で実時間と同じ)。当日0時から数えて補正秒を足す
        /// </summary>
        public DateTime VirtualDateTime
        {
            get
            {
                DateTime now = RealDateTime;
                // A non-positive setting falls back to 3600, which also keeps the division below
                // from dividing by zero.
                int hourSec = DispData.VirtualHourSec > 0 ? DispData.VirtualHourSec : 3600;
                // With VirtualHourSec 1800, real 06:00 is 21600 s, and 21600 × 3600 / 1800 = 43200
                // s gives virtual 12:00.
                double sec = now.TimeOfDay.TotalSeconds * 3600 / hourSec + DispData.CorrectionSec;
                // The double modulo wraps into one day on today's date. A correction of -100 at
                // real 00:00:30 gives -70, then 86330, which is 23:58:50 on the same date, not the
                // previous day.
                return now.Date.AddSeconds((sec % 86400 + 86400) % 86400);
            }
        }

        /// <summary>今日は祝日か</summary>
        public bool IsSyukujitu => CmnProc.IsSyukujitu(RealDateTime);

        private DispatcherTimer clockTimer;
        /// <summary>
        /// Starting at -1 (outside 0–59) makes the first tick always update.
        /// </summary>
        private int prevSecond = -1;
        /// <summary>
        /// MinValue differs from any shown date, so the first tick draws the date.
        /// </summary>
        private DateTime ymdDate = DateTime.MinValue;

        public MainWindow()
        {
            InitializeComponent();
            CmnProc.mainWnd = this;

            // 設定の読み込み (INIが無ければ作成、古い版なら変換)
            ConfigVM = new ConfigDataViewModel(this);
            CmnProc.IniFile.SaveINI(false);
            CmnProc.AddSyukujituList(RealDateTime.Year - 1, RealDateTime.Year + 1);

            // 前回の位置とサイズ
            Left = ConfigVM.CommonData.XPos;
            Top = ConfigVM.CommonData.YPos;
            Width = ConfigVM.CommonData.Width;
            Height = ConfigVM.CommonData.Height;

            InitWindow();
            DataContext = this;

            // 起動時のバージョンチェック (新しいバージョンがあるときだけ知らせる)
            if (ConfigVM.CommonData.VersionCheck)
                Loaded += (s, e) => Dispatcher.BeginInvoke(new Action(() => CmnProc.CheckVersionVector(false)), DispatcherPriority.ApplicationIdle);

            // The interval is well under a second, so the display follows a second change within
            // about 100 ms. The tick then skips repeats within the same second.
            clockTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(100) };
            clockTimer.Tick += ClockTimer_Tick;
            clockTimer.Start();
        }

        /// <summary>
        /// 時刻表示の更新 (秒が変わったらアラームを確認する)
        /// </summary>
        private void ClockTimer_Tick(object sender, EventArgs e)
        {
            DateTime now = RealDateTime;
            if (now.Second == prevSecond) return;
            prevSecond = now.Second;

            DateTime disp = DispData.RealTimeShow ? now : VirtualDateTime;
            // A fake time overrides both the real and the virtual choice.
            if (FakeDateTimeMode != FAKE_NONE) disp = FakeDateTime;
            txtVtsTime.Text = disp.ToString("HH:mm");
            txtVtsSec.Text = disp.ToString(":ss");
            // Passing !RealTimeShow makes the date use the same time source as the clock.
            if (disp.Date != ymdDate) UpdateYmdString(!DispData.RealTimeShow);

            // Alarms are checked once per displayed second, not on every timer tick.
            CheckAlarm();
        }

        /// <summary>
        /// 年月日の表示を現在の言語と書式で描き直す
        /// </summary>
        /// <param name="isVirtual">仮想時刻の日付を表示する</param>
        public void UpdateYmdString(bool isVirtual)
        {
            // The date source is chosen in order: fake first, then virtual, then real.
            DateTime dt = FakeDateTimeMode != FAKE_NONE ? FakeDateTime : isVirtual ? VirtualDateTime : RealDateTime;
            // The date is recorded before formatting. A FormatException therefore does not make
            // every later tick retry until the date changes.
            ymdDate = dt.Date;
            try
            {
                txtVtsYmd.Text = Country.GetFullCountryYmdString(dt, "(", ")");
            }
            catch (FormatException)
            {
                // 利用者定義の書式が正しくない (設定画面で入力中など) ときは表示を変えない
            }
            // The holiday mark follows the real date, even while a virtual or fake date is shown.
            HinomaruVisibility = DispData.SyukujituHinomaru && IsSyukujitu ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// 通常表示と最小化を切り替える
        /// </summary>
        public void ChangeWindowState()
        {
            ChangeWindowState(WindowState == WindowState.Minimized ? WindowState.Normal : WindowState.Minimized);
        }

        /// <summary>
        /// 指定の状態で表示する
        /// </summary>
        public void ChangeWindowState(WindowState state)
        {
            // A hidden window is shown first, so setting the state has a visible effect.
            if (!IsVisible) Show();
            WindowState = state;
            // Only non-minimized states take focus.
            if (state != WindowState.Minimized) Activate();
        }

        /// <summary>
        /// 画面中央に表示する
        /// </summary>
        public void CenterDisp()
        {
            // Centering uses the primary screen and the current size, whichever monitor the window
            // is on.
            Left = (SystemParameters.PrimaryScreenWidth - Width) / 2;
            Top = (SystemParameters.PrimaryScreenHeight - Height) / 2;
        }

        /// <summary>
        /// インストールされているフォントの一覧 (その言語での名前)
        /// </summary>
        public VtsFont[] GetFontList()
        {
            // Font names come from the current UI language. A family with no name in that language
            // uses its Source, and sorting uses the default culture-sensitive string order.
            XmlLanguage lang = XmlLanguage.GetLanguage(CultureInfo.CurrentUICulture.IetfLanguageTag);
            return Fonts.SystemFontFamilies
                .Select(f => new VtsFont { LocalFontName = f.FamilyNames.TryGetValue(lang, out string name) ? name : f.Source })
                .OrderBy(f => f.LocalFontName).ToArray();
        }

        /// <summary>
        /// 設定画面を表示する。OKで保存された設定は、設定画面が閉じるとき (VtsClockCommonData = null) に時計に反映される
        /// </summary>
        public void ConfigDlgDisp()
        {
            TempCmnData = ConfigVM.CommonData.Clone();
            var dlg = new ConfigDlg(this);
            // ShowDialog blocks until the dialog closes.
            dlg.ShowDialog();
            // Resetting to null makes TempCmnData hand out fresh clones of the saved settings
            // again.
            TempCmnData = null;
        }

        /// <summary>
        /// プログラムやファイルを起動する
        /// </summary>
        public void ExecCommand(string command)
        {
            if (string.IsNullOrWhiteSpace(command)) return;
            try
            {
                // UseShellExecute lets the command be a document or other shell-openable item, not
                // only an executable. A failure is logged, not thrown.
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(command) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                Utilities.Logger.LogWrite(Utilities.Logger.__FILE__, Utilities.Logger.__LINE__, "ExecCommand Error {0} {1}", command, ex.Message);
            }
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove is called only while the button is pressed and returns when the drag ends,
            // so KeepInMainMonitor sees the final position.
            if (e.ButtonState == MouseButtonState.Pressed) DragMove();
            KeepInMainMonitor();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // The timer is stopped first so no tick touches the closed window, then the
            // application shuts down if App is set.
            clockTimer.Stop();
            App?.Shutdown();
        }
    }
}
