/*
 * Appends timestamped, formatted lines to a single log file, and when the file reaches LogLineMax
 * lines it moves it aside and zips it on a background task. The __LINE__ and __FILE__ properties
 * read the caller's stack frame, so call sites can pass their own source position. Init sets the
 * on/off switch, the file-name column and the line limit, and each successful write then checks
 * whether compression is due.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Threading;
using System.Threading.Tasks;
using RENVEVEL;

namespace Utilities
{
    class Logger
    {
        public static int __LINE__ {
            get {
                // Frame 1 is the method that reads this property; without debug symbols, the line
                // number is 0.
                StackFrame st = new StackFrame(1, true);
                int l = 0;
                l += st.GetFileLineNumber();
                return l;
            }
        }


        public static string __FILE__ {
          get {
            StackFrame st = new StackFrame(1, true);
            string fullPath = st.GetFileName();
            // GetFileName returns null when there are no debug symbols, and this is turned into an
            // empty string.
            string path = String.Copy((fullPath == null) ? "" : fullPath);
            return (path == null) ? "" : path;
          }
        }

        private static bool logOut = true;
        /// <summary>
        /// The log file is placed in the directory of CmnProc.VtsPath.
        /// </summary>
        public static string LogFile { get; set; } = Path.GetDirectoryName(CmnProc.VtsPath) + @"\VTS.log";
        public static bool logOutPutFileName { get; set; } = true;
        public static int LogLineMax { get; set; }
        public static bool IsAutoCompress { get; set; } = true;
        /// <summary>
        /// It is set to 1 by Interlocked.Exchange and set back to 0 when the compression task ends,
        /// whether the task succeeds or fails.
        /// </summary>
        private static int isCompressing = 0; // 圧縮タスクを二重に起動しない

        public static void Init(bool logOutput, bool outPutFilenNme = false, int logLineMax = 20000)
        {
            logOut = logOutput;
            logOutPutFileName = outPutFilenNme;
            LogLineMax = logLineMax;
        }

        public static void LogWrite(string fileName, int line, string format, params object[] args)
        {
            if (!logOut) return;

            try
            {
                string message = string.Format(format, args);
                message += Environment.NewLine;

                // Only the file name is blanked; the line number is still written in parentheses.
                if (!logOutPutFileName) fileName = "";

                // The fields are date, time to the millisecond, file(line) and message, with tabs
                // between them.
                string log = DateTime.Now.ToString("yyyy/MM/dd\tHH:mm:ss.fff\t") + fileName + "(" + line.ToString() + "):\t" + message;
                File.AppendAllText(LogFile, log);
                Compress();
            }
            catch
            {
                // Any exception, including a format string that does not match args, goes to
                // LogDebug and is not thrown to the caller.
                LogDebug(fileName, line, format, args);
            }
        }

        public static void LogWriteByFileName(string fileName, int line, string format, params object[] args)
        {
            // Same as LogWrite, except the file name is always written, whatever logOutPutFileName
            // is set to.
            if (!logOut) return;

            try
            {
                string message = string.Format(format, args);
                message += Environment.NewLine;

                string log = DateTime.Now.ToString("yyyy/MM/dd\tHH:mm:ss.fff\t") + fileName + "(" + line.ToString() + "):\t" + message;
                File.AppendAllText(LogFile, log);
                Compress();
            }
            catch
            {
                LogDebug(fileName, line, format, args);
            }
        }

        public static void LogDebug(string fileName = "", int line = 0, string format = "", params object[] args)
        {
        }

        public static void Compress()
        {
            // The line count reads the whole log file on every write.
            if (!IsAutoCompress) return;    //自動圧縮しない場合。

            //圧縮ログの生成チェック。
            if (File.ReadAllLines(LogFile).Length < LogLineMax) return;
            // Only the first caller to swap the flag from 0 to 1 starts a task; calls made while a
            // task is running return here.
            if (Interlocked.Exchange(ref isCompressing, 1) == 1) return;

            //出力ファイル名はたとえば、VTSLOG_202112020900.zip (ログと同じフォルダ)
            Task.Run(() => {
                // The name has minute precision, so a second compression in the same minute opens
                // the same zip in Update mode and adds another entry named VTS.log.
                string outPutFileName = Path.Combine(Path.GetDirectoryName(LogFile), "VTSLOG_" + DateTime.Now.ToString("yyyyMMddHHmm") + ".zip");
                // The log is moved aside first, so lines written while it is archived go to a new
                // log and are not lost.
                string workFile = LogFile + ".tmp";
                File.Move(LogFile, workFile);
                using (ZipArchive archive = ZipFile.Open(outPutFileName, ZipArchiveMode.Update))
                {
                    archive.CreateEntryFromFile(workFile, "VTS.log", CompressionLevel.Optimal);
                }

                // The archived copy is deleted, so the log starts again empty.
                File.Delete(workFile);
            }).ContinueWith(t => isCompressing = 0);
        }


    }
}
