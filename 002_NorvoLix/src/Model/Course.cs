using System.Data;

namespace NorvoLix.Model
{
    /// <summary>
    /// 课程, a row of the course table: its main resource type and count.
    /// </summary>
    public class Course
    {
        public string rno { get; set; }
        public string mainrestype { get; set; }
        public int mainrescount { get; set; }

        public Course(DataRow dr)
        {
            Guodao.Database.ORM.Row2Entity(dr, this);
        }
    }
}
