/*
 * Deployment routines that create the attendance module's tables in the database named by the
 * lsstring connection string, and register its manager rank. Each public method stands alone: it
 * builds its own connection through configstringDAO.Decryplssting, runs fixed DDL or INSERT text,
 * and returns a transitinfo. If any step throws, the exception message goes to exlog.insexception
 * and strException is set to a fixed message. No CREATE TABLE checks for an existing table, so
 * running a method a second time reports an error rather than altering the table.
 * createTable_Kqinfo also seeds the settings row that kq_infoDAO later updates.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Configuration;


using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace KQ.DAL_SQL
{
    public class kq_install
    {
        //本地变量
        ls_managersDAO ls_managersDAO = new ls_managersDAO();
        /// <summary>
        /// This is reset to a new instance at the start of every method, so results from a previous
        /// call on the same object do not leak into the next.
        /// </summary>
        transitinfo trinfo = new transitinfo();
        ls_exception exlog = new ls_exception();
        ls_configstring configstringDAO = new ls_configstring();





        /// <summary>
        /// 【部署】在管理员等级表中添加考勤管理员
        /// </summary>
        public transitinfo ins_kqrank()
        {
            // If chaRank set strException or a positive rowsnum, that result is returned unchanged
            // and no INSERT runs. Only otherwise is a fresh transitinfo used for the insert.
            trinfo = ls_managersDAO.chaRank("考勤管理员");
            if (trinfo.strException != null || trinfo.rowsnum > 0) return trinfo;
            trinfo = new transitinfo();


            using (SqlConnection sqlConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand sqlComm = sqlConn.CreateCommand();
                sqlComm.CommandText = "INSERT INTO ls_managerrank(rank) VALUES ('考勤管理员')";
                try
                {
                    if (sqlConn.State == ConnectionState.Closed) sqlConn.Open();
                    // The insert's row count is not stored. Success shows only as the absence of
                    // an strException set in the catch below.
                    sqlComm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("kq_install.cs ins_kqrank", ex.Message);
                    trinfo.strException = "向管理员等级表中写入数据异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }


        /// <summary>
        /// 【部署】建考勤明细表
        /// </summary>
        public transitinfo createTable_AttendanceDetails()
        {
            //连接数据库
            trinfo = new transitinfo();

            using (SqlConnection sqlConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand sqlComm = sqlConn.CreateCommand();
                // id is an identity starting at 1 and stepping by 1. attendancedetails is the only
                // datetime column, and A1 to A3 are nullable spare text columns. No primary key is
                // declared.
                sqlComm.CommandText = "CREATE TABLE kq_attendancedetails ([id] [int] IDENTITY (1,1) not null , [staffid] [varchar] (50) not null,[staffname] [varchar] (50) not null,[department] [varchar] (50) not null,[attendancedetails] [datetime]  not null,[remarks] [varchar] (50) null,[A1] [varchar] (50) null,[A2] [varchar] (50) null,[A3] [varchar] (50) null ) ";

                SqlCommand ixClusteredComm = sqlConn.CreateCommand();
                // This is a non-unique clustered index, so rows are physically ordered by staffid.
                // SQL Server adds an internal uniquifier for repeated ids.
                ixClusteredComm.CommandText = "CREATE CLUSTERED INDEX ix_kq_attendancedetails ON kq_attendancedetails ([staffid]) ";

                try
                {
                    if (sqlConn.State == ConnectionState.Closed) sqlConn.Open();
                    // Both commands share the open connection and run in order, because the index
                    // needs the table first. If the index fails the table remains, so a retry then
                    // stops at CREATE TABLE.
                    sqlComm.ExecuteNonQuery();
                    ixClusteredComm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("kq_install.cs createTable_AttendanceDetails", ex.Message);
                    trinfo.strException = "创建考勤记录明细表异常。";
                    return trinfo;
                }
            }
            return trinfo;


        }



        /// <summary>
        /// 【部署】建考勤统计表
        /// </summary>
        public transitinfo createTable_Attendancelist()
        {
            //连接数据库
            trinfo = new transitinfo();

            using (SqlConnection sqlConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand sqlComm = sqlConn.CreateCommand();
                // The two date bounds are stored as int rather than datetime. 摘要 is the only
                // column allowed 100 characters, and every column except the identity is NOT NULL.
                sqlComm.CommandText = "CREATE TABLE kq_attendancelist ([序号] [int] IDENTITY (1,1) not null , [人员编号] [varchar] (50) not null,[姓名] [varchar] (50) not null,[部门] [varchar] (50) not null,[起始日期] [int]  not null,[终止日期]  [int]  not null,[摘要] [varchar] (100) not null) ";

                SqlCommand ixClusteredComm = sqlConn.CreateCommand();
                // A clustered, non-unique index on 人员编号 keeps each person's rows stored together.
                ixClusteredComm.CommandText = "CREATE CLUSTERED INDEX ix_kq_attendancelist ON kq_attendancelist ([人员编号]) ";

                try
                {
                    if (sqlConn.State == ConnectionState.Closed) sqlConn.Open();
                    sqlComm.ExecuteNonQuery();
                    // The index is created only after the table exists; a failure here still
                    // leaves the new table in place.
                    ixClusteredComm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("kq_install.cs createTable_Attendancelist", ex.Message);
                    trinfo.strException = "创建考勤统计明细表异常。";
                    return trinfo;
                }
            }
            return trinfo;


        }


        /// <summary>
        /// 【部署】建考勤规则维护表
        /// </summary>
        public transitinfo createTable_Attregulation()
        {
            //连接数据库
            trinfo = new transitinfo();

            using (SqlConnection sqlConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {

                SqlCommand sqlComm = sqlConn.CreateCommand();
                // The time bounds are varchar text and late and leaveearly are int.
                // absenteeism_day is decimal(18,2), which keeps two decimal places, so 0.5 is
                // stored as 0.50. No index is created on this table.
                sqlComm.CommandText = "CREATE TABLE kq_attregulation ([id] [int] IDENTITY (1,1) not null , [timename] [varchar] (50) null,[timestar] [varchar] (50) null,[timeend] [varchar] (50) null,[atttimestar] [varchar] (50) null,[atttimeend] [varchar] (50) null,[late] [int] null ,[leaveearly] [int] null,[absenteeism_day] decimal (18,2) null,[A1] [varchar] (50) null,[A2] [varchar] (50) null,[A3] [varchar] (50) null ) ";

                try
                {
                    if (sqlConn.State == ConnectionState.Closed) sqlConn.Open();
                    sqlComm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("kq_install.cs createTable_Attregulation", ex.Message);
                    trinfo.strException = "创建考勤规则表异常。";
                    return trinfo;
                }
            }
            return trinfo;


        }



        /// <summary>
        /// 【部署】建考勤信息表
        /// </summary>
        public transitinfo createTable_Kqinfo()
        {
            //连接数据库
            trinfo = new transitinfo();

            using (SqlConnection sqlConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {

                SqlCommand sqlComm = sqlConn.CreateCommand();
                // Every setting column is nullable varchar(50). kq_infoDAO reads the whole table
                // and writes updatetime, netatt, rest and ip.
                sqlComm.CommandText = "CREATE TABLE kq_info ([id] [int] IDENTITY (1,1) not null , [updatetime] [varchar] (50) null,[netatt] [varchar] (50) null,[rest] [varchar] (50) null,[ip] [varchar] (50) null,[A1] [varchar] (50) null,[A2] [varchar] (50) null,[A3] [varchar] (50) null) ";

                SqlCommand sqlCommUp = sqlConn.CreateCommand();
                // This seeds the single settings row: updatetime gets today's date as yyyy-MM-dd
                // text and netatt gets a literal value. rest, ip and A1 to A3 stay NULL. Because
                // the kq_infoDAO updates have no WHERE clause, they act on this row.
                sqlCommUp.CommandText = "INSERT INTO kq_info ([updatetime],[netatt]) VALUES (@updatetime,'')";
                sqlCommUp.Parameters.AddWithValue("@updatetime", System.DateTime.Now.ToString("yyyy-MM-dd"));
                try
                {
                    if (sqlConn.State == ConnectionState.Closed) sqlConn.Open();
                    sqlComm.ExecuteNonQuery();
                    // The insert runs after CREATE TABLE on the same connection. If it fails, the
                    // empty table remains and the method still reports an error.
                    sqlCommUp.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("kq_install.cs createTable_Kqinfo", ex.Message);
                    trinfo.strException = "创建考勤信息表异常。";
                    return trinfo;
                }
            }
            return trinfo;

        }




        /// <summary>
        /// 【部署】建考勤IP表
        /// </summary>
        public transitinfo createTable_Kqiplist()
        {
            //连接数据库
            trinfo = new transitinfo();

            using (SqlConnection sqlConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand sqlComm = sqlConn.CreateCommand();
                // Each row stores an ipstar and ipend pair as varchar(50) text, with no key or
                // index.
                sqlComm.CommandText = "CREATE TABLE kq_iplist ([id] [int] IDENTITY (1,1) not null , [ipstar] [varchar] (50) null,[ipend] [varchar] (50) null,[A1] [varchar] (50) null,[A2] [varchar] (50) null,[A3] [varchar] (50) null) ";

                try
                {
                    if (sqlConn.State == ConnectionState.Closed) sqlConn.Open();
                    sqlComm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("kq_install.cs createTable_Kqiplist", ex.Message);
                    trinfo.strException = "创建IP表异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 【部署】建考勤员工IP绑定表
        /// </summary>
        public transitinfo createTable_Kqstaffip()
        {
            //连接数据库
            trinfo = new transitinfo();

            using (SqlConnection sqlConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand sqlComm = sqlConn.CreateCommand();
                // Links a staffid and staffname to an ip. All columns are nullable, and nothing
                // enforces one row per staffid.
                sqlComm.CommandText = "CREATE TABLE kq_staffip ([id] [int] IDENTITY (1,1) not null , [staffid] [varchar] (50) null,[staffname] [varchar] (50) null,[ip] [varchar] (50) null,[A1] [varchar] (50) null,[A2] [varchar] (50) null,[A3] [varchar] (50) null) ";

                try
                {
                    if (sqlConn.State == ConnectionState.Closed) sqlConn.Open();
                    sqlComm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("kq_install.cs createTable_Kqstaffip", ex.Message);
                    trinfo.strException = "创建IP绑定表异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }


        /// <summary>
        /// 【部署】建立考勤查询权限表
        /// </summary>
        public transitinfo createTable_postanddepartment()
        {
            //连接数据库
            trinfo = new transitinfo();

            using (SqlConnection sqlConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand sqlComm = sqlConn.CreateCommand();
                // Unlike most tables here, id is declared primary key. 部门 is the only data column
                // and must be non-null.
                sqlComm.CommandText = "CREATE TABLE kq_postanddepartment([id] [int] IDENTITY (1,1) not null  primary key, [部门] [varchar] (50) not null ) ";
                try
                {
                    if (sqlConn.State == ConnectionState.Closed) sqlConn.Open();
                    sqlComm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("kq_install.cs createTable_postanddepartment", ex.Message);
                    trinfo.strException = "创建考勤查询权限表异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }



        /// <summary>
        /// 【部署】建立字段设置表
        /// </summary>
        public transitinfo createTable_project_b()
        {
            //连接数据库
            trinfo = new transitinfo();

            using (SqlConnection sqlConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand sqlComm = sqlConn.CreateCommand();
                // 序号 is not an identity: kq_projectB_DAO supplies it on insert, can change it
                // later, and orders the list by it. There is no key, so neither column is unique.
                sqlComm.CommandText = "CREATE TABLE kq_project_b([序号] [int]  not null ,[字段名称] [varchar] (50) not null ) ";
                try
                {
                    if (sqlConn.State == ConnectionState.Closed) sqlConn.Open();
                    sqlComm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("kq_install.cs createTable_project_b", ex.Message);
                    trinfo.strException = "创建字段设置表异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }



        /// <summary>
        /// 【部署】建备用表kq_T1
        /// </summary>
        public transitinfo createTable_kqT1()
        {
            trinfo = new transitinfo();

            //连接数据库
            using (SqlConnection sqlConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                //创建表
                SqlCommand sqlComm = sqlConn.CreateCommand();
                // kq_t1 and kq_t2 share this layout: an identity primary key plus twelve nullable
                // varchar(50) columns, A1 to A12.
                sqlComm.CommandText = "CREATE TABLE kq_t1([id] [int] IDENTITY (1,1) not null primary key, [A1] [varchar] (50) null,[A2] [varchar] (50) null,[A3] [varchar] (50) null,[A4] [varchar] (50) null,[A5] [varchar] (50) null,[A6] [varchar] (50) null, [A7] [varchar] (50) null,[A8] [varchar] (50) null,[A9] [varchar] (50) null, [A10] [varchar] (50) null,[A11] [varchar] (50) null,[A12] [varchar] (50) null) ";
                try
                {
                    if (sqlConn.State == ConnectionState.Closed) sqlConn.Open();
                    sqlComm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("ls_install.cs createTable_kqT1", ex.Message);
                    trinfo.strException = "创建备用表异常。";
                    return trinfo;
                }


            }
            return trinfo;



        }


        /// <summary>
        /// 【部署】建备用kq_T2
        /// </summary>
        public transitinfo createTable_kqT2()
        {
            trinfo = new transitinfo();

            //连接数据库
            using (SqlConnection sqlConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                //创建表
                SqlCommand sqlComm = sqlConn.CreateCommand();
                // Same layout as kq_t1, under the table name kq_t2.
                sqlComm.CommandText = "CREATE TABLE kq_t2([id] [int] IDENTITY (1,1) not null primary key, [A1] [varchar] (50) null,[A2] [varchar] (50) null,[A3] [varchar] (50) null,[A4] [varchar] (50) null,[A5] [varchar] (50) null,[A6] [varchar] (50) null, [A7] [varchar] (50) null,[A8] [varchar] (50) null,[A9] [varchar] (50) null, [A10] [varchar] (50) null,[A11] [varchar] (50) null,[A12] [varchar] (50) null) ";
                try
                {
                    if (sqlConn.State == ConnectionState.Closed) sqlConn.Open();
                    sqlComm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("ls_install.cs createTable_kqT2", ex.Message);
                    trinfo.strException = "创建备用表异常。";
                    return trinfo;
                }


            }
            return trinfo;


        }






    }







}
