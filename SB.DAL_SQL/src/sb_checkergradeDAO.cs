/*
 * Reads and writes the sb_checkergrade table, whose rows hold a staff number, a staff name and a
 * checker grade. Each method opens a connection from the "lsstring" setting inside a using block
 * and runs one parameterized statement. On any exception it logs through ls_exception and returns
 * with nException set to 1 rather than throwing. Update and delete locate rows by staffnumber, so
 * they act on every row carrying that number. The two reads return a new datasetinfo, while the
 * writes return the shared trinfo field.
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
    public class sb_checkergradeDAO
    {
        /// <summary>
        /// Returned by ins_checkergrade, update_checkergrade and del_checkergrade. Each resets
        /// rowsnum and nException on it before running, so the next write overwrites an earlier
        /// returned result.
        /// </summary>
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        ls_exception exlog = new ls_exception();

        /// <summary>
        /// Inserts one row from the three strings. rowsnum is the affected-row count from
        /// ExecuteNonQuery, or -1 if opening or executing threw.
        /// </summary>
        public GARTATRO.Model.transitinfo ins_checkergrade(string strStaffnumber,string strStaffname,string strCheckergrade)
        {
            trinfo.rowsnum = -1;
            trinfo.nException = -1;
            using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand sqlcmd = conn.CreateCommand();
                sqlcmd.CommandType = CommandType.Text;
                sqlcmd.CommandText = @"INSERT INTO sb_checkergrade (staffnumber,staffname,checkergrade) VALUES (@staffnumber,@staffname,@checkergrade)";
                sqlcmd.Parameters.AddWithValue("@staffnumber", strStaffnumber);
                sqlcmd.Parameters.AddWithValue("@staffname", strStaffname);
                sqlcmd.Parameters.AddWithValue("@checkergrade", strCheckergrade);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // rowsnum is assigned only when ExecuteNonQuery returns, so the catch path
                    // leaves it at -1.
                    trinfo.rowsnum = sqlcmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_checkergradeDAO.cs ins_checkergrade", ex.Message);
                    trinfo.nException = 1;
                    return  trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// Changes only checkergrade, keyed by staffnumber. Every row with that number is updated,
        /// so rowsnum can exceed 1 if the number repeats, and it is 0 when none match.
        /// </summary>
        public GARTATRO.Model.transitinfo update_checkergrade(string strStaffnumber, string strCheckergrade)
        {
            trinfo.rowsnum = -1;
            trinfo.nException = -1;
            using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand sqlcmd = conn.CreateCommand();
                sqlcmd.CommandType = CommandType.Text;
                sqlcmd.CommandText = @"UPDATE sb_checkergrade SET checkergrade=@checkergrade where staffnumber=@staffnumber";
                sqlcmd.Parameters.AddWithValue("@staffnumber", strStaffnumber);
                sqlcmd.Parameters.AddWithValue("@checkergrade", strCheckergrade);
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
                    exlog.insexception("sb_checkergradeDAO.cs update_checkergrade", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// Deletes all rows with the given staff number. rowsnum reports how many were removed, and
        /// 0 means none matched, which is not treated as an error.
        /// </summary>
        public GARTATRO.Model.transitinfo del_checkergrade(string strStaffnumber)
        {
            trinfo.rowsnum = -1;
            trinfo.nException = -1;
            using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand sqlcmd = conn.CreateCommand();
                sqlcmd.CommandType = CommandType.Text;
                sqlcmd.CommandText = @"DELETE sb_checkergrade where staffnumber=@staffnumber";
                sqlcmd.Parameters.AddWithValue("@staffnumber", strStaffnumber);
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
                    exlog.insexception("sb_checkergradeDAO.cs del_checkergrade", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
            }
            return trinfo;
        }
       
        /// <summary>
        /// Returns every row with all columns, ordered by id, in a new datasetinfo. Fill opens and
        /// closes the connection on its own.
        /// </summary>
        public GARTATRO.Model.datasetinfo select_checkergrade()
        {
            GARTATRO.Model.datasetinfo info = new GARTATRO.Model.datasetinfo();
            info.nException = -1;
            using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                string sqlstr = @"select * from [sb_checkergrade]  Order by id";
                SqlDataAdapter daexecl = new SqlDataAdapter(sqlstr, conn);
                DataSet ds = new DataSet();
                try
                {
                    daexecl.Fill(ds);
                    info.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_checkergradeDAO.cs select_checkergrade", ex.Message);
                    info.nException = 1;
                    return info;
                }
            }
            return info;
        }
        /// <summary>
        /// Runs the same ordered query narrowed to one staff number, with an exact match on
        /// staffnumber.
        /// </summary>
        public GARTATRO.Model.datasetinfo select_checkergrade(string strStaffnumber)
        {
            GARTATRO.Model.datasetinfo info = new GARTATRO.Model.datasetinfo();
            info.nException = -1;
            using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                string sqlstr = @"select * from [sb_checkergrade] WHERE staffnumber = @staffnumber  Order by id";
                SqlDataAdapter daexecl = new SqlDataAdapter(sqlstr, conn);
                // A null parameter value would leave @staffnumber unsupplied and make Fill fail,
                // so null is replaced by an empty string. The query then returns only rows whose
                // staffnumber is empty.
                daexecl.SelectCommand.Parameters.AddWithValue("@staffnumber", strStaffnumber ?? string.Empty);
                DataSet ds = new DataSet();
                try
                {
                    daexecl.Fill(ds);
                    info.ds = ds;
                }
                catch (Exception ex)
                {
                    // Both overloads log under the same tag, so log entries do not show which one
                    // failed.
                    exlog.insexception("sb_checkergradeDAO.cs select_checkergrade", ex.Message);
                    info.nException = 1;
                    return info;
                }
            }
            return info;
        }
    }
}
