/*
 * Reads, inserts and deletes rows of the ys_categories table, with each method opening its own
 * SqlConnection from the decrypted connection string and closing it through using. Failures are
 * not thrown to the caller: the exception message is logged through exlog, and a fixed Chinese
 * message is placed in StrException of the returned result object. Callers therefore check
 * StrException rather than catching exceptions, and insert and delete report the affected row
 * count in SuccessRows.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;

namespace YS.DAL_SQL
{
    /// <summary>
    /// 文件类别DAO
    /// </summary>
    public class YsCategoriesDAO
    {
        /// <summary>
        /// Replaced by a new instance at the start of each insert or delete, so a call's result
        /// never carries values set by an earlier call.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();
        /// <summary>
        /// 添加类别
        /// </summary>
        public TransitInfo InsCategories(string categories)
        {
            this.trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = @"INSERT INTO ys_categories (categories) VALUES (@categories)";
                // The category text is bound as a parameter value, so quotes in a category name
                // need no escaping.
                cmd.Parameters.AddWithValue("@categories", categories);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // Row count reported by the server, so inserting one row yields 1. It stays
                    // unassigned when the command throws.
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // Only ex.Message is logged, tagged with the method name so the three catch
                    // blocks can be told apart.
                    exlog.InsException("ys_categoriesDAO.cs inscategories", ex.Message);
                    this.trinfo.StrException = "添加类别异常。";
                    return this.trinfo;
                }
            }
            return this.trinfo;
        }
        /// <summary>
        /// 查询类别
        /// </summary>
        public DataSetInfo SelectCategories()
        {
            this.dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // There is no explicit Open because Fill opens the closed connection itself and
                // closes it again afterwards. Rows come back sorted by category name.
                cmd.CommandText = @"select * from [ys_categories] Order by categories";
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    // Ds is set only after Fill succeeds, so a failed query returns StrException
                    // and no Ds assigned here.
                    this.dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("ys_categoriesDAO.cs selectcategories", ex.Message);
                    this.dsinfo.StrException = "查询类别异常。";
                    return this.dsinfo;
                }
            }
            return this.dsinfo;
        }
        /// <summary>
        /// 按categories删除
        /// </summary>
        public TransitInfo DelCategories(string categories)
        {
            this.trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // Deletes every row whose categories equals the argument, so duplicate names are
                // removed together. A name with no match gives a SuccessRows of 0.
                cmd.CommandText = @"DELETE ys_categories where categories=@categories";
                cmd.Parameters.AddWithValue("@categories", categories);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("ys_categoriesDAO.cs delcategories", ex.Message);
                    this.trinfo.StrException = "删除类别异常。";
                    return this.trinfo;
                }
            }
            return this.trinfo;
        }
    }
}
