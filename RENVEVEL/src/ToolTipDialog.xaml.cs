/*
 * Shows a borderless, transparent popup with a message, placed just below the top-left corner of
 * the given window and sized to its text. A DispatcherTimer closes the popup on its first tick
 * after the given number of milliseconds. The popup also closes when the mouse enters it while the
 * owner window is not under the mouse. The Closing handler stops the timer and clears it.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace RENVEVEL
{
    /// <summary>
    /// ToolTipDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class ToolTipDialog : Window
    {
        private Window mainWindow;

        public ToolTipDialog(Window wnd, string mes, int interval = 1000, int fontSize = 16)
        {
            InitializeComponent();

            Message = mes;
            intervalMsec = interval;
            // The font size and weight are set before the text is measured below, so the window
            // size matches how the text is drawn.
            lblToolTip.FontSize = fontSize;
            lblToolTip.FontWeight = FontWeights.Heavy;

            mainWindow = wnd;
            Top = wnd.Top + 30;
            Left = wnd.Left + 0;

            CmnProc.SetWindowPos(this, -1, 0, 0, 0, 0, 0x0003);

            // Both values are set before the window is shown, because WPF only accepts
            // AllowsTransparency together with WindowStyle.None.
            AllowsTransparency = true;
            WindowStyle = WindowStyle.None;
            FormattedText fText = new FormattedText(
                    Message,
                    System.Globalization.CultureInfo.CurrentCulture,
                    FlowDirection.LeftToRight,
                    new Typeface(lblToolTip.FontFamily, lblToolTip.FontStyle, lblToolTip.FontWeight, lblToolTip.FontStretch),
                    lblToolTip.FontSize,
                    Brushes.Green,
                    1.0);

            // The padding is 20 in width and 10 in height around the measured text.
            Width = fText.Width + 20;
            Height = fText.Height + 10;

            DataContext = this;
            SetupSecTimer();
        }

        ~ToolTipDialog()
        {
        }

        public string Message { get; set; }

        int intervalMsec = 1000;

        DispatcherTimer SecTimer = null;

        private void SetupSecTimer()
        {
            SecTimer = new DispatcherTimer();
            // The interval is in milliseconds; for example, 2500 gives 2.5 seconds.
            SecTimer.Interval = new TimeSpan(0, 0, 0, 0, intervalMsec);
            SecTimer.Tick += new EventHandler(SecMethod);
            SecTimer.Start();

            // The timer is stopped from Closing, so it halts however the popup is closed.
            this.Closing += new CancelEventHandler(StopTimer);
        }

        private void StopTimer(object sender, CancelEventArgs e)
        {
            SecTimer.Stop();
            SecTimer = null;
        }

        private void SecMethod(object sender, EventArgs e)
        {
            // The first tick closes the popup.
            Close();
        }

        private void Window_MouseEnter(object sender, MouseEventArgs e)
        {
            // Entering the popup closes it only when the mouse is not also over the owner window.
            if (!mainWindow.IsMouseOver)
            {
                Close();
            }
        }

        private void Window_MouseLeave(object sender, MouseEventArgs e)
        {
        }
    }
}
