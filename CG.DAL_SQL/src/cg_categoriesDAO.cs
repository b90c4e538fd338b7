/*
 * Reads and writes rows of the cg_categories table through SQL Server with parameterized commands.
 * Every method builds its connection string by passing the configured "lsstring" connection string
 * to configstringDAO.Decryplssting, opens a connection for that one call, and disposes it when
 * done. Writes and duplicate checks return a transitinfo, and the list query returns a
 * datasetinfo. On a caught exception the method logs it through exlog and puts a fixed message in
 * strException, so callers tell success from failure by checking strException instead of catching
 * exceptions. selectconn is meant to run before insCategories or updateCategories so that a name
 * or code is not duplicated.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;

namespace CG.DAL_SQL
{
    /// <summary>
    /// 名称：cg_categoriesDAO
    /// 说明：数据访问层 类别
    /// 时间: 2012-03-21
    /// </summary>
    public class cg_categoriesDAO
    {
        /// <summary>
        /// Result holder shared by the insert, update, delete and duplicate-check methods. Each of
        /// those methods replaces it with a new object before use, so an object returned by an
        /// earlier call is not changed by a later one.
        /// </summary>
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        /// <summary>
        /// Result holder for selectCategories, replaced with a new object on each call in the same
        /// way as trinfo.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        /// <summary>
        /// Error log: each catch block passes it a "file method" label and the exception message.
        /// </summary>
        GARTATRO.DAL_SQL.ls_exception exlog = new GARTATRO.DAL_SQL.ls_exception();
        /// <summary>
        /// Its Decryplssting result, not the raw configured value, is what every method here uses
        /// as the SQL Server connection string.
        /// </summary>
        GARTATRO.DAL_SQL.ls_configstring configstringDAO = new GARTATRO.DAL_SQL.ls_configstring();

        #region 插入　修改　类别
        /// <summary>
        /// 插入类别
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo insCategories(string strCategories,string strCategoriesid)
        {

            // Start from a fresh result so that no rowscount or strException from a previous call
            // leaks into this one.
            trinfo = new GARTATRO.Model.transitinfo();
            string decryptstring = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            // The using block disposes the connection when the block ends, including when the
            // catch returns early or Decryplssting's result fails to connect.
            using (SqlConnection con = new SqlConnection(decryptstring))
            {
                SqlCommand dc = con.CreateCommand();
                dc.CommandType = System.Data.CommandType.Text;
                // Values travel as parameters rather than being pasted into the SQL, so quotes in
                // a name cannot break the statement.
                dc.CommandText = "INSERT INTO cg_categories (categories,categoriesid) VALUES (@categories,@categoriesid)";//插入
                dc.Parameters.AddWithValue("@categories", strCategories);
                dc.Parameters.AddWithValue("@categoriesid", strCategoriesid);

                try
                {
                    // A newly built connection is always closed, so Open runs here; the check only
                    // skips Open if the state were already open.
                    if (con.State == ConnectionState.Closed)
                        con.Open();
                    // ExecuteNonQuery returns the number of affected rows, which is 1 for a
                    // successful single-row insert.
                    trinfo.rowscount = dc.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // On failure the error is logged, rowscount is left as the new object set it,
                    // and strException carries the message callers look for.
                    exlog.insexception("cg_categoriesDAO.cs insCategories", ex.Message);
                    trinfo.strException = "插入类别异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 修改类别
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo updateCategories(int nId, string strCategories, string strCategoriesid)
        {
            trinfo = new GARTATRO.Model.transitinfo();
            string decryptstring = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection con = new SqlConnection(decryptstring))
            {
                SqlCommand dc = con.CreateCommand();
                dc.CommandType = System.Data.CommandType.Text;
                // Matches a single row by its id; if no row has that id, ExecuteNonQuery returns 0
                // and strException stays unset, so a rowscount of 0 is the only sign that nothing
                // changed.
                dc.CommandText = "UPDATE cg_categories SET categories=@categories,categoriesid =@categoriesid where id=@id";
                dc.Parameters.AddWithValue("@categories", strCategories);
                dc.Parameters.AddWithValue("@categoriesid", strCategoriesid);
                dc.Parameters.AddWithValue("@id", nId);
                try
                {
                    if (con.State == ConnectionState.Closed)
                        con.Open();
                    trinfo.rowscount = dc.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_categoriesDAO.cs updateCategories", ex.Message);
                    trinfo.strException = "修改类别异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 删除类别
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo delCategories(int nId)
        {
            trinfo = new GARTATRO.Model.transitinfo();
            string decryptstring = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection con = new SqlConnection(decryptstring))
            {
                SqlCommand dc = con.CreateCommand();
                dc.CommandType = System.Data.CommandType.Text;
                // Deletes by id; for example, deleting an id that was already removed gives
                // rowscount 0 with no exception message.
                dc.CommandText = "DELETE cg_categories where id=@id";
                dc.Parameters.AddWithValue("@id", nId);
                try
                {
                    if (con.State == ConnectionState.Closed)
                        con.Open();
                    trinfo.rowscount = dc.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_categoriesDAO.cs delCategories", ex.Message);
                    trinfo.strException = "删除类别异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        #endregion
        #region  查询类别
        /// <summary>
        /// 按类别名称或编码查询重复
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo selectconn(string strCategories, string strCategoriesid)
        {
            trinfo = new GARTATRO.Model.transitinfo();
            string decryptstring = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection con = new SqlConnection(decryptstring))
            {
                SqlCommand dc = con.CreateCommand();
                // Counts rows where either the name or the code matches, so one clash on either
                // column is enough to report a duplicate.
                dc.CommandText = "select count(*) from cg_categories where categories=@strCategories OR categoriesid=@categoriesid";
                dc.Parameters.AddWithValue("@strCategories", strCategories);
                dc.Parameters.AddWithValue("@categoriesid", strCategoriesid);
                dc.CommandType = System.Data.CommandType.Text;
                try
                {
                    if (con.State == ConnectionState.Closed)
                        con.Open();
                    // If rows exist with categories "A" and categoriesid "01", checking ("B","01")
                    // counts 1 and sets the duplicate message; checking ("B","02") counts 0 and
                    // strException stays unset.
                    if (Convert.ToInt32(dc.ExecuteScalar()) > 0)
                        trinfo.strException = "类别名称或编码有重复。";
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_categoriesDAO.cs selectconn", ex.Message);
                    trinfo.strException = "类别查询异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 按类别名称或编码查询重复  修改用
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo selectconn(string strCategories, string strCategoriesid, int nId)
        {
            trinfo = new GARTATRO.Model.transitinfo();
            string decryptstring = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection con = new SqlConnection(decryptstring))
            {
                SqlCommand dc = con.CreateCommand();
                // The id!=@id term leaves out the row being edited, so re-saving row 5 with its
                // own unchanged name and code counts 0 and is not reported as a duplicate.
                dc.CommandText = "select count(*) from cg_categories where (categories=@strCategories OR categoriesid=@categoriesid) AND id!=@id";
                dc.Parameters.AddWithValue("@strCategories", strCategories);
                dc.Parameters.AddWithValue("@categoriesid", strCategoriesid);
                dc.Parameters.AddWithValue("@id", nId);
                dc.CommandType = System.Data.CommandType.Text;
                try
                {
                    if (con.State == ConnectionState.Closed)
                        con.Open();
                    if (Convert.ToInt32(dc.ExecuteScalar()) > 0)
                        trinfo.strException = "类别名称或编码有重复。";
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_categoriesDAO.cs selectconn", ex.Message);
                    trinfo.strException = "类别查询异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 查询类别
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectCategories()
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            string decryptstring = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection con = new SqlConnection(decryptstring))
            {
                // Returns every column of every row, ordered by categoriesid.
                string strSQL = "select * from [cg_categories]  Order by categoriesid";
                SqlDataAdapter da = new SqlDataAdapter(strSQL, con);
                DataSet ds = new DataSet();
                try
                {
                    // Fill opens the closed connection itself and closes it again afterwards,
                    // which is why this method has no explicit Open.
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    // On failure dsinfo.ds is left unset, so callers must check strException
                    // before using the DataSet.
                    exlog.insexception("cg_categoriesDAO.cs selectCategories", ex.Message);
                    dsinfo.strException = "查询类别名称异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        #endregion
    }
}
