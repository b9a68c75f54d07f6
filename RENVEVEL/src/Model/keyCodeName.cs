/*
 * Builds a table from each Windows virtual-key code 0 through 0xFF to a display name. The
 * constructor first gives every code a generic "key 0xNN" label, then overwrites ranges and single
 * codes with translated or literal names. Later assignments win, and all 256 codes keep an entry.
 */
using System.Collections.Generic;

namespace RENVEVEL.Model
{
    /// <summary>
    /// 仮想キーコードとキー表示名の対応表 (0..0xFF、0 は割り当てなし)
    /// </summary>
    class keyCodeName
    {
        /// <summary>
        /// After construction it holds exactly 256 entries, keys 0 to 0xFF; no code outside that
        /// range is added.
        /// </summary>
        public Dictionary<int, string> Dic { get; } = new Dictionary<int, string>();

        public keyCodeName()
        {
            string ten = Country.GetWord("テンキー");
            string reserved = Country.GetWord("予約済");
            string oem = Country.GetWord("OEM固有");

            // 名前の無いコードは「キー 0xNN」
            for (int i = 0; i <= 0xFF; i++) Dic[i] = Country.GetWord("キー") + string.Format(" 0x{0:X2}", i);

            // Set after the fill loop; the names loop below starts at 1, so code 0 keeps this
            // label.
            Dic[0] = Country.GetWord("なし");
            string[] names = { "", "LButton", "RButton", "Cancel", "MButton", "XButton1", "XButton2", reserved, "Back Space", "Tab", reserved, reserved, "Clear", "Enter", "", "",
                "Shift", "Ctrl", "Alt", "Pause", Country.GetWord("[英数 CapsLock]"), "カナ", "IME On", "Junja", "Final", "漢字", "IME Off", "Esc", "変換", "無変換", "Accept", "ModeChange",
                "Space", "Page Up", "Page Down", "End", "Home", "←", "↑", "→", "↓", "Select", "Print", "Execute", "Print Screen", "Insert", "Delete", "Help" };
            // names is indexed by code and covers 0 through 0x2F. Empty strings are skipped, so
            // 0x0E and 0x0F keep their generic label.
            for (int i = 1; i < names.Length; i++) if (names[i].Length > 0) Dic[i] = names[i];
            // Digit and letter keys use their ASCII codes, e.g. 'A' is 0x41, so the character
            // itself serves as the name.
            for (int i = '0'; i <= '9'; i++) Dic[i] = ((char)i).ToString();
            for (int i = 'A'; i <= 'Z'; i++) Dic[i] = ((char)i).ToString();
            Dic[0x5B] = Country.GetWord("左Windows");
            Dic[0x5C] = Country.GetWord("右Windows");
            Dic[0x5D] = Country.GetWord("アプリケーション");
            Dic[0x5E] = reserved;
            Dic[0x5F] = Country.GetWord("コンピュータスリープ");
            for (int i = 0; i <= 9; i++) Dic[0x60 + i] = ten + i;
            Dic[0x6A] = ten + "*";
            Dic[0x6B] = ten + "+";
            Dic[0x6C] = Country.GetWord("区切り記号");
            Dic[0x6D] = ten + "-";
            Dic[0x6E] = ten + ".";
            Dic[0x6F] = ten + "/";
            // The 24 function keys fill 0x70 through 0x87, F1 to F24; the reserved run starts
            // right after, at 0x88.
            for (int i = 0; i < 24; i++) Dic[0x70 + i] = "F" + (i + 1);
            for (int i = 0x88; i <= 0x8F; i++) Dic[i] = reserved;
            Dic[0x90] = "Num Lock";
            Dic[0x91] = "Scroll Lock";
            for (int i = 0x92; i <= 0x96; i++) Dic[i] = oem;
            string[] names2 = { "左Shift", "右Shift", "左Ctrl", "右Ctrl", "左Alt", "右Alt", "ブラウザーの戻る", "ブラウザーの進む", "ブラウザーの更新の", "ブラウザーの停止",
                "ブラウザーの検索", "ブラウザーのお気に入り", "ブラウザーの開始およびホーム", "音量ミュート", "音量ダウン", "音量アップ" };
            // The 16 names go to 0xA0 through 0xAF, each translated.
            for (int i = 0; i < names2.Length; i++) Dic[0xA0 + i] = Country.GetWord(names2[i]);
            Dic[0xB8] = Dic[0xB9] = reserved;
            string[] oemChars = { ":", ";", ",", "-", ".", "/", "@" };
            // Seven punctuation keys fill 0xBA through 0xC0; from 0xC1 on the codes are marked
            // reserved below.
            for (int i = 0; i < oemChars.Length; i++) Dic[0xBA + i] = oemChars[i];
            for (int i = 0xC1; i <= 0xD7; i++) Dic[i] = reserved;
            Dic[0xDB] = "[";
            Dic[0xDC] = "\\";
            Dic[0xDD] = "]";
            Dic[0xDE] = "^";
            Dic[0xDF] = Dic[0xE1] = Dic[0xE3] = Dic[0xE4] = Dic[0xE6] = oem;
            Dic[0xE0] = reserved;
            Dic[0xE2] = "\\ _";
            Dic[0xE7] = Country.GetWord("キーボード以外の入力手段に使用される32 ビット仮想キー値の下位ワード");
            for (int i = 0xE9; i <= 0xF5; i++) Dic[i] = oem;
            Dic[0xFC] = reserved;
        }
    }
}
