/*
 * Handles the config dialog's tab strip and its user-defined alarm rows. Moving the pointer past
 * the drag threshold starts a drag of `tabDragData`, which must already be filled, as must
 * `tabStartPos`. On drop, the dragged `TabItem` moves to the position of the tab under the
 * pointer, and the drag state is cleared. Ctrl plus the mouse wheel cycles the selected tab with
 * wraparound. `GetSelectedTab` maps the selected tab's `Tag` to an ALM_ type for the `IsSelected`
 * properties. User alarms are added to or removed from `AlarmPageWk[Page].AlarmData`, followed by
 * `SetDlgAlarm(true)`. The calendar, year-month combo and reset button all finish through
 * `SetYmdNormalStr`, which fixes the year and rebuilds the display string.
 */
using System;
using VtsApp;
using System.Windows;

namespace RENVEVEL {
 public partial class ConfigDlg : Window, System.ComponentModel.INotifyPropertyChanged {

  // ======================================
  // TABドラッグ＆ドロップ開始
  // ======================================
  private void tabCtrl_PreviewMouseMove(object sender, System.Windows.Input.MouseEventArgs e) {
   // Any sender that is not an `ItemsControl` is ignored.
   System.Windows.Controls.ItemsControl? itemsControl = sender as System.Windows.Controls.ItemsControl;
   if (itemsControl != null) {
    // `tabStartPos` is a nullable point, so a default value means no press has been recorded and
    // no drag can start.
    if (tabStartPos != default) {
     // The pointer is converted to screen coordinates, so `tabStartPos` must also be held in
     // screen coordinates for the difference to be meaningful.
     System.Windows.Point pos = itemsControl.PointToScreen(e.GetPosition(itemsControl));
     System.Windows.Vector diff = pos - tabStartPos.GetValueOrDefault();
     if (IsDragStartable(diff)) {
      // `DoDragDrop` blocks until the drop finishes or is cancelled, so the cleanup after it runs
      // in both cases.
      System.Windows.DragDrop.DoDragDrop(itemsControl, tabDragData, System.Windows.DragDropEffects.Move);
      CleanUpTabDragDropAndDropData();
     }
    }
   }
  }

  // ======================================
  // TABマウスホイールスクロール（Ctrlキー＋マウスホイール）
  // ======================================
  private void tabCtrl_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e) {
   // Without either Ctrl key the wheel event is left alone and scrolls as usual.
   if (!System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.LeftCtrl) && !System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.RightCtrl)) return;
   // Wheel down moves one tab right and wraps after the last, e.g. with 5 tabs index 4 becomes 0;
   // a zero `Delta` matches neither branch.
   if (e.Delta < 0) {
    tabCtrl.SelectedIndex = tabCtrl.SelectedIndex < tabCtrl.Items.Count-1 ? tabCtrl.SelectedIndex + 1 : 0;
   } else if (e.Delta > 0) {
    // Wheel up moves one tab left and wraps from the first tab to `Count-1`.
    tabCtrl.SelectedIndex = tabCtrl.SelectedIndex == 0 ? tabCtrl.Items.Count-1 : tabCtrl.SelectedIndex - 1;
   }
  }

  // ======================================
  // TABマウスダブルクリック
  // ======================================
  private void tabCtrl_PreviewMouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e) {
  }

  // ======================================
  // TABドロップ
  // ======================================
  private void tabCtrl_PreviewDrop(object sender, System.Windows.DragEventArgs e) {
   System.Windows.Controls.ItemsControl? itemsControl = sender as System.Windows.Controls.ItemsControl;
   if ((itemsControl != null) && (tabDragData != null)) {
    // The dragged tab is read back from the drag data under `DRAG_DATA_FMT`.
    System.Windows.Controls.TabItem? dragTabItem = tabDragData.GetData(DRAG_DATA_FMT) as System.Windows.Controls.TabItem;
    System.Windows.DependencyObject? source = e.OriginalSource as System.Windows.DependencyObject;
    System.Windows.Controls.TabItem? dropTabItem = (System.Windows.Controls.TabItem?)GetTabItemData(itemsControl, source);
    if (source == default) return;
    int index;
    // Linear search for the drop tab's index; if it is not found the loop ends at `Count`, which
    // the clamp below turns into the last position, e.g. 4 tabs gives 4, then 3.
    for (index = 0; index < itemsControl.Items.Count; index++) {
     System.Windows.Controls.TabItem? item = itemsControl.Items[index] as System.Windows.Controls.TabItem;
     if (item == dropTabItem) break;
    }
    if (index < 0) {
     index = 0;
    }
    if (index > itemsControl.Items.Count - 1) {
     index = itemsControl.Items.Count - 1;
    }
    // The dragged tab lands at the index the drop target had before removal, e.g. dragging A onto
    // C in A,B,C,D gives B,C,A,D.
    tabCtrl.Items.Remove(dragTabItem);
    tabCtrl.Items.Insert(index, dragTabItem);
    // The moved tab becomes the selected one.
    tabCtrl.SelectedIndex = index;
    CleanUpTabDragDropAndDropData();
   }
  }

  // ==========================================
  // 通常ＯＮ／ＯＦＦ用
  // ==========================================
  bool IsSelectedUserTab { get { return GetSelectedTab() == ConfigAlarmData.ALM_USER; } }
  bool IsSelectedNormalTab { get { return GetSelectedTab() == ConfigAlarmData.ALM_NORMAL; } }
  bool IsSelectedMaijiTab { get { return GetSelectedTab() == ConfigAlarmData.ALM_MAIJI; } }
  bool IsSelectedTimer1Tab { get { return GetSelectedTab() == ConfigAlarmData.ALM_TIMER1; } }
  bool IsSelectedTimer2Tab { get { return GetSelectedTab() == ConfigAlarmData.ALM_TIMER2; } }
  /// <summary>
  /// True for either of the two timer tabs.
  /// </summary>
  bool IsSelectedTimerTab {
   get {
    return IsSelectedTimer1Tab || IsSelectedTimer2Tab;
   }
  }
  bool IsSelectedURLTab { get { return GetSelectedTab() == ConfigAlarmData.ALM_URL; } }
  int GetSelectedTab() {
   // Stays NONE when nothing is selected, because the null-conditional then yields null and no
   // comparison matches.
   int tab = ConfigAlarmData.ALM_NONE;
   // Tab Tags must hold the ALM_ type value as uppercase hex, e.g. 0x10 is "10". Any other tag yields
   // NONE.
   if ((tabCtrl.SelectedItem as System.Windows.Controls.TabItem)?.Tag as string == ConfigAlarmData.ALM_USER.ToString("X")) {
    tab = ConfigAlarmData.ALM_USER;
   } else if ((tabCtrl.SelectedItem as System.Windows.Controls.TabItem)?.Tag as string == ConfigAlarmData.ALM_NORMAL.ToString("X")) {
    tab = ConfigAlarmData.ALM_NORMAL;
   } else if ((tabCtrl.SelectedItem as System.Windows.Controls.TabItem)?.Tag as string == ( ConfigAlarmData.ALM_MAIJI).ToString("X")) {
    tab = ConfigAlarmData.ALM_MAIJI;
   } else if ((tabCtrl.SelectedItem as System.Windows.Controls.TabItem)?.Tag as string == ConfigAlarmData.ALM_TIMER1.ToString("X")) {
    tab = ConfigAlarmData.ALM_TIMER1;
   } else if ((tabCtrl.SelectedItem as System.Windows.Controls.TabItem)?.Tag as string == ConfigAlarmData.ALM_TIMER2.ToString("X")) {
    tab = ConfigAlarmData.ALM_TIMER2;
   } else if ((tabCtrl.SelectedItem as System.Windows.Controls.TabItem)?.Tag as string == ConfigAlarmData.ALM_URL.ToString("X")) {
    tab = ConfigAlarmData.ALM_URL;
   }
   return tab;
  }

  // ======================================
  // ユーザー定義関連
  // ======================================
  void AddUserAlarm() {
   // ユーザー定義選択ダイアログ
   CmnSelectDlg userSelect = new CmnSelectDlg(this, CmnSelectDlg.MODE_USER_ALARM);
   // The selection dialog is modal; `SelectValue1` holds the chosen kind, with -1 meaning nothing
   // chosen, and `SelectValue2` holds how many records to create.
   userSelect.ShowDialog();
   int kind = userSelect.SelectValue1;
   if (kind == -1) return;
   for(int i=0;i<userSelect.SelectValue2;i++) {
    // 新アラーム作成
    ConfigAlarmData insData = new ConfigAlarmData(mainWindow, AlarmPageWk[Page], Page, ConfigAlarmData.MODE_NEW_REC, false);
    // The chosen kind is ORed with the `ALM_USER` flag, so the type carries both.
    insData.AlmType = kind | ConfigAlarmData.ALM_USER;
    // Both dates start at `DateTime.MinValue`, the same unset date the year-month reset writes.
    insData.AlarmDateTime = DateTime.MinValue;
    insData.AlarmDateTimeS = DateTime.MinValue;
    AlarmPageWk[Page].AlarmData.Add(insData);
    // Checked after each `Add`, so creation stops once the page holds `ALM_MAX_NUM` records, and a
    // warning is shown.
    if (AlarmPageWk[Page].AlarmData.Count >= ConfigAlarmData.ALM_MAX_NUM) {
     MessageDialog msgOver = new MessageDialog("VTS", "最大数に達したので作成を終了します。", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning, "", false, 0);
     msgOver.ShowDialog();
     break;
    }
   }
   // Refreshes the dialog's alarm display after the page list changed.
   SetDlgAlarm(true);
   CleanUpListDragDropAndDropData();
  }
  void DeleteUserAlarm(System.Collections.IList items) {
   if (items != default) {
    foreach (object item in items) {
     // Each selected row is deleted and taken out of the page list.
     ConfigAlarmData data = (item as ConfigAlarmData)!;
     data.DeleteALM(false);
     AlarmPageWk[Page].AlarmData.Remove(data);
    }
    // Rows from `ALM_USER_POS` onward are re-keyed as "page,index" to match their new positions,
    // e.g. the row now at index 7 on page 2 gets key "2,7".
    for (int i = ConfigAlarmData.ALM_USER_POS; i < AlarmPageWk[Page].AlarmData.Count; i++) {
     ConfigAlarmData data = (AlarmPageWk[Page].AlarmData[i])!;
     data.DeleteALM(false);
     data.Key = (data.Page.ToString() + "," + i.ToString());
    }
    SetDlgAlarm(true);
   }
   CleanUpListDragDropAndDropData();
  }
  private void menuUserCopy_Click(object sender, RoutedEventArgs e) {
   // ユーザー定義コピー
   SrcIndex = SelectedIndex;
   // The clone is placed in `mainWindow.CopyAlmData` and then pasted through the same handler the
   // paste menu uses; `SrcIndex` records the row it came from.
   mainWindow.CopyAlmData = AlarmPageWk[Page].AlarmData[SrcIndex].Clone();
   this.menuItem_Paste(sender, e);
  }
  private void menuUserMove_Click(object sender, RoutedEventArgs e) {
   // ユーザー定義移動
   SrcIndex = SelectedIndex;
   mainWindow.CopyAlmData = AlarmPageWk[Page].AlarmData[SrcIndex].Clone();
   this.menuItem_Paste(sender, e);
   // A move is the same paste followed by `menuItem_Reset` on the same sender.
   this.menuItem_Reset(sender, e);
  }
  private void menuUserAdd_Click(object sender, RoutedEventArgs e) {
   // ユーザー定義作成
   AddUserAlarm();
  }
  private void menuUserDel_Click(object sender, RoutedEventArgs e) {
   // ユーザー定義削除
   DeleteUserAlarm(this.listAlarmUser.SelectedItems);
  }
  private void menuUserClear_Click(object sender, RoutedEventArgs e) {
   // ユーザー定義全削除
   DeleteUserAlarm(this.listAlarmUser.Items);
  }

  // カレンダダイアログ表示
  private void btnCalendar_Click(object sender, RoutedEventArgs e) {
   // The button's `CommandParameter` carries the alarm key used to find its record on the current
   // page.
   string alarmKey = (sender as System.Windows.Controls.Button)!.CommandParameter.ToString()!;
   ConfigAlarmData almData = AlarmPageWk[Page].GetAlarmData(alarmKey);
   CalendarDlg calendarDlg = new CalendarDlg(this, almData);
   calendarDlg.ShowDialog();
   // Only the date comes from the calendar; the alarm's hour, minute and second are kept.
   almData.AlarmDateTime = new DateTime(calendarDlg.SelectedDate.Year, calendarDlg.SelectedDate.Month, calendarDlg.SelectedDate.Day, almData.AlarmDateTime.Hour, almData.AlarmDateTime.Minute, almData.AlarmDateTime.Second);
   // The year picks the year-month type: 1111 gives 1, 22 gives 2, 33 gives 3, 2000 or later gives
   // 0, anything else -1. E.g. 2025 gives 0, so `SetYmdNormalStr` then replaces it with the
   // current year.
   almData.SelectedYearMonth = almData.AlarmDateTime.Year == 1111 ? 1 : almData.AlarmDateTime.Year == 22 ? 2 : almData.AlarmDateTime.Year == 33 ? 3 : almData.AlarmDateTime.Year >= 2000 ? 0 : -1;
   SetYmdNormalStr(almData);
   // Raised so the bound year-month combo shows the new type.
   almData.OnPropertyChanged(nameof(almData.SelectedYearMonth));
  }

  // 年月比較タイプ
  private void cmbYearMonth_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e) {
   System.Windows.Controls.ComboBox combo = (sender as System.Windows.Controls.ComboBox)!;
   // The combo's own row, not the last selected row; the selection the binding sets on load changes nothing.
   ConfigAlarmData? data = combo.DataContext as ConfigAlarmData;
   if (data == null || combo.SelectedIndex == data.SelectedYearMonth) return;
   // A negative index, meaning the combo was cleared, keeps the current type.
   data.SelectedYearMonth = combo.SelectedIndex < 0 ? data.SelectedYearMonth : combo.SelectedIndex;
   SetYmdNormalStr(data);
  }
  // 年月日表示文字列を年月日に合わせて調整
  private void SetYmdNormalStr(ConfigAlarmData almData) {
   // Types 1 to 3 force their fixed year, type 0 takes the current year, and -1 keeps the year as
   // it is, so only the display string is rebuilt. A day the new year lacks (29 February in a
   // non-leap year) becomes the month's last day.
   if (almData.SelectedYearMonth == 0) {
    almData.AlarmDateTime = new DateTime(DateTime.Now.Year, almData.AlarmDateTime.Month, Math.Min(almData.AlarmDateTime.Day, DateTime.DaysInMonth(DateTime.Now.Year, almData.AlarmDateTime.Month)), almData.AlarmDateTime.Hour, almData.AlarmDateTime.Minute, almData.AlarmDateTime.Second);
   } else if (almData.SelectedYearMonth == 1) {
    // Years 1111, 22 and 33 are all non-leap, so 29 February becomes the 28th under types 1 to 3.
    almData.AlarmDateTime = new DateTime(1111, almData.AlarmDateTime.Month, Math.Min(almData.AlarmDateTime.Day, DateTime.DaysInMonth(1111, almData.AlarmDateTime.Month)), almData.AlarmDateTime.Hour, almData.AlarmDateTime.Minute, almData.AlarmDateTime.Second);
   } else if (almData.SelectedYearMonth == 2) {
    almData.AlarmDateTime = new DateTime(22, almData.AlarmDateTime.Month, Math.Min(almData.AlarmDateTime.Day, DateTime.DaysInMonth(22, almData.AlarmDateTime.Month)), almData.AlarmDateTime.Hour, almData.AlarmDateTime.Minute, almData.AlarmDateTime.Second);
   } else if (almData.SelectedYearMonth == 3) {
    almData.AlarmDateTime = new DateTime(33, almData.AlarmDateTime.Month, Math.Min(almData.AlarmDateTime.Day, DateTime.DaysInMonth(33, almData.AlarmDateTime.Month)), almData.AlarmDateTime.Hour, almData.AlarmDateTime.Minute, almData.AlarmDateTime.Second);
   }
   // The display string is rebuilt from the adjusted date and announced so the bound text updates.
   almData.YmdNormalStr = Country.GetYmdString(almData.AlarmDateTime);
   almData.OnPropertyChanged(nameof(almData.YmdNormalStr));
  }
  // 年月リセット
  private void btnYearMonthReset_Click(object sender, System.Windows.RoutedEventArgs e) {
   string alarmKey = (sender as System.Windows.Controls.Button)!.CommandParameter.ToString()!;
   ConfigAlarmData data = AlarmPageWk[Page].GetAlarmData(alarmKey);
   // With type -1 the `MinValue` year is kept, so only the display string changes.
   data.AlarmDateTime = DateTime.MinValue;
   data.SelectedYearMonth = -1;
   data.TooltipYMD = null;
   SetYmdNormalStr(data);
   data.OnPropertyChanged(nameof(data.SelectedYearMonth));
   data.OnPropertyChanged(nameof(data.TooltipYMD));
  }
  // 基準アラーム関連コンボボックス
  private void cmbReferenceDate_ContextMenuOpening(object sender, System.Windows.Controls.ContextMenuEventArgs e) {
   // While the dropdown is open, the context menu is suppressed.
   if (cmbReferenceDate.IsDropDownOpen) {
    e.Handled = true;
   }
  }
 }
}
