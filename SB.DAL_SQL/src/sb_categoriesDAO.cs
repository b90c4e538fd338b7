/*
 * Wraps SQL Server access to the sb_categories table, and each method opens its own connection
 * from the "lsstring" connection string and disposes of it on return. Insert, update and delete
 * report affected-row counts. The two selectconn overloads count rows that clash on categories or
 * number, and the selectCategories overloads return rows in a DataSet. Every failure is caught,
 * logged through ls_exception with the method name, and signalled by setting nException to 1
 * instead of throwing. The write and count methods all return the same transitinfo field, so each
 * call resets and overwrites what an earlier result showed.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;

namespace SB.DAL_SQL
{
    public class sb_categoriesDAO
    {
        /// <summary>
        /// One transitinfo is shared by insCategories, updateCategories, delCategories and both
        /// selectconn overloads. Each resets parts of it and returns this same object, so a caller
        /// keeping an earlier result sees it change on the next call on this instance.
        /// </summary>
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        /// <summary>
        /// Receives the message of every caught exception, together with a tag naming the method it
        /// came from.
        /// </summary>
        ls_exception exlog = new ls_exception();

        /// <summary>
        /// Adds one row. rowsnum ends as the affected-row count from ExecuteNonQuery, and stays -1
        /// if opening or executing throws before that.
        /// </summary>
        public GARTATRO.Model.transitinfo insCategories(string strCategories, string strNumber)
        {
            // -1 in both fields is the starting state: nException stays -1 unless the catch runs,
            // and rowsnum stays -1 if execution never completes.
            trinfo.rowsnum = -1;
            trinfo.nException = -1;
            // The using block disposes of the connection on both return paths, including the early
            // return from the catch.
            using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand sqlcmd = conn.CreateCommand();
                sqlcmd.CommandType = CommandType.Text;
                sqlcmd.CommandText = @"INSERT INTO sb_categories (categories,number) VALUES (@categories,@number)";
                sqlcmd.Parameters.AddWithValue("@categories", strCategories);
                sqlcmd.Parameters.AddWithValue("@number", strNumber);
                try
                {
                    // A freshly created connection is always Closed here, so this check only
                    // guards the Open call.
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.rowsnum = sqlcmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // The error is swallowed after logging, so callers must check for nException
                    // == 1; rowsnum then stays -1.
                    exlog.insexception("sb_categoriesDAO.cs insCategories", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// Overwrites both columns of the row whose id is nId. rowsnum is 0 when no row has that
        /// id, so a zero result means a miss rather than an error.
        /// </summary>
        public GARTATRO.Model.transitinfo updateCategories(int nId,string strCategories, string strNumber)
        {
            trinfo.rowsnum = -1;
            trinfo.nException = -1;
            using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand sqlcmd = conn.CreateCommand();
                sqlcmd.CommandType = CommandType.Text;
                sqlcmd.CommandText = @"UPDATE sb_categories SET categories=@categories,number =@number where id=@id";
                sqlcmd.Parameters.AddWithValue("@categories", strCategories);
                sqlcmd.Parameters.AddWithValue("@number", strNumber);
                sqlcmd.Parameters.AddWithValue("@id", nId);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.rowsnum = sqlcmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_categoriesDAO.cs updateCategories", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Removes the row with id nId. As with update, a rowsnum of 0 means no such id, and
        /// nException stays -1 in that case.
        /// </summary>
        public GARTATRO.Model.transitinfo delCategories(int nId)
        {
            trinfo.rowsnum = -1;
            trinfo.nException = -1;
            using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand sqlcmd = conn.CreateCommand();
                sqlcmd.CommandType = CommandType.Text;
                sqlcmd.CommandText = @"DELETE sb_categories where id=@id";
                sqlcmd.Parameters.AddWithValue("@id", nId);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.rowsnum = sqlcmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_categoriesDAO.cs delCategories", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// Counts rows whose categories equals strCategories or whose number equals strNumber, so a
        /// match on either column is enough. For example, an existing row ("A","7") gives rowscount
        /// 1 for ("A","9") and also for ("B","7"). rowsnum is not touched here and keeps whatever
        /// the previous call on this instance left.
        /// </summary>
        public GARTATRO.Model.transitinfo selectconn(string strCategories,string strNumber)
        {
            trinfo.nException = -1;
            // rowscount starts at 0, so after a failure it reads 0 and only nException tells the
            // failure apart from no clash.
            trinfo.rowscount = 0;
            using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select count(*) from sb_categories where categories=@strCategories OR number=@number";
                cmd.Parameters.AddWithValue("@strCategories", strCategories);
                cmd.Parameters.AddWithValue("@number", strNumber);
                cmd.CommandType = CommandType.Text;
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // count(*) always yields one value, so ExecuteScalar returns a number here and
                    // Convert.ToInt32 gets a count.
                    trinfo.rowscount = Convert.ToInt32(cmd.ExecuteScalar());
                    conn.Close();
                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_categoriesDAO.cs selectconn", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Gives the same clash count but leaves out the row whose id is nId, so a row checked
        /// against its own current values does not count itself. With only row 5 holding ("A","7"),
        /// calling with ("A","7",5) gives 0 while ("A","7",6) gives 1.
        /// </summary>
        public GARTATRO.Model.transitinfo selectconn(string strCategories, string strNumber,int nId)
        {
            trinfo.nException = -1;
            trinfo.rowscount = 0;
            using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select count(*) from sb_categories where (categories=@strCategories OR number=@number) AND id!=@id";
                cmd.Parameters.AddWithValue("@strCategories", strCategories);
                cmd.Parameters.AddWithValue("@number", strNumber);
                cmd.Parameters.AddWithValue("@id", nId);
                cmd.CommandType = CommandType.Text;
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.rowscount = Convert.ToInt32(cmd.ExecuteScalar());
                    conn.Close();
                }
                catch (Exception ex)
                {
                    // This overload logs under the same tag as the two-argument one, so the log
                    // alone does not tell them apart.
                    exlog.insexception("sb_categoriesDAO.cs selectconn", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Builds a new datasetinfo on each call, unlike the shared trinfo, and returns all columns
        /// of every row in one table ordered by id.
        /// </summary>
        public GARTATRO.Model.datasetinfo selectCategories()
        {
            GARTATRO.Model.datasetinfo info = new GARTATRO.Model.datasetinfo();
            info.nException = -1;
            using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                string sqlstr = @"select * from [sb_categories]  Order by id";
                SqlDataAdapter daexecl = new SqlDataAdapter(sqlstr, conn);
                DataSet ds = new DataSet();
                try
                {
                    // Fill opens the closed connection itself and closes it again afterwards,
                    // which is why no Open call appears here.
                    daexecl.Fill(ds);
                    // ds is assigned only after Fill succeeds, so on failure info carries
                    // nException 1 and no DataSet from this call.
                    info.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_categoriesDAO.cs selectCategories", ex.Message);
                    info.nException = 1;
                    return info;
                }
            }
            return info;
        }
       
        /// <summary>
        /// Returns the rows whose categories equals strCategories exactly. An empty table with
        /// nException -1 means there was no match.
        /// </summary>
        public GARTATRO.Model.datasetinfo selectCategories(string strCategories)
        {
            GARTATRO.Model.datasetinfo info = new GARTATRO.Model.datasetinfo();
            info.nException = -1;
            using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand cmd = conn.CreateCommand();
                
                cmd.CommandText = "select * from [sb_categories] where categories=@categories";
                cmd.Parameters.AddWithValue("categories", strCategories);
                SqlDataAdapter daexecl = new SqlDataAdapter();
                DataSet ds = new DataSet();
                // The command was created from conn, so the adapter's Fill uses that connection
                // and opens and closes it.
                daexecl.SelectCommand = cmd;
                try
                {
                    daexecl.Fill(ds);
                    info.ds = ds;
                }
                catch (Exception ex)
                {
                    // The " 2" suffix tells this overload's log entries apart from those of the
                    // parameterless one.
                    exlog.insexception("sb_categoriesDAO.cs selectCategories 2", ex.Message);
                    info.nException = 1;
                    return info;
                }
            }
            return info;
        }
    }
}
