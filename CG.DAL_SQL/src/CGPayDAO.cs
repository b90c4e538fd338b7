/*
 * Reads and writes rows of the cg_pay table, where each row is one instalment of a contract
 * identified by conid and numbered by payorder; some listings also join cg_contract for the
 * company name and cg_quota for quota amounts. Every method creates its own SqlConnection from the
 * decrypted connection string, runs one parameterised statement and disposes the connection when
 * its using block ends. Write methods report through a TransitInfo holding either the affected row
 * count or a fixed error text. Scalar lookups fall back to 0 or an empty string, and listings
 * return a DataTable that is empty after a failure. Exceptions raised while opening or executing
 * are logged through exlog and not rethrown, and the methods need no particular call order.
 */
using GARTATRO.Model;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;

namespace CG.DAL_SQL
{
    #region 合同付款
    /// <summary>
    /// Keeps no connection between calls; its only state is the helper objects below and the two
    /// result holders, trinfo and dsinfo, which methods replace at the start of each call.
    /// </summary>
    public class CGPayDAO
    {
        /// <summary>
        /// Passed as mg.Cu() to Convert.ToDecimal in GetPlanMoney, GetPaySum and GetPayPlanSum when
        /// the scalar result is parsed from its string form.
        /// </summary>
        private readonly CultureHelper mg = new CultureHelper();
        /// <summary>
        /// Result holder for the write methods: each of them assigns a new TransitInfo here first,
        /// fills SuccessRows or StrException, and returns this same object, so no value from an
        /// earlier call carries over.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// SelectPayId fills this with the query's DataSet or an error text and returns it; other
        /// methods only replace it with a fresh instance.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Receives a tag and the exception message from every catch block. Tags repeat:
        /// 'CGPayDAO.cs Up' comes from UpdatePaidRecord, UpdatePaymentDetails and UpdateAuditState,
        /// 'CGPayDAO.cs SelectPaySum' from both sum methods, and 'CGPayDAO.cs SelectPay' from most
        /// listings, so a log entry does not always identify its method.
        /// </summary>
        private readonly GARTATRO.DAL_SQL.LSExceptionDAO exlog = new GARTATRO.DAL_SQL.LSExceptionDAO();
        /// <summary>
        /// DecryptLsString() is called once per method to build each new SqlConnection. It runs
        /// outside the try blocks, so a failure there reaches the caller instead of being logged.
        /// </summary>
        readonly GARTATRO.DAL_SQL.LSConfigStringDAO configstringDAO = new GARTATRO.DAL_SQL.LSConfigStringDAO();

        /// <summary>
        /// Adds one planned instalment. money, docid, payeddate and the accountant columns are not
        /// in the column list, so they get whatever the table supplies when a column is omitted. On
        /// success SuccessRows is the count from ExecuteNonQuery. On failure SuccessRows is not
        /// assigned and StrException carries the fixed text below.
        /// </summary>
        public TransitInfo InsertPay(string ConId, string ConName, string Department, string Funds, int PayOrder, DateTime PlanPayDate, decimal PlanMoney, string State, string ManagerId, string ManagerName, string PayNote)
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                // CreateCommand binds the command to conn, so it runs on the connection opened
                // inside the try without its Connection property being set.
                SqlCommand myCommand = conn.CreateCommand();
                myCommand.CommandType = CommandType.Text;
                // The column list order differs from the order of the AddWithValue calls.
                // Parameters bind by name, so the order in which they are added does not matter.
                myCommand.CommandText = "INSERT INTO cg_pay (conid,conname,payorder,planpaydate,planmoney,managerid,managername,managerdate,state,department,funds,paynote) VALUES (@conid,@conname,@payorder,@planpaydate,@planmoney,@managerid,@managername,@managerdate,@state,@department,@funds,@paynote)";
                myCommand.Parameters.AddWithValue("@conid", ConId);
                myCommand.Parameters.AddWithValue("@conname", ConName);
                myCommand.Parameters.AddWithValue("@payorder", PayOrder);
                myCommand.Parameters.AddWithValue("@planpaydate", PlanPayDate);
                myCommand.Parameters.AddWithValue("@planmoney", PlanMoney);
                myCommand.Parameters.AddWithValue("@managerid", ManagerId);
                myCommand.Parameters.AddWithValue("@managername", ManagerName);
                // managerdate is always taken from the clock of the process running this code at
                // insert time; callers cannot supply it.
                myCommand.Parameters.AddWithValue("@managerdate", DateTime.Now);
                myCommand.Parameters.AddWithValue("@state", State);
                myCommand.Parameters.AddWithValue("@department", Department);
                myCommand.Parameters.AddWithValue("@funds", Funds);
                myCommand.Parameters.AddWithValue("@paynote", PayNote);
                try
                {
                    // The connection was created a few lines above and is still closed here, so
                    // Open runs on every call. Open sits inside the try, so a connection failure
                    // is logged rather than thrown.
                    if (conn.State == ConnectionState.Closed)//如果连接是关闭的
                    {
                        conn.Open();
                    }
                    trinfo.SuccessRows = myCommand.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // Only the log gets the exception message; the caller sees the fixed
                    // StrException text. Returning inside the using block still disposes the
                    // connection.
                    exlog.InsException("CGPayDAO.cs Ins", ex.Message);
                    trinfo.StrException = "插入记录异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Inserts an instalment that has already been paid, in one statement. Besides the planned
        /// fields it writes money, docid and payeddate (taken from PayDate), while the accountant
        /// columns stay out of the list. State is stored exactly as passed. Failure handling and
        /// the log tag are the same as in InsertPay, so the log cannot tell the two apart.
        /// </summary>
        public TransitInfo InsertPaidRecord(string Conid, string ConName, string Department, string Funds, int PayOrder, DateTime PlanPayDate, decimal PlanMoney, DateTime PayDate, decimal Money, string DocId, string PayNote, string State, string ManagerId, string ManagerName)
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = conn.CreateCommand();
                myCommand.CommandType = CommandType.Text;
                // The two string pieces join without a space before VALUES; the closing
                // parenthesis of the column list keeps the statement well formed.
                myCommand.CommandText = "INSERT INTO cg_pay (conid,conname,department,funds,payorder,planmoney,planpaydate,money,docid,payeddate,managerid,managername,managerdate,state,paynote)"
                    + "VALUES (@conid,@conname,@department,@funds,@payorder,@planmoney,@planpaydate,@money,@docid,@payeddate,@managerid,@managername,@managerdate,@state,@paynote)";
                myCommand.Parameters.AddWithValue("@conid", Conid);
                myCommand.Parameters.AddWithValue("@conname", ConName);
                myCommand.Parameters.AddWithValue("@department", Department);
                myCommand.Parameters.AddWithValue("@funds", Funds);
                myCommand.Parameters.AddWithValue("@payorder", PayOrder);
                myCommand.Parameters.AddWithValue("@planmoney", PlanMoney);
                myCommand.Parameters.AddWithValue("@planpaydate", PlanPayDate);
                myCommand.Parameters.AddWithValue("@money", Money);
                myCommand.Parameters.AddWithValue("@docid", DocId);
                myCommand.Parameters.AddWithValue("@payeddate", PayDate);
                myCommand.Parameters.AddWithValue("@managerid", ManagerId);
                myCommand.Parameters.AddWithValue("@managername", ManagerName);
                myCommand.Parameters.AddWithValue("@managerdate", DateTime.Now);
                myCommand.Parameters.AddWithValue("@state", State);
                myCommand.Parameters.AddWithValue("@paynote", PayNote);
                try
                {
                    if (conn.State == ConnectionState.Closed)//如果连接是关闭的
                    {
                        conn.Open();
                    }
                    trinfo.SuccessRows = myCommand.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGPayDAO.cs Ins", ex.Message);
                    trinfo.StrException = "插入记录异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Records a payment on an existing row chosen by id. It overwrites state, paid date,
        /// amount, document id, note and both accountant dates with the values given. Both
        /// accountant dates come from the caller, while UpdatePaymentDetails later changes only
        /// accountantDateLast and leaves accountantDate as written here.
        /// </summary>
        public TransitInfo UpdatePaidRecord(
           string PayId
           , string State
           , DateTime PayDate
           , decimal Money
           , string DocId
           , string PayNote
           , string AccountantId
           , string AccountantName
           , DateTime AccountantDate
           , DateTime AccountantDateLast
            )
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = conn.CreateCommand();
                myCommand.CommandType = CommandType.Text;
                // All nine columns are set together, so a caller that wants to keep a current
                // value must read it first, for example through SelectPayId. An id that matches no
                // row gives SuccessRows 0 and no StrException.
                myCommand.CommandText = "UPDATE cg_pay SET state=@state,payeddate=@payeddate,money=@money,docid=@docid, paynote=@paynote,accountantId=@accountantId,accountantName=@accountantName,accountantDate=@accountantDate,accountantDateLast =@accountantDateLast where id=@id";
                myCommand.Parameters.AddWithValue("@id", PayId);
                myCommand.Parameters.AddWithValue("@state", State);
                myCommand.Parameters.AddWithValue("@payeddate", PayDate);
                myCommand.Parameters.AddWithValue("@money", Money);
                myCommand.Parameters.AddWithValue("@docid", DocId);
                myCommand.Parameters.AddWithValue("@paynote", PayNote);
                myCommand.Parameters.AddWithValue("@accountantId", AccountantId);
                myCommand.Parameters.AddWithValue("@accountantName", AccountantName);
                myCommand.Parameters.AddWithValue("@accountantDate", AccountantDate);
                myCommand.Parameters.AddWithValue("@accountantDateLast", AccountantDateLast);
                try
                {
                    if (conn.State == ConnectionState.Closed)//如果连接是关闭的
                    {
                        conn.Open();
                    }
                    trinfo.SuccessRows = myCommand.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGPayDAO.cs Up", ex.Message);
                    trinfo.StrException = "修改异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// Edits only payeddate, docid, paynote and accountantDateLast of the row with the given
        /// id. State, money and accountantDate keep the values written by UpdatePaidRecord or by
        /// the insert methods. If no row has that id, SuccessRows is 0.
        /// </summary>
        public TransitInfo UpdatePaymentDetails(
            string PayId
            , DateTime PayDate
            , string DocId
            , string PayNote
            , DateTime AccountantDateLast
           )
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = conn.CreateCommand();
                myCommand.CommandType = CommandType.Text;
                myCommand.CommandText = "UPDATE cg_pay SET payeddate=@payeddate,docid=@docid,paynote=@paynote,accountantDateLast=@accountantDateLast where id=@id";
                myCommand.Parameters.AddWithValue("@id", PayId);
                myCommand.Parameters.AddWithValue("@payeddate", PayDate);
                myCommand.Parameters.AddWithValue("@docid", DocId);
                myCommand.Parameters.AddWithValue("@paynote", PayNote);
                myCommand.Parameters.AddWithValue("@accountantDateLast", AccountantDateLast);
                try
                {
                    if (conn.State == ConnectionState.Closed)//如果连接是关闭的
                    {
                        conn.Open();
                    }
                    trinfo.SuccessRows = myCommand.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGPayDAO.cs Up", ex.Message);
                    trinfo.StrException = "修改异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Removes one instalment by id; T-SQL accepts DELETE without FROM. If the id is absent,
        /// SuccessRows is 0 and no error text is set.
        /// </summary>
        public TransitInfo Del(string PayId)
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = conn.CreateCommand();
                myCommand.CommandType = CommandType.Text;
                myCommand.CommandText = "DELETE cg_pay where id=@id";//删除
                myCommand.Parameters.AddWithValue("@id", PayId);
                try
                {
                    if (conn.State == ConnectionState.Closed)//如果连接是关闭的
                    {
                        conn.Open();
                    }
                    trinfo.SuccessRows = myCommand.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGPayDAO.cs Del", ex.Message);
                    trinfo.StrException = "删除付款异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Removes every instalment whose conid equals Iouid in one statement, so SuccessRows is
        /// the number of instalments the contract had, or 0 if it had none. Rows in cg_contract and
        /// cg_quota are not touched.
        /// </summary>
        public TransitInfo DelIouid(string Iouid)
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = conn.CreateCommand();
                myCommand.CommandType = CommandType.Text;
                myCommand.CommandText = "DELETE cg_pay where conid=@conid";//删除
                myCommand.Parameters.AddWithValue("@conid", Iouid);
                try
                {
                    if (conn.State == ConnectionState.Closed)//如果连接是关闭的
                    {
                        conn.Open();
                    }
                    trinfo.SuccessRows = myCommand.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGPayDAO.cs DelIouid", ex.Message);
                    trinfo.StrException = "删除付款异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Returns planmoney from a row of the contract whose state is not '完成'. Rows with a NULL
        /// state also fail the != test and are skipped. ExecuteScalar reads only the first column
        /// of the first row, and the query has no ORDER BY, so with several such rows only one
        /// value is returned. No row, a NULL value or any error gives 0.
        /// </summary>
        public decimal GetPlanMoney(string ConId)
        {
            decimal num;
            num = 0m;
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = conn.CreateCommand();
                myCommand.CommandText = "select planmoney from [cg_pay] where conid=@conid AND state!='完成'";
                myCommand.Parameters.AddWithValue("@conid", ConId);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    Object MyObj = myCommand.ExecuteScalar();
                    // DBNull.Value is not null, but its ToString() is empty, so the whitespace
                    // test is what turns a NULL column into the 0 default without attempting a
                    // conversion.
                    if (MyObj != null && !string.IsNullOrWhiteSpace(MyObj.ToString()))
                    {
                        // ToString() formats the value with the current culture, while the parse
                        // uses the provider from mg.Cu(). Both must agree on the decimal separator
                        // for the number to come through unchanged.
                        num = Convert.ToDecimal(MyObj.ToString(), mg.Cu());
                    }
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGPayDAO.cs GetPlanMoney", ex.Message);
                }
            }
            return num;
        }

        /// <summary>
        /// Reads quotaid of the row with the given id. UpQuotaId writes this link, and SelectPayC
        /// and SelectPayD follow it to cg_quota. A missing row, a NULL or blank value, and a failed
        /// query all return the empty string, so a caller cannot tell these cases apart.
        /// </summary>
        public string GetQuoId(string Id)
        {
            string str;
            str = string.Empty;
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = conn.CreateCommand();
                myCommand.CommandText = "select quotaid from [cg_pay] where id=@id";
                myCommand.Parameters.AddWithValue("@id", Id);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    Object MyObj = myCommand.ExecuteScalar();
                    if (MyObj != null && !string.IsNullOrWhiteSpace(MyObj.ToString()))
                    {
                        str = MyObj.ToString();
                    }
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGPayDAO.cs GetQuoId", ex.Message);
                }
            }
            return str;
        }
        /// <summary>
        /// Reads the attachment column of the row with the given id, as written by UpAttachment. It
        /// uses the same empty-string fallback as GetQuoId for a missing row, a NULL or blank
        /// value, or an error.
        /// </summary>
        public string GetAtt(string Id)
        {
            string str;
            str = string.Empty;
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = conn.CreateCommand();
                myCommand.CommandText = "select attachment from [cg_pay] where id=@id";
                myCommand.Parameters.AddWithValue("@id", Id);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    Object MyObj = myCommand.ExecuteScalar();
                    if (MyObj != null && !string.IsNullOrWhiteSpace(MyObj.ToString()))
                    {
                        str = MyObj.ToString();
                    }
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGPayDAO.cs GetAtt", ex.Message);
                }
            }
            return str;
        }

        /// <summary>
        /// Lists every instalment of one contract in payorder order, with all columns including
        /// attachment. Dates come back as text: CONVERT style 23 gives yyyy-mm-dd for planpaydate
        /// and payeddate, and style 20 gives yyyy-mm-dd hh:mi:ss for the manager and accountant
        /// timestamps. Consumers therefore read strings, and NULL dates stay NULL.
        /// </summary>
        public DataTable SelectPay(string ConId)
        {
            DataTable dt = new DataTable();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = conn.CreateCommand();
                myCommand.CommandText = @"select [id]
                  ,[conid]
                  ,[conname]
                  ,[department]
                  ,[funds]
                  ,[payorder]
                  ,[planmoney]
                  ,CONVERT(varchar(100),[planpaydate],23) AS planpaydate
                  ,[money]
                  ,[docid]
                  ,[attachment]
                  ,[paynote]
                  ,CONVERT(varchar(100),[payeddate],23) AS payeddate
                  ,[state]
                  ,[managerid]
                  ,[managername]
                  ,CONVERT(varchar(100),[managerdate],20) AS managerdate
                  ,[accountantId]
                  ,[accountantName]
                  ,CONVERT(varchar(100),[accountantDate],20) AS accountantDate
                  ,CONVERT(varchar(100),[accountantDateLast],20) AS accountantDateLast
                   from [cg_pay] where conid=@conid  order by payorder";
                myCommand.Parameters.AddWithValue("@conid", ConId);
                SqlDataAdapter adapter = new SqlDataAdapter();
                DataSet ds = new DataSet();
                adapter.SelectCommand = myCommand;
                try
                {
                    // Fill opens the closed connection itself and closes it again, so this method
                    // has no explicit Open. After a failure dt is still the empty table created
                    // above, with no columns.
                    adapter.Fill(ds);
                    dt = ds.Tables[0];
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGPayDAO.cs SelectPay", ex.Message);
                }
            }
            return dt;
        }
        /// <summary>
        /// Lists the same rows narrowed to one exact state value, but without the attachment
        /// column, so code that reads attachment must use the one-argument overload. State is
        /// compared with '=', so a NULL state never matches, and no value here means 'all'.
        /// </summary>
        public DataTable SelectPay(string ConId, string State)
        {
            DataTable dt = new DataTable();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = conn.CreateCommand();
                myCommand.CommandText = @"select [id]
                  ,[conid]
                  ,[conname]
                  ,[department]
                  ,[funds]
                  ,[payorder]
                  ,[planmoney]
                  ,CONVERT(varchar(100),[planpaydate],23) AS planpaydate
                  ,[money]
                  ,[docid]
                  ,[paynote]
                  ,CONVERT(varchar(100),[payeddate],23) AS payeddate
                  ,[state]
                  ,[managerid]
                  ,[managername]
                  ,CONVERT(varchar(100),[managerdate],20) AS managerdate
                  ,[accountantId]
                  ,[accountantName]
                  ,CONVERT(varchar(100),[accountantDate],20) AS accountantDate
                  ,CONVERT(varchar(100),[accountantDateLast],20) AS accountantDateLast from [cg_pay] where conid=@conid AND state=@state order by payorder";
                myCommand.Parameters.AddWithValue("@conid", ConId);
                myCommand.Parameters.AddWithValue("@state", State);
                SqlDataAdapter adapter = new SqlDataAdapter();
                DataSet ds = new DataSet();
                adapter.SelectCommand = myCommand;
                try
                {
                    adapter.Fill(ds);
                    dt = ds.Tables[0];
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGPayDAO.cs SelectPay", ex.Message);
                }
            }
            return dt;
        }
        #region 付款查询
        #region 按合同编号查询
        /// <summary>
        /// 按合同编号查询
        /// </summary>
        /// <param name="ConId">合同编号</param>
        /// <returns>付款</returns>
        public decimal GetPaySum(string ConId)
        {
            // Sums money over all rows of the contract whatever their state; rows whose money is
            // NULL add nothing. Example: money values 100, NULL and 250 give 350. When no row
            // matches, SUM returns NULL, which arrives as DBNull. Its empty ToString() makes
            // Convert.ToDecimal throw, and the catch logs this and returns 0.
            decimal result;
            result = 0m;
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = conn.CreateCommand();
                myCommand.CommandText = "select SUM(money) from [cg_pay] where conid=@conid ";
                myCommand.Parameters.AddWithValue("@conid", ConId);
                try
                {
                    if (conn.State == ConnectionState.Closed)//如果连接是关闭的
                    {
                        conn.Open();
                    }
                    Object MyObj = myCommand.ExecuteScalar();
                    if (MyObj != null)
                    {
                        result = Convert.ToDecimal(MyObj.ToString(), mg.Cu());
                    }
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGPayDAO.cs SelectPaySum", ex.Message);
                    return 0m;
                }
            }
            return result;
        }
        #endregion 按合同编号查询
        #region 按合同编号查询
        /// <summary>
        /// 按合同编号查询
        /// </summary>
        /// <param name="ConId">合同编号</param>
        /// <returns>付款</returns>
        public decimal GetPayPlanSum(string ConId)
        {
            // Adds planmoney only over rows whose state is exactly '计划'. Example: three rows of
            // 200 with states '计划', '计划' and '完成' give 400. No matching row takes the same DBNull
            // path as GetPaySum and yields 0.
            decimal result;
            result = 0m;
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = conn.CreateCommand();
                myCommand.CommandText = "select SUM(planmoney) from [cg_pay] where conid=@conid AND state='计划'";
                myCommand.Parameters.AddWithValue("@conid", ConId);
                try
                {
                    if (conn.State == ConnectionState.Closed)//如果连接是关闭的
                    {
                        conn.Open();
                    }
                    Object MyObj = myCommand.ExecuteScalar();
                    if (MyObj != null)
                    {
                        result = Convert.ToDecimal(MyObj.ToString(), mg.Cu());
                    }
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGPayDAO.cs SelectPaySum", ex.Message);
                    return 0m;
                }
            }
            return result;
        }
        #endregion 按合同编号查询
        #region 按管理员、支付状态、支付日期查询
        /// <summary>
        /// 按管理员、支付状态、支付日期查询
        /// </summary>
        public DataTable SelectPayA(string ManagerId, string State, DateTime PlanPayDate, string Funds,string ConName)
        {        
            // Lists one manager's instalments in one state that are due by the day of PlanPayDate,
            // earliest planned date first. Whether funds also filters is decided just below.
            string strFunds = string.Empty;
            // The literal "所有" switches off the funds filter (the six-argument overload also takes it).
            if (!string.Equals(Funds, "所有", StringComparison.Ordinal))
            {
                strFunds = " AND cg_pay.funds=@funds ";
            }
            DataTable dt = new DataTable();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = conn.CreateCommand();
                // company comes from a correlated subquery. A pay row with no contract still
                // appears, with a NULL company. A conid with two cg_contract rows makes the
                // subquery return several values, so SQL Server aborts the query and an empty
                // table is returned. ConName matches either an exact conid or a substring of
                // conname, so '%' and '_' typed into it act as LIKE wildcards, and an empty
                // ConName matches every non-NULL conname.
                myCommand.CommandText = @"select 
                    cg_pay.[department]
                    ,cg_pay.[conid]
                    ,cg_pay.[conname]
                    ,(SELECT cg_contract.company 
                    FROM cg_contract 
                    WHERE cg_contract.conid = cg_pay.conid ) AS company
                    ,cg_pay.[payorder]
                    ,cg_pay.[planmoney]
                    ,cg_pay.[paynote],
                    CONVERT(varchar(100),cg_pay.[planpaydate],23) AS planpaydate 
                    from [cg_pay] 
                    where 
                    cg_pay.managerid=@managerid 
                    AND cg_pay.state=@state 
                    AND cg_pay.planpaydate<@planpaydate 
                    AND (cg_pay.conid=@appid OR cg_pay.conname LIKE @conname) " + strFunds + " order by cg_pay.planpaydate";
                myCommand.Parameters.AddWithValue("@managerid", ManagerId);
                myCommand.Parameters.AddWithValue("@state", State);
                // Comparing planpaydate with '<' against PlanPayDate plus one day keeps the whole
                // calendar day when PlanPayDate is at midnight. Example: midnight of day D admits
                // everything before midnight of D+1. If PlanPayDate carries a time T, rows up to
                // time T on D+1 are also admitted.
                myCommand.Parameters.AddWithValue("@planpaydate", PlanPayDate.AddDays(1));
                myCommand.Parameters.AddWithValue("@appid", ConName);
                myCommand.Parameters.AddWithValue("@conname", "%" + ConName + "%");
                myCommand.Parameters.AddWithValue("@funds", Funds);
                SqlDataAdapter adapter = new SqlDataAdapter();
                DataSet ds = new DataSet();
                adapter.SelectCommand = myCommand;
                try
                {
                    adapter.Fill(ds);
                    dt = ds.Tables[0];
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGPayDAO.cs SelectPay", ex.Message);
                }
            }
            return dt;
        }
        #endregion 按管理员、支付状态、支付日期查询
        #region 按管理员、支付状态、支付日期查询
        /// <summary>
        /// 按管理员、支付状态、支付日期查询
        /// </summary>
        public DataTable SelectPay(string ManagerId, string State, DateTime PlanPayDate, string Funds, string ConName, string Company)
        {
            // This is the same manager listing as SelectPayA, with an added company substring
            // filter and with company taken from a LEFT JOIN instead of a subquery.
            string strFunds = string.Empty;
            // "所有支付类别", or the "所有" used by the other listings, switches off the funds filter.
            if (!string.Equals(Funds, "所有支付类别", StringComparison.Ordinal) && !string.Equals(Funds, "所有", StringComparison.Ordinal))
            {
                strFunds = " AND cg_pay.funds=@funds ";
            }
            DataTable dt = new DataTable();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = conn.CreateCommand();
                // The company LIKE test sits in WHERE. A pay row whose conid has no cg_contract
                // row therefore has a NULL company, fails LIKE and is dropped, even when Company
                // is empty. A conid with two contract rows yields its pay row twice, once per
                // contract.
                myCommand.CommandText = @"select 
                    cg_pay.[department]
                    ,cg_pay.[conid]
                    ,cg_pay.[conname]
                    ,cg_contract.company
                    ,cg_pay.[payorder]
                    ,cg_pay.[planmoney]
                    ,cg_pay.[paynote],
                    CONVERT(varchar(100),cg_pay.[planpaydate],23) AS planpaydate 
                    from [cg_pay] 
                    LEFT JOIN cg_contract
                    ON cg_contract.conid = cg_pay.conid
                    where 
                    cg_pay.managerid=@managerid 
                    AND cg_pay.state=@state 
                    AND cg_pay.planpaydate<@planpaydate 
                    AND (cg_pay.conid=@appid OR cg_pay.conname LIKE @conname)
                    AND cg_contract.company LIKE @company" + strFunds + " order by cg_pay.planpaydate";
                myCommand.Parameters.AddWithValue("@managerid", ManagerId);
                myCommand.Parameters.AddWithValue("@state", State);
                myCommand.Parameters.AddWithValue("@planpaydate", PlanPayDate.AddDays(1));
                myCommand.Parameters.AddWithValue("@appid", ConName);
                myCommand.Parameters.AddWithValue("@conname", "%" + ConName + "%");
                // Company is wrapped in '%' so it matches anywhere in the name. An empty Company
                // gives '%%', which matches every non-NULL company.
                myCommand.Parameters.AddWithValue("@company", "%" + Company + "%");
                myCommand.Parameters.AddWithValue("@funds", Funds);
                SqlDataAdapter adapter = new SqlDataAdapter();
                DataSet ds = new DataSet();
                adapter.SelectCommand = myCommand;
                try
                {
                    adapter.Fill(ds);
                    dt = ds.Tables[0];
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGPayDAO.cs SelectPay", ex.Message);
                }
            }
            return dt;
        }
        #endregion 按管理员、支付状态、支付日期查询
        #region 按支付日期、资金类型、单据查询
        /// <summary>
        /// Builds a search over paid records: each argument either adds one AND clause or turns its
        /// filter off, and the clauses follow a fixed condition on contract and company. DocId and
        /// Att use 'all' for no filter and a blank value for 'empty or NULL'. Funds and State use
        /// '所有' for no filter, and an empty ManagerId means any manager. A blank first department
        /// means any department, and a PlanPayDate in year 9999 skips the paid-date range. Rows are
        /// ordered by conid, then payorder.
        /// </summary>
        public DataTable SelectPay(string State, DateTime PlanPayDate, DateTime PlanPayDate1, string[] ArrDep, string Funds, string DocId, string ConName, string Company, string ManagerId, string Att)
        {
            DataTable dt = new DataTable();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                StringBuilder strSqlWhere = new StringBuilder();
                if (!string.Equals(DocId, "all", StringComparison.Ordinal))
                {
                    // A blank DocId selects rows with no document: it matches both '' and NULL.
                    // Any other value must equal docid exactly.
                    if (string.IsNullOrWhiteSpace(DocId))
                    {
                        strSqlWhere.Append("AND ( cg_pay.docid='' OR cg_pay.docid IS NULL )");
                    }
                    else
                    {
                        strSqlWhere.Append("AND cg_pay.docid=@docid ");
                    }
                }
                // Att follows the same three-way rule as DocId, applied to the attachment column.
                if (!string.Equals(Att, "all", StringComparison.Ordinal))
                {
                    if (string.IsNullOrWhiteSpace(Att))
                    {
                        strSqlWhere.Append("AND ( cg_pay.attachment='' OR cg_pay.attachment IS NULL )");
                    }
                    else
                    {
                        strSqlWhere.Append("AND cg_pay.attachment=@attachment ");
                    }
                }
                // Only the empty string turns the manager filter off. A null ManagerId is not
                // equal to string.Empty, so the clause is added and @managerid is bound to ''
                // below, matching only rows whose managerid is ''.
                if (ManagerId != string.Empty)
                {
                    strSqlWhere.Append("AND cg_pay.managerid=@managerid ");
                }
                if (!string.Equals(Funds, "所有", StringComparison.Ordinal))
                {
                    strSqlWhere.Append("AND cg_pay.funds=@funds ");
                }
                StringBuilder sbWhere = new StringBuilder();
                // ArrDep must not be null, because Length is read here outside any try. Only
                // ArrDep[0] is tested for blank; later blank entries still add a department=''
                // alternative. Example: {"A","B","C"} builds (cg_pay.department=@dep0 OR
                // cg_pay.department=@dep1 OR cg_pay.department=@dep2); {"","B"} builds nothing, so
                // no department filter applies.
                if (ArrDep.Length > 0 && !string.IsNullOrWhiteSpace(ArrDep[0]))
                {
                    sbWhere.Append("(");
                    for (int i = 0; i < ArrDep.Length - 1; i++)
                    {
                        sbWhere.Append("cg_pay.department=@dep" + i + " OR ");
                    }
                    sbWhere.Append("cg_pay.department=@dep" + (ArrDep.Length - 1) + ") ");
                    if (sbWhere.Length > 0)
                    {
                        strSqlWhere.Append(" AND " + sbWhere);
                    }
                }
                // State '所有' removes the state filter. Any other value, including null, must match
                // exactly, and a null is bound as ''.
                if (!string.Equals(State, "所有", StringComparison.Ordinal))
                {
                    strSqlWhere.Append("AND cg_pay.state=@state ");
                }
                // A year of 9999 is the only way to turn the paid-date range off. When the range
                // applies, rows with a NULL payeddate drop out because comparisons with NULL are
                // never true.
                if (PlanPayDate.Year != 9999)
                {
                    strSqlWhere.Append("AND cg_pay.payeddate>=@payeddatefrom AND cg_pay.payeddate<@payeddateto ");
                }
                SqlCommand myCommand = conn.CreateCommand();
                // The LEFT JOIN together with the company LIKE in WHERE keeps only pay rows whose
                // contract's company contains Company. The fragments in strSqlWhere follow
                // directly after this condition, and each one starts with AND.
                myCommand.CommandText = "select " +
                    "cg_pay.[department]" +
                    ",cg_pay.[conid]" +
                    ",cg_pay.[conname]" +
                    ",cg_contract.company" +
                    ",cg_pay.[payorder]" +
                    ",CONVERT(varchar(100),cg_pay.[planpaydate],23) AS planpaydate" +
                    ",cg_pay.[planmoney]" +
                    ",cg_pay.[money]                   " +
                    ",cg_pay.[docid]" +
                    ",cg_pay.[attachment]" +
                    ",CONVERT(varchar(100)" +
                    ",cg_pay.[payeddate],23) AS payeddate" +
                    ",cg_pay.[state] " +
                    "from [cg_pay] " +
                    "left join cg_contract ON cg_pay.conid=cg_contract.conid " +
                        "WHERE " +
                        "(cg_pay.conid=@appid OR cg_pay.conname LIKE @conname) " +
                        "AND cg_contract.company LIKE @company " + strSqlWhere + " order by cg_pay.[conid],cg_pay.payorder";
                myCommand.Parameters.AddWithValue("@appid", ConName);
                myCommand.Parameters.AddWithValue("@conname", "%" + ConName + "%");
                myCommand.Parameters.AddWithValue("@company", "%" + Company + "%");
                // Every parameter is bound whether or not its clause was added; the statement
                // ignores the ones it does not reference. The ?? string.Empty makes sure no
                // parameter receives a null value.
                myCommand.Parameters.AddWithValue("@docid", DocId ?? string.Empty);
                myCommand.Parameters.AddWithValue("@attachment", Att ?? string.Empty);
                myCommand.Parameters.AddWithValue("@managerid", ManagerId ?? string.Empty);
                myCommand.Parameters.AddWithValue("@funds", Funds ?? string.Empty);
                myCommand.Parameters.AddWithValue("@state", State ?? string.Empty);
                myCommand.Parameters.AddWithValue("@payeddatefrom", PlanPayDate);
                // The upper bound is one day past PlanPayDate1, and the comparison is "<". A
                // value at midnight of day E therefore admits rows up to but excluding midnight of
                // E+1.
                myCommand.Parameters.AddWithValue("@payeddateto", PlanPayDate1.AddDays(1));
                // Adds one @depN parameter per ArrDep entry, with the same names the loop above
                // generated. They are bound even when the department clause was skipped.
                for (int i = 0; i < ArrDep.Length; i++)
                {
                    myCommand.Parameters.AddWithValue("@dep" + i, ArrDep[i] ?? string.Empty);
                }
                SqlDataAdapter adapter = new SqlDataAdapter();
                DataSet ds = new DataSet();
                adapter.SelectCommand = myCommand;
                try
                {
                    adapter.Fill(ds);
                    dt = ds.Tables[0];
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGPayDAO.cs SelectPay", ex.Message);
                }
            }
            return dt;
        }
        #endregion 按支付日期、资金类型、单据查询
        #region 按支付日期、资金类型、单据查询
        /// <summary>
        /// Runs the same search as the ten-argument SelectPay without the company filter. company
        /// is only reported, through a correlated subquery, so pay rows with no contract are kept
        /// with a NULL company. The filter switches and their 'all', '所有', blank and 9999
        /// conventions are the same, and results are again ordered by conid and payorder.
        /// </summary>
        public DataTable SelectPay(string State, DateTime PlanPayDate, DateTime PlanPayDate1, string[] ArrDep, string Funds, string DocId, string ConName, string ManagerId, string Att)
        {
            DataTable dt = new DataTable();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                StringBuilder sbAndWhere = new StringBuilder();
                if (!string.Equals(DocId, "all", StringComparison.Ordinal))
                {
                    if (string.IsNullOrWhiteSpace(DocId))
                    {
                        sbAndWhere.Append("AND ( cg_pay.docid='' OR cg_pay.docid IS NULL )");
                    }
                    else
                    {
                        sbAndWhere.Append("AND cg_pay.docid=@docid ");
                    }
                }
                if (!string.Equals(Att, "all", StringComparison.Ordinal))
                {
                    if (string.IsNullOrWhiteSpace(Att))
                    {
                        sbAndWhere.Append("AND ( cg_pay.attachment='' OR cg_pay.attachment IS NULL )");
                    }
                    else
                    {
                        sbAndWhere.Append("AND cg_pay.attachment=@attachment ");
                    }
                }
                // As in the ten-argument overload, only string.Empty turns the manager filter off;
                // null adds the filter with an empty value.
                if (ManagerId != string.Empty)
                {
                    sbAndWhere.Append("AND cg_pay.managerid=@managerid ");
                }
                if (!string.Equals(Funds, "所有", StringComparison.Ordinal))
                {
                    sbAndWhere.Append("AND cg_pay.funds=@funds ");
                }
                StringBuilder sbWhere = new StringBuilder();
                // The department clause is built the same way as in the other overload: ArrDep
                // must not be null, and only its first entry decides whether any department filter
                // applies.
                if (ArrDep.Length > 0 && !string.IsNullOrWhiteSpace(ArrDep[0]))
                {
                    sbWhere.Append("(");
                    for (int i = 0; i < ArrDep.Length - 1; i++)
                    {
                        sbWhere.Append("cg_pay.department=@dep" + i + " OR ");
                    }
                    sbWhere.Append("cg_pay.department=@dep" + (ArrDep.Length - 1) + ") ");
                    if (sbWhere.Length > 0)
                    {
                        sbAndWhere.Append(" AND " + sbWhere);
                    }
                }
                if (!string.Equals(State, "所有", StringComparison.Ordinal))
                {
                    sbAndWhere.Append("AND cg_pay.state=@state ");
                }
                // The paid-date range applies only when PlanPayDate's year is not 9999. When it
                // applies, it uses the same "<" against the day after PlanPayDate1.
                if (PlanPayDate.Year != 9999)
                {
                    sbAndWhere.Append("AND cg_pay.payeddate>=@payeddatefrom AND cg_pay.payeddate<@payeddateto ");
                }
                SqlCommand myCommand = conn.CreateCommand();
                // If cg_contract holds more than one row for a conid, the company subquery fails
                // at run time, the error is logged and the empty table is returned.
                myCommand.CommandText = "select " +
                    "cg_pay.[department]" +
                    ",cg_pay.[conid]" +
                    ",cg_pay.[conname]" +
                    ",(SELECT cg_contract.company " +
                    "FROM cg_contract " +
                    "WHERE cg_contract.conid = cg_pay.conid ) AS company" +
                    ",cg_pay.[payorder]" +
                    ",CONVERT(varchar(100),cg_pay.[planpaydate],23) AS planpaydate" +
                    ",cg_pay.[planmoney]" +
                    ",cg_pay.[money]                   " +
                    ",cg_pay.[docid]" +
                    ",cg_pay.[attachment]" +
                    ",CONVERT(varchar(100)" +
                    ",cg_pay.[payeddate],23) AS payeddate" +
                    ",cg_pay.[state] " +
                    "from [cg_pay] " +
                    "WHERE " +
                    "(cg_pay.conid=@appid OR cg_pay.conname LIKE @conname) " + sbAndWhere + " order by cg_pay.[conid],cg_pay.payorder";
                myCommand.Parameters.AddWithValue("@appid", ConName);
                myCommand.Parameters.AddWithValue("@conname", "%" + ConName + "%");
                myCommand.Parameters.AddWithValue("@docid", DocId ?? string.Empty);
                myCommand.Parameters.AddWithValue("@attachment", Att ?? string.Empty);
                myCommand.Parameters.AddWithValue("@managerid", ManagerId ?? string.Empty);
                myCommand.Parameters.AddWithValue("@funds", Funds ?? string.Empty);
                myCommand.Parameters.AddWithValue("@state", State ?? string.Empty);
                myCommand.Parameters.AddWithValue("@payeddatefrom", PlanPayDate);
                myCommand.Parameters.AddWithValue("@payeddateto", PlanPayDate1.AddDays(1));
                for (int i = 0; i < ArrDep.Length; i++)
                {
                    myCommand.Parameters.AddWithValue("@dep" + i, ArrDep[i] ?? string.Empty);
                }
                SqlDataAdapter adapter = new SqlDataAdapter();
                DataSet ds = new DataSet();
                adapter.SelectCommand = myCommand;
                try
                {
                    adapter.Fill(ds);
                    dt = ds.Tables[0];
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGPayDAO.cs SelectPay", ex.Message);
                }
            }
            return dt;
        }
        #endregion 按支付日期、资金类型、单据查询
        #region 按计划付款日期、支付状态、部门
        /// <summary>
        /// 按计划付款日期、支付状态、部门
        /// </summary>
        public DataTable SelectPay(string State, DateTime PlanPayDate, string Department, string ConName, string Company)
        {
            // Lists special-fund instalments due by the day of PlanPayDate. funds is fixed below,
            // and the clause held in strFunds filters by department unless Department is '所有'.
            // Contracts that still have a cg_quota row not in state '完成' are left out. Company
            // uses the same LEFT JOIN and LIKE as the other company filters, so pay rows with no
            // contract do not appear.
            string strFunds = string.Empty;
            if (!string.Equals(Department, "所有", StringComparison.Ordinal))
            {
                strFunds = " AND cg_pay.department=@department ";
            }
            DataTable dt = new DataTable();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = conn.CreateCommand();
                // The NOT IN subquery excludes a contract whose conid equals the appid of any
                // quota with a state other than '完成'. Quotas with a NULL state do not exclude
                // anything, because != with NULL is never true.
                myCommand.CommandText = @"select 
                cg_pay.[id],
                cg_pay.[department],
                cg_pay.[conid],
                cg_pay.[conname],
                cg_contract.company,
                cg_pay.[payorder],
                cg_pay.[planmoney],
                CONVERT(varchar(100),cg_pay.[planpaydate],23) AS planpaydate,
                cg_pay.[paynote]
                from [cg_pay] 
                LEFT JOIN cg_contract
                    ON cg_contract.conid = cg_pay.conid
                where 
                cg_pay.state=@state 
                AND cg_pay.planpaydate<@planpaydate 
                AND cg_pay.funds=@funds 
                " + strFunds + " AND (cg_pay.conid=@appid OR cg_pay.conname LIKE @conname) AND cg_contract.company LIKE @company AND cg_pay.conid NOT IN (select cg_quota.appid from cg_quota where  cg_quota.state !='完成') order by cg_pay.planpaydate";
                myCommand.Parameters.AddWithValue("@state", State);
                // The funds value is a fixed literal, not a caller argument, so this listing
                // covers only that funds type.
                myCommand.Parameters.AddWithValue("@funds", "专项支付");
                myCommand.Parameters.AddWithValue("@department", Department);
                myCommand.Parameters.AddWithValue("@planpaydate", PlanPayDate.AddDays(1));
                myCommand.Parameters.AddWithValue("@appid", ConName);
                myCommand.Parameters.AddWithValue("@conname", "%" + ConName + "%");
                myCommand.Parameters.AddWithValue("@company", "%" + Company + "%");
                SqlDataAdapter adapter = new SqlDataAdapter();
                DataSet ds = new DataSet();
                adapter.SelectCommand = myCommand;
                try
                {
                    adapter.Fill(ds);
                    dt = ds.Tables[0];
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGPayDAO.cs SelectPay", ex.Message);
                }
            }
            return dt;
        }
        #endregion 按计划付款日期、支付状态、部门
        #region 按计划付款日期、支付状态、部门
        /// <summary>
        /// 按计划付款日期、支付状态、部门
        /// </summary>
        public DataTable SelectPayB(string State, DateTime PlanPayDate, string Department, string ConName)
        {
            // Builds the same special-fund listing as the five-argument SelectPay, without the
            // company filter. company is fetched by a correlated subquery, so pay rows with no
            // contract are kept. A conid with several contract rows makes the query fail, and an
            // empty table is returned.
            string strFunds = string.Empty;
            if (!string.Equals(Department, "所有", StringComparison.Ordinal))
            {
                strFunds = " AND cg_pay.department=@department ";
            }
            DataTable dt = new DataTable();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = conn.CreateCommand();
                myCommand.CommandText = @"select 
                cg_pay.[id],
                cg_pay.[department],
                cg_pay.[conid],
                cg_pay.[conname],
               (SELECT cg_contract.company 
                    FROM cg_contract 
                    WHERE cg_contract.conid = cg_pay.conid ) AS company,
                cg_pay.[payorder],
                cg_pay.[planmoney],
                CONVERT(varchar(100),cg_pay.[planpaydate],23) AS planpaydate,
                cg_pay.[paynote]
                from [cg_pay]            
                where 
                cg_pay.state=@state 
                AND cg_pay.planpaydate<@planpaydate 
                AND cg_pay.funds=@funds 
                " + strFunds + " AND (cg_pay.conid=@appid OR cg_pay.conname LIKE @conname) AND cg_pay.conid NOT IN (select cg_quota.appid from cg_quota where  cg_quota.state !='完成') order by cg_pay.planpaydate";
                myCommand.Parameters.AddWithValue("@state", State);
                myCommand.Parameters.AddWithValue("@funds", "专项支付");
                myCommand.Parameters.AddWithValue("@department", Department);
                myCommand.Parameters.AddWithValue("@planpaydate", PlanPayDate.AddDays(1));
                myCommand.Parameters.AddWithValue("@appid", ConName);
                myCommand.Parameters.AddWithValue("@conname", "%" + ConName + "%");
                SqlDataAdapter adapter = new SqlDataAdapter();
                DataSet ds = new DataSet();
                adapter.SelectCommand = myCommand;
                try
                {
                    adapter.Fill(ds);
                    dt = ds.Tables[0];
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGPayDAO.cs SelectPay", ex.Message);
                }
            }
            return dt;
        }
        #endregion 按计划付款日期、支付状态、部门
        #region 按计划付款日期、支付状态、部门
        /// <summary>
        /// 按计划付款日期、支付状态、部门
        /// </summary>
        public DataTable SelectPayC(string State, DateTime PlanPayDate, string[] ArrDep, string Funds, string ConName)
        {
            // Lists instalments in one state due by the day of PlanPayDate, optionally limited by
            // funds ('所有' means any) and by departments. The result adds a quotamoney column taken
            // from the linked cg_quota row.
            StringBuilder strFunds = new StringBuilder();
            if (!string.Equals(Funds, "所有", StringComparison.Ordinal))
            {
                strFunds.Append("AND cg_pay.funds=@funds ");
            }
            StringBuilder sbWhere = new StringBuilder();
            // A single department produces a bare condition without parentheses, while several
            // produce a parenthesised OR list. In both cases a blank first entry means no
            // department filter. Example: {"X"} gives cg_pay.department=@dep0, and {"X","Y"} gives
            // (cg_pay.department=@dep0 OR cg_pay.department=@dep1).
            if (ArrDep.Length > 0)
            {
                if (ArrDep.Length == 1)
                {
                    if (!string.IsNullOrWhiteSpace(ArrDep[0]))
                    {
                        sbWhere.Append("cg_pay.department=@dep0 ");
                    }
                }
                else if ((ArrDep.Length > 1))
                {
                    if (!string.IsNullOrWhiteSpace(ArrDep[0]))
                    {
                        sbWhere.Append("(");
                        for (int i = 0; i < ArrDep.Length - 1; i++)
                        {
                            sbWhere.Append("cg_pay.department=@dep" + i + " OR ");
                        }
                        sbWhere.Append("cg_pay.department=@dep" + (ArrDep.Length - 1) + ") ");
                    }
                }
            }
            // Trim removes the trailing space the builder left, and ' AND ' supplies the separator
            // after any funds clause. An empty builder adds nothing.
            if (sbWhere.ToString().Trim().Length > 0)
            {
                strFunds.Append(" AND " + sbWhere.ToString().Trim());
            }

            DataTable dt = new DataTable();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = conn.CreateCommand();
                // quotamoney is 0 minus the money of the cg_quota row whose id equals this row's
                // quotaid. Example: a quota money of 500 shows as -500. A row with no quotaid, or
                // with no matching quota, gets NULL.
                myCommand.CommandText = @"select 

                cg_pay.[department],
                cg_pay.[conid],
                cg_pay.[conname],
                (SELECT cg_contract.company 
                    FROM cg_contract 
                    WHERE cg_contract.conid = cg_pay.conid ) AS company,
                cg_pay.[payorder],
                cg_pay.[planmoney],
                CONVERT(varchar(100),cg_pay.[planpaydate],23) AS planpaydate,
                cg_pay.[paynote],
                cg_pay.[funds],
                (SELECT 0- cg_quota.money 
                    FROM cg_quota 
                    WHERE cg_quota.id=cg_pay.quotaid ) AS quotamoney                
                from [cg_pay]                
                where 
                cg_pay.planpaydate<@planpaydate 
                AND cg_pay.state=@state 
                AND (cg_pay.conid=@appid OR cg_pay.conname LIKE @conname) " + strFunds + " order by cg_pay.planpaydate";
                myCommand.Parameters.AddWithValue("@planpaydate", PlanPayDate.AddDays(1));
                myCommand.Parameters.AddWithValue("@state", State);
                myCommand.Parameters.AddWithValue("@appid", ConName);
                myCommand.Parameters.AddWithValue("@conname", "%" + ConName + "%");
                // When Funds is null, @funds is bound to ''. Since null is not '所有', the funds
                // clause is added and then matches only an empty funds value.
                myCommand.Parameters.AddWithValue("@funds", Funds ?? string.Empty);
                for (int i = 0; i < ArrDep.Length; i++)
                {
                    myCommand.Parameters.AddWithValue("@dep" + i, ArrDep[i] ?? string.Empty);
                }

                SqlDataAdapter adapter = new SqlDataAdapter();
                DataSet ds = new DataSet();
                adapter.SelectCommand = myCommand;
                try
                {
                    adapter.Fill(ds);
                    dt = ds.Tables[0];
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGPayDAO.cs SelectPay", ex.Message);
                }
            }
            return dt;
        }
        #endregion 按计划付款日期、支付状态、部门
        #region 按计划付款日期、支付状态、部门
        /// <summary>
        /// 按计划付款日期、支付状态、部门
        /// </summary>
        public DataTable SelectPayD(string State, DateTime PlanPayDate, string[] ArrDep, string Funds, string ConName, string Company)
        {
            // Works like SelectPayC with an added company filter. The company column comes from a
            // LEFT JOIN and must contain Company, so rows with no contract drop out, and a conid
            // with several contract rows repeats its pay rows.
            StringBuilder strFunds = new StringBuilder();
            if (!string.Equals(Funds, "所有", StringComparison.Ordinal))
            {
                strFunds.Append("AND cg_pay.funds=@funds ");
            }
            StringBuilder sbWhere = new StringBuilder();
            if (ArrDep.Length > 0)
            {
                if (ArrDep.Length == 1)
                {
                    if (!string.IsNullOrWhiteSpace(ArrDep[0]))
                    {
                        sbWhere.Append("cg_pay.department=@dep0 ");
                    }
                }
                else if ((ArrDep.Length > 1))
                {
                    if (!string.IsNullOrWhiteSpace(ArrDep[0]))
                    {
                        sbWhere.Append("(");
                        for (int i = 0; i < ArrDep.Length - 1; i++)
                        {
                            sbWhere.Append("cg_pay.department=@dep" + i + " OR ");
                        }
                        sbWhere.Append("cg_pay.department=@dep" + (ArrDep.Length - 1) + ") ");
                    }
                }
            }
            if (sbWhere.ToString().Trim().Length > 0)
            {
                strFunds.Append(" AND " + sbWhere.ToString().Trim());
            }

            DataTable dt = new DataTable();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = conn.CreateCommand();
                myCommand.CommandText = @"select                 
                cg_pay.[department],
                cg_pay.[conid],
                cg_pay.[conname],
                cg_contract.company,
                cg_pay.[payorder],
                cg_pay.[planmoney],
                CONVERT(varchar(100),cg_pay.[planpaydate],23) AS planpaydate,
                cg_pay.[paynote],
                cg_pay.[funds],
                (SELECT 0- cg_quota.money 
                    FROM cg_quota 
                   WHERE cg_quota.id=cg_pay.quotaid ) AS quotamoney                
                from [cg_pay]  
                LEFT JOIN cg_contract
                    ON cg_contract.conid = cg_pay.conid
                where 
                cg_pay.planpaydate<@planpaydate 
                AND cg_pay.state=@state 
                AND cg_contract.company LIKE @company
                AND (cg_pay.conid=@appid OR cg_pay.conname LIKE @conname) " + strFunds + " order by cg_pay.planpaydate";
                // As in SelectPayC, planpaydate is compared with the day after PlanPayDate, so the
                // whole day of a midnight PlanPayDate is included.
                myCommand.Parameters.AddWithValue("@planpaydate", PlanPayDate.AddDays(1));
                myCommand.Parameters.AddWithValue("@state", State);
                myCommand.Parameters.AddWithValue("@appid", ConName);
                myCommand.Parameters.AddWithValue("@conname", "%" + ConName + "%");
                myCommand.Parameters.AddWithValue("@company", "%" + Company + "%");
                myCommand.Parameters.AddWithValue("@funds", Funds ?? string.Empty);
                for (int i = 0; i < ArrDep.Length; i++)
                {
                    myCommand.Parameters.AddWithValue("@dep" + i, ArrDep[i] ?? string.Empty);
                }
                SqlDataAdapter adapter = new SqlDataAdapter();
                DataSet ds = new DataSet();
                adapter.SelectCommand = myCommand;
                try
                {
                    adapter.Fill(ds);
                    dt = ds.Tables[0];
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGPayDAO.cs SelectPay", ex.Message);
                }
            }
            return dt;
        }
        #endregion 按计划付款日期、支付状态、部门
        #region 按付记录ID查询
        /// <summary>
        /// 按付记录查询
        /// </summary>
        public DataSetInfo SelectPayId(string Id)
        {
            // Returns every column of the record with the given id, wrapped in a DataSetInfo. On
            // success Ds holds the filled DataSet, whose first table has a row for each cg_pay row
            // with that id and is empty when there is none. On failure Ds is not set and
            // StrException carries the fixed text.
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = conn.CreateCommand();
                myCommand.CommandText = @"select  [id]
                  ,[conid]
                  ,[conname]
                  ,[department]
                  ,[funds]
                  ,[payorder]
                  ,[planmoney]
                  ,CONVERT(varchar(100),[planpaydate],23) AS planpaydate
                  ,[money]
                  ,[docid],[attachment]
                  ,[paynote]
                  ,CONVERT(varchar(100),[payeddate],23) AS payeddate
                  ,[state]
                  ,[managerid]
                  ,[managername]
                  ,CONVERT(varchar(100),[managerdate],20) AS managerdate
                  ,[accountantId]
                  ,[accountantName]
                  ,CONVERT(varchar(100),[accountantDate],20) AS accountantDate
                  ,CONVERT(varchar(100),[accountantDateLast],20) AS accountantDateLast from [cg_pay] where id=@id";
                myCommand.Parameters.AddWithValue("@id", Id);
                SqlDataAdapter adapter = new SqlDataAdapter();
                DataSet ds = new DataSet();
                adapter.SelectCommand = myCommand;
                try
                {
                    adapter.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGPayDAO.cs SelectPayId", ex.Message);
                    dsinfo.StrException = "按编号查询异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        #endregion 按付记录ID查询
        #endregion 付款查询
        #region 修改
        #region 审核状态
        /// <summary>
        /// 修改审核状态
        /// </summary>
        public TransitInfo UpdateAuditState(string PayId, string State)
        {
            // Changes only the state of the row with the given id. This is how a record gains or
            // loses the state values other methods filter on, such as '计划' in GetPayPlanSum and
            // '完成' in GetPlanMoney. An unknown id gives SuccessRows 0.
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = conn.CreateCommand();
                myCommand.CommandType = CommandType.Text;
                myCommand.CommandText = "UPDATE cg_pay SET state=@state where id=@id";
                myCommand.Parameters.AddWithValue("@id", PayId);
                myCommand.Parameters.AddWithValue("@state", State);
                try
                {
                    if (conn.State == ConnectionState.Closed)//如果连接是关闭的
                    {
                        conn.Open();
                    }
                    trinfo.SuccessRows = myCommand.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGPayDAO.cs Up", ex.Message);
                    trinfo.StrException = "修改审核状态异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        #endregion 审核状态
        #region 修改专项资金分配
        /// <summary>
        /// 修改专项资金分配
        /// </summary>
        public TransitInfo UpQuotaId(string PayId, string QuotaId)
        {
            // Stores the cg_quota id that this pay row is linked to. SelectPayC and SelectPayD use
            // it to fetch quotamoney, and GetQuoId reads it back. The value is written as given,
            // with no check here that the quota exists.
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = conn.CreateCommand();
                myCommand.CommandType = CommandType.Text;
                myCommand.CommandText = "UPDATE cg_pay SET quotaid=@quotaid where id=@id";
                myCommand.Parameters.AddWithValue("@id", PayId);
                myCommand.Parameters.AddWithValue("@quotaid", QuotaId);
                try
                {
                    if (conn.State == ConnectionState.Closed)//如果连接是关闭的
                    {
                        conn.Open();
                    }
                    trinfo.SuccessRows = myCommand.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGPayDAO.cs UpQuotaId", ex.Message);
                    trinfo.StrException = "修改专项资金分配Id异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        #endregion 修改专项资金分配
        #region 修改附件地址
        /// <summary>
        /// 修改修改附件地址
        /// </summary>
        public TransitInfo UpAttachment(string PayId, string Attachment)
        {
            // Replaces the attachment value of one row. GetAtt returns this value, and the search
            // overloads match it when Att is neither 'all' nor blank. Writing an empty string
            // makes the row match the blank-Att search for records without an attachment.
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = conn.CreateCommand();
                myCommand.CommandType = CommandType.Text;
                myCommand.CommandText = "UPDATE cg_pay SET attachment=@attachment where id=@id";
                myCommand.Parameters.AddWithValue("@id", PayId);
                myCommand.Parameters.AddWithValue("@attachment", Attachment);
                try
                {
                    if (conn.State == ConnectionState.Closed)//如果连接是关闭的
                    {
                        conn.Open();
                    }
                    trinfo.SuccessRows = myCommand.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGPayDAO.cs UpAttachment", ex.Message);
                    trinfo.StrException = "修改附件异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        #endregion 修改附件地址

        #endregion 修改
    }
    #endregion 合同付款
}
