/*
 * Creates SQL Server tables in one step per table: application, categories, department, operation,
 * place and worker, plus two spare tables ys_t1 and ys_t2. The department, operation, place and
 * worker tables are the ones the other DAOs here read and write. Each Create method is
 * independent: it opens its own connection from configstringDAO.DecryptLsString(), runs a single
 * CREATE TABLE and returns a TransitInfo. Success returns that TransitInfo as newly constructed.
 * An execution failure, such as a table that already exists, is logged through exlog and signalled
 * only by setting StrException. No method checks for an existing table or depends on another
 * having run.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;

namespace YS.DAL_SQL
{
    public class YsInstallDAO
    {
        /// <summary>
        /// Replaced at the top of every Create method, so a message left by an earlier failed call
        /// is not returned by a later one.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();

        /// <summary>
        /// 安装ys_申请表
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableApplication()
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand CreateTbl = conn.CreateCommand();
                // Defines 21 columns. Only folder, remarks, place, evaluate and A1–A3 accept NULL,
                // so an insert must supply every other field. id is an IDENTITY(1,1) counter, but
                // no primary key is declared. categories is nchar(10), so stored values are padded
                // with spaces to ten characters.
                CreateTbl.CommandText = "CREATE TABLE [ys_application] " +
                                         "([id] [int] IDENTITY(1,1) NOT NULL," +
                                         "[applicationtime] [datetime] NOT NULL," +
                                         "[staffid] [nvarchar](50) NOT NULL," +
                                         "[staffname] [nvarchar](50) NOT NULL," +
                                         "[department] [nvarchar](50) NOT NULL," +
                                         "[categories] [nchar](10) NOT NULL," +
                                         "[name] [nvarchar](100) NOT NULL," +
                                         "[pagetype] [nvarchar](50) NOT NULL," +
                                         "[pagedouble] [nvarchar](50) NOT NULL," +
                                         "[eachnumber] [int] NOT NULL," +
                                         "[copyiesnumber] [int] NOT NULL," +
                                         "[pagenumber] [int] NOT NULL," +
                                         "[folder] [nvarchar](50) NULL," +
                                         "[filename] [nvarchar](100) NOT NULL," +
                                         "[remarks] [nvarchar](100) NULL," +
                                         "[state] [nvarchar](50) NOT NULL," +
                                         "[place] [nvarchar](50) NULL," +
                                         "[evaluate] [int] NULL," +
                                         "[A1] [nvarchar](50) NULL," +
                                         "[A2] [nvarchar](50) NULL," +
                                         "[A3] [nvarchar](50) NULL) ";

                // Only opening and executing are inside the try. An exception from DecryptLsString
                // or the SqlConnection constructor above reaches the caller instead of being
                // logged.
                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    // The returned count is ignored. For a DDL statement SqlClient reports -1
                    // rather than a row count, so success is known only by the absence of an
                    // exception.
                    CreateTbl.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // A second run of this method fails here because CREATE TABLE rejects an
                    // existing table name. The error is logged and the call still returns
                    // normally.
                    exlog.InsException("ys_install.cs createTable_application", ex.Message);
                    trinfo.StrException = "创建申请表异常。";
                    return trinfo;
                }

                // Reached only on success, returning the TransitInfo with nothing set on it.
                return trinfo;
            }//using
        }

        /// <summary>
        /// 安装ys_类别表
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableCategories()
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand CreateTbl = conn.CreateCommand();
                // A lookup table with one required categories name of up to 50 characters and
                // three optional spare columns, keyed only by an IDENTITY id without a declared
                // primary key.
                CreateTbl.CommandText = "CREATE TABLE [ys_categories] " +
                                        "([id] [int] IDENTITY(1,1) NOT NULL," +
                                        "[categories] [nvarchar](50) NOT NULL," +
                                        "[A1] [nvarchar](50) NULL," +
                                        "[A2] [nvarchar](50) NULL," +
                                        "[A3] [nvarchar](50) NULL) ";

                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    CreateTbl.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("ys_install.cs createTable_categories", ex.Message);
                    trinfo.StrException = "创建类别表异常。";
                    return trinfo;
                }

                return trinfo;
            }//using
        }

        /// <summary>
        /// 安装ys_机构表
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableDepartment()
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand CreateTbl = conn.CreateCommand();
                // Its department, checkerid and checkername columns match the three values
                // YsDepartmentDAO.InsDepartment inserts. Spacing such as [checkername][nvarchar]
                // is accepted because bracketed identifiers delimit themselves.
                CreateTbl.CommandText = "CREATE TABLE [ys_department]" +
                                        "([id] [int] IDENTITY(1,1) NOT NULL," +
                                        "[department] [nvarchar](50) NOT NULL," +
                                        "[checkerid] [nvarchar](50) NOT NULL," +
                                        "    [checkername][nvarchar](50) NOT NULL," +
                                        "[A1] [nvarchar] (50) NULL," +
                                        "[A2] [nvarchar] (50) NULL," +
                                        "[A3] [nvarchar] (50) NULL) ";

                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    CreateTbl.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("ys_install.cs createTable_department", ex.Message);
                    // On failure only StrException is set and the method returns early. The same
                    // pattern holds in each Create method.
                    trinfo.StrException = "创建所属机构表空表异常。";
                    return trinfo;
                }

                return trinfo;
            }//using
        }

        /// <summary>
        /// 安装ys_操作表
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableOperation()
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand CreateTbl = conn.CreateCommand();
                // appid is int here while YsOperationDAO binds it from a string, so SQL Server
                // converts it and rejects non-numeric text. operationtime is nullable in the
                // schema, although YsOperationDAO.InsOperation always passes a DateTime.
                CreateTbl.CommandText = "CREATE TABLE [ys_operation] " +
                                        "([id] [int] IDENTITY(1,1) NOT NULL," +
                                        "[appid] [int] NOT NULL," +
                                        "[staffid] [nvarchar](50) NOT NULL," +
                                        "[staffname] [nvarchar](50) NOT NULL," +
                                        "    [operation][nvarchar](50) NOT NULL," +
                                        "[remarks] [nvarchar] (100) NULL," +
                                        "[operationtime] [datetime] NULL," +
                                        "[A1] [nvarchar] (50) NULL," +
                                        "[A2] [nvarchar] (50) NULL," +
                                        "[A3] [nvarchar] (50) NULL) ";

                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    CreateTbl.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("ys_install.cs createTable_operation", ex.Message);
                    trinfo.StrException = "创建操作表异常。";
                    return trinfo;
                }

                return trinfo;
            }//using
        }

        /// <summary>
        /// 安装ys_存放位置表 
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTablePlace()
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand CreateTbl = conn.CreateCommand();
                // Holds the names managed by YSPlaceDAO. With no unique constraint on place,
                // repeated names are accepted.
                CreateTbl.CommandText = "CREATE TABLE [ys_place] " +
                                        "([id] [int] IDENTITY(1,1) NOT NULL," +
                                        "[place] [nvarchar](50) NOT NULL," +
                                        "[A1] [nvarchar](50) NULL," +
                                        "[A2] [nvarchar](50) NULL," +
                                        "[A3] [nvarchar](50) NULL) ";

                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    CreateTbl.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("ys_install.cs createTable_place", ex.Message);
                    trinfo.StrException = "创建存放位置表异常。";
                    return trinfo;
                }

                return trinfo;
            }//using
        }

        /// <summary>
        /// 安装ys_入库人员表 
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableWorker()
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand CreateTbl = conn.CreateCommand();
                // workerid is nvarchar(50), so ids sort as text when YSWorkerDAO orders by it. The
                // tab character in one fragment is ordinary whitespace to the SQL parser.
                CreateTbl.CommandText = "CREATE TABLE [ys_worker] " +
                                        "([id] [int] IDENTITY(1,1) NOT NULL," +
                                        "[workerid] [nvarchar](50) NOT NULL," +
                                        "[workername] [nvarchar](50) NOT NULL," +
                                        "\t[A1] [nvarchar](50) NULL," +
                                        "[A2] [nvarchar](50) NULL," +
                                        "[A3] [nvarchar](50) NULL) ";

                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    CreateTbl.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("ys_install.cs createTable_worker", ex.Message);
                    trinfo.StrException = "创建工人表异常。";
                    return trinfo;
                }

                return trinfo;
            }//using
        }

        /// <summary>
        /// 自定义表1
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableYsT1()
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand CreateTbl = conn.CreateCommand();
                // Unlike the tables above, the two spare tables declare id as the primary key. All
                // twelve data columns are optional nvarchar(50).
                CreateTbl.CommandText = "CREATE TABLE ys_t1" +
                                        "([id] [int] IDENTITY (1,1) not null primary key, " +
                                        "[A1] [nvarchar] (50) null," +
                                        "[A2] [nvarchar] (50) null," +
                                        "[A3] [nvarchar] (50) null," +
                                        "[A4] [nvarchar] (50) null," +
                                        "[A5] [nvarchar] (50) null," +
                                        "[A6] [nvarchar] (50) null, " +
                                        "[A7] [nvarchar] (50) null," +
                                        "[A8] [nvarchar] (50) null," +
                                        "[A9] [nvarchar] (50) null, " +
                                        "[A10] [nvarchar] (50) null," +
                                        "[A11] [nvarchar] (50) null," +
                                        "[A12] [nvarchar] (50) null) ";

                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    CreateTbl.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("ys_install.cs createTable_ysT1", ex.Message);
                    // ys_t1 and ys_t2 share this message, so only the log tag tells which creation
                    // failed.
                    trinfo.StrException = "创建备用表异常。";
                    return trinfo;
                }

                return trinfo;
            }//using
        }

        /// <summary>
        /// 自定义表2
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableYsT2()
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand CreateTbl = conn.CreateCommand();
                // Same layout as ys_t1. The two differ only in table name and log tag.
                CreateTbl.CommandText = "CREATE TABLE ys_t2" +
                                        "([id] [int] IDENTITY (1,1) not null primary key, " +
                                        "[A1] [nvarchar] (50) null," +
                                        "[A2] [nvarchar] (50) null," +
                                        "[A3] [nvarchar] (50) null," +
                                        "[A4] [nvarchar] (50) null," +
                                        "[A5] [nvarchar] (50) null," +
                                        "[A6] [nvarchar] (50) null, " +
                                        "[A7] [nvarchar] (50) null," +
                                        "[A8] [nvarchar] (50) null," +
                                        "[A9] [nvarchar] (50) null, " +
                                        "[A10] [nvarchar] (50) null," +
                                        "[A11] [nvarchar] (50) null," +
                                        "[A12] [nvarchar] (50) null) ";

                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    CreateTbl.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("ys_install.cs createTable_ysT2", ex.Message);
                    trinfo.StrException = "创建备用表异常。";
                    return trinfo;
                }

                return trinfo;
            }//using
        }


    }//cls
}//ns
