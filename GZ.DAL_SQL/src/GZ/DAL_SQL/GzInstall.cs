/*
 * Creates the salary module tables gz_info, gz_project_a and gz_project_b, and seeds gz_info with
 * its first settings row. Each method uses its own connection and reports through a fresh
 * TransitInfo. CreateTableInfo has to run before InsInfo, and InsInfo before GzInfoDAO can read
 * any settings. Errors from the SQL commands are logged through LSExceptionDAO and returned in
 * StrException. In CreateTableInfo, InsInfo and CreateTableProjectB the connection is opened
 * before the try, so a failed Open reaches the caller as an exception.
 */
using GARTATRO.DAL_SQL;
using GARTATRO.Model;
using System;
using System.Data;
using System.Data.SqlClient;

namespace GZ.DAL_SQL
{
    public class GzInstall
    {
        readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();
        /// <summary>
        /// Reassigned at the start of every method, so each call returns its own result object.
        /// </summary>
        TransitInfo trinfo = new TransitInfo();
        readonly LSExceptionDAO exlog = new LSExceptionDAO();

        #region 工资查询基本信息表
        /// <summary>
        /// 创建基本信息表
        /// </summary>
        public TransitInfo CreateTableInfo()
        {
            trinfo = new TransitInfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcom = sqlcon.CreateCommand();
                // Four int columns, all NOT NULL, with id filled by IDENTITY starting at 1. The
                // other three hold the values GzInfoDAO reads and updates. CREATE TABLE fails if
                // gz_info already exists, and that failure lands in the catch below.
                sqlcom.CommandText = "CREATE TABLE gz_info(" +
                    "[id] [int] IDENTITY (1,1) not null  primary key, " +
                    "[gzcolnum] [int] not null , " +
                    "[daterangestaff] [int] not null , " +
                    "[daterangeadmin] [int] not null" +
                    ") ";
                if (sqlcon.State == ConnectionState.Closed)
                    sqlcon.Open();
                try
                {
                    // For a CREATE TABLE statement ExecuteNonQuery returns -1, so SuccessRows is
                    // -1 on success rather than a row count.
                    trinfo.SuccessRows = sqlcom.ExecuteNonQuery();
                }
                catch (Exception error)
                {
                    exlog.InsException("GzInstall.cs CreateTableInfo", error.Message);
                    trinfo.StrException = "创建工资查询基本信息表空表异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        //向表中写入数据
        public TransitInfo InsInfo()
        {
            trinfo = new TransitInfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcom = sqlcon.CreateCommand();
                // Seeds the defaults gzcolnum 10, daterangestaff 3 and daterangeadmin 1, and SQL
                // Server converts the quoted literals to int. Each call adds another row, since
                // nothing here checks for an existing one.
                sqlcom.CommandText = "INSERT INTO gz_info(gzcolnum,daterangestaff,daterangeadmin) " +
                    "VALUES ('10','3','1')";
                if (sqlcon.State == ConnectionState.Closed)
                    sqlcon.Open();
                try
                {
                    // SuccessRows is 1 when the row is inserted.
                    trinfo.SuccessRows = sqlcom.ExecuteNonQuery();

                }
                catch (Exception error)
                {
                    exlog.InsException("GzInstall.cs InsInfo", error.Message);
                    trinfo.StrException = "向工资查询基本信息表中写入数据异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        #endregion

        #region 工资查询模块表
        /// <summary>
        /// 创建工资查询模块表
        /// </summary>
        public TransitInfo CreateTableProjectA()
        {
            trinfo = new TransitInfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcom = sqlcon.CreateCommand();
                // Here id has no IDENTITY and no key, so whoever inserts rows must supply it.
                // managers is the only nullable column.
                sqlcom.CommandText = "CREATE TABLE gz_project_a (" +
                    "[id] [int]  not null , " +
                    "[project] [nvarchar] (50) not null," +
                    "[tablename] [nvarchar] (20) not null ," +
                    "[view0] [nvarchar] (4) not null ," +
                    "[managers] [nvarchar] (1000) null" +
                    ") ";
                try
                {
                    if (sqlcon.State == ConnectionState.Closed)
                        sqlcon.Open();

                    // Returns -1 on success, as with the other CREATE TABLE calls.
                    trinfo.SuccessRows = sqlcom.ExecuteNonQuery();
                }
                catch (Exception error)
                {
                    exlog.InsException("GzInstall.cs CreateTableProjectA", error.Message);
                    trinfo.StrException = "创建工资查询模块表空表异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        #endregion

        #region 字段设置表
        /// <summary>
        /// 创建字段设置表
        /// </summary>
        public TransitInfo CreateTableProjectB()
        {
            trinfo = new TransitInfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcom = sqlcon.CreateCommand();
                // 序号 is numbered by IDENTITY from 1 but is not declared a primary key. The other
                // four columns are required text of the lengths given.
                sqlcom.CommandText = "CREATE TABLE gz_project_b(" +
                    "[序号] [int] IDENTITY (1,1) not null , " +
                    "[所属模块] [nvarchar] (50) not null," +
                    "[字段名称] [nvarchar] (50) not null ," +
                    "[列名] [nvarchar] (20) not null ," +
                    "[统计] [nvarchar] (10) not null" +
                    ") ";
                if (sqlcon.State == ConnectionState.Closed)
                    sqlcon.Open();
                try
                {
                    // Returns -1 on success, and a second call fails because gz_project_b already
                    // exists.
                    trinfo.SuccessRows = sqlcom.ExecuteNonQuery();
                }
                catch (Exception error)
                {
                    exlog.InsException("GzInstall.cs CreateTableProjectB", error.Message);
                    trinfo.StrException = "创建字段设置表空表异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        #endregion
    }
}
