/*
 * Holds three shared lists of document types, each entry built from a two-letter code and a
 * Chinese label. Callers read the lists through the static fields without creating an instance.
 */
using System.Collections.Generic;

namespace NorvoLix.Misc
{
    public class DocTypeGroup
    {
        /// <summary>
        /// Seven entries. No code repeats within or across the three lists.
        /// </summary>
        public static List<DocType> Group1 = new List<DocType>
        {
            new DocType("CV", "教师简历"),
            new DocType("TB", "教考教材"),
            new DocType("SY", "教学大纲"),
            new DocType("CI", "课程介绍"),
            new DocType("SC", "课程表"),
            new DocType("BL", "教学博客"),
            new DocType("AM", "课程须知"),
        };

        /// <summary>
        /// Fifteen entries, ending with OT. Iterating follows this written order.
        /// </summary>
        public static List<DocType> Group2 = new List<DocType>
        {
            new DocType("CW", "教学课件"),
            new DocType("LN", "讲义"),
            new DocType("AG", "作业"),
            new DocType("FR", "延伸阅读"),
            new DocType("PJ", "教学案例"),
            new DocType("ES", "试卷与答案"),
            new DocType("PA", "阅读材料"),
            new DocType("PI", "教学图片"),
            new DocType("EX", "实践实验"),
            new DocType("QS", "问题习题例题 作业"),
            new DocType("AU", "教学音频"),
            new DocType("KV", "课件视频(短)"),
            new DocType("VI", "教学视频(长)"),
            new DocType("EE", "练习"),
            new DocType("OT", "其他"),
        };

        /// <summary>
        /// Fourteen entries. Each field is one shared list instance, so any change made through it
        /// is seen by every reader.
        /// </summary>
        public static List<DocType> Group3 = new List<DocType>
        {
            new DocType("RE", "复习实验材料"),
            new DocType("SP", "例题"),
            new DocType("SM", "专题研讨会"),
            new DocType("CR", "合成资源"),
            new DocType("DO", "下载包"),
            new DocType("MA", "写绘型手稿"),
            new DocType("TE", "名称术语"),
            new DocType("SU", "字幕"),
            new DocType("TR", "视频脚本"),
            new DocType("ZQ", "教学视频带有内嵌字幕"),
            new DocType("ZD", "幕学视频带有双语外挂字幕"),
            new DocType("SH", "主干资源外视频"),
            new DocType("YP", "主干资源外音频"),
            new DocType("TP", "图片格式"),
        };
    }
}
