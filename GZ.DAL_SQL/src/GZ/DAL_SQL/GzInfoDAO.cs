/*
 * Reads and updates the salary settings stored in the gz_info table. Each method opens its own
 * SqlConnection from the string returned by DecryptLsString, and the connection closes when its
 * using block ends. Failures are logged through LSExceptionDAO and come back as return values
 * rather than exceptions. SelectGzInfo and UpdateGzInfo put a message in StrException. The three
 * scalar readers return 0, so for callers a stored 0 and a failure look the same.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace GZ.DAL_SQL
{
    public class GzInfoDAO
    {
        readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();
        readonly LSExceptionDAO exlog = new LSExceptionDAO();
        /// <summary>
        /// dsinfo and trinfo hold the latest result. Each method replaces them with a new instance
        /// before use, so a message from an earlier failed call never carries into a later result.
        /// </summary>
        DataSetInfo dsinfo = new DataSetInfo();
        TransitInfo trinfo = new TransitInfo();
        readonly Mg mg = new Mg();

        public DataSetInfo SelectGzInfo()
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcom = sqlcon.CreateCommand();
                // Returns every column of every row, and callers read the settings from the
                // DataSet placed in Ds.
                sqlcom.CommandText = "select * from gz_info";

                SqlDataAdapter sqlad = new SqlDataAdapter { SelectCommand = sqlcom };

                DataSet ds = new DataSet();
                try
                {
                    sqlad.Fill(ds);
                }
                catch (Exception error)
                {
                    // On failure Ds is never assigned and only StrException is filled, so callers
                    // should check StrException before using Ds.
                    exlog.InsException("GzInfoDAO.cs SelectGzInfo", error.Message);
                    dsinfo.StrException = "查询工资设置异常。";
                    return dsinfo;
                }
                dsinfo.Ds = ds;
            }
            return dsinfo;
        }

        public Int32 SelectGzcolumn()
        {
            int sum = 0;
            using (SqlConnection myConn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = myConn.CreateCommand();
                // ExecuteScalar returns the first column of the first row, so only one row's value
                // is read even if gz_info holds several. With no rows it returns null and sum
                // stays 0.
                myCommand.CommandText = "select gzcolnum from gz_info";
                try
                {
                    if (myConn.State == ConnectionState.Closed)
                        myConn.Open();

                    object t = myCommand.ExecuteScalar();
                    if (t != null)
                    {
                        // Convert.ToInt16 narrows the value: a stored 10 gives 10. A value above
                        // 32767 throws OverflowException and a NULL (DBNull) throws
                        // InvalidCastException. Both are caught below, so the method returns 0.
                        sum = Convert.ToInt16(t, mg.Cu());
                    }
                }
                catch (Exception error)
                {
                    exlog.InsException("GzInfoDAO.cs SelectGzcolumn", error.Message);
                    return 0;
                }
            }
            return sum;
        }

        public Int32 SelectDateRangeStaff()
        {
            int sum = 0;
            using (SqlConnection myConn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = myConn.CreateCommand();
                // Same pattern as SelectGzcolumn, reading the daterangestaff column, which InsInfo
                // seeds with 3.
                myCommand.CommandText = "select daterangestaff from gz_info";
                try
                {
                    if (myConn.State == ConnectionState.Closed)
                        myConn.Open();

                    object t = myCommand.ExecuteScalar();
                    if (t != null)
                    {
                        sum = Convert.ToInt16(t, mg.Cu());
                    }
                }
                catch (Exception error)
                {
                    exlog.InsException("GzInfoDAO.cs SelectDateRangeStaff", error.Message);
                    return 0;
                }
            }
            return sum;
        }

        public Int32 SelectDateRangeAdmin()
        {
            int sum = 0;
            using (SqlConnection myConn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = myConn.CreateCommand();
                // Same pattern again for daterangeadmin, which InsInfo seeds with 1.
                myCommand.CommandText = "select daterangeadmin from gz_info";
                try
                {
                    if (myConn.State == ConnectionState.Closed)
                        myConn.Open();

                    object t = myCommand.ExecuteScalar();
                    if (t != null)
                    {
                        sum = Convert.ToInt16(t, mg.Cu());
                    }
                }
                catch (Exception error)
                {
                    exlog.InsException("GzInfoDAO.cs SelectDateRangeAdmin", error.Message);
                    return 0;
                }
            }
            return sum;
        }

        public TransitInfo UpdateGzInfo(int ViewNum, int Daterangestaff, int Daterangeadmin)
        {
            trinfo = new TransitInfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcom = sqlcon.CreateCommand();
                // The statement has no WHERE clause, so it rewrites all rows of gz_info.
                // SuccessRows then counts them, for example 1 after a single InsInfo.
                sqlcom.CommandText = "update gz_info set gzcolnum = @nViewNum,daterangestaff=@daterangestaff,daterangeadmin=@daterangeadmin";

                sqlcom.Parameters.AddWithValue("@nViewNum", ViewNum);
                sqlcom.Parameters.AddWithValue("@daterangestaff", Daterangestaff);
                sqlcom.Parameters.AddWithValue("@daterangeadmin", Daterangeadmin);
                try
                {
                    if (sqlcon.State == ConnectionState.Closed)
                        sqlcon.Open();

                    trinfo.SuccessRows = sqlcom.ExecuteNonQuery();

                }
                catch (Exception error)
                {
                    exlog.InsException("GzInfoDAO.cs updategzinfo", error.Message);
                    // On failure SuccessRows is not assigned, and StrException carries the message
                    // for the caller.
                    trinfo.StrException = "修改工资系统设置异常";
                    return trinfo;
                }
            }
            return trinfo;
        }
    }
}
