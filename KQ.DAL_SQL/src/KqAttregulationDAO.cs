/*
 * Reads, adds and deletes shift rules in kq_attregulation, each rule holding a name, start and end
 * times, attendance window times, late and leave-early values and an absence-day figure. Each
 * method builds its own connection from the string returned by configstringDAO.DecryptLsString()
 * and runs one statement. Any failure is logged via exlog and reported in the returned object's
 * StrException instead of being thrown. Rules are deleted by their identity [id].
 */
using GARTATRO.DAL_SQL;
using GARTATRO.Model;
using System;
using System.Data;
using System.Data.SqlClient;

namespace KQ.DAL_SQL
{
    public class KqAttregulationDAO
    {
        /// <summary>
        /// SelectAttregulation replaces this with a new DataSetInfo before filling it, so each call
        /// returns a distinct object.
        /// </summary>
        DataSetInfo dsinfo = new DataSetInfo();
        TransitInfo trinfo = new TransitInfo();
        readonly LSExceptionDAO exlog = new LSExceptionDAO();
        readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();

        //查询考勤规则
        public DataSetInfo SelectAttregulation()
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                // Unlike the other statements, this query uses no parameters; the table name is a
                // constant concatenated into the SQL.
                SqlDataAdapter myda = new SqlDataAdapter("select * from " + "kq_attregulation", myconn);
                DataSet myds = new DataSet();
                try
                {
                    // The adapter opens and closes the connection around Fill, and the table comes
                    // back as the first DataTable in myds.
                    myda.Fill(myds);
                }
                catch (Exception errormsg)
                {
                    // The exception is logged and swallowed; callers detect failure by a set
                    // StrException and an unset Ds.
                    exlog.InsException("kq_attregulationDAO.cs selectattregulation", errormsg.Message);
                    dsinfo.StrException = "查询考勤规则异常。";
                    return dsinfo;
                }
                dsinfo.Ds = myds;
                return dsinfo;
            }
        }

        //添加考勤规则

        public TransitInfo InsAttregulation
            (
            String strtimename,
            String strtimestar,
            String strtimeend,
            String stratttimestar,
            String stratttimeend,
            int nlate,
            int nleaveearly,
            decimal fabsenteeism_day
            )
        {
            trinfo = new TransitInfo();
            using (SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand mycmd = myconn.CreateCommand();
                // The eight parameters map one to one onto columns; [id] is left out because the
                // table defines it as IDENTITY (1,1).
                mycmd.CommandText = "INSERT INTO kq_attregulation ([timename],[timestar],[timeend],[atttimestar],[atttimeend],[late],[leaveearly],[absenteeism_day]) VALUES (@timename,@timestar,@timeend,@atttimestar,@atttimeend,@late,@leaveearly,@absenteeism_day)";
                mycmd.Parameters.AddWithValue("@timename", strtimename);
                // The time values travel as strings into nvarchar(50) columns, so no time format
                // is checked here. A value longer than 50 characters makes SQL Server reject the
                // insert, and the catch then handles it.
                mycmd.Parameters.AddWithValue("@timestar", strtimestar);
                mycmd.Parameters.AddWithValue("@timeend", strtimeend);
                mycmd.Parameters.AddWithValue("@atttimestar", stratttimestar);
                mycmd.Parameters.AddWithValue("@atttimeend", stratttimeend);
                mycmd.Parameters.AddWithValue("@late", nlate);
                mycmd.Parameters.AddWithValue("@leaveearly", nleaveearly);
                // The column is decimal(18,2), so the server rounds extra decimal places on store;
                // for example 0.125 is stored as 0.13.
                mycmd.Parameters.AddWithValue("@absenteeism_day", fabsenteeism_day);
                try
                {
                    if (myconn.State == ConnectionState.Closed)
                    {
                        myconn.Open();
                    }
                    // On success SuccessRows is 1, the number of rows inserted.
                    trinfo.SuccessRows = mycmd.ExecuteNonQuery();
                }
                catch (Exception errormsg)
                {
                    exlog.InsException("kq_attregulationDAO.cs insattregulation", errormsg.Message);
                    trinfo.StrException = "添加考勤规则异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }

        //删除考勤规则
        public TransitInfo DelAttregulationId(String strId)
        {
            trinfo = new TransitInfo();
            using (SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand mycmd = myconn.CreateCommand();
                // [id] is an int column while @id is sent as a string, so SQL Server converts the
                // text to int for the comparison. A non-numeric strId raises a conversion error,
                // which ends in the catch.
                mycmd.CommandText = "DELETE  kq_attregulation  WHERE [id]= @id";
                mycmd.Parameters.AddWithValue("@id", strId);
                try
                {
                    if (myconn.State == ConnectionState.Closed)
                    {
                        myconn.Open();
                    }
                    // SuccessRows is 0 when no rule has that id, and no StrException is set in
                    // that case.
                    trinfo.SuccessRows = mycmd.ExecuteNonQuery();
                }
                catch (Exception errormsg)
                {
                    exlog.InsException("kq_attregulationDAO.cs delattregulationid", errormsg.Message);
                    trinfo.StrException = "删除考勤规则异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }
    }
}
