using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using RENVEVEL;

namespace VtsApp
{
    /// <summary>
    /// メインウインドウ: 表示設定の反映
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>時計の文字色</summary>
        public Brush TimeForeground => CmnProc.GetSolidColorBrush(DispData.IsClockColorUser ? DispData.ClockColorVal : DispData.ClockColor, Colors.Black);

        /// <summary>
        /// 起動時だけ設定できる表示 (タイトルバーなし、透過)
        /// </summary>
        private void InitWindow()
        {
            UpdateWindow();
        }

        /// <summary>
        /// 表示設定を反映する (設定画面のプレビュー中はVtsClockCommonData、それ以外はConfigVM.CommonData)
        /// </summary>
        public void UpdateWindow()
        {
            txtVtsTime.Foreground = TimeForeground;
            txtVtsYmd.Foreground = TimeForeground;
        }

        private void Window_MouseEnter(object sender, MouseEventArgs e)
        {
        }
    }
}
