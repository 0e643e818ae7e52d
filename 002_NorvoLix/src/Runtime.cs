namespace NorvoLix
{
    /// <summary>
    /// Process-wide state shared as static fields. The setters in IxneRenCatcher write it and the
    /// database and menu code read it.
    /// </summary>
    public class Runtime
    {
        public Runtime()
        {

        }
        /// <summary>
        /// 父Ro
        /// </summary>
        public static object ParentId = "";
        /// <summary>
        /// sn
        /// </summary>
        public static int sn = 0;
        /// <summary>
        /// 当前登录用户
        /// </summary>
        public static MediaResCommon.Model.GDUser user = null;
        
        /// <summary>
        /// Cookie and UserAgent are filled by SetCookieUserAgent for fetching resources through a
        /// browser. Both start empty.
        /// </summary>
        public static string Cookie = "";

        public static string UserAgent = "";
        /// <summary>
        /// 工作目录
        /// </summary>
        public static string WorkPath = "";

        /// <summary>
        /// 运行模式(开发模式 test 生产模式 production)
        /// </summary>
        public static string mode = "production";
    }
}
