/*
 * Nested holder types for the settings dialog. TabInfo describes one tab: its index, header,
 * ordering, flags, TabItem and ListBox. NormalItemInfo groups the labels, text boxes, buttons and
 * check box of one row with that row's alarm collection. ComboYearMonth builds a ComboBox that
 * already holds its four choices.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting.Activation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.ComponentModel;

namespace RENVEVEL
{
    public partial class ConfigDlg : Window, INotifyPropertyChanged {

        #region クラス
        /// <summary>
        /// TabInfo only holds data. Tab and ListData start null and must be assigned before use. A
        /// new instance is enabled and visible, with Tag and Order set to 0.
        /// </summary>
        public class TabInfo {

            //インデック
            public int Index { get; set; }
            //ヘッダー文字
            public string Header { get; set; } = string.Empty;
            //タグ名（冗長）
            public string Name { get; set; } = string.Empty;
            //　非通常：1、通常:0
            public int Tag { get; set; } = 0;
            //表示アイテムの並べ順番
            public int Order { get; set; } = 0;
            //タブコントロールアイテム
            public TabItem Tab { get; set; } = null;
            //中身のリストボックスアイテム
            public ListBox ListData { get; set; } = null;
            //Enable状態
            public bool IsEnable { get; set; } = true;
            //表示非表示
            public bool IsVisibility { get; set; } = true;
        }
        public class NormalItemInfo {
            public Label LblCalendar { get; set; }
            public TextBox TxtNormalName { get; set; }
            public Button BtnNormalEnable { get; set; }
            public Button BtnNormalType { get; set; }
            public TextBox TxtNormalHour { get; set; }
            public Label LblColon { get; set; }
            public TextBox TxtNormalMin { get; set; }
            public CheckBox ChkSnooze { get; set; }
            /// <summary>
            /// Each NormalItemInfo creates its own empty collection, so rows never share an alarm
            /// list.
            /// </summary>
            public ObservableCollection<ConfigAlarmData> AlarmListNormal = new ObservableCollection<ConfigAlarmData>();
        }

        public class ComboYearMonth {
            public ComboBox comboYearMonth;

            /// <summary>
            /// The constructor is public, so the settings code can create the combo for an alarm row.
            /// </summary>
            public ComboYearMonth() {
                // The items are added in a fixed order, so SelectedIndex 0 is the 今年 entry and 3
                // is the 月末 entry. Index 0 is preselected, so a new combo never starts with no
                // selection.
                comboYearMonth = new ComboBox();
                comboYearMonth.Items.Add(Country.GetWord("今年"));
                comboYearMonth.Items.Add(Country.GetWord("毎年"));
                comboYearMonth.Items.Add(Country.GetWord("毎月"));
                comboYearMonth.Items.Add(Country.GetWord("月末"));
                comboYearMonth.SelectedIndex = 0;
            }
        }
        #endregion


    }
}
