/*
 * Bundles shared configuration, an alarm page, a page number, an index and repeat and snooze flags
 * into one object; every property stays settable after construction.
 */
using System;

namespace RENVEVEL
{
    public class MessageDlgParam
    {
        /// <summary>
        /// The repeat and snooze flags default to false, so callers may omit them.
        /// </summary>
        public MessageDlgParam(ConfigCommonData commonData, ConfigAlarmPage almPage, int page, int index, bool isRepeat = false, bool isSnooze = false)
        {
            CommonData = commonData;
            AlarmPage = almPage;
            Page = page;
            Index = index;
            IsRepeat = isRepeat;
            IsSnooze = isSnooze;
        }

        public ConfigCommonData CommonData { get; set; }
        public ConfigAlarmPage AlarmPage { get; set; }
        public int Page { get; set; }
        public int Index { get; set; }
        public bool IsRepeat { get; set; }
        public bool IsSnooze { get; set; }
    }
}
