/*
 * Reads and writes settings in the sb_system table over the SQL Server connection string named
 * lsstring in the application configuration. Each writer builds a parameterized command on a new
 * connection and runs it. It reports through the shared trinfo field: rowsnum holds the
 * affected-row count, and nException becomes 1 when an exception was caught and logged through
 * exlog. The reader fills the shared dsinfo field with the whole table. Both result objects are
 * fields, so every call returns the same instance, and a caller must read one result before the
 * next call on the same object overwrites it.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.Model;

namespace SB.DAL_SQL
{
    public class sb_systemDAO
    {
        //datasetinfo 实例化
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();

        //transitinfo 实例化
        private GARTATRO.Model.transitinfo trinfo = new transitinfo();
        //log实例化
        private GARTATRO.DAL_SQL.ls_exception exlog = new GARTATRO.DAL_SQL.ls_exception();

        /// <summary>
        /// insert
        /// </summary>
        public GARTATRO.Model.transitinfo insPredate(int nPredate)
        {
            // Resetting both fields first means a successful call ends with nException -1 and
            // rowsnum set to the row count, while a failure before execution leaves rowsnum at -1.
            trinfo.rowsnum = -1;
            trinfo.nException = -1;
            // The using block disposes the connection on every exit path, including the early
            // return inside catch.
            using (SqlConnection _conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand cmd = _conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "INSERT INTO sb_system (predate) VALUES (@nPredate)";
                // AddWithValue infers an int parameter from nPredate, so the value is sent as data
                // rather than spliced into the SQL text.
                cmd.Parameters.AddWithValue("@nPredate", nPredate);
                try
                {
                    // A newly constructed connection is Closed, so this opens it before
                    // ExecuteNonQuery, which needs an open connection.
                    if (_conn.State == System.Data.ConnectionState.Closed)
                    {
                        _conn.Open();
                    }
                    // A single-row INSERT that succeeds yields rowsnum 1.
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_systemDAO.cs insPredate", ex.Message);
                    // Marks the failure; rowsnum stays -1 because the assignment above never
                    // completed.
                    trinfo.nException = 1;
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// update
        /// </summary>
        public GARTATRO.Model.transitinfo updatePredate(int nPredate)
        {
            trinfo.rowsnum = -1;
            trinfo.nException = -1;
            using (SqlConnection _conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand cmd = _conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // With no WHERE clause the new predate is written to every row of sb_system; on an
                // empty table rowsnum comes back 0 with nException still -1.
                cmd.CommandText = "UPDATE sb_system SET predate=@nPredate ";
                cmd.Parameters.AddWithValue("@nPredate", nPredate);
                try
                {
                    if (_conn.State == System.Data.ConnectionState.Closed)
                    {
                        _conn.Open();
                    }
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_systemDAO.cs updatePredate", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// insert
        /// </summary>
        public GARTATRO.Model.transitinfo insLendDays(int nLendDays)
        {
            trinfo.rowsnum = -1;
            trinfo.nException = -1;
            using (SqlConnection _conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand cmd = _conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "INSERT INTO sb_system (returndateway,lenddays) VALUES (@returndateway,@lenddays)";
                // Stores the literal text lenddays in returndateway, recording that this row uses
                // the lenddays setting; insRetrundate writes retrundate there instead.
                cmd.Parameters.AddWithValue("@returndateway", "lenddays");
                cmd.Parameters.AddWithValue("@lenddays", nLendDays);
                try
                {
                    if (_conn.State == System.Data.ConnectionState.Closed)
                    {
                        _conn.Open();
                    }
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_systemDAO.cs insLendDays", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// update
        /// </summary>
        public GARTATRO.Model.transitinfo updateLendDays(int nLendDays)
        {
            trinfo.rowsnum = -1;
            trinfo.nException = -1;
            using (SqlConnection _conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand cmd = _conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // Sets both columns together on every row, so after this call returndateway names
                // lenddays as the active value, while retrundate is left untouched.
                cmd.CommandText = "UPDATE sb_system SET returndateway=@returndateway ,lenddays=@lenddays";
                cmd.Parameters.AddWithValue("@returndateway", "lenddays");
                cmd.Parameters.AddWithValue("@lenddays", nLendDays);
                try
                {
                    if (_conn.State == System.Data.ConnectionState.Closed)
                    {
                        _conn.Open();
                    }
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_systemDAO.cs updateLendDays", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// insert
        /// </summary>
        public GARTATRO.Model.transitinfo insRetrundate(DateTime dtRetrundate)
        {
            trinfo.rowsnum = -1;
            trinfo.nException = -1;
            using (SqlConnection _conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand cmd = _conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "INSERT INTO sb_system (returndateway,retrundate) VALUES (@returndateway,@retrundate)";
                cmd.Parameters.AddWithValue("@returndateway", "retrundate");
                // The DateTime is sent as a typed parameter, so no string formatting of the date
                // is involved.
                cmd.Parameters.AddWithValue("@retrundate", dtRetrundate);
                try
                {
                    if (_conn.State == System.Data.ConnectionState.Closed)
                    {
                        _conn.Open();
                    }
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_systemDAO.cs insRetrundate", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// update
        /// </summary>
        public GARTATRO.Model.transitinfo updateRetrundate(DateTime dtRetrundate)
        {
            trinfo.rowsnum = -1;
            trinfo.nException = -1;
            using (SqlConnection _conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand cmd = _conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // Mirrors updateLendDays: switches returndateway to retrundate on every row and
                // stores the new date, leaving lenddays as it was.
                cmd.CommandText = "UPDATE sb_system SET returndateway=@returndateway ,retrundate=@retrundate";
                cmd.Parameters.AddWithValue("@returndateway", "retrundate");
                cmd.Parameters.AddWithValue("@retrundate", dtRetrundate);
                try
                {
                    if (_conn.State == System.Data.ConnectionState.Closed)
                    {
                        _conn.Open();
                    }
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_systemDAO.cs updateRetrundate", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
            }
            return trinfo;
        }


        /// <summary>
        /// Stamps uppredate on every row with the local clock of the machine running this code, via
        /// DateTime.Now, not the database server's time.
        /// </summary>
        public GARTATRO.Model.transitinfo updateUppredate()
        {
            trinfo.rowsnum = -1;
            trinfo.nException = -1;
            using (SqlConnection _conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand cmd = _conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "UPDATE sb_system SET uppredate=@uppredate";
                cmd.Parameters.AddWithValue("@uppredate", DateTime.Now);
                try
                {
                    if (_conn.State == System.Data.ConnectionState.Closed)
                    {
                        _conn.Open();
                    }
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_systemDAO.cs updateUppredate", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
            }
            return trinfo;
        }

        public GARTATRO.Model.datasetinfo select_sb_System()
        {
            // Fill opens and closes the connection itself when it is closed, so no explicit Open
            // is needed here.
            using (System.Data.SqlClient.SqlConnection _conn = new System.Data.SqlClient.SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                string strselect;
                // Sorting by id descending puts the row with the highest id first in ds.Tables[0].
                strselect = "select * from [sb_system]  Order by id desc";

                System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter(strselect, _conn);
                System.Data.DataSet ds = new System.Data.DataSet();
                try
                {
                    da.Fill(ds);
                    // Assigned only after Fill succeeds; after a failure, ds keeps whatever an
                    // earlier successful call on this instance stored.
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_systemDAO.cs select_sb_System", ex.Message);
                    dsinfo.nException = 1;
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// update
        /// </summary>
        public GARTATRO.Model.transitinfo setDevicecharnumber(int nDevicecharnumber)
        {
            using (SqlConnection _conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand cmd = _conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // With no WHERE clause the character count is applied to every row in sb_system,
                // and rowsnum reports how many rows that was.
                cmd.CommandText = "UPDATE sb_system SET devicecharnumber=@devicecharnumber ";
                cmd.Parameters.AddWithValue("@devicecharnumber", nDevicecharnumber);
                try
                {
                    if (_conn.State == System.Data.ConnectionState.Closed)
                    {
                        _conn.Open();
                    }
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_systemDAO.cs setDevicecharnumber", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
            }
            return trinfo;
        }
    }
}
