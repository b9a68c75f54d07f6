/*
 * Starts the WPF application as a single instance unless multi-launch is enabled, optionally with
 * a tray icon, and saves the window geometry on shutdown. The first instance takes the named
 * mutex, creates a small shared memory block and polls it every 100 ms. A later instance writes
 * 'W' into that block and exits, and the first instance's poll then restores its main window and
 * clears the flag. Tray menu handlers forward to the MainWindow. Shutdown stops the alarm threads,
 * waits for any save to finish and writes the position and size to the INI file.
 */
using System;

namespace RENVEVEL
{
    /// <summary>
    /// Vts2App
    /// </summary>
    public partial class Vts2App : System.Windows.Application
    {
        /// <summary>共有メモリ</summary>
        System.IO.MemoryMappedFiles.MemoryMappedFile mmf = null;
        /// <summary>共有メモリ アクセッサ</summary>
        System.IO.MemoryMappedFiles.MemoryMappedViewAccessor mmva = null;

        /// <summary>二重起動監視Mutex</summary>
        public System.Threading.Mutex VtsMutex = new System.Threading.Mutex(false, "RENVEVEL");
        /// <summary>メインウインドウ</summary>
        public VtsApp.MainWindow mainWnd = new VtsApp.MainWindow();
        /// <summary>タイマー</summary>
        private System.Windows.Threading.DispatcherTimer PollingTimer = null;
        /// <summary>
        /// Filled only in tray mode. NotifyIcon_Click uses item index 2 as the alarm-stop entry, so
        /// the order of the Items.Add calls in OnStartup must be kept.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip menu = new System.Windows.Forms.ContextMenuStrip();
        /// <summary>タスクバーメニュー表示したら常時リソースになるのでプロパティで切替する</summary>
        bool IsShowInTaskbar = true;
        /// <summary>タスクトレイのアイコン (参照を持ち続けないと回収されて消える)</summary>
        System.Windows.Forms.NotifyIcon ni = null;
        private void Application_Startup(object sender, System.Windows.StartupEventArgs e)
        {
            // Any command-line argument at all, whatever its value, shows the update-complete
            // message.
            if (e.Args.Length > 0)
            {
                // 正常終了時引数指定で実行されてくる
                System.Windows.Forms.MessageBox.Show(Country.GetWord("アップデートが完了しました"), "VTS", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// ポーリングするクラスの新規処理
        /// </summary>
        private void SetupTimer()
        {
            PollingTimer = new System.Windows.Threading.DispatcherTimer();

            // タイマーの間隔を設定
            PollingTimer.Interval = new TimeSpan(0, 0, 0, 0, 100);
            // A DispatcherTimer ticks on the UI thread, so PollingMethod can call window methods
            // directly.
            PollingTimer.Tick += new EventHandler(PollingMethod);

            // タイマーを開始
            PollingTimer.Start();
        }

        // タイマー間隔で呼ばれるメソッド    
        private void PollingMethod(object sender, EventArgs e)
        {
            char[] buf = new char[4];
            // Reads four chars starting at byte offset 4, the same place OnStartup writes them.
            // Only the first char is checked as the flag.
            mmva.ReadArray(4, buf, 0, buf.Length);
            if (buf[0] == 'W')
            {
                // ウインドウ表示が指定された
                mainWnd.ChangeWindowState(System.Windows.WindowState.Normal);
                // クリア
                buf[0] = (char)0x00;
                mmva.WriteArray(4, buf, 0, buf.Length);
            }
        }

        /// <summary>
        /// アプリケーション起動時
        /// </summary>
        /// <param name="e"></param>
        protected override void OnStartup(System.Windows.StartupEventArgs e)
        {
            char[] buf = new char[4];
            // With multi-launch enabled, no mutex, shared memory or timer is set up, so mmva and
            // PollingTimer stay null.
            if (!mainWnd.ConfigVM.CommonData.IsMultiLaunch)
            {
                // WaitOne(0) does not block. It returns true only when no other process holds the
                // mutex named RENVEVEL.
                if (VtsMutex.WaitOne(0, false))
                {
                    // アプリケーションは 起動中ではなかったのでミューテックスを得た getした
                    mmf = System.IO.MemoryMappedFiles.MemoryMappedFile.CreateNew("VtsSharedMemory", 4);
                    mmva = mmf.CreateViewAccessor();
                    // クリア
                    buf[0] = (char)0x00;
                    mmva.WriteArray(4, buf, 0, buf.Length);

                    SetupTimer();
                }
                else
                {
                    // すでに起動してる
                    mmf = System.IO.MemoryMappedFiles.MemoryMappedFile.OpenExisting("VtsSharedMemory");

                    mmva = mmf.CreateViewAccessor();
                    // コマンド起動指定
                    buf[0] = 'W'; // windows起動
                    mmva.WriteArray(4, buf, 0, buf.Length);

                    // Calls this class's Shutdown. Because PollingTimer is null here, it skips
                    // disposing the mapping and the end log, but it still runs MMDeviceClose and
                    // writes the window geometry.
                    Shutdown();

                    // Returning before base.OnStartup and mainWnd.Show keeps this instance's
                    // window from appearing.
                    return;
                }
            }

            base.OnStartup(e);

            mainWnd.App = this;
            Utilities.Logger.LogWrite(Utilities.Logger.__FILE__, Utilities.Logger.__LINE__, "VTS Start !!");

            // An exception while building the tray icon or opening the device is only logged, and
            // the window is still shown below.
            try
            {
                // タスクバートレイ処理
                if (mainWnd.ConfigVM.CommonData.IsTaskTray)
                {
                    // タスクバー常駐
                    IsShowInTaskbar = false;
                    System.IO.Stream s = GetResourceStream(new Uri("VTS32.ico", UriKind.Relative)).Stream;
                    menu.Items.Add(Country.GetWord("設定"), null, new EventHandler(Config_Click));
                    menu.Items.Add(Country.GetWord("中央に表示"), null, new EventHandler(CenterDisp_Click));
                    menu.Items.Add(Country.GetWord("アラーム停止"), null, new EventHandler(AlarmStop_Click));
                    menu.Items.Add(new System.Windows.Forms.ToolStripSeparator());
                    menu.Items.Add(Country.GetWord("終了"), null, new EventHandler(Exit_Click));
                    // Stored in the ni field, so Shutdown can dispose it.
                    ni = new System.Windows.Forms.NotifyIcon
                    {
                        Visible = true,
                        Icon = new System.Drawing.Icon(s),
                        Text = "VTS",
                        ContextMenuStrip = menu
                    };
                    ni.MouseClick += new System.Windows.Forms.MouseEventHandler(NotifyIcon_Click);
                }

                CmnProc.MMDeviceOpen();
            }
            catch (Exception ex)
            {
                Utilities.Logger.LogWrite(Utilities.Logger.__FILE__, Utilities.Logger.__LINE__, "OnStartup Error {0}", ex.Message);
            }

            mainWnd.ShowInTaskbar = IsShowInTaskbar;
            mainWnd.Show();
        }

        /// <summary>
        /// タスクバーアイコンクリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NotifyIcon_Click(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // アラーム鳴動中は アラーム停止が表示される
            menu.Items[2].Visible = mainWnd.IsAlmRing;

            // A left click calls ChangeWindowState with no argument. Any other button passes the
            // current WindowState.
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
                // 左クリックで通常SWを切替
                mainWnd.ChangeWindowState();
            else
                // 右クリックでは表示だけされる
                mainWnd.ChangeWindowState(mainWnd.WindowState);
        }
        private void CenterDisp_Click(object sender, EventArgs e)
        {
            mainWnd.ChangeWindowState(System.Windows.WindowState.Normal);
            mainWnd.CenterDisp();
        }
        private void AlarmStop_Click(object sender, EventArgs e)
        {
            mainWnd.AlarmStop();
        }
        private void Config_Click(object sender, EventArgs e)
        {
            mainWnd.ConfigDlgDisp();
        }
        private void Exit_Click(object sender, EventArgs e)
        {
            Shutdown();
        }
        /// <summary>
        /// アプリケーション終了処理再定義
        /// </summary>
        new public void Shutdown()
        {
            // Declared with new, so only calls through a Vts2App reference run these steps; a call
            // through an Application reference goes straight to base.Shutdown. PollingTimer is
            // non-null only in the first instance, which owns the shared memory.
            if (PollingTimer != null)
            {
                if (mmf != null) mmf.Dispose();
                if (mmva != null) mmva.Dispose();

                Utilities.Logger.LogWrite(Utilities.Logger.__FILE__, Utilities.Logger.__LINE__, "VTS End !!");
            }
            // The device is opened whether or not multi-launch is on, so it is closed outside the
            // block above.
            CmnProc.MMDeviceClose();

            mainWnd.StopAlarmThreadList();

            // Blocks the calling thread in 100 ms steps until the main window reports no save in
            // progress, and only then writes the geometry.
            while (mainWnd.IsSaving)
                System.Threading.Thread.Sleep(100);

            // ウインドサイズ座標の切替の保存
            CmnProc.IniFile.WriteDoubleValue("COMMON", "wXPos", mainWnd.Left, false);
            CmnProc.IniFile.WriteDoubleValue("COMMON", "wYPos", mainWnd.Top, false);
            CmnProc.IniFile.WriteDoubleValue("COMMON", "Width", mainWnd.Width, false);
            CmnProc.IniFile.WriteDoubleValue("COMMON", "Height", mainWnd.Height, false);
            // Persists the four geometry values written above to the INI file.
            CmnProc.IniFile.SaveINI(false);
            // ni is null when tray mode was off, so the null-conditional call skips it.
            ni?.Dispose();
            base.Shutdown();
        }
    }
}
