/*
 * Shows an update-completed notice at startup whenever the application is launched with any
 * command-line argument.
 */
using System.Windows;

namespace RENVEVEL
{
    /// <summary>
    /// App.xaml の相互作用ロジック
    /// </summary>
    public partial class App : Application
    {
        // アップデート完了Alert出す用。
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            if (e.Args.Length != 0)
            {
                System.Windows.Forms.MessageBox.Show(Country.GetWord("アップデートが完了しました"), "VTS", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
            }
        }
    }
}
