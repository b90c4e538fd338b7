/*
 * Maintains the ys_categories list: it adds a category, reads all of them sorted by the categories
 * column, and deletes by value, with each call opening its own connection from the "lsstring"
 * configuration entry passed through Decryplssting. Results and failures travel the same way as in
 * ys_applicationDAO: writes return a row count in transitinfo.rowsnum, the read returns a DataSet
 * in datasetinfo.ds, and any database exception is logged through exlog.insexception and replaced
 * by a fixed strException text.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;

namespace YS.DAL_SQL
{
    public class ys_categoriesDAO
    {
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        private GARTATRO.DAL_SQL.ls_exception exlog = new GARTATRO.DAL_SQL.ls_exception();
        private GARTATRO.DAL_SQL.ls_configstring configstringDAO = new GARTATRO.DAL_SQL.ls_configstring();


        /// <summary>
        /// 添加类别
        /// </summary>
        /// <param name="categories"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo inscategories(string categories)
        {
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = System.Data.CommandType.Text;
                // No duplicate check is made here; whether a repeated value is rejected depends on
                // constraints on ys_categories, and a rejection is reported through strException.
                cmd.CommandText = "INSERT INTO ys_categories (categories) VALUES (@categories)";
                cmd.Parameters.AddWithValue("@categories", categories);
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // rowsnum is 1 after a successful single-row insert.
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("ys_categoriesDAO.cs inscategories", ex.Message);
                    trinfo.strException = "添加类别异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 查询类别
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectcategories()
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Sorted by the category text itself, so the order follows the column's collation.
                cmd.CommandText = "select * from [ys_categories] Order by categories";
                SqlDataAdapter sda = new SqlDataAdapter();
                sda.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    sda.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("ys_categoriesDAO.cs selectcategories", ex.Message);
                    dsinfo.strException = "查询类别异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 删除类别
        /// </summary>
        /// <param name="categories"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo delcategories(string categories)
        {
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = System.Data.CommandType.Text;
                // Deletes by text value rather than by key, so every row holding that exact
                // category is removed and rowsnum counts them; 0 means nothing matched.
                cmd.CommandText = "DELETE ys_categories where categories=@categories";
                cmd.Parameters.AddWithValue("@categories", categories);
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("ys_categoriesDAO.cs delcategories", ex.Message);
                    trinfo.strException = "删除类别异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
    }
}
