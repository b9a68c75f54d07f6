/*
 * Turns a target value, a current value and a per-minute gain into a timer duration on the given
 * ConfigAlarmData. OK parses the three boxes and rejects a current value that is not below the
 * target with a message box. Otherwise it writes the whole minutes needed into the alarm data and
 * ends with DialogResult true. Cancel and Escape close without touching almData.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Forms = System.Windows.Forms;
using VtsApp;

namespace RENVEVEL
{
    /// <summary>
    /// TargetValueSetting.xaml の相互作用ロジック
    /// </summary>
    public partial class TargetValueSetting : Window
    {
        public string SetFromTargetValue { get; set; } = Country.GetWord("目標値から設定");
        public string TargetValue { get; set; } = Country.GetWord("目標値");
        public string CurrentValue { get; set; } = Country.GetWord("現在値");
        public string IncrementValue { get; set; } = Country.GetWord("増加値");
        public string MinStr { get; set; } = $"/ {Country.GetWord("分")}";        
        public string StartTimerAsSoonAsSetting { get; set; } = Country.GetWord("すぐにタイマーを開始");        
        public string Cancel { get; set; } = Country.GetWord("キャンセル");

        protected override void OnSourceInitialized(System.EventArgs e)
        {
            base.OnSourceInitialized(e);
            CmnProc.CreateCloseOnlyDialog(e, this);
        }
        
        private MainWindow mainWindow;
        private ConfigAlarmData almData;

        public TargetValueSetting(MainWindow mainWindow, ConfigAlarmData almData, int top, int left)
        {
            InitializeComponent();

            this.mainWindow = mainWindow;
            this.almData = almData;

            DataContext = almData;
            txtTargetVal.Text = almData.TargetVal.ToString();
            txtCurrntVal.Text = almData.CurrentVal.ToString();
            txtGainVal.Text = almData.GainVal.ToString();
            // Positions the dialog relative to the coordinates the caller passes.
            Top = top + 100;
            Left = left + 440;

            // Each activation puts the caret at the end of the current value, ready for editing.
            Activated += (s, e) =>
            {
                txtCurrntVal.Focus();
                txtCurrntVal.Select(txtCurrntVal.Text.Length, 0);
            };

            // Replaces the earlier DataContext, so the XAML binds to this window's label
            // properties.
            DataContext = this;
        }

        private void Button_ClickOk(object sender, RoutedEventArgs e)
        {
            double min = 0;
            // The three values are stored before validation, so they remain in almData even when
            // the check below rejects them.
            almData.TargetVal = CmnProc.toInt(txtTargetVal.Text, true);
            almData.CurrentVal = CmnProc.toInt(txtCurrntVal.Text, true);
            almData.GainVal = CmnProc.toDouble(txtGainVal.Text, true);
            int sa = almData.TargetVal - almData.CurrentVal;

            if (sa <= 0)
            {
                string str = Country.GetWord("現在値は目標値以下の値を入力してください");
                var dlg = new MessageDialog("VTS", str,
                    Forms.MessageBoxButtons.OK, Forms.MessageBoxIcon.Exclamation, "", false, 0);
                dlg.ShowDialog();

                return;
            }

            // For example, target 100, current 40 and gain 7 give 60 / 7 = 8.57, floored to "08";
            // a gain of zero or less leaves min at 0, giving "00".
            if (almData.GainVal > 0)
                min = sa / almData.GainVal;

            almData.TimerDay = "00";
            almData.TimerHour = "00";
            almData.TimerMin = "00";
            almData.TimerSec = "00";

            //余りは切り捨て
            almData.TimerMin = System.Math.Floor(min).ToString("00");
            //画面に入力した値から作る。
            CmnProc.ConvertTimerValue(almData);

            // Setting DialogResult on a window opened with ShowDialog closes it and makes
            // ShowDialog return true.
            DialogResult = true;
        }

        private void Button_ClickCancel(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
            }
        }
    }
}
