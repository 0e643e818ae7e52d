using System;
using System.Collections.Generic;
using System.Linq;
using NorvoLix.Misc;

namespace NorvoLix.Model
{
    /// <summary>
    /// 规整名称MP4--SRT: rows with the same three titles belong together; in such a group the srt
    /// subtitle takes the file name of the mp4 video, and the video is marked as having a subtitle.
    /// </summary>
    public class NameStandard
    {
        public static string idStr = "id";
        public static string titleStr = "title";
        public static string sectitleStr = "sectitle";
        public static string paratitleStr = "paratitle";
        public static string doctypeStr = "doctype";
        public static string filenameStr = "filename";
        public static string subtitleStr = "subtitle";

        /// <summary>
        /// Gets the ids of the rows to mark; null clears every mark.
        /// </summary>
        public Action<List<string>> idColorCallback;

        private List<ThreeName> list;

        public NameStandard(List<ThreeName> list)
        {
            this.list = list;
        }

        /// <summary>
        /// Returns the changed copies: a subtitle with its new file name (subtitle 0), a video with
        /// subtitle 1. A group with subtitles but no video, or with more than one video or subtitle,
        /// is named in the message, its rows are marked, and nothing is returned.
        /// </summary>
        public List<ThreeName> GetAltering(out string message)
        {
            idColorCallback?.Invoke(null);
            List<ThreeName> altering = new List<ThreeName>();
            List<ThreeName> problems = new List<ThreeName>();
            foreach (var group in list.GroupBy(t => new { t.title, t.sectitle, t.paratitle }))
            {
                var videos = group.Where(t => t.filename.ToLower().EndsWith(".mp4")).ToList();
                var subtitles = group.Where(t => t.filename.ToLower().EndsWith(".srt") || t.doctype == "SU").ToList();
                if ((subtitles.Count > 0 && videos.Count == 0) || videos.Count > 1 || subtitles.Count > 1)
                {
                    problems.AddRange(group);
                }
                else if (subtitles.Count == 1)
                {
                    ThreeName video = videos[0], srt = subtitles[0];
                    string name = FileName.ChangeFileExtName(video.filename, "srt");
                    if (srt.filename != name) altering.Add(Copy(srt, name, 0));
                    if (video.subtitle != 1) altering.Add(Copy(video, video.filename, 1));
                }
            }
            message = string.Join("\r\n", problems.Select(t => string.Format("第{0}行 {1} / {2} / {3}", t.rowIndex + 1, t.title, t.sectitle, t.paratitle)));
            if (problems.Count > 0)
            {
                message = "以下记录的视频与字幕对应不上:\r\n" + message;
                idColorCallback?.Invoke(problems.Select(t => t.id.ToString()).ToList());
                return new List<ThreeName>();
            }
            return altering;
        }

        private static ThreeName Copy(ThreeName t, string filename, int subtitle)
        {
            return new ThreeName() { id = t.id, title = t.title, sectitle = t.sectitle, paratitle = t.paratitle, doctype = t.doctype, filename = filename, subtitle = subtitle, rowIndex = t.rowIndex };
        }
    }
}
