/*
 * Creates the SQL Server tables for the sb_ module and seeds default rows, using the connection
 * string named "lsstring" from configuration. Each public method opens its own connection, runs
 * one fixed SQL statement, and reports the outcome through the shared trinfo field: nException is
 * -1 on success and 1 when an exception was caught and logged through exlog. ins_sbrank first
 * calls select_sbrank so that the rank row is not inserted twice. No CREATE method checks whether
 * its table already exists. createTable_system must run before ins_sbsystem, because the insert
 * targets that table.
 */
using System;
using System.Linq;
using System.Data.SqlClient; //增加的名称空间
using System.Configuration; //增加的名称空间
using System.Data; //增加的名称空间
using System.IO;  //增加的名称空间
using GARTATRO.Model;

namespace SB.DAL_SQL
{
    /// <summary>
    /// Every method returns the trinfo field itself rather than a copy, so a caller holding a
    /// result from an earlier call sees it change on the next call to this instance.
    /// </summary>
    public class sb_install//安装脚本操作函数
    {
        /// <summary>
        /// Result holder shared by all methods; most of them reset only nException, so rowsnum
        /// keeps whatever value select_sbrank last set.
        /// </summary>
        transitinfo trinfo = new transitinfo();
        /// <summary>
        /// Error sink: each catch block passes it a "file method" tag plus the exception message
        /// before returning the failure code.
        /// </summary>
        GARTATRO.DAL_SQL.ls_exception exlog = new GARTATRO.DAL_SQL.ls_exception();
        #region 权限数据接口
        /// <summary>
        /// Counts the rows in ls_managerrank that hold the fixed rank name and stores the count in
        /// trinfo.rowsnum, so a result of 0 means the rank is still missing.
        /// </summary>
        public transitinfo select_sbrank()//select 权限
        {
            // Marks the call as successful up front; only the catch block changes it to 1.
            trinfo.nException = -1;
            // The using block disposes the connection on every exit path, including the early
            // return from the catch block.
            using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))//迁移修改
            {
                SqlCommand cmm = conn.CreateCommand();
                cmm.CommandText = "select count(*) from ls_managerrank where  rank = '设备管理员'";
                try
                {
                    // A newly constructed SqlConnection starts Closed, so in practice this branch
                    // always runs and opens it.
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    } 
                    // COUNT(*) always returns a single row, so ExecuteScalar yields a number, and
                    // 0 when nothing matches.
                    trinfo.rowsnum = Convert.ToInt32(cmm.ExecuteScalar());

                }
                catch (Exception el)
                {
                    // When the query fails, rowsnum is not updated and keeps its previous value,
                    // so callers must check nException before reading it.
                    exlog.insexception("sb_install.cs select_sbrank", el.Message);
                    trinfo.nException = 1; ;
                    return trinfo;

                }
              
                return trinfo;
            }
        }
        /// <summary>
        /// Adds the fixed rank row to ls_managerrank only if select_sbrank reports none. That table
        /// is not created in this class and must already exist.
        /// </summary>
        public transitinfo ins_sbrank()//insert 权限
        {
            //防止重复插入
            trinfo = this.select_sbrank();
            // Returns without inserting if the check failed (nException 1) or the rank already
            // exists (rowsnum 1 or more). For example, a count of 1 sends back the checked result
            // with nException -1 and rowsnum 1.
            if (trinfo.nException > 0 || trinfo.rowsnum > 0)
            {
                return trinfo;
            }
            // Replaces the shared field with a fresh instance. On success the method returns it
            // without setting nException, so the caller gets whatever value transitinfo starts
            // with, not -1.
            trinfo = null;
            //正常插入
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))//迁移修改
            {
                SqlCommand cmm = conn.CreateCommand();
                // The rank name is a literal in the SQL text, so it must stay identical to the
                // value counted in select_sbrank or the duplicate check stops matching.
                cmm.CommandText = "INSERT INTO ls_managerrank(rank) VALUES ('设备管理员')";
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    cmm.ExecuteNonQuery();

                }
                catch (Exception el)
                {
                    // The failure flag is set on the fresh instance, so the rowsnum value read by
                    // the check is not carried into this result.
                    exlog.insexception("sb_install.cs ins_sbrank", el.Message);
                    trinfo.nException = 1; ;
                    return trinfo;

                }
            }
          
            return trinfo;
        }
        #endregion
        #region 物品类型表接口
        /// <summary>
        /// Creates sb_categories with an identity key and two required 50-character text columns. A
        /// second call fails because the table exists, and returns nException 1 after logging.
        /// </summary>
        public transitinfo createTable_categories()//创建物品类型表
        {
            // Reset so that a failure code left by an earlier call on this instance does not carry
            // over into this result.
            trinfo.nException = -1;
            using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))//迁移修改
            {
                SqlCommand cmm = conn.CreateCommand();
                // IDENTITY(1,1) starts ids at 1 and steps by 1, so inserts into this table must
                // not supply id.
                cmm.CommandText = "CREATE TABLE sb_categories" +
                    "([id] [int] IDENTITY (1,1) not null  primary key, [categories] [varchar] (50) not null,[number] [varchar] (50) not null " +
                    ") ";

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    cmm.ExecuteNonQuery();
                }
                catch (Exception el)
                {
                    // The CREATE statement is not wrapped in a transaction, so a failure leaves no
                    // partial table to clean up.
                    exlog.insexception("sb_install.cs createTable_categories", el.Message);
                    trinfo.nException = 1; ;
                    return trinfo;
                }
            }
          
            return trinfo;
        }
        #endregion
        #region 损坏原因表接口
        /// <summary>
        /// Creates sb_losscause, a one-column list of damage causes. Its text is limited to 50
        /// characters, the same width as the losscause column in sb_loss.
        /// </summary>
        public transitinfo createTable_losscause()//创建损坏原因表
        {
            trinfo.nException = -1;
            using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))//迁移修改
            {
                SqlCommand cmm = conn.CreateCommand();
                cmm.CommandText = "CREATE TABLE sb_losscause " +
                    "([id] [int] IDENTITY (1,1) not null  primary key, [losscause] [varchar] (50) not null " +
                    ") ";

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    cmm.ExecuteNonQuery();
                }
                catch (Exception el)
                {
                    exlog.insexception("sb_install.cs createTable_losscause", el.Message);
                    trinfo.nException = 1; ;
                    return trinfo;
                }
            }
           
            return trinfo;
        }
        #endregion
        #region 单位表接口
        /// <summary>
        /// Creates sb_unit, a list of unit names whose values are sized to match the 50-character
        /// unit columns in the stock and movement tables.
        /// </summary>
        public transitinfo createTable_unit()//创建单位表
        {
            trinfo.nException = -1;
            using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))//迁移修改
            {
                SqlCommand cmm = conn.CreateCommand();
                cmm.CommandText = "CREATE TABLE sb_unit" +
                    "([id] [int] IDENTITY (1,1) not null  primary key, [unit] [varchar] (50) not null " +
                    ") ";

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    cmm.ExecuteNonQuery();
                }
                catch (Exception el)
                {
                    exlog.insexception("sb_install.cs createTable_unit", el.Message);
                    trinfo.nException = 1; ;
                    return trinfo;
                }
            }
          
            return trinfo;
        }
        #endregion
        #region 系统设置表接口
        /// <summary>
        /// Creates sb_system, the settings table. Only devicecharnumber is NOT NULL, so any insert
        /// must supply it while the other columns may stay empty.
        /// </summary>
        public transitinfo createTable_system()//创建系统设置表
        {
            trinfo.nException = -1;
            using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))//迁移修改
            {
                SqlCommand cmm = conn.CreateCommand();
                cmm.CommandText = "CREATE TABLE sb_system" +
                    "([id] [int] IDENTITY (1,1) not null  primary key,[predate] [int] null,[uppredate] [datetime] null, [returndateway] [varchar] (50) null,[lenddays] [int] null,[retrundate] [datetime] null,[devicecharnumber] [int] not null" +
                    ") ";

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    cmm.ExecuteNonQuery();
                }
                catch (Exception el)
                {
                    exlog.insexception("sb_install.cs createTable_system", el.Message);
                    trinfo.nException = 1; ;
                    return trinfo;
                }
            }
          
            return trinfo;
        }
        /// <summary>
        /// Inserts one row of default settings into sb_system. Nothing checks for an existing row,
        /// so each call adds another one.
        /// </summary>
        public transitinfo ins_sbsystem()//insert 系统默认设置
        {
            trinfo.nException = -1;
            using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))//迁移修改
            {
                SqlCommand cmm = conn.CreateCommand();
                // The numbers are passed as quoted text ('3', '30', '5'), and SQL Server converts
                // them to the int columns. DateTime.Now is concatenated through its default
                // ToString, which follows the current culture, and SQL Server converts that text
                // to datetime. The default row is predate 3, returndateway 'lenddays', lenddays 30
                // and devicecharnumber 5, with both date columns set to the moment of the call.
                cmm.CommandText = "INSERT INTO sb_system"+
                                  "(predate,uppredate,returndateway,lenddays,retrundate,devicecharnumber)"+
                                  " VALUES ('3','" + System.DateTime.Now + "'"
                                   + ",'lenddays','30','" + System.DateTime.Now + "','5')";
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // The affected-row count from ExecuteNonQuery is discarded, so success here
                    // only means no exception was thrown.
                    cmm.ExecuteNonQuery();

                }
                catch (Exception el)
                {
                    exlog.insexception("sb_install.cs ins_sbsystem", el.Message);
                    trinfo.nException = 1; ;
                    return trinfo;

                }
            }
           
            return trinfo;
        }
        #endregion
        #region 管理员授权等级接口
        /// <summary>
        /// Creates sb_checkergrade, which links a staff number and name to a grade text. All three
        /// columns are nullable.
        /// </summary>
        public transitinfo createTable_checkergrade()//创建管理员授权等级表
        {
            trinfo.nException = -1;
            using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))//迁移修改
            {
                SqlCommand cmm = conn.CreateCommand();
                // The column list is written in a single string, unlike most of the other CREATE
                // statements, which split the closing parenthesis onto its own piece.
                cmm.CommandText = "CREATE TABLE sb_checkergrade" +
                    "([id] [int] IDENTITY (1,1) not null  primary key,[staffnumber] [varchar] (50) null,[staffname] [varchar] (50) null,[checkergrade] [varchar] (50) null,) ";

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    cmm.ExecuteNonQuery();
                }
                catch (Exception el)
                {
                    exlog.insexception("sb_install.cs createTable_checkergrade", el.Message);
                    trinfo.nException = 1; ;
                    return trinfo;
                }
            }
           
            return trinfo;
        }
        #endregion
        #region 借用领用表接口
        /// <summary>
        /// Creates sb_lend for lend records. lendnumber records the quantity taken and returnnumber
        /// is nullable. Device, lender and state columns are required, while iouid, the planned
        /// return date and the manager are optional.
        /// </summary>
        public transitinfo createTable_lend()//创建借用表
        {
            trinfo.nException = -1;
            using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))//迁移修改
            {
                SqlCommand cmm = conn.CreateCommand();
                // The device description columns (devicenumber through unit) repeat the same names
                // and sizes as sb_storage, so rows carry their own copy of the device details.
                cmm.CommandText = "CREATE TABLE sb_lend" +
                    "([id] [int] IDENTITY (1,1) not null  primary key,[iouid] [varchar] (50) null, [devicenumber] [varchar] (50) not null,[devicename] [varchar] (50) not null,[categories] [varchar] (50) not null,[type] [varchar] (50) null,[configuration] [varchar] (200) null,[unit] [varchar] (50) null,[lendnumber] [int] not null,[lenderid] [varchar] (50) not null,[lender] [varchar] (50) not null,[lendnote] [varchar] (200) null,[lenddate] [datetime] not null,[plansreturndate] [datetime] null, [devicestate] [varchar] (50) not null,[returnnumber] [int] null,[manager] [varchar] (50) null) ";

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    cmm.ExecuteNonQuery();
                }
                catch (Exception el)
                {
                    exlog.insexception("sb_install.cs createTable_lend", el.Message);
                    trinfo.nException = 1; ;
                    return trinfo;
                }
            }
           
            return trinfo;
        }
        #endregion
        #region 领用表接口
        /// <summary>
        /// Creates sb_get for issued items. It has the same device columns as sb_lend, but with
        /// getnumber, geterid, geter and getdate, and no planned-return or return-quantity columns.
        /// </summary>
        public transitinfo createTable_get()//创建领用表
        {
            trinfo.nException = -1;
            using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))//迁移修改
            {
                SqlCommand cmm = conn.CreateCommand();
                cmm.CommandText = "CREATE TABLE sb_get " +
                    "([id] [int] IDENTITY (1,1) not null  primary key,[iouid] [varchar] (50) null, [devicenumber] [varchar] (50) not null,[devicename] [varchar] (50) not null,[categories] [varchar] (50) not null,[type] [varchar] (50) null,[configuration] [varchar] (200) null,[unit] [varchar] (50) null,[getnumber] [int] not null,[geterid] [varchar] (50) not null,[geter] [varchar] (50) not null,[getnote] [varchar] (200) null,[getdate] [datetime] not null,[devicestate] [varchar] (50) not null,[manager] [varchar] (50) null) ";

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    cmm.ExecuteNonQuery();
                }
                catch (Exception el)
                {
                    exlog.insexception("sb_install.cs createTable_get", el.Message);
                    trinfo.nException = 1; ;
                    return trinfo;
                }
            }
           
            return trinfo;
        }

        #endregion
        #region 损坏报废表接口
        /// <summary>
        /// Creates sb_loss for damage and scrap records. Beyond the device columns it has an
        /// applicant block and three decision stages (manager, checker, finalchecker), each with
        /// its own decision, note and time, all nullable.
        /// </summary>
        public transitinfo createTable_loss()//创建损坏报废表
        {
            trinfo.nException = -1;
            using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))//迁移修改
            {
                SqlCommand cmm = conn.CreateCommand();
                // The required columns are device number, name and category, lossnumber, losscause
                // and applicantkinds. originaldatatable and originaldataid store a table name and
                // an int id.
                cmm.CommandText = "CREATE TABLE sb_loss" +
                    "([id] [int] IDENTITY (1,1) not null  primary key, [devicenumber] [varchar] (50) not null,[devicename] [varchar] (50) not null,[categories] [varchar] (50) not null,[type] [varchar] (50) null,[configuration] [varchar] (200) null,[unit] [varchar] (50) null,[lossnumber] [int] not null,[losscause] [varchar] (50) not null,[lossnote] [varchar] (200) null,[applicantkinds] [varchar] (50) not null,[lossapplicantid] [varchar] (50) null,[lossapplicant] [varchar] (50) null,[applicanttime] [datetime] null,[manager] [varchar] (50) null,[managerdecided] [varchar] (50) null,[managernote] [varchar] (200) null,[managertime] [datetime] null,[checker] [varchar] (50) null,[checkdecided] [varchar] (50) null,[checknote] [varchar] (200) null,[checktime] [datetime] null,[finalchecker] [varchar] (50) null,[finalcheckdecided] [varchar] (50) null,[finalchecknote] [varchar] (200) null,[finalchecktime] [datetime] null,[originaldatatable] [varchar] (50) null,[originaldataid] [int] null) ";

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    cmm.ExecuteNonQuery();
                }
                catch (Exception el)
                {
                    exlog.insexception("sb_install.cs createTable_loss", el.Message);
                    trinfo.nException = 1; ;
                    return trinfo;
                }
            }
           
            return trinfo;
        }

        #endregion
        #region 归还表接口
        /// <summary>
        /// Creates sb_return for return records. The nullable int lendid column has the same type
        /// as the id key of sb_lend. returnnumber, lender and returndate are required.
        /// </summary>
        public transitinfo createTable_return()//创建归还表
        {
            trinfo.nException = -1;
            using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))//迁移修改
            {
                SqlCommand cmm = conn.CreateCommand();
                // No foreign keys are declared in any of these tables, so links such as lendid are
                // not enforced by the database.
                cmm.CommandText = "CREATE TABLE sb_return" +
                    "([id] [int] IDENTITY (1,1) not null  primary key,[lendid] [int] null, [devicenumber] [varchar] (50) not null,[devicename] [varchar] (50) not null,[categories] [varchar] (50) not null,[type] [varchar] (50) null,[configuration] [varchar] (200) null,[unit] [varchar] (50) null,[returnnumber] [int] not null,[returnnote] [varchar] (200) null,[lenderid] [varchar] (50) not null,[lender] [varchar] (50) not null,[returnstate] [varchar] (50) null,[returndate] [datetime] not null,[manager] [varchar] (50) null,[receiptid] [varchar] (50) null) ";

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    cmm.ExecuteNonQuery();
                }
                catch (Exception el)
                {
                    exlog.insexception("sb_install.cs createTable_return", el.Message);
                    trinfo.nException = 1; ;
                    return trinfo;
                }
            }
         
            return trinfo;
        }

        #endregion
        #region 库存接口
        /// <summary>
        /// Creates sb_storage, the stock table. actualinventory and testingdays are required ints.
        /// unitprice is a float, and picurl, sn and location are optional.
        /// </summary>
        public transitinfo createTable_storage()//创建库存表
        {
            trinfo.nException = -1;
            using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))//迁移修改
            {
                SqlCommand cmm = conn.CreateCommand();
                // Both devicenumber and the id key exist, but only id is unique. Nothing in this
                // schema stops two rows from sharing a devicenumber.
                cmm.CommandText = "CREATE TABLE sb_storage" +
                    "([id] [int] IDENTITY (1,1) not null  primary key,[devicenumber] [varchar] (50) not null,[devicename] [varchar] (50) not null,[categories] [varchar] (50) not null,[type] [varchar] (50) null,[configuration] [varchar] (200) null,[picurl] [varchar] (200) null,[testingdays] [int] not null,[unit] [varchar] (50) not null,[actualinventory] [int] not null,[sn] [varchar] (50) null,[unitprice] [float] null,[location] [varchar] (50) null) ";

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    cmm.ExecuteNonQuery();
                }
                catch (Exception el)
                {
                    exlog.insexception("sb_install.cs createTable_storage", el.Message);
                    trinfo.nException = 1; ;
                    return trinfo;
                }
            }
           
            return trinfo;
        }
       #endregion
        #region 检测表接口
        /// <summary>
        /// Creates sb_testing, with one row per inspection: device number, quantity tested, unit,
        /// time, a result of at most 10 characters, and the tester's id and name, all required.
        /// </summary>
        public transitinfo createTable_testing()//创建检测表
        {
            trinfo.nException = -1;
            using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))//迁移修改
            {
                SqlCommand cmm = conn.CreateCommand();
                cmm.CommandText = "CREATE TABLE sb_testing " +
                    "([id] [int] IDENTITY (1,1) not null  primary key,[devicenumber] [varchar] (50) not null,[testnumber] [int] not null,[unit] [varchar] (50) not null,[testingtime] [datetime]  not null,[testresults] [varchar] (10) not null,[testerid] [varchar] (50) not null,[tester] [varchar] (50) not null) ";

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    cmm.ExecuteNonQuery();
                }
                catch (Exception el)
                {
                    exlog.insexception("sb_install.cs createTable_testing", el.Message);
                    trinfo.nException = 1; ;
                    return trinfo;
                }
            }
           
            return trinfo;
        }
        #endregion
        #region 入库接口
        /// <summary>
        /// Creates sb_warehousing for stock-in records. It holds the device columns plus purchase,
        /// warranty and audit details. Only initialinventory, testingdays and intostoragetime are
        /// required beyond the device identifiers.
        /// </summary>
        public transitinfo createTable_warehousing()//创建入库表
        {
            trinfo.nException = -1;
            using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))//迁移修改
            {
                SqlCommand cmm = conn.CreateCommand();
                // The statement is built from several concatenated pieces. Each piece ends in a
                // comma or a closing parenthesis, so removing a column means fixing the separator
                // on the piece that ends up last.
                cmm.CommandText = "CREATE TABLE sb_warehousing " +
                    "([id] [int] IDENTITY (1,1) not null primary key,[devicenumber] [varchar] (50) not null,[devicename] [varchar] (50) not null,[categories] [varchar] (50) not null,[type] [varchar] (50) null,[configuration] [varchar] (200) null,"+
                    "[picurl] [varchar] (200) null,[testingdays] [int] not null,"+
                    "[testingtime] [datetime] null,[unit] [varchar] (50) null,"+
                    "[initialinventory] [int] not null,[sn] [varchar] (50) null,[unitprice] [float] null,[supplier] [varchar] (50) null,"+
                    "[transactor] [varchar] (50) null,[producers] [varchar] (50) null,[invoice] [varchar] (50) null,"+
                    "[accountingdocumentsid] [varchar] (50) null,[warrantydate] [datetime] null,"+
                    "[manager] [varchar] (50) null,[auditernumber] [varchar] (50) null,[auditer] [varchar] (50) null,[audited] [varchar] (10) null,[intostoragetime] [datetime] not null,[location] [varchar] (50) null " +
                    ")";

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    cmm.ExecuteNonQuery();
                }
                catch (Exception el)
                {
                    exlog.insexception("sb_install.cs createTable_warehousing", el.Message);
                    trinfo.nException = 1; ;
                    return trinfo;
                }
            }
          
            // Reached only when ExecuteNonQuery did not throw, so nException is still the -1 set
            // at entry.
            return trinfo;
        }
        #endregion

       
      
    }
}
