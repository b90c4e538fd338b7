/*
 * Creates the SQL Server tables of the procurement schema, one CREATE TABLE statement per public
 * method. Every method follows the same path: it replaces the shared trinfo result object, builds
 * a connection from the "lsstring" configuration entry after passing it through Decryplssting,
 * opens it, and runs its statement. A failure while opening or executing is caught, logged through
 * exlog with a method tag and the exception message, and reported back by setting strException on
 * the returned object. None of the statements declares a foreign key, so the methods can be called
 * in any order. None of them checks whether its table already exists.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Configuration;

namespace CG.DAL_SQL
{
    /// <summary>
    /// Callers tell success from failure only by inspecting strException on the returned
    /// transitinfo. No method here throws for a SQL error or returns a flag, and each method is
    /// independent of the others apart from the fields below.
    /// </summary>
    public class cg_install
    {
        GARTATRO.DAL_SQL.ls_managersDAO ls_managersDAO = new GARTATRO.DAL_SQL.ls_managersDAO();


        /// <summary>
        /// Shared result slot. Each method assigns a fresh transitinfo here on entry and returns
        /// that same reference, so an object handed back earlier is not changed by later calls on
        /// this instance. Calls that overlap on one instance do share this field, though.
        /// </summary>
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        /// <summary>
        /// Error sink used in every catch block. It receives a string naming the file and method
        /// together with the exception message; the exception type and stack trace are not passed.
        /// </summary>
        GARTATRO.DAL_SQL.ls_exception exlog = new GARTATRO.DAL_SQL.ls_exception();
        /// <summary>
        /// Provides Decryplssting, which turns the configured "lsstring" value into the connection
        /// string actually given to SqlConnection. Every method repeats this lookup and conversion
        /// instead of caching the result.
        /// </summary>
        GARTATRO.DAL_SQL.ls_configstring configstringDAO = new GARTATRO.DAL_SQL.ls_configstring();


        /// <summary>
        /// 1创建申请表
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo createTable_Application()
        {
            // A new object per call means a failure message set by an earlier call never carries
            // over into this result.
            trinfo = new GARTATRO.Model.transitinfo();

            // The configuration lookup and Decryplssting run outside the try block. A missing
            // "lsstring" entry or a conversion error therefore throws straight to the caller
            // instead of being logged and reported through strException. The using block closes
            // and disposes the connection on every exit, including the early return from the
            // catch.
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand appCmd = conn.CreateCommand();
                // The primary key is appiouid, not the identity id, so a second row with the same
                // appiouid is rejected. IDENTITY(1,1) only numbers rows 1, 2, 3 and so on, with
                // gaps after failed inserts. budget and pay are float, SQL Server's approximate
                // double type, so an amount such as 0.1 is not stored exactly. The names are
                // unqualified, so the table lands in the login's default schema of the database
                // named in the connection string.
                appCmd.CommandText = @"CREATE TABLE [cg_application] (
                    [id] [int] IDENTITY(1,1) NOT NULL,
	                [staffid] [nvarchar](50) NOT NULL,
	                [staff] [nvarchar](50) NOT NULL,
	                [department] [nvarchar](50) NOT NULL,
	                [title] [nvarchar](100) NOT NULL,
	                [budget] [float] NOT NULL,
	                [attachment] [nvarchar](200) NULL,
	                [contract] [nvarchar](50) NULL,
	                [bid] [nvarchar](50) NULL,
	                [maintenance] [nvarchar](50) NULL,
                    [pay]  [float] NOT NULL,
                    [funds] [nvarchar](50) NULL,
	                [applicationdate] [datetime] NOT NULL,
	                [state] [nvarchar](50) NOT NULL,
	                [appiouid] [nvarchar](50) primary key NOT NULL,
                    [manager] [nvarchar](50) NULL,
	                [managertime] [datetime] NULL,
	                [A1] [nvarchar](50) NULL,
	                [A2] [nvarchar](50) NULL,
	                [A3] [nvarchar](50) NULL) ";

                try
                {
                    // Opens the connection that the command was created from; nothing before this
                    // point contacts the server.
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    // The return value of ExecuteNonQuery is ignored because a DDL statement
                    // yields no row count. Success is signalled only by reaching the final return
                    // without an exception. If cg_application already exists, SQL Server raises an
                    // error here and the catch path runs, so a second call reports failure.
                    appCmd.ExecuteNonQuery();
                }
                catch (Exception ce)
                {
                    // The tag names the file and method, so a log entry can be traced to the
                    // statement that failed.
                    exlog.insexception("cg_install.cs createTable_Application", ce.Message);
                    // The caller sees only this fixed Chinese message; the SQL error text goes to
                    // the log alone.
                    trinfo.strException = "创建申请表异常。";
                    return trinfo;
                }

                // On success trinfo is returned with strException as the constructor left it, so
                // callers must treat that state as success.
                return trinfo;
            }

        }

        /// <summary>
        /// 1创建采购进程表
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo createTable_Procurement()
        {
            trinfo = new GARTATRO.Model.transitinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand appCmd = conn.CreateCommand();
                // cg_procurement declares no primary key, so the schema accepts duplicate rows and
                // several rows per iouid; only iouid and id are NOT NULL. Here pay is
                // nvarchar(50), so its values are stored as text, whereas cg_application keeps pay
                // as float.
                appCmd.CommandText = @"CREATE TABLE [cg_procurement] (
                    [id] [int] IDENTITY(1,1) NOT NULL,
	                [iouid] [nvarchar](50) NOT NULL,
	                [contract] [nvarchar](50) NULL,
	                [bid] [nvarchar](50) NULL,
                    [procurement] [nvarchar](50) NULL,
	                [maintenance] [nvarchar](50) NULL,
	                [pay] [nvarchar](50) NULL,
	                [A1] [nvarchar](50) NULL,
	                [A2] [nvarchar](50) NULL,
	                [A3] [nvarchar](50) NULL)";

                // The try covers both Open and ExecuteNonQuery. A login or network failure is
                // therefore reported with the same table-specific message, even though the
                // statement was never sent.
                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    appCmd.ExecuteNonQuery();
                }
                catch (Exception ce)
                {
                    exlog.insexception("cg_install.cs createTable_Procurement", ce.Message);
                    trinfo.strException = "创建采购进程表常。";
                    return trinfo;
                }

                return trinfo;
            }

        }
        /// <summary>
        /// 2创建单位表
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo createTable_Unit()
        {
            trinfo = new GARTATRO.Model.transitinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand appCmd = conn.CreateCommand();
                // Only unit is required. There is no unique constraint, so the same unit name can
                // be inserted more than once and readers must cope with repeats.
                appCmd.CommandText = @"CREATE TABLE [cg_unit] (
                    [id] [int] IDENTITY(1,1) NOT NULL,
                	[unit] [nvarchar](50) NOT NULL,
	                [A1] [nvarchar](50) NULL,
	                [A2] [nvarchar](50) NULL,
	                [A3] [nvarchar](50) NULL) ";

                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    appCmd.ExecuteNonQuery();
                }
                catch (Exception ce)
                {
                    exlog.insexception("cg_install.cs createTable_Unit", ce.Message);
                    trinfo.strException = "创建计量单位表异常。";
                    return trinfo;
                }

                return trinfo;
            }

        }
        /// <summary>
        /// 3创建年限表
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo createTable_Years()
        {
            trinfo = new GARTATRO.Model.transitinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand appCmd = conn.CreateCommand();
                // years is a NOT NULL int. With no unique constraint, the same year value can
                // appear in several rows.
                appCmd.CommandText = @"CREATE TABLE [cg_years] (
                    [id] [int] IDENTITY(1,1) NOT NULL,
                	[years] [int] NOT NULL,
	                [A1] [nvarchar](50) NULL,
	                [A2] [nvarchar](50) NULL,
	                [A3] [nvarchar](50) NULL) ";

                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    appCmd.ExecuteNonQuery();
                }
                catch (Exception ce)
                {
                    exlog.insexception("cg_install.cs createTable_Years", ce.Message);
                    trinfo.strException = "创建年度表异常。";
                    return trinfo;
                }

                return trinfo;
            }

        }

        /// <summary>
        /// 4申请明细表
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo createTable_Applist()
        {
            trinfo = new GARTATRO.Model.transitinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand appCmd = conn.CreateCommand();
                // [user] is bracketed because USER is a reserved word in T-SQL, and without the
                // brackets the statement fails to parse. The table keeps two parallel sets of
                // values: project, number, price, unit and total, and the fact-prefixed set with
                // factdatetime. Nothing in the schema derives total from number times price, so
                // number 3 and price 2.5 give a total of 7.5 only if the writer stores 7.5. appid
                // links rows to an application by value only, with no foreign key.
                appCmd.CommandText = @"CREATE TABLE [cg_applist] (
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
	                [factdatetime] [datetime] NULL,
	                [A1] [nvarchar](50) NULL,
	                [A2] [nvarchar](50) NULL,
	                [A3] [nvarchar](50) NULL) ";

                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    appCmd.ExecuteNonQuery();
                }
                catch (Exception ce)
                {
                    // Same catch pattern as above; on failure the table may be absent, so later
                    // code that queries cg_applist would fail on its first access.
                    exlog.insexception("cg_install.cs createTable_Applist", ce.Message);
                    trinfo.strException = "创建申请明细表异常。";
                    return trinfo;
                }

                return trinfo;
            }

        }

        /// <summary>
        /// 5代理表
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo createTable_Bidagent()
        {
            trinfo = new GARTATRO.Model.transitinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand appCmd = conn.CreateCommand();
                // Here the identity id is also the primary key, and only company is NOT NULL. The
                // whole column list sits on one line, unlike the multi-line statements elsewhere.
                appCmd.CommandText = @"CREATE TABLE [cg_bidagent] ([id] [int] IDENTITY(1,1) NOT NULL primary key,[company] [nvarchar](100) NOT NULL,[contacts] [nvarchar](50) NULL,[address] [nvarchar](100) NULL,[tel] [nvarchar](50) NULL,[email] [nvarchar](100) NULL,[companyid] [nvarchar](50) NULL,[A1] [nvarchar] (50) null,[A2] [nvarchar] (50) null,[A3] [nvarchar] (50) null) ";

                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    appCmd.ExecuteNonQuery();
                }
                catch (Exception ce)
                {
                    exlog.insexception("cg_install.cs createTable_Bidagent", ce.Message);
                    trinfo.strException = "创建代理表异常。";
                    return trinfo;
                }

                return trinfo;
            }

        }

        /// <summary>
        /// 6竞争性采购项目明细表
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo createTable_Bidlist()
        {
            trinfo = new GARTATRO.Model.transitinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand appCmd = conn.CreateCommand();
                // Every column except id is nullable. bidweb allows 1000 characters, the widest
                // sized nvarchar in this class. winbidprice is float. biddatestar and bidopendate
                // are independent datetime columns, and no check keeps one before the other.
                appCmd.CommandText = @"CREATE TABLE [cg_bidlist] ([id] [int] IDENTITY(1,1) NOT NULL primary key,[bidid] [nvarchar](50) NULL,[bidagent] [nvarchar](50) NULL,[contacts] [nvarchar](50) NULL,[bidagenttel] [nvarchar](50) NULL,[bidagentemail] [nvarchar](50) NULL,[bidnoticetitle] [nvarchar](200) NULL,[department] [nvarchar](50) NULL,[bidplan] [nvarchar](200) NULL,[bidnoticeid] [nvarchar](50) NULL,[attachment] [nvarchar](200) NULL,[bidweb] [nvarchar](1000) NULL,[biddatestar] [datetime] NULL,[bidopendate] [datetime] NULL,[winbider] [nvarchar](50) NULL,[winbidprice] [float] NULL,[winattachment] [nvarchar](200) NULL,[manager] [nvarchar](50) NULL,[managername] [nvarchar](50) NULL,[managertime] [datetime] NULL,[state] [nvarchar](50) NULL,[A1] [nvarchar] (50) null,[A2] [nvarchar] (50) null,[A3] [nvarchar] (50) null) ";

                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    appCmd.ExecuteNonQuery();
                }
                catch (Exception ce)
                {
                    exlog.insexception("cg_install.cs createTable_Bidlist", ce.Message);
                    trinfo.strException = "创建竞争性采购项目明细表异常。";
                    return trinfo;
                }

                return trinfo;
            }

        }

        /// <summary>
        /// 7采购设置表
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo createTable_System()
        {
            trinfo = new GARTATRO.Model.transitinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand appCmd = conn.CreateCommand();
                // cg_system holds sharecheck plus the A1 to A3 columns. The schema does not
                // restrict it to a single row, so code that reads it must choose which row
                // applies.
                appCmd.CommandText = @"CREATE TABLE [cg_system] ([id] [int] IDENTITY(1,1) NOT NULL primary key,[sharecheck] [nvarchar](50) NULL,[A1] [nvarchar] (50) null,[A2] [nvarchar] (50) null,[A3] [nvarchar] (50) null) ";

                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    appCmd.ExecuteNonQuery();
                }
                catch (Exception ce)
                {
                    exlog.insexception("cg_install.cs createTable_System", ce.Message);
                    trinfo.strException = "创建采购设置表异常。";
                    return trinfo;
                }

                return trinfo;
            }

        }

        /// <summary>
        /// 8审核表
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo createTable_Check()
        {
            trinfo = new GARTATRO.Model.transitinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand appCmd = conn.CreateCommand();
                // rank is int here, whereas cg_SupplementCheck declares rank as nvarchar(50), so
                // code that reads both tables must convert differently. checknote is limited to 50
                // characters. Under default settings, a longer value makes the insert fail with a
                // truncation error rather than being cut.
                appCmd.CommandText = @"CREATE TABLE [cg_check] ([id] [int] IDENTITY(1,1) NOT NULL primary key,	[type] [nvarchar](50) NULL,[iouid] [nvarchar](50) NULL,[checker] [nvarchar](50) NULL,[checkername] [nvarchar](50) NULL,[rank] [int] NULL,[checkdecided] [nvarchar](50) NULL,[checknote] [nvarchar](50) NULL,[checktime] [datetime] NULL,[A1] [nvarchar] (50) null,[A2] [nvarchar] (50) null,[A3] [nvarchar] (50) null) ";

                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    appCmd.ExecuteNonQuery();
                }
                catch (Exception ce)
                {
                    exlog.insexception("cg_install.cs createTable_Check", ce.Message);
                    trinfo.strException = "创建审核表异常。";
                    return trinfo;
                }

                return trinfo;
            }

        }

        /// <summary>
        /// 9合同表
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo createTable_Contract()
        {
            trinfo = new GARTATRO.Model.transitinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand appCmd = conn.CreateCommand();
                // This is the widest table created here, keyed by the identity id. conid is
                // nullable and not unique, so the schema does not stop two rows from sharing one
                // conid. price is float; signdate, enddate and managerdate are datetime.
                appCmd.CommandText = @"CREATE TABLE [cg_contract] ([id] [int] IDENTITY(1,1) NOT NULL primary key,[conid] [nvarchar](50) NULL,[conname] [nvarchar](200) NULL,[department] [nvarchar](50) NULL,[conotherid] [nvarchar](50) NULL,[company] [nvarchar](50) NULL,[liaison] [nvarchar](50) NULL,[consigner] [nvarchar](50) NULL,[address] [nvarchar](100) NULL,[tel] [nvarchar](50) NULL,[email] [nvarchar](100) NULL,[depositbank] [nvarchar](50) NULL,[bankaccount] [nvarchar](50) NULL,[businesslicense] [nvarchar](50) NULL,[contractplan] [nvarchar](200) NULL,[checkstate] [nvarchar](50) NULL,[signname] [nvarchar](50) NULL,[signdate] [datetime] NULL,[enddate] [datetime] NULL,[managerid] [nvarchar](50) NULL,[managername] [nvarchar](50) NULL,[managerdate] [datetime] NULL,[price] [float] NULL,[attachment] [nvarchar](200) NULL,[state] [nvarchar](50) NULL,[A1] [nvarchar] (50) null,[A2] [nvarchar] (50) null,[A3] [nvarchar] (50) null) ";

                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    appCmd.ExecuteNonQuery();
                }
                catch (Exception ce)
                {
                    exlog.insexception("cg_install.cs createTable_Contract", ce.Message);
                    trinfo.strException = "创建合同表异常。";
                    return trinfo;
                }

                return trinfo;
            }

        }

        /// <summary>
        /// 10维保表
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo createTable_Maintenance()
        {
            trinfo = new GARTATRO.Model.transitinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand appCmd = conn.CreateCommand();
                // maintenancecom, maintenancecontacts and maintenancetel are varchar rather than
                // nvarchar, so characters outside the database code page are not kept as typed.
                // managerdate is nvarchar(50), which holds whatever text is written instead of a
                // datetime. appiouid is required but carries no key or uniqueness.
                appCmd.CommandText = @"CREATE TABLE [cg_maintenance] (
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
	                [managerdate] [nvarchar](50) NULL,
	                [A1] [nvarchar](50) NULL,
	                [A2] [nvarchar](50) NULL,
	                [A3] [nvarchar](50) NULL) ";

                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    appCmd.ExecuteNonQuery();
                }
                catch (Exception ce)
                {
                    exlog.insexception("cg_install.cs createTable_Maintenance", ce.Message);
                    trinfo.strException = "创建维保表异常。";
                    return trinfo;
                }

                return trinfo;
            }

        }

        /// <summary>
        /// 11维保明细表
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo createTable_Maintenancedetails()
        {
            trinfo = new GARTATRO.Model.transitinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand appCmd = conn.CreateCommand();
                // contents uses the text type, which takes long bodies beyond the sized nvarchar
                // limits elsewhere. Because text is non-Unicode, characters outside the code page
                // are not kept as typed.
                appCmd.CommandText = @"CREATE TABLE [cg_maintenancedetails] ([id] [int] IDENTITY(1,1) NOT NULL primary key,[appiouid] [nvarchar](50) NULL,[title] [nvarchar](100) NULL,[contents] [text] NULL,[attachment] [nvarchar](200) NULL,[managerid] [nvarchar](50) NULL,[managername] [nvarchar](50) NULL,[managerdate] [datetime] NULL,[A1] [nvarchar] (50) null,[A2] [nvarchar] (50) null,[A3] [nvarchar] (50) null) ";

                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    appCmd.ExecuteNonQuery();
                }
                catch (Exception ce)
                {
                    exlog.insexception("cg_install.cs createTable_Maintenancedetails", ce.Message);
                    trinfo.strException = "创建维保明细表异常。";
                    return trinfo;
                }

                return trinfo;
            }

        }

        /// <summary>
        /// 12付款表
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo createTable_Pay()
        {
            trinfo = new GARTATRO.Model.transitinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand appCmd = conn.CreateCommand();
                // cg_pay keeps planned and actual figures side by side: planmoney,
                // plancumulativescale and planpaydate against money, cumulativescale and
                // payeddate. payorder is an int with no uniqueness, so two rows for one conid can
                // carry the same order. All money and scale columns are float. accountantDate and
                // accountantDateLast are separate datetime columns.
                appCmd.CommandText = @"CREATE TABLE [cg_pay] (
                    [id] [int] IDENTITY(1,1) NOT NULL,
	                [conid] [nvarchar](50) NULL,
	                [conname] [nvarchar](50) NULL,
                    [department] [nvarchar](50) NULL,
                    [funds] [nvarchar](50) NULL,
	                [payorder] [int] NULL,
	                [planmoney] [float] NULL,
	                [plancumulativescale] [float] NULL,
	                [planpaydate] [datetime] NULL,
	                [money] [float] NULL,
	                [cumulativescale] [float] NULL,
                    [docid] [nvarchar](50) NULL,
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
	                [A1] [nvarchar](50) NULL,
	                [A2] [nvarchar](50) NULL,
	                [A3] [nvarchar](50) NULL) ";

                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    appCmd.ExecuteNonQuery();
                }
                catch (Exception ce)
                {
                    exlog.insexception("cg_install.cs createTable_Pay", ce.Message);
                    trinfo.strException = "创建付款表异常。";
                    return trinfo;
                }

                return trinfo;
            }
        }

        /// <summary>
        /// Same path as the methods above, here for cg_payplan. The catch logs under this method's
        /// own tag before setting the message.
        /// </summary>
        public GARTATRO.Model.transitinfo CreateTablePayPlan()
        {
            trinfo = new GARTATRO.Model.transitinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand appCmd = conn.CreateCommand();
                // cg_payplan has no primary key beyond the unkeyed identity. One iouid can hold
                // many rows, one per payorder value such as 1, 2, 3, but the schema does not
                // prevent repeated or missing order numbers. cumulativescale is float and is not
                // derived from price by the database.
                appCmd.CommandText = @"CREATE TABLE [cg_payplan] (
                    [id] [int] IDENTITY(1,1) NOT NULL,
	                [iouid] [nvarchar](50) NULL,
	                [conname] [nvarchar](100) NULL,                    
	                [payorder] [int] NULL,
	                [price] [float] NULL,
	                [cumulativescale] [float] NULL,
	                [paydate] [datetime] NULL,
	                [A1] [nvarchar](50) NULL,
	                [A2] [nvarchar](50) NULL,
	                [A3] [nvarchar](50) NULL) ";
                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    appCmd.ExecuteNonQuery();
                }
                catch (Exception ce)
                {
                    exlog.insexception("cg_install.cs CreateTablePayPlan", ce.Message);
                    trinfo.strException = "创建付款计划表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }

        /// <summary>
        /// Creates cg_quota in the same way as the other methods, returning the same kind of
        /// result.
        /// </summary>
        public GARTATRO.Model.transitinfo CreateTableQuota()
        {
            trinfo = new GARTATRO.Model.transitinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand appCmd = conn.CreateCommand();
                // money and balance are both float. The schema does not compute balance from
                // money, so after an insert with money 100 the balance is whatever value the
                // writer supplied. annex allows 200 characters; note allows only 50.
                appCmd.CommandText = @"CREATE TABLE [cg_quota] (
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
	                [managertime] [datetime] NULL,
	                [A1] [nvarchar](50) NULL,
	                [A2] [nvarchar](50) NULL,
	                [A3] [nvarchar](50) NULL) ";
                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    appCmd.ExecuteNonQuery();
                }
                catch (Exception ce)
                {
                    exlog.insexception("cg_install.cs CreateTableQuota", ce.Message);
                    trinfo.strException = "创建额度表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }

        /// <summary>
        /// Creates cg_financed, whose only required column is department.
        /// </summary>
        public GARTATRO.Model.transitinfo CreateTableFinanced()
        {
            trinfo = new GARTATRO.Model.transitinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand appCmd = conn.CreateCommand();
                // department is NOT NULL but not unique, so one department may appear in several
                // rows.
                appCmd.CommandText = @"CREATE TABLE [cg_financed] (
                    [id] [int] IDENTITY(1,1) NOT NULL,
	                [department] [nvarchar](50) NOT NULL,
	                [A1] [nvarchar](50) NULL,
	                [A2] [nvarchar](50) NULL,
	                [A3] [nvarchar](50) NULL) ";
                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    appCmd.ExecuteNonQuery();
                }
                catch (Exception ce)
                {
                    exlog.insexception("cg_install.cs CreateTableQuota", ce.Message);
                    trinfo.strException = "创建额度表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }

        /// <summary>
        /// Creates cg_SupplementCheck; apart from the DDL and messages, it follows the same steps
        /// as the other methods.
        /// </summary>
        public GARTATRO.Model.transitinfo CreateTableSupplementCheck()
        {
            trinfo = new GARTATRO.Model.transitinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand appCmd = conn.CreateCommand();
                // Differs from cg_check in three ways: it has no type column, rank is nvarchar(50)
                // instead of int, and checknote allows 200 characters instead of 50. It has no
                // primary key.
                appCmd.CommandText = @"CREATE TABLE [cg_SupplementCheck](
	                [id] [int] IDENTITY(1,1) NOT NULL,
	                [iouid] [nvarchar](50) NULL,
	                [checker] [nvarchar](50) NULL,
	                [checkername] [nvarchar](50) NULL,
	                [rank] [nvarchar](50) NULL,
	                [checkdecided] [nvarchar](50) NULL,
	                [checknote] [nvarchar](200) NULL,
	                [checktime] [datetime] NULL,
	                [A1] [nvarchar](50) NULL,
	                [A2] [nvarchar](50) NULL,
	                [A3] [nvarchar](50) NULL) ";
                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    appCmd.ExecuteNonQuery();
                }
                catch (Exception ce)
                {
                    exlog.insexception("cg_install.cs CreateTableSupplementCheck", ce.Message);
                    trinfo.strException = "创建补录审核表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }

        /// <summary>
        /// 13管理权限等级表
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo createTable_Permissioncategories()
        {
            trinfo = new GARTATRO.Model.transitinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand appCmd = conn.CreateCommand();
                // rank and quota are int, and nothing makes staffid unique. One staff member may
                // therefore hold several rows, for example one per managedepartment, and readers
                // must decide which row applies.
                appCmd.CommandText = @"CREATE TABLE [cg_permissioncategories] ([id] [int] IDENTITY(1,1) NOT NULL primary key,[staffid] [nvarchar](50) NULL,[staff] [nvarchar](50) NULL,[rank] [int] NULL,[role] [nvarchar](50) NULL,[managedepartment] [nvarchar](50) NULL,[quota] [int] NULL,[A1] [nvarchar] (50) null,[A2] [nvarchar] (50) null,[A3] [nvarchar] (50) null) ";

                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    appCmd.ExecuteNonQuery();
                }
                catch (Exception ce)
                {
                    exlog.insexception("cg_install.cs createTable_Permissioncategories", ce.Message);
                    trinfo.strException = "创建管理权限等级表异常。";
                    return trinfo;
                }

                return trinfo;
            }

        }

        /// <summary>
        /// 14项目验收表
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo createTable_Pmcheck()
        {
            trinfo = new GARTATRO.Model.transitinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand appCmd = conn.CreateCommand();
                // attachment and projectchange are nvarchar(MAX), which stores values up to about
                // 2 GB with no fixed character limit. finalprice is float, and no primary key is
                // declared.
                appCmd.CommandText = @"CREATE TABLE [cg_pmcheck] (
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
	                [managerdate] [datetime] NULL,
	                [A1] [nvarchar](50) NULL,
	                [A2] [nvarchar](50) NULL,
	                [A3] [nvarchar](50) NULL) ";

                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    appCmd.ExecuteNonQuery();
                }
                catch (Exception ce)
                {
                    exlog.insexception("cg_install.cs createTable_Pmcheck", ce.Message);
                    trinfo.strException = "创建项目验收表异常。";
                    return trinfo;
                }

                return trinfo;
            }

        }

        /// <summary>
        /// 15项目实施明细表
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo createTable_Pmdetails()
        {
            trinfo = new GARTATRO.Model.transitinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand appCmd = conn.CreateCommand();
                // Has the same column set as cg_maintenancedetails, except that rows are linked by
                // conid rather than appiouid. contents again uses the non-Unicode text type.
                appCmd.CommandText = @"CREATE TABLE [cg_pmdetails] ([id] [int] IDENTITY(1,1) NOT NULL primary key,[conid] [nvarchar](50) NULL,[title] [nvarchar](50) NULL,[contents] [text] NULL,[attachment] [nvarchar](200) NULL,[managerid] [nvarchar](50) NULL,[managername] [nvarchar](50) NULL,[managerdate] [datetime] NULL,[A1] [nvarchar] (50) null,[A2] [nvarchar] (50) null,[A3] [nvarchar] (50) null) ";

                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    appCmd.ExecuteNonQuery();
                }
                catch (Exception ce)
                {
                    exlog.insexception("cg_install.cs createTable_Pmdetails", ce.Message);
                    trinfo.strException = "创建项目实施明细表异常。";
                    return trinfo;
                }

                return trinfo;
            }

        }

        /// <summary>
        /// 16项目列表
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo createTable_Pmlist()
        {
            trinfo = new GARTATRO.Model.transitinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand appCmd = conn.CreateCommand();
                // Here conid is NOT NULL and is the primary key, so each conid appears once and a
                // second insert with the same conid fails. id remains only an identity counter,
                // not a key.
                appCmd.CommandText = @"CREATE TABLE [cg_pmlist] ([id] [int] IDENTITY(1,1) NOT NULL,[conid] [nvarchar](50) NOT NULL primary key,[conname] [nvarchar](50) NULL,[state] [nvarchar](50) NULL,[managerid] [nvarchar](50) NULL,[managername] [nvarchar](50) NULL,[managerdate] [datetime] NULL,[A1] [nvarchar] (50) null,[A2] [nvarchar] (50) null,[A3] [nvarchar] (50) null) ";

                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    appCmd.ExecuteNonQuery();
                }
                catch (Exception ce)
                {
                    exlog.insexception("cg_install.cs createTable_Pmlist", ce.Message);
                    trinfo.strException = "创建项目列表异常。";
                    return trinfo;
                }

                return trinfo;
            }

        }


        /// <summary>
        /// Creates cg_t1 with an identity primary key and twelve nullable nvarchar(50) columns, A1
        /// to A12. The table name is left unbracketed, which parses because it is a plain
        /// identifier and not a reserved word.
        /// </summary>
        public GARTATRO.Model.transitinfo createTable_cgT1()
        {
            trinfo = new GARTATRO.Model.transitinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand appCmd = conn.CreateCommand();
                // Column types are uniform, so any value written to A1 to A12 is stored as text of
                // at most 50 characters.
                appCmd.CommandText = @"CREATE TABLE cg_t1([id] [int] IDENTITY (1,1) not null primary key, [A1] [nvarchar] (50) null,[A2] [nvarchar] (50) null,[A3] [nvarchar] (50) null,[A4] [nvarchar] (50) null,[A5] [nvarchar] (50) null,[A6] [nvarchar] (50) null, [A7] [nvarchar] (50) null,[A8] [nvarchar] (50) null,[A9] [nvarchar] (50) null,[A10] [nvarchar] (50) null,[A11] [nvarchar] (50) null,[A12] [nvarchar] (50) null) ";

                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    appCmd.ExecuteNonQuery();
                }
                catch (Exception ce)
                {
                    exlog.insexception("ls_install.cs createTable_cg_T1", ce.Message);
                    trinfo.strException = "创建备用表异常。";
                    return trinfo;
                }

                return trinfo;
            }

        }

        /// <summary>
        /// Matches createTable_cgT1 except for the table name cg_t2. The two are separate tables,
        /// so each needs its own call.
        /// </summary>
        public GARTATRO.Model.transitinfo createTable_cgT2()
        {
            trinfo = new GARTATRO.Model.transitinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand appCmd = conn.CreateCommand();
                // Same twelve nvarchar(50) columns as cg_t1; a failure creating one table does not
                // affect the other.
                appCmd.CommandText = @"CREATE TABLE cg_t2 ([id] [int] IDENTITY (1,1) not null primary key, [A1] [nvarchar] (50) null,[A2] [nvarchar] (50) null,[A3] [nvarchar] (50) null,[A4] [nvarchar] (50) null,[A5] [nvarchar] (50) null,[A6] [nvarchar] (50) null, [A7] [nvarchar] (50) null,[A8] [nvarchar] (50) null,[A9] [nvarchar] (50) null,[A10] [nvarchar] (50) null,[A11] [nvarchar] (50) null,[A12] [nvarchar] (50) null) ";

                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    appCmd.ExecuteNonQuery();
                }
                catch (Exception ce)
                {
                    exlog.insexception("ls_install.cs createTable_cg_T2", ce.Message);
                    trinfo.strException = "创建备用表异常。";
                    return trinfo;
                }

                return trinfo;
            }

        }


    }
}
