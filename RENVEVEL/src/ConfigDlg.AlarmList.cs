/*
 * Event handlers and helpers of the configuration dialog that edit AlarmPageWk, the dialog's
 * working copy of alarm pages, at the page index Page. Buttons toggle a page's Active flag, an
 * entry's Enable flag and its virtual type bit. Timer entries are started or stopped by
 * StartTimer, which computes the due time from the main window's RealDateTime and writes the entry
 * into mainWindow.ConfigVM. Double clicks and the Property menu resolve an entry's Index and open
 * PropertyDlg on a clone of the page, copying the edited entry back only when the dialog returns
 * true. Context menu items depend on the visible tab and SelectedIndex, most handlers end in
 * SetDlgAlarm to redraw the controls, and each page's tab order and selected tab are restored from
 * TabSortOrder and SelectTabTag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Collections.ObjectModel;
using Utilities;
using Microsoft.Win32;
using System.Windows.Threading;

namespace RENVEVEL
{
    public partial class ConfigDlg : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Flips the current page's Active flag and mirrors it in the button label and in the
        /// enabled state of the normal, hourly and two timer grids. Toggling twice restores the
        /// original state, and SetDlgAlarm then redraws the alarm controls from the updated page.
        /// </summary>
        private void Button_ClickOn(object sender, RoutedEventArgs e)
        {
            var name = ((Button)sender).CommandParameter.ToString();

            // Active is toggled before the label and the grids read it, so all five assignments
            // below see the new value.
            AlarmPageWk[Page].Active = !AlarmPageWk[Page].Active;
            btnActive.Content = AlarmPageWk[Page].Active ? "ON" : "OFF";

            tabGridNormal.IsEnabled = AlarmPageWk[Page].Active;
            tabGridMaiji.IsEnabled = AlarmPageWk[Page].Active;
            tabGridTimer1.IsEnabled = AlarmPageWk[Page].Active;
            tabGridTimer2.IsEnabled = AlarmPageWk[Page].Active;

            SetDlgAlarm();
        }

        /// <summary>
        /// Opens the key configuration dialog modally, placed from this window's Top and Left
        /// truncated to int and sharing ConfigDlgCmnData; this handler reads nothing back after it
        /// closes.
        /// </summary>
        private void Button_ClickKeybord(object sender, RoutedEventArgs e)
        {
            var config = new KeyConfigDlg(mainWindow, ConfigDlgCmnData, (int)this.Top, (int)this.Left);
            config.ShowDialog();
        }

        /// <summary>
        /// Clears the date part of an entry: AlarmDateTime becomes DateTime.MinValue, whose year 1
        /// fails the Year &gt;= 2000 tests in this dialog, the day, hour, minute and second timer
        /// fields become "00" and the progress text becomes "00:00:00". IsModify marks the entry as
        /// changed, and OnPropertyChanged is raised only after every field is set.
        /// </summary>
        private void ClearYmdSetting(ConfigAlarmData almData)
        {
            almData.IsModify = true;
            almData.AlarmDateTime = DateTime.MinValue;
            almData.StrCalendar = "";
            almData.TooltipYMD = null;
            almData.TimerDay = "00";
            almData.TimerHour = "00";
            almData.TimerMin = "00";
            almData.TimerSec = "00";
            almData.StrCalendar = "";
            almData.ProgressStr = "00:00:00";
            almData.OnPropertyChanged();
        }

        /// <summary>
        /// Toggles Enable on the entry whose Key equals the button's command parameter; an unknown
        /// key returns without change. A non-URL entry with a past date in year 2000 or later that
        /// is not an every-type entry (CmnProc.IsEvery) prompts the user to move it forward year by
        /// year until it lies in the future; accepting forces Enable true, saves and returns early.
        /// URL entries have their date settings cleared instead.
        /// </summary>
        private void Button_ClickEnable(object sender, RoutedEventArgs e)
        {
            var name = ((Button)sender).CommandParameter.ToString();

            var almData = AlarmPageWk[Page].AlarmData.Where(x => x.Key == name).FirstOrDefault();
            if (almData == null) return;

            almData.IsModify = true;
            almData.Enable = !almData.Enable;
            if (!almData.IsURL)
            {
                if (almData.AlarmDateTime.Year >= 2000 || CmnProc.IsEvery(almData))
                {
                    // Rebuilds the stored moment from its parts, dropping fractions of a second,
                    // so the span below compares at whole-second precision.
                    var targetYmd = new DateTime(almData.AlarmDateTime.Year, almData.AlarmDateTime.Month, almData.AlarmDateTime.Day, almData.AlarmDateTime.Hour, almData.AlarmDateTime.Minute, almData.AlarmDateTime.Second);
                    var span = DateTime.Now - targetYmd;

                    // For every-type entries only the calendar day counts, so span becomes the
                    // difference between today's date and the stored date, and no prompt is shown.
                    if (CmnProc.IsEvery(almData))
                    {
                        targetYmd = targetYmd.Date;
                        span = DateTime.Now.Date - targetYmd;
                    }
                    else if(almData.AlarmDateTime.Year >= 2000)
                    {
                        // A positive span means the moment has already passed; a future date, or
                        // one exactly now, skips the prompt.
                        if (span.TotalSeconds > 0 && !CmnProc.IsEvery(almData))
                        {
                            string str;
                            str = Country.GetWord("過去の日付が指定されています\r\n次年の同日に再設定しますか？") ;
                            MessageDialog dialg = new MessageDialog("VTS",str, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, "", false, 0);
                            dialg.Owner = this;
                            dialg.ShowDialog();
                            if (dialg.Result == System.Windows.Forms.DialogResult.Yes)
                            {
                                // Each pass adds one year to the current AlarmDateTime and keeps
                                // its time of day. For example, a date in March two years back,
                                // checked in May, goes to March of last year, then to March this
                                // year (still past), then to March next year, where span turns
                                // negative and the loop ends.
                                while (span.TotalSeconds > 0)
                                {
                                    // 日付チェック (翌年に無い日は補正する 例: 平年の2/29は2/28)
                                    int y = almData.AlarmDateTime.Year + 1, m = almData.AlarmDateTime.Month, d = almData.AlarmDateTime.Day;
                                    CmnProc.CheckDate(ref y, ref m, ref d);

                                    // CheckDate runs before each step and corrects the next
                                    // year's date, so an invalid year/month/day is never passed to
                                    // the DateTime constructor.
                                    almData.AlarmDateTime = new DateTime(y, m, d, almData.AlarmDateTime.Hour, almData.AlarmDateTime.Minute, almData.AlarmDateTime.Second);
                                    span = DateTime.Now - almData.AlarmDateTime;
                                }
                                // Accepting forces Enable to true whatever the toggle above
                                // produced, so a past entry that was being switched off ends up
                                // enabled with the moved date.
                                almData.Enable = true;
                                almData.BtnColor = "#FF00FF00";
                                almData.TooltipYMD = Country.GetYmdString(almData.AlarmDateTime);
                                // Saves the moved date before notifying bindings. The return skips
                                // SetDlgAlarm, the StartStopStr update and SetString at the end of
                                // the method.
                                almData.SaveALM(false);
                                almData.OnPropertyChanged("Year");
                                almData.OnPropertyChanged("EnableStr");
                                almData.OnPropertyChanged("BtnColor");
                                almData.OnPropertyChanged("TooltipYMD");
                                almData.OnPropertyChanged("Enable");
                                return;
                            }
                        }
                    }
                }
                // Reached when no prompt was shown or it was declined: the toggled Enable stays as
                // it is, and bound views are told to reread the year, enable text, button color,
                // tooltip and flag.
                almData.OnPropertyChanged("Year");
                almData.OnPropertyChanged("EnableStr");
                almData.OnPropertyChanged("BtnColor");
                almData.OnPropertyChanged("TooltipYMD");
                almData.OnPropertyChanged("Enable");
            }
            else
            {
                ClearYmdSetting(almData);
            }
            // Runs after a declined prompt, for dates before 2000, for every-type entries and for
            // URL entries. Enabling sets the start label; disabling leaves StartStopStr as it was
            // before SetString runs.
            SetDlgAlarm();
            if (almData.Enable) almData.StartStopStr = Country.GetWord("開始");
            almData.SetString();
        }

        /// <summary>
        /// Flips only the ALM_VIRTUAL bit of AlmType on the entry keyed by the button's command
        /// parameter and leaves every other type bit intact, then redraws. An unknown key does
        /// nothing.
        /// </summary>
        private void Button_ClickAlmType(object sender, RoutedEventArgs e)
        {
            var name = ((Button)sender).CommandParameter.ToString();

            var almData = AlarmPageWk[Page].AlarmData.Where(x => x.Key == name).FirstOrDefault();
            if (almData == null) return;
            if ((almData.AlmType & ConfigAlarmData.ALM_VIRTUAL) != 0)
            {
                almData.AlmType &= ~ConfigAlarmData.ALM_VIRTUAL;
            }
            else
            {
                almData.AlmType |= ConfigAlarmData.ALM_VIRTUAL;
            }
            SetDlgAlarm();
        }

        /// <summary>
        /// Left and Right in the page combo box move the tab selection with wraparound: with 7
        /// tabs, Left from index 0 goes to 6 and Right from 6 goes to 0. Setting Handled keeps the
        /// combo box from also acting on the key.
        /// </summary>
        private void cmbAlarmSet_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Left)
            {
                tabCtrl.SelectedIndex = tabCtrl.SelectedIndex <= 0 ? tabCtrl.Items.Count - 1 : tabCtrl.SelectedIndex - 1;
                e.Handled = true;
            }
            else if (e.Key == Key.Right)
            {
                 tabCtrl.SelectedIndex = tabCtrl.SelectedIndex >= tabCtrl.Items.Count - 1 ? 0 : tabCtrl.SelectedIndex + 1;
                e.Handled = true;
            }
        }
        /// <summary>
        /// Ignored until IsInit is set. The tag of the tab shown for the outgoing page is stored in
        /// that page's SelectTabTag before Page changes, so SortTab can reselect it when the user
        /// returns. A negative combo index keeps the current page, OnInitDlg reloads the dialog for
        /// the new page, and SortTab then restores that page's tab order and selection.
        /// </summary>
        private void cmbAlarmSet_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!IsInit) return;
            var ab = cmbAlarmSet.SelectedItem;
            var item = tabCtrl.SelectedItem as TabItem;
            AlarmPageWk[Page].SelectTabTag = (string)item.Tag;
            Page = (cmbAlarmSet.SelectedIndex < 0) ? Page : cmbAlarmSet.SelectedIndex;
            ConfigDlgCmnData.SelectPage = Page;
            OnInitDlg();
            SortTab();
        }

        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (Page < 0) return;
            if (!IsInit) return;
            if (IsSelectedUserTab)
            {
            }
        }


        // タブを動的に作ってみる
        private void CreateTabItems()
        {
            // Builds the tab descriptions in display order with Index 0 through 6: the common
            // settings tab with Tag 0, five list tabs tied to their ListBox controls, and the user
            // tab marked visible with no list.
            this.TabItems = new ObservableCollection<TabInfo>();

            this.TabItems.Clear();
            var i = 0;
            // Tags 1, 2, 4, 8 and 16 are distinct powers of two. The user tab takes ALM_USER.
            this.TabItems.Add(new TabInfo() { Index = i++, Header = CommonSettings, Tag = 0 });
            this.TabItems.Add(new TabInfo() { Index = i++, Header = TimeMinuteAlarm, Tag = ConfigAlarmData.ALM_NORMAL, ListData = listAlarmNormal });
            this.TabItems.Add(new TabInfo() { Index = i++, Header = HourlyAlarm, Tag = ConfigAlarmData.ALM_MAIJI, ListData = listAlarmMaiji });
            this.TabItems.Add(new TabInfo() { Index = i++, Header = Timer1, Tag = ConfigAlarmData.ALM_TIMER1, ListData = listAlarmTimer1 });
            this.TabItems.Add(new TabInfo() { Index = i++, Header = Timer2, Tag = ConfigAlarmData.ALM_TIMER2, ListData = listAlarmTimer2 });
            this.TabItems.Add(new TabInfo() { Index = i++, Header = URLMonitoring, Tag = ConfigAlarmData.ALM_URL, ListData = listAlarmURL });
            this.TabItems.Add(new TabInfo() { Index = i++, Header = UserSettings, Tag = ConfigAlarmData.ALM_USER, IsVisibility = true });
        }
        // 通常アラーム設定を動的に作ってみる
        public ObservableCollection<NormalItemInfo> NormalItems { get; set; }
        /// <summary>
        /// Creates one NormalItemInfo with a fresh label, text boxes, buttons and check box for
        /// each of the first NORMAL_ALM_NUM positions; the page's AlarmData must hold at least that
        /// many entries or the indexing throws.
        /// </summary>
        private void CreateNormalItems()
        {
            this.NormalItems = new ObservableCollection<NormalItemInfo>();

            for (int i = 0; i < ConfigAlarmData.NORMAL_ALM_NUM; i++)
            {
                var almData = AlarmPageWk[Page].AlarmData[i];

                var item = new NormalItemInfo();
                item.LblCalendar = new System.Windows.Controls.Label();
                item.TxtNormalName = new System.Windows.Controls.TextBox();
                item.BtnNormalEnable = new System.Windows.Controls.Button();
                item.BtnNormalType = new System.Windows.Controls.Button();
                item.TxtNormalHour = new System.Windows.Controls.TextBox();
                item.LblColon = new System.Windows.Controls.Label();
                item.TxtNormalMin = new System.Windows.Controls.TextBox();
                item.ChkSnooze = new System.Windows.Controls.CheckBox();

                this.NormalItems.Add(item);

            }

            // The user grid is emptied and this.listAlarmUser, given the Timer1 list's
            // ItemsSource, becomes its only child.
            tabGridUser.Children.Clear();
            var listAlarmUser = new System.Windows.Controls.ListBox();
            this.listAlarmUser.ItemsSource = this.listAlarmTimer1.ItemsSource;
            this.tabGridUser.Children.Add(this.listAlarmUser);
        }

        // タブを動的に作ってみる
        public ObservableCollection<TabInfo> TabItems { get; set; }
        /// <summary>
        /// Reorders tabCtrl's TabItems to follow the comma-separated tag list in TabSortOrder, then
        /// selects the tab whose tag equals SelectTabTag. Each matched tab is removed and
        /// reinserted at position j, so listed tags move to the front in list order and unlisted
        /// tabs keep their relative order behind them; for example "4,1" with tabs tagged 0,1,2,4
        /// yields 4,1,0,2. Any exception is logged with the page number instead of propagating.
        /// </summary>
        private void SortTab()
        {
            try
            {
                // The three color boxes' text and background are kept aside here and written back
                // once all tab moves are finished.
                TextBox wkTxt = new TextBox();
                TextBox wkTxt2 = new TextBox();
                TextBox wkTxt3 = new TextBox();
                wkTxt.Text = txtMainColor.Text;
                wkTxt.Background = txtMainColor.Background;
                wkTxt2.Text = txtClockColor.Text;
                wkTxt2.Background = txtClockColor.Background;
                wkTxt3.Text = txtShadowColor.Text;
                wkTxt3.Background = txtShadowColor.Background;

                var ss = AlarmPageWk[Page].TabSortOrder.Split(',');
                int j = 0;
                for (var x = 0; x < ss.Length; x++)
                {
                    for (int i = 0; i < tabCtrl.Items.Count; i++)
                    {
                        // An empty entry, as from a trailing comma or an empty TabSortOrder that
                        // splits into one empty string, ends the search for that entry without
                        // moving anything.
                        if (ss[x] == "") { break; }

                        var item = tabCtrl.Items[i] as System.Windows.Controls.TabItem;
                        if (ss[x] == (string)item.Tag)
                        {
                            // 位置入れ替え
                            tabCtrl.Items.Remove(item);
                            tabCtrl.Items.Insert(j, item);
                            j++;
                            break;
                        }
                    }
                }
                txtMainColor.Text = wkTxt.Text;
                txtMainColor.Background = wkTxt.Background;
                txtClockColor.Text = wkTxt2.Text;
                txtClockColor.Background = wkTxt2.Background;
                txtShadowColor.Text = wkTxt3.Text;
                txtShadowColor.Background = wkTxt3.Background;

                // If no tab carries the page's SelectTabTag, the current selection stays as it is.
                for (int i = 0; i < tabCtrl.Items.Count; i++)
                {
                    var item = tabCtrl.Items[i] as System.Windows.Controls.TabItem;
                    if (AlarmPageWk[Page].SelectTabTag == (string)item.Tag) { tabCtrl.SelectedItem = item; break; }
                }
            }
            catch (Exception e)
            {
                Logger.LogWrite(Logger.__FILE__, Logger.__LINE__, "ConfigDlg ConfigDlg Tab Sort Error Page:{0} {1}", AlarmPageWk[Page].Page, e.Message);
            }
        }

        /// <summary>
        /// With more than one row selected in the visible tab's list, each selected enabled entry
        /// is toggled by StartTimer. With zero or one selected, or on the common settings tab where
        /// items stays null, the entry at SelectedIndex in the page is used instead when in range.
        /// Disabled entries are skipped on both paths.
        /// </summary>
        private void btnTimerStart_Click(object sender, RoutedEventArgs e)
        {
            System.Collections.IList items = null;
            GetSelectedTabAlarmItems(true, out items);
            if (items != null && items.Count > 1)
            {
                foreach (var item in items)
                {
                    var almData = item as ConfigAlarmData;
                    if(almData.Enable) StartTimer(almData);
                }
            }
            else
            {
                if (SelectedIndex < 0) return;
                if (!(AlarmPageWk[Page].AlarmData.Count > SelectedIndex)) return;
                var almData = AlarmPageWk[Page].AlarmData[SelectedIndex];
                if (almData.Enable) StartTimer(almData);
            }
        }

        /// <summary>
        /// Toggles a timer entry between running and stopped. Stopping clears the due text and
        /// keeps only the time of day of AlarmDateTime on year 1. Starting records the start moment
        /// in AlarmDateTimeS, computes the due time from RealDateTime plus the timer fields, builds
        /// the localized due text, progress text and color, and stores the entry in the main
        /// window's configuration.
        /// </summary>
        public void StartTimer(ConfigAlarmData almData)
        {
            string type = ((almData.AlmType & ConfigAlarmData.ALM_VIRTUAL) == ConfigAlarmData.ALM_VIRTUAL) ? "Virtual" : "Real";

            // IsCoolTimeOK and the stop label are set on both paths; the running branch then
            // overwrites the label with the start text.
            almData.IsCoolTimeOK = true;
            almData.StartStopStr = Country.GetWord("停止");

            if (almData.TimerActive)
            {
                almData.StartStopStr = Country.GetWord("開始");
                almData.TimerActive = false;
                almData.TimerYMDHMS = "";
                // Year 1 fails the Year >= 2000 tests in this dialog, so the stopped timer counts
                // as undated while its hour, minute and second remain.
                almData.AlarmDateTime = new DateTime(1, 1, 1, almData.AlarmDateTime.Hour, almData.AlarmDateTime.Minute, almData.AlarmDateTime.Second);
                almData.OnPropertyChanged("TimerYMDHMS");
                almData.OnPropertyChanged("StartStopStr");

                DlgUpdateMethod(null, null);
            }
            else
            {
                // The timer fields are converted by CmnProc.ConvertTimerValue before being parsed
                // into the span below.
                CmnProc.ConvertTimerValue(almData);
                almData.TimerActive = true;
                almData.AlarmDateTimeS = new DateTime(mainWindow.RealDateTime.Year, mainWindow.RealDateTime.Month, mainWindow.RealDateTime.Day, mainWindow.RealDateTime.Hour, mainWindow.RealDateTime.Minute, mainWindow.RealDateTime.Second);

                // TimeSpan accepts parts beyond their usual range, so 0 days, 0 hours, 90 minutes
                // and 0 seconds becomes 1 h 30 m.
                var span = new TimeSpan(CmnProc.toInt(almData.TimerDay, true), CmnProc.toInt(almData.TimerHour, true), CmnProc.toInt(almData.TimerMin, true), CmnProc.toInt(almData.TimerSec, true));
                var tmpDt = mainWindow.RealDateTime + span;
                // The due time is rebuilt to whole seconds; DateTime addition handles day and
                // month rollover, e.g. 23:30:00 plus 1 h gives 00:30:00 on the next day.
                almData.AlarmDateTime = new DateTime(tmpDt.Year, tmpDt.Month, tmpDt.Day, tmpDt.Hour, tmpDt.Minute, tmpDt.Second);

                var dt = almData.AlarmDateTime;
                // The localized word is placed before the timestamp for English and after it for
                // every other language; the timestamp format is the same in both.
                if (Country.Lang == Country.Language.Eng)
                {
                    almData.TimerYMDHMS = Country.GetWord("まで") + " " + dt.ToString("yyyy/MM/dd HH:mm:ss");
                }
                else
                {
                    almData.TimerYMDHMS = dt.ToString("yyyy/MM/dd HH:mm:ss") + " " + Country.GetWord("まで");
                }

                span = dt - mainWindow.RealDateTime;
                // Without GainProgress the progress bar starts full at 100.
                if (!ConfigDlgCmnData.GainProgress) almData.Progress.Value = 100;

                // A user-chosen progress color is parsed by GetSolidColorBrush with Colors.White
                // as its second argument; otherwise the brush comes from the CmnProc.VtsColor
                // entry whose Name matches ProgressColor.
                if (almData.IsProgressColorUser)
                {
                    almData.ProgressDispColor = CmnProc.GetSolidColorBrush(almData.ProgressColorVal, Colors.White);
                }
                else
                {
                    var color = CmnProc.VtsColor.Where(x => x.Name == almData.ProgressColor).FirstOrDefault();
                    almData.ProgressDispColor = new SolidColorBrush(color.Color);
                }

                // Days are not part of ProgressStr. The :00 format only pads numeric values, so if
                // these fields are strings they appear as stored.
                almData.ProgressStr = string.Format("{0}:{1:00}:{2:00}", almData.TimerHour, almData.TimerMin, almData.TimerSec);

                // Writes the started entry into the main window's configuration at the entry's own
                // page and index, then saves it there. A user alarm added in this dialog is not in
                // that list yet: it reaches the main window and the INI with its page at OK.
                if (almData.Index < mainWindow.ConfigVM.AlarmPage[almData.Page].AlarmData.Count)
                {
                    // The same object is placed in the main window's list, so later changes to
                    // almData are seen there too.
                    mainWindow.ConfigVM.AlarmPage[almData.Page].AlarmData[almData.Index] = almData;

                    mainWindow.ConfigVM.AlarmPage[almData.Page].AlarmData[almData.Index].SaveALM(true);
                }

                // Notifications are raised after all fields are set and saved, so bindings read
                // the final values.
                almData.OnPropertyChanged("TimerYMDHMS");
                almData.OnPropertyChanged("ProgressStr");
                almData.OnPropertyChanged("ProgressDispColor");
                almData.OnPropertyChanged("ProgressColor");
                almData.OnPropertyChanged("StartStopStr");
            }
        }


        private void listAlarmNormal_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (listAlarmNormal.SelectedIndex < 0) return;
        }

        private void listAlarmTimer1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (listAlarmTimer1.SelectedIndex < 0) return;
        }

        private void listAlarmTimer2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (listAlarmTimer2.SelectedIndex < 0) return;
        }
        private void listAlarmURL_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (listAlarmURL.SelectedIndex < 0) return;
        }
        private void listAlarmUser_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (listAlarmUser.SelectedIndex < 0) return;
        }

        /// <summary>
        /// Edits one entry through PropertyDlg on a clone of the whole page, so cancelling leaves
        /// AlarmPageWk untouched. PropAlmData points at the cloned entry while the dialog is open
        /// and is set back to null afterwards on both results. On true, the mark color and the
        /// edited entry are copied back at almIndex, which serves as the position in both MarkColor
        /// and AlarmData, then the dialog is redrawn and the entry saved.
        /// </summary>
        private void PropertyDlgDisp(int almIndex,  bool isContextmenuCancel = false)
        {
            var wkAlmPage = AlarmPageWk[Page].Clone();
            PropAlmData = wkAlmPage.AlarmData[almIndex];
            var prop = new PropertyDlg(mainWindow, this, wkAlmPage, wkAlmPage.AlarmData[almIndex]);
            prop.IsContextmenuCancel = isContextmenuCancel;           
            if (prop.ShowDialog() == true)
            {
                MarkColor[almIndex] = prop.MarkColor;
                AlarmPageWk[Page].AlarmData[almIndex] = wkAlmPage.AlarmData[almIndex];
                SetDlgAlarm();

                AlarmPageWk[Page].AlarmData[almIndex].SaveALM(true);
            }
            PropAlmData = null;
        }

        /// <summary>
        /// Like PropertyDlgDisp, but on true it also writes the edited entry into
        /// mainWindow.ConfigVM for the current page, saves before redrawing and leaves PropAlmData
        /// unchanged.
        /// </summary>
        private void PropertyDlgDispOld(int almIndex, bool isContextmenuCancel = false)
        {
            var wkAlmPage = AlarmPageWk[Page].Clone();
            var prop = new PropertyDlg(mainWindow, this, wkAlmPage, wkAlmPage.AlarmData[almIndex]);
            prop.IsContextmenuCancel = isContextmenuCancel;
            if (prop.ShowDialog() == true)
            {
                MarkColor[almIndex] = prop.MarkColor;
                AlarmPageWk[Page].AlarmData[almIndex] = wkAlmPage.AlarmData[almIndex];
                AlarmPageWk[Page].AlarmData[almIndex].SaveALM(true);

                mainWindow.ConfigVM.AlarmPage[Page].AlarmData[almIndex] = wkAlmPage.AlarmData[almIndex];

                // 反映
                SetDlgAlarm();
            }
        }

        /// <summary>
        /// Pending tab and list drag-and-drop state is cleared first; GetIndex returns -1 on the
        /// common settings tab or without a selection, and then no dialog opens.
        /// </summary>
        private void menuItem_Property(object sender, RoutedEventArgs e)
        {
            CleanUpTabDragDropAndDropData();
            CleanUpListDragDropAndDropData();

            int selIndex = GetIndex();
            if (selIndex < 0) return;
            PropertyDlgDisp(selIndex, false);
        }

        private void listNormalAlarm_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            CleanUpTabDragDropAndDropData();
            CleanUpListDragDropAndDropData();

            // The row under the pointer: a click on a box or button in a row does not select the row.
            if (!(GetItemData(listAlarmNormal, (DependencyObject)e.OriginalSource) is ConfigAlarmData almData)) return;
            PropertyDlgDisp(almData.Index, false);
        }
        private void listMaijiAlarm_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            CleanUpTabDragDropAndDropData();
            CleanUpListDragDropAndDropData();

            // The row under the pointer: a click on a box or button in a row does not select the row.
            if (!(GetItemData(listAlarmMaiji, (DependencyObject)e.OriginalSource) is ConfigAlarmData almData)) return;
            PropertyDlgDisp(almData.Index, false);
        }

        private void listTimer1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            CleanUpTabDragDropAndDropData();
            CleanUpListDragDropAndDropData();

            // The row under the pointer: a click on a box or button in a row does not select the row.
            if (!(GetItemData(listAlarmTimer1, (DependencyObject)e.OriginalSource) is ConfigAlarmData almData)) return;
            PropertyDlgDisp(almData.Index, false);
        }
        private void listTimer2_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            CleanUpTabDragDropAndDropData();
            CleanUpListDragDropAndDropData();

            // The row under the pointer: a click on a box or button in a row does not select the row.
            if (!(GetItemData(listAlarmTimer2, (DependencyObject)e.OriginalSource) is ConfigAlarmData almData)) return;
            PropertyDlgDisp(almData.Index, false);
        }
        private void listURL_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            CleanUpTabDragDropAndDropData();
            CleanUpListDragDropAndDropData();

            // The row under the pointer: a click on a box or button in a row does not select the row.
            if (!(GetItemData(listAlarmURL, (DependencyObject)e.OriginalSource) is ConfigAlarmData almData)) return;
            PropertyDlgDisp(almData.Index, false);
        }

        private void listAlarmUser_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            CleanUpTabDragDropAndDropData();
            CleanUpListDragDropAndDropData();

            // User list positions differ from AlarmData positions, so the index comes from the
            // item under the pointer itself.
            if (!(GetItemData(listAlarmUser, (DependencyObject)e.OriginalSource) is ConfigAlarmData almData)) return;
            PropertyDlgDisp(almData.Index, false);
        }

        /// <summary>
        /// Returns the Index of the selected entry in the visible tab's list, or -1 on the common
        /// settings tab. The user tab reads the item at SelectedIndex from Items, while the other
        /// tabs use SelectedItem.
        /// </summary>
        private int GetIndex()
        {
            ConfigAlarmData almData = null;
            var item = tabCtrl.SelectedItem as System.Windows.Controls.TabItem;
            if (IsSelectedUserTab)
            {
                // With no selection every tab gives -1.
                if (listAlarmUser.Items.Count == 0 || listAlarmUser.SelectedIndex < 0) return -1;
                almData = listAlarmUser.Items[listAlarmUser.SelectedIndex] as ConfigAlarmData;
                return almData.Index;
            }
            else if (IsSelectedNormalTab)
            {
                almData = listAlarmNormal.SelectedItem as ConfigAlarmData;
                return almData?.Index ?? -1;
            }
            else if (IsSelectedMaijiTab)
            {
                almData = listAlarmMaiji.SelectedItem as ConfigAlarmData;
                return almData?.Index ?? -1;
            }
            else if (IsSelectedTimer1Tab)
            {
                almData = listAlarmTimer1.SelectedItem as ConfigAlarmData;
                return almData?.Index ?? -1;
            }
            else if (IsSelectedTimer2Tab)
            {
                almData = listAlarmTimer2.SelectedItem as ConfigAlarmData;
                return almData?.Index ?? -1;
            }
            else if (IsSelectedURLTab)
            {
                almData = listAlarmURL.SelectedItem as ConfigAlarmData;
                return almData?.Index ?? -1;
            }
            else return -1;
        }

        /// <summary>
        /// Rebuilds the context menu each time it opens: every optional item and separator is
        /// collapsed first, then shown case by case. On the user tab with no selection only Paste
        /// appears; on other tabs the user copy and move items and two separators appear even
        /// without a selection. With a selection, copy, paste, reset, reset time, mark and property
        /// appear, the user add, delete and clear items appear on the user tab or for user entries,
        /// and today, menuAribai and a separator appear for normal entries.
        /// </summary>
        private void tabPreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            menuCopy.Visibility = Visibility.Collapsed;
            menuPaste.Visibility = Visibility.Collapsed;
            menuReset.Visibility = Visibility.Collapsed;
            menuResetTime.Visibility = Visibility.Collapsed;
            menuMark.Visibility = Visibility.Collapsed;
            menuToday.Visibility = Visibility.Collapsed;
            menuHMSConv.Visibility = Visibility.Collapsed;
            menuProperty.Visibility = Visibility.Collapsed;

            menuSep1.Visibility = Visibility.Collapsed;
            menuSep2.Visibility = Visibility.Collapsed;

            menuSep3.Visibility = Visibility.Collapsed;
            menuSep4.Visibility = Visibility.Collapsed;

            menuUserCopy.Visibility = Visibility.Collapsed;
            menuUserMove.Visibility = Visibility.Collapsed;
            menuUserAdd.Visibility = Visibility.Collapsed;
            menuUserDel.Visibility = Visibility.Collapsed;
            menuUserClear.Visibility = Visibility.Collapsed;

            menuAribai.Visibility = Visibility.Collapsed;

            var isUser = false;
            if (IsSelectedUserTab)
            {
                isUser = true;
                if (SelectedIndex < 0)
                {
                    menuPaste.IsEnabled = true;
                    menuPaste.Visibility = Visibility.Visible;
                    return;
                }
            }
            else
            {
                menuSep1.Visibility = Visibility.Visible;
                menuSep2.Visibility = Visibility.Visible;
                menuUserCopy.Visibility = Visibility.Visible;
                menuUserMove.Visibility = Visibility.Visible;
            }


            if (SelectedIndex < 0) return;
            menuCopy.Visibility = Visibility.Visible;
            menuPaste.Visibility = Visibility.Visible;
            menuReset.Visibility = Visibility.Visible;
            menuResetTime.Visibility = Visibility.Visible;
            menuMark.Visibility = Visibility.Visible;
            menuProperty.Visibility = Visibility.Visible;

            if (SelectedIndex < 0) return;
            if (!(AlarmPageWk[Page].AlarmData.Count > SelectedIndex)) return;
            var almData = AlarmPageWk[Page].AlarmData[SelectedIndex];

            if (isUser || almData.IsUser)
            {
                menuSep3.Visibility = Visibility.Visible;
                menuUserAdd.Visibility = Visibility.Visible;
                menuUserDel.Visibility = Visibility.Visible;
                menuUserClear.Visibility = Visibility.Visible;
            }

            if (almData.IsNormal)
            {
                menuToday.Visibility = Visibility.Visible;
                menuAribai.Visibility = Visibility.Visible;
                menuSep4.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Stores a clone of the selected entry in mainWindow.CopyAlmData, so later edits of the
        /// source do not change what gets pasted; SrcIndex records the source position.
        /// </summary>
        private void menuItem_Copy(object sender, RoutedEventArgs e)
        {
            SrcIndex = SelectedIndex;
            mainWindow.CopyAlmData = AlarmPageWk[Page].AlarmData[SrcIndex].Clone();
        }
        /// <summary>
        /// Pastes the clone held in mainWindow.CopyAlmData over a target entry; nothing happens if
        /// nothing has been copied.
        /// </summary>
        private void menuItem_Paste(object sender, RoutedEventArgs e)
        {
            if (mainWindow.CopyAlmData == null) return;

            var menuItem = sender as MenuItem;
            ConfigAlarmData wkAlmData = null;

            // The condition reduces to: user tab shown, or the clicked item is menuUserCopy or
            // menuUserMove. In those cases a new empty user entry is appended to the page and
            // becomes the paste target through SelectedIndex.
            if (!(!IsSelectedUserTab && !(menuItem.Name == "menuUserCopy")) || (menuItem.Name == "menuUserMove"))
            {
                wkAlmData = new ConfigAlarmData(mainWindow, AlarmPageWk[Page], Page, ConfigAlarmData.MODE_NEW_REC, false);
                wkAlmData.AlmType = ConfigAlarmData.ALM_USER;
                wkAlmData.AlarmDateTime = DateTime.MinValue;
                wkAlmData.AlarmDateTimeS = DateTime.MinValue;
                AlarmPageWk[Page].AlarmData.Add(wkAlmData);
                SelectedIndex = wkAlmData.Index;
            }

            // For copy or move to the user list, the new entry is also appended to the main
            // window's list for its page, as the same object.
            if (menuItem.Name == "menuUserCopy" || (menuItem.Name == "menuUserMove"))
            {
                mainWindow.ConfigVM.AlarmPage[wkAlmData.Page].AlarmData.Add(wkAlmData);
            }

            if (SelectedIndex < 0) return;
            if (!(AlarmPageWk[Page].AlarmData.Count > SelectedIndex)) return;
            // The target keeps its own Page, Key and ALM_USER bit, so a paste onto a user entry
            // stays a user entry; every other field comes from a fresh clone of the copied entry.
            var page = AlarmPageWk[Page].AlarmData[SelectedIndex].Page;
            var key = AlarmPageWk[Page].AlarmData[SelectedIndex].Key;
            var type = AlarmPageWk[Page].AlarmData[SelectedIndex].AlmType & ConfigAlarmData.ALM_USER;
            AlarmPageWk[Page].AlarmData[SelectedIndex] = mainWindow.CopyAlmData.Clone();
            wkAlmData = AlarmPageWk[Page].AlarmData[SelectedIndex];
            wkAlmData.Page = page;
            wkAlmData.Key = key;
            wkAlmData.AlmType |= type;

            // A copied running timer asks whether to copy its running state too; answering No
            // clears TimerActive and resets the progress text.
            if (wkAlmData.IsTimer)
            {
                if (wkAlmData.TimerActive)
                {
                    string str;
                    str = Country.GetWord("タイマーの稼働状態もコピーしますか？");

                    MessageDialog dialg = new MessageDialog("VTS", str, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, "", false, 0);
                    dialg.ShowDialog();
                    if (dialg.Result == System.Windows.Forms.DialogResult.No)
                    {
                        wkAlmData.TimerActive = false;
                        wkAlmData.ProgressStr = "00:00:00";
                    }
                }
            }

            // MarkColor is indexed by the pasted entry's Index. The calendar symbol is set for
            // normal entries dated in year 2000 or later and for every-type entries.
            MarkColor[wkAlmData.Index] = wkAlmData.MarkColor;
            if ((wkAlmData.IsNormal && wkAlmData.AlarmDateTime.Year >= 2000) || CmnProc.IsEvery(wkAlmData))
            {
                wkAlmData.StrCalendar = "📅";
            }
            SetDlgAlarm();

            wkAlmData.SetString();
        }

        /// <summary>
        /// Fills items with the selected items or with all items of the list in the visible tab; on
        /// the common settings tab items stays null. The method returns true in every case.
        /// </summary>
        private bool GetSelectedTabAlarmItems(
            bool isSelected,            // true:選択されているアイテム false:全アイテム
            out System.Collections.IList items)
        {
            items = null;
            if (IsSelectedUserTab)
            {
                items = (isSelected) ? listAlarmUser.SelectedItems : listAlarmUser.Items;
            }
            else if(IsSelectedNormalTab)
            {
                items = (isSelected) ? listAlarmNormal.SelectedItems : listAlarmNormal.Items;
            }
            else if (IsSelectedMaijiTab)
            {
                items = (isSelected) ? listAlarmMaiji.SelectedItems : listAlarmMaiji.Items;
            }
            else if (IsSelectedTimer1Tab)
            {
                items = (isSelected) ? listAlarmTimer1.SelectedItems : listAlarmTimer1.Items;
            }
            else if (IsSelectedTimer2Tab)
            {
                items = (isSelected) ? listAlarmTimer2.SelectedItems : listAlarmTimer2.Items;
            }
            else if (IsSelectedURLTab)
            {
                items = (isSelected) ? listAlarmURL.SelectedItems : listAlarmURL.Items;
            }
            return true;
        }

        /// <summary>
        /// Resets the first selected entry in place, restores its Key and AlmType from a clone
        /// taken beforehand, and names it from the one-based page and old Index, e.g. Page 0 and
        /// Index 4 give ALM01_05. Only items[0] is reset even when several rows are selected.
        /// </summary>
        private void menuItem_Reset(object sender, RoutedEventArgs e)
        {
            System.Collections.IList items = null;
            if (GetSelectedTabAlarmItems(true, out items))
            {
                var oldData = ((ConfigAlarmData)items[0]).Clone();
                var newData = (ConfigAlarmData)items[0];
                newData.Reset();
                newData.Key = oldData.Key;
                newData.Name = string.Format("ALM{0:00}_{1:00}", Page + 1, oldData.Index + 1);
                newData.AlmType = oldData.AlmType;
                SetDlgAlarm();
            }
        }
        /// <summary>
        /// Calls ResetAlmData with true on the entry at SelectedIndex, then redraws; a negative or
        /// out-of-range index does nothing.
        /// </summary>
        private void menuItem_ResetTime(object sender, RoutedEventArgs e)
        {
            if (SelectedIndex < 0) return;
            if (!(AlarmPageWk[Page].AlarmData.Count > SelectedIndex)) return;
            var key = AlarmPageWk[Page].AlarmData[SelectedIndex].Key;
            ConfigAlarmData almData = AlarmPageWk[Page].AlarmData[SelectedIndex];
            ResetAlmData(almData, true);
            SetDlgAlarm();
        }

        /// <summary>
        /// Toggles IsMark on the entry at SelectedIndex, then redraws; a negative or out-of-range
        /// index does nothing.
        /// </summary>
        private void menuItem_Mark(object sender, RoutedEventArgs e)
        {
            if (SelectedIndex < 0) return;
            if (!(AlarmPageWk[Page].AlarmData.Count > SelectedIndex)) return;
            var key = AlarmPageWk[Page].AlarmData[SelectedIndex].Key;
            ConfigAlarmData almData = AlarmPageWk[Page].AlarmData[SelectedIndex];
            almData.IsMark = (almData.IsMark) ? false : true;
            SetDlgAlarm();
        }
    }
}
