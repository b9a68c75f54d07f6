using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MessageBox = System.Windows.MessageBox;

namespace RENVEVEL
{
	/// <summary>
	/// HMSConvDlg.xaml の相互作用ロジック
	/// </summary>
	public partial class HMSConvDlg : Window
	{
		#region 文言
		/// <summary>
		/// 時分秒変換
		/// </summary>
		public String ConvertHoursMinutesAndSeconds { get; set; } = Country.GetWord("時分秒変換");
		/// <summary>
		/// 時刻
		/// </summary>
		public String Time { get; set; } = Country.GetWord("時刻");
		/// <summary>
		/// 分
		/// </summary>
		public String Minutes { get; set; } = Country.GetWord("分");
		/// <summary>
		/// 秒
		/// </summary>
		public String Seconds { get; set; } = Country.GetWord("秒");
		/// <summary>
		/// コピー
		/// </summary>
		public String Copy { get; set; } = Country.GetWord("コピー");
		/// <summary>
		/// 分
		/// </summary>
		public String MinutesStr { get; set; } = Country.GetWord("分");
		/// <summary>
		/// 秒
		/// </summary>
		public String SecondsStr { get; set; } = Country.GetWord("秒");
		/// <summary>
		/// クリア
		/// </summary>
		public String Clear { get; set; } = Country.GetWord("クリア");
		/// <summary>
		/// 閉じる
		/// </summary>
		public String Close { get; set; } = Country.GetWord("閉じる");
		#endregion

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="wnd"></param>
		/// <param name="almData"></param>
		public HMSConvDlg(Window wnd, ConfigAlarmData almData = null)
		{
			InitializeComponent();

			// The window opens at the caller's top-left corner. The XAML uses manual startup
			// placement, so this position is used as given.
			this.Top = wnd.Top;
			this.Left = wnd.Left;

			// Every field is set to "0" first, so values the alarm type below does not fill still
			// read as zero in the conversion.
			btnClear_Click(null,null);
			if(almData != null)
            {
				switch (almData.GetAlarmType())  // 種類 (バーチャル・ユーザー定義のビットを除く)
				{
					case ConfigAlarmData.ALM_NORMAL:
						{
							txtHMSHour.Text = almData.AlarmDateTime.Hour.ToString();
							txtHMSMin.Text = almData.AlarmDateTime.Minute.ToString();
							// Text assigned from code leaves the caret at 0, so TextChanged does
							// no conversion here; HMSConv is called explicitly. Passing any txtHMS
							// box recomputes minutes and seconds from all three fields.
							HMSConv(txtHMSHour);
						}
						break;

					case ConfigAlarmData.ALM_MAIJI:
						{
							txtHMSMin.Text = almData.AlarmDateTime.Minute.ToString();
							// An hourly alarm has only a minute part, so hours stay 0. For
							// example, minute 45 gives 45 minutes and 2700 seconds.
							HMSConv(txtHMSMin);
						}
						break;

					case ConfigAlarmData.ALM_TIMER1:
					case ConfigAlarmData.ALM_TIMER2:
						{
							// Days are folded into hours because the H:M:S row has no day field.
							// For example, 1 day and 2 hours is shown as hour 26. Convert.ToInt64
							// throws on text that is not numeric.
							long tmpHour = Convert.ToInt64(almData.TimerDay)*24;
							tmpHour += Convert.ToInt64(almData.TimerHour);
							txtHMSHour.Text =	tmpHour.ToString();
							txtHMSMin.Text = almData.TimerMin;
							txtHMSSec.Text = almData.TimerSec;
							// Minute and second text is copied as stored, without parsing, before
							// the conversion reads it.
							HMSConv(txtHMSSec);
						}
						break;

					case ConfigAlarmData.ALM_USER:
					default:
                        // A date alarm has no duration part, so every field stays at 0.
                        break;
				} 
            }
			// Width is fixed after the fields are filled and before binding, so the window opens
			// at the width for its language.
			SetLayout();

			// The labels are plain properties without change notification. Bindings read them
			// once, here.
			this.DataContext = this;  // データバインド用
		}


		/// <summary>
		/// window loadedイベント
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			// Runs in Loaded so the window handle exists when the native position call is made.
			CmnProc.SetWindowPos(this, -1, 0, 0, 0, 0, 3u);
		}

		/// <summary>
		/// 多言語対応：Layout設定
		/// </summary>
		private void SetLayout()
		{
			// Width and height are reset to the base size first, so languages with no case below
			// (Japanese, Korean) get 360 x 250.
			this.Width = 360; this.Height = 250;
			switch (Country.Lang)
			{
				case Country.Language.Jp:
					break;
				case Country.Language.Eng:
					this.Width = 380;
					break;
				case Country.Language.Italian:
					this.Width = 440;
					break;
				case Country.Language.Kor:
					break;
				case Country.Language.Portuguese:
					this.Width = 460;
					break;
				case Country.Language.Spanish:
					this.Width = 580;
					break;
				default:
					break;

			}
		}

		/// <summary>
		/// COPYボタンクリック処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnCopyClick(object sender, RoutedEventArgs e)
		{
			Button btn = sender as Button;

			String tmp="";
			if(btn.Name == "btnCopyHMS")
            {
				// Empty fields are copied as 0. For example, hour "1" with empty minutes and
				// seconds copies "1:0:0".
				tmp = (txtHMSHour.Text == "" ? "0" : txtHMSHour.Text);
				tmp += ":" + (txtHMSMin.Text == "" ? "0" : txtHMSMin.Text);
				tmp += ":" + (txtHMSSec.Text == "" ? "0" : txtHMSSec.Text);
			}else if (btn.Name == "btnCopyMin")
            {
				tmp =  (txtMin.Text == "" ? "0" : txtMin.Text);
			}
			else if (btn.Name == "btnCopySec")
			{
				tmp = (txtSec.Text == "" ? "0" : txtSec.Text);
			}
			// Values are copied as text exactly as shown, without range normalisation.
			System.Windows.Clipboard.SetText(tmp);
		}

		/// <summary>
		/// クリアボタンクリック処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnClear_Click(object sender, RoutedEventArgs e)
		{
			txtHMSHour.Text = "0";
			txtHMSMin.Text = "0";
			txtHMSSec.Text = "0";
			txtMin.Text = "0";
			txtSec.Text = "0";
		}


		
		/// <summary>
		/// 閉じるボタンクリック処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnClose_Click(object sender, RoutedEventArgs e)
		{
			base.Close();
		}

        /// <summary>
        /// textbox文字変換イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextChanged(object sender, TextChangedEventArgs e)
        {
			TextBox txtBox = sender as TextBox;
			// The caret sits after the character just typed. At index 0 nothing was typed, which
			// is also the case when code sets Text, so this branch skips those changes; a
			// deletion at the start is handled below.
			if(txtBox.CaretIndex > 0)
            {
				var idx = txtBox.CaretIndex;
				// Only the character just before the caret is checked. Paste is blocked below, so
				// typing adds one character at a time.
				String tmpText = txtBox.Text.Substring(txtBox.CaretIndex-1,1);
				Regex objNumber = new Regex("[0-9]");
				if (!objNumber.IsMatch(tmpText))
				{
					// 数文字以外を入力が存在・・・除外する
					txtBox.Text = txtBox.Text.Replace(tmpText, "");
					txtBox.CaretIndex = (idx == 0 ? 0 : idx - 1);
				}
                else
                {
					// Setting the other boxes' Text inside HMSConv raises their TextChanged, but
					// their caret is then 0, so this does not recurse.
					HMSConv(txtBox);
				}
			}
			else if (txtBox.IsFocused)
			{
				// Deleting the first character or emptying the box also leaves the caret at 0.
				// Only the box being edited has focus, so Text set by code is still skipped.
				HMSConv(txtBox);
			}
        }

        /// <summary>
        /// textboxペーストイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_PreviewExecuted(object sender, ExecutedRoutedEventArgs e){
			// Paste is cancelled because the digit check covers only a single typed character.
			if ( e.Command == ApplicationCommands.Paste ){
				e.Handled = true;
			}
		}
        /// <summary>
        /// 時分秒変換
        /// </summary>
        /// <param name="txtBox"></param>
        private void HMSConv(TextBox txtBox){
			Int64 h = 0;
			Int64 m = 0 ;
			Int64 s =0;
            if (txtBox.Name.StartsWith("txtHMS"))
            {
				h = (txtHMSHour.Text == "" ? 0 : Convert.ToInt64(txtHMSHour.Text));
				// For 1:30:15, this gives m = 60 + 30 = 90 and s = 5400 + 15 = 5415. Minutes and
				// seconds above 59 are accepted and carried into the totals.
				m = h * 60;
				m += (txtHMSMin.Text == "" ? 0 : Convert.ToInt64(txtHMSMin.Text));
				s = m * 60;
				s += (txtHMSSec.Text == "" ? 0 : Convert.ToInt64(txtHMSSec.Text));
				txtMin.Text = m.ToString();
				txtSec.Text = s.ToString();
			}else if (txtBox.Name == "txtMin")
            {
				m = (txtMin.Text == "" ? 0 : Convert.ToInt64(txtMin.Text));
				// For 125 minutes, this gives h = 2, m = 5 and s = 7500. Seconds in the H:M:S row
				// become 0 because whole minutes carry none.
				h = m / 60;
				s = m * 60;
				m = m % 60;
				txtHMSHour.Text = h.ToString();
				txtHMSMin.Text = m.ToString();
				txtHMSSec.Text = "0";
				txtSec.Text = s.ToString();
			}else if (txtBox.Name == "txtSec")
            {
				s = (txtSec.Text == "" ? 0 : Convert.ToInt64(txtSec.Text));
				// For 3725 seconds, the minute box shows 62 before m is reduced, and the H:M:S row
				// shows 1:2:5.
				m = s / 60;
				txtMin.Text = m.ToString();
				h = m / 60;
				m = m % 60;
				s = s % 60;
				txtHMSHour.Text = h.ToString();
				txtHMSMin.Text = m.ToString();
				txtHMSSec.Text = s.ToString();
			}
        }
    }
}
