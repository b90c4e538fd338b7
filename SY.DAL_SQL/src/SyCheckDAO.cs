using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.Model;

namespace SY.DAL_SQL
{
    /// <summary>
    /// 实验计划、教学计划与总结的审核记录 sy_plancheck（新版，同旧版 sy_checkDAO）
    /// </summary>
    public class SyCheckDAO
    {
        private readonly GARTATRO.DAL_SQL.LSExceptionDAO exlog = new GARTATRO.DAL_SQL.LSExceptionDAO();
        private readonly GARTATRO.DAL_SQL.LSConfigStringDAO configstringDAO = new GARTATRO.DAL_SQL.LSConfigStringDAO();

        /// <summary>
        /// 插入一条审核记录，审核时间为当前时间
        /// </summary>
        public TransitInfo InsPlanCheck(string strCategories, string strSemestername, string strCoursecode, string strGrade, string strClassname, string strChecked, string strChecknote, string strManagerid, string strManagername)
        {
            TransitInfo trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "INSERT INTO sy_plancheck ([categories],[semestername],[coursecode],[grade],[classname],[checked],[checknote],[managerid],[managername],[checkdate]) VALUES (@categories,@semestername,@coursecode,@grade,@classname,@checked,@checknote,@managerid,@managername,@checkdate)";
                cmd.Parameters.AddWithValue("@categories", strCategories);
                cmd.Parameters.AddWithValue("@semestername", strSemestername);
                cmd.Parameters.AddWithValue("@coursecode", strCoursecode);
                cmd.Parameters.AddWithValue("@grade", strGrade);
                cmd.Parameters.AddWithValue("@classname", strClassname);
                cmd.Parameters.AddWithValue("@checked", strChecked);
                cmd.Parameters.AddWithValue("@checknote", strChecknote);
                cmd.Parameters.AddWithValue("@managerid", strManagerid);
                cmd.Parameters.AddWithValue("@managername", strManagername);
                cmd.Parameters.AddWithValue("@checkdate", DateTime.Now);
                try
                {
                    conn.Open();
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("SyCheckDAO.cs InsPlanCheck", ex.Message);
                    trinfo.StrException = "插入异常。";
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 某学期、学科、年级、类别中某审核结果的记录，按班级
        /// </summary>
        public DataSetInfo SelectCheck(string strSemester, string strCourse, string strGrade, string strState, string strCategories)
        {
            return SyDb.Query("SyCheckDAO.cs SelectCheck", "查询审核历史异常。",
                "select * from [sy_plancheck] where semestername=@semestername AND coursecode=@coursecode AND grade=@grade AND checked=@checked AND categories=@categories ORDER BY classname",
                "@semestername", strSemester, "@coursecode", strCourse, "@grade", strGrade, "@checked", strState, "@categories", strCategories);
        }

        /// <summary>
        /// 某学期、学科、年级、班级、类别的审核记录
        /// </summary>
        public DataSetInfo SelectCheck1(string strSemester, string strCourse, string strGrade, string strClass, string strCategories)
        {
            return SyDb.Query("SyCheckDAO.cs SelectCheck1", "查询审核历史异常。",
                "select * from [sy_plancheck] where semestername=@semestername AND coursecode=@coursecode AND grade=@grade AND classname=@classname AND categories=@categories ORDER BY classname",
                "@semestername", strSemester, "@coursecode", strCourse, "@grade", strGrade, "@classname", strClass, "@categories", strCategories);
        }

        /// <summary>
        /// 某学期的全部审核记录
        /// </summary>
        public DataSetInfo SelectSemester(string strSemester)
        {
            return SyDb.Query("SyCheckDAO.cs SelectSemester", "查询实验计划审核异常。",
                "select * from [sy_plancheck] where semestername=@semestername", "@semestername", strSemester);
        }

        /// <summary>
        /// 删除某学期的全部审核记录
        /// </summary>
        public TransitInfo DelSemesterName(string strSemestername)
        {
            TransitInfo trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "DELETE sy_plancheck where semestername=@semestername";
                cmd.Parameters.AddWithValue("@semestername", strSemestername);
                try
                {
                    conn.Open();
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("SyCheckDAO.cs DelSemesterName", ex.Message);
                    trinfo.StrException = "删除数据异常。";
                }
            }
            return trinfo;
        }
    }
}
