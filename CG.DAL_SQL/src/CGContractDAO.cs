/*
 * Reads and writes contract rows in the SQL Server table cg_contract, with some queries also
 * reading cg_check, cg_audit and cg_application. Every method builds its own SqlConnection from
 * configstringDAO.DecryptLsString() inside a using block and binds all values through named
 * parameters. Writes run ExecuteNonQuery and return the affected row count in a TransitInfo.
 * Single-value getters run ExecuteScalar, and list queries fill a DataSet through SqlDataAdapter.
 * Database errors are caught inside each method, passed to exlog.InsException with a location tag,
 * and reported through StrException or a default return value instead of being thrown. Each call
 * commits on its own and no transaction spans calls, so a sequence such as Insert, then
 * UpdateSigning, then UpdateState can stop part-way.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace CG.DAL_SQL
{
    /// <summary>
    /// Holds no open connection between calls. The only state carried from one call to the next is
    /// the trinfo and dsinfo result fields, and each method that uses them assigns a fresh object
    /// before doing any work.
    /// </summary>
    public class CGContractDAO
    {
        /// <summary>
        /// Passed as the format provider to Convert.ToDecimal in GetPrice and to Convert.ToDateTime
        /// in SelectContractM, so both conversions depend on what mg.Cu() returns.
        /// </summary>
        private readonly CultureHelper mg = new CultureHelper();

        /// <summary>
        /// Result holder for the write methods (Insert, the Update methods, UpPrice, UpEndDate,
        /// Del). Each of them replaces it with a new TransitInfo, so an object returned to a caller
        /// earlier is never changed by a later call.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Result holder for the list queries that return DataSetInfo. Like trinfo, it is replaced
        /// at the start of each such method, so Ds and StrException from an earlier call do not
        /// carry over.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();

        /// <summary>
        /// Receives every caught exception as a tag plus ex.Message only, without the stack trace.
        /// UpdateSigning, UpdateDetails, UpdateParties and UpdateState all use the same tag
        /// "CGContractDAO.cs Up", so their entries share a tag.
        /// </summary>
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        /// <summary>
        /// Called once per method invocation to get the connection string for that call's new
        /// SqlConnection. It is never cached in this class.
        /// </summary>
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();
        /// <summary>
        /// Does nothing; the helper objects are all created by the field initializers above.
        /// </summary>
        public CGContractDAO()
        {
        }
        /// <summary>
        /// 插入
        /// </summary>
        /// <param name="Conid">ID</param>
        /// <param name="Conname">标题</param>
        /// <param name="Price">金额</param>
        /// <param name="Company">客户</param>
        /// <param name="ManagerId">录入人工号</param>
        /// <param name="ManagerName">录入人姓名</param>
        /// <param name="State">状态</param>
        /// <param name="Department">单位</param>
        /// <param name="CompanyId">客户社会统一信用代码</param>
        /// <param name="Contacts">联系人</param>
        /// <param name="Address">地址</param>
        /// <param name="Tel">座机</param>
        /// <param name="Email">邮箱</param>
        /// <param name="Signatory">授权签字人</param>
        /// <param name="Bank">客户银行账户名</param>
        /// <param name="BankId">客户银行账户</param>
        /// <param name="FixedPrice">绑定固定资产</param>
        /// <returns></returns>
        public TransitInfo Insert(string Conid, string Conname, decimal Price, string Company, string ManagerId, string ManagerName,
            string State, string Department, string CompanyId, string Contacts, string Address, string Tel, string Email,
            string Signatory, string Bank, string BankId, string FixedPrice)
        {
            // A fresh TransitInfo means SuccessRows and StrException start at their defaults, not
            // at whatever the previous call left behind.
            trinfo = new TransitInfo();
            // The using block disposes, and so closes, the connection on every exit, including the
            // early return inside the catch.
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcom = sqlcon.CreateCommand();
                sqlcom.CommandType = CommandType.Text;
                // Writes eighteen columns, including managerdate, which comes from the clock and
                // not from any argument. Columns such as conotherid, signname, signdate, enddate,
                // contractplan, checkstate, audit and attachment are not set here; UpdateSigning
                // and UpdateDetails fill them later.
                sqlcom.CommandText =
                    "INSERT INTO cg_contract (conid,conname,department,price,company,managerid,managername,managerdate," +
                    "state,businesslicense,liaison,address,tel,email,consigner,depositbank,bankaccount,fixedprice) VALUES " +
                    "(@conid,@conname,@department,@price,@company,@managerid,@managername,@managerdate,@state,@businesslicense," +
                    "@liaison,@address,@tel,@email,@consigner,@depositbank,@bankaccount,@fixedprice)";
                // AddWithValue infers the SQL type from the .NET value. A null string leaves the
                // parameter without a value and the command fails into the catch, so callers pass
                // empty strings for blank fields.
                sqlcom.Parameters.AddWithValue("@conid", Conid);
                sqlcom.Parameters.AddWithValue("@conname", Conname);
                sqlcom.Parameters.AddWithValue("@department", Department);
                // Price is a decimal, so it goes to the server as a decimal parameter and is not
                // formatted as text.
                sqlcom.Parameters.AddWithValue("@price", Price);
                sqlcom.Parameters.AddWithValue("@company", Company);
                sqlcom.Parameters.AddWithValue("@managerid", ManagerId);
                sqlcom.Parameters.AddWithValue("@managername", ManagerName);
                // Stamps the entry time from the application machine's local clock at the moment
                // the command is built, not from the database server's clock.
                sqlcom.Parameters.AddWithValue("@managerdate", DateTime.Now);
                sqlcom.Parameters.AddWithValue("@state", State);
                // Argument names and column names differ here and below: CompanyId fills
                // businesslicense, Contacts fills liaison, Signatory fills consigner, Bank fills
                // depositbank and BankId fills bankaccount.
                sqlcom.Parameters.AddWithValue("@businesslicense", CompanyId);
                sqlcom.Parameters.AddWithValue("@liaison", Contacts);
                sqlcom.Parameters.AddWithValue("@address", Address);
                sqlcom.Parameters.AddWithValue("@tel", Tel);
                sqlcom.Parameters.AddWithValue("@email", Email);
                sqlcom.Parameters.AddWithValue("@consigner", Signatory);
                sqlcom.Parameters.AddWithValue("@depositbank", Bank);
                sqlcom.Parameters.AddWithValue("@bankaccount", BankId);
                // FixedPrice is a string, so the value is sent as text whatever type the
                // fixedprice column has.
                sqlcom.Parameters.AddWithValue("@fixedprice", FixedPrice);

                try
                {
                    // A SqlConnection built just above is always Closed at this point, so Open
                    // runs on every call.
                    if (sqlcon.State == ConnectionState.Closed)
                    {
                        sqlcon.Open();
                    }

                    // ExecuteNonQuery returns the number of rows inserted. A value above zero with
                    // StrException left unset is how callers can tell success.
                    trinfo.SuccessRows = sqlcom.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // Any failure, such as a failed open, a null parameter or a constraint error,
                    // lands here. The caller gets a fixed message and SuccessRows stays at its
                    // initial value.
                    exlog.InsException("CGContractDAO.cs Ins", ex.Message);
                    trinfo.StrException = "插入合同记录异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }
        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="ConOtherid">合同编号</param>
        /// <param name="ConSigner">合同签订人</param>
        /// <param name="DepositBank">存款银行</param>
        /// <param name="BankAccount">银行账户号</param>
        /// <param name="SignName">签字人</param>
        /// <param name="Signdate">签订日期</param>
        /// <param name="Enddate">结束日期</param>
        /// <param name="strManager">经手人工号</param>
        /// <param name="strManagername">经手人姓名</param>
        /// <param name="strState">状态</param>
        /// <param name="strConid">ID</param>
        /// <param name="strAttachment">附件</param>
        /// <returns></returns>
        public TransitInfo UpdateSigning(string ConOtherid, string ConSigner, string DepositBank, string BankAccount,
            string SignName, string Signdate, string Enddate,
            string strManager, string strManagername, string strState, string strConid, string strAttachment)
        {
            // Fills in the signing details of an existing contract and also overwrites attachment,
            // managerid, managername and state in the same statement.
            trinfo = new TransitInfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcom = sqlcon.CreateCommand();
                sqlcom.CommandType = CommandType.Text;
                // The row is found only by conid. A conid that matches nothing raises no error:
                // SuccessRows comes back 0 and StrException stays unset.
                sqlcom.CommandText =
                    "UPDATE cg_contract SET attachment=@attachment,conotherid=@conotherid,consigner=@consigner,depositbank=@depositbank,bankaccount=@bankaccount,signname=@signname,signdate=@signdate,enddate=@enddate,managerid=@managerid,managername=@managername,state=@state where conid=@conid";
                // Parameters can be added in any order because SqlClient binds them by name, not
                // by position.
                sqlcom.Parameters.AddWithValue("@attachment", strAttachment);
                sqlcom.Parameters.AddWithValue("@conotherid", ConOtherid);
                sqlcom.Parameters.AddWithValue("@consigner", ConSigner);
                sqlcom.Parameters.AddWithValue("@depositbank", DepositBank);
                sqlcom.Parameters.AddWithValue("@bankaccount", BankAccount);
                sqlcom.Parameters.AddWithValue("@signname", SignName);
                // A blank date, whether null, empty or whitespace-only such as "   ", is stored as
                // SQL NULL through DBNull.Value, which also avoids the null-parameter failure that
                // other string arguments would cause.
                if (string.IsNullOrWhiteSpace(Signdate))
                {
                    sqlcom.Parameters.AddWithValue("@signdate", DBNull.Value);
                }
                else
                {
                    // A non-blank date is sent as a string, so the server converts it to the
                    // signdate column's type when the statement runs. Text it cannot convert fails
                    // into the catch below.
                    sqlcom.Parameters.AddWithValue("@signdate", Signdate);
                }
                if (string.IsNullOrWhiteSpace(Enddate))
                {
                    sqlcom.Parameters.AddWithValue("@enddate", DBNull.Value);
                }
                else
                {
                    // Same rule as signdate: a blank Enddate clears the column to NULL, and any
                    // other value is sent as text.
                    sqlcom.Parameters.AddWithValue("@enddate", Enddate);
                }
                // Overwriting managerid moves the contract to another staff member's lists,
                // because Rows, SelectNoAudit, SelectNoPayPlan and SeletContracting all filter on
                // managerid.
                sqlcom.Parameters.AddWithValue("@managerid", strManager);
                sqlcom.Parameters.AddWithValue("@managername", strManagername);
                sqlcom.Parameters.AddWithValue("@state", strState);
                sqlcom.Parameters.AddWithValue("@conid", strConid);


                try
                {
                    if (sqlcon.State == ConnectionState.Closed)
                    {
                        sqlcon.Open();
                    }

                    // Gives 1 for a single matching conid, 0 for none, and more than 1 if several
                    // rows share that conid.
                    trinfo.SuccessRows = sqlcom.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGContractDAO.cs Up", ex.Message);
                    trinfo.StrException = "修改异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="strConname">合同名称</param>
        /// <param name="strCompany">客户</param>
        /// <param name="liaison">联系人</param>
        /// <param name="strAddress">地址</param>
        /// <param name="strTel">座机</param>
        /// <param name="strEmail">邮箱</param>
        /// <param name="strBusinesslicense">客户信用统代码</param>
        /// <param name="contractplan">合同方案</param>
        /// <param name="checkstate">立项状态</param>
        /// <param name="Audit">是否经验收</param>
        /// <param name="dPrice">金额</param>
        /// <param name="strManager">经手人工号</param>
        /// <param name="strManagername">经手人姓名</param>
        /// <param name="strState">状态</param>
        /// <param name="strConid">ID</param>
        /// <param name="FixedPrice">绑定固资</param>
        /// <returns></returns>
        public TransitInfo UpdateDetails(string strConname, string strCompany, string liaison, string strAddress, string strTel,
            string strEmail, string strBusinesslicense, string contractplan, string checkstate, string Audit, decimal dPrice,
            string strManager, string strManagername, string strState, string strConid, string FixedPrice)
        {
            // Rewrites the contract's content and workflow fields in one statement. Signing and
            // bank columns stay untouched; UpdateSigning and UpdateParties handle those.
            trinfo = new TransitInfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcom = sqlcon.CreateCommand();
                sqlcom.CommandType = CommandType.Text;
                // This is the method that sets contractplan, checkstate and audit. The audit value
                // matters later, because SelectNoAudit only lists rows whose audit equals '是', and
                // GetCheckState and GetAudit read checkstate and audit back.
                sqlcom.CommandText =
                    "UPDATE cg_contract SET conname=@conname,company=@company,liaison=@liaison,address=@address,tel=@tel,email=@email,businesslicense=@businesslicense,contractplan=@contractplan,checkstate=@checkstate,audit=@audit,price=@price,managerid=@managerid,managername=@managername,state=@state,fixedprice=@fixedprice where conid=@conid";
                sqlcom.Parameters.AddWithValue("@conname", strConname);
                sqlcom.Parameters.AddWithValue("@company", strCompany);
                sqlcom.Parameters.AddWithValue("@liaison", liaison);
                sqlcom.Parameters.AddWithValue("@address", strAddress);
                sqlcom.Parameters.AddWithValue("@tel", strTel);
                sqlcom.Parameters.AddWithValue("@email", strEmail);
                sqlcom.Parameters.AddWithValue("@businesslicense", strBusinesslicense);
                sqlcom.Parameters.AddWithValue("@contractplan", contractplan);
                sqlcom.Parameters.AddWithValue("@checkstate", checkstate);
                sqlcom.Parameters.AddWithValue("@audit", Audit);
                // dPrice overwrites the price that Insert or UpPrice stored, so GetPrice returns
                // this value afterwards.
                sqlcom.Parameters.AddWithValue("@price", dPrice);
                sqlcom.Parameters.AddWithValue("@managerid", strManager);
                sqlcom.Parameters.AddWithValue("@managername", strManagername);
                sqlcom.Parameters.AddWithValue("@state", strState);
                // @conid is added before @fixedprice even though it appears last in the SQL. This
                // is harmless because parameters are matched by name.
                sqlcom.Parameters.AddWithValue("@conid", strConid);
                sqlcom.Parameters.AddWithValue("@fixedprice", FixedPrice);

                try
                {
                    if (sqlcon.State == ConnectionState.Closed)
                    {
                        sqlcon.Open();
                    }

                    // SuccessRows 0 means no contract had that conid; the update itself did not
                    // fail.
                    trinfo.SuccessRows = sqlcom.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGContractDAO.cs Up", ex.Message);
                    trinfo.StrException = "修改异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }
        /// <summary>
        /// 客户信息变更
        /// </summary>
        /// <param name="Company">客户</param>
        /// <param name="Liaison">联系人</param>
        /// <param name="Address">地址</param>
        /// <param name="Tel">座机</param>
        /// <param name="Email">邮箱</param>
        /// <param name="Businesslicense">客户信用统代码</param>
        /// <param name="ConSigner">合同签订人</param>
        /// <param name="Depositbank">客户银行账户名</param>
        /// <param name="Bankaccount">客户银行账户</param>
        /// <param name="Conid">ID</param>
        /// <returns></returns>
        public TransitInfo UpdateParties(string Company, string Liaison, string Address, string Tel, string Email,
            string Businesslicense,
            string ConSigner, string Depositbank, string Bankaccount, string Conid)
        {
            // Changes only the client-side party and bank columns. Unlike UpdateDetails and
            // UpdateSigning, it leaves state, managerid, price and dates as they are, so a
            // contract's workflow position does not change.
            trinfo = new TransitInfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcom = sqlcon.CreateCommand();
                sqlcom.CommandType = CommandType.Text;
                // Both the party columns and the bank columns are rewritten together, so callers
                // pass the current values for any field they do not mean to change; an empty
                // string overwrites.
                sqlcom.CommandText =
                    "UPDATE cg_contract SET company=@company,liaison=@liaison,address=@address,tel=@tel,email=@email,businesslicense=@businesslicense,consigner=@consigner,depositbank=@depositbank,bankaccount=@bankaccount where conid=@conid";
                sqlcom.Parameters.AddWithValue("@company", Company);
                sqlcom.Parameters.AddWithValue("@liaison", Liaison);
                sqlcom.Parameters.AddWithValue("@address", Address);
                sqlcom.Parameters.AddWithValue("@tel", Tel);
                sqlcom.Parameters.AddWithValue("@email", Email);
                sqlcom.Parameters.AddWithValue("@businesslicense", Businesslicense);
                sqlcom.Parameters.AddWithValue("@consigner", ConSigner);
                sqlcom.Parameters.AddWithValue("@depositbank", Depositbank);
                sqlcom.Parameters.AddWithValue("@bankaccount", Bankaccount);
                sqlcom.Parameters.AddWithValue("@conid", Conid);

                try
                {
                    if (sqlcon.State == ConnectionState.Closed)
                    {
                        sqlcon.Open();
                    }

                    trinfo.SuccessRows = sqlcom.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGContractDAO.cs Up", ex.Message);
                    trinfo.StrException = "修改异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }
        /// <summary>
        /// 合同数量
        /// </summary>
        /// <param name="StaffId">工号</param>
        /// <param name="State">状态</param>
        /// <returns></returns>
        public int Rows(string StaffId, string State)
        {
            // Starts at 0. A failure and a genuinely empty count both return 0, so the caller
            // cannot tell them apart.
            int intReturn = 0;

            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcom = sqlcon.CreateCommand();
                // The count requires an exact match on both managerid and state. For example,
                // staff member A with three contracts in state 编辑 gets 3 for ('A', '编辑') and 0 for
                // any other state text.
                sqlcom.CommandText =
                    "select COUNT(*) from cg_contract where managerid=@managerid AND state=@state";
                sqlcom.Parameters.AddWithValue("@managerid", StaffId);
                sqlcom.Parameters.AddWithValue("@state", State);


                try
                {
                    if (sqlcon.State == ConnectionState.Closed)
                    {
                        sqlcon.Open();
                    }

                    // COUNT(*) always yields one row, so obj is non-null whenever the query
                    // succeeds. The null check only matters if the result shape changes.
                    object obj = sqlcom.ExecuteScalar();


                    if (obj != null)
                    {
                        // Convert.ToInt32 on the boxed count gives the number directly, with no
                        // culture involved.
                        intReturn = Convert.ToInt32(obj);
                    }

                    sqlcon.Close();
                }
                catch (Exception ex)
                {
                    // Nothing is written to a result object here. The error reaches exlog only,
                    // and the method still returns the initial 0.
                    exlog.InsException("CGContractDAO.cs Rows", ex.Message);
                }
            }




            return intReturn;
        }
        /// <summary>
        /// 合同列表（验收完成未备案）
        /// </summary>
        /// <param name="StaffId">工号</param>
        /// <returns></returns>
        public DataSetInfo SelectNoAudit(string StaffId)
        {
            // Lists this staff member's contracts that have passed acceptance (state '验收合格' with
            // audit '是') but have no entry yet in cg_audit, matched by cg_audit.appiouid against
            // conid.
            dsinfo = new DataSetInfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcom = sqlcon.CreateCommand();
                // With NOT IN, a single NULL in cg_audit.appiouid makes the test unknown for every
                // contract, so this query returns rows only while that column holds no NULLs.
                sqlcom.CommandText =
                    "select cg_contract.* from cg_contract where cg_contract.managerid=@managerid AND cg_contract.audit='是' AND cg_contract.state='验收合格' AND cg_contract.conid NOT IN (select cg_audit.appiouid from cg_audit) ";

                sqlcom.Parameters.AddWithValue("@managerid", StaffId);

                // SqlDataAdapter.Fill opens a closed connection itself and closes it again
                // afterwards, which is why these list methods never call Open.
                SqlDataAdapter sqlda = new SqlDataAdapter();
                DataSet ds = new DataSet();

                sqlda.SelectCommand = sqlcom;

                try
                {
                    // The single result set becomes ds.Tables[0]. Ds is assigned only on success;
                    // on failure it keeps the default of the new DataSetInfo and StrException
                    // carries the message.
                    sqlda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGContractDAO.cs SelectNoAudit", ex.Message);
                    dsinfo.StrException = "查询异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 合同列表（无资金计划）
        /// </summary>
        /// <param name="StaffId">工号</param>
        /// <returns></returns>
        public DataSetInfo SelectNoPayPlan(string StaffId)
        {
            // Lists this staff member's contracts linked to a cg_application row whose payplan is
            // not '是'.
            dsinfo = new DataSetInfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcom = sqlcon.CreateCommand();
                // Although the join is a LEFT JOIN, the WHERE test on cg_application.payplan
                // rejects NULLs. Contracts with no application row, or with a NULL payplan, are
                // therefore left out. A contract with two qualifying application rows appears
                // twice.
                sqlcom.CommandText =
                    @"select cg_contract.*
                    from cg_contract
                    LEFT JOIN cg_application
                    ON cg_contract.conid = cg_application.appiouid
                    where
                    cg_contract.managerid=@managerid                    
                    AND cg_application.payplan!='是' ";

                sqlcom.Parameters.AddWithValue("@managerid", StaffId);

                SqlDataAdapter sqlda = new SqlDataAdapter();
                DataSet ds = new DataSet();

                sqlda.SelectCommand = sqlcom;

                try
                {
                    sqlda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGContractDAO.cs SelectNoPayPlan", ex.Message);
                    dsinfo.StrException = "查询异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 正在执行中的合同
        /// </summary>
        /// <param name="StaffId">工号</param>
        /// <returns></returns>
        public DataSetInfo SeletContracting(string StaffId)
        {
            // Lists this staff member's contracts still in an editing or review stage.
            dsinfo = new DataSetInfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcom = sqlcon.CreateCommand();
                // Dates come back as text: style 23 gives yyyy-mm-dd for signdate and enddate, and
                // style 20 gives yyyy-mm-dd hh:mi:ss for managerdate. Callers therefore read them
                // as strings, not DateTime. This column list leaves out audit and fixedprice.
                sqlcom.CommandText =
                    @"select [id]
                  ,[conid]
                  ,[conname]
                  ,[department]
                  ,[conotherid]
                  ,[company]
                  ,[liaison]
                  ,[consigner]
                  ,[address]
                  ,[tel]
                  ,[email]
                  ,[depositbank]
                  ,[bankaccount]
                  ,[businesslicense]
                  ,[contractplan]
                  ,[checkstate]
                  ,[signname]
                  ,CONVERT(varchar(100),[signdate],23) AS signdate
                  ,CONVERT(varchar(100),[enddate],23) AS enddate
                  ,[managerid]
                  ,[managername]
                  ,CONVERT(varchar(100),[managerdate],20) AS managerdate
                  ,[price]
                  ,[attachment]
                  ,[state]
                    from cg_contract where managerid=@managerid AND (state='编辑' OR state='待审核' OR state='待审批' OR state='审核中' OR state='审核通过' OR state='审核未通过' OR state='审批未通过' OR state='审批通过')";
                // The state list has eight accepted values. Any other state, such as '验收合格' or a
                // state written through UpdateState with different text, drops the contract out of
                // this list.
                sqlcom.Parameters.AddWithValue("@managerid", StaffId);

                SqlDataAdapter sqlda = new SqlDataAdapter();
                DataSet ds = new DataSet();

                sqlda.SelectCommand = sqlcom;

                try
                {
                    sqlda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGContractDAO.cs SeletContracting", ex.Message);
                    dsinfo.StrException = "查询正在进行中的合同记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 查找合同信息
        /// </summary>
        /// <param name="Conid">合同ID</param>
        /// <returns></returns>
        public DataTable SelectContract(string Conid)
        {
            // Returns a bare DataTable, not a DataSetInfo. On failure this empty table with no
            // columns is what comes back, with no error text, so callers check Rows.Count and
            // column presence.
            DataTable dt = new DataTable();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcom = sqlcon.CreateCommand();
                // This is the only full-row query here that also returns audit and fixedprice,
                // with the dates formatted the same way as in SeletContracting.
                sqlcom.CommandText =
                    @"select [id]
                  ,[conid]
                  ,[conname]
                  ,[department]
                  ,[conotherid]
                  ,[company]
                  ,[liaison]
                  ,[consigner]
                  ,[address]
                  ,[tel]
                  ,[email]
                  ,[depositbank]
                  ,[bankaccount]
                  ,[businesslicense]
                  ,[contractplan]
                  ,[checkstate]
                  ,[audit]
                  ,[signname]
                  ,CONVERT(varchar(100),[signdate],23) AS signdate
                  ,CONVERT(varchar(100),[enddate],23) AS enddate
                  ,[managerid]
                  ,[managername]
                  ,CONVERT(varchar(100),[managerdate],20) AS managerdate
                  ,[price]
                  ,[fixedprice]
                  ,[attachment]
                  ,[state] from [cg_contract] where conid=@conid";
                sqlcom.Parameters.AddWithValue("@conid", Conid);

                SqlDataAdapter sqlda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                sqlda.SelectCommand = sqlcom;
                try
                {
                    sqlda.Fill(ds);
                    // A successful Fill always produces Tables[0]. An unknown conid gives a table
                    // with the columns defined but zero rows.
                    dt = ds.Tables[0];
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGContractDAO.cs SelectContract 2", ex.Message);

                }
            }
            return dt;
        }
        /// <summary>
        /// 取合同价格
        /// </summary>
        /// <param name="Iouid">ID</param>
        /// <returns></returns>
        public decimal GetPrice(string Iouid)
        {
            // 0 is returned for an unknown conid, for a failed query, and for a NULL price.
            decimal intReturn;
            intReturn = 0;
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcom = sqlcon.CreateCommand();
                sqlcom.CommandText = "select price from [cg_contract] where conid=@conid";
                sqlcom.Parameters.AddWithValue("@conid", Iouid);
                try
                {
                    if (sqlcon.State == ConnectionState.Closed)
                    {
                        sqlcon.Open();
                    }

                    // ExecuteScalar returns null when no row matches and takes the first row's
                    // value if several share the conid. A NULL price comes back as DBNull.Value,
                    // which passes the null check but makes Convert.ToDecimal throw
                    // InvalidCastException. The catch logs it and 0 is returned.
                    object obj = sqlcom.ExecuteScalar();
                    if (obj != null)
                    {
                        intReturn = Convert.ToDecimal(obj, mg.Cu());
                    }

                }
                catch (Exception ex)
                {
                    exlog.InsException("CGContractDAO.cs GetPrice", ex.Message);
                }

            }
            return intReturn;
        }
        /// <summary>
        /// 取审核状态
        /// </summary>
        /// <param name="Iouid">ID</param>
        /// <returns></returns>
        public string GetCheckState(string Iouid)
        {
            // Returns string.Empty when no row matches or the query fails.
            string strReturn = string.Empty;
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcom = sqlcon.CreateCommand();
                sqlcom.CommandText = "select checkstate from [cg_contract] where conid=@conid";
                sqlcom.Parameters.AddWithValue("@conid", Iouid);
                try
                {
                    if (sqlcon.State == ConnectionState.Closed)
                    {
                        sqlcon.Open();
                    }

                    // A NULL checkstate arrives as DBNull.Value, and DBNull.ToString() is the
                    // empty string, so a NULL column and a missing row return the same value.
                    object obj = sqlcom.ExecuteScalar();
                    if (obj != null)
                    {
                        strReturn = obj.ToString();
                    }

                }
                catch (Exception ex)
                {
                    exlog.InsException("CGContractDAO.cs GetCheckState", ex.Message);
                }

            }
            return strReturn;
        }
        /// <summary>
        /// 绑定固定资产
        /// </summary>
        /// <param name="Iouid">合同id</param>
        /// <returns></returns>
        public string GetFixedPrice(string Iouid)
        {
            // Reads back the text that Insert or UpdateDetails stored in fixedprice, with the same
            // empty-string result for a missing row, a NULL value or an error.
            string strReturn = string.Empty;
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcom = sqlcon.CreateCommand();
                sqlcom.CommandText = "select fixedprice from [cg_contract] where conid=@conid";
                sqlcom.Parameters.AddWithValue("@conid", Iouid);
                try
                {
                    if (sqlcon.State == ConnectionState.Closed)
                    {
                        sqlcon.Open();
                    }

                    object obj = sqlcom.ExecuteScalar();
                    if (obj != null)
                    {
                        // obj.ToString() formats whatever type the column holds, so a non-text
                        // fixedprice column would come back in that type's default string form.
                        strReturn = obj.ToString();
                    }

                }
                catch (Exception ex)
                {
                    exlog.InsException("CGContractDAO.cs GetFixedPrice", ex.Message);
                }

            }
            return strReturn;
        }
        /// <summary>
        /// 是否经验收
        /// </summary>
        /// <param name="Iouid">ID</param>
        /// <returns></returns>
        public string GetAudit(string Iouid)
        {
            // Returns the stored audit text unchanged. SelectNoAudit compares the same column with
            // '是' exactly, so any other spelling counts as not accepted.
            string strReturn = string.Empty;
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcom = sqlcon.CreateCommand();
                sqlcom.CommandText = "select audit from [cg_contract] where conid=@conid";
                sqlcom.Parameters.AddWithValue("@conid", Iouid);
                try
                {
                    if (sqlcon.State == ConnectionState.Closed)
                    {
                        sqlcon.Open();
                    }

                    object obj = sqlcom.ExecuteScalar();
                    if (obj != null)
                    {
                        strReturn = obj.ToString();
                    }

                }
                catch (Exception ex)
                {
                    exlog.InsException("CGContractDAO.cs GetAudit", ex.Message);
                }

            }
            return strReturn;
        }
        /// <summary>
        /// 取标题
        /// </summary>
        /// <param name="Iouid">ID</param>
        /// <returns></returns>
        public string GetTitle(string Iouid)
        {
            // Returns the contract title from conname, or string.Empty for a missing row, a NULL
            // title or a failure.
            string strReturn = string.Empty;
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcom = sqlcon.CreateCommand();
                sqlcom.CommandText = "select conname from [cg_contract] where conid=@conid";
                sqlcom.Parameters.AddWithValue("@conid", Iouid);
                try
                {
                    if (sqlcon.State == ConnectionState.Closed)
                    {
                        sqlcon.Open();
                    }

                    object obj = sqlcom.ExecuteScalar();
                    if (obj != null)
                    {
                        strReturn = obj.ToString();
                    }

                }
                catch (Exception ex)
                {
                    exlog.InsException("CGContractDAO.cs GetTitle", ex.Message);
                }

            }
            return strReturn;
        }
        /// <summary>
        /// 合同列表
        /// </summary>
        /// <param name="checker">审核人</param>
        /// <param name="checkstate">审核状态</param>
        /// <returns></returns>
        public DataSetInfo SelectContract(string checker, string checkstate)
        {
            // Lists contracts that have at least one cg_check row of type '合同' for this checker.
            // The checkstate argument is matched against cg_check.checkdecided, not
            // cg_contract.checkstate.
            dsinfo = new DataSetInfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcom = sqlcon.CreateCommand();
                // Because the filter is an IN subquery, a contract appears only once even if the
                // same checker has several matching check rows for it.
                sqlcom.CommandText =
                    "select cg_contract.* from cg_contract where cg_contract.conid IN (select cg_check .iouid from cg_check where cg_check .type=@type and cg_check.checker=@checker AND cg_check.checkdecided=@checkdecided )";
                sqlcom.Parameters.AddWithValue("@checker", checker);
                sqlcom.Parameters.AddWithValue("@type", "合同");
                sqlcom.Parameters.AddWithValue("@checkdecided", checkstate);

                SqlDataAdapter sqlda = new SqlDataAdapter();
                DataSet ds = new DataSet();

                sqlda.SelectCommand = sqlcom;

                try
                {
                    sqlda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGContractDAO.cs SelectContract", ex.Message);
                    dsinfo.StrException = "查询异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 合同列表
        /// </summary>
        /// <param name="checkstate">审核状态</param>
        /// <returns></returns>
        public DataSetInfo SelectContractA(string checkstate)
        {
            // Lists every contract with a '合同' check whose decision equals checkstate, for any
            // checker, and adds that check's checkername to each row.
            dsinfo = new DataSetInfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcom = sqlcon.CreateCommand();
                sqlcom.CommandText =
                    "select cg_contract.*,cg_check.checkername from cg_contract left join cg_check on cg_contract.conid=cg_check.iouid where cg_check.checkdecided=@checkdecided AND cg_check.type='合同'";

                sqlcom.Parameters.AddWithValue("@checkdecided", checkstate);

                SqlDataAdapter sqlda = new SqlDataAdapter();
                DataSet ds = new DataSet();

                sqlda.SelectCommand = sqlcom;

                try
                {
                    sqlda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGContractDAO.cs SelectContractA", ex.Message);
                    dsinfo.StrException = "查询异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 修改审核状态
        /// </summary>
        /// <param name="strIouid">ID</param>
        /// <param name="strState">审核状态</param>
        /// <returns></returns>
        public TransitInfo UpdateState(string strIouid, string strState)
        {
            // Changes only the state column. Lists such as SeletContracting and SelectNoAudit
            // select rows by exact state text, so the string passed here decides where the
            // contract shows up next.
            trinfo = new TransitInfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcom = sqlcon.CreateCommand();
                sqlcom.CommandType = CommandType.Text;
                sqlcom.CommandText = "UPDATE cg_contract SET state=@state where conid=@conid";
                sqlcom.Parameters.AddWithValue("@conid", strIouid);
                sqlcom.Parameters.AddWithValue("@state", strState);

                try
                {
                    if (sqlcon.State == ConnectionState.Closed)
                    {
                        sqlcon.Open();
                    }

                    // 0 rows means the conid was not found; a failure is reported through
                    // StrException instead.
                    trinfo.SuccessRows = sqlcom.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGContractDAO.cs Up", ex.Message);
                    trinfo.StrException = "修改审核状态异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }
        /// <summary>
        /// 修改金额
        /// </summary>
        /// <param name="Iouid">ID</param>
        /// <param name="Price">金额</param>
        /// <returns></returns>
        public TransitInfo UpPrice(string Iouid, decimal Price)
        {
            // Overwrites only price. GetPrice returns the new value afterwards, and UpdateDetails
            // would overwrite it again with its own dPrice.
            trinfo = new TransitInfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcom = sqlcon.CreateCommand();
                sqlcom.CommandType = CommandType.Text;
                sqlcom.CommandText = "UPDATE cg_contract SET price=@price where conid=@conid";
                sqlcom.Parameters.AddWithValue("@conid", Iouid);
                sqlcom.Parameters.AddWithValue("@price", Price);

                try
                {
                    if (sqlcon.State == ConnectionState.Closed)
                    {
                        sqlcon.Open();
                    }

                    trinfo.SuccessRows = sqlcom.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGContractDAO.cs UpPrice", ex.Message);
                    trinfo.StrException = "更新合同金额异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }
        /// <summary>
        /// 更新合同结束日期
        /// </summary>
        /// <param name="Iouid">ID</param>
        /// <param name="EndDate">结束日期</param>
        /// <returns></returns>
        public TransitInfo UpEndDate(string Iouid, DateTime EndDate)
        {
            // Sets only enddate. Unlike UpdateSigning, which takes text, this method takes a
            // DateTime and cannot clear the column to NULL.
            trinfo = new TransitInfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcom = sqlcon.CreateCommand();
                sqlcom.CommandType = CommandType.Text;
                sqlcom.CommandText = "UPDATE cg_contract SET enddate=@enddate where conid=@conid";
                sqlcom.Parameters.AddWithValue("@conid", Iouid);
                // AddWithValue maps DateTime to SQL datetime. A value outside that type's range,
                // such as DateTime.MinValue, makes the command fail into the catch.
                sqlcom.Parameters.AddWithValue("@enddate", EndDate);

                try
                {
                    if (sqlcon.State == ConnectionState.Closed)
                    {
                        sqlcon.Open();
                    }

                    trinfo.SuccessRows = sqlcom.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGContractDAO.cs UpEndDate", ex.Message);
                    trinfo.StrException = "修改合同结束日期异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }
        /// <summary>
        /// 查询合同信息
        /// </summary>
        /// <param name="strContractName">合同名</param>
        /// <param name="strCom">客户</param>
        /// <param name="dtDateStar">开始</param>
        /// <param name="dtDateEnd">结束</param>
        /// <returns></returns>
        public DataSetInfo SelectContractCheck(string strContractName, string strCom, DateTime dtDateStar, DateTime dtDateEnd)
        {
            // Finds contracts checked as type '合同' within a time window, with substring filters on
            // title and client.
            dsinfo = new DataSetInfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcom = sqlcon.CreateCommand();
                // The window is half-open: checktime >= start and < end. To cover whole days, pass
                // midnight after the last day as dtDateEnd. Results are ordered by contract id,
                // highest first.
                sqlcom.CommandText =
                    @"select cg_contract.[id]
      ,cg_contract.[conid]
      ,cg_contract.[conname]
      ,cg_contract.[department]
      ,cg_contract.[conotherid]
      ,cg_contract.[company]
      ,cg_contract.[liaison]
      ,cg_contract.[consigner]
      ,cg_contract.[address]
      ,cg_contract.[tel]
      ,cg_contract.[email]
      ,cg_contract.[depositbank]
      ,cg_contract.[bankaccount]
      ,cg_contract.[businesslicense]
      ,cg_contract.[contractplan]
      ,cg_contract.[checkstate]
      ,cg_contract.[signname]
,CONVERT(varchar(100),cg_contract.[signdate],23) AS signdate
,CONVERT(varchar(100),cg_contract.[enddate],23) AS enddate
      ,cg_contract.[managerid]
      ,cg_contract.[managername]
,CONVERT(varchar(100),cg_contract.[managerdate],20) AS managerdate
      ,cg_contract.[price]
      ,cg_contract.[attachment]
      ,cg_contract.[state] from cg_contract where cg_contract.conid IN (select cg_check .iouid from cg_check where  cg_check.type='合同' AND cg_check.checktime>=@star AND cg_check.checktime<@end) AND cg_contract.conname LIKE @conname AND cg_contract.company LIKE @company ORDER by cg_contract.id DESC ";
                sqlcom.Parameters.AddWithValue("@star", dtDateStar);
                sqlcom.Parameters.AddWithValue("@end", dtDateEnd);
                // The filter text is wrapped in % for a substring match. For example, "pump"
                // becomes "%pump%" and matches "water pump A". A null or empty argument becomes
                // "%%", which matches any non-NULL value but never a NULL conname or company. A %
                // or _ typed by the user acts as a wildcard.
                sqlcom.Parameters.AddWithValue("@conname", "%" + strContractName + "%");
                sqlcom.Parameters.AddWithValue("@company", "%" + strCom + "%");


                SqlDataAdapter sqlda = new SqlDataAdapter();
                DataSet ds = new DataSet();

                sqlda.SelectCommand = sqlcom;

                try
                {
                    sqlda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGContractDAO.cs SelectContractCheck", ex.Message);
                    dsinfo.StrException = "查询异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询合同信息
        /// </summary>
        /// <param name="strContractName">合同名</param>
        /// <param name="strCom">客户</param>
        /// <param name="dtDateStar">开始</param>
        /// <param name="dtDateEnd">结束</param>
        /// <param name="checker">审核人</param>
        /// <returns></returns>
        public DataSetInfo SelectContractCheck(string strContractName, string strCom, DateTime dtDateStar, DateTime dtDateEnd, string checker)
        {
            // Adds the checker condition only when a non-blank checker is given; an empty or
            // whitespace checker searches all checkers. The inserted text is fixed, and the
            // checker value itself still goes through @checker.
            string strChecker = string.Empty;
            if (!string.IsNullOrWhiteSpace(checker))
            {
                strChecker = " AND cg_check.checker =@checker ";
            }

            dsinfo = new DataSetInfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcom = sqlcon.CreateCommand();
                // The optional clause is spliced into the subquery between the type test and the
                // time window. Each piece starts with " AND ", so both forms produce valid SQL.
                sqlcom.CommandText =
                    @"select cg_contract.[id]
                  ,cg_contract.[conid]
                  ,cg_contract.[conname]
                  ,cg_contract.[department]
                  ,cg_contract.[conotherid]
                  ,cg_contract.[company]
                  ,cg_contract.[liaison]
                  ,cg_contract.[consigner]
                  ,cg_contract.[address]
                  ,cg_contract.[tel]
                  ,cg_contract.[email]
                  ,cg_contract.[depositbank]
                  ,cg_contract.[bankaccount]
                  ,cg_contract.[businesslicense]
                  ,cg_contract.[contractplan]
                  ,cg_contract.[checkstate]
                  ,cg_contract.[signname]
                  ,CONVERT(varchar(100),cg_contract.[signdate],23) AS signdate
                  ,CONVERT(varchar(100),cg_contract.[enddate],23) AS enddate
                  ,cg_contract.[managerid]
                  ,cg_contract.[managername]
                  ,CONVERT(varchar(100),cg_contract.[managerdate],20) AS managerdate
                  ,cg_contract.[price]
                  ,cg_contract.[attachment]
                  ,cg_contract.[state] from cg_contract where cg_contract.conid IN (select cg_check .iouid from cg_check where  cg_check.type='合同' " + strChecker + " AND cg_check.checktime>=@star AND cg_check.checktime<@end) AND cg_contract.conname LIKE @conname AND cg_contract.company LIKE @company ORDER by cg_contract.id DESC ";
                sqlcom.Parameters.AddWithValue("@star", dtDateStar);
                sqlcom.Parameters.AddWithValue("@end", dtDateEnd);
                sqlcom.Parameters.AddWithValue("@conname", "%" + strContractName + "%");
                sqlcom.Parameters.AddWithValue("@company", "%" + strCom + "%");
                // @checker is always added. When the clause was left out, a blank string is still
                // sent but nothing in the statement refers to it.
                sqlcom.Parameters.AddWithValue("@checker", checker);

                SqlDataAdapter sqlda = new SqlDataAdapter();
                DataSet ds = new DataSet();

                sqlda.SelectCommand = sqlcom;

                try
                {
                    sqlda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGContractDAO.cs SelectContractCheck", ex.Message);
                    dsinfo.StrException = "查询异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询合同信息
        /// </summary>
        /// <param name="dtDateStar">开始时间</param>
        /// <param name="dtDateEnd">结束时间</param>
        /// <param name="checker">审核人</param>
        /// <returns></returns>
        public DataSetInfo SelectContractCheck(DateTime dtDateStar, DateTime dtDateEnd, string checker)
        {
            // Same as the five-argument overload but with no title or client filter: only the
            // check window and the optional checker decide which contracts come back.
            string strChecker = string.Empty;
            if (!string.IsNullOrWhiteSpace(checker))
            {
                strChecker = " AND cg_check.checker =@checker ";
            }

            dsinfo = new DataSetInfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcom = sqlcon.CreateCommand();
                sqlcom.CommandText =
                    @"select cg_contract.[id]
                  ,cg_contract.[conid]
                  ,cg_contract.[conname]
                  ,cg_contract.[department]
                  ,cg_contract.[conotherid]
                  ,cg_contract.[company]
                  ,cg_contract.[liaison]
                  ,cg_contract.[consigner]
                  ,cg_contract.[address]
                  ,cg_contract.[tel]
                  ,cg_contract.[email]
                  ,cg_contract.[depositbank]
                  ,cg_contract.[bankaccount]
                  ,cg_contract.[businesslicense]
                  ,cg_contract.[contractplan]
                  ,cg_contract.[checkstate]
                  ,cg_contract.[signname]
                  ,CONVERT(varchar(100),cg_contract.[signdate],23) AS signdate
                  ,CONVERT(varchar(100),cg_contract.[enddate],23) AS enddate
                  ,cg_contract.[managerid]
                  ,cg_contract.[managername]
                  ,CONVERT(varchar(100),cg_contract.[managerdate],20) AS managerdate
                  ,cg_contract.[price]
                  ,cg_contract.[attachment]
                  ,cg_contract.[state] from cg_contract where cg_contract.conid IN (select cg_check .iouid from cg_check where  cg_check.type='合同' " + strChecker + " AND cg_check.checktime>=@star AND cg_check.checktime<@end) ORDER by cg_contract.id DESC ";
                sqlcom.Parameters.AddWithValue("@star", dtDateStar);
                sqlcom.Parameters.AddWithValue("@end", dtDateEnd);
                // The checker parameter is added even when strChecker is empty, matching the
                // five-argument overload.
                sqlcom.Parameters.AddWithValue("@checker", checker);

                SqlDataAdapter sqlda = new SqlDataAdapter();
                DataSet ds = new DataSet();

                sqlda.SelectCommand = sqlcom;

                try
                {
                    sqlda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGContractDAO.cs SelectContractCheck", ex.Message);
                    dsinfo.StrException = "查询异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 合同信息
        /// </summary>
        /// <param name="ContractName">合同名称</param>
        /// <param name="Com">客户</param>
        /// <param name="Years">年份</param>
        /// <param name="ManagerId">录入人</param>
        /// <param name="Department">单位</param>
        /// <returns></returns>
        public DataSetInfo SelectContractM(string ContractName, string Com, string Years, string ManagerId, string Department)
        {
            // These wide bounds apply only when no year is chosen. The parameters are sent anyway
            // but are not used in that case.
            DateTime dtDateStar = Convert.ToDateTime("1900-01-01", mg.Cu());
            DateTime dtDateEnd = Convert.ToDateTime("9999-12-31", mg.Cu());
            string strYears = string.Empty;

            // The literal '所有' turns the year filter off. The comparison is ordinal and exact, so
            // something like '所有 ' with a trailing space counts as a year. The conversion then
            // fails, and because it runs before the try block, the FormatException reaches the
            // caller instead of being logged.
            if (!string.Equals(Years, "所有", StringComparison.Ordinal))
            {
                // For a Years value "YYYY", this parses "YYYY-01-01" and AddYears(1) gives the
                // first day of the next year. The half-open range therefore covers that whole
                // calendar year. Contracts with a NULL signdate drop out whenever a year is
                // chosen.
                dtDateStar = Convert.ToDateTime(Years + "-01-01", mg.Cu());
                dtDateEnd = dtDateStar.AddYears(1);
                strYears = " AND signdate>=@dtDateStar AND signdate<@dtDateEnd ";
            }

            string strDepartment = string.Empty;
            // Department and ManagerId follow the same '所有' convention: that exact text removes
            // the condition, and any other value, including an empty string, becomes an equality
            // test.
            if (!string.Equals(Department, "所有", StringComparison.Ordinal))
            {
                strDepartment = " AND department=@department ";
            }

            string strManagerId = string.Empty;
            if (!string.Equals(ManagerId, "所有", StringComparison.Ordinal))
            {
                strManagerId = " AND managerid=@managerid ";
            }

            dsinfo = new DataSetInfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcom = sqlcon.CreateCommand();
                // The optional clauses are appended after the company LIKE test in the order year,
                // manager, department. Because each begins with " AND ", any subset joins into
                // valid SQL.
                sqlcom.CommandText =
                    @"select [conid]
                  ,[conname]
                  ,[price]
                  ,[company]
                  ,[consigner]
                  ,CONVERT(varchar(100),[signdate],23) AS signdate
                  ,CONVERT(varchar(100),[enddate],23) AS enddate
                  ,[state] from cg_contract where conname LIKE @conname AND company LIKE @company" + strYears + strManagerId + strDepartment + " ORDER by signdate DESC ";
                // All six parameters are added every time. Those whose clause was skipped are sent
                // but not referenced, so callers may pass '所有' for them without causing a type
                // problem.
                sqlcom.Parameters.AddWithValue("@managerid", ManagerId);
                sqlcom.Parameters.AddWithValue("@department", Department);
                sqlcom.Parameters.AddWithValue("@conname", "%" + ContractName + "%");
                sqlcom.Parameters.AddWithValue("@company", "%" + Com + "%");
                sqlcom.Parameters.AddWithValue("@dtDateStar", dtDateStar);
                sqlcom.Parameters.AddWithValue("@dtDateEnd", dtDateEnd);

                SqlDataAdapter sqlda = new SqlDataAdapter();
                DataSet ds = new DataSet();

                sqlda.SelectCommand = sqlcom;

                try
                {
                    sqlda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGContractDAO.cs SelectContractM", ex.Message);
                    dsinfo.StrException = "查询异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 删除合同
        /// </summary>
        /// <param name="Iouid">ID</param>
        /// <returns></returns>
        public TransitInfo Del(string Iouid)
        {
            // Deletes by conid only. Rows in cg_check, cg_audit or cg_application that refer to
            // the contract are not touched here.
            trinfo = new TransitInfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcom = sqlcon.CreateCommand();
                sqlcom.CommandType = CommandType.Text;
                // DELETE without FROM is valid T-SQL. Every row with this conid is removed, and
                // SuccessRows reports how many, with 0 when none matched.
                sqlcom.CommandText = "DELETE cg_contract where conid=@conid";
                sqlcom.Parameters.AddWithValue("@conid", Iouid);

                try
                {
                    if (sqlcon.State == ConnectionState.Closed)
                    {
                        sqlcon.Open();
                    }

                    trinfo.SuccessRows = sqlcom.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // A failure, such as a foreign-key constraint if the schema has one, is
                    // logged, and the caller gets the fixed delete error message with SuccessRows
                    // at its initial value.
                    exlog.InsException("CGContractDAO.cs Del", ex.Message);
                    trinfo.StrException = "删除合同异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }
    }
}
