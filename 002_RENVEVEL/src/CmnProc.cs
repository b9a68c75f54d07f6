using System;
using System.IO;

namespace RENVEVEL
{
    /// <summary>
    /// 共通処理 (WPFを使わない部分)
    /// </summary>
    public static partial class CmnProc
    {
        /// <summary>VTSのフォルダ (末尾に区切り文字あり)。Utilities.Loggerの初期化が読むので最初に設定する</summary>
        public static string VtsPath { get; set; } = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>設定ファイル (VTSと同じフォルダ)</summary>
        public static string VtsIniPath { get; set; } = Path.Combine(VtsPath, "VTS.ini");
        /// <summary>設定ファイル操作</summary>
        public static Utilities.IniFileOperation IniFile { get; set; } = new Utilities.IniFileOperation(VtsIniPath);
        /// <summary>アラーム履歴ファイル</summary>
        public static string AlarmHistoryFile { get; set; } = Path.Combine(VtsPath, "AlarmHistory.txt");

        /// <summary>
        /// 文字列を整数に変換する
        /// </summary>
        /// <param name="str">文字列</param>
        /// <param name="isZero">true:変換できない場合は0を返す false:例外を投げる</param>
        public static int toInt(string str, bool isZero)
        {
            if (int.TryParse(str, out int val)) return val;
            return isZero ? 0 : int.Parse(str);
        }

        /// <summary>
        /// 文字列を実数に変換する
        /// </summary>
        /// <param name="str">文字列</param>
        /// <param name="isZero">true:変換できない場合は0を返す false:例外を投げる</param>
        public static double toDouble(string str, bool isZero)
        {
            if (double.TryParse(str, out double val)) return val;
            return isZero ? 0 : double.Parse(str);
        }

        /// <summary>
        /// 数字だけの文字列か
        /// </summary>
        /// <param name="str">文字列</param>
        /// <param name="isEmpty">空文字列の場合の戻り値</param>
        public static bool IsDigitValue(string str, bool isEmpty)
        {
            if (string.IsNullOrEmpty(str)) return isEmpty;
            foreach (char c in str)
            {
                if (c < '0' || c > '9') return false;
            }
            return true;
        }

        /// <summary>
        /// 16進数の文字だけの文字列か
        /// </summary>
        public static bool IsHexValue(string str)
        {
            if (string.IsNullOrEmpty(str)) return false;
            foreach (char c in str)
            {
                if (!Uri.IsHexDigit(c)) return false;
            }
            return true;
        }
    }
}
