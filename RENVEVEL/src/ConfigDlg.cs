/*
 * Event handlers for the settings dialog, in three groups: alarm-list context-menu commands,
 * drag-and-drop reordering of the alarm list, and display and option controls. The mouse-down
 * handlers store SelectedIndex and the drag state (listStartPos, listDragData, listDragItemIdx);
 * the menu, move and drop handlers later read that state. CleanUpListDragDropAndDropData resets
 * it. Alarm edits change AlarmPageWk[Page].AlarmData and its parallel MarkColor array, then call
 * SetDlgAlarm(false). Option handlers write into ConfigDlgCmnData and mostly end in UpdateWindow,
 * which does nothing until IsInit is set and then pushes the data to the main window.
 */
#define __BETA81__
#define __1_4__

using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Ink;
using System.Windows.Markup;
using System.Windows.Documents;
using System.Windows.Annotations.Storage;
using VtsApp;
using Utilities;

namespace RENVEVEL
{
    using TAlarmDatas = List<ConfigAlarmData>;
    public partial class ConfigDlg : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Moves the selected alarm onto today's date and keeps its time of day. Only IsNormal
        /// items are changed. If that time has already passed today, a warning is shown and the
        /// date setting is cleared instead. Either way SetDlgAlarm(false) runs afterwards.
        /// </summary>
        private void menuToday_Today(object sender, RoutedEventArgs e)
        {
            // SelectedIndex is -1 when the last right-click did not land on an item, so the
            // command does nothing.
            if (SelectedIndex < 0) return;
            // The index is checked against the current page's list before any element is read.
            if (AlarmPageWk[Page].AlarmData.Count > SelectedIndex)
            {
                string almKey = AlarmPageWk[Page].AlarmData[SelectedIndex].Key;
                var item = AlarmPageWk[Page].AlarmData[SelectedIndex];
                if (!item.IsNormal) return;
                var date = DateTime.Now;
                // Only the alarm's hour, minute and second are kept; the date part comes from now.
                // With an alarm at 18:00:00 and now at 10:00, aDt is today at 18:00:00.
                var aDt = new DateTime(date.Year, date.Month, date.Day,
                                        item.AlarmDateTime.Hour, item.AlarmDateTime.Minute, item.AlarmDateTime.Second);
                var ts = aDt - date;
                // A negative span means the time has already passed today. For example, now
                // 10:00:00 with an alarm at 09:30:00 gives -1800 s. A span of exactly zero takes
                // the future branch.
                if ((ts).TotalSeconds < 0)
                {
                    // 過去
                    string msg1 = Country.GetWord("過去の日時のため日付指定をできませんでした");
                    string msg2 = Country.GetWord("時刻指定を見直してください");
                    MessageDialog dlg = new MessageDialog("VTS", msg1, System.Windows.Forms.MessageBoxButtons.OK,
                                                            System.Windows.Forms.MessageBoxIcon.Warning, msg2, false, 0);
                    dlg.ShowDialog();
                    // After the warning the item is set back to notifying, and ClearYmdSetting
                    // removes its date-specific settings.
                    item.Notify = true;
                    ClearYmdSetting(item);
                }
                else
                {
                    // 未来
                    item.AlarmDateTime = aDt;
                    // The future branch marks the item as date-bound. It sets Notify off,
                    // DayOfWeek to ConfigAlarmData.Weekday, and the calendar icon and glyph. A
                    // non-empty StrCalendar is what imgCalendar_MouseDown later checks to allow
                    // clearing the date.
                    item.Notify = false;
                    item.DayOfWeek = ConfigAlarmData.Weekday;
                    item.Image = "/Resources/calender24.ico";
                    item.StrCalendar = "📅";
                }
                // Runs after both branches, so the dialog is refreshed even when the date was
                // rejected.
                SetDlgAlarm(false);
            }
        }

        /// <summary>
        /// Passes the selected alarm's full date and time to the main window as FakeDateTime in
        /// FAKE_LITE mode. menuAribaiPro_Click does the same with FAKE_PRO; the two differ only in
        /// the mode.
        /// </summary>
        private void menuAribaiLite_Click(object sender, RoutedEventArgs e)
        {
            if (SelectedIndex < 0) return;
            if (AlarmPageWk[Page].AlarmData.Count > SelectedIndex)
            {
                var aDt = AlarmPageWk[Page].AlarmData[SelectedIndex].AlarmDateTime;
                mainWindow.FakeDateTime = aDt;
                mainWindow.FakeDateTimeMode = MainWindow.FAKE_LITE;
            }
        }
        private void menuAribaiPro_Click(object sender, RoutedEventArgs e)
        {
            if (SelectedIndex < 0) return;
            if (AlarmPageWk[Page].AlarmData.Count > SelectedIndex)
            {
                var aDt = AlarmPageWk[Page].AlarmData[SelectedIndex].AlarmDateTime;
                mainWindow.FakeDateTime = aDt;
                mainWindow.FakeDateTimeMode = MainWindow.FAKE_PRO;
            }
        }

        /// <summary>
        /// Uses GetIndex() rather than SelectedIndex. A negative index skips the dialog. The dialog
        /// is modal and receives the alarm item object itself.
        /// </summary>
        private void menuItem_HMSConv(object sender, RoutedEventArgs e)
        {
            int index = GetIndex();
            if (index < 0) return;
            HMSConvDlg dlg = new HMSConvDlg(this, AlarmPageWk[Page].AlarmData[index]);
            dlg.ShowDialog();
        }

        // Delete除くYmdデータの解除
        private void ResetAlmData(ConfigAlarmData almData, bool timeOnly = true)
        {
            ClearYmdSetting(almData);
        }

      /// <summary>
      /// Records a drag candidate without starting a drag: a DataObject in DRAG_DATA_FMT, the
      /// item's index, and the press point in screen coordinates. listBox_PreviewMouseMove compares
      /// positions in that same coordinate space. It also selects the item for the menu commands.
      /// </summary>
      private void listBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
      {
        var itemsControl = sender as ItemsControl;
        if (itemsControl != null)
        {
          var ds = e.OriginalSource as FrameworkElement;
          if (ds != null)
          {
            // GetItemData yields null when the press is outside any item container, so presses on
            // empty list space leave the drag state unset.
            var data = (ConfigAlarmData)GetItemData(itemsControl, ds);
            if (data != null)
            {
              listDragData = new DataObject(DRAG_DATA_FMT, data);
              listDragItemIdx = data.Index;
              SelectedIndex = listDragItemIdx.Value;
              var listCtrlPt = e.GetPosition(itemsControl);
              listStartPos = itemsControl.PointToScreen(listCtrlPt);
            }
          }
        }
      }
      /// <summary>
      /// Position of the last clicked item in AlarmPageWk[Page].AlarmData. A right press resets it
      /// to -1, and the value stays -1 if the press misses an item.
      /// </summary>
      int SelectedIndex { get; set; }

        /// <summary>
        /// Created and started on the first right-button press over an item, then left running.
        /// Later presses reuse the same instance.
        /// </summary>
        System.Diagnostics.Stopwatch RBSw = null;

        /// <summary>
        /// Runs before the context menu opens, so the menu commands act on the item under the
        /// pointer.
        /// </summary>
        private void listBox_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            SelectedIndex = -1;
            var itemsControl = sender as ItemsControl;
            if (itemsControl == null) return;
            var data = (ConfigAlarmData)GetItemData(itemsControl, ((FrameworkElement)e.OriginalSource));
            if (data == null) return;
            SelectedIndex = data.Index;
            if (RBSw == null)
            {
                RBSw = new System.Diagnostics.Stopwatch();
                RBSw.Start();
            }
        }

        /// <summary>
        /// A drag begins only after a left press on an item has set listStartPos and the pointer
        /// has moved past the system drag threshold. DoDragDrop blocks until the drop finishes, and
        /// the drag state is cleared right after.
        /// </summary>
        private void listBox_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            var itemsControl = sender as ItemsControl;
            if (itemsControl != null)
            {
                if (listStartPos != null)
                {
                    var listCtrlPt = e.GetPosition(itemsControl);
                    var point = itemsControl.PointToScreen(listCtrlPt);
                    var delta = point - listStartPos.Value;
                    if (IsDragStartable(delta))
                    {
                        // listBox_PreviewDrop runs inside this call, so its changes are complete
                        // before the cleanup that follows.
                        DragDrop.DoDragDrop(itemsControl, listDragData, DragDropEffects.Move);
                        CleanUpListDragDropAndDropData();
                    }
                }
            }
        }

        /// <summary>
        /// Releasing the button without dragging clears the state, so a later mouse move cannot
        /// start a stale drag.
        /// </summary>
        private void listBox_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            CleanUpListDragDropAndDropData();
        }

        /// <summary>
        /// Reorders alarms on the current page. With Ctrl held it swaps the dragged and target
        /// items; otherwise it moves the dragged item to the target position. MarkColor entries are
        /// rearranged the same way, and for moves each shifted item's Key is rewritten.
        /// </summary>
        private void listBox_PreviewDrop(object sender, DragEventArgs e)
        {

            var itemsControl = sender as ItemsControl;
            if ((itemsControl != null) && (listDragData != null))
            {
                var itemsSource = (System.Collections.IList)itemsControl.ItemsSource;
                var item = listDragData.GetData(DRAG_DATA_FMT);
                var aList = AlarmPageWk[Page].AlarmData;

                var dropTargetSource = e.OriginalSource as DependencyObject;
                var data = (ConfigAlarmData)GetItemData(itemsControl, dropTargetSource);
                // A drop outside any item returns at once. The caller in listBox_PreviewMouseMove
                // still clears the drag state once DoDragDrop returns.
                if (data == null) return;

                // listDragItemIdx is set together with listDragData in the left-button handler, so
                // it has a value whenever listDragData is not null.
                int beforeIndex = (int)listDragItemIdx;
                int afterIndex = data.Index;
                int? targetIndex = GetItemIndex(itemsControl, data);
                if (targetIndex.HasValue)
                {
                    // MarkColor is indexed by the same positions as the alarm list, so every
                    // reorder below must apply the same permutation to it.
                    var befColor = MarkColor[beforeIndex];
                    var aftColor = MarkColor[afterIndex];

                    // Either Ctrl key counts as held.
                    if ( ((Keyboard.GetKeyStates(System.Windows.Input.Key.RightCtrl) & KeyStates.Down) > 0) 
                        || ((Keyboard.GetKeyStates(System.Windows.Input.Key.LeftCtrl) & KeyStates.Down) > 0)
                        )
                    {
                        {
                            // Swap: dragging item 1 onto item 4 exchanges those two alarms and
                            // their colors. All other positions stay as they were.
                            var befItem = aList[beforeIndex];
                            aList[beforeIndex] = aList[afterIndex];
                            aList[afterIndex] = befItem;
                            MarkColor[beforeIndex] = aftColor;
                            MarkColor[afterIndex] = befColor;
                        }
                    }
                    else
                    {
                        // Move down, e.g. before=1 and after=4. A copy is inserted at 5 and the
                        // original at 1 is removed, so items 2..4 shift to 1..3 and the dragged
                        // item lands at 4. The colors follow: cols holds MarkColor[2..4] and then
                        // MarkColor[1], written back to 1..4.
                        if (beforeIndex < afterIndex)
                        {
                            // Inserting after the target and then removing the earlier original is
                            // what leaves the item exactly at afterIndex.
                            aList.Insert(afterIndex + 1, aList[beforeIndex]);
                            aList.RemoveAt(beforeIndex);
                            var cols = new string[afterIndex - beforeIndex + 1];
                            for (int i = 0; i < cols.Length - 1; i++)
                            {
                                cols[i] = MarkColor[beforeIndex + (i + 1)];
                            }
                            cols[cols.Length - 1] = MarkColor[beforeIndex];
                            for (int i = beforeIndex; i <= afterIndex; i++)
                            {
                                // Keys have the form "Page,position". txtBoxTime_LostFocus finds
                                // alarms by Key, so each shifted item's Key must match its new
                                // position.
                                aList[i].Key = $"{Page},{i}";
                            }
                            for (int i = 0; i < cols.Length; i++)
                            {
                                MarkColor[beforeIndex + i] = cols[i];
                            }
                        }
                        else
                        {
                            // Move up, e.g. before=4 and after=1. Inserting at 1 pushes the
                            // original to 5, which is why before+1 is removed. cols becomes
                            // MarkColor[4] followed by MarkColor[1..3], written to 1..4.
                            aList.Insert(afterIndex, aList[beforeIndex]);
                            aList.RemoveAt(beforeIndex + 1);
                            var cols = new string[beforeIndex - afterIndex + 1];
                            cols[0] = MarkColor[beforeIndex];
                            for (int i = 1; i < cols.Length; i++)
                            {
                                cols[i] = MarkColor[afterIndex + (i - 1)];
                            }
                            for (int i = 0; i < cols.Length; i++)
                            {
                                MarkColor[afterIndex + i] = cols[i];
                            }
                            for (int i = afterIndex; i <= beforeIndex; i++)
                            {
                                aList[i].Key = $"{Page},{i}";
                            }
                        }
                    }
                    // Refreshes the dialog after either a swap or a move.
                    SetDlgAlarm(false);
                }
                CleanUpListDragDropAndDropData();
            }
        }

        /// <summary>
        /// Allows Move only when the data carries DRAG_DATA_FMT and the event comes from this list
        /// itself; data from other controls or applications gets None. Marking the event handled
        /// stops the default handling from changing the effect.
        /// </summary>
        private void listBox_PreviewDragEnter(object sender, DragEventArgs e)
        {
            bool dataPresent = e.Data.GetDataPresent(DRAG_DATA_FMT);
            if (dataPresent && sender == e.Source)
            {
                e.Effects = DragDropEffects.Move;
            }
            else
            {
                e.Effects = DragDropEffects.None;
            }
            e.Handled = true;
        }

        private void listBox_PreviewDragLeave(object sender, DragEventArgs e)
        {
        }

        /// <summary>
        /// Repeats the enter check on every drag-over, so the effect shown stays consistent while
        /// the pointer moves over the list.
        /// </summary>
        private void listBox_PreviewDragOver(object sender, DragEventArgs e)
        {
            bool dataPresent = e.Data.GetDataPresent(DRAG_DATA_FMT);
            if (dataPresent && sender == e.Source)
            {
                e.Effects = DragDropEffects.Move;
            }
            else
            {
                e.Effects = DragDropEffects.None;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Movement must be strictly greater than the system minimum on either axis. With a minimum
        /// of 4, a delta of (5,0) starts a drag and (4,4) does not.
        /// </summary>
        private bool IsDragStartable(Vector delta)
        {
            return (SystemParameters.MinimumHorizontalDragDistance < Math.Abs(delta.X)) ||
                   (SystemParameters.MinimumVerticalDragDistance < Math.Abs(delta.Y));
        }

        /// <summary>
        /// Clears the tab drag state the same way the list state is cleared.
        /// </summary>
        private void CleanUpTabDragDropAndDropData()
        {
            tabStartPos = null;
            tabDragData = null;
        }

        private void CleanUpListDragDropAndDropData()
        {
            listStartPos = null;
            listDragItemIdx = null;
            listDragData = null;
        }

        /// <summary>
        /// ContainerFromElement searches upward from the given element for the item container that
        /// holds it. The result is null for null input or for an element outside every item.
        /// </summary>
        private FrameworkElement GetItemContainer(ItemsControl itemsControl, DependencyObject item)
        {
            if ((itemsControl == null) || (item == null))
            {
                return null;
            }
            return itemsControl.ContainerFromElement(item) as FrameworkElement;
        }

        /// <summary>
        /// The item's data is the container's DataContext, which is the bound ConfigAlarmData.
        /// </summary>
        private object GetItemData(ItemsControl itemsControl, DependencyObject item)
        {
            var itemContainer = GetItemContainer(itemsControl, item);
            return ((itemContainer != null) ? itemContainer.DataContext : null);
        }

        /// <summary>
        /// Returns -1 when the data is not in ItemsSource.
        /// </summary>
        private int GetItemIndex(ItemsControl itemsControl, object data)
        {
            var srcList = (System.Collections.IList)itemsControl.ItemsSource;
            return srcList.IndexOf(data);
        }

        /// <summary>
        /// A left press clears both tab and list drag state.
        /// </summary>
        private void PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            CleanUpTabDragDropAndDropData();
            CleanUpListDragDropAndDropData();
        }

        /// <summary>
        /// Sets the Mark item's text from the item's IsMark and decides whether Paste is enabled.
        /// Paste is disabled when the copied alarm's type differs from the target's in any bit
        /// other than ALM_USER.
        /// </summary>
        private void contextMenu_Opened(object sender, RoutedEventArgs e)
        {

            int index = GetIndex();
            // Returning early here leaves the menu items in whatever state they had before.
            if (listAlarmUser.Items.Count == 0) return;
            if (index == -1) return;
            if (AlarmPageWk[Page].AlarmData[index].IsMark)
            {
                menuMark.Header = Country.GetWord("マーク解除");// "マーク解除";
            }
            else
            {
                menuMark.Header = Country.GetWord("マーク");
            }

            contextMenu.Visibility = Visibility.Visible;
            // The user tab first enables Paste; the type check below can still disable it.
            if (IsSelectedUserTab)
            {
                menuPaste.IsEnabled = true;

            }
            // When SrcIndex or SelectedIndex is negative, Paste keeps the state set above.
            if (SrcIndex < 0 || SelectedIndex < 0) return;
            if (AlarmPageWk[Page].AlarmData.Count <= SelectedIndex) return;
            // Masking out ALM_USER lets a user alarm and a non-user alarm of the same base type
            // count as compatible.
            if ( (mainWindow.CopyAlmData.AlmType & ~ConfigAlarmData.ALM_USER) != (AlarmPageWk[Page].AlarmData[SelectedIndex].AlmType & ~ConfigAlarmData.ALM_USER) )
            {
                menuPaste.IsEnabled = false;
                return;
            }
            menuPaste.IsEnabled = true;
        }

        ConfigCommonData BefConfigDlgCmnData;

        private void cmbFontFamily_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateWindow();
        }

        private void chkFont_Click(object sender, RoutedEventArgs e)
        {
            UpdateWindow();
        }

        private void chkAlarm_Click(object sender, RoutedEventArgs e)
        {
            UpdateWindow();
        }

        private void txtMarjin_TextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateWindow();
        }

        private void txtYmdFontSizeRate_TextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateWindow();
        }

        private void chkFontShadow_Click(object sender, RoutedEventArgs e)
        {
            UpdateWindow();
        }

        /// <summary>
        /// Ignores ValueChanged while ConfigDlgCmnData is still null, for example during
        /// initialization.
        /// </summary>
        private void sldShadowMargin_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider sld = (Slider)sender;
            if (ConfigDlgCmnData != null)
            {
                ConfigDlgCmnData.ShadowMargin = sld.Value;
                UpdateWindow();
            }
        }

        /// <summary>
        /// Does nothing until IsInit is set. After that it copies the controls into
        /// ConfigDlgCmnData with CtrlToCommonData, assigns the result to the main window, and
        /// redraws it. The copy must happen first so the main window gets the current values.
        /// </summary>
        private void UpdateWindow()
        {
            if (!IsInit) return;
            CtrlToCommonData();
            mainWindow.VtsClockCommonData = ConfigDlgCmnData;
            mainWindow.UpdateWindow();
        }
        private void txtLogViewer_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Stores the viewer path as typed, without checking it.
            ConfigDlgCmnData.LogViewer = txtLogViewer.Text;
        }

        private void chkOtherVolCon_Click(object sender, RoutedEventArgs e)
        {
            var chk = sender as CheckBox;
        }

        /// <summary>
        /// If the file picker is cancelled, the current viewer path stays as it was.
        /// </summary>
        private void btnRef_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.Filter = Country.GetWord("全てのファイル") + " (*.*)|*.*";
            if (dlg.ShowDialog() == true)
            {
                txtLogViewer.Text = dlg.FileName;
            }

            dlg = null;
        }

        private void btnReset_Click(object sender, RoutedEventArgs e)
        {
            // Resets the viewer to the Windows Notepad path.
            txtLogViewer.Text = @"C:\Windows\System32\notepad.exe";
        }

        /// <summary>
        /// Opens the log file in the configured viewer. If Start fails, for example because the
        /// program does not exist, the error is logged and shown rather than thrown.
        /// </summary>
        private void btnDisp_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process pro = new System.Diagnostics.Process();

            // The viewer is started directly, without the shell, with the log path passed quoted as
            // its only argument.
            pro.StartInfo.UseShellExecute = false;

            pro.StartInfo.RedirectStandardInput = false;
            pro.StartInfo.RedirectStandardOutput = false;

            //アプリケーションを起動する
            pro.StartInfo.FileName = txtLogViewer.Text;
            // Quoting keeps a log path that contains spaces as a single argument.
            pro.StartInfo.Arguments = "\"" + Logger.LogFile + "\"";
            try
            {
                pro.Start();
            }
            catch (Exception ex)
            {
                Logger.LogWrite(Logger.__FILE__, Logger.__LINE__, "error {0}", ex.Message);
                MessageDialog msgdlg = new MessageDialog("VTS", ex.Message, System.Windows.Forms.MessageBoxButtons.OK,
                                                        System.Windows.Forms.MessageBoxIcon.Error, "", false, 0);
                msgdlg.ShowDialog();
            }
        }

        /// <summary>
        /// The log is deleted only after the user confirms with Yes.
        /// </summary>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            string msg = Country.GetWord("ログを削除してももよろしいですか？");
            MessageDialog msgdlg = new MessageDialog("VTS", msg, System.Windows.Forms.MessageBoxButtons.YesNo,
                            System.Windows.Forms.MessageBoxIcon.Question, "", false, 0);
            msgdlg.ShowDialog();
            if (msgdlg.Result == System.Windows.Forms.DialogResult.Yes)
            {
                // File.Delete throws if the log is locked; the error is logged and shown.
                try
                {
                    File.Delete(Logger.LogFile);
                }
                catch (Exception ex)
                {
                    Logger.LogWrite(Logger.__FILE__, Logger.__LINE__, "error {0}", ex.Message);
                    MessageDialog errdlg = new MessageDialog("VTS", ex.Message, System.Windows.Forms.MessageBoxButtons.OK,
                                                            System.Windows.Forms.MessageBoxIcon.Error, "", false, 0);
                    errdlg.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Same launch as btnDisp_Click, but opens the settings file at CmnProc.VtsIniPath with the
        /// same viewer.
        /// </summary>
        private void btnIniDisp_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process pro = new System.Diagnostics.Process();

            pro.StartInfo.UseShellExecute = false;

            pro.StartInfo.RedirectStandardInput = false;
            pro.StartInfo.RedirectStandardOutput = false;

            //アプリケーションを起動する
            pro.StartInfo.FileName = txtLogViewer.Text;
            // Quoted so an ini path with spaces stays one argument.
            pro.StartInfo.Arguments = "\"" + CmnProc.VtsIniPath + "\"";
            try
            {
                pro.Start();
            }
            catch (Exception ex)
            {
                Logger.LogWrite(Logger.__FILE__, Logger.__LINE__, "error {0}", ex.Message);
                MessageDialog msgdlg = new MessageDialog("VTS", ex.Message, System.Windows.Forms.MessageBoxButtons.OK,
                                                        System.Windows.Forms.MessageBoxIcon.Error, "", false, 0);
                msgdlg.ShowDialog();
            }
        }

        /// <summary>
        /// The top and bottom position buttons are enabled only while date display is on.
        /// </summary>
        private void chkYmdDisp_Click(object sender, RoutedEventArgs e)
        {
            ConfigDlgCmnData.YmdDisp = (bool)chkYmdDisp.IsChecked;
            {
                bool isYmdDisp = ConfigDlgCmnData.YmdDisp;
                rdoYmdBottom.IsEnabled = isYmdDisp;
                rdoYmdTop.IsEnabled = isYmdDisp;
            }
            UpdateWindow();
        }

        private void chkSecDisp_Click(object sender, RoutedEventArgs e)
        {
            ConfigDlgCmnData.SecDisp = (bool)chkSecDisp.IsChecked;
            UpdateWindow();
        }

        private void txtSecFontSizeRate_TextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateWindow();
        }

        /// <summary>
        /// Marks every timer alarm from ALM_TIMER1_POS through ALM_TIMER_END_POS (inclusive) as
        /// modified on the page given by ConfigDlgCmnData.SelectPage. The GainProgress value and
        /// its change notice are set on every pass of the loop.
        /// </summary>
        private void chkGainProgress_Click(object sender, RoutedEventArgs e)
        {
            for (int Idx = ConfigAlarmData.ALM_TIMER1_POS; Idx <= ConfigAlarmData.ALM_TIMER_END_POS; Idx++)
            {
                ConfigAlarmData item = AlarmPageWk[ConfigDlgCmnData.SelectPage].AlarmData[Idx];
                item.IsModify = true;
                ConfigDlgCmnData.GainProgress = (bool)chkGainProgress.IsChecked;
                ConfigDlgCmnData.OnPropertyChanged("GainProgress");
            }
        }

        /// <summary>
        /// YmdDispPos uses 1 for top and 3 for bottom, and rdoYmdBottom_Click writes the same
        /// encoding.
        /// </summary>
        private void rdoYmdTop_Click(object sender, RoutedEventArgs e)
        {
            ConfigDlgCmnData.YmdDispPos = rdoYmdTop.IsChecked == true ? 1 : 3;
            UpdateWindow();
        }

        private void rdoYmdBottom_Click(object sender, RoutedEventArgs e)
        {
            ConfigDlgCmnData.YmdDispPos = rdoYmdBottom.IsChecked == true ? 3 : 1;
            UpdateWindow();
        }

        /// <summary>
        /// Only stores the flag; the main window is not redrawn.
        /// </summary>
        private void chkStartup_Click(object sender, RoutedEventArgs e)
        {
            ConfigDlgCmnData.StartUp = (bool)chkStartup.IsChecked;
        }

        /// <summary>
        /// Captures the text before the input is applied. textBoxTime_TextChanged passes it to
        /// CmnProc.textBoxTextChanged as the previous value.
        /// </summary>
        private void textBoxTime_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            PrevTxt = ((TextBox)sender).Text;
        }

        private void textBoxTime_TextChanged(object sender, TextChangedEventArgs e)
        {

            CmnProc.textBoxTextChanged(sender, e, PrevTxt);
        }

        /// <summary>
        /// Finds the alarm whose Key equals the text box's Tag and rebuilds its time from Hour, Min
        /// and Sec, keeping its date.
        /// </summary>
        private void txtBoxTime_LostFocus(object sender, RoutedEventArgs e)
        {
            var aTxtBox = sender as TextBox;
            string key = (string)aTxtBox.Tag;
            var aAlmData = AlarmPageWk[Page].AlarmData.Where(x => x.Key == key).FirstOrDefault();

            // An out-of-range field such as hour 25 makes the DateTime constructor throw. If no
            // alarm matches the key, the access fails instead. Both cases are caught and logged,
            // and the alarm keeps its previous time without being marked modified.
            try
            {
                aAlmData.AlarmDateTime = new DateTime(aAlmData.AlarmDateTime.Year, aAlmData.AlarmDateTime.Month, aAlmData.AlarmDateTime.Day,
                                                            CmnProc.toInt(aAlmData.Hour, true), CmnProc.toInt(aAlmData.Min, true), CmnProc.toInt(aAlmData.Sec, true));
                aAlmData.IsModify = true;
            }
            catch (Exception ex)
            {
                Logger.LogWrite(Logger.__FILE__, Logger.__LINE__, "txtBoxTime_LostFocus Error: {1}", Page, ex.Message);
            }
        }

        /// <summary>
        /// A right press on a time box removes that box's context menu.
        /// </summary>
        private void textBoxTime_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.RightButton == MouseButtonState.Pressed)
            {
                ((Control)sender).ContextMenu = null;
            }
        }
        private void txt_TextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateWindow();
        }
        /// <summary>
        /// Escape first hides an open popup, txtReferenceDate before txtYmdFormat, one per press.
        /// Only when neither is shown does it cancel the dialog. Home moves focus to cmbAlarmSet.
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                if (txtReferenceDate.Visibility == Visibility.Visible)
                {
                    txtReferenceDate.Visibility = Visibility.Collapsed;
                    CancelButton.Focus();
                    return;
                }
                else if (txtYmdFormat.Visibility == Visibility.Visible)
                {
                    txtYmdFormat.Visibility = Visibility.Collapsed;
                    CancelButton.Focus();
                    return;
                }
                Button_ClickCancel(null, null);
            }
            if (e.Key == Key.Home)
            {
                cmbAlarmSet.Focus();
            }
        }

        /// <summary>
        /// Clears the selected alarm's date after confirmation. It acts only when the item has a
        /// date, meaning StrCalendar is not empty.
        /// </summary>
        private void imgCalendar_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (SelectedIndex < 0) return;
            if (AlarmPageWk[Page].AlarmData.Count <= SelectedIndex) return;
            var item = AlarmPageWk[Page].AlarmData[SelectedIndex];
            if (item.StrCalendar.Length == 0) return;

            // Clears the drag state so that this press cannot start a drag after the modal dialog
            // closes.
            CleanUpTabDragDropAndDropData();
            CleanUpListDragDropAndDropData();

            var result = false;
            string msg = Country.GetWord("日付指定を解除しますか？");// "日付指定を解除しますか？"
            MessageDialog msgdlg = new MessageDialog("VTS", msg, System.Windows.Forms.MessageBoxButtons.OKCancel,
                                                            System.Windows.Forms.MessageBoxIcon.Question, "", false, 0);
            msgdlg.ShowDialog();
            result = msgdlg.Result == System.Windows.Forms.DialogResult.OK;
            if (result)
            {

                item.IsModify = true;
                // Year 1, January 1 means "no date" while the time of day is kept (ClearYmdSetting
                // would drop it); DayOfWeek 255 then rings every day. The image (not shown) and
                // Notify (ringing state) values are not reset here; the date tooltip is.
                item.AlarmDateTime = new DateTime(1, 1, 1, item.AlarmDateTime.Hour, item.AlarmDateTime.Minute, item.AlarmDateTime.Second);
                item.StrCalendar = "";
                item.TooltipYMD = null;
                item.OnPropertyChanged("StrCalendar");
                item.OnPropertyChanged("TooltipYMD");
            }
        }

        /// <summary>
        /// The main-opacity slider and its label are enabled only when the title bar is hidden. The
        /// setting takes effect at the next start.
        /// </summary>
        private void chkNotTitleBar_Click(object sender, RoutedEventArgs e)
        {
            var chk = sender as CheckBox;
            ConfigDlgCmnData.NotTitleBar = (bool)chk.IsChecked;
            sliderMainOpacity.IsEnabled = (bool)chk.IsChecked;
            lblSlider.IsEnabled = (bool)chk.IsChecked;

            string msg = Country.GetWord("次回起動時から有効になります");
            MessageDialog msgdlg = new MessageDialog("VTS", msg, System.Windows.Forms.MessageBoxButtons.OK,
                                                            System.Windows.Forms.MessageBoxIcon.Information, "", false, 0);
            msgdlg.ShowDialog();
        }

        private void chkTaskTray_Click(object sender, RoutedEventArgs e)
        {
            var chk = sender as CheckBox;
            ConfigDlgCmnData.IsTaskTray = (bool)chk.IsChecked;


            string msg = Country.GetWord("次回起動時から有効になります");
            MessageDialog msgdlg = new MessageDialog("VTS", msg, System.Windows.Forms.MessageBoxButtons.OK,
                                                            System.Windows.Forms.MessageBoxIcon.Information, "", false, 0);
            msgdlg.ShowDialog();
        }

        private void chkMultiLaunch_Click(object sender, RoutedEventArgs e)
        {
            var chk = sender as CheckBox;
            ConfigDlgCmnData.IsMultiLaunch = (bool)chk.IsChecked;

            string msg = Country.GetWord("次回起動時から有効になります");
            MessageDialog msgdlg = new MessageDialog("VTS", msg, System.Windows.Forms.MessageBoxButtons.OK,
                                                            System.Windows.Forms.MessageBoxIcon.Information, "", false, 0);
            msgdlg.ShowDialog();
        }

        private void chkMultiMonitor_Click(object sender, RoutedEventArgs e)
        {
            var chk = sender as CheckBox;
            ConfigDlgCmnData.IsMultiMonitor = (bool)chk.IsChecked;
        }

        private void chkClickThroughMode_Click(object sender, RoutedEventArgs e)
        {
            var chk = sender as CheckBox;
            ConfigDlgCmnData.ClickThroughMode = (bool)chk.IsChecked;
        }

        private void chkHDMode_Click(object sender, RoutedEventArgs e)
        {
            var chk = sender as CheckBox;
            ConfigDlgCmnData.IsHDMode = (bool)chk.IsChecked;
        }

        private void chkKeyBord_Click(object sender, RoutedEventArgs e)
        {
            var chk = sender as CheckBox;
            ConfigDlgCmnData.UseShortcutKeys = (bool)chk.IsChecked;
        }
        /// <summary>
        /// Applied at once: the main window's menu icon shows the mode, and the window is redrawn.
        /// </summary>
        private void chkHalfOpacity_Click(object sender, RoutedEventArgs e)
        {
            var chk = sender as CheckBox;
            bool check = (bool)chk.IsChecked;

            ConfigDlgCmnData.HalfOpacityMode = check;
            mainWindow.menuHalfOpacityModeIcon.Visibility = check ? Visibility.Visible : Visibility.Collapsed;
            UpdateWindow();
        }

        /// <summary>
        /// Applied at once to the main window's game-mode flag and menu icon. The usage hint is
        /// shown only when the mode is turned on.
        /// </summary>
        private void chkGameMode_Click(object sender, RoutedEventArgs e)
        {
            var chk = sender as CheckBox;
            bool check = (bool)chk.IsChecked;

            ConfigDlgCmnData.GameMode = check;
            mainWindow.IsGameMode = check;
            mainWindow.menuGameModeIcon.Visibility = check ? Visibility.Visible : Visibility.Collapsed;
            if (check)
            {
                string msg = Country.GetWord("ゲームモードでVTSを操作する場合はCtrlキーを押下しながらVTSをポイントして下さい");
                MessageDialog msgdlg = new MessageDialog("VTS", msg, System.Windows.Forms.MessageBoxButtons.OK,
                                                                System.Windows.Forms.MessageBoxIcon.Information, "", false, 0);
                msgdlg.ShowDialog();
            }
        }
        /// <summary>
        /// Shows the same next-start notice as the other start-up options.
        /// </summary>
        private void chkNotCloseBtn_Click(object sender, RoutedEventArgs e)
        {
            string msg = Country.GetWord("次回起動時から有効になります");
            MessageDialog msgdlg = new MessageDialog("VTS", msg, System.Windows.Forms.MessageBoxButtons.OK,
                                                            System.Windows.Forms.MessageBoxIcon.Information, "", false, 0);
            msgdlg.ShowDialog();
        }

        /// <summary>
        /// Setting opacity to 0 needs confirmation. If declined, the slider goes to 0.002, which
        /// shows as "0.2 (0.0 ～ 100)". The label is the opacity times 100, rounded to two decimals
        /// away from zero, so 0.355 shows as 35.5.
        /// </summary>
        private void sliderMainOpacity_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider sld = (Slider)sender;
            if (ConfigDlgCmnData != null)
            {
                if (sld.Value == 0)
                {
                    MessageDialog msgdlg = new MessageDialog("VTS", Country.GetWord("完全に透明化しますか？"), System.Windows.Forms.MessageBoxButtons.YesNo,
                                            System.Windows.Forms.MessageBoxIcon.Question, "", false, 0);
                    msgdlg.ShowDialog();
                    if (msgdlg.Result == System.Windows.Forms.DialogResult.Yes)
                    {
                        msgdlg = null;
                        string msg = Country.GetWord("完全透明化を設定しました\r\n以降のVTSの操作は時刻の文字をクリックしてください");
                        msgdlg = new MessageDialog("VTS", msg, System.Windows.Forms.MessageBoxButtons.OK,
                                                            System.Windows.Forms.MessageBoxIcon.Information, "", false, 0);
                        msgdlg.ShowDialog();
                    }
                    else
                    {
                        // Setting Value here raises ValueChanged again, nested, with the nonzero
                        // value. The outer call then goes on and stores the same 0.002.
                        sld.Value = 0.002;
                    }
                }
                ConfigDlgCmnData.MainDlgOpacity = sld.Value;
                MainDlgOpacity = Math.Round(ConfigDlgCmnData.MainDlgOpacity * 100, 2, MidpointRounding.AwayFromZero).ToString();
                MainDlgOpacity += " (0.0 ～ 100)";
                UpdateWindow();
                OnPropertyChanged("MainDlgOpacity");
            }
        }

        /// <summary>
        /// Uses the combo box's index into CmnProc.VtsColor, and the box's Name decides which color
        /// setting gets the entry's Name. A negative index, meaning no selection, is ignored.
        /// </summary>
        private void cmbColor_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var cmb = sender as ComboBox;

            if( cmb.SelectedIndex < 0) return;
            string name = CmnProc.VtsColor[cmb.SelectedIndex].Name;
            if (cmb.Name == "cmbMainColor")
            {
                ConfigDlgCmnData.MainBackground = name;
                UpdateWindow();
            }
            else if (cmb.Name == "cmbColor")
            {
                ConfigDlgCmnData.ClockColor = name;
                UpdateWindow();
            }
            else if (cmb.Name == "cmbShadowColor")
            {
                ConfigDlgCmnData.ShadowColor = name;
                UpdateWindow();
            }
        }

        /// <summary>
        /// The typed hex text is padded with '0' to 8 characters before it is used as the box's
        /// background and stored. The text color becomes black when IsLightColor says the color is
        /// light, otherwise white, so the text stays readable.
        /// </summary>
        private void txtColor_TextChanged(object sender, TextChangedEventArgs e)
        {
            var txt = sender as TextBox;
            if (txt.Name == "txtMainColor")
            {
                MainColorVal = txt.Text;
                txt.Background = CmnProc.GetSolidColorBrush(CmnProc.PaddingCharacter(MainColorVal, '0', 8, false), Colors.White);
                ConfigDlgCmnData.MainBackgroundVal = CmnProc.PaddingCharacter(MainColorVal, '0', 8, false);
            }
            else if (txt.Name == "txtClockColor")
            {
                ClockColorVal = txt.Text;
                txt.Background = CmnProc.GetSolidColorBrush(CmnProc.PaddingCharacter(ClockColorVal, '0', 8, false), Colors.White);
                ConfigDlgCmnData.ClockColorVal = CmnProc.PaddingCharacter(ClockColorVal, '0', 8, false);
            }
            else if (txt.Name == "txtShadowColor")
            {
                ShadowColorVal = txt.Text;
                txt.Background = CmnProc.GetSolidColorBrush(CmnProc.PaddingCharacter(ShadowColorVal, '0', 8, false), Colors.White);
                ConfigDlgCmnData.ShadowColorVal = CmnProc.PaddingCharacter(ShadowColorVal, '0', 8, false);
            }
            txt.Foreground = CmnProc.GetSolidColorBrush("", Colors.White);
            if (CmnProc.IsLightColor(CmnProc.PaddingCharacter(txt.Text, '0', 8, false)))
            {
                txt.Foreground = CmnProc.GetSolidColorBrush("", Colors.Black);
            }
            UpdateWindow();
        }

        /// <summary>
        /// Acts only while half-opacity mode is on. The label shows opacity times 100, e.g. 0.35
        /// gives "35 (0.2 ～ 100)".
        /// </summary>
        private void sliderClockOpacity_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider sld = (Slider)sender;
            if (ConfigDlgCmnData != null && ConfigDlgCmnData.HalfOpacityMode)
            {
                ConfigDlgCmnData.ClockOpacity = sld.Value;
                TextOpacity = Math.Round(ConfigDlgCmnData.ClockOpacity * 100, 2, MidpointRounding.AwayFromZero).ToString();
                TextOpacity += " (0.2 ～ 100)";
                UpdateWindow();
                OnPropertyChanged("TextOpacity");
            }
        }

        /// <summary>
        /// Country.Lang is set first, so the SetString calls that follow use the new language.
        /// These refresh the current page's alarms, the main window's date string, this dialog, and
        /// the calendar date.
        /// </summary>
        private void cmbLang_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var cmb = sender as ComboBox;
            ConfigDlgCmnData.CountryLanguage = cmb.SelectedIndex;
            Country.Lang = (Country.Language)ConfigDlgCmnData.CountryLanguage;
            foreach (ConfigAlarmData item in AlarmPageWk[Page].AlarmData)
            {
                item.SetString();
            }
            mainWindow.UpdateYmdString(false);
            SetString();
            UpdateWindow();
            SetCalendarDate();
        }
    }
}
