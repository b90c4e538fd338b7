/*
 * Reads and writes staff summaries in table kh_staffsummary, keyed by staffid and evaluationdate.
 * SelectList loads the rows for one staff member and period. Ins adds a new summary, and Up
 * rewrites the content and attachment of existing ones; both stamp summarydatime with the current
 * local time. Each call uses its own connection, and database errors are logged through
 * LSExceptionDAO and reported in StrException.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using GARTATRO.Model;
using GARTATRO.DAL_SQL;
namespace KH.DAL_SQL
{
    public class KHSummaryDAO
    {
        /// <summary>
        /// Replaced at the start of Ins and Up, so each returned object describes only that call.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();

        /// <summary>
        /// 查询人员考核数据
        /// </summary>
        /// <param name="strZhengjin"></param>
        /// <param name="strEvaluationdate"></param>
        /// <returns></returns>
        public DataSetInfo SelectList(string strZhengjin, string strEvaluationdate)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection myConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = myConnection.CreateCommand();
                // The first argument, strZhengjin, is bound to staffid, and the date is matched as
                // passed in, as a string. The result may hold zero or several rows.
                myCommand.CommandText = "select *  from [kh_staffsummary] where [staffid]=@staffid AND [evaluationdate]=@evaluationdate";
                myCommand.Parameters.AddWithValue("@evaluationdate", strEvaluationdate);
                myCommand.Parameters.AddWithValue("@staffid", strZhengjin);
                myCommand.CommandType = CommandType.Text;

                SqlDataAdapter myDataAdapter = new SqlDataAdapter
                {
                    SelectCommand = myCommand
                };
                DataSet myDataSet = new DataSet();
                try
                {
                    myDataAdapter.Fill(myDataSet);
                    // Ds is set only after Fill succeeds; on failure the caller gets StrException
                    // and no DataSet.
                    dsinfo.Ds = myDataSet;
                }
                catch (Exception e)
                {
                    exlog.InsException("kh_evaluationDAO.cs selectList", e.Message);
                    dsinfo.StrException = "查询记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 添加小结
        /// </summary>
        /// <param name="strEvaluationdate"></param>
        /// <param name="strContent"></param>
        /// <param name="strStaffid"></param>
        /// <returns></returns>
        public TransitInfo Ins(string strEvaluationdate, string strContent, string strStaffid, string strStaffname, string strAttachment)
        {
            trinfo = new TransitInfo();
            using (SqlConnection myConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = myConnection.CreateCommand();
                myCommand.CommandType = CommandType.Text;
                // No check for an existing summary is made, so calling this twice for the same
                // staffid and evaluationdate adds two rows.
                myCommand.CommandText = "INSERT INTO kh_staffsummary (staffid,staffname,evaluationdate,summarycontent,attachment,summarydatime) " +
                                        " VALUES (@staffid,@staffname,@evaluationdate,@summarycontent,@attachment,@summarydatime)";
                myCommand.Parameters.AddWithValue("@staffid", strStaffid);
                myCommand.Parameters.AddWithValue("@staffname", strStaffname);
                myCommand.Parameters.AddWithValue("@evaluationdate", strEvaluationdate);
                myCommand.Parameters.AddWithValue("@summarycontent", strContent);
                myCommand.Parameters.AddWithValue("@attachment", strAttachment);
                // The timestamp comes from the application server's local clock, not from the
                // database.
                myCommand.Parameters.AddWithValue("@summarydatime", DateTime.Now);

                try
                {
                    if (myConnection.State == ConnectionState.Closed)
                    {
                        myConnection.Open();
                    }
                    trinfo.SuccessRows = myCommand.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.InsException("kh_evaluationDAO.cs ins", e.Message);
                    trinfo.StrException = "添加小结异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }

        /// <summary>
        /// 修改小结
        /// </summary>
        /// <param name="strEvaluationdate"></param>
        /// <param name="strContent"></param>
        /// <param name="strStaffid"></param>
        /// <returns></returns>
        public TransitInfo Up(string strEvaluationdate, string strContent, string strStaffid, string strAttachment)
        {
            trinfo = new TransitInfo();
            using (SqlConnection myConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = myConnection.CreateCommand();
                myCommand.CommandType = CommandType.Text;
                // Updates every row that matches both staffid and evaluationdate and leaves
                // staffname alone; summarydatime is refreshed to the current time.
                myCommand.CommandText = "UPDATE kh_staffsummary SET summarycontent=@summarycontent,attachment=@attachment,"
                                        + "summarydatime=@summarydatime where staffid=@staffid AND evaluationdate=@evaluationdate";
                myCommand.Parameters.AddWithValue("@staffid", strStaffid);
                myCommand.Parameters.AddWithValue("@evaluationdate", strEvaluationdate);
                myCommand.Parameters.AddWithValue("@summarycontent", strContent);
                myCommand.Parameters.AddWithValue("@attachment", strAttachment);
                myCommand.Parameters.AddWithValue("@summarydatime", DateTime.Now);

                try
                {
                    if (myConnection.State == ConnectionState.Closed)
                    {
                        myConnection.Open();
                    }
                    // SuccessRows is 0 when no summary exists yet for that staff member and date,
                    // which tells the caller that Ins is needed instead.
                    trinfo.SuccessRows = myCommand.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.InsException("kh_evaluationDAO.cs updateSummary", e.Message);
                    trinfo.StrException = "修改公告异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }
    }
}
