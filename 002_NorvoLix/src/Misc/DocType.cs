namespace NorvoLix.Misc
{
    /// <summary>
    /// 文献类型: a two-letter code and its Chinese label.
    /// </summary>
    public class DocType
    {
        public string code;
        public string name;

        public DocType(string code, string name)
        {
            this.code = code;
            this.name = name;
        }
    }
}
