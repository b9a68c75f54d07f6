/*
 * Pops up a single-date calendar near the mouse cursor, preset to the given alarm's date or to
 * today. It closes as soon as the user picks a date and leaves that date in SelectedDate for the
 * caller to read. The selection handler acts only after Window_Loaded has set IsInited, so
 * presetting the date in the constructor does not close the window. Escape or a mouse-down on the
 * window closes it without a pick.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace RENVEVEL
{
    public partial class CalendarDlg : Window, System.ComponentModel.INotifyPropertyChanged
    {
        #region INotifyPropertyChanged実装
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged = delegate { };
        public void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        #endregion

        public ConfigAlarmData AlmData { get; set; } = null;
        public DateTime SelectedDate { get; set; } = DateTime.MinValue;

        /// <summary>
        /// Stays false through the constructor, so calMain_SelectedDatesChanged ignores the
        /// selection made there.
        /// </summary>
        private bool IsInited = false;

        public CalendarDlg(Window parentWnd = null, ConfigAlarmData almData = null)
        {
            InitializeComponent();
            
            AlmData = almData;
            calMain.SelectionMode = System.Windows.Controls.CalendarSelectionMode.SingleDate;
            SelectedDate = (almData == null) ? DateTime.Now : almData.AlarmDateTime;
            // An alarm whose date is DateTime.MinValue shows today on the calendar, while
            // SelectedDate itself keeps MinValue until a date is picked.
            calMain.SelectedDate = (SelectedDate.Date != DateTime.MinValue.Date) ? SelectedDate : DateTime.Now.Date;
            // Centres the window horizontally on the cursor and puts its top 40 above the cursor.
            this.Left = System.Windows.Forms.Cursor.Position.X - this.Width / 2;
            this.Top = System.Windows.Forms.Cursor.Position.Y - 40;
        }

        private void calMain_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
            if (IsInited)
            {
                // This is the only place SelectedDate changes after construction. Closing with
                // Escape or a click, or a cleared selection (Ctrl-click on the selected day), leaves
                // the initial value for the caller.
                SelectedDate = calMain.SelectedDate ?? SelectedDate;
                Close();
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            IsInited = true;
            this.Topmost = true;
        }

        private void Window_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                e.Handled = true;
                this.Close();
            }
        }

        private void calMain_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Close();
        }
    }
}
