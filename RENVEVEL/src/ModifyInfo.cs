/*
 * Carries an integer page and a string key as settable data.
 */
namespace RENVEVEL
{
    public class ModifyInfo
    {
        public int Page { get; set; }
        /// <summary>
        /// Defaults to empty rather than null.
        /// </summary>
        public string Key { get; set; } = "";
    }
}
