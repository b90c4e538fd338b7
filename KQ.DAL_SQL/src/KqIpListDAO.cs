/*
 * Lists, adds and deletes the IP ranges stored in kq_iplist, each range a start and an end address
 * kept as text. Each method builds its own connection from the string returned by
 * configstringDAO.DecryptLsString() and runs one statement. Errors are logged through exlog and
 * reported in StrException rather than thrown. Ranges are deleted by identity [id], so callers
 * need the id from SelectKqIpList.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace KQ.DAL_SQL
{
    public class KqIpListDAO
    {
        /// <summary>
        /// SelectKqIpList replaces this before use, so each call hands back a distinct object.
        /// </summary>
        DataSetInfo dsinfo = new DataSetInfo();
        TransitInfo trinfo = new TransitInfo();
        readonly LSExceptionDAO exlog = new LSExceptionDAO();
        readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();
        //查询IP段信息
        public DataSetInfo SelectKqIpList()
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                // The table name is a fixed literal joined into the SQL, and no user input reaches
                // this string.
                SqlDataAdapter myda = new SqlDataAdapter("select * from " + "kq_iplist", myconn);
                DataSet myds = new DataSet();
                try
                {
                    // The adapter opens and closes the connection around Fill; an empty table
                    // still gives a DataSet with one empty table.
                    myda.Fill(myds);
                }
                catch (Exception errormsg)
                {
                    exlog.InsException("kq_iplistDAO.cs selectkqiplist", errormsg.Message);
                    dsinfo.StrException = "查询IP列表异常。";
                    return dsinfo;
                }
                dsinfo.Ds = myds;
                return dsinfo;
            }
        }

        //添加IP段
        public TransitInfo InsIP(String strIPStar, String strIPEnd)
        {
            trinfo = new TransitInfo();
            using (SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand mycmd = myconn.CreateCommand();
                // The start and end strings are stored as given; no address format or
                // start-before-end order is checked.
                mycmd.CommandText = "INSERT INTO kq_iplist ([ipstar],[ipend]) VALUES (@ipstar,@ipend)";
                mycmd.Parameters.AddWithValue("@ipstar", strIPStar);
                mycmd.Parameters.AddWithValue("@ipend", strIPEnd);
                try
                {
                    if (myconn.State == ConnectionState.Closed)
                    {
                        myconn.Open();
                    }
                    // SuccessRows is 1 after a successful insert, and [id] is assigned by the
                    // identity column.
                    trinfo.SuccessRows = mycmd.ExecuteNonQuery();
                }
                catch (Exception errormsg)
                {
                    exlog.InsException("kq_iplistDAO.cs insIP", errormsg.Message);
                    trinfo.StrException = "添加IP段异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }
        //删除IP段
        public TransitInfo DelIPId(String strId)
        {
            trinfo = new TransitInfo();
            using (SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand mycmd = myconn.CreateCommand();
                // @id is sent as text and converted by SQL Server to match the int [id]. A
                // non-numeric value raises an error that the catch reports.
                mycmd.CommandText = "DELETE  kq_iplist  WHERE [id]= @id";
                mycmd.Parameters.AddWithValue("@id", strId);
                try
                {
                    if (myconn.State == ConnectionState.Closed)
                    {
                        myconn.Open();
                    }
                    // Deleting an id that does not exist is not an error: SuccessRows is 0 and
                    // StrException stays unset.
                    trinfo.SuccessRows = mycmd.ExecuteNonQuery();
                }
                catch (Exception errormsg)
                {
                    exlog.InsException("kq_iplistDAO.cs delIPid", errormsg.Message);
                    trinfo.StrException = "删除IP段异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }
    }
}
