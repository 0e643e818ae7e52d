/*
 * Replaces a file name's extension, keeping everything before the last dot.
 */
using System;

namespace NorvoLix.Misc
{
    public class FileName
    {
        public static string ChangeFileExtName(string name, string ext)
        {
            int dot = name.LastIndexOf(".");
            // With no dot the whole name is kept, so "readme" with "txt" becomes "readme.txt", and
            // "a.b.txt" with "pdf" becomes "a.b.pdf".
            string namex = dot < 0 ? name : name.Substring(0, dot);

            return string.Format("{0}.{1}", namex, ext);
        }
    }
}
