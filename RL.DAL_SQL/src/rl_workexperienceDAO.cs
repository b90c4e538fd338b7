/*
 * Reads and writes rows of the SQL Server table rl_workexperience, where A1 together with datestar
 * identifies a row, and returns each result inside a datasetinfo or transitinfo object. Each
 * method builds its own SqlConnection from the "lsstring" connection string after passing it
 * through configstringDAO.Decryplssting. It then runs one parameterized statement, and the
 * connection is disposed when its using block ends. Query methods fill a DataSet through
 * SqlDataAdapter, while the write and count methods open the connection themselves and report a
 * number in rowscount. Exceptions do not reach the caller: each catch logs through
 * exlog.insexception and sets strException, so callers must check strException. The methods need
 * no call order, and they share only the dsinfo and trinfo fields, which each call replaces.
 */
using System;
using System.Linq;
using GARTATRO.DAL_SQL;
using System.Data.SqlClient;
using System.Data;
using System.Configuration;
using Microsoft.SqlServer.Server;
using GARTATRO.Model;

namespace RL.DAL_SQL
{
    /// <summary>
    /// No connection is kept between calls, so an instance can be reused for any sequence of reads
    /// and writes.
    /// </summary>
    public class rl_workexperienceDAO
    {
        mg mg = new mg();
        /// <summary>
        /// Receives every caught exception message together with a text label naming this file and
        /// a method.
        /// </summary>
        ls_exception exlog = new ls_exception();
        /// <summary>
        /// Holds the result of the latest write or count call, and is replaced by a new transitinfo
        /// at the start of each such method, so an object already returned is not changed by later
        /// calls.
        /// </summary>
        transitinfo trinfo = new transitinfo();
        /// <summary>
        /// Holds the result of the latest query in the same way: each query method assigns a new
        /// datasetinfo before filling it.
        /// </summary>
        datasetinfo dsinfo = new datasetinfo();

        rl_fielddictDAO rl_fielddictDAO = new rl_fielddictDAO();

        /// <summary>
        /// Supplies Decryplssting, which is applied to the lsstring connection string every time a
        /// connection is created.
        /// </summary>
        ls_configstring configstringDAO = new ls_configstring();

        /// <summary>
        /// Returns every row whose A1 equals strA1, with the earliest datestar first as sorted by
        /// SQL Server; an A1 with no rows still yields a DataSet holding one empty table.
        /// </summary>
        public datasetinfo selectListA1(string strA1)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection mysqlcon = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = mysqlcon.CreateCommand();
                cmd.CommandText = "select * from rl_workexperience  where A1=@A1 Order by [datestar]";
                cmd.Parameters.AddWithValue("@A1", strA1);
                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                sda.SelectCommand = cmd;
                try
                {
                    // Fill opens the closed connection itself and closes it again afterwards,
                    // which is why the query methods never call Open.
                    sda.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("rl_workexperienceDAO.cs selectListA1", ex.Message);

                    // ds is not assigned on this path, so strException is the only sign that the
                    // query failed.
                    dsinfo.strException = "查询工作简历异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 写入一个工作经历
        /// </summary>
        /// <param name="strA1"></param>
        /// <param name="strA2"></param>
        /// <param name="strA4"></param>
        /// <param name="strDatestar"></param>
        /// <param name="strDateend"></param>
        /// <param name="strWorkplace"></param>
        /// <param name="strPost"></param>
        /// <param name="strRemark"></param>
        public transitinfo ins_workexperience(string strA1, string strA2, string strA4, string strDatestar, string strDateend, string strWorkplace, string strPost, string strRemark)
        {
            trinfo = new transitinfo();
            using (SqlConnection mysqlcon = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = mysqlcon.CreateCommand();
                // All eight columns are set from the arguments, in the same order as the VALUES
                // list; the insert itself does not look for an existing row with the same A1 and
                // datestar, which selectrows can count beforehand.
                cmd.CommandText="INSERT INTO rl_workexperience([A1],[A2],[A4],[datestar],[dateend],[workplace],[post],[remark]) " +
                      " VALUES (@A1,@A2,@A4,@datestar,@dateend,@workplace,@post,@remark)";
            
                // AddWithValue types each parameter from the C# string, so dates travel as text
                // and any conversion to the column type happens in SQL Server. A null argument is
                // not sent as DBNull, and the command then fails into the catch below.
                cmd.Parameters.AddWithValue("@A1", strA1);
                      cmd.Parameters.AddWithValue("@A2", strA2);
                      cmd.Parameters.AddWithValue("@A4", strA4);
                      cmd.Parameters.AddWithValue("@datestar", strDatestar);
                      cmd.Parameters.AddWithValue("@dateend", strDateend);
                      cmd.Parameters.AddWithValue("@workplace", strWorkplace);
                      cmd.Parameters.AddWithValue("@post", strPost);
                      cmd.Parameters.AddWithValue("@remark", strRemark);
               

                try
                {
                    // The connection was created a few lines above, so it is always Closed here
                    // and Open always runs.
                    if (mysqlcon.State == System.Data.ConnectionState.Closed)
                    {
                        mysqlcon.Open();
                    }
                    // ExecuteNonQuery returns the number of affected rows, which is 1 for this
                    // single-row insert when it succeeds.
                    trinfo.rowscount = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("rl_workexperienceDAO.cs ins_workexperience", ex.Message);

                    trinfo.strException = "写入工作简历表异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        public transitinfo selectrows(string strA1, string strDatestar)
        {
            trinfo = new transitinfo();
            using (SqlConnection mysqlcon = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = mysqlcon.CreateCommand();
                // Counts the rows that share the A1 and datestar pair used by delworkexperience
                // and updateWorkexperience to find a row. A result of 0 means no such row, and 1
                // or more means an insert with this pair would repeat it.
                cmd.CommandText = "select count(*) from rl_workexperience where [A1]=@A1 AND [datestar]=@datestar ";

                cmd.Parameters.AddWithValue("@A1", strA1);
                cmd.Parameters.AddWithValue("@datestar", strDatestar);

                try
                {
                    if (mysqlcon.State == System.Data.ConnectionState.Closed)
                    {
                        mysqlcon.Open();
                    }
                    // ExecuteScalar returns the single count(*) value as an object, and
                    // Convert.ToInt32 turns it into the int stored in rowscount.
                    trinfo.rowscount = Convert.ToInt32(cmd.ExecuteScalar(), mg.cu());
                }
                catch (Exception ex)
                {
                    exlog.insexception("rl_workexperienceDAO.cs selectrows", ex.Message);

                    trinfo.strException = "查询数据异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        public transitinfo delworkexperience(string strA1, string strDatestar)
        {
            trinfo = new transitinfo();
            using (SqlConnection mysqlcon = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = mysqlcon.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // Removes every row matching both A1 and datestar; when nothing matches, rowscount
                // is 0 and this is not treated as an error.
                cmd.CommandText = "DELETE rl_workexperience  where  [A1]=@A1 AND [datestar]=@datestar";
                cmd.Parameters.AddWithValue("@A1", strA1);

                cmd.Parameters.AddWithValue("@datestar", strDatestar);

                try
                {
                    if (mysqlcon.State == System.Data.ConnectionState.Closed)
                    {
                        mysqlcon.Open();
                    }
                    // rowscount reports how many rows were deleted, so a caller can tell a missing
                    // row (0) from a deleted one (1 or more).
                    trinfo.rowscount = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("rl_workexperienceDAO.cs delworkexperience", ex.Message);
                    trinfo.strException = "删除简历异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        public transitinfo delworkexperience_staff(string strStaffnumber)
        {
            trinfo = new transitinfo();
            using (SqlConnection mysqlcon = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = mysqlcon.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // Removes all rows with this A1 regardless of datestar; strStaffnumber is bound to
                // @A1, and rowscount gives how many rows went.
                cmd.CommandText = "DELETE rl_workexperience  where  [A1]=@A1 ";
                cmd.Parameters.AddWithValue("@A1", strStaffnumber);

                

                try
                {
                    if (mysqlcon.State == System.Data.ConnectionState.Closed)
                    {
                        mysqlcon.Open();
                    }
                    trinfo.rowscount = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("rl_workexperienceDAO.cs delworkexperience_staff", ex.Message);

                    trinfo.strException = "删除简历异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }


        public transitinfo updateWorkexperience(string strA1,  string strDatestar, string strDateend, string strWorkplace, string strPost, string strRemark)
        {
            trinfo = new transitinfo();
            using (SqlConnection mysqlcon = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = mysqlcon.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // Only dateend, workplace, post and remark change. A1 and datestar select the row
                // and are never rewritten, so moving an entry to another start date through this
                // class takes a delete followed by an insert.
                cmd.CommandText = "UPDATE rl_workexperience SET dateend=@dateend,workplace=@workplace,post=@post,remark=@remark" +
                                  " where  [A1]=@A1 AND [datestar]=@datestar ";
                cmd.Parameters.AddWithValue("@A1", strA1);
              
                cmd.Parameters.AddWithValue("@datestar", strDatestar);

                cmd.Parameters.AddWithValue("@dateend", strDateend);
                cmd.Parameters.AddWithValue("@workplace", strWorkplace);
                cmd.Parameters.AddWithValue("@post", strPost);
                cmd.Parameters.AddWithValue("@remark", strRemark);

                try
                {
                    if (mysqlcon.State == System.Data.ConnectionState.Closed)
                    {
                        mysqlcon.Open();
                    }

                    // When no row matches the pair, ExecuteNonQuery returns 0 and strException
                    // stays unset, so callers must read rowscount to detect that nothing was
                    // updated.
                    trinfo.rowscount = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("rl_workexperienceDAO.cs updateWorkexperience", ex.Message);

                    trinfo.strException = "更新考核记录异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }



        /// <summary>
        /// 信息查询
        /// </summary>
        /// <param name="strStaff"></param>
        /// <param name="strDepartment"></param>
        /// <param name="strZaizhiId"></param>
        /// <returns></returns>
        public datasetinfo selectList_tiaojian(string strStaff, string strDepartment, string strZaizhiId)
        {
            dsinfo = new datasetinfo();

            using (SqlConnection mysqlcon = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = mysqlcon.CreateCommand();
                // strStaff is matched two ways at once, exactly against A1 or as a substring of
                // A2, so the same input finds rows by either column. Rows come back grouped by A1
                // and ordered by datestar within each A1. Work rows without an rl_archivaldata
                // match are dropped despite the LEFT OUTER join, because their A34 is NULL and
                // fails the A34 equality.
                cmd.CommandText = "select rl_workexperience.* from rl_workexperience " +
                    " LEFT OUTER join rl_archivaldata ON rl_workexperience.A1 =rl_archivaldata.A1 where " +
                "(rl_workexperience.A1=@A1 OR rl_workexperience.A2  LIKE @A2) AND rl_workexperience.A4=@A4 AND rl_archivaldata.A34=@A34 " +
                "order by rl_workexperience.A1,rl_workexperience.datestar";

                // Parameters are bound by name, so the order of these calls need not follow their
                // order in the SQL text.
                cmd.Parameters.AddWithValue("@A34", strZaizhiId);
                cmd.Parameters.AddWithValue("@A4", strDepartment);
                cmd.Parameters.AddWithValue("@A1", strStaff);

                // Wrapping the value in % lets LIKE match anywhere in A2, so "abc" matches an A2
                // of "xabcy". An empty strStaff gives "%%", which matches every non-NULL A2 and
                // leaves only the department and A34 filters. Any % or _ inside strStaff keeps its
                // LIKE meaning.
                cmd.Parameters.AddWithValue("@A2", "%" + strStaff + "%");

                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                sda.SelectCommand = cmd;
                try
                {
                    sda.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("rl_workexperienceDAO.cs selectList_tiaojian", ex.Message);
                    dsinfo.strException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 信息查询不指定部门
        /// </summary>
        /// <param name="strStaff"></param>
        /// <param name="strZaizhiId"></param>
        /// <returns></returns>
        public datasetinfo selectList_tiaojianA(string strStaff, string strZaizhiId)
        {
            dsinfo = new datasetinfo();

            using (SqlConnection mysqlcon = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = mysqlcon.CreateCommand();
                // Runs the same search as the three-argument selectList_tiaojian without the A4
                // department filter; the A34 test still drops work rows that have no
                // rl_archivaldata match.
                cmd.CommandText = "select rl_workexperience.* from rl_workexperience " +
                    " LEFT OUTER join rl_archivaldata ON rl_workexperience.A1 =rl_archivaldata.A1 where " +
                    "(rl_workexperience.A1=@A1 OR rl_workexperience.A2  LIKE @A2) AND rl_archivaldata.A34=@A34 " +
                    "order by rl_workexperience.A1,rl_workexperience.datestar";

                cmd.Parameters.AddWithValue("@A34", strZaizhiId);
              
                cmd.Parameters.AddWithValue("@A1", strStaff);

                cmd.Parameters.AddWithValue("@A2", "%" + strStaff + "%");

                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                sda.SelectCommand = cmd;
                try
                {
                    sda.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("rl_workexperienceDAO.cs selectList_tiaojian", ex.Message);
                    dsinfo.strException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

     
        /// <summary>
        /// 信息查询 不指定在职状态
        /// </summary>
        /// <param name="strStaff"></param>
        /// <param name="strDepartment"></param>
        /// <returns></returns>
        public datasetinfo selectList_tiaojian(string strStaff, string strDepartment)
        {
            dsinfo = new datasetinfo();

            using (SqlConnection mysqlcon = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = mysqlcon.CreateCommand();
                // Without an A34 test, the LEFT OUTER join keeps work rows that lack an
                // rl_archivaldata match. An A1 with several rl_archivaldata rows returns each of
                // its work rows once per match.
                cmd.CommandText = "select rl_workexperience.* from rl_workexperience " +
                    " LEFT OUTER join rl_archivaldata ON rl_workexperience.A1 =rl_archivaldata.A1 where " +
                "(rl_workexperience.A1=@A1 OR rl_workexperience.A2  LIKE @A2) AND rl_workexperience.A4=@A4 " +
                "order by rl_workexperience.A1,rl_workexperience.datestar";

               
                cmd.Parameters.AddWithValue("@A4", strDepartment);
                cmd.Parameters.AddWithValue("@A1", strStaff);

                cmd.Parameters.AddWithValue("@A2", "%" + strStaff + "%");

                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                sda.SelectCommand = cmd;
                try
                {
                    sda.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("rl_workexperienceDAO.cs selectList_tiaojian", ex.Message);
                    dsinfo.strException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 信息查询  不指定部门/在职状态
        /// </summary>
        /// <param name="strStaff"></param>
        /// <returns></returns>
        public datasetinfo selectList_tiaojianA(string strStaff)
        {
            dsinfo = new datasetinfo();

            using (SqlConnection mysqlcon = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = mysqlcon.CreateCommand();
                // Only the strStaff test remains, across all departments. With an empty strStaff
                // this returns every row whose A2 is non-NULL, plus rows whose A1 is the empty
                // string, each repeated once per rl_archivaldata match as in the overloads above.
                cmd.CommandText = "select rl_workexperience.* from rl_workexperience " +
                    " LEFT OUTER join rl_archivaldata ON rl_workexperience.A1 =rl_archivaldata.A1 where " +
                "(rl_workexperience.A1=@A1 OR rl_workexperience.A2  LIKE @A2) " +
                "order by rl_workexperience.A1,rl_workexperience.datestar";

                cmd.Parameters.AddWithValue("@A1", strStaff);

                cmd.Parameters.AddWithValue("@A2", "%" + strStaff + "%");

                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                sda.SelectCommand = cmd;
                try
                {
                    sda.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("rl_workexperienceDAO.cs selectList_tiaojian", ex.Message);
                    dsinfo.strException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        
    }
}
