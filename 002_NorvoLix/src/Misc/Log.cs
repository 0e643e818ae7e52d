/*
 * Appends timestamped lines to log.txt in the application's base directory, opening and closing
 * the file on every call.
 */
using System;
using System.IO;

namespace NorvoLix.Misc
{
    /// <summary>
    /// 日志类，用于记录备份过程
    /// </summary>
    public class Log
    {
        public static void Write(string s)  // 记录日志
        {
            //不管文件是否存在，就执行这句话即可，文件不存在时自动创建，存在时追加
            sw = new StreamWriter(AppDomain.CurrentDomain.BaseDirectory + "\\log.txt", true);
            // Each line is the local time, a tab, then the message.
            sw.WriteLine(string.Format("{0}\t{1}", DateTime.Now.ToString(), s ));
            sw.Flush();
            sw.Close();
        }

        private static StreamWriter sw = null;
    }
}
