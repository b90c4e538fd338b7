/*
 * Creates the kh_ tables and seeds kh_info with a starting row. Each method opens its own
 * connection, runs one fixed CREATE TABLE or INSERT statement with ExecuteNonQuery, and returns a
 * new transitinfo. Its strException is set only if the statement threw, and rowsnum is never
 * filled here. into_info needs kh_info to exist, so ins_info must run before it. Running a CREATE
 * method a second time fails because the table already exists, and that comes back as an error
 * instead of a change to the table.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;

namespace KH.DAL_SQL
{
    public class kh_install
    {
        /// <summary>
        /// Replaced at the start of each method, so each call returns a separate object.
        /// </summary>
        private transitinfo trinfo = new transitinfo();
        private ls_exception exlog = new ls_exception();
        private ls_configstring configstringDAO = new ls_configstring();

        /// <summary>
        /// 创建考核明细表
        /// </summary>
        /// <returns></returns>
        public transitinfo createTable_evaluation()
        {
            trinfo = new transitinfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = cn.CreateCommand();
                // Stores one scored evaluation per row. id is the identity primary key and the
                // score column is float. Every other named column is a required nvarchar(50),
                // while A1 to A3 may be null. The server rejects any insert that leaves out a NOT
                // NULL column.
                cmd.CommandText = "CREATE TABLE kh_evaluation ([数据锁定] [nvarchar](50) NOT NULL,[id] [int] IDENTITY (1,1) not null primary key, [人员编号] [nvarchar] (50) not null,[姓名] [nvarchar] (50) not null,[所属机构] [nvarchar] (50) not null,[考核周期] [nvarchar] (50) not null,[评价人] [nvarchar] (50) not null,[考核得分] [float] not null,[考核等第] [nvarchar] (50) not null,[A1] [nvarchar] (50) null,[A2] [nvarchar] (50) null,[A3] [nvarchar] (50) null) ";
                try
                {
					// cn was just created, so it is closed here and Open runs; ExecuteNonQuery
					// needs an open connection.
					if (cn.State == ConnectionState.Closed)
                    {
                        cn.Open();
                    }
                    // The returned count is discarded; success shows only as strException being
                    // left unset.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception doEx)
                {
                    exlog.insexception("ls_install.cs createTable_evaluation", doEx.Message);
                    trinfo.strException = "创建考核明细表异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 创建考核设置表
        /// </summary>
        /// <returns></returns>
        public transitinfo createTable_evaluationset()
        {
            trinfo = new transitinfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = cn.CreateCommand();
                // evaluationdate allows at most 6 characters and lock at most 4, and longer values
                // are rejected on insert. lock and scope may be NULL, and such rows never match
                // the lock = @lock filters in kh_evaluationsetDAO. departmentratio is a required
                // int.
                cmd.CommandText = "CREATE TABLE kh_evaluationset ([id] [int] IDENTITY (1,1) not null primary key, [evaluationdate] [nvarchar] (6) not null,[lock] [nvarchar] (4) null,[scope] [nvarchar] (10) null,[departmentratio] [int] not null,[A1] [nvarchar] (50) null,[A2] [nvarchar] (50) null,[A3] [nvarchar] (50) null) ";
                try
                {
					if (cn.State == ConnectionState.Closed)
                    {
                        cn.Open();
                    }
                    cmd.ExecuteNonQuery();
                }
                catch (Exception doEx)
                {
                    exlog.insexception("ls_install.cs createTable_evaluationset", doEx.Message);
                    trinfo.strException = "创建考核设置表异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }


        /// <summary>
        /// 创建考核管理基本信息表
        /// </summary>
        /// <returns></returns>
        public transitinfo ins_info()
        {
            trinfo = new transitinfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = cn.CreateCommand();
                // daterangestaff and daterangeadmin are the two int values read by
                // kh_infoDAO.selectkhinfo and overwritten by kh_infoDAO.updatekhinfo.
                cmd.CommandText = "CREATE TABLE kh_info([id] [int] IDENTITY (1,1) not null  primary key,  [daterangestaff] [int] not null , [daterangeadmin] [int] not null ,[A1] [nvarchar] (50) null,[A2] [nvarchar] (50) null,[A3] [nvarchar] (50) null) ";
                try
                {
					if (cn.State == ConnectionState.Closed)
                    {
                        cn.Open();
                    }
                    cmd.ExecuteNonQuery();
                }
                catch (Exception doEx)
                {
                    exlog.insexception("kh_install.cs ins_info", doEx.Message);
                    trinfo.strException = "创建老相查询基本信息表异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 创建考核等第表
        /// </summary>
        /// <returns></returns>
        public transitinfo ins_level()
        {
            trinfo = new transitinfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = cn.CreateCommand();
                // levelname, not id, is the primary key, so two levels with the same name cannot
                // coexist. kh_levelDAO.inslevel fails on a duplicate name, and kh_levelDAO.delevel
                // removes at most one row.
                cmd.CommandText = "CREATE TABLE kh_level([id] [int] IDENTITY (1,1) not null,[levelname] [nvarchar] (50) not null primary key, [levelnum] [int] not null ,[A1] [nvarchar] (50) null,[A2] [nvarchar] (50) null,[A3] [nvarchar] (50) null) ";
                try
                {
					if (cn.State == ConnectionState.Closed)
                    {
                        cn.Open();
                    }
                    cmd.ExecuteNonQuery();
                }
                catch (Exception doEx)
                {
                    exlog.insexception("kh_install.cs ins_level", doEx.Message);
                    trinfo.strException = "创建老相查询基本信息表异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 向查询基本信息表中写入数据
        /// </summary>
        /// <returns></returns>
        public transitinfo into_info()
        {
            trinfo = new transitinfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = cn.CreateCommand();
                // The values are string literals that SQL Server converts to int, giving
                // daterangestaff 3 and daterangeadmin 1. Each call adds another row, and
                // kh_infoDAO.updatekhinfo then overwrites all of them together.
                cmd.CommandText = "INSERT INTO kh_info(daterangestaff,daterangeadmin) VALUES ('3','1')"; 
                try
                {
					if (cn.State == ConnectionState.Closed)
                    {
                        cn.Open();
                    }
                    cmd.ExecuteNonQuery();
                }
                catch (Exception doEx)
                {
                    exlog.insexception("kh_install.cs into_info", doEx.Message);
                    trinfo.strException = "向考核管理基本信息表中写入数据异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }


        /// <summary>
        /// 创建考核字段设置表
        /// </summary>
        /// <returns></returns>
        public transitinfo createTable_project_b()
        {
            trinfo = new transitinfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = cn.CreateCommand();
                // Four required columns: an identity sequence number, a field name, a column name
                // of up to 20 characters and an int sort order.
                cmd.CommandText = "CREATE TABLE kh_project_b ([序号] [int] IDENTITY (1,1) not null,[字段名称] [nvarchar] (50) not null ,[列名] [nvarchar] (20) not null ,[排序] [int] not null) ";
                try
                {
					if (cn.State == ConnectionState.Closed)
                    {
                        cn.Open();
                    }
                    cmd.ExecuteNonQuery();
                }
                catch (Exception doEx)
                {
                    exlog.insexception("kh_install.cs createTable_project_b", doEx.Message);
                    trinfo.strException = "创建字段设置表异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

         /// <summary>
        /// 创建小结表
        /// </summary>
        /// <returns></returns>
        public transitinfo ins_summary()
        {
            trinfo = new transitinfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = cn.CreateCommand();
                // staffid, evaluationdate, attachment and summarydatime are required.
                // evaluationdate has the same nvarchar(6) width as in kh_evaluationset, and
                // summarycontent holds up to 2000 characters.
                cmd.CommandText = "CREATE TABLE kh_staffsummary([id] [int] IDENTITY (1,1) not null,[staffid] [nvarchar] (50) not null, [staffname] [nvarchar] (50) null, [evaluationdate] [nvarchar] (6) not null,[summarycontent] [nvarchar] (2000) null, [attachment] [nvarchar] (200) not null,[summarydatime] [datetime] not null,[A1] [nvarchar] (50) null,[A2] [nvarchar] (50) null,[A3] [nvarchar] (50) null) ";
                try
                {
					if (cn.State == ConnectionState.Closed)
                    {
                        cn.Open();
                    }
                    cmd.ExecuteNonQuery();
                }
                catch (Exception doEx)
                {
                    exlog.insexception("kh_install.cs ins_summary", doEx.Message);
                    trinfo.strException = "创建小结表异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }



        /// <summary>
        /// 创建表1
        /// </summary>
        /// <returns></returns>
        public transitinfo createTable_khT1()
        {
            trinfo = new transitinfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = cn.CreateCommand();
                // An identity primary key plus twelve nullable nvarchar(50) columns, A1 to A12.
                cmd.CommandText = "CREATE TABLE kh_t1([id] [int] IDENTITY (1,1) not null primary key, [A1] [nvarchar] (50) null,[A2] [nvarchar] (50) null,[A3] [nvarchar] (50) null,[A4] [nvarchar] (50) null,[A5] [nvarchar] (50) null,[A6] [nvarchar] (50) null, [A7] [nvarchar] (50) null,[A8] [nvarchar] (50) null,[A9] [nvarchar] (50) null, [A10] [nvarchar] (50) null,[A11] [nvarchar] (50) null,[A12] [nvarchar] (50) null) ";
                try
                {
					if (cn.State == ConnectionState.Closed)
                    {
                        cn.Open();
                    }
                    cmd.ExecuteNonQuery();
                }
                catch (Exception doEx)
                {
                    exlog.insexception("ls_install.cs createTable_khT1", doEx.Message);
                    trinfo.strException = "创建备用表异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 创建表2
        /// </summary>
        /// <returns></returns>
        public transitinfo createTable_khT2()
        {
            trinfo = new transitinfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = cn.CreateCommand();
                // Same column list as kh_t1; only the table name and the log label differ.
                cmd.CommandText = "CREATE TABLE kh_t2([id] [int] IDENTITY (1,1) not null primary key, [A1] [nvarchar] (50) null,[A2] [nvarchar] (50) null,[A3] [nvarchar] (50) null,[A4] [nvarchar] (50) null,[A5] [nvarchar] (50) null,[A6] [nvarchar] (50) null, [A7] [nvarchar] (50) null,[A8] [nvarchar] (50) null,[A9] [nvarchar] (50) null, [A10] [nvarchar] (50) null,[A11] [nvarchar] (50) null,[A12] [nvarchar] (50) null) ";
                try
                {
					if (cn.State == ConnectionState.Closed)
                    {
                        cn.Open();
                    }
                    cmd.ExecuteNonQuery();
                }
                catch (Exception doEx)
                {
                    exlog.insexception("ls_install.cs createTable_khT2", doEx.Message);
                    trinfo.strException = "创建备用表异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }


    }
}
