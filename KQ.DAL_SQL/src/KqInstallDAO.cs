/*
 * Creates the attendance tables in the database the connection string points at: attendance
 * details and list, rules, settings, IP ranges, staff-IP bindings, the field list and two spare
 * tables. Each method opens its own connection from the string returned by
 * configstringDAO.DecryptLsString(), runs its DDL and reports failure through StrException after
 * logging via exlog. The methods do not depend on one another's order. The kq_info step also
 * inserts the single settings row that KqInfoDAO's unfiltered updates expect. Running a method
 * against a database that already has its table makes CREATE TABLE fail, which is then reported.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace KQ.DAL_SQL
{
    public class KqInstallDAO
    {
        /// <summary>
        /// Provides the format provider for the date written into the seeded kq_info row.
        /// </summary>
        readonly CultureProvider cultureProvider = new CultureProvider();
        /// <summary>
        /// Replaced at the start of every method, so each call returns its own result object.
        /// </summary>
        TransitInfo trinfo = new TransitInfo();
        readonly LSExceptionDAO exlog = new LSExceptionDAO();
        readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();

        //创建kq_attendancedetails表
        public TransitInfo CreateTableAttendanceDetails()
        {
            trinfo = new TransitInfo();
            using (SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCreateTable = myconn.CreateCommand();
                // The table has no primary key; [id] is only an identity counter, and staff id,
                // name, department and the punch datetime are required.
                myCreateTable.CommandText = "CREATE TABLE kq_attendancedetails ([id] [int] IDENTITY (1,1) not null , [staffid] [nvarchar] (50) not null,[staffname] [nvarchar] (50) not null,[department] [nvarchar] (50) not null,[attendancedetails] [datetime]  not null,[remarks] [nvarchar] (50) null,[A1] [nvarchar] (50) null,[A2] [nvarchar] (50) null,[A3] [nvarchar] (50) null ) ";
                SqlCommand mycmd = myconn.CreateCommand();
                // This second command runs only after the table exists. A clustered index on
                // [staffid] orders rows physically by staff id; it is not unique, so a staff
                // member can have many rows.
                mycmd.CommandText = "CREATE CLUSTERED INDEX ix_kq_attendancedetails ON kq_attendancedetails ([staffid]) ";
                try
                {
                    if (myconn.State == ConnectionState.Closed)
                    {
                        myconn.Open();
                    }
                    // The CREATE TABLE and the index run as two separate statements with no
                    // transaction. If the index step fails, the created table stays and
                    // StrException is still set.
                    myCreateTable.ExecuteNonQuery();
                    mycmd.ExecuteNonQuery();
                }
                catch (Exception errormsg)
                {
                    exlog.InsException("kq_install.cs createTable_AttendanceDetails", errormsg.Message);
                    trinfo.StrException = "创建考勤记录明细表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }

        //创建kq_attendancelist表
        public TransitInfo CreateTableAttendancelist()
        {
            trinfo = new TransitInfo();
            using (SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCreateTable = myconn.CreateCommand();
                // [起始日期] and [终止日期] are int columns, so start and end dates are stored as numbers,
                // not as datetime values.
                myCreateTable.CommandText = "CREATE TABLE kq_attendancelist ([序号] [int] IDENTITY (1,1) not null , [人员编号] [nvarchar] (50) not null,[姓名] [nvarchar] (50) not null,[所属机构] [nvarchar] (50) not null,[起始日期] [int]  not null,[终止日期]  [int]  not null,[摘要] [nvarchar] (100) not null) ";
                SqlCommand mycmd = myconn.CreateCommand();
                // Clusters the list by [人员编号], grouping each person's rows together; duplicates
                // are allowed.
                mycmd.CommandText = "CREATE CLUSTERED INDEX ix_kq_attendancelist ON kq_attendancelist ([人员编号]) ";
                try
                {
                    if (myconn.State == ConnectionState.Closed)
                    {
                        myconn.Open();
                    }
                    myCreateTable.ExecuteNonQuery();
                    mycmd.ExecuteNonQuery();
                }
                catch (Exception errormsg)
                {
                    exlog.InsException("kq_install.cs createTable_Attendancelist", errormsg.Message);
                    trinfo.StrException = "创建考勤统计明细表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }

        //创建kq_attregulation表
        public TransitInfo CreateTableAttregulation()
        {
            trinfo = new TransitInfo();
            using (SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCreateTable = myconn.CreateCommand();
                // These columns must match the eight values KqAttregulationDAO.InsAttregulation
                // inserts. [absenteeism_day] is decimal(18,2), and [A1]–[A3] are spare nullable
                // columns that nothing here writes.
                myCreateTable.CommandText = "CREATE TABLE kq_attregulation ([id] [int] IDENTITY (1,1) not null , [timename] [nvarchar] (50) null,[timestar] [nvarchar] (50) null,[timeend] [nvarchar] (50) null,[atttimestar] [nvarchar] (50) null,[atttimeend] [nvarchar] (50) null,[late] [int] null ,[leaveearly] [int] null,[absenteeism_day] decimal (18,2) null,[A1] [nvarchar] (50) null,[A2] [nvarchar] (50) null,[A3] [nvarchar] (50) null ) ";
                try
                {
                    if (myconn.State == ConnectionState.Closed)
                    {
                        myconn.Open();
                    }
                    myCreateTable.ExecuteNonQuery();
                }
                catch (Exception errormsg)
                {
                    exlog.InsException("kq_install.cs createTable_Attregulation", errormsg.Message);
                    trinfo.StrException = "创建考勤规则表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }

        //创建kq_info表
        public TransitInfo CreateTableKqinfo()
        {
            trinfo = new TransitInfo();
            using (SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCreateTable = myconn.CreateCommand();
                // Every column except [id] is nullable, so the seed insert may leave rest and ip
                // as NULL.
                myCreateTable.CommandText = "CREATE TABLE kq_info ([id] [int] IDENTITY (1,1) not null , [updatetime] [nvarchar] (50) null,[netatt] [nvarchar] (50) null,[rest] [nvarchar] (50) null,[ip] [nvarchar] (50) null,[A1] [nvarchar] (50) null,[A2] [nvarchar] (50) null,[A3] [nvarchar] (50) null) ";
                SqlCommand mycmd = myconn.CreateCommand();
                // The seed row written right after creation gives KqInfoDAO's WHERE-less updates
                // exactly one row to change.
                mycmd.CommandText = "INSERT INTO kq_info ([updatetime],[netatt]) VALUES (@datetimenow,@netatt)";
                // updatetime is stored as yyyy-MM-dd text in an nvarchar column, formatted with
                // the provider from cultureProvider.Cu().
                mycmd.Parameters.AddWithValue("@datetimenow", DateTime.Now.ToString("yyyy-MM-dd", cultureProvider.Cu()));
                // The net-attendance switch starts as the string "F".
                mycmd.Parameters.AddWithValue("@netatt", "F");
                try
                {
                    if (myconn.State == ConnectionState.Closed)
                    {
                        myconn.Open();
                    }
                    // The insert runs only if the CREATE TABLE succeeds. Both run outside a
                    // transaction, so a failed insert leaves an empty kq_info with StrException
                    // set.
                    myCreateTable.ExecuteNonQuery();
                    mycmd.ExecuteNonQuery();
                }
                catch (Exception errormsg)
                {
                    exlog.InsException("kq_install.cs createTable_Kqinfo", errormsg.Message);
                    trinfo.StrException = "创建考勤信息表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }

        //创建kq_iplist表
        public TransitInfo CreateTableKqiplist()
        {
            trinfo = new TransitInfo();
            using (SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCreateTable = myconn.CreateCommand();
                // Holds IP ranges as start and end text; KqIpListDAO inserts [ipstar] and [ipend]
                // and deletes rows by [id].
                myCreateTable.CommandText = "CREATE TABLE kq_iplist ([id] [int] IDENTITY (1,1) not null , [ipstar] [nvarchar] (50) null,[ipend] [nvarchar] (50) null,[A1] [nvarchar] (50) null,[A2] [nvarchar] (50) null,[A3] [nvarchar] (50) null) ";
                try
                {
                    if (myconn.State == ConnectionState.Closed)
                    {
                        myconn.Open();
                    }
                    myCreateTable.ExecuteNonQuery();
                }
                catch (Exception errormsg)
                {
                    exlog.InsException("kq_install.cs createTable_Kqiplist", errormsg.Message);
                    trinfo.StrException = "创建IP表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }

        //创建kq_staffip表
        public TransitInfo CreateTableKqstaffip()
        {
            trinfo = new TransitInfo();
            using (SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCreateTable = myconn.CreateCommand();
                // Every column besides [id] is nullable, and nothing here limits staff id or ip to
                // one binding per staff member.
                myCreateTable.CommandText = "CREATE TABLE kq_staffip ([id] [int] IDENTITY (1,1) not null,[staffid] [nvarchar] (50) null,[staffname] [nvarchar] (50) null,[ip] [nvarchar] (50) null,[A1] [nvarchar] (50) null,[A2] [nvarchar] (50) null,[A3] [nvarchar] (50) null) ";
                try
                {
                    if (myconn.State == ConnectionState.Closed)
                    {
                        myconn.Open();
                    }
                    myCreateTable.ExecuteNonQuery();
                }
                catch (Exception errormsg)
                {
                    exlog.InsException("kq_install.cs createTable_Kqstaffip", errormsg.Message);
                    trinfo.StrException = "创建IP绑定表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }


        //创建kq_project_b表
        public TransitInfo CreateTableProjectB()
        {
            trinfo = new TransitInfo();
            using (SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCreateTable = myconn.CreateCommand();
                // No identity or key is defined, so [序号] and [字段名称] are both supplied by
                // KQProjectBDAO.Ins. Duplicates are possible unless callers check through
                // KQProjectBDAO.Rows.
                myCreateTable.CommandText = "CREATE TABLE kq_project_b([序号] [int] not null ,[字段名称] [nvarchar] (50) not null ) ";
                try
                {
                    if (myconn.State == ConnectionState.Closed)
                    {
                        myconn.Open();
                    }
                    myCreateTable.ExecuteNonQuery();
                }
                catch (Exception errormsg)
                {
                    exlog.InsException("kq_install.cs createTable_project_b", errormsg.Message);
                    trinfo.StrException = "创建字段设置表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }

        //建立t1表
        public TransitInfo CreateTableKqT1()
        {
            trinfo = new TransitInfo();
            using (SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCreateTable = myconn.CreateCommand();
                // Unlike the other tables, [id] here is declared primary key, which SQL Server
                // backs with a clustered index by default. Columns [A1]–[A12] are generic nullable
                // nvarchar(50).
                myCreateTable.CommandText = "CREATE TABLE kq_t1([id] [int] IDENTITY (1,1) not null primary key, [A1] [nvarchar] (50) null,[A2] [nvarchar] (50) null,[A3] [nvarchar] (50) null,[A4] [nvarchar] (50) null,[A5] [nvarchar] (50) null,[A6] [nvarchar] (50) null, [A7] [nvarchar] (50) null,[A8] [nvarchar] (50) null,[A9] [nvarchar] (50) null, [A10] [nvarchar] (50) null,[A11] [nvarchar] (50) null,[A12] [nvarchar] (50) null) ";
                try
                {
                    if (myconn.State == ConnectionState.Closed)
                    {
                        myconn.Open();
                    }
                    myCreateTable.ExecuteNonQuery();
                }
                catch (Exception errormsg)
                {
                    exlog.InsException("kq_install.cs createTable_kqT1", errormsg.Message);
                    trinfo.StrException = "创建备用表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }
        //建立t2表
        public TransitInfo CreateTableKqT2()
        {
            trinfo = new TransitInfo();
            using (SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCreateTable = myconn.CreateCommand();
                // Has the same column layout as kq_t1 under a different table name; both failures
                // report the same message, and only the log tags differ.
                myCreateTable.CommandText = "CREATE TABLE kq_t2([id] [int] IDENTITY (1,1) not null primary key, [A1] [nvarchar] (50) null,[A2] [nvarchar] (50) null,[A3] [nvarchar] (50) null,[A4] [nvarchar] (50) null,[A5] [nvarchar] (50) null,[A6] [nvarchar] (50) null, [A7] [nvarchar] (50) null,[A8] [nvarchar] (50) null,[A9] [nvarchar] (50) null,[A10] [nvarchar] (50) null,[A11] [nvarchar] (50) null,[A12] [nvarchar] (50) null) ";
                try
                {
                    if (myconn.State == ConnectionState.Closed)
                    {
                        myconn.Open();
                    }
                    myCreateTable.ExecuteNonQuery();
                }
                catch (Exception errormsg)
                {
                    exlog.InsException("kq_install.cs createTable_kqT2", errormsg.Message);
                    trinfo.StrException = "创建备用表异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }
    }
}
