/*
 * Builds the repair module's database schema and its initial data. Each method runs a single
 * CREATE TABLE or INSERT on its own connection, with no transaction, so a failure in one call
 * leaves the work of earlier calls in place. Errors are logged through exlog and returned in
 * strException rather than thrown. No method checks whether its table already exists, so running
 * an installer a second time fails on the CREATE and returns that method's error message.
 * into_info inserts into wx_info and therefore depends on createTable_info having run first;
 * wx_infoDAO later reads and updates that seeded row.
 */
using System;
using System.Data;
using System.Configuration;
using System.Data.SqlClient;


namespace WX.DAL_SQL
{
    public class wx_install
    {
        /// <summary>
        /// Replaced by a new object at the start of every method, so each returned result holds
        /// only that call's outcome.
        /// </summary>
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        private GARTATRO.DAL_SQL.ls_exception exlog = new GARTATRO.DAL_SQL.ls_exception();
        private GARTATRO.DAL_SQL.ls_configstring configstringDAO = new GARTATRO.DAL_SQL.ls_configstring();
        /// <summary>
        /// 创建维修报修主表
        /// </summary>
        public GARTATRO.Model.transitinfo createTable_repair()
        {
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmm = con.CreateCommand();
                // The columns trouble, staffid, staff, department, reportdate and repairstate are
                // NOT NULL, so every inserted report must supply them. The manager, repairman,
                // end-date and evaluate columns are nullable and can stay empty. id is an identity
                // column, but unlike wx_t1 it has no primary key constraint.
                cmm.CommandText = "CREATE TABLE wx_repair ([id] [int] IDENTITY(1,1) NOT NULL,[trouble] [nvarchar](500) NOT NULL,[folder] [nvarchar](50) NULL,[attachment] [text] NULL,[staffid] [nvarchar](50) NOT NULL,[staff] [nvarchar](50) NOT NULL,[department] [nvarchar](50) NOT NULL,[reportdate] [datetime] NOT NULL,[repairstate] [nvarchar](50) NOT NULL,[managerid] [nvarchar](50) NULL,[managername] [nvarchar](50) NULL,[repairmanid] [nvarchar](50) NULL,[repairman] [nvarchar](50) NULL,[repairdateend] [datetime] NULL,[evaluate] [nvarchar](50) NULL,[A1] [nvarchar](50) NULL,[A2] [nvarchar](50) NULL,[A3] [nvarchar](50) NULL) ";

                try
                {
                    // A new connection starts Closed, so this opens it before ExecuteNonQuery,
                    // which needs an open connection.
                    if (con.State == ConnectionState.Closed) { con.Open(); }
                    cmm.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    // The tag passed to insexception names the file and method so the log entry
                    // can be traced back to this call.
                    exlog.insexception("wx_install.cs createTable_repair", e.Message);
                    trinfo.strException = "创建报修明细表异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }


        /// <summary>
        /// 创建维修工表
        /// </summary>
        public GARTATRO.Model.transitinfo createTable_repairman()
        {
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmm = con.CreateCommand();
                // staffcategory is NOT NULL, so every repairman row must be given a category along
                // with staffid and staff.
                cmm.CommandText = "CREATE TABLE wx_repairman ([id] [int] IDENTITY(1,1) NOT NULL,[staffid] [nvarchar](50) NOT NULL,[staff] [nvarchar](50) NOT NULL,[staffcategory] [nvarchar](50) NOT NULL,[A1] [nvarchar](50) NULL,[A2] [nvarchar](50) NULL,[A3] [nvarchar](50) NULL) ";

                try
                {
                    if (con.State == ConnectionState.Closed) { con.Open(); }
                    cmm.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.insexception("wx_install.cs createTable_repairman", e.Message);
                    trinfo.strException = "创建维修工表异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 创建维修基本信息表
        /// </summary>
        public GARTATRO.Model.transitinfo createTable_info()
        {
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmm = con.CreateCommand();
                // daysgood is a NOT NULL int and wxnote is a nullable nvarchar(200); these are the
                // two columns that wx_infoDAO.updatewxinfo writes.
                cmm.CommandText = "CREATE TABLE wx_info([id] [int] IDENTITY(1,1) NOT NULL,[daysgood][int] NOT NULL,[wxnote] [nvarchar] (200) NULL,[A1] [nvarchar] (50) NULL,[A2] [nvarchar] (50) NULL,[A3] [nvarchar] (50) NULL) ";

                try
                {
                    if (con.State == ConnectionState.Closed) { con.Open(); }
                    cmm.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    // Logged under the tag "ins_info", which createTable_repairdetails also uses,
                    // so the tag alone cannot tell the two log entries apart.
                    exlog.insexception("wx_install.cs ins_info", e.Message);
                    trinfo.strException = "创建维修基本信息表异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 创建维修明细表
        /// </summary>
        public GARTATRO.Model.transitinfo createTable_repairdetails()
        {
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmm = con.CreateCommand();
                // Here trouble is an int column, unlike the nvarchar trouble text in wx_repair. No
                // foreign key is declared, so the schema does not enforce any link between the two
                // tables.
                cmm.CommandText = "CREATE TABLE wx_repairdetails ([id] [int] IDENTITY(1,1) NOT NULL,[trouble][int] NOT NULL,[staffid] [nvarchar] (50) NULL,[staffname] [nvarchar] (50) NULL,[repairdate] [datetime] NULL,[details] [text] NULL,[folder] [nvarchar](50) NULL,[attachment] [text] NULL,[evaluate] [nvarchar] (50) NULL,[remarks] [nvarchar](200) NULL,[A1] [nvarchar] (50) NULL,[A2] [nvarchar] (50) NULL,[A3] [nvarchar] (50) NULL) ";

                try
                {
                    if (con.State == ConnectionState.Closed) { con.Open(); }
                    cmm.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.insexception("wx_install.cs ins_info", e.Message);
                    // This message is identical to the one in createTable_info, so a caller that
                    // reads only strException cannot tell which table failed to be created.
                    trinfo.strException = "创建维修基本信息表异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }


        /// <summary>
        /// 给设置写入数据(初始化)
        /// </summary>
        public GARTATRO.Model.transitinfo into_info()
        {
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmm = con.CreateCommand();
                // The string literal '10' is implicitly converted by SQL Server to the int value
                // 10 for daysgood. wxnote and A1 to A3 are left NULL. Calling this again adds a
                // second row, and updatewxinfo's unfiltered update would then change both rows.
                cmm.CommandText = "INSERT INTO wx_info(daysgood) VALUES ('10')";

                try
                {
                    if (con.State == ConnectionState.Closed) { con.Open(); }
                    cmm.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.insexception("wx_install.cs into_info", e.Message);
                    trinfo.strException = "向维修基本信息表中写入数据异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }


        /// <summary>
        /// 创建维修模块备用表_wx_t1
        /// </summary>
        public GARTATRO.Model.transitinfo createTable_wxT1()
        {
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmm = con.CreateCommand();
                // Unlike the other tables, wx_t1 declares id as its primary key. Its other
                // columns, A1 through A12, are all nullable nvarchar(50), so rows can be inserted
                // with only some of them filled.
                cmm.CommandText = "CREATE TABLE wx_t1([id] [int] IDENTITY (1,1) not null primary key, [A1] [nvarchar] (50) null,[A2] [nvarchar] (50) null,[A3] [nvarchar] (50) null,[A4] [nvarchar] (50) null,[A5] [nvarchar] (50) null,[A6] [nvarchar] (50) null, [A7] [nvarchar] (50) null,[A8] [nvarchar] (50) null,[A9] [nvarchar] (50) null, [A10] [nvarchar] (50) null,[A11] [nvarchar] (50) null,[A12] [nvarchar] (50) null) ";
                try
                {
                    if (con.State == ConnectionState.Closed) { con.Open(); }
                    cmm.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.insexception("wx_install.cs createTable_wxT1", e.Message);
                    // wx_t1 and wx_t2 return the same message; only the log tag shows which of the
                    // two failed.
                    trinfo.strException = "创建备用表异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }


        /// <summary>
        /// 创建维修模块备用表_wx_t2
        /// </summary>
        public GARTATRO.Model.transitinfo createTable_wxT2()
        {
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmm = con.CreateCommand();
                // This uses the same layout as wx_t1, a primary-key identity id plus twelve
                // nullable nvarchar(50) columns, differing only in the table name.
                cmm.CommandText = "CREATE TABLE wx_t2([id] [int] IDENTITY (1,1) not null primary key, [A1] [nvarchar] (50) null,[A2] [nvarchar] (50) null,[A3] [nvarchar] (50) null,[A4] [nvarchar] (50) null,[A5] [nvarchar] (50) null,[A6] [nvarchar] (50) null, [A7] [nvarchar] (50) null,[A8] [nvarchar] (50) null,[A9] [nvarchar] (50) null,[A10] [nvarchar] (50) null,[A11] [nvarchar] (50) null,[A12] [nvarchar] (50) null) ";
                try
                {
                    if (con.State == ConnectionState.Closed) { con.Open(); }
                    cmm.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    // A failure here leaves wx_t1 and the other tables created by earlier calls in
                    // place, because each method commits on its own connection.
                    exlog.insexception("wx_install.cs createTable_wxT2", e.Message);
                    trinfo.strException = "创建备用表异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
    }
}
