/*
 * Shared helpers that use WPF, Win32 and the registry. They cover fixed values such as Version, a
 * list of named colors and brush parsing, window style and foreground calls through user32, dialog
 * placement, small alarm helpers, startup registration under the current user's Run key, and the
 * default audio output endpoint. mainWnd is the shared state that MoveWindow reads to place
 * dialogs, and it falls back to the screen when mainWnd is null or hidden. MMDeviceOpen and
 * MMDeviceClose bracket the lifetime of MMDevice, which the alarm code reads for volume and mute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using Microsoft.Win32;
using NAudio.CoreAudioApi;

namespace RENVEVEL
{
    /// <summary>
    /// 共通処理 (WPF、Win32、レジストリを使う部分)
    /// </summary>
    public static partial class CmnProc
    {
        /// <summary>VTSのバージョン</summary>
        public static string Version { get; } = "2.7";
        /// <summary>問い合わせ先 (仮のアドレス)</summary>
        public static string Mail { get; } = "vts-support@example.com";
        /// <summary>メインウインドウ (MainWindowのコンストラクタで設定)</summary>
        public static VtsApp.MainWindow mainWnd { get; set; }
        /// <summary>既定のオーディオ出力デバイス (アラーム時の音量最大、ミュート解除用)</summary>
        public static MMDevice MMDevice { get; private set; }

        /// <summary>
        /// Primary-screen size in device-independent units, used to center dialogs when the main
        /// window is not visible.
        /// </summary>
        public static double DisplayWidth => SystemParameters.PrimaryScreenWidth;
        public static double DisplayHeight => SystemParameters.PrimaryScreenHeight;

        #region 色
        public class MyColor
        {
            public string Name { get; set; }
            public Color Color { get; set; }
            /// <summary>
            /// Index matches the item's position in VtsColor, because it comes from the Select
            /// index.
            /// </summary>
            public int Index { get; set; }
        }

        /// <summary>名前付きの色の一覧 (VtsColor[i].Index == i)</summary>
        public static List<MyColor> VtsColor { get; } = typeof(Colors).GetProperties()
            .Select((p, i) => new MyColor { Name = p.Name, Color = (Color)p.GetValue(null), Index = i }).ToList();

        /// <summary>
        /// 色名またはARGBの16進文字列からブラシを作る。変換できない場合はdefColor
        /// </summary>
        public static SolidColorBrush GetSolidColorBrush(string color, Color defColor)
        {
            try
            {
                // When IsHexValue accepts the string, a leading # is added so ColorConverter reads
                // it as a hex color. Otherwise the string is parsed as written, for example a
                // color name.
                if (IsHexValue(color)) color = "#" + color;
                return new SolidColorBrush((Color)ColorConverter.ConvertFromString(color));
            }
            catch
            {
                // Any conversion failure, including a cast of a null result, ends here with
                // defColor.
                return new SolidColorBrush(defColor);
            }
        }

        /// <summary>
        /// ARGBの16進文字列が明るい色か (透明に近い色も明るいとする)
        /// </summary>
        public static bool IsLightColor(string argb)
        {
            Color c = GetSolidColorBrush(argb, Colors.White).Color;
            // Alpha below 0x80 counts as light, and otherwise the weighted brightness decides.
            // Pure red gives 255*299/1000 = 76, below 128, so it is dark. Yellow gives
            // (255*299+255*587)/1000 = 225, so it is light.
            return c.A < 0x80 || (c.R * 299 + c.G * 587 + c.B * 114) / 1000 >= 0x80;
        }

        /// <summary>
        /// 文字列をlengthの長さまでchで埋める (isRight:右側を埋める)
        /// </summary>
        public static string PaddingCharacter(string str, char ch, int length, bool isRight = false)
        {
            // A null input becomes empty, so the result is length copies of ch. A string already
            // longer than length is returned unchanged, because PadLeft and PadRight never
            // truncate.
            str = str ?? "";
            return isRight ? str.PadRight(length, ch) : str.PadLeft(length, ch);
        }
        #endregion

        #region ウインドウ
        /// <summary>
        /// GetWindowLong and SetWindowLong are internal so that MainWindow can change extended
        /// styles through them. The other imports are wrapped by public methods that take a WPF
        /// Window.
        /// </summary>
        [DllImport("user32.dll")]
        internal static extern int GetWindowLong(IntPtr hWnd, int nIndex);
        [DllImport("user32.dll")]
        internal static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);
        [DllImport("user32.dll", EntryPoint = "SetWindowPos")]
        private static extern bool SetWindowPosApi(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, uint uFlags);
        [DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
        private static extern bool SetForegroundWindowApi(IntPtr hWnd);
        [DllImport("user32.dll")]
        private static extern IntPtr GetForegroundWindow();
        [DllImport("user32.dll")]
        private static extern uint GetWindowThreadProcessId(IntPtr hWnd, IntPtr lpdwProcessId);
        [DllImport("kernel32.dll")]
        private static extern uint GetCurrentThreadId();
        [DllImport("user32.dll")]
        private static extern bool AttachThreadInput(uint idAttach, uint idAttachTo, bool fAttach);

        /// <summary>
        /// 閉じるボタンだけのダイアログにする (OnSourceInitializedから呼ぶ)
        /// </summary>
        public static void CreateCloseOnlyDialog(EventArgs e, Window wnd)
        {
            // The handle is zero until the window source exists, so calling this earlier changes
            // nothing.
            const int GWL_STYLE = -16, WS_MAXIMIZEBOX = 0x10000, WS_MINIMIZEBOX = 0x20000;
            IntPtr hwnd = new WindowInteropHelper(wnd).Handle;
            // Clearing only the two box bits keeps the close button. For example, a style of
            // 0x00CF0000 becomes 0x00CC0000 after masking out 0x30000.
            SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) & ~(WS_MAXIMIZEBOX | WS_MINIMIZEBOX));
        }

        /// <summary>
        /// ウインドウを強制的に前面に出してアクティブにする
        /// </summary>
        public static void ForceActive(Window wnd, bool isTopMost)
        {
            // Windows usually refuses foreground changes from a thread that lacks input focus.
            // This thread's input is therefore attached to the foreground window's thread around
            // SetForegroundWindow and detached straight after.
            uint foreThread = GetWindowThreadProcessId(GetForegroundWindow(), IntPtr.Zero);
            uint thisThread = GetCurrentThreadId();
            AttachThreadInput(thisThread, foreThread, true);
            SetForegroundWindow(wnd);
            AttachThreadInput(thisThread, foreThread, false);
            wnd.Activate();
            // Topmost is applied last, so activation does not decide whether the window stays
            // always on top.
            wnd.Topmost = isTopMost;
        }

        /// <summary>
        /// Win32 SetWindowPos (hWndInsertAfter -1:最前面)。まだ表示前のウインドウにはTopmostで設定する
        /// </summary>
        public static void SetWindowPos(Window wnd, int hWndInsertAfter, int x, int y, int cx, int cy, uint flags)
        {
            IntPtr hwnd = new WindowInteropHelper(wnd).Handle;
            // Before the window has a handle, only the topmost intent (-1) is kept, through
            // Topmost. Position, size and flags are dropped.
            if (hwnd == IntPtr.Zero)
            {
                wnd.Topmost = hWndInsertAfter == -1;
                return;
            }
            // hWndInsertAfter is passed as a handle value, for example -1 for the topmost
            // position.
            SetWindowPosApi(hwnd, new IntPtr(hWndInsertAfter), x, y, cx, cy, flags);
        }

        public static void SetForegroundWindow(Window wnd)
        {
            SetForegroundWindow(new WindowInteropHelper(wnd).Handle);
        }

        public static void SetForegroundWindow(IntPtr hwnd)
        {
            SetForegroundWindowApi(hwnd);
        }

        /// <summary>
        /// ダイアログをメインウインドウの近くへ、画面からはみ出さないように移動する
        /// </summary>
        public static void MoveWindow(Window wnd)
        {
            // With a visible main window, the dialog is centered horizontally on it and placed
            // directly below it. Otherwise it is centered on the primary screen.
            double left = mainWnd != null && mainWnd.IsVisible ? mainWnd.Left + (mainWnd.Width - wnd.Width) / 2 : (DisplayWidth - wnd.Width) / 2;
            double top = mainWnd != null && mainWnd.IsVisible ? mainWnd.Top + mainWnd.Height : (DisplayHeight - wnd.Height) / 2;
            // Clamping keeps the dialog in the work area. A left of 1800 with width 300 on a
            // 1920-wide area becomes 1620. Max(0, …) wins when the dialog is wider than the area.
            wnd.Left = Math.Max(0, Math.Min(left, SystemParameters.WorkArea.Right - wnd.Width));
            wnd.Top = Math.Max(0, Math.Min(top, SystemParameters.WorkArea.Bottom - wnd.Height));
        }

        public static bool IsKeyDown(Key key)
        {
            return Keyboard.IsKeyDown(key);
        }

        /// <summary>
        /// コントロールに表示する文字列の幅
        /// </summary>
        public static double GetStringWidth(ContentControl ctrl)
        {
            // Null content is measured as an empty string, which gives a width of 0.
            var text = new FormattedText(ctrl.Content?.ToString() ?? "", System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                new Typeface(ctrl.FontFamily, ctrl.FontStyle, ctrl.FontWeight, ctrl.FontStretch), ctrl.FontSize, Brushes.Black, 1);
            return text.Width;
        }

        /// <summary>
        /// 数字の入力欄: 数字以外が入力されたら入力前の文字列に戻す
        /// </summary>
        public static void textBoxTextChanged(object sender, TextChangedEventArgs e, string prevTxt)
        {
            // Senders that are not a TextBox, and text that IsDigitValue accepts, are left
            // unchanged.
            if (!(sender is TextBox txt) || IsDigitValue(txt.Text, true)) return;
            txt.Text = prevTxt;
            // Assigning Text raises TextChanged again, and that call returns early as long as
            // prevTxt passes the check. The caret is then put back at the end.
            txt.SelectionStart = txt.Text.Length;
        }
        #endregion

        #region アラーム
        /// <summary>
        /// 繰り返しのアラームか (毎年、毎月、毎月月末)
        /// </summary>
        public static bool IsEvery(ConfigAlarmData almData)
        {
            return IsEvery(almData.AlarmDateTime);
        }

        /// <summary>
        /// アラームの日付を1年進めた日が存在するか (平年の2/29はfalse)
        /// </summary>
        public static bool CheckDate(ConfigAlarmData almData)
        {
            // Only the year moves forward while month and day stay, so the result depends on
            // whether that day exists a year later, for example 29 February.
            int y = almData.AlarmDateTime.Year + 1, m = almData.AlarmDateTime.Month, d = almData.AlarmDateTime.Day;
            return CheckDate(ref y, ref m, ref d);
        }

        /// <summary>
        /// タイマー値の桁あふれを上の単位へ繰り上げて2桁にそろえる (例: 150分 → 2時間30分)
        /// </summary>
        public static void ConvertTimerValue(ConfigAlarmData almData)
        {
            // All fields are totalled into seconds in long arithmetic and then split again. 0
            // days, 0 h, 150 min and 0 s give 9000 s, which becomes 00, 02, 30, 00.
            long sec = toInt(almData.TimerDay, true) * 86400L + toInt(almData.TimerHour, true) * 3600L
                + toInt(almData.TimerMin, true) * 60L + toInt(almData.TimerSec, true);
            // Days are not wrapped, and "00" only pads to at least two digits, so 100 days stays
            // 100.
            almData.TimerDay = (sec / 86400).ToString("00");
            almData.TimerHour = (sec / 3600 % 24).ToString("00");
            almData.TimerMin = (sec / 60 % 60).ToString("00");
            almData.TimerSec = (sec % 60).ToString("00");
        }
        #endregion

        #region スタートアップ
        /// <summary>
        /// A per-user Run key, so registering needs no administrator rights.
        /// </summary>
        private const string RUN_KEY = @"Software\Microsoft\Windows\CurrentVersion\Run";

        /// <summary>
        /// Windowsログイン時にVTSを起動する (現在のユーザーのRunキー)
        /// </summary>
        public static void RegistStartup()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RUN_KEY))
            {
                // The path is quoted so a location with spaces starts as one command. CreateSubKey
                // opens the key, or creates it when absent.
                key.SetValue("VTS", "\"" + System.Reflection.Assembly.GetExecutingAssembly().Location + "\"");
            }
        }

        public static void DeleteStartup()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RUN_KEY, true))
            {
                // OpenSubKey returns null when the key is absent. The false argument stops
                // DeleteValue from throwing when VTS is not registered.
                key?.DeleteValue("VTS", false);
            }
        }
        #endregion

        #region オーディオデバイス
        /// <summary>
        /// 既定のオーディオ出力デバイスを開く
        /// </summary>
        public static void MMDeviceOpen()
        {
            using (var enumerator = new MMDeviceEnumerator())
            {
                // Render with Multimedia selects the default playback endpoint. The enumerator is
                // disposed here, but the device stays in MMDevice until MMDeviceClose.
                MMDevice = enumerator.GetDefaultAudioEndpoint(DataFlow.Render, Role.Multimedia);
            }
        }

        public static void MMDeviceClose()
        {
            // Also works when nothing was opened. Resetting the property to null makes the alarm
            // code skip volume and mute changes.
            MMDevice?.Dispose();
            MMDevice = null;
        }
        #endregion
    }
}
