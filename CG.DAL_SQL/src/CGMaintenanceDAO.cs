/*
 * Reads and writes maintenance records in the cg_maintenance table, keyed by the application id
 * appiouid, and keeps the state column of the matching cg_application row in step when a record is
 * inserted. Every method builds its own SqlConnection from the string returned by
 * configstringDAO.DecryptLsString inside a using block, so no connection is held between calls.
 * Write methods report through a fresh TransitInfo: SuccessRows carries the affected row count,
 * and StrException carries a message when an exception was caught and logged. Read methods catch
 * errors raised while querying, log them through exlog, and return an empty table, 0 or an empty
 * string instead of throwing.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace CG.DAL_SQL
{
    public class CGMaintenanceDAO
    {
        /// <summary>
        /// Shared result holder. Each write method assigns a new TransitInfo here before filling
        /// it, so an object returned by one call is not changed by a later call on the same
        /// instance.
        /// </summary>
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        /// <summary>
        /// Logger used by every catch block in this class; each entry is tagged with the file and
        /// method name and carries only the exception message, not the stack trace.
        /// </summary>
        private readonly GARTATRO.DAL_SQL.LSExceptionDAO exlog = new GARTATRO.DAL_SQL.LSExceptionDAO();
        /// <summary>
        /// Source of the connection string; it is called again for every new connection rather than
        /// cached in a field.
        /// </summary>
        private readonly GARTATRO.DAL_SQL.LSConfigStringDAO configstringDAO = new GARTATRO.DAL_SQL.LSConfigStringDAO();

        /// <summary>
        /// 插入项目维保信息
        /// </summary>
        /// <param name="Iouid">申请ID</param>
        /// <param name="Title">项目名称</param>
        /// <param name="MaintenanceCom">维保公司</param>
        /// <param name="MaintenanceEndDate">维保结束时间</param>
        /// <param name="MaintenanceContacts">维保联系人</param>
        /// <param name="MaintenanceTel">维保联系电话</param>
        /// <param name="State">项目状态</param>
        /// <param name="ManagerId">管理员ID</param>
        /// <param name="ManagerName">管理员姓名</param>
        /// <returns></returns>
        public GARTATRO.Model.TransitInfo Ins(string Iouid, string Title, string MaintenanceCom, DateTime MaintenanceEndDate, string MaintenanceContacts, string MaintenanceTel, string State, string ManagerId, string ManagerName)
        {
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "INSERT INTO cg_maintenance (appiouid,title,maintenancecom,maintenanceenddate,maintenancecontacts,maintenancetel,state,managerid,managername,managerdate) VALUES (@appiouid,@title,@maintenancecom,@maintenanceenddate,@maintenancecontacts,@maintenancetel,@state,@managerid,@managername,@managerdate)";
                cmd.Parameters.AddWithValue("@appiouid", Iouid);
                cmd.Parameters.AddWithValue("@title", Title);
                cmd.Parameters.AddWithValue("@maintenancecom", MaintenanceCom);
                cmd.Parameters.AddWithValue("@maintenanceenddate", MaintenanceEndDate);
                cmd.Parameters.AddWithValue("@maintenancecontacts", MaintenanceContacts);
                cmd.Parameters.AddWithValue("@maintenancetel", MaintenanceTel);
                cmd.Parameters.AddWithValue("@state", State);
                cmd.Parameters.AddWithValue("@managerid", ManagerId);
                cmd.Parameters.AddWithValue("@managername", ManagerName);
                // managerdate is stamped with the local clock of the machine running this code,
                // not with a caller value or the database clock.
                cmd.Parameters.AddWithValue("@managerdate", DateTime.Now);

                // Second command on the same connection copies the new state onto the application
                // row. It joins the transaction below, so the state change and the insert commit
                // or roll back together.
                SqlCommand cmd2 = conn.CreateCommand();
                cmd2.CommandType = CommandType.Text;
                cmd2.CommandText = "UPDATE cg_application SET state=@state where appiouid=@appiouid";
                cmd2.Parameters.AddWithValue("@appiouid", Iouid);
                cmd2.Parameters.AddWithValue("@state", State);

                // A connection just created by the using block is always closed here, so the check
                // only guards the Open call; BeginTransaction needs the connection open.
                if (conn.State == ConnectionState.Closed)
                {
                    conn.Open();
                }
                //启动一个事务
                SqlTransaction tran = conn.BeginTransaction();
                try
                {
                    cmd.Transaction = tran;
                    cmd2.Transaction = tran;
                    // The application update runs first. If no cg_application row matches, it
                    // still succeeds with 0 rows and the insert goes ahead, so SuccessRows
                    // reflects only the insert.
                    cmd2.ExecuteNonQuery();
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                    tran.Commit();
                }
                catch (Exception ex)
                {
                    // Rollback undoes the state update as well if the insert fails after it, so
                    // after a failure the caller must assume neither change was saved.
                    tran.Rollback();
                    exlog.InsException("CGMaintenanceDAO.cs Ins", ex.Message);
                    trinfo.StrException = "插入维保信息记录异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }


        /// <summary>
        /// 取项目维保信息
        /// </summary>
        /// <param name="Manager">管理员ID</param>
        /// <returns></returns>
        public DataTable SelectM(string Manager)
        {
            DataTable dtModel = new DataTable();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Only one manager's records whose state equals the fixed literal in the WHERE
                // clause are returned. Style 23 renders maintenanceenddate as a yyyy-mm-dd string,
                // and style 20 renders managerdate as yyyy-mm-dd hh:mi:ss, so these come back as
                // text rather than DateTime.
                cmd.CommandText = @"select [id]
                  ,[appiouid]
                  ,[title]
                  ,[maintenancecom]
                  ,CONVERT(varchar(100),[maintenanceenddate],23) AS maintenanceenddate
                  ,[maintenancecontacts]
                  ,[maintenancetel]
                  ,[state]
                  ,[managerid]
                  ,[managername]
                  ,[managerdate]
                  ,CONVERT(varchar(100),[managerdate],20) AS managerdate
                   from [cg_maintenance] where managerid=@managerid AND state='维保中' ORDER BY maintenanceenddate";
                cmd.Parameters.AddWithValue("@managerid", Manager);
                // The adapter opens the closed connection itself during Fill and closes it
                // afterwards, which is why this method never calls Open.
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    // Tables[0] holds the single result set. If Fill throws, dtModel stays the
                    // empty table created above, so callers cannot tell a failure from a manager
                    // with no matching rows.
                    dtModel = ds.Tables[0];
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGMaintenanceDAO.cs SelectM", ex.Message);
                }
            }
            return dtModel;
        }


        /// <summary>
        /// 插入项目维保信息
        /// </summary>
        /// <param name="Appiouid">申请ID</param>
        /// <param name="Title">项目名称</param>
        /// <param name="State">项目状态</param>
        /// <param name="ManagerId">管理员ID</param>
        /// <param name="ManagerName">管理员姓名</param>
        /// <returns></returns>
        public GARTATRO.Model.TransitInfo Ins(string Appiouid, string Title, string State, string ManagerId, string ManagerName)
        {
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // Shorter overload for a record created before any maintenance details are known.
                // Company, end date, contacts and phone are left out of the INSERT and take
                // whatever the columns default to. Otherwise it follows the same transaction steps
                // as the full overload, including copying State onto cg_application.
                cmd.CommandText = "INSERT INTO cg_maintenance (appiouid,title,state,managerid,managername,managerdate) VALUES (@appiouid,@title,@state,@managerid,@managername,@managerdate)";
                cmd.Parameters.AddWithValue("@appiouid", Appiouid);
                cmd.Parameters.AddWithValue("@title", Title);
                cmd.Parameters.AddWithValue("@state", State);
                cmd.Parameters.AddWithValue("@managerid", ManagerId);
                cmd.Parameters.AddWithValue("@managername", ManagerName);
                cmd.Parameters.AddWithValue("@managerdate", DateTime.Now);

                SqlCommand cmd2 = conn.CreateCommand();
                cmd2.CommandType = CommandType.Text;
                cmd2.CommandText = "UPDATE cg_application SET state=@state where appiouid=@appiouid";
                cmd2.Parameters.AddWithValue("@appiouid", Appiouid);
                cmd2.Parameters.AddWithValue("@state", State);

                if (conn.State == ConnectionState.Closed)
                {
                    conn.Open();
                }
                //启动一个事务
                SqlTransaction tran = conn.BeginTransaction();
                try
                {
                    cmd.Transaction = tran;
                    cmd2.Transaction = tran;
                    // Same order as the full overload: the application state changes first, then
                    // the insert, and both commit together.
                    cmd2.ExecuteNonQuery();
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                    tran.Commit();
                }
                catch (Exception ex)
                {
                    tran.Rollback();
                    exlog.InsException("CGMaintenanceDAO.cs Ins", ex.Message);
                    trinfo.StrException = "插入维保信息记录异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }


        /// <summary>
        /// 项目维保统计
        /// </summary>
        /// <param name="Manager">管理员ID</param>
        /// <param name="State">审批状态</param>
        /// <param name="Date">时间</param>
        /// <returns></returns>
        public int Rows(string Manager, string State, DateTime Date)
        {
            int iRows = 0;
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Counts one manager's records in the given state whose end date is strictly
                // earlier than Date. A record ending exactly at Date is not counted, and the time
                // part of Date takes part in the comparison.
                cmd.CommandText = "select COUNT(*) from [cg_maintenance] where managerid=@managerid AND state=@state AND maintenanceenddate<@strDate ";
                cmd.Parameters.AddWithValue("@managerid", Manager);
                cmd.Parameters.AddWithValue("@state", State);
                cmd.Parameters.AddWithValue("@strDate", Date);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    object result = cmd.ExecuteScalar();
                    // COUNT(*) always produces one row, so a successful call yields a non-null
                    // value. The check simply leaves iRows at 0 otherwise.
                    if (result != null)
                    {
                        iRows = Convert.ToInt32(result);
                    }
                    conn.Close();
                }
                catch (Exception ex)
                {
                    // A failure returns 0, the same value as when no record matches.
                    exlog.InsException("CGMaintenanceDAO.cs Rows", ex.Message);
                }
            }
            return iRows;
        }


        /// <summary>
        /// 取维保项目
        /// </summary>
        /// <param name="Iouid">申请ID</param>
        /// <returns></returns>
        public DataTable Select(string Iouid)
        {
            DataTable dtModel = new DataTable();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Returns only display fields for one application, with the end date as yyyy-mm-dd
                // text. If several records share the appiouid, all are returned with no ordering
                // applied.
                cmd.CommandText = @"select title,CONVERT(varchar(100),[maintenanceenddate],23) AS maintenanceenddate ,maintenancecom,maintenancecontacts,maintenancetel from [cg_maintenance] where appiouid=@appiouid";
                cmd.Parameters.AddWithValue("@appiouid", Iouid);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dtModel = ds.Tables[0];
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGMaintenanceDAO.cs Select", ex.Message);
                }
            }
            return dtModel;
        }


        /// <summary>
        /// 取标题
        /// </summary>
        /// <param name="Iouid">申请ID</param>
        /// <returns></returns>
        public string GetTitle(string Iouid)
        {
            string sTitle = string.Empty;
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select title from [cg_maintenance] where appiouid=@appiouid";
                cmd.Parameters.AddWithValue("@appiouid", Iouid);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // ExecuteScalar reads the first column of the first row. With several records
                    // for the application only one title is used. With none, result is null and
                    // sTitle stays empty. A NULL title arrives as DBNull, whose ToString is also
                    // an empty string.
                    object result = cmd.ExecuteScalar();
                    if (result != null)
                    {
                        sTitle = result.ToString();
                    }
                    conn.Close();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGMaintenanceDAO.cs GetTitle", ex.Message);
                }
            }
            return sTitle;
        }

        /// <summary>
        /// 删除维保信息
        /// </summary>
        /// <param name="Iouid">申请ID</param>
        /// <returns></returns>
        public GARTATRO.Model.TransitInfo Del(string Iouid)
        {
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // Removes every maintenance record for the application. Unlike Ins, it leaves
                // cg_application.state unchanged, and it does not touch cg_maintenancedetails.
                cmd.CommandText = "DELETE cg_maintenance where appiouid=@appiouid";
                cmd.Parameters.AddWithValue("@appiouid", Iouid);

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // SuccessRows is the number of rows deleted, which is 0 when the application
                    // had no record; that case is not reported as an error.
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();

                }
                catch (Exception ex)
                {
                    exlog.InsException("CGMaintenanceDAO.cs Del", ex.Message);
                    trinfo.StrException = "删除异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 更新项目维保修改信息
        /// </summary>
        /// <param name="Iouid">申请ID</param>
        /// <param name="MaintenanceCom">维保公司</param>
        /// <param name="MaintenanceEndDate">维保结束时间</param>
        /// <param name="MaintenanceContacts">维保联系人</param>
        /// <param name="MaintenanceTel">维保联系电话</param>
        /// <param name="State">项目状态</param>
        /// <returns></returns>
        public GARTATRO.Model.TransitInfo Up(string Iouid, string MaintenanceCom, DateTime MaintenanceEndDate, string MaintenanceContacts, string MaintenanceTel, string State)
        {
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // Updates every record with this appiouid in one statement, so no transaction is
                // needed. Title and manager fields keep their values from insert time. Unlike Ins,
                // the new State is not copied to cg_application.
                cmd.CommandText = "UPDATE cg_maintenance SET maintenancecom=@maintenancecom,maintenanceenddate=@maintenanceenddate,maintenancecontacts=@maintenancecontacts,maintenancetel=@maintenancetel,state=@state where appiouid=@appiouid";
                cmd.Parameters.AddWithValue("@maintenancecom", MaintenanceCom);
                cmd.Parameters.AddWithValue("@maintenanceenddate", MaintenanceEndDate);
                cmd.Parameters.AddWithValue("@maintenancecontacts", MaintenanceContacts);
                cmd.Parameters.AddWithValue("@maintenancetel", MaintenanceTel);
                cmd.Parameters.AddWithValue("@state", State);
                cmd.Parameters.AddWithValue("@appiouid", Iouid);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // 0 rows means no record exists for this appiouid; StrException stays unset in
                    // that case, so callers must check SuccessRows themselves.
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGMaintenanceDAO.cs Up", ex.Message);
                    trinfo.StrException = "更新维保数据异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
    }
}
