/*
 * Creates the survey module's tables in a SQL Server database, one table per public method, and
 * returns a TransitInfo that carries an error text when creation fails. Each method follows the
 * same path. It resets the shared trinfo field, builds a connection from
 * configstringDAO.DecryptLsString() and runs a single CREATE TABLE. On an exception it logs
 * through exlog and fills StrException. No statement declares foreign keys or checks whether its
 * table already exists, so the methods can run in any order, and calling one again after its table
 * exists takes the error path.
 */
using GARTATRO.DAL_SQL;
using GARTATRO.Model;
using System;
using System.Data.SqlClient;

namespace DC.DAL_SQL
{
    public class DcInstall
    {
        /// <summary>
        /// Holds the result of the most recent call. Every public method replaces it with a fresh
        /// TransitInfo before doing anything else.
        /// </summary>
        TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Shared logger. Each catch passes it a tag naming this file and the table step, plus the
        /// exception message.
        /// </summary>
        readonly LSExceptionDAO exlog = new LSExceptionDAO();
        /// <summary>
        /// Supplies the connection string. It is fetched anew on every call, so each table is
        /// created over its own connection.
        /// </summary>
        readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();

        /// <summary>
        /// 创建报修明细表
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableList()
        {
            // This reset matters because the catch block writes StrException onto this object.
            // Without it, a failed earlier call would leave its message on a later successful
            // result.
            trinfo = new TransitInfo();
            // The string is resolved and the connection built outside the try, so a failure in
            // DecryptLsString or in the SqlConnection constructor is not logged here and
            // propagates to the caller. The using block disposes the connection on every return
            // path, including the early return in the catch.
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // The id column is an identity starting at 1 with step 1 but declares no primary
                // key. dcid, projectid, rowid and itemid are stored as text, and A1 to A3 are
                // spare text columns of 50 characters.
                cmd.CommandText = @"CREATE TABLE dc_list ([id] [bigint] IDENTITY(1,1) NOT NULL,
	                [dcid] [nvarchar](50) NULL,
	                [projectid] [nvarchar](50) NOT NULL,
	                [rowid] [nvarchar](50) NULL,
	                [staffid] [nvarchar](50) NOT NULL,
	                [operationtime] [datetime] NOT NULL,
	                [itemid] [nvarchar](50) NOT NULL,
	                [itemcontent] [nvarchar](1000) NULL,
	                [A1] [nvarchar](50) NULL,
	                [A2] [nvarchar](50) NULL,
	                [A3] [nvarchar](50) NULL)";
                try
                {
                    // A newly built SqlConnection starts in the Closed state, so this opens it
                    // before the command runs.
                    if (conn.State == System.Data.ConnectionState.Closed) conn.Open();
                    // The row count that ExecuteNonQuery returns is discarded; success is judged
                    // only by the absence of an exception.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // Only the exception message is recorded, not the stack trace. If the logger
                    // itself throws, that exception leaves this method and StrException is not
                    // set.
                    exlog.InsException("dc_install.cs createTable_list", ex.Message);
                    // Callers detect failure through StrException. It holds a fixed message per
                    // table, while the database's own message goes only to the log.
                    trinfo.StrException = "创建报修明细表异常。";
                    return trinfo;
                }
                // On success the returned object is the fresh TransitInfo from the start of the
                // call, and this method has not set its StrException.
                return trinfo;
            }
        }

        /// <summary>
        /// 创建报修标题表
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableTitle()
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // The remarks column uses the text type, which has no length cap of its own.
                // datestart and dateend hold full date and time values and are both required.
                cmd.CommandText = @"CREATE TABLE dc_title ([id] [int] IDENTITY(1,1) NOT NULL,
	                [title] [nvarchar](50) NOT NULL,
	                [remarks] [text] NULL,
	                [datestart] [datetime] NOT NULL,
	                [dateend] [datetime] NOT NULL,
	                [state] [nvarchar](50) NULL,
	                [manager] [nvarchar](50) NULL,
	                [A1] [nvarchar](50) NULL,
	                [A2] [nvarchar](50) NULL,
	                [A3] [nvarchar](50) NULL) ";
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed) conn.Open();
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("dc_install.cs createTable_title", ex.Message);
                    trinfo.StrException = "创建标题表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }

        /// <summary>
        /// 创建每天运行时间
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableRunTime()
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // datestar and dateend are time(7) columns. They store only a time of day, for
                // example 08:00:00, with precision to 100 nanoseconds and no date part.
                cmd.CommandText = "CREATE TABLE [dc_runtime]([id] [int] IDENTITY(1,1) NOT NULL,[dcid] [nvarchar](50) NOT NULL,[datestar] [time](7) NULL,[dateend] [time](7) NULL,[A1] [nvarchar](50) NULL,[A2] [nvarchar](50) NULL,[A3] [nvarchar](50) NULL) ";
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed) conn.Open();
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("dc_install.cs dc_runtime", ex.Message);
                    trinfo.StrException = "创建每天运行时间表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }

        /// <summary>
        /// 创建问题表
        /// </summary>
        /// <returns></returns>
        public TransitInfo InsProject()
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // projectname allows up to 2000 characters and is the only required column besides
                // the identity id.
                cmd.CommandText = @"CREATE TABLE dc_project([id] [int] IDENTITY(1,1) NOT NULL,
	                [projectname] [nvarchar](2000) NOT NULL,
	                [A1] [nvarchar](50) NULL,
	                [A2] [nvarchar](50) NULL,
	                [A3] [nvarchar](50) NULL) ";
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed) conn.Open();
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("dc_install.cs ins_project", ex.Message);
                    trinfo.StrException = "创建问题表异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 创建调查问卷问题表
        /// </summary>
        /// <returns></returns>
        public TransitInfo InsDcProject()
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Here projectid is nvarchar(50), while dc_projectitems stores projectid as int,
                // so comparing the two columns involves SQL Server type conversion. columnorder is
                // the only nullable integer; necessary, repeat and columntype are required text
                // columns.
                cmd.CommandText = @"CREATE TABLE dc_dcproject([id] [int] IDENTITY(1,1) NOT NULL,
	                [dcid] [nvarchar](50) NOT NULL,
	                [projectid] [nvarchar](50) NOT NULL,
	                [columnname] [nvarchar](50) NOT NULL,
	                [columnorder] [int] NULL,
	                [necessary] [nvarchar](50) NOT NULL,
	                [repeat] [nvarchar](50) NOT NULL,
	                [columntype] [nvarchar](50) NOT NULL,
	                [remarks] [text] NULL,
	                [A1] [nvarchar](50) NULL,
	                [A2] [nvarchar](50) NULL,
	                [A3] [nvarchar](50) NULL) ";
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed) conn.Open();
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // This tag and message are the same as in InsProject, so a log entry or
                    // StrException value alone does not tell which of the two tables failed.
                    exlog.InsException("dc_install.cs ins_project", ex.Message);
                    trinfo.StrException = "创建问题表异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 创建问题与选项对应表
        /// </summary>
        /// <returns></returns>
        public TransitInfo InsProjectItems()
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // projectid, dimensional and itemid are all nullable, so a row can be inserted
                // with any of them missing.
                cmd.CommandText = @"CREATE TABLE dc_projectitems ([id] [int] IDENTITY(1,1) NOT NULL,
	                [projectid] [int] NULL,
	                [dimensional] [nvarchar](50) NULL,
	                [itemid] [nvarchar](50) NULL,
	                [A1] [nvarchar](50) NULL,
	                [A2] [nvarchar](50) NULL,
	                [A3] [nvarchar](50) NULL) ";
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed) conn.Open();
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("dc_install.cs ins_projectitems", ex.Message);
                    trinfo.StrException = "创建问题与选项对应表异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 创建选项表
        /// </summary>
        /// <returns></returns>
        public TransitInfo InsItems()
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = @"CREATE TABLE dc_items ([id] [int] IDENTITY(1,1) NOT NULL,
	                [itemcontent] [nvarchar](2000) NULL,
	                [A1] [nvarchar](50) NULL,
	                [A2] [nvarchar](50) NULL,
	                [A3] [nvarchar](50) NULL) ";
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed) conn.Open();
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("dc_install.cs ins_items", ex.Message);
                    trinfo.StrException = "创建选项表异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 创建备用表
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableDcT1()
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Unlike most tables here, the identity id is declared as primary key. The table
                // also has twelve spare nullable text columns, A1 to A12, of 50 characters each.
                cmd.CommandText = @"CREATE TABLE dc_t1([id] [int] IDENTITY (1,1) not null primary key, [A1] [nvarchar] (50) null,[A2] [nvarchar] (50) null,[A3] [nvarchar] (50) null,[A4] [nvarchar] (50) null,[A5] [nvarchar] (50) null,[A6] [nvarchar] (50) null, [A7] [nvarchar] (50) null,[A8] [nvarchar] (50) null,[A9] [nvarchar] (50) null, [A10] [nvarchar] (50) null,[A11] [nvarchar] (50) null,[A12] [nvarchar] (50) null) ";
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed) conn.Open();
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("dc_install.cs createTable_dcT1", ex.Message);
                    trinfo.StrException = "创建备用表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }

        /// <summary>
        /// 创建备用表
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableDcT2()
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Same column layout as dc_t1 under a different table name. Each is created in its
                // own call, so either can fail without affecting the other.
                cmd.CommandText = @"CREATE TABLE dc_t2([id] [int] IDENTITY (1,1) not null primary key, [A1] [nvarchar] (50) null,[A2] [nvarchar] (50) null,[A3] [nvarchar] (50) null,[A4] [nvarchar] (50) null,[A5] [nvarchar] (50) null,[A6] [nvarchar] (50) null, [A7] [nvarchar] (50) null,[A8] [nvarchar] (50) null,[A9] [nvarchar] (50) null, [A10] [nvarchar] (50) null,[A11] [nvarchar] (50) null,[A12] [nvarchar] (50) null) ";
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed) conn.Open();
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("dc_install.cs createTable_dcT2", ex.Message);
                    trinfo.StrException = "创建备用表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }

        /// <summary>
        /// 创建问卷范围表
        /// </summary>
        /// <returns></returns>
        public TransitInfo InsRange()
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Pairs a dcid with a range value, both required text of up to 50 characters. No
                // unique constraint exists, so duplicate dcid and range rows are accepted.
                cmd.CommandText = @"CREATE TABLE dc_range ([id] [int] IDENTITY(1,1) NOT NULL,[dcid] [nvarchar] (50) NOT NULL,[range] [nvarchar] (50) NOT NULL,[A1] [nvarchar] (50) NULL,[A2] [nvarchar] (50) NULL,[A3] [nvarchar] (50) NULL) ";
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed) conn.Open();
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("dc_install.cs ins_range", ex.Message);
                    trinfo.StrException = "创建问卷范围表异常。";
                    return trinfo;
                }
            }
            // This line is reached only when no exception was caught, because the catch returns
            // early. The connection has already been disposed by this point.
            return trinfo;
        }
    }
}
