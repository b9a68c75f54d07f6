/*
 * Keeps an INI file in memory as an ordered list of sections, each holding a dictionary of
 * key/value strings, and writes it back on request. The constructor first rewrites a Shift_JIS
 * file as UTF-8, then parses it. Every later read, write, add, delete and rename works only on the
 * in-memory list, and reaches disk only when the caller passes flash = true or calls SaveINI.
 * Section and key lookups ignore case, and section names are stored with their square brackets. A
 * failed load sets a flag that blocks every later save.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using RENVEVEL;

namespace AimIniFile
{
    /// <summary>
    /// １セクションを格納するクラス
    /// </summary>
    public class SectionInfo
    {
        /// <summary>
        /// セクション名
        /// </summary>
        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// キーと値を格納するDictionary
        /// </summary>
        public Dictionary<string, string> Items { get; set; } = new Dictionary<string, string>();
    }

    /// <summary>
    /// iniファイル操作用クラス
    /// </summary>
    public class IniFileOperation
    {
        /// <summary>
        /// 改行コード
        /// </summary>
        private const string CRLF = "\r\n";

        /// <summary>
        /// iniファイル名
        /// </summary>
        private string iniFileName = "";

        /// <summary>
        /// 読込みに失敗したか(失敗したらファイルを上書きしない)
        /// </summary>
        private bool isLoadError = false;

        /// <summary>
        /// SectionInfoを格納するリスト
        /// </summary>
        public List<SectionInfo> SecInfoList { get; set; } = new List<SectionInfo>();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="fileName"></param>
        public IniFileOperation(string fileName)
        {
            // The file name must be set before the conversion and load below, which both read it.
            // Conversion comes first so that LoadINI, which decodes as UTF-8, sees converted text.
            iniFileName = fileName;

            // INIファイルをコンバート
            ConvertSjisToUTF8();

            // INIファイルを読み込む
            LoadINI();
        }

        /// <summary>
        /// 取得
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public string ReadValue(string section, string key, string value = "")
        {
            try
            {
                // Section names are stored with brackets, so "Main" is looked up as "[Main]". Both
                // sides are uppercased, so a stored "[main]" matches too.
                var secName = "[" + section + "]";
                // If the list holds names that differ only in case, the earlier one wins.
                var sec = SecInfoList.Where(x => x.Name.ToUpper() == secName.ToUpper()).FirstOrDefault();
                if (sec == null)
                {
                    return value;
                }

                // FirstOrDefault on a dictionary yields a KeyValuePair struct, never null. When no
                // key matches, its Key is null, which the next check detects.
                var item = sec.Items.Where(x => x.Key.ToUpper() == key.ToUpper()).FirstOrDefault();
                // A key stored as empty text is treated as absent as well, so the caller's default
                // comes back.
                if (item.Key == null || item.Key == "")
                {
                    return value;
                }

                return sec == null ? "" : item.Value;
            }
            catch (Exception ex)
            {
                // Any exception is logged and the default returned, so callers never see a throw.
                Logger.LogWrite(Logger.__FILE__, Logger.__LINE__, "ReadValue() error {0}", ex.Message);
                return value;
            }
        }

        /// <summary>
        /// 取得(bool)
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool ReadBoolValue(string section, string key, bool value = true, bool flash = false)
        {
            // The default is passed as its own string form, "True" or "False", which the uppercase
            // comparison accepts, so a missing key yields the default. Any stored text other than
            // true in some casing reads as false, for example "1" or "yes".
            string str = ReadValue(section, key, value.ToString());

            return str.ToUpper() == "TRUE";
        }

        /// <summary>
        /// 取得(int)
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public int ReadIntValue(string section, string key, int value = 0, bool flash = false)
        {
            int ret = value;
            // When the key is missing, the default makes a round trip through text: 5 becomes "5"
            // and parses back to 5.
            string str = ReadValue(section, key, value.ToString());
            // A failed parse gives the default, so "abc" reads as 5 when value is 5.
            if (!int.TryParse(str, out ret)) ret = value;

            return ret;
        }

        /// <summary>
        /// 取得(double)
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public double ReadDoubleValue(string section, string key, double value = 0, bool flash = false)
        {
            double ret = value;
            string str = ReadValue(section, key, value.ToString());
            // As in ReadIntValue, an unparsable string gives the default; parsing uses the
            // current culture, matching WriteDoubleValue.
            if (!double.TryParse(str, out ret)) ret = value;

            return ret;
        }

        /// <summary>
        /// 取得(HEX)
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public int ReadHexValue(string section, string key, int value = 0, bool flash = false)
        {
            // ret keeps the default until the hex conversion succeeds, so the catch below returns
            // the default for unparsable text.
            int ret = value;
            try
            {
                var secName = "[" + section + "]";
                var sec = SecInfoList.Where(x => x.Name.ToUpper() == secName.ToUpper()).FirstOrDefault();
                if (sec == null)
                {
                    return value;
                }

                var item = sec.Items.Where(x => x.Key.ToUpper() == key.ToUpper()).FirstOrDefault();
                if (item.Key == null || item.Key == "")
                {
                    return value;
                }

                // Parses base 16, so "1F" gives 31. Convert.ToInt32 with base 16 also accepts a 0x
                // prefix and reads the value as two's complement, so "FFFFFFFF" gives -1. Text
                // that is not hex throws and lands in the catch.
                ret = Convert.ToInt32(item.Value, 16);

                return ret;
            }
            catch (Exception ex)
            {
                Logger.LogWrite(Logger.__FILE__, Logger.__LINE__, "ReadHexValue() error {0}", ex.Message);
                return ret;
            }
        }

        /// <summary>
        /// 書き込み
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool WriteValue(string section, string key, string value, bool flash = false)
        {
            try
            {
                var secName = "[" + section + "]";
                var sec = SecInfoList.Where(x => x.Name.ToUpper() == secName.ToUpper()).FirstOrDefault();
                if (sec == null)
                {
                    AddSection(section);
                    // AddSection appends to the end of the list, so the last element is the
                    // section just created.
                    sec = SecInfoList[SecInfoList.Count - 1];
                }

                var item = sec.Items.Where(x => x.Key.ToUpper() == key.ToUpper()).FirstOrDefault();
                // Unlike ReadValue, only a null Key means missing here, so a key stored as empty
                // text is updated in place.
                if (item.Key == null)
                {
                    AddKey(section, key);
                    // After AddKey the key exists (an empty key too), so this recursive call takes
                    // the update branch; if AddKey failed silently, the recursion would not end.
                    WriteValue(section, key, value, flash);
                }
                else
                {
                    // Indexing with the stored key rather than the caller's keeps the original
                    // spelling. Writing "PORT" over an existing "Port" leaves the name "Port".
                    sec.Items[item.Key] = value;
                }

                // With flash set, the whole file is rewritten on each call. The recursive call
                // above has already saved once when it ran with flash.
                if (flash) SaveINI();
            }
            catch (Exception ex)
            {
                Logger.LogWrite(Logger.__FILE__, Logger.__LINE__, "WriteValue() error {0}", ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 書き込み(bool)
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool WriteBoolValue(string section, string key, bool value, bool flash = false)
        {
            // Writes lowercase text. ReadBoolValue's case-insensitive comparison reads it back.
            return WriteValue(section, key, value ? "true" : "false", flash);
        }

        /// <summary>
        /// 書き込み(int)
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool WriteIntValue(string section, string key, int value, bool flash = false)
        {
            return WriteValue(section, key, value.ToString(), flash);
        }

        /// <summary>
        /// 書き込み(double)
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool WriteDoubleValue(string section, string key, double value, bool flash = false)
        {
            // ToString uses the current culture, so 1.5 is written as "1,5" where a comma is the
            // decimal separator. ReadDoubleValue parses with the same culture.
            return WriteValue(section, key, value.ToString(), flash);
        }

        /// <summary>
        /// 書き込み(HEX)
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool WriteHexValue(string section, string key, int value, bool flash = false)
        {
            // {0:X} gives uppercase hex without a prefix: 255 becomes "FF", and -1 becomes
            // "FFFFFFFF", which ReadHexValue turns back into -1.
            return WriteValue(section, key, string.Format("{0:X}", value), flash);
        }

        /// <summary>
        /// セクションの追加
        /// </summary>
        /// <param name="section"></param>
        public void AddSection(string section, bool flash = false)
        {
            try
            {
                var secName = "[" + section + "]";
                var sec = SecInfoList.Where(x => x.Name.ToUpper() == secName.ToUpper()).FirstOrDefault();
                // Adding a name that already exists, in any casing, does nothing.
                if (sec != null)
                {
                    return;
                }

                var newSec = new SectionInfo();
                newSec.Name = secName;
                // New sections go to the end of the list, which WriteValue and AddKey rely on when
                // they take the last element.
                SecInfoList.Add(newSec);

                if (flash) SaveINI();
            }
            catch (Exception ex)
            {
                Logger.LogWrite(Logger.__FILE__, Logger.__LINE__, "AddSection() error {0}", ex.Message);
            }
        }

        /// <summary>
        /// 次の空きキー番号を取得
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public int GetNextKeyNumber(string section, string key)
        {
            var ret = 0;
            try
            {
                var secName = "[" + section + "]";
                var sec = SecInfoList.Where(x => x.Name.ToUpper() == secName.ToUpper()).FirstOrDefault();
                if (sec == null)
                {
                    return ret;
                }

                var item = sec.Items.Where(x => x.Key.ToUpper() == key.ToUpper()).FirstOrDefault();
                // Returns the section's current key count when the given key exists, else 0. For a
                // section holding "Item0" and "Item1", asking about "Item0" gives 2.
                if (item.Key != null)
                    ret = sec.Items.Count;
                return ret;
            }
            catch (Exception ex)
            {
                Logger.LogWrite(Logger.__FILE__, Logger.__LINE__, "GetNextKeyNumber() error {0}", ex.Message);
            }

            return ret;
        }

        /// <summary>
        /// キーの追加
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        public void AddKey(string section, string key, bool flash = false)
        {
            try
            {
                var secName = "[" + section + "]";
                var sec = SecInfoList.Where(x => x.Name.ToUpper() == secName.ToUpper()).FirstOrDefault();
                if (sec == null)
                {
                    AddSection(section);
                    // Same reasoning as in WriteValue: the new section is the last one in the
                    // list.
                    sec = SecInfoList[SecInfoList.Count - 1];
                }
                else
                {
                    // The duplicate check is needed only for an existing section, because a new
                    // section has no keys.
                    var itm = sec.Items.Where(x => x.Key.ToUpper() == key.ToUpper()).FirstOrDefault();
                    if (itm.Key != null)
                        return;
                }

                // Dictionary.Add throws on an exact duplicate, but the case-insensitive check
                // above has already returned in that case. The new key starts with empty text.
                sec.Items.Add(key, "");

                if (flash) SaveINI();
            }
            catch (Exception ex)
            {
                Logger.LogWrite(Logger.__FILE__, Logger.__LINE__, "AddKey() error {0}", ex.Message);
            }
        }

        /// <summary>
        /// セクション削除
        /// </summary>
        /// <param name="section"></param>
        public void DeleteSection(string section, bool flash = false)
        {
            try
            {
                var secName = "[" + section + "]";
                var sec = SecInfoList.Where(x => x.Name.ToUpper() == secName.ToUpper()).FirstOrDefault();
                if (sec == null)
                {
                    return;
                }
                // Removes the first section that matches in any casing, together with all its
                // keys.
                SecInfoList.Remove(sec);

                if (flash) SaveINI();
            }
            catch (Exception ex)
            {
                Logger.LogWrite(Logger.__FILE__, Logger.__LINE__, "DeleteSection() error {0}", ex.Message);
            }
        }

        /// <summary>
        /// キー削除
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        public void DeleteKey(string section, string key, bool flash = false)
        {
            try
            {
                var secName = "[" + section + "]";
                var sec = SecInfoList.Where(x => x.Name.ToUpper() == secName.ToUpper()).FirstOrDefault();
                if (sec == null)
                {
                    return;
                }

                var item = sec.Items.Where(x => x.Key.ToUpper() == key.ToUpper()).FirstOrDefault();
                if (item.Key == null)
                {
                    return;
                }
                // Removal uses the stored spelling found above, because the dictionary itself
                // compares keys exactly.
                sec.Items.Remove(item.Key);

                if (flash) SaveINI();
            }
            catch (Exception ex)
            {
                Logger.LogWrite(Logger.__FILE__, Logger.__LINE__, "DeleteKey() error {0}", ex.Message);
            }
        }

        /// <summary>
        /// セクション名を変更する
        /// </summary>
        /// <param name="oldSection"></param>
        /// <param name="newSection"></param>
        /// <returns></returns>
        public bool ModifySectionName(string oldSection, string newSection, bool flash = false)
        {
            try
            {
                var oldSecName = "[" + oldSection + "]";
                // The new name gets brackets like every stored name. It is not compared with
                // existing section names.
                newSection = "[" + newSection + "]";
                var sec = SecInfoList.Where(x => x.Name.ToUpper() == oldSecName.ToUpper()).FirstOrDefault();
                if (sec == null)
                {
                    return false;
                }
                // The section keeps its place in the list and all its keys.
                sec.Name = newSection;

                if (flash) SaveINI();

                return true;
            }
            catch (Exception ex)
            {
                Logger.LogWrite(Logger.__FILE__, Logger.__LINE__, "ModifySectionName() error {0}", ex.Message);
                return false;
            }
        }

        /// <summary>
        /// キー名を変更する
        /// </summary>
        /// <param name="section"></param>
        /// <param name="oldKey"></param>
        /// <param name="newKey"></param>
        public void ModifyKeyName(string section, string oldKey, string newKey, bool flash = false)
        {
            try
            {

                var SecName = "[" + section + "]";
                var sec = SecInfoList.Where(x => x.Name.ToUpper() == SecName.ToUpper()).FirstOrDefault();
                if (sec == null)
                {
                    return;
                }

                var oldItem = sec.Items.Where(x => x.Key.ToUpper() == oldKey.ToUpper()).FirstOrDefault();
                if (oldItem.Key == null || oldItem.Key == "")
                {
                    return;
                }

                // The value is copied out before DeleteKey removes the entry.
                var oldValue = oldItem.Value;

                DeleteKey(section, oldKey);
                // WriteValue adds the key back under the new name with the old value. Neither call
                // is given flash, so saving happens at most once, below.
                WriteValue(section, newKey, oldValue);

                if (flash) SaveINI();
            }
            catch (Exception ex)
            {
                Logger.LogWrite(Logger.__FILE__, Logger.__LINE__, "ModifyKeyName() error {0}", ex.Message);
            }
        }

        /// <summary>
        /// iniファイルを読み込む
        /// </summary>
        public void LoadINI()
        {
            try
            {
                // A missing file is created empty, so the read below succeeds and a later save has
                // a target.
                if (!File.Exists(iniFileName)) File.Create(iniFileName).Close();

                // 再読込みでセクションが重複しないよう、読み直す前に空にする
                SecInfoList.Clear();
                // Reset on each load, so a successful reload lifts a block left by an earlier
                // failure.
                isLoadError = false;
                // isDup stays set until the next new header, so every key line under a repeated
                // header is dropped.
                bool isDup = false;
                // Headers seen so far are compared by exact line text, so "[A]" and "[a]" both
                // become separate sections.
                var secList = new List<string>();

                FileStream fstr = File.OpenRead(iniFileName);
                StreamReader sr = new StreamReader(fstr, Encoding.UTF8);
                string text = sr.ReadToEnd();
                sr.Close();

                // CRLF is folded first so that each Windows line break gives one split and not an
                // extra empty line. A lone CR or LF also ends a line.
                string tmpText = text.Replace(CRLF, "\n");
                // 分割。
                var tmpLines = tmpText.Split('\n', '\r');

                // Null until the first header, so key lines before any section are ignored.
                SectionInfo sec = null;

                foreach (string tmpLine in tmpLines)
                {
                    //セクションがあったら
                    if (tmpLine.StartsWith("["))
                    {
                        //重複したセクションはフラグを立てて、無視。
                        if (secList.Contains(tmpLine))
                        {
                            isDup = true;
                        }
                        else
                        {
                            //Secの格納用Listに登録
                            isDup = false;
                            secList.Add(tmpLine);

                            //Listに追加
                            sec = new SectionInfo();
                            // The whole line becomes the name, brackets included, which matches
                            // the "[" + name + "]" form that lookups build. Any text after "]"
                            // stays in the name.
                            sec.Name = tmpLine;
                            SecInfoList.Add(sec);
                        }
                    }
                    else if (sec != null && !isDup)
                    {
                        //キーが存在すれば
                        int assignPos = tmpLine.IndexOf('=');

                        //イコールが１つ以上
                        if (assignPos < 0)
                        {
                            continue;
                        }

                        // Splits at the first '=' without trimming: "a=b=c" gives key "a" and
                        // value "b=c", and "a = b" gives key "a " and value " b".
                        string key = tmpLine.Substring(0, assignPos);
                        string value = tmpLine.Substring(assignPos + 1);

                        // The first occurrence of a key, compared in any casing, wins and later
                        // repeats are dropped. This also keeps Dictionary.Add from throwing.
                        if (sec.Items.Where(x => x.Key.ToUpper() == key.ToUpper()).FirstOrDefault().Key == null)
                            sec.Items.Add(key, value);
                    }
                }
            }
            catch (Exception ex)
            {
                // 読めなかったファイルを空の内容で上書きしないよう、保存を止める
                isLoadError = true;
                // Sections and keys parsed before the failure stay in the list.
                Logger.LogWrite(Logger.__FILE__, Logger.__LINE__, "LoadINI() error {0}", ex.Message);
            }
        }

        /// <summary>
        /// iniファイルに情報を保存する
        /// </summary>
        public bool SaveINI()
        {
            int i = 0;
            // Returns false without touching the file when the last load failed.
            if (isLoadError) return false;

            try
            {
                var str = "";

                //iniファイルの情報が入っているクラス
                foreach (SectionInfo sec in SecInfoList)
                {
                    // Names added through this class always start with "[". The list is public,
                    // though, and a section whose name lacks the bracket has its keys written
                    // without a header, so on reload they join the previous section.
                    if (sec.Name.StartsWith("["))
                    {
                        str += sec.Name + CRLF;
                    }

                    var j = 0;
                    foreach (var item in sec.Items)
                    {
                        // Keys with empty names are not written.
                        if (item.Key == null || item.Key == "")
                        {
                            continue;
                        }

                        str += item.Key + "=";

                        str += item.Value;

                        str += CRLF;
                        j++;
                    }
                    i++;
                }

                //書き込む
                StreamWriter sw = new StreamWriter(iniFileName, false, Encoding.UTF8);
                sw.Write(str);
                sw.Close();
            }
            catch (Exception ex)
            {
                Logger.LogWrite(Logger.__FILE__, Logger.__LINE__, "SaveINI() error {0}", ex.Message);
                return false;
            }

            return true;
        }
        /// <summary>
        /// ファイルのSJISからUTF-8に修正
        /// </summary>
        private void ConvertSjisToUTF8()
        {
            try
            {

                //iniファイルがあるか
                if (!File.Exists(iniFileName))
                    return;

                // Code page 932 is the Windows Japanese Shift_JIS encoding.
                Encoding sjisEnc = Encoding.GetEncoding(932);
                Encoding utf8 = Encoding.UTF8;
                byte[] srcBytes = File.ReadAllBytes(iniFileName);
                // Decoding and then re-encoding gives back the same bytes only when the decoder
                // found nothing it had to replace.
                byte[] sjisBytes = sjisEnc.GetBytes(sjisEnc.GetString(srcBytes));
                // Together with the Shift_JIS test, the file is converted only when it is valid
                // Shift_JIS but not valid UTF-8. Plain ASCII passes both tests and is left as it
                // is.
                byte[] utf8Bytes = utf8.GetBytes(utf8.GetString(srcBytes));

                //SJISで開けるか
                if (srcBytes.SequenceEqual(sjisBytes) && !srcBytes.SequenceEqual(utf8Bytes))
                {
                    //UTF-8に変換して保存
                    File.WriteAllText(iniFileName, sjisEnc.GetString(srcBytes), utf8);
                }
            }
            catch (Exception ex)
            {
                Logger.LogWrite(Logger.__FILE__, Logger.__LINE__, "ConvertSjisToUTF8() error {0}", ex.Message);
            }
        }
    }
}
