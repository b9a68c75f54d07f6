/*
 * Builds one of five read-only list views in a single WPF window, chosen by RunMode: alarm history
 * loaded from the history file, public holidays grouped into five year tabs, a
 * Gregorian-to-Japanese-era year table split into five era tabs, a world clock refreshed every
 * second, and a search over all alarm pages. The constructor picks the mode, shows that mode's
 * panel through flags on DlgData, fills the matching lists and then binds DlgData as DataContext.
 * Rows carry a "page,index" Key that GetPageAndIndex splits back when a row button or double click
 * opens an alarm, shows the calendar or copies a holiday into a new alarm. Even row positions get
 * PowderBlue, and menuCopy_Click turns the current mode's lists into tab-separated clipboard text.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Utilities;
using VtsApp;

namespace RENVEVEL
{
	/// <summary>
	/// GenericDlg.xaml の相互作用ロジック
	/// </summary>
	public partial class GenericDlg : Window, INotifyPropertyChanged
	{
		/// <summary>
		/// The owning main window. History lookup and the alarm search read its ConfigVM alarm
		/// pages, and copying a holiday adds a new alarm to them.
		/// </summary>
		private VtsApp.MainWindow mainWindow;

		protected override void OnSourceInitialized(EventArgs e)
		{
			// Runs once the native window exists; the base call raises SourceInitialized before
			// CmnProc changes the dialog.
			base.OnSourceInitialized(e);
			CmnProc.CreateCloseOnlyDialog(e, this);
		}

		public event PropertyChangedEventHandler? PropertyChanged;

		/// <summary>
		/// With no argument, CallerMemberName supplies the calling member's name, so a property
		/// setter can call this bare; the calendar handlers instead call DlgData's own
		/// OnPropertyChanged with an explicit name.
		/// </summary>
		public void OnPropertyChanged([CallerMemberName] string propertyName = "")
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Binding source for the dialog. In WorldTime mode SecMethod replaces this instance on
		/// every tick, while DataContext keeps the instance assigned at the end of the constructor,
		/// so the world list reaches the screen through listWorldTime.ItemsSource directly.
		/// </summary>
		public GenericDlgData DlgData { get; set; } = new GenericDlgData();
		/// <summary>
		/// Each value selects a title, a visible panel and a list builder in the constructor, and a
		/// clipboard layout in menuCopy_Click.
		/// </summary>
		public enum RunMode : uint { History, Syukujitu, Reki, WorldTime, FindAlarm };
		private bool IsVer70 = true;

		/// <summary>
		/// The switch runs after InitializeComponent because the builders set ItemsSource on named
		/// list boxes and move CloseButton; DataContext is assigned only after the lists are
		/// filled.
		/// </summary>
		public GenericDlg(VtsApp.MainWindow mainWindow, RunMode runMode = RunMode.History)
		{
			InitializeComponent();
			this.mainWindow = mainWindow;
			this.runMode = runMode;
			// Left is computed from the XAML width before the Syukujitu and Reki cases narrow the
			// window by 100, so those two keep the left edge of the wider layout.
			Top = 100.0;
			Left = (SystemParameters.PrimaryScreenWidth - this.Width) / 2.0;

			switch (runMode)
			{
				case RunMode.History:
					Title = Country.GetWord("アラーム履歴");
					DlgData!.HistoryVisible = Visibility.Visible;
					SetAlarmHistory();
					break;

				case RunMode.Syukujitu:
					Title = Country.GetWord("祝日一覧");
					this.Width -= 100;
					DlgData!.SyukujituVisible = Visibility.Visible;
					CloseButton!.Margin = new Thickness(30, 10, 0, 0);
					SetSyukujitu();
					break;

				case RunMode.Reki:
					Title = Country.GetWord("和暦西暦一覧");
					this.Width -= 100;
					DlgData!.RekiVisible = Visibility.Visible;
					CloseButton!.Margin = new Thickness(30, 10, 0, 0);
					SetReki();
					break;

				case RunMode.WorldTime:
					Title = Country.GetWord("世界時刻一覧");
					DlgData!.WorldTimeVisible = Visibility.Visible;
					CloseButton!.Margin = new Thickness(130, 10, 0, 0);
					SetWorldTime();
					break;

				case RunMode.FindAlarm:
					Title = Country.GetWord("アラーム検索");
					DlgData!.FindAlarmVisible = Visibility.Visible;
					SetFindAlarm();
					break;

				default:
					Close();
					break;
			}

			//右クリックメニュー用
			this.DataContext = DlgData;
		}
		~GenericDlg()
		{
			DlgData = null!;
		}
		void Window_Loaded(Object sender, RoutedEventArgs e)
		{
			CmnProc.ForceActive(this, false);
		}
		/// <summary>
		/// Kept so menuCopy_Click can pick the list to copy after construction.
		/// </summary>
		private RunMode runMode { get; set; }

		/// <summary>
		/// Each history line is split on commas: column 0 page number, 1 alarm position, 2 page
		/// name, 3 alarm type, 4 alarm name, 5 to 7 year, month and day, 8 to 10 hour, minute and
		/// second, and the last column a version marker. Lines keep file order, and the running
		/// index advances only for kept lines, so numbering and row colours have no gaps where
		/// lines were skipped.
		/// </summary>
		private void SetAlarmHistory()
		{
			if (File.Exists(CmnProc.AlarmHistoryFile))
			{
				string[] strLines = File.ReadAllLines(CmnProc.AlarmHistoryFile);

				int index = 0;
				foreach (var s in strLines)
				{
					GenericDlgData.AlarmHistory data = new();
					string[] cols = s.Split(',');
					int no = CmnProc.toInt(cols[0], true);

					// A single line without the marker turns the flag off for the whole dialog,
					// not just for that row.
					if (cols[cols.Length - 1] != "@VTS70@") IsVer70 = false;

					int page = no;
					int Id = CmnProc.toInt(cols[1], true);
					// With the position clamped here, only a negative page number can hide the
					// reference button in the check below.
					Id = (Id < 0) ? 0 : Id;
					ConfigAlarmPage? almPage;
					ConfigAlarmData? almData;
					// Page numbers below 99 refer to an alarm page: a negative page is read as
					// page 0, and the line is dropped when that page has no alarm at the stored
					// position. Numbers of 99 or more skip the lookup and get no reference button.
					if (no < 99)
					{
						page = (page < 0) ? 0 : page;
						almPage = mainWindow.ConfigVM.AlarmPage[page];
						almData = null!;
						if (almPage.AlarmData.Count <= Id) continue;
						almData = almPage.AlarmData[Id];
						if (almData == null) continue;
					}
					else
					{
						data.RefButtonVisibility = Visibility.Collapsed;
					}

					if ((no < 0) || (Id < 0)) data.RefButtonVisibility = Visibility.Collapsed;

					data.Index = $"{(index + 1):0000}";
					// The key keeps the page text as read but the clamped position, for example
					// "3,0" for a line with page 3 and position -2; GetPageAndIndex splits it
					// again when the row is opened.
					data.Key = cols[0] + "," + Id;
					data.PageName = cols[2];
					data.AlarmType = cols[3];
					data.Name = cols[4];

					// A non-numeric or impossible date, such as month 13, throws here and the
					// catch drops the whole line.
					try
					{
						var tm = new DateTime(int.Parse(cols[5]), int.Parse(cols[6]), int.Parse(cols[7]));
						data.AlarmRingString = tm.ToString("yyyy/MM/dd(ddd)");
					}
					catch (Exception)
					{
						//不正な日付は飛ばす
						continue;
					}
					// The time fields are appended straight after the weekday in parentheses, with
					// no separator and no padding beyond what the file holds.
					data.AlarmRingString += $"{cols[8]}:{cols[9]}:{cols[10]}";

					//分かりやすいように銀行の通帳の様な感じにしてみました
					data.BackColor = (index % 2 == 0) ? "PowderBlue" : data.BackColor;
					DlgData!.AlarmListHistoryList!.Add(data);
					index++;
				}
			}
			// Set even when the history file does not exist, so the list is bound to whatever
			// DlgData already holds.
			listAlarmHistory!.ItemsSource = DlgData.AlarmListHistoryList;
			listAlarmHistory.Focus();
		}

		#region syukujutu-reki
		class SyukujituYear
		{
			public bool IsZenjitu = false;
			public int Year;
		}
		/// <summary>
		/// Holidays come from CmnProc.SyukujituList after AddSyukujituList is given the range from
		/// eight years back to last year. Tab 0 holds the current year and every later year, tabs 1
		/// to 3 hold one earlier year each, and tab 4 holds four or more years back; with current
		/// year N, a holiday in N+1 goes to tab 0, N-2 to tab 2 and N-6 to tab 4.
		/// </summary>
		private void SetSyukujitu()
		{
			DateTime dtTime = DateTime.Now;
			DlgData.NowYear = dtTime.Year;

			// Per-tab row counters, so each tab numbers and colours its rows from zero.
			int[] index = new int[5];
			int startYear = DateTime.Now.Year - 8;
			CmnProc.AddSyukujituList(startYear, startYear + 7);

			for (int i = 0; i < 5; i++)
			{
				DlgData.SyukujituList.Add(new List<GenericDlgData.SyukujituData>());
				if (DlgData.SyukujituTabName!.Length > i)
					DlgData.SyukujituTabName[i] = $"{DlgData.NowYear - i}年";
			}

			// Tab 0 and tab 4 collect open-ended ranges, so their year labels get "以降" and "以前"
			// appended.
			DlgData.SyukujituTabName![0] += "以降";
			DlgData.SyukujituTabName![4] += "以前";

			bool first = false;
			int firstIndex = 0;
			int listIndex = 0;
			int year2 = 0;
			foreach (var s in CmnProc.SyukujituList)
            {
				// The year is the text before the first '-', and the date and name are split on
				// ','; an entry whose leading part is not an integer is skipped before
				// DateTime.Parse is reached.
				var date = s.Split('-');
				if (!int.TryParse(date[0], out year2)) continue;
				listIndex = DlgData.NowYear - year2;

				listIndex = (listIndex < 0) ? 0 : listIndex;
				// Any distance of 4 or more years goes to the last list in SyukujituList.
				listIndex = (listIndex < 4) ? listIndex : DlgData.SyukujituList.Count - 1;

				var data = s.Split(',');
				var dt = DateTime.Parse(data[0]);
				GenericDlgData.SyukujituData d = new();
				d.Ymd = dt.ToString("yyyy/MM/dd(ddd)");
				d.Year = dt.Year;
				d.Month = dt.Month;
				d.Day = dt.Day;
				d.Name = data[1];
				// The key is the tab number and the position within that tab, matching the list's
				// own order, which GetList and the list box double click rely on.
				d.Key = listIndex + "," + index[listIndex];
				d.Index = $"{(index[listIndex] + 1):0000}";
				//分かりやすいように銀行の通帳の様な感じにしてみました
				d.BackColor = (index[listIndex] % 2 == 0) ? "PowderBlue" : d.BackColor;

				//今日以降はアラームへコピー可能
				if ((dt - dtTime).TotalSeconds >= 0)
				{
					d.BtnCopyVisible = Visibility.Visible;
					// The first upcoming holiday in list order flashes and its position is
					// remembered; because it lies in tab 0, it is selected and scrolled into view
					// in the this-year list.
					if (first == false)
					{
						first = true;
						firstIndex = index[listIndex];
						d.GridStyle = (Style)Application.Current.FindResource("GridFlash");
					}
				}
				DlgData.SyukujituList[listIndex].Add(d);
				index[listIndex]++;
			}

			listSyukujituThis!.ItemsSource = DlgData.SyukujituList[0];
			listSyukujituThis.SelectedIndex = firstIndex;
			listSyukujituThis.ScrollIntoView(listSyukujituThis.SelectedItem);

			listSyukujituLast!.ItemsSource = DlgData.SyukujituList[1];
			listSyukujituOld1!.ItemsSource = DlgData.SyukujituList[2];
			listSyukujituOld2!.ItemsSource = DlgData.SyukujituList[3];
			listSyukujituOld3!.ItemsSource = DlgData.SyukujituList[4];
			// The oldest tab opens with its last entry selected and scrolled into view.
			listSyukujituOld3!.SelectedIndex = listSyukujituOld3.Items.Count - 1;
			listSyukujituOld3!.ScrollIntoView(listSyukujituOld3.SelectedItem);
		}
		/// <summary>
		/// Adds one row per year from the current year downward, and eraIndex moves to the next of
		/// the five era tabs each time GetWarekiChange reports an era change. A change year appears
		/// in both tabs: the newer era's row carries a memo with the change date and the new era
		/// name, and a clone in the older era's tab shows the era text of the day before the
		/// change. The loop ends at the first exception, for example when a sixth era tab would be
		/// needed or a date cannot be built or formatted.
		/// </summary>
		private void SetReki()
		{
			DateTime dtTime = DateTime.Now;
			DlgData.NowYear = dtTime.Year;

			int[] index = new int[5];
			bool isChangeYear;
#pragma warning disable 0168
			string oldReki = "";
#pragma warning restore 0168
			string zenjituReki = "";
			int month = 0;
			int day = 0;

			CultureInfo ci = new CultureInfo("ja-JP");
			ci.DateTimeFormat.Calendar = new JapaneseCalendar();
			JapaneseCalendar jc = new JapaneseCalendar();

			for (int i = 0; i < 5; i++)
			{
				DlgData.RekiList.Add(new List<GenericDlgData.RekiData>());
			}
			int eraIndex = 0;
			for (int year = DlgData.NowYear; year >= 0; year--)
			{
				try
				{
					// zenjituReki receives the era text of the day before the change, as formatted by
					// GetWarekiChange.
					isChangeYear = GetWarekiChange(year, ref zenjituReki, ref month, ref day);
					DateTime date = new DateTime(year, 1, 1);
					// "gg" gives the era name and "yy" the year within the era, so the first two
					// characters are the era name, and the tab label puts a full-width space
					// between them.
					string dt = date.ToString("ggyy年", ci);
					if (oldReki == "") oldReki = dt.Substring(0, 2);

					GenericDlgData.RekiData d = new();
					// A tab's label is set when its first row is added; the tab after a change
					// year is labelled from the clone instead.
					if (index[eraIndex] == 0) DlgData.RekiTabName[eraIndex] = dt.Substring(0, 1) + "　" + dt.Substring(1, 1);
					d.Ymd = Country.GetWord("西暦") + year.ToString() + Country.GetWord("年");
					d.WarekiYmd = dt;
					d.Key = eraIndex + "," + index[eraIndex];
					d.Index = $"{(index[eraIndex] + 1):0000}";
					//分かりやすいように銀行の通帳の様な感じにしてみました
					d.BackColor = (index[eraIndex] % 2 == 0) ? "PowderBlue" : d.BackColor;
					index[eraIndex]++;
					DlgData.RekiList[eraIndex].Add(d);

					if (isChangeYear)
					{
						// The row's era text is reformatted from the change day, replacing the 1
						// January text, which still belongs to the older era.
						date = new DateTime(year, month, day);
						d.Memo = date.ToString("西暦yyyy/M/d(ddd)");
						d.Memo += Country.GetWord("から");
						d.WarekiYmd = date.ToString("ggyy年", ci);
						d.Memo += d.WarekiYmd.Substring(0, 2);

						int nextEraIndex = eraIndex + 1;
						// The clone goes to the next tab with that tab's own counter and colour.
						// eraIndex advances afterwards, so the next, earlier year lands in the
						// older era's tab, where the counter is already 1 and the label set from
						// the clone is kept.
						GenericDlgData.RekiData d2 = d.Clone();
						d2.Index = $"{(index[nextEraIndex] + 1):0000}";
						d2.WarekiYmd = zenjituReki;
						DlgData.RekiTabName[nextEraIndex] = d2.WarekiYmd.Substring(0, 1) + "　" + d2.WarekiYmd.Substring(1, 1);
						// 分かりやすいように銀行の通帳の様な感じにしてみました
						d2.BackColor = (index[nextEraIndex] % 2 == 0) ? "PowderBlue" : d2.BackColor;
						DlgData.RekiList[nextEraIndex].Add(d2);
						index[nextEraIndex]++;
						eraIndex++;
					}
				}
				catch
				{
					break;
				}
			}
			listRekiReiwa!.ItemsSource = DlgData.RekiList[0];
			listRekiHeisei!.ItemsSource = DlgData.RekiList[1];
			listRekiShowa!.ItemsSource = DlgData.RekiList[2];
			listRekiTaisho!.ItemsSource = DlgData.RekiList[3];
			// When the Meiji tab's last entry does not contain "元年", a row for 1868 labelled as
			// the first Meiji year is added by hand, numbered and coloured from that tab's
			// counter.
			var last = DlgData.RekiList[4][DlgData.RekiList[4].Count - 1];
			if (last.WarekiYmd.IndexOf(Country.GetWord("元年")) == -1)
            {
				var d = last.Clone();
				d.Ymd = Country.GetWord("西暦") + "1868" + Country.GetWord("年");
				d.WarekiYmd = Country.GetWord("明治元年");
				d.Index = $"{(index[eraIndex] + 1):0000}";
				// 分かりやすいように銀行の通帳の様な感じにしてみました
				d.BackColor = (index[eraIndex] % 2 == 0) ? "PowderBlue" : d.BackColor;
				DlgData.RekiList[4].Add(d);
			}
			listRekiMeiji!.ItemsSource = DlgData.RekiList[4];
		}
		/// <summary>
		/// Lists every alarm on pages 0 to AlmPageMax-1, numbered across pages in page order. It
		/// reuses the history row type and list, and the key is the alarm's own Key.
		/// </summary>
		private void SetFindAlarm()
		{
			int index = 0;

			for (int i = 0; i < mainWindow.ConfigVM.CommonData.AlmPageMax; i++)
			{
				foreach (var data in mainWindow.ConfigVM.AlarmPage[i].AlarmData)
                {
					GenericDlgData.AlarmHistory item = new();
					item.Index = $"{(index + 1):0000}";
					item.Key = data.Key;
					item.PageName = data.PageName;
					item.AlarmType = data.AlmTypeStr;
					item.Name = data.Name;
					//分かりやすいように銀行の通帳の様な感じにしてみました
					item.BackColor = (index % 2 == 0) ? "PowderBlue" : item.BackColor;
					DlgData.AlarmListHistoryList!.Add(item);
					index++;
				}
			}
			listFindAlarm!.ItemsSource = DlgData.AlarmListHistoryList;
		}
		/// <summary>
		/// Rebuilds the list with only the alarms whose name contains the search text, using the
		/// culture-sensitive, case-sensitive IndexOf. An empty search text matches every name,
		/// because IndexOf of an empty string returns 0.
		/// </summary>
		private void Button_Find(object sender, RoutedEventArgs e)
		{
			if (AlmName.Text.Length == 0) SetFindAlarm();

			int index = 0;
			DlgData.AlarmListHistoryList!.Clear();
			for (int i = 0; i < mainWindow.ConfigVM.CommonData.AlmPageMax; i++)
			{
				foreach (var data in mainWindow.ConfigVM.AlarmPage[i].AlarmData.Select((v, i) => new { Value = v, i }))
				{
					if(data.Value.Name.IndexOf(AlmName.Text) == -1) continue;

					GenericDlgData.AlarmHistory item = new();
					item.Index = $"{(index + 1):0000}";
					item.Key = data.Value.Key;
					item.PageName = data.Value.PageName;
					item.AlarmType = data.Value.AlmTypeStr;
					item.Name = data.Value.Name;
					//分かりやすいように銀行の通帳の様な感じにしてみました
					item.BackColor = (index % 2 == 0) ? "PowderBlue" : item.BackColor;
					DlgData.AlarmListHistoryList.Add(item);
					index++;
				}
			}
			listFindAlarm!.ItemsSource = DlgData.AlarmListHistoryList;
			// The same collection is reassigned, so Items.Refresh forces the view to redraw its
			// rows.
			listFindAlarm!.Items.Refresh();
		}
		/// <summary>
		/// その年に和暦変更があれば true とその月と日を返します
		/// 和暦変更無しは false
		/// </summary>
		/// <param name="year">年</param>
		/// <param name="oldReki">和暦変更前日の和暦(out)</param>
		/// <param name="changeMonth">変更月</param>
		/// <param name="changeDay">変更日</param>
		/// <returns></returns>
		private bool GetWarekiChange(int year, ref string oldReki, ref int changeMonth, ref int changeDay)
		{
			// Compares the era name of 1 January with that of 31 December; only when they differ
			// are the days scanned in order up to the first whose era matches 31 December. That
			// day goes to changeMonth and changeDay, and the day before it, taken from
			// CmnProc.GetZenjitu, is formatted as "ggyy年" into oldReki. If the new era begins on
			// day 1 of month 5, the result is true with 5 and 1, and oldReki holds the text for
			// the last day of month 4.
			CultureInfo ci = new CultureInfo("ja-JP");
			ci.DateTimeFormat.Calendar = new JapaneseCalendar();
			JapaneseCalendar jc = new JapaneseCalendar();

			DateTime toDate = new(year, 1, 1);
			DateTime last = new(year, 12, 31);
			int nextYear = year;
			changeMonth = 0;
			changeDay = 0;

			string nextReki = "";
			string currentReki = "";
			string newReki = "";

			toDate = new DateTime(year, 1, 1);
			last = new DateTime(year, 12, 31);
			currentReki = toDate.ToString("gg", ci);
			newReki = last.ToString("gg", ci);
			if (currentReki != newReki)
			{
				for (int m = 1; m <= 12; m++)
				{
					try
					{
						for (int d = 1; d <= DateTime.DaysInMonth(year, m); d++)
						{
							DateTime date = new DateTime(year, m, d);
							nextReki = date.ToString("gg", ci);
							if (newReki == nextReki)
							{
								nextYear = year;
								changeMonth = m;
								changeDay = d;

								int zenjitu_year = year, zenjitu_month = m, zenjitu_day = d;
								CmnProc.GetZenjitu(ref zenjitu_year, ref zenjitu_month, ref zenjitu_day);
								date = new(zenjitu_year, zenjitu_month, zenjitu_day);
								oldReki = date.ToString("ggyy年", ci);
								return true;
							}
						}
					}
					catch (Exception e)
					{
						// An exception while building a day is logged, and the scan continues with
						// the next month.
						Logger.LogWrite(Logger.__FILE__, Logger.__LINE__, e.Message);
					}
				}
			}
			// Both change numbers were reset to 0 above, so a year without a change returns them
			// as 0.
			return false;    //変更なしってこと
		}
		/// <summary>
		/// その年に和暦変更があれば true
		/// 和暦変更無しは false
		/// </summary>
		/// <param name="year">年</param>
		///  <param name="month">月</param>
		/// <param name="currentReki">現在和暦</param>
		/// <param name="newRek">新和暦(未使用)</param>
		/// <returns></returns>
		private bool IsRekiChangeYear(int year, int month, string currentReki, ref string newRek)
		{
			// Compares the era name of the first day of each month with that of 1 January and
			// returns true at the first month that differs; newRek is never assigned.
			bool ret = true;

			CultureInfo ci = new CultureInfo("ja-JP");
			ci.DateTimeFormat.Calendar = new JapaneseCalendar();
			JapaneseCalendar jc = new JapaneseCalendar();

			DateTime dt = new(year, 1, 1);
			string oldReki = dt.ToString("gg", ci);
			string nextReki = "";
			for (int m = 1; m <= 12; m++)
			{
				dt = new(year, m, 1);
				nextReki = dt.ToString("gg", ci);
				if (oldReki != nextReki)
				{
					month = m;
					return ret;
				}
			}
			return false;
		}
		/// <summary>
		/// その月に和暦変更があれば true
		/// 和暦変更無しは false
		/// </summary>
		/// <param name="year">年</param>
		/// <param name="month">月</param>
		/// <param name="day">日(out)</param>
		/// <returns></returns>
		private bool IsRekiChangeMonth(int year, int month, ref int day)
		{
			// Compares days 1 to 12 of the given month with the era name of 1 January of that year
			// and stores the first day that differs in day.
			bool ret = true;

			CultureInfo ci = new CultureInfo("ja-JP");
			ci.DateTimeFormat.Calendar = new JapaneseCalendar();
			JapaneseCalendar jc = new JapaneseCalendar();

			DateTime dt = new(year, 1, 1);
			string oldReki = dt.ToString("gg", ci);
			string nextReki = "";
			for (int d = 1; d <= 12; d++)
			{
				dt = new(year, month, d);
				nextReki = dt.ToString("gg", ci);
				if (oldReki != nextReki)
				{
					day = d;
					return ret;
				}
			}
			return false;
		}
		#endregion
		#region world-time
		private void SetWorldTime()
		{
			// The world list is filled only by the timer, so it stays empty until the first tick.
			SetupSecTimer();
		}
		System.Windows.Threading.DispatcherTimer? SecTimer = null;
		private void SetupSecTimer()
		{
			// A zero interval makes the first tick come as soon as the dispatcher gets to it, and
			// SecMethod then switches to one second. The Closing handler stops and drops the
			// timer, so it does not tick after the window closes.
			SecTimer = new System.Windows.Threading.DispatcherTimer();
			SecTimer.Interval = new System.TimeSpan(0, 0, 0, 0, 0); //イベントを起こす間隔
			SecTimer.Tick += new EventHandler(this.SecMethod); //呼び出したいメソッドを登録
			SecTimer.Start();
			Closing += new CancelEventHandler(this.StopTimer);
		}
		private void StopTimer(object? sender, System.ComponentModel.CancelEventArgs? e)
		{
			SecTimer!.Stop();
			SecTimer = null;
		}
		private void SecMethod(object? sender, EventArgs? e)
		{
			SecTimer!.Interval = new System.TimeSpan(0, 0, 0, 0, 1000 * 1);
			DateTimeOffset localNow = new DateTimeOffset(DateTime.Now);

			// Each tick rebuilds a fresh GenericDlgData from all system zones. Row 0 is reserved
			// for "Tokyo Standard Time", is filled wherever that zone appears in the enumeration
			// and ignores the search box; if the system has no such zone it stays an empty row.
			ReadOnlyCollection<TimeZoneInfo> timeZones = TimeZoneInfo.GetSystemTimeZones();
			DlgData = null!;
			DlgData = new GenericDlgData();
			// index starts at 1 because row 0 is Tokyo, so the first other zone shows "002" and,
			// being odd, keeps the default colour, while Tokyo is PowderBlue.
			int index = 1;
			DlgData!.WorldTimeList!.Add(new GenericDlgData.WorldTime());

			foreach (TimeZoneInfo timeZoneInfo in timeZones)
			{
				TimeZoneInfo timeZone = TimeZoneInfo.FindSystemTimeZoneById(timeZoneInfo.Id);
				// The offset at the current instant, so daylight saving is applied to the shown
				// time and offset.
				TimeSpan offset = timeZone.GetUtcOffset(localNow);
				DateTimeOffset tz = localNow.ToOffset(offset);
				if (timeZone.Id == "Tokyo Standard Time")
				{
					DlgData!.WorldTimeList![0].Index = $"{1:000}";
					DlgData!.WorldTimeList[0].Name = timeZoneInfo.DaylightName;
					DlgData!.WorldTimeList[0].Ymd = tz.DateTime.ToString("yyyy/MM/dd(ddd) HH:mm");
					DlgData!.WorldTimeList[0].Utc = tz.Offset.ToString();
					DlgData!.WorldTimeList[0].BackColor = "PowderBlue";
				}
				else
				{
					// The search text is matched against DaylightName case-insensitively by
					// upper-casing both sides.
					if (txtSearch.Text != "")
					{
						var up = timeZoneInfo.DaylightName.ToUpper();
						var ss = txtSearch.Text.ToUpper();
						if (up.IndexOf(ss) == -1) continue;
					}
					var d = new GenericDlgData.WorldTime();
					d.Index = $"{index + 1:000}";
					d.Name = timeZoneInfo.DaylightName;
					d.Ymd = tz.DateTime.ToString("yyyy/MM/dd(ddd) HH:mm");
					// localNow converts to a DateTimeOffset with the local offset, so the result is the
					// zone offset minus the local offset. With local +09:00 and a zone at +01:00
					// this gives -08:00:00.
					TimeSpan timespan = tz.DateTime - localNow;
					d.TimeSpan = timespan.ToString();
					d.Utc = tz.Offset.ToString();
					//分かりやすいように銀行の通帳の様な感じにしてみました
					d.BackColor = (index % 2 == 0) ? "PowderBlue" : d.BackColor;
					DlgData!.WorldTimeList!.Add(d);
					index++;
				}
			}
			// While the shown zones stay the same, the shown rows are updated in place so the
			// scroll position and selection are kept; a new source is set only when they change.
			if (listWorldTime!.ItemsSource is List<GenericDlgData.WorldTime> shown &&
				shown.Select(w => w.Name).SequenceEqual(DlgData.WorldTimeList.Select(w => w.Name)))
			{
				for (int i = 0; i < shown.Count; i++)
				{
					shown[i].Ymd = DlgData.WorldTimeList[i].Ymd;
					shown[i].TimeSpan = DlgData.WorldTimeList[i].TimeSpan;
					shown[i].Utc = DlgData.WorldTimeList[i].Utc;
				}
				listWorldTime.Items.Refresh();
			}
			else
				listWorldTime.ItemsSource = DlgData.WorldTimeList;
		}
		#endregion

		#region buttons
		private void Button_ClickClear(object sender, RoutedEventArgs e)
		{
			// After OK the history file is deleted and the dialog closes without reloading; Cancel
			// leaves the file as it is.
			MessageDialog dlg = new(
				"VTS",
				Country.GetWord("アラーム履歴をクリアしてよろしいですか？"),  //message, 
				System.Windows.Forms.MessageBoxButtons.OKCancel,  //button
				System.Windows.Forms.MessageBoxIcon.Question,  //Icon
				Country.GetWord("クリアしたアラームログは戻せません"),  //message
				false,
				0.0
			);
			dlg.ShowDialog();
			if (dlg.Result == System.Windows.Forms.DialogResult.OK)
			{
				dlg = null!;
				File.Delete(CmnProc.AlarmHistoryFile);
				Close();
			}
		}
		private void Button_ClickClose(object sender, RoutedEventArgs e)
		{
			Close();
		}
		private void btnReference_Click(object sender, RoutedEventArgs e)
		{
			// CommandParameter holds the row Key, and a row without one does nothing. With IsVer70
			// the alarm is found on its page by the whole key text, otherwise by the position
			// part. The result of Clone is handed to ConfigDlg, which is shown modally, so this
			// method waits until that dialog closes.
			Button button = (Button)sender;
			int page = 0;
			int index = 0;

			if (button.CommandParameter == null) return;

			GetPageAndIndex((string)button.CommandParameter, out page, out index);

			var data = IsVer70 ? mainWindow.ConfigVM.AlarmPage[page].GetAlarmData((string)button.CommandParameter).Clone() :
						mainWindow.ConfigVM.AlarmPage[page].AlarmData[index].Clone();

			ConfigDlg configDlg = new(mainWindow, data);
			configDlg.ShowDialog();  //modal
			configDlg = null!;
		}
		
		private void listAlarmHistory_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			if (((ListBox)sender).SelectedIndex < 0) return;

			var listBox = (ListBox)sender;
			var d = (GenericDlgData.AlarmHistory)listBox.Items[listBox.SelectedIndex];
			// A row without a page (quick timer, no 99 or more) has its reference button hidden
			// and has nothing to open.
			if (d.RefButtonVisibility != Visibility.Visible) return;
			// A throwaway Button carries the key so btnReference_Click can be reused; the event
			// args are passed as null, and that handler never reads them.
			Button button = new Button();
			button.CommandParameter = d.Key;
			btnReference_Click(button, null!);
			button = null!;
		}
		#endregion
		#region calendar
		private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
		{
			if (e.Key == System.Windows.Input.Key.Escape)
			{
				Close();
			}
		}
		private void CalendarCtrl_MouseLeave(object sender, MouseEventArgs e)
		{
			// Leaving the calendar hides it. The change notification is raised by hand here and in
			// the other calendar handlers.
			DlgData!.CalendarVisible = Visibility.Collapsed;
			DlgData.OnPropertyChanged("CalendarVisible");
		}
		private void CalendarCtrl_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			DlgData!.CalendarVisible = (DlgData!.CalendarVisible == Visibility.Visible) ?
										Visibility.Collapsed : Visibility.Visible;
			DlgData.OnPropertyChanged("CalendarVisible");
			// Marking the preview click handled keeps the Calendar from processing it, so a click
			// toggles visibility instead of picking a date.
			e.Handled = true;
		}

		private List<GenericDlgData.SyukujituData> GetList(int page)
		{
			// page is a holiday tab number from 0 to 4, as stored in the keys built by
			// SetSyukujitu.
			return DlgData.SyukujituList[page];
		}

		private ListBox GetListBox(int page)
		{
			// Any number outside 0 to 4 falls back to the this-year list.
			return page switch
			{
				0 => listSyukujituThis,
				1 => listSyukujituLast,
				2 => listSyukujituOld1,
				3 => listSyukujituOld2,
				4 => listSyukujituOld3,
				_ => listSyukujituThis,
			};
		}
		private void GetPageAndIndex(string key, out int page, out int index)
		{
			// Splits "page,index", so the key must contain a comma. A negative page becomes 0,
			// while the index is returned unchanged.
			var keys = key.Split(',');

			page = CmnProc.toInt(keys[0], true);
			page = (page < 0) ? 0 : page;
			index = CmnProc.toInt(keys[1], true);
		}
		private void btnCalendar_Click(object sender, RoutedEventArgs e)
		{
			Button button = (Button)sender;
			int page = 0;
			int index = 0;

			// Selects the row in its tab and opens the calendar on that holiday, both selected and
			// displayed.
			GetPageAndIndex((string)button.CommandParameter, out page, out index);

			var list = GetList(page);
			var listBox = GetListBox(page);

			listBox.SelectedIndex = index;
			CalendarCtrl.SelectedDate = new DateTime(list[index].Year, list[index].Month, list[index].Day);
			CalendarCtrl.DisplayDate = new DateTime(list[index].Year, list[index].Month, list[index].Day);

			DlgData!.CalendarVisible = Visibility.Visible;
			DlgData.OnPropertyChanged("CalendarVisible");
		}

		private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			DlgData!.CalendarVisible = Visibility.Collapsed;
			DlgData!.OnPropertyChanged("CalendarVisible");
		}
		#endregion
		#region listbox
		private void listSyukujitu_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			var listBox = (ListBox)sender;
			if (listBox.SelectedIndex < 0) return;
			// The tab number comes from the list box name and matches the first part of the keys
			// set in SetSyukujitu; an unknown list gives "0,0".
			string key = (listBox.Name == "listSyukujituThis") ? "0," + listBox.SelectedIndex.ToString() :
							   (listBox.Name == "listSyukujituLast") ? "1," + listBox.SelectedIndex.ToString() :
							   (listBox.Name == "listSyukujituOld1") ? "2," + listBox.SelectedIndex.ToString() :
							   (listBox.Name == "listSyukujituOld2") ? "3," + listBox.SelectedIndex.ToString() :
							   (listBox.Name == "listSyukujituOld3") ? "4," + listBox.SelectedIndex.ToString() : "0,0";

			Button button = new Button();
			button.CommandParameter = key;
			btnCalendar_Click(button, null!);
			button = null!;
		}
		private void btnCopyAlmInfo_Click(object sender, RoutedEventArgs e)
		{
			Button button = (Button)sender;

			int page = 0;
			int index = 0;

			// The holiday's tab number from the key is also used as the alarm page index. Copy
			// buttons exist only in tab 0, so the new alarm goes to page 0.
			GetPageAndIndex((string)button.CommandParameter, out page, out index);

			// Stops with a message when the target page already holds ALM_MAX_NUM alarms.
			if (mainWindow.ConfigVM.AlarmPage[page].AlarmData.Count >= ConfigAlarmData.ALM_MAX_NUM)
			{
				MessageDialog dlg = new("VTS", $"最大数に達したので作成を終了します。", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation, "", false, 0.0);
				dlg.ShowDialog();
				return;
			}

			var syukujituData = GetList(page)[index];

			ConfigAlarmData alarmData = new(mainWindow!, mainWindow.ConfigVM.AlarmPage[page], page, ConfigAlarmData.MODE_NEW_REC, false);
			alarmData.Name = syukujituData.Name;
			alarmData.AlmType = ConfigAlarmData.ALM_USER | ConfigAlarmData.ALM_NORMAL;
			alarmData.Enable = true;

			// The alarm is set for midnight of the holiday; if that moment is not in the future,
			// the year is replaced with 1111 and the month and day are kept.
			alarmData.AlarmDateTime = new DateTime(syukujituData.Year, syukujituData.Month, syukujituData.Day, 0, 0, 0);
			var timespan = alarmData.AlarmDateTime - DateTime.Now;
			if(timespan.TotalSeconds <=0)
            {
				alarmData.AlarmDateTime = new DateTime(1111, syukujituData.Month, syukujituData.Day, 0, 0, 0);
            }
			alarmData.AlarmDateTimeS = alarmData.AlarmDateTime;

			// The alarm is added to the page's list before SaveALM is called on it.
			mainWindow.ConfigVM.AlarmPage[page].AlarmData.Add(alarmData);
			alarmData.SaveALM(false);
		}
		private void listReki_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
		}
		private void listWorldTime_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
		}
		private void menuCopy_Click(object sender, RoutedEventArgs e)
		{
			string clip = "";

			// Fields are joined with tabs and each row ends with CRLF. Syukujitu and Reki copy all
			// five tabs in tab order, not just the visible one. FindAlarm has no case here, so in
			// that mode the dialog closes instead of copying.
			switch (runMode)
			{
				case RunMode.History:
					foreach (var item in DlgData!.AlarmListHistoryList!)
					{
						var s = item;
						clip += s.AlarmRingString + "\t";
						clip += s.PageName + "\t";
						clip += s.AlarmType + "\t";
						clip += s.Name + "\r\n";
					}
					break;
				case RunMode.Syukujitu:
					foreach (var x in DlgData!.SyukujituList!)
					{
						foreach (var item in x)
						{
							var s = item;
							clip += s.Ymd + "\t";
							clip += s.Name + "\r\n";
						}
					}
					break;

				case RunMode.Reki:
					foreach (var x in DlgData!.RekiList!)
					{
						foreach (var item in x)
						{
							var s = item;
							clip += s.WarekiYmd + "\t";
							// Only rows from change years carry a Memo, so only those gain a third
							// column.
							clip += (s.Memo == null) ? s.Ymd + "\r\n" : (s.Ymd + "\t" + s.Memo + "\r\n");
						}
					}
					break;

				case RunMode.WorldTime:
					foreach (var item in DlgData!.WorldTimeList!)
					{
						var s = item;
						clip += s.Name + "\t";
						clip += s.Ymd + "\t";
						clip += s.TimeSpan + "\t";
						clip += s.Utc + "\r\n";
					}
					break;

				default:
					Close();
					return;
			}
			Clipboard.SetText(clip);
		}
		#endregion
	}
}
