/*
 * Reads and writes rows of the cg_contract table in SQL Server through ADO.NET. Writes return a
 * transitinfo carrying a row count; reads return a datasetinfo wrapping a DataSet. Every method
 * builds its own SqlConnection from the "lsstring" connection string passed through
 * configstringDAO.Decryplssting, runs one parameterized command, and disposes the connection when
 * its using block ends. Exceptions raised while the command runs are caught, sent with a method
 * label to exlog.insexception, and reported through strException (or a 0 from SelectRows) instead
 * of being thrown. The only state the methods share is the trinfo and dsinfo fields, which each
 * method replaces before use, so no call order is required.
 */
using System;
using System.Linq;
using System.Data.SqlClient;

namespace CG.DAL_SQL
{
    /// <summary>
    /// Each method assigns a fresh object to trinfo or dsinfo and returns that object. A result
    /// returned by an earlier call is therefore not changed when a later call on the same instance
    /// assigns a new one.
    /// </summary>
    public class cg_contractDAO 
    {
        /// <summary>
        /// Its cu() result is passed as the format provider to Convert.ToInt16 in SelectRows and to
        /// Convert.ToDateTime in the signdate-range queries.
        /// </summary>
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();

        /// <summary>
        /// Result holder for the write methods. Each write method replaces it at entry, so between
        /// calls it holds whatever the last write produced.
        /// </summary>
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();

        /// <summary>
        /// Result holder for the read methods. Like trinfo, it is replaced at the start of every
        /// read.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();

        /// <summary>
        /// Every catch block sends it a label naming this file and method, plus exp.Message. Stack
        /// traces and inner exceptions are not passed on.
        /// </summary>
        GARTATRO.DAL_SQL.ls_exception exlog = new GARTATRO.DAL_SQL.ls_exception();

        /// <summary>
        /// Before each connection is created, the raw "lsstring" connection string from the
        /// application configuration goes through its Decryplssting method, and the result is used
        /// as the connection string.
        /// </summary>
        GARTATRO.DAL_SQL.ls_configstring configstringDAO = new GARTATRO.DAL_SQL.ls_configstring();
        /// <summary>
        /// 录入合同信息
        /// </summary>
        /// <param name="strConid">合同编号</param>
        /// <param name="strConname">合同名称</param>
        /// <param name="dPrice">合同金额</param>
        /// <param name="strCompany">企业名称</param>
        /// <param name="strManagerid">合同管理人员编号</param>
        /// <param name="strManagername">合同管理人员名称</param>
        /// <param name="strState">合同状态</param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo InsContract(string strConid, string strConname, double dPrice, string strCompany,
            string strManagerid, string strManagername, string strState, string department)
        {
            // Starts from a new object, so strException is unset for this call and rowscount is
            // assigned only after the insert completes.
            trinfo = new GARTATRO.Model.transitinfo();
            // The configuration lookup and Decryplssting run outside the try, so an exception
            // there reaches the caller rather than the log. The using block disposes the
            // connection on both the normal return and the early return from the catch.
            using (SqlConnection con = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = con.CreateCommand();
                cmd.CommandType = System.Data.CommandType.Text;
                // Columns not listed here, such as conotherid, consigner, signdate, enddate,
                // attachment, liaison and checkstate, get whatever the table defines for them. The
                // two updateContract overloads fill them later, matching on conid.
                cmd.CommandText = "INSERT INTO cg_contract (conid,conname,department,price,company,managerid,managername,managerdate,state) VALUES (@conid,@conname,@department," +
                "@price,@company,@managerid,@managername,@managerdate,@state)";
                // AddWithValue infers the SQL type from the .NET value, and strings go as
                // nvarchar. A null string becomes a parameter with no value, which SqlClient
                // rejects at execution, so the catch reports it.
                cmd.Parameters.AddWithValue("@conid", strConid);
                cmd.Parameters.AddWithValue("@conname", strConname);
                cmd.Parameters.AddWithValue("@department", department);
                // A double maps to SQL float. Any rounding on storage is decided by the column's
                // own type.
                cmd.Parameters.AddWithValue("@price", dPrice);
                cmd.Parameters.AddWithValue("@company", strCompany);
                cmd.Parameters.AddWithValue("@managerid", strManagerid);
                cmd.Parameters.AddWithValue("@managername", strManagername);
                // managerdate is stamped with the application server's local clock at the moment
                // the command is built, not with the database server's time.
                cmd.Parameters.AddWithValue("@managerdate", System.DateTime.Now);
                cmd.Parameters.AddWithValue("@state", strState);
                try
                {
                    // A freshly created connection is always Closed at this point, so Open always
                    // runs.
                    if (con.State == System.Data.ConnectionState.Closed)
                    {
                        con.Open();
                    }
                    // On success ExecuteNonQuery returns the number of rows inserted, which is 1
                    // here. A constraint violation or a type conversion failure throws instead and
                    // goes to the catch.
                    trinfo.rowscount = cmd.ExecuteNonQuery();
                }
                catch (Exception exp)
                {
                    // Only the exception message is stored. The label identifies this insert in
                    // the log.
                    exlog.insexception("cg_contractDAO.cs insContract", exp.Message);

                    // Callers detect failure by strException being set. rowscount keeps its
                    // initial value because the assignment above never completed.
                    trinfo.strException = "插入合同记录异常。";
                    return trinfo;
                }
                
            }
            // Reached only after a successful insert, with rowscount holding the inserted row
            // count.
            return trinfo;
        }
        /// <summary>
        /// 修改合同信息
        /// </summary>
        /// <param name="strConotherid"></param>
        /// <param name="strConsigner"></param>
        /// <param name="strDepositbank"></param>
        /// <param name="strBankaccount"></param>
        /// <param name="strSignname"></param>
        /// <param name="Signdate"></param>
        /// <param name="Enddate"></param>
        /// <param name="strManager"></param>
        /// <param name="strManagername"></param>
        /// <param name="strAttachment"></param>
        /// <param name="strConid"></param>
        /// <returns>int rows</returns>
        public GARTATRO.Model.transitinfo updateContract(string strConotherid, string strConsigner, string strDepositbank, string strBankaccount, string strSignname, string Signdate, string Enddate, string strManager, string strManagername,
            string strState, string strConid, string strAttachment)
        {
            // New result object for this call. It is filled either by rowscount or by
            // strException.
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = con.CreateCommand();
                cmd.CommandType = System.Data.CommandType.Text;
                // Overwrites attachment, the signing and bank fields, both dates, the manager pair
                // and state on every row whose conid matches. A conid that matches nothing is not
                // an error and simply leaves rowscount at 0.
                cmd.CommandText = "UPDATE cg_contract SET attachment=@attachment,conotherid=@conotherid,consigner=@consigner,depositbank=@depositbank," +
                    "bankaccount=@bankaccount,signname=@signname,signdate=@signdate,enddate=@enddate,managerid=@managerid,managername=@managername,state=@state where conid=@conid";
                // SqlClient binds parameters by name, so the order of these AddWithValue calls
                // does not have to follow the SQL text.
                cmd.Parameters.AddWithValue("@attachment", strAttachment);
                cmd.Parameters.AddWithValue("@conotherid", strConotherid);
                cmd.Parameters.AddWithValue("@consigner", strConsigner);
                cmd.Parameters.AddWithValue("@depositbank", strDepositbank);
                cmd.Parameters.AddWithValue("@bankaccount", strBankaccount);
                cmd.Parameters.AddWithValue("@signname", strSignname);
                cmd.Parameters.AddWithValue("@managerid", strManager);
                cmd.Parameters.AddWithValue("@managername", strManagername);
                cmd.Parameters.AddWithValue("@state", strState);
                cmd.Parameters.AddWithValue("@conid", strConid);
                // Null, empty or whitespace-only input is stored as SQL NULL through DBNull.Value.
                // Blank input therefore clears the column instead of being sent to SQL Server as
                // text to convert.
                if(string.IsNullOrWhiteSpace(Signdate))
                {
                    cmd.Parameters.AddWithValue("@signdate",System.DBNull.Value);
                }
                else
                {
                    // Non-blank text is sent as nvarchar and converted by SQL Server to the
                    // column's type. How an ambiguous format is read depends on the session's date
                    // settings, and text that cannot be converted makes ExecuteNonQuery throw,
                    // which the catch reports.
                    cmd.Parameters.AddWithValue("@signdate", Signdate);
                }
                // enddate follows the same blank-to-NULL rule as signdate.
                if (string.IsNullOrWhiteSpace(Enddate))
                {
                    cmd.Parameters.AddWithValue("@enddate", System.DBNull.Value);
                }
                else
                {
                    cmd.Parameters.AddWithValue("@enddate", Enddate);
                }
                

                try
                {
                    if (con.State == System.Data.ConnectionState.Closed)
                    {
                        con.Open();
                    }
                    // The value is the number of rows matched by conid: 0 for an unknown contract,
                    // or more than 1 if several rows share the conid.
                    trinfo.rowscount = cmd.ExecuteNonQuery();
                }
                catch (Exception exp)
                {
                    // The 14-parameter overload uses this same label, so a log entry alone does
                    // not show which overload failed.
                    exlog.insexception("cg_contractDAO.cs updateContract", exp.Message);

                    // rowscount is left unassigned on this path, and strException carries the
                    // failure.
                    trinfo.strException = "修改异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 修改合同采购人
        /// </summary>
        /// <param name="strIouid">合同编号</param>
        /// <param name="manager">采购人员编号</param>
        /// <param name="managername">采购人员姓名</param>
        /// <returns>int rows</returns>

        public GARTATRO.Model.transitinfo UpdateManager(string strIouid,string manager,string managername )
        {
            // New result object, so a previous call's values do not leak into this one.
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = con.CreateCommand();
                cmd.CommandType = System.Data.CommandType.Text;
                // Changes only the manager id and name; state and every other column are left as
                // they are.
                cmd.CommandText = "UPDATE cg_contract SET managerid=@managerid,managername=@managername where conid=@conid";
                // strIouid is bound to @conid, so it must hold the contract's conid value.
                cmd.Parameters.AddWithValue("@conid", strIouid);
                cmd.Parameters.AddWithValue("@managerid", manager);
                cmd.Parameters.AddWithValue("@managername", managername);

                try
                {
                    if (con.State == System.Data.ConnectionState.Closed)
                    {
                        con.Open();
                    }
                    // Unlike InsContract and the updateContract overloads, this method stores the
                    // count in rowsnum. Callers of this method must read rowsnum, not rowscount.
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception exp)
                {
                    exlog.insexception("cg_contractDAO.cs UpdateManager", exp.Message);

                    // Failure is reported through strException only; rowsnum is not assigned.
                    trinfo.strException = "修改采购人异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }


        /// <summary>
        /// 修改合同信息
        /// </summary>
        /// <param name="strConname">合同名称</param>
        /// <param name="strCompany">合同卖方名称</param>
        /// <param name="liaison">联系人</param>
        /// <param name="strAddress">地址</param>
        /// <param name="strTel">电话</param>
        /// <param name="strEmail">邮箱</param>
        /// <param name="strBusinesslicense">营业执照</param>
        /// <param name="contractplan">合同草案</param>
        /// <param name="checkstate">审核状态</param>
        /// <param name="dPrice">合同金额</param>
        /// <param name="strManager">科室合同管理人员</param>
        /// <param name="strManagername">科室合同管理人员姓名</param>
        /// <param name="strState">合同状态</param>
        /// <param name="strConid">合同编号</param>
        /// <returns>int rows</returns>
        public GARTATRO.Model.transitinfo updateContract(string strConname, string strCompany, string liaison, string strAddress, string strTel, string strEmail,
            string strBusinesslicense, string contractplan, string checkstate, double dPrice, string strManager, string strManagername, string strState, string strConid)
        {
            // New result object for this update.
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = con.CreateCommand();
                cmd.CommandType = System.Data.CommandType.Text;
                // Rewrites the seller details, contract plan, checkstate, price, manager pair and
                // state in one statement. Every listed column is overwritten, so a caller changing
                // a single field must pass the current values for all the others.
                cmd.CommandText = "UPDATE cg_contract SET conname=@conname,company=@company,liaison=@liaison,address=@address,tel=@tel,email=@email," +
                "businesslicense=@businesslicense,contractplan=@contractplan,checkstate=@checkstate,price=@price,managerid=@managerid,managername=@managername,state=@state where conid=@conid";
                cmd.Parameters.AddWithValue("@conname", strConname);
                cmd.Parameters.AddWithValue("@company", strCompany);
                cmd.Parameters.AddWithValue("@liaison", liaison);
                cmd.Parameters.AddWithValue("@address", strAddress);
                cmd.Parameters.AddWithValue("@tel", strTel);
                cmd.Parameters.AddWithValue("@email", strEmail);
                cmd.Parameters.AddWithValue("@businesslicense", strBusinesslicense);
                cmd.Parameters.AddWithValue("@contractplan", contractplan);
                cmd.Parameters.AddWithValue("@checkstate", checkstate);
                // price goes as SQL float, the same as in InsContract.
                cmd.Parameters.AddWithValue("@price", dPrice);
                cmd.Parameters.AddWithValue("@managerid", strManager);
                cmd.Parameters.AddWithValue("@managername", strManagername);
                cmd.Parameters.AddWithValue("@state", strState);
                cmd.Parameters.AddWithValue("@conid", strConid);

                try
                {
                    if (con.State == System.Data.ConnectionState.Closed)
                    {
                        con.Open();
                    }
                    // The matched-row count for conid: 0 when no contract has that conid.
                    trinfo.rowscount = cmd.ExecuteNonQuery();
                }
                catch (Exception exp)
                {
                    // Shares its label with the other updateContract overload.
                    exlog.insexception("cg_contractDAO.cs updateContract", exp.Message);

                    trinfo.strException = "修改异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 查询采购人名下的合同
        /// </summary>
        /// <param name="staffid">采购人员id</param>
        /// <returns>ds,ContractDS</returns>
        public GARTATRO.Model.datasetinfo selectContractlist(string staffid,string strState)
        {
            // New result object; dsinfo.ds is set only if Fill succeeds.
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = con.CreateCommand();
                // Requires exact matches on both managerid and state. All columns come back as
                // stored, so the date columns stay date values here instead of the text produced
                // by the CONVERT queries below.
                cmd.CommandText = "select * from cg_contract where managerid=@managerid AND state=@state";
                cmd.Parameters.AddWithValue("@managerid", staffid);
                cmd.Parameters.AddWithValue("@state", strState);
                // The adapter gets no connection of its own; it uses the one attached to cmd
                // through SelectCommand.
                SqlDataAdapter da = new SqlDataAdapter();
                System.Data.DataSet ds = new System.Data.DataSet();
                da.SelectCommand = cmd;
                try
                {
                    

                    // Fill opens the closed connection itself and closes it again afterwards,
                    // which is why the read methods never call Open. When nothing matches, ds
                    // still receives a table with zero rows.
                    da.Fill(ds);
                    // On failure ds is never assigned here, so callers should check strException
                    // before using dsinfo.ds.
                    dsinfo.ds = ds;
                }
                catch (Exception exp)
                {
                    // The one-parameter selectContractlist overload uses this same label.
                    exlog.insexception("cg_contractDAO.cs selectContractlist", exp.Message);

                    dsinfo.strException = "查询异常。";
                    return dsinfo;
                }
                
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询采购人名下的合同编辑
        /// </summary>
        /// <param name="staffid">采购人员id</param>
        /// <returns>ds,ContractDS</returns>
        public GARTATRO.Model.datasetinfo selectContractlistA(string staffid)
        {
            // New result object for this query.
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = con.CreateCommand();
                // Only the two state literals '编辑' and '审核通过' written into the SQL are accepted;
                // managerid is the only bound value.
                cmd.CommandText = "select * from cg_contract where managerid=@managerid AND (state='编辑' OR state='审核通过')";
                cmd.Parameters.AddWithValue("@managerid", staffid);
                SqlDataAdapter da = new SqlDataAdapter();
                System.Data.DataSet ds = new System.Data.DataSet();
                da.SelectCommand = cmd;
                try
                {


                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception exp)
                {
                    // On error, strException is set and ds is left unassigned.
                    exlog.insexception("cg_contractDAO.cs selectContractlistA", exp.Message);

                    dsinfo.strException = "查询异常。";
                    return dsinfo;
                }

            }
            return dsinfo;
        }

        /// <summary>
        /// 查询正在进行中的合同
        /// </summary>
        /// <param name="staffid">采购人员id</param>
        /// <returns>ds,ContractDS</returns>
        public GARTATRO.Model.datasetinfo seletContracting(string staffid)
        {
            // New result object for this query.
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = con.CreateCommand();
                // signdate and enddate are converted with style 23 (yyyy-mm-dd) and managerdate
                // with style 20 (yyyy-mm-dd hh:mi:ss). These DataSet columns therefore hold
                // strings, and a NULL date stays NULL.
                cmd.CommandText = @"select [id]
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
                // managerid is the only parameter. The eight accepted state values are literals in
                // the query, so any other state, including those beginning with '补录', is excluded,
                // and a new state must be added to the text before it shows up here.
                cmd.Parameters.AddWithValue("@managerid", staffid);
                SqlDataAdapter da = new SqlDataAdapter();
                System.Data.DataSet ds = new System.Data.DataSet();
                da.SelectCommand = cmd;
                try
                {


                    // Fill handles opening and closing the connection, as in the other read
                    // methods.
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception exp)
                {
                    // The message in strException names this query, unlike the generic text used
                    // by most reads.
                    exlog.insexception("cg_contractDAO.cs seletContracting", exp.Message);

                    dsinfo.strException = "查询正在进行中的合同记录异常。";
                    return dsinfo;
                }

            }
            return dsinfo;
        }

        /// <summary>
        /// 查询采购人名下的合同
        /// </summary>
        /// <param name="managerid">采购人员编号</param>
        /// <returns>ds,ContractDS</returns>

        public GARTATRO.Model.datasetinfo selectContractlist(string managerid)
        {
            // New result object for this query.
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = con.CreateCommand();
                // Three filters are combined. State must not be the literal '编辑', state must not
                // start with '补录' (a LIKE with a trailing %), and there must be no cg_application
                // row for the same conid with pay equal to the text '100'. A NULL state fails both
                // the <> and the NOT LIKE test, so such rows are also excluded.
                cmd.CommandText = "select cg_contract.* from cg_contract " +
"where cg_contract.managerid=@managerid AND cg_contract.state <> '编辑' AND cg_contract.state NOT LIKE '补录%' " +
"AND cg_contract.conid NOT IN " +
"(SELECT cg_application.appiouid from cg_application WHERE cg_application.pay='100' " +
"AND cg_application.appiouid=cg_contract.conid)";
                // The parameter is named @managerid to match the query, though the doc comment
                // describes it as the purchaser's id.
                cmd.Parameters.AddWithValue("@managerid", managerid);
                SqlDataAdapter da = new SqlDataAdapter();
                System.Data.DataSet ds = new System.Data.DataSet();
                da.SelectCommand = cmd;
                
                try
                {
                    

                    // Returns every cg_contract column unconverted, because the query selects
                    // cg_contract.*.
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception exp)
                {
                    // Logged under the same label as the two-parameter selectContractlist.
                    exlog.insexception("cg_contractDAO.cs selectContractlist", exp.Message);

                    dsinfo.strException = "查询异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 按合同编号查询合同
        /// </summary>
        /// <param name="strConid">合同编号</param>
        /// <returns>ds,ContractDS</returns>
        public GARTATRO.Model.datasetinfo selectContract(string strConid)
        {
            // New result object for this lookup.
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = con.CreateCommand();
                // Uses the same text-date projection as seletContracting but filters only on
                // conid. An unknown conid yields an empty table, and a conid present several times
                // yields several rows.
                cmd.CommandText = @"select [id]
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
      ,[state] from [cg_contract] where conid=@conid";
                // Compared with = , so the conid must match exactly; no wildcard is applied.
                cmd.Parameters.AddWithValue("@conid", strConid);
                SqlDataAdapter da = new SqlDataAdapter();
                System.Data.DataSet ds = new System.Data.DataSet();
                da.SelectCommand = cmd;
                try
                {


                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception exp)
                {
                    // Logged under the label "selectContract 2", not the bare method name.
                    exlog.insexception("cg_contractDAO.cs selectContract 2", exp.Message);

                    dsinfo.strException = "按合同编号查询异常。";
                    return dsinfo;
                }
                
            }
            return dsinfo;
        }

        /// <summary>
        /// 按合同编号查询合同条数
        /// </summary>
        /// <param name="Iouid">合同编号</param>
        /// <returns>int count</returns>

        public int SelectRows(string Iouid)
        {
            // Stays 0 unless a scalar is read. A failed query and a conid with no rows therefore
            // both return 0.
            int icount = 0;
            using (SqlConnection con = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = con.CreateCommand();
                // COUNT(*) always yields exactly one row, so ExecuteScalar returns a number, which
                // is 0 when no row has this conid.
                cmd.CommandText = "select COUNT(*) from [cg_contract] where conid=@conid";
                cmd.Parameters.AddWithValue("@conid", Iouid);
                try
                {
                    // The new connection is always closed here, so Open runs every time.
                    if (con.State == System.Data.ConnectionState.Closed)
                    {
                        con.Open();
                    }
                    object obj = cmd.ExecuteScalar();
                    // A null would mean no result row came back at all; the guard keeps icount at
                    // 0 in that case.
                    if (obj != null)
                    {
                        // COUNT(*) arrives as an int and Convert.ToInt16 narrows it. A count above
                        // 32767 throws OverflowException, which the catch below turns into 0.
                        icount = Convert.ToInt16(obj, mg.cu());
                    }
                }
                catch (Exception exp)
                {
                    exlog.insexception("cg_contractDAO.cs SelectRows", exp.Message);

                    // No error field is returned, so callers see the same 0 as for a missing
                    // contract.
                    return 0;
                }
                
            }
            return icount;

        }


        /// <summary>
        /// Returns the contract identified by strConid together with cg_pmcheck.finalprice, joined
        /// where cg_pmcheck.appiouid equals the contract's conid.
        /// </summary>
        public GARTATRO.Model.datasetinfo selectContractFinalPrice(string strConid)
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = con.CreateCommand();
                // The LEFT JOIN keeps the contract even when no cg_pmcheck row exists, with
                // finalprice NULL. Each additional cg_pmcheck row with the same appiouid repeats
                // the contract once more. Dates are not converted here, unlike selectContract.
                cmd.CommandText = "select cg_contract.*,cg_pmcheck.finalprice from [cg_contract] left join cg_pmcheck on cg_contract.conid=cg_pmcheck.appiouid where cg_contract.conid=@conid";
                cmd.Parameters.AddWithValue("@conid", strConid);
                SqlDataAdapter da = new SqlDataAdapter();
                System.Data.DataSet ds = new System.Data.DataSet();
                da.SelectCommand = cmd;
                try
                {


                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception exp)
                {
                    // Uses the same strException text as selectContract, but a different log
                    // label.
                    exlog.insexception("cg_contractDAO.cs selectContractFinalPrice", exp.Message);

                    dsinfo.strException = "按合同编号查询异常。";
                    return dsinfo;
                }

            }
            return dsinfo;
        }

        /// <summary>
        /// 操作人查询合同
        /// </summary>
        /// <param name="checker">操作人</param>
        /// <param name="checkstate">审核状态</param>
        /// <returns>ds,ContractDS</returns>
        public GARTATRO.Model.datasetinfo selectcontract(string checker, string checkstate)
        {
            // New result object for this query.
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = con.CreateCommand();
                // Contracts are selected through cg_check rows that match the checker, type and
                // checkdecided. IN returns each contract once, even when several check rows match.
                cmd.CommandText = "select cg_contract.* from cg_contract where cg_contract.conid IN (select cg_check .iouid from cg_check where cg_check .type=@type and cg_check.checker=@checker AND cg_check.checkdecided=@checkdecided )";
                cmd.Parameters.AddWithValue("@checker", checker);
                // The type value is a fixed literal bound as a parameter. Only check rows of that
                // type count.
                cmd.Parameters.AddWithValue("@type", "合同");
                // checkstate is compared with cg_check.checkdecided, not with
                // cg_contract.checkstate.
                cmd.Parameters.AddWithValue("@checkdecided", checkstate);
                SqlDataAdapter da = new SqlDataAdapter();
                System.Data.DataSet ds = new System.Data.DataSet();
                da.SelectCommand = cmd;
                try
                {

                    

                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception exp)
                {
                    exlog.insexception("cg_contractDAO.cs selectcontract", exp.Message);

                    dsinfo.strException = "查询异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询合同
        /// </summary>
        /// <param name="checkstate">审核状态</param>
        /// <returns>ds,ContractDS</returns>
        public GARTATRO.Model.datasetinfo selectcontract( string checkstate)
        {
            // New result object for this query.
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = con.CreateCommand();
                // Although written as a LEFT JOIN, the WHERE conditions on cg_check columns drop
                // contracts that have no matching check row. Only contracts with a check of type
                // '合同' and the given checkdecided appear. A contract with several such checks
                // appears once per check, each row carrying that check's checkername.
                cmd.CommandText = "select cg_contract.*,cg_check.checkername from cg_contract left join cg_check on cg_contract.conid=cg_check.iouid where cg_check.checkdecided=@checkdecided AND cg_check.type='合同'";
                cmd.Parameters.AddWithValue("@checkdecided", checkstate);
                SqlDataAdapter da = new SqlDataAdapter();
                System.Data.DataSet ds = new System.Data.DataSet();
                da.SelectCommand = cmd;
                try
                {

                    
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception exp)
                {
                    // Logged under the same label as the two-parameter selectcontract.
                    exlog.insexception("cg_contractDAO.cs selectcontract", exp.Message);

                    dsinfo.strException = "查询异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 修改合同状态
        /// </summary>
        /// <param name="strIouid">合同编号</param>
        /// <param name="strState">合同状态</param>
        /// <returns>rows</returns>
        public GARTATRO.Model.transitinfo updatecontract(string strIouid, string strState)
        {
            // New result object for this state change.
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = con.CreateCommand();
                cmd.CommandType = System.Data.CommandType.Text;
                // Only state changes; checkstate and every other column are untouched.
                cmd.CommandText = "UPDATE cg_contract SET state=@state where conid=@conid";
                cmd.Parameters.AddWithValue("@conid", strIouid);
                cmd.Parameters.AddWithValue("@state", strState);

                try
                {
                    if (con.State == System.Data.ConnectionState.Closed)
                    {
                        con.Open();
                    }
                    // The count goes into rowsnum, as in UpdateManager: 0 when the conid is
                    // unknown.
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception exp)
                {
                    exlog.insexception("cg_contractDAO.cs updatecontract", exp.Message);

                    // Failure is reported through strException; rowsnum is not assigned.
                    trinfo.strException = "修改审核状态异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Works like the two-argument overload but also overwrites enddate. A DateTime cannot be
        /// null, so this overload always writes a date, whereas the 12-parameter updateContract can
        /// set enddate to NULL.
        /// </summary>
        public GARTATRO.Model.transitinfo updatecontract(string strIouid, string strState, DateTime dtContractEndDate)
        {
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = con.CreateCommand();
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.CommandText = "UPDATE cg_contract SET state=@state,enddate=@enddate where conid=@conid";
                cmd.Parameters.AddWithValue("@conid", strIouid);
                cmd.Parameters.AddWithValue("@state", strState);
                // AddWithValue sends a DateTime as SQL datetime. A value below that type's lower
                // limit, such as DateTime.MinValue, fails on execution and is reported through
                // strException.
                cmd.Parameters.AddWithValue("@enddate", dtContractEndDate);

                try
                {
                    if (con.State == System.Data.ConnectionState.Closed)
                    {
                        con.Open();
                    }
                    // The count goes into rowsnum, not rowscount.
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception exp)
                {
                    // Shares its label with the two-argument overload.
                    exlog.insexception("cg_contractDAO.cs updatecontract", exp.Message);

                    trinfo.strException = "修改审核状态异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 查询合同审核
        /// </summary>
        /// <param name="strContractName">合同名称</param>
        /// <param name="strCom">合同卖方</param>
        /// <param name="dtDateStar">开始时间</param>
        /// <param name="dtDateEnd">结束时间</param>
        /// <returns>ds,ContractDS</returns>
        public GARTATRO.Model.datasetinfo selectContract_check(string strContractName, string strCom, DateTime dtDateStar, DateTime dtDateEnd)
        {
            // New result object for this search.
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = con.CreateCommand();
                // Finds contracts that have at least one check of type '合同' with checktime in the
                // half-open range from @star up to but excluding @end. conname and company must
                // also contain the given substrings. Results are ordered by id, highest first, and
                // dates are returned as text in the same formats as seletContracting.
                cmd.CommandText = @"select cg_contract.[id]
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
                // Because the range is half-open, a check exactly at dtDateEnd is excluded. For
                // example, a start at midnight of day one and an end at midnight of day three
                // covers checks on days one and two.
                cmd.Parameters.AddWithValue("@star", dtDateStar);
                cmd.Parameters.AddWithValue("@end", dtDateEnd);
                // Wrapping the input in % makes a substring match. Empty or null input gives "%%",
                // which matches any non-NULL name, while rows with a NULL conname never match. Any
                // % or _ typed by the user acts as a wildcard.
                cmd.Parameters.AddWithValue("@conname", "%" + strContractName + "%");
                cmd.Parameters.AddWithValue("@company", "%" + strCom + "%");
                SqlDataAdapter da = new SqlDataAdapter();
                System.Data.DataSet ds = new System.Data.DataSet();
                da.SelectCommand = cmd;
                try
                {

                    
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception exp)
                {
                    // All four selectContract_check overloads log under this same label.
                    exlog.insexception("cg_contractDAO.cs selectContract_check", exp.Message);

                    dsinfo.strException = "查询异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询合同审核
        /// </summary>
        /// <param name="dtDateStar">开始时间</param>
        /// <param name="dtDateEnd">结束时间</param>
        /// <returns>ds,ContractDS</returns>
        public GARTATRO.Model.datasetinfo selectContract_check(DateTime dtDateStar, DateTime dtDateEnd)
        {
            // New result object for this search.
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = con.CreateCommand();
                // Same as the four-argument overload without the name and seller filters.
                // Contracts with a NULL conname or company are therefore included here, although
                // those overloads drop them.
                cmd.CommandText = @"select cg_contract.[id]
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
      ,cg_contract.[state] from cg_contract where cg_contract.conid IN (select cg_check .iouid from cg_check where  cg_check.type='合同' AND cg_check.checktime>=@star AND cg_check.checktime<@end) ORDER by cg_contract.id DESC ";
                // Only the two range bounds are bound; the range is again half-open at @end.
                cmd.Parameters.AddWithValue("@star", dtDateStar);
                cmd.Parameters.AddWithValue("@end", dtDateEnd);
                SqlDataAdapter da = new SqlDataAdapter();
                System.Data.DataSet ds = new System.Data.DataSet();
                da.SelectCommand = cmd;
                try
                {

                    
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception exp)
                {
                    exlog.insexception("cg_contractDAO.cs selectContract_check", exp.Message);

                    dsinfo.strException = "查询异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询合同审核
        /// </summary>
        /// <param name="strContractName">合同名称</param>
        /// <param name="strCom">合同卖方</param>
        /// <param name="dtDateStar">开始时间</param>
        /// <param name="dtDateEnd">结束时间</param>
        /// <param name="checker">操作人</param>
        /// <returns>ds,ContractDS</returns>
        public GARTATRO.Model.datasetinfo selectContract_check(string strContractName, string strCom, DateTime dtDateStar, DateTime dtDateEnd,string checker)
        {
            // New result object for this search.
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = con.CreateCommand();
                // Adds cg_check.checker=@checker inside the subquery, so the checker, type and
                // date range must all hold on the same check row. A contract checked by this
                // checker outside the range, and by someone else inside it, is not returned.
                cmd.CommandText = @"select cg_contract.[id]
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
      ,cg_contract.[state] from cg_contract where cg_contract.conid IN (select cg_check .iouid from cg_check where  cg_check.type='合同' AND cg_check.checker =@checker AND cg_check.checktime>=@star AND cg_check.checktime<@end) AND cg_contract.conname LIKE @conname AND cg_contract.company LIKE @company ORDER by cg_contract.id DESC ";
                cmd.Parameters.AddWithValue("@star", dtDateStar);
                cmd.Parameters.AddWithValue("@end", dtDateEnd);
                // Substring patterns built the same way as in the four-argument overload.
                cmd.Parameters.AddWithValue("@conname", "%" + strContractName + "%");
                cmd.Parameters.AddWithValue("@company", "%" + strCom + "%");
                // checker is matched exactly against cg_check.checker.
                cmd.Parameters.AddWithValue("@checker", checker);
                SqlDataAdapter da = new SqlDataAdapter();
                System.Data.DataSet ds = new System.Data.DataSet();
                da.SelectCommand = cmd;
                try
                {

                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception exp)
                {
                    exlog.insexception("cg_contractDAO.cs selectContract_check", exp.Message);

                    dsinfo.strException = "查询异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询合同审核
        /// </summary>
        /// <param name="dtDateStar">开始时间</param>
        /// <param name="dtDateEnd">结束时间</param>
        /// <param name="checker">操作人</param>
        /// <returns>ds,ContractDS</returns>
        public GARTATRO.Model.datasetinfo selectContract_check(DateTime dtDateStar, DateTime dtDateEnd, string checker)
        {
            // New result object for this search.
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = con.CreateCommand();
                // Same checker-and-range subquery as the five-argument overload, without name or
                // seller filters.
                cmd.CommandText = @"select cg_contract.[id]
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
      ,cg_contract.[state] from cg_contract where cg_contract.conid IN (select cg_check .iouid from cg_check where  cg_check.type='合同' AND cg_check.checker =@checker AND cg_check.checktime>=@star AND cg_check.checktime<@end) ORDER by cg_contract.id DESC ";
                cmd.Parameters.AddWithValue("@star", dtDateStar);
                cmd.Parameters.AddWithValue("@end", dtDateEnd);
                // The only filters are checker and the half-open checktime range.
                cmd.Parameters.AddWithValue("@checker", checker);
                SqlDataAdapter da = new SqlDataAdapter();
                System.Data.DataSet ds = new System.Data.DataSet();
                da.SelectCommand = cmd;
                try
                {

                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception exp)
                {
                    exlog.insexception("cg_contractDAO.cs selectContract_check", exp.Message);

                    dsinfo.strException = "查询异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }


        /// <summary>
        /// 合同管理：
        /// 查询合同
        /// </summary>
        /// <param name="strContractName">合同名称</param>
        /// <param name="strCom">合同卖方</param>
        /// <param name="dtDateStar">开始时间</param>
        /// <param name="dtDateEnd">结束时间</param>
        /// <param name="managerid">科室合同管理人员编号</param>
        /// <param name="department">科室</param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectContractM(string strContractName, string strCom, DateTime dtDateStar,
            DateTime dtDateEnd, string managerid, string department)
        {
            // New result object for this search.
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlDataAdapter da = new SqlDataAdapter();
                System.Data.DataSet ds = new System.Data.DataSet();
                SqlCommand cmd = con.CreateCommand();
                // Filters on the contract's own signdate rather than on check times. A row passes
                // when signdate is in the range from @star up to but excluding @end, or equals
                // @date0, and it also matches the name and seller patterns, managerid and
                // department. A NULL signdate, which updateContract writes for a blank date, fails
                // both date tests and is excluded.
                cmd.CommandText = @"select [id]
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
      ,[state] from cg_contract where " +
" ((signdate>=@star AND signdate<@end) Or signdate =@date0)" +
" AND conname LIKE @conname AND company LIKE @company AND managerid=@managerid AND department=@department ORDER by signdate DESC ";
                // The range is half-open, so a signdate equal to dtDateEnd is left out.
                cmd.Parameters.AddWithValue("@star", dtDateStar);
                cmd.Parameters.AddWithValue("@end", dtDateEnd);
                cmd.Parameters.AddWithValue("@managerid", managerid);
                cmd.Parameters.AddWithValue("@department", department);
                // @date0 is built by parsing a fixed string with mg.cu() as the format provider.
                // Rows whose signdate equals it pass regardless of the requested range.
                cmd.Parameters.AddWithValue("@date0", Convert.ToDateTime("1900-01-01",mg.cu()));
                // A substring match; an empty name gives "%%" and matches any non-NULL conname.
                cmd.Parameters.AddWithValue("@conname", "%" + strContractName + "%");
                cmd.Parameters.AddWithValue("@company", "%" + strCom + "%");
                da.SelectCommand = cmd;
                try
                {


                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception exp)
                {
                    // Failures are logged under this method's name.
                    exlog.insexception("cg_contractDAO.cs selectContractM", exp.Message);

                    dsinfo.strException = "查询异常。";
                    return dsinfo;
                }
                
            }
            return dsinfo;
        }

        /// <summary>
        /// 合同管理：
        /// 查询合同
        /// </summary>
        /// <param name="strContractName">合同名称</param>
        /// <param name="strCom">合同卖方</param>
        /// <param name="dtDateStar">开始时间</param>
        /// <param name="dtDateEnd">结束时间</param>
        /// <param name="department">科室</param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectContractMD(string strContractName, string strCom, DateTime dtDateStar,
            DateTime dtDateEnd, string department)
        {
            // New result object for this search.
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlDataAdapter da = new SqlDataAdapter();
                System.Data.DataSet ds = new System.Data.DataSet();
                SqlCommand cmd = con.CreateCommand();
                // Same filter as the six-argument selectContractM without managerid, so contracts
                // of every manager in the department are returned.
                cmd.CommandText = @"select [id]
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
      ,[state] from cg_contract where " +
" ((signdate>=@star AND signdate<@end) Or signdate =@date0)" +
" AND conname LIKE @conname AND company LIKE @company AND department=@department ORDER by signdate DESC ";
                cmd.Parameters.AddWithValue("@star", dtDateStar);
                cmd.Parameters.AddWithValue("@end", dtDateEnd);
                cmd.Parameters.AddWithValue("@department", department);
                // Same fixed @date0 as in selectContractM, letting rows with that signdate bypass
                // the range.
                cmd.Parameters.AddWithValue("@date0", Convert.ToDateTime("1900-01-01",mg.cu()));
                cmd.Parameters.AddWithValue("@conname", "%" + strContractName + "%");
                cmd.Parameters.AddWithValue("@company", "%" + strCom + "%");
                da.SelectCommand = cmd;
                try
                {

                    

                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception exp)
                {
                    // Logged under the label selectContractM, so log entries from this method
                    // cannot be told apart from that one.
                    exlog.insexception("cg_contractDAO.cs selectContractM", exp.Message);

                    dsinfo.strException = "查询异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 合同管理：
        /// 查询合同
        /// </summary>
        /// <param name="strContractName">合同名称</param>
        /// <param name="strCom">合同卖方</param>
        /// <param name="dtDateStar">开始时间</param>
        /// <param name="dtDateEnd">结束时间</param>
        /// <param name="managerid">科室合同管理人员编号</param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectContractMM(string strContractName, string strCom, DateTime dtDateStar,
            DateTime dtDateEnd, string managerid)
        {
            // New result object for this search.
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlDataAdapter da = new SqlDataAdapter();
                System.Data.DataSet ds = new System.Data.DataSet();
                SqlCommand cmd = con.CreateCommand();
                // Same filter as the six-argument selectContractM without department: the
                // manager's contracts in every department.
                cmd.CommandText = @"select [id]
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
      ,[state] from cg_contract where" +
" ((signdate>=@star AND signdate<@end) Or signdate =@date0)" +
" AND conname LIKE @conname AND company LIKE @company AND managerid=@managerid ORDER by signdate DESC ";
                cmd.Parameters.AddWithValue("@star", dtDateStar);
                cmd.Parameters.AddWithValue("@end", dtDateEnd);
                cmd.Parameters.AddWithValue("@managerid", managerid);
                // The same fixed @date0 exception to the date range applies.
                cmd.Parameters.AddWithValue("@date0", Convert.ToDateTime("1900-01-01",mg.cu()));
                cmd.Parameters.AddWithValue("@conname", "%" + strContractName + "%");
                cmd.Parameters.AddWithValue("@company", "%" + strCom + "%");
                da.SelectCommand = cmd;
                try
                {

                    
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception exp)
                {
                    // Also logged as selectContractM.
                    exlog.insexception("cg_contractDAO.cs selectContractM", exp.Message);

                    dsinfo.strException = "查询异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 合同管理：
        /// 查询合同
        /// </summary>
        /// <param name="strContractName">合同名称</param>
        /// <param name="strCom">合同卖方</param>
        /// <param name="dtDateStar">开始时间</param>
        /// <param name="dtDateEnd">结束时间</param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectContractM(string strContractName, string strCom, DateTime dtDateStar,
            DateTime dtDateEnd)
        {
            // New result object for this search.
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlDataAdapter da = new SqlDataAdapter();
                System.Data.DataSet ds = new System.Data.DataSet();
                SqlCommand cmd = con.CreateCommand();
                // The broadest variant: only the signdate rule and the name and seller patterns
                // apply, with no manager or department restriction.
                cmd.CommandText = @"select [id]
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
      ,[state] from cg_contract where " +
" ((signdate>=@star AND signdate<@end) Or signdate =@date0)" +
" AND conname LIKE @conname AND company LIKE @company ORDER by signdate DESC ";
                cmd.Parameters.AddWithValue("@star", dtDateStar);
                cmd.Parameters.AddWithValue("@end", dtDateEnd);
                // Rows whose signdate equals this value are returned for any requested range.
                cmd.Parameters.AddWithValue("@date0", Convert.ToDateTime("1900-01-01",mg.cu()));
                cmd.Parameters.AddWithValue("@conname", "%" + strContractName + "%");
                cmd.Parameters.AddWithValue("@company", "%" + strCom + "%");
                da.SelectCommand = cmd;
                try
                {


                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception exp)
                {
                    // Logged under the same label as the other three selectContractM-style
                    // queries.
                    exlog.insexception("cg_contractDAO.cs selectContractM", exp.Message);

                    dsinfo.strException = "查询异常。";
                    return dsinfo;
                }

            }
            return dsinfo;
        }


        /// <summary>
        /// 删除合同
        /// </summary>
        /// <param name="Iouid">合同编号</param>
        /// <returns>int rows</returns>
        public GARTATRO.Model.transitinfo delContractIouid(string Iouid)
        {
            // New result object for this delete.
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = con.CreateCommand();
                cmd.CommandType = System.Data.CommandType.Text;
                // DELETE without FROM is valid T-SQL. It removes every row with this conid, so
                // rowscount is 0 for an unknown id and above 1 if the id occurred more than once.
                cmd.CommandText = "DELETE cg_contract where conid=@conid";
                cmd.Parameters.AddWithValue("@conid", Iouid);

                try
                {
                    if (con.State == System.Data.ConnectionState.Closed)
                    {
                        con.Open();
                    }
                    // The number of rows removed; any constraint that blocks the delete makes this
                    // throw into the catch instead.
                    trinfo.rowscount = cmd.ExecuteNonQuery();
                }
                catch (Exception exp)
                {
                    exlog.insexception("cg_contractDAO.cs delContractIouid", exp.Message);

                    // rowscount is not assigned on failure; strException carries the error.
                    trinfo.strException = "删除合同异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

    }
}
