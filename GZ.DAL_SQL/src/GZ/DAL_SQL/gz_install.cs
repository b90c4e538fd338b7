/*
 * Prepares the database for the wage module. It counts and inserts a wage-administrator rank row
 * in ls_managerrank, creates the gz_info, gz_postanddepartment, gz_project_a and gz_project_b
 * tables, and seeds gz_info with one row. Each public method decrypts the "lsstring" connection
 * string, opens its own connection and runs one SQL statement. Results go through the shared
 * trinfo field: nException is -1 on success and 1 after a caught exception, which is also written
 * to the error log. Tables must exist before their inserts, so createTable_info has to run before
 * ins_info, and ls_managerrank must already exist for ins_gzrank to insert anything.
 */
using System;
using System.Data.SqlClient;
using System.Configuration;
using System.Data;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace GZ.DAL_SQL
{    
    public class gz_install
    {/// <summary>
     /// THIS IS 数据接入层
     /// </summary>
        ls_configstring configstringDAO = new ls_configstring();//连接字符串
        ls_publicclass publicclassDAO = new ls_publicclass();//所用的公共类对象
        /// <summary>
        /// Every method returns this same field, so a caller holding a result sees it change when
        /// the next method runs on this instance; ins_gzrank is the exception, because it swaps in
        /// a new object.
        /// </summary>
        transitinfo trinfo = new transitinfo();//数据传输类对象 
        /// <summary>
        /// Receives a location tag and the exception message whenever a statement fails; the
        /// methods then report the failure to callers only through nException.
        /// </summary>
        ls_exception exlog = new ls_exception();//数据库错误日志对象


        public transitinfo select_gzrank()
        {
            // Reset to -1 so a failure flag of 1 left by an earlier call does not leak into this
            // result; -1 means no error.
            trinfo.nException = -1;
            // A fresh connection per call; the using block disposes it on every exit path,
            // including the early return from the catch block.
            SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString));
            using (conn)
            {
                SqlCommand command = conn.CreateCommand();
                // Counts rows with the wage-administrator rank; 0 means ins_gzrank still has to
                // insert it.
                command.CommandText = "select count(*) from ls_managerrank where  rank = '工资管理员'";
                try
                {
                    // A newly constructed connection is always Closed, so Open runs on every call.
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    //根据数据取出结果集中的第一个数，然后前面加（int）转换成整数，即（int）command.ExecuteScalar();取结果集的第一个数，之前加（int）转换成整数型
                    trinfo.rowsnum = Convert.ToInt32(command.ExecuteScalar());
                }
                #region 异常处理
                catch (Exception ex)
                {
                    // On failure rowsnum keeps whatever value it held before, so callers must
                    // check nException before trusting the count.
                    this.exlog.insexception("ls_install.cs select_gzrank", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
                #endregion
                return trinfo;
            }
        }
        /// <summary>
        /// Inserts the wage-administrator rank only when none exists. If select_gzrank returns
        /// rowsnum 2, for example, the method returns that result unchanged and inserts nothing.
        /// </summary>
        public transitinfo ins_gzrank()
        {
            trinfo = this.select_gzrank();
            
            // A failed count (nException 1) also stops the insert, so a missing or unreachable
            // ls_managerrank table means no insert is attempted.
            if (trinfo.nException > 0 || trinfo.rowsnum > 0) {
                return trinfo;
            }
            trinfo = null;//手动设置为空值，这样便于回收内存
            // The fresh object is what the caller receives. nException is not set to -1 here, so
            // on success it holds whatever a new transitinfo starts with, and rowsnum from the
            // count is not carried over.
            trinfo = new transitinfo();

                SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString));
                using (conn)
                {
                    SqlCommand command = conn.CreateCommand();
                    command.CommandText = "INSERT INTO ls_managerrank(rank) VALUES ('工资管理员')";
                    try
                    {
                        if (conn.State == ConnectionState.Closed)
                        {
                            conn.Open();
                        }

                        command.ExecuteNonQuery();

                    }
                    #region 异常处理
                    catch (Exception ex)
                    {
                        // Only the new object is marked with the failure; the count result was
                        // already discarded.
                        this.exlog.insexception("ls_install.cs ins_gzrank", ex.Message);
                        trinfo.nException = 1;
                        return trinfo;
                    }
                    #endregion
            
                }
                return trinfo;
        }

        /// <summary>
        /// CREATE TABLE throws if gz_info already exists, so a second run logs the error and
        /// returns nException 1 without altering the table.
        /// </summary>
        public transitinfo createTable_info()//创建工资系统信息表
        {
            trinfo.nException = -1;
            SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString));
            using (conn)
            {
                SqlCommand command = conn.CreateCommand();
                /*新建数据表*/
                command.CommandText = "CREATE TABLE gz_info"
                                      + "([id] [int] IDENTITY (1,1) not null  primary key, "
                                      + "[gzcolnum] [int] not null , "
                                      + "[daterangestaff] [int] not null , "
                                      + "[daterangeadmin] [int] not null ) ";
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    command.ExecuteNonQuery();
                }
                #region 异常处理
                catch (Exception ex)
                {
                    this.exlog.insexception("ls_install.cs createTable_info", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
                #endregion
               
            }
            return trinfo;
        }
        /// <summary>
        /// Adds one settings row on each call; nothing here checks for an existing row, so repeated
        /// calls leave several rows in gz_info.
        /// </summary>
        public transitinfo ins_info()
        {
            trinfo.nException = -1;
            SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString));
            using (conn)
            {
                SqlCommand command = conn.CreateCommand();
                // The values are string literals for int columns and rely on SQL Server's implicit
                // conversion, giving gzcolnum 10, daterangestaff 3 and daterangeadmin 1.
                command.CommandText = "INSERT INTO gz_info"
                                      + "(gzcolnum,daterangestaff,daterangeadmin)"
                                      + " VALUES "
                                      + "('10','3','1')";
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }

                    command.ExecuteNonQuery();
                  
                }
                #region 异常处理
                catch (Exception ex)
                {
                    this.exlog.insexception("ls_install.cs ins_info", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
                #endregion
            }
            return trinfo;
        }

        /// <summary>
        /// The table holds department names under an identity key; no constraint here prevents the
        /// same name from appearing twice.
        /// </summary>
        public transitinfo createTable_postanddepartment()//创建职位和部门信息表
        {
            trinfo.nException = -1;
            SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString));
            using (conn)
            {
                SqlCommand command = conn.CreateCommand();

                /*新建数据表*/
                command.CommandText = "CREATE TABLE gz_postanddepartment"
                                       + "([id] [int] IDENTITY (1,1) not null  primary key, "
                                       + "[部门] [varchar] (50) not null ) ";//<此处是部门>

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }

                    command.ExecuteNonQuery();
                   
                }
                #region 异常处理
                catch (Exception ex)
                {
                    this.exlog.insexception("ls_install.cs createTable_postanddepartment", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
                #endregion

            }
            return trinfo;
        }


        public transitinfo createTable_project_a()//创建默认项目的数据表
        {
            trinfo.nException = -1;
            SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString));
            using (conn)
            {

                // id is neither identity nor primary key, so inserts into gz_project_a must supply
                // id themselves and duplicate ids are accepted; managers is the only nullable
                // column, up to 1000 characters.
                SqlCommand command = conn.CreateCommand();

                /*新建数据表*/
                command.CommandText = "CREATE TABLE gz_project_a "
                                       + "([id] [int]  not null , "
                                       + "[project] [varchar] (50) not null,"
                                       + "[tablename] [varchar] (20) not null ,"
                                       + "[view0] [varchar] (4) not null ,"
                                       + "[managers] [varchar] (1000) null) ";

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    command.ExecuteNonQuery();
            
                }
                #region 异常处理
                catch (Exception ex)
                {
                    this.exlog.insexception("ls_install.cs createTable_project_a", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
                #endregion
                
            }
            
            return trinfo;
        }
        public transitinfo createTable_project_b()//创建默认项目的数据表
        {
            trinfo.nException = -1;
            SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString));
            using (conn)
            {
                // 序号 is numbered automatically by the identity but carries no primary key, and the
                // other three columns are required.
                SqlCommand command = conn.CreateCommand();
                /*新建数据表*/
                command.CommandText = "CREATE TABLE gz_project_b"
                                       + "([序号] [int] IDENTITY (1,1) not null , "
                                       + "[所属模块] [varchar] (50) not null,"
                                       + "[字段名称] [varchar] (50) not null ,"
                                       + "[列名] [varchar] (20) not null) ";
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    command.ExecuteNonQuery();
    
                }
                #region 异常处理
                catch (Exception ex)
                {
                    this.exlog.insexception("ls_install.cs createTable_project_b", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
                #endregion
            }
            return trinfo;
        }

    }
}
