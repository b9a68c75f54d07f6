using System.Windows;

namespace RENVEVEL
{
    public partial class About : Window
    {
        private VtsApp.MainWindow mainWindow;
        public VtsApp.MainWindow MainWindow
        {
            get { return mainWindow; }
            set { mainWindow = value; }
        }


        public About(VtsApp.MainWindow mainWindow)
        {
            InitializeComponent();

            this.mainWindow = mainWindow;

            lblVts.Content = "Virtual Time Simulator Ver" + RENVEVEL.CmnProc.Version;
            lblVts.Content += mainWindow.BetaString;
            lblCopyRight.Content = "Copyright 2021 - 2026 Sample Studio";

            // The width follows the measured version label plus 130 for margins, so a 300-wide
            // label gives a 430-wide window.
            Width = CmnProc.GetStringWidth(lblVts) + 130;
            Height = 190;

            // The window is centred and then lifted 200: on a 1080-high screen its top is (1080 -
            // 190) / 2 - 200 = 245.
            Top = (SystemParameters.PrimaryScreenHeight - Height) / 2 - 200;
            Left = (SystemParameters.PrimaryScreenWidth - Width) / 2;
        }

        public void btnCheckVer_Click(object sender, RoutedEventArgs e)
        {
            // The blog check runs only when the first check returns false.
            if (CmnProc.CheckVersionVector(true) == false)
            {
                RENVEVEL.CmnProc.CheckVersionBlog(false);
            }
        }

        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                Close();
            }
        }

        private void btnSendMail_Click(object sender, RoutedEventArgs e)
        {
            string version = "VTS Version" + CmnProc.Version;
            string subject = "?subject=" + version + " について";
            string body = "&body=*** " + Country.GetWord("VTSに関するお問い合わせをご記入の上、送信してください。") + " ***";
            // Subject and body follow the address as a mailto query, ?subject=... then &body=....
            var hProcess = System.Diagnostics.Process.Start("mailto:" + CmnProc.Mail + subject + body);
            if (hProcess == null)
            {
                return;
            }
            // A new process has no window until it has started up, so the handle is read only
            // once it waits for input. A process with no message loop, or one already gone, throws
            // here and has no window to bring forward.
            try { hProcess.WaitForInputIdle(); }
            catch (System.InvalidOperationException) { return; }
            var hwnd = hProcess.MainWindowHandle;

            CmnProc.SetForegroundWindow(hwnd);
        }
    }
}
