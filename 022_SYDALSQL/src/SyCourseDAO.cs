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
        private readonly Mg mg = new Mg();
        private readonly GARTATRO.DAL_SQL.LSExceptionDAO exlog = new GARTATRO.DAL_SQL.LSExceptionDAO();
        private readonly GARTATRO.DAL_SQL.LSConfigStringDAO configstringDAO = new GARTATRO.DAL_SQL.LSConfigStringDAO();

        /// <summary>
        /// 插入一个学科
        /// </summary>
        public TransitInfo InsCourse(string strCoursename, string strCoursecode, string strCategories, string strCategories0)
        {
            return Execute("SyCourseDAO.cs InsCourse", "插入学科异常。",
                "INSERT INTO sy_course (coursename,coursecode,categories,categories0) VALUES (@coursename,@coursecode,@categories,@categories0)",
                "@coursename", strCoursename, "@coursecode", strCoursecode, "@categories", strCategories, "@categories0", strCategories0);
        }

        /// <summary>
        /// 某大类（常规/社团）的学科，按编码
        /// </summary>
        public DataSetInfo SelectCourse(string strCategories0)
        {
            return Query("SyCourseDAO.cs SelectCourse", "查询学科异常。",
                "select * from [sy_course] where categories0=@categories0 order by coursecode", "@categories0", strCategories0);
        }

        /// <summary>
        /// 按编码查询学科
        /// </summary>
        public DataSetInfo SelectCode(string strCoursecode)
        {
            return Query("SyCourseDAO.cs SelectCode", "查询学科异常。",
                "select * from [sy_course] where coursecode=@coursecode order by coursecode", "@coursecode", strCoursecode);
        }

        /// <summary>
        /// 其他学科（id 不同）已用此名称时 StrException 为“已经存在此学科。”
        /// </summary>
        public TransitInfo SelectConnCourse(string strCourse, string strId)
        {
            return Exist("SyCourseDAO.cs SelectConnCourse", "已经存在此学科。",
                "select count(*) from sy_course where coursename=@coursename AND id!=@id", "@coursename", strCourse, "@id", strId);
        }

        /// <summary>
        /// 删除学科
        /// </summary>
        public TransitInfo DelCourse(string strId)
        {
            return Execute("SyCourseDAO.cs DelCourse", "删除学科异常。", "DELETE sy_course where id=@id", "@id", strId);
        }

        /// <summary>
        /// 修改学科名称
        /// </summary>
        public TransitInfo UpdateCourse(string strId, string strCourse)
        {
            return Execute("SyCourseDAO.cs UpdateCourse", "修改学科异常。",
                "UPDATE sy_course SET coursename=@coursename where id=@id", "@coursename", strCourse, "@id", strId);
        }

        private TransitInfo Execute(string strSource, string strError, string strSql, params object[] nameValues)
        {
            TransitInfo trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = Command(conn, strSql, nameValues);
                try
                {
                    conn.Open();
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException(strSource, ex.Message);
                    trinfo.StrException = strError;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 计数大于 0 时 StrException 为 strExist
        /// </summary>
        private TransitInfo Exist(string strSource, string strExist, string strSql, params object[] nameValues)
        {
            TransitInfo trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = Command(conn, strSql, nameValues);
                try
                {
                    conn.Open();
                    trinfo.RowsCount = Convert.ToInt32(cmd.ExecuteScalar(), mg.Cu());
                    if (trinfo.RowsCount > 0) trinfo.StrException = strExist;
                }
                catch (Exception ex)
                {
                    exlog.InsException(strSource, ex.Message);
                    trinfo.StrException = "查询异常。";
                }
            }
            return trinfo;
        }

        private DataSetInfo Query(string strSource, string strError, string strSql, params object[] nameValues)
        {
            DataSetInfo dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = Command(conn, strSql, nameValues);
                try
                {
                    DataSet ds = new DataSet();
                    new SqlDataAdapter(cmd).Fill(ds);
                    dsinfo.Ds = ds;
                    dsinfo.DsRowsCount = ds.Tables[0].Rows.Count;
                }
                catch (Exception ex)
                {
                    exlog.InsException(strSource, ex.Message);
                    dsinfo.StrException = strError;
                }
            }
            return dsinfo;
        }

        private static SqlCommand Command(SqlConnection conn, string strSql, object[] nameValues)
        {
            SqlCommand cmd = conn.CreateCommand();
            cmd.CommandText = strSql;
            for (int i = 0; i + 1 < nameValues.Length; i += 2)
            {
                cmd.Parameters.AddWithValue((string)nameValues[i], nameValues[i + 1] ?? DBNull.Value);
            }
            return cmd;
        }
    }
}
