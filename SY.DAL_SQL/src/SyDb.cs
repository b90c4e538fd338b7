using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.Model;

namespace SY.DAL_SQL
{
    /// <summary>
    /// 新版 SY DAO 共用的参数化执行、计数与查询（参数按 名称, 值 成对传入）
    /// </summary>
    internal static class SyDb
    {
        private static readonly Mg mg = new Mg();
        private static readonly GARTATRO.DAL_SQL.LSExceptionDAO exlog = new GARTATRO.DAL_SQL.LSExceptionDAO();
        private static readonly GARTATRO.DAL_SQL.LSConfigStringDAO configstringDAO = new GARTATRO.DAL_SQL.LSConfigStringDAO();

        internal static TransitInfo Execute(string strSource, string strError, string strSql, params object[] nameValues)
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
        internal static TransitInfo Exist(string strSource, string strExist, string strSql, params object[] nameValues)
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

        internal static DataSetInfo Query(string strSource, string strError, string strSql, params object[] nameValues)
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
