/*
 * Drives the main window's context menu and keyboard shortcuts. Menu handlers open dialogs, flip
 * display flags in ConfigVM.CommonData (saving them at once and reapplying them with
 * UpdateWindow), or load and save two stored window positions. Window_KeyDown turns the pressed
 * key into a virtual-key code, compares it with the codes kept in CommonData and calls the same
 * handlers. Away mode and zoom each flip their own flag and keep the earlier bounds in the one
 * shared normalBounds, taken on entry and put back on exit.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RENVEVEL;

namespace VtsApp
{
    /// <summary>
    /// メインウインドウ: 右クリックメニューとショートカットキー
    /// </summary>
    public partial class MainWindow
    {
        #region メニューの表示文字列
        /// <summary>
        /// Each caption is looked up through Country.GetWord once, when the window object is
        /// constructed.
        /// </summary>
        public string MenuConfig { get; set; } = Country.GetWord("設定");
        public string MenuQuickTimer { get; set; } = Country.GetWord("クイックタイマー");
        public string MenuStopwatch { get; set; } = Country.GetWord("ストップウォッチ");
        public string MenuHistory { get; set; } = Country.GetWord("アラーム履歴 (Ctrl + H)");
        public string MenuSyukujitu { get; set; } = Country.GetWord("祝日一覧");
        public string MenuReki { get; set; } = Country.GetWord("和暦西暦一覧");
        public string MenuWorldTime { get; set; } = Country.GetWord("世界時刻一覧");
        public string MenuFindAlarm { get; set; } = Country.GetWord("アラームの検索");
        public string MenuDefaultPosition { get; set; } = Country.GetWord("デフォルトポジション");
        public string MenuSetting1 { get; set; } = Country.GetWord("設定1");
        public string MenuSetting2 { get; set; } = Country.GetWord("設定2");
        public string MenuLoad { get; set; } = Country.GetWord("読込");
        public string MenuSave { get; set; } = Country.GetWord("保存");
        public string MenuHalfOpacityMode { get; set; } = Country.GetWord("半透明モード");
        public string MenuHalfOpacityModeTip { get; set; } = Country.GetWord("時刻表示を半透明化");
        public string MenuGameMode { get; set; } = Country.GetWord("ゲームモード");
        public string MenuGameModeTip { get; set; } = Country.GetWord("ポイント時に隠れます");
        public string MenuMute { get; set; } = Country.GetWord("ミュート");
        public string MenuMuteTip { get; set; } = Country.GetWord("ミュート中はアラーム音が鳴りません");
        public string MenuAlarmStop { get; set; } = Country.GetWord("アラーム停止");
        public string MenuAbout { get; set; } = Country.GetWord("バージョン情報");
        public string MenuExit { get; set; } = Country.GetWord("終了");
        #endregion

        /// <summary>離席モード中 (Shift+KeyLockで切替)</summary>
        private bool isAwayMode = false;
        /// <summary>拡大表示中 (Ctrl+KeyBoardZoomで切替)</summary>
        private bool isZoom = false;
        /// <summary>離席モード・拡大表示の前の位置とサイズ</summary>
        private Rect normalBounds;

        private void menuConfig_Click(object sender, RoutedEventArgs e)
        {
            ConfigDlgDisp();
        }

        private void menuQuickTimer_Click(object sender, RoutedEventArgs e)
        {
            // Each click opens a new modeless QuickTimerDlg, so several can be open at once,
            // unlike the stopwatch below.
            new QuickTimerDlg(this).Show();
        }

        private void menuStopwatch_Click(object sender, RoutedEventArgs e)
        {
            // ストップウォッチは一つだけ
            if (IsOpenStopwatchDlg) return;
            // This method only sets the flag; while it stays true, further clicks return at once.
            IsOpenStopwatchDlg = true;
            new StopwatchDlg(this).Show();
        }

        private void menuHistory_Click(object sender, RoutedEventArgs e)
        {
            // History, holidays, era-year table, world time and alarm search all open the same
            // GenericDlg class, each in its own RunMode, as a modeless window.
            new GenericDlg(this, GenericDlg.RunMode.History).Show();
        }

        private void menuSyukujitu_Click(object sender, RoutedEventArgs e)
        {
            new GenericDlg(this, GenericDlg.RunMode.Syukujitu).Show();
        }

        private void menuReki_Click(object sender, RoutedEventArgs e)
        {
            new GenericDlg(this, GenericDlg.RunMode.Reki).Show();
        }

        private void menuWorldTime_Click(object sender, RoutedEventArgs e)
        {
            new GenericDlg(this, GenericDlg.RunMode.WorldTime).Show();
        }

        private void menuFindAlarm_Click(object sender, RoutedEventArgs e)
        {
            new GenericDlg(this, GenericDlg.RunMode.FindAlarm).Show();
        }

        /// <summary>
        /// デフォルトポジション (Tag 0:設定1 1:設定2) を読み込む
        /// </summary>
        private void menuDefaultLoad_Click(object sender, RoutedEventArgs e)
        {
            // Convert.ToInt32 accepts Tag whether it holds a string such as "1" or a boxed
            // integer.
            LoadDefaultPosition(Convert.ToInt32(((MenuItem)sender).Tag));
        }

        /// <summary>
        /// 現在の位置とサイズをデフォルトポジション (Tag 0:設定1 1:設定2) に保存する
        /// </summary>
        private void menuDefaultSave_Click(object sender, RoutedEventArgs e)
        {
            ConfigVM.CommonData.SaveDefaultSize(Convert.ToInt32(((MenuItem)sender).Tag));
            new ToolTipDialog(this, Country.GetWord("現在の位置を記憶しました")).Show();
        }

        private void LoadDefaultPosition(int index)
        {
            ConfigCommonData cmn = ConfigVM.CommonData;
            // Returning to Normal first lets the bounds set below apply to a normal window rather
            // than a maximized one; isZoom is left as it is.
            WindowState = WindowState.Normal;
            // Index 0 takes the first slot; any other value takes the second, e.g. 1 reads
            // DefaultXPos2, DefaultYPos2, DefaultWidth2 and DefaultHeight2.
            Left = index == 0 ? cmn.DefaultXPos : cmn.DefaultXPos2;
            Top = index == 0 ? cmn.DefaultYPos : cmn.DefaultYPos2;
            Width = index == 0 ? cmn.DefaultWidth : cmn.DefaultWidth2;
            Height = index == 0 ? cmn.DefaultHeight : cmn.DefaultHeight2;
        }

        private void menuHalfOpacityMode_Click(object sender, RoutedEventArgs e)
        {
            // Each toggle flips its flag, writes it out through SaveCommonData, and only then lets
            // UpdateWindow apply it to the window.
            ConfigVM.CommonData.HalfOpacityMode = !ConfigVM.CommonData.HalfOpacityMode;
            ConfigVM.CommonData.SaveCommonData();
            UpdateWindow();
        }

        private void menuGameMode_Click(object sender, RoutedEventArgs e)
        {
            ConfigVM.CommonData.GameMode = !ConfigVM.CommonData.GameMode;
            ConfigVM.CommonData.SaveCommonData();
            UpdateWindow();
        }

        private void menuMute_Click(object sender, RoutedEventArgs e)
        {
            ConfigVM.CommonData.IsMute = !ConfigVM.CommonData.IsMute;
            ConfigVM.CommonData.SaveCommonData();
            UpdateWindow();
            // Checked after the toggle and UpdateWindow, so a sound already playing is stopped
            // when IsMute is true at that point.
            if (IsMute) StopSound();
        }

        private void menuAlarmStop_Click(object sender, RoutedEventArgs e)
        {
            AlarmStop();
        }

        private void menuAbout_Click(object sender, RoutedEventArgs e)
        {
            // About is the one dialog here opened with ShowDialog, so this handler waits until it
            // closes.
            new About(this) { Owner = this }.ShowDialog();
        }

        private void menuExit_Click(object sender, RoutedEventArgs e)
        {
            // With no App object the null-conditional call does nothing.
            App?.Shutdown();
        }

        /// <summary>
        /// ショートカットキー (UseShortcutKeysのとき。キーはKeyConfigDlgで設定)
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            ConfigCommonData cmn = ConfigVM.CommonData;
            // When UseShortcutKeys is off no key is marked handled here.
            if (!cmn.UseShortcutKeys) return;
            // With Alt held WPF reports Key.System and keeps the real key in SystemKey.
            // VirtualKeyFromKey gives the Win32 virtual-key code, the numbering the Key* settings
            // are compared in. A result of 0 returns at once, so a setting left at 0 never matches
            // a key.
            int key = KeyInterop.VirtualKeyFromKey(e.Key == Key.System ? e.SystemKey : e.Key);
            if (key == 0) return;
            ModifierKeys mod = Keyboard.Modifiers;
            // Each flag needs its modifier alone: Ctrl+Shift+X leaves both false and returns at
            // the mod != None test unhandled. The checks run in order: Shift+KeyLock comes before
            // the away-mode test, so it is the only key accepted while away mode is on, and the
            // fixed Ctrl+H comes before the configurable Ctrl keys, so it wins if one of them is
            // also H.
            bool ctrl = mod == ModifierKeys.Control, shift = mod == ModifierKeys.Shift;

            // 離席モード中は解除キーだけ受け付ける
            if (shift && key == cmn.KeyLock) ToggleAwayMode();
            else if (isAwayMode) return;
            else if (ctrl && e.Key == Key.H) menuHistory_Click(null, null);
            else if (ctrl && key == cmn.KeyBoardZoom) ToggleZoom();
            else if (ctrl && key == cmn.KeyStamp) WriteTimeStamp();
            else if (ctrl && key == cmn.KeyQuickTimer) menuQuickTimer_Click(null, null);
            else if ((ctrl || mod == ModifierKeys.None) && key == cmn.KeyAlmStop) AlarmStop();  // Ctrl 付きはスヌーズ解除
            else if (mod != ModifierKeys.None) return;
            else if (key == cmn.KeyMini) ChangeWindowState(WindowState.Minimized);
            else if (key == cmn.KeyRes) RestoreSize();
            else if (key == cmn.KeyConfig) ConfigDlgDisp();
            else if (key == cmn.KeyDefault) LoadDefaultPosition(0);
            else if (key == cmn.KeyDefault2) LoadDefaultPosition(1);
            else return;
            // Reached only when a shortcut ran; every other path returns earlier and leaves the
            // key unhandled.
            e.Handled = true;
        }

        /// <summary>
        /// 元のサイズ (起動時のサイズ) に戻す
        /// </summary>
        private void RestoreSize()
        {
            // Clearing isZoom means the next zoom key doubles this size instead of restoring
            // normalBounds. Only the size comes from CommonData; Left and Top stay.
            isZoom = false;
            WindowState = WindowState.Normal;
            Width = ConfigVM.CommonData.Width;
            Height = ConfigVM.CommonData.Height;
        }

        /// <summary>
        /// 離席モード: 時計を画面いっぱいに最前面で表示し、解除キー以外の操作を受け付けない
        /// </summary>
        private void ToggleAwayMode()
        {
            isAwayMode = !isAwayMode;
            if (isAwayMode)
            {
                // Bounds are saved before maximizing so leaving away mode can return to them;
                // ToggleZoom writes the same field on entry.
                normalBounds = new Rect(Left, Top, Width, Height);
                WindowState = WindowState.Maximized;
                Topmost = true;
            }
            else
            {
                WindowState = WindowState.Normal;
                // On exit Topmost returns to DispData.TopMost rather than false, and the state
                // goes back to Normal before the saved bounds are set.
                Topmost = DispData.TopMost;
                Left = normalBounds.Left; Top = normalBounds.Top; Width = normalBounds.Width; Height = normalBounds.Height;
            }
            // With hit testing off, gridMain and its children take no mouse input, while keys
            // still reach Window_KeyDown, which then lets only Shift+KeyLock through.
            gridMain.IsHitTestVisible = !isAwayMode;
        }

        /// <summary>
        /// 拡大表示: 時計を2倍の大きさで画面中央に表示する。もう一度で元に戻す
        /// </summary>
        private void ToggleZoom()
        {
            isZoom = !isZoom;
            if (isZoom)
            {
                normalBounds = new Rect(Left, Top, Width, Height);
                // Each side doubles but is capped at the work area: 300×150 becomes 600×300, while
                // 1200×600 on a 1920×1040 work area becomes 1920×1040. CenterDisp runs after the
                // new size is set.
                Width = Math.Min(Width * 2, SystemParameters.WorkArea.Width);
                Height = Math.Min(Height * 2, SystemParameters.WorkArea.Height);
                CenterDisp();
            }
            else
            {
                Left = normalBounds.Left; Top = normalBounds.Top; Width = normalBounds.Width; Height = normalBounds.Height;
            }
        }

        /// <summary>
        /// タイムスタンプ: 現在時刻をアラーム履歴に書く
        /// </summary>
        private void WriteTimeStamp()
        {
            string stamp = Country.GetWord("タイムスタンプ");
            WriteAlarmHistory(HISTORY_NO_PAGE, 0, "", stamp, stamp);
            // The notice shows RealDateTime in 24-hour form, such as 13:05:09.
            new ToolTipDialog(this, stamp + " " + RealDateTime.ToString("HH:mm:ss")).Show();
        }
    }
}
