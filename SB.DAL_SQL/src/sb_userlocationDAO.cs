/*
 * Stores and looks up rows of the sb_userlocation table, each pairing a location name and a
 * location id with a user id and user name. Every method opens its own SqlConnection from the
 * "lsstring" connection string after passing it through configstringDAO.Decryplssting, runs one
 * parameterized statement, and the using block closes the connection. Write and count methods
 * return a transitinfo; read methods return a datasetinfo holding a filled DataSet. On any
 * exception a method logs a label and the message through exlog.insexception, puts a fixed Chinese
 * message in strException and returns normally instead of throwing, so callers have to test
 * strException.
 */
using System;
using System.Data;
using System.Configuration;

using System.Data.SqlClient;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;

namespace SB.DAL_SQL
{
    /// <summary>
    /// Keeps no connection between calls; only the result holders and the helper objects live in
    /// fields.
    /// </summary>
    public class sb_userlocationDAO
    {

        /// <summary>
        /// Result holder for the transitinfo methods; each of them replaces it with a new object on
        /// entry, so an instance already returned is not changed by later calls, while the field
        /// itself reflects only the most recent call.
        /// </summary>
        transitinfo trinfo = new transitinfo();
        /// <summary>
        /// Same pattern for the methods that return a DataSet.
        /// </summary>
        datasetinfo dsinfo = new datasetinfo();

        /// <summary>
        /// Logger used by every catch block, with "sb_userlocationDAO.cs" plus a method label as
        /// the source.
        /// </summary>
        ls_exception exlog = new ls_exception();
        /// <summary>
        /// Supplies Decryplssting, which each method applies to the configured connection string
        /// before opening it.
        /// </summary>
        ls_configstring configstringDAO = new ls_configstring();

        /// <summary>
        /// Inserts one row that sets only the name and id columns; userid and username are filled
        /// later by updateLocation(id, userid, username). On success rowscount holds the affected
        /// row count. No duplicate check happens here; selectconn(name, id) does that separately.
        /// </summary>
        public transitinfo insLocation(string strLocation, string strLocationid)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "INSERT INTO sb_userlocation (userlocationname,userlocationid) VALUES (@userlocationname,@userlocationid)";

                cmd.Parameters.AddWithValue("@userlocationname", strLocation);
                cmd.Parameters.AddWithValue("@userlocationid", strLocationid);
                

                try
                {
                    // A connection built just above is always Closed, so this check always opens
                    // it.
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    trinfo.rowscount = cmd.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    // The early return hands back the same object as the normal path; rowscount is
                    // never assigned on this path because ExecuteNonQuery did not finish.
                    exlog.insexception("sb_userlocationDAO.cs insLocation", e.Message);
                    trinfo.strException = "插入使用地点异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Renames a location: the row whose userlocationid equals strOld gets userlocationname =
        /// strnew. strOld is compared against the id column, not against the old name. rowscount is
        /// 0 when no id matches.
        /// </summary>
        public transitinfo updateLocation(string strOld, string strnew)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "UPDATE sb_userlocation SET userlocationname=@strNew where userlocationid=@strOld";

                cmd.Parameters.AddWithValue("@strNew", strnew);
                cmd.Parameters.AddWithValue("@strOld", strOld);                

                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    trinfo.rowscount = cmd.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.insexception("sb_userlocationDAO.cs updateLocation", e.Message);
                    trinfo.strException = "修改地点异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }



        /// <summary>
        /// Assigns the responsible person by setting userid and username on the row with the given
        /// userlocationid. It differs from the rename overload only by its parameter count, and
        /// both log under the label "updateLocation"; their strException texts differ.
        /// </summary>
        public transitinfo updateLocation(string strUserlocationid, string strUserid, string strUsername)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "UPDATE sb_userlocation SET userid=@userid,username=@username where userlocationid=@userlocationid";

                cmd.Parameters.AddWithValue("@userlocationid", strUserlocationid);
                cmd.Parameters.AddWithValue("@userid", strUserid);               
                cmd.Parameters.AddWithValue("@username", strUsername);


                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    trinfo.rowscount = cmd.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.insexception("sb_userlocationDAO.cs updateLocation", e.Message);
                    trinfo.strException = "修改责任人异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Deletes every row with the given id. Unlike the other writers, the affected count goes
        /// to rowsnum, not rowscount, so callers must read rowsnum after a delete. The form DELETE
        /// table WHERE, without FROM, is valid T-SQL.
        /// </summary>
        public transitinfo delLocation(string strLocationid)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "DELETE sb_userlocation where userlocationid=@userlocationid";
                cmd.Parameters.AddWithValue("@userlocationid", strLocationid);


                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.insexception("sb_userlocationDAO.cs delLocation", e.Message);
                    trinfo.strException = "删除使用地点异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Duplicate check for a new row: counts rows whose name equals strLocation or whose id
        /// equals strLocationid. The count is not returned; strException is set when it is above 0
        /// and left untouched when it is 0. A query failure also sets strException, so a caller
        /// that tests only strException treats a failure like a duplicate.
        /// </summary>
        public transitinfo selectconn(string strLocation,string strLocationid)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // A row matching both name and id is still counted once. Example: name "A" is new
                // but id "01" exists in one row, so the count is 1 and the duplicate message is
                // set.
                cmd.CommandText = "select count(*) from sb_userlocation where userlocationname=@locationname OR userlocationid=@locationid";
                cmd.Parameters.AddWithValue("@locationname", strLocation);
                cmd.Parameters.AddWithValue("@locationid", strLocationid);
                cmd.CommandType = CommandType.Text;

                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    // ExecuteScalar returns the single COUNT(*) value, which Convert.ToInt32 turns
                    // into an int.
                    int count = Convert.ToInt32(cmd.ExecuteScalar());
                    if (count > 0) trinfo.strException = "存放地点或编码有重复。";

                }
                catch (Exception e)
                {
                    exlog.insexception("sb_userlocationDAO.cs selectconn", e.Message);
                    trinfo.strException = "存放地点查询异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Name-only version of the duplicate check, with the same convention: strException is set
        /// when any row already has this exact name.
        /// </summary>
        public transitinfo selectconn(string strLocation)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select count(*) from sb_userlocation where userlocationname=@userlocationname";
                cmd.Parameters.AddWithValue("@userlocationname", strLocation);
                cmd.CommandType = CommandType.Text;

                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    int count = Convert.ToInt32(cmd.ExecuteScalar());
                    if (count > 0) trinfo.strException = "使用地点有重复。";

                }
                catch (Exception e)
                {
                    exlog.insexception("sb_userlocationDAO.cs selectconn", e.Message);
                    trinfo.strException = "使用地点查询异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Returns the raw count of rows with this id in rowscount instead of setting a message, so
        /// 0 means the id is unused and the caller decides what to do. It logs under the label
        /// "selectconn".
        /// </summary>
        public transitinfo selectconn_id(string strLocationid)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select count(*) from sb_userlocation where userlocationid=@userlocationid";
                cmd.Parameters.AddWithValue("@userlocationid", strLocationid);
                cmd.CommandType = CommandType.Text;

                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    trinfo.rowscount = Convert.ToInt32(cmd.ExecuteScalar());

                }
                catch (Exception e)
                {
                    exlog.insexception("sb_userlocationDAO.cs selectconn", e.Message);
                    trinfo.strException = "使用地点查询异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Loads the whole table ordered by userlocationname. The adapter receives the connection
        /// while it is closed; SqlDataAdapter.Fill opens and closes it by itself, so no Open call
        /// is needed here.
        /// </summary>
        public datasetinfo selectLocation()
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                string sqlstr = "select * from [sb_userlocation]  Order by userlocationname";
                SqlDataAdapter sda = new SqlDataAdapter(sqlstr, conn);
                DataSet ds = new DataSet();
                try
                {
                    sda.Fill(ds);
                    // ds is assigned only when Fill succeeds; on failure the returned datasetinfo
                    // carries only strException.
                    dsinfo.ds = ds;
                }
                catch (Exception e)
                {
                    exlog.insexception("sb_userlocationDAO.cs selectLocation", e.Message);
                    dsinfo.strException = "查询使用地点异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        //根据存放地点查询
        public datasetinfo selectLocation(string strLocation)
        {
            // Returns all rows whose name exactly equals strLocation; no match yields an empty
            // table with no strException.
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                // The command carries the connection, and the adapter reaches it through
                // SelectCommand, so Fill opens and closes it the same way as in the unfiltered
                // overload.
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select * from [sb_userlocation] where userlocationname=@locationname";
                cmd.Parameters.AddWithValue("locationname", strLocation);

                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                sda.SelectCommand = cmd;
                try
                {
                    sda.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception e)
                {
                    exlog.insexception("sb_userlocationDAO.cs selectLocation 2", e.Message);
                    dsinfo.strException = "查询存放地点异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }


        //根据责任人
        public datasetinfo selectLocation_staff(string strStaff)
        {
            // Matches strStaff exactly against userid, or as a substring of username. Example:
            // "wang" matches a row with userid "wang" and any row whose username contains "wang".
            // Characters such as % or _ inside strStaff act as LIKE wildcards, not literals.
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select * from [sb_userlocation] where userid=@userid OR (username like @username)";
                cmd.Parameters.AddWithValue("userid", strStaff);
                // The input is wrapped in % on both sides here, in C#, so the SQL text keeps a
                // plain parameter.
                cmd.Parameters.AddWithValue("username", "%" + strStaff + "%");

                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                sda.SelectCommand = cmd;
                try
                {
                    sda.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception e)
                {
                    exlog.insexception("sb_userlocationDAO.cs selectLocation_staff", e.Message);
                    dsinfo.strException = "查询存放地点异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        public datasetinfo selectLocation_distinctstaff(string strStaff)
        {
            // Same filter as selectLocation_staff, but returns only the distinct userid column,
            // giving one row per matching user however many locations that user holds. It logs
            // under the label "selectLocation_staff".
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select distinct userid from [sb_userlocation] where userid=@userid OR (username like @username)";
                cmd.Parameters.AddWithValue("userid", strStaff);
                cmd.Parameters.AddWithValue("username", "%" + strStaff + "%");

                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                sda.SelectCommand = cmd;
                try
                {
                    sda.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception e)
                {
                    exlog.insexception("sb_userlocationDAO.cs selectLocation_staff", e.Message);
                    dsinfo.strException = "查询存放地点异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        //根据编码查询
        public datasetinfo selectLocation_id(string strLocationid)
        {
            // Exact match on userlocationid; an unknown id gives an empty table and no
            // strException.
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select * from [sb_userlocation] where userlocationid=@locationid";
                cmd.Parameters.AddWithValue("locationid", strLocationid);

                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                sda.SelectCommand = cmd;
                try
                {
                    sda.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception e)
                {
                    exlog.insexception("sb_userlocationDAO.cs selectLocation_id", e.Message);
                    dsinfo.strException = "查询存放地点异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
    }
}
