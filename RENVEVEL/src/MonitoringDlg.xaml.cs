/*
 * Shows a small dialog in one of two modes. The notice constructor builds a notice from a
 * ConfigAlarmData entry, logs it, and may start a sound on the main window. Its Yes button opens
 * the settings screen at the matching page and tab, and its No button stops that sound. The
 * message-box constructor only shows a title and text with a single close button. Both
 * constructors size the window from the measured text. Every way of closing passes through the
 * Closing handler, which marks a notice as shown.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using DalsafenApp;
using DalsafenClass;

namespace RENVEVEL
{
    /// <summary>
    /// アラーム通知パラメータ
    /// </summary>
    public class NotifyDlgParam
    {
        /// <summary>
        /// These fields hold the same three values the notice constructor of MonitoringDlg takes,
        /// exactly as passed in.
        /// </summary>
        public MainWindow mainwindow;
        public ConfigAlarmData almData;
        public string currentPrice;

        /// <summary>
        /// 通知ダイアログ用パラメータ生成
        /// </summary>
        /// <param name="mainwindow"></param>
        /// <param name="almData">アラームデータ</param>
        /// <param name="currentPrice"></param>
        public NotifyDlgParam(MainWindow mainwindow, ConfigAlarmData almData, string currentPrice)
        {
            this.mainwindow = mainwindow;
            this.almData = almData;
            this.currentPrice = currentPrice;
        }
    }

    /// <summary>
    /// MonitoringDlg.xaml の相互作用ロジック
    /// </summary>
    public partial class MonitoringDlg : Window
    {
        /// <summary>
        /// Only the notice constructor sets this field, so it stays null in message-box mode; each
        /// handler that reads it checks mode first.
        /// </summary>
        private ConfigAlarmData almData;
        public const int MODE_MESSAGEBOX = 1;

        private MainWindow mainWindow;   // 親画面
        private string titleTxt;         // タイトル
        /// <summary>
        /// Nothing sets this to 0, so the notice constructor relies on the field default, and only
        /// the message-box constructor sets MODE_MESSAGEBOX.
        /// </summary>
        private int mode;                // 0:ターゲット更新 1:通常メッセージボックス
        private double dlgWidth;         // ダイアログ幅
        private string message;          // 表示メッセージ
        private double buttonAligment;   // ボタンの表示位置

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);

            // ×ボタンを非表示にするため
            CmnProc.CreateCloseOnlyDialog(e, this);
        }

        /// <summary>
        /// ターゲット更新通知コンストラクタ
        /// </summary>
        /// <param name="mainWindow"></param>
        /// <param name="almData">アラームデータ</param>
        /// <param name="currentPrice"></param>
        public MonitoringDlg(MainWindow mainWindow, ConfigAlarmData almData, string currentPrice)
        {
            InitializeComponent();

            this.mainWindow = mainWindow;
            this.almData = almData;
            string name = "";

            // The Index range picks the label: 74 or less, 75 to 89, and 90 to 104 each append
            // their own text. Above 104 nothing is appended and the message starts empty. For
            // example, Index 80 takes the second branch.
            if (almData.Index <= 74)
            {
                // TitleTxt starts as null, and string concatenation treats null as empty, so the
                // title becomes just the appended text.
                TitleTxt += " タイマー1";
                name = "[タイマー1]\r\n";
            }
            else if (almData.Index <= 89)
            {
                TitleTxt += " タイマー2";
                name = "[タイマー2]\r\n";
            }
            else if (almData.Index <= 104)
            {
                // URL更新通知
                TitleTxt += " 監視URL";
            }

            message = name;

            // This split is coarser than the one above: 89 or less is a price notice, and every
            // higher Index, including above 104, gets the content-update wording.
            if (almData.Index <= 89)
            {
                // 監視価格名表示文字制限
                if (almData.Name.Length <= 36)
                    name = almData.Name;
                else
                    name = almData.Name.Substring(0, 36) + "(※以下略…";

                message += "「" + name + "」の価格が\r\n";
                // The price is inserted only when it is non-null and non-empty; otherwise the
                // sentence goes straight to the final line.
                if (currentPrice != null && currentPrice.Length > 0)
                {
                    message += currentPrice + "に";
                }
            }
            else
            {
                // URL通知の場合、タイトル名表示
                name = almData.Name;

                message += "「" + name + "」の内容が\r\n";
            }
            message += "更新されました。\r\n";

            // The log entry is taken before the question line is added, with each "\r\n"
            // (Environment.NewLine on Windows) turned into a space, so the whole notice fits on
            // one log line.
            string title = message.Replace(Environment.NewLine, " ");

            Logger.LogWrite(Logger.__FILE__, Logger.__LINE__, title);

            message += "設定画面を表示しますか？";

            txtMessage.Text = message;

            // Bindings in the window resolve against this dialog's properties, such as TitleTxt
            // and ButtonAligment.
            DataContext = this;

            // ウインドウサイズ調整
            FormattedText fText = new FormattedText(
                    message,
                    System.Globalization.CultureInfo.CurrentCulture,
                    FlowDirection.LeftToRight,
                    new Typeface(txtMessage.FontFamily, txtMessage.FontStyle, txtMessage.FontWeight, txtMessage.FontStretch),
                    txtMessage.FontSize,
                    Brushes.Green,
                    1.0);

            // FormattedText measures the widest line plus padding, with a floor of 300. For
            // example, 220 becomes 270 and is raised to 300. Height is left as the XAML gives it
            // here.
            Width = fText.Width + 50;
            if (Width < 300)
                Width = 300;

            // The window is centered horizontally and sits 200 above vertical center. With a
            // screen height of 1080 and a window height of 200: (1080 - 200) / 2 - 200 = 240.
            Top = (SystemParameters.PrimaryScreenHeight - Height) / 2 - 200;
            Left = (SystemParameters.PrimaryScreenWidth - Width) / 2;

            // For a width of 300 this gives 100.
            ButtonAligment = Width - 200;

            // The timeline and clock are stored on the main window so that Button_ClickNo can stop
            // and remove this same clock later.
            if (almData.Index <= 89)
            {
                // アラーム連携の場合、音声を流す。  監視価格通知
                if ((almData.UrlRenkei & 1) != 0)
                {
                    mainWindow.MonitoringAlmLine = new MediaTimeline(new Uri(@"C:\Windows\Media\Windows Proximity Notification.wav"));
                    mainWindow.MonitoringAlm.Clock = mainWindow.MonitoringAlmLine.CreateClock();
                    mainWindow.MonitoringAlm.Clock.Controller.Begin();
                }
            }
            else
            {
                // URL更新通知の場合、常に音声を流す。
                mainWindow.MonitoringAlmLine = new MediaTimeline(new Uri(@"C:\Windows\Media\Windows Proximity Notification.wav"));
                mainWindow.MonitoringAlm.Clock = mainWindow.MonitoringAlmLine.CreateClock();
                mainWindow.MonitoringAlm.Clock.Controller.Begin();
            }
        }

        /// <summary>
        /// メッセージボックスコンストラクタ
        /// </summary>
        /// <param name="mainWindow"></param>
        /// <param name="title">タイトル</param>
        /// <param name="message">メッセージ</param>
        public MonitoringDlg(Window mainWindow, string title, string message)
        {
            // The parameter is a plain Window and is never assigned to the field, so in this mode
            // both button handlers return right after Close.
            InitializeComponent();

            mode = MODE_MESSAGEBOX;
            btnNo.Content = "閉じる";
            btnYes.Visibility = Visibility.Collapsed;

            TitleTxt += title;

            txtMessage.Text = message;

            DataContext = this;

            // ウインドウサイズ調整
            FormattedText fText = new FormattedText(
                    message,
                    System.Globalization.CultureInfo.CurrentCulture,
                    FlowDirection.LeftToRight,
                    new Typeface(txtMessage.FontFamily, txtMessage.FontStyle, txtMessage.FontWeight, txtMessage.FontStretch),
                    txtMessage.FontSize,
                    Brushes.Green,
                    1.0);

            Width = fText.Width + 50;
            if (Width < 300)
                Width = 300;
            // Unlike the notice constructor, this one also sizes the height to the text.
            Height = fText.Height + 110;

            Top = (SystemParameters.PrimaryScreenHeight - Height) / 2 - 200;
            Left = (SystemParameters.PrimaryScreenWidth - Width) / 2;

            ButtonAligment = Width - 200;
        }

        private void Button_ClickYes(object sender, RoutedEventArgs e)
        {
            // Close runs first, which raises Closing synchronously, so NotifyZumi is set before
            // the settings screen opens.
            Close();

            if (mainWindow == null)
                return;

            if (mainWindow.WindowState == WindowState.Minimized)
            {
                mainWindow.WindowState = WindowState.Normal;
            }

            if (mode != MODE_MESSAGEBOX)
            {
                mainWindow.ConfigVM.CommonData.SelectPage = almData.Page;
                // Tab 3 is chosen for Index 74 or less, tab 4 for 75 to 89, and tab 5 otherwise.
                // For example, Index 95 gives tab 5.
                mainWindow.ConfigVM.AlarmPage[almData.Page].SelectTab = (almData.Index <= 74) ? 3 : (almData.Index <= 89) ? 4 : 5;
                mainWindow.ConfigDlgDisp();
            }
        }

        private void Button_ClickNo(object sender, RoutedEventArgs e)
        {
            Close();

            if (mainWindow == null)
                return;

            if (mainWindow.WindowState == WindowState.Minimized)
            {
                mainWindow.WindowState = WindowState.Normal;
            }

            if (mode != MODE_MESSAGEBOX)
            {
                // The same cases as the constructor: a price notice with bit 1 set, and every URL
                // notice, whose sound always plays.
                if (almData.Index > 89 || (almData.UrlRenkei & 1) != 0)
                {
                    mainWindow.MonitoringAlm.Clock.Controller.Stop();
                    mainWindow.MonitoringAlm.Clock.Controller.Remove();
                }
            }
        }

        /// <summary>
        /// These are plain wrappers over the fields above; they are what the DataContext bindings
        /// see.
        /// </summary>
        public MainWindow MainWindow { get => mainWindow; set => mainWindow = value; }
        public string TitleTxt { get => titleTxt; set => titleTxt = value; }
        public double DlgWidth { get => dlgWidth; set => dlgWidth = value; }
        public string Message { get => message; set => message = value; }
        public double ButtonAligment { get => buttonAligment; set => buttonAligment = value; }

        /// <summary>
        /// This handler also runs on an Escape close, which goes through neither button handler.
        /// </summary>
        private void dlgMonitoring_Closing(object sender, CancelEventArgs e)
        {
            // メッセージダイアログ表示中は、並行して監視が進むので、通知開始ボタンを押しても開けない。
            // 再度、ポップアップを表示する場合は、ステータスタイトルバーのボタンを押す。
            if (mode != MODE_MESSAGEBOX)
                almData.NotifyZumi = true;
        }

        /// <summary>
        /// Escape Key Close
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dlgMonitoring_KeyDown(object sender, KeyEventArgs e)
        {
            // This close skips the button handlers, so the main window is not restored and no
            // sound clock is stopped here.
            if (e.Key == Key.Escape)
                Close();
        }
    }
}
