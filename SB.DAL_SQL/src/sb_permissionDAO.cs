/*
 * Reads and writes rows of the sb_permission table, each linking a category to a staff id, with a
 * staff name stored on insert. Every method builds its own SqlConnection from the "lsstring"
 * connection string after passing it through configstringDAO.Decryplssting, runs one parameterized
 * statement or query, and disposes the connection when the using block ends. Insert, delete and
 * count report through a transitinfo (rowsnum or rowscount), and the three selectCategories
 * overloads return a datasetinfo holding a DataSet. Exceptions are not rethrown: each is logged
 * through exlog.insexception with a method label, and a fixed message is put in strException, so
 * callers must check that field.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using System.Configuration;


namespace SB.DAL_SQL
{
    public class sb_permissionDAO
    {
        private GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        /// <summary>
        /// Shared result holders; each method assigns a fresh instance before use, so a returned
        /// object carries only that call's outcome.
        /// </summary>
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        private GARTATRO.DAL_SQL.ls_exception exlog = new GARTATRO.DAL_SQL.ls_exception();
        private GARTATRO.DAL_SQL.ls_configstring configstringDAO = new GARTATRO.DAL_SQL.ls_configstring();

        public GARTATRO.Model.transitinfo insCategories(string strCategories, string strStaffid,string strStaff)
        {
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = System.Data.CommandType.Text;
                // No existence check is made before inserting; selectconn can report how many rows
                // already hold a given category and staff id pair.
                cmd.CommandText = "INSERT INTO sb_permission (categories,staffid,staffname) VALUES (@categories,@staffid,@staff)";
                cmd.Parameters.AddWithValue("@categories", strCategories);
                cmd.Parameters.AddWithValue("@staffid", strStaffid);
                cmd.Parameters.AddWithValue("@staff", strStaff);
                try
                {
                    // The connection was created just above, so it is always Closed here and this
                    // simply opens it.
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // Holds the affected row count, 1 for a successful single-row insert.
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {

                    exlog.insexception("sb_permissionDAO.cs insCategories", ex.Message);
                    trinfo.strException = "添加类别权限异常。";
                    // Returning from inside the using block still disposes the connection.
                    return trinfo;
                }
            }
            return trinfo;
        }

        public GARTATRO.Model.transitinfo delCategories(string strCategories, string strStaffid)
        {
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = System.Data.CommandType.Text;
                // Removes every row matching both values, so if a pair was stored twice both go
                // and rowsnum is 2; 0 means nothing matched.
                cmd.CommandText = "DELETE sb_permission where categories=@categories AND staffid=@staffid";
                cmd.Parameters.AddWithValue("@categories", strCategories);
                cmd.Parameters.AddWithValue("@staffid", strStaffid);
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

                    exlog.insexception("sb_permissionDAO.cs delCategories", ex.Message);
                    trinfo.strException = "删除类别权限异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }   

        public GARTATRO.Model.transitinfo selectconn(string strCategories, string strStaffid)
        {
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // count(*) yields exactly one row even when nothing matches, so ExecuteScalar
                // returns a value on success, for example 0 for an absent pair.
                cmd.CommandText = "select count(*) from sb_permission  where categories=@categories AND staffid=@staffid";
                cmd.Parameters.AddWithValue("@categories", strCategories);
                cmd.Parameters.AddWithValue("@staffid", strStaffid);
                // Setting CommandType after the parameters is harmless because it is only read
                // when the command executes.
                cmd.CommandType = System.Data.CommandType.Text;
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // mg.cu() is passed as the format provider for the conversion of the scalar
                    // count.
                    trinfo.rowscount = Convert.ToInt32(cmd.ExecuteScalar(), mg.cu());
                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_permissionDAO.cs selectconn", ex.Message);
                    trinfo.strException = "查询类别权限异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        //查询
        public GARTATRO.Model.datasetinfo selectCategories()
        {

            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                // This overload has no filter and returns every permission row ordered by
                // category; Fill opens and closes the closed connection itself, so no Open call is
                // needed.
                SqlDataAdapter da = new SqlDataAdapter("select * from [sb_permission]  Order by categories", conn);
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    // On failure this assignment is skipped, leaving ds as the fresh datasetinfo
                    // left it.
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_permissionDAO.cs selectCategories", ex.Message);
                    dsinfo.strException = "查询类别权限异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        //查询
        public GARTATRO.Model.datasetinfo selectCategories( string strStaffid)
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Same ordering as the unfiltered overload, restricted to one staff id; an unknown
                // id yields an empty table, not an error.
                cmd.CommandText = "select * from [sb_permission] WHERE staffid=@staffid Order by categories";
                cmd.Parameters.AddWithValue("@staffid", strStaffid);

                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();

                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_permissionDAO.cs selectCategories", ex.Message);
                    dsinfo.strException = "查询类别权限异常。";
                    return dsinfo;
                }

            }
            return dsinfo;
        }

        //查询
        public GARTATRO.Model.datasetinfo selectCategories( string strStaffid, string strType)
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Because the WHERE tests sb_categories.type, permission rows whose category has
                // no sb_categories row get a null type and drop out, so only categories of the
                // requested type come back; only sb_permission columns are selected.
                cmd.CommandText = "select sb_permission.* from [sb_permission] LEFT JOIN [sb_categories] ON sb_permission.categories =sb_categories.categories  WHERE sb_permission.staffid=@staffid AND sb_categories.type=@type Order by sb_permission.categories";
                cmd.Parameters.AddWithValue("@staffid", strStaffid);
                cmd.Parameters.AddWithValue("@type", strType);

                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();

                // The adapter runs the parameterized command, opening and closing the connection
                // around Fill.
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_permissionDAO.cs selectCategories", ex.Message);
                    dsinfo.strException = "查询类别权限异常。";
                    return dsinfo;
                }

            }
            return dsinfo;
        }


    }
}
