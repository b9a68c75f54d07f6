using System;
using System.Windows;
using System.Windows.Input;
using RENVEVEL;

namespace VtsApp
{
    /// <summary>
    /// メインウインドウ: 右クリックメニューとショートカットキー
    /// </summary>
    public partial class MainWindow
    {
        private void menuConfig_Click(object sender, RoutedEventArgs e) { ConfigDlgDisp(); }
        private void menuQuickTimer_Click(object sender, RoutedEventArgs e) { }
        private void menuStopwatch_Click(object sender, RoutedEventArgs e) { }
        private void menuHistory_Click(object sender, RoutedEventArgs e) { }
        private void menuSyukujitu_Click(object sender, RoutedEventArgs e) { }
        private void menuReki_Click(object sender, RoutedEventArgs e) { }
        private void menuWorldTime_Click(object sender, RoutedEventArgs e) { }
        private void menuFindAlarm_Click(object sender, RoutedEventArgs e) { }
        private void menuDefaultLoad_Click(object sender, RoutedEventArgs e) { }
        private void menuDefaultSave_Click(object sender, RoutedEventArgs e) { }
        private void menuHalfOpacityMode_Click(object sender, RoutedEventArgs e) { }
        private void menuGameMode_Click(object sender, RoutedEventArgs e) { }
        private void menuMute_Click(object sender, RoutedEventArgs e) { }
        private void menuAlarmStop_Click(object sender, RoutedEventArgs e) { AlarmStop(); }
        private void menuAbout_Click(object sender, RoutedEventArgs e) { }
        private void menuExit_Click(object sender, RoutedEventArgs e) { App?.Shutdown(); }
        private void Window_KeyDown(object sender, KeyEventArgs e) { }
    }
}
