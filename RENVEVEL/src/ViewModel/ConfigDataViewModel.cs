/*
 * Loads all alarm configuration when it is constructed and writes it back on request. The
 * constructor registers itself on the main window and creates the common data. When the stored
 * version is 0 or below 2.7, it backs up the INI file and marks the data for upgrade. It then
 * builds one ConfigAlarmPage per page. The Save methods persist either the common data with
 * startup registration, a page header with one alarm, or a page header with all its alarms.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using VtsApp;
using System.Windows;

// データの役割
// INIの読み出し書き込み

namespace RENVEVEL.ViewModel
{
    public class ConfigDataViewModel : ObservableCollection<ConfigAlarmPage> {
        public ConfigDataViewModel(MainWindow mainWindow) {
            MainWindow = mainWindow;
            // プロパティはでセットされて、以降はここから呼び出す
            MainWindow.ConfigVM = this;

            CommonData = new ConfigCommonData(mainWindow);
            AlarmPage = new ObservableCollection<ConfigAlarmPage>();

            double version = CmnProc.toDouble(CommonData.Version, true);

            //バージョンのチェック　(1.09からはVersionありで、個別設定は別に持つ）
            // バージョンわ無し || 2.6
            // プロパティ変わった場合にはここを更新する
            int versionState = (version == 0) ? 2 : 0;
            // Traced values: version 0 gives versionState 2 and isOldVersion false. Version 2.6
            // gives state 0 and isOldVersion true. Version 2.7 or higher skips both the backup and
            // the final save.
            bool isOldVersion = (versionState == 0) && !(version >= 2.7);

            if (versionState == 2 || isOldVersion) {
                //念のためタグを追加する前にバックアップ
                var fi = new FileInfo(CmnProc.VtsIniPath);
                if (fi.Length > 0) {
                    // The backup name carries a timestamp to the second. File.Copy does not
                    // overwrite, so an existing file of the same name makes it throw. An empty INI
                    // file is not copied.
                    var bakpath = CmnProc.VtsIniPath + DateTime.Now.ToString("_yyyyMMdd HHmmss") + ".bak";
                    File.Copy(CmnProc.VtsIniPath, bakpath);
                }
            }

            for (int page = 0; page<CommonData.AlmPageMax; page++) {
                // Pages take the version state so each can upgrade its own entries while Version
                // still holds the old one; the common data (version 2.7) is saved after them.
                AlarmPage.Add(new ConfigAlarmPage(MainWindow, page, versionState, isOldVersion));
            }
            if (versionState == 2 || isOldVersion) CommonData.SaveCommonData();
        }

        public ObservableCollection<ConfigAlarmPage> AlarmPage { get; set; }

        public void SaveCommonData() {
            //アラーム表示用
            CommonData.SaveCommonData();

            // The startup registration follows the flag on every save, so clearing StartUp removes
            // it.
            if (CommonData.StartUp) {
                CmnProc.RegistStartup();
            } else {
                CmnProc.DeleteStartup();
            }
        }

        public void SavePageAlarm(int page,string key) {
            //アラーム表示用
            AlarmPage[page].SaveAlmHeader(page,false);
            // The key must match an alarm on this page, because FirstOrDefault gives null when
            // nothing matches.
            ConfigAlarmData data = AlarmPage[page].AlarmData.Where(a => a.Key == key).FirstOrDefault();
            // The page index is assigned to the found alarm before it is saved.
            data.Page = page;
            data.SaveALM(false);
        }

        public void SavePage(int page) {
            //アラーム表示用
            AlarmPage[page].SaveAlmHeader(page,false);
            int order = 0;
            foreach (var data in AlarmPage[page].AlarmData) {
                data.SaveALM(false);
                order++;
            }
        }

        public MainWindow MainWindow { get; set; }
        //共通項目
        public ConfigCommonData CommonData { get; set; }
    }
}
