/*
 * Runs a single countdown timer whose state lives in mainWindow.QuickAlmData, so its values
 * outlive the dialog and are shown again when it reopens. The constructor makes sure that shared
 * object exists through LoadQuickTimer and copies its hour, minute and second strings into the
 * text boxes. It then starts a one-second DispatcherTimer that calls DlgUpdateMethod, which
 * recomputes the bar and remaining-time text from the stored start and alarm times against
 * mainWindow.RealDateTime. StartTimer toggles between running and stopped, and SaveQuickTimer
 * writes the entered duration back through SaveALM after every start or stop and when OK is
 * pressed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using VtsApp;
using Forms = System.Windows.Forms;

namespace RENVEVEL
{
    /// <summary>
    /// QuickTimerDlg.xaml の相互作用ロジック
    /// </summary>
    public partial class QuickTimerDlg : Window
    {
        public string Quicktimer { get; set; } = Country.GetWord("クイックタイマー");
        public string Colon { get; set; } = Country.GetWord("：");
        /// <summary>
        /// Supplies QuickAlmData, RealDateTime (the clock used for every timer calculation) and the
        /// ConfigVM settings.
        /// </summary>
        public MainWindow mainWindow = null;
        private DispatcherTimer dlgUpdateTimer;
        /// <summary>
        /// Holds the text box contents captured just before a keystroke is applied, for the
        /// TextChanged handler.
        /// </summary>
        private string PrevTxt { get; set; } = "00";
        public QuickTimerDlg(MainWindow wnd)
        {
            InitializeComponent();
            mainWindow = wnd;
            // Centres the dialog horizontally and places its top a quarter of the way down the
            // display.
            Left = CmnProc.DisplayWidth / 2 - this.Width / 2;
            Top = CmnProc.DisplayHeight / 4;
            // Must run before the lines below, which read QuickAlmData, because that may still be
            // null until LoadQuickTimer creates it.
            LoadQuickTimer();

            // Re-pads the stored strings to two digits, e.g. "3" becomes "03"; int.Parse throws
            // FormatException if a stored value is not a whole number.
            txtTimerHour.Text = string.Format("{0:00}", int.Parse(mainWindow.QuickAlmData.TimerHour));
            txtTimerMin.Text = string.Format("{0:00}", int.Parse(mainWindow.QuickAlmData.TimerMin));
            txtTimerSec.Text = string.Format("{0:00}", int.Parse(mainWindow.QuickAlmData.TimerSec));

            btnTimerStart.Content = Country.GetWord("開始");
            progressTimer.Value = 0;
            txtProgressTimer.Text = "00:00:00";
            // While running, the live state from the shared data replaces the idle defaults set
            // just above.
            if(mainWindow.QuickAlmData.TimerActive)
            {
                btnTimerStart.Content = Country.GetWord("停止");
                txtProgressTimer.Text = mainWindow.QuickAlmData.ProgressStr;
                progressTimer.Value = mainWindow.QuickAlmData.Progress.Value;
                lblYMDHMS.Content = GetMadeString(mainWindow.QuickAlmData);
            }
            
            // Minutes get focus with all text selected, so typing replaces the value.
            txtTimerMin.Focus();
            txtTimerMin.Select(0, txtTimerMin.Text.Length);
            // Lets the XAML bind to the Quicktimer and Colon properties.
            DataContext = this;
            
            // LoadQuickTimer has already called DlgUpdateMethod once, so the display is current
            // before the first tick arrives a second later.
            SetupDlgUpdateTimer();           
            
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            CmnProc.ForceActive(this, false);
        }

        /// <summary>
        /// Builds new data only when QuickAlmData is null, on page 99 with key "99,QuickTimer". It
        /// uses 00:03:00 when the COMMON section has no QuickTimer key and otherwise loads the
        /// saved entry with LoadALM. Every call ends by syncing the display, which is also how the
        /// R reset clears it.
        /// </summary>
        private void LoadQuickTimer()
        {
            if (mainWindow.QuickAlmData == null)
            {
                mainWindow.QuickAlmData = new ConfigAlarmData(null, ConfigAlarmData.ALM_QUICK_TIMER, "");
                mainWindow.QuickAlmData.Page = 99;
                mainWindow.QuickAlmData.Key = mainWindow.QuickAlmData.Page.ToString() + ",QuickTimer";
                mainWindow.QuickAlmData.Name = Country.GetWord("クイックタイマー");
                mainWindow.QuickAlmData.TabName = "";

                if (CmnProc.IniFile.IsExistKey("COMMON", "QuickTimer") == false)
                {
                    mainWindow.QuickAlmData.TimerHour = "00";
                    mainWindow.QuickAlmData.TimerMin = "03";
                    mainWindow.QuickAlmData.TimerSec = "00";
                }
                else
                    mainWindow.QuickAlmData.LoadALM(mainWindow.QuickAlmData.Page, -1);
            }
            DlgUpdateMethod(null, null);
        }

        private void SetupDlgUpdateTimer()
        {
            dlgUpdateTimer = new DispatcherTimer();
            dlgUpdateTimer.Interval = new TimeSpan(0, 0, 1);
            dlgUpdateTimer.Tick += new EventHandler(DlgUpdateMethod);
            dlgUpdateTimer.Start();

            // Stops the ticks on Closing so they no longer write to the controls of a closed
            // dialog.
            Closing += new System.ComponentModel.CancelEventHandler(StopDlgUpdateTimer);
        }

        private void StopDlgUpdateTimer(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (dlgUpdateTimer != null)
                dlgUpdateTimer.Stop();
        }

        private void textBoxTime_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // PreviewTextInput fires before the typed character reaches the box, so PrevTxt holds
            // the text as it was before the edit.
            PrevTxt = ((TextBox)sender).Text;
        }

        private void textBoxTime_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Hands the pre-edit text to CmnProc.textBoxTextChanged together with the event.
            CmnProc.textBoxTextChanged(sender, e, PrevTxt);
        }

        private void textBoxTime_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.RightButton == MouseButtonState.Pressed)
            {
                ((Control)sender).ContextMenu = null;
            }
        }

        private void txtBoxTime_LostFocus(object sender, RoutedEventArgs e)
        {
            // Normalises the value to at least two digits on leaving the box, e.g. "5" becomes
            // "05", while "120" keeps all its digits.
            TextBox txtBox = sender as TextBox;

            //未入力対応
            txtBox.Text = CmnProc.toInt(txtBox.Text, true).ToString("00");

        }

        private void btnTimerStart_Click(object sender, RoutedEventArgs e)
        {
            //未入力対応
            txtTimerHour.Text = CmnProc.toInt(txtTimerHour.Text, true).ToString("00");
            // The boxes are normalised first because StartTimer copies them into the data and
            // parses them into the duration.
            txtTimerMin.Text = CmnProc.toInt(txtTimerMin.Text, true).ToString("00");
            txtTimerSec.Text = CmnProc.toInt(txtTimerSec.Text, true).ToString("00");

            // Toggles, so the save that follows runs whether this click started or stopped the
            // timer.
            StartTimer(mainWindow.QuickAlmData);

            //開始ボタンを押したらすぐに保存する。
            SaveQuickTimer();
        }

        /// <summary>
        /// Starts the timer when it is idle and stops it when it is running, updating both the
        /// shared data and the button text.
        /// </summary>
        public void StartTimer( ConfigAlarmData almData)
        {
            almData.AlarmRing = false;
            almData.IsCoolTimeOK = true;
            almData.StartStopStr = Country.GetWord("停止");
            btnTimerStart.Content = Country.GetWord("停止");

            // Stopping keeps only the alarm's time of day, with year 1. DlgUpdateMethod's year
            // check then treats the timer as having no alarm.
            if(almData.TimerActive == true)
            {
                almData.StartStopStr = Country.GetWord("開始");
                btnTimerStart.Content = Country.GetWord("開始");
                almData.TimerActive = false;
                almData.TimerYMDHMS = "";
                almData.AlarmDateTime = new DateTime(1, 1, 1, almData.AlarmDateTime.Hour,
                    almData.AlarmDateTime.Minute, almData.AlarmDateTime.Second);
                DlgUpdateMethod(null, null);
                return;
            }

            almData.TimerActive = true;
            CmnProc.ConvertTimerValue(almData);
            almData.Progress.Minimum = 0;
            almData.Progress.Maximum = 100;
            almData.TimerActive = true;

            //開始日付時刻
            almData.AlarmDateTimeS = new DateTime(
                mainWindow.RealDateTime.Year,
                mainWindow.RealDateTime.Month,
                mainWindow.RealDateTime.Day,
                mainWindow.RealDateTime.Hour,
                mainWindow.RealDateTime.Minute,
                mainWindow.RealDateTime.Second);

            // The entered fields become the stored duration; the day part comes from TimerDay,
            // which already sits in the data.
            almData.TimerHour = txtTimerHour.Text;
            almData.TimerMin = txtTimerMin.Text;
            almData.TimerSec = txtTimerSec.Text;
            //Dayの入力はない。

            TimeSpan s = new TimeSpan(
                CmnProc.toInt(almData.TimerDay,true),
                CmnProc.toInt(almData.TimerHour, true),
                CmnProc.toInt(almData.TimerMin, true),
                CmnProc.toInt(almData.TimerSec, true));

            DateTime d1 = mainWindow.RealDateTime + s;
            // Rebuilding from components drops fractional seconds. For example, RealDateTime
            // 10:15:30.7 plus 00:03:00 gives an alarm at 10:18:30. The start time is truncated the
            // same way, so start and alarm are exactly the duration apart.
            almData.AlarmDateTime = new DateTime(d1.Year, d1.Month, d1.Day, d1.Hour, d1.Minute, d1.Second);

            // GetMadeString also stores the full alarm date string in TimerYMDHMS.
            lblYMDHMS.Content = GetMadeString(almData);
            DateTime d2 = almData.AlarmDateTime;

            TimeSpan t = d2 - mainWindow.RealDateTime;

            // In countdown mode (GainProgress false) the bar starts full; in gain mode Progress
            // keeps its current value until the first tick recomputes it.
            if (mainWindow.ConfigVM.CommonData.GainProgress == false)
                almData.Progress.Value = 100;

            progressTimer.Value = almData.Progress.Value;
            // The first text shows the entered fields as they are, e.g. "00:03:00"; later ticks
            // reformat it from the remaining time.
            almData.ProgressStr = string.Format("{0}:{1:00}:{2:00}", almData.TimerHour, almData.TimerMin, almData.TimerSec);
            txtProgressTimer.Text = almData.ProgressStr;

        }
        /// <summary>
        /// Returns the alarm's time of day as HH:mm:ss. The localised word goes in front for
        /// English and after it for the other languages.
        /// </summary>
        private string GetMadeString(ConfigAlarmData almData)
        {
            string str = "";
            DateTime d2 = almData.AlarmDateTime;
            almData.TimerYMDHMS = d2.ToString();

            str = d2.ToString("HH:mm:ss");

            if (Country.Lang == Country.Language.Eng)
            {
                str = Country.GetWord("まで") + " " + str;
            }
            else
            {
                str += " " + Country.GetWord("まで");
            }
            return str;
        }

        /// <summary>
        /// Called each second by dlgUpdateTimer and directly with null arguments. When the timer is
        /// inactive it shows the idle display and returns. The checks further down may clear
        /// TimerActive while this call still computes this tick, so the idle display appears on the
        /// next call.
        /// </summary>
        private void DlgUpdateMethod(object sender, EventArgs e)
        {
            if (mainWindow.QuickAlmData.TimerActive == false)
            {
                btnTimerStart.Content = Country.GetWord("開始");
                lblYMDHMS.Content = "";
                progressTimer.Value = 0;
                txtProgressTimer.Text = "00:00:00";
                return;
            }

            //無ければゼロセット
            if (mainWindow.QuickAlmData.AlarmDateTime.Year <= 0)
            {
                mainWindow.QuickAlmData.Progress.Value = 0;
                mainWindow.QuickAlmData.ProgressStr = "00:00:00";
            }

            // Catches both the year-1 alarm left by stopping and a DateTime that was never set.
            if (mainWindow.QuickAlmData.AlarmDateTime.Year < 2000)
            {
                mainWindow.QuickAlmData.TimerActive = false;
            }

            DateTime alarmTime = new DateTime(mainWindow.QuickAlmData.AlarmDateTime.Year,
                                        mainWindow.QuickAlmData.AlarmDateTime.Month,
                                        mainWindow.QuickAlmData.AlarmDateTime.Day,
                                        mainWindow.QuickAlmData.AlarmDateTime.Hour,
                                        mainWindow.QuickAlmData.AlarmDateTime.Minute,
                                        mainWindow.QuickAlmData.AlarmDateTime.Second);

            //目標設定タイマー開始時刻が無い時
            if( (mainWindow.QuickAlmData.AlarmDateTimeS.Year + mainWindow.QuickAlmData.AlarmDateTimeS.Month +
                mainWindow.QuickAlmData.AlarmDateTimeS.Day + mainWindow.QuickAlmData.AlarmDateTimeS.Hour +
                mainWindow.QuickAlmData.AlarmDateTimeS.Minute + mainWindow.QuickAlmData.AlarmDateTimeS.Second) == 0)
            {
                mainWindow.QuickAlmData.TimerActive = false;
            }

            //タイマー開始時刻
            DateTime startTime = new DateTime(mainWindow.QuickAlmData.AlarmDateTimeS.Year,
                                        mainWindow.QuickAlmData.AlarmDateTimeS.Month,
                                        mainWindow.QuickAlmData.AlarmDateTimeS.Day,
                                        mainWindow.QuickAlmData.AlarmDateTimeS.Hour,
                                        mainWindow.QuickAlmData.AlarmDateTimeS.Minute,
                                        mainWindow.QuickAlmData.AlarmDateTimeS.Second);

            //現在時刻
            DateTime now = mainWindow.RealDateTime;

            // An alarm already in the past ends the timer.
            if (alarmTime < now)
                mainWindow.QuickAlmData.TimerActive = false;

            // The start-to-alarm length in seconds is the denominator of the percentage; the line
            // after it forces zero to 1 so a zero-length timer cannot divide by zero.
            TimeSpan timerLength = (alarmTime - startTime);
            double val = timerLength.TotalSeconds;

            TimeSpan remaining = (alarmTime - now);
            val = (val==0) ? 1 : val;

            // For example, a 180-second timer with 45 seconds left shows 25 in countdown mode and
            // 75 in gain mode.
            if (mainWindow.ConfigVM.CommonData.GainProgress == false)
                mainWindow.QuickAlmData.Progress.Value = (remaining.TotalSeconds * (100) / val);
            else
                mainWindow.QuickAlmData.Progress.Value = (val - remaining.TotalSeconds) * 100 / val;
            
            progressTimer.Value = mainWindow.QuickAlmData.Progress.Value;

            //textBox
            var day = remaining.Days;
            var hours = remaining.Hours;
            // Days are folded into hours, so 1 day 2 h 5 min 9 s left becomes "26:05:09"; the hour
            // part is not zero-padded.
            var hournum = day * 24 + hours;
            var minute = remaining.Minutes;
            if (minute >= 60)
            {
                hournum++;
                minute -= 60;
            }
            var seconds = remaining.Seconds;

            if (seconds >= 60)
            {
                minute++;
                seconds -= 60;
            }

            mainWindow.QuickAlmData.ProgressStr = String.Format("{0}:{1:00}:{2:00}", hournum, minute, seconds);

            // Once the remaining time reaches zero or goes negative, the timer is deactivated and
            // the display is zeroed, so negative times are never shown.
            if (remaining.TotalSeconds <= 0)
            {
                mainWindow.QuickAlmData.TimerActive = false;
                mainWindow.QuickAlmData.Progress.Value = 0;
                mainWindow.QuickAlmData.ProgressStr = "00:00:00";
                progressTimer.Value = mainWindow.QuickAlmData.Progress.Value;

            }
            txtProgressTimer.Text = mainWindow.QuickAlmData.ProgressStr;
            progressTimer.Value = mainWindow.QuickAlmData.Progress.Value;
        }

        /// <summary>
        /// A Preview handler sees keys before the focused text box does.
        /// </summary>
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
            }

            if (e.Key == Key.Return)
            {
                // Return closes the dialog while a timer runs; otherwise it does the same as the
                // start button.
                if (mainWindow.QuickAlmData != null && mainWindow.QuickAlmData.TimerActive == true)
                {
                    Close();
                }
                else
                {
                    //未入力対応
                    txtTimerHour.Text = CmnProc.toInt(txtTimerHour.Text, true).ToString("00");
                    txtTimerMin.Text = CmnProc.toInt(txtTimerMin.Text, true).ToString("00");
                    txtTimerSec.Text = CmnProc.toInt(txtTimerSec.Text, true).ToString("00");

                    StartTimer(mainWindow.QuickAlmData);

                    //開始ボタンを押したらすぐに保存する。
                    SaveQuickTimer();
                }
            }
            else if (e.Key == Key.R)
            {
                // Ctrl+R resets immediately; a plain R asks for confirmation first.
                if (!CmnProc.IsKeyDown(Key.LeftCtrl) && !CmnProc.IsKeyDown(Key.RightCtrl))
                {
                    var dlg = new MessageDialog("VTS", "reset the quick timer?",
                        Forms.MessageBoxButtons.YesNo, Forms.MessageBoxIcon.Question, "", false, 0);
                    dlg.ShowDialog();

                    if (dlg.Result != Forms.DialogResult.Yes)
                        return;
                }

                // Nulling the data makes LoadQuickTimer rebuild it. Deleting the saved key first
                // makes it take the 00:03:00 defaults instead of reloading the old entry.
                mainWindow.QuickAlmData = null;
                CmnProc.IniFile.DeleteKey("COMMON", "QuickTimer", false);

                LoadQuickTimer();
                txtTimerHour.Text = "00";
                txtTimerMin.Text = "03";
                txtTimerSec.Text = "00";
                txtTimerMin.Select(0, txtTimerMin.Text.Length);

                // Marking the key handled keeps the R from being typed into the focused text box.
                e.Handled = true;
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            SaveQuickTimer();
            // Only saves the fields and closes; a running timer keeps its state in QuickAlmData.
            Close();
        }
        /// <summary>
        /// Removes the separate hour, minute and second keys, then copies the boxes as displayed
        /// into the shared data and persists it with SaveALM.
        /// </summary>
        private void SaveQuickTimer()
        { 
            CmnProc.IniFile.DeleteKey("COMMON", "QuickTimerHour", false);
            CmnProc.IniFile.DeleteKey("COMMON", "QuickTimerMin",  false);
            CmnProc.IniFile.DeleteKey("COMMON", "QuickTimerSec",  false);

            mainWindow.QuickAlmData.TimerHour = txtTimerHour.Text;
            mainWindow.QuickAlmData.TimerMin = txtTimerMin.Text;
            mainWindow.QuickAlmData.TimerSec = txtTimerSec.Text;

            mainWindow.QuickAlmData.SaveALM(true);
        }
    }
}
