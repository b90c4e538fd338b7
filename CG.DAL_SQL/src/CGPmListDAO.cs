/*
 * Keeps the project list in cg_pmlist: one row per contract key conid, with a state and the
 * manager who owns it. Ins adds rows, Select and SelectState look them up by manager and state,
 * and Del removes them. Up moves a row's state together with the matching cg_application state in
 * one transaction. Select returns only rows with no cg_pmcheck row whose contract checkstate is
 * '是'. A row therefore drops out once CGPmCheckDAO.Ins records a check for that key.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace CG.DAL_SQL
{
    public class CGPmListDAO
    {
        /// <summary>
        /// Replaced by a fresh TransitInfo in each Ins and Del call.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Replaced by a fresh DataSetInfo in each Select and SelectState call. Both return it with
        /// either Ds filled or StrException set.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();
        /// <summary>
        /// Adds a list row stamped with the current server time. No identity is returned, and
        /// SuccessRows is 1 on success. This method does not look for an existing row with the same
        /// conid.
        /// </summary>
        public TransitInfo Ins(string Conid, string ConName, string State, string ManagerId, string ManagerName)
        {
            trinfo = new TransitInfo();
            using (SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = myconn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "INSERT INTO cg_pmlist (conid,conname,state,managerid,managername,managerdate) VALUES (@conid,@conname,@state,@managerid,@managername,@managerdate)";
                cmd.Parameters.AddWithValue("@conid", Conid);
                cmd.Parameters.AddWithValue("@conname", ConName);
                cmd.Parameters.AddWithValue("@state", State);
                cmd.Parameters.AddWithValue("@managerid", ManagerId);
                cmd.Parameters.AddWithValue("@managername", ManagerName);
                cmd.Parameters.AddWithValue("@managerdate", DateTime.Now);
                try
                {
                    if (myconn.State == ConnectionState.Closed)
                    {
                        myconn.Open();
                    }
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGPmListDAO.cs Ins", ex.Message);
                    trinfo.StrException = "插入一行项目记录异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }

        /// <summary>
        /// Returns the manager's rows in the given state, oldest managerdate first, limited to keys
        /// absent from cg_pmcheck and present in cg_contract with checkstate '是'. For example, a
        /// conid that already has a recorded check is left out, and so is one whose contract has
        /// another checkstate.
        /// </summary>
        public DataSetInfo Select(string Manatger, string State)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = myconn.CreateCommand();
                cmd.CommandText = "select cg_pmlist.* from [cg_pmlist] where cg_pmlist.managerid=@managerid AND cg_pmlist.state=@state AND cg_pmlist.conid NOT IN (SELECT cg_pmcheck.appiouid from cg_pmcheck ) AND cg_pmlist.conid IN (SELECT cg_contract.conid from cg_contract where cg_contract.checkstate='是') ORDER BY cg_pmlist.managerdate";
                cmd.Parameters.AddWithValue("@managerid", Manatger);
                cmd.Parameters.AddWithValue("@state", State);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGPmListDAO.cs Select", ex.Message);
                    dsinfo.StrException = "按条件查询异常。";
                    return dsinfo;
                }
                return dsinfo;
            }
        }
        /// <summary>
        /// Returns the manager's rows in the given state without the check filters, adding the
        /// contract's checkstate column. The LEFT JOIN keeps list rows that have no contract, with
        /// checkstate NULL, and repeats a row once for each matching contract.
        /// </summary>
        public DataSetInfo SelectState(string Manatger, string State)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = myconn.CreateCommand();
                cmd.CommandText = "select cg_pmlist.*,cg_contract.checkstate from [cg_pmlist] LEFT JOIN cg_contract ON cg_pmlist.conid=cg_contract.conid where cg_pmlist.managerid=@managerid AND cg_pmlist.state=@state ORDER BY cg_pmlist.managerdate";
                cmd.Parameters.AddWithValue("@managerid", Manatger);
                cmd.Parameters.AddWithValue("@state", State);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGPmListDAO.cs SelectState", ex.Message);
                    dsinfo.StrException = "按条件查询异常。";
                    return dsinfo;
                }
                return dsinfo;
            }
        }
        /// <summary>
        /// Returns the conname of the first list row for the key, or an empty string when none
        /// exists or the query fails.
        /// </summary>
        public string GetConName(string Iouid)
        {
            string ConName = string.Empty;
            using (SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = myconn.CreateCommand();
                cmd.CommandText = "select [conname] from [cg_pmlist] where conid=@conid";
                cmd.Parameters.AddWithValue("@conid", Iouid);
                // Open sits outside the try, so a connection failure reaches the caller instead of
                // yielding an empty name.
                if (myconn.State == ConnectionState.Closed)
                {
                    myconn.Open();
                }
                try
                {
                    object obj = cmd.ExecuteScalar();
                    if (obj != null)
                    {
                        ConName = obj.ToString();
                    }
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGPmListDAO.cs GetConName", ex.Message);
                    dsinfo.StrException = "获取项目名称异常。";
                    return ConName;
                }
            }
            return ConName;
        }

        /// <summary>
        /// Deletes all list rows for the key. cg_application and the other tables are left
        /// unchanged, and SuccessRows gives the count removed.
        /// </summary>
        public TransitInfo Del(string Iouid)
        {
            trinfo = new TransitInfo();
            using (SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = myconn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "DELETE cg_pmlist where conid=@conid";
                cmd.Parameters.AddWithValue("@conid", Iouid);
                try
                {
                    if (myconn.State == ConnectionState.Closed)
                    {
                        myconn.Open();
                    }
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGPmListDAO.cs Del", ex.Message);
                    trinfo.StrException = "删除异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }
        /// <summary>
        /// Sets the same state on the list row and on the cg_application row that share the key, in
        /// one transaction, so either both change or neither does. The method returns nothing. A
        /// failure is rolled back and logged, and zero matched rows is not treated as a failure.
        /// </summary>
        public void Up(string IouId, string State)
        {
            using (SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = myconn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "UPDATE cg_pmlist SET [state]=@state where conid=@conid";
                cmd.Parameters.AddWithValue("@conid", IouId);
                cmd.Parameters.AddWithValue("@state", State);

                SqlCommand cmd_app = myconn.CreateCommand();
                cmd_app.CommandType = CommandType.Text;
                cmd_app.CommandText = "UPDATE cg_application SET [state]=@state where appiouid=@appiouid";
                cmd_app.Parameters.AddWithValue("@appiouid", IouId);
                cmd_app.Parameters.AddWithValue("@state", State);

                // Open and BeginTransaction are outside the try, so failures there propagate to
                // the caller.
                if (myconn.State == ConnectionState.Closed)
                {
                    myconn.Open();
                }
                SqlTransaction tran = myconn.BeginTransaction();
                try
                {
                    cmd.Transaction = tran;
                    cmd_app.Transaction = tran;
                    cmd.ExecuteNonQuery();
                    cmd_app.ExecuteNonQuery();
                    tran.Commit();
                }
                catch (Exception ex)
                {
                    tran.Rollback();
                    exlog.InsException("CGPmListDAO.cs Up", ex.Message);
                }
            }
        }
    }
}
