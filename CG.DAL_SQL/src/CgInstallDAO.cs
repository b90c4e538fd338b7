/*
 * Creates the program's SQL Server tables, one table per public method. The tables cover
 * applications and their line items, bids and agents, reviews, contracts, maintenance, payments
 * and plans, quotas, funding sources, permissions, acceptance, audits, project lists and
 * suppliers. Every method follows the same path: it replaces the shared trinfo with a new
 * TransitInfo, gets the connection string from configstringDAO.DecryptLsString, opens a
 * connection, runs one CREATE TABLE and returns trinfo. Open or execute failures are logged
 * through exlog.InsException and reach the caller only as StrException. No method calls another
 * and no foreign keys are declared, so the methods can run in any order.
 */
using GARTATRO.DAL_SQL;
using GARTATRO.Model;
using System;
using System.Data;
using System.Data.SqlClient;

namespace CG.DAL_SQL
{
    /// <summary>
    /// CREATE TABLE raises an error in SQL Server when the table already exists. Calling any of
    /// these methods a second time against the same database therefore takes the catch path and
    /// returns a StrException. The existing table is left unchanged and is not altered.
    /// </summary>
    public class CgInstallDAO
    {
        /// <summary>
        /// Holds the result of the latest call only, because each method assigns a new instance
        /// here before doing anything else. Objects already handed back by earlier calls are
        /// separate instances, so a later call does not overwrite their StrException.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Receives a source tag and ex.Message from each catch block. The exception type and stack
        /// trace are not passed, so only the message text is recorded.
        /// </summary>
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        /// <summary>
        /// DecryptLsString is called once per method, outside the try block. An exception thrown
        /// while producing the connection string is therefore not logged or turned into
        /// StrException here; it propagates to the caller.
        /// </summary>
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();

        #region 创建申请表，采购进程表，计量单位表，年度表，申请明细表
        //创建申请表
        public TransitInfo CreateTableApplication()
        {
            // A fresh result keeps a StrException set by an earlier failed call from showing up in
            // this call's result.
            trinfo = new TransitInfo();
            // The using block disposes the connection on both return paths, including the return
            // inside catch, so the connection is closed whether the statement succeeds or fails.
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                // The command is bound to conn, so it runs on the connection opened just below and
                // needs no separate Connection assignment.
                SqlCommand cmd = conn.CreateCommand();
                // The primary key here is appiouid, not the identity id, so a second row with the
                // same appiouid is rejected on insert. The id still counts 1, 2, 3 from seed 1 and
                // step 1, but has no uniqueness constraint of its own. Inserts must supply
                // staffid, staff, department, title, budget, applicationdate, state and appiouid,
                // because those columns are NOT NULL. budget is float and is read back through
                // SqlClient as a C# double.
                cmd.CommandText = @"CREATE TABLE [cg_application] (
                    [id] [int] IDENTITY(1,1) NOT NULL,
	                [staffid] [nvarchar](50) NOT NULL,
	                [staff] [nvarchar](50) NOT NULL,
	                [department] [nvarchar](50) NOT NULL,
	                [title] [nvarchar](100) NOT NULL,
	                [budget] [float] NOT NULL,
	                [attachment] [nvarchar](200) NULL,
                    [type] [nvarchar](50) NULL,
	                [contract] [nvarchar](50) NULL,
	                [bid] [nvarchar](50) NULL,
	                [maintenance] [nvarchar](50) NULL,
                    [payplan] [nvarchar](50) NULL,
                    [pay] [nvarchar](50) NULL,
                    [funds] [nvarchar](50) NULL,
	                [applicationdate] [datetime] NOT NULL,
	                [state] [nvarchar](50) NOT NULL,
	                [appiouid] [nvarchar](50) primary key NOT NULL,
                    [manager] [nvarchar](50) NULL,
	                [managertime] [datetime] NULL) ";
                // Only Open and ExecuteNonQuery sit inside the try. Connection failures and SQL
                // errors, such as an existing cg_application table, become the error result;
                // earlier steps do not.
                try
                {
                    // A newly constructed SqlConnection starts Closed, so this test passes on
                    // every call and Open always runs.
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    // ExecuteNonQuery returns -1 for a CREATE TABLE, so its value is dropped.
                    // Success is signalled only by the absence of an exception.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // The tag passed to the logger lets log entries be traced back to the table
                    // being created.
                    exlog.InsException("CgInstallDAO.cs CreateTableApplication", ex.Message);
                    // This message is the caller's only failure signal. On success StrException
                    // keeps whatever default TransitInfo gives it, so callers tell the two cases
                    // apart by checking this property.
                    trinfo.StrException = "创建申请表异常。";
                    // Returning from inside catch still runs the using block's Dispose before
                    // control leaves the method.
                    return trinfo;
                }
                // Success path: trinfo goes back with StrException untouched.
                return trinfo;
            }
        }
        //创建采购进程表
        public TransitInfo CreateTableProcurement()
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // No primary key and only iouid is required. Because iouid carries no unique
                // constraint, several rows with the same iouid are accepted. The contract, bid,
                // procurement, maintenance and pay columns are all short nullable strings.
                cmd.CommandText = @"CREATE TABLE [cg_procurement] (
                    [id] [int] IDENTITY(1,1) NOT NULL,
	                [iouid] [nvarchar](50) NOT NULL,
	                [contract] [nvarchar](50) NULL,
	                [bid] [nvarchar](50) NULL,
                    [procurement] [nvarchar](50) NULL,
	                [maintenance] [nvarchar](50) NULL,
	                [pay] [nvarchar](50) NULL)";
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgInstallDAO.cs CreateTableProcurement", ex.Message);
                    trinfo.StrException = "创建采购进程表常。";
                    return trinfo;
                }
                return trinfo;
            }
        }
        //创建计量单位表
        public TransitInfo CreateTableUnit()
        {
            trinfo = new TransitInfo();
            // Each method opens its own connection. With SqlClient's default pooling, calls made
            // in quick succession with the same connection string can reuse one physical
            // connection.
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Two columns only: the identity id and a required unit name. With no primary key
                // or unique index, the same unit name can be inserted more than once.
                cmd.CommandText = @"CREATE TABLE [cg_unit] (
                    [id] [int] IDENTITY(1,1) NOT NULL,
                	[unit] [nvarchar](50) NOT NULL) ";
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgInstallDAO.cs CreateTableUnit", ex.Message);
                    trinfo.StrException = "创建计量单位表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }
        //创建年度表
        public TransitInfo CreateTableYears()
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // years is an int, so only whole numbers can be stored and text is rejected on
                // insert. The table has no unique constraint, so the same year value can appear in
                // several rows.
                cmd.CommandText = @"CREATE TABLE [cg_years] (
                    [id] [int] IDENTITY(1,1) NOT NULL,
                	[years] [int] NOT NULL) ";
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgInstallDAO.cs CreateTableYears", ex.Message);
                    trinfo.StrException = "创建年度表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }
        //创建申请明细表
        public TransitInfo CreateTableApplist()
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // appid is the only required column besides id, and it is nvarchar(50) text.
                // [user] is a reserved word in T-SQL, so the brackets are needed for this
                // statement to parse. total and facttotal are stored columns, not computed ones,
                // so the schema does not keep total equal to number times price: number 3 and
                // price 2.5 give total 7.5 only if the inserting code writes 7.5.
                cmd.CommandText = @"CREATE TABLE [cg_applist] (
                    [id] [int] IDENTITY(1,1) NOT NULL,
	                [appid] [nvarchar](50) NOT NULL,
	                [project] [nvarchar](50) NULL,
	                [number] [float] NULL,
	                [price] [float] NULL,
	                [unit] [nvarchar](50) NULL,
	                [total] [float] NULL,
	                [user] [nvarchar](100) NULL,
	                [factproject] [nvarchar](50) NULL,
	                [factnumber] [float] NULL,
	                [factprice] [float] NULL,
	                [factunit] [nvarchar](50) NULL,
	                [facttotal] [float] NULL,
	                [state] [nvarchar](50) NULL,
	                [factdatetime] [datetime] NULL) ";
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgInstallDAO.cs CreateTableApplist", ex.Message);
                    trinfo.StrException = "创建申请明细表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }

        #endregion

        #region 创建代理表，竞争性采购项目明细表，下属机构代理，采购设置表，审核表

        //创建代理表
        public TransitInfo CreateTableBidAgent()
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Unlike several other tables, id here is both identity and primary key, so the
                // database enforces its uniqueness. company is the only other NOT NULL column. The
                // extra tabs inside the string are whitespace to SQL Server and have no effect on
                // the table.
                cmd.CommandText = @"CREATE TABLE [cg_bidagent] ([id] [int] IDENTITY(1,1) NOT NULL primary key,	         [company] [nvarchar](100) NOT NULL,
	                [legalrepresentative] [nvarchar](50) NULL,
	                [contacts] [nvarchar](50) NULL,
	                [address] [nvarchar](100) NULL,
	                [tel] [nvarchar](50) NULL,
	                [email] [nvarchar](100) NULL,
	                [companyid] [nvarchar](50) NULL,
	                [bank] [nvarchar](100) NULL,
	                [bankid] [nvarchar](100) NULL,
	                [state] [nvarchar](50) NULL) ";
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgInstallDAO.cs CreateTableBidAgent", ex.Message);
                    trinfo.StrException = "创建代理表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }
        //创建竞争性采购项目明细表
        public TransitInfo CreateTableBidList()
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Every column except id is nullable, so a row can be inserted with nothing but
                // the key generated. biddatestar and bidopendate are datetime, and winbidprice is
                // float. bidweb allows up to 1000 characters, the widest fixed-length nvarchar in
                // this table.
                cmd.CommandText = @"CREATE TABLE [cg_bidlist] ([id] [int] IDENTITY(1,1) NOT NULL primary key,[bidid] [nvarchar](50) NULL,[bidagent] [nvarchar](50) NULL,[contacts] [nvarchar](50) NULL,[bidagenttel] [nvarchar](50) NULL,[bidagentemail] [nvarchar](50) NULL,[bidnoticetitle] [nvarchar](200) NULL,[department] [nvarchar](50) NULL,[bidplan] [nvarchar](200) NULL,[bidnoticeid] [nvarchar](50) NULL,[attachment] [nvarchar](200) NULL,[bidweb] [nvarchar](1000) NULL,[biddatestar] [datetime] NULL,[bidopendate] [datetime] NULL,[winbider] [nvarchar](50) NULL,[winbidprice] [float] NULL,[winattachment] [nvarchar](200) NULL,[manager] [nvarchar](50) NULL,[managername] [nvarchar](50) NULL,[managertime] [datetime] NULL,[state] [nvarchar](50) NULL) ";
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgInstallDAO.cs CreateTableBidList", ex.Message);
                    trinfo.StrException = "创建竞争性采购项目明细表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }
        //创建下属机构代理表
        public TransitInfo CreateTableBidAgentD()
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // The columns match cg_bidagent up to bankid, with three differences. bank and
                // bankid are limited to 50 characters instead of 100, so a 60-character bank name
                // fits there but fails on insert here. department takes the place of state. id is
                // not declared a primary key.
                cmd.CommandText = @"CREATE TABLE [cg_bidagent_d]([id] [int] IDENTITY(1,1) NOT NULL,[company] [nvarchar](100) NOT NULL,[legalrepresentative] [nvarchar](50) NULL,[contacts] [nvarchar](50) NULL,[address] [nvarchar](100) NULL,	[tel] [nvarchar](50) NULL,[email] [nvarchar](100) NULL,[companyid] [nvarchar](50) NULL,[bank] [nvarchar](50) NULL,[bankid] [nvarchar](50) NULL,[department] [nvarchar](50) NULL) ";
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgInstallDAO.cs CreateTableBidAgentD", ex.Message);
                    trinfo.StrException = "创建下属机构代理表表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }
        //创建采购设置表
        public TransitInfo CreateTableSystem()
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // sharecheck is the only data column, and nothing limits the table to one row.
                // Code that reads it must settle which row applies when several exist.
                cmd.CommandText = @"CREATE TABLE [cg_system] ([id] [int] IDENTITY(1,1) NOT NULL primary key,[sharecheck] [nvarchar](50) NULL) ";
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgInstallDAO.cs CreateTableSystem", ex.Message);
                    trinfo.StrException = "创建采购设置表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }
        //创建审核表
        public TransitInfo CreateTableCheck()
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // rank is int here but nvarchar in cg_SupplementCheck. Ranks therefore sort
                // numerically in this table (2 before 10) but as text in the other ('10' before
                // '2'). checknote is capped at 50 characters here against 200 there.
                cmd.CommandText = @"CREATE TABLE [cg_check] ([id] [int] IDENTITY(1,1) NOT NULL primary key,	[type] [nvarchar](50) NULL,[iouid] [nvarchar](50) NULL,[checker] [nvarchar](50) NULL,[checkername] [nvarchar](50) NULL,[rank] [int] NULL,[checkdecided] [nvarchar](50) NULL,[checknote] [nvarchar](50) NULL,[checktime] [datetime] NULL) ";
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgInstallDAO.cs CreateTableCheck", ex.Message);
                    trinfo.StrException = "创建审核表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }


        #endregion

        #region 创建合同表，维保表，维保明细表，付款表，付款计划表

        //创建合同表
        public TransitInfo CreateTableContract()
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // conid is nullable and has no unique constraint here, while cg_pmlist makes conid
                // its primary key. So the same conid can appear in many contract rows but only
                // once in the project list. price is float, whereas fixedprice is nvarchar(50)
                // text, so the two cannot be compared without conversion.
                cmd.CommandText = @"CREATE TABLE [cg_contract] ([id] [int] IDENTITY(1,1) NOT NULL primary key,[conid] [nvarchar](50) NULL,[conname] [nvarchar](200) NULL,[department] [nvarchar](50) NULL,[conotherid] [nvarchar](50) NULL,[company] [nvarchar](50) NULL,[liaison] [nvarchar](50) NULL,[consigner] [nvarchar](50) NULL,[address] [nvarchar](100) NULL,[tel] [nvarchar](50) NULL,[email] [nvarchar](100) NULL,[depositbank] [nvarchar](50) NULL,[bankaccount] [nvarchar](50) NULL,[businesslicense] [nvarchar](50) NULL,[contractplan] [nvarchar](200) NULL,[checkstate] [nvarchar](50) NULL,[audit] [nvarchar](50) NULL,[signname] [nvarchar](50) NULL,[signdate] [datetime] NULL,[enddate] [datetime] NULL,[managerid] [nvarchar](50) NULL,[managername] [nvarchar](50) NULL,[managerdate] [datetime] NULL,[price] [float] NULL,[fixedprice] [nvarchar](50) NULL,[attachment] [nvarchar](200) NULL,[state] [nvarchar](50) NULL) ";
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgInstallDAO.cs CreateTableContract", ex.Message);
                    trinfo.StrException = "创建合同表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }
        //创建维保表
        public TransitInfo CreateTableMaintenance()
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // appiouid is required. maintenancecom, maintenancecontacts and maintenancetel are
                // varchar, which stores non-Unicode text in the collation's code page, while the
                // other text columns are nvarchar. managerdate is nvarchar(50) here, so it holds
                // dates as text, unlike the datetime managerdate in cg_maintenancedetails.
                cmd.CommandText = @"CREATE TABLE [cg_maintenance] (
                    [id] [int] IDENTITY(1,1) NOT NULL,
	                [appiouid] [nvarchar](50) NOT NULL,
	                [title] [nvarchar](50) NULL,
	                [maintenancecom] [varchar](200) NULL,
	                [maintenanceenddate] [datetime] NULL,
	                [maintenancecontacts] [varchar](50) NULL,
	                [maintenancetel] [varchar](50) NULL,
                    [state] [nvarchar](50) NULL,
	                [managerid] [nvarchar](50) NULL,
	                [managername] [nvarchar](50) NULL,
	                [managerdate] [nvarchar](50) NULL) ";
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgInstallDAO.cs CreateTableMaintenance", ex.Message);
                    trinfo.StrException = "创建维保表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }
        //创建维保明细表
        public TransitInfo CreateTableMaintenanceDetails()
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // contents uses the text type. Its values cannot be compared with = or used in
                // ORDER BY and GROUP BY, only with LIKE or IS NULL. Unlike cg_maintenance, id here
                // is a primary key, and appiouid is optional.
                cmd.CommandText = @"CREATE TABLE [cg_maintenancedetails] ([id] [int] IDENTITY(1,1) NOT NULL primary key,[appiouid] [nvarchar](50) NULL,[title] [nvarchar](100) NULL,[contents] [text] NULL,[attachment] [nvarchar](200) NULL,[managerid] [nvarchar](50) NULL,[managername] [nvarchar](50) NULL,[managerdate] [datetime] NULL) ";
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgInstallDAO.cs CreateTableMaintenanceDetails", ex.Message);
                    trinfo.StrException = "创建维保明细表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }
        //创建付款表
        public TransitInfo CreateTablePay()
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Planned values (planmoney, planpaydate) sit beside actual ones (money,
                // payeddate) in the same row. Nothing in the schema ties money to planmoney or
                // payeddate to planpaydate. The manager* columns and the accountant* columns each
                // hold a separate id, name and datetime, and accountantDateLast is a second
                // accountant datetime. quotaid is text, matching no typed key.
                cmd.CommandText = @"CREATE TABLE [cg_pay] (
                    [id] [int] IDENTITY(1,1) NOT NULL,
	                [conid] [nvarchar](50) NULL,
	                [conname] [nvarchar](50) NULL,
                    [department] [nvarchar](50) NULL,
                    [funds] [nvarchar](50) NULL,
	                [payorder] [int] NULL,
	                [planmoney] [float] NULL,
	               
	                [planpaydate] [datetime] NULL,
	                [money] [float] NULL,
	             
                    [docid] [nvarchar](50) NULL,
                    [attachment] [nvarchar](200) NULL,
                    [paynote] [nvarchar](50) NULL,
	                [payeddate] [datetime] NULL,
	                [state] [nvarchar](50) NULL,
	                [managerid] [nvarchar](50) NULL,
	                [managername] [nvarchar](50) NULL,
	                [managerdate] [datetime] NULL,
                    [accountantId] [nvarchar](50) NULL,
	                [accountantName] [nvarchar](50) NULL,
	                [accountantDate] [datetime] NULL,
	                [accountantDateLast] [datetime] NULL,
                    [quotaid] [nvarchar](50) NULL,) ";
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgInstallDAO.cs CreateTablePay", ex.Message);
                    trinfo.StrException = "创建付款表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }
        //创建付款计划表
        public TransitInfo CreateTablePayPlan()
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // payorder is an int and price a float. note is limited to 50 characters, so a
                // longer note fails on insert with a truncation error rather than being cut short.
                cmd.CommandText = @"CREATE TABLE [cg_payplan] (
                    [id] [int] IDENTITY(1,1) NOT NULL,
	                [iouid] [nvarchar](50) NULL,
	                [conname] [nvarchar](100) NULL,                    
	                [payorder] [int] NULL,
	                [price] [float] NULL,
	             
                    [note] [nvarchar](50) NULL,
	                [paydate] [datetime] NULL) ";
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgInstallDAO.cs CreateTablePayPlan", ex.Message);
                    trinfo.StrException = "创建付款计划表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }
        //创建额度表
        public TransitInfo CreateTableQuota()
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // money and balance are separate stored float columns. The database does not
                // recompute balance when money changes: a row written with money 500 and balance
                // 1000 keeps 1000 until code updates it. payid and appid are text references with
                // no declared constraint.
                cmd.CommandText = @"CREATE TABLE [cg_quota] (
                    [id] [int] IDENTITY(1,1) NOT NULL,
	                [quotadate] [datetime] NULL,
	                [department] [nvarchar](50) NULL,
	                [money] [float] NULL,
	                [appid] [nvarchar](50) NULL,
	                [appname] [nvarchar](100) NULL,
	                [payid] [nvarchar](50) NULL,
	                [note] [nvarchar](50) NULL,
	                [annex] [nvarchar](200) NULL,
	                [balance] [float] NULL,
	                [state] [nvarchar](50) NULL,
	                [managerid] [nvarchar](50) NULL,
	                [manager] [nvarchar](50) NULL,
	                [managertime] [datetime] NULL) ";
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgInstallDAO.cs CreateTableQuota", ex.Message);
                    trinfo.StrException = "创建额度表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }
        //创建经费来源表
        public TransitInfo CreateTableFinanced()
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Holds only a required department name. With no unique constraint, the same
                // department can be entered more than once.
                cmd.CommandText = @"CREATE TABLE [cg_financed] (
                    [id] [int] IDENTITY(1,1) NOT NULL,
	                [department] [nvarchar](50) NOT NULL) ";
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgInstallDAO.cs CreateTableFinanced", ex.Message);
                    trinfo.StrException = "创建经费来源表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }


        #endregion

        #region 创建补录审核表，管理权限等级表，项目验收表，审计表，项目实施明细表，项目列表

        //创建补录审核表
        public TransitInfo CreateTableSupplementCheck()
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // The table name is mixed case. Under a case-insensitive collation, queries naming
                // cg_supplementcheck still find it; under a case-sensitive one, the case must
                // match. rank is nvarchar here, not int as in cg_check.
                cmd.CommandText = @"CREATE TABLE [cg_SupplementCheck](
	                [id] [int] IDENTITY(1,1) NOT NULL,
	                [iouid] [nvarchar](50) NULL,
	                [checker] [nvarchar](50) NULL,
	                [checkername] [nvarchar](50) NULL,
	                [rank] [nvarchar](50) NULL,
	                [checkdecided] [nvarchar](50) NULL,
	                [checknote] [nvarchar](200) NULL,
	                [checktime] [datetime] NULL) ";
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgInstallDAO.cs CreateTableSupplementCheck", ex.Message);
                    trinfo.StrException = "创建补录审核表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }
        //创建管理权限等级表
        public TransitInfo CreateTablePermissionCategories()
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // staffid is nullable and not unique, so the schema allows several permission rows
                // for one staff member, or rows with no staffid at all. rank and quota are int
                // columns and take whole numbers only.
                cmd.CommandText = @"CREATE TABLE [cg_permissioncategories] ([id] [int] IDENTITY(1,1) NOT NULL primary key,[staffid] [nvarchar](50) NULL,[staff] [nvarchar](50) NULL,[rank] [int] NULL,[role] [nvarchar](50) NULL,[managedepartment] [nvarchar](50) NULL,[quota] [int] NULL) ";
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgInstallDAO.cs CreateTablePermissionCategories", ex.Message);
                    trinfo.StrException = "创建管理权限等级表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }
        //创建项目验收表
        public TransitInfo CreateTablePmCheck()
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // attachment and projectchange are nvarchar(MAX), which holds values of up to
                // about 2 GB, unlike the nvarchar(200) attachment columns of most other tables.
                // finalprice is float and checkdate is datetime.
                cmd.CommandText = @"CREATE TABLE [cg_pmcheck] (
                    [id] [int] IDENTITY(1,1) NOT NULL,
	                [appiouid] [nvarchar](50) NULL,
	                [conname] [nvarchar](50) NULL,
	                [attachment] [nvarchar](MAX) NULL,
                    [projectchange] [nvarchar](MAX) NULL,
                    [finalprice] [float] NULL,
	                [checkdate] [datetime] NULL,
	                [state] [nvarchar](50) NULL,
	                [managerid] [nvarchar](50) NULL,
	                [managername] [nvarchar](50) NULL,
	                [managerdate] [datetime] NULL) ";
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgInstallDAO.cs CreateTablePmCheck", ex.Message);
                    trinfo.StrException = "创建项目验收表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }
        //创建审计表
        public TransitInfo CreateTableAudit()
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Same nvarchar(max) attachment as cg_pmcheck. auditprice is float. None of the
                // columns is declared a key, and every column except id accepts NULL.
                cmd.CommandText = @"CREATE TABLE [cg_audit](
	                [id] [int] IDENTITY(1,1) NOT NULL,
	                [appiouid] [nvarchar](50) NULL,
	                [conname] [nvarchar](50) NULL,
	                [attachment] [nvarchar](max) NULL,
	                [auditprice] [float] NULL,
	                [auditdate] [datetime] NULL,
	                [managerid] [nvarchar](50) NULL,
	                [managername] [nvarchar](50) NULL,
	                [managerdate] [datetime] NULL) ";
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgInstallDAO.cs CreateTableAuditk", ex.Message);
                    trinfo.StrException = "创建审计表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }
        //创建项目实施明细表
        public TransitInfo CreateTablePmDetails()
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Same layout as cg_maintenancedetails, but conid takes the place of appiouid and
                // title is limited to 50 characters instead of 100. contents is again the text
                // type, with the same comparison limits.
                cmd.CommandText = @"CREATE TABLE [cg_pmdetails] ([id] [int] IDENTITY(1,1) NOT NULL primary key,[conid] [nvarchar](50) NULL,[title] [nvarchar](50) NULL,[contents] [text] NULL,[attachment] [nvarchar](200) NULL,[managerid] [nvarchar](50) NULL,[managername] [nvarchar](50) NULL,[managerdate] [datetime] NULL) ";
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgInstallDAO.cs CreateTablePmDetails", ex.Message);
                    trinfo.StrException = "创建项目实施明细表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }
        //创建项目列表
        public TransitInfo CreateTablePmList()
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // The primary key is conid, which is NOT NULL, so each conid can appear only once.
                // A second insert with the same conid fails even though id, the identity column,
                // would give it a new number.
                cmd.CommandText = @"CREATE TABLE [cg_pmlist] ([id] [int] IDENTITY(1,1) NOT NULL,[conid] [nvarchar](50) NOT NULL primary key,[conname] [nvarchar](50) NULL,[state] [nvarchar](50) NULL,[managerid] [nvarchar](50) NULL,[managername] [nvarchar](50) NULL,[managerdate] [datetime] NULL) ";
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgInstallDAO.cs CreateTablePmList", ex.Message);
                    trinfo.StrException = "创建项目列表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }

        #endregion

        #region 创建采购计划相关表
        //创建供应商管理库
        public TransitInfo CreateTableEnterprise()
        {
            // The new instance here also becomes the value of trinfo for any later read of that
            // field on this object.
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Same columns and lengths as cg_bidagent_d, except that signatory takes the place
                // of legalrepresentative. company is the only required column besides id, and
                // nothing is declared a key.
                cmd.CommandText = @"CREATE TABLE [cg_enterprise] ([id] [int] IDENTITY(1,1) NOT NULL,[company] [nvarchar](100) NOT NULL,[signatory] [nvarchar](50) NULL,[contacts] [nvarchar](50) NULL,[address] [nvarchar](100) NULL,[tel] [nvarchar](50) NULL,[email] [nvarchar](100) NULL,[companyid] [nvarchar](50) NULL,[bank] [nvarchar](50) NULL,[bankid] [nvarchar](50) NULL,[department] [nvarchar](50) NULL) ";
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // As in the other methods, this log entry and the message below are the only
                    // record of a failed creation of this table.
                    exlog.InsException("CgInstallDAO.cs CreateTableEnterprise", ex.Message);
                    trinfo.StrException = "创建供应商库异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }
        #endregion
    }
}
