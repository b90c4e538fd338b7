/*
 * Adds, counts, deletes and lists rows of the kh_rank table, opening a new connection for each
 * call from the "lsstring" configuration entry after passing it through Decryplssting. The
 * single-value methods return a transitinfo holding an affected-row or match count, and the list
 * method returns a datasetinfo wrapping a filled DataSet. Every method catches any exception,
 * passes its method tag and message to exlog.insexception, and returns with strException set
 * instead of throwing. Callers therefore have to check strException.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace KH.DAL_SQL
{
    /// <summary>
    /// 客户等第数据层
    /// </summary>
    public class kh_rankDAO
    {
        /// <summary>
        /// Shared result holder for the three single-value methods. Each call assigns a fresh
        /// instance here, so the field always points to the most recent result.
        /// </summary>
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        private GARTATRO.DAL_SQL.ls_exception exlog = new GARTATRO.DAL_SQL.ls_exception();
        private GARTATRO.DAL_SQL.ls_configstring configstringDAO = new GARTATRO.DAL_SQL.ls_configstring();
        /// <summary>
        /// 添加等第
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo insRank(string strRank)
        {
            trinfo = new GARTATRO.Model.transitinfo();
            // The using block disposes the connection on both return paths, including the early
            // return from the catch.
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand mycmd = conn.CreateCommand();
                mycmd.CommandText = "INSERT INTO kh_rank ([rank]) VALUES (@strRank)";
                mycmd.Parameters.AddWithValue("@strRank", strRank);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    // Holds the number of inserted rows, 1 on success. It is not set when the
                    // insert throws, so strException is what signals failure.
                    trinfo.rowsnum = mycmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("kh_rankDAO.cs insRank", ex.Message);
                    trinfo.strException = "添加等第异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }
        /// <summary>
        /// 查询等第
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo selectRankrows(string strRank)
        {
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand mycmd = conn.CreateCommand();
                mycmd.CommandText = "select count(*) from kh_rank where [rank]=@strRank";
                mycmd.Parameters.AddWithValue("@strRank", strRank);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    // count(*) yields one integer: a rank stored twice gives 2 and an unknown rank
                    // gives 0. A caller can use this to test whether a rank already exists.
                    trinfo.rowscount = Convert.ToInt32(mycmd.ExecuteScalar());
                }
                catch (Exception ex)
                {
                    exlog.insexception("kh_rankDAO.cs selectRankrows", ex.Message);
                    trinfo.strException = "查询等第异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 删除等第
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo delRank(string strRank)
        {
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand mycmd = conn.CreateCommand();
                mycmd.CommandText = "DELETE  kh_rank  WHERE [rank]= @strRank";
                mycmd.Parameters.AddWithValue("@strRank", strRank);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    // Removes every row whose rank equals strRank. The count is 0 when nothing
                    // matched and above 1 when duplicates existed.
                    trinfo.rowsnum = mycmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("kh_rankDAO.cs delRank", ex.Message);
                    trinfo.strException = "删除等第异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 列表
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectRankList_view()
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand mycmd = conn.CreateCommand();
                mycmd.CommandText = "select * from kh_rank    ORDER BY [id]";

                SqlDataAdapter myda = new SqlDataAdapter();
                myda.SelectCommand = mycmd;
                DataSet myds = new DataSet();
                try
                {
                    // Fill opens the closed connection itself and closes it again, which is why no
                    // explicit Open is needed here. Rows arrive ordered by id.
                    myda.Fill(myds);
                }
                catch (Exception ex)
                {
                    exlog.insexception("kh_rankDAO.cs selectRankList_view", ex.Message);
                    dsinfo.strException = "查询等第异常。";
                    return dsinfo;
                }
                // Assigned only after a successful fill, so on failure ds stays unset and only
                // strException carries information.
                dsinfo.ds = myds;
            }
            return dsinfo;
        }
    }
}
