namespace NorvoLix.Model
{
    /// <summary>
    /// The three titles of a list row, with what NameStandard needs to tie a subtitle to its video.
    /// </summary>
    public class ThreeName
    {
        public int id { get; set; }
        public string title { get; set; }
        public string sectitle { get; set; }
        public string paratitle { get; set; }
        public string doctype { get; set; }
        public string filename { get; set; }
        public int subtitle { get; set; }
        /// <summary>
        /// 列表中的行号(从0开始)
        /// </summary>
        public int rowIndex { get; set; }
    }
}
