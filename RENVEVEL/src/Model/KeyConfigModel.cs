/*
 * Turns the key settings stored in a ConfigCommonData into text through the keyCodeName lookup,
 * and exposes the results as editable strings.
 */
namespace RENVEVEL.Model
{
    //テキストを数字に変換用
    class KeyConfigModel
    {
        private string keyMini;
        private string keyRes;
        private string keyAlmStop;
        private string keyConfig;
        private string keyLock;
        /// <summary>
        /// Each model creates its own lookup instance and exposes it through CodeName, so callers
        /// can use the same table.
        /// </summary>
        keyCodeName codeName = new keyCodeName();

        public KeyConfigModel(ConfigCommonData commonData)
        {
            // The five keys are each looked up in codeName.Dic, using the stored value as the
            // index. KeyStamp and KeyQuickTimer are not filled here and stay null until they are
            // assigned.
            keyMini = codeName.Dic[commonData.KeyMini];
            keyRes = codeName.Dic[commonData.KeyRes];
            keyAlmStop = codeName.Dic[commonData.KeyAlmStop];
            keyConfig = codeName.Dic[commonData.KeyConfig];
            keyLock = codeName.Dic[commonData.KeyLock];
        }

        
        /*  ↓■■■ Property ■■■ ↓ */
        public keyCodeName CodeName
        {
            get { return codeName; }
        }

        public string KeyMini
        {
            get { return keyMini; }
            set { keyMini = value; }
        }
        public string KeyRes
        {
            get { return keyRes; }
            set { keyRes = value; }
        }
        public string KeyAlmStop
        {
            get { return keyAlmStop; }
            set { keyAlmStop = value; }
        }
        public string KeyConfig
        {
            get { return keyConfig; }
            set { keyConfig = value; }
        }
        public string KeyLock
        {
            get { return keyLock; }
            set { keyLock = value; }
        }
        public string KeyStamp { get; set; }

        public string KeyQuickTimer { get; set; }

    }
}
