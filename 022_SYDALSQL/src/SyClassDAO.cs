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
        private readonly Mg mg = new Mg();
        private readonly GARTATRO.DAL_SQL.LSExceptionDAO exlog = new GARTATRO.DAL_SQL.LSExceptionDAO();
        private readonly GARTATRO.DAL_SQL.LSConfigStringDAO configstringDAO = new GARTATRO.DAL_SQL.LSConfigStringDAO();

        /// <summary>
        /// 某学期该年级已有班级安排时 StrException 为“已经添加。”
        /// </summary>
        public TransitInfo SelectConn(string strGrade, string strSemestername)
        {
            return Exist("SyClassDAO.cs SelectConn", "已经添加。",
                "select count(*) from sy_class where grade=@grade AND semestername=@semestername", "@grade", strGrade, "@semestername", strSemestername);
        }

        /// <summary>
        /// 插入一个年级的班级（classname 为“、”分隔的班级）
        /// </summary>
        public TransitInfo InsClass(int nPaixu, string strGrade, string strClassname, string strSemestername)
        {
            return Execute("SyClassDAO.cs InsClass", "插入班级异常。",
                "INSERT INTO sy_class (paixu,grade,classname,semestername) VALUES (@paixu,@grade,@classname,@semestername)",
                "@paixu", nPaixu, "@grade", strGrade, "@classname", strClassname, "@semestername", strSemestername);
        }

        /// <summary>
        /// 某学期某年级的班级
        /// </summary>
        public DataSetInfo SelectClass(string strSemester, string strGrade)
        {
            return Query("SyClassDAO.cs SelectClass", "查询班级异常。",
                "select * from [sy_class] where semestername=@semestername AND grade=@grade", "@semestername", strSemester, "@grade", strGrade);
        }

        /// <summary>
        /// 某学期的全部年级班级，按 paixu
        /// </summary>
        public DataSetInfo SelectClassSemester(string strSemester)
        {
            return Query("SyClassDAO.cs SelectClassSemester", "查询班级异常。",
                "select * from [sy_class] where semestername=@semestername order by paixu", "@semestername", strSemester);
        }

        /// <summary>
        /// 删除一个年级的班级安排
        /// </summary>
        public TransitInfo DelClass(string strId)
        {
            return Execute("SyClassDAO.cs DelClass", "删除年级异常。", "DELETE sy_class where id=@id", "@id", strId);
        }

        /// <summary>
        /// 删除某学期的全部班级安排
        /// </summary>
        public TransitInfo DelSemesterName(string strSemestername)
        {
            return Execute("SyClassDAO.cs DelSemesterName", "删除数据异常。", "DELETE sy_class where semestername=@semestername", "@semestername", strSemestername);
        }

        /// <summary>
        /// 修改班级与排序
        /// </summary>
        public TransitInfo UpdateClass(string strId, string strClass, int nPaixu)
        {
            return Execute("SyClassDAO.cs UpdateClass", "修改异常。",
                "UPDATE sy_class SET classname=@classname, paixu=@paixu where id=@id", "@classname", strClass, "@paixu", nPaixu, "@id", strId);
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
