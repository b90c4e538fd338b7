/*
 * Builds the repair module's schema and seed data. Each method opens its own connection, runs one
 * CREATE TABLE or INSERT statement and returns a fresh TransitInfo. Errors are not thrown: the
 * exception message is logged through LSExceptionDAO and a fixed text goes into StrException, so a
 * caller judges success by StrException being left unset. IntoInfo writes into wx_info and needs
 * CreateTableInfo to have run first, and each CREATE TABLE fails, and is reported, when its table
 * already exists. SuccessRows is not set by any method here.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;

namespace WX.DAL_SQL
{
    public class WxInstallDAO
    {
        /// <summary>
        /// Reassigned at the top of every method, so each call hands back its own result object.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();

        public TransitInfo CreateTableRepair()
        {
            trinfo = new TransitInfo();
            using (var conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                // Only trouble, staffid, staff, department, reportdate and repairstate are NOT
                // NULL, so an insert must supply them; the manager, repairman, end date, evaluate
                // and A1 to A3 columns are nullable, and id is an identity with no primary key
                // declared.
                var crt = conn.CreateCommand();
                //报修明细表
                crt.CommandText = "CREATE TABLE wx_repair " +
                    "([id] [int] IDENTITY(1,1) NOT NULL," +
                    "[trouble] [nvarchar](500) NOT NULL," +
                    "[folder] [nvarchar](50) NULL," +
                    "[attachment] [text] NULL," +
                    "[staffid] [nvarchar](50) NOT NULL," +
                    "[staff] [nvarchar](50) NOT NULL," +
                    "[department] [nvarchar](50) NOT NULL," +
                    "[reportdate] [datetime] NOT NULL," +
                    "[repairstate] [nvarchar](50) NOT NULL," +
                    "[managerid] [nvarchar](50) NULL," +
                    "[managername] [nvarchar](50) NULL," +
                    "[repairmanid] [nvarchar](50) NULL," +
                    "[repairman] [nvarchar](50) NULL," +
                    "[repairdateend] [datetime] NULL," +
                    "[evaluate] [nvarchar](50) NULL," +
                    "[A1] [nvarchar](50) NULL," +
                    "[A2] [nvarchar](50) NULL," +
                    "[A3] [nvarchar](50) NULL) ";
                try
                {
                    // The connection was created just above, so it is Closed here and the check
                    // only prevents a second Open.
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // The result of ExecuteNonQuery is discarded; for CREATE TABLE it is -1 rather
                    // than a row count.
                    crt.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // An existing wx_repair table makes SQL Server reject the statement and lands
                    // here, so rerunning setup reports an error instead of replacing the table.
                    exlog.InsException("wx_install.cs createTable_repair", ex.Message);
                    trinfo.StrException = "创建报修明细表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }

        public TransitInfo CreateTableRepairMan()
        {
            trinfo = new TransitInfo();
            using (var conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                // Each repairman row needs staffid, staff and staffcategory; only the A1 to A3
                // columns may be null.
                var crt = conn.CreateCommand();
                //维修工表
                crt.CommandText = "CREATE TABLE wx_repairman " +
                    "([id] [int] IDENTITY(1,1) NOT NULL," +
                    "[staffid] [nvarchar](50) NOT NULL," +
                    "[staff] [nvarchar](50) NOT NULL," +
                    "[staffcategory] [nvarchar](50) NOT NULL," +
                    "[A1] [nvarchar](50) NULL," +
                    "[A2] [nvarchar](50) NULL," +
                    "[A3] [nvarchar](50) NULL) ";
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    crt.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("wx_install.cs createTable_repairman", ex.Message);
                    trinfo.StrException = "创建维修工表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }

        public TransitInfo CreateTableInfo()
        {
            trinfo = new TransitInfo();
            using (var conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                // daysgood is the NOT NULL integer read by WxInfoDAO.SelectInfo and overwritten by
                // WxInfoDAO.UpdateWxInfo; wxnote holds the note written with it.
                var crt = conn.CreateCommand();
                //维修基本信息表
                crt.CommandText = "CREATE TABLE wx_info" +
                    "([id] [int] IDENTITY(1,1) NOT NULL," +
                    "[daysgood][int] NOT NULL," +
                    "[wxnote] [nvarchar] (200) NULL," +
                    "[A1] [nvarchar] (50) NULL," +
                    "[A2] [nvarchar] (50) NULL," +
                    "[A3] [nvarchar] (50) NULL) ";
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    crt.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("wx_install.cs ins_info", ex.Message);
                    trinfo.StrException = "创建维修基本信息表异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        public TransitInfo CreateTableRepairDetails()
        {
            trinfo = new TransitInfo();
            using (var conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                // Here trouble is an int column, unlike the nvarchar(500) trouble text in
                // wx_repair; details and attachment use the text type.
                var crt = conn.CreateCommand();
                //维修明细表
                crt.CommandText = "CREATE TABLE wx_repairdetails " +
                    "([id] [int] IDENTITY(1,1) NOT NULL," +
                    "[trouble][int] NOT NULL," +
                    "[staffid] [nvarchar] (50) NULL," +
                    "[staffname] [nvarchar] (50) NULL," +
                    "[repairdate] [datetime] NULL," +
                    "[details] [text] NULL," +
                    "[folder] [nvarchar](50) NULL," +
                    "[attachment] [text] NULL," +
                    "[evaluate] [nvarchar] (50) NULL," +
                    "[remarks] [nvarchar](200) NULL," +
                    "[A1] [nvarchar] (50) NULL," +
                    "[A2] [nvarchar] (50) NULL," +
                    "[A3] [nvarchar] (50) NULL) ";
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    crt.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // Errors here are logged with the same tag and message as CreateTableInfo, so
                    // the log entry alone does not show which of the two tables was involved.
                    exlog.InsException("wx_install.cs ins_info", ex.Message);
                    trinfo.StrException = "创建维修基本信息表异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        public TransitInfo IntoInfo()
        {
            trinfo = new TransitInfo();
            using (var conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var into = conn.CreateCommand();
                // Seeds the settings row with daysgood 10; SQL Server converts the quoted '10' to
                // int, and wxnote and A1 to A3 stay null. Calling this twice adds a second row,
                // which WxInfoDAO.UpdateWxInfo would then change together with the first.
                into.CommandText = "INSERT INTO wx_info(daysgood) VALUES ('10')";
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    into.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // Reached when wx_info does not exist yet, so CreateTableInfo must succeed
                    // before this method is called.
                    exlog.InsException("wx_install.cs into_info", ex.Message);
                    trinfo.StrException = "向维修基本信息表中写入数据异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        public TransitInfo CreateTableWxT1()
        {
            trinfo = new TransitInfo();
            using (var conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var crt = conn.CreateCommand();
                // Unlike the other tables, wx_t1 and wx_t2 declare id as primary key; their twelve
                // nullable nvarchar(50) columns A1 to A12 are not read or written anywhere in this
                // code.
                crt.CommandText = "CREATE TABLE wx_t1" +
                    "([id] [int] IDENTITY (1,1) not null primary key," +
                    " [A1] [nvarchar] (50) null," +
                    "[A2] [nvarchar] (50) null," +
                    "[A3] [nvarchar] (50) null," +
                    "[A4] [nvarchar] (50) null," +
                    "[A5] [nvarchar] (50) null," +
                    "[A6] [nvarchar] (50) null," +
                    " [A7] [nvarchar] (50) null," +
                    "[A8] [nvarchar] (50) null," +
                    "[A9] [nvarchar] (50) null," +
                    " [A10] [nvarchar] (50) null," +
                    "[A11] [nvarchar] (50) null," +
                    "[A12] [nvarchar] (50) null) ";
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    crt.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("wx_install.cs createTable_wxT1", ex.Message);
                    trinfo.StrException = "创建备用表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }

        public TransitInfo CreateTableWxT2()
        {
            trinfo = new TransitInfo();
            using (var conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var crt = conn.CreateCommand();
                // Same layout as wx_t1; only the table name and the log tag differ.
                crt.CommandText = "CREATE TABLE wx_t2" +
                    "([id] [int] IDENTITY (1,1) not null primary key," +
                    " [A1] [nvarchar] (50) null," +
                    "[A2] [nvarchar] (50) null," +
                    "[A3] [nvarchar] (50) null," +
                    "[A4] [nvarchar] (50) null," +
                    "[A5] [nvarchar] (50) null," +
                    "[A6] [nvarchar] (50) null," +
                    " [A7] [nvarchar] (50) null," +
                    "[A8] [nvarchar] (50) null," +
                    "[A9] [nvarchar] (50) null," +
                    "[A10] [nvarchar] (50) null," +
                    "[A11] [nvarchar] (50) null," +
                    "[A12] [nvarchar] (50) null) ";
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    crt.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("wx_install.cs createTable_wxT2", ex.Message);
                    trinfo.StrException = "创建备用表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }
    }
}
