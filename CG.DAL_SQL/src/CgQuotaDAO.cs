/*
 * Records quota movements in the cg_quota table and reads them back for listing, counting and
 * status checks. Inserting keeps a running balance: it takes the balance column from the row that
 * LsPublicClassDAO.LastRow returns for cg_quota, adds the new amount, and stores the sum with the
 * new row. Each method opens its own connection from the decrypted connection string and logs
 * database exceptions through exlog under a tag naming the method. Write and list methods report
 * failure with a fixed message in StrException on the returned TransitInfo or DataSetInfo. The
 * scalar readers fall back to 0 or an empty string instead.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using GARTATRO.DAL_SQL;

namespace CG.DAL_SQL
{
    /// <summary>
    /// 额度表
    /// </summary>
    public class CgQuotaDAO
    {
        /// <summary>
        /// Its Cu() value is passed as the format provider whenever a stored amount is parsed from
        /// text into a decimal.
        /// </summary>
        private readonly GARTATRO.Model.CultureHelper mg = new GARTATRO.Model.CultureHelper();
        /// <summary>
        /// Used here only to fetch the cg_quota row whose balance seeds the running balance of a
        /// new insert.
        /// </summary>
        private readonly LSPublicClassDAO LsPublicClassDAO = new LSPublicClassDAO();
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        /// <summary>
        /// Reassigned by each query method, and in InsertQuota it holds the LastRow result used for
        /// the balance lookup.
        /// </summary>
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        /// <summary>
        /// The connection string is decrypted again on every call, and each method opens a
        /// connection of its own from it.
        /// </summary>
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();
        /// <summary>
        /// 插入额度表
        /// <param name="Department">部门</param>
        /// <param name="Money">额度</param>
        /// <param name="Iouid">申请号/授权号</param>
        /// <param name="AppName">申请名称</param>
        /// <param name="PayId">经费卡号</param>
        /// <param name="Note">备注</param>
        /// <param name="Annex">附件</param>
        /// <param name="State">状态{计划|报账|已分配|取消|退回}</param>
        /// <param name="ManagerId">管理员工号</param>
        /// <param name="Manager">管理员</param>
        /// </summary>
        public GARTATRO.Model.TransitInfo InsertQuota(string Department, decimal Money, string Iouid, string AppName, string PayId, string Note, string Annex, string State, string ManagerId, string Manager)
        {
            // Starts at 0 so that, when the LastRow result has no rows, the first record's balance
            // equals its own amount; for example, Money 500 gives balance 500.
            decimal balance = 0;
            dsinfo = LsPublicClassDAO.LastRow("cg_quota");
            // A failed lookup stops the insert, so no row is written with a balance that leaves
            // out the previous one.
            if (dsinfo.StrException != null)
            {
                trinfo.StrException = dsinfo.StrException;
                return trinfo;
            }
            // An empty result is not an error; balance simply stays 0.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                DataRow drow = dsinfo.Ds.Tables[0].Rows[0];
                try
                {
                    // The stored balance is read as text before parsing, so a NULL balance (empty
                    // text) or a non-numeric value lands in the catch and aborts the insert.
                    balance = Convert.ToDecimal(drow["balance"].ToString(), mg.Cu());
                }
                catch
                {
                    trinfo.StrException = "查询余额出错。"; return trinfo;
                }
            }
            //得到余额
            balance += Money;
            // The new balance is the previous balance plus Money, which may be negative: a
            // previous 1000 with Money -300 stores 700.
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlCmd = conn.CreateCommand();
                sqlCmd.CommandType = CommandType.Text;
                // Both statements run as one batch. SCOPE_IDENTITY() returns the identity value
                // created by this INSERT, and ExecuteScalar hands it back as the first column of
                // the first row. quotadate comes from the application server's clock, not the
                // database's.
                sqlCmd.CommandText = "INSERT INTO cg_quota (\r\n                    [quotadate]\r\n                   ,[department]\r\n                   ,[money]\r\n                   ,[appid]\r\n                   ,[appname]\r\n                   ,[payid]\r\n                   ,[note]\r\n                   ,[annex]\r\n                   ,[balance]\r\n                   ,[state]\r\n                   ,[managerid]\r\n                   ,[manager])VALUES (@quotadate,@department,@money,@appid,@appname,@payid,@note,@annex,@balance,@state,@managerid,@manager);SELECT SCOPE_IDENTITY()";
                sqlCmd.Parameters.AddWithValue("@quotadate", DateTime.Now);
                sqlCmd.Parameters.AddWithValue("@department", Department);
                sqlCmd.Parameters.AddWithValue("@money", Money);
                // The Iouid argument is stored in the appid column, which the other queries filter
                // on.
                sqlCmd.Parameters.AddWithValue("@appid", Iouid);
                sqlCmd.Parameters.AddWithValue("@appname", AppName);
                sqlCmd.Parameters.AddWithValue("@payid", PayId);
                sqlCmd.Parameters.AddWithValue("@note", Note);
                sqlCmd.Parameters.AddWithValue("@annex", Annex);
                sqlCmd.Parameters.AddWithValue("@balance", balance);
                sqlCmd.Parameters.AddWithValue("@state", State);
                sqlCmd.Parameters.AddWithValue("@managerid", ManagerId);
                sqlCmd.Parameters.AddWithValue("@manager", Manager);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // On success StrException stays null and RowId holds the new id as text.
                    object idobject = sqlCmd.ExecuteScalar();
                    if (idobject != null)
                    {
                        // A DBNull scalar converts to empty text, so in that case RowId is left
                        // unset even though no exception occurred.
                        if (!string.IsNullOrWhiteSpace(idobject.ToString()))
                        {
                            trinfo.RowId = idobject.ToString();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Only the exception message is logged; the caller receives a fixed message
                    // instead of the exception itself.
                    exlog.InsException("CgQuotaDAO.cs Ins", ex.Message);
                    trinfo.StrException = "插入记录异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 查询编号是否已经存在
        /// <param name="Appid">申请</param>
        /// <param name="State">状态</param>
        /// </summary>
        public GARTATRO.Model.DataSetInfo SelectQuota(string Appid, string State)
        {
            // Returns every column of the rows whose appid and state both match exactly. A zero
            // row count in Ds tells the caller that the pair is not present.
            dsinfo = new GARTATRO.Model.DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select * from [cg_quota] where appid=@appid AND state=@state";
                cmd.Parameters.AddWithValue("@appid", Appid);
                cmd.Parameters.AddWithValue("@state", State);
                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                sda.SelectCommand = cmd;
                try
                {
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgQuotaDAO.cs SelectQuota", ex.Message);
                    dsinfo.StrException = "查询异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询付款单并列，在签名时的统计
        /// </summary>
        public int Rows(string PayId, string State)
        {
            // Stays 0 when the query fails, so a database error reads the same as having no
            // matching rows.
            int rowsnumber = 0;
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlCmd = conn.CreateCommand();
                // Counts rows sharing this payid whose state equals State exactly.
                sqlCmd.CommandText = "select COUNT(*) from [cg_quota] where payid=@payid AND state=@state";
                sqlCmd.Parameters.AddWithValue("@payid", PayId);
                sqlCmd.Parameters.AddWithValue("@state", State);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    object numberobj = sqlCmd.ExecuteScalar();
                    if (numberobj != null)
                    {
                        rowsnumber = Convert.ToInt16(numberobj);
                    }
                    conn.Close();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgQuotaDAO.cs Rows", ex.Message);
                }
            }
            return rowsnumber;
        }
        /// <summary>
        /// 统计未完成额度记录数.
        /// </summary>
        public int RowsNotFinish(string PayId)
        {
            int rowsfinish = 0;
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlCmd = conn.CreateCommand();
                // Only the two literal state values count as unfinished. Rows for the same payid
                // in other states, such as '报账', '取消' or '退回' from InsertQuota's State list, are
                // not counted.
                sqlCmd.CommandText = "select COUNT(*) from [cg_quota] where payid=@payid AND (state='计划' OR state='已分配')";
                sqlCmd.Parameters.AddWithValue("@payid", PayId);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    object numberobj = sqlCmd.ExecuteScalar();
                    if (numberobj != null)
                    {
                        rowsfinish = Convert.ToInt16(numberobj);
                    }
                    conn.Close();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgQuotaDAO.cs RowsNotFinish", ex.Message);
                }
            }
            return rowsfinish;
        }
        /// <summary>
        /// 只获取额度的状态
        /// </summary>
        public string GetState(string QuotaId)
        {
            // An empty string comes back in three cases that callers cannot tell apart: no row
            // with this id, a NULL state, or a failed query.
            string strstate = string.Empty;
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlCmd = conn.CreateCommand();
                sqlCmd.CommandText = "select state from [cg_quota] where id=@QuotaId ";
                sqlCmd.Parameters.AddWithValue("@QuotaId", QuotaId);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    Object stateobj = sqlCmd.ExecuteScalar();
                    if (stateobj != null)
                    {
                        strstate = stateobj.ToString();
                    }
                    conn.Close();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgQuotaDAO.cs GetState", ex.Message);
                }
            }
            return strstate;
        }
        /// <summary>
        /// 组合条件查询额度分配表
        /// <param name="Type">字符类{所有|额度增加|额度减少}</param>
        /// <param name="QuotaState">字符类{所有|从申请人处扣减|预拨额度|额度已用完}</param>
        /// <param name="Department">部门 </param>
        /// <param name="Date1">日期1</param>
        /// <param name="Date2">日期2</param>
        /// <param name="ConName">申请号/申请名称</param>
        /// <returns>查询结果集</returns>
        /// </summary>
        public GARTATRO.Model.DataSetInfo SelectQuota(string Type, string QuotaState, string Department, DateTime Date1, DateTime Date2, string ConName)
        {
            dsinfo = new GARTATRO.Model.DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                // Only fixed SQL fragments are appended here, while the filter values are bound as
                // parameters further down. filterState and filterDepartment drive both the
                // fragment and the matching parameter, so the two must stay in step.
                StringBuilder wheresql = new StringBuilder();
                // Type is compared exactly and case-sensitively. '所有' or any other value adds no
                // money filter, and rows with money 0 appear only in that case, since both '>0'
                // and '<0' exclude them.
                if (String.Equals(Type, "额度增加", StringComparison.Ordinal))
                {
                    wheresql.Append(" AND money>0 ");
                }
                else if (String.Equals(Type, "额度减少", StringComparison.Ordinal))
                {
                    wheresql.Append(" AND money<0 ");
                }
                // Only the exact text '所有' turns the state filter off. A null QuotaState does not
                // equal it, so the filter stays on and is bound as an empty string below; the
                // department filter follows the same rule.
                bool filterState = !String.Equals(QuotaState, "所有", StringComparison.Ordinal);
                if (filterState)
                {
                    wheresql.Append(" AND state=@state ");
                }
                bool filterDepartment = !String.Equals(Department, "所有", StringComparison.Ordinal);
                if (filterDepartment)
                {
                    wheresql.Append(" AND department=@department ");
                }
                SqlCommand cmd = conn.CreateCommand();
                // Both date bounds are inclusive and compared with the full quotadate datetime, so
                // a Date2 at 00:00 leaves out records made later that day. ConName matches either
                // the appid exactly or any appname containing it; an empty ConName becomes '%%'
                // and matches every non-null appname. Style 23 gives yyyy-mm-dd and style 20 gives
                // yyyy-mm-dd hh:mi:ss; newest ids come first.
                cmd.CommandText = "select [id],CONVERT(varchar(100),[quotadate],23) AS quotadate,[department],[money],[appid],[appname],[payid],[note],[annex],[balance],[state],[managerid],[manager],CONVERT(varchar(100),[managertime],20) AS managertime from [cg_quota] where quotadate>=@date1 AND quotadate<=@date2 AND (appid=@appid OR appname LIKE @conname) " + wheresql.ToString() + " order by id desc";
                cmd.Parameters.AddWithValue("@date1", Date1);
                cmd.Parameters.AddWithValue("@date2", Date2);
                cmd.Parameters.AddWithValue("@appid", ConName);
                cmd.Parameters.AddWithValue("@conname", "%" + ConName + "%");
                if (filterState)
                {
                    cmd.Parameters.AddWithValue("@state", QuotaState ?? string.Empty);
                }
                if (filterDepartment)
                {
                    cmd.Parameters.AddWithValue("@department", Department ?? string.Empty);
                }
                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                sda.SelectCommand = cmd;
                try
                {
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgQuotaDAO.cs SelectQuota", ex.Message);
                    dsinfo.StrException = "查询额度分配记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 修改额度分配表状态
        /// <param name="StrId">记录Id</param>
        /// <param name="StrState">记录状态</param>
		/// <param name="Note">备注</param>
        /// </summary>
        public GARTATRO.Model.TransitInfo UpdateQuota(string StrId, string StrState, string Note)
        {
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // State and note are both overwritten, so an empty Note clears the earlier note.
                // SuccessRows is 0 when no row has this id, and that is still reported without
                // StrException.
                cmd.CommandText = "UPDATE cg_quota SET state=@state,note=@note where id=@StrId";
                cmd.Parameters.AddWithValue("@state", StrState);
                cmd.Parameters.AddWithValue("@StrId", StrId);
                cmd.Parameters.AddWithValue("@note", Note);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgQuotaDAO.cs UpdateQuota", ex.Message);
                    trinfo.StrException = "修改异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 获取额度，为了给分配额度重新赋值使用.
        /// </summary>
        public decimal GetMoney(string Id)
        {
            // Stays 0 when no row matches, when money is NULL, or when the query fails, so all
            // three return 0.
            decimal MovieMoney = 0;
            dsinfo = new GARTATRO.Model.DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select money from [cg_quota] where id=@id";
                cmd.Parameters.AddWithValue("@id", Id);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    object moviemoneyobj = cmd.ExecuteScalar();
                    if (moviemoneyobj != null)
                    {
                        if (!string.IsNullOrWhiteSpace(moviemoneyobj.ToString()))
                        {
                            // Parsed from its text form with the same format provider that
                            // InsertQuota uses for balances.
                            MovieMoney = Convert.ToDecimal(moviemoneyobj.ToString(), mg.Cu());
                        }
                    }
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgQuotaDAO.cs GetMoney", ex.Message);
                }
            }
            // The stored amount is returned with its sign flipped: money 500 yields -500, and -200
            // yields 200. Inserting this value through InsertQuota therefore cancels the original
            // amount in the running balance.
            return -MovieMoney;
        }
    }
}
