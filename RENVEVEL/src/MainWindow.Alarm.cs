/*
 * Checks alarms and rings them for the main window. CheckAlarm works out which alarms came due
 * between the previous and the current real or virtual time and calls AlarmRing. AlarmRing writes
 * history, updates the alarm's state, plays the sound, shows a MessageDialog and runs the alarm's
 * command. ringList, snoozeList and urlCheckList are the shared state. AlarmStop empties ringList
 * and moves snoozing alarms into snoozeList, CheckAlarm rings them again when due, and CheckUrl
 * uses urlCheckList to space out page downloads. CheckDay runs once per calendar day before the
 * checks and can mute, skip or shut down for vacation.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using RENVEVEL;
using static RENVEVEL.ConfigAlarmData;

namespace VtsApp
{
    /// <summary>
    /// メインウインドウ: アラームの確認と鳴動
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>クイックタイマーの履歴のページ番号 (ページなし)</summary>
        private const int HISTORY_NO_PAGE = 99;

        /// <summary>アラーム鳴動中</summary>
        public bool IsAlmRing => ringList.Count > 0;
        /// <summary>ミュート中 (アラーム音を鳴らさない)。休暇中のアラーム一時停止を含む</summary>
        public bool IsMute => ConfigVM.CommonData.IsMute || (IsVacationDate && ConfigVM.CommonData.VacationOperation == ConfigCommonData.OPERATION_ALARM_MUTE);

        /// <summary>鳴動中のアラーム</summary>
        private readonly List<ConfigAlarmData> ringList = new List<ConfigAlarmData>();
        /// <summary>スヌーズ待ちのアラームと次に鳴らす時刻</summary>
        private readonly Dictionary<ConfigAlarmData, DateTime> snoozeList = new Dictionary<ConfigAlarmData, DateTime>();
        /// <summary>URL監視の次の確認時刻</summary>
        private readonly Dictionary<ConfigAlarmData, DateTime> urlCheckList = new Dictionary<ConfigAlarmData, DateTime>();
        /// <summary>
        /// Each tick passes the previous and current times to the due checks, so each check covers
        /// the span since the last tick.
        /// </summary>
        private DateTime prevReal = DateTime.Now;
        /// <summary>
        /// MinValue means no tick has happened yet, and CheckAlarm then starts the span one second
        /// back.
        /// </summary>
        private DateTime prevVirtual = DateTime.MinValue;
        /// <summary>
        /// The date CheckDay last ran for. MinValue forces a run on the first tick.
        /// </summary>
        private DateTime checkDate = DateTime.MinValue;
        /// <summary>
        /// Set while AlarmStop runs, so a nested call returns at once.
        /// </summary>
        private bool isStopping = false;

        /// <summary>
        /// 鳴らすべきアラームを確認する (毎秒)
        /// </summary>
        private void CheckAlarm()
        {
            DateTime now = RealDateTime;
            DateTime nowVirtual = VirtualDateTime;
            // When virtual time stands still or jumps back, the span restarts one second before
            // now. Going from 12:00:10 back to 11:00:00 makes prevVirtual 10:59:59, so the
            // skipped-over hour is not replayed.
            if (prevVirtual == DateTime.MinValue || nowVirtual <= prevVirtual) prevVirtual = nowVirtual.AddSeconds(-1);
            // The day change is handled first, so the vacation state is current before any alarm
            // is checked.
            if (now.Date != checkDate) CheckDay(now);

            // On vacation days with OPERATION_ALARM_OFF, nothing rings and no snooze fires.
            // prevReal and prevVirtual still advance, so the skipped times are not rung later.
            if (!(IsVacationDate && ConfigVM.CommonData.VacationOperation == ConfigCommonData.OPERATION_ALARM_OFF))
            {
                for (int page = 0; page < ConfigVM.AlarmPage.Count; page++)
                {
                    if (!ConfigVM.AlarmPage[page].Active) continue;
                    // ToList fixes the set of alarms before the loop, so changes to the page's
                    // collection during ringing do not disturb the iteration.
                    foreach (ConfigAlarmData almData in ConfigVM.AlarmPage[page].AlarmData.Where(a => a.Enable).ToList())
                    {
                        bool isVirtual = (almData.AlmType & ALM_VIRTUAL) != 0;
                        DateTime prev = isVirtual ? prevVirtual : prevReal, cur = isVirtual ? nowVirtual : now;
                        // URL alarms skip the time tests. CheckUrl decides, and may ring later
                        // from its download callback.
                        if (almData.IsURL) CheckUrl(almData, page, now);
                        else if (almData.IsTimer ? CmnProc.IsTimerEnd(almData.TimerActive, almData.IsCoolTimeOK, almData.AlarmDateTime, now)
                            : almData.IsMaiji ? CmnProc.IsMaijiDue(almData.AlarmDateTime, prev, cur)
                            : CmnProc.IsAlarmDue(almData.AlarmDateTime, almData.DayOfWeek, prev, cur))
                        {
                            AlarmRing(almData, page);
                        }
                    }
                }
                // The quick timer belongs to no page, so it rings with HISTORY_NO_PAGE. AlarmRing
                // then uses an empty page name for any page count up to 99.
                if (QuickAlmData != null && CmnProc.IsTimerEnd(QuickAlmData.TimerActive, QuickAlmData.IsCoolTimeOK, QuickAlmData.AlarmDateTime, now))
                {
                    AlarmRing(QuickAlmData, HISTORY_NO_PAGE);
                }
                // Due snoozes are copied out first because the dictionary changes inside the loop.
                // Each one is removed before ringing so that AlarmStop can add it back.
                foreach (var snooze in snoozeList.Where(s => s.Value <= now).ToList())
                {
                    snoozeList.Remove(snooze.Key);
                    AlarmRing(snooze.Key, snooze.Key.Page, true);
                }
            }
            prevReal = now;
            prevVirtual = nowVirtual;
        }

        /// <summary>
        /// 日付が変わったとき: 祝日一覧の追加、休暇中の判定と休暇中の動作
        /// </summary>
        private void CheckDay(DateTime now)
        {
            // Stored first, so later ticks on the same day skip CheckDay.
            checkDate = now.Date;
            CmnProc.AddSyukujituList(now.Year, now.Year + 1);
            ConfigCommonData cmn = ConfigVM.CommonData;
            IsVacationDate = IsVacationToday(now);
            if (!IsVacationDate) return;

            if (cmn.VacationOperation == ConfigCommonData.OPERATION_FORCE_POWER_OFF)
            {
                // The forced variant adds /f to close programs without waiting. Both variants shut
                // down with no delay (/t 0).
                System.Diagnostics.Process.Start("shutdown", "/s /f /t 0");
            }
            else if (cmn.VacationOperation == ConfigCommonData.OPERATION_POWER_OFF)
            {
                System.Diagnostics.Process.Start("shutdown", "/s /t 0");
            }
            // OPERATION_VTS_END, and any operation sharing a bit with OPERATION_POWER_OFF, ends
            // the application after the shutdown request.
            if (cmn.VacationOperation == ConfigCommonData.OPERATION_VTS_END || (cmn.VacationOperation & ConfigCommonData.OPERATION_POWER_OFF) != 0)
            {
                // The shutdown is queued through the dispatcher instead of running inside the
                // tick.
                Dispatcher.BeginInvoke(new Action(() => App?.Shutdown()));
            }
        }

        /// <summary>保存された休暇期間 (開始日と終了日を含む) に今日が入るか</summary>
        private bool IsVacationToday(DateTime now) => now.Date >= ConfigVM.CommonData.VacationDateStart.Date && now.Date <= ConfigVM.CommonData.VacationDateEnd.Date;

        /// <summary>
        /// URL監視: 間隔 (SnoozeInterval秒) ごとにURLを読み、検索ワード (Memo) が見つかったら鳴らして監視を終える
        /// </summary>
        private void CheckUrl(ConfigAlarmData almData, int page, DateTime now)
        {
            // Without a URL or a search word (Memo) there is nothing to watch.
            if (string.IsNullOrEmpty(almData.Url) || string.IsNullOrEmpty(almData.Memo)) return;
            if (urlCheckList.TryGetValue(almData, out DateTime next) && next > now) return;
            // The next check time is booked before the download starts, so a slow request is not
            // started again on every tick. SnoozeInterval also serves as the polling interval, and
            // 180 s is used when it is 0 or less.
            urlCheckList[almData] = now.AddSeconds(almData.SnoozeInterval > 0 ? almData.SnoozeInterval : 180);

            var wc = new WebClient { Encoding = System.Text.Encoding.UTF8 };
            wc.DownloadStringCompleted += (s, e) =>
            {
                // The client is disposed in its own completion handler, because the download
                // finishes after this method has returned.
                wc.Dispose();
                if (e.Error != null)
                {
                    Utilities.Logger.LogWrite(Utilities.Logger.__FILE__, Utilities.Logger.__LINE__, "URL {0} Error {1}", almData.Url, e.Error.Message);
                    return;
                }
                // Enable is checked again because the alarm may have been turned off while the
                // download was running. Contains is an ordinal, case-sensitive match.
                if (almData.Enable && e.Result.Contains(almData.Memo))
                {
                    // The schedule entry is dropped, and AlarmRing then disables the alarm so it
                    // is not polled again.
                    urlCheckList.Remove(almData);
                    AlarmRing(almData, page);
                }
            };
            try
            {
                // A malformed URL throws here synchronously. The booked next time still stands, so
                // the download is tried again after the interval.
                wc.DownloadStringAsync(new Uri(almData.Url));
            }
            catch (Exception ex)
            {
                Utilities.Logger.LogWrite(Utilities.Logger.__FILE__, Utilities.Logger.__LINE__, "URL {0} Error {1}", almData.Url, ex.Message);
            }
        }

        /// <summary>
        /// アラームを鳴らす: 履歴、音、ダイアログ、外部コマンド、鳴った後の処理 (日付指定はOFF、タイマーのリピート)
        /// </summary>
        private void AlarmRing(ConfigAlarmData almData, int page, bool isSnooze = false)
        {
            ConfigCommonData cmn = ConfigVM.CommonData;
            // Page numbers outside AlarmPage, such as HISTORY_NO_PAGE, get an empty page name.
            string pageName = page < ConfigVM.AlarmPage.Count ? ConfigVM.AlarmPage[page].Name : "";
            // The first matching flag in this order picks the type, and Country.GetWord translates
            // it for the history line.
            string type = almData.IsNormal ? "時分アラーム" : almData.IsMaiji ? "毎時アラーム" : almData.IsTimer1 ? "タイマー1" : almData.IsTimer2 ? "タイマー2"
                : almData.IsURL ? "URL監視" : almData.IsQuick ? "クイックタイマー" : "ユーザー定義";
            WriteAlarmHistory(page, almData.Index, pageName, Country.GetWord(type), almData.Name);

            // 鳴った後の処理とダイアログの補足メッセージ
            string subMes = "";
            if (almData.IsURL)
            {
                subMes = Country.GetWord("検索ワードが見つかりました\r\n監視を終了します");
                almData.Enable = false;
                almData.SaveALM(false);
            }
            else if (almData.IsTimer || almData.IsQuick)
            {
                almData.IsCoolTimeOK = false;
                // The timer is stopped first so that the next tick does not ring it again.
                almData.TimerActive = false;
                if (almData.IsRepeat && !almData.IsQuick)
                {
                    // 終了時刻から同じ長さでもう一度 (起動が遅れて過ぎた回は飛ばし、今より後の最初の終了時刻へ)
                    TimeSpan span = almData.AlarmDateTime - almData.AlarmDateTimeS;
                    // The span is the timer's length, so a start of 10:00 and an end of 10:30 give
                    // 30 minutes. NextTimerEnd moves on from the old end, and the start is then
                    // set back by the same span.
                    almData.AlarmDateTime = CmnProc.NextTimerEnd(almData.AlarmDateTime, span, RealDateTime);
                    almData.AlarmDateTimeS = almData.AlarmDateTime - span;
                    almData.TimerActive = true;
                    almData.IsCoolTimeOK = true;
                }
                almData.SaveALM(false);
            }
            else if (!almData.IsMaiji && !isSnooze)
            {
                // Snooze re-rings skip this block, so the message and switch-off happen only on
                // the first ring. Years from 2000 are one-off dates and are switched off. The
                // years 1111, 22 and 33 mark yearly, monthly and month-end alarms, which stay on.
                if (almData.AlarmDateTime.Year >= 2000)
                {
                    subMes = Country.GetWord("日付指定のため、\r\nアラームをOFFにします");
                    almData.Enable = false;
                    almData.SaveALM(false);
                }
                else if (almData.AlarmDateTime.Year == 1111) subMes = Country.GetWord("毎年設定されたアラームです");
                else if (almData.AlarmDateTime.Year == 22) subMes = Country.GetWord("毎月設定されたアラームです");
                else if (almData.AlarmDateTime.Year == 33) subMes = Country.GetWord("毎月月末設定されたアラームです");
            }

            // アラーム音 (リアル/バーチャル) をくり返し再生
            if (!IsMute)
            {
                // Any sound still playing is stopped, so only one clock drives the player.
                StopSound();
                try
                {
                    // AlmFile index 1 is used for virtual alarms and index 0 otherwise.
                    // RepeatBehavior.Forever loops the sound until StopSound.
                    _tLine = new MediaTimeline(new Uri(almData.AlmFile[(almData.AlmType & ALM_VIRTUAL) != 0 ? 1 : 0])) { RepeatBehavior = RepeatBehavior.Forever };
                    _mPlayer.Clock = _tLine.CreateClock();
                    _mPlayer.Clock.Controller.Begin();
                    // Volume and mute changes only apply while the default output device is open.
                    if (CmnProc.MMDevice != null)
                    {
                        if (cmn.IsAlarmVolMax) CmnProc.MMDevice.AudioEndpointVolume.MasterVolumeLevelScalar = 1.0f;
                        if (cmn.IsAlarmMuteOFF) CmnProc.MMDevice.AudioEndpointVolume.Mute = false;
                    }
                }
                catch (Exception ex)
                {
                    Utilities.Logger.LogWrite(Utilities.Logger.__FILE__, Utilities.Logger.__LINE__, "AlarmRing Sound Error {0}", ex.Message);
                }
            }

            // Contains keeps an alarm that rings again from being listed twice, so AlarmStop
            // handles it once.
            if (!ringList.Contains(almData)) ringList.Add(almData);
            almData.Notify = true;
            almData.AlarmRing = true;
            // Called after ringList has changed, so IsAlmRing, and with it TimeForeground,
            // reflects the ringing state.
            SetTimeForeground();

            // ダイアログ (表示しない設定でも画面外に置き、鳴動時間で閉じる)
            bool isDisp = almData.IsMaiji ? cmn.MaijiDisp : almData.IsTimer || almData.IsQuick ? cmn.TimerDisp : cmn.NormalDisp;
            // Each kind of alarm reads its own display and duration settings. closeSec is in
            // seconds and the dialog takes milliseconds, so 30 becomes 30000.
            double closeSec = almData.IsMaiji ? cmn.MaijiAlarmTime : almData.IsTimer || almData.IsQuick ? cmn.TimerAlarmTime : cmn.NormalAlarmTime;
            var dlg = new MessageDialog(this, almData, pageName, MessageDialog.MODE_ALM, subMes, isDisp, closeSec * 1000);
            dlg.Topmost = cmn.TopMost;
            dlg.ShowActivated = cmn.Active;
            dlg.Show();

            // The command runs last, after the dialog has been shown.
            ExecCommand(almData.Command);
        }

        /// <summary>
        /// アラーム履歴ファイルに1行追加する
        /// </summary>
        private void WriteAlarmHistory(int page, int index, string pageName, string type, string name)
        {
            try
            {
                // Each call appends one line stamped with the real time. Errors are only logged,
                // so a history failure never stops an alarm.
                File.AppendAllText(CmnProc.AlarmHistoryFile, CmnProc.GetAlarmHistoryLine(page, index, pageName, type, name, RealDateTime) + Environment.NewLine);
            }
            catch (Exception ex)
            {
                Utilities.Logger.LogWrite(Utilities.Logger.__FILE__, Utilities.Logger.__LINE__, "AlarmHistory Error {0}", ex.Message);
            }
        }

        private void StopSound()
        {
            if (_mPlayer.Clock == null) return;
            // The clock is stopped and removed before it is detached, and the timeline is dropped,
            // so AlarmRing can start a fresh one.
            _mPlayer.Clock.Controller.Stop();
            _mPlayer.Clock.Controller.Remove();
            _mPlayer.Clock = null;
            _tLine = null;
        }

        /// <summary>
        /// アラームを止める (音とアラームダイアログ)。スヌーズのアラームはスヌーズ間隔後にまた鳴る。Ctrlを押しながらならスヌーズも解除する
        /// </summary>
        public void AlarmStop()
        {
            if (isStopping) return;
            isStopping = true;
            StopSound();
            // If Ctrl is held at the moment of stopping, snoozes are cancelled instead of
            // rescheduled.
            bool isSnoozeOff = (Keyboard.Modifiers & ModifierKeys.Control) != 0;
            foreach (ConfigAlarmData almData in ringList)
            {
                almData.Notify = false;
                almData.AlarmRing = false;
                // Snooze times count from now, with the same 180 s fallback as URL polling. An
                // alarm already waiting has its time replaced.
                if (almData.IsSnooze && !isSnoozeOff) snoozeList[almData] = RealDateTime.AddSeconds(almData.SnoozeInterval > 0 ? almData.SnoozeInterval : 180);
            }
            // ringList is cleared before SetTimeForeground, so the clock color leaves the ringing
            // state.
            ringList.Clear();
            SetTimeForeground();
            if (isSnoozeOff) snoozeList.Clear();
            // Only alarm dialogs (AlmData set) are closed. The list is copied, so the loop does
            // not depend on ChildDlgList staying unchanged while dialogs close.
            foreach (MessageDialog dlg in ChildDlgList.OfType<MessageDialog>().Where(d => d.AlmData != null).ToList())
            {
                dlg.Close();
            }
            isStopping = false;
        }

        /// <summary>
        /// 終了前に全ての鳴動を止める
        /// </summary>
        public void StopAlarmThreadList()
        {
            // URL polling is forgotten first. AlarmStop then moves snoozing alarms into
            // snoozeList, and clearing it afterwards leaves nothing scheduled.
            urlCheckList.Clear();
            AlarmStop();
            snoozeList.Clear();
        }
    }
}
