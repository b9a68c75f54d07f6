/*
 * Keeps the application's shared settings in memory and moves them to and from the COMMON section
 * of an INI file through CmnProc.IniFile. The constructor fills every value with LoadCommonData,
 * which also migrates older keys and deletes retired ones, and only then starts the logger from
 * the loaded logging values. Clone builds a second instance the same way and then overwrites it
 * member by member with this one's values. SaveCommonData writes the values back, taking window
 * position and size from the held main window. SaveDefaultSize stores the current window geometry
 * into one of two presets and then calls SaveINI.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Media;
using System.Runtime.CompilerServices;
using System.ComponentModel;

namespace RENVEVEL
{
    // VTS共通定義データクラス
    public class ConfigCommonData : INotifyPropertyChanged
    {

        #region 定数宣言
        /// <summary>
        /// Upper bound for AlmPageMax. LoadCommonData lowers any larger stored almPageMax to this
        /// value but applies no lower bound.
        /// </summary>
        public const int ALARM_PAGE_MAX = 5; // アラームページ最大数
        public const int TAB_COMMON = 0;     // 表示設定:共通設定ページ
        public const int TAB_NORMAL = 1;     // 表示設定:通常時アラームページ
        public const int TAB_MAIJI = 2;      // 表示設定:毎時アラームページ
        public const int TAB_TIMER1 = 3;     // タイマー施行ページ
        public const int TAB_TIMER2 = 4;     // タイマー施行概説ページ
        public const int TAB_URL = 5;        // アップデート情報ページ
        // 切り替え位置
        public const int FORCUS_ALARM_SET_COMB = 0; // フォーカス位置:表示設定コンボ
        public const int FORCUS_ALARM_TAB = 1;      // フォーカス位置:表示設定タブ
        public const string ALM_FILE1 = @"C:\Windows\Media\Alarm01.wav"; // デフォルト警報音1
        public const string ALM_FILE2 = @"C:\Windows\Media\Alarm02.wav"; // デフォルト警報音2
        /// <summary>
        /// Used as the logViewer value when the INI has no logViewer key.
        /// </summary>
        public const string NOTE_PAD = @"C:\Windows\System32\notepad.exe";   // メモ帳 

        // 稼動中操作
        public const int OPERATION_NONE = 0;                           // 操作:なし
        /// <summary>
        /// The values 1, 2, 4 and 8 each occupy a separate bit, so they can be combined with | and
        /// tested with &amp;.
        /// </summary>
        public const int OPERATION_ALARM_MUTE = 1;                     // 操作:アラーム一時停止
        public const int OPERATION_ALARM_OFF = 2;                      // 操作:アラームOFF
        public const int OPERATION_VTS_END = 4;                        // 操作:VTS終了
        public const int OPERATION_POWER_OFF = 8;                      // 操作:シャットダウン
        /// <summary>
        /// 0x0A is 10, which in bits is OPERATION_POWER_OFF (8) plus OPERATION_ALARM_OFF (2). A bit
        /// test for either of those also matches this value.
        /// </summary>
        public const int OPERATION_FORCE_POWER_OFF = 0x0A;             // 操作:強制シャットダウン
        #endregion

        #region 変数宣言
        /// <summary>
        /// The window whose WindowState, Left, Top, Width and Height are read by SaveCommonData and
        /// SaveDefaultSize. Clone hands the same window to the copy.
        /// </summary>
        VtsApp.MainWindow mainWindow;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// When called with no argument, CallerMemberName makes the compiler pass the calling
        /// member's name, so a call inside a setter of a property X raises the event for X. The
        /// null test skips the invoke when nothing has subscribed.
        /// </summary>
        public void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        //利用者情報
        public bool LogOutPutFileName = false;              //ログファイル名自動採番
        /// <summary>
        /// Initializers like this one only show through when LoadCommonData skips the key, because
        /// the constructor always loads after field initializers run. On the migration path
        /// logLineMax and logOutPutFileName are not read, so 20000 and false remain.
        /// </summary>
        public int LogLineMax { get; set; } = 20000;                  // ログ最大行数
        /// <summary>
        /// An empty Version after loading marks an INI in the older layout (see LoadCommonData).
        /// SaveCommonData always replaces it with a fixed version string before writing, so a saved
        /// file is never treated as old again.
        /// </summary>
        public string Version { get; set; } = "0";               //バージョン管理番号
        public bool VersionCheck { get; set; } = true;            //バージョンチェックON=true
        public bool NotTitleBar { get; set; } = false;           //タイトルバーなしON=true
        /// <summary>
        /// Read and written in hexadecimal form through ReadHexValue and WriteHexValue.
        /// </summary>
        public int KeyBoardZoom { get; set; } = 0;               //デジタル時計文字拡大率 高 3bit 0x30 .. 足し込む 高文字 + 文字サイズ

        // 表示メイン
        #region General
        public double MainDlgOpacity { get; set; } = 1.0;       // 時計、説明文の背景の不透過度
        public bool IsMainBackgroundUser { get; set; } = false; // 時計、説明文の背景色ユーザ色対応
        public bool IsClockColorUser { get; set; } = false;     // 時計文字色ユーザ対応
        public bool IsShadowColorUser { get; set; } = false;    // 時計文字影色ユーザ対応
        public string MainBackground { get; set; }               // 時計、説明文の背景色名
        /// <summary>
        /// LoadCommonData replaces any value that CmnProc.IsHexValue rejects, including a missing
        /// key read as empty text, with a fixed eight-digit fallback. The same check applies to
        /// ClockColorVal and ShadowColorVal.
        /// </summary>
        public string MainBackgroundVal { get; set; }           // 時計、説明文の背景ARGB値
        public string ClockColor { get; set; }                   // 時計文字色
        public string ClockColorVal { get; set; }               // 時計文字色ARGB値
        /// <summary>
        /// Stored in the INI as the enum's integer, and 2 corresponds to Stretch.Uniform, matching
        /// this initializer. The load casts without a range check, so an unknown number becomes an
        /// undefined Stretch value.
        /// </summary>
        public Stretch FontStretch { get; set; } = Stretch.Uniform; // フォント伸長設定 default="2"
        /// <summary>
        /// When the key is absent, this is loaded with a default of 0.1, not the 1.0 here.
        /// </summary>
        public double ClockOpacity { get; set; } = 1.0;            // 時計文字色の不透過度
        #endregion

        // 表示セットアップ
        #region Settup
        public bool HalfOpacityMode { get; set; } = false;              // テンキー半透明モード
        public bool GameMode { get; set; } = false;                     // WindowやPDFファイル動画対策
        public bool IsMute { get; set; } = false;                       // ミュートモード
        /// <summary>
        /// Loaded and saved as a plain integer under YmdDispPos, with a load default of 3 and no
        /// range check.
        /// </summary>
        public int YmdDispPos { get; set; } = 3;                       // 年月日表示小時計の位置
        public bool IsTaskTray { get; set; } = false;               //システムトレイに格納するかどうかのフラグ
        public bool IsMultiLaunch { get; set; } = false;            //多重起動の禁止
        public bool IsMultiMonitor { get; set; } = false;          //マルチモニターのプライマリ
        /// <summary>
        /// Persisted under the INI key ClickIgnoreMode, not under its own name. Both load and save
        /// must keep using that key for existing files to keep this setting.
        /// </summary>
        public bool ClickThroughMode { get; set; } = false;          //クリック貫通モード
        /// <summary>
        /// Labels and dates are parsed from two separate comma lists, so the two lists can have
        /// different counts. LoadCommonData leaves each holding at least one entry.
        /// </summary>
        public List<string> ReferenceDateLabel { get; set; } = new List<string>(); // 将来日
        public List<string> ReferenceDate { get; set; } = new List<string>(); // 将来日
        /// <summary>
        /// Clamped at load so it never points past the last label. With 3 labels, a stored 5
        /// becomes 0.
        /// </summary>
        public int ReferenceDateSelectedIndex { get; set; } = 0;        // 将来日、プルダウンメニュー ItemIndex
        public bool StartUp { get; set; } = false;                      // Windowsログイン時VTS起動
        public bool IsAlarmVolMax { get; set; } = false;                // 警告中アラーム音最大
        public bool IsAlarmMuteOFF { get; set; } = false;               // 警告中アラームミュート解除
        #endregion

        // アラーム
        #region Alarm
        public bool NormalDisp { get; set; } = true;
        public bool MaijiDisp { get; set; } = true;
        public bool TimerDisp { get; set; } = true;
        /// <summary>
        /// The three alarm times are doubles stored with WriteDoubleValue and read with
        /// ReadDoubleValue, default 0.0.
        /// </summary>
        public double NormalAlarmTime { get; set; } = 0.0;
        public double MaijiAlarmTime { get; set; } = 0.0;
        public double TimerAlarmTime { get; set; } = 0.0;
        /// <summary>
        /// Its load default depends on the INI layout: false for a migrated older file and true
        /// otherwise. RealTimeShow follows the same rule.
        /// </summary>
        public bool TopMost { get; set; } = true;                     // アラーム表示位置最前面
        public bool Active { get; set; } = true;                      // アラーム表示位置最前面時、操作ウィンドウをアクティブ化
        /// <summary>
        /// Capped at ALARM_PAGE_MAX on load, where the default is 5, not the 1 here.
        /// </summary>
        public int AlmPageMax { get; set; } = 1;                       // アラームページ数
        /// <summary>
        /// Loaded from selectAlmPage. When an older INI is migrated, the value is shifted down by
        /// one, and negatives are raised to 0 on both load and save.
        /// </summary>
        public int SelectPage { get; set; } = 0;                        // '表示設定'のTabName 0..共通設定 1..通常時アラーム 2..毎時アラーム ...
        #endregion

        // アピアランス
        #region Appearance
        public bool RealTimeShow { get; set; } = true;                    // RealTimeでComboItemにAlarmNameを表示                            
        public string FontFamily { get; set; } = "Arial";               // 表示するフォント名
        public bool IsOutline { get; set; } = false;                   // アウトライン設定
        public bool DigitalStyle { get; set; } = true;                 // デジタル風文字に切り替え
        public bool FontHevy { get; set; } = false;                    // 文字フトサ
        /// <summary>
        /// Backing field for FontItalic. The true initializer is always overwritten at
        /// construction, because LoadCommonData reads FontItalic with a default of false.
        /// </summary>
        private bool fontItalic = true;                // Defult Italic
        public int LeftMarjin { get; set; } = 0;                        // 時刻表示 左余白
        public int TopMarjin { get; set; } = 0;                         // 時刻表示 上余白
        public int RightMarjin { get; set; } = 0;                       // 時刻表示 右余白
        public int BottomMarjin { get; set; } = 0;                      // 時刻表示 下余白
        /// <summary>
        /// Stored as a plain integer; neither load nor save applies a range check, and
        /// YmdHAlignment is handled the same way.
        /// </summary>
        public int TimeHAlignment { get; set; } = 0;                   // 時刻表示Canvasの左右位置を設定
        public int LeftMarjinYmd { get; set; } = 0;                     // 年月日表示 左余白
        public int TopMarjinYmd { get; set; } = 0;                      // 年月日表示 上余白
        public int RightMarjinYmd { get; set; } = 0;                    // 年月日表示 右余白
        public int BottomMarjinYmd { get; set; } = 0;                   // 年月日表示 下余白
        public double YmdFontSizeRate { get; set; } = 0.5;             // 年月日のフォント高さ＋文字間隔
        public int YmdHAlignment { get; set; } = 0;                    // 年月日表示Canvasの左右位置を設定
        public bool FontShadow { get; set; } = false;                  // 文字に影をつける
        /// <summary>
        /// There is no initializer, so this stays 0 until LoadCommonData reads ShadowMargin with a
        /// default of 0.2.
        /// </summary>
        public double ShadowMargin { get; set; }                       // 影を扱うときのマージン
        public string ShadowColor { get; set; }                        // 影色
        public string ShadowColorVal { get; set; }                    // 影色ARGB値
        #endregion

        // HotKey
        #region Hotkey
        private int keyMini = 0;                        //最小化キー
        private int keyRes = 0;                         //ウィンドウ初期値キー
        private int keyAlmStop = 0;                     //アラームストップキー
        private int keyConfig = 0;                      //VTS設定ウィンドウキー
        private int keyLock = 0;                        //アラーム画面ロック
        private int keyDefault = 0;                     //ウィンドウサイズ保存キー
        private int keyDefault2 = 0;                    //ウィンドウサイズ保存2キー
        private int keyExit = 0;                        //終了キー
        //クリックスルーは、右クリックのプロパティと左クリックにバックグラウンド切り替えで代用可能
    
        #endregion

        // 表示セットアップ
        #region Main Window

        public bool SyukujituHinomaru { get; set; } = false;            //祝日のとき「日」赤文字
        public bool UseShortcutKeys { get; set; } = true;              //ストップ、配置変更、設定のショートカット
        /// <summary>
        /// LoadCommonData raises a negative stored value to 0; there is no upper bound.
        /// </summary>
        public int CountryLanguage { get; set; } = 6;                  //言語
        /// <summary>
        /// Besides being stored here, the loaded value is cast to Country.Language and assigned to
        /// the static Country.WeekdayCulture, so every load changes that shared setting.
        /// </summary>
        public int WeekdayCulture { get; set; } = 6;                    //曜日の言語      
        public int YmdFormat { get; set; } = 0;                        //年月日の表示方法
        /// <summary>
        /// Format text for the date display, stored exactly as given. YmdFormat is a separate
        /// integer kept alongside it.
        /// </summary>
        public string YmdFormatStr { get; set; } = "yyyy/MM/dd (ddd)"; //年月日のフォーマット。利用者定義
        #endregion

        // 基本設定
        #region Basic
        private int xPos = 0;                           // 前回起動時位置
        private int yPos = 0;
        /// <summary>
        /// Loaded with a default of 3600 when the key is absent.
        /// </summary>
        private int virtualHourSec = 0;                //仮想hour制御。60..最終1分 3600..最終1時間
        #endregion

        // その他
        #region Others
        private double correctionSec = 0.0;            //補正秒
        private int transparency = 127;                //メインウィンドウの初期値透過度

        /// <summary>
        /// Backing field for TimeColor. LoadCommonData sets this field directly, which is
        /// equivalent to using the property because the property does nothing else.
        /// </summary>
        private bool timeColor = false;                // 時刻表示色、変位モード
        /// <summary>
        /// Window size from the INI. LoadCommonData reads it as a double and truncates it, with
        /// defaults of 268 by 138. SaveCommonData writes the live window size to those keys rather
        /// than these fields.
        /// </summary>
        private int width;                              // ウィンドウサイズ
        private int height;
        /// <summary>
        /// Defaults to NOTE_PAD when the logViewer key is absent.
        /// </summary>
        private string logViewer;                       //簡易ビューワ

        /// <summary>
        /// The timer limits are loaded with defaults of 720, 300, 600 and 42 respectively, so these
        /// zeros are overwritten.
        /// </summary>
        public int MaxTimerHour { get; set; } = 0;
        public int MaxTimerMin { get; set; } = 0;
        public int MaxTimerSec { get; set; } = 0;
        public int MaxTimerEnd { get; set; } = 0;

        #endregion
        #endregion
        /// <summary>
        /// Logging on or off. The load default differs by path: false when migrating an older INI
        /// and true otherwise. Logger.Init receives the loaded value.
        /// </summary>
        private bool logOut;
        public bool LogOut
        {
            get => logOut; set => logOut = value;
        }

        /// <summary>
        /// Loaded with a default of 0, which equals FORCUS_ALARM_SET_COMB.
        /// </summary>
        public int ForcusControl { get; set; } = 0;    // フォーカス位置

        /// <summary>
        /// Wraps fontItalic with no side effects; setting it does not raise PropertyChanged.
        /// </summary>
        public bool FontItalic {
          get {
                return this.fontItalic;
          }
          set {
               this.fontItalic = value;
          }
        }

        /// <summary>
        /// The key properties are plain wrappers over the private key fields. None of them
        /// validates the code or raises PropertyChanged, and LoadCommonData writes most of the
        /// fields directly.
        /// </summary>
        public int KeyMini
        {
            get
            {
                return keyMini;
            }
            set
            {
                keyMini = value;
            }
        }
		public int KeyRes
		{
			get
			{
				return keyRes;
			}
			set
			{
				keyRes = value;
			}
		}
		public int KeyAlmStop
		{
			get
			{
				return keyAlmStop;
			}
			set
			{
				keyAlmStop = value;
			}
		}

		public int KeyConfig
		{
			get
			{
				return keyConfig;
			}
			set
			{
				keyConfig = value;
			}
		}
        public int KeyLock
        {
            get
            {
                return keyLock;
            }
            set
            {
                keyLock = value;
            }
        }
        public int KeyDefault
        {
            get
            {
                return keyDefault;
            }
            set
            {
                keyDefault = value;
            }
        }

        public int KeyDefault2
        {
            get
            {
                return keyDefault2;
            }
            set
            {
                keyDefault2 = value;
            }
        }

        public int KeyExit
        {
            get
            {
                return keyExit;
            }
            set
            {
                keyExit = value;
            }
        }

        /// <summary>
        /// XPos and YPos are not what SaveCommonData writes. It takes wXPos and wYPos from the main
        /// window's Left and Top instead.
        /// </summary>
        public int XPos { get => xPos; set => xPos = value; }
        public int YPos { get => yPos; set => yPos = value; }
        public int VirtualHourSec { get => virtualHourSec; set => virtualHourSec = value; }
        public double CorrectionSec { get => correctionSec; set => correctionSec = value; }
        public int Transparency { get => transparency; set => transparency = value; }

        public bool TimeColor { get => timeColor; set => timeColor = value; }

        /// <summary>
        /// The INI Width and Height keys are written from the main window, not from these
        /// properties.
        /// </summary>
        public int Width { get => width; set => width = value; }
        public int Height { get => height; set => height = value; }
        public string LogViewer { get => logViewer; set => logViewer = value; }

        /// <summary>
        /// Every instance, clones included, reads the INI on construction and also runs the file
        /// edits at the end of LoadCommonData.
        /// </summary>
        public ConfigCommonData(VtsApp.MainWindow mainWindow)
        {
            // Stored before loading. LoadCommonData does not use the window; only the two save
            // methods do.
            this.mainWindow = mainWindow;
            LoadCommonData();                                     //時刻表示の設定値を取得する
            // The order matters here. LoadCommonData must fill LogOut, LogOutPutFileName and
            // LogLineMax before Logger.Init reads them, otherwise the logger would start with the
            // initializer values.
            Utilities.Logger.Init(LogOut, LogOutPutFileName, LogLineMax);   // ロガー箱を開く
        }

        /// <summary>
        /// Returns an independent object. Value members are copied directly, and the two
        /// reference-date lists are copied so that edits on the clone leave this instance
        /// unchanged.
        /// </summary>
        public ConfigCommonData Clone()
        {
            // The new instance runs the constructor. That reads the whole settings file again and
            // calls Logger.Init again before the fields below overwrite the loaded values. Every
            // member is copied below, so the clone holds this instance's values, not the file's.
            ConfigCommonData configCommonData = new ConfigCommonData(mainWindow);

            // Because the clone's constructor reloads the INI, Country.WeekdayCulture ends up set
            // from the file's WeekdayCulture rather than from this instance's value.
            configCommonData.Version = Version;                     // バージョン情報
            configCommonData.VersionCheck = VersionCheck;
            configCommonData.NotTitleBar = NotTitleBar;
            configCommonData.KeyBoardZoom = KeyBoardZoom;
            configCommonData.MainDlgOpacity = MainDlgOpacity;
            configCommonData.IsMainBackgroundUser = IsMainBackgroundUser;
            configCommonData.IsClockColorUser = IsClockColorUser;
            configCommonData.IsShadowColorUser = IsShadowColorUser;
            configCommonData.MainBackground = MainBackground;         // メインウィンドウバックの色  
            configCommonData.MainBackgroundVal = MainBackgroundVal;   //値  
            configCommonData.ClockColor = ClockColor;                 // 時刻を示す文字とControlの色
            configCommonData.ClockColorVal = ClockColorVal;
            configCommonData.ClockOpacity = ClockOpacity;
            configCommonData.FontStretch = FontStretch;
            configCommonData.HalfOpacityMode = HalfOpacityMode;
            configCommonData.GameMode = GameMode;
            configCommonData.IsMute = IsMute;
            configCommonData.YmdDispPos = YmdDispPos;
            configCommonData.StartUp = StartUp;
            configCommonData.IsAlarmVolMax = IsAlarmVolMax;
            configCommonData.IsAlarmMuteOFF = IsAlarmMuteOFF;
            configCommonData.NormalDisp = NormalDisp;
            configCommonData.NormalAlarmTime = NormalAlarmTime;
            configCommonData.MaijiDisp = MaijiDisp;
            configCommonData.MaijiAlarmTime = MaijiAlarmTime;
            configCommonData.TimerDisp = TimerDisp;
            configCommonData.TimerAlarmTime = TimerAlarmTime;
            configCommonData.LogOut = LogOut;  // ログ出力開始
            configCommonData.LogOutPutFileName = LogOutPutFileName;
            configCommonData.LogLineMax = LogLineMax;
            configCommonData.TopMost = TopMost;  // 常に最前面
            configCommonData.Active = Active;                       // アラーム表示位置最前面時、操作ウィンドウをアクティブ化
            configCommonData.AlmPageMax = AlmPageMax;
            configCommonData.SelectPage = SelectPage;
            configCommonData.RealTimeShow = RealTimeShow;
            configCommonData.FontFamily = FontFamily;
            configCommonData.DigitalStyle = DigitalStyle;
            configCommonData.FontHevy = FontHevy;
            configCommonData.FontItalic = FontItalic;
            configCommonData.LeftMarjin = LeftMarjin;
            configCommonData.TopMarjin = TopMarjin;
            configCommonData.RightMarjin = RightMarjin;
            configCommonData.BottomMarjin = BottomMarjin;
            configCommonData.TimeHAlignment = TimeHAlignment;
            configCommonData.LeftMarjinYmd = LeftMarjinYmd;
            configCommonData.TopMarjinYmd = TopMarjinYmd;
            configCommonData.RightMarjinYmd = RightMarjinYmd;
            configCommonData.BottomMarjinYmd = BottomMarjinYmd;
            configCommonData.YmdFontSizeRate = YmdFontSizeRate;
            configCommonData.YmdHAlignment = YmdHAlignment;
            configCommonData.FontShadow = FontShadow;                //フォントに影をつける
            configCommonData.ShadowMargin = ShadowMargin;            // フォント影の大きさ
            configCommonData.ShadowColor = ShadowColor;              // 影色
            configCommonData.ShadowColorVal = ShadowColorVal;
            configCommonData.IsOutline = IsOutline;                  // 輪郭
            configCommonData.KeyMini = KeyMini;  // ウィンドウ最小化キー
            configCommonData.KeyRes = KeyRes;  // ウィンドウ初期値キー
            configCommonData.KeyAlmStop = KeyAlmStop;  // アラームストップキー
            configCommonData.KeyConfig = KeyConfig;  // 設定ウィンドウ起動キー
            configCommonData.KeyLock = KeyLock;  // キー操作できないウィンドウ解除キー
            configCommonData.KeyDefault = KeyDefault;  // ウィンドウサイズ保存キー
            configCommonData.KeyDefault2 = KeyDefault2;  // ウィンドウサイズ保存2キー
            configCommonData.KeyExit = KeyExit; // 終了キー
            configCommonData.XPos = XPos;                           // 前回起動時位置
            configCommonData.YPos = YPos;
            configCommonData.VirtualHourSec = VirtualHourSec;
            configCommonData.CorrectionSec = CorrectionSec;
            configCommonData.Transparency = Transparency;
            configCommonData.TimeColor = TimeColor;                 // 警告中に時計の色変え
            configCommonData.SyukujituHinomaru = SyukujituHinomaru;
            configCommonData.UseShortcutKeys = UseShortcutKeys;
            configCommonData.CountryLanguage = CountryLanguage;
            configCommonData.WeekdayCulture = WeekdayCulture;
            configCommonData.YmdFormat = YmdFormat;
            configCommonData.YmdFormatStr = YmdFormatStr;
            configCommonData.AlmPageMax = AlmPageMax;
            configCommonData.MaxTimerHour = MaxTimerHour;
            configCommonData.MaxTimerMin = MaxTimerMin;
            configCommonData.MaxTimerSec = MaxTimerSec;
            configCommonData.MaxTimerEnd = MaxTimerEnd;
            configCommonData.Width = Width;
            configCommonData.Height = Height;
            configCommonData.LogViewer = LogViewer;
            // The Visibility and DateTime members are value types, so assignment copies them
            // outright.
            configCommonData.IniDisp = IniDisp;
            configCommonData.ScreenInfoDisp = ScreenInfoDisp;
            configCommonData.YmdDisp = YmdDisp;
            configCommonData.SecDisp = SecDisp;
            configCommonData.SecSizeNormal = SecSizeNormal;
            configCommonData.SecFontSizeRate = SecFontSizeRate;
            configCommonData.GainProgress = GainProgress;           // 四捨五入
            configCommonData.DefaultXPos = DefaultXPos;
            configCommonData.DefaultYPos = DefaultYPos;
            configCommonData.DefaultWidth = DefaultWidth;
            configCommonData.DefaultHeight = DefaultHeight;
            configCommonData.DefaultXPos2 = DefaultXPos2;
            configCommonData.DefaultYPos2 = DefaultYPos2;
            configCommonData.DefaultWidth2 = DefaultWidth2;
            configCommonData.DefaultHeight2 = DefaultHeight2;
            configCommonData.KeyStamp = KeyStamp;
            configCommonData.KeyQuickTimer = KeyQuickTimer;
            configCommonData.ForcusControl = ForcusControl;
            configCommonData.IsTaskTray = IsTaskTray;
            configCommonData.IsMultiLaunch = IsMultiLaunch;
            configCommonData.IsMultiMonitor = IsMultiMonitor;
            configCommonData.ClickThroughMode = ClickThroughMode;
            //将来日1,将来日2...10 を読み込み
            configCommonData.ReferenceDateLabel = ReferenceDateLabel.ToList();
            // As with the label list above, ToList gives the clone its own list object. The string
            // items are shared, which does no harm because strings cannot change.
            configCommonData.ReferenceDate = ReferenceDate.ToList();
            configCommonData.ReferenceDateSelectedIndex = ReferenceDateSelectedIndex;
            //月間予定
            configCommonData.VacationDateStart = VacationDateStart;
            configCommonData.VacationDateEnd = VacationDateEnd;
            configCommonData.VacationOperation = VacationOperation;
            // HD
            configCommonData.IsHDMode = IsHDMode;

            return configCommonData;
        }

        /// <summary>
        /// Reads every common setting from COMMON, supplying a default for each missing key, then
        /// normalises a few values: negative positions become 0, low transparency becomes 255 and
        /// the page count is capped. An older layout is detected by a COMMON section without a
        /// version value. The method also edits the file by renaming syukujitu on migration and
        /// deleting retired entries every time. The reference-date lists are appended to without
        /// being cleared, so it expects them empty, as they are right after construction.
        /// </summary>
        public void LoadCommonData()
        {
            // Set only on the migration path, and used later to shift SelectPage down by one.
            bool version22Flg = false;                   // 追加分初回チェック
            // バージョン
            Version = CmnProc.IniFile.ReadValue("COMMON", "version", "");

            // バージョンチェック
            VersionCheck = CmnProc.IniFile.ReadBoolValue("COMMON", "VersionCheck", true);

            // タイトルバーなし、タイトルバーの点滅
            NotTitleBar = CmnProc.IniFile.ReadBoolValue("COMMON", "NotTitleBar", true);    //19.08.22

            // キーボードで拡大表示で操作キー対応
            KeyBoardZoom = CmnProc.IniFile.ReadHexValue("COMMON", "KeyBoardZoom", 0x24);

            // Main Window
            MainDlgOpacity = CmnProc.IniFile.ReadDoubleValue("COMMON", "MainDlgOpacity", 0.002);
            IsMainBackgroundUser = CmnProc.IniFile.ReadBoolValue("COMMON", "IsMainBackgroundUser", false);
            IsClockColorUser = CmnProc.IniFile.ReadBoolValue("COMMON", "IsClockColorUser", false);
            IsShadowColorUser = CmnProc.IniFile.ReadBoolValue("COMMON", "IsShadowColorUser", false);
            MainBackground = CmnProc.IniFile.ReadValue("COMMON", "MainBackColor", "WhiteSmoke");
            MainBackgroundVal = CmnProc.IniFile.ReadValue("COMMON", "MainBackColorVal", "");                                        // ARGB値(ユーザ用)
            // An empty or malformed user ARGB text is replaced with the fixed fallback, so later
            // code gets either text that passed IsHexValue or the fallback.
            MainBackgroundVal = CmnProc.IsHexValue(MainBackgroundVal) ? MainBackgroundVal : "FFFFFFFF";
            ClockColor = CmnProc.IniFile.ReadValue("COMMON", "ClockColor", "Black");              // 19.06.17 配色
            ClockColorVal = CmnProc.IniFile.ReadValue("COMMON", "ClockColorVal", "");                                              // ARGB値(ユーザ用)
            ClockColorVal = CmnProc.IsHexValue(ClockColorVal) ? ClockColorVal : "FF000000";
            FontStretch = (Stretch)CmnProc.IniFile.ReadIntValue("COMMON", "FontStretch", 2);
            ShadowColor = CmnProc.IniFile.ReadValue("COMMON", "ShadowColor", "Black");     //影色 19.07.17 初期化処理を移動
            ShadowColorVal = CmnProc.IniFile.ReadValue("COMMON", "ShadowColorVal", "");                                            //影色ARGB値(ユーザ用)
            ShadowColorVal = CmnProc.IsHexValue(ShadowColorVal) ? ShadowColorVal : "FFFFFFFF";
            ClockOpacity = CmnProc.IniFile.ReadDoubleValue("COMMON", "ClockOpacity", 0.1);  
            HalfOpacityMode = CmnProc.IniFile.ReadBoolValue("COMMON", "HalfOpacityMode", false);
            GameMode = CmnProc.IniFile.ReadBoolValue("COMMON", "GameMode", false);
            IsMute = CmnProc.IniFile.ReadBoolValue("COMMON", "IsMute", false);                               // ミュートモード
            YmdDispPos = CmnProc.IniFile.ReadIntValue("COMMON", "YmdDispPos", 3);  // 年月日表示の位置

            // Settup
            StartUp = CmnProc.IniFile.ReadBoolValue("COMMON", "StartUp", false);                               //Windowsのログイン時起動 スタートアップ起動の直接反映用

            IsTaskTray = CmnProc.IniFile.ReadBoolValue("COMMON", "IsTaskTray", false);
            IsMultiLaunch = CmnProc.IniFile.ReadBoolValue("COMMON", "IsMultiLaunch", false);
            IsMultiMonitor = CmnProc.IniFile.ReadBoolValue("COMMON", "IsMultiMonitor", false);
            ClickThroughMode = CmnProc.IniFile.ReadBoolValue("COMMON", "ClickIgnoreMode", false);

            //将来日
            string val = CmnProc.IniFile.ReadValue("COMMON", "ReferenceDateLabel1", "");
            // The older numbered key ReferenceDateLabel1 supplies the default for
            // ReferenceDateLabel, so a file that has only the old key still loads its labels.
            // SaveCommonData later deletes the old key.
            val = CmnProc.IniFile.ReadValue("COMMON", "ReferenceDateLabel", val);
            // Splits on commas. Empty text gives one empty item, which the loop below rejects at
            // once.
            string[] strs = val.Split(',');
            for (int i = 0; i < strs.Length; i++)
            {
                // Stops at the first empty item, so the trailing comma written by SaveCommonData
                // ends the list: "A,B," yields A and B. Anything after an empty item is dropped as
                // well, so "A,,B" yields only A.
                if (strs[i].Length == 0) { break; }
                // Restores commas inside a label, which SaveCommonData replaced with this token
                // before joining. A label "x,y" therefore survives the round trip.
                strs[i] = strs[i].Replace("@VTSCONMMA@", ",");
                ReferenceDateLabel.Add(strs[i]);
            }
            // ラベルがなければ基準日を追加
            if (ReferenceDateLabel.Count == 0) ReferenceDateLabel.Add(Country.GetWord("基準日"));
            ReferenceDateSelectedIndex = CmnProc.IniFile.ReadIntValue("COMMON", "ReferenceDateSelectedIndex", 0);
            // Resets to 0 when the stored index is past the last label. With 3 labels the last
            // index is 2, so a stored 5 fails 2 >= 5 and becomes 0, while a stored 2 is kept.
            ReferenceDateSelectedIndex = (ReferenceDateLabel.Count - 1 >= ReferenceDateSelectedIndex) ? ReferenceDateSelectedIndex : 0;
            // Same fallback as for the labels: the old key ReferenceDate1 supplies the default for
            // ReferenceDate.
            val = CmnProc.IniFile.ReadValue("COMMON", "ReferenceDate1", "");                                                   // 旧キー対応
            val = CmnProc.IniFile.ReadValue("COMMON", "ReferenceDate", val);
            strs = val.Split(',');
            for (int i = 0; i < strs.Length; i++)
            {
                if (strs[i].Length == 0) { break; }
                // Dates are kept as the stored text without parsing, so their content is not
                // checked here.
                ReferenceDate.Add(strs[i]);
            }
            // A file with no dates gets one entry holding today's date as eight digits in yyyyMMdd
            // form, so the list is never empty.
            if (ReferenceDate.Count == 0)
            {
                // 新規は本日を設定
                ReferenceDate.Add(DateTime.Now.Date.ToString("yyyyMMdd"));
            }

            // 旧バージョンの設定ファイルからの移行
            if (CmnProc.IniFile.IsExistSection("COMMON") && Version.Length == 0)
            {
                // 初回のみチェック
                version22Flg = true;
                // Reached when a COMMON section exists but its version is empty or absent. A file
                // with no COMMON section takes the else branch instead. On this path logOut,
                // realTimeShow and topMost default to false rather than true.
                LogOut = CmnProc.IniFile.ReadBoolValue("COMMON", "logOut", false);
                RealTimeShow = CmnProc.IniFile.ReadBoolValue("COMMON", "realTimeShow", false);
                TopMost = CmnProc.IniFile.ReadBoolValue("COMMON", "topMost", false);
                timeColor = CmnProc.IniFile.ReadBoolValue("COMMON", "timeColor", false);
                // 旧キー名 syukujitu を移行
                SyukujituHinomaru = CmnProc.IniFile.ReadBoolValue("COMMON", "syukujitu", true);
                // Renames the key in the file only after its value has been read. The next
                // SaveCommonData then writes SyukujituHinomaru, and the next load, which now finds
                // a version, reads that name.
                CmnProc.IniFile.ModifyKeyName("COMMON", "syukujitu", "SyukujituHinomaru");
            }
            else
            {
                // Current layout, also used for a brand-new file with no COMMON section. Logging,
                // real-time display and topmost all default to on here.
                LogOut = CmnProc.IniFile.ReadBoolValue("COMMON", "logOut", true);
                LogOutPutFileName = CmnProc.IniFile.ReadBoolValue("COMMON", "logOutPutFileName", false);
                LogLineMax = CmnProc.IniFile.ReadIntValue("COMMON", "logLineMax", 20000);
                RealTimeShow = CmnProc.IniFile.ReadBoolValue("COMMON", "realTimeShow", true);
                TopMost = CmnProc.IniFile.ReadBoolValue("COMMON", "topMost", true);
                timeColor = CmnProc.IniFile.ReadBoolValue("COMMON", "timeColor", false);
                SyukujituHinomaru = CmnProc.IniFile.ReadBoolValue("COMMON", "SyukujituHinomaru", true);
            }

            IsAlarmVolMax = CmnProc.IniFile.ReadBoolValue("COMMON", "IsAlarmVolMax", false);

            // Alarm
            IsAlarmMuteOFF = CmnProc.IniFile.ReadBoolValue("COMMON", "IsAlarmMuteOFF", false);

            NormalDisp = CmnProc.IniFile.ReadBoolValue("COMMON", "NormalDisp", true);
            NormalAlarmTime = CmnProc.IniFile.ReadDoubleValue("COMMON", "NormalAlarmTime", 0.0);
            MaijiDisp = CmnProc.IniFile.ReadBoolValue("COMMON", "MaijiDisp", true);
            MaijiAlarmTime = CmnProc.IniFile.ReadDoubleValue("COMMON", "MaijiAlarmTime", 0.0);
            TimerDisp = CmnProc.IniFile.ReadBoolValue("COMMON", "TimerDisp", true);
            TimerAlarmTime = CmnProc.IniFile.ReadDoubleValue("COMMON", "TimerAlarmTime", 0.0);

            // アピアランス
            UseShortcutKeys = CmnProc.IniFile.ReadBoolValue("COMMON", "UseShortcutKeys", true);       //　ショートカットキーを使用
            CountryLanguage = CmnProc.IniFile.ReadIntValue("COMMON", "CountryLanguage", 6);           // 日本語
            CountryLanguage = CountryLanguage < 0 ? 0 : CountryLanguage;
            WeekdayCulture = CmnProc.IniFile.ReadIntValue("COMMON", "WeekdayCulture", 6);             // 日本語曜日
            // Updates the static Country.WeekdayCulture immediately. The integer is cast without a
            // range check.
            Country.WeekdayCulture = (Country.Language)WeekdayCulture;
            YmdFormat = CmnProc.IniFile.ReadIntValue("COMMON", "YmdFormat", 0);                       // 2017/01/20
            YmdFormatStr = CmnProc.IniFile.ReadValue("COMMON", "YmdFormatStr", "yyyy/MM/dd (ddd)"); //　年月日の表示方法
            FontFamily = CmnProc.IniFile.ReadValue("COMMON", "FontFamily", "Arial");                      // 表示フォント
            DigitalStyle = CmnProc.IniFile.ReadBoolValue("COMMON", "DigitalStyle", true);              //　デジタル風文字に切り替え
            FontHevy = CmnProc.IniFile.ReadBoolValue("COMMON", "FontHevy", false);                        // Defult FontHevy
            // Written to the backing field directly, with a default of false.
            fontItalic = CmnProc.IniFile.ReadBoolValue("COMMON", "FontItalic", false);                   // Defult Italic
            LeftMarjin = CmnProc.IniFile.ReadIntValue("COMMON", "LeftMarjin", 0);                            // 時刻表示位置左余白
            TopMarjin = CmnProc.IniFile.ReadIntValue("COMMON", "TopMarjin", 0);                              // 時刻表示位置上余白
            RightMarjin = CmnProc.IniFile.ReadIntValue("COMMON", "RightMarjin", 0);                          // 時刻表示位置右余白
            BottomMarjin = CmnProc.IniFile.ReadIntValue("COMMON", "bottomMarjin", 0);                        // 時刻表示位置下余白
            TimeHAlignment = CmnProc.IniFile.ReadIntValue("COMMON", "TimeHAlignment", 0);                          // 時刻表示CanvasAlignment
            LeftMarjinYmd = CmnProc.IniFile.ReadIntValue("COMMON", "LeftMarJinYmd", 0);                     // 年月日表示位置左余白
            TopMarjinYmd = CmnProc.IniFile.ReadIntValue("COMMON", "TopMarJinYmd", 0);                       // 年月日表示位置上余白
            RightMarjinYmd = CmnProc.IniFile.ReadIntValue("COMMON", "RightMarJinYmd", 0);                    // 年月日表示位置右余白
            BottomMarjinYmd = CmnProc.IniFile.ReadIntValue("COMMON", "bottomMarJinYmd", 0);                  // 年月日表示位置下余白
            YmdFontSizeRate = CmnProc.IniFile.ReadDoubleValue("COMMON", "YmdFontSizeRate", 0.5);                           // 年月日のフォントサイズ比
            YmdHAlignment = CmnProc.IniFile.ReadIntValue("COMMON", "YmdHAlignment", 0);                    // 年月日表示CanvasAlignment
            FontShadow = CmnProc.IniFile.ReadBoolValue("COMMON", "FontShadow", false);                          //フォントに影をつける
            ShadowMargin = CmnProc.IniFile.ReadDoubleValue("COMMON", "ShadowMargin", 0.2);                    // フォント影の大きさ
            IsOutline = CmnProc.IniFile.ReadBoolValue("COMMON", "IsOutline", false);

            // Width and Height are stored as the window's double sizes (see SaveCommonData), so
            // they are read as doubles and truncated; 268.6 becomes 268.
            Width = (int)CmnProc.IniFile.ReadDoubleValue("COMMON", "Width", 268);                                  // ウィンドウ保存サイズ
            Height = (int)CmnProc.IniFile.ReadDoubleValue("COMMON", "Height", 138);

            // HotKey
            keyMini = CmnProc.IniFile.ReadHexValue("COMMON", "miniKey", 0x78);                                  // ウィンドウ最小化キー
            keyRes = CmnProc.IniFile.ReadHexValue("COMMON", "resKey", 0x78);                                    // ウィンドウ初期値キー
            KeyAlmStop = CmnProc.IniFile.ReadHexValue("COMMON", "almStopKey", 0x1b);                           // アラームストップキー
            keyConfig = CmnProc.IniFile.ReadHexValue("COMMON", "configKey", 0x79);                               // 設定ウィンドウ起動キー
            keyLock = CmnProc.IniFile.ReadHexValue("COMMON", "lockKey", 0x1b);                                   // キー操作できないウィンドウ解除キー
            keyExit = CmnProc.IniFile.ReadHexValue("COMMON", "exitKey", 0x00);                                   // 終了キー
            keyDefault = CmnProc.IniFile.ReadHexValue("COMMON", "keyDefault", 0x7A);                            // ウィンドウサイズ保存キー
            keyDefault2 = CmnProc.IniFile.ReadHexValue("COMMON", "keyDefault2", 0x7B);                          // ウィンドウサイズ保存2キー
            // KeyStamp and KeyQuickTimer are set through their auto-properties, which has the same
            // effect as the direct field writes above.
            KeyStamp = CmnProc.IniFile.ReadHexValue("COMMON", "KeyStamp", 0x6D);           // 時刻保存キー
            KeyQuickTimer = CmnProc.IniFile.ReadHexValue("COMMON", "KeyQuickTimer", 0x51); // クイックタイマーキー
            ForcusControl = CmnProc.IniFile.ReadIntValue("COMMON", "ForcusControl", 0);                    // フォーカス位置

            // SaveCommonData writes Left with "{0}", which can include a fraction, so the value is
            // read as a double. For example, 100.5 becomes 100, and any negative value becomes 0.
            xPos = (int)CmnProc.IniFile.ReadDoubleValue("COMMON", "wXPos", 0);                 // 前回起動時位置
            xPos = xPos < 0 ? 0 : xPos;
            yPos = (int)CmnProc.IniFile.ReadDoubleValue("COMMON", "wYPos", 0);
            yPos = yPos < 0 ? 0 : yPos;

            // 20/11/10 追加
            DefaultXPos = CmnProc.IniFile.ReadIntValue("COMMON", "defaultXPos", 0);
            // Preset positions are read as ints, unlike wXPos, because SaveDefaultSize writes them
            // already truncated. Negative positions become 0, while widths and heights are taken
            // as stored.
            DefaultXPos = DefaultXPos < 0 ? 0 : DefaultXPos;
            DefaultYPos = CmnProc.IniFile.ReadIntValue("COMMON", "defaultYPos", 0);
            DefaultYPos = DefaultYPos < 0 ? 0 : DefaultYPos;
            DefaultWidth = CmnProc.IniFile.ReadIntValue("COMMON", "defaultWidth", 268);
            DefaultHeight = CmnProc.IniFile.ReadIntValue("COMMON", "defaultHeight", 138);
            // 20/11/10 追加
            DefaultXPos2 = CmnProc.IniFile.ReadIntValue("COMMON", "defaultXPos2", 0);
            DefaultXPos2 = DefaultXPos2 < 0 ? 0 : DefaultXPos2;
            DefaultYPos2 = CmnProc.IniFile.ReadIntValue("COMMON", "defaultYPos2", 0);
            DefaultYPos2 = DefaultYPos2 < 0 ? 0 : DefaultYPos2;
            DefaultWidth2 = CmnProc.IniFile.ReadIntValue("COMMON", "defaultWidth2", 268);
            DefaultHeight2 = CmnProc.IniFile.ReadIntValue("COMMON", "defaultHeight2", 138);

            virtualHourSec = CmnProc.IniFile.ReadIntValue("COMMON", "virtualHourSec", 3600);
            correctionSec = CmnProc.IniFile.ReadDoubleValue("COMMON", "correctionSec", 0.0);                // 補正秒
            transparency = CmnProc.IniFile.ReadIntValue("COMMON", "transparency", 255);
            // Values below 30 are replaced by 255, so 20 becomes 255 while 30 stays.
            if (transparency < 30) transparency = 255;

            // Timer 初期値
            MaxTimerHour = CmnProc.IniFile.ReadIntValue("COMMON", "maxTimerHour", 720);
            MaxTimerMin = CmnProc.IniFile.ReadIntValue("COMMON", "maxTimerMin", 300);
            MaxTimerSec = CmnProc.IniFile.ReadIntValue("COMMON", "maxTimerSec", 600);
            MaxTimerEnd = CmnProc.IniFile.ReadIntValue("COMMON", "maxTimerEnd", 42);

            // Other
            AlmPageMax = CmnProc.IniFile.ReadIntValue("COMMON", "almPageMax", 5);
            // A stored 7 becomes 5; smaller values, including 0 or negatives, pass unchanged.
            if (AlmPageMax > ALARM_PAGE_MAX) AlmPageMax = ALARM_PAGE_MAX;
            SelectPage = CmnProc.IniFile.ReadIntValue("COMMON", "selectAlmPage", 0);
            // On the migration path the stored page is shifted down by one, so 2 becomes 1 and a
            // stored 0 becomes -1, which the next line raises to 0.
            if (version22Flg) SelectPage--;
            SelectPage = SelectPage < 0 ? 0 : SelectPage;

            logViewer = CmnProc.IniFile.ReadValue("COMMON", "logViewer", NOTE_PAD);                        // ログを見るエディタ指定
            
            bool visibleFlg = false;
            visibleFlg = CmnProc.IniFile.ReadBoolValue("COMMON", "iniDisp", false);    // ini情報表示
            // The INI holds a bool, mapped to Visible for true and Collapsed for false. A
            // Collapsed element takes no layout space.
            IniDisp = visibleFlg ? Visibility.Visible : Visibility.Collapsed;

            visibleFlg = CmnProc.IniFile.ReadBoolValue("COMMON", "ScreenInfoDisp", true); // ScreenInfo表示
            ScreenInfoDisp = visibleFlg ? Visibility.Visible : Visibility.Collapsed;

            YmdDisp = CmnProc.IniFile.ReadBoolValue("COMMON", "YmdDisp", false);
            SecDisp = CmnProc.IniFile.ReadBoolValue("COMMON", "SecDisp", false);        // 秒表示
            SecSizeNormal = CmnProc.IniFile.ReadBoolValue("COMMON", "SecSizeNormal", false);
            // Read after SecSizeNormal because that flag picks the default: 1 when the normal size
            // is set and 0.5 otherwise. A stored value always takes precedence.
            SecFontSizeRate = CmnProc.IniFile.ReadDoubleValue("COMMON", "SecFontSizeRate", SecSizeNormal ? 1 : 0.5);
            GainProgress = CmnProc.IniFile.ReadBoolValue("COMMON", "gainProgress", false);

            // カレンダー休暇
            string vacationDate = CmnProc.IniFile.ReadValue("COMMON", "VacationDate", "");
            // Needs at least eight characters, read as year (0-3), month (4-5) and day (6-7).
            // Shorter or missing text leaves VacationDateStart at DateTime's default value.
            // Non-digit text makes int.Parse throw, and an impossible date makes the DateTime
            // constructor throw; nothing here catches either.
            if (vacationDate.Length >= 8)
            {
                VacationDateStart = new DateTime(int.Parse(vacationDate.Substring(0, 4)), int.Parse(vacationDate.Substring(4, 2)), int.Parse(vacationDate.Substring(6, 2)));    
            }
            // The end falls back to the start, so a file holding only VacationDate gives a one-day
            // range.
            VacationDateEnd = VacationDateStart;
            vacationDate = CmnProc.IniFile.ReadValue("COMMON", "VacationDateEnd", "");
            if (vacationDate.Length >= 8)
            {
                VacationDateEnd = new DateTime(int.Parse(vacationDate.Substring(0, 4)), int.Parse(vacationDate.Substring(4, 2)), int.Parse(vacationDate.Substring(6, 2)));    
            }
            // The load default is 1, while the property initializer is 0.
            VacationOperation = CmnProc.IniFile.ReadIntValue("COMMON", "VacationOperation", 1);

            // HD
            IsHDMode = CmnProc.IniFile.ReadBoolValue("COMMON", "IsHDMode", false);

            // 不要になった設定を削除する
            CmnProc.IniFile.DeleteSection("ALARM00");
            // These deletions run on every load, including the one inside each Clone.
            CmnProc.IniFile.DeleteKey("COMMON", "DefaultClockColor");
            CmnProc.IniFile.DeleteKey("COMMON", "IsDefaultClockColorUser");
        }

        /// <summary>
        /// Writes each setting to COMMON. The version is overwritten first, so a file saved here
        /// takes the non-migration path on the next load. Window position and size come from the
        /// live main window, and only while it is neither minimized nor maximized. Unlike
        /// SaveDefaultSize, this method does not call SaveINI itself.
        /// </summary>
        public void SaveCommonData()
        {
            // Version
            Version = "2.7";
            CmnProc.IniFile.WriteValue("COMMON", "version", Version);
            CmnProc.IniFile.WriteValue("COMMON", "VersionCheck", VersionCheck.ToString());
            CmnProc.IniFile.WriteValue("COMMON", "NotTitleBar", NotTitleBar.ToString());
            // Hex writes pass 2 as the last argument, as do the hotkey writes below.
            CmnProc.IniFile.WriteHexValue("COMMON", "KeyBoardZoom", KeyBoardZoom, 2);

            // Main Window
            CmnProc.IniFile.WriteValue("COMMON", "MainDlgOpacity", MainDlgOpacity.ToString());
            CmnProc.IniFile.WriteBoolValue("COMMON", "IsMainBackgroundUser", IsMainBackgroundUser);
            CmnProc.IniFile.WriteBoolValue("COMMON", "IsClockColorUser", IsClockColorUser);
            CmnProc.IniFile.WriteBoolValue("COMMON", "IsShadowColorUser", IsShadowColorUser);
            CmnProc.IniFile.WriteValue("COMMON", "MainBackColor", MainBackground);                                      // 配色
            CmnProc.IniFile.WriteValue("COMMON", "MainBackColorVal", MainBackgroundVal);                                //ARGB値(ユーザ用)        
            CmnProc.IniFile.WriteValue("COMMON", "ClockColor", ClockColor);                                      // 配色
            CmnProc.IniFile.WriteValue("COMMON", "ClockColorVal", ClockColorVal);                                //ARGB値(ユーザ用)
            CmnProc.IniFile.WriteIntValue("COMMON", "FontStretch", (int)FontStretch);
            CmnProc.IniFile.WriteValue("COMMON", "ClockOpacity", ClockOpacity.ToString());
            CmnProc.IniFile.WriteValue("COMMON", "HalfOpacityMode", HalfOpacityMode.ToString());          // テンキー半透明モード
            CmnProc.IniFile.WriteValue("COMMON", "GameMode", GameMode.ToString());
            CmnProc.IniFile.WriteValue("COMMON", "IsMute", IsMute.ToString());                       // ミュートモード
            CmnProc.IniFile.WriteValue("COMMON", "YmdDispPos", YmdDispPos.ToString());                 // 年月日表示の位置

            // Settup
            CmnProc.IniFile.WriteValue("COMMON", "StartUp", StartUp.ToString());    //Windowsのログイン時起動 スタートアップ起動の直接反映用
            CmnProc.IniFile.WriteValue("COMMON", "IsTaskTray", IsTaskTray.ToString());
            CmnProc.IniFile.WriteBoolValue("COMMON", "IsMultiLaunch", IsMultiLaunch);            //多重起動
            CmnProc.IniFile.WriteBoolValue("COMMON", "IsMultiMonitor", IsMultiMonitor);       //マルチモニターのプライマリ
            CmnProc.IniFile.WriteValue("COMMON", "ClickIgnoreMode", ClickThroughMode.ToString());

            //将来日
            string val = "";
            // Each label has its commas replaced by the token and gets a trailing comma, so [A,
            // "x,y"] becomes "A,x@VTSCONMMA@y,". An empty list writes "", which loads back as the
            // single default label.
            for (int i = 0; i < ReferenceDateLabel.Count; i++)
            {
                val = val + ReferenceDateLabel[i].Replace(",", "@VTSCONMMA@") + ",";
            }
            CmnProc.IniFile.WriteValue("COMMON", "ReferenceDateLabel", val);   //　将来日のラベルを保存
            // The old numbered key is removed only after the new key has been written, so the
            // value is never absent from the data.
            CmnProc.IniFile.DeleteKey("COMMON", "ReferenceDateLabel1");
            val = "";
            for (int i = 0; i < ReferenceDate.Count; i++)
            {
                // A trailing comma follows each date. An empty date string would end the list
                // early on the next load, because the loader stops at the first empty item.
                val = val + ReferenceDate[i] + ",";
            }
            CmnProc.IniFile.WriteValue("COMMON", "ReferenceDate", val);   // 将来日の値　yyyyMMddを保存
            CmnProc.IniFile.DeleteKey("COMMON", "ReferenceDate1");
            CmnProc.IniFile.WriteIntValue("COMMON", "ReferenceDateSelectedIndex", ReferenceDateSelectedIndex);  // 選択

            CmnProc.IniFile.WriteValue("COMMON", "IsAlarmVolMax", IsAlarmVolMax.ToString());

            // Alarm
            CmnProc.IniFile.WriteValue("COMMON", "IsAlarmMuteOFF", IsAlarmMuteOFF.ToString());

            CmnProc.IniFile.WriteBoolValue("COMMON", "NormalDisp", NormalDisp);
            CmnProc.IniFile.WriteDoubleValue("COMMON", "NormalAlarmTime", NormalAlarmTime);
            CmnProc.IniFile.WriteBoolValue("COMMON", "MaijiDisp", MaijiDisp);
            CmnProc.IniFile.WriteDoubleValue("COMMON", "MaijiAlarmTime", MaijiAlarmTime);
            CmnProc.IniFile.WriteBoolValue("COMMON", "TimerDisp", TimerDisp);
            CmnProc.IniFile.WriteDoubleValue("COMMON", "TimerAlarmTime", TimerAlarmTime);
            CmnProc.IniFile.WriteValue("COMMON", "logOut", LogOut.ToString());          // ログ出力開始
            CmnProc.IniFile.WriteValue("COMMON", "realTimeShow", RealTimeShow.ToString());
            CmnProc.IniFile.WriteValue("COMMON", "fontFamily", FontFamily);
            CmnProc.IniFile.WriteValue("COMMON", "DigitalStyle", DigitalStyle.ToString());
            CmnProc.IniFile.WriteValue("COMMON", "FontHevy", FontHevy.ToString());                               // Defult FontHevy
            CmnProc.IniFile.WriteValue("COMMON", "fontItalic", fontItalic.ToString());
            CmnProc.IniFile.WriteValue("COMMON", "LeftMarjin", LeftMarjin.ToString());
            CmnProc.IniFile.WriteValue("COMMON", "TopMarjin", TopMarjin.ToString());
            CmnProc.IniFile.WriteValue("COMMON", "RightMarjin", RightMarjin.ToString());
            CmnProc.IniFile.WriteValue("COMMON", "BottomMarjin", BottomMarjin.ToString());
            CmnProc.IniFile.WriteValue("COMMON", "TimeHAlignment", TimeHAlignment.ToString());
            CmnProc.IniFile.WriteValue("COMMON", "LeftMarJinYmd", LeftMarjinYmd.ToString());
            CmnProc.IniFile.WriteValue("COMMON", "TopMarJinYmd", TopMarjinYmd.ToString());
            CmnProc.IniFile.WriteValue("COMMON", "RightMarJinYmd", RightMarjinYmd.ToString());
            CmnProc.IniFile.WriteValue("COMMON", "BottomMarJinYmd", BottomMarjinYmd.ToString());
            CmnProc.IniFile.WriteValue("COMMON", "YmdFontSizeRate", YmdFontSizeRate.ToString());
            CmnProc.IniFile.WriteValue("COMMON", "YmdHAlignment", YmdHAlignment.ToString());     // 年月日表示CanvasAlignment
            CmnProc.IniFile.WriteBoolValue("COMMON", "FontShadow", FontShadow);                 //フォントに影をつける
            CmnProc.IniFile.WriteValue("COMMON", "ShadowMargin", ShadowMargin.ToString());     // フォント影の大きさ
            CmnProc.IniFile.WriteValue("COMMON", "ShadowColor", ShadowColor);         // 影色
            CmnProc.IniFile.WriteValue("COMMON", "ShadowColorVal", ShadowColorVal);              // 影色ARGB値(ユーザ用)
            CmnProc.IniFile.WriteBoolValue("COMMON", "IsOutline", IsOutline);                    // 輪郭
            CmnProc.IniFile.WriteValue("COMMON", "topMost", TopMost.ToString());
            CmnProc.IniFile.WriteValue("COMMON", "timeColor", timeColor.ToString());             // 警告中に色変え
            CmnProc.IniFile.WriteBoolValue("COMMON", "SyukujituHinomaru", SyukujituHinomaru);
            CmnProc.IniFile.WriteBoolValue("COMMON", "UseShortcutKeys", UseShortcutKeys);
            CmnProc.IniFile.WriteIntValue("COMMON", "CountryLanguage", CountryLanguage);
            CmnProc.IniFile.WriteIntValue("COMMON", "WeekdayCulture", WeekdayCulture);
            CmnProc.IniFile.WriteIntValue("COMMON", "YmdFormat", YmdFormat);
            CmnProc.IniFile.WriteValue("COMMON", "YmdFormatStr", YmdFormatStr);

            // HotKey
            CmnProc.IniFile.WriteHexValue("COMMON", "miniKey", keyMini, 2);                       // ウィンドウ最小化キー
            CmnProc.IniFile.WriteHexValue("COMMON", "resKey", keyRes, 2);                         // ウィンドウ初期値キー
            CmnProc.IniFile.WriteHexValue("COMMON", "almStopKey", KeyAlmStop, 2);                 // アラームストップキー
            CmnProc.IniFile.WriteHexValue("COMMON", "configKey", keyConfig, 2);                   // 設定ウィンドウ起動キー
            CmnProc.IniFile.WriteHexValue("COMMON", "lockKey", keyLock, 2);                       // キー操作できないウィンドウ解除キー
            CmnProc.IniFile.WriteHexValue("COMMON", "exitKey", keyExit, 2);                        // アプリケーションキー終了キー
            CmnProc.IniFile.WriteHexValue("COMMON", "keyDefault", keyDefault, 2);                 // ウィンドウサイズ保存キー
            CmnProc.IniFile.WriteHexValue("COMMON", "keyDefault2", keyDefault2, 2);               // ウィンドウサイズ保存2キー
            CmnProc.IniFile.WriteHexValue("COMMON", "KeyStamp", KeyStamp, 2);                     // 配置時刻保存キー
            CmnProc.IniFile.WriteHexValue("COMMON", "KeyQuickTimer", KeyQuickTimer, 2);           // クイックタイマーキー
            CmnProc.IniFile.WriteValue("COMMON", "ForcusControl", ForcusControl.ToString());      // フォーカス位置

            // その他
            if (mainWindow.WindowState != WindowState.Minimized && mainWindow.WindowState != WindowState.Maximized)
            {
                // Minimized and maximized geometry is skipped. A negative Left or Top, as on a
                // monitor placed left of or above the primary, is not written either, so the file
                // keeps the previous position.
                if (mainWindow.Left >= 0)
                    CmnProc.IniFile.WriteValue("COMMON", "wXPos", string.Format("{0}", mainWindow.Left));
                if (mainWindow.Top >= 0)
                    CmnProc.IniFile.WriteValue("COMMON", "wYPos", string.Format("{0}", mainWindow.Top));

                // Sizes are written as the window's doubles, such as "268.5", which is why
                // LoadCommonData reads them with ReadDoubleValue.
                if (mainWindow.Width >= 0)
                    CmnProc.IniFile.WriteValue("COMMON", "Width", string.Format("{0}", mainWindow.Width));
                if (mainWindow.Height >= 0)
                    CmnProc.IniFile.WriteValue("COMMON", "Height", string.Format("{0}", mainWindow.Height));
            }

            // Written from the private fields, which are the same values the public properties
            // wrap.
            CmnProc.IniFile.WriteValue("COMMON", "virtualHourSec", string.Format("{0}", virtualHourSec));
            CmnProc.IniFile.WriteValue("COMMON", "correctionSec", string.Format("{0}", correctionSec));
            CmnProc.IniFile.WriteValue("COMMON", "transparency", string.Format("{0}", transparency));

            // The timer limits are written without checks, so whatever a caller assigned is what
            // the next load sees.
            CmnProc.IniFile.WriteValue("COMMON", "maxTimerHour", string.Format("{0}", MaxTimerHour));
            CmnProc.IniFile.WriteValue("COMMON", "maxTimerMin", string.Format("{0}", MaxTimerMin));
            CmnProc.IniFile.WriteValue("COMMON", "maxTimerSec", string.Format("{0}", MaxTimerSec));
            CmnProc.IniFile.WriteValue("COMMON", "maxTimerEnd", string.Format("{0}", MaxTimerEnd));

            // データのみ保存
            CmnProc.IniFile.WriteValue("COMMON", "almPageMax", string.Format("{0}", AlmPageMax));
            // Negative pages are written as 0, matching the clamp on load.
            CmnProc.IniFile.WriteValue("COMMON", "selectAlmPage", string.Format("{0}", SelectPage < 0 ? 0 : SelectPage));
            
            CmnProc.IniFile.WriteValue("COMMON", "logViewer", logViewer);                       // ログを見るエディタ指定
            CmnProc.IniFile.WriteIntValue("COMMON", "LogLineMax", LogLineMax);                   // 最大行数の変更
            CmnProc.IniFile.WriteValue("COMMON", "YmdDisp", YmdDisp.ToString());
            CmnProc.IniFile.WriteValue("COMMON", "SecDisp", SecDisp.ToString());
            CmnProc.IniFile.WriteValue("COMMON", "SecSizeNormal", SecSizeNormal.ToString());
            CmnProc.IniFile.WriteValue("COMMON", "SecFontSizeRate", SecFontSizeRate.ToString());
            // Writes the backing field, which holds the same value as GainProgress.
            CmnProc.IniFile.WriteValue("COMMON", "gainProgress", gainProgress.ToString());
            // Uses the same eight-digit layout that LoadCommonData slices by position. A default
            // DateTime is written as year 1 and reads back as the same value.
            CmnProc.IniFile.WriteValue("COMMON", "VacationDate", VacationDateStart.ToString("yyyyMMdd"));
            CmnProc.IniFile.WriteValue("COMMON", "VacationDateEnd", VacationDateEnd.ToString("yyyyMMdd"));
            CmnProc.IniFile.WriteIntValue("COMMON", "VacationOperation", VacationOperation);
            // HD
            CmnProc.IniFile.WriteBoolValue("COMMON", "IsHDMode", IsHDMode);
        }

        /// <summary>
        /// Stores the current normal-state geometry as preset 1 when index is 0, and as preset 2
        /// for any other index, then calls SaveINI. Nothing happens while the window is minimized
        /// or maximized. Each value is truncated to int, so a Left of 120.7 gives 120.
        /// </summary>
        public void SaveDefaultSize(int index)
        {
            if (mainWindow.WindowState != WindowState.Minimized && mainWindow.WindowState != WindowState.Maximized)
            {

                if (index == 0)
                {
                    // A negative coordinate or size leaves the previous preset value in place.
                    // That old value is still rewritten to the file below.
                    if (mainWindow.Left >= 0) DefaultXPos = (int)mainWindow.Left;
                    if (mainWindow.Top >= 0) DefaultYPos = (int)mainWindow.Top;
                    if (mainWindow.Width >= 0) DefaultWidth = (int)mainWindow.Width;
                    if (mainWindow.Height >= 0) DefaultHeight = (int)mainWindow.Height;

                    CmnProc.IniFile.WriteValue("COMMON", "defaultXPos", string.Format("{0}", DefaultXPos));
                    CmnProc.IniFile.WriteValue("COMMON", "defaultYPos", string.Format("{0}", DefaultYPos));
                    CmnProc.IniFile.WriteValue("COMMON", "defaultWidth", string.Format("{0}", DefaultWidth));
                    CmnProc.IniFile.WriteValue("COMMON", "defaultHeight", string.Format("{0}", DefaultHeight));
                }
                else
                {
                    if (mainWindow.Left >= 0) DefaultXPos2 = (int)mainWindow.Left;
                    if (mainWindow.Top >= 0) DefaultYPos2 = (int)mainWindow.Top;
                    if (mainWindow.Width >= 0) DefaultWidth2 = (int)mainWindow.Width;
                    if (mainWindow.Height >= 0) DefaultHeight2 = (int)mainWindow.Height;

                    CmnProc.IniFile.WriteValue("COMMON", "defaultXPos2", string.Format("{0}", DefaultXPos2));
                    CmnProc.IniFile.WriteValue("COMMON", "defaultYPos2", string.Format("{0}", DefaultYPos2));
                    CmnProc.IniFile.WriteValue("COMMON", "defaultWidth2", string.Format("{0}", DefaultWidth2));
                    CmnProc.IniFile.WriteValue("COMMON", "defaultHeight2", string.Format("{0}", DefaultHeight2));
                }
                // Runs once after all four writes of the chosen preset; both branches reach it.
                CmnProc.IniFile.SaveINI();
            }
        }

        // 個別ウィンドウサイズ保存
        public int DefaultXPos { get; set; } = 0;
        /// <summary>
        /// LoadCommonData reads these preset values with defaults of 0, 0, 268 and 138 for each
        /// preset, so the zero initializers are overwritten.
        /// </summary>
        public int DefaultYPos { get; set; } = 0;
        public int DefaultWidth { get; set; } = 0;
        public int DefaultHeight { get; set; } = 0;

        public int DefaultXPos2 { get; set; } = 0;
        public int DefaultYPos2 { get; set; } = 0;
        public int DefaultWidth2 { get; set; } = 0;
        public int DefaultHeight2 { get; set; } = 0;

        /// <summary>
        /// Hotkey codes for the KeyStamp and KeyQuickTimer INI keys, read and written as hex like
        /// the private key fields.
        /// </summary>
        public int KeyStamp { get; set; } = 0;
        public int KeyQuickTimer { get; set; } = 0;

        // カレンダー休暇
        public DateTime VacationDateStart { get; set; }
        /// <summary>
        /// DateTime is a value type, so when no VacationDate is stored, both start and end hold
        /// DateTime's default value.
        /// </summary>
        public DateTime VacationDateEnd { get; set; }
        public int VacationOperation { get; set; } = 0;

        // 表示設定
        public Visibility IniDisp { get; set; } = Visibility.Collapsed;         //ini情報表示
        /// <summary>
        /// ScreenInfoDisp loads with a default of true and IniDisp with false; both are mapped from
        /// bools in the INI.
        /// </summary>
        public Visibility ScreenInfoDisp { get; set; } = Visibility.Visible;    //情報表示
        public bool YmdDisp { get; set; } = false;                  //年月日表示
        public bool SecDisp { get; set; } = false;                  //秒表示

        /// <summary>
        /// Also decides the load default for SecFontSizeRate, which is why it is read first.
        /// </summary>
        public bool SecSizeNormal { get; set; } = false;               //秒表示サイズ
        public double SecFontSizeRate { get; set; } = 0.5;               //秒表示フォントサイズ

        /// <summary>
        /// Backing field for GainProgress. SaveCommonData writes this field directly.
        /// </summary>
        private bool gainProgress = false;             //四捨五入で時刻表示
        public bool GainProgress
        {
            get => gainProgress; set => gainProgress = value;
        }

        // 環境判定
        public bool IsHDMode { get; set; } = false;           // HD

    }
}
