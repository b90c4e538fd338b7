/*
 * Manages the kq_staffip table, which pairs a staff id and name with an IP address. It lists all
 * rows, counts rows for a staff id with or without a specific IP, inserts a pairing, and deletes
 * all pairings for a staff id. Every method opens its own connection from the "lsstring"
 * configuration entry after passing it through configstringDAO.Decryplssting, runs one statement
 * and returns a result object. Failures are not thrown: the exception message goes to
 * exlog.insexception and a fixed Chinese message is placed in strException. Counts are reported in
 * rowscount and write results in rowsnum.
 */
using System;
using System.Data;
using GARTATRO.Model;
using System.Data.SqlClient;
using System.Configuration;
using GARTATRO.DAL_SQL;
namespace KQ.DAL_SQL
{
    public class kq_staffipDAO
    {
        /// <summary>
        /// Replaced by a new instance at the start of every method before being filled and
        /// returned.
        /// </summary>
        datasetinfo dsinfo = new datasetinfo();
        transitinfo trinfo = new transitinfo();
        ls_exception exlog = new ls_exception();
         ls_configstring configstringDAO = new ls_configstring();
        /// <summary>
        /// 查找绑定IP集合
        /// </summary>
        /// <returns>dsinfo 返回结果集,strException异常消息</returns>
        public datasetinfo selectsatffiplist()
        {
            dsinfo = new datasetinfo();
            using (SqlConnection cmSql = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                // All columns and rows are loaded; Fill opens and closes the connection itself.
                SqlDataAdapter sda = new SqlDataAdapter("select * from kq_staffip", cmSql);
                DataSet dstemp = new DataSet();
                try
                {
                    sda.Fill(dstemp);
                }
                catch (Exception ex)
                {
                    exlog.insexception("kq_staffipDAO.cs selectsatffiplist", ex.Message);
                    dsinfo.strException = "查询绑定IP异常。";
                    return dsinfo;
                }
                dsinfo.ds = dstemp;
            }
            return dsinfo;

        }
        /// <summary>
        /// 查询员工是否绑定此IP
        /// </summary>
        /// <param name="strStaffid">职员id</param>
        /// <param name="strIP">IP地址</param>
        /// <returns>rowscount 表示正真数据，1绑定，0未找到</returns>
        public transitinfo selectstaffip(string strStaffid, string strIP)
        {
            trinfo = new transitinfo();
            using (SqlConnection cnSql = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand comm = cnSql.CreateCommand();
                // Counts rows matching both staffid and ip, so a staff member bound only to other
                // IPs still yields 0 here.
                comm.CommandText = "select count(*) from [kq_staffip] where staffid=@staffid AND ip=@ip";
                comm.CommandType = CommandType.Text;
                comm.Parameters.AddWithValue("@staffid", strStaffid);
                comm.Parameters.AddWithValue("@ip", strIP);
                try
                {
                    if (cnSql.State == ConnectionState.Closed)
                        cnSql.Open();
                    // ExecuteScalar returns the single COUNT(*) value, converted to int: 0 means
                    // no binding and any positive value means at least one matching row, e.g. 1
                    // for one stored pairing.
                    trinfo.rowscount = Convert.ToInt32(comm.ExecuteScalar());
                }
                catch (Exception er)
                {
                    exlog.insexception("kq_staffipDAO.cs selectstaffip", er.Message);
                    trinfo.strException = "查询绑定IP异常。";
                    // On error rowscount is not assigned, so reading rowscount alone cannot tell a
                    // failed query from a missing binding; strException must be checked alongside
                    // it.
                    return trinfo;
                }
            }
            return trinfo;

        }
         /// <summary>
        /// 查询员工是否绑定IP
        /// </summary>
        /// <param name="strStaffid">职员id</param>       
        /// <returns>rowscount 表示正真数据，0未找到</returns>
        public transitinfo selectstaffip(string strStaffid)
        {
            trinfo = new transitinfo();
            using (SqlConnection cnSql = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand comm = cnSql.CreateCommand();
                // This overload ignores the IP and counts every row for the staff id, so it
                // answers whether the staff member has any binding at all.
                comm.CommandText = "select count(*) from [kq_staffip] where staffid=@staffid";
                comm.CommandType = CommandType.Text;
                comm.Parameters.AddWithValue("@staffid", strStaffid);
               
                try
                {
                    if (cnSql.State == ConnectionState.Closed)
                        cnSql.Open();
                    trinfo.rowscount = Convert.ToInt32(comm.ExecuteScalar());
                }
                catch (Exception er)
                {
                    // Uses the same log label as the two-argument overload, so log entries do not
                    // say which overload failed.
                    exlog.insexception("kq_staffipDAO.cs selectstaffip", er.Message);
                    trinfo.strException = "查询绑定IP异常。";
                    return trinfo;
                }
            }
            return trinfo;

        }
        /// <summary>
        /// 绑定IP
        /// </summary>
        /// <param name="strstaffid">职员id</param>
        /// <param name="strStaffname">职员名字</param>
        /// <param name="strIP">IP地址</param>
        /// <returns>rowsnum 影响行数,strException异常消息</returns>
        public transitinfo insIP(string strstaffid, string strStaffname, string strIP)
        {
            trinfo = new transitinfo();
            using (SqlConnection cnSql = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand comm = cnSql.CreateCommand();
                // The insert does not consult existing rows, so whether a repeated staffid/ip pair
                // is accepted depends on the table's own constraints.
                comm.CommandText = "INSERT INTO kq_staffip ([staffid],[staffname],[ip]) VALUES (@staffid,@staffname,@ip)";
                comm.Parameters.AddWithValue("@staffid", strstaffid);
                comm.Parameters.AddWithValue("@staffname", strStaffname);
                comm.Parameters.AddWithValue("@ip", strIP);
                try
                {
                    if (cnSql.State == ConnectionState.Closed)
                        cnSql.Open();
                    // One row is written, so success gives rowsnum 1.
                    trinfo.rowsnum = comm.ExecuteNonQuery();
                }
                catch (Exception er)
                {
                    exlog.insexception("kq_staffipDAO.cs insIP", er.Message);
                    trinfo.strException = "插入一IP异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }
        /// <summary>
        /// 删除绑定IP
        /// </summary>
        /// <param name="strStaffid">职员id</param>
        /// <returns>rowsnum 影响行数,strException异常消息</returns>
        public transitinfo delIP(string strStaffid)
        {
            trinfo = new transitinfo();
            using (SqlConnection cnSql = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand comm = cnSql.CreateCommand();
                // Removes every binding row for the staff id regardless of IP; rowsnum is the
                // number removed, e.g. 2 for a member bound to two addresses, or 0 if none
                // existed.
                comm.CommandText = "DELETE  kq_staffip  WHERE [staffid]= @staffid";               
                comm.Parameters.AddWithValue("@staffid", strStaffid);
               
                try
                {
                    // A freshly created connection is closed, so this Open always runs before
                    // ExecuteNonQuery.
                    if (cnSql.State == ConnectionState.Closed)
                        cnSql.Open();
                    trinfo.rowsnum = comm.ExecuteNonQuery();
                }
                catch (Exception er)
                {
                    exlog.insexception("kq_staffipDAO.cs delIP", er.Message);
                    trinfo.strException = "删除IP异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
    }
}
