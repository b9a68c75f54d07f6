/*
 * Applies display settings to the main clock window. InitWindow does the setup that is only
 * possible at start: a borderless transparent window, a SourceInitialized hook for click-through,
 * and the game-mode timer. It then calls UpdateWindow. UpdateWindow reads DispData and sets
 * language, background, fonts, layout, shadow, opacity, topmost, click-through and on-screen
 * position in one pass. SetTimeForeground repaints the three text blocks with TimeForeground,
 * which turns OrangeRed while alarms ring if TimeColor is on. Game mode hides the window when the
 * mouse enters, and gameModeTimer shows it again.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using RENVEVEL;

namespace VtsApp
{
    /// <summary>
    /// メインウインドウ: 表示設定の反映
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>
        /// The extended-style index and bits for click-through, and the alpha flag for
        /// SetLayeredWindowAttributes.
        /// </summary>
        private const int GWL_EXSTYLE = -20;
        private const int WS_EX_TRANSPARENT = 0x20;
        private const int WS_EX_LAYERED = 0x80000;
        private const uint LWA_ALPHA = 0x2;
        [DllImport("user32.dll")]
        private static extern bool SetLayeredWindowAttributes(IntPtr hWnd, uint crKey, byte bAlpha, uint dwFlags);

        /// <summary>ゲームモードでポイントされたときに隠れている時間 (秒)</summary>
        private const int GAME_MODE_HIDE_SEC = 3;
        /// <summary>ゲームモードで隠れた後に再表示するタイマー</summary>
        private DispatcherTimer gameModeTimer;

        /// <summary>
        /// 時計の文字色 (時間帯で文字色を変える(TimeColor)がONならアラーム鳴動中はOrangeRed)
        /// </summary>
        public Brush TimeForeground
        {
            get
            {
                // A new brush is created on every get, so SetTimeForeground reads it once and
                // shares it.
                if (DispData.TimeColor && IsAlmRing)
                {
                    return new SolidColorBrush(Colors.OrangeRed);
                }
                // The user color value is used when IsClockColorUser is set, and an unparsable
                // color falls back to black.
                return CmnProc.GetSolidColorBrush(DispData.IsClockColorUser ? DispData.ClockColorVal : DispData.ClockColor, Colors.Black);
            }
        }

        /// <summary>
        /// 起動時だけ設定できる表示 (タイトルバーなし、透過)
        /// </summary>
        private void InitWindow()
        {
            // タイトルバーなしは表示前にしか設定できない (次回起動時から有効)。背景を透過できるようにする
            if (ConfigVM.CommonData.NotTitleBar)
            {
                // Both must be set before the window is shown, and WPF only allows
                // AllowsTransparency together with WindowStyle.None.
                WindowStyle = WindowStyle.None;
                AllowsTransparency = true;
            }
            // クリックスルーはウインドウハンドルができてから設定する
            SourceInitialized += (s, e) => SetClickThrough();
            gameModeTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(GAME_MODE_HIDE_SEC) };
            gameModeTimer.Tick += GameModeTimer_Tick;
            UpdateWindow();
        }

        /// <summary>
        /// 表示設定を反映する (設定画面のプレビュー中はVtsClockCommonData、それ以外はConfigVM.CommonData)
        /// </summary>
        public void UpdateWindow()
        {
            ConfigCommonData data = DispData;

            // 設定画面を閉じた後は保存されている言語と年月日の書式に戻す (×ボタンで閉じた場合も)
            if (VtsClockCommonData == null)
            {
                // Only when no preview data is active are the language and date format taken from
                // the saved settings.
                Country.Lang = (Country.Language)data.CountryLanguage;
                Country.YmdFormat = (Country.DateFormat)data.YmdFormat;
                Country.YmdFormatStr = data.YmdFormatStr;
                Country.WeekdayCulture = (Country.Language)data.WeekdayCulture;
            }

            // 背景色。不透過度はタイトルバーなし(透過できるウインドウ)のときだけ
            Brush background = CmnProc.GetSolidColorBrush(data.IsMainBackgroundUser ? data.MainBackgroundVal : data.MainBackground, Colors.WhiteSmoke);
            // Opacity is set on the brush only, so the text stays opaque. A value of 0.6 gives a
            // 60% background on a transparent window, and 1.0 is used otherwise.
            background.Opacity = AllowsTransparency ? data.MainDlgOpacity : 1.0;
            Background = background;

            // 文字色、フォント
            SetTimeForeground();
            // An empty font name falls back to Arial.
            FontFamily fontFamily = new FontFamily(string.IsNullOrEmpty(data.FontFamily) ? "Arial" : data.FontFamily);
            foreach (TextBlock txt in new[] { txtVtsTime, txtVtsSec, txtVtsYmd })
            {
                txt.FontFamily = fontFamily;
                txt.FontWeight = data.FontHevy ? FontWeights.Bold : FontWeights.Normal;
                txt.FontStyle = data.FontItalic ? FontStyles.Italic : FontStyles.Normal;
                // デジタル表示風: 数字を等幅にして、秒が変わっても時刻の幅が変わらないようにする
                Typography.SetNumeralAlignment(txt, data.DigitalStyle ? FontNumeralAlignment.Tabular : FontNumeralAlignment.Normal);
                Typography.SetNumeralStyle(txt, data.DigitalStyle ? FontNumeralStyle.Lining : FontNumeralStyle.Normal);
            }
            // フォントの縦横比を維持 (Uniform) / 維持しない (Fill)
            vbTime.Stretch = data.FontStretch;
            vbYmd.Stretch = data.FontStretch;

            // 時刻の余白と横位置
            vbTime.Margin = new Thickness(data.LeftMarjin, data.TopMarjin, data.RightMarjin, data.BottomMarjin);
            vbTime.HorizontalAlignment = GetHAlignment(data.TimeHAlignment);

            // 秒の表示とサイズ (時刻の文字に対する比率)
            txtVtsSec.Visibility = data.SecDisp ? Visibility.Visible : Visibility.Collapsed;
            // The seconds size follows the time text, so 0.5 of a size of 48 gives 24. A rate of 0
            // or less uses 0.5.
            txtVtsSec.FontSize = txtVtsTime.FontSize * (data.SecFontSizeRate > 0 ? data.SecFontSizeRate : 0.5);

            // 年月日の表示、位置 (1:上 3:下)、高さ (時刻の高さに対する比率)、余白と横位置
            double ymdRate = data.YmdFontSizeRate > 0 ? data.YmdFontSizeRate : 0.5;
            bool isYmdTop = data.YmdDispPos == 1;
            // The chosen row gets ymdRate stars and the other row gets 0, so only one row takes
            // space. YmdDispPos 1 means top, and any other value means bottom.
            rowYmdTop.Height = new GridLength(data.YmdDisp && isYmdTop ? ymdRate : 0, GridUnitType.Star);
            rowYmdBottom.Height = new GridLength(data.YmdDisp && !isYmdTop ? ymdRate : 0, GridUnitType.Star);
            Grid.SetRow(vbYmd, isYmdTop ? 0 : 2);
            vbYmd.Visibility = data.YmdDisp ? Visibility.Visible : Visibility.Collapsed;
            vbYmd.Margin = new Thickness(data.LeftMarjinYmd, data.TopMarjinYmd, data.RightMarjinYmd, data.BottomMarjinYmd);
            vbYmd.HorizontalAlignment = GetHAlignment(data.YmdHAlignment);
            UpdateYmdString(!data.RealTimeShow);

            // 影 (影の色、影のマージン) と輪郭 (影の色で縁取る)
            Color shadowColor = CmnProc.GetSolidColorBrush(data.IsShadowColorUser ? data.ShadowColorVal : data.ShadowColor, Colors.Black).Color;
            foreach (StackPanel sp in new[] { spTime, spYmd })
            {
                // BlurRadius 0 gives a hard offset shadow. The outline below uses depth 0 and
                // radius 1 to draw a thin ring in the same color.
                sp.Effect = data.FontShadow ? new DropShadowEffect { Color = shadowColor, ShadowDepth = data.ShadowMargin, BlurRadius = 0 } : null;
            }
            foreach (TextBlock txt in new[] { txtVtsTime, txtVtsSec, txtVtsYmd })
            {
                txt.Effect = data.IsOutline ? new DropShadowEffect { Color = shadowColor, ShadowDepth = 0, BlurRadius = 1 } : null;
            }

            // 半透明モード: 時刻表示を「半透明時の時刻の透明度」にする
            gridMain.Opacity = data.HalfOpacityMode ? data.ClockOpacity : 1.0;
            menuHalfOpacityModeIcon.Visibility = data.HalfOpacityMode ? Visibility.Visible : Visibility.Collapsed;

            // ゲームモード: ポイントされると数秒間隠れる
            IsGameMode = data.GameMode;
            menuGameModeIcon.Visibility = data.GameMode ? Visibility.Visible : Visibility.Collapsed;
            menuMuteIcon.Visibility = data.IsMute ? Visibility.Visible : Visibility.Collapsed;

            // 手前に表示する
            Topmost = data.TopMost;

            // クリックスルーモード、メインモニタ外への移動許可
            SetClickThrough();
            KeepInMainMonitor();
        }

        /// <summary>
        /// 時刻、秒、年月日の文字色を設定する (毎秒と設定の反映時)
        /// </summary>
        private void SetTimeForeground()
        {
            Brush foreground = TimeForeground;
            txtVtsTime.Foreground = foreground;
            txtVtsSec.Foreground = foreground;
            txtVtsYmd.Foreground = foreground;
        }

        /// <summary>
        /// 横位置の設定値 (0:左寄せ 1:中央寄せ 2:右寄せ)
        /// </summary>
        private static HorizontalAlignment GetHAlignment(int value)
        {
            return value == 1 ? HorizontalAlignment.Center : value == 2 ? HorizontalAlignment.Right : HorizontalAlignment.Left;
        }

        /// <summary>
        /// クリックスルーモード: マウス操作を下のウインドウへ通す (WS_EX_TRANSPARENT | WS_EX_LAYERED)
        /// </summary>
        private void SetClickThrough()
        {
            IntPtr hwnd = new WindowInteropHelper(this).Handle;
            if (hwnd == IntPtr.Zero) return;   // ハンドルができたとき(SourceInitialized)に設定する

            // The transparent bit is always cleared first, so turning the mode off takes effect.
            int exStyle = CmnProc.GetWindowLong(hwnd, GWL_EXSTYLE) & ~WS_EX_TRANSPARENT;
            // 透過できるウインドウは元からWS_EX_LAYERED。それ以外はクリックスルーの間だけ付ける
            if (!AllowsTransparency) exStyle &= ~WS_EX_LAYERED;
            // With the mode on, both bits are set, and a window that is not transparent gets the
            // layered bit only for as long as the mode lasts.
            if (DispData.ClickThroughMode) exStyle |= WS_EX_TRANSPARENT | WS_EX_LAYERED;
            CmnProc.SetWindowLong(hwnd, GWL_EXSTYLE, exStyle);
            // WS_EX_LAYERED を付けたウインドウは不透過度を設定しないと表示されない
            if (DispData.ClickThroughMode && !AllowsTransparency) SetLayeredWindowAttributes(hwnd, 0, 255, LWA_ALPHA);
        }

        /// <summary>
        /// メインモニタ外への移動許可がOFFなら、ウインドウをメインモニタの作業領域に収める
        /// </summary>
        private void KeepInMainMonitor()
        {
            if (DispData.IsMultiMonitor) return;
            Rect area = SystemParameters.WorkArea;
            // On a 1920-wide work area, a 300-wide window at Left 1800 moves to 1620. A window
            // wider than the area aligns with its left edge.
            Left = Math.Max(area.Left, Math.Min(Left, area.Right - Width));
            Top = Math.Max(area.Top, Math.Min(Top, area.Bottom - Height));
        }

        /// <summary>
        /// ゲームモード: Ctrlキーを押さずにポイントされたら数秒間隠れる
        /// </summary>
        private void Window_MouseEnter(object sender, MouseEventArgs e)
        {
            // Holding Ctrl lets the user reach the clock without it hiding.
            if (!IsGameMode || (Keyboard.Modifiers & ModifierKeys.Control) != 0) return;
            Hide();
            // The window stays hidden for GAME_MODE_HIDE_SEC, which is 3 seconds.
            gameModeTimer.Start();
        }

        /// <summary>
        /// ゲームモードで隠れた時計を、アクティブにしないで再表示する
        /// </summary>
        private void GameModeTimer_Tick(object sender, EventArgs e)
        {
            // Stopping on the first tick makes the timer fire once per hide.
            gameModeTimer.Stop();
            ShowActivated = WindowState == WindowState.Maximized;   // 最大化中はアクティブにしない表示ができない
            Show();
            // Restored to true, so later Show calls activate the window as usual.
            ShowActivated = true;
        }
    }
}
