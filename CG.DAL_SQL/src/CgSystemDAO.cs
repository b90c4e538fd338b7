/*
 * Keeps the system setting in cg_system, whose sharecheck column carries the shared-review switch
 * as text. InsertSystemSetting creates a row with the value '是', GetShareCheck reads sharecheck,
 * and UpdateShareCheck rewrites it. The update has no WHERE clause, so it changes every row and
 * changes none when the table is empty; a row must be inserted before updates take effect.
 * Failures are logged through exlog and reported in StrException, or as an empty string from
 * GetShareCheck.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.DAL_SQL;

namespace CG.DAL_SQL
{
    /// <summary>
    /// 系统表
    /// </summary>
    public class CgSystemDAO
    {
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();
        /// <summary>
        /// 插入系统设置
        /// </summary>
        public GARTATRO.Model.TransitInfo InsertSystemSetting()
        {
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlCmd = conn.CreateCommand();
                sqlCmd.CommandType = CommandType.Text;
                sqlCmd.CommandText = "INSERT INTO cg_system (sharecheck) VALUES (@sharecheck)";
                // Every new row starts with sharecheck '是', since the method takes no arguments to
                // set anything else.
                sqlCmd.Parameters.AddWithValue("@sharecheck", "是");
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.SuccessRows = sqlCmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgSystemDAO.cs Ins", ex.Message);
                    trinfo.StrException = "插入系统设置异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 列表查询系统表
        /// </summary>
        public GARTATRO.Model.DataSetInfo SelectSystem()
        {
            dsinfo = new GARTATRO.Model.DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                // The adapter opens the closed connection itself during Fill and closes it
                // afterwards, so no explicit Open is needed here.
                SqlDataAdapter sda = new SqlDataAdapter("select * from [cg_system]", conn);
                DataSet ds = new DataSet();
                try
                {
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgSystemDAO.cs SelectSystem", ex.Message);
                    dsinfo.StrException = "查询系统设置异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 获取共享审核是或否-有多个
        /// </summary>
        public string GetShareCheck()
        {
            string strsharecheck = string.Empty;
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlCmd = conn.CreateCommand();
                sqlCmd.CommandType = CommandType.Text;
                // Without WHERE or ORDER BY, ExecuteScalar returns sharecheck from whichever row
                // the server yields first. An empty table, a NULL value or a failed query all give
                // an empty string.
                sqlCmd.CommandText = "select sharecheck from [cg_system]";
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    Object obj = sqlCmd.ExecuteScalar();
                    if (obj != null)
                    {
                        strsharecheck = obj.ToString();
                    }
                    conn.Close();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgSystemDAO.cs GetShareCheck", ex.Message);
                }
            }
            return strsharecheck;
        }
        /// <summary>
        /// 修改共享审核
        /// <param name="ShareCheck">共享窗口审核状态</param>
        /// </summary>
        public GARTATRO.Model.TransitInfo UpdateShareCheck(string ShareCheck)
        {
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlCmd = conn.CreateCommand();
                sqlCmd.CommandType = CommandType.Text;
                // Applies to every row of cg_system. SuccessRows counts the changed rows, so 0
                // means no setting row exists yet.
                sqlCmd.CommandText = "UPDATE cg_system SET sharecheck=@sharecheck";
                sqlCmd.Parameters.AddWithValue("@sharecheck", ShareCheck);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.SuccessRows = sqlCmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgSystemDAO.cs UpdateShareCheck", ex.Message);
                    trinfo.StrException = "修改共享审核状态异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
    }
}
