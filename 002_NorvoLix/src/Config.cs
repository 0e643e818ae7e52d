namespace NorvoLix
{
    /// <summary>
    /// Every member is a public static field, so changing one at runtime changes the field names
    /// the host gets from every getter in IxneRenCatcher.
    /// </summary>
    public class Config
    {
        public Config()
        {

        }
        /// <summary>
        /// 返回程序名称
        /// </summary>
        /// <returns></returns>
        public static string Name = "IxneRenResCatcher";
        /// <summary>
        /// 返回程序中文名称
        /// </summary>
        /// <returns></returns>
        public static string NameCn = "MeTeL资源";

        /// <summary>
        /// The record key "id" is different from the primary key "gui" below; GetRecordPkName
        /// returns this one and GetPrimaryName returns the other.
        /// </summary>
        public static string RecordIdField = "id";
        /// <summary>
        /// 返回数据表主键名称,你可以在实例化之初就初始化这个变量
        /// </summary>
        /// <returns></returns>
        public static string PrimaryField = "gui";
        /// <summary>
        /// 资源表名称
        /// </summary>
        public static string TableName = "resource";
        /// <summary>
        /// 验证重复字段
        /// </summary>
        public static string ValidDuplicateField = "sourcemd5";
        /// <summary>
        /// 父字段
        /// </summary>
        public static string ParentIdField = "rno";
        /// <summary>
        /// 参考页字段
        /// </summary>
        public static string RefPageField = "refpage";
        /// <summary>
        /// 文件原始地址
        /// </summary>
        public static string SourceField = "source";
        /// <summary>
        /// 标题字段名
        /// </summary>
        public static string TitleField = "title";

        /// <summary>
        ///状态字段
        /// </summary>
        public static string StatusField = "_status";
        /// <summary>
        /// 不可编辑字段
        /// </summary>
        public static string NoEditFields = "cb_time,cb_user,edit_user,edit_time";
    }
}
