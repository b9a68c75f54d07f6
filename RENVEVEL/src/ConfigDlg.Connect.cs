/*
 * Wires the configuration window's markup elements to this class's fields and event handlers. The
 * WPF XAML loader calls Connect once for each element that carries a connection id, passing that
 * id and the element itself. Each case casts the element to its expected type, stores it in the
 * matching field, and subscribes handlers. Many controls share one handler, so those handlers must
 * use the sender to tell which control raised the event. Fields stay null until their case has
 * run, so anything that reads a field earlier finds null.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;

namespace RENVEVEL
{
    public partial class ConfigDlg : Window, INotifyPropertyChanged, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector
    {
        /// <summary>
        /// DebuggerNonUserCode makes a debugger with Just My Code enabled step over this method
        /// instead of breaking in it. EditorBrowsable(Never) hides it from IntelliSense. Because
        /// the method is an explicit interface implementation, it can be called only through an
        /// IComponentConnector reference, never as an ordinary member of ConfigDlg.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            // Each connectionId is a fixed number tied to one element in the window's markup, and
            // each cast assumes that element's type. If the markup and these numbers drift apart,
            // the cast throws InvalidCastException, or a field silently receives a different
            // control of the same type. For example, id 35 must arrive as a Button; if a CheckBox
            // arrived there, the cast would throw before btnMain is set. Every subscription uses
            // +=, so a repeated call with the same id would attach the handler twice and it would
            // run twice per event.
            switch (connectionId)
            {
            // Id 1 is the window itself, so the events are attached to this and target is not
            // used. PreviewMouseDown tunnels from the window toward the clicked element, so
            // Window_PreviewMouseDown sees every mouse press in the window, with any button,
            // before child controls receive it. KeyDown bubbles, so Window_KeyDown receives only
            // key presses that focused children have not already marked handled.
            case 1:
            this.Loaded += new System.Windows.RoutedEventHandler(this.Window_Loaded);
            this.Closed += new System.EventHandler(this.Window_Closed);
            this.KeyDown += new System.Windows.Input.KeyEventHandler(this.Window_KeyDown);
            this.PreviewMouseDown += new System.Windows.Input.MouseButtonEventHandler(this.Window_PreviewMouseDown);
            break;
            // Opened is raised each time the menu is shown, not once at load. Any work in
            // contextMenu_Opened therefore repeats on every opening and can reflect the current
            // state at that moment.
            case 2:
            this.contextMenu = ((System.Windows.Controls.ContextMenu)(target));
            this.contextMenu.Opened += new System.Windows.RoutedEventHandler(this.contextMenu_Opened);
            break;
            // Ids 3 to 7 each get their own Click handler. MenuItem.Click is raised for mouse
            // clicks and also for keyboard activation of the item, so these handlers cannot assume
            // a mouse position.
            case 3:
            this.menuCopy = ((System.Windows.Controls.MenuItem)(target));
            this.menuCopy.Click += new System.Windows.RoutedEventHandler(this.menuItem_Copy);
            break;
            case 4:
            this.menuPaste = ((System.Windows.Controls.MenuItem)(target));
            this.menuPaste.Click += new System.Windows.RoutedEventHandler(this.menuItem_Paste);
            break;
            case 5:
            this.menuReset = ((System.Windows.Controls.MenuItem)(target));
            this.menuReset.Click += new System.Windows.RoutedEventHandler(this.menuItem_Reset);
            break;
            case 6:
            this.menuResetTime = ((System.Windows.Controls.MenuItem)(target));
            this.menuResetTime.Click += new System.Windows.RoutedEventHandler(this.menuItem_ResetTime);
            break;
            case 7:
            this.menuMark = ((System.Windows.Controls.MenuItem)(target));
            this.menuMark.Click += new System.Windows.RoutedEventHandler(this.menuItem_Mark);
            break;
            // The four separators (ids 8, 11, 17 and 21) are only stored in fields, and no events
            // are attached to them.
            case 8:
            this.menuSep1 = ((System.Windows.Controls.Separator)(target));
            break;
            case 9:
            // The copy and move items each have a dedicated handler. Their handler names differ in
            // pattern from the menuItem_ handlers used by ids 3 to 7.
            this.menuUserCopy = ((System.Windows.Controls.MenuItem)(target));
            this.menuUserCopy.Click += new System.Windows.RoutedEventHandler(this.menuUserCopy_Click);
            break;
            case 10:
            this.menuUserMove = ((System.Windows.Controls.MenuItem)(target));
            this.menuUserMove.Click += new System.Windows.RoutedEventHandler(this.menuUserMove_Click);
            break;
            case 11:
            this.menuSep2 = ((System.Windows.Controls.Separator)(target));
            break;
            case 12:
            this.menuToday = ((System.Windows.Controls.MenuItem)(target));
            this.menuToday.Click += new System.Windows.RoutedEventHandler(this.menuToday_Today);
            break;
            // menuAribai is stored without a Click handler, unlike its neighbours at ids 14 and
            // 15. Clicking it runs no handler attached here.
            case 13:
            this.menuAribai = ((System.Windows.Controls.MenuItem)(target));
            break;
            case 14:
            this.menuAribaiLite = ((System.Windows.Controls.MenuItem)(target));
            this.menuAribaiLite.Click += new System.Windows.RoutedEventHandler(this.menuAribaiLite_Click);
            break;
            case 15:
            this.menuAribaiPro = ((System.Windows.Controls.MenuItem)(target));
            this.menuAribaiPro.Click += new System.Windows.RoutedEventHandler(this.menuAribaiPro_Click);
            break;
            case 16:
            // menuHMSConv follows the menuItem_ naming used by the first group, but it is wired
            // the same way as every other item: one Click handler per item.
            this.menuHMSConv = ((System.Windows.Controls.MenuItem)(target));
            this.menuHMSConv.Click += new System.Windows.RoutedEventHandler(this.menuItem_HMSConv);
            break;
            case 17:
            this.menuSep3 = ((System.Windows.Controls.Separator)(target));
            break;
            // Ids 18 to 20 each have a separate handler, so adding, deleting and clearing do not
            // pass through a shared method that would have to inspect the sender.
            case 18:
            this.menuUserAdd = ((System.Windows.Controls.MenuItem)(target));
            this.menuUserAdd.Click += new System.Windows.RoutedEventHandler(this.menuUserAdd_Click);
            break;
            case 19:
            this.menuUserDel = ((System.Windows.Controls.MenuItem)(target));
            this.menuUserDel.Click += new System.Windows.RoutedEventHandler(this.menuUserDel_Click);
            break;
            case 20:
            this.menuUserClear = ((System.Windows.Controls.MenuItem)(target));
            this.menuUserClear.Click += new System.Windows.RoutedEventHandler(this.menuUserClear_Click);
            break;
            case 21:
            this.menuSep4 = ((System.Windows.Controls.Separator)(target));
            break;
            case 22:
            this.menuProperty = ((System.Windows.Controls.MenuItem)(target));
            this.menuProperty.Click += new System.Windows.RoutedEventHandler(this.menuItem_Property);
            break;
            case 23:
            // A RowDefinition is not a visual element and raises none of the events used here. It
            // still gets an id so that its field is set, which gives code a reference to that grid
            // row.
            this.rowHDHeight = ((System.Windows.Controls.RowDefinition)(target));
            break;
            case 24:
            // Both clock TextBlocks are only stored. Nothing in this method subscribes to them, so
            // they serve purely as display targets.
            this.txtRealClock = ((System.Windows.Controls.TextBlock)(target));
            break;
            case 25:
            this.txtVirtualClock = ((System.Windows.Controls.TextBlock)(target));
            break;
            case 26:
            // PreviewKeyDown tunnels, so cmbAlarmSet_PreviewKeyDown sees each key before the
            // ComboBox acts on it, for example before an arrow key moves the selection. Setting
            // Handled there would stop the ComboBox from reacting. SelectionChanged is raised for
            // user changes and also when code assigns SelectedIndex or SelectedItem.
            this.cmbAlarmSet = ((System.Windows.Controls.ComboBox)(target));
            this.cmbAlarmSet.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.cmbAlarmSet_PreviewKeyDown);
            this.cmbAlarmSet.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.cmbAlarmSet_SelectionChanged);
            break;
            case 27:
            // btnActive uses Button_ClickOn, a different method from Button_Click (id 178),
            // Button_ClickOk and Button_ClickCancel, even though the names are close.
            this.btnActive = ((System.Windows.Controls.Button)(target));
            this.btnActive.Click += new System.Windows.RoutedEventHandler(this.Button_ClickOn);
            break;
            case 28:
            // These tunnelling preview events reach the tab control before its tab items and their
            // content. The handlers can therefore observe presses, moves, releases, wheel turns,
            // double-clicks and drops anywhere inside the tab area first. If one of them sets
            // Handled, the matching non-preview event and the handling inside child controls are
            // suppressed for that input.
            this.tabCtrl = ((System.Windows.Controls.TabControl)(target));
            this.tabCtrl.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.TabControl_SelectionChanged);
            this.tabCtrl.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.tabCtrl_PreviewMouseLeftButtonDown);
            this.tabCtrl.PreviewMouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.tabCtrl_PreviewMouseLeftButtonUp);
            this.tabCtrl.PreviewMouseMove += new System.Windows.Input.MouseEventHandler(this.tabCtrl_PreviewMouseMove);
            this.tabCtrl.PreviewMouseWheel += new System.Windows.Input.MouseWheelEventHandler(this.tabCtrl_PreviewMouseWheel);
            this.tabCtrl.PreviewMouseDoubleClick += new System.Windows.Input.MouseButtonEventHandler(this.tabCtrl_PreviewMouseDoubleClick);
            this.tabCtrl.PreviewDrop += new System.Windows.DragEventHandler(this.tabCtrl_PreviewDrop);
            break;
            case 29:
            // Seven tab items (ids 29, 179, 189, 196, 207, 218 and 225) share
            // tabPreviewMouseRightButtonUp. That handler has to identify the tab from its sender
            // or source rather than from which subscription fired.
            this.tabItemCommn = ((System.Windows.Controls.TabItem)(target));
            this.tabItemCommn.PreviewMouseRightButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.tabPreviewMouseRightButtonUp);
            break;
            case 30:
            // The five Borders (ids 30 to 34) are stored without events. Any showing, hiding or
            // styling of them happens through these fields.
            this.brdMain = ((System.Windows.Controls.Border)(target));
            break;
            case 31:
            this.brdDisp = ((System.Windows.Controls.Border)(target));
            break;
            case 32:
            this.brdFont = ((System.Windows.Controls.Border)(target));
            break;
            case 33:
            this.brdAlarm = ((System.Windows.Controls.Border)(target));
            break;
            case 34:
            this.brdOther = ((System.Windows.Controls.Border)(target));
            break;
            case 35:
            // Five buttons (ids 35 to 39) share btn_Click. The handler can only tell them apart by
            // the sender, so any new button wired to it must also be recognised there, or it will
            // fall into whatever case the handler treats as the default.
            this.btnMain = ((System.Windows.Controls.Button)(target));
            this.btnMain.Click += new System.Windows.RoutedEventHandler(this.btn_Click);
            break;
            case 36:
            this.btnDisp = ((System.Windows.Controls.Button)(target));
            this.btnDisp.Click += new System.Windows.RoutedEventHandler(this.btn_Click);
            break;
            case 37:
            this.btnFont = ((System.Windows.Controls.Button)(target));
            this.btnFont.Click += new System.Windows.RoutedEventHandler(this.btn_Click);
            break;
            case 38:
            this.btnAlarm = ((System.Windows.Controls.Button)(target));
            this.btnAlarm.Click += new System.Windows.RoutedEventHandler(this.btn_Click);
            break;
            case 39:
            this.btnOther = ((System.Windows.Controls.Button)(target));
            this.btnOther.Click += new System.Windows.RoutedEventHandler(this.btn_Click);
            break;
            case 40:
            // The five StackPanels (sp0 at id 40, then ids 98, 126, 158 and 170) are stored
            // without events. They are the only field references to those panels.
            this.sp0 = ((System.Windows.Controls.StackPanel)(target));
            break;
            case 41:
            // chkVersionCheck has no handler here, and neither do chkTopMost (id 43) and
            // chkLogOutput (id 171). Toggling them runs nothing from this method, so their
            // IsChecked values take effect only where code reads these fields.
            this.chkVersionCheck = ((System.Windows.Controls.CheckBox)(target));
            break;
            case 42:
            // Check boxes are wired through Click rather than Checked or Unchecked. Click is
            // raised by user interaction, mouse or keyboard, but not when code assigns IsChecked.
            // Loading saved settings into these boxes therefore does not run the handlers.
            this.chkNotTitleBar = ((System.Windows.Controls.CheckBox)(target));
            this.chkNotTitleBar.Click += new System.Windows.RoutedEventHandler(this.chkNotTitleBar_Click);
            break;
            case 43:
            this.chkTopMost = ((System.Windows.Controls.CheckBox)(target));
            break;
            case 44:
            this.chkStartup = ((System.Windows.Controls.CheckBox)(target));
            this.chkStartup.Click += new System.Windows.RoutedEventHandler(this.chkStartup_Click);
            break;
            case 45:
            this.chkTaskTray = ((System.Windows.Controls.CheckBox)(target));
            this.chkTaskTray.Click += new System.Windows.RoutedEventHandler(this.chkTaskTray_Click);
            break;
            case 46:
            this.chkClickThroughMode = ((System.Windows.Controls.CheckBox)(target));
            this.chkClickThroughMode.Click += new System.Windows.RoutedEventHandler(this.chkClickThroughMode_Click);
            break;
            case 47:
            this.chkHDMode = ((System.Windows.Controls.CheckBox)(target));
            this.chkHDMode.Click += new System.Windows.RoutedEventHandler(this.chkHDMode_Click);
            break;
            case 48:
            this.chkMultiLaunch = ((System.Windows.Controls.CheckBox)(target));
            this.chkMultiLaunch.Click += new System.Windows.RoutedEventHandler(this.chkMultiLaunch_Click);
            break;
            case 49:
            this.chkMultiMonitor = ((System.Windows.Controls.CheckBox)(target));
            this.chkMultiMonitor.Click += new System.Windows.RoutedEventHandler(this.chkMultiMonitor_Click);
            break;
            case 50:
            this.chkKeyBord = ((System.Windows.Controls.CheckBox)(target));
            this.chkKeyBord.Click += new System.Windows.RoutedEventHandler(this.chkKeyBord_Click);
            break;
            case 51:
            // btnKeyBord uses Button_ClickKeybord, separate from chkKeyBord's chkKeyBord_Click at
            // id 50.
            this.btnKeyBord = ((System.Windows.Controls.Button)(target));
            this.btnKeyBord.Click += new System.Windows.RoutedEventHandler(this.Button_ClickKeybord);
            break;
            case 52:
            this.lblLanguage = ((System.Windows.Controls.Label)(target));
            break;
            case 53:
            // Unlike the check boxes' Click, SelectionChanged is also raised when code sets the
            // selection. Setting cmbLang's initial value therefore runs cmbLang_SelectionChanged,
            // and the handler is called before the user has chosen anything.
            this.cmbLang = ((System.Windows.Controls.ComboBox)(target));
            this.cmbLang.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.cmbLang_SelectionChanged);
            break;
            case 54:
            this.lblInitForcus = ((System.Windows.Controls.Label)(target));
            break;
            case 55:
            // Each of the two radio buttons has its own Click handler. RadioButton.Click is raised
            // even when the user clicks a button that is already checked, so a handler cannot
            // treat every call as a change of state.
            this.rdoAlarmsetCmb = ((System.Windows.Controls.RadioButton)(target));
            this.rdoAlarmsetCmb.Click += new System.Windows.RoutedEventHandler(this.rdoAlarmsetCmb_Click);
            break;
            case 56:
            this.rdoAlarmTab = ((System.Windows.Controls.RadioButton)(target));
            this.rdoAlarmTab.Click += new System.Windows.RoutedEventHandler(this.rdoAlarmTab_Click);
            break;
            case 57:
            this.lblMainColor = ((System.Windows.Controls.Label)(target));
            break;
            case 58:
            // This ComboBox, TextBox and Button set for the main colour shares all its handlers
            // with the clock colour set (ids 65 to 67) and the shadow colour set (ids 122 to 124).
            // cmbColor_SelectionChanged, txtColor_PreviewTextInput, txtColor_TextChanged and
            // btnColor_Click each serve three controls and must use the sender to decide which
            // colour to update.
            this.cmbMainColor = ((System.Windows.Controls.ComboBox)(target));
            this.cmbMainColor.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.cmbColor_SelectionChanged);
            break;
            case 59:
            this.txtMainColor = ((System.Windows.Controls.TextBox)(target));
            // PreviewTextInput runs before typed characters enter the box, with the characters in
            // e.Text; setting Handled keeps them out. It is not raised for paste, Backspace,
            // Delete or code assigning Text. TextChanged, subscribed next, is raised for all of
            // those, so it sees every resulting value.
            this.txtMainColor.PreviewTextInput += new System.Windows.Input.TextCompositionEventHandler(this.txtColor_PreviewTextInput);
            this.txtMainColor.TextChanged += new System.Windows.Controls.TextChangedEventHandler(this.txtColor_TextChanged);
            break;
            case 60:
            this.btnMainColor = ((System.Windows.Controls.Button)(target));
            this.btnMainColor.Click += new System.Windows.RoutedEventHandler(this.btnColor_Click);
            break;
            case 61:
            this.lblSlider = ((System.Windows.Controls.Label)(target));
            break;
            case 62:
            this.sliderMainOpacity = ((System.Windows.Controls.Slider)(target));
            // ValueChanged passes RoutedPropertyChangedEventArgs<double> with OldValue and
            // NewValue. It is raised for dragging, for keyboard steps and for code assigning
            // Value, so the handler also runs when settings are loaded into the slider.
            this.sliderMainOpacity.ValueChanged += new System.Windows.RoutedPropertyChangedEventHandler<double>(this.sliderMainOpacity_ValueChanged);
            break;
            case 63:
            this.lblMainOpacity = ((System.Windows.Controls.Label)(target));
            break;
            case 64:
            this.lblTimeColor = ((System.Windows.Controls.Label)(target));
            break;
            case 65:
            this.cmbColor = ((System.Windows.Controls.ComboBox)(target));
            // cmbColor is the clock colour ComboBox; the unprefixed name does not mean a shared
            // control. It is wired to the same handler as cmbMainColor and cmbShadowColor.
            this.cmbColor.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.cmbColor_SelectionChanged);
            break;
            case 66:
            this.txtClockColor = ((System.Windows.Controls.TextBox)(target));
            this.txtClockColor.PreviewTextInput += new System.Windows.Input.TextCompositionEventHandler(this.txtColor_PreviewTextInput);
            this.txtClockColor.TextChanged += new System.Windows.Controls.TextChangedEventHandler(this.txtColor_TextChanged);
            break;
            case 67:
            this.btnClockColor = ((System.Windows.Controls.Button)(target));
            this.btnClockColor.Click += new System.Windows.RoutedEventHandler(this.btnColor_Click);
            break;
            case 68:
            this.txtVirtualHourSec = ((System.Windows.Controls.TextBox)(target));
            // TextChanged is raised on every edit, not on commit. Typing 120 raises it three
            // times, with the text 1, then 12, then 120, and clearing the box raises it with an
            // empty string. The handler therefore sees partial and empty values along the way.
            this.txtVirtualHourSec.TextChanged += new System.Windows.Controls.TextChangedEventHandler(this.txtVirtualHourSec_TextChanged);
            break;
            case 69:
            this.txtCorrectionSec = ((System.Windows.Controls.TextBox)(target));
            this.txtCorrectionSec.TextChanged += new System.Windows.Controls.TextChangedEventHandler(this.txtCorrectionSec_TextChanged);
            break;
            case 70:
            this.cmbReferenceDate = ((System.Windows.Controls.ComboBox)(target));
            // Three events are attached to cmbReferenceDate. ContextMenuOpening is raised before
            // the menu appears, so cmbReferenceDate_ContextMenuOpening can adjust the menu or set
            // Handled to stop it from opening.
            this.cmbReferenceDate.MouseDoubleClick += new System.Windows.Input.MouseButtonEventHandler(this.cmbReferenceDate_MouseDoubleClick);
            this.cmbReferenceDate.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.cmbReferenceDate_SelectionChanged);
            this.cmbReferenceDate.ContextMenuOpening += new System.Windows.Controls.ContextMenuEventHandler(this.cmbReferenceDate_ContextMenuOpening);
            break;
            case 71:
            // The ContextMenu has its own id, which sets the field so code can reach the menu
            // directly. It gets no events here; its items are wired individually at ids 72 to 78.
            this.cmbContextMenu = ((System.Windows.Controls.ContextMenu)(target));
            break;
            case 72:
            this.menuAdd = ((System.Windows.Controls.MenuItem)(target));
            this.menuAdd.Click += new System.Windows.RoutedEventHandler(this.menuAdd_Click);
            break;
            case 73:
            this.menuEdit = ((System.Windows.Controls.MenuItem)(target));
            this.menuEdit.Click += new System.Windows.RoutedEventHandler(this.menuEdit_Click);
            break;
            case 74:
            this.menuTopMove = ((System.Windows.Controls.MenuItem)(target));
            // The four move items (ids 74 to 77) share menuMove_Click. The handler learns which
            // move was requested only from the sender, so it has to compare against these four
            // fields.
            this.menuTopMove.Click += new System.Windows.RoutedEventHandler(this.menuMove_Click);
            break;
            case 75:
            this.menuPrevMove = ((System.Windows.Controls.MenuItem)(target));
            this.menuPrevMove.Click += new System.Windows.RoutedEventHandler(this.menuMove_Click);
            break;
            case 76:
            this.menuNextMove = ((System.Windows.Controls.MenuItem)(target));
            this.menuNextMove.Click += new System.Windows.RoutedEventHandler(this.menuMove_Click);
            break;
            case 77:
            this.menuEndMove = ((System.Windows.Controls.MenuItem)(target));
            this.menuEndMove.Click += new System.Windows.RoutedEventHandler(this.menuMove_Click);
            break;
            case 78:
            this.menuDelete = ((System.Windows.Controls.MenuItem)(target));
            this.menuDelete.Click += new System.Windows.RoutedEventHandler(this.menuDelete_Click);
            break;
            case 79:
            this.txtReferenceDate = ((System.Windows.Controls.TextBox)(target));
            // The two subscriptions give txtReferenceDate two separate routes into the handlers: a
            // key press and losing focus. An edit that ends with a key press and then a focus
            // change can reach both handlers in turn.
            this.txtReferenceDate.KeyDown += new System.Windows.Input.KeyEventHandler(this.txtReferenceDate_KeyDown);
            this.txtReferenceDate.LostFocus += new System.Windows.RoutedEventHandler(this.txtReferenceDate_LostFocus);
            break;
            case 80:
            // The label and the Viewbox next to the memory calendar are only stored.
            this.lblYmdMemory = ((System.Windows.Controls.Label)(target));
            break;
            case 81:
            this.viewBoxMemory = ((System.Windows.Controls.Viewbox)(target));
            break;
            case 82:
            this.CalendarCtrlMemory = ((System.Windows.Controls.Calendar)(target));
            // PreviewMouseLeftButtonDown tunnels, so the handler runs before the Calendar
            // processes the press, for example before a date is selected. SelectedDatesChanged is
            // also raised when code assigns SelectedDate, not only on clicks.
            this.CalendarCtrlMemory.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.CalendarMemory_PreviewMouseLeftButtonDown);
            this.CalendarCtrlMemory.MouseLeave += new System.Windows.Input.MouseEventHandler(this.CalendarCtrlMemory_MouseLeave);
            this.CalendarCtrlMemory.SelectedDatesChanged += new System.EventHandler<System.Windows.Controls.SelectionChangedEventArgs>(this.CalendarCtrlMemory_SelectedDatesChanged);
            break;
            case 83:
            this.btnAddAlarm = ((System.Windows.Controls.Button)(target));
            this.btnAddAlarm.Click += new System.Windows.RoutedEventHandler(this.btnAddAlarm_Click);
            break;
            case 84:
            // The vacation GroupBox is stored without events, so enabling or disabling the whole
            // group goes through this field.
            this.grbVacation = ((System.Windows.Controls.GroupBox)(target));
            break;
            case 85:
            this.viewBoxVacationDateStart = ((System.Windows.Controls.Viewbox)(target));
            break;
            case 86:
            this.CalendarVacationDateStart = ((System.Windows.Controls.Calendar)(target));
            // The vacation start calendar reuses the three handlers named after the memory
            // calendar. CalendarCtrlMemory, CalendarVacationDateStart and CalendarVacationDateEnd
            // all feed the same methods, which must use the sender to decide which date they are
            // handling.
            this.CalendarVacationDateStart.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.CalendarMemory_PreviewMouseLeftButtonDown);
            this.CalendarVacationDateStart.MouseLeave += new System.Windows.Input.MouseEventHandler(this.CalendarCtrlMemory_MouseLeave);
            this.CalendarVacationDateStart.SelectedDatesChanged += new System.EventHandler<System.Windows.Controls.SelectionChangedEventArgs>(this.CalendarCtrlMemory_SelectedDatesChanged);
            break;
            case 87:
            this.lblVacationDateStart = ((System.Windows.Controls.Label)(target));
            break;
            case 88:
            this.viewBoxVacationDateEnd = ((System.Windows.Controls.Viewbox)(target));
            break;
            case 89:
            this.CalendarVacationDateEnd = ((System.Windows.Controls.Calendar)(target));
            this.CalendarVacationDateEnd.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.CalendarMemory_PreviewMouseLeftButtonDown);
            this.CalendarVacationDateEnd.MouseLeave += new System.Windows.Input.MouseEventHandler(this.CalendarCtrlMemory_MouseLeave);
            this.CalendarVacationDateEnd.SelectedDatesChanged += new System.EventHandler<System.Windows.Controls.SelectionChangedEventArgs>(this.CalendarCtrlMemory_SelectedDatesChanged);
            break;
            case 90:
            this.lblVacationDateEnd = ((System.Windows.Controls.Label)(target));
            break;
            case 91:
            this.btnVacationClear = ((System.Windows.Controls.Button)(target));
            this.btnVacationClear.Click += new System.Windows.RoutedEventHandler(this.btnVacationClear_Click);
            break;
            case 92:
            this.rdoVacationNone = ((System.Windows.Controls.RadioButton)(target));
            // Six vacation radio buttons (ids 92 to 97) share rdoVacation_Click. As with every
            // RadioButton Click, it is raised again when the already-checked option is clicked.
            this.rdoVacationNone.Click += new System.Windows.RoutedEventHandler(this.rdoVacation_Click);
            break;
            case 93:
            this.rdoVacationAlarmMute = ((System.Windows.Controls.RadioButton)(target));
            this.rdoVacationAlarmMute.Click += new System.Windows.RoutedEventHandler(this.rdoVacation_Click);
            break;
            case 94:
            this.rdoVacationAlarmOff = ((System.Windows.Controls.RadioButton)(target));
            this.rdoVacationAlarmOff.Click += new System.Windows.RoutedEventHandler(this.rdoVacation_Click);
            break;
            case 95:
            this.rdoVacationVTSEnd = ((System.Windows.Controls.RadioButton)(target));
            this.rdoVacationVTSEnd.Click += new System.Windows.RoutedEventHandler(this.rdoVacation_Click);
            break;
            case 96:
            this.rdoVacationPowerOff = ((System.Windows.Controls.RadioButton)(target));
            this.rdoVacationPowerOff.Click += new System.Windows.RoutedEventHandler(this.rdoVacation_Click);
            break;
            case 97:
            this.rdoVacationForcePowerOff = ((System.Windows.Controls.RadioButton)(target));
            this.rdoVacationForcePowerOff.Click += new System.Windows.RoutedEventHandler(this.rdoVacation_Click);
            break;
            case 98:
            this.sp1 = ((System.Windows.Controls.StackPanel)(target));
            break;
            case 99:
            // The game mode, gain progress and half opacity check boxes each have their own Click
            // handler. Like the other check boxes, none of these run when code sets IsChecked.
            this.chkGameMode = ((System.Windows.Controls.CheckBox)(target));
            this.chkGameMode.Click += new System.Windows.RoutedEventHandler(this.chkGameMode_Click);
            break;
            case 100:
            this.chkGainProgress = ((System.Windows.Controls.CheckBox)(target));
            this.chkGainProgress.Click += new System.Windows.RoutedEventHandler(this.chkGainProgress_Click);
            break;
            case 101:
            this.chkHalfOpacity = ((System.Windows.Controls.CheckBox)(target));
            this.chkHalfOpacity.Click += new System.Windows.RoutedEventHandler(this.chkHalfOpacity_Click);
            break;
            case 102:
            this.lblClockSlider = ((System.Windows.Controls.Label)(target));
            break;
            case 103:
            this.sliderClockOpacity = ((System.Windows.Controls.Slider)(target));
            // The text opacity slider has a handler separate from sliderMainOpacity's. Both are
            // raised for programmatic Value changes as well as user input.
            this.sliderClockOpacity.ValueChanged += new System.Windows.RoutedPropertyChangedEventHandler<double>(this.sliderClockOpacity_ValueChanged);
            break;
            case 104:
            this.lblTextOpacity = ((System.Windows.Controls.Label)(target));
            break;
            case 105:
            this.chkVirtual = ((System.Windows.Controls.CheckBox)(target));
            // chkVirtual and chkTimeColor (id 106) share chk_Click, so that handler must check its
            // sender to know which option changed.
            this.chkVirtual.Click += new System.Windows.RoutedEventHandler(this.chk_Click);
            break;
            case 106:
            this.chkTimeColor = ((System.Windows.Controls.CheckBox)(target));
            this.chkTimeColor.Click += new System.Windows.RoutedEventHandler(this.chk_Click);
            break;
            case 107:
            this.chkSyukujitu = ((System.Windows.Controls.CheckBox)(target));
            // chkSyukujitu and chkSecDisp (id 108) each use a dedicated Click handler.
            this.chkSyukujitu.Click += new System.Windows.RoutedEventHandler(this.chkSyukujitu_Click);
            break;
            case 108:
            this.chkSecDisp = ((System.Windows.Controls.CheckBox)(target));
            this.chkSecDisp.Click += new System.Windows.RoutedEventHandler(this.chkSecDisp_Click);
            break;
            case 109:
            this.lblSecRate = ((System.Windows.Controls.Label)(target));
            break;
            case 110:
            this.txtSecFontSizeRate = ((System.Windows.Controls.TextBox)(target));
            // Like the other TextChanged subscriptions, this is raised for each intermediate edit,
            // so txtSecFontSizeRate_TextChanged receives empty and partial text while the user
            // types.
            this.txtSecFontSizeRate.TextChanged += new System.Windows.Controls.TextChangedEventHandler(this.txtSecFontSizeRate_TextChanged);
            break;
            case 111:
            this.chkYmdDisp = ((System.Windows.Controls.CheckBox)(target));
            // The date display check box and the top and bottom radio buttons each have a separate
            // handler. This differs from the alignment radio groups further down, where one
            // handler serves all three buttons.
            this.chkYmdDisp.Click += new System.Windows.RoutedEventHandler(this.chkYmdDisp_Click);
            break;
            case 112:
            this.rdoYmdTop = ((System.Windows.Controls.RadioButton)(target));
            this.rdoYmdTop.Click += new System.Windows.RoutedEventHandler(this.rdoYmdTop_Click);
            break;
            case 113:
            this.rdoYmdBottom = ((System.Windows.Controls.RadioButton)(target));
            this.rdoYmdBottom.Click += new System.Windows.RoutedEventHandler(this.rdoYmdBottom_Click);
            break;
            case 114:
            this.cmbYmdFormat = ((System.Windows.Controls.ComboBox)(target));
            // Double-clicking cmbYmdFormat and changing its selection go to separate handlers.
            // SelectionChanged also runs when code sets the selection.
            this.cmbYmdFormat.MouseDoubleClick += new System.Windows.Input.MouseButtonEventHandler(this.cmbYmdFormat_MouseDoubleClick);
            this.cmbYmdFormat.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.cmbYmdFormat_SelectionChanged);
            break;
            case 115:
            this.txtYmdFormat = ((System.Windows.Controls.TextBox)(target));
            // txtYmdFormat has three events. TextChanged is raised on every edit, while KeyDown
            // and LostFocus mark specific moments, so the handlers see the text both mid-edit and
            // at those points.
            this.txtYmdFormat.KeyDown += new System.Windows.Input.KeyEventHandler(this.txtYmdFormat_KeyDown);
            this.txtYmdFormat.LostFocus += new System.Windows.RoutedEventHandler(this.txtYmdFormat_LostFocus);
            this.txtYmdFormat.TextChanged += new System.Windows.Controls.TextChangedEventHandler(this.txtYmdFormat_TextChanged);
            break;
            case 116:
            this.lblWeekdayCulture = ((System.Windows.Controls.Label)(target));
            break;
            case 117:
            this.cmbWeekdayCulture = ((System.Windows.Controls.ComboBox)(target));
            // As with cmbLang, cmbWeekdayCulture_SelectionChanged also runs when code sets the
            // initial selection.
            this.cmbWeekdayCulture.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.cmbWeekdayCulture_SelectionChanged);
            break;
            case 118:
            this.chkFontShadow = ((System.Windows.Controls.CheckBox)(target));
            // chkFontShadow and chkOutline (id 125) both call chkFontShadow_Click. The handler
            // name matches only the first of them, and the sender distinguishes the two.
            this.chkFontShadow.Click += new System.Windows.RoutedEventHandler(this.chkFontShadow_Click);
            break;
            case 119:
            this.lblSliderMargin = ((System.Windows.Controls.Label)(target));
            break;
            case 120:
            this.sldShadowMargin = ((System.Windows.Controls.Slider)(target));
            // The shadow margin slider passes old and new values through
            // RoutedPropertyChangedEventArgs<double>, like the opacity sliders.
            this.sldShadowMargin.ValueChanged += new System.Windows.RoutedPropertyChangedEventHandler<double>(this.sldShadowMargin_ValueChanged);
            break;
            case 121:
            this.lblShadowColor = ((System.Windows.Controls.Label)(target));
            break;
            case 122:
            this.cmbShadowColor = ((System.Windows.Controls.ComboBox)(target));
            // The shadow colour ComboBox, TextBox and Button form the third set on the shared
            // colour handlers.
            this.cmbShadowColor.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.cmbColor_SelectionChanged);
            break;
            case 123:
            this.txtShadowColor = ((System.Windows.Controls.TextBox)(target));
            this.txtShadowColor.PreviewTextInput += new System.Windows.Input.TextCompositionEventHandler(this.txtColor_PreviewTextInput);
            this.txtShadowColor.TextChanged += new System.Windows.Controls.TextChangedEventHandler(this.txtColor_TextChanged);
            break;
            case 124:
            this.btnShadowColor = ((System.Windows.Controls.Button)(target));
            this.btnShadowColor.Click += new System.Windows.RoutedEventHandler(this.btnColor_Click);
            break;
            case 125:
            this.chkOutline = ((System.Windows.Controls.CheckBox)(target));
            this.chkOutline.Click += new System.Windows.RoutedEventHandler(this.chkFontShadow_Click);
            break;
            case 126:
            this.sp2 = ((System.Windows.Controls.StackPanel)(target));
            break;
            case 127:
            this.cmbFontFamily = ((System.Windows.Controls.ComboBox)(target));
            // Only SelectionChanged is attached, so selecting a font family through code also
            // reaches cmbFontFamily_SelectionChanged.
            this.cmbFontFamily.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.cmbFontFamily_SelectionChanged);
            break;
            case 128:
            this.chkFontHevy = ((System.Windows.Controls.CheckBox)(target));
            // Four font check boxes (ids 128 to 131) share chkFont_Click, so the handler must read
            // the sender, or all four fields, to know which style changed.
            this.chkFontHevy.Click += new System.Windows.RoutedEventHandler(this.chkFont_Click);
            break;
            case 129:
            this.chkFontItalic = ((System.Windows.Controls.CheckBox)(target));
            this.chkFontItalic.Click += new System.Windows.RoutedEventHandler(this.chkFont_Click);
            break;
            case 130:
            this.chkDigitStyle = ((System.Windows.Controls.CheckBox)(target));
            this.chkDigitStyle.Click += new System.Windows.RoutedEventHandler(this.chkFont_Click);
            break;
            case 131:
            this.chkFontStretch = ((System.Windows.Controls.CheckBox)(target));
            this.chkFontStretch.Click += new System.Windows.RoutedEventHandler(this.chkFont_Click);
            break;
            case 132:
            this.lblLMarjin = ((System.Windows.Controls.Label)(target));
            break;
            case 133:
            this.txtLeftMarjin = ((System.Windows.Controls.TextBox)(target));
            // Eight margin TextBoxes share txtMarjin_TextChanged: four for the time at ids 133 to
            // 139 and four for the date at ids 145 to 151. The handler must map the sender to one
            // of the eight edges and sees each partial edit as it happens.
            this.txtLeftMarjin.TextChanged += new System.Windows.Controls.TextChangedEventHandler(this.txtMarjin_TextChanged);
            break;
            case 134:
            this.lblTMarjin = ((System.Windows.Controls.Label)(target));
            break;
            case 135:
            this.txtTopMarjin = ((System.Windows.Controls.TextBox)(target));
            this.txtTopMarjin.TextChanged += new System.Windows.Controls.TextChangedEventHandler(this.txtMarjin_TextChanged);
            break;
            case 136:
            this.lblRMarjin = ((System.Windows.Controls.Label)(target));
            break;
            case 137:
            this.txtRightMarjin = ((System.Windows.Controls.TextBox)(target));
            this.txtRightMarjin.TextChanged += new System.Windows.Controls.TextChangedEventHandler(this.txtMarjin_TextChanged);
            break;
            case 138:
            this.lblBMarjin = ((System.Windows.Controls.Label)(target));
            break;
            case 139:
            this.txtBottomMarjin = ((System.Windows.Controls.TextBox)(target));
            this.txtBottomMarjin.TextChanged += new System.Windows.Controls.TextChangedEventHandler(this.txtMarjin_TextChanged);
            break;
            case 140:
            this.lblTimeHorizontalAlignment = ((System.Windows.Controls.Label)(target));
            break;
            case 141:
            this.rdoTimeHAlignmentLeft = ((System.Windows.Controls.RadioButton)(target));
            // The three time alignment radios (ids 141 to 143) share rdoTimeHAlignment_Click. The
            // sender is the only way to learn which alignment was picked.
            this.rdoTimeHAlignmentLeft.Click += new System.Windows.RoutedEventHandler(this.rdoTimeHAlignment_Click);
            break;
            case 142:
            this.rdoTimeHAlignmentCenter = ((System.Windows.Controls.RadioButton)(target));
            this.rdoTimeHAlignmentCenter.Click += new System.Windows.RoutedEventHandler(this.rdoTimeHAlignment_Click);
            break;
            case 143:
            this.rdoTimeHAlignmentRight = ((System.Windows.Controls.RadioButton)(target));
            this.rdoTimeHAlignmentRight.Click += new System.Windows.RoutedEventHandler(this.rdoTimeHAlignment_Click);
            break;
            case 144:
            this.lblLMarjinYmd = ((System.Windows.Controls.Label)(target));
            break;
            case 145:
            this.txtLeftMarjinYmd = ((System.Windows.Controls.TextBox)(target));
            // The date margin boxes use the same shared margin handler as the time margin boxes
            // above.
            this.txtLeftMarjinYmd.TextChanged += new System.Windows.Controls.TextChangedEventHandler(this.txtMarjin_TextChanged);
            break;
            case 146:
            this.lblTMarjinYmd = ((System.Windows.Controls.Label)(target));
            break;
            case 147:
            this.txtTopMarjinYmd = ((System.Windows.Controls.TextBox)(target));
            this.txtTopMarjinYmd.TextChanged += new System.Windows.Controls.TextChangedEventHandler(this.txtMarjin_TextChanged);
            break;
            case 148:
            this.lblRMarjinYmd = ((System.Windows.Controls.Label)(target));
            break;
            case 149:
            this.txtRightMarjinYmd = ((System.Windows.Controls.TextBox)(target));
            this.txtRightMarjinYmd.TextChanged += new System.Windows.Controls.TextChangedEventHandler(this.txtMarjin_TextChanged);
            break;
            case 150:
            this.lblBMarjinYmd = ((System.Windows.Controls.Label)(target));
            break;
            case 151:
            this.txtBottomMarjinYmd = ((System.Windows.Controls.TextBox)(target));
            this.txtBottomMarjinYmd.TextChanged += new System.Windows.Controls.TextChangedEventHandler(this.txtMarjin_TextChanged);
            break;
            case 152:
            this.lblYmdRate = ((System.Windows.Controls.Label)(target));
            break;
            case 153:
            this.txtYmdFontSizeRate = ((System.Windows.Controls.TextBox)(target));
            // The date font size rate box mirrors the seconds rate box at id 110, with its own
            // TextChanged handler that runs on every edit.
            this.txtYmdFontSizeRate.TextChanged += new System.Windows.Controls.TextChangedEventHandler(this.txtYmdFontSizeRate_TextChanged);
            break;
            case 154:
            this.lblHorizontalAlignment = ((System.Windows.Controls.Label)(target));
            break;
            case 155:
            this.rdoYmdHAlignmentLeft = ((System.Windows.Controls.RadioButton)(target));
            // The three date alignment radios (ids 155 to 157) share rdoYmdHAlignment_Click, which
            // is a separate method from the time alignment handler.
            this.rdoYmdHAlignmentLeft.Click += new System.Windows.RoutedEventHandler(this.rdoYmdHAlignment_Click);
            break;
            case 156:
            this.rdoYmdHAlignmentCenter = ((System.Windows.Controls.RadioButton)(target));
            this.rdoYmdHAlignmentCenter.Click += new System.Windows.RoutedEventHandler(this.rdoYmdHAlignment_Click);
            break;
            case 157:
            this.rdoYmdHAlignmentRight = ((System.Windows.Controls.RadioButton)(target));
            this.rdoYmdHAlignmentRight.Click += new System.Windows.RoutedEventHandler(this.rdoYmdHAlignment_Click);
            break;
            case 158:
            this.sp3 = ((System.Windows.Controls.StackPanel)(target));
            break;
            case 159:
            this.chkAlarmVolMax = ((System.Windows.Controls.CheckBox)(target));
            // Five alarm check boxes (ids 159, 160, 162, 165 and 168) share chkAlarm_Click, so the
            // handler has to read its sender to know which one was clicked.
            this.chkAlarmVolMax.Click += new System.Windows.RoutedEventHandler(this.chkAlarm_Click);
            break;
            case 160:
            this.chkAlarmMuteOFF = ((System.Windows.Controls.CheckBox)(target));
            this.chkAlarmMuteOFF.Click += new System.Windows.RoutedEventHandler(this.chkAlarm_Click);
            break;
            case 161:
            this.grbNormalAlm = ((System.Windows.Controls.GroupBox)(target));
            // Each of the three alarm GroupBoxes (ids 161, 164 and 167) is stored without events
            // and holds a display check box and a time TextBox. All three time boxes share
            // txtAlarmTime_TextChanged.
            break;
            case 162:
            this.chkNormalDisp = ((System.Windows.Controls.CheckBox)(target));
            this.chkNormalDisp.Click += new System.Windows.RoutedEventHandler(this.chkAlarm_Click);
            break;
            case 163:
            this.txtNormalAlarmTime = ((System.Windows.Controls.TextBox)(target));
            this.txtNormalAlarmTime.TextChanged += new System.Windows.Controls.TextChangedEventHandler(this.txtAlarmTime_TextChanged);
            break;
            case 164:
            this.grbMaijiAlm = ((System.Windows.Controls.GroupBox)(target));
            break;
            case 165:
            this.chkMaijiDisp = ((System.Windows.Controls.CheckBox)(target));
            this.chkMaijiDisp.Click += new System.Windows.RoutedEventHandler(this.chkAlarm_Click);
            break;
            case 166:
            this.txtMaijiAlarmTime = ((System.Windows.Controls.TextBox)(target));
            this.txtMaijiAlarmTime.TextChanged += new System.Windows.Controls.TextChangedEventHandler(this.txtAlarmTime_TextChanged);
            break;
            case 167:
            this.grbTimer = ((System.Windows.Controls.GroupBox)(target));
            break;
            case 168:
            this.chkTimerDisp = ((System.Windows.Controls.CheckBox)(target));
            this.chkTimerDisp.Click += new System.Windows.RoutedEventHandler(this.chkAlarm_Click);
            break;
            case 169:
            this.txtTimerAlarmTime = ((System.Windows.Controls.TextBox)(target));
            this.txtTimerAlarmTime.TextChanged += new System.Windows.Controls.TextChangedEventHandler(this.txtAlarmTime_TextChanged);
            break;
            case 170:
            this.sp4 = ((System.Windows.Controls.StackPanel)(target));
            break;
            case 171:
            this.chkLogOutput = ((System.Windows.Controls.CheckBox)(target));
            break;
            case 172:
            this.txtLogViewer = ((System.Windows.Controls.TextBox)(target));
            // txtLogViewer's TextChanged is raised whenever its text changes, including changes
            // made by code.
            this.txtLogViewer.TextChanged += new System.Windows.Controls.TextChangedEventHandler(this.txtLogViewer_TextChanged);
            break;
            case 173:
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.btnRef_Click);
            break;
            case 174:
            this.btnReset = ((System.Windows.Controls.Button)(target));
            // Unlike its unnamed neighbours, btnReset is stored in a field as well as wired to
            // btnReset_Click.
            this.btnReset.Click += new System.Windows.RoutedEventHandler(this.btnReset_Click);
            break;
            case 175:
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.btnDisp_Click);
            break;
            case 176:
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.btnClear_Click);
            break;
            case 177:
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.btnIniDisp_Click);
            break;
            case 178:
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.Button_Click);
            break;
            case 179:
            this.tabItemNormal = ((System.Windows.Controls.TabItem)(target));
            // Each alarm tab is connected as three ids in turn: the TabItem, its Grid, then its
            // ListBox.
            this.tabItemNormal.PreviewMouseRightButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.tabPreviewMouseRightButtonUp);
            break;
            case 180:
            this.tabGridNormal = ((System.Windows.Controls.Grid)(target));
            break;
            case 181:
            // All six alarm lists share the same eight listBox_ preview handlers, covering press,
            // right press, move and release, plus drag enter, over, leave and drop. Because
            // PreviewMouseLeftButtonDown tunnels, it runs before a ListBoxItem changes the
            // selection. Each list has its own double-click handler.
            this.listAlarmNormal = ((System.Windows.Controls.ListBox)(target));
            this.listAlarmNormal.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.listAlarmNormal_SelectionChanged);
            this.listAlarmNormal.MouseDoubleClick += new System.Windows.Input.MouseButtonEventHandler(this.listNormalAlarm_MouseDoubleClick);
            this.listAlarmNormal.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.listBox_PreviewMouseLeftButtonDown);
            this.listAlarmNormal.PreviewMouseRightButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.listBox_PreviewMouseRightButtonDown);
            this.listAlarmNormal.PreviewMouseMove += new System.Windows.Input.MouseEventHandler(this.listBox_PreviewMouseMove);
            this.listAlarmNormal.PreviewMouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.listBox_PreviewMouseLeftButtonUp);
            this.listAlarmNormal.PreviewDrop += new System.Windows.DragEventHandler(this.listBox_PreviewDrop);
            this.listAlarmNormal.PreviewDragEnter += new System.Windows.DragEventHandler(this.listBox_PreviewDragEnter);
            this.listAlarmNormal.PreviewDragLeave += new System.Windows.DragEventHandler(this.listBox_PreviewDragLeave);
            this.listAlarmNormal.PreviewDragOver += new System.Windows.DragEventHandler(this.listBox_PreviewDragOver);
            break;
            case 189:
            // listAlarmMaiji gets no SelectionChanged handler, unlike the other five alarm lists,
            // so selection changes in it run nothing from this method. It still receives all the
            // shared drag and mouse handlers.
            this.tabItemMaiji = ((System.Windows.Controls.TabItem)(target));
            this.tabItemMaiji.PreviewMouseRightButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.tabPreviewMouseRightButtonUp);
            break;
            case 190:
            this.tabGridMaiji = ((System.Windows.Controls.Grid)(target));
            break;
            case 191:
            this.listAlarmMaiji = ((System.Windows.Controls.ListBox)(target));
            this.listAlarmMaiji.MouseDoubleClick += new System.Windows.Input.MouseButtonEventHandler(this.listMaijiAlarm_MouseDoubleClick);
            this.listAlarmMaiji.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.listBox_PreviewMouseLeftButtonDown);
            this.listAlarmMaiji.PreviewMouseRightButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.listBox_PreviewMouseRightButtonDown);
            this.listAlarmMaiji.PreviewMouseMove += new System.Windows.Input.MouseEventHandler(this.listBox_PreviewMouseMove);
            this.listAlarmMaiji.PreviewMouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.listBox_PreviewMouseLeftButtonUp);
            this.listAlarmMaiji.PreviewDrop += new System.Windows.DragEventHandler(this.listBox_PreviewDrop);
            this.listAlarmMaiji.PreviewDragEnter += new System.Windows.DragEventHandler(this.listBox_PreviewDragEnter);
            this.listAlarmMaiji.PreviewDragLeave += new System.Windows.DragEventHandler(this.listBox_PreviewDragLeave);
            this.listAlarmMaiji.PreviewDragOver += new System.Windows.DragEventHandler(this.listBox_PreviewDragOver);
            break;
            case 196:
            // The first timer tab follows the same three-id pattern: tab, grid, list.
            this.tabItemTimer1 = ((System.Windows.Controls.TabItem)(target));
            this.tabItemTimer1.PreviewMouseRightButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.tabPreviewMouseRightButtonUp);
            break;
            case 197:
            this.tabGridTimer1 = ((System.Windows.Controls.Grid)(target));
            break;
            case 198:
            this.listAlarmTimer1 = ((System.Windows.Controls.ListBox)(target));
            this.listAlarmTimer1.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.listAlarmTimer1_SelectionChanged);
            this.listAlarmTimer1.MouseDoubleClick += new System.Windows.Input.MouseButtonEventHandler(this.listTimer1_MouseDoubleClick);
            this.listAlarmTimer1.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.listBox_PreviewMouseLeftButtonDown);
            this.listAlarmTimer1.PreviewMouseRightButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.listBox_PreviewMouseRightButtonDown);
            this.listAlarmTimer1.PreviewMouseMove += new System.Windows.Input.MouseEventHandler(this.listBox_PreviewMouseMove);
            this.listAlarmTimer1.PreviewMouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.listBox_PreviewMouseLeftButtonUp);
            this.listAlarmTimer1.PreviewDrop += new System.Windows.DragEventHandler(this.listBox_PreviewDrop);
            this.listAlarmTimer1.PreviewDragEnter += new System.Windows.DragEventHandler(this.listBox_PreviewDragEnter);
            this.listAlarmTimer1.PreviewDragLeave += new System.Windows.DragEventHandler(this.listBox_PreviewDragLeave);
            this.listAlarmTimer1.PreviewDragOver += new System.Windows.DragEventHandler(this.listBox_PreviewDragOver);
            break;
            case 207:
            // The second timer tab repeats the pattern with its own SelectionChanged and
            // double-click handlers.
            this.tabItemTimer2 = ((System.Windows.Controls.TabItem)(target));
            this.tabItemTimer2.PreviewMouseRightButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.tabPreviewMouseRightButtonUp);
            break;
            case 208:
            this.tabGridTimer2 = ((System.Windows.Controls.Grid)(target));
            break;
            case 209:
            this.listAlarmTimer2 = ((System.Windows.Controls.ListBox)(target));
            this.listAlarmTimer2.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.listAlarmTimer2_SelectionChanged);
            this.listAlarmTimer2.MouseDoubleClick += new System.Windows.Input.MouseButtonEventHandler(this.listTimer2_MouseDoubleClick);
            this.listAlarmTimer2.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.listBox_PreviewMouseLeftButtonDown);
            this.listAlarmTimer2.PreviewMouseRightButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.listBox_PreviewMouseRightButtonDown);
            this.listAlarmTimer2.PreviewMouseMove += new System.Windows.Input.MouseEventHandler(this.listBox_PreviewMouseMove);
            this.listAlarmTimer2.PreviewMouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.listBox_PreviewMouseLeftButtonUp);
            this.listAlarmTimer2.PreviewDrop += new System.Windows.DragEventHandler(this.listBox_PreviewDrop);
            this.listAlarmTimer2.PreviewDragEnter += new System.Windows.DragEventHandler(this.listBox_PreviewDragEnter);
            this.listAlarmTimer2.PreviewDragLeave += new System.Windows.DragEventHandler(this.listBox_PreviewDragLeave);
            this.listAlarmTimer2.PreviewDragOver += new System.Windows.DragEventHandler(this.listBox_PreviewDragOver);
            break;
            case 218:
            // The URL tab's list gets its own selection and double-click handlers alongside the
            // shared ones.
            this.tabItemURL = ((System.Windows.Controls.TabItem)(target));
            this.tabItemURL.PreviewMouseRightButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.tabPreviewMouseRightButtonUp);
            break;
            case 219:
            this.tabGridURL = ((System.Windows.Controls.Grid)(target));
            break;
            case 220:
            this.listAlarmURL = ((System.Windows.Controls.ListBox)(target));
            this.listAlarmURL.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.listAlarmURL_SelectionChanged);
            this.listAlarmURL.MouseDoubleClick += new System.Windows.Input.MouseButtonEventHandler(this.listURL_MouseDoubleClick);
            this.listAlarmURL.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.listBox_PreviewMouseLeftButtonDown);
            this.listAlarmURL.PreviewMouseRightButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.listBox_PreviewMouseRightButtonDown);
            this.listAlarmURL.PreviewMouseMove += new System.Windows.Input.MouseEventHandler(this.listBox_PreviewMouseMove);
            this.listAlarmURL.PreviewMouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.listBox_PreviewMouseLeftButtonUp);
            this.listAlarmURL.PreviewDrop += new System.Windows.DragEventHandler(this.listBox_PreviewDrop);
            this.listAlarmURL.PreviewDragEnter += new System.Windows.DragEventHandler(this.listBox_PreviewDragEnter);
            this.listAlarmURL.PreviewDragLeave += new System.Windows.DragEventHandler(this.listBox_PreviewDragLeave);
            this.listAlarmURL.PreviewDragOver += new System.Windows.DragEventHandler(this.listBox_PreviewDragOver);
            break;
            case 225:
            // listAlarmUser's double-click handler is named listAlarmUser_MouseDoubleClick, which
            // does not follow the list…_MouseDoubleClick naming used by the other lists. It is
            // wired in the same way.
            this.tabItemUser = ((System.Windows.Controls.TabItem)(target));
            this.tabItemUser.PreviewMouseRightButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.tabPreviewMouseRightButtonUp);
            break;
            case 226:
            this.tabGridUser = ((System.Windows.Controls.Grid)(target));
            break;
            case 227:
            this.listAlarmUser = ((System.Windows.Controls.ListBox)(target));
            this.listAlarmUser.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.listAlarmUser_SelectionChanged);
            this.listAlarmUser.MouseDoubleClick += new System.Windows.Input.MouseButtonEventHandler(this.listAlarmUser_MouseDoubleClick);
            this.listAlarmUser.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.listBox_PreviewMouseLeftButtonDown);
            this.listAlarmUser.PreviewMouseRightButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.listBox_PreviewMouseRightButtonDown);
            this.listAlarmUser.PreviewMouseMove += new System.Windows.Input.MouseEventHandler(this.listBox_PreviewMouseMove);
            this.listAlarmUser.PreviewMouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.listBox_PreviewMouseLeftButtonUp);
            this.listAlarmUser.PreviewDrop += new System.Windows.DragEventHandler(this.listBox_PreviewDrop);
            this.listAlarmUser.PreviewDragEnter += new System.Windows.DragEventHandler(this.listBox_PreviewDragEnter);
            this.listAlarmUser.PreviewDragLeave += new System.Windows.DragEventHandler(this.listBox_PreviewDragLeave);
            this.listAlarmUser.PreviewDragOver += new System.Windows.DragEventHandler(this.listBox_PreviewDragOver);
            break;
            case 254:
            // OK and Cancel each have their own Click handler and are stored in fields.
            this.OkButton = ((System.Windows.Controls.Button)(target));
            this.OkButton.Click += new System.Windows.RoutedEventHandler(this.Button_ClickOk);
            break;
            case 255:
            this.CancelButton = ((System.Windows.Controls.Button)(target));
            this.CancelButton.Click += new System.Windows.RoutedEventHandler(this.Button_ClickCancel);
            break;
            default:
            // A connectionId with no case here stores no element and attaches no handler. It only
            // sets _contentLoaded to true.
            this._contentLoaded = true;
            break;
            }
        }
    }
}
