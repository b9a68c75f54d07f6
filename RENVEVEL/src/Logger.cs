/*
 * Appends timestamped lines to a log file, with helpers that report the caller's source file and
 * line. Callers pass Logger.__FILE__ and Logger.__LINE__, which read the calling frame's debug
 * information, into LogWrite. LogWrite fills the {n} placeholders, prefixes date, time, file and
 * line, and appends the result to LogFile. Init switches logging and file-name output for all
 * callers through static fields.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace RENVEVEL
{
    class Logger
    {
        static bool logOut = true;
        /// <summary>
        /// Fixed from the working directory at the moment the type is first used. LogFile can
        /// replace it.
        /// </summary>
        static string logFile = Environment.CurrentDirectory + @"\VTS.log";
        /// <summary>
        /// Starts true, but Init sets it to false unless told otherwise.
        /// </summary>
        public static bool logOutPutFileName { get; set; } = true;

        /// <summary>
        /// 行番号取得用プロパティ
        /// </summary>
        public static int __LINE__
        {
            get
            {
                // Frame 1 is the method reading this property. Without debug symbols the line
                // number is 0.
                StackFrame sf = new StackFrame(1, true);
                int curLineNum = 0;

                curLineNum += sf.GetFileLineNumber();
                return curLineNum;
            }
        }

        /// <summary>
        /// ファイル名(フルパス)取得用プロパティ
        /// </summary>
        public static string __FILE__
        {
            get
            {
                // GetFileName returns null without debug symbols, and that becomes an empty
                // string.
                StackFrame sf = new StackFrame(1, true);
                string curFilePath = sf.GetFileName();
                string curFilePathClone = string.Copy(string.IsNullOrEmpty(curFilePath) ? "" : curFilePath);
                return string.IsNullOrEmpty(curFilePathClone) ? "" : curFilePathClone;
            }
        }
        /// <summary>
        /// 開始宣言。
        /// </summary>
        /// <param name="logOutput"></param>
        static public void Init(bool logOutput, bool outPutFilenNme = false)
        {
            logOut = logOutput;
            logOutPutFileName = outPutFilenNme;
        }

        /// <summary>
        /// ログファイルのパスを取得、設定する
        /// </summary>
        public static string LogFile { get => logFile; set => logFile = value; }

        /// <summary>
        /// 呼び出しによりトレース出力。
        /// </summary>
        /// <param name="line"></param>
        static public void LogWrite(string fileName, int line, string format, params object[] args)
        {
            if (logOut == false)
            {
                return;
            }

            try
            {
                for (int i = 0; i < args.Length; i++)
                {
                    // Placeholders are replaced by plain text substitution, not string.Format.
                    // "{0}" becomes the argument's text, a null argument leaves its placeholder in
                    // place, and "{0:X}" is not touched.
                    if (args[i] != null) format = format.Replace("{" + i + "}", args[i].ToString());
                }

                format += Environment.NewLine;

                DateTime dt = DateTime.Now;
                if (logOutPutFileName == false)
                {
                    // With the name blanked, the line shows only "(42):" after the time.
                    fileName = "";
                }
                // Fields are tab-separated: date, time with milliseconds, then file(line): and the
                // message.
                string message = dt.ToString("yyyy/MM/dd\tHH:mm:ss.fff\t") + fileName + "(" + line + "):\t" + format;
                // Each call opens, appends and closes the file. A failure is passed to LogDebug
                // instead of being thrown.
                File.AppendAllText(logFile, message);
            }
            catch
            {
                LogDebug(fileName, line, format, args);
            }
        }

        /// <summary>
        /// ファイル名指定でログをだす
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="line"></param>
        /// <param name="format"></param>
        /// <param name="args"></param>
        public static void LogWriteByFileName(string fileName, int line, string format, params object[] args)
        {
            if (logOut == false)
            {
                return;
            }

            try
            {
                for (int i = 0; i < args.Length; i++)
                {
                    if (args[i] != null) format = format.Replace("{" + i + "}", args[i].ToString());
                }

                format += Environment.NewLine;

                DateTime dt = DateTime.Now;
                // Unlike LogWrite, the file name is always included, whatever logOutPutFileName
                // says.
                string message = dt.ToString("yyyy/MM/dd\tHH:mm:ss.fff\t") + fileName + "(" + line + "):\t" + format;
                File.AppendAllText(logFile, message);
            }
            catch
            {
                LogDebug(fileName, line, format, args);
            }
        }

        /// <summary>
        /// Has no statements, so calling it has no effect.
        /// </summary>
        static public void LogDebug(string fileName = "", int line = 0, string format = "", params object[] args)
        {
        }

    }
}
