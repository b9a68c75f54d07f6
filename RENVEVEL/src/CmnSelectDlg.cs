/*
 * A one-combo-box dialog with three modes: choosing a language, choosing a day offset from -180 to
 * 180, and a two-step user-defined alarm setup where the first OK picks a kind and the second
 * picks an item count. The constructor fills the combo box and sizes the window for the mode.
 * btnOK_Click and cmbSelect_SelectionChanged store the result, which the caller reads from
 * SelectIndex, SelectValue1 and SelectValue2 after the window closes. The window is its own
 * DataContext, and in alarm mode the first OK relabels and refills the same combo box and
 * announces Lbl1 through PropertyChanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace RENVEVEL
{
    public partial class CmnSelectDlg : Window, System.ComponentModel.INotifyPropertyChanged
    {
        #region INotifyPropertyChanged実装
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged = delegate { };
        public void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        #endregion

        /// <summary>
        /// Any mode other than MODE_LANG and MODE_USER_ALARM, not only MODE_DAY, gets the
        /// day-offset list in the constructor and the parsed offset on OK.
        /// </summary>
        public const int MODE_LANG = 0;
        public const int MODE_DAY = 1;
        public const int MODE_USER_ALARM = 2;
        public string CmnSelect { get; set; }
        public string Lbl1 { get; set; }

        /// <summary>
        /// -1 means not set. In alarm mode, SelectValue1 below zero marks the first OK as not yet
        /// done, and SelectValue2 stays -1 unless the second OK is pressed.
        /// </summary>
        public int SelectValue1 { get; set; } = -1;
        public int SelectValue2 { get; set; } = -1;

        public int Mode = MODE_LANG;
        /// <summary>
        /// Its meaning depends on the mode: the combo index in language and alarm modes, the day
        /// offset in day mode, and 0 after Escape.
        /// </summary>
        public int SelectIndex = 0;

        public CmnSelectDlg(Window wnd, int mode = MODE_LANG)
        {
            InitializeComponent();

            Mode = mode;
            if (Mode == MODE_LANG)
            {
                Width = 350;
                Height = 100;

                Top = (SystemParameters.PrimaryScreenHeight - Height) / 2 - 200;
                Left = (SystemParameters.PrimaryScreenWidth - Width) / 2;

                CmnSelect = "Select Language";
                HorizontalAlignment = HorizontalAlignment.Center;
                VerticalAlignment = VerticalAlignment.Center;

                Lbl1 = "Language in VTS";
                cmbSelect.Width = 100;

                if (cmbSelect.Items.Count == 0)
                {
                    cmbSelect.Items.Add("日本語");
                    cmbSelect.Items.Add("English");
                    cmbSelect.Items.Add("Italiano");
                    cmbSelect.Items.Add("한국어");
                    cmbSelect.Items.Add("Português");
                    cmbSelect.Items.Add("Español");
                }

                cmbSelect.SelectedIndex = 0;
            }
            else if (Mode == MODE_USER_ALARM)
            {
                Width = 350;
                Height = 100;

                Top = (SystemParameters.PrimaryScreenHeight - Height) / 2 - 200;
                Left = (SystemParameters.PrimaryScreenWidth - Width) / 2;

                CmnSelect = Country.GetWord("ユーザー定義");
                HorizontalAlignment = HorizontalAlignment.Center;
                VerticalAlignment = VerticalAlignment.Center;

                Lbl1 = Country.GetWord("種別");
                cmbSelect.Width = 180;

                if (cmbSelect.Items.Count == 0)
                {
                    cmbSelect.Items.Add(Country.GetWord("時分アラーム"));
                    cmbSelect.Items.Add(Country.GetWord("タイマー"));
                    cmbSelect.Items.Add(Country.GetWord("毎時アラーム"));
                    cmbSelect.Items.Add(Country.GetWord("URL監視"));
                }

                cmbSelect.SelectedIndex = 0;
            }
            else
            {
                CmnSelect = Country.GetWord("日付補正");
                Lbl1 = Country.GetWord("補正日数");
                for (int i = -180; i <= 180; i++)
                {
                    cmbSelect.Items.Add(i.ToString());
                }
                // There are 361 entries from -180 to 180, so index 361 / 2 = 180 holds "0" and the
                // default offset is zero.
                cmbSelect.SelectedIndex = cmbSelect.Items.Count / 2;

                // Only day mode uses SetLayout; the other modes size the window themselves above.
                SetLayout();
            }

            this.DataContext = this;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            CmnProc.ForceActive(this, true);
        }

        private void SetLayout()
        {
            this.Width = 260;

            this.Height = 100;

            // Japanese, Korean and any unlisted language keep the 260 width.
            switch (Country.Lang)
            {
                case Country.Language.Jp:
                    break;
                case Country.Language.Eng:
                    this.Width = 300;
                    break;
                case Country.Language.Italian:
                    this.Width = 330;
                    break;
                case Country.Language.Kor:
                    break;
                case Country.Language.Portuguese:
                    this.Width = 310;
                    break;
                case Country.Language.Spanish:
                    this.Width = 320;
                    break;
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (this.Mode == MODE_USER_ALARM)
            {
                // The first OK turns the kind index into SelectValue1, so index 1 gives 12 and
                // index 3 gives 16. It then swaps the list to counts 1 to 100 for the second step.
                if (SelectValue1 < 0)
                {
                    //アイテム数
                    SelectValue1 = (cmbSelect.SelectedIndex == 0) ? 1 :
                                (cmbSelect.SelectedIndex == 1) ? 12 :
                                (cmbSelect.SelectedIndex == 2) ? 2 :
                                (cmbSelect.SelectedIndex == 3) ? 16 : 0;

                    Lbl1 = Country.GetWord("アイテム数");
                    cmbSelect.Width = 160;
                    cmbSelect.Items.Clear();

                    for (int i = 1; i <= 100; i++)
                    {
                        cmbSelect.Items.Add(i.ToString());
                    }
                    // Index 9 holds "10", so the default count is 10.
                    cmbSelect.SelectedIndex = 9;
                    OnPropertyChanged("Lbl1");
                    OnPropertyChanged("cmbSelect");
                    // Returns without closing so the user can pick the count.
                    return;
                }
                else
                {
                    // Turns the index back into the count shown, so index 9 gives 10.
                    SelectValue2 = cmbSelect.SelectedIndex + 1;
                }
            }
            else if (this.Mode != MODE_LANG)
            {
                // In day mode SelectIndex holds the parsed offset, such as -3.
                SelectIndex = int.Parse(cmbSelect.Text);
            }

            this.Close();
        }

        private void Window_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                e.Handled = true;
                // Escape clears SelectIndex, so the caller sees the first language or kind, or a
                // zero day offset. SelectValue1 and SelectValue2 keep whatever they held.
                SelectIndex = 0;
                this.Close();
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            Close();
        }

        private void cmbSelect_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox cb = sender as ComboBox;

            // This runs on every selection change, including those made in the constructor, so
            // SelectIndex tracks the current index. In day mode only OK sets it, to the offset,
            // so closing without OK shifts nothing.
            if (Mode == MODE_LANG || Mode == MODE_USER_ALARM) SelectIndex = cb.SelectedIndex;
        }
    }
}
