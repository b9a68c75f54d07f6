/*
 * Holds one alarm set (a page) of the settings: header values read from and written to the INI
 * section ALARMnn, where nn is page+1, plus an observable list of ConfigAlarmData rows. Both
 * loading constructors call LoadALMHead first, so Page, Name, Active, SelectTabTag and
 * TabSortOrder are set before the rows are built, and each row is given this page as its owner.
 * SaveAlmHeader writes the header back to a section, and Clone builds a copy whose rows come from
 * each row's own Clone.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using VtsApp;
using static Utilities.Logger;

namespace RENVEVEL
{
    /// <summary>
    /// Model関連のクラス
    /// </summary>
    public class ConfigAlarmPage : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public int Page { get; set; } = 0;
        public string Name { get; set; } = "";
        public string SelectTabTag { get; set; } = "0";
        public int TabIndex { get; set; } = 0;
        public bool Active { get; set; } = true;

        private MainWindow mainWindow;
        public ConfigAlarmPage()
        {
            AlarmData = new ObservableCollection<ConfigAlarmData>();
        }
        /// <summary>
        /// Builds a page with a fixed number of default rows chosen by alarm type: 1 gives 30 rows,
        /// 12 gives 15, and any other value leaves AlarmData empty. The header is still read from
        /// the INI section of the given page.
        /// </summary>
        public ConfigAlarmPage(MainWindow mainWindow, int page, int mode = 0, int almType = 0)
        {
            this.mainWindow = mainWindow;
            LoadALMHead(page);
            AlarmData = new ObservableCollection<ConfigAlarmData>();

            int cnt = 0;
            try
            {
                int max = 0;
                switch (almType)
                {
                    // アラーム設定は30設定
                    case 1: max = 30; break;
                    case 12: max = 15; break; // HLは 15デフォルト
                }
                for (; cnt < max; cnt++)
                {
                    AlarmData.Add(new ConfigAlarmData(this, almType));
                }

            }
            catch (Exception ex)
            {
                // If a row constructor throws, the rows added so far stay in AlarmData, and cnt in
                // the log tells how many were built.
                LogWrite(__FILE__, __LINE__, "ConfigAlarmPage Error Page:{0} Index:{1} {2}", page, cnt, ex.Message);
            }
        }

        /// <summary>
        /// Builds the rows of a page loaded from settings: ALM_MAX_POS rows first, then one more
        /// row for each further ALMnn key found in the page's section.
        /// </summary>
        public ConfigAlarmPage(MainWindow mainWindow, int page, int mode = 0, bool isConv = false)
        {
            this.mainWindow = mainWindow;
            LoadALMHead(page);
            AlarmData = new ObservableCollection<ConfigAlarmData>();
            int cnt = 0;
            try
            {
                for (; cnt < ConfigAlarmData.ALM_MAX_POS; cnt++)
                {
                    AlarmData.Add(new ConfigAlarmData(this.mainWindow, this, page, mode, isConv));
                }

                // Here cnt equals ALM_MAX_POS, so the first extra key probed is the next number.
                // With a count of 105 and page 0, that is key ALM106 in section ALARM01. The loop
                // stops at the first missing number, so keys after a gap are not read.
                string section = string.Format("ALARM{0:00}", page + 1);
                string key = string.Format("ALM{0:00}", cnt + 1);
                while (CmnProc.IniFile.IsExistKey(section, key))
                {
                    // These extra entries are converted in the same way as the first 105.
                    this.AlarmData.Add(new ConfigAlarmData(this.mainWindow, this, page, mode, isConv));
                    cnt++;
                    key = string.Format("ALM{0:00}", cnt + 1);
                }
            }
            catch (Exception ex)
            {
                LogWrite(__FILE__, __LINE__, "ConfigAlarmPage Error Page:{0} Index:{1} {2}", page, cnt, ex.Message);
            }
        }

        /// <summary>
        /// コピー生成しないとDeepCopyにならない設計の失敗！
        /// </summary>
        /// <returns></returns>
        public ConfigAlarmPage Clone()
        {
            // The parameterless constructor is used, so the copy has no MainWindow and its
            // TabIndex stays 0. The initializer replaces the constructor's empty list with a new
            // one, which the loop fills.
            ConfigAlarmPage clone = new ConfigAlarmPage
            {
                Page = this.Page,
                Name = this.Name,
                SelectTabTag = this.SelectTabTag,
                Active = this.Active,
                TabSortOrder = this.TabSortOrder,
                AlarmData = new ObservableCollection<ConfigAlarmData>()
            };
            foreach (ConfigAlarmData alarmData in this.AlarmData)
            {
                clone.AlarmData.Add(alarmData.Clone());
            }
            return clone;
        }

        /// <summary>ViewModelを取得して直接操作可能にする </summary>
        public MainWindow MainWindow { get => mainWindow; set => mainWindow = value; }
        /// <summary>
        /// キーを指定して該当するリストのデータを返す
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public ConfigAlarmData GetAlarmData(string key)
        {
            // Returns the first row whose Key matches, or null when none does.
            return AlarmData.Where(x => x.Key == key).FirstOrDefault();
        }
        private void LoadALMHead(int page)
        {
            string defaultName = "";
            string section = "";

            // page is zero-based while section numbers start at 01. For example, page 2 reads
            // section ALARM03.
            section = string.Format("ALARM{0:00}", page + 1);

            Page = page;
            defaultName = string.Format(Country.GetWord("アラームセット") + " {0:00}", page + 1);
            // The default name is the localized word followed by the two-digit set number. It is
            // used only when the section has no name key.
            Name = CmnProc.IniFile.ReadValue(section, "name", defaultName);
            Active = CmnProc.IniFile.ReadBoolValue(section, "active", true);
            SelectTabTag = CmnProc.IniFile.ReadValue(section, "SelectTabTag", "0");

            // The default order lists each TabHeaderState value in uppercase hex, each followed by
            // a comma, so the string ends with a trailing comma.
            string reset = ((int)MainWindow.TabHeaderState.commonState).ToString("X") + ",";
            reset += ((int)MainWindow.TabHeaderState.normalState).ToString("X") + ",";
            reset += ((int)MainWindow.TabHeaderState.maijiState).ToString("X") + ",";
            reset += ((int)MainWindow.TabHeaderState.timer1State).ToString("X") + ",";
            reset += ((int)MainWindow.TabHeaderState.timer2State).ToString("X") + ",";
            reset += ((int)MainWindow.TabHeaderState.urlState).ToString("X") + ",";
            reset += ((int)MainWindow.TabHeaderState.userState).ToString("X") + ",";

            TabSortOrder = CmnProc.IniFile.ReadValue(section, "TabSortOrder", reset);

        }
        /// <summary>
        /// Writes to the section of the page argument, not of Page. The file on disk is written
        /// only when flash is true; otherwise the values wait for a later SaveINI.
        /// </summary>
        public void SaveAlmHeader(int page, bool flash = false)
        {
            string section = string.Format("ALARM{0:00}", page + 1);

            CmnProc.IniFile.WriteValue(section, "name", Name, false);
            CmnProc.IniFile.WriteValue(section, "active", Active.ToString(), false);
            CmnProc.IniFile.WriteValue(section, "SelectTabTag", SelectTabTag, false);
            CmnProc.IniFile.WriteValue(section, "TabSortOrder", TabSortOrder, false);
            // Removes the SelectTab key, so the section keeps only SelectTabTag.
            CmnProc.IniFile.DeleteKey(section, "SelectTab", false);

            if (flash) CmnProc.IniFile.SaveINI(false);
        }
        /// <summary>
        /// タブ表示順設定文字列 カンマ区切り(16進) 各タブが何番目に表示されるか MainWindow.TabHeaderState
        /// ex "0,1,2,4,8,10,8000," 共通設定,時分アラーム,毎時アラーム,タイマー１,タイマー２,URL監視,ユーザー定義
        /// </summary>
        public string TabSortOrder { get; set; }

        public ObservableCollection<ConfigAlarmData> AlarmData { get; set; }
    }
}
