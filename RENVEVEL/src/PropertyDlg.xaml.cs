/*
 * Edits one alarm entry (a ConfigAlarmData) in a modal window. The constructor shows only the
 * panels that suit the alarm's kind: normal, Maiji, timer 1, timer 2 or URL. It also seeds the
 * calendars, the date-mode radio buttons and the colour pickers, then binds the window to AlmData.
 * Most handlers write straight into AlmData and then call OnInitDlg, which re-derives the weekday
 * flags, captions and file fields, or they raise OnPropertyChanged so bindings refresh. OK copies
 * the colour and file boxes back, rebuilds AlarmDateTime from the time fields and sets
 * DialogResult. IsInit, set in Window_Loaded, keeps calendar events raised during construction
 * from rewriting AlarmDateTime.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using VtsApp;
using Utilities;
using System.Diagnostics;
using System.Windows.Controls.Primitives;
using System.IO;

namespace RENVEVEL
{
    public partial class PropertyDlg : Window
    {
        /// <summary>
        /// Registers a bool dependency property on PropertyDlg with a default of false, which makes
        /// IsCheckBoxChecked usable as a binding target.
        /// </summary>
        public static readonly DependencyProperty IsCheckBoxCheckedProperty =
                      DependencyProperty.Register("IsCheckBoxChecked", typeof(bool),
                      typeof(PropertyDlg),
                      new UIPropertyMetadata(false));
        /// <summary>
        /// CLR wrapper that reads and writes through GetValue and SetValue, so code and bindings
        /// share one stored value.
        /// </summary>
        public bool IsCheckBoxChecked
        {
            get { return (bool)GetValue(IsCheckBoxCheckedProperty); }
            set { SetValue(IsCheckBoxCheckedProperty, value); }
        }

        /// <summary>
        /// Owner window; btnPlay_Click uses it to run the command file, and btnTarget_Click passes
        /// it to TargetValueSetting.
        /// </summary>
        private MainWindow mainWindow;
        /// <summary>
        /// Parent configuration dialog; it fixes this window's position in the constructor, and its
        /// StartTimer is used to start or stop the alarm's countdown.
        /// </summary>
        private ConfigDlg configDlg;

        /// <summary>
        /// Stays false until Window_Loaded. While false, CalendarCtrl_SelectedDatesChanged returns
        /// at once, so the constructor can set SelectedDate without AlarmDateTime being rewritten.
        /// txtColor_TextChanged also raises its guarded display-colour notices only once this is
        /// true.
        /// </summary>
        bool IsInit = false;
        /// <summary>
        /// Records, at load time, whether the right mouse button was held down when the window
        /// appeared.
        /// </summary>
        bool IsInitRightButtonPress = false;
        /// <summary>
        /// Text of the focused time box captured just before each keystroke;
        /// textBoxTime_TextChanged hands it to CmnProc.textBoxTextChanged. All time boxes share
        /// this one field, which works because only the focused box receives input.
        /// </summary>
        private string prevTxt = "00";
        /// <summary>
        /// One player shared by the real and virtual play buttons. Its Clock is null exactly when
        /// nothing is playing, and btnPlay_Click uses that to decide between starting and stopping.
        /// </summary>
        private MediaPlayer _mPlayer = new MediaPlayer();
        /// <summary>
        /// Timeline of the sound now being previewed; it is set together with _mPlayer.Clock and
        /// cleared with it.
        /// </summary>
        private MediaTimeline _tLine;
        /// <summary>
        /// Interval box text captured before each keystroke, passed to CmnProc.textBoxTextChanged
        /// by txtInterval_TextChanged in the same way as prevTxt.
        /// </summary>
        private string prevInterval = "180";

        /// <summary>
        /// Progress colour worked out in the constructor, from the user hex value or from the named
        /// palette entry. It stays null if the palette has no entry with the stored name.
        /// </summary>
        private System.Windows.Media.SolidColorBrush InitProgressDispColor = null;

        /// <summary>
        /// The alarm page and alarm data are kept as they are passed in. The window opens 120 units
        /// below and 140 units right of configDlg, so configDlg must already have its position.
        /// </summary>
        public PropertyDlg(MainWindow mainWindow, ConfigDlg configDlg, ConfigAlarmPage almPage, ConfigAlarmData almData)
        {
            // Must run first: every named control used below is created by InitializeComponent.
            this.InitializeComponent();
            // The Syukujitu day checkbox is shown only when the interface language is Japanese.
            if (Country.Lang != Country.Language.Jp)
            {
                almSyukujitu.Visibility = Visibility.Hidden;
            }
            this.mainWindow = mainWindow;
            this.configDlg = configDlg;
            this.Top = configDlg.Top + 120;
            this.Left = configDlg.Left + 140;
            this.AlmPage = almPage;
            this.AlmData = almData;

            // A user-defined colour comes from the stored hex text, with white used by
            // GetSolidColorBrush as its fallback. Otherwise the colour is looked up by name in the
            // shared palette.
            if(this.AlmData.IsProgressColorUser == true)
            {
                InitProgressDispColor = CmnProc.GetSolidColorBrush(this.AlmData.ProgressColorVal, Colors.White);
            }
            else
            {
                // FirstOrDefault yields null when no palette entry has this name, and in that case
                // InitProgressDispColor is left null.
                var vColor = CmnProc.VtsColor.Where(x => x.Name == this.AlmData.ProgressColor).FirstOrDefault();
                if (vColor != null)
                {
                    InitProgressDispColor = new SolidColorBrush(vColor.Color);
                }
            }
            // An index of -1 is only logged here, but OnInitDlg and SetDayOfWeek also skip work
            // for such an entry.
            if (AlmData.Index == -1)
            {
                Logger.LogWrite(Logger.__FILE__, Logger.__LINE__, "koko\t{0}のIndexが-1", AlmData.Name);
            }

            // Every kind-specific panel and control starts hidden; the kind branches below turn
            // back on only what that kind uses.
            pagePro.Visibility = Visibility.Hidden;
            panelNormal.Visibility = Visibility.Hidden;
            panelMaiji.Visibility = Visibility.Hidden;
            panelTimer1.Visibility = Visibility.Hidden;
            panelTimer2.Visibility = Visibility.Hidden;
            txtProgressBarColor.Visibility = Visibility.Hidden;
            btnProgressBarColor.Visibility = Visibility.Hidden;
            lblColor.Visibility = Visibility.Hidden;
            cmbProgressColor.Visibility = Visibility.Hidden;
            urlKansi.Visibility = Visibility.Hidden;
            rdoThisYear.Visibility = Visibility.Hidden;
            rdoEveryYear.Visibility = Visibility.Hidden;
            rdoEveryMonth.Visibility = Visibility.Hidden;
            rdoEndOfMonth.Visibility = Visibility.Hidden;

            DateTime dt = DateTime.Now;
            // Normal, timer 1 and timer 2 each have their own calendar; Maiji and URL alarms get
            // null and skip the date set-up entirely.
            Calendar calCtrl = AlmData.IsNormal ? CalendarCtrlNormal : AlmData.IsTimer1 ? CalendarCtrl1 : AlmData.IsTimer2 ? CalendarCtrl2 : null;
            if (calCtrl != null)
            {
                // A year of 2000 or later marks a real calendar date, and IsEvery covers the
                // repeating marker years. A year-1 date, as left by btnClear_Click, passes neither
                // test, so the calendar stays unselected and the mode radio buttons stay hidden.
                if (AlmData.AlarmDateTime.Year >= 2000 || CmnProc.IsEvery(AlmData))
                {
                    int iYear = AlmData.AlarmDateTime.Year;
                    int iMonth = AlmData.AlarmDateTime.Month;
                    int iDay = AlmData.AlarmDateTime.Day;
                    // Years 1111, 22 and 33 mark every-year, every-month and end-of-month alarms, so
                    // the current year is substituted to build a date the calendar can show.
                    if (CmnProc.IsEvery(AlmData))
                    {
                        iYear = DateTime.Now.Year;
                    }
                    // When the stored month equals 22, the current month is used in its place.
                    if (AlmData.AlarmDateTime.Month == 22)
                    {
                        iMonth = DateTime.Now.Month;
                    }
                    // CheckDate receives the parts by reference and may change them. The message
                    // shows the year and month as CheckDate left them, but the day as stored. The
                    // calendar is then set from the values after the call, whatever the result.
                    if (CmnProc.CheckDate(ref iYear, ref iMonth, ref iDay) == false)
                    {
                        string sText = iYear.ToString() + "/" + iMonth.ToString() + "/" + AlmData.AlarmDateTime.Day.ToString() + Country.GetWord("は存在しません");
                        var dlg = new MessageDialog("VTS", sText,
                                     System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information, "", false, 0);
                        dlg.ShowDialog();
                    }
                    // DisplayDate is set along with SelectedDate so the calendar opens on the
                    // month that holds the chosen day.
                    calCtrl.SelectedDate = new DateTime(iYear, iMonth, iDay);
                    calCtrl.DisplayDate = new DateTime(iYear, iMonth, iDay);
                    // The four date-mode radio buttons appear only when there is a date to apply
                    // them to.
                    rdoThisYear.Visibility = Visibility.Visible;
                    rdoEveryYear.Visibility = Visibility.Visible;
                    rdoEveryMonth.Visibility = Visibility.Visible;
                    rdoEndOfMonth.Visibility = Visibility.Visible;

                    // The marker year picks the matching radio button; any other year counts as a
                    // single date in that year.
                    if (AlmData.AlarmDateTime.Year == 1111)
                    {
                        rdoEveryYear.IsChecked = true;
                    }
                    else if (AlmData.AlarmDateTime.Year == 22)
                    {
                        rdoEveryMonth.IsChecked = true;
                    }
                    else if (AlmData.AlarmDateTime.Year == 33)
                    {
                        rdoEndOfMonth.IsChecked = true;
                    }
                    else
                    {
                        rdoThisYear.IsChecked = true;
                    }
                }
            }

            // The interval row starts hidden; only the normal and URL kinds show it again below.
            lblInterval.Visibility = Visibility.Hidden;
            txtInterval.Visibility = Visibility.Hidden;
            lblSecond.Visibility = Visibility.Hidden;

            // Each kind sets its own memo height (70 for normal, 110 for Maiji, 160 for timers) to
            // fill the space its panel leaves free. chkRepeat is reused as the snooze box for
            // normal alarms and as the repeat box for timers.
            if (AlmData.IsNormal)
            {
                panelNormal.Visibility = Visibility.Visible;
                chkRepeat.Content = Country.GetWord("スヌーズ");
                chkRepeat.IsChecked = AlmData.IsSnooze;
                chkRepeat.Visibility = Visibility.Visible;
                lblInterval.Visibility = Visibility.Visible;
                txtInterval.Visibility = Visibility.Visible;
                lblSecond.Visibility = Visibility.Visible;
                txtMemo.Height = 70;

                // TooltipYMD is rebuilt from AlarmDateTime here, so the label and tooltip agree
                // with the stored date, marker years included.
                if (AlmData.AlarmDateTime.Year >= 2000 || CmnProc.IsEvery(AlmData))
                {
                    AlmData.TooltipYMD = Country.GetYmdString(AlmData.AlarmDateTime);
                    lblYmdNormal.Content = AlmData.TooltipYMD;
                }
            }
            else if (AlmData.IsMaiji)
            {
                panelMaiji.Visibility = Visibility.Visible;
                chkRepeat.Visibility = Visibility.Hidden;
                txtMemo.Height = 110;
            }
            else if (AlmData.IsTimer1)
            {
                lblFile1.Content = Country.GetWord("再生ファイル");
                panelTimer1.Visibility = Visibility.Visible;
                lblColor.Visibility = Visibility.Visible;
                cmbProgressColor.Visibility = Visibility.Visible;
                btnProgressBarColor.Visibility = Visibility.Visible;
                panelAlm2.Visibility = Visibility.Hidden;
                chkRepeat.Content = Country.GetWord("リピート");
                chkRepeat.IsChecked = AlmData.IsRepeat;
                repeatArea.Visibility = Visibility.Hidden;
                // The calendar time boxes for a timer always open at zero; they hold a target time
                // of day, not the stored countdown.
                txtCalHour1.Text = "00";
                txtCalMin1.Text = "00";
                txtCalSec1.Text = "00";
                txtMemo.Height = 160;

                // For timers with a real stored date, the date label starts empty; it is filled
                // once a date is picked in CalendarCtrl1.
                if (AlmData.AlarmDateTime.Year >= 2000)
                {
                    lblYmdTimer1.Content = "";
                }
            }
            else if (AlmData.IsTimer2)
            {
                lblFile1.Content = Country.GetWord("再生ファイル");
                panelTimer2.Visibility = Visibility.Visible;
                lblColor.Visibility = Visibility.Visible;
                cmbProgressColor.Visibility = Visibility.Visible;
                btnProgressBarColor.Visibility = Visibility.Visible;
                panelAlm2.Visibility = Visibility.Hidden;
                chkRepeat.Content = Country.GetWord("リピート");
                chkRepeat.IsChecked = AlmData.IsRepeat;
                repeatArea.Visibility = Visibility.Hidden;
                txtCalHour2.Text = "00";
                txtCalMin2.Text = "00";
                txtCalSec2.Text = "00";
                txtMemo.Height = 160;

                if (AlmData.AlarmDateTime.Year >= 2000)
                {
                    lblYmdTimer2.Content = "";
                }
            }
            else if (AlmData.IsURL)
            {
                // URL alarms use a taller window and hide the alarm-sound, command, repeat and
                // memo areas, keeping only the URL box and the interval row.
                this.Height = 400;
                lblFile1.Content = Country.GetWord("再生ファイル");
                panelNormal.Visibility = Visibility.Hidden;
                panelAlm2.Visibility = Visibility.Hidden;
                urlKansi.Visibility = Visibility.Visible;
                panelCmd.Visibility = Visibility.Hidden;
                chkRepeat.Visibility = Visibility.Hidden;
                lblInterval.Visibility = Visibility.Visible;
                txtInterval.Visibility = Visibility.Visible;
                lblSecond.Visibility = Visibility.Visible;
                repeatArea.Visibility = Visibility.Hidden;
                memoArea.Visibility = Visibility.Hidden;
            }

            // Both colour combos list the same shared palette.
            cmbProgressColor.DataContext = CmnProc.VtsColor;
            cmbMarkColor.DataContext = CmnProc.VtsColor;

            // The bitwise test is non-zero when either the timer bit or the quick-timer bit is
            // set, so the progress colour is selected only for those alarm types.
            if ((AlmData.AlmType & (ConfigAlarmData.ALM_TIMER | ConfigAlarmData.ALM_QUICK_TIMER)) != 0)
            {
                var selColor = CmnProc.VtsColor.Where(x => x.Name == AlmData.ProgressColor).FirstOrDefault();
                // The matching entry's Index is used to pick the palette item back out of
                // VtsColor, which makes the combo's SelectedItem that exact palette object.
                cmbProgressColor.SelectedItem = CmnProc.VtsColor[selColor.Index];
            }
            // The mark colour applies to every kind of alarm, so it is selected with no type test.
            var selMarkColor = CmnProc.VtsColor.Where(x => x.Name == AlmData.MarkColor).FirstOrDefault();
            cmbMarkColor.SelectedItem = CmnProc.VtsColor[selMarkColor.Index];

            // Order matters. SetString and OnInitDlg normalise the data and captions, and
            // SetLayout fixes widths before DataContext is assigned, so the bindings first read
            // the normalised values.
            AlmData.SetString();
            OnInitDlg();
            SetLayout();
            this.DataContext = AlmData;
            // Cancel gets the initial focus.
            this.btnCancel.Focus();

        }
        /// <summary>
        /// Sets the default widths and weekday margins, then overrides them for languages whose
        /// captions are longer. In the Italian case the file boxes lose 30 units (450 to 420, and
        /// 420 to 390 for the command box) while the browse and play buttons grow from 60 to 90.
        /// </summary>
        private void SetLayout()
        {
            this.txtFileNameR.Width = 450;
            this.btnFileRefR.Width = 60;
            this.btnPlayR.Width = 60;
            this.btnResetR.Width = 60;
            this.txtFileNameV.Width = 450;
            this.btnFileRefV.Width = 60;
            this.btnPlayV.Width = 60;
            this.btnResetV.Width = 60;
            this.txtFileNameCommand.Width = 420;
            this.btnRefCommand.Width = 60;
            this.btnPlayCommand.Width = 60;
            this.btnResetCommand.Width = 60;
            this.almMon.Margin = new Thickness(25, 5, 0, 0);
            this.almTues.Margin = new Thickness(25, 5, 0, 0);
            this.almWednes.Margin = new Thickness(25, 5, 0, 0);
            this.almThurs.Margin = new Thickness(25, 5, 0, 0);
            this.almFri.Margin = new Thickness(25, 5, 0, 0);
            this.almSatur.Margin = new Thickness(25, 5, 0, 0);
            this.almSun.Margin = new Thickness(25, 5, 0, 0);
            this.almSyukujitu.Margin = new Thickness(25, 5, 0, 0);
            this.btnSelAll.Width = 70;
            this.btnDeseSelAll.Width = 70;

            // English, Japanese, Korean and any other language keep the defaults set above.
            switch (Country.Lang)
            {
                case Country.Language.Eng:
                case Country.Language.Jp:
                    break;
                // Italian narrows the weekday margins from 25 to 10 and widens the select-all and
                // deselect-all buttons from 70 to 100.
                case Country.Language.Italian:
                    this.txtFileNameR.Width = 420;
                    this.btnFileRefR.Width = 90;
                    this.btnPlayR.Width = 90;
                    this.txtFileNameV.Width = 420;
                    this.btnFileRefV.Width = 90;
                    this.btnPlayV.Width = 90;
                    this.txtFileNameCommand.Width = 390;
                    this.btnRefCommand.Width = 90;
                    this.btnPlayCommand.Width = 90;
                    this.almMon.Margin = new Thickness(10, 5, 0, 0);
                    this.almTues.Margin = new Thickness(10, 5, 0, 0);
                    this.almWednes.Margin = new Thickness(10, 5, 0, 0);
                    this.almThurs.Margin = new Thickness(10, 5, 0, 0);
                    this.almFri.Margin = new Thickness(10, 5, 0, 0);
                    this.almSatur.Margin = new Thickness(10, 5, 0, 0);
                    this.almSun.Margin = new Thickness(10, 5, 0, 0);
                    this.btnSelAll.Width = 100;
                    this.btnDeseSelAll.Width = 100;
                    break;
                case Country.Language.Kor:
                    break;
                // Portuguese and Spanish widen the real and virtual rows only; the command row
                // keeps its default widths.
                case Country.Language.Portuguese:
                case Country.Language.Spanish:
                    this.txtFileNameR.Width = 420;
                    this.btnFileRefR.Width = 80;
                    this.btnPlayR.Width = 90;
                    this.btnResetR.Width = 60;
                    this.txtFileNameV.Width = 420;
                    this.btnFileRefV.Width = 80;
                    this.btnPlayV.Width = 90;
                    this.btnResetR.Width = 60;

                    this.almMon.Margin = new Thickness(10, 5, 0, 0);
                    this.almTues.Margin = new Thickness(10, 5, 0, 0);
                    this.almWednes.Margin = new Thickness(10, 5, 0, 0);
                    this.almThurs.Margin = new Thickness(10, 5, 0, 0);
                    this.almFri.Margin = new Thickness(10, 5, 0, 0);
                    this.almSatur.Margin = new Thickness(10, 5, 0, 0);
                    this.almSun.Margin = new Thickness(10, 5, 0, 0);
                    this.btnSelAll.Width = 90;
                    this.btnDeseSelAll.Width = 100;

                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Runs once the window is shown. It marks initialisation finished, then calls
        /// btnColor_Click with a null event argument for both colour buttons. A null argument skips
        /// the toggles and the change notices, so this only brings the captions and the box and
        /// combo visibility into line with the stored user or palette mode.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.IsInit = true;
            // Stores whether the right button was down at the moment of loading.
            this.IsInitRightButtonPress = Mouse.RightButton == MouseButtonState.Pressed ? true : false;
            btnColor_Click(this.btnMarkColor, null);
            btnColor_Click(this.btnProgressBarColor, null);
        }

        /// <summary>
        /// Turns a date picked in a timer's calendar, plus that timer's hour, minute and second
        /// boxes, into a countdown from now. A past target is refused. Otherwise the span is
        /// written into the Timer fields, converted and started. A button named btnCalendar1 uses
        /// CalendarCtrl1; any other sender uses CalendarCtrl2.
        /// </summary>
        private void btnCalendar_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            Calendar calCtrl = btn.Name == "btnCalendar1" ? CalendarCtrl1 : CalendarCtrl2;

            DateTime dtCal = DateTime.Now;
            DateTime nowDt = DateTime.Now;

            // With no date picked there is nothing to count down to, so the user is warned and
            // nothing changes.
            if (calCtrl.SelectedDate == null)
            {
                var dlg = new MessageDialog("VTS", Country.GetWord("カレンダーで日付を指定してください"),
                             System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning, "", false, 0);
                dlg.ShowDialog();
                return;
            }

            if (calCtrl.Name == "CalendarCtrl1")
            {
                // int.Parse needs digits in the three boxes; txtBoxTime_LostFocus normally leaves
                // them as two-digit numbers. One second is added to the target time.
                dtCal = new DateTime(calCtrl.SelectedDate.Value.Year, calCtrl.SelectedDate.Value.Month, calCtrl.SelectedDate.Value.Day,
                    int.Parse(txtCalHour1.Text), int.Parse(txtCalMin1.Text), int.Parse(txtCalSec1.Text)).AddSeconds(1);
            }
            else if (calCtrl.Name == "CalendarCtrl2")
            {
                dtCal = new DateTime(calCtrl.SelectedDate.Value.Year, calCtrl.SelectedDate.Value.Month, calCtrl.SelectedDate.Value.Day,
                    int.Parse(txtCalHour2.Text), int.Parse(txtCalMin2.Text), int.Parse(txtCalSec2.Text)).AddSeconds(1);
            }
            // Worked example: boxes at 10, 00 and 00 today with the clock at 09:58:30 give a
            // target of 10:00:01 and a span of 1 minute 31 seconds.
            TimeSpan tspan = dtCal - nowDt;
            if(tspan.TotalSeconds < 0)
            {
                var dlg = new MessageDialog("VTS", Country.GetWord("過去の日時は指定できません"),
                             System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning, "", false, 0);
                dlg.ShowDialog();
                if (calCtrl.Name == "CalendarCtrl1")
                {
                    txtCalHour1.Focus();
                    txtCalHour1.Select(txtCalHour1.Text.Length, 0);
                }
                else if (calCtrl.Name == "CalendarCtrl2")
                {
                    txtCalHour2.Focus();
                    txtCalHour2.Select(txtCalHour2.Text.Length, 0);
                }
                // The red background flags the rejected calendar;
                // CalendarCtrl_SelectedDatesChanged sets it back to WhiteSmoke on the next pick.
                calCtrl.Background = Brushes.Red;
                e.Handled = true;
            }
            else
            {
                // These assignments from the boxes are followed at once by assignments of the same
                // properties from the span, and the span values are the ones left in place.
                if(btn.Name == "btnCalendar1")
                {
                    AlmData.TimerHour = txtCalHour1.Text;
                    AlmData.TimerMin = txtCalMin1.Text;
                    AlmData.TimerSec = txtCalSec1.Text;
                }
                else if (btn.Name == "btnCalendar2")
                {
                    AlmData.TimerHour = txtCalHour2.Text;
                    AlmData.TimerMin = txtCalMin2.Text;
                    AlmData.TimerSec = txtCalSec2.Text;
                }

                // The span is split into its components. For a positive span, Days is unbounded,
                // Hours runs 0 to 23 and Minutes and Seconds run 0 to 59. The example above gives
                // "0", "0", "1" and "31".
                AlmData.TimerDay = tspan.Days.ToString();
                AlmData.TimerHour = tspan.Hours.ToString();
                AlmData.TimerMin = tspan.Minutes.ToString();
                AlmData.TimerSec = tspan.Seconds.ToString();

                // The converted timer values are then started through btn_Start, which is called
                // with a null sender and event.
                CmnProc.ConvertTimerValue(AlmData);
                btn_Start(null, null);
            }
        }

        #region Properties
        /// <summary>
        /// Page that owns the alarm; btnPageEnable_Click toggles its Active flag.
        /// </summary>
        public ConfigAlarmPage AlmPage
        {
            get;
            set;
        }
        /// <summary>
        /// Alarm being edited; it is set once in the constructor and is also the window's
        /// DataContext.
        /// </summary>
        public ConfigAlarmData AlmData
        {
            get;
            set;
        }

        /// <summary>
        /// Public access to prevTxt, read by textBoxTime_TextChanged.
        /// </summary>
        public string PrevTxt
        {
            get { return prevTxt; }
            set { prevTxt = value; }
        }
        /// <summary>
        /// ProgressColor and MarkColor hold the palette names chosen in the combos. MarkColorVal
        /// and ProgressBarColorVal hold the hex text typed in the colour boxes. Button_ClickOk
        /// copies all four into AlmData.
        /// </summary>
        public string ProgressColor { get; set; }
        public string MarkColor { get; set; }
        public string MarkColorVal { get; set; }
        public string ProgressBarColorVal { get; set; }
        #endregion

        /// <summary>
        /// Re-derives the display from AlmData. It is called from the constructor and after each
        /// toggle button, so those handlers only need to change AlmData. Each call resets the
        /// weekday flags, the two-digit timer fields, the colour text, the tab caption, the enable
        /// and time-type buttons and the file boxes.
        /// </summary>
        private void OnInitDlg()
        {
            SetDayOfWeek();
            // Each timer field goes through toInt and the "00" format. A value of 5 becomes "05";
            // the format sets a minimum of two digits, so 123 stays "123".
            AlmData.TimerHour = CmnProc.toInt(AlmData.TimerHour, true).ToString("00");
            AlmData.TimerMin = CmnProc.toInt(AlmData.TimerMin, true).ToString("00");
            AlmData.TimerSec = CmnProc.toInt(AlmData.TimerSec, true).ToString("00");

            txtMarkColor.Text = AlmData.MarkColorVal;
            // Only timer and quick-timer alarms carry a progress-bar colour, so the box is filled
            // only for them.
            if ((AlmData.AlmType & (ConfigAlarmData.ALM_TIMER | ConfigAlarmData.ALM_QUICK_TIMER)) != 0)
            {
                txtProgressBarColor.Text = AlmData.ProgressColorVal;
            }
            // The tab caption is rebuilt on each call: it starts empty, or with the user-defined
            // mark, and the kind's name is appended below.
            lblTabName.Content = "";
            if (AlmData.IsUser)
            {
                lblTabName.Content = Country.GetWord("ユーザー定義") + " ";
            }
            if (AlmData.IsNormal)
            {
                lblTabName.Content += Country.GetWord("時分アラーム");
                chkRepeat.IsChecked = AlmData.IsSnooze;
            }
            else if (AlmData.IsMaiji)
            {
                lblTabName.Content += Country.GetWord("毎時アラーム");
            }
            else if (AlmData.IsTimer)
            {
                lblAlmType.Visibility = Visibility.Hidden;
                btnAlmType.Visibility = Visibility.Hidden;
                lblTabName.Content += Country.GetWord("タイマー");
                chkRepeat.IsChecked = AlmData.IsRepeat;
                AlmData.StartStopStr = !AlmData.TimerActive ? Country.GetWord("開始") : Country.GetWord("停止");
            }
            else if (AlmData.IsURL)
            {
                lblAlmType.Visibility = Visibility.Hidden;
                btnAlmType.Visibility = Visibility.Hidden;
                lblTabName.Content += Country.GetWord("監視URL");
            }
            // An entry with index -1 keeps whatever the enable button, time-type button and file
            // boxes already show; only real entries are copied in.
            if (AlmData.Index != -1)
            {
                btnEnable.Content = AlmData.Enable ? "ON" : "OFF";
                // Both brushes have alpha 200; which brush is used follows Enable.
                btnEnable.Background = AlmData.Enable ? new SolidColorBrush(Color.FromArgb(200, 136, 255, 00)) : new SolidColorBrush(Color.FromArgb(200, 220, 220, 220));
                // The time-type caption follows the ALM_VIRTUAL bit, which Button_ClickAlmType
                // toggles.
                btnAlmType.Content = (AlmData.AlmType & ConfigAlarmData.ALM_VIRTUAL) != 0 ?
                    Country.GetWord("バーチャル時間") : Country.GetWord("リアル時間");
                txtFileNameR.Text = AlmData.AlmFile[0];
                txtFileNameV.Text = AlmData.AlmFile[1];
                txtFileNameCommand.Text = AlmData.Command;
            }
            AlmData.OnPropertyChanged("Enable");
        }
        /// <summary>
        /// Unpacks the DayOfWeek bit mask into one bool per checkbox. Bit n stands for the
        /// System.DayOfWeek value n, from Sunday at 0 to Saturday at 6, and the Syukujitu flag is
        /// its own constant. Worked example: a mask of 34 sets bit 1 (value 2, Monday) and bit 5
        /// (value 32, Friday), so only IsMonday and IsFriday become true.
        /// </summary>
        private void SetDayOfWeek()
        {
            if (AlmData.Index == -1)
                return;
            AlmData.IsSunday = ((AlmData.DayOfWeek & (1 << ((int)DayOfWeek.Sunday))) != 0) ? true : false;
            AlmData.IsMonday = ((AlmData.DayOfWeek & (1 << ((int)DayOfWeek.Monday))) != 0) ? true : false;
            AlmData.IsTuesday = ((AlmData.DayOfWeek & (1 << ((int)DayOfWeek.Tuesday))) != 0) ? true : false;
            AlmData.IsWednesday = ((AlmData.DayOfWeek & (1 << ((int)DayOfWeek.Wednesday))) != 0) ? true : false;
            AlmData.IsThursday = ((AlmData.DayOfWeek & (1 << ((int)DayOfWeek.Thursday))) != 0) ? true : false;
            AlmData.IsFriday = ((AlmData.DayOfWeek & (1 << ((int)DayOfWeek.Friday))) != 0) ? true : false;
            AlmData.IsSaturday = ((AlmData.DayOfWeek & (1 << ((int)DayOfWeek.Saturday))) != 0) ? true : false;
            AlmData.IsSyukujitu = ((AlmData.DayOfWeek & ConfigAlarmData.Syukujitu) != 0) ? true : false;
            // Raised with no property name after all eight flags are set.
            AlmData.OnPropertyChanged();
        }

        #region Button click
        private void btnPageEnable_Click(object sender, RoutedEventArgs e)
        {
            // Flips the page's Active flag, then refreshes the dialog through OnInitDlg.
            AlmPage.Active = AlmPage.Active ? false : true;
            OnInitDlg();
        }

        private void Button_ClickEnable(object sender, RoutedEventArgs e)
        {
            // Flips Enable; OnInitDlg then repaints the ON/OFF button.
            AlmData.Enable = AlmData.Enable ? false : true;
            OnInitDlg();
        }

        private void Button_ClickAlmType(object sender, RoutedEventArgs e)
        {
            // Clearing with the complement and setting with OR changes only the ALM_VIRTUAL bit
            // and leaves every other type bit as it was.
            if ((AlmData.AlmType & ConfigAlarmData.ALM_VIRTUAL) != 0)
            {
                AlmData.AlmType &= ~ConfigAlarmData.ALM_VIRTUAL;
            }
            else
            {
                AlmData.AlmType |= ConfigAlarmData.ALM_VIRTUAL;
            }
            OnInitDlg();
            // SecVisible is notified on its own because it depends on the virtual bit.
            AlmData.OnPropertyChanged("SecVisible");    // No.7731
        }
        
        /// <summary>
        /// The button's CommandParameter ("real", "virtual" or "command") picks both the file
        /// filter and the destination. If the dialog is cancelled, nothing is changed.
        /// </summary>
        private void btnRef_Click(object sender, RoutedEventArgs e)
        {
            var parameter = (sender as Button).CommandParameter.ToString();

            var dlg = new OpenFileDialog();
            if (parameter == "command")
            {
                dlg.Filter = Country.GetWord("全てのファイル") + " (*.*)|*.*";
            }
            else
            {
                // The first filter entry combines all five media extensions, the next five narrow
                // to one type each, and a final entry allows any file.
                dlg.Filter = Country.GetWord("メディアファイル") + " (wav;mp3;mp4;mpg;mid)|*.wav;*.mp3;*.mp4;*.mpg;*.mid" +
                   "|WAV" + Country.GetWord("ファイル") + " (wav)|*.wav" +
                   "|MP3" + Country.GetWord("ファイル") + " (mp3)|*.mp3" +
                   "|MP4" + Country.GetWord("ファイル") + " (mp4)|*.mp4" +
                   "|MPEG" + Country.GetWord("ファイル") + " (mpg)|*.mpg" +
                   "|MIDI" + Country.GetWord("ファイル") + " (mid)|*.mid" +
                   "|" + Country.GetWord("全てのファイル") + " (*.*)|*.*";
            }
            if (dlg.ShowDialog() == true)
            {
                // The chosen path goes into both the text box and AlmData right away.
                // Button_ClickOk later copies the boxes over AlmData again.
                if (parameter == "real")
                {
                    txtFileNameR.Text = dlg.FileName;
                    AlmData.AlmFile[0] = dlg.FileName;
                }
                else if (parameter == "virtual")
                {
                    txtFileNameV.Text = dlg.FileName;
                    AlmData.AlmFile[1] = dlg.FileName;
                }
                else if (parameter == "command")
                {
                    txtFileNameCommand.Text = dlg.FileName;
                    AlmData.Command = dlg.FileName;
                }
            }
        }

        /// <summary>
        /// The "command" parameter runs the command text through the main window at once. The real
        /// and virtual buttons share one toggle: if nothing is playing, the chosen sound starts and
        /// loops; if anything is playing, it stops. So pressing either play button while the other
        /// sound is playing stops it and resets both captions.
        /// </summary>
        private void btnPlay_Click(object sender, RoutedEventArgs e)
        {
            var parameter = (sender as Button).CommandParameter.ToString();
            if (parameter == "command")
            {
                mainWindow.ExecCommand(txtFileNameCommand.Text);
            }
            else
            {
                if (_mPlayer.Clock == null)
                {
                    if (parameter == "real")
                    {
                        // A path that does not exist is logged, and the built-in default sound for
                        // that slot (ALM_FILE1 or ALM_FILE2) is played instead.
                        if (System.IO.File.Exists(txtFileNameR.Text) == true)
                        {
                            _tLine = new MediaTimeline(new Uri(txtFileNameR.Text));
                        }
                        else
                        {
                            Logger.LogWrite(Logger.__FILE__, Logger.__LINE__, "{0}が見つかりませんでした", txtFileNameR.Text);
                            _tLine = new MediaTimeline(new Uri(ConfigCommonData.ALM_FILE1));
                        }
                        btnPlayR.Content = Country.GetWord("停止");
                    }
                    else if (parameter == "virtual")
                    {
                        if (System.IO.File.Exists(txtFileNameV.Text) == true)
                        {
                            _tLine = new MediaTimeline(new Uri(txtFileNameV.Text));
                        }
                        else
                        {
                            Logger.LogWrite(Logger.__FILE__, Logger.__LINE__, "{0}が見つかりませんでした", txtFileNameV.Text);
                            _tLine = new MediaTimeline(new Uri(ConfigCommonData.ALM_FILE2));
                        }
                        btnPlayV.Content = Country.GetWord("停止");
                    }
                    // The preview repeats forever until a play button is pressed again or the
                    // window closes.
                    _tLine.RepeatBehavior = RepeatBehavior.Forever;
                    _mPlayer.Clock = _tLine.CreateClock();
                    _mPlayer.Clock.Controller.Begin();
                }
                else
                {
                    // Stopping removes the clock and clears both fields, so the next press sees a
                    // null Clock and starts again.
                    btnPlayR.Content = Country.GetWord("再生");
                    btnPlayV.Content = Country.GetWord("再生");
                    _mPlayer.Clock.Controller.Stop();
                    _mPlayer.Clock.Controller.Remove();
                    _mPlayer.Clock = null;
                    _tLine = null;
                }
            }
        }

        private void btnAllSel_Click(object sender, RoutedEventArgs e)
        {
            // Writes the Weekday mask; OnInitDlg, through SetDayOfWeek, then ticks the matching
            // checkboxes.
            AlmData.DayOfWeek = ConfigAlarmData.Weekday;
            OnInitDlg();
        }

        private void btnAllDeSel_Click(object sender, RoutedEventArgs e)
        {
            // Zero clears every day bit, the Syukujitu flag included.
            AlmData.DayOfWeek = 0;
            OnInitDlg();
        }

        private void btnReset_Click(object sender, RoutedEventArgs e)
        {
            var parameter = (sender as Button).CommandParameter.ToString();

            // Real and virtual restore their built-in default sounds. Command only empties the
            // box, and Button_ClickOk copies that empty text into AlmData.Command.
            if (parameter == "real")
            {
                AlmData.AlmFile[0] = ConfigCommonData.ALM_FILE1;
                txtFileNameR.Text = AlmData.AlmFile[0];
            }
            else if (parameter == "virtual")
            {
                AlmData.AlmFile[1] = ConfigCommonData.ALM_FILE2;
                txtFileNameV.Text = AlmData.AlmFile[1];
            }
            else if (parameter == "command")
            {
                txtFileNameCommand.Text = "";
            }
        }

        /// <summary>
        /// Sets both stored date-times to DateTime.MinValue and the timer fields to "00". It then
        /// names each dependent property in a change notice so the bound controls refresh. For a
        /// timer, the calendar time boxes go back to zero as well.
        /// </summary>
        private void btnTimeReset_Click(object sender, RoutedEventArgs e)
        {
            AlmData.AlarmDateTime = DateTime.MinValue;
            AlmData.AlarmDateTimeS = DateTime.MinValue;
            AlmData.TimerHour = "00";
            AlmData.TimerMin = "00";
            AlmData.TimerSec = "00";
            AlmData.OnPropertyChanged("AlarmDateTime");
            AlmData.OnPropertyChanged("AlarmDateTimeS");
            AlmData.OnPropertyChanged("Year");
            AlmData.OnPropertyChanged("Month");
            AlmData.OnPropertyChanged("Day");
            AlmData.OnPropertyChanged("Hour");
            AlmData.OnPropertyChanged("Min");
            AlmData.OnPropertyChanged("Sec");
            AlmData.OnPropertyChanged("TimerHour");
            AlmData.OnPropertyChanged("TimerMin");
            AlmData.OnPropertyChanged("TimerSec");

            // The label is chosen by alarm kind; Maiji and URL alarms have no date label, so that
            // step is skipped for them.
            Label ymdLabel = AlmData.IsNormal ? lblYmdNormal : AlmData.IsTimer1 ? lblYmdTimer1 : AlmData.IsTimer2 ? lblYmdTimer2 : null;
            if (ymdLabel != null)
            {
                ymdLabel.Content = "";

                if (ymdLabel.Name == "lblYmdTimer1")
                {
                    txtCalHour1.Text = "00";
                    txtCalMin1.Text = "00";
                    txtCalSec1.Text = "00";
                }
                else if (ymdLabel.Name == "lblYmdTimer2")
                {
                    txtCalHour2.Text = "00";
                    txtCalMin2.Text = "00";
                    txtCalSec2.Text = "00";
                }
                // The label's own control name is passed as the property name in the change
                // notice.
                AlmData.OnPropertyChanged(ymdLabel.Name);
            }

        }

        private void btnTarget_Click(object sender, RoutedEventArgs e)
        {
            // The target dialog edits AlmData directly and opens next to this window. A result of
            // true means new timer values are in AlmData.
            var dlg = new TargetValueSetting(mainWindow, AlmData, (int)this.Top, (int)this.Left);
            if (dlg.ShowDialog() == true)
            {
                // Timer 1 uses the first set of fields and timer 2 the second.
                if (AlmData.IsTimer1)
                {
                    this.txtTimerHour1.Text = AlmData.TimerHour;
                    this.txtTimerMin1.Text = AlmData.TimerMin;
                    this.txtTimerSec1.Text = AlmData.TimerSec;
                }
                else
                {
                    this.txtTimerHour2.Text = AlmData.TimerHour;
                    this.txtTimerMin2.Text = AlmData.TimerMin;
                    this.txtTimerSec2.Text = AlmData.TimerSec;
                }
                // When the target dialog's start box is ticked, a countdown that is already
                // running needs a Yes before it is replaced; an idle timer starts without asking.
                if (dlg.chkStart.IsChecked.Value == true)
                {
                    // Starts as OK so the no-question path passes the test below.
                    System.Windows.Forms.DialogResult result = System.Windows.Forms.DialogResult.OK;
                    if (AlmData.TimerActive == true)
                    {
                        string sMsg = AlmData.Name + Country.GetWord("はカウントダウン中です\r\n新たに開始してもよろしいですか？");
                        var dlg1 = new MessageDialog("VTS", sMsg, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, "", false, 0);
                        dlg1.ShowDialog();
                        result = dlg1.Result;
                    }
                    // OK when no countdown is running; Yes when the user agrees to restart one.
                    if (result == System.Windows.Forms.DialogResult.OK || result == System.Windows.Forms.DialogResult.Yes)
                    {
                        AlmData.OnPropertyChanged("TimerHour");
                        AlmData.OnPropertyChanged("TimerMin");
                        AlmData.OnPropertyChanged("TimerSec");
                        // TimerActive is cleared just before StartTimer, so StartTimer is always
                        // called with the timer marked idle.
                        AlmData.TimerActive = false;
                        configDlg.StartTimer(AlmData);
                    }
                }
            }
        }
        #endregion

        #region ComboBox selection
        /// <summary>
        /// Looks up the palette name by SelectedIndex. The displayed progress colour uses the user
        /// hex value while user mode is on, and the palette colour otherwise.
        /// </summary>
        private void cmbColor_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ProgressColor = CmnProc.VtsColor[this.cmbProgressColor.SelectedIndex].Name;

            var vColor = CmnProc.VtsColor.Where(x => x.Name == ProgressColor).FirstOrDefault();
            if (AlmData.IsProgressColorUser)
            {
                AlmData.ProgressDispColor = CmnProc.GetSolidColorBrush(AlmData.ProgressColorVal, Colors.White);
            }
            else
            {
                AlmData.ProgressDispColor = new SolidColorBrush(vColor.Color);
            }
            AlmData.OnPropertyChanged("ProgressDispColor");
            AlmData.OnPropertyChanged("ProgressColor");
        }

        private void cmbMarkColor_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Same pattern as the progress combo, applied to the mark colour. It also notifies
            // "Mark" so anything bound to the mark redraws.
            MarkColor = CmnProc.VtsColor[this.cmbMarkColor.SelectedIndex].Name;

            var vColor = CmnProc.VtsColor.Where(x => x.Name == MarkColor).FirstOrDefault();
            if (AlmData.IsMarkColorUser)
            {
                AlmData.MarkDispColor = CmnProc.GetSolidColorBrush(AlmData.MarkColorVal, Colors.White);
            }
            else
            {
                AlmData.MarkDispColor = new SolidColorBrush(vColor.Color);
            }
            AlmData.OnPropertyChanged("Mark");
            AlmData.OnPropertyChanged("MarkDispColor");
            AlmData.OnPropertyChanged("MarkColor");
        }
        #endregion

        #region Text events

        /// <summary>
        /// PreviewTextInput fires before the text changes, so this keeps the value from before the
        /// keystroke for txtInterval_TextChanged to compare against.
        /// </summary>
        private void txtInterval_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            prevInterval = (sender as TextBox).Text;
        }
        private void txtInterval_TextChanged(object sender, TextChangedEventArgs e)
        {
            CmnProc.textBoxTextChanged(sender, e, prevInterval);
        }

        private void txtInterval_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Pressing the right button on the box removes its context menu.
            if (e.RightButton == MouseButtonState.Pressed)
            {
                (sender as Control).ContextMenu = null;
            }
        }
        private void txtInterval_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox txtBox = sender as TextBox;
            // Normalises the interval on leaving the box: "7" becomes "07", and "180" is left as
            // it is.
            txtBox.Text = CmnProc.toInt(txtBox.Text, true).ToString("00");
        }
        private void textBoxTime_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            prevTxt = (sender as TextBox).Text;
        }
        private void textBoxTime_TextChanged(object sender, TextChangedEventArgs e)
        {
            CmnProc.textBoxTextChanged(sender, e, this.PrevTxt);
        }

        /// <summary>
        /// Same right-button rule as the interval box, for the time boxes.
        /// </summary>
        private void textBoxTime_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.RightButton == MouseButtonState.Pressed)
            {
                (sender as Control).ContextMenu = null;
            }
        }
        private void txtBoxTime_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox txtBox = sender as TextBox;
            // Same two-digit normalisation as txtInterval_LostFocus, for the time boxes.
            txtBox.Text = CmnProc.toInt(txtBox.Text, true).ToString("00");
        }
        private void txtURL_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Only text that starts with "http" is accepted, which also covers "https". Anything
            // else gets a warning and nothing is opened.
            if (txtKansiURL.Text.StartsWith("http") == false)
            {
                var dlg = new MessageDialog("VTS", Country.GetWord("無効なURLです"),
                             System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning, "", false, 0);
                dlg.ShowDialog();
                return;
            }
            // The URL is passed to Process.Start, and any exception is shown in an error dialog.
            try
            {
                System.Diagnostics.Process.Start(txtKansiURL.Text);
            }
            catch (Exception ex)
            {
                var dlg = new MessageDialog("VTS", ex.Message,
                             System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error, "", false, 0);
                dlg.ShowDialog();
            }
        }
        /// <summary>
        /// Finds the memo line under the caret and opens the text from its first "http" to the end
        /// of that line.
        /// </summary>
        private void txtMemo_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            TextBox txtBox = sender as TextBox;
            int pos = txtBox.SelectionStart;
            // Lines are split on CRLF, so each one is counted below as its length plus 2 for the
            // line break.
            string[] lines = txtBox.Text.Split(new string[] { "\r\n" },StringSplitOptions.None);
            int[] linelen = new int[lines.Count()];
            int lineEnd = 0;
            int i;
            for (i = 0; i < lines.Length; i++)
            {
                linelen[i] = lines[i].Length;
            }
            for (i = 0; i < lines.Length; i++)
            {
                lineEnd += linelen[i] + 2;
                if (lineEnd > pos)
                {
                    break;
                }
            }
            // If the caret lies past every line end, i equals lines.Length after the loop and
            // indexing lines[i] throws.
            if (lines[i].IndexOf("http") >= 0)
            {
                // The URL runs from the first "http" to the end of the line, so any words after it
                // on that line are passed along too.
                string url = lines[i].Substring(lines[i].IndexOf("http"));
                try
                {
                    System.Diagnostics.Process.Start(url);
                }
                catch (Exception ex)
                {
                    var dlg = new MessageDialog("VTS", ex.Message,
                                 System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error, "", false, 0);
                    dlg.ShowDialog();
                }
            }
        }
        private void txt_TextChanged(object sender, TextChangedEventArgs e)
        {
        }


        #endregion

        #region Particular
        /// <summary>
        /// The caption is chosen from TimerActive as it stands before StartTimer runs: an active
        /// timer gets the start caption and an idle one the stop caption. Callers may pass a null
        /// sender.
        /// </summary>
        private void btn_Start(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            AlmData.StartStopStr = AlmData.TimerActive ? Country.GetWord("開始") : Country.GetWord("停止");
            configDlg.StartTimer(AlmData);
        }
        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Escape closes without setting DialogResult, so ShowDialog returns false, as it does
            // for Cancel.
            if (e.Key == Key.Escape)
            {
                this.Close();
            }
        }
        /// <summary>
        /// Flips on each left press over a calendar and is cleared when the mouse leaves it. The
        /// first press is therefore swallowed, which only enlarges the calendar, and the second
        /// press reaches it.
        /// </summary>
        bool isCalenderSelect = false;
        /// <summary>
        /// Enlarges the clicked calendar's Viewbox to a height of 250, with negative margins so it
        /// spreads over the surrounding controls. For a repeating normal alarm, the selection is
        /// first moved into the current year.
        /// </summary>
        private void Calendar_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Calendar calCtrl = sender as Calendar;
            Viewbox vebox = null;
            if (calCtrl.Name == "CalendarCtrlNormal")
            {
                if (CmnProc.IsEvery(AlmData.AlarmDateTime) == true)
                {
                    CalendarCtrlNormal.SelectedDate = new DateTime(DateTime.Now.Year,CalendarCtrlNormal.SelectedDate.Value.Month, CalendarCtrlNormal.SelectedDate.Value.Day);
                }
                vebox = viewBoxNormal;
            }
            else if (calCtrl.Name == "CalendarCtrl1")
            {
                vebox = viewBox1;
            }
            else if (calCtrl.Name == "CalendarCtrl2")
            {
                vebox = viewBox2;
            }
            // The normal calendar is pulled 90 units left and the timer calendars 100 units left;
            // each also rises 70 units and overlaps 140 units below.
            vebox.Height = 250;
            if (vebox.Name == "viewBoxNormal")
            {
                vebox.Margin = new Thickness(-90, -70, 0, -140); 
            }
            else if (vebox.Name == "viewBoxMaiji")
            {
                vebox.Margin = new Thickness(-90, -70, 0, -140); 
            }
            else
            {
                vebox.Margin = new Thickness(-100, -70, 0, -140);
            }
            isCalenderSelect = isCalenderSelect == false ? true : false;
            if(isCalenderSelect) e.Handled = true;
        }
        /// <summary>
        /// Shrinks the Viewbox back to a height of 30, with the normal calendar given its own
        /// offset margin. It also resets the click toggle, so the next press enlarges the calendar
        /// again.
        /// </summary>
        private void CalendarCtrl_MouseLeave(object sender, MouseEventArgs e)
        {
            Calendar calCtrl = sender as Calendar;
            Viewbox vebox = null;
            if (calCtrl.Name == "CalendarCtrlNormal")
            {
                vebox = viewBoxNormal;
            }
            else if (calCtrl.Name == "CalendarCtrl1")
            {
                vebox = viewBox1;
            }
            else if (calCtrl.Name == "CalendarCtrl2")
            {
                vebox = viewBox2;
            }
            vebox.Height = 30;
            vebox.Margin = new Thickness(0);
            if (vebox.Name == "viewBoxNormal")
            {
                vebox.Margin = new Thickness(10, -80, 0, 5);
            }
            isCalenderSelect = false;
        }

        /// <summary>
        /// Writes a new calendar pick back into the data and labels. For the normal calendar, a
        /// repeating alarm keeps its marker year and takes only the month and day; a dated alarm
        /// takes the whole date plus the time fields. The calendar is then collapsed.
        /// </summary>
        private void CalendarCtrl_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ignores picks made before loading, including the SelectedDate the constructor sets.
            if (IsInit == false)
                return;
            Calendar calCtrl = sender as Calendar;
            // Clears the red background that btnCalendar_Click sets on a rejected past date.
            calCtrl.Background = Brushes.WhiteSmoke; 

            if (calCtrl.Name == "CalendarCtrlNormal" && CalendarCtrlNormal != null)
            {
                if (CmnProc.IsEvery(AlmData.AlarmDateTime) == true)
                {
                    // The calendar is moved to the current year so it can show the date, while
                    // AlarmDateTime keeps the marker year and the stored time of day.
                    calCtrl.SelectedDate = new DateTime(DateTime.Now.Year, CalendarCtrlNormal.SelectedDate.Value.Month, CalendarCtrlNormal.SelectedDate.Value.Day);
                    AlmData.AlarmDateTime = new DateTime(AlmData.AlarmDateTime.Year, calCtrl.SelectedDate.Value.Month, calCtrl.SelectedDate.Value.Day,
                        AlmData.AlarmDateTime.Hour, AlmData.AlarmDateTime.Minute, AlmData.AlarmDateTime.Second);
                }
                else
                {
                    // The date comes at midnight, so the time of day is taken from the hour,
                    // minute and second fields, as OK builds it.
                    AlmData.AlarmDateTime = CalendarCtrlNormal.SelectedDate.Value.Date +
                        new TimeSpan(CmnProc.toInt(AlmData.Hour, true), CmnProc.toInt(AlmData.Min, true), CmnProc.toInt(AlmData.Sec, true));
                }
                lblYmdNormal.Content = Country.GetYmdString(AlmData.AlarmDateTime);

                // Once a date exists, the date-mode radio buttons are offered.
                rdoThisYear.Visibility = Visibility.Visible;
                rdoEveryYear.Visibility = Visibility.Visible;
                rdoEveryMonth.Visibility = Visibility.Visible;
                rdoEndOfMonth.Visibility = Visibility.Visible;
            }
            else if (calCtrl.Name == "CalendarCtrl1" && CalendarCtrl1 != null)
            {
                // btnClear_Click sets the timer calendars to MinValue, so a cleared calendar
                // leaves the label as it is.
                if (CalendarCtrl1.SelectedDate != DateTime.MinValue)
                {
                    lblYmdTimer1.Content = CalendarCtrl1.SelectedDate?.ToShortDateString();
                }
            }
            else if (calCtrl.Name == "CalendarCtrl2" && CalendarCtrl2 != null)
            {
                if (CalendarCtrl2.SelectedDate != DateTime.MinValue)
                {
                    lblYmdTimer2.Content = CalendarCtrl2.SelectedDate?.ToShortDateString();
                }
            }

            // Collapses the enlarged calendar once a date has been picked.
            CalendarCtrl_MouseLeave(sender, null);
        }

        private void rdoYeaMonth_Click(object sender, RoutedEventArgs e)
        {
            if (rdoThisYear.IsChecked.Value == true)
            {
                // Each mode rewrites only the year, keeping the month, day and time, so switching
                // modes never loses the chosen date; a day the new year lacks (29 February) becomes
                // the month's last day.
                AlmData.AlarmDateTime = new DateTime(DateTime.Now.Year, AlmData.AlarmDateTime.Month, Math.Min(AlmData.AlarmDateTime.Day, DateTime.DaysInMonth(DateTime.Now.Year, AlmData.AlarmDateTime.Month)),
                    AlmData.AlarmDateTime.Hour, AlmData.AlarmDateTime.Minute, AlmData.AlarmDateTime.Second);
            }
            else if(rdoEveryYear.IsChecked.Value == true)
            {
                // The years 1111, 22 and 33 are all non-leap, so in these three modes a stored 29
                // February becomes 28 February.
                AlmData.AlarmDateTime = new DateTime(1111, AlmData.AlarmDateTime.Month, Math.Min(AlmData.AlarmDateTime.Day, DateTime.DaysInMonth(1111, AlmData.AlarmDateTime.Month)),
                    AlmData.AlarmDateTime.Hour, AlmData.AlarmDateTime.Minute, AlmData.AlarmDateTime.Second);
            }
            else if (rdoEveryMonth.IsChecked.Value == true)
            {
                AlmData.AlarmDateTime = new DateTime(22, AlmData.AlarmDateTime.Month, Math.Min(AlmData.AlarmDateTime.Day, DateTime.DaysInMonth(22, AlmData.AlarmDateTime.Month)),
                    AlmData.AlarmDateTime.Hour, AlmData.AlarmDateTime.Minute, AlmData.AlarmDateTime.Second);
            }
            else if (rdoEndOfMonth.IsChecked.Value == true)
            {
                AlmData.AlarmDateTime = new DateTime(33, AlmData.AlarmDateTime.Month, Math.Min(AlmData.AlarmDateTime.Day, DateTime.DaysInMonth(33, AlmData.AlarmDateTime.Month)),
                    AlmData.AlarmDateTime.Hour, AlmData.AlarmDateTime.Minute, AlmData.AlarmDateTime.Second);
            }
            lblYmdNormal.Content = Country.GetYmdString(AlmData.AlarmDateTime);
        }

        private void btnHosei_Click(object sender, RoutedEventArgs e)
        {
            // Asks for a day offset. A SelectIndex of 0 means no shift, so the calendar is left
            // untouched.
            CmnSelectDlg dlg = new CmnSelectDlg(this, CmnSelectDlg.MODE_DAY);
            dlg.ShowDialog();
            if (dlg.SelectIndex == 0)
                return;
            if(CalendarCtrlNormal.SelectedDate == null)
            {
                return;
            }
            Calendar calCtrl = CalendarCtrlNormal;
            var date = new DateTime(calCtrl.SelectedDate.Value.Year, calCtrl.SelectedDate.Value.Month, calCtrl.SelectedDate.Value.Day);
            // Worked example: a SelectIndex of 3 applied to day 30 of a 31-day month moves the
            // date to the 2nd of the next month.
            date = date.AddDays(dlg.SelectIndex);
            calCtrl.SelectedDate = new DateTime(date.Year, date.Month, date.Day);
            calCtrl.DisplayDate = new DateTime(date.Year, date.Month, date.Day);
            // The label is written with ToShortDateString here, while other paths use
            // Country.GetYmdString.
            lblYmdNormal.Content = calCtrl.SelectedDate.Value.ToShortDateString();
        }

        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            // Year 1 marks "no date". The time of day is kept, so a normal alarm still rings at
            // its hour and minute.
            AlmData.AlarmDateTime = new DateTime(1, 1, 1, AlmData.AlarmDateTime.Hour, AlmData.AlarmDateTime.Minute, AlmData.AlarmDateTime.Second);
            AlmData.TooltipYMD = null;
            // All three calendars are set to MinValue, which CalendarCtrl_SelectedDatesChanged
            // leaves out of the timer labels.
            CalendarCtrlNormal.SelectedDate = DateTime.MinValue;
            CalendarCtrl1.SelectedDate = DateTime.MinValue;
            CalendarCtrl2.SelectedDate = DateTime.MinValue;
            rdoThisYear.Visibility = Visibility.Hidden;
            rdoEveryYear.Visibility = Visibility.Hidden;
            rdoEveryMonth.Visibility = Visibility.Hidden;
            rdoEndOfMonth.Visibility = Visibility.Hidden;
            lblYmdNormal.Content = "";
            AlmData.Image = "";
            AlmData.StrCalendar = "";
        }
        /// <summary>
        /// Commits the dialog into AlmData. The colours and file paths are copied from the window.
        /// AlarmDateTime is rebuilt from the Hour, Min and Sec fields by alarm kind, and the snooze
        /// and repeat flags are set. Setting DialogResult then closes the window with a result of
        /// true.
        /// </summary>
        private void Button_ClickOk(object sender, RoutedEventArgs e)
        {
            AlmData.ProgressColor = this.ProgressColor;
            AlmData.MarkColor = this.MarkColor;
            AlmData.MarkColorVal = this.MarkColorVal;
            AlmData.ProgressColorVal = this.ProgressBarColorVal;


            AlmData.AlmFile[0] = txtFileNameR.Text;
            AlmData.AlmFile[1] = txtFileNameV.Text;
            AlmData.Command = txtFileNameCommand.Text;
            AlmData.IsCoolTimeOK = true;

            // A selected combo item takes priority over the ProgressColor name copied just above.
            if (cmbProgressColor.SelectedItem != null)
            {
                AlmData.ProgressColor = ((CmnProc.MyColor)cmbProgressColor.SelectedItem).Name;
            }

            TextBox H = null;
            TextBox M = null;
            TextBox S = null;
            Calendar calCtrl = AlmData.IsNormal ? CalendarCtrlNormal :
                                AlmData.IsTimer1 ? CalendarCtrl1 :
                                AlmData.IsTimer2 ? CalendarCtrl2 : null;
            if (AlmData.IsNormal)
            {
                // A normal alarm keeps its stored date, marker years included, and takes its time
                // from the Hour, Min and Sec fields.
                AlmData.AlarmDateTime = new DateTime(AlmData.AlarmDateTime.Year, AlmData.AlarmDateTime.Month, AlmData.AlarmDateTime.Day,
                    CmnProc.toInt(AlmData.Hour, true), CmnProc.toInt(AlmData.Min, true), CmnProc.toInt(AlmData.Sec, true));
                H = txtNormalHour;
                M = txtNormalMin;
                S = txtNormalSec;
                // Normal alarms use the checkbox as snooze and always clear repeat; the timer
                // branches below do the reverse.
                AlmData.IsSnooze = chkRepeat.IsChecked.Value;
                AlmData.IsRepeat = false;
            }
            else if (AlmData.IsMaiji)
            {
                // A Maiji alarm carries only a time of day, so its date is fixed at year 1, month
                // 1, day 1.
                AlmData.AlarmDateTime = new DateTime(1, 1, 1, CmnProc.toInt(AlmData.Hour, true), CmnProc.toInt(AlmData.Min, true), CmnProc.toInt(AlmData.Sec, true));
                M = txtMaijiMin;
                S = txtMaijiSec;
            }
            else if (AlmData.IsTimer1)
            {
                calCtrl = CalendarCtrl1;
                H = txtTimerHour1;
                M = txtTimerMin1;
                S = txtTimerSec1;
                AlmData.IsRepeat = chkRepeat.IsChecked.Value;
                AlmData.IsSnooze = false;
                // The timer fields are converted here, as btnCalendar_Click also does, before the
                // alarm is stored.
                CmnProc.ConvertTimerValue(AlmData);
            }
            else if (AlmData.IsTimer2)
            {
                calCtrl = CalendarCtrl2;
                H = txtTimerHour2;
                M = txtTimerMin2;
                S = txtTimerSec2;
                AlmData.IsRepeat = chkRepeat.IsChecked.Value;
                AlmData.IsSnooze = false;
                CmnProc.ConvertTimerValue(AlmData);
            }
            if (calCtrl != null && calCtrl.SelectedDate != null)
            {
                if (calCtrl.Name == "CalendarCtrlNormal")
                {
                    // Only real dates, year 2000 or later, are checked against now. A past date
                    // gets a warning, but saving still goes ahead.
                    if (AlmData.AlarmDateTime.Year >= 2000)
                    {
                        if ((AlmData.AlarmDateTime - DateTime.Now).TotalSeconds < 0)
                        {
                            var dlg = new MessageDialog("VTS", Country.GetWord("過去の日時です"),
                                         System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning, "", false, 0);
                            dlg.ShowDialog();
                        }
                        AlmData.Image = AlmData.AlarmDateTime.Year == 0 ? "" : @"/Resources/calender24.ico";
                        AlmData.StrCalendar = AlmData.AlarmDateTime.Year == 0 ? "" : "📅";
                        // A dated normal alarm is given the Weekday mask in place of any days
                        // ticked earlier.
                        AlmData.DayOfWeek = ConfigAlarmData.Weekday;
                    }
                }
            }

            // Setting DialogResult on a modal window closes it and makes ShowDialog return true.
            this.DialogResult = true;
        }

        private void Button_ClickCancel(object sender, RoutedEventArgs e)
        {
            Close();
        }
        private void Window_Closed(object sender, EventArgs e)
        {
            // Stops any preview that is still playing so the sound does not outlive the window.
            if (_mPlayer.Clock != null)
            {
                _mPlayer.Clock.Controller.Stop();
                _mPlayer.Clock.Controller.Remove();
                _mPlayer.Clock = null;
                _tLine = null;
            }
        }
        private void txtColor_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            TextBox txtColor = sender as TextBox;
            // Once the box holds 8 characters, no more input is accepted.
            if (txtColor.Text.Length >= 8)      // mms01913
                e.Handled = true;
            // Any typed text that IsHexValue rejects is also blocked; setting Handled stops the
            // text from reaching the box.
            if (e.Handled == true || CmnProc.IsHexValue(e.Text) == false)
                e.Handled = true;
        }
        /// <summary>
        /// Keeps the hex colour text, the box's own background and the display brush in step. The
        /// value is padded with '0' to 8 characters before being parsed. A value that cannot be
        /// parsed gives white for the box and lime for the display brush. The text colour then
        /// switches to black on light backgrounds.
        /// </summary>
        private void txtColor_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox txtColor = sender as TextBox;
            if (txtColor.Name == "txtMarkColor")
            {
                MarkColorVal = txtColor.Text;
                txtColor.Background = CmnProc.GetSolidColorBrush(CmnProc.PaddingCharacter(MarkColorVal, '0', 8), Colors.White);  // 170722
                AlmData.MarkDispColor = CmnProc.GetSolidColorBrush(CmnProc.PaddingCharacter(MarkColorVal, '0', 8), Colors.Lime);

                if (IsInit) AlmData.OnPropertyChanged("MarkDispColor");
                AlmData.OnPropertyChanged("Mark");
                AlmData.OnPropertyChanged("MarkDispColor");
                AlmData.OnPropertyChanged("MarkColor");
            }
            else if (txtColor.Name == "txtProgressBarColor")
            {
                // Only timer and quick-timer alarms store a progress-bar colour, so the progress
                // box has no effect on other kinds.
                if ((AlmData.AlmType & (ConfigAlarmData.ALM_TIMER | ConfigAlarmData.ALM_QUICK_TIMER)) != 0)
                {
                    ProgressBarColorVal = txtColor.Text;
                    txtColor.Background = CmnProc.GetSolidColorBrush(CmnProc.PaddingCharacter(ProgressBarColorVal, '0', 8), Colors.White);
                    AlmData.ProgressDispColor = CmnProc.GetSolidColorBrush(CmnProc.PaddingCharacter(ProgressBarColorVal, '0', 8), Colors.Lime);

                    if (IsInit) AlmData.OnPropertyChanged("ProgressDispColor");
                }
            }
            
            txtColor.Foreground = CmnProc.GetSolidColorBrush("", Colors.White);
            
            if (CmnProc.IsLightColor(CmnProc.PaddingCharacter(txtColor.Text, '0', 8)) == true)
            {
                txtColor.Foreground = CmnProc.GetSolidColorBrush("", Colors.Black);
            }
        }

        /// <summary>
        /// Switches a colour picker between palette mode (combo shown) and user mode (hex box
        /// shown). A non-null event argument means a real click, which flips the stored mode and
        /// raises the change notice. A null argument, as sent by Window_Loaded, applies the current
        /// mode without flipping it.
        /// </summary>
        private void btnColor_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            TextBox txt = null;
            ComboBox cmb = null;

            bool isUser = false;
            if (btn.Name == "btnMarkColor")
            {
                if (e != null)
                    AlmData.IsMarkColorUser = AlmData.IsMarkColorUser ? false : true;
                
                txt = txtMarkColor;
                cmb = cmbMarkColor;
                isUser = AlmData.IsMarkColorUser;
                if (isUser == true)
                {
                    // In user mode the display colour comes from the typed hex text, padded to 8
                    // characters, with lime as the fallback.
                    AlmData.MarkDispColor = CmnProc.GetSolidColorBrush(CmnProc.PaddingCharacter(MarkColorVal, '0', 8), Colors.Lime);  // 170722
                }
                else
                {
                    MarkColor = CmnProc.VtsColor[cmbMarkColor.SelectedIndex].Name;
                    var vColor = CmnProc.VtsColor.Where(x => x.Name == MarkColor).FirstOrDefault();
                    AlmData.MarkDispColor = new SolidColorBrush(vColor.Color);
                    cmb.Visibility = Visibility.Visible;
                }
                if (e != null)
                    AlmData.OnPropertyChanged("MarkDispColor");
            }
            else if (btn.Name == "btnProgressBarColor")
            {
                if ((AlmData.AlmType & (ConfigAlarmData.ALM_TIMER | ConfigAlarmData.ALM_QUICK_TIMER)) != 0)
                {
                    if (e != null)
                        AlmData.IsProgressColorUser = AlmData.IsProgressColorUser ? false : true;
                    
                    

                    txt = txtProgressBarColor;
                    cmb = cmbProgressColor;
                    isUser = AlmData.IsProgressColorUser;
                    if (isUser == true)
                    {
                        AlmData.ProgressDispColor = CmnProc.GetSolidColorBrush(CmnProc.PaddingCharacter(ProgressBarColorVal, '0', 8), Colors.Lime);  // 170722
                    }
                    else
                    {
                        // The progress combo is shown again only when a palette entry is selected,
                        // so with SelectedIndex at -1 it stays hidden.
                        cmb.Visibility = Visibility.Hidden; // mms02649
                        if (cmb.SelectedIndex >= 0)
                        {
                            ProgressColor = CmnProc.VtsColor[cmbProgressColor.SelectedIndex].Name;
                            var vColor = CmnProc.VtsColor.Where(x => x.Name == ProgressColor).FirstOrDefault();
                            AlmData.ProgressDispColor = new SolidColorBrush(vColor.Color);
                            cmb.Visibility = Visibility.Visible;
                        }
                    }
                    if (e != null)
                        AlmData.OnPropertyChanged("ProgressDispColor");
                }
            }
            // txt stays null for the progress button on non-timer alarms, so their caption and
            // visibility are left alone.
            if (btn != null && txt != null)
            {
                if (isUser == true)
                {
                    btn.Content = Country.GetWord("規定値から設定");
                    txt.Visibility = Visibility.Visible;
                    cmb.Visibility = Visibility.Hidden;     // No.7835
                }
                else
                {
                    btn.Content = Country.GetWord("ユーザー定義");
                    txt.Visibility = Visibility.Hidden;
                }
                // The width is measured from the new caption plus 20 only while the button has no
                // width yet; after that the width stays fixed.
                btn.Width = btn.Width == 0 ? CmnProc.GetStringWidth(btn) + 20 : btn.Width;
            }
        }

        /// <summary>
        /// The one checkbox means snooze for normal alarms and repeat for timers. Both properties
        /// are notified whichever one changed.
        /// </summary>
        private void chkRepeat_Click(object sender, RoutedEventArgs e)
        {
            CheckBox chk = sender as CheckBox;
            if (AlmData.IsNormal)
            {
                AlmData.IsSnooze = chk.IsChecked.Value;
            }
            else if (AlmData.IsTimer)
            {
                AlmData.IsRepeat = chk.IsChecked.Value;
            }
            AlmData.OnPropertyChanged("IsRepeat");
            AlmData.OnPropertyChanged("IsSnooze");
        }


        #endregion

        /// <summary>
        /// If IsContextmenuCancel is set, the mouse-up is swallowed. The flag is cleared on every
        /// call, so it suppresses at most one release.
        /// </summary>
        private void Window_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (IsContextmenuCancel)
            {
                e.Handled = true;
            }
            IsContextmenuCancel = false;
        }

        /// <summary>
        /// Public flag read and cleared by Window_PreviewMouseUp; it starts as false.
        /// </summary>
        public bool IsContextmenuCancel = false;
    }
}
