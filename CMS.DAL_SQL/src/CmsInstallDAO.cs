/*
 * Creates the CMS database tables, one table per method, each running a single CREATE TABLE
 * statement over a connection built from LSConfigStringDAO.DecryptLsString. Every method takes the
 * same path: replace the shared trinfo field with a new TransitInfo, open a connection, run the
 * DDL with ExecuteNonQuery, and return trinfo. If anything throws, the message is written through
 * LSExceptionDAO.InsException under a "file method" tag and a failure text is put in
 * trinfo.StrException, so a caller tells success from failure by whether StrException was set. The
 * methods are independent of each other and none checks whether its table already exists, so
 * calling one a second time fails when SQL Server rejects the duplicate table name.
 */
using GARTATRO.DAL_SQL;
using GARTATRO.Model;
using System;
using System.Data.SqlClient;

namespace CMS.DAL_SQL
{
    public class CmsInstallDAO
    {
        /// <summary>
        /// Reassigned at the start of every method, so each call returns its own TransitInfo and
        /// never one still carrying StrException from an earlier call.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Receives the exception message from every catch block, tagged with this file's name and
        /// the failing method.
        /// </summary>
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        /// <summary>
        /// Supplies the decrypted connection string; it is asked again for each new connection, not
        /// cached here.
        /// </summary>
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();
        /// <summary>
        /// 数据库 表
        /// </summary>
        public TransitInfo CreateTableChannel()
        {
            // Fresh result object; StrException stays unset unless the catch below runs.
            trinfo = new TransitInfo();

            // The using block disposes the connection, which also closes it when the catch returns
            // early.
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand command = conn.CreateCommand();
                // No schema prefix, so SQL Server puts the table in the login's default schema; no
                // primary key is declared, and grade, flag and xuhao are NOT NULL, so inserts must
                // supply them.
                command.CommandText = @"CREATE TABLE [cms_channel](
	                [id] [int] IDENTITY(1,1) NOT NULL,
	                [channelcode] [nvarchar](50) NOT NULL,
	                [channelname] [nvarchar](50) NOT NULL,
	                [parentmenu] [nvarchar](50) NULL,
	                [parentname] [nvarchar](50) NULL,
	                [grade] [int] NOT NULL,
	                [flag] [nvarchar](50) NOT NULL,
	                [xuhao] [int] NOT NULL,
	                [templatechannel] [nvarchar](50) NULL,
	                [templatecontent] [nvarchar](50) NULL,
                    [pagetitle] [nvarchar](250) NULL,
	                [tags] [nvarchar](250) NULL,
	                [image] [nvarchar](250) NULL,
	                [summary] [ntext] NULL)";

                try
                {
                    // The connection was created just above, so this check finds it closed and
                    // opens it.
                    if (conn.State == System.Data.ConnectionState.Closed) { conn.Open(); }
                    // DDL returns no rows; the affected-row count is not kept.
                    command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // Logged first so the server error text is recorded, while the caller only
                    // gets the fixed message set next.
                    exlog.InsException("CmsInstallDAO.cs CreateTableChannel", ex.Message);
                    trinfo.StrException = "创建栏目表异常。";
                    return trinfo;
                }
            }
            // Reached only on success, with StrException left unset.
            return trinfo;
        }

        /// <summary>
        /// 数据库 表
        /// </summary>
        public TransitInfo CreateTableContent()
        {
            trinfo = new TransitInfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand command = conn.CreateCommand();
                // Unlike cms_channel this table is created with an explicit [dbo] schema, and
                // every column except id is nullable.
                command.CommandText = @"CREATE TABLE [dbo].[cms_content](
	                [id] [int] IDENTITY(1,1) NOT NULL,
	                [directory] [nvarchar](50) NULL,
	                [pagename] [int] NULL,
	                [channelcode] [nvarchar](50) NULL,
	                [adduserid] [nvarchar](50) NULL,
	                [addusername] [nvarchar](50) NULL,
	                [adddate] [datetime] NULL,
	                [xuhao] [int] NULL,
	                [tags] [nvarchar](255) NULL,
	                [title] [nvarchar](255) NULL,
	                [istop] [nvarchar](18) NULL,
	                [isrecommend] [nvarchar](18) NULL,
	                [ishot] [nvarchar](18) NULL,
	                [image] [nvarchar](200) NULL,
	                [content] [ntext] NULL,
                    [pagetitle] [nvarchar](250) NULL,
	                [summary] [ntext] NULL)";

                try
                {
                    // Same open-then-execute step as the other create methods; any failure,
                    // including an existing table, goes to the catch.
                    if (conn.State == System.Data.ConnectionState.Closed) { conn.Open(); }
                    command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // The tag names this method so the logged entry can be traced to the content
                    // table.
                    exlog.InsException("CmsInstallDAO.cs CreateTableContent", ex.Message);
                    trinfo.StrException = "创建内容表异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 数据库 表
        /// </summary>
        public TransitInfo CreateTableTemplate()
        {
            trinfo = new TransitInfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand command = conn.CreateCommand();
                // Template table in [dbo]; A1 to A3 are generic nvarchar(50) columns with no fixed
                // meaning in this code.
                command.CommandText = @"CREATE TABLE [dbo].[cms_template](
	                [id] [int] IDENTITY(1,1) NOT NULL,
	                [templatename] [nvarchar](50) NULL,
	                [filename] [nvarchar](50) NULL,
	                [templatetype] [nvarchar](50) NULL,
	                [isdefault] [nvarchar](18) NULL,
	                [A1] [nvarchar](50) NULL,
	                [A2] [nvarchar](50) NULL,
	                [A3] [nvarchar](50) NULL)";

                try
                {
                    // Opens the fresh connection and runs the DDL; failures are reported, not
                    // thrown.
                    if (conn.State == System.Data.ConnectionState.Closed) { conn.Open(); }
                    command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CmsInstallDAO.cs CreateTableTemplate", ex.Message);
                    trinfo.StrException = "创建模板表异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 数据库 表
        /// </summary>
        public TransitInfo CreateTableIpLock()
        {
            trinfo = new TransitInfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand command = conn.CreateCommand();
                // Table read and written by CmsIpLockDAO; locktime and unlocktime are NOT NULL,
                // and CmsIpLockDAO.Ins always supplies both.
                command.CommandText = @"CREATE TABLE [cms_iplock](
	                [id] [int] IDENTITY(1,1) NOT NULL,
	                [account] [nvarchar](50) NOT NULL,
	                [ip] [nvarchar](50) NOT NULL,
	                [state] [nvarchar](50) NOT NULL,
	                [locktime] [datetime] NOT NULL,
	                [unlocktime] [datetime] NOT NULL,
	                [A1] [nvarchar](50) NULL,
	                [A2] [nvarchar](50) NULL,
	                [A3] [nvarchar](50) NULL)";
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed) { conn.Open(); }
                    // Runs once per install; a second run hits the catch because the table exists.
                    command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CmsInstallDAO.cs CreateTableIpLock", ex.Message);
                    trinfo.StrException = "创建登录锁定表异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 数据库 表
        /// </summary>
        public TransitInfo CreateLoginLog()
        {
            trinfo = new TransitInfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand command = conn.CreateCommand();
                // Table used by CmsLoginLogDAO; logintime is nvarchar(50), so the DateTime that
                // CmsLoginLogDAO.Ins passes is stored as text converted by the server, and text
                // ordering will not always match time ordering.
                command.CommandText = @"CREATE TABLE [cms_loginlog](
	                [id] [int] IDENTITY(1,1) NOT NULL,
	                [account] [nvarchar](500) NOT NULL,
	                [ip] [nvarchar](50) NOT NULL,
	                [state] [nvarchar](50) NULL,
	                [logintime] [nvarchar](50) NULL,
	                [A1] [nvarchar](50) NULL,
	                [A2] [nvarchar](50) NULL,
	                [A3] [nvarchar](50) NULL,)";
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed) { conn.Open(); }
                    // Executes the DDL; there is no result set to read.
                    command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // Logged under the method name CreateLoginLog, which lacks the "Table" wording
                    // of the other tags.
                    exlog.InsException("CmsInstallDAO.cs CreateLoginLog", ex.Message);
                    trinfo.StrException = "创建登录日志表异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 数据库 表
        /// </summary>
        public TransitInfo CreateTableCmsT1()
        {
            trinfo = new TransitInfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand command = conn.CreateCommand();
                // Unlike the channel, content, template and lock tables, this one declares id as
                // the primary key; A1 to A12 are twelve nvarchar(50) columns with no fixed meaning
                // in this code.
                command.CommandText = @"CREATE TABLE cms_t1([id] [int] IDENTITY (1,1) not null primary key, [A1] [nvarchar] (50) null,[A2] [nvarchar] (50) null,[A3] [nvarchar] (50) null,[A4] [nvarchar] (50) null,[A5] [nvarchar] (50) null,[A6] [nvarchar] (50) null, [A7] [nvarchar] (50) null,[A8] [nvarchar] (50) null,[A9] [nvarchar] (50) null, [A10] [nvarchar] (50) null,[A11] [nvarchar] (50) null,[A12] [nvarchar] (50) null) ";

                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed) { conn.Open(); }
                    // Failure from the server lands in the catch and becomes StrException on the
                    // returned trinfo.
                    command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CmsInstallDAO.cs CreateTableCmsT1", ex.Message);
                    // cms_t1 and cms_t2 share the same failure text, so only the logged tag tells
                    // them apart.
                    trinfo.StrException = "创建备用表异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 数据库 表
        /// </summary>
        public TransitInfo CreateTableCmsT2()
        {
            trinfo = new TransitInfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand command = conn.CreateCommand();
                // Same shape as cms_t1, twelve generic nvarchar(50) columns plus a primary-key
                // identity id.
                command.CommandText = @"CREATE TABLE cms_t2([id] [int] IDENTITY (1,1) not null primary key, [A1] [nvarchar] (50) null,[A2] [nvarchar] (50) null,[A3] [nvarchar] (50) null,[A4] [nvarchar] (50) null,[A5] [nvarchar] (50) null,[A6] [nvarchar] (50) null, [A7] [nvarchar] (50) null,[A8] [nvarchar] (50) null,[A9] [nvarchar] (50) null, [A10] [nvarchar] (50) null,[A11] [nvarchar] (50) null,[A12] [nvarchar] (50) null) ";

                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed) { conn.Open(); }
                    command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // The tag is what distinguishes this failure from cms_t1's identical
                    // StrException message.
                    exlog.InsException("CmsInstallDAO.cs CreateTableCmsT2", ex.Message);
                    trinfo.StrException = "创建备用表异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
    

        /// <summary>
        /// 软件试用申请表
        /// </summary>
        public TransitInfo CreateTableSofttrialapply()
        {
            trinfo = new TransitInfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand command = conn.CreateCommand();
                // Declares id as the primary key, like cms_t1 and cms_t2; every other column is
                // nullable, remarks is ntext, and the date fields are real datetime columns.
                command.CommandText = @"CREATE TABLE [cms_softtrialapply](
	                [id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
	                [type] [nvarchar](50) NULL,
	                [contact] [nvarchar](100) NULL,
	                [authorizationcode] [nvarchar](50) NULL,
	                [verifynum] [int] NULL,
	                [state] [nvarchar](50) NULL,
	                [applydate] [datetime] NULL,
	                [manager] [nvarchar](50) NULL,
	                [managerid] [nvarchar](50) NULL,
	                [managedate] [datetime] NULL,
	                [days] [int] NULL,
	                [trialadd] [nvarchar](250) NULL,
	                [trialpsd] [nvarchar](100) NULL,
	                [startdate] [datetime] NULL,
	                [enddate] [datetime] NULL,
	                [softname] [nvarchar](500) NULL,
	                [company] [nvarchar](200) NULL,
	                [contacts] [nvarchar](50) NULL,
	                [remarks] [ntext] NULL)";
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed) { conn.Open(); }
                    // Executes the DDL on the freshly opened connection.
                    command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // Logged with this method's tag before the fixed failure text is returned.
                    exlog.InsException("CmsInstallDAO.cs CreateTableSofttrialapply", ex.Message);
                    trinfo.StrException = "创建软件试用申请表异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
    }
}
