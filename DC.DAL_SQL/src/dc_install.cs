/*
 * Creates the SQL Server tables this part of the program needs, one public method per table, with
 * no rows inserted. Every method follows the same path: it resets the shared trinfo field to a
 * fresh result object, builds a connection from the decrypted "lsstring" connection string, runs
 * one CREATE TABLE statement and returns the result object. A failure inside the try block is
 * logged through exlog and reported by setting strException, so callers must check that property
 * rather than catch exceptions. None of the statements declares a foreign key, so the methods can
 * be called in any order.
 */
using System;
using System.Data.SqlClient;
using System.Configuration;
using System.Data;

namespace DC.DAL_SQL
{
    /// <summary>
    /// Each method opens and disposes its own connection, so the instance holds no open database
    /// resources between calls; only the three fields below persist.
    /// </summary>
    public class dc_install
    {
         /// <summary>
         /// Holds the result of the most recent call; every method replaces it before doing any
         /// work, so the returned object stays reachable through this field until the next call
         /// overwrites it.
         /// </summary>
         private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
         /// <summary>
         /// Receives a location tag and the exception message whenever a CREATE TABLE statement or
         /// connection open fails.
         /// </summary>
         private GARTATRO.DAL_SQL.ls_exception exlog = new GARTATRO.DAL_SQL.ls_exception();
        /// <summary>
        /// Turns the stored, encrypted "lsstring" connection string into the one handed to
        /// SqlConnection.
        /// </summary>
        private GARTATRO.DAL_SQL.ls_configstring configstringDAO = new GARTATRO.DAL_SQL.ls_configstring();
        /// <summary>
        /// Creates dc_list; its id is a bigint identity, unlike the int identities of the other
        /// tables.
        /// </summary>
        public GARTATRO.Model.transitinfo createTable_list()
        {
            // A fresh object per call, so an error text from an earlier failed call cannot leak
            // into this call's result.
            trinfo = new GARTATRO.Model.transitinfo();
            // If the "lsstring" entry is missing, the ConnectionStrings indexer returns null and
            // the property access throws here, outside the try block, so that exception reaches
            // the caller without being logged; the same holds for an exception from Decryplssting.
            using (SqlConnection conn = new
                       SqlConnection(this.configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Issued exactly as written, with no IF NOT EXISTS guard: running it against a
                // database where dc_list already exists makes SQL Server raise an error, which
                // lands in the catch block below.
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
                    // A newly constructed connection is always Closed, so in practice this check
                    // always opens it; opening inside the try block means a failed open is logged
                    // like a failed statement.
                    if (conn.State == System.Data.ConnectionState.Closed) { conn.Open(); }

                    // The row count returned by ExecuteNonQuery is ignored because a DDL statement
                    // affects no rows.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // Only ex.Message is logged, so the stack trace and inner exceptions are not
                    // recorded.
                    this.exlog.insexception("dc_install.cs createTable_list", ex.Message);
                    trinfo.strException = "创建报修明细表异常。";
                    return trinfo;
                }
                // On success strException is left at whatever default the transitinfo constructor
                // gives it.
                return trinfo;
            }

        }

        public GARTATRO.Model.transitinfo createTable_title()
        {
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection conn = new
                       SqlConnection(this.configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Creates dc_title; remarks uses the text type, and both datestart and dateend are
                // required.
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
                    if (conn.State == System.Data.ConnectionState.Closed) { conn.Open(); }

                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    this.exlog.insexception("dc_install.cs createTable_title", ex.Message);
                    trinfo.strException = "创建标题表异常。";
                    return trinfo;
                }
                return trinfo;
            }

        }

        public GARTATRO.Model.transitinfo createTable_runtime()
        {
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection conn = new
                       SqlConnection(this.configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Creates dc_runtime with time(7) columns, which store a time of day only, with no
                // date part; note the start column is spelled datestar.
                cmd.CommandText = @"CREATE TABLE [dc_runtime]([id] [int] IDENTITY(1,1) NOT NULL,[dcid] [nvarchar](50) NOT NULL,[datestar] [time](7) NULL,[dateend] [time](7) NULL,[A1] [nvarchar](50) NULL,[A2] [nvarchar](50) NULL,[A3] [nvarchar](50) NULL) ";
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed) { conn.Open(); }

                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // The location tag here is the table name rather than the method name, so
                    // search the log for "dc_runtime" when tracing this method.
                    this.exlog.insexception("dc_install.cs dc_runtime", ex.Message);
                    trinfo.strException = "创建每天运行时间表异常。";
                    return trinfo;
                }
                return trinfo;
            }

        }

        public GARTATRO.Model.transitinfo ins_project()
        {
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection conn = new
                       SqlConnection(this.configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Creates dc_project, whose only required data column is projectname, allowed up
                // to 2000 characters.
                cmd.CommandText = @"CREATE TABLE dc_project([id] [int] IDENTITY(1,1) NOT NULL,
	                [projectname] [nvarchar](2000) NOT NULL,
	                [A1] [nvarchar](50) NULL,
	                [A2] [nvarchar](50) NULL,
	                [A3] [nvarchar](50) NULL) ";
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed) { conn.Open(); }

                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    this.exlog.insexception("dc_install.cs ins_project", ex.Message);
                    trinfo.strException = "创建问题表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }

        public GARTATRO.Model.transitinfo ins_dcproject()
        {
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection conn = new
                       SqlConnection(this.configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Creates dc_dcproject; necessary, repeat and columntype are declared as
                // nvarchar(50) text columns, and columnorder is the only nullable int.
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
                    if (conn.State == System.Data.ConnectionState.Closed) { conn.Open(); }

                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // This method logs the tag "dc_install.cs ins_project" and the same error text
                    // as ins_project, so a logged failure under that tag may have come from either
                    // method.
                    this.exlog.insexception("dc_install.cs ins_project", ex.Message);
                    trinfo.strException = "创建问题表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }

        public GARTATRO.Model.transitinfo ins_projectitems()
        {
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection conn = new
                       SqlConnection(this.configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Creates dc_projectitems; projectid here is an int column, while dc_list and
                // dc_dcproject store projectid as nvarchar(50).
                cmd.CommandText = @"CREATE TABLE dc_projectitems ([id] [int] IDENTITY(1,1) NOT NULL,
	                [projectid] [int] NULL,
	                [dimensional] [nvarchar](50) NULL,
	                [itemid] [nvarchar](50) NULL,
	                [A1] [nvarchar](50) NULL,
	                [A2] [nvarchar](50) NULL,
	                [A3] [nvarchar](50) NULL) ";
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed) { conn.Open(); }

                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    this.exlog.insexception("dc_install.cs ins_projectitems", ex.Message);
                    trinfo.strException = "创建问题与选项对应表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }

        public GARTATRO.Model.transitinfo ins_items()
        {
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection conn = new
                       SqlConnection(this.configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Creates dc_items with a single data column, itemcontent, nullable and up to 2000
                // characters.
                cmd.CommandText = @"CREATE TABLE dc_items ([id] [int] IDENTITY(1,1) NOT NULL,
	                [itemcontent] [nvarchar](2000) NULL,
	                [A1] [nvarchar](50) NULL,
	                [A2] [nvarchar](50) NULL,
	                [A3] [nvarchar](50) NULL) ";
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed) { conn.Open(); }

                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    this.exlog.insexception("dc_install.cs ins_items", ex.Message);
                    trinfo.strException = "创建选项表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }

        public GARTATRO.Model.transitinfo createTable_dcT1()
        {
            trinfo = new GARTATRO.Model.transitinfo();

            using (SqlConnection conn = new
                       SqlConnection(this.configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Creates dc_t1 with twelve nullable nvarchar(50) columns A1 to A12; unlike the
                // tables above, its id is declared as the primary key.
                cmd.CommandText = @"CREATE TABLE dc_t1([id] [int] IDENTITY (1,1) not null primary key, [A1] [nvarchar] (50) null,[A2] [nvarchar] (50) null,[A3] [nvarchar] (50) null,[A4] [nvarchar] (50) null,[A5] [nvarchar] (50) null,[A6] [nvarchar] (50) null, [A7] [nvarchar] (50) null,[A8] [nvarchar] (50) null,[A9] [nvarchar] (50) null, [A10] [nvarchar] (50) null,[A11] [nvarchar] (50) null,[A12] [nvarchar] (50) null) ";
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed) { conn.Open(); }

                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // The tag begins with "ls_install.cs", not this file's name, so log searches
                    // by file name must use that prefix for this method.
                    this.exlog.insexception("ls_install.cs createTable_dcT1", ex.Message);
                    trinfo.strException = "创建备用表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }

        public GARTATRO.Model.transitinfo createTable_dcT2()
        {
            trinfo = new GARTATRO.Model.transitinfo();

            using (SqlConnection conn = new
                       SqlConnection(this.configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Same layout as dc_t1, including the primary key on id, but under the table name
                // dc_t2.
                cmd.CommandText = @"CREATE TABLE dc_t2([id] [int] IDENTITY (1,1) not null primary key, [A1] [nvarchar] (50) null,[A2] [nvarchar] (50) null,[A3] [nvarchar] (50) null,[A4] [nvarchar] (50) null,[A5] [nvarchar] (50) null,[A6] [nvarchar] (50) null, [A7] [nvarchar] (50) null,[A8] [nvarchar] (50) null,[A9] [nvarchar] (50) null, [A10] [nvarchar] (50) null,[A11] [nvarchar] (50) null,[A12] [nvarchar] (50) null) ";
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed) { conn.Open(); }

                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // Shares the "ls_install.cs" tag prefix and the error text with
                    // createTable_dcT1; only the method part of the tag tells the two apart in the
                    // log.
                    this.exlog.insexception("ls_install.cs createTable_dcT2", ex.Message);
                    trinfo.strException = "创建备用表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }

        public GARTATRO.Model.transitinfo ins_range()
        {
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection conn = new
                       SqlConnection(this.configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Creates dc_range, in which both dcid and range are required nvarchar(50)
                // columns.
                cmd.CommandText = @"CREATE TABLE dc_range ([id] [int] IDENTITY(1,1) NOT NULL,[dcid] [nvarchar] (50) NOT NULL,[range] [nvarchar] (50) NOT NULL,[A1] [nvarchar] (50) NULL,[A2] [nvarchar] (50) NULL,[A3] [nvarchar] (50) NULL) ";
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed) { conn.Open(); }

                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    this.exlog.insexception("dc_install.cs ins_range", ex.Message);
                    trinfo.strException = "创建问卷范围表异常。";
                    return trinfo;
                }
                // As in every method here, this returns the trinfo field, the same object that a
                // later call will replace.
                return trinfo;
            }
        }

    }
}
