/*
 * Measures time with a System.Diagnostics.Stopwatch and uses a 10 ms DispatcherTimer only to
 * repaint the elapsed time, so the repaint rate does not affect accuracy. Start/stop toggles both
 * together. Laps are prepended to LapList and shown newest first. Reset clears the time and the
 * laps but keeps a running stopwatch running, and closing stops the repaint timer and clears the
 * main window's open flag.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using VtsApp;

namespace RENVEVEL
{
    /// <summary>
    /// One lap row: a localised "lap N" label and the elapsed time as TimeSpan.ToString() text.
    /// </summary>
    public class ItemData
    {
        public string Index { get; set; } = "";
        public string Time { get; set; } = string.Empty;
    }

    /// <summary>
    /// StopwatchDlg.xaml の相互作用ロジック
    /// </summary>
    public partial class StopwatchDlg : Window
    {
        public List<ItemData> LapList { get; set; } = new List<ItemData>();

        public string Stopwatch { get; set; } = Country.GetWord("ストップウォッチ");
        public string Start { get; set; } = Country.GetWord("開始");
        public string Lap { get; set; } = Country.GetWord("ラップ");
        public string ResetStr { get; set; } = Country.GetWord("リセット");
        public string YouCanCopy { get; set; } = Country.GetWord("右クリックメニューからリストをコピーできます");
        public string Copy { get; set; } = Country.GetWord("コピー");
        public string Order { get; set; } = Country.GetWord("順番");
        public string LapTime { get; set; } = Country.GetWord("ラップタイム");
        


        private DispatcherTimer SWTimer;
        public Stopwatch sw = new Stopwatch();
        /// <summary>
        /// Repaint period in milliseconds.
        /// </summary>
        private int PollingInterval = 10;
        /// <summary>
        /// Mirrors the start/stop toggle so reset knows whether to resume.
        /// </summary>
        private bool IsStart = false;

        MainWindow mainWnd = null;

        public StopwatchDlg(MainWindow wnd)
        {
            InitializeComponent();
            mainWnd = wnd;
            Left = CmnProc.DisplayWidth / 2 - this.Width / 2;
            Top = CmnProc.DisplayHeight / 4;
            SetupTimer();           
            DataContext = this;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // HWND_TOPMOST, SWP_NOSIZE | SWP_NOMOVE
            CmnProc.SetWindowPos(this, -1, 0, 0, 0, 0, 3);
            SetLayout();
        }

        private void SetLayout()
        {
            // Sizes each button to its localised caption plus 20 units of padding.
            btnStartStop.Width = CmnProc.GetStringWidth(btnStartStop) + 20;
            btnLap.Width = CmnProc.GetStringWidth(btnLap) + 20;
            btnReset.Width = CmnProc.GetStringWidth(btnReset) + 20;
        }

        private void SetupTimer()
        {
            SWTimer = new DispatcherTimer();
            SWTimer.Interval = new TimeSpan(0, 0, 0, 0, PollingInterval);
            SWTimer.Tick += new EventHandler(Polling);

            Closing += new System.ComponentModel.CancelEventHandler(StopTimer);
        }

        private void StopTimer(object sender, System.ComponentModel.CancelEventArgs e)
        {
            SWTimer.Stop();
        }

        private void Polling(object sender, EventArgs e)
        {
            TimeSpan ts = sw.Elapsed;

            // ts.Hours wraps after a day, so 25 h 10 min shows as 01:10; Milliseconds / 10 gives
            // hundredths, e.g. 347 ms shows as 34.
            lblTime.Content = string.Format("{0:00}:{1:00}:{2:00}.{3:00}",
                ts.Hours, ts.Minutes, ts.Seconds, ts.Milliseconds / 10);
        }

        private void btnStartStop_Click(object sender, RoutedEventArgs e)
        {
            IsStart = !IsStart;

            if (IsStart)
            {
                SWTimer.Start();
                sw.Start();
                btnStartStop.Content = Country.GetWord("停止");
            }
            else
            {
                SWTimer.Stop();
                sw.Stop();
                btnStartStop.Content = Country.GetWord("開始");
            }
        }

        private void btnLap_Click(object sender, RoutedEventArgs e)
        {
            var item = new ItemData();
            // The count is taken before insertion, so laps number upward while the newest sits on
            // top.
            item.Index = string.Format(Country.GetWord("ラップ") + "{0}", LapList.Count + 1);
            item.Time = sw.Elapsed.ToString();
            LapList.Insert(0, item);

            // A List<T> raises no change notifications, so the list view must be re-bound and
            // refreshed by hand.
            listLap.ItemsSource = LapList;
            listLap.Items.Refresh();
        }

        private void btnReset_Click(object sender, RoutedEventArgs e)
        {
            // Reset also stops the stopwatch, so a running one is restarted below; the repaint
            // timer is left running.
            sw.Reset();
            lblTime.Content = "00:00:00.00";
            LapList.Clear();

            listLap.ItemsSource = LapList;
            listLap.Items.Refresh();

            if (IsStart)
            {
                sw.Start();
            }
        }

        private void menuCopy_Click(object sender, RoutedEventArgs e)
        {
            string str = "";

            // Copies newest lap first as tab-separated lines ending in CRLF; with no laps the
            // clipboard is left untouched.
            foreach (var item in LapList)
            {
                str += item.Index;
                str += "\t";
                str += item.Time;
                str += "\r\n";
            }

            if (str.Length > 0)
                Clipboard.SetText(str);
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            mainWnd.IsOpenStopwatchDlg = false;
        }
    }
}
