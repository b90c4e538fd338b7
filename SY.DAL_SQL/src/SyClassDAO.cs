using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.Model;

namespace SY.DAL_SQL
{
    /// <summary>
    /// 年级班级安排 sy_class（新版，同旧版 sy_classDAO）
    /// </summary>
    public class SyClassDAO
    {
        /// <summary>
        /// 某学期该年级已有班级安排时 StrException 为“已经添加。”
        /// </summary>
        public TransitInfo SelectConn(string strGrade, string strSemestername)
        {
            return SyDb.Exist("SyClassDAO.cs SelectConn", "已经添加。",
                "select count(*) from sy_class where grade=@grade AND semestername=@semestername", "@grade", strGrade, "@semestername", strSemestername);
        }

        /// <summary>
        /// 插入一个年级的班级（classname 为“、”分隔的班级）
        /// </summary>
        public TransitInfo InsClass(int nPaixu, string strGrade, string strClassname, string strSemestername)
        {
            return SyDb.Execute("SyClassDAO.cs InsClass", "插入班级异常。",
                "INSERT INTO sy_class (paixu,grade,classname,semestername) VALUES (@paixu,@grade,@classname,@semestername)",
                "@paixu", nPaixu, "@grade", strGrade, "@classname", strClassname, "@semestername", strSemestername);
        }

        /// <summary>
        /// 某学期某年级的班级
        /// </summary>
        public DataSetInfo SelectClass(string strSemester, string strGrade)
        {
            return SyDb.Query("SyClassDAO.cs SelectClass", "查询班级异常。",
                "select * from [sy_class] where semestername=@semestername AND grade=@grade", "@semestername", strSemester, "@grade", strGrade);
        }

        /// <summary>
        /// 某学期的全部年级班级，按 paixu
        /// </summary>
        public DataSetInfo SelectClassSemester(string strSemester)
        {
            return SyDb.Query("SyClassDAO.cs SelectClassSemester", "查询班级异常。",
                "select * from [sy_class] where semestername=@semestername order by paixu", "@semestername", strSemester);
        }

        /// <summary>
        /// 删除一个年级的班级安排
        /// </summary>
        public TransitInfo DelClass(string strId)
        {
            return SyDb.Execute("SyClassDAO.cs DelClass", "删除年级异常。", "DELETE sy_class where id=@id", "@id", strId);
        }

        /// <summary>
        /// 删除某学期的全部班级安排
        /// </summary>
        public TransitInfo DelSemesterName(string strSemestername)
        {
            return SyDb.Execute("SyClassDAO.cs DelSemesterName", "删除数据异常。", "DELETE sy_class where semestername=@semestername", "@semestername", strSemestername);
        }

        /// <summary>
        /// 修改班级与排序
        /// </summary>
        public TransitInfo UpdateClass(string strId, string strClass, int nPaixu)
        {
            return SyDb.Execute("SyClassDAO.cs UpdateClass", "修改异常。",
                "UPDATE sy_class SET classname=@classname, paixu=@paixu where id=@id", "@classname", strClass, "@paixu", nPaixu, "@id", strId);
        }
    }
}
