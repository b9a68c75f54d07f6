/*
 * Checks a remote text page of key=value lines for a newer version and acts on the result.
 * ReadVersionPage reads the page from the [COMMON] VersionCheckUrl setting and works out a
 * download page, and both CheckVersionVector and CheckVersionBlog start from it and use
 * IsLatestVersion to compare the page's version with Version. The Vector path downloads the
 * installer into a new temp folder, starts Update.exe with it and shuts the application down. The
 * Blog path only offers to open the download page. Failures are logged and passed to UpdateFailed,
 * which can open the page through OpenPage.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Windows;

namespace RENVEVEL
{
    /// <summary>
    /// 共通処理 (バージョンチェック)
    /// 最新バージョンのページのアドレスは設定ファイルの [COMMON] VersionCheckUrl (例 http://127.0.0.1:8765/version.txt)。
    /// ページはUTF-8のテキストで、1行に「キー=値」(空行・知らないキーは無視、URLは絶対アドレス):
    ///   version=2.8                                   最新バージョン
    ///   installer=http://127.0.0.1:8765/VTS_Setup.cmd アップデートでダウンロードして実行するインストーラ
    ///   download=http://127.0.0.1:8765/               ダウンロードページ (なければページと同じフォルダ)
    /// </summary>
    public static partial class CmnProc
    {
        /// <summary>最新バージョンのページのアドレスを持つ [COMMON] のキー</summary>
        public const string VersionCheckUrlKey = "VersionCheckUrl";

        /// <summary>
        /// 最新バージョンのページを読む (Vector)。新しいバージョンがあればアップデートするか聞く
        /// はいでインストーラをダウンロードし、Update.exeに インストーラ・VTS・ダウンロードしたフォルダ を渡して起動し、VTSを終了する
        /// </summary>
        /// <param name="isLatestMsg">true:最新バージョンの場合もメッセージを出す</param>
        /// <returns>false:ページを読めない (アドレスなしを含む) か、インストーラの記載がない</returns>
        public static bool CheckVersionVector(bool isLatestMsg)
        {
            // A null page means the address is unusable, the download failed, or there is no
            // acceptable version line. downloadPage is still set whenever the address parsed.
            Dictionary<string, string> page = ReadVersionPage(out string downloadPage);
            if (page == null) return false;
            // Returning true here means the check itself worked, even though nothing is updated.
            if (IsLatestVersion(page, isLatestMsg)) return true;
            // Without an installer entry there is nothing to run, so this returns failure instead
            // of offering the download page.
            if (!page.TryGetValue("installer", out string installer)) return false;

            // Answering No still counts as a successful check. page["version"] can be indexed
            // because ReadVersionPage only returns pages that contain it.
            if (MessageBox.Show("VTS Ver" + page["version"] + " " + Country.GetWord("が見つかりました\r\nアップデートしますか？"), "VTS", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes) return true;
            try
            {
                // The folder name carries a yyyyMMddHHmmss stamp, so each attempt gets its own
                // folder under the temp path.
                string dir = Path.Combine(Path.GetTempPath(), "VTS_Update_" + DateTime.Now.ToString("yyyyMMddHHmmss"));
                // The installer keeps the file name from its URL path, so a URL ending in
                // /VTS_Setup.cmd is saved as VTS_Setup.cmd inside dir. A relative installer value
                // makes new Uri throw, and control goes to the catch.
                string setup = Path.Combine(dir, Path.GetFileName(new Uri(installer).LocalPath));
                Directory.CreateDirectory(dir);
                // The download is synchronous, so Update.exe is only started once the installer
                // file exists.
                using (var wc = new WebClient()) wc.DownloadFile(installer, setup);

                // Update.exe インストーラ VTS 削除するフォルダ (パスは""で囲む。末尾に\のないパスのみ渡す)
                string vts = Process.GetCurrentProcess().MainModule.FileName;
                // Each path is quoted so that spaces survive. None of the three ends in a
                // backslash, which would otherwise escape the closing quote.
                Process.Start(Path.Combine(VtsPath, "Update.exe"), "\"" + setup + "\" \"" + vts + "\" \"" + dir + "\"");
            }
            catch (Exception ex)
            {
                // A failure in folder creation, download or launch is logged, and the user is
                // offered the download page instead.
                Utilities.Logger.LogWrite(Utilities.Logger.__FILE__, Utilities.Logger.__LINE__, "CheckVersionVector Error {0}", ex.Message);
                UpdateFailed(downloadPage);
                return true;
            }
            // Shutdown only runs when every step in the try block succeeded.
            mainWnd.App.Shutdown();
            return true;
        }

        /// <summary>
        /// 最新バージョンのページを読む (Blog)。新しいバージョンがあればダウンロードページを開くか聞く
        /// 読めない場合は失敗を知らせ、ダウンロードページを開くか聞く
        /// </summary>
        /// <param name="isLatestMsg">true:最新バージョンの場合もメッセージを出す</param>
        /// <returns>false:ページを読めない (アドレスなしを含む)</returns>
        public static bool CheckVersionBlog(bool isLatestMsg)
        {
            Dictionary<string, string> page = ReadVersionPage(out string downloadPage);
            if (page == null)
            {
                // Unlike the Vector path, this path reports an unreadable page to the user.
                // downloadPage is null when the setting was not an absolute URI, and UpdateFailed
                // then only warns.
                UpdateFailed(downloadPage);
                return false;
            }
            // The && order matters: the prompt only appears when IsLatestVersion returned false,
            // and IsLatestVersion may already have shown the up-to-date message.
            if (!IsLatestVersion(page, isLatestMsg)
                && MessageBox.Show("VTS Ver" + page["version"] + " " + Country.GetWord("が見つかりました\r\nダウンロードページを開きますか？"), "VTS", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                OpenPage(downloadPage);
            }
            return true;
        }

        /// <summary>
        /// 最新バージョンのページを読む
        /// </summary>
        /// <param name="downloadPage">ダウンロードページ (ページの download、なければページと同じフォルダ。アドレスなしはnull)</param>
        /// <returns>キーと値。アドレスなし・読めない・versionが数字と.でない場合はnull</returns>
        private static Dictionary<string, string> ReadVersionPage(out string downloadPage)
        {
            // Cleared first so that every early return leaves the out value defined.
            downloadPage = null;
            // A blank or relative setting fails TryCreate and returns null without any network
            // access.
            if (!Uri.TryCreate(IniFile.ReadValue("COMMON", VersionCheckUrlKey, "").Trim(), UriKind.Absolute, out Uri uri)) return null;
            // Resolving "./" against the page URL drops the file name, so …/dir/version.txt
            // becomes …/dir/, the default download page.
            downloadPage = new Uri(uri, "./").AbsoluteUri;
            try
            {
                var page = new Dictionary<string, string>();
                using (var wc = new WebClient { Encoding = Encoding.UTF8 })
                {
                    // Splitting only on \n leaves a trailing \r on CRLF lines, and the Trim calls
                    // below remove it.
                    foreach (string line in wc.DownloadString(uri).Split('\n'))
                    {
                        int i = line.IndexOf('=');
                        // i must be positive, so lines without '=' or starting with '=' are
                        // skipped. Only the first '=' splits the line, so a value may contain more
                        // '=' signs, and a repeated key keeps its last value.
                        if (i > 0) page[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim();
                    }
                }
                // A download entry replaces the folder default exactly as written.
                if (page.TryGetValue("download", out string download)) downloadPage = download;
                // The page is only returned when version exists and CompareVersion against "0"
                // gives a non-null result.
                return page.TryGetValue("version", out string version) && CompareVersion(version, "0") != null ? page : null;
            }
            catch (Exception ex)
            {
                // Download and decoding errors are logged and return null. downloadPage keeps
                // whatever value was set before the failure.
                Utilities.Logger.LogWrite(Utilities.Logger.__FILE__, Utilities.Logger.__LINE__, "ReadVersionPage Error {0}", ex.Message);
                return null;
            }
        }

        /// <summary>
        /// ページのバージョンがVTSより新しくなければtrue (isLatestMsgなら最新バージョンですを表示)
        /// </summary>
        private static bool IsLatestVersion(Dictionary<string, string> page, bool isLatestMsg)
        {
            // Only a strictly greater page version counts as newer. An equal or older one, for
            // example page 2.7 against Version 2.7, goes to the latest branch.
            if (CompareVersion(page["version"], Version) > 0) return false;
            if (isLatestMsg) MessageBox.Show(Country.GetWord("最新バージョンです"), "VTS", MessageBoxButton.OK, MessageBoxImage.Information);
            return true;
        }

        /// <summary>
        /// アップデートの失敗を知らせ、ダウンロードページを開くか聞く (ページが分からなければ知らせるだけ)
        /// </summary>
        private static void UpdateFailed(string downloadPage)
        {
            string msg = Country.GetWord("アップデートに失敗しました\r\nダウンロードページを開きますか？");
            // Without a page to offer, only the text before the first \r is shown, which is the
            // failure sentence on its own.
            if (downloadPage == null)
                MessageBox.Show(msg.Split('\r')[0], "VTS", MessageBoxButton.OK, MessageBoxImage.Warning);
            else if (MessageBox.Show(msg, "VTS", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                OpenPage(downloadPage);
        }

        /// <summary>
        /// ページをブラウザで開く
        /// </summary>
        private static void OpenPage(string url)
        {
            try
            {
                // Errors are only logged, so a failed launch never reaches the caller.
                Process.Start(url);
            }
            catch (Exception ex)
            {
                Utilities.Logger.LogWrite(Utilities.Logger.__FILE__, Utilities.Logger.__LINE__, "OpenPage Error {0}", ex.Message);
            }
        }
    }
}
