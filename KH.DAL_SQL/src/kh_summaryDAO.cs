/*
 * Reads, adds and updates staff summaries in kh_staffsummary, where a summary is found by the pair
 * of staffid and evaluationdate. Each method opens its own SqlConnection from the decrypted
 * "lsstring" connection string and passes every value as a parameter. Errors are written to the
 * exception log under tags beginning "kh_evaluationDAO.cs" and are returned in strException
 * instead of being thrown. Inserts and updates stamp summarydatime with the local DateTime.Now.
 */
using System.Linq;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;

namespace KH.DAL_SQL
{
    public class kh_summaryDAO
    {
        /// <summary>
        /// Result holders reassigned at the start of every method and returned as that same object.
        /// </summary>
        transitinfo trinfo = new transitinfo();

        datasetinfo dsinfo = new datasetinfo();

        ls_exception exlog = new ls_exception();
        ls_configstring configstringDAO = new ls_configstring();


        /// <summary>
        /// 查询某一个员工这周的小结
        /// </summary>
        /// <param name="strZhengjin"></param>
        /// <returns></returns>
        public datasetinfo selectList(string strZhengjin, string strEvaluationdate)
        {
            // Returns every column of the rows matching both staffid and evaluationdate. An empty
            // table means no summary exists yet for that week, which a caller can use to choose
            // between ins and updateSummary.
            dsinfo = new datasetinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();

                cmd.CommandText = "select *  from [kh_staffsummary] where [staffid]=@staffid AND [evaluationdate]=@evaluationdate";

                // Parameters bind by name, so adding @evaluationdate before @staffid does not
                // matter.
                cmd.Parameters.AddWithValue("@evaluationdate", strEvaluationdate);
                cmd.Parameters.AddWithValue("@staffid", strZhengjin);
                cmd.CommandType = CommandType.Text;

                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet dset = new DataSet();

                sda.SelectCommand = cmd;

                try
                {
                    // Fill opens and closes the connection itself.
                    sda.Fill(dset);

                    dsinfo.ds = dset;

                    return dsinfo;
                }
                catch (Exception ex)
                {
                    exlog.insexception("kh_evaluationDAO.cs selectList", ex.Message);
                    dsinfo.strException = "查询记录异常。";
                    return dsinfo;
                }
            }
        }


        /// <summary>
        /// 新增某周的小结
        /// </summary>
        /// <param name="strEvaluationdate"></param>
        /// <param name="strContent"></param>
        /// <param name="strStaffid"></param>
        /// <param name="strStaffname"></param>
        /// <returns></returns>
        public transitinfo ins(string strEvaluationdate,string strContent,string strStaffid,string strStaffname,string strAttachment)
        {
            // Nothing here checks for an existing row with the same staffid and evaluationdate, so
            // two calls add two rows unless the table itself prevents it.
            trinfo = new transitinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();

                cmd.CommandType = CommandType.Text;

                cmd.CommandText = @"INSERT INTO kh_staffsummary (staffid,staffname,evaluationdate,summarycontent,attachment,summarydatime) 
                     VALUES (@staffid,@staffname,@evaluationdate,@summarycontent,@attachment,@summarydatime)";


                cmd.Parameters.AddWithValue("@staffid", strStaffid);
                cmd.Parameters.AddWithValue("@staffname", strStaffname);
                cmd.Parameters.AddWithValue("@evaluationdate", strEvaluationdate);
                cmd.Parameters.AddWithValue("@summarycontent", strContent);
                cmd.Parameters.AddWithValue("@attachment", strAttachment);
                // Records the time of saving as the web server's local time, not a value supplied
                // by the caller.
                cmd.Parameters.AddWithValue("@summarydatime", DateTime.Now);
                try
                {
                    if (conn.State == ConnectionState.Closed) { conn.Open(); }
                    // rowsnum is 1 after a successful insert.
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                    

                    return trinfo;
                }
                catch (Exception ex)
                {
                    exlog.insexception("kh_evaluationDAO.cs ins", ex.Message);
                    trinfo.strException = "添加小结异常。";
                    return trinfo;
                }

            }
        }


        /// <summary>
        /// 修改某个员工的周小结
        /// </summary>
        /// <param name="strEvaluationdate"></param>
        /// <param name="strContent"></param>
        /// <param name="strStaffid"></param>
        /// <param name="strAttachment"></param>
        /// <returns></returns>
        public transitinfo updateSummary(string strEvaluationdate, string strContent, string strStaffid, string strAttachment)
        {
            // Replaces the content and attachment of every row matching staffid and evaluationdate
            // and refreshes summarydatime. staffname is left unchanged.
            trinfo = new transitinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();

                cmd.CommandType = CommandType.Text;

                cmd.CommandText = @"UPDATE kh_staffsummary SET summarycontent=@summarycontent,attachment=@attachment,summarydatime=@summarydatime where staffid=@staffid AND evaluationdate=@evaluationdate";

                cmd.Parameters.AddWithValue("@staffid", strStaffid);
                cmd.Parameters.AddWithValue("@evaluationdate", strEvaluationdate);
                cmd.Parameters.AddWithValue("@summarycontent", strContent);
                cmd.Parameters.AddWithValue("@attachment", strAttachment);
                cmd.Parameters.AddWithValue("@summarydatime", DateTime.Now);

                try
                {
                    if (conn.State == ConnectionState.Closed) { conn.Open(); }
                    // rowsnum is 0 when no summary exists for that staff and date; nothing is
                    // inserted in that case.
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                    return trinfo;
                }
                catch (Exception ex)
                {
                    exlog.insexception("kh_evaluationDAO.cs updateSummary", ex.Message);
                    // The message returned to callers on failure reads as a 公告 error, not a 小结
                    // error.
                    trinfo.strException = "修改公告异常。";
                    return trinfo;
                }
            }
        }

    }
}
