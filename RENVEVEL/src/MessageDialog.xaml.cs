/*
 * A WPF window that serves both as a message box and as an alarm notice. The message-box
 * constructor measures Message and SubMessage with FormattedText to size the window. It then
 * labels and places the buttons through SetButton, picks a system icon through SetIconImage,
 * positions the window and may start an auto-close timer. The two alarm constructors pass to
 * modeAlarm, which builds the title from ConfigAlarmData flags, colours the background, shortens
 * the alarm name and builds the stop-key hint. Every constructor adds the dialog to
 * mainWindow.ChildDlgList; Window_Closed removes it and, for alarm dialogs, calls AlarmStop.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using System.Windows.Threading;
using RENVEVEL.Model;
using System.Collections.Generic;
using System.Linq;
using Utilities;
using VtsApp;

namespace RENVEVEL
{
    /// <summary>
    /// MessageDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class MessageDialog : Window
    {
        /// <summary>
        /// Values for MessageMode: the message-box constructor leaves MessageMode at its initial 0,
        /// which equals MODE_MESSAGE, and modeAlarm sets it to MODE_ALM.
        /// </summary>
        public const int MODE_MESSAGE = 0;
        public const int MODE_ALM = 1;

        /// <summary>
        /// The owning main window; each constructor adds this dialog to its ChildDlgList, and
        /// Window_Closed removes it again, so the field must stay set for the dialog's whole life.
        /// </summary>
        public VtsApp.MainWindow mainWindow;
        /// <summary>
        /// Localized once, when the object is created; SetButton looks up its own button captions
        /// separately and does not read Yes or No.
        /// </summary>
        public string Yes { get; set; } = Country.GetWord("はい");
        public string No { get; set; } = Country.GetWord("いいえ");
        string titleTxt;
        string message;
        string subMessage;
        string stopMessage;
        int mode;
        public int MessageMode = 0;
        /// <summary>
        /// ARGB hex string, opaque black by default; modeAlarm replaces it with AlmData.StringColor
        /// only when the alarm has a mark.
        /// </summary>
        public string StringColor { get; set; } = "#FF000000";
        /// <summary>
        /// Stays null in message-box mode; a non-null value marks an alarm dialog, which is what
        /// makes Window_Closed call AlarmStop.
        /// </summary>
        public ConfigAlarmData AlmData = null;

        /// <summary>
        /// 表示するボタンを取得または設定します。
        /// </summary>
        public System.Windows.Forms.MessageBoxButtons Buttons { get; set; } = System.Windows.Forms.MessageBoxButtons.OK;

        /// <summary>
        /// Runs once the native window handle exists; after the base call, the window is passed to
        /// CmnProc.CreateCloseOnlyDialog together with the event args.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            CmnProc.CreateCloseOnlyDialog(e, this);
        }

        /// <summary>
        ///  メッセージボックスモード
        /// </summary>
        /// <param name="title">タイトル文字列</param>
        /// <param name="mes">メッセージ</param>
        /// <param name="btn">表示するボタン</param>
        /// <param name="icon">表示するアイコン</param>
        /// <param name="subMes">補足メッセージ</param>
        /// <param name="isCenter">画面中央に移動</param>
        /// <param name="autoCloseTime">自動クローズまでの時間(ミリ秒)</param>
        public MessageDialog(string title,
            string mes,
            System.Windows.Forms.MessageBoxButtons btn = System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon icon = System.Windows.Forms.MessageBoxIcon.Information,
            string subMes = "", bool isCenter = false, double autoCloseTime = 0) // DoubleClickChange 2020-9-7
        {
            // InitializeComponent has to run first, because every later step reads or changes
            // controls created by the XAML, such as txtMessage and btnOK.
            InitializeComponent();
            mainWindow = CmnProc.mainWnd;
            this.mainWindow.ChildDlgList.Add(this);
            this.Buttons = btn;
            // Starts at None, so a close by Escape, the stop key or the timer reports None rather
            // than a button's value.
            Result = System.Windows.Forms.DialogResult.None;                    // ユーザーの選択

            Title = TitleTxt = title;                                        // 採用するタイトル名を設定

            Message = mes;
            SubMessage = subMes;
            // The font sizes are set before measuring, because the FormattedText objects below
            // take txtMessage.FontSize and txtSubMessage.FontSize; the sub text is 12, four points
            // smaller.
            txtMessage.FontSize = 16;
            txtSubMessage.FontSize = txtMessage.FontSize - 4;
            // Hidden, unlike Collapsed, still keeps the control's layout space.
            if (SubMessage == "")
                txtSubMessage.Visibility = Visibility.Hidden;

            // FormattedText is used only to measure the rendered size of the text; the green brush
            // has no effect on Width or Height.
            var target = new FormattedText(Message,                             // メイン文字列の文字数からウィンドウサイズを計算
                System.Globalization.CultureInfo.CurrentCulture,
                FlowDirection.LeftToRight,
                new Typeface(txtMessage.FontFamily, txtMessage.FontStyle, txtMessage.FontWeight, txtMessage.FontStretch),
                txtMessage.FontSize,
                Brushes.Green, 1);

            var target2 = new FormattedText(SubMessage,                         // 補足文字列の文字数からウィンドウサイズを計算
                System.Globalization.CultureInfo.CurrentCulture,
                FlowDirection.LeftToRight,
                new Typeface(txtSubMessage.FontFamily, txtSubMessage.FontStyle, txtSubMessage.FontWeight, txtSubMessage.FontStretch),
                txtSubMessage.FontSize,
                Brushes.Green, 1);

            // Example: text measured at 200 by 21 gives Width 240 and Height 141; 240 is not above
            // 250, so the floor below raises Width to 340.
            Width = target.Width + 40;
            Height = target.Height + 120;               // 高さを+120 2020-9-7
            if (subMes != "")
                Height += target2.Height + 20;

            // The order matters: a width of 300 passes the first test and becomes 360, while 240
            // skips it and is raised to 340 by the floor.
            if (Width > 250) Width += 60;
            if (Width < 340) Width = 340;

            // SetButton computes the button margins from the current Width, so the later +32 for
            // an icon and the 370 floor under isCenter do not change those margins.
            pnlButton.Visibility = Visibility.Visible;                          // ボタンに関する領域を表示
            btnOK.Width = 70;
            btnCancel.Width = 70;
            btnOK.Height = 30;
            btnCancel.Height = 30;
            SetButton(btn);                                                     // 各ボタンのテキストを設定
            SetIconImage(icon);                                                 // アイコンを設定
            if (isCenter)                                                       // 中央に表示する場合
            {
                // Centered mode adds the sub text height a second time and places the window 200
                // above true vertical centre; with a 1080 high screen and Height 161, Top = (1080
                // - 161) / 2 - 200 = 259.5.
                if (Width < 370) Width = 370;
                Height += target2.Height;
                this.Top = (SystemParameters.PrimaryScreenHeight - Height) / 2 - 200;        // 画面下に表示しない　DoubleClickChange 2020-9-7
                this.Left = (SystemParameters.PrimaryScreenWidth - Width) / 2;
            }
            else
            {
                // Without isCenter, CmnProc.MoveWindow chooses the position.
                CmnProc.MoveWindow(this);
            }
            // DataContext is assigned only after every property is filled, because the property
            // setters in this class raise no change notification.
            this.DataContext = this;
            // A time of 0, the default, starts no timer.
            AutoClose(autoCloseTime);
        }

        // アラームダイアログあり
        public MessageDialog(VtsApp.MainWindow mainWindow, ConfigAlarmData almData, string pageName, int mode = MODE_ALM, string subMes = "", bool isDisp = true, double closeTime = 0, double fontSize = 50)
        {
            // The pageName argument reaches modeAlarm, which puts it in brackets at the start of
            // the title.
            InitializeComponent();
            this.mainWindow = mainWindow;
            this.mainWindow.ChildDlgList.Add(this);
            AlmData = almData;
            modeAlarm(pageName, subMes, isDisp, closeTime);
        }

        // メニュー表示で使用
        public MessageDialog(VtsApp.MainWindow mainWindow, ConfigAlarmData almData, string subMes = "", bool isDisp = true, double closeTime = 0, double fontSize = 50)
        {
            // Same as the alarm constructor but with an empty page name, so the title gets no
            // bracketed prefix.
            InitializeComponent();
            this.mainWindow = mainWindow;
            this.mainWindow.ChildDlgList.Add(this);
            AlmData = almData;
            modeAlarm("", subMes, isDisp, closeTime);
        }

        /// <summary>
        /// ボタンの設定を行います
        /// </summary>
        private void SetButton(System.Windows.Forms.MessageBoxButtons btn)
        {
            // Adds extra top space above the buttons when a sub message takes room in the layout:
            // 35 instead of 15.
            double upperMargin = SubMessage == "" ? 15 : 35;
            // In two-button modes OK is placed at Width - 160 and Cancel 10 after it, with initial
            // focus on the cancel-side button; a lone OK sits at Width - 70 and takes the focus.
            switch (btn)                                                        // 表示すべきボタンのモードにより、表示設定を行います
            {
                case System.Windows.Forms.MessageBoxButtons.OK:
                    btnOK.Content = "OK";
                    btnCancel.Visibility = Visibility.Hidden;
                    btnOK.Margin = new Thickness(this.Width - 70, upperMargin, 0, 10);
                    btnOK.Focus();                                              // ボタンが表示されている場合は、フォーカスを当てる
                    break;
                case System.Windows.Forms.MessageBoxButtons.OKCancel:
                    btnOK.Content = "OK";
                    btnCancel.Content = Country.GetWord("キャンセル");
                    btnOK.Margin = new Thickness(this.Width - 160, upperMargin, 0, 10);
                    btnCancel.Margin = new Thickness(10, upperMargin, 0, 10);
                    btnCancel.Focus();                                          // ボタンが表示されている場合は、フォーカスを当てる
                    break;
                // These two modes change no captions, margins or visibility, so the buttons keep
                // their XAML state.
                case System.Windows.Forms.MessageBoxButtons.AbortRetryIgnore:
                    break;
                case System.Windows.Forms.MessageBoxButtons.YesNoCancel:
                    break;
                case System.Windows.Forms.MessageBoxButtons.YesNo:
                    btnOK.Content = Country.GetWord("はい");
                    btnCancel.Content = Country.GetWord("いいえ");
                    btnOK.Margin = new Thickness(this.Width - 160, upperMargin, 0, 10);
                    btnCancel.Margin = new Thickness(10, upperMargin, 0, 10);
                    btnCancel.Focus();                                          // ボタンが表示されている場合は、フォーカスを当てる
                    break;
                case System.Windows.Forms.MessageBoxButtons.RetryCancel:
                    btnOK.Content = Country.GetWord("再試行");
                    btnCancel.Content = Country.GetWord("キャンセル");
                    btnOK.Margin = new Thickness(this.Width - 160, upperMargin, 0, 10);
                    btnCancel.Margin = new Thickness(10, upperMargin, 0, 10);
                    btnCancel.Focus();                                          // ボタンが表示されている場合は、フォーカスを当てる
                    break;
                // Any other value is handled like OK, except that the bottom margin is 0 instead
                // of 10.
                default:
                    btnOK.Content = "OK";
                    btnCancel.Visibility = Visibility.Hidden;
                    btnOK.Margin = new Thickness(this.Width - 70, upperMargin, 0, 0);
                    btnOK.Focus();                                              // ボタンが表示されている場合は、フォーカスを当てる
                    break;
            }
        }

        /// <summary>
        /// 表示するアイコンを設定します
        /// </summary>
        private void SetIconImage(System.Windows.Forms.MessageBoxIcon icon)
        {
            // The handle stays IntPtr.Zero for None or any unlisted value, so imgIcon.Source
            // becomes null and no width is added.
            BitmapSource bmpsource = null;
            IntPtr handle = new IntPtr();
            switch (icon)                                                       // アイコンのモードにより、表示設定を行います
            {
                case System.Windows.Forms.MessageBoxIcon.None:
                    break;
                // WinForms gives several icon names the same value: Error and Stop equal Hand,
                // Warning equals Exclamation, and Information equals Asterisk, so those names land
                // in these cases too.
                case System.Windows.Forms.MessageBoxIcon.Hand:
                    Width += 32;                                                // アイコンを表示するので幅を増やします
                    txtMessage.Margin = new Thickness(10, 10, 0, 0);            // メッセージ文字列の表示位置を設定
                    handle = System.Drawing.SystemIcons.Error.Handle;
                    break;
                case System.Windows.Forms.MessageBoxIcon.Question:
                    Width += 32;                                                // アイコンを表示するので幅を増やします
                    txtMessage.Margin = new Thickness(10, 10, 0, 0);            // メッセージ文字列の表示位置を設定
                    handle = System.Drawing.SystemIcons.Question.Handle;
                    break;
                case System.Windows.Forms.MessageBoxIcon.Exclamation:
                    Width += 32;                                                // アイコンを表示するので幅を増やします
                    txtMessage.Margin = new Thickness(10, 10, 0, 0);            // メッセージ文字列の表示位置を設定
                    handle = System.Drawing.SystemIcons.Warning.Handle;
                    break;
                case System.Windows.Forms.MessageBoxIcon.Asterisk:
                    Width += 32;                                                // アイコンを表示するので幅を増やします
                    txtMessage.Margin = new Thickness(10, 10, 0, 0);            // メッセージ文字列の表示位置を設定
                    handle = System.Drawing.SystemIcons.Information.Handle;
                    break;
            }
            if (handle != IntPtr.Zero)
                bmpsource = Imaging.CreateBitmapSourceFromHIcon(                // アイコンにあわせた出力を設定
                    handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            imgIcon.Source = bmpsource;
        }

        /// <summary>
        /// Returns at once if ConfigVM is null, because the stop-key text below reads
        /// ConfigVM.CommonData; the dialog is then left untitled and unsized.
        /// </summary>
        private void modeAlarm(string pageName = "", string subMes = "",
            bool isDisp = true, double autoCloseTime = 0)
        {
            if (mainWindow.ConfigVM == null)
                return;

            // The leading line break makes a non-empty sub message start on its own line.
            SubMessage = subMes == "" ? "" : "\r\n" + subMes;
            Result = System.Windows.Forms.DialogResult.None;

            MessageMode = MODE_ALM;
            if (pageName.Length > 0)
            {
                TitleTxt = "[" + pageName + "]";
            }

            // When the alarm is marked, the background comes either from the user colour value or
            // from the first CmnProc.VtsColor entry whose Name equals AlmData.MarkColor.
            if (AlmData.IsMark)
            {
                if (AlmData.IsMarkColorUser)
                {
                    this.Background = CmnProc.GetSolidColorBrush(AlmData.MarkColorVal, Colors.White);
                }
                else
                {
                    CmnProc.MyColor color = CmnProc.VtsColor.Where(x => x.Name == AlmData.MarkColor).FirstOrDefault();
                    this.Background = CmnProc.GetSolidColorBrush(color.Name, color.Color);
                }
                StringColor = AlmData.StringColor;
            }


            // The chain takes the first true flag in this order, so at most one category label is
            // added; for example, an alarm with both IsUser and IsTimer1 shows only the
            // user-defined label.
            TitleTxt += (AlmData.IsUser ? Country.GetWord("ユーザー定義") + " " :
                         AlmData.IsNormal ? Country.GetWord("時分アラーム") + " " :
                         AlmData.IsMaiji ? Country.GetWord("毎時アラーム") + " " :
                         AlmData.IsTimer1 ? Country.GetWord("タイマー1") + " " :
                         AlmData.IsTimer2 ? Country.GetWord("タイマー2") + " " :
                         AlmData.IsURL ? Country.GetWord("URL監視") + " " :
                         AlmData.IsQuick ? Country.GetWord("クイックタイマー") + " " : "");

            if (mainWindow.IsMute)
                TitleTxt += " ※ミュート中";

            // The AlmType bits are tested in this order and only the first match acts: timers may
            // add the repeat label, and the bit 16 case sets Enable to false on the caller's
            // ConfigAlarmData object.
            if ((AlmData.AlmType & ConfigAlarmData.ALM_NORMAL) != 0)            // 時分アラームである
            {
            }
            else if ((AlmData.AlmType & ConfigAlarmData.ALM_MAIJI) != 0)        // 毎時アラームである
            {
            }
            else if ((AlmData.AlmType & ConfigAlarmData.ALM_TIMER) != 0)        // タイマー機能である
            {
                TitleTxt += (AlmData.IsRepeat ? "\u3000" + Country.GetWord("リピート") : "");
            }
            else if ((AlmData.AlmType & 16) != 0)                               // クイックタイマーである
            {
                AlmData.Enable = false;
            }

            string m = AlmData.Name;
            // Example: a 40-character name shows its first 36 characters followed by "(" and the
            // localized suffix; a name of exactly 36 characters is shown whole.
            Message = m.Length <= 36 ? m : m.Substring(0, 36) + "(" + Country.GetWord("※以下略…)");       // メッセージが36文字を超えていたら省略

            // Logged with an arrow pointing in when the dialog opens; Window_Closed logs the same
            // pair with an arrow pointing out.
            Logger.LogWrite(Logger.__FILE__, Logger.__LINE__, "-> {0}: {1}", TitleTxt, Message);

            if (SubMessage == null || SubMessage == "")
            {
                txtSubMessage.Visibility = Visibility.Hidden;
            }

            // The key code KeyAlmStop is turned into a key name through the KeyConfigModel
            // dictionary; a value of 0 means no key, and StopMessage then stays unset.
            KeyConfigModel model = new KeyConfigModel(mainWindow.ConfigVM.CommonData);
            if (mainWindow.ConfigVM.CommonData.KeyAlmStop != 0)
                StopMessage = model.CodeName.Dic[mainWindow.ConfigVM.CommonData.KeyAlmStop] + Country.GetWord("で停止");

            // With snooze, the hint has two lines, one for Ctrl plus the key and one for the key
            // alone, and Height grows by 20 for the extra line; the key handling itself is in
            // dlgMessage_KeyDown.
            if (AlmData.IsSnooze)
            {
                TitleTxt += "\u3000" + Country.GetWord("スヌーズ");
                if (mainWindow.ConfigVM.CommonData.KeyAlmStop != 0)
                {
                    StopMessage = "Ctrl + " + model.CodeName.Dic[mainWindow.ConfigVM.CommonData.KeyAlmStop] + Country.GetWord("でスヌーズ解除");
                    StopMessage += "\r\n" + model.CodeName.Dic[mainWindow.ConfigVM.CommonData.KeyAlmStop] + Country.GetWord("で停止");
                    this.Height += 20;  // 段数分を足す
                }
            }

            // =============================================

            var target = new FormattedText(Message,                       // メイン文字列の文字数からウィンドウサイズを計算
                System.Globalization.CultureInfo.CurrentCulture,
                FlowDirection.LeftToRight,
                new Typeface(txtMessage.FontFamily, txtMessage.FontStyle, txtMessage.FontWeight, txtMessage.FontStretch),
                txtMessage.FontSize,
                Brushes.Green, 1);

            var target2 = new FormattedText(SubMessage,                         // 補足文字列の文字数からウィンドウサイズを計算
                System.Globalization.CultureInfo.CurrentCulture,
                FlowDirection.LeftToRight,
                new Typeface(txtSubMessage.FontFamily, txtSubMessage.FontStyle, txtSubMessage.FontWeight, txtSubMessage.FontStretch),
                txtSubMessage.FontSize,
                Brushes.Green, 1);

            // The wider of the two texts decides the width; for example, a message 500 wide with a
            // sub message 300 wide gives 540, and anything under 340 is raised to 340.
            Width = target.Width >= target2.Width ? target.Width + 40 : target2.Width + 40;
            if (Width < 340) Width = 340;

            // メッセージ上部の余白分だけ高さを増やす
            Height += target2.Height;
            // The window height and the message's top margin grow by the same 20, so the text
            // moves down without losing room at the bottom.
            double iconOffset = 20;
            Height += iconOffset;
            var pos = txtMessage.Margin;
            pos.Top += iconOffset;
            txtMessage.Margin = pos;

            // Same centring formula as the centered message box: 200 above the vertical centre of
            // the primary screen.
            Top = (SystemParameters.PrimaryScreenHeight - Height) / 2 - 200;        // 画面下に表示しない　DoubleClickChange 2020-9-7
            Left = (SystemParameters.PrimaryScreenWidth - Width) / 2;

            // When the dialog is not to be shown, Top goes 100 below CmnProc.DisplayHeight, so the
            // window still opens and can time out but lies below the display.
            if (!isDisp)
                Top = CmnProc.DisplayHeight + 100;
            AutoClose(autoCloseTime);
            this.DataContext = this;
        }

        /// <summary>
        /// A DispatcherTimer ticks on the UI thread, so Close can be called directly; stopping the
        /// timer in Tick makes it fire once, so 3000 closes the dialog about 3 seconds after the
        /// call, and values of 0 or below start nothing.
        /// </summary>
        private void AutoClose(double autoCloseTime)
        {
            // 自動クローズ設定の場合
            if (autoCloseTime > 0)
            {
                Stopwatch sw = new System.Diagnostics.Stopwatch();
                sw.Start();
                DispatcherTimer timer = new System.Windows.Threading.DispatcherTimer();
                timer.Interval = TimeSpan.FromMilliseconds(autoCloseTime);
                timer.Tick += (s, e) =>
                {
                    sw.Stop();
                    timer.Stop();
                    this.Close();
                };
                timer.Start();
            }
        }

        #region プロパティ

        /// <summary>
        /// Plain wrappers around the backing fields with no notification, so a value changed after
        /// DataContext is set does not update existing bindings.
        /// </summary>
        public string TitleTxt { get => titleTxt; set => titleTxt = value; }
        public string Message { get => message; set => message = value; }
        public string SubMessage { get => subMessage; set => subMessage = value; }
        public string StopMessage { get => stopMessage; set => stopMessage = value; }
        public int Mode { get => mode; set => mode = value; }
        /// <summary>
        /// DialogResult 値を取得または設定します。
        /// </summary>
        public System.Windows.Forms.DialogResult Result { get; set; }
        #endregion

        /// <summary>
        /// ウィンドウ上でキーが押された場合
        /// </summary>
        private void dlgMessage_KeyDown(object sender, KeyEventArgs e)
        {
            // Turns the WPF Key into a Win32 virtual-key code, the form that is compared with the
            // stored KeyAlmStop value.
            int key = KeyInterop.VirtualKeyFromKey(e.Key);
            // Escape or the configured alarm-stop key closes the dialog, and Result stays as it
            // is, usually None. With no ConfigVM yet, only Escape closes it.
            if (e.Key == Key.Escape || key == mainWindow.ConfigVM?.CommonData.KeyAlmStop)
            {               
                e.Handled = true; // 上位にイベント伝播させない
                this.Close();
            }
        }

        /// <summary>
        /// マウスがダイアログ上で押された場合
        /// </summary>
        private void dlgMessage_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Clicking anywhere on the dialog restores a minimized main window; the check on
            // mainWindow guards against a null owner.
            if (mainWindow == null)
                return;
            if (mainWindow.WindowState == WindowState.Minimized)    // イベントを取りこぼすことがあるため
                mainWindow.WindowState = WindowState.Normal;
        }

        #region ボタンの押下イベント

        /// <summary>
        /// OKボタンの押下
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Maps the OK-side button to a Result that depends on Buttons; AbortRetryIgnore and
            // YesNoCancel leave Result at None but still close.
            switch (Buttons)
            {
                case System.Windows.Forms.MessageBoxButtons.OK:
                    Result = System.Windows.Forms.DialogResult.OK;
                    break;
                case System.Windows.Forms.MessageBoxButtons.OKCancel:
                    Result = System.Windows.Forms.DialogResult.OK;
                    break;
                case System.Windows.Forms.MessageBoxButtons.AbortRetryIgnore:
                    break;
                case System.Windows.Forms.MessageBoxButtons.YesNoCancel:
                    break;
                case System.Windows.Forms.MessageBoxButtons.YesNo:
                    Result = System.Windows.Forms.DialogResult.Yes;
                    break;
                case System.Windows.Forms.MessageBoxButtons.RetryCancel:
                    Result = System.Windows.Forms.DialogResult.Retry;
                    break;
                default:
                    Result = System.Windows.Forms.DialogResult.OK;
                    break;
            }

            Close();
        }

        /// <summary>
        /// キャンセルボタンの押下
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // YesNo gives No; OK, OKCancel, RetryCancel and the default case give Cancel;
            // AbortRetryIgnore and YesNoCancel leave Result unchanged, and the dialog closes in
            // every case.
            switch (Buttons)
            {
                case System.Windows.Forms.MessageBoxButtons.OK:
                    Logger.LogWrite(Logger.__FILE__, Logger.__LINE__, "ここには来ないはず", TitleTxt, Message);
                    Result = System.Windows.Forms.DialogResult.Cancel;
                    break;
                case System.Windows.Forms.MessageBoxButtons.OKCancel:
                    Result = System.Windows.Forms.DialogResult.Cancel;
                    break;
                case System.Windows.Forms.MessageBoxButtons.AbortRetryIgnore:
                    break;
                case System.Windows.Forms.MessageBoxButtons.YesNoCancel:
                    break;
                case System.Windows.Forms.MessageBoxButtons.YesNo:
                    Result = System.Windows.Forms.DialogResult.No;
                    break;
                case System.Windows.Forms.MessageBoxButtons.RetryCancel:
                    Result = System.Windows.Forms.DialogResult.Cancel;
                    break;
                default:
                    Result = System.Windows.Forms.DialogResult.Cancel;
                    break;
            }

            Close();
        }
        #endregion

        #region ボタンのテキストを決定
        /// <summary>
        /// This overload, unlike SetButton(MessageBoxButtons), changes only Result, setting it to
        /// Cancel; it leaves the buttons untouched.
        /// </summary>
        public void SetButton(string message)
        {
            Result = System.Windows.Forms.DialogResult.Cancel;
        }
        #endregion ボタンのテキストを決定

        /// <summary>
        /// Runs on every way of closing (buttons, Escape or the stop key, the timer). Alarm dialogs
        /// stop the alarm and log the close, and every dialog removes itself from ChildDlgList,
        /// undoing the Add made in the constructors.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            if (mainWindow != null)
            {
                if (AlmData != null)
                {
                    mainWindow.AlarmStop();
                    Logger.LogWrite(Logger.__FILE__, Logger.__LINE__, "<- {0}: {1}", TitleTxt, Message);
                }

                this.mainWindow.ChildDlgList.Remove(this);
            }
        }
    }
}
