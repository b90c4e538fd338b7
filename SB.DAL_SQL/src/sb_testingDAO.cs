/*
 * Records device test results in the sb_testing table and reads them back per device, over the
 * connection string named lsstring. insTesting writes one row from seven values through a
 * parameterized INSERT and reports the affected-row count and any failure through the shared
 * trinfo field. select_testing_devicenumber fills the shared dsinfo field with that device's
 * tests, newest first. Exceptions are logged through exlog and signalled by setting nException to
 * 1 rather than thrown. Both result objects are fields, so each call returns and overwrites the
 * same instance.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.Model;

namespace SB.DAL_SQL
{
    public class sb_testingDAO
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
        public GARTATRO.Model.transitinfo insTesting(string strDevicenumber, int nTestnumber, string strUnit, DateTime dtTestingtime,string strTestresults ,string strTesterid,string strTester )
        {
            // Starting at -1 lets a caller tell a completed insert (nException -1, rowsnum 1) from
            // a caught failure (nException 1, rowsnum -1).
            trinfo.rowsnum = -1;
            trinfo.nException = -1;
            using (SqlConnection _conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand cmd = _conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "INSERT INTO sb_testing (devicenumber,testnumber,unit,testingtime,testresults,testerid,tester) VALUES (@devicenumber,@testnumber,@unit,@testingtime,@testresults,@testerid,@tester)";
                // Each value goes in as a parameter whose SQL type AddWithValue infers from the C#
                // type, so strings and the DateTime are never concatenated into the statement.
                cmd.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                cmd.Parameters.AddWithValue("@testnumber", nTestnumber);
                cmd.Parameters.AddWithValue("@unit", strUnit);
                cmd.Parameters.AddWithValue("@testingtime", dtTestingtime);
                cmd.Parameters.AddWithValue("@testresults", strTestresults);
                cmd.Parameters.AddWithValue("@testerid", strTesterid);
                cmd.Parameters.AddWithValue("@tester", strTester);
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
                    exlog.insexception("sb_testingDAO.cs insTesting", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
            }
            return trinfo;
        }

        public GARTATRO.Model.datasetinfo select_testing_devicenumber(string strDevicenumber)
        {
            // nException starts at -1 on each call, so a failure does not carry over to later
            // successful calls.
            dsinfo.nException = -1;
            using (System.Data.SqlClient.SqlConnection _conn = new System.Data.SqlClient.SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                System.Data.SqlClient.SqlCommand sqlcom = _conn.CreateCommand();
                // Matching on devicenumber returns only that device's tests, and ordering by
                // testingtime descending makes row 0 the latest test; a device with no tests
                // yields an empty table, not an error.
                sqlcom.CommandText = "select * from [sb_testing] where devicenumber =@devicenumber  Order by testingtime DESC ";
                sqlcom.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter();
                System.Data.DataSet ds = new System.Data.DataSet();
                // Binding the parameterized command as SelectCommand is what lets Fill use the
                // @devicenumber value.
                da.SelectCommand = sqlcom;
                try
                {
                    da.Fill(ds);
                    // Replaced only on success; after a failure, ds still holds the previous
                    // call's result.
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_testingDAO.cs select_testing_devicenumber", ex.Message);
                    dsinfo.nException = 1;
                    return dsinfo;
                }
            }
            return dsinfo;
        }
    }
}
