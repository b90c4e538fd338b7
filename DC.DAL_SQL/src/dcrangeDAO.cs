/*
 * Records the survey ranges of a questionnaire as separate rows of dc_range, keyed by dcid plus a
 * range text. The class adds a range and counts exact dcid and range matches, which is how a
 * caller finds out whether a range is already present, since AddRange itself inserts without
 * checking. It also lists all ranges, fetches a single range as display text, and deletes either
 * all ranges of a questionnaire or a single one. Each method opens its own connection from the
 * decrypted "lsstring" connection string and swallows exceptions after logging them.
 */
using System;
using System.Data;
using System.Configuration;
using System.Data.SqlClient;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;

namespace DC.DAL_SQL
{
    public class dcrangeDAO
    {
        /// <summary>
        /// Used by selectconn so that Convert.ToInt32 converts the count with a fixed culture.
        /// </summary>
        CultureProvider culture = new CultureProvider();
        ls_configstring configstringDAO = new ls_configstring();
        transitinfo trinfo = new transitinfo();
        datasetinfo dsinfo = new datasetinfo();
        ls_exception exlog = new ls_exception();
        /// <summary>
        /// 添加调查范围
        /// </summary>
        /// <param name="dcid">问卷ID</param>
        /// <param name="range">范围</param>
        /// <returns>传对象trinfo返回影响行数与是否异常</returns>
        public transitinfo AddRange(string dcid, string range)
        {
            // A new instance keeps rowsnum and strException from an earlier call out of this
            // result.
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand comm = conn.CreateCommand();
                // Inserts without checking for an existing row, so calling this twice with the
                // same dcid and range stores two identical rows. selectconn gives the count needed
                // to avoid that.
                comm.CommandText = "INSERT INTO [dc_range] (dcid,range)VALUES (@dcid,@range)";
                comm.Parameters.AddWithValue("@dcid", dcid);
                comm.Parameters.AddWithValue("@range", range);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    trinfo.rowsnum = comm.ExecuteNonQuery();
                }
                catch (Exception ex) //捕获到异常信息
                {
                    exlog.insexception("dcrangeDAO.cs AddRange", ex.Message);
                    trinfo.strException = "添加调查范围异常。";
                    return trinfo;
                }
                finally
                {
                }
                return trinfo;
            }
        }
        /// <summary>
        /// 检查添加的省市是否已经存在
        /// </summary>
        /// <param name="dcid">问卷ID</param>
        /// <param name="range">范围</param>
        /// <returns>返回已存在的记录数</returns>
        public int selectconn(string dcid, string range)
        {
            // i starts at 0, and the catch block returns it unchanged. A result of 0 therefore
            // means either "not present" or "query failed".
            int i = 0;
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand comm = conn.CreateCommand();
                comm.CommandText = "select count(*) from dc_range where dcid=@dcid AND range=@range";
                comm.Parameters.AddWithValue("@dcid", dcid);
                comm.Parameters.AddWithValue("@range", range);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    // count(*) always produces one value, for example 2 if the same range was
                    // added twice. Convert.ToInt32 turns it into an int.
                    i = Convert.ToInt32(comm.ExecuteScalar(), culture.cu());
                }
                catch (Exception ex) //捕获到异常信息
                {
                    exlog.insexception("dcrangeDAO.cs selectconn", ex.Message);
                    return i;
                }
                finally
                {
                }
                return i;
            }
        }
        /// <summary>
        /// 查看问卷调查范围
        /// </summary>
        /// <param name="dcid">问卷ID</param>
        /// <returns>传对象dsinfo返回调查范围与是否异常</returns>
        public datasetinfo selectRange(string dcid)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand comm = conn.CreateCommand();
                comm.CommandText = "select range from [dc_range] where dcid=@dcid";
                comm.Parameters.AddWithValue("@dcid", dcid);
                SqlDataAdapter adapter = new SqlDataAdapter();
                adapter.SelectCommand = comm;
                DataSet ds = new DataSet();
                try
                {
                    // Fill manages opening and closing the connection. On an exception, ds is not
                    // set and strException carries the message.
                    adapter.Fill(ds);
                }
                catch (Exception ex) //捕获到异常信息
                {
                    exlog.insexception("dcrangeDAO.cs selectRange", ex.Message);
                    dsinfo.strException = "查询调查范围异常。";
                    return dsinfo;
                }
                dsinfo.ds = ds;
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询返回的范围
        /// </summary>
        /// <param name="dcid">问卷ID</param>
        /// <returns>返回一个字符串strRange，直接用显示该范围</returns>
        public string selectRangeTop1(string dcid)
        {
            // strRange stays "" when the questionnaire has no range row, when that row's range is
            // NULL, or when the query fails.
            string strRange = "";
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand comm = conn.CreateCommand();
                // With no ORDER BY, the server decides which row TOP 1 returns when a
                // questionnaire has several ranges.
                comm.CommandText = "select TOP 1 range from [dc_range] where dcid=@dcid";
                comm.Parameters.AddWithValue("@dcid", dcid);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    object objResult = comm.ExecuteScalar();//返回查询结果中的第一行的第一列
                    if (objResult != null) strRange = objResult.ToString();
                }
                catch (Exception ex) //捕获到异常信息
                {
                    exlog.insexception("dcrangeDAO.cs selectRangeTop1", ex.Message);
                    return strRange;
                }
                finally
                {
                }
                return strRange;
            }
        }
        /// <summary>
        /// 删除问卷的调查范围
        /// </summary>
        /// <param name="dcid">问卷ID</param>
        /// <returns>传对象trinfo返回影响行数与是否异常</returns>
        public transitinfo delRange(string dcid)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand comm = conn.CreateCommand();
                // Removes every range of the questionnaire. rowsnum reports how many were deleted,
                // and 0 means there were none.
                comm.CommandText = "DELETE  dc_range  WHERE dcid=@dcid";
                comm.Parameters.AddWithValue("@dcid", dcid);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    trinfo.rowsnum = comm.ExecuteNonQuery();
                }
                catch (Exception ex) //捕获到异常信息
                {
                    exlog.insexception("dcrangeDAO.cs delRange", ex.Message);
                    trinfo.strException = "删除一行异常。";
                    return trinfo;
                }
                finally
                {
                }
                return trinfo;
            }
        }
        /// <summary>
        /// 删除问卷的调查范围,区分
        /// </summary>
        /// <param name="dcid">问卷ID</param>
        /// <param name="range">范围方位</param>
        /// <returns>传对象trinfo返回影响行数与是否异常</returns>
        public transitinfo delRange(string dcid, string range)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand comm = conn.CreateCommand();
                comm.CommandText = "DELETE  dc_range  WHERE dcid=@dcid AND range=@range";
                comm.Parameters.AddWithValue("@dcid", dcid);
                comm.Parameters.AddWithValue("@range", range);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    trinfo.rowsnum = comm.ExecuteNonQuery();
                }
                catch (Exception ex) //捕获到异常信息
                {
                    exlog.insexception("dcrangeDAO.cs delRange", ex.Message);
                    trinfo.strException = "删除一行异常。";
                    return trinfo;
                }
                finally
                {
                }
                return trinfo;
            }
        }
    }
}
