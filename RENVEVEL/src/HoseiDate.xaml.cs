/*
 * Lets the user pick a whole number from -180 to 180 in a combo box and returns it through the
 * public HoseiDay field once the window has closed. The OK button parses the combo text into it,
 * and Escape closes with 0.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace RENVEVEL
{
    /// <summary>
    /// HoseiDate.xaml の相互作用ロジック
    /// </summary>
    public partial class HoseiDate : Window
    {
        public int HoseiDay = 0;

        public HoseiDate()
        {
            InitializeComponent();

            for (int i = -180; i <= 180; i++)
            {
                cmbHosei.Items.Add(i.ToString());
            }

            // The list holds 361 entries, so Count / 2 = 180 selects "0" as the default.
            cmbHosei.SelectedIndex = cmbHosei.Items.Count / 2;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            CmnProc.ForceActive(this, true);
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            HoseiDay = int.Parse(cmbHosei.Text);
            Close();
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                e.Handled = true;
                HoseiDay = 0;
                Close();
            }
        }
    }
}
