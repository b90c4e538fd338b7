/*
 * Reads and appends login history in cms_loginlog for an account and IP. Select loads the matching
 * rows into a DataSet, newest first, and returns it in a DataSetInfo; Ins adds one row stamped
 * with the current local time. Failures are logged through LSExceptionDAO and described in
 * StrException on the returned object.
 */
using GARTATRO.DAL_SQL;
using GARTATRO.Model;
using System;
using System.Data;
using System.Data.SqlClient;

namespace CMS.DAL_SQL
{
    public class CmsLoginLogDAO
    {
        /// <summary>
        /// Replaced at the start of Select, so each call returns its own DataSetInfo.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        private TransitInfo trinfo = new TransitInfo();
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();
        /// <summary>
        /// 查询 某账户,ip 登录日志
        /// </summary>
        /// <param name="Account"></param>
        /// <param name="Ip"></param>
        /// <returns></returns>
        public DataSetInfo Select(string Account, string Ip)
        {
            SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString());
            dsinfo = new DataSetInfo();
            SqlDataAdapter adapter = new SqlDataAdapter();
            DataSet ds = new DataSet();
            SqlCommand command = conn.CreateCommand();
            // Ordered by id descending, so the most recently inserted row comes first, as the
            // identity value grows with each insert.
            command.CommandText = "select * from cms_loginlog where [account]=@account AND ip=@ip Order by id desc";
            command.Parameters.AddWithValue("@account", Account);
            command.Parameters.AddWithValue("@ip", Ip);
            adapter.SelectCommand = command;
            try
            {
                // SqlDataAdapter.Fill opens the closed connection itself and closes it again when
                // done.
                adapter.Fill(ds);
                // Ds is assigned only after Fill succeeds.
                dsinfo.Ds = ds;
            }
            catch (Exception ex)
            {
                exlog.InsException("CmsLoginLogDAO.cs Select", ex.Message);
                // The server error is logged above; the caller receives only this fixed text.
                dsinfo.StrException = "查询员工登录日志异常。";
                return dsinfo;
            }

            return dsinfo;
        }

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="Account"></param>
        /// <param name="Ip"></param>
        /// <param name="State"></param>
        /// <returns></returns>
        public TransitInfo Ins(string Account, string Ip, string State)
        {
            // Fresh result; StrException is set only on failure.
            trinfo = new TransitInfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand command = conn.CreateCommand();
                command.CommandText = @"insert into cms_loginlog ([account],[ip],[state],[logintime]) values (@account,@ip,@state,@logintime)";
                command.CommandType = System.Data.CommandType.Text;
                command.Parameters.AddWithValue("@account", Account);
                command.Parameters.AddWithValue("@ip", Ip);
                command.Parameters.AddWithValue("@state", State);
                // The logintime column is nvarchar(50), so this DateTime is stored as text
                // converted by the server.
                command.Parameters.AddWithValue("@logintime", System.DateTime.Now);
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed) { conn.Open(); }
                    command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // Logs the error under this file and method before the failure text is
                    // returned.
                    exlog.InsException("CmsLoginLogDAO.cs Ins", ex.Message);
                    trinfo.StrException = "添加日志异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

    }
}
