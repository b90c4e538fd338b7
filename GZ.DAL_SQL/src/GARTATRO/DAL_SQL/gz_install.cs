/*
 * Sets up the module's database objects on the lsstring connection: a manager-rank row, the
 * gz_info table with its default value, the gz_postanddepartment table with a default department
 * row and an extra column, and the gz_project_a and gz_project_b tables. Each method runs one DDL,
 * INSERT or insField step, logs any exception through ls_exception under a method tag and reports
 * failure as nException 1. The create methods must run before the matching insert and insField
 * calls, since those write into the tables they create.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
namespace GARTATRO.DAL_SQL
{  public class gz_install
    {
        /// <summary>
        /// Shared result object; ins_gzrank and the two ins_Field methods store a different
        /// instance here, so later methods reset and return whichever instance was stored last.
        /// </summary>
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        private ls_exception exlog = new ls_exception();
        public GARTATRO.Model.transitinfo select_gzrank()
        {
            trinfo.nException = -1;
            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (conn)
            {
                SqlCommand readcmd = conn.CreateCommand();
                // Counts rows whose rank equals the fixed rank text; ExecuteScalar returns the
                // count as an object, so rowsnum becomes 0 when the rank is absent and 1 or more
                // otherwise.
                readcmd.CommandText = "select count(*) from ls_managerrank where  rank = '工资管理员'";
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.rowsnum = Convert.ToInt32(readcmd.ExecuteScalar());
                }
                catch (Exception ex)
                {
                    exlog.insexception("ls_install.cs select_gzrank", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
            }
            return trinfo;
        }
        public GARTATRO.Model.transitinfo ins_gzrank()
        {
            // Runs the count first so the rank is inserted at most once along this path;
            // select_gzrank returns the shared trinfo with the count in rowsnum.
            trinfo = select_gzrank();
            // Stops when the count failed or the rank already exists. For example, a count of 1
            // returns with rowsnum 1 and no insert, while a count of 0 with nException -1 falls
            // through to the insert.
            if (trinfo.nException > 0 || trinfo.rowsnum > 0)
            {
                return trinfo;
            }
            else
            {
                trinfo = null;
                // The insert uses a fresh result object, so the count in rowsnum is not carried
                // into the returned value; only a failure sets nException here.
                trinfo = new GARTATRO.Model.transitinfo();
                SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
                using (conn)
                {
                    SqlCommand inscmd = conn.CreateCommand();
                    // Adds the very row that select_gzrank counts, so a later ins_gzrank call sees
                    // a count above 0 and skips this insert.
                    inscmd.CommandText = "INSERT INTO ls_managerrank(rank) VALUES ('工资管理员')";
                    try
                    {
                        if (conn.State == ConnectionState.Closed)
                        {
                            conn.Open();
                        }
                        inscmd.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        exlog.insexception("ls_install.cs ins_gzrank", ex.Message);
                        trinfo.nException = 1;
                        return trinfo;
                    }
                }
                return trinfo;
            }
        }

        /// <summary>
        /// 创建工资表写入信息表,只创建一次
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo createTable_info()
        {
            trinfo.nException = -1;
            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (conn)
            {
                SqlCommand cmd = conn.CreateCommand();
                // gz_info gets an identity key and one integer column. Running this again when the
                // table exists makes SQL Server raise an error, which is caught and reported as
                // nException 1, so it succeeds only once.
                cmd.CommandText = "CREATE TABLE gz_info([id] [int] IDENTITY (1,1) not null  primary key, [gzcolnum] [int] not null ) ";

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    cmd.ExecuteNonQuery();

                }
                catch (Exception ex)
                {
                    exlog.insexception("ls_install.cs createTable_info", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        ///  写入工资表写入信息 （第1-10列保密）
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo ins_info()
        {
            trinfo.nException = -1;
            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (conn)
            {
                SqlCommand inscmd = conn.CreateCommand();
                // SQL Server converts the quoted '10' to int for the gzcolnum column; every call
                // adds another row, and updategzinfo later sets gzcolnum on all rows at once.
                inscmd.CommandText = "INSERT INTO gz_info(gzcolnum) VALUES ('10')";

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    inscmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("ls_install.cs ins_info", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 创建部门职位函数表
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo createTable_postanddepartment()
        {
            trinfo.nException = -1;
            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (conn)
            {
                SqlCommand cmd = conn.CreateCommand();
                // The table starts with only the id key and the [部门] column; further varchar
                // columns are added through insField, each holding one value per department row.
                cmd.CommandText = "CREATE TABLE gz_postanddepartment([id] [int] IDENTITY (1,1) not null  primary key, [部门] [varchar] (30) not null ) ";

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("ls_install.cs createTable_postanddepartment", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 写入部门职位函数表默认部门函数 
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo ins_postanddepartment()
        {
            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (conn)
            {
                SqlCommand inscmd = conn.CreateCommand();
                // Seeds one department row with the text 办公室, the same text ins_Field_project_b
                // uses as a column name on gz_project_b.
                inscmd.CommandText = "INSERT INTO gz_postanddepartment([部门]) VALUES ('办公室')";
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    inscmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("ls_install.cs ins_postanddepartment", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 在部门职位函数表中添加职位字段
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo ins_Field_postanddepartment()
        {
            ls_publicclass insptfieldDAO = new ls_publicclass(); // 新建操作资源库对象
            // insField receives the table and a column definition, and its result replaces the
            // shared trinfo, so this method reports whatever insField returns.
            trinfo = insptfieldDAO.insField("gz_postanddepartment", "[员工] varchar(2)");
            return trinfo;
        }

        /// <summary>
        /// 创建权限关联项目表
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo createTable_project_a()
        {
            
            trinfo.nException = -1;
            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (conn)
            {
                SqlCommand cmd = conn.CreateCommand();
                // gz_project_a has no identity or primary key, so id values must be supplied on
                // insert and duplicate rows are not rejected by the table.
                cmd.CommandText = "CREATE TABLE gz_project_a ([id] [int]  not null , [project] [varchar] (30) not null,[tablename] [varchar] (20) not null ) ";

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("ls_install.cs createTable_project_a", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 创建管理人员权限表
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo createTable_project_b()
        {
            trinfo.nException = -1;
            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (conn)
            {
                SqlCommand cmd = conn.CreateCommand();
                // Like gz_project_a, this table has an int column and two varchar(30) columns with
                // no key, so duplicate rows are accepted.
                cmd.CommandText = "CREATE TABLE gz_project_b([序号] [int]  not null , [所属模块] [varchar] (30) not null,[字段名称] [varchar] (30) not null ) ";
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                     cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("ls_install.cs createTable_project_b", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 添加默认权限字段
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo ins_Field_project_b()
        {
            ls_publicclass insptfieldDAO = new ls_publicclass(); // 新建操作资源库对象
            // createTable_project_b must run first, since this varchar(6) column goes onto the
            // table it creates; the insField result replaces the shared trinfo.
            trinfo = insptfieldDAO.insField("gz_project_b", "[办公室] varchar(6)");
            return trinfo;
        }

    }
}
