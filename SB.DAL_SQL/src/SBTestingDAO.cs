/*
 * Stores and reads equipment test records in sb_testing, keyed by device number. Ins adds one
 * record; SelectTestingDevicenumber returns all records for a device, newest first, as a DataSet;
 * GetTestingTime returns only the latest test time as a string. Each method opens its own
 * connection from configstringDAO.DecryptLsString() and logs any exception through exlog. Instead
 * of throwing, a failure is reported through StrException or an empty string.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace SB.DAL_SQL
{
    /// <summary>
    /// 检测记录DAO
    /// </summary>
    public class SBTestingDAO
    {
        /// <summary>
        /// Result holder for SelectTestingDevicenumber, replaced with a new instance on each call.
        /// </summary>
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        /// <summary>
        /// Result holder for Ins, replaced with a new instance on each call.
        /// </summary>
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        private readonly GARTATRO.DAL_SQL.LSExceptionDAO exlog = new GARTATRO.DAL_SQL.LSExceptionDAO();
        private readonly GARTATRO.DAL_SQL.LSConfigStringDAO configstringDAO = new GARTATRO.DAL_SQL.LSConfigStringDAO();

        /// <summary>
        /// 添加检测记录
        /// </summary>
        /// <param name="strDevicenumber"></param>
        /// <param name="Testnumber"></param>
        /// <param name="strUnit"></param>
        /// <param name="Testingtime"></param>
        /// <param name="strTestresults"></param>
        /// <param name="strTesterid"></param>
        /// <param name="strTester"></param>
        /// <returns></returns>
        #region 添加检测记录
        public GARTATRO.Model.TransitInfo Ins(string strDevicenumber, decimal Testnumber, string strUnit, string Testingtime, string strTestresults, string strTesterid, string strTester)
        {
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection connect = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand command = connect.CreateCommand();
                command.CommandType = CommandType.Text;
                command.CommandText = "INSERT INTO sb_testing (devicenumber,testnumber,unit,testingtime,testresults,testerid,tester) VALUES (@devicenumber,@testnumber,@unit,@testingtime,@testresults,@testerid,@tester)";
                command.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                command.Parameters.AddWithValue("@testnumber", Testnumber);
                command.Parameters.AddWithValue("@unit", strUnit);

                // A null, empty or whitespace-only time string is stored as SQL NULL. Any other
                // string is passed through unchanged, and a value the database cannot accept fails
                // at ExecuteNonQuery and is caught below.
                if (string.IsNullOrWhiteSpace(Testingtime))
                {
                    command.Parameters.AddWithValue("@testingtime", DBNull.Value);
                }
                else
                {
                    command.Parameters.AddWithValue("@testingtime", Testingtime);
                }
                command.Parameters.AddWithValue("@testresults", strTestresults);
                command.Parameters.AddWithValue("@testerid", strTesterid);
                command.Parameters.AddWithValue("@tester", strTester);
                try
                {
                    if (connect.State == ConnectionState.Closed)
                    {
                        connect.Open();
                    }
                    // Returns 1 for the inserted record.
                    trinfo.SuccessRows = command.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.InsException("SBTestingDAO.cs Ins", e.Message);
                    // SuccessRows is not assigned on failure; StrException signals the error to
                    // the caller.
                    trinfo.StrException = "添加检测记录异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        #endregion

        /// <summary>
        /// 查询检测记录
        /// </summary>
        /// <param name="strDevicenumber"></param>
        /// <returns></returns>
        #region 查询检测记录
        public GARTATRO.Model.DataSetInfo SelectTestingDevicenumber(string strDevicenumber)
        {
            dsinfo = new GARTATRO.Model.DataSetInfo();
            using (SqlConnection connection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand command = connection.CreateCommand();
                // testingtime is rendered with CONVERT style 20 (yyyy-mm-dd hh:mi:ss). Sorting
                // descending puts the newest record first, and records with a NULL time come last.
                command.CommandText = "select [id]\r\n      ,[devicenumber]\r\n      ,[testnumber]\r\n      ,[unit]\r\n\t  ,CONVERT(varchar(100),[testingtime],20) AS testingtime\r\n      ,[testresults]\r\n      ,[testerid]\r\n      ,[tester] from [sb_testing] where devicenumber =@devicenumber  Order by testingtime DESC ";
                command.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                // The adapter runs the parameterized command and opens and closes the connection
                // itself during Fill.
                da.SelectCommand = command;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception e)
                {
                    exlog.InsException("SBTestingDAO.cs SelectTestingDevicenumber", e.Message);
                    dsinfo.StrException = "查询检测记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        #endregion

        /// <summary>
        /// 查询检测时间
        /// </summary>
        /// <returns></returns>
        #region 查询检测时间
        public string GetTestingTime(string strDevicenumber)
        {
            string strTestingTime = string.Empty;
            using (SqlConnection connect = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand command = connect.CreateCommand();
                // ExecuteScalar reads only the first column of the first row, so with the
                // descending order this is the most recent testingtime for the device.
                command.CommandText = "select testingtime from [sb_testing] where devicenumber =@devicenumber  Order by testingtime DESC ";
                command.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                try
                {
                    if (connect.State == ConnectionState.Closed)
                    {
                        connect.Open();
                    }

                    object result = command.ExecuteScalar();
                    // null means the device has no record, and the result stays the empty string.
                    // A stored NULL time comes back as DBNull, whose ToString is also empty, so
                    // the two cases look the same to the caller.
                    if (null != result)
                    {
                        strTestingTime = result.ToString();
                    }
                    // Runs only on the success path; the using block closes the connection in
                    // every case anyway.
                    connect.Close();
                }
                catch (Exception e)
                {
                    exlog.InsException("SBTestingDAO.cs GetTestingTime", e.Message);
                    // Errors are logged and turned into an empty string, the same result as "no
                    // record found".
                    return strTestingTime;
                }
            }

            return strTestingTime;
        }
        #endregion
    }
}
