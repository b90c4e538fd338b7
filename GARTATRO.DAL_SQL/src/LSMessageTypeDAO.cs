using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.Model;

namespace GARTATRO.DAL_SQL
{
    /// <summary>
    /// 启用的通知方式 ls_messagetype（邮件/短信/微信），按 messageorder 排序；一行即一种启用的方式。
    /// 新装时没有行：方式由管理员在 LContactSet 中启用。
    /// </summary>
    public class LSMessageTypeDAO
    {
        /// <summary>
        /// 表结构（LSInstallDAO.CreateTableLS 依次执行）。
        /// </summary>
        internal static readonly string[] CreateTables =
        {
            "CREATE TABLE [ls_messagetype] ([id] int IDENTITY(1,1) PRIMARY KEY, [messagetype] nvarchar(20) NULL, [messageorder] int NULL DEFAULT 0)"
        };

        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();

        /// <summary>
        /// 通知方式（messagetype 在第 0 列，messageorder），按顺序。
        /// </summary>
        public DataSetInfo SelectMessageType()
        {
            dsinfo = new DataSetInfo();
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlDataAdapter da = new SqlDataAdapter("SELECT messagetype, messageorder FROM ls_messagetype ORDER BY messageorder, id", conn);
                    DataSet ds = new DataSet();
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                    dsinfo.DsRowsCount = ds.Tables[0].Rows.Count;
                }
            }
            catch (Exception ex)
            {
                exlog.InsException("LSMessageTypeDAO.cs SelectMessageType", ex.Message);
                dsinfo.StrException = "查询通知方式异常。";
            }
            return dsinfo;
        }

        /// <summary>
        /// 启用一种通知方式，已启用则改其顺序。
        /// </summary>
        public TransitInfo UpdateMessageType(string strMessageType, int nOrder)
        {
            trinfo = new TransitInfo();
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = "UPDATE ls_messagetype SET messageorder=@messageorder WHERE messagetype=@messagetype";
                    cmd.Parameters.AddWithValue("@messagetype", strMessageType ?? string.Empty);
                    cmd.Parameters.AddWithValue("@messageorder", nOrder);
                    conn.Open();
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                    if (trinfo.SuccessRows == 0)
                    {
                        cmd.CommandText = "INSERT INTO ls_messagetype (messagetype, messageorder) VALUES (@messagetype, @messageorder)";
                        trinfo.SuccessRows = cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception ex)
            {
                exlog.InsException("LSMessageTypeDAO.cs UpdateMessageType", ex.Message);
                trinfo.StrException = "设置通知方式异常。";
            }
            return trinfo;
        }

        /// <summary>
        /// 停用一种通知方式。
        /// </summary>
        public TransitInfo DelMessage(string strMessageType)
        {
            trinfo = new TransitInfo();
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = "DELETE FROM ls_messagetype WHERE messagetype=@messagetype";
                    cmd.Parameters.AddWithValue("@messagetype", strMessageType ?? string.Empty);
                    conn.Open();
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                exlog.InsException("LSMessageTypeDAO.cs DelMessage", ex.Message);
                trinfo.StrException = "删除通知方式异常。";
            }
            return trinfo;
        }
    }
}
