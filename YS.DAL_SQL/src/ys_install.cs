/*
 * Creates the tables used by the ys_ data access classes, with one CREATE TABLE statement per
 * method. Each method connects in the same way as the DAOs, through the "lsstring" connection
 * string passed through configstringDAO.Decryplssting. It executes its DDL and returns a fresh
 * transitinfo whose strException is set only when the statement throws. The methods declare no
 * foreign keys and share no state other than the reassigned trinfo field, so they can run in any
 * order. Calling one a second time fails because its table already exists, and that failure is
 * reported like any other. Every table has an IDENTITY(1,1) id and nullable nvarchar(50) columns
 * A1 to A3.
 */
using System;
using System.Data.SqlClient;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace YS.DAL_SQL
{
    public class ys_install
    {
        /// <summary>
        /// trinfo is replaced at the start of every method, so the object each call returns belongs
        /// to that call alone.
        /// </summary>
        transitinfo trinfo = new transitinfo();
        ls_exception exlog = new ls_exception();
        ls_configstring configstringDAO = new ls_configstring();

        /// <summary>
        /// 创建申请表
        /// </summary>
        public transitinfo createTable_application()
        {
            trinfo = new transitinfo();
            using (SqlConnection dbconn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand mycmd = dbconn.CreateCommand();
                // Only folder, remarks, place, evaluate and A1 to A3 accept NULL, so an insert
                // into ys_application must supply every other column except id. The categories
                // column is nchar(10), which is fixed length: a 3-character value comes back as
                // those 3 characters followed by 7 spaces, and a value longer than 10 characters
                // makes the insert fail.
                mycmd.CommandText = "CREATE TABLE [ys_application] ([id] [int] IDENTITY(1,1) NOT NULL,"
                    + "[applicationtime] [datetime] NOT NULL,[staffid] [nvarchar](50) NOT NULL,"
                    + "[staffname] [nvarchar](50) NOT NULL,[department] [nvarchar](50) NOT NULL,"
                    + "[categories] [nchar](10) NOT NULL,[name] [nvarchar](100) NOT NULL,"
                    + "[pagetype] [nvarchar](50) NOT NULL,"
                    + "[pagedouble] [nvarchar](50) NOT NULL,"
                    + "[eachnumber] [int] NOT NULL,"
                    + "[copyiesnumber] [int] NOT NULL,"
                    + "[pagenumber] [int] NOT NULL,"
                    + "[folder] [nvarchar](50) NULL,"
                    + "[filename] [nvarchar](100) NOT NULL,"
                    + "[remarks] [nvarchar](100) NULL,"
                    + "[state] [nvarchar](50) NOT NULL,"
                    + "[place] [nvarchar](50) NULL,"
                    + "[evaluate] [int] NULL,"
                    + "[A1] [nvarchar](50) NULL,[A2] [nvarchar](50) NULL,[A3] [nvarchar](50) NULL) ";
                try
                {
                    if (dbconn.State == System.Data.ConnectionState.Closed)
                    { dbconn.Open(); }
                    // For a CREATE TABLE, ExecuteNonQuery returns -1 rather than a row count, so
                    // the result is not kept; success is shown only by strException being left
                    // unset.
                    mycmd.ExecuteNonQuery();
                    return trinfo;
                }
                catch (Exception ex)
                {
                    // An existing table, missing permissions and a failed connection all arrive
                    // here with the same message; only the ex.Message passed to exlog tells them
                    // apart.
                    exlog.insexception("ys_install.cs createTable_application", ex.Message);
                    trinfo.strException = "创建申请表异常。";
                    return trinfo;
                }
            }
        }
        /// <summary>
        /// 创建类别表
        /// </summary>
        public transitinfo createTable_categories()
        {
            trinfo = new transitinfo();
            using (SqlConnection dbconn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand mycmd = dbconn.CreateCommand();
                // ys_categories stores categories as nvarchar(50), wider than the nchar(10)
                // categories column in ys_application; for example, a 12-character category fits
                // here but is rejected there.
                mycmd.CommandText = "CREATE TABLE [ys_categories] ([id] [int] IDENTITY(1,1) NOT NULL,[categories] [nvarchar](50) NOT NULL,[A1] [nvarchar](50) NULL,[A2] [nvarchar](50) NULL,[A3] [nvarchar](50) NULL) ";
                try
                {
                    if (dbconn.State == System.Data.ConnectionState.Closed)
                    { dbconn.Open(); }
                    mycmd.ExecuteNonQuery();
                    return trinfo;
                }
                catch (Exception ex)
                {
                    exlog.insexception("ys_install.cs createTable_categories", ex.Message);
                    trinfo.strException = "创建类别表异常。";
                    return trinfo;
                }
            }
        }
        /// <summary>
        /// 创建机构表
        /// </summary>
        public transitinfo createTable_department()
        {
            trinfo = new transitinfo();
            using (SqlConnection dbconn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand mycmd = dbconn.CreateCommand();
                // The columns match what ys_departmentDAO.insdepartment writes, and department,
                // checkerid and checkername are all NOT NULL. No unique constraint is declared, so
                // repeated names are accepted. The missing space in "[checkername][nvarchar]"
                // still parses, because the brackets delimit the name.
                mycmd.CommandText = "CREATE TABLE [ys_department]("
                    + "[id] [int] IDENTITY(1,1) NOT NULL,"
                    + "[department] [nvarchar](50) NOT NULL,"
                    + "[checkerid] [nvarchar](50) NOT NULL,"
                    + "    [checkername][nvarchar](50) NOT NULL,"
                    + "[A1] [nvarchar] (50) NULL,"
                    + "[A2] [nvarchar] (50) NULL,"
                    + "[A3] [nvarchar] (50) NULL) ";
                try
                {
                    if (dbconn.State == System.Data.ConnectionState.Closed)
                    { dbconn.Open(); }
                    mycmd.ExecuteNonQuery();
                    return trinfo;
                }
                catch (Exception ex)
                {
                    exlog.insexception("ys_install.cs createTable_department", ex.Message);
                    trinfo.strException = "创建所属机构表空表异常。";
                    return trinfo;
                }
            }
        }
        /// <summary>
        /// 创建操作表
        /// </summary>
        public transitinfo createTable_operation()
        {
            trinfo = new transitinfo();
            using (SqlConnection dbconn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand mycmd = dbconn.CreateCommand();
                // ys_operation backs ys_operationDAO. appid is int, so the string appid passed by
                // insoperation must convert to a number. remarks allows NULL up to 100 characters,
                // and operationtime allows NULL even though insoperation always supplies it.
                mycmd.CommandText = "CREATE TABLE [ys_operation] ([id] [int] IDENTITY(1,1) NOT NULL,[appid] [int] NOT NULL,[staffid] [nvarchar](50) NOT NULL,"
                    + "[staffname] [nvarchar](50) NOT NULL,    [operation][nvarchar](50) NOT NULL,[remarks] [nvarchar] (100) NULL,"
                    + "[operationtime] [datetime] NULL,"
                    + "[A1] [nvarchar] (50) NULL,"
                    + "[A2] [nvarchar] (50) NULL,"
                    + "[A3] [nvarchar] (50) NULL) ";
                try
                {
                    if (dbconn.State == System.Data.ConnectionState.Closed)
                    { dbconn.Open(); }
                    mycmd.ExecuteNonQuery();
                    return trinfo;
                }
                catch (Exception ex)
                {
                    exlog.insexception("ys_install.cs createTable_operation", ex.Message);
                    trinfo.strException = "创建操作表异常。";
                    return trinfo;
                }
            }
        }
        /// <summary>
        /// 创建地点表
        /// </summary>
        public transitinfo createTable_place()
        {
            trinfo = new transitinfo();
            using (SqlConnection dbconn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand mycmd = dbconn.CreateCommand();
                // ys_place has a single required place column of nvarchar(50), which ys_placeDAO
                // inserts, sorts and deletes by.
                mycmd.CommandText = "CREATE TABLE [ys_place] ([id] [int] IDENTITY(1,1) NOT NULL,"
                    + "[place] [nvarchar](50) NOT NULL,[A1] [nvarchar](50) NULL,[A2] [nvarchar](50) NULL,[A3] [nvarchar](50) NULL) ";
                try
                {
                    if (dbconn.State == System.Data.ConnectionState.Closed)
                    { dbconn.Open(); }
                    // As in the other methods, a table that already exists makes this throw, and
                    // the call ends in the catch block.
                    mycmd.ExecuteNonQuery();
                    return trinfo;
                }
                catch (Exception ex)
                {
                    exlog.insexception("ys_install.cs createTable_place", ex.Message);
                    trinfo.strException = "创建存放位置表异常。";
                    return trinfo;
                }
            }
        }
        /// <summary>
        /// 创建印刷人员表
        /// </summary>
        public transitinfo createTable_worker()
        {
            trinfo = new transitinfo();
            using (SqlConnection dbconn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand mycmd = dbconn.CreateCommand();
                // workerid and workername are both required nvarchar(50). The tab character inside
                // the text is whitespace to SQL Server and does not change the table.
                mycmd.CommandText = "CREATE TABLE [ys_worker] ([id] [int] IDENTITY(1,1) NOT NULL,[workerid] [nvarchar](50) NOT NULL,"
                    + "[workername] [nvarchar](50) NOT NULL,"
                    + "\t[A1] [nvarchar](50) NULL,[A2] [nvarchar](50) NULL,[A3] [nvarchar](50) NULL) ";
                try
                {
                    if (dbconn.State == System.Data.ConnectionState.Closed)
                    { dbconn.Open(); }
                    mycmd.ExecuteNonQuery();
                    return trinfo;
                }
                catch (Exception ex)
                {
                    exlog.insexception("ys_install.cs createTable_worker", ex.Message);
                    trinfo.strException = "创建工人表异常。";
                    return trinfo;
                }
            }
        }
        /// <summary>
        /// 空白表1
        /// </summary>
        public transitinfo createTable_ysT1()
        {
            trinfo = new transitinfo();
            using (SqlConnection dbconn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand mycmd = dbconn.CreateCommand();
                // Unlike the other tables, ys_t1 declares id as primary key and has twelve
                // nullable nvarchar(50) columns, A1 to A12.
                mycmd.CommandText = "CREATE TABLE ys_t1("
                    + "[id] [int] IDENTITY (1,1) not null primary key,"
                    + " [A1] [nvarchar] (50) null,"
                    + "[A2] [nvarchar] (50) null,"
                    + "[A3] [nvarchar] (50) null,"
                    + "[A4] [nvarchar] (50) null,"
                    + "[A5] [nvarchar] (50) null,"
                    + "[A6] [nvarchar] (50) null, "
                    + "[A7] [nvarchar] (50) null,"
                    + "[A8] [nvarchar] (50) null,"
                    + "[A9] [nvarchar] (50) null, "
                    + "[A10] [nvarchar] (50) null,"
                    + "[A11] [nvarchar] (50) null,"
                    + "[A12] [nvarchar] (50) null) ";
                try
                {
                    if (dbconn.State == System.Data.ConnectionState.Closed)
                    { dbconn.Open(); }
                    mycmd.ExecuteNonQuery();
                    return trinfo;
                }
                catch (Exception ex)
                {
                    // The message text is the same for both ys_t tables; only the label passed to
                    // exlog distinguishes a failure here from one in createTable_ysT2.
                    exlog.insexception("ys_install.cs createTable_ysT1", ex.Message);
                    trinfo.strException = "创建备用表异常。";
                    return trinfo;
                }
            }
        }
        /// <summary>
        /// 空白表2
        /// </summary>
        public transitinfo createTable_ysT2()
        {
            trinfo = new transitinfo();
            using (SqlConnection dbconn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand mycmd = dbconn.CreateCommand();
                // The definition is identical to ys_t1 apart from the table name.
                mycmd.CommandText = "CREATE TABLE ys_t2("
                    + "[id] [int] IDENTITY (1,1) not null primary key,"
                    + " [A1] [nvarchar] (50) null,"
                    + "[A2] [nvarchar] (50) null,"
                    + "[A3] [nvarchar] (50) null,"
                    + "[A4] [nvarchar] (50) null,"
                    + "[A5] [nvarchar] (50) null,"
                    + "[A6] [nvarchar] (50) null, "
                    + "[A7] [nvarchar] (50) null,"
                    + "[A8] [nvarchar] (50) null,"
                    + "[A9] [nvarchar] (50) null, "
                    + "[A10] [nvarchar] (50) null,"
                    + "[A11] [nvarchar] (50) null,"
                    + "[A12] [nvarchar] (50) null) ";
                try
                {
                    if (dbconn.State == System.Data.ConnectionState.Closed)
                    { dbconn.Open(); }
                    mycmd.ExecuteNonQuery();
                    return trinfo;
                }
                catch (Exception ex)
                {
                    exlog.insexception("ys_install.cs createTable_ysT2", ex.Message);
                    trinfo.strException = "创建备用表异常。";
                    return trinfo;
                }
            }
        }
    }
}
