/*
 * Lets the user assign a keyboard key to each of ten window actions and saves the choices into the
 * shared settings object. The constructor copies the current codes from ConfigCommonData into
 * private fields, and all editing happens on those copies. Clicking a box puts it in a waiting
 * state. The next key press stores its virtual-key code and warns when another action already uses
 * that code. A clear button resets one action to 0, meaning no key. OnInitDlg redraws every box
 * from the fields after each change, and only the OK handler writes the copies back and calls
 * SaveCommonData.
 */
using System.Runtime.CompilerServices;
using System.Windows.Input;
using System.Windows.Media;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using RENVEVEL.Model;
using System.Windows.Forms;

namespace RENVEVEL
{
    /// <summary>
    /// KeyConfigDlg.xaml の相互作用ロジック
    /// </summary>
    public partial class KeyConfigDlg : Window, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Shared settings object; the constructor reads from it and only the OK handler writes
        /// back to it.
        /// </summary>
        ConfigCommonData commonData;
        /// <summary>
        /// Built from commonData; its CodeName.Dic turns a stored key code into the text shown in
        /// each box.
        /// </summary>
        KeyConfigModel keyConf;


        /// <summary>
        /// Working copies of the ten key codes, edited by the dialog until OK is pressed. A value
        /// of 0 means no key is assigned, and that box is drawn gray with the "なし" word.
        /// </summary>
        private int keyMini;
        private int keyRes;
        private int keyAlmStop;
        private int keyConfig;
        private int keyLock;
        private int KeyBoardZoom;
        private int keyDefault;
        private int keyDefault2;
        private int keyStamp;
        private int keyQuickTimer;

        Style txtStyle;
        public Style TxtStyle { get => txtStyle; set => txtStyle = value; }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Runs once the native window handle exists, and passes the event args and this window to
        /// CmnProc.CreateCloseOnlyDialog.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            CmnProc.CreateCloseOnlyDialog(e, this);
        }

        /// <summary>
        /// Localized captions, looked up once when the dialog is created and read through the
        /// DataContext, which is set to this window.
        /// </summary>
        public string KeyboardSettings { get; set; } = Country.GetWord("キーボード設定");
        public string ClickTheBoxToSetTheKey { get; set; } = Country.GetWord("ボックスをクリックしてキーを設定");
        public string Minimize { get; set; } = Country.GetWord("最小化");
        public string Clear { get; set; } = Country.GetWord("クリア");
        public string ReturnToOriginalSize { get; set; } = Country.GetWord("元のサイズに戻す");
        public string StopAlarm { get; set; } = Country.GetWord("アラーム停止");
        public string DisplaySettingsScreen { get; set; } = Country.GetWord("設定表示");
        public string StartAndEndAwayMode { get; set; } = Country.GetWord("離席モードの切替");
        public string SavePositionAndSize { get; set; } = Country.GetWord("位置とサイズの保存");
        public string RestorePositionAndSize { get; set; } = Country.GetWord("位置とサイズの読出");
        public string ViewLargeImage { get; set; } = Country.GetWord("拡大表示");
        public string LoadDefaultPosition1 { get; set; } = Country.GetWord("デフォルトポジション1の読み込み");
        public string LoadDefaultPosition2 { get; set; } = Country.GetWord("デフォルトポジション2の読み込み");
        public string SaveCurrentTimeInAlarmHistory { get; set; } = Country.GetWord("タイムスタンプ");
        public string QuickTimer { get; set; } = Country.GetWord("クイックタイマー");
        public string Cancel { get; set; } = Country.GetWord("キャンセル");


        /// <summary>
        /// Prompt shown in a box that is waiting for a key. It also serves as the marker:
        /// Window_KeyDown finds the waiting action by comparing each box's Text with this string.
        /// </summary>
        string WARIATERU = Country.GetWord("割り当てるキーを押下");
        VtsApp.MainWindow mainWnd = null;

        public KeyConfigDlg(VtsApp.MainWindow mainWnd, ConfigCommonData commonData, int top, int left)
        {
            InitializeComponent();
            this.commonData = commonData;
            this.mainWnd = mainWnd;
            // Registers the dialog in the main window's child dialog list.
            mainWnd.ChildDlgList.Add(this);




            keyConf = new KeyConfigModel(commonData);

            // Places the dialog 200 below and 350 right of the given position; for example, top
            // 100 and left 50 give 300 and 400.
            this.Top = top + 200;
            this.Left = left + 350;


            keyMini = commonData.KeyMini;
            keyRes = commonData.KeyRes;
            keyAlmStop = commonData.KeyAlmStop;
            keyConfig = commonData.KeyConfig;

            keyLock = commonData.KeyLock;
            KeyBoardZoom = commonData.KeyBoardZoom;
            keyDefault = commonData.KeyDefault;
            keyDefault2 = commonData.KeyDefault2;
            keyStamp = commonData.KeyStamp;
            keyQuickTimer = commonData.KeyQuickTimer;

            OnInitDlg();
            SetLayout();
            // Binding to this window exposes the caption properties and BorderWidth to the XAML.
            this.DataContext = this;
        }

        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            SetLayout();
        }
        public double BorderWidth { get; set; }
        /// <summary>
        /// Keeps the height at 480 and sets BorderWidth to the window width minus a per-language
        /// allowance; for example, Width 600 in English gives 360. A language without a case keeps
        /// the previous BorderWidth. PropertyChanged is raised because BorderWidth is a plain
        /// auto-property, so the binding would not otherwise refresh.
        /// </summary>
        private void SetLayout()
        {
            this.Height = 480;
            switch (Country.Lang)
            {
                case Country.Language.Jp: BorderWidth = Width - 270; break;
                case Country.Language.Eng: BorderWidth = Width - 240; break;
                case Country.Language.Italian: BorderWidth = Width - 300; break;
                case Country.Language.Kor: BorderWidth = Width - 240; break;
                case Country.Language.Portuguese: BorderWidth = Width - 280; break;
                case Country.Language.Spanish: BorderWidth = Width - 320; break;
            }

            OnPropertyChanged(nameof(BorderWidth));
        }
        //----------------------------------------------------------------
        private void OnInitDlg()
        {
            // Sets colours first: gray for codes of 0, black otherwise.
            SetTextBlockForeground();

            // Every box is redrawn from its field, which also replaces any waiting prompt. Lock is
            // shown with a Shift prefix, and zoom, stamp and quick timer with a Ctrl prefix. The
            // stored code is the bare key in every case.
            txtKeyMini.Text = (keyMini == 0) ? Country.GetWord("なし") : keyConf.CodeName.Dic[keyMini];
            txtKeyRes.Text = (keyRes == 0) ? Country.GetWord("なし") : keyConf.CodeName.Dic[keyRes];
            txtKeyStop.Text = (keyAlmStop == 0) ? Country.GetWord("なし") : keyConf.CodeName.Dic[keyAlmStop];
            txtKeyConfig.Text = (keyConfig == 0) ? Country.GetWord("なし") : keyConf.CodeName.Dic[keyConfig];
            txtKeyLock.Text = (keyLock == 0) ? Country.GetWord("なし") : "Shift + " + keyConf.CodeName.Dic[keyLock];
            txtKeyBoardZoom.Text = (KeyBoardZoom == 0) ? Country.GetWord("なし") : "Ctrl + " + keyConf.CodeName.Dic[KeyBoardZoom];
            txtKeyDefault.Text = (keyDefault == 0) ? Country.GetWord("なし") : keyConf.CodeName.Dic[keyDefault];
            txtKeyDefault2.Text = (keyDefault2 == 0) ? Country.GetWord("なし") : keyConf.CodeName.Dic[keyDefault2];
            txtKeyStamp.Text = (keyStamp == 0) ? Country.GetWord("なし") : "Ctrl + " + keyConf.CodeName.Dic[keyStamp];
            txtKeyQuickTimer.Text = (keyQuickTimer == 0) ? Country.GetWord("なし") : "Ctrl + " + keyConf.CodeName.Dic[keyQuickTimer];
        }



        private void SetTextBlockForeground()
        {
            txtKeyMini.Foreground = (keyMini == 0) ? Brushes.Gray : Brushes.Black;
            txtKeyRes.Foreground = (keyRes == 0) ? Brushes.Gray : Brushes.Black;
            txtKeyStop.Foreground = (keyAlmStop == 0) ? Brushes.Gray : Brushes.Black;
            txtKeyConfig.Foreground = (keyConfig == 0) ? Brushes.Gray : Brushes.Black;
            txtKeyLock.Foreground = (keyLock == 0) ? Brushes.Gray : Brushes.Black;
            txtKeyBoardZoom.Foreground = (KeyBoardZoom == 0) ? Brushes.Gray : Brushes.Black;
            txtKeyDefault.Foreground = (keyDefault == 0) ? Brushes.Gray : Brushes.Black;
            txtKeyDefault2.Foreground = (keyDefault2 == 0) ? Brushes.Gray : Brushes.Black;
            txtKeyStamp.Foreground = (keyStamp == 0) ? Brushes.Gray : Brushes.Black;
            txtKeyQuickTimer.Foreground = (keyQuickTimer == 0) ? Brushes.Gray : Brushes.Black;
        }
        //----------------------------------------------------------------
        private void Button_ClickOk(object sender, RoutedEventArgs e)
        {
            // Copies every working value back and persists them. Setting DialogResult then closes
            // the dialog and reports success to the ShowDialog caller.
            commonData.KeyMini = keyMini;
            commonData.KeyRes = keyRes;
            commonData.KeyAlmStop = keyAlmStop;
            commonData.KeyConfig = keyConfig;
            commonData.KeyLock = keyLock;
            commonData.KeyBoardZoom = KeyBoardZoom;
            commonData.KeyDefault = keyDefault;
            commonData.KeyDefault2 = keyDefault2;
            commonData.KeyStamp = keyStamp;
            commonData.KeyQuickTimer = keyQuickTimer;
            commonData.SaveCommonData();
         
            this.DialogResult = true;
        }
        //----------------------------------------------------------------
        private void Button_ClickCancel(object sender, RoutedEventArgs e)
        {
            // Closes without copying the working values, so commonData keeps its previous key
            // codes.
            this.Close();
        }
        //----------------------------------------------------------------
        private void keyConfig_MouseDown(object sender, MouseButtonEventArgs e)
        {
            var tb = sender as TextBlock;
            // Redrawing all boxes first clears any prompt left in another box. At most one box
            // then waits for a key, and the if-chain in Window_KeyDown matches only that one.
            OnInitDlg();

            tb.Text = WARIATERU;
            tb.Foreground = System.Windows.Media.Brushes.Black;
        }
        //----------------------------------------------------------------
        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Converts the WPF key to a Win32 virtual-key code; 0 means the key has no mapping.
            var keyCode = System.Windows.Input.KeyInterop.VirtualKeyFromKey(e.Key);

            if (keyCode == 0)
            {
                // 121 is the Win32 virtual-key code for F10. It is substituted when the conversion
                // gave 0 while F10 is held.
                if (CmnProc.IsKeyDown(System.Windows.Input.Key.F10)) keyCode = 121;//F10が特殊キーとして認識されてしまう
            }
            // assignedIndex holds the position, in keyArray, of the action that was just assigned. The
            // conflict scan skips that slot so a key does not clash with itself. It is 0 for
            // Minimize and stays -1 when no box is waiting for a key, and then no scan runs.
            int assignedIndex = -1;

            // The new code is stored at once; the conflict warning below does not undo it.
            if (this.txtKeyMini.Text == WARIATERU) { assignedIndex = 0; keyMini = keyCode; }
            else if (this.txtKeyRes.Text == WARIATERU) { assignedIndex = 1; keyRes = keyCode; }
            else if (this.txtKeyStop.Text == WARIATERU) { assignedIndex = 2; keyAlmStop = keyCode; }
            else if (this.txtKeyConfig.Text == WARIATERU) { assignedIndex = 3; keyConfig = keyCode; }
            else if (this.txtKeyLock.Text == WARIATERU) { assignedIndex = 4; keyLock = keyCode; }
            else if (this.txtKeyBoardZoom.Text == WARIATERU) { assignedIndex = 5; KeyBoardZoom = keyCode; }
            else if (this.txtKeyDefault.Text == WARIATERU) { assignedIndex = 6; keyDefault = keyCode; }
            else if (this.txtKeyDefault2.Text == WARIATERU) { assignedIndex = 7; keyDefault2 = keyCode; }
            else if (this.txtKeyStamp.Text == WARIATERU) { assignedIndex = 8; keyStamp = keyCode; }
            else if (this.txtKeyQuickTimer.Text == WARIATERU) { assignedIndex = 9; keyQuickTimer = keyCode; }


            bool conflict = false;
            // The order of keyArray must match the assignedIndex numbers above, 0 for Minimize through 9
            // for QuickTimer. The found index is used to pick the name shown in the warning.
            int[] keyArray = new int[] { keyMini, keyRes, keyAlmStop, keyConfig, keyLock, KeyBoardZoom, keyDefault, keyDefault2, keyStamp, keyQuickTimer };
            string[] keyTrans = new string[] { Country.GetWord("最小化"), Country.GetWord("元のサイズに戻す"), Country.GetWord("アラーム停止"), Country.GetWord("設定表示"), Country.GetWord("離席モードの切替"), Country.GetWord("拡大表示"), Country.GetWord("デフォルトポジション1の読み込み"), Country.GetWord("デフォルトポジション2の読み込み"), Country.GetWord("タイムスタンプ"), Country.GetWord("クイックタイマー") };
            int idx;
            // keyArray is built after the assignment, so its slot at assignedIndex holds the new
            // code and must be skipped. When a match is found, break leaves idx at the clashing
            // slot. For example, if Minimize holds 116 and 116 is then assigned to Stop Alarm,
            // assignedIndex is 2, idx 0 matches, and the warning names Minimize.
            for (idx = 0; assignedIndex >= 0 && idx < keyArray.Count(); idx++)
            {
                if (assignedIndex != idx)
                {
                    if (keyCode == keyArray[idx])
                    {
                        conflict = true;
                        break;
                    }
                }
            }

            if (conflict)
            {
                //③ダイアログの表示
                string tmpStr = keyTrans[idx] + Country.GetWord("と競合しています");
                MessageDialog mDlg = new MessageDialog("VTS", tmpStr, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, "", false);
                mDlg.ShowDialog();

            }
            // Redraws every box, which ends the waiting state and shows the new key, even after a
            // conflict.
            OnInitDlg();
        }
        //----------------------------------------------------------------
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == System.Windows.Input.MouseButton.Left) { }
            else if (e.ChangedButton == System.Windows.Input.MouseButton.Right) { return; }
            else if (e.ChangedButton == System.Windows.Input.MouseButton.Middle) { }

        }

        /// <summary>
        /// Resolves the button by its Name, which must match one of the names tested in
        /// WariateClear.
        /// </summary>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as System.Windows.Controls.Button;
            WariateClear(button.Name);
        }
        /// <summary>
        /// Sets the matching working code to 0 and grays its box; commonData changes only if OK is
        /// pressed afterwards.
        /// </summary>
        private void WariateClear(string name)
        {

            TextBlock tb = null;

            if (name == "btnMiniClear") { keyMini = 0; tb = txtKeyMini; }
            else if (name == "btnResClear") { keyRes = 0; tb = txtKeyRes; }
            else if (name == "btnStopClear") { keyAlmStop = 0; tb = txtKeyStop; }
            else if (name == "btnConfigClear") { keyConfig = 0; tb = txtKeyConfig; }
            else if (name == "btnLockClear") { keyLock = 0; tb = txtKeyLock; }
            else if (name == "btnKeyBoardZoomClear") { KeyBoardZoom = 0; tb = txtKeyBoardZoom; }
            else if (name == "btnDefClear") { keyDefault = 0; tb = txtKeyDefault; }
            else if (name == "btnDef2Clear") { keyDefault2 = 0; tb = txtKeyDefault2; }
            else if (name == "btnStampClear") { keyStamp = 0; tb = txtKeyStamp; }
            else if (name == "btnQuickTimerClear") { keyQuickTimer = 0; tb = txtKeyQuickTimer; }


            tb.Text = Country.GetWord("なし");
            tb.Foreground = System.Windows.Media.Brushes.Gray;
        }

        private void Window_Closed(object sender, EventArgs e)
        {

        }
    }
}
