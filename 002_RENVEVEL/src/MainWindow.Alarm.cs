using System;
using System.Windows;
using RENVEVEL;

namespace VtsApp
{
    /// <summary>
    /// メインウインドウ: アラームの確認と鳴動
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>アラーム鳴動中</summary>
        public bool IsAlmRing { get; set; } = false;
        /// <summary>ミュート中 (アラーム音を鳴らさない)</summary>
        public bool IsMute => ConfigVM.CommonData.IsMute;

        /// <summary>
        /// 鳴らすべきアラームを確認する (毎秒)
        /// </summary>
        private void CheckAlarm()
        {
        }

        /// <summary>
        /// アラームを止める (音とアラームダイアログ)
        /// </summary>
        public void AlarmStop()
        {
        }

        /// <summary>
        /// 終了前に全ての鳴動を止める
        /// </summary>
        public void StopAlarmThreadList()
        {
        }
    }
}
