using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.Model;

namespace SY.DAL_SQL
{
    /// <summary>
    /// 学科 sy_course（新版，同旧版 sy_courseDAO）
    /// </summary>
    public class SyCourseDAO
    {
        /// <summary>
        /// 插入一个学科
        /// </summary>
        public TransitInfo InsCourse(string strCoursename, string strCoursecode, string strCategories, string strCategories0)
        {
            return SyDb.Execute("SyCourseDAO.cs InsCourse", "插入学科异常。",
                "INSERT INTO sy_course (coursename,coursecode,categories,categories0) VALUES (@coursename,@coursecode,@categories,@categories0)",
                "@coursename", strCoursename, "@coursecode", strCoursecode, "@categories", strCategories, "@categories0", strCategories0);
        }

        /// <summary>
        /// 某大类（常规/社团）的学科，按编码
        /// </summary>
        public DataSetInfo SelectCourse(string strCategories0)
        {
            return SyDb.Query("SyCourseDAO.cs SelectCourse", "查询学科异常。",
                "select * from [sy_course] where categories0=@categories0 order by coursecode", "@categories0", strCategories0);
        }

        /// <summary>
        /// 按编码查询学科
        /// </summary>
        public DataSetInfo SelectCode(string strCoursecode)
        {
            return SyDb.Query("SyCourseDAO.cs SelectCode", "查询学科异常。",
                "select * from [sy_course] where coursecode=@coursecode order by coursecode", "@coursecode", strCoursecode);
        }

        /// <summary>
        /// 其他学科（id 不同）已用此名称时 StrException 为“已经存在此学科。”
        /// </summary>
        public TransitInfo SelectConnCourse(string strCourse, string strId)
        {
            return SyDb.Exist("SyCourseDAO.cs SelectConnCourse", "已经存在此学科。",
                "select count(*) from sy_course where coursename=@coursename AND id!=@id", "@coursename", strCourse, "@id", strId);
        }

        /// <summary>
        /// 删除学科
        /// </summary>
        public TransitInfo DelCourse(string strId)
        {
            return SyDb.Execute("SyCourseDAO.cs DelCourse", "删除学科异常。", "DELETE sy_course where id=@id", "@id", strId);
        }

        /// <summary>
        /// 修改学科名称
        /// </summary>
        public TransitInfo UpdateCourse(string strId, string strCourse)
        {
            return SyDb.Execute("SyCourseDAO.cs UpdateCourse", "修改学科异常。",
                "UPDATE sy_course SET coursename=@coursename where id=@id", "@coursename", strCourse, "@id", strId);
        }
    }
}
