/*
 * Keeps a whole INI file in memory as a case-sensitive or case-insensitive map of section name to
 * key/value pairs, and lets callers read and write typed values against that map. The constructor
 * first rewrites a Shift-JIS file as UTF-8, then calls LoadINI to parse the file into SecDict.
 * Every read, write, add, delete and rename works only on SecDict, and nothing reaches the disk
 * until SaveINI runs, either directly or through a method called with flash set to true. If a load
 * fails, a flag stops SaveINI from overwriting the file, and most public methods log exceptions
 * through Logger instead of throwing them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Linq;

namespace Utilities
{
    /// <summary>
    /// Holds the key/value pairs of one section, with key matching set by the same case flag as the
    /// section names.
    /// </summary>
    public class SectionInfo // セクション情報保持クラス
    {
        /// <summary>
        /// Maps each key name to its raw string value; values are stored untyped and converted by
        /// the Read*Value methods.
        /// </summary>
        public Dictionary<string, string> Items { get; set; }

        // 引数' bool IsUpperDistinction'に大文字小文字判定のフラグセット
        public SectionInfo(bool isUpperDistinction)
        {
            // キーの比較オプションを決定
            var StrComp = isUpperDistinction 
                ? StringComparer.Ordinal // 区別
                : StringComparer.OrdinalIgnoreCase; // 無視
            // With isUpperDistinction false, "Port" and "PORT" are the same key, and the first
            // spelling stored is the one kept.
            Items = new Dictionary<string, string>(StrComp);
        }

    }

    /// <summary>
    /// Keeps one parsed INI file; SecDict is the working copy that every method reads and changes.
    /// </summary>
    public class IniFileOperation
    {
        public string IniFileName { get; set; } = "";
        public bool IsUpperDistinction { get; set; } = false;
        /// <summary>
        /// LoadINI sets this to true when an exception escapes the read, and clears it only after
        /// File.ReadAllLines has succeeded.
        /// </summary>
        private bool isLoadError = false; // 読込み失敗時はファイルを上書きしない
        /// <summary>
        /// Section names are stored without their brackets, so lookups pass through GetSection,
        /// which trims them.
        /// </summary>
        public Dictionary<string, SectionInfo> SecDict { get; set; }

        private const string CRLF = "\r\n";

        // @param fileName: ini File Name
        // @param isUpperDistinction: 大文字と小文字の区別
        public IniFileOperation(string fileName, bool isUpperDistinction = false)
        {
            this.IniFileName = fileName;
            this.IsUpperDistinction = isUpperDistinction;

            // キーの比較オプションを決定
            var StrComp = isUpperDistinction
                ? StringComparer.Ordinal // 区別
                : StringComparer.OrdinalIgnoreCase; // 無視
            // SecDict and every SectionInfo take the same flag, so section and key matching always
            // follow one rule.
            this.SecDict = new Dictionary<string, SectionInfo>(StrComp);

            // This must run first, because LoadINI reads the file as UTF-8 and would garble
            // Shift-JIS bytes.
            ConvertSjisToUTF8(); // Sjis文字コードをUTF8に変換
            LoadINI(); // INIファイルの読み込み
        }

        // Iniファイルからセクションを取得して返す
        private SectionInfo GetSection(string section)
        {
            // Trim removes every leading and trailing bracket, so "Net", "[Net]" and "[[Net]]" all
            // find the section "Net".
            string strSec = section.Trim('[',']');

            SectionInfo s;
            if (SecDict.TryGetValue(strSec, out s))
            {
                return s;
            }
            return null;
        }

        // Iniファイルからkeyを取得
        private KeyValuePair<string, string> GetKeyItem(SectionInfo sec, string key)
        {
            string val;
            if (sec.Items.TryGetValue(key, out val))
            {
                return new KeyValuePair<string, string>(key, val);
            }
            // A missing key returns default(KeyValuePair), whose Key is null; callers test Key to
            // tell that a key was absent.
            return new KeyValuePair<string, string>();
        }

        // iniファイル読込(引数: セクション,キー,(デフォルト値))
        public string ReadValue(string section, string key, string value = "")
        {
            try
            {
                SectionInfo s = GetSection(section);
                if (s == null) return value;

                KeyValuePair<string, string> data = GetKeyItem(s, key);
                // The default is returned when the section is missing, the key is missing or the
                // stored key name is empty; a key that is present with an empty value returns "".
                if (data.Key == null || data.Key == "") return value;

                return data.Value;
            }
            catch (Exception e)
            {
                Logger.LogWrite(Logger.__FILE__, Logger.__LINE__,"ReadValue() error {0}", e.Message);
                return value;
            }
        }

        // bool値を読込(引数: セクション,キー,(デフォルト値))
        public bool ReadBoolValue(string section, string key, bool value = true, bool flash = false)
        {
            string str = ReadValue(section, key, value.ToString()); // string型で値を取得する
            // The comparison ignores case, so "true" from WriteBoolValue and "True" from
            // bool.ToString both read as true; any other text, such as "1" or "yes", reads as
            // false.
            return (str.ToUpper() == "TRUE") ? true : false;
        }

        // int値を読込(引数: セクション,キー,(デフォルト値))
        public int ReadIntValue(string section, string key, int value = 0, bool flash = false)
        {
            int i = value;
            string str = ReadValue(section, key, value.ToString()); // string型で値を取得する
            // Unparsable text yields the default. The text is parsed with the current culture.
            if (!int.TryParse(str, out i)) i = value;
            return i;
        }

        // double値を読込(引数: セクション,キー,(デフォルト値))
        public double ReadDoubleValue(string section, string key, double value = 0, bool flash = false)
        {
            double d = value;
            string str = ReadValue(section, key, value.ToString()); // string型で値を取得する
            // Like WriteDoubleValue, this uses the current culture, so under a comma-decimal
            // culture 1.5 is stored and read back as "1,5". Unparsable text yields the default.
            if (!double.TryParse(str, out d)) d = value;
            return d;
        }

        // int16進数値を読込(引数: セクション,キー,(デフォルト値))
        public int ReadHexValue(string section, string key, int value = 0, bool flash = false)
        {
            int i = value;
            try
            {
                SectionInfo s = GetSection(section);
                if (s == null) return value;

                KeyValuePair<string, string> data = GetKeyItem(s, key);
                if (data.Key == null || data.Key == "") return value;

                // Convert.ToInt32 with base 16 accepts an optional 0x prefix, so "0x0A" from
                // WriteHexValue reads back as 10, and "0xFFFFFFFF" reads back as -1 because it is
                // taken as two's complement; text that is not hex goes to the catch block and the
                // default is returned.
                i = Convert.ToInt32(data.Value, 16); //16進数変換
            }
            catch (Exception e)
            {
                Logger.LogWrite(Logger.__FILE__,Logger.__LINE__,"ReadHexValue() error {0}",e.Message);
                return i;
            }
            return i;
        }

        // iniファイル書込(引数: セクション,キー,キーの値,即時書込み)
        public bool WriteValue(string section, string key, string value, bool flash = false)
        {
            try
            {
                SectionInfo s = GetSection(section);
                // A write to a missing section creates the section first, so WriteValue never
                // fails for want of a section.
                if (s == null)
                {
                    AddSection(section, false);
                    s = GetSection(section);
                }

                // When the key already exists, it is written under its stored spelling, so a
                // case-insensitive match keeps the key name that was in the file.
                KeyValuePair<string, string> kv = GetKeyItem(s, key);
                if (kv.Key == null || kv.Key == "")
                {
                    s.Items[key] = value;
                }
                else
                {
                    s.Items[kv.Key] = value;
                }

                // 即時書込みならば
                if (flash) SaveINI(false); // 強制書込み
            }
            catch (Exception e)
            {
                Logger.LogWrite(Logger.__FILE__,Logger.__LINE__,"WriteValue() error {0}",e.Message);
                // False means only that the in-memory update threw; the result of the SaveINI call
                // made by flash is not checked.
                return false;
            }
            return true;
        }

        // iniファイル書込(引数: セクション,キー,キーの値,即時書込み)
        public bool WriteBoolValue(string section, string key, bool value, bool flash = false)
        {
            // Lowercase text is written, and ReadBoolValue upper-cases before comparing, so the
            // value round-trips.
            return WriteValue(section, key, value ? "true" : "false", flash);
        }

        // iniファイル書込(引数: セクション,キー,キーの値,即時書込み)
        public bool WriteIntValue(string section, string key, int value, bool flash = false)
        {
            return WriteValue(section, key, value.ToString(), flash);
        }

        //iniファイル書込(引数: セクション,キー,キーの値,即時書込み)
        public bool WriteDoubleValue(string section, string key, double value, bool flash = false)
        {
            return WriteValue(section, key, value.ToString(), flash);
        }

        //iniファイル書込(引数: セクション,キー,キーの値,桁数,即時書込み)
        public bool WriteHexValue(string section, string key, int value, int digit = 2, bool flash = false) 
        {
            // The X2, X4 and X8 formats set a minimum width and do not cut digits off, so 300
            // written with digit 2 gives "0x12C"; any digit value other than 2, 4 or 8 gives no
            // padding.
            switch (digit)
            {
                case 2:
                    return WriteValue(section, key, string.Format("0x{0:X2}", value), flash);
                case 4:
                    return WriteValue(section, key, string.Format("0x{0:X4}", value), flash);
                case 8:
                    return WriteValue(section, key, string.Format("0x{0:X8}", value), flash);
                default:
                    // 桁数指定なしの場合
                    return WriteValue(section, key, string.Format("0x{0:X}", value), flash);
            }

        }

        // セクションの追加
        public void AddSection(string section, bool flash = false)
        {
            try
            {
                SectionInfo s = GetSection(section);
                // Adding a section that already exists does nothing, so the keys already in it are
                // kept.
                if (s != null) return;

                SectionInfo s2 = new SectionInfo(IsUpperDistinction);
                // The stored name has its brackets removed, to match how GetSection and LoadINI
                // name sections.
                SecDict.Add(section.Trim('[', ']'), s2);

                if (flash) SaveINI(false);
            }
            catch (Exception e)
            {
                Logger.LogWrite(Logger.__FILE__,Logger.__LINE__, "AddSection() error {0}", e.Message);
            }
        }

        // キーの個別番号取得
        public int GetNextKeyNumber(string section, string key)
        {
            int nextNumber = 0;

            try
            {
                SectionInfo s = GetSection(section);
                if (s == null) return nextNumber;

                KeyValuePair<string, string> data = GetKeyItem(s, key);
                // A missing key gives a null Key, so the result is 0 when either the section or
                // the key is missing.
                if (data.Key == null) return nextNumber;

                // Otherwise the result is the number of keys in the section; for example, keys a,
                // b and c with key "a" present give 3.
                nextNumber = s.Items.Count;
            }
            catch (Exception e)
            {
                Logger.LogWrite(Logger.__FILE__,Logger.__LINE__, "GetNextKeyNumber() error {0}", e.Message);
            }
            return nextNumber;
        }

        // キーの追加
        public void AddKey(string section, string key, bool flash = false)
        {
            try
            {
                SectionInfo s = GetSection(section);
                // A missing section is created and the key is added to it; when the section
                // already exists, an existing key is left as it is.
                if (s == null)
                {
                    AddSection(section, false);
                    s = GetSection(section);
                }
                else
                {
                    KeyValuePair<string, string> data = GetKeyItem(s, key);
                    if (data.Key != null) { return; }
                }

                // The new key starts with an empty value, which ReadValue returns as "" and not as
                // the default.
                s.Items.Add(key, "");

                if (flash) SaveINI(false);
            }
            catch (Exception e)
            {
                Logger.LogWrite(Logger.__FILE__,Logger.__LINE__, "AddKey() error {0}", e.Message);
            }
        }

        // セクションの削除
        public void DeleteSection(string section, bool flash = false)
        {
            try
            {
                SectionInfo s = GetSection(section);
                if (s == null) return;

                // Removing the section drops all of its keys along with it.
                SecDict.Remove(section.Trim('[', ']'));

                if (flash) SaveINI(false);
            }
            catch (Exception e)
            {
                Logger.LogWrite(Logger.__FILE__,Logger.__LINE__, "DeleteSection() error {0}", e.Message);
            }
        }

        // キーと値の削除
        public void DeleteKey(string section, string key, bool flash = false)
        {
            try
            {
                SectionInfo s = GetSection(section);
                if (s == null) return;

                KeyValuePair<string, string> data = GetKeyItem(s, key);
                if (data.Key == null) return;

                // The key is removed by its stored spelling, which under case-insensitive matching
                // may differ from the argument.
                s.Items.Remove(data.Key);

                if (flash) SaveINI(false);
            }
            catch (Exception e)
            {
                Logger.LogWrite(Logger.__FILE__,Logger.__LINE__,"DeleteKey() error {0}", e.Message);
            }

        }

        // セクション名の修正
        public bool ModifySectionName(string oldSection, string newSection, bool flash = false)
        {
            try
            {
                // The same SectionInfo object is moved under the new name, so all its keys and
                // values are kept.
                SectionInfo s = GetSection(oldSection);
                if (s == null) return false;

                // 新しい名前が既にあれば Add が投げるので、元のセクションは消さずに残す
                SecDict.Add(newSection.Trim('[', ']'), s);
                SecDict.Remove(oldSection.Trim('[', ']'));

                if (flash) SaveINI(false);

                return true;
            }
            catch (Exception e)
            {
                Logger.LogWrite(Logger.__FILE__,Logger.__LINE__, "ModifySectionName() error {0}", e.Message);
            }
            // Also reached when oldSection and newSection trim to the same name, because Add
            // throws on the existing key.
            return false;
        }

        // キー名の修正(値は引き継ぐ)
        public void ModifyKeyName(string section, string oldKey, string newKey, bool flash = false)
        {
            try
            {
                SectionInfo s = GetSection(section);
                if (s == null) return;
                KeyValuePair<string, string> data = GetKeyItem(s, oldKey);
                if (data.Key == null || data.Key == "") return;

                // The value is saved before DeleteKey removes the entry, and then written back
                // under the new name.
                string oldValue = data.Value;

                DeleteKey(section, oldKey);
                // If newKey already exists, its value is replaced by the old key's value, which
                // leaves one key where there were two.
                WriteValue(section, newKey, oldValue);

                if (flash) SaveINI(false);
            }
            catch (Exception e)
            {
                Logger.LogWrite(Logger.__FILE__, Logger.__LINE__, "ModifyKeyName() error {0}", e.Message);
            }
        }

        // ####################################################

        // セクションのグループ削除(例：[Parameter002],[Parameter003..]のグループを削除する)
        public void DeleteSectionGroup(string section, int skipInterval = 3, bool flash = false)
        {
            try
            {
                // Checks section names made from the prefix and a three-digit number, starting at
                // 000; each missing name raises SkipCount, and each one found resets it to zero.
                int SkipCount = 0;
                string fullName = "";
                int loopCnt = 0;

                // The loop stops after skipInterval + 1 missing names in a row; for example, with
                // the default of 3, if only 000 and 001 exist, the loop stops after checking 005.
                while (SkipCount <= skipInterval && SkipCount < 1000)
                {
                    // The prefix is joined straight to the number, so "Parameter" and 2 give
                    // "Parameter002".
                    fullName = section + loopCnt.ToString("000");

                    SectionInfo s = GetSection(fullName);
                    if(s == null) // 連番のセクション無し
                    {
                        SkipCount++;
                    }
                    else
                    {
                        SkipCount = 0;
                        SecDict.Remove(fullName);
                    }
                    loopCnt++;
                }

                if (flash) SaveINI(false);
            }
            catch (Exception e)
            {
                Logger.LogWrite(Logger.__FILE__,Logger.__LINE__, "DeleteSection() error {0}", e.Message);
            }

        }

        // セクションのグループ番号揃え(例：[Parameter002] [Parameter004] [Parameter006](間の歯抜けに対応))
        public bool RenumberingSectionGroup(string section, int skipInterval = 3, bool flash = false)
        {
            // This holds the result of the most recent rename, so it stays false when every
            // section is already in place.
            bool isRenumbering = false;
            try
            {
                int SkipCount = 0;
                // NumberCnt is the next number to hand out, and loopCnt is the number being
                // checked; NumberCnt is never greater than loopCnt.
                int NumberCnt = 0;
                int loopCnt = 0;
                string oldkey = "";
                string newKey = "";

                // For example, with 002, 004 and 006 present: 002 becomes 000, 004 becomes 001 and
                // 006 becomes 002, and the loop stops after 007 to 010 are found missing.
                while (SkipCount <= skipInterval && SkipCount < 1000)
                {
                    oldkey = section + loopCnt.ToString("000");
                    newKey = section + NumberCnt.ToString("000");

                    SectionInfo s = GetSection(oldkey);
                    if (s == null) // 連番のセクション無し
                    {
                        SkipCount++;
                    }
                    else
                    {
                        // A section whose number already matches its place is kept as it is and is
                        // not renamed.
                        if (loopCnt != NumberCnt)
                        {
                            // SectionNameの変更
                            isRenumbering = ModifySectionName(oldkey, newKey);
                        }

                        // The slot named by NumberCnt was emptied earlier in the loop or never
                        // existed, so the rename does not clash with a section that is still in
                        // use.
                        NumberCnt++;
                        SkipCount = 0;
                    }
                    loopCnt++;
                }

                if (flash) SaveINI(false); // INIファイルの更新(強制)
            }
            catch (Exception e)
            {
                Logger.LogWrite(Logger.__FILE__,Logger.__LINE__, "DeleteSection() error {0}", e.Message);
            }

            return isRenumbering;
        }

        // 指定セクションの設定ファイル内の存在チェック
        public bool IsExistSection(string section)
        {
            // Brackets are ignored here as they are in every lookup, so "[Net]" and "Net" give the
            // same answer.
            return GetSection(section) != null;
        }

        // キーの指定があったか設定ファイル内の存在チェック
        public bool IsExistKey(string section, string key)
        {
            SectionInfo s = GetSection(section);
            if (s == null) return false;

            // A key that is present but has an empty value still counts as existing.
            return GetKeyItem(s, key).Key != null;
        }

        // Iniファイルを一次記憶へ読込
        public void LoadINI()
        {
            try
            {
                // A missing file is created empty and nothing is loaded, so SecDict keeps whatever
                // it held before.
                if (!File.Exists(IniFileName))
                {
                    // ここで、生成
                    File.Create(IniFileName).Close();
                    return;
                }

                // key=value のみ処理対象とし、コメントや特殊行を防ぐ
                // コメント：先頭が ; # で始まる行、=で始まる行はスルー

                // INIファイルの読み込み
                var lines = File.ReadAllLines(IniFileName, System.Text.Encoding.UTF8);
                SecDict.Clear(); // 再読込みでは古い値を残さない
                isLoadError = false;
                SectionInfo currentSection = null;

                foreach (var rawLine in lines)
                {
                    // Lines are trimmed before they are tested, so indented headers and comments
                    // are recognised.
                    var line = rawLine.Trim();

                    // コメント / 空行 / 不正行 を無視
                    if (string.IsNullOrEmpty(line) || line.StartsWith(";") || line.StartsWith("#"))
                        continue;

                    // セクション見出し
                    if (line.StartsWith("[") && line.EndsWith("]"))
                    {
                        // Repeated headers with the same name, after the case rule is applied,
                        // merge their keys into one section.
                        string sectionName = line.Trim('[', ']');
                        if (!SecDict.TryGetValue(sectionName, out currentSection))
                        {
                            currentSection = new SectionInfo(IsUpperDistinction);
                            SecDict.Add(sectionName, currentSection);
                        }
                        continue;
                    }

                    // セクションでない場合
                    if (currentSection != null)
                    {
                        // key=valueのみ処理装
                        int eqIdx = line.IndexOf('=');
                        // An index greater than 0 needs at least one character before the "=", so
                        // "=value" lines and lines without "=" are skipped.
                        if (eqIdx > 0)
                        {
                            string key = line.Substring(0, eqIdx).Trim();
                            // Only the first "=" splits the line, so "a=b=c" stores key "a" with
                            // the value "b=c".
                            string value = line.Substring(eqIdx + 1).Trim();

                            // 重複キーは最初の値を採用
                            if (!currentSection.Items.ContainsKey(key))
                            {
                                currentSection.Items.Add(key, value);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // This stops SaveINI from writing a half-read or empty SecDict over the file.
                isLoadError = true;
                Logger.LogWrite(Logger.__FILE__,Logger.__LINE__, "LoadINI() error {0}",e.Message);
            }
        }

        // Iniファイル新規作成
        public void CreareINI()
        {
            try
            {
                // The old file is deleted and an empty UTF-8 file is written in its place.
                if (File.Exists(IniFileName)) File.Delete(IniFileName);
                
                StreamWriter sw;
                sw = new StreamWriter(IniFileName, false, Encoding.UTF8);
                sw.Write("");
                sw.Close();
            }
            catch (Exception e)
            {
                Logger.LogWrite(Logger.__FILE__,Logger.__LINE__, "CreateINI() error {0}", e.Message);
            }

        }

        // iniファイルテーブルの書込
        public bool SaveINI(bool isRefresh = false)
        {
            // After a failed load, nothing is written and the result is false.
            if (isLoadError) return false; // 読めなかったファイルを空の内容で上書きしない
            // With isRefresh set, the file is first replaced by an empty one; WriteAllText below
            // overwrites it completely in either case.
            if (isRefresh) CreareINI();

            try
            {
                StringBuilder sb = new StringBuilder();

                // The whole file is rebuilt from SecDict, so comments, blank lines and key lines
                // that came before the first header are not kept.
                foreach (var secEntry in SecDict)
                {
                    sb.AppendLine("[" + secEntry.Key + "]");

                    var section = secEntry.Value;
                    foreach (var kv in section.Items)
                    {
                        // Keys with empty names are left out, so an entry written under "" is
                        // never saved.
                        if (!string.IsNullOrEmpty(kv.Key))
                        {
                            sb.AppendLine(kv.Key + "=" + kv.Value);
                        }
                    }
                }

                // The file is always saved as UTF-8, which is the form LoadINI expects.
                File.WriteAllText(IniFileName, sb.ToString(), Encoding.UTF8);
            }
            catch (Exception e)
            {
                Logger.LogWrite(Logger.__FILE__,Logger.__LINE__,"SaveINI() error {0}", e.Message);
                return false;
            }
            return true;
        }

        // Sjis文字コードをUTF8に変換する
        private void ConvertSjisToUTF8()
        {
            try
            {
                // 処理ファイルの存在チェック
                if (!File.Exists(IniFileName)) return;

                var sjisEnc = System.Text.Encoding.GetEncoding(932);
                var utf8Enc = System.Text.Encoding.UTF8;
                byte[] rawInput = File.ReadAllBytes(IniFileName);
                // Each decode and re-encode turns bytes that are not valid in that encoding into
                // replacement characters, so the output differs from rawInput when the bytes are
                // not valid.
                byte[] sjisOutput = sjisEnc.GetBytes(sjisEnc.GetString(rawInput));
                byte[] utf8Output = utf8Enc.GetBytes(utf8Enc.GetString(rawInput));

                // それぞれByte配列に変換し、変換前と各エンコードのByte配列と比べて一致する方の文字コードと判断するらしいです
                if (rawInput.SequenceEqual(sjisOutput) && !rawInput.SequenceEqual(utf8Output))
                {
                    Encoding sourceEncoding = sjisEnc; // 変換元はSjis
                    string text = sourceEncoding.GetString(rawInput);

                    File.WriteAllText(IniFileName, text, utf8Enc);
                }
            }
            catch (Exception e)
            {
                Logger.LogWrite(Logger.__FILE__, Logger.__LINE__, "ConvertSjisToUTF8() error {0}", e.Message);
            }
        }
    }
}
