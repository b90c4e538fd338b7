/*
 * Reads rows of the kh_evaluationset table for three lookups: the distinct evaluationdate values
 * for one lock value, all rows for one evaluationdate and lock, and all rows for one
 * evaluationdate whatever its lock. Each method opens its own connection from the lsstring
 * connection string, which it first passes through configstringDAO.Decryplssting. It then fills a
 * DataSet with a parameterised query and returns it in a fresh datasetinfo. On any exception it
 * hands the message to exlog.insexception, sets strException and returns without assigning ds.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;

namespace KH.DAL_SQL
{
    public class kh_evaluationsetDAO{

        /// <summary>
        /// Replaced by a new datasetinfo at the start of every call, so an object returned earlier
        /// is not altered by a later call on the same instance.
        /// </summary>
        private datasetinfo dsinfo = new datasetinfo();
        private ls_exception exlog = new ls_exception();
        private ls_configstring configstringDAO = new ls_configstring();

        /// <summary>
        /// 查询年份
        /// </summary>
        /// <returns></returns>
        public datasetinfo selectevaluationdate_y(string strLock)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = cn.CreateCommand();
                // evaluationdate is an nvarchar column, so DESC sorts it as text: "9" comes before
                // "10". Rows whose lock is NULL never match lock = @lock.
                cmd.CommandText = "select distinct evaluationdate from [kh_evaluationset] where lock =@lock order by evaluationdate DESC";
                // A null strLock leaves the parameter without a value, so the command fails inside
                // Fill and the catch below handles it.
                cmd.Parameters.AddWithValue("@lock", strLock);
                cmd.CommandType = System.Data.CommandType.Text;
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    // Fill opens the closed connection itself and closes it again, so no explicit
                    // Open is needed here.
                    da.Fill(ds);//创建数据集
                }
                catch (Exception doEx)
                {
                    exlog.insexception("kh_evaluationDAO.cs selectevaluationdate_y", doEx.Message);
                    dsinfo.strException = "查询年度列表异常。";
                    return dsinfo;
                }
                // Only reached when Fill succeeded; the using block disposes the connection right
                // after.
                dsinfo.ds = ds;
            }
            return dsinfo;
        }


        /// <summary>
        /// 查询年份
        /// </summary>
        /// <returns></returns>
        public datasetinfo selectevaluationdate_year(string strEvaluationdate, string strLock)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = cn.CreateCommand();
                // Every returned row has the same evaluationdate, so this ORDER BY does not fix
                // their order among themselves.
                cmd.CommandText = "select * from [kh_evaluationset] where evaluationdate=@evaluationdate and lock =@lock order by evaluationdate";
                cmd.Parameters.AddWithValue("@lock", strLock);
                cmd.Parameters.AddWithValue("@evaluationdate", strEvaluationdate);
                cmd.CommandType = System.Data.CommandType.Text;
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);//创建数据集
                }
                catch (Exception doEx)
                {
                    exlog.insexception("kh_evaluationDAO.cs selectevaluationdate_year", doEx.Message);
                    dsinfo.strException = "查询考核设置异常。";
                    return dsinfo;
                }
                dsinfo.ds = ds;
            }
            return dsinfo;
        }

        /// <summary>
        /// 判断是否设置的考核
        /// </summary>
        /// <returns></returns>
        public datasetinfo selectevaluationdate(string strEvaluationdate)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = cn.CreateCommand();
                // There is no lock filter, so a row for the date counts whatever its lock; an
                // empty result table means no setting exists for that date.
                cmd.CommandText = "select * from [kh_evaluationset] where evaluationdate=@evaluationdate order by evaluationdate";
                cmd.Parameters.AddWithValue("@evaluationdate", strEvaluationdate);
                cmd.CommandType = System.Data.CommandType.Text;
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);//创建数据集
                }
                catch (Exception doEx)
                {
                    exlog.insexception("kh_evaluationDAO.cs selectevaluationdate", doEx.Message);
                    dsinfo.strException = "查询考核设置异常。";
                    return dsinfo;
                }
                dsinfo.ds = ds;
            }
            return dsinfo;
        }



    }
}
