/*
 * Creates the KH tables in SQL Server and seeds the settings row. Each method opens its own
 * connection, runs one fixed statement, and returns a fresh TransitInfo. SuccessRows is never set,
 * so success means only that StrException was not filled. No method calls another, so the caller
 * decides the order, and IntoInfo must run after InsInfo because it inserts into the kh_info table
 * that InsInfo creates. A CREATE TABLE for a table that already exists fails, is logged through
 * exlog with a method tag, and comes back as StrException.
 */
using System;
using System.Data.SqlClient;
using System.Data;

using GARTATRO.Model;
using GARTATRO.DAL_SQL;

namespace KH.DAL_SQL
{
    /*
     * ----------------本文件夹下被调用次数最多的两个变量------------------
     * @exilog：将异常写入日志库
     * @trinfo:数据集信息
     * 
     */
    public class KhInstallDAO
    {

        /// <summary>
        /// Reassigned at the start of each method, so one call's error text never carries into the
        /// next call's result.
        /// </summary>
        TransitInfo trinfo = new TransitInfo();
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();




        /*
         * 考核管理表
         */
        public TransitInfo CreateTableEvaluation()
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand command = conn.CreateCommand();
                // The column names are Chinese identifiers, hence the brackets, and any SQL
                // against kh_evaluation must quote them the same way. id is an identity primary
                // key, so inserts leave it out. The score column is float and the other seven
                // columns are nvarchar(50) NOT NULL, so an insert must supply all eight
                // non-identity columns.
                command.CommandText = "CREATE TABLE kh_evaluation "
                   +"([数据锁定] [nvarchar](50) NOT NULL,[id] [int] IDENTITY (1,1) not null primary key, "
                    +"[人员编号] [nvarchar] (50) not null,[姓名] [nvarchar] (50) not null,[所属机构] [nvarchar] (50) not null,[考核周期] [nvarchar] (50) not null,"
                    +"[评价人] [nvarchar] (50) not null,[考核得分] [float] not null,[考核等第] [nvarchar] (50) not null) ";
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    // The returned count is discarded because ExecuteNonQuery reports -1 for a
                    // CREATE TABLE.
                    command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("kh_install.cs createTable_evaluation", ex.Message);
                    trinfo.StrException = "创建考核明细表异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /*
     * 考核设置表
     */
        public TransitInfo CreateTableEvaluationSet()
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand command = conn.CreateCommand();
                // evaluationdate is limited to six characters and lock to four. KhEvaluationSetDAO
                // filters on both, and a row whose lock is NULL never matches its lock = @lock
                // queries. departmentratio is int NOT NULL with no default, so every insert must
                // give it a value.
                command.CommandText = "CREATE TABLE kh_evaluationset "
                   + "([id] [int] IDENTITY (1,1) not null primary key, "
                    + "[evaluationdate] [nvarchar] (6) not null,[lock] [nvarchar] (4) null,[scope] [nvarchar] (10) null,[departmentratio] [int] not null,"
                    + "[A1] [nvarchar] (50) null,[A2] [nvarchar] (50) null,[A3] [nvarchar] (50) null) ";
                
                try
                {
                    // The connection was just created and is closed, so Open runs here, and
                    // ExecuteNonQuery needs it open.
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("kh_install.cs createTable_evaluationset", ex.Message);
                    trinfo.StrException = "创建考核设置表异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /*
         * 基本信息表
         */
        public TransitInfo InsInfo()
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand command = conn.CreateCommand();
                // Creates kh_info. daterangestaff and daterangeadmin are the two columns
                // KhInfoDAO.Up overwrites, and both are NOT NULL without defaults.
                command.CommandText = "CREATE TABLE kh_info"
                    + "([id] [int] IDENTITY (1,1) not null  primary key,  [daterangestaff] [int] not null , [daterangeadmin] [int] not null ,[A1] [nvarchar] (50) null,[A2] [nvarchar] (50) null,[A3] [nvarchar] (50) null) ";
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("kh_install.cs ins_info", ex.Message);
                    trinfo.StrException = "创建老相查询基本信息表异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

      


        /*
         * 考核等第表
         */
        public TransitInfo InsLevel()
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand command = conn.CreateCommand();
                // Here levelname, not id, is the primary key, so each level name can appear only
                // once. KHLevelDAO.InsLevel gets an error for a repeated name, and
                // KHLevelDAO.DelEvel removes at most one row. id is still an identity column but
                // is not a key.
                command.CommandText = "CREATE TABLE kh_level"
                    + "([id] [int] IDENTITY (1,1) not null,[levelname] [nvarchar] (50) not null primary key, [levelnum] [int] not null ,"
                    + "[A1] [nvarchar] (50) null,[A2] [nvarchar] (50) null,[A3] [nvarchar] (50) null) ";
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("kh_install.cs ins_level", ex.Message);
                    trinfo.StrException = "创建老相查询基本信息表异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }


        /*
         * 基本信息表  向基本信息表表中写入数据
         */
        public TransitInfo IntoInfo()
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand command = conn.CreateCommand();
                // The two values are written as string literals, and SQL Server converts them into
                // the int columns. Running this twice leaves two rows, and KhInfoDAO.Up then
                // updates both because it has no WHERE clause. If kh_info does not exist yet, the
                // insert fails and only StrException reports it.
                command.CommandText = "INSERT INTO kh_info(daterangestaff,daterangeadmin) VALUES ('3','1')";
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("kh_install.cs into_info", ex.Message);
                    trinfo.StrException = "向考核管理基本信息表中写入数据异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }


        /*
        * 字段设置表
        */
        public TransitInfo CreateTableProjectB()
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand command = conn.CreateCommand();
                // kh_project_b has no primary key, so duplicate rows are accepted. 列名 is limited
                // to 20 characters, and 排序 is an int NOT NULL.
                command.CommandText = "CREATE TABLE kh_project_b "
                    + "([序号] [int] IDENTITY (1,1) not null,[字段名称] [nvarchar] (50) not null ,[列名] [nvarchar] (20) not null ,[排序] [int] not null) ";
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("kh_install.cs createTable_project_b", ex.Message);
                    trinfo.StrException = "创建字段设置表异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }


        /*
     * 小结表
     */
        public TransitInfo InsSummary()
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand command = conn.CreateCommand();
                // Creates kh_staffsummary. Besides staffid and evaluationdate, attachment and
                // summarydatime are NOT NULL with no defaults, so every insert must supply them.
                // summarycontent holds up to 2000 characters, and evaluationdate is nvarchar(6) as
                // in kh_evaluationset.
                command.CommandText = "CREATE TABLE kh_staffsummary"
                    + "([id] [int] IDENTITY (1,1) not null,[staffid] [nvarchar] (50) not null, [staffname] [nvarchar] (50) null, [evaluationdate] [nvarchar] (6) not null,[summarycontent] [nvarchar] (2000) null, [attachment] [nvarchar] (200) not null,[summarydatime] [datetime] not null,[A1] [nvarchar] (50) null,[A2] [nvarchar] (50) null,[A3] [nvarchar] (50) null) ";
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("kh_install.cs ins_summary", ex.Message);
                    trinfo.StrException = "创建小结表异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /*
        * 备用
        */
        public TransitInfo CreateTableKhT1()
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand command = conn.CreateCommand();
                // kh_t1 has an identity primary key and twelve nullable nvarchar(50) columns A1 to
                // A12, so a row may leave every A column NULL.
                command.CommandText = "CREATE TABLE kh_t1"
                    + "([id] [int] IDENTITY (1,1) not null primary key, "
                    + "[A1] [nvarchar] (50) null,[A2] [nvarchar] (50) null,[A3] [nvarchar] (50) null,[A4] [nvarchar] (50) null,[A5] [nvarchar] (50) null,[A6] [nvarchar] (50) null, "
                     + "[A7] [nvarchar] (50) null,[A8] [nvarchar] (50) null,[A9] [nvarchar] (50) null, "
                    + "[A10] [nvarchar] (50) null,[A11] [nvarchar] (50) null,[A12] [nvarchar] (50) null) ";
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("kh_install.cs createTable_khT1", ex.Message);
                    trinfo.StrException = "创建备用表异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /*
       * 备用
       */
        public TransitInfo CreateTableKhT2()
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand command = conn.CreateCommand();
                // Same statement as CreateTableKhT1 apart from the table name. Each table must be
                // created by its own call, and each call fails on its own if its table already
                // exists.
                command.CommandText = "CREATE TABLE kh_t2"
                    + "([id] [int] IDENTITY (1,1) not null primary key, "
                    + "[A1] [nvarchar] (50) null,[A2] [nvarchar] (50) null,[A3] [nvarchar] (50) null,[A4] [nvarchar] (50) null,[A5] [nvarchar] (50) null,[A6] [nvarchar] (50) null, "
                     + "[A7] [nvarchar] (50) null,[A8] [nvarchar] (50) null,[A9] [nvarchar] (50) null, "
                    + "[A10] [nvarchar] (50) null,[A11] [nvarchar] (50) null,[A12] [nvarchar] (50) null) ";
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("kh_install.cs createTable_khT2", ex.Message);
                    trinfo.StrException = "创建备用表异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
    }
}
