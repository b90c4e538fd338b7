/*
 * Manages the kq_iplist table of IP ranges, in which each row holds an ipstar and ipend pair: one
 * method lists all rows, one adds a pair and one deletes a row by id. Each call opens its own
 * connection from the decrypted "lsstring" setting, logs any error and reports it through
 * strException instead of throwing.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;

using System.Configuration;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;

namespace KQ.DAL_SQL
{
    public class kq_iplistDAO
    {
        private datasetinfo dsinfo = new datasetinfo();
        private transitinfo trinfo = new transitinfo();

        private ls_exception exlog = new ls_exception();
        private ls_configstring configstringDAO = new ls_configstring();
        /// <summary>
        /// 查询IP列表
        /// </summary>
        /// <returns></returns>
        public datasetinfo selectkqiplist()
        {
            dsinfo = new datasetinfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                // No filter or order is applied, so every row comes back in whatever order the
                // server returns.
                string cmdStr = "select * from kq_iplist";
                SqlDataAdapter da = new SqlDataAdapter(cmdStr, cn);
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception er)
                {
                    exlog.insexception("kq_iplistDAO.cs selectkqiplist", er.Message);
                    dsinfo.strException = "查询IP列表异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// Stores both addresses as given; nothing here checks their format or that ipstar comes
        /// before ipend. A null argument leaves its parameter without a value, so the command fails
        /// and the error ends up in strException.
        /// </summary>
        public transitinfo insIP(string strIPStar, string strIPEnd)
        {
            trinfo = new transitinfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cm = cn.CreateCommand();
                cm.CommandText = "INSERT INTO kq_iplist ([ipstar],[ipend]) VALUES (@ipstar,@ipend)";
                cm.Parameters.AddWithValue("@ipstar", strIPStar);
                cm.Parameters.AddWithValue("@ipend", strIPEnd);
                try
                {
                    if (cn.State == ConnectionState.Closed) cn.Open();
                    trinfo.rowsnum = cm.ExecuteNonQuery();
                }
                catch (Exception er)
                {
                    exlog.insexception("kq_iplistDAO.cs insIP", er.Message);
                    trinfo.strException = "添加IP段异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// The id arrives as a string and is sent as a string parameter, so the server converts it
        /// to the id column's type, and text that doesn't convert raises an error that ends up in
        /// strException. rowsnum is 0 when no row has that id.
        /// </summary>
        public transitinfo delIPid(string strId)
        {
            trinfo = new transitinfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cm = cn.CreateCommand();
                cm.CommandText = "DELETE  kq_iplist  WHERE [id]= @id";
                cm.Parameters.AddWithValue("@id", strId);
                try  //执行
                {
                    if (cn.State == ConnectionState.Closed) cn.Open();
                    trinfo.rowsnum = cm.ExecuteNonQuery();
                }
                catch (Exception er)
                {
                    exlog.insexception("kq_iplistDAO.cs delIPid", er.Message);
                    trinfo.strException = "删除IP段异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
    }
}
