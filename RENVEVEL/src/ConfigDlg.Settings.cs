/*
 * Event handlers for the settings dialog, which edit working copies rather than live settings:
 * common settings go into ConfigDlgCmnData and alarm pages into AlarmPageWk, and many handlers
 * then call UpdateWindow to refresh the preview. Some handlers also change the static Country
 * settings or mainWindow at once, so the clock reacts while the dialog is open. The OK button
 * records which alarms changed, moves both working copies into mainWindow.ConfigVM and writes
 * files on a background task. The Cancel button discards the working copies and restores the
 * Country values from the saved common data. The reference dates are held in three parallel lists:
 * the combo items, ReferenceDateLabel and ReferenceDate, which every add, move and delete changes
 * at the same index.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Linq;
using RENVEVEL.Properties;
using Encoding = System.Text.Encoding;
using File = System.IO.File;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;
using Button = System.Windows.Controls.Button;
using TextBox = System.Windows.Controls.TextBox;
using CheckBox = System.Windows.Controls.CheckBox;
using ComboBox = System.Windows.Controls.ComboBox;
using DataObject = System.Windows.DataObject;
using DataFormats = System.Windows.DataFormats;
using DragDrop = System.Windows.DragDrop;
using DragEventArgs = System.Windows.DragEventArgs;
using MenuItem = System.Windows.Controls.MenuItem;
using MessageBox = System.Windows.MessageBox;
using Window = System.Windows.Window;
using Font = System.Drawing.Font;
using Path = System.IO.Path;
using Directory = System.IO.Directory;
using MessageBoxButton = System.Windows.MessageBoxButton;

namespace RENVEVEL
{
    public partial class ConfigDlg : Window
    {

        //*****************************************************************************
        // 曜日(休日)の国を指定した場合の処理
        //*****************************************************************************
        private void cmbWeekdayCulture_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            // Returns early while IsInit is false, so selection events raised before IsInit is set
            // do not write into the working settings.
            if (!IsInit)
                return;

            ComboBox cmb = sender as ComboBox;
            ConfigDlgCmnData.WeekdayCulture = cmb.SelectedIndex;
            // Index 6 is shown as index 0. Setting SelectedIndex from 6 to 0 raises this handler
            // again for index 0, so the stored WeekdayCulture also ends up as 0.
            cmbWeekdayCulture.SelectedIndex = ConfigDlgCmnData.WeekdayCulture == 6 ? 0 : ConfigDlgCmnData.WeekdayCulture;//年月日書式=ユーザー
            // The combo index is cast straight to Country.Language, so the combo items must be in
            // the same order as that enum.
            Country.WeekdayCulture = (Country.Language)cmbWeekdayCulture.SelectedIndex;
            // Rebuilds the main window's date text with the new weekday culture before this dialog
            // refreshes its own strings and preview.
            mainWindow.UpdateYmdString(false);

            SetString();
            UpdateWindow();

        }

        //*****************************************************************************
        // OKボタン押下処理
        //*****************************************************************************
        private void CreateModifyInfo()
        {
            //修正内容のリストを作成する
            foreach (ConfigAlarmPage page in mainWindow.ConfigVM.AlarmPage)
            {
                //アラームが無いページに新設された場合 (下のループが回らないため、ここで全件を登録する)
                if (page.AlarmData.Count == 0)
                    foreach (ConfigAlarmData wk in AlarmPageWk[page.Page].AlarmData)
                        ModInfoList.Add(new ModifyInfo { Page = page.Page, Key = wk.Key });
                //修正項目がある項目だけ所得する
                foreach (ConfigAlarmData data in page.AlarmData)
                {
                    //新設された場合
                    if (mainWindow.ConfigVM.AlarmPage[page.Page].AlarmData.Count != AlarmPageWk[page.Page].AlarmData.Count)
                    {
                        // The saved and working alarm counts differ, so alarms cannot be matched
                        // by position. Every working alarm is listed, and the break stops the
                        // outer loop from adding the same keys again for the next saved alarm.
                        foreach (ConfigAlarmData wk in AlarmPageWk[page.Page].AlarmData)
                        {
                            ModifyInfo modInfo = new ModifyInfo();
                            modInfo.Page = data.Page;
                            modInfo.Key = wk.Key;
                            ModInfoList.Add(modInfo);
                        }
                        break;
                    }
                    else
                    {
                        // With equal counts, each saved alarm is compared with the working alarm
                        // at the same Index, and only alarms that CheckModify reports as changed
                        // are listed by Key.
                        if (data.CheckModify(AlarmPageWk[page.Page].AlarmData[data.Index]))
                        {
                            ModifyInfo modInfo = new ModifyInfo();
                            modInfo.Page = data.Page;
                            modInfo.Key = data.Key;
                            ModInfoList.Add(modInfo);
                        }
                    }
                }
            }

        }
        /// <summary>
        /// The order matters here. Modified alarms are listed while ConfigVM still holds the saved
        /// pages, the working data is then committed, and the files are written last.
        /// </summary>
        private void Button_ClickOk(object sender, RoutedEventArgs e)
        {

            // Country.Lang may have been changed for preview while the dialog was open, so it is
            // set again from the language stored in the working common data.
            Country.Lang = (Country.Language)ConfigDlgCmnData.CountryLanguage;
            // This must run before ConfigVM.AlarmPage is replaced by AlarmPageWk. After that, both
            // sides of the comparison would be the same pages and nothing would be found as
            // modified.
            CreateModifyInfo();//修正Listの生成

            //TabSortOrder,SelectTagを格納する
            UpadateTabSortOrder();

            // Copies the current control values into ConfigDlgCmnData before it becomes the common
            // data and is saved.
            CtrlToCommonData();
            mainWindow.ConfigVM.CommonData = ConfigDlgCmnData;
            mainWindow.ConfigVM.SaveCommonData();

            // From here on, the working pages are the live alarm pages of the main window.
            mainWindow.ConfigVM.AlarmPage = AlarmPageWk;

            foreach (ConfigAlarmPage wk in mainWindow.ConfigVM.AlarmPage)
            {
                // Writes the header of every page. Individual alarms are written later, and only
                // those listed in ModInfoList.
                wk.SaveAlmHeader(wk.Page, false);
            }

            mainWindow.IsSaving = true;//終了抑止
            // The save runs on a thread-pool task and is not awaited. The dialog closes at once,
            // and the task goes on reading ModInfoList and AlarmPageWk after Close.
            _ = Task.Run(() =>
            {
                // 修正されたアラーム情報を保存する
                    foreach (ModifyInfo info in ModInfoList)
                {
                    // Each listed alarm is found by Key instead of by position, because the list
                    // holds only page and key pairs.
                    ConfigAlarmData modData = AlarmPageWk[info.Page].AlarmData.FirstOrDefault(a => a.Key == info.Key)!;
                    modData.SaveALM(false);
                }
                // INI ファイルの情報を保存する
                CmnProc.IniFile.SaveINI(false);
                // The flag set before the task is cleared only after the alarm files and the INI
                // file have been written.
                mainWindow.IsSaving = false;
            });

            // Closing raises Window_Closed, which clears the main window's references to the
            // dialog data.
            Close();

        }
        /// <summary>
        /// Stores the current visual order of the tabs and the selected tab in the working page.
        /// Example: tabs tagged A, C, B in that order give "A,C,B," with a trailing comma.
        /// </summary>
        private void UpadateTabSortOrder()
        {
            TabItem tabItem = null!;
            string tabSortOrder = "";
            for(int inx = 0; inx < tabCtrl.Items.Count; inx++)
            {
                tabItem = tabCtrl.Items[inx] as TabItem;
                tabSortOrder += tabItem.Tag + ",";
            }
            AlarmPageWk[Page].TabSortOrder = tabSortOrder;
            tabItem = tabCtrl.SelectedItem as TabItem;
            // Assumes a tab is selected. The selected tab's Tag is stored as a string so it can be
            // selected again later.
            AlarmPageWk[Page].SelectTabTag = tabItem!.Tag.ToString()!;
        }

        //*****************************************************************************
        // キャンセルボタン押下処理
        //*****************************************************************************
        private void Button_ClickCancel(object sender, RoutedEventArgs e)
        {
            // Undoes the live previews. Language, date format, format string and weekday culture
            // were changed in Country while editing, so they are reset from the saved common data.
            // The working copies are not assigned to ConfigVM, so they are simply dropped.
            Country.Lang = SelectLang;
            Country.YmdFormat = (Country.DateFormat)mainWindow.ConfigVM.CommonData.YmdFormat;
            Country.YmdFormatStr = mainWindow.ConfigVM.CommonData.YmdFormatStr;
            Country.WeekdayCulture = (Country.Language)mainWindow.ConfigVM.CommonData.WeekdayCulture;
            Close();

        }

        //*****************************************************************************
        // 「スヌーズ」クリック処理
        //*****************************************************************************
        private void chkSnooze_Click(object sender, RoutedEventArgs e)
        {

            CheckBox chk = sender as CheckBox;
            // The alarm key comes from the checkbox's CommandParameter, so one handler serves the
            // checkbox of every alarm row on the current page.
            string key = chk.CommandParameter.ToString();
            ConfigAlarmData alarmData = AlarmPageWk[Page].AlarmData.Where(x => x.Key == key).FirstOrDefault();
            if (alarmData == null)
                return;

            // The same checkbox means snooze for normal alarms and repeat for timer alarms. For
            // any other alarm kind the click changes nothing.
            if (alarmData.IsNormal)
            {
                // IsModify marks the working alarm as changed, and OnPropertyChanged refreshes
                // bindings, because the flag is set directly instead of through a binding.
                alarmData.IsModify = true;
                alarmData.IsSnooze = chk.IsChecked!.Value;
                alarmData.OnPropertyChanged("IsSnooze");
            }
            else if (alarmData.IsTimer)
            {
                alarmData.IsModify = true;
                alarmData.IsRepeat = chk.IsChecked!.Value;
                alarmData.OnPropertyChanged("IsRepeat");
            }
        }

        private void chkSyukujitu_Click(object sender, RoutedEventArgs e)
        {

            var chk = sender as CheckBox;

            // The mark is hidden first and shown again only when the box is checked and
            // mainWindow.IsSyukujitu is true, so both conditions are needed. The change takes
            // effect on the main window at once.
            mainWindow.HinomaruVisibility = Visibility.Collapsed;
            if (chk!.IsChecked!.Value && mainWindow.IsSyukujitu)
            {
                mainWindow.HinomaruVisibility = Visibility.Visible;
            }

            ConfigDlgCmnData.SyukujituHinomaru = chk.IsChecked!.Value;

        }

        //*****************************************************************************
        // 各種数値入力処理
        //*****************************************************************************
        private void btn_Click(object sender, RoutedEventArgs e)
        {

            // Switches between the five settings sections. CommandParameter must be an integer
            // string, or int.Parse throws.
            Button? btn = sender as Button;

            int tab = int.Parse(btn!.CommandParameter.ToString()!);
            // Every panel, section button and border is reset first, so exactly one section is
            // shown afterwards whatever was visible before.
            sp0.Visibility = Visibility.Hidden;
            sp1.Visibility = Visibility.Hidden;
            sp2.Visibility = Visibility.Hidden;
            sp3.Visibility = Visibility.Hidden;
            sp4.Visibility = Visibility.Hidden;
            btnMain.FontWeight = FontWeights.Light;
            btnDisp.FontWeight = FontWeights.Light;
            btnFont.FontWeight = FontWeights.Light;
            btnAlarm.FontWeight = FontWeights.Light;
            btnOther.FontWeight = FontWeights.Light;
            brdMain.Visibility = Visibility.Hidden;
            brdDisp.Visibility = Visibility.Hidden;
            brdFont.Visibility = Visibility.Hidden;
            brdAlarm.Visibility = Visibility.Hidden;
            brdOther.Visibility = Visibility.Hidden;

            switch (tab)
            {
                case 0:
                    btnMain.FontWeight = FontWeights.Heavy;
                    sp0.Visibility = Visibility.Visible;
                    brdMain.Visibility = Visibility.Visible;
                    break;
                case 1:
                    btnDisp.FontWeight = FontWeights.Heavy;
                    sp1.Visibility = Visibility.Visible;
                    brdDisp.Visibility = Visibility.Visible;
                    break;
                case 2:
                    btnFont.FontWeight = FontWeights.Heavy;
                    sp2.Visibility = Visibility.Visible;
                    brdFont.Visibility = Visibility.Visible;
                    break;
                case 3:
                    btnAlarm.FontWeight = FontWeights.Heavy;
                    sp3.Visibility = Visibility.Visible;
                    brdAlarm.Visibility = Visibility.Visible;
                    break;
                case 4:
                    btnOther.FontWeight = FontWeights.Heavy;
                    sp4.Visibility = Visibility.Visible;
                    brdOther.Visibility = Visibility.Visible;
                    break;
                // Any value outside 0 to 4 shows the first section, as 0 does.
                default:
                    btnMain.FontWeight = FontWeights.Heavy;
                    sp0.Visibility = Visibility.Visible;
                    brdMain.Visibility = Visibility.Visible;
                    break;
            }

        }

        //*****************************************************************************
        // 色選択ダイアログを表示する
        //*****************************************************************************
        private System.Drawing.Color SelectColor()
        {
            // A default-constructed Color is returned while IsInit is false.
            System.Drawing.Color col = new System.Drawing.Color();

            if (!IsInit)
                return col;

            ColorDialog dlg = new ColorDialog();
            col = dlg.Color;
            return col;
        }

        //*****************************************************************************
        // お好み色ボタン(背景色にて共通利用)押下処理
        //*****************************************************************************
        private void btnColor_Click(object sender, RoutedEventArgs e)
        {
        
            // One handler serves the main background, clock and shadow color buttons. The button
            // name chooses which flag, text box and combo are used.
            Button btn = sender as Button;

            TextBox? txt = null;
            ComboBox? cmb = null;
            bool isUserColor = false;
        
            if (btn!.Name == "btnMainColor")
            {
                // A real click toggles the user-color flag. A call with e set to null leaves the
                // flag as stored and only brings the controls in line with it.
                if(e != null)//クリックイベントの場合はスキップ
                    ConfigDlgCmnData.IsMainBackgroundUser = !ConfigDlgCmnData.IsMainBackgroundUser;

                txt = txtMainColor;
                cmb = cmbMainColor;
                isUserColor = ConfigDlgCmnData.IsMainBackgroundUser;
            }
            else if (btn.Name == "btnClockColor")
            {
                if (e != null)//クリックイベントの場合はスキップ
                    ConfigDlgCmnData.IsClockColorUser = !ConfigDlgCmnData.IsClockColorUser;

                txt = txtClockColor;
                cmb = cmbColor;
                isUserColor = ConfigDlgCmnData.IsClockColorUser;
            }
            else if (btn.Name == "btnShadowColor")
            {
                if (e != null)//クリックイベントの場合はスキップ
                    ConfigDlgCmnData.IsShadowColorUser = !ConfigDlgCmnData.IsShadowColorUser;

                txt = txtShadowColor;
                cmb = cmbShadowColor;
                isUserColor = ConfigDlgCmnData.IsShadowColorUser;
            }

            // In user-color mode the hex code text box replaces the preset combo, and the button
            // offers a way back to the presets. Otherwise the combo is shown and the button offers
            // user-defined colors.
            if (isUserColor)
            {
                btn.Content = Country.GetWord("規定値から設定");
                txt!.Visibility = Visibility.Visible;
                cmb!.Visibility = Visibility.Hidden;
            }
            else
            {
                btn.Content = Country.GetWord("ユーザー定義");
                txt!.Visibility = Visibility.Hidden;
                cmb!.Visibility = Visibility.Visible;
            }

            // Only a button whose Width is 0 is sized, to the width of its text plus 20. A width
            // that is already set is kept, even when the label text changes.
            btn.Width = btn.Width == 0 ? CmnProc.GetStringWidth(btn) + 20 : btn.Width;

            UpdateWindow();

        }

        //*****************************************************************************
        // カラーコード直接指定処理
        //
        // #ff000000～#ffffffffとする
        //*****************************************************************************
        private void txtColor_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            TextBox? txt = sender as TextBox;

            // Once the box holds 8 characters, further typing is blocked, which fits the 8 hex
            // digits of an ARGB code. Example: after "ff00ff00" a ninth character is refused.
            if (txt!.Text.Length >= 8)
                e.Handled = true;

            // A character is also refused unless CmnProc.IsHexValue accepts it.
            if (e.Handled || !CmnProc.IsHexValue(e.Text))
                e.Handled = true;
        }

        //*****************************************************************************
        // カレンダー(アラーム用)表示処理
        //*****************************************************************************
        private void CalendarMemory_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The calendar normally sits compact in a Viewbox. On a press, negative margins and a
            // larger height make it expand over the nearby controls.
            Calendar cld = sender as Calendar;

            Viewbox? vb = null!;
            if (cld!.Name == "CalendarCtrlMemory")
            {
                vb = viewBoxMemory;
                vb.Margin = new Thickness(-90, -30, 0, -180);
            }
            else if (cld.Name == "CalendarVacationDateStart")
            {
                vb = viewBoxVacationDateStart;
                // The vacation calendars are moved further up in HD mode (-120) than in normal
                // mode (-50). Their height is 185 in HD mode and 210 otherwise.
                vb.Margin = new Thickness(-90, ConfigDlgCmnData.IsHDMode ? -120: -50, 0, -180);
            }
            else if (cld.Name == "CalendarVacationDateEnd")
            {
                vb = viewBoxVacationDateEnd;
                vb.Margin = new Thickness(-90, ConfigDlgCmnData.IsHDMode ? -120 : -50, 0, -180);
            }

            vb!.Height = ConfigDlgCmnData.IsHDMode ? 185 : 210;

            // The flag alternates on each press. The first press only expands the calendar and is
            // marked handled, so it does not pick a date. The next press passes through to the
            // calendar and selects a date.
            isCalenderSelect = !isCalenderSelect;
            if (isCalenderSelect)
                e.Handled = true;

        }
        private void CalendarCtrlMemory_MouseLeave(object sender, MouseEventArgs e)
        {

            // Collapses whichever calendar the sender is back to its compact margin and a height
            // of 30. SelectedDatesChanged also calls this directly, with a null event argument,
            // after a date is picked.
            Calendar cld = sender as Calendar;

            Viewbox vb = null!;
            if (cld!.Name == "CalendarCtrlMemory")
            {
                vb = viewBoxMemory;
                vb.Margin = new Thickness(0, 10, 0, 5);
            }
            else if (cld.Name == "CalendarVacationDateStart")
            {
                vb = viewBoxVacationDateStart;
                vb.Margin = new Thickness(10, 10, 0, 5);
            }
            else if (cld.Name == "CalendarVacationDateEnd")
            {
                vb = viewBoxVacationDateEnd;
                vb.Margin = new Thickness(10, 10, 0, 5);
            }
            vb.Height = 30;
            // The flag is reset so that the next press on the collapsed calendar again only
            // expands it.
            isCalenderSelect = false;

        }

        private void CalendarCtrlMemory_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {

            // Returns early while IsInit is false, so dates set on the calendars before IsInit is
            // set do not update the labels or the working settings.
            if (!IsInit)
                return;

            Calendar cld = sender as Calendar;
            cld!.Background = Brushes.WhiteSmoke;
            if (cld.Name == "CalendarCtrlMemory")
            {
                // The difference is taken against today's midnight. Example: if today is the 10th,
                // picking the 7th gives -3 days and shows 3 days elapsed, and picking the 15th
                // gives 5 days remaining. Today itself gives 0 days elapsed.
                DateTime dtSel = CmnProc.GetDateTime(cld.SelectedDate!.Value.ToString()!);
                cld.DisplayDate = dtSel;
                TimeSpan spn = dtSel - DateTime.Now.Date;
                string strDate = Country.GetCountryFullYmdString(dtSel, "(", ")");
                string str = "";
                if (spn.Days <= 0)
                {
                    str = strDate + "\u3000" + Country.GetWord("から") + "\u3000" + (spn.Days * -1).ToString();
                    str += Country.GetWord("日") + Country.GetWord("経過");
                }
                else
                {
                    str = strDate + "\u3000" + Country.GetWord("まで") + "\u3000" + (spn.Days).ToString();
                    str += Country.GetWord("日");
                }

                lblYmdMemory.Content = str;

                // The reference date is kept as "yyyyMMdd" at the combo's current index, so both
                // the label and date lists must be the same length and order as the combo items.
                // With no entry selected (all deleted) nothing is stored.
                if (cmbReferenceDate.SelectedIndex >= 0)
                    ConfigDlgCmnData.ReferenceDate[cmbReferenceDate.SelectedIndex] = dtSel.ToString("yyyyMMdd");

            }
            else if (cld.Name == "CalendarVacationDateStart")
            {
                DateTime dtSel = CmnProc.GetDateTime(cld.SelectedDate.ToString()!);
                cld.DisplayDate = dtSel;
                lblVacationDateStart.Content = Country.GetCountryFullYmdString(dtSel, "(", ")");

                ConfigDlgCmnData.VacationDateStart = dtSel;

                // An end date earlier than the new start is moved up to the start, and the end
                // label copies the start label, so the period never runs backwards.
                if (ConfigDlgCmnData.VacationDateStart > ConfigDlgCmnData.VacationDateEnd.Date)
                {
                    ConfigDlgCmnData.VacationDateEnd = ConfigDlgCmnData.VacationDateStart;
                    lblVacationDateEnd.Content = lblVacationDateStart.Content;
                }

                // Both labels turn light gray once the whole period is over, meaning the end date
                // is before today. This also covers cleared dates, which are DateTime.MinValue.
                lblVacationDateStart.Foreground = DateTime.Now.Date <= ConfigDlgCmnData.VacationDateEnd.Date ? new SolidColorBrush(Colors.Black): new SolidColorBrush(Colors.LightGray);
                lblVacationDateEnd.Foreground = lblVacationDateStart.Foreground;

            }
            else if (cld.Name == "CalendarVacationDateEnd")
            {
                DateTime dtSel = CmnProc.GetDateTime(cld.SelectedDate.ToString()!);
                cld.DisplayDate = dtSel;
                lblVacationDateEnd.Content = Country.GetCountryFullYmdString(dtSel, "(", ")");

                ConfigDlgCmnData.VacationDateEnd = dtSel;

                // Picking an end before the start does not keep the picked date. The end is reset
                // to the start date, so the period is always at least one day.
                if (ConfigDlgCmnData.VacationDateStart.Date > ConfigDlgCmnData.VacationDateEnd.Date)
                {
                    ConfigDlgCmnData.VacationDateEnd = ConfigDlgCmnData.VacationDateStart;
                    lblVacationDateEnd.Content = lblVacationDateStart.Content;
                }

                lblVacationDateStart.Foreground = DateTime.Now.Date <= ConfigDlgCmnData.VacationDateEnd.Date ? new SolidColorBrush(Colors.Black) : new SolidColorBrush(Colors.LightGray);
                lblVacationDateEnd.Foreground = lblVacationDateStart.Foreground;

            }

            //休暇モードの開始日から終了日の間に本日が入っていたら休暇中モードを設定する
            mainWindow.IsVacationDate = false;
            // Vacation mode starts or stops at once if today falls within the period, with both
            // days included, while this dialog is open; when it closes, the saved dates decide.
            if (DateTime.Now.Date >= ConfigDlgCmnData.VacationDateStart.Date && DateTime.Now.Date <= ConfigDlgCmnData.VacationDateEnd.Date)
            {
                mainWindow.IsVacationDate = true;
            }

            // After a date is chosen, the calendar collapses in the same way as when the mouse
            // leaves it.
            CalendarCtrlMemory_MouseLeave(sender, null!);

        }

        //*****************************************************************************
        // 基準日(コンボボックス・テキストボックス)関連処理
        //*****************************************************************************
        private void txtReferenceDate_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter commits the label at once through the LostFocus handler. Escape only sets
            // isCancel, so the next loss of focus discards the typed text.
            if (e.Key == Key.Return)
            {
                txtReferenceDate_LostFocus(sender, e);
            }
            else if (e.Key == Key.Escape)
            {
                isCancel = true;
            }
        }
        private void txtReferenceDate_LostFocus(object sender, RoutedEventArgs e)
        {
            // Also called directly from KeyDown on Enter. The label list and the combo item at the
            // selected index are both overwritten, which keeps them the same length and order.
            TextBox txt = (TextBox)sender;
            if (!isCancel)
            {
                int idx = cmbReferenceDate.SelectedIndex;
                if (idx < 0)
                    return;

                ConfigDlgCmnData.ReferenceDateLabel[idx] = txt.Text;
                cmbReferenceDate.Items[idx] = txt.Text;
                // The combo's SelectedIndex is set again after Refresh, so the entry just renamed
                // stays selected.
                cmbReferenceDate.Items.Refresh();
                cmbReferenceDate.SelectedIndex = idx;
            }
            txt.Visibility = Visibility.Hidden;
            // Focus moves to the Cancel button so the hidden text box no longer holds keyboard
            // focus. isCancel is then cleared for the next edit.
            CancelButton.Focus();
            isCancel = false;
        }

        /// <summary>
        /// As a tunneling preview event, this runs for any mouse press in the window before the
        /// clicked control sees it, so the inline editors are hidden on any click.
        /// </summary>
        private void Window_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            //基準日文節入力TEXTBOXの可視を消す
            txtReferenceDate.Visibility = Visibility.Hidden;
            //年月日表示文節入力TEXTBOXの可視を消す
            txtYmdFormat.Visibility = Visibility.Hidden;
        }
        private void cmbReferenceDate_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Opens the inline editor over the combo, filled with the selected label and with the
            // caret at the end. menuAdd_Click and menuEdit_Click also call this, with null event
            // arguments.
            ComboBox cmb = (ComboBox)sender;
            if (cmb.SelectedItem == null)
                return;

            txtReferenceDate.Text = cmb.SelectedItem.ToString();
            txtReferenceDate.CaretIndex = txtReferenceDate.Text.Length;
            txtReferenceDate.Visibility = Visibility.Visible;
            txtReferenceDate.Focus();
        }
        private void cmbReferenceDate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            if (!IsInit)
                return;

            // A negative index, for example after every entry has been deleted, leaves the
            // calendar unchanged.
            ComboBox cmb = (ComboBox)sender;
            int idx = cmb.SelectedIndex;
            if (idx < 0)
                return;

            // The stored "yyyyMMdd" string for this entry is loaded into the calendar.
            DateTime dtSel = CmnProc.GetDateTime(ConfigDlgCmnData.ReferenceDate[idx]);
            CalendarCtrlMemory.DisplayDate = dtSel;
            CalendarCtrlMemory.SelectedDate = dtSel;
            // Called directly because assigning the same SelectedDate may not raise the event. The
            // days label is therefore refreshed for the new entry in every case.
            CalendarCtrlMemory_SelectedDatesChanged(CalendarCtrlMemory, null!);

        }
        
        private void cmbContextMenu_Opened(object sender, RoutedEventArgs e)
        {
        }

        //*****************************************************************************
        // コンテキストメニュー(基準日関連)操作処理
        //*****************************************************************************
        private void menuAdd_Click(object sender, RoutedEventArgs e)
        {

            // A new entry gets the localized default label and today's date, and is added to all
            // three lists so they stay parallel. It is then selected and opened for editing.
            cmbReferenceDate.Items.Add(Country.GetWord("基準日"));
            int idx = cmbReferenceDate.Items.Count - 1;

            ConfigDlgCmnData.ReferenceDateLabel.Add(Country.GetWord("基準日"));
            ConfigDlgCmnData.ReferenceDate.Add(DateTime.Now.Date.ToString("yyyyMMdd"));

            cmbReferenceDate.SelectedIndex = idx;

            cmbReferenceDate_MouseDoubleClick(cmbReferenceDate, null!);

            // The default label is fully selected, so typing replaces it instead of appending to
            // it.
            txtReferenceDate.SelectAll();

        }
        private void btnAddAlarm_Click(object sender, RoutedEventArgs e)
        {
            // No alarm is created once the current working page holds ALM_MAX_NUM alarms. A
            // warning is shown instead.
            if (AlarmPageWk[Page].AlarmData.Count >= ConfigAlarmData.ALM_MAX_NUM)
            {
                MessageDialog md;
                md = new MessageDialog("VTS", "最大数に達したので作成を終了します。", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                md.ShowDialog();
                return;
            }

            // The alarm is created on the working page, so it is saved only if OK is pressed. Its
            // name is the current reference date label.
            ConfigAlarmData data = new ConfigAlarmData(mainWindow, AlarmPageWk[Page], Page, ConfigAlarmData.MODE_NEW_REC, false);
            data.Name = cmbReferenceDate.Text;
            // A date alarm made from the reference date is a user alarm of the clock-time kind.
            data.AlmType = ConfigAlarmData.ALM_USER | ConfigAlarmData.ALM_NORMAL;
            data.Enable = true;
            System.Windows.Controls.Calendar? cld = CalendarCtrlMemory;
            data.AlarmDateTime = cld.SelectedDate!.Value;
            // The check uses the current time, not just the date. Example: picking today at 09:00
            // gives a negative span, so even today's date becomes a yearly date.
            TimeSpan spn = data.AlarmDateTime - DateTime.Now;
            // A date that has already passed is stored in the year 1111 with only month and day
            // kept, which stands for a yearly date. 1111 is not a leap year, so 29 February
            // becomes 28 February.
            if(spn.TotalSeconds <= 0)
            {
                DateTime dt = new DateTime(1111, cld.SelectedDate.Value.Month, Math.Min(cld.SelectedDate.Value.Day, DateTime.DaysInMonth(1111, cld.SelectedDate.Value.Month)), 0,0,0);
                data.AlarmDateTime = dt;
            }

            // AlarmDateTimeS starts with the same value as the alarm time, and the page's alarm
            // display is then rebuilt.
            data.AlarmDateTimeS = data.AlarmDateTime;
            AlarmPageWk[Page].AlarmData.Add(data);
            SetDlgAlarm(true);

        }
        private void menuEdit_Click(object sender, RoutedEventArgs e)
        {
            // Reuses the double-click handler to open the inline label editor for the selected
            // entry.
            cmbReferenceDate_MouseDoubleClick(cmbReferenceDate, null!);
        }
        private void menuMove_Click(object sender, RoutedEventArgs e)
        {

            // Moves the selected entry to the top, up one, down one or to the end. Each move
            // returns early when the entry is already at that edge.
            int idx = cmbReferenceDate.SelectedIndex;
            MenuItem mnu = sender as MenuItem;
            int newIdx = idx;
            switch (mnu!.Name)
            {
                case "menuTopMove":
                    if (idx <= 0)
                        return;
                    else
                        newIdx = 0;
                    break;
                case "menuPrevMove":
                    if (idx <= 0)
                        return;
                    else
                        newIdx--;
                    break;
                case "menuNextMove":
                    if (idx >= cmbReferenceDate.Items.Count - 1)
                        return;
                    else
                        newIdx++;
                    break;
                case "menuEndMove":
                    if (idx >= cmbReferenceDate.Items.Count - 1)
                        return;
                    else
                        newIdx = cmbReferenceDate.Items.Count - 1;
                    break;
                default:
                    break;
            }

            // The entry is removed and then inserted at newIdx in all three lists, so labels,
            // dates and combo items keep the same order. Example: with 4 entries, moving index 1
            // to the end removes it (leaving 3) and inserts it at index 3, which is the end.
            string refLabel = ConfigDlgCmnData.ReferenceDateLabel[idx];
            string refDate = ConfigDlgCmnData.ReferenceDate[idx];

            ConfigDlgCmnData.ReferenceDateLabel.RemoveAt(idx);
            ConfigDlgCmnData.ReferenceDateLabel.Insert(newIdx, refLabel);
            ConfigDlgCmnData.ReferenceDate.RemoveAt(idx);
            ConfigDlgCmnData.ReferenceDate.Insert(newIdx, refDate);

            cmbReferenceDate.Items.RemoveAt(idx);
            cmbReferenceDate.Items.Insert(newIdx, refLabel);
            // The moved entry stays selected, so repeated moves keep working on the same entry.
            cmbReferenceDate.SelectedIndex = newIdx;

        }
        private void menuDelete_Click(object sender, RoutedEventArgs e)
        {

            // Deleting with nothing selected does nothing.
            int idx = cmbReferenceDate.SelectedIndex;
            if (idx < 0)
                return;

            // Both data lists and the combo lose the same index, which keeps them parallel.
            ConfigDlgCmnData.ReferenceDateLabel.RemoveAt(idx);
            ConfigDlgCmnData.ReferenceDate.RemoveAt(idx);

            cmbReferenceDate.Items.RemoveAt(idx);
            // Selects the entry that now holds the same index, or the last entry when the deleted
            // one was last. Example: deleting index 2 of 3 selects index 1. Deleting the only
            // entry gives -1, so nothing is selected.
            cmbReferenceDate.SelectedIndex = idx < cmbReferenceDate.Items.Count - 1 ? idx : cmbReferenceDate.Items.Count - 1;

        }

        //*****************************************************************************
        // 年月日書式関連処理
        //*****************************************************************************
        private void cmbYmdFormat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            if (!IsInit)
                return;

            // The combo index is cast to Country.DateFormat, so the combo items must follow the
            // enum order. The preview changes at once, and Cancel restores the saved value.
            Country.YmdFormat = (Country.DateFormat)cmbYmdFormat.SelectedIndex;
            ConfigDlgCmnData.YmdFormat = (int)Country.YmdFormat;

            // The weekday culture can be chosen only for the User date format. For every other
            // format the controls are disabled.
            lblWeekdayCulture.IsEnabled = false;
            cmbWeekdayCulture.IsEnabled = false;

            if (Country.YmdFormat == Country.DateFormat.User)
            {
                lblWeekdayCulture.IsEnabled = true;
                cmbWeekdayCulture.IsEnabled = true;
            }

            UpdateWindow();

        }
        private void cmbYmdFormat_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ComboBox cmb = (ComboBox)sender;
            if (cmb.SelectedItem == null)
                return;
            // Selecting index 1 raises SelectionChanged, which switches to the User format and
            // enables the weekday culture controls before the editor opens.
            cmb.SelectedIndex = 1;//ユーザーを選択してテキストボックスを編集を可能にする
            txtYmdFormat.Text = cmb.SelectedItem.ToString();
            txtYmdFormat.CaretIndex = txtYmdFormat.Text.Length;
            txtYmdFormat.Visibility = Visibility.Visible;
            txtYmdFormat.Focus();
        }
        private void txtYmdFormat_KeyDown(object sender, KeyEventArgs e)
        {

            TextBox txt = (TextBox)sender;
            if (e.Key == Key.Return)
            {
                // Enter commits the typed format to the working settings and to Country. It also
                // replaces the combo item text, so the User entry shows the format string itself.
                int idx = cmbYmdFormat.SelectedIndex;
                if (idx < 0)
                    return;

                ConfigDlgCmnData.YmdFormat = idx;
                ConfigDlgCmnData.YmdFormatStr = txt.Text;

                Country.YmdFormat = (Country.DateFormat)idx;
                Country.YmdFormatStr = txt.Text;

                cmbYmdFormat.Items[idx] = txt.Text;
                cmbYmdFormat.Items.Refresh();
                cmbYmdFormat.SelectedIndex = idx;

                // The editor is hidden and focus moves to the Cancel button, which ends the edit.
                txt.Visibility = Visibility.Hidden;
                CancelButton.Focus();

            }

        }
        private void txtYmdFormat_LostFocus(object sender, RoutedEventArgs e)
        {
            // Losing focus only hides the editor. It does not write ConfigDlgCmnData, but the
            // values that TextChanged put into Country stay in effect.
            TextBox txt = (TextBox)sender;
            txt.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Each keystroke previews the typed format through Country as User format. The working
        /// settings change only when Enter is pressed.
        /// </summary>
        private void txtYmdFormat_TextChanged(object sender, TextChangedEventArgs e)
        {
            Country.YmdFormat = Country.DateFormat.User;
            Country.YmdFormatStr = txtYmdFormat.Text;
            UpdateWindow();
        }

        //*****************************************************************************
        // ラジオボタン操作処理
        //*****************************************************************************
        private void rdoTimeHAlignment_Click(object sender, RoutedEventArgs e)
        {
            var rdo = sender as System.Windows.Controls.RadioButton;
            // The radio button name chooses the alignment: 0 for left, 1 for center and 2 for any
            // other name.
            ConfigDlgCmnData.TimeHAlignment = rdo!.Name == "rdoTimeHAlignmentLeft" ? 0 : rdo.Name == "rdoTimeHAlignmentCenter" ? 1 : 2;
            UpdateWindow();
        }
        private void rdoYmdHAlignment_Click(object sender, RoutedEventArgs e)
        {
            var rdo = sender as System.Windows.Controls.RadioButton;
            ConfigDlgCmnData.YmdHAlignment = rdo!.Name == "rdoYmdHAlignmentLeft" ? 0 : rdo.Name == "rdoYmdHAlignmentCenter" ? 1 : 2;
            UpdateWindow();
        }
        /// <summary>
        /// Shared handler for checkboxes whose value is read while the preview is refreshed.
        /// </summary>
        private void chk_Click(object sender, RoutedEventArgs e)
        {
            UpdateWindow();
        }
        private void btnVacationClear_Click(object sender, RoutedEventArgs e)
        {
            // Clearing sets both dates to DateTime.MinValue and empties both labels.
            ConfigDlgCmnData.VacationDateStart = DateTime.MinValue;
            ConfigDlgCmnData.VacationDateEnd = DateTime.MinValue;
            lblVacationDateStart.Content = "";
            lblVacationDateEnd.Content = "";
        }

        private void rdoVacation_Click(object sender, RoutedEventArgs e)
        {

            var rdo = sender as System.Windows.Controls.RadioButton;

            // Each radio button stores its own code in VacationOperation: none 0, mute 1, alarm
            // off 2, end 4, power off 8, forced power off 10. A name not listed leaves the stored
            // value unchanged.
            if (rdo!.Name == "rdoVacationAlarmMute")
            {
                ConfigDlgCmnData.VacationOperation = 1;
            }
            else if (rdo.Name == "rdoVacationAlarmOff")
            {
                ConfigDlgCmnData.VacationOperation = 2;
            }
            else if (rdo.Name == "rdoVacationVTSEnd")
            {
                ConfigDlgCmnData.VacationOperation = 4;
            }
            else if (rdo.Name == "rdoVacationNone")
            {
                ConfigDlgCmnData.VacationOperation = 0;
            }
            else if (rdo.Name == "rdoVacationPowerOff")
            {
                // Every time power off is selected, a warning is shown that the shutdown request
                // may end Windows without asking first.
                ConfigDlgCmnData.VacationOperation = 8;
                MessageDialog md = new MessageDialog("VTS", Country.GetWord("Windowsの仕様変更によりシャットダウン要求時に\r\n問合わせを出さずに終了する場合があります。"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                md.ShowDialog();
            }
            else if (rdo.Name == "rdoVacationForcePowerOff")
            {
                ConfigDlgCmnData.VacationOperation = 10;
            }
        }

        //*****************************************************************************
        // 指定秒TextBox読み取り処理
        //*****************************************************************************
        private void txtAlarmTime_TextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateWindow();
        }
        private void txtVirtualHourSec_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The number is parsed again on every text change, so the working setting always
            // follows the box. The preview is then refreshed.
            ConfigDlgCmnData.VirtualHourSec = CmnProc.toInt(txtVirtualHourSec.Text, true);
            UpdateWindow();
        }
        private void txtCorrectionSec_TextChanged(object sender, TextChangedEventArgs e)
        {
            ConfigDlgCmnData.CorrectionSec = CmnProc.toDouble(txtCorrectionSec.Text, true);
            UpdateWindow();
        }

        //*****************************************************************************
        // URL TextBox読み取り処理
        //*****************************************************************************
        private void txtURL_TextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateWindow();
        }

        //*****************************************************************************
        //「単語」読み取り処理
        //*****************************************************************************
        private void txtWord_TextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateWindow();
        }

        //*****************************************************************************
        // 共通終了処理
        //*****************************************************************************
        private void Window_Closed(object sender, EventArgs e)
        {
            // Clears the main window's references to the data this dialog used. This happens on OK
            // and on Cancel alike, since both close the window.
            mainWindow.VtsClockCommonData = null!;
            mainWindow.CopyAlmData = null!;
            Close();
        }

        //*****************************************************************************
        // ディスプレイ幅、高とか時計の幅、高を表示する
        //*****************************************************************************
        private void Button_Click(object sender, RoutedEventArgs e)
        {

            // Builds a diagnostic message with the screen size and the clock window's size,
            // position, window state and visibility.
            string strDisp = "画面幅：" + CmnProc.DisplayWidth.ToString() + "\r\n";
                  strDisp += "画面高：" + CmnProc.DisplayHeight.ToString() + "\r\n";
                  strDisp += "時計幅：" + mainWindow.Width.ToString() + "\r\n";
                  strDisp += "時計高：" + mainWindow.Height.ToString() + "\r\n";
                  strDisp += "時計位置横：" + mainWindow.Left.ToString() + "\r\n";
                  strDisp += "時計位置縦：" + mainWindow.Top.ToString() + "\r\n";
                  strDisp += "画面状態：" + mainWindow.WindowState.ToString() + "\r\n";
                  strDisp += "表示状態：" + mainWindow.Visibility.ToString();

            MessageDialog md = new MessageDialog("VTS", strDisp,
                MessageBoxButtons.OK, MessageBoxIcon.Information, "", true, 0);
            md.ShowDialog();

        }

        //*****************************************************************************
        // TabOrder操作処理
        //*****************************************************************************
        private object? GetTabItemData(System.Windows.Controls.ItemsControl itemsControl, DependencyObject item)
        {
            // Finds the item container that holds the clicked element, which is the TabItem for a
            // click on a tab.
            return GetItemContainer(itemsControl, item);
        }
        private void tabCtrl_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Controls.ItemsControl? itemsControl = sender as System.Windows.Controls.ItemsControl;
            if (itemsControl != null)
            {
                // OriginalSource is the element actually hit, which may lie deep inside a tab
                // header, so the containing TabItem is looked up from it.
                FrameworkElement? fe = e.OriginalSource as FrameworkElement;
                if (fe != null)
                {
                    System.Windows.Controls.TabItem draggedTabItem = (System.Windows.Controls.TabItem)GetTabItemData(itemsControl, fe)!;
                    if (draggedTabItem != null)
                    {
                        // Records a drag candidate on every press on a tab. The TabItem is wrapped
                        // in a DataObject under DRAG_DATA_FMT, and the press point is stored in
                        // screen coordinates.
                        tabDragData = new DataObject(DRAG_DATA_FMT, draggedTabItem);
                        Point p = e.GetPosition(itemsControl);
                        tabStartPos = itemsControl.PointToScreen(p);
                    }
                }
            }
        }

        private void tabCtrl_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Releasing the button clears the recorded drag data, so a press that never became a
            // drag leaves nothing behind.
            CleanUpTabDragDropAndDropData();
        }
    }
}
