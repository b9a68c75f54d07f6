/*
 * Moves settings between the shared ConfigDlgCmnData object and the dialog's controls.
 * SetDlgCommon fills the combos, check boxes and text boxes from the stored values and from the
 * work copy of the current alarm page. SetDlgAlarm sorts that page's alarms into per-kind
 * collections bound to the list views. CtrlToCommonData reads the controls back, parsing the text
 * fields. A 100 ms DispatcherTimer from SetupTimer refreshes the clock texts and watches for a
 * held right button, and StopTimer, hooked to Closing, stops the timers and the main window's
 * media clock. SetDlgCommon and SetDlgAlarm do nothing while Page is negative.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using System.Runtime.Serialization.Json;
using System.Runtime.Versioning;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using static VtsApp.MainWindow;

namespace RENVEVEL {
	public partial class ConfigDlg : Window, INotifyPropertyChanged, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector {
		/// <summary>
		/// Fills every common-settings control from ConfigDlgCmnData and the current alarm page.
		/// Combo item lists are filled only when they are empty, so a second call just reselects
		/// indexes and does not duplicate items.
		/// </summary>
		private void SetDlgCommon() {
			if (Page < 0) return;
			if (cmbLang.Items.Count == 0) {
				cmbLang.Items.Add("日本語");
				cmbLang.Items.Add("English");
				cmbLang.Items.Add("Italiano");
				cmbLang.Items.Add("한국어");
				cmbLang.Items.Add("Português");
				cmbLang.Items.Add("Español");
			}
			// The stored language number is used both as the combo index and as the
			// Country.Language value, so the combo order has to line up with the enum values.
			// Setting Country.Lang here also changes what later GetWord calls return.
			cmbLang.SelectedIndex = ConfigDlgCmnData.CountryLanguage;
			SelectLang = (Country.Language)ConfigDlgCmnData.CountryLanguage;
			Country.Lang = (Country.Language)ConfigDlgCmnData.CountryLanguage;
			// Each entry is that language's full weekday name ("dddd" format), listed in the same
			// order as the language combo.
			if (cmbWeekdayCulture.Items.Count == 0) {
				cmbWeekdayCulture.Items.Add(Country.GetCountryDayOfWeekString(Country.Language.Jp, "dddd"));
				cmbWeekdayCulture.Items.Add(Country.GetCountryDayOfWeekString(Country.Language.Eng, "dddd"));
				cmbWeekdayCulture.Items.Add(Country.GetCountryDayOfWeekString(Country.Language.Italian, "dddd"));
				cmbWeekdayCulture.Items.Add(Country.GetCountryDayOfWeekString(Country.Language.Kor, "dddd"));
				cmbWeekdayCulture.Items.Add(Country.GetCountryDayOfWeekString(Country.Language.Portuguese, "dddd"));
				cmbWeekdayCulture.Items.Add(Country.GetCountryDayOfWeekString(Country.Language.Spanish, "dddd"));
			}
			// A stored value of 6 is shown as the first item. Values 0 to 5 select their own item,
			// so 6 and 0 look the same in the combo.
			cmbWeekdayCulture.SelectedIndex = (ConfigDlgCmnData.WeekdayCulture == 6) ? 0 : ConfigDlgCmnData.WeekdayCulture;
			// The weekday culture controls start disabled and are enabled only for the
			// user-defined date format.
			lblWeekdayCulture.IsEnabled = false;
			cmbWeekdayCulture.IsEnabled = false;
			if (Country.YmdFormat == Country.DateFormat.User) {
				lblWeekdayCulture.IsEnabled = true;
				cmbWeekdayCulture.IsEnabled = true;
			}
			// Item 0 is the localized default label and item 1 is the stored custom format string,
			// and YmdFormat picks one of them by index.
			if (cmbYmdFormat.Items.Count == 0) {
				cmbYmdFormat.Items.Add(Country.GetWord("デフォルト"));
				cmbYmdFormat.Items.Add(ConfigDlgCmnData.YmdFormatStr);
			}
			cmbYmdFormat.SelectedIndex = ConfigDlgCmnData.YmdFormat;
			txtYmdFormat.Visibility = Visibility.Hidden;
			if (cmbReferenceDate.Items.Count == 0) {
				// An empty label is shown as the localized GetWord("基準日") text instead of a blank
				// entry.
				foreach (string s in ConfigDlgCmnData.ReferenceDateLabel) cmbReferenceDate.Items.Add((s.Length == 0) ? Country.GetWord("基準日") : s);
			}
			cmbReferenceDate.SelectedIndex = ConfigDlgCmnData.ReferenceDateSelectedIndex;
			txtReferenceDate.Visibility = Visibility.Hidden;
			chkVersionCheck.IsChecked = ConfigDlgCmnData.VersionCheck;
			chkTaskTray.IsChecked = ConfigDlgCmnData.IsTaskTray;
			chkMultiLaunch.IsChecked = ConfigDlgCmnData.IsMultiLaunch;
			chkMultiMonitor.IsChecked = ConfigDlgCmnData.IsMultiMonitor;
			chkClickThroughMode.IsChecked = ConfigDlgCmnData.ClickThroughMode;
			chkHDMode.IsChecked = ConfigDlgCmnData.IsHDMode;
			chkNotTitleBar.IsChecked = ConfigDlgCmnData.NotTitleBar;
			// The opacity slider and its label can be used only while the title bar is hidden.
			sliderMainOpacity.IsEnabled = (bool)chkNotTitleBar.IsChecked;
			lblSlider.IsEnabled = (bool)chkNotTitleBar.IsChecked;
			chkHalfOpacity.IsChecked = ConfigDlgCmnData.HalfOpacityMode;
			chkGameMode.IsChecked = ConfigDlgCmnData.GameMode;
			sliderMainOpacity.Value = ConfigDlgCmnData.MainDlgOpacity;
			sliderClockOpacity.Value = ConfigDlgCmnData.ClockOpacity;
			// The box shows the inverse of RealTimeShow, so a checked box means the virtual time
			// is shown.
			chkVirtual.IsChecked = !ConfigDlgCmnData.RealTimeShow;
			chkTopMost.IsChecked = ConfigDlgCmnData.TopMost;
			chkYmdDisp.IsChecked = ConfigDlgCmnData.YmdDisp;
			rdoYmdTop.IsEnabled = rdoYmdBottom.IsEnabled = (ConfigDlgCmnData.YmdDisp ? true : false);
			// A YmdDispPos of 3 means bottom, and any other value shows as top. The write-back two
			// lines down then normalises the stored value to 1 or 3, so a stored 2 becomes 1.
			rdoYmdTop.IsChecked = ConfigDlgCmnData.YmdDispPos != 3;
			if (ConfigDlgCmnData.YmdDispPos == 3) rdoYmdBottom.IsChecked = true;
			ConfigDlgCmnData.YmdDispPos = ((bool)rdoYmdTop.IsChecked ? 1 : 3);
			chkSecDisp.IsChecked = ConfigDlgCmnData.SecDisp;
			txtSecFontSizeRate.Text = ConfigDlgCmnData.SecFontSizeRate.ToString();
			chkGainProgress.IsChecked = ConfigDlgCmnData.GainProgress;
			chkStartup.IsChecked = ConfigDlgCmnData.StartUp;
			chkTimeColor.IsChecked = ConfigDlgCmnData.TimeColor;
			// A ForcusControl of 0 checks the combo radio and 1 checks the tab radio. Any other
			// value leaves both unchecked.
			rdoAlarmsetCmb.IsChecked = ((ConfigDlgCmnData.ForcusControl != 0) ? false : true);
			rdoAlarmTab.IsChecked = (ConfigDlgCmnData.ForcusControl == 1);
			chkSyukujitu.IsChecked = ConfigDlgCmnData.SyukujituHinomaru;
			chkKeyBord.IsChecked = ConfigDlgCmnData.UseShortcutKeys;
			chkFontHevy.IsChecked = ConfigDlgCmnData.FontHevy;
			chkFontItalic.IsChecked = ConfigDlgCmnData.FontItalic;
			chkDigitStyle.IsChecked = ConfigDlgCmnData.DigitalStyle;
			chkFontStretch.IsChecked = (ConfigDlgCmnData.FontStretch == Stretch.Uniform);
			txtLeftMarjin.Text = ConfigDlgCmnData.LeftMarjin.ToString();
			txtTopMarjin.Text = ConfigDlgCmnData.TopMarjin.ToString();
			txtRightMarjin.Text = ConfigDlgCmnData.RightMarjin.ToString();
			txtBottomMarjin.Text = ConfigDlgCmnData.BottomMarjin.ToString();
			// A TimeHAlignment of 0, 1 or 2 checks left, center or right. Any other value leaves
			// all three unchecked, and the same mapping is used for YmdHAlignment below.
			rdoTimeHAlignmentLeft.IsChecked = (ConfigDlgCmnData.TimeHAlignment != 0) ? false : true;
			rdoTimeHAlignmentCenter.IsChecked = (ConfigDlgCmnData.TimeHAlignment == 1);
			rdoTimeHAlignmentRight.IsChecked = (ConfigDlgCmnData.TimeHAlignment == 2);
			txtLeftMarjinYmd.Text = ConfigDlgCmnData.LeftMarjinYmd.ToString();
			txtTopMarjinYmd.Text = ConfigDlgCmnData.TopMarjinYmd.ToString();
			txtRightMarjinYmd.Text = ConfigDlgCmnData.RightMarjinYmd.ToString();
			txtBottomMarjinYmd.Text = ConfigDlgCmnData.BottomMarjinYmd.ToString();
			txtYmdFontSizeRate.Text = ConfigDlgCmnData.YmdFontSizeRate.ToString();
			rdoYmdHAlignmentLeft.IsChecked = (ConfigDlgCmnData.YmdHAlignment != 0) ? false : true;
			rdoYmdHAlignmentCenter.IsChecked = (ConfigDlgCmnData.YmdHAlignment == 1);
			rdoYmdHAlignmentRight.IsChecked = (ConfigDlgCmnData.YmdHAlignment == 2);
			chkFontShadow.IsChecked = ConfigDlgCmnData.FontShadow;
			sldShadowMargin.Value = ConfigDlgCmnData.ShadowMargin;
			chkOutline.IsChecked = ConfigDlgCmnData.IsOutline;
			txtVirtualHourSec.Text = ConfigDlgCmnData.VirtualHourSec.ToString();
			txtCorrectionSec.Text = ConfigDlgCmnData.CorrectionSec.ToString();
			chkAlarmVolMax.IsChecked = ConfigDlgCmnData.IsAlarmVolMax;
			chkAlarmMuteOFF.IsChecked = ConfigDlgCmnData.IsAlarmMuteOFF;
			chkNormalDisp.IsChecked = ConfigDlgCmnData.NormalDisp;
			chkMaijiDisp.IsChecked = ConfigDlgCmnData.MaijiDisp;
			chkTimerDisp.IsChecked = ConfigDlgCmnData.TimerDisp;
			txtNormalAlarmTime.Text = ConfigDlgCmnData.NormalAlarmTime.ToString();
			txtMaijiAlarmTime.Text = ConfigDlgCmnData.MaijiAlarmTime.ToString();
			txtTimerAlarmTime.Text = ConfigDlgCmnData.TimerAlarmTime.ToString();
			chkLogOutput.IsChecked = ConfigDlgCmnData.LogOut;
			txtLogViewer.Text = ConfigDlgCmnData.LogViewer;
			// The combo lists the names of the first AlmPageMax work pages. ItemsSource is bound
			// only on the first call, so later calls rebuild PageNameList while the combo keeps
			// the list it was first given.
			PageNameList = new List<string>();
			for (int i = 0; i < ConfigDlgCmnData.AlmPageMax; i++) PageNameList.Add(AlarmPageWk[i].Name);
			if (cmbAlarmSet.ItemsSource == null) cmbAlarmSet.ItemsSource = PageNameList;
			cmbAlarmSet.SelectedIndex = Page;
			// The current page's Active flag sets the button caption and decides whether the four
			// alarm tab grids can be edited. The page index travels as the button's command
			// parameter.
			btnActive.Content = AlarmPageWk[Page].Active ? "ON" : "OFF";
			tabGridNormal.IsEnabled = AlarmPageWk[Page].Active;
			tabGridMaiji.IsEnabled = AlarmPageWk[Page].Active;
			tabGridTimer1.IsEnabled = AlarmPageWk[Page].Active;
			tabGridTimer2.IsEnabled = AlarmPageWk[Page].Active;
			btnActive.CommandParameter = Page;
		}
		/// <summary>
		/// Sets the brush used to draw one alarm's mark. The first time an alarm index is seen, its
		/// colour name is remembered in MarkColor. The brush is cleared first, so a mark that is
		/// off ends with no brush. If the colour name is not in VtsColor, the method returns early,
		/// which also skips the two change notifications at the end.
		/// </summary>
		private void SetMarkColor(ConfigAlarmData almData) {
			if (MarkColor[almData.Index] == null) {
				MarkColor[almData.Index] = almData.MarkColor;
			}
			almData.MarkDispColor = null;
			if (almData.IsMark) {
				CmnProc.MyColor col = CmnProc.VtsColor.Where(x => x.Name == almData.MarkColor).FirstOrDefault();
				if (col == null) return;
				// A user-picked colour is built from the stored value MarkColorVal. Otherwise the
				// brush comes from the matching palette entry.
				if (almData.IsMarkColorUser) {
					almData.MarkDispColor = CmnProc.GetSolidColorBrush(almData.MarkColorVal, Colors.White);
				}
				else {
					almData.MarkDispColor = new SolidColorBrush(col.Color);
				}
			}
			almData.OnPropertyChanged("MarkColor");
			almData.OnPropertyChanged("MarkDispColor");
		}
		/// <summary>
		/// Rebuilds the list contents for the current page's alarms. Each non-user alarm goes by
		/// kind to the normal, Maiji, timer 1, timer 2 or URL collection. Each user alarm goes to
		/// the one shared user collection, with the visibility of its kind's section switched on.
		/// With isUserOnly set, only user alarms are processed and only the user list view gets a
		/// new source; the other views keep theirs.
		/// </summary>
		private void SetDlgAlarm(bool isUserOnly = false) {
			if (Page < 0) return;
			var nList = new ObservableCollection<ConfigAlarmData>();
			var mList = new ObservableCollection<ConfigAlarmData>();
			var t1List = new ObservableCollection<ConfigAlarmData>();
			var t2List = new ObservableCollection<ConfigAlarmData>();
			var urlList = new ObservableCollection<ConfigAlarmData>();
			var uList = new ObservableCollection<ConfigAlarmData>();
			foreach (var almData in AlarmPageWk[Page].AlarmData) {
				if (isUserOnly && !almData.IsUser) continue;
				// The button is light grey by default and turns green when the alarm is enabled.
				almData.BtnColor = "#FFDCDCDC";
				if (almData.Enable) almData.BtnColor = "#FF00FF00";
				SetMarkColor(almData);
				almData.TooltipYMD = null;
				if (almData.IsNormal) {
					almData.TooltipYMD = null;
					// A year of 2000 or later marks a dated alarm, which shows a calendar mark.
					// Repeating alarms (CmnProc.IsEvery) show the repeat mark instead. Both kinds
					// get their date as a tooltip.
					if (almData.AlarmDateTime.Year >= 2000 || CmnProc.IsEvery(almData)) {
						almData.StrCalendar = "📅";
						if (CmnProc.IsEvery(almData)) {
							almData.StrCalendar = "🔃";
						}
						almData.TooltipYMD = Country.GetYmdString(almData.AlarmDateTime);
					}
					if (!almData.IsUser) {
						nList.Add(almData);
					}
					else {
						almData.NormalVisibility = Visibility.Visible;
						almData.ComboYearMonthItems.Clear();
						almData.ComboYearMonthItems.Add(Country.GetWord("今年"));
						almData.ComboYearMonthItems.Add(Country.GetWord("毎年"));
						almData.ComboYearMonthItems.Add(Country.GetWord("毎月"));
						almData.ComboYearMonthItems.Add(Country.GetWord("月末"));
						// For user alarms the year field encodes the combo choice: 1111 selects
						// item 1, 22 selects item 2, 33 selects item 3, any year of 2000 or later
						// selects item 0, and anything else gives -1, meaning no selection. For
						// example, a stored year of 22 selects the third item.
						almData.SelectedYearMonth = almData.AlarmDateTime.Year == 1111 ? 1 :
													almData.AlarmDateTime.Year == 22 ? 2 :
													almData.AlarmDateTime.Year == 33 ? 3 :
													almData.AlarmDateTime.Year >= 2000 ? 0 : -1;
						SetYmdNormalStr(almData);
						uList.Add(almData);
						// The notification is raised after the item list has been refilled, so the
						// binding sees the new items together with the new index.
						almData.OnPropertyChanged("SelectedYearMonth");
					}
				}
				else if (almData.IsMaiji) {
					if (!almData.IsUser) {
						mList.Add(almData);
					}
					else {
						almData.MaijiVisibility = Visibility.Visible;
						uList.Add(almData);
					}
				}
				else if (almData.IsTimer) {
					// Progress runs on a 0 to 100 scale. A timer that is disabled or not running
					// is reset to 0.
					almData.Progress.Maximum = 100;
					// dt defaults to now, so a timer whose year is before 2000 has no time left,
					// gets no end-time text, and shows the start caption.
					DateTime dt = DateTime.Now;
					if (almData.AlarmDateTime.Year >= 2000) {
						dt = almData.AlarmDateTime;
						// In English the GetWord("まで") text goes before the date; in every other
						// language it goes after it.
						if (Country.Lang == Country.Language.Eng) {
							almData.TimerYMDHMS = Country.GetWord("まで") + " " + dt.ToString("yyyy/MM/dd HH:mm:ss");
						}
						else {
							almData.TimerYMDHMS = dt.ToString("yyyy/MM/dd HH:mm:ss") + " " + Country.GetWord("まで");
						}
					}
					if (!almData.Enable || !almData.TimerActive) {
						almData.Progress.Value = 0d;
					}

					// Only alarms with an ALM_TIMER bit get a caption, a progress brush and a
					// place in a list. A timer alarm without that bit is added to no collection.
					if ((almData.AlmType & ConfigAlarmData.ALM_TIMER) != 0) {
						TimeSpan elapsed = dt - DateTime.Now;
						// The stop caption appears only while the timer is running and its end is
						// still ahead. For example, a running timer ending in 30 s shows the stop
						// word, while one whose end has already passed shows the start word.
						almData.StartStopStr = (almData.TimerActive && (elapsed > TimeSpan.Zero)) ? Country.GetWord("停止") : Country.GetWord("開始");
						if (almData.IsProgressColorUser) {
							almData.ProgressDispColor = CmnProc.GetSolidColorBrush(almData.ProgressColorVal, Colors.White);
						}
						else {
							CmnProc.MyColor col = CmnProc.VtsColor.Where(x => x.Name == almData.ProgressColor).FirstOrDefault();
							almData.ProgressDispColor = new SolidColorBrush(col.Color);
						}
						almData.OnPropertyChanged("IsRepeat");
						almData.OnPropertyChanged("ProgressDispColor");
						almData.OnPropertyChanged("StartStopStr");
						almData.OnPropertyChanged("UntilStrColor");
						// Non-user timers are stamped with ALM_TIMER1 or ALM_TIMER2 to match the
						// collection they join, so AlmType holds just that one kind afterwards.
						if (almData.IsTimer1) {
							if (!almData.IsUser) {
								almData.AlmType = ConfigAlarmData.ALM_TIMER1;
								t1List.Add(almData);
							}
							else {
								almData.TimerVisibility = Visibility.Visible;
								uList.Add(almData);
							}
						}
						else {
							if (!almData.IsUser) {
								almData.AlmType = ConfigAlarmData.ALM_TIMER2;
								t2List.Add(almData);
							}
							else {
								almData.TimerVisibility = Visibility.Visible;
								uList.Add(almData);
							}
						}
					}
				}
				else if (almData.IsURL) {
					if (!almData.IsUser) {
						urlList.Add(almData);
					}
					else {
						almData.URLVisibility = Visibility.Visible;
						uList.Add(almData);
					}
				}
				// Alarms with Notify set get the GridFlash style and all others get GridStatic.
				// FindResource throws if either key is missing from the application resources.
				almData.GridStyle = almData.Notify ? (Style)Application.Current.FindResource("GridFlash") : (Style)Application.Current.FindResource(("GridStatic"));
			}
			// New collections are created on every call, so the list views always show the current
			// Page's alarms and never stale entries.
			if (!isUserOnly) {
				listAlarmNormal.ItemsSource = nList;
				listAlarmMaiji.ItemsSource = mList;
				listAlarmTimer1.ItemsSource = t1List;
				listAlarmTimer2.ItemsSource = t2List;
				listAlarmURL.ItemsSource = urlList;
			}
			listAlarmUser.ItemsSource = uList;
		}
		public ComboYearMonth cmbYM { get; }

		/// <summary>
		/// Runs on each 100 ms tick. It refreshes the real clock, with its full date, and the
		/// virtual clock. While the right button stays down and RBSw is set, a hold of 600 ms or
		/// more clears the tab and list drag-drop state, drops the stopwatch and opens the property
		/// dialog for SelectedIndex. This method only stops and clears RBSw, so a hold is measured
		/// only when RBSw is already running.
		/// </summary>
		private void ConfigClockMethod(object sender, EventArgs e) {
			txtRealClock.Text = Country.GetFullCountryYmdString(DateTime.Now, "(", ")");
			txtRealClock.Text += mainWindow.RealDateTime.ToString(" HH:mm:ss");
			txtVirtualClock.Text = mainWindow.VirtualDateTime.ToString("HH:mm:ss");

			if (Mouse.RightButton != MouseButtonState.Pressed) {
				RBSw?.Stop();
				RBSw = null;
			}
			else {
				if (RBSw != null) {
					if (RBSw.Elapsed.TotalMilliseconds >= 600) {
						CleanUpTabDragDropAndDropData();
						CleanUpListDragDropAndDropData();
						RBSw?.Stop();
						RBSw = null;
						// The dialog is queued onto the UI dispatcher from a pool task, so it
						// opens after the current tick has finished rather than inside it.
						Task.Run(() => {
							Application.Current.Dispatcher.BeginInvoke((Action)(() => {
								PropertyDlgDisp(SelectedIndex, true);
							}));
						});
					}
				}
			}
		}
		/// <summary>
		/// The handler is attached to Closing so that the timer is stopped together with the
		/// window.
		/// </summary>
		private void SetupTimer() {
			configClockTimer = new DispatcherTimer();
			configClockTimer.Interval = new TimeSpan(0, 0, 0, 0, 100); // 0.1秒（100ミリ秒）ごとに実行
			configClockTimer.Tick += new EventHandler(ConfigClockMethod);
			configClockTimer.Start();
			this.Closing += new System.ComponentModel.CancelEventHandler(StopTimer);
		}
		/// <summary>
		/// Runs when the window starts closing and does not cancel the close. It stops and clears
		/// both timers, then stops and removes the main window player's clock and clears _tLine.
		/// The null checks let it run even if a timer was never created.
		/// </summary>
		private void StopTimer(object sender, CancelEventArgs e) {
			if (configClockTimer != null) configClockTimer.Stop();
			configClockTimer = null;
			if (dlgUpdateTimer != null) dlgUpdateTimer.Stop();
			dlgUpdateTimer = null;
			if (mainWindow._mPlayer.Clock != null) {
				mainWindow._mPlayer.Clock.Controller.Stop();
				mainWindow._mPlayer.Clock.Controller.Remove();
				mainWindow._mPlayer.Clock = null;
				mainWindow._tLine = null;
			}
		}

		/// <summary>
		/// Writes the control values back into ConfigDlgCmnData, refreshes the opacity display
		/// strings and raises a change notification. If a text field does not parse, the font size
		/// rates and alarm times keep their old values, while the margins fall back to 0,
		/// VirtualHourSec to 150 and CorrectionSec to 0.
		/// </summary>
		private void CtrlToCommonData() {
			ConfigDlgCmnData.VersionCheck = (bool)chkVersionCheck.IsChecked;
			ConfigDlgCmnData.IsTaskTray = (bool)chkTaskTray.IsChecked;
			ConfigDlgCmnData.IsMultiLaunch = (bool)chkMultiLaunch.IsChecked;
			ConfigDlgCmnData.IsMultiMonitor = (bool)chkMultiMonitor.IsChecked;
			ConfigDlgCmnData.ClickThroughMode = (bool)chkClickThroughMode.IsChecked;
			ConfigDlgCmnData.IsHDMode = (bool)chkHDMode.IsChecked;
			ConfigDlgCmnData.NotTitleBar = (bool)chkNotTitleBar.IsChecked;
			sliderMainOpacity.IsEnabled = ConfigDlgCmnData.NotTitleBar;
			lblSlider.IsEnabled = ConfigDlgCmnData.NotTitleBar;
			ConfigDlgCmnData.ReferenceDateSelectedIndex = cmbReferenceDate.SelectedIndex;
			// For each of the background, clock and shadow colours, either the user hex value is
			// stored upper-cased or the name of the palette entry at the combo's index is stored.
			if (ConfigDlgCmnData.IsMainBackgroundUser) {
				ConfigDlgCmnData.MainBackgroundVal = MainColorVal.ToUpper();
			}
			else {
				ConfigDlgCmnData.MainBackground = CmnProc.VtsColor[cmbMainColor.SelectedIndex].Name;
			}
			if (ConfigDlgCmnData.IsClockColorUser) {
				ConfigDlgCmnData.ClockColorVal = ClockColorVal.ToUpper();
			}
			else {
				ConfigDlgCmnData.ClockColor = CmnProc.VtsColor[cmbColor.SelectedIndex].Name;
			}
			if (ConfigDlgCmnData.IsShadowColorUser) {
				ConfigDlgCmnData.ShadowColorVal = ShadowColorVal.ToUpper();
			}
			else {
				ConfigDlgCmnData.ShadowColor = CmnProc.VtsColor[cmbShadowColor.SelectedIndex].Name;
			}
			// This part goes the other way: the stored VacationOperation selects a radio button.
			// The values 0, 1, 2, 4, 8 and 10 each check one button, and any other value leaves
			// the buttons as they are.
			if (ConfigDlgCmnData.VacationOperation == 1) {
				rdoVacationAlarmMute.IsChecked = true;
			}
			else if (ConfigDlgCmnData.VacationOperation == 2) {
				rdoVacationAlarmOff.IsChecked = true;
			}
			else if (ConfigDlgCmnData.VacationOperation == 4) {
				rdoVacationVTSEnd.IsChecked = true;
			}
			else if (ConfigDlgCmnData.VacationOperation == 0) {
				rdoVacationNone.IsChecked = true;
			}
			else if (ConfigDlgCmnData.VacationOperation == 8) {
				rdoVacationPowerOff.IsChecked = true;
			}
			else if (ConfigDlgCmnData.VacationOperation == 10) {
				rdoVacationForcePowerOff.IsChecked = true;
			}
			mainWindow.txtVtsTime.Foreground = mainWindow.TimeForeground;
			mainWindow.txtVtsYmd.Foreground = mainWindow.TimeForeground;
			ConfigDlgCmnData.HalfOpacityMode = (bool)chkHalfOpacity.IsChecked;
			ConfigDlgCmnData.GameMode = (bool)chkGameMode.IsChecked;
			ConfigDlgCmnData.MainDlgOpacity = sliderMainOpacity.Value;
			// The opacity is shown as a percentage with two decimals, followed by its range, so
			// 0.456789 is shown as "45.68 (0.0 ～ 100)".
			MainDlgOpacity = Math.Round(ConfigDlgCmnData.MainDlgOpacity * 100, 2, MidpointRounding.AwayFromZero).ToString();
			MainDlgOpacity = MainDlgOpacity + " (0.0 ～ 100)";
			ConfigDlgCmnData.ClockOpacity = sliderClockOpacity.Value;
			TextOpacity = Math.Round(ConfigDlgCmnData.ClockOpacity * 100, 2, MidpointRounding.AwayFromZero).ToString();
			TextOpacity = TextOpacity + " (0.2 ～ 100)";
			ConfigDlgCmnData.RealTimeShow = !(bool)chkVirtual.IsChecked;
			ConfigDlgCmnData.TopMost = (bool)chkTopMost.IsChecked;
			ConfigDlgCmnData.TimeColor = (bool)chkTimeColor.IsChecked;
			ConfigDlgCmnData.SyukujituHinomaru = (bool)chkSyukujitu.IsChecked;
			ConfigDlgCmnData.UseShortcutKeys = (bool)chkKeyBord.IsChecked;
			// If no language is selected (index -1), the stored language is kept.
			ConfigDlgCmnData.CountryLanguage = cmbLang.SelectedIndex < 0 ? ConfigDlgCmnData.CountryLanguage : cmbLang.SelectedIndex;
			ConfigDlgCmnData.WeekdayCulture = cmbWeekdayCulture.SelectedIndex;
			ConfigDlgCmnData.YmdFormat = cmbYmdFormat.SelectedIndex;
			ConfigDlgCmnData.YmdDisp = (bool)chkYmdDisp.IsChecked;
			ConfigDlgCmnData.SecDisp = (bool)chkSecDisp.IsChecked;
			string s = "";
			int n = 0;
			double d = 0;
			s = txtSecFontSizeRate.Text;
			// A zero or unparsable rate keeps the previous value: "0" or "abc" leaves it
			// unchanged, while "1.5" stores 1.5.
			ConfigDlgCmnData.SecFontSizeRate = (double.TryParse(s, out d) && d != 0) ? d : ConfigDlgCmnData.SecFontSizeRate;
			ConfigDlgCmnData.GainProgress = (bool)chkGainProgress.IsChecked;
			s = txtVirtualHourSec.Text;
			// The text is checked with int.TryParse and then converted by CmnProc.toInt. If it
			// fails, 150 is stored, so "abc" gives 150.
			ConfigDlgCmnData.VirtualHourSec = int.TryParse(s, out n) ? CmnProc.toInt(s, true) : 150;
			s = txtCorrectionSec.Text;
			ConfigDlgCmnData.CorrectionSec = double.TryParse(s, out d) ? double.Parse(s) : 0;
			// If no font is selected, "Arial" is stored.
			ConfigDlgCmnData.FontFamily = cmbFontFamily.SelectedItem != null ? ((VtsApp.MainWindow.VtsFont)cmbFontFamily.SelectedItem).LocalFontName : "Arial";
			ConfigDlgCmnData.FontHevy = (bool)chkFontHevy.IsChecked;
			ConfigDlgCmnData.FontItalic = (bool)chkFontItalic.IsChecked;
			ConfigDlgCmnData.DigitalStyle = (bool)chkDigitStyle.IsChecked;
			// A checked box maps to Uniform and an unchecked one to Fill, the reverse of how
			// SetDlgCommon reads the value.
			ConfigDlgCmnData.FontStretch = (bool)chkFontStretch.IsChecked ? Stretch.Uniform : Stretch.Fill;
			s = txtLeftMarjin.Text;
			// Text that is not an integer stores 0. For example, "12.5" becomes 0 because
			// int.TryParse rejects the decimal point.
			ConfigDlgCmnData.LeftMarjin = int.TryParse(s, out n) ? CmnProc.toInt(s, true) : 0;
			s = txtTopMarjin.Text;
			ConfigDlgCmnData.TopMarjin = int.TryParse(s, out n) ? CmnProc.toInt(s, true) : 0;
			s = txtRightMarjin.Text;
			ConfigDlgCmnData.RightMarjin = int.TryParse(s, out n) ? CmnProc.toInt(s, true) : 0;
			s = txtBottomMarjin.Text;
			ConfigDlgCmnData.BottomMarjin = int.TryParse(s, out n) ? CmnProc.toInt(s, true) : 0;
			s = txtLeftMarjinYmd.Text;
			ConfigDlgCmnData.LeftMarjinYmd = int.TryParse(s, out n) ? CmnProc.toInt(s, true) : 0;
			s = txtTopMarjinYmd.Text;
			ConfigDlgCmnData.TopMarjinYmd = int.TryParse(s, out n) ? CmnProc.toInt(s, true) : 0;
			s = txtRightMarjinYmd.Text;
			ConfigDlgCmnData.RightMarjinYmd = int.TryParse(s, out n) ? CmnProc.toInt(s, true) : 0;
			s = txtBottomMarjinYmd.Text;
			ConfigDlgCmnData.BottomMarjinYmd = int.TryParse(s, out n) ? CmnProc.toInt(s, true) : 0;
			s = txtYmdFontSizeRate.Text;
			s = txtYmdFontSizeRate.Text;
			ConfigDlgCmnData.YmdFontSizeRate = (double.TryParse(s, out d) && d != 0) ? d : ConfigDlgCmnData.YmdFontSizeRate;
			ConfigDlgCmnData.FontShadow = (bool)chkFontShadow.IsChecked;
			ConfigDlgCmnData.ShadowMargin = sldShadowMargin.Value;
			// The shadow colour is resolved again here. With no combo selection, the palette index
			// of the stored name is used, so the stored name is kept; otherwise the selected entry
			// wins.
			CmnProc.MyColor col = CmnProc.VtsColor.Where(x => x.Name == ConfigDlgCmnData.ShadowColor).FirstOrDefault();
			int idx = (cmbShadowColor.SelectedIndex == -1) ? col.Index : cmbShadowColor.SelectedIndex;
			ConfigDlgCmnData.ShadowColor = CmnProc.VtsColor[idx].Name;
			ConfigDlgCmnData.IsOutline = (bool)chkOutline.IsChecked;
			ConfigDlgCmnData.IsAlarmVolMax = (bool)chkAlarmVolMax.IsChecked;
			ConfigDlgCmnData.IsAlarmMuteOFF = (bool)chkAlarmMuteOFF.IsChecked;
			ConfigDlgCmnData.NormalDisp = (bool)chkNormalDisp.IsChecked;
			ConfigDlgCmnData.MaijiDisp = (bool)chkMaijiDisp.IsChecked;
			ConfigDlgCmnData.TimerDisp = (bool)chkTimerDisp.IsChecked;
			s = txtNormalAlarmTime.Text;
			// Alarm times that do not parse keep their old values. Unlike the font size rates,
			// zero is accepted here.
			ConfigDlgCmnData.NormalAlarmTime = double.TryParse(s, out d) ? d : ConfigDlgCmnData.NormalAlarmTime;
			s = txtMaijiAlarmTime.Text;
			ConfigDlgCmnData.MaijiAlarmTime = double.TryParse(s, out d) ? d : ConfigDlgCmnData.MaijiAlarmTime;
			s = txtTimerAlarmTime.Text;
			ConfigDlgCmnData.TimerAlarmTime = double.TryParse(s, out d) ? d : ConfigDlgCmnData.TimerAlarmTime;
			ConfigDlgCmnData.LogOut = (bool)chkLogOutput.IsChecked;
			// Bindings are notified once, after all values have been written.
			OnPropertyChanged();
		}
	}
}
