// Stand-in for the host program's plug-in SDK MediaResCommon: the helper functions the plug-ins
// call (version file, file types from a link or from the web).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;

namespace MediaResCommon.Fun
{
    public class Version
    {
        /// <summary>The file's first line, trimmed; "" when there is no file.</summary>
        public static string GetVersion(string file)
        {
            if (!File.Exists(file)) return "";
            return (File.ReadLines(file).FirstOrDefault() ?? "").Trim();
        }
    }

    public class FileType
    {
        static readonly Dictionary<string, string> kinds = new Dictionary<string, string>();

        static readonly Dictionary<string, string> contentTypes = new Dictionary<string, string>
        {
            { "application/pdf", "pdf" }, { "application/msword", "doc" },
            { "application/vnd.openxmlformats-officedocument.wordprocessingml.document", "docx" },
            { "application/vnd.ms-powerpoint", "ppt" },
            { "application/vnd.openxmlformats-officedocument.presentationml.presentation", "pptx" },
            { "application/vnd.ms-excel", "xls" },
            { "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", "xlsx" },
            { "application/rtf", "rtf" }, { "text/plain", "txt" }, { "image/jpeg", "jpg" }, { "image/png", "png" },
            { "image/tiff", "tif" }, { "image/bmp", "bmp" }, { "image/gif", "gif" }, { "application/zip", "zip" },
            { "application/x-rar-compressed", "rar" }, { "application/x-tar", "tar" }, { "application/gzip", "gz" },
            { "audio/mpeg", "mp3" }, { "video/mp4", "mp4" }, { "video/x-flv", "flv" },
            { "application/x-shockwave-flash", "swf" }, { "application/x-subrip", "srt" },
        };

        static FileType()
        {
            foreach (var kind in new[] { "视频:mp4 flv swf", "音频:mp3", "图片:jpg png tif bmp gif",
                "文档:pdf doc docx ppt pptx xls xlsx rtf txt", "压缩包:zip rar tar tgz gz", "字幕:srt" })
            {
                string[] parts = kind.Split(':');
                foreach (var ext in parts[1].Split(' ')) kinds[ext] = parts[0];
            }
        }

        /// <summary>
        /// The lower-case extension of the link's path (query and fragment left out) when it is a
        /// known type, else "".
        /// </summary>
        public static string GuessFileTypeFromLink(string link)
        {
            if (string.IsNullOrEmpty(link)) return "";
            string path = link.Split('?', '#')[0];
            string name = path.Substring(path.LastIndexOf('/') + 1);
            int dot = name.LastIndexOf('.');
            string ext = dot < 0 ? "" : name.Substring(dot + 1).ToLower();
            return kinds.ContainsKey(ext) ? ext : "";
        }

        /// <summary>The kind's label, such as 视频 for mp4; an unknown ext comes back as given.</summary>
        public static string TranslateFileType(string ext)
        {
            return ext != null && kinds.TryGetValue(ext.ToLower(), out string kind) ? kind : ext;
        }

        /// <summary>
        /// One request to the link with the cookie and user agent: the known extension of the file
        /// name in Content-Disposition, else the one its Content-Type names; "" when the request
        /// fails or nothing known comes back.
        /// </summary>
        public static string GuessFileTypeFromWeb(string link, string cookie, string userAgent)
        {
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(link);
                if (!string.IsNullOrEmpty(cookie)) request.Headers[HttpRequestHeader.Cookie] = cookie;
                if (!string.IsNullOrEmpty(userAgent)) request.UserAgent = userAgent;
                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    Match m = Regex.Match(response.Headers["Content-Disposition"] ?? "", @"filename\*?=(?:[\w-]+'[\w-]*')?""?([^"";]+)");
                    string ext = m.Success ? GuessFileTypeFromLink(Uri.UnescapeDataString(m.Groups[1].Value.Trim())) : "";
                    string type = (response.ContentType ?? "").Split(';')[0].Trim().ToLower();
                    return ext != "" ? ext : contentTypes.TryGetValue(type, out string byType) ? byType : "";
                }
            }
            catch (Exception)
            {
                return "";
            }
        }
    }
}
