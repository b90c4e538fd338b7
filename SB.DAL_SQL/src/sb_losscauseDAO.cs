/*
 * Manages the sb_losscause table, a list of loss-cause strings that these methods identify by
 * their text rather than by id. Insert, rename and delete return the shared transitinfo with the
 * affected-row count. selectconn returns how many rows already hold a given text, and
 * selectLosscause returns the texts ordered by id. Every method opens and disposes of its own
 * connection from the "lsstring" setting, and failures are logged through ls_exception and
 * reported as nException 1 instead of being thrown.
 */
using System;
using System.Data;
using System.Configuration;
using System.Data.SqlClient;
using System.Linq;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;

namespace SB.DAL_SQL
{
    public class sb_losscauseDAO
    {
        /// <summary>
        /// Shared by all the write and count methods here. Each call resets some of its fields and
        /// hands back this same object.
        /// </summary>
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        ls_exception exlog = new ls_exception();

        /// <summary>
        /// Adds one loss-cause string and does not check for duplicates. A selectconn call that
        /// returns a rowscount of 0 shows the text is not yet present.
        /// </summary>
        public GARTATRO.Model.transitinfo insLosscause(string strLosscause)
        {
            // Both fields start at -1: rowsnum stays -1 if execution fails, and nException becomes
            // 1 only in the catch.
            trinfo.rowsnum = -1;
            trinfo.nException = -1;
            using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand sqlcmd = conn.CreateCommand();
                sqlcmd.CommandType = CommandType.Text;
                sqlcmd.CommandText = @"INSERT INTO sb_losscause (losscause) VALUES (@losscause)";
                sqlcmd.Parameters.AddWithValue("@losscause", strLosscause);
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
                    exlog.insexception("sb_losscauseDAO.cs insLosscause", ex.Message);
                    trinfo.nException = 1;
                    return  trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// Renames by matching the old text, so every row whose losscause equals oldstrLosscause
        /// gets newstrLosscause. With two rows holding "X", renaming "X" to "Y" gives rowsnum 2,
        /// and an unknown old text gives 0.
        /// </summary>
        public GARTATRO.Model.transitinfo updateLosscause(string oldstrLosscause,string newstrLosscause)
        {
            trinfo.rowsnum = -1;
            trinfo.nException = -1;
            using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand sqlcmd = conn.CreateCommand();
                sqlcmd.CommandType = CommandType.Text;
                sqlcmd.CommandText = @"UPDATE sb_losscause SET losscause=@newstrLosscause where losscause=@oldstrLosscause";
                sqlcmd.Parameters.AddWithValue("@newstrLosscause", newstrLosscause);
                sqlcmd.Parameters.AddWithValue("@oldstrLosscause", oldstrLosscause);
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
                    exlog.insexception("sb_losscauseDAO.cs updateLosscause", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
            }
            return trinfo;
        }
       
        /// <summary>
        /// Deletes every row whose text equals strLosscause. rowsnum counts the removed rows, and 0
        /// means no match.
        /// </summary>
        public GARTATRO.Model.transitinfo delLosscause(string strLosscause)
        {
            trinfo.rowsnum = -1;
            trinfo.nException = -1;
            using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand sqlcmd = conn.CreateCommand();
                sqlcmd.CommandType = CommandType.Text;
                sqlcmd.CommandText = @"DELETE sb_losscause where losscause=@strLosscause";
                sqlcmd.Parameters.AddWithValue("@strLosscause", strLosscause);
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
                    exlog.insexception("sb_losscauseDAO.cs delLosscause", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// Counts rows with exactly this text. rowscount starts at 0 and stays 0 on failure, so
        /// check nException before reading a 0 as absent. rowsnum is left as the previous call set
        /// it.
        /// </summary>
        public GARTATRO.Model.transitinfo selectconn(string strLosscause)
        {
            trinfo.nException = -1;
            trinfo.rowscount = 0;
            using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select count(*) from sb_losscause where losscause=@strLosscause";
                cmd.Parameters.AddWithValue("@strLosscause", strLosscause);
                cmd.CommandType = CommandType.Text;
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // count(*) returns one row even when nothing matches, so the scalar converts
                    // to a number, 0 in that case.
                    trinfo.rowscount = Convert.ToInt32(cmd.ExecuteScalar());
                    conn.Close();
                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_losscauseDAO.cs selectconn", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// Selects only the losscause column, so the returned DataSet holds a single-column table
        /// in id order. A new datasetinfo is built on each call.
        /// </summary>
        public GARTATRO.Model.datasetinfo selectLosscause()
        {
            GARTATRO.Model.datasetinfo info = new GARTATRO.Model.datasetinfo();
            info.nException = -1;
            using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                string sqlstr = @"select losscause from [sb_losscause]  Order by id";
                SqlDataAdapter daexecl = new SqlDataAdapter(sqlstr, conn);
                DataSet ds = new DataSet();
                try
                {
                    // Fill opens the connection itself and closes it after reading.
                    daexecl.Fill(ds);
                    // ds is set only when Fill succeeds, so on failure info carries nException 1
                    // instead.
                    info.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_losscauseDAO.cs selectLosscause", ex.Message);
                    info.nException = 1;
                    return info;
                }
            }
            return info;
        }
    }
}
