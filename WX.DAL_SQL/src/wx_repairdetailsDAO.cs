/*
 * Stores, removes, reads and grades the handling entries for repair reports in the
 * wx_repairdetails table, keyed by the report number in the trouble column. Every method builds
 * its own SqlConnection from the "lsstring" connection string after passing it through
 * ls_configstring.Decryplssting. It then runs one parameterized statement and disposes the
 * connection at the end of its using block. Writes return a transitinfo carrying the affected row
 * count, and reads return a datasetinfo wrapping a filled DataSet. No method throws for database
 * errors: each logs the message through ls_exception and returns the result object with
 * strException set, so callers must check that field before using rowsnum or ds.
 */
using System;
using System.Data.SqlClient;
using System.Configuration;
using System.Data;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;

namespace WX.DAL_SQL
{
    /// <summary>
    /// Data access for repair handling entries; an instance keeps no open connection between calls,
    /// so its methods can be called in any order.
    /// </summary>
    public class wx_repairdetailsDAO
    {
        /// <summary>
        /// Result holder for write methods; each write call replaces it with a new transitinfo, so
        /// a returned object reports only that call.
        /// </summary>
        transitinfo trinfo = new transitinfo();
        /// <summary>
        /// Result holder for read methods; each read call replaces it in the same way.
        /// </summary>
        datasetinfo dsinfo = new datasetinfo();
        /// <summary>
        /// Error logger; every catch block passes it a "file method" tag plus the exception
        /// message.
        /// </summary>
        ls_exception exlog = new ls_exception();
        /// <summary>
        /// Supplies Decryplssting, which turns the stored connection string into the one handed to
        /// SqlConnection.
        /// </summary>
        ls_configstring configstringDAO = new ls_configstring();

        /// <summary>
        /// 添加处理记录
        /// </summary>
        /// <param name="nTrouble"></param>
        /// <param name="strStaffid"></param>
        /// <param name="strStaffname"></param>
        /// <param name="strDetails"></param>
        /// <param name="strFolder"></param>
        /// <param name="strAttachment"></param>
        /// <param name="strRemarks"></param>
        /// <returns></returns>
        public transitinfo ins(int nTrouble, string strStaffid, string strStaffname, string strDetails, string strFolder, string strAttachment, string strRemarks)
        {
            // A fresh result object keeps rowsnum and strException from an earlier call on this
            // instance out of this one.
            trinfo = new transitinfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cm = cn.CreateCommand();
                cm.CommandType = CommandType.Text;
                cm.CommandText = "INSERT INTO wx_repairdetails ([trouble],[staffid],[staffname],[details],[folder],[attachment],[repairdate],[remarks]) VALUES (@trouble,@staffid,@staffname,@details,@folder,@attachment,@repairdate,@remarks)";
                cm.Parameters.AddWithValue("@trouble", nTrouble);
                cm.Parameters.AddWithValue("@staffid", strStaffid);
                cm.Parameters.AddWithValue("@staffname", strStaffname);
                cm.Parameters.AddWithValue("@details", strDetails);
                cm.Parameters.AddWithValue("@folder", strFolder);
                cm.Parameters.AddWithValue("@attachment", strAttachment);
                // The repair date comes from the clock of the machine running this code at call
                // time, not from the caller.
                cm.Parameters.AddWithValue("@repairdate", System.DateTime.Now);
                cm.Parameters.AddWithValue("@remarks", strRemarks);
                try
                {
                    // A newly built connection starts closed, so this branch opens it before the
                    // command runs.
                    if (cn.State == ConnectionState.Closed)
                    {
                        cn.Open();

                    }
                    // A single-row INSERT, so rowsnum is 1 on success.
                    trinfo.rowsnum = cm.ExecuteNonQuery();

                }
                catch (Exception ex)
                {
                    // On failure rowsnum is left unset and strException holds the short message
                    // for the user; the detailed exception text goes only to the log.
                    exlog.insexception("wx_repairdetailsDAO.cs ins", ex.Message);
                    trinfo.strException = "添加处理记录异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 根据报修编号删除所有处理记录
        /// </summary>
        /// <param name="strTrouble"></param>
        /// <returns></returns>
        public transitinfo deltrouble(string strTrouble)
        {
            trinfo = new transitinfo();

            using (SqlConnection cn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cm = cn.CreateCommand();
                cm.CommandType = CommandType.Text;
                // Deletes every entry of the report, not just one; rowsnum is the number removed,
                // and 0 when the report has none.
                cm.CommandText = "DELETE wx_repairdetails where trouble=@trouble";
                cm.Parameters.AddWithValue("@trouble", strTrouble);
                try
                {
                    if (cn.State == ConnectionState.Closed)
                    {
                        cn.Open();

                    }
                    trinfo.rowsnum = cm.ExecuteNonQuery();

                }
                catch (Exception ex)
                {
                    exlog.insexception("wx_repairdetailsDAO.cs deltrouble", ex.Message);
                    trinfo.strException = "删除处理记录异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 按报修编号查询处理记录
        /// </summary>
        /// <param name="nTrouble"></param>
        /// <returns></returns>
        public datasetinfo selectRepairdetails(int nTrouble)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cm = cn.CreateCommand();
                // Ordered by ascending id; a report with no entries yields a DataSet holding an
                // empty table rather than an error.
                cm.CommandText = "select * from [wx_repairdetails] WHERE trouble=@trouble  Order by id";
                cm.Parameters.AddWithValue("@trouble", nTrouble);
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cm;
                DataSet ds = new DataSet();
                try
                {
                    // Fill opens the closed connection itself and closes it again afterwards, so
                    // no explicit Open is needed in the read methods.
                    da.Fill(ds);

                    dsinfo.ds = ds;

                }
                catch (Exception ex)
                {
                    exlog.insexception("wx_repairdetailsDAO.cs selectRepairdetails", ex.Message);
                    dsinfo.strException = "按报修编号查询异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 按报修编号和备注内容查询处理记录
        /// </summary>
        /// <param name="nTroubleid"></param>
        /// <param name="strRemarks"></param>
        /// <returns></returns>
        public datasetinfo selectRepairdetails(int nTroubleid, string strRemarks)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cm = cn.CreateCommand();
                // Remarks must match exactly. A null strRemarks is sent without a value, so the
                // query fails and the method returns with strException set instead of matching
                // empty remarks.
                cm.CommandText = "select * from [wx_repairdetails] WHERE trouble=@trouble AND remarks=@remarks  Order by id";
                cm.Parameters.AddWithValue("@trouble", nTroubleid);
                cm.Parameters.AddWithValue("@remarks", strRemarks);
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cm;
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);

                    dsinfo.ds = ds;

                }
                catch (Exception ex)
                {
                    exlog.insexception("wx_repairdetailsDAO.cs selectRepairdetails", ex.Message);
                    dsinfo.strException = "按报修编号和备注内容查询异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 按报修编号查询最新一条处理记录
        /// </summary>
        /// <param name="nTrouble"></param>
        /// <returns></returns>
        public datasetinfo selectRepairdetailsTop1(int nTrouble)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cm = cn.CreateCommand();
                // Top 1 with descending id picks the single row with the largest id; the table is
                // empty when the report has no entries.
                cm.CommandText = "select Top 1 * from [wx_repairdetails] WHERE trouble=@trouble  Order by id desc";
                cm.Parameters.AddWithValue("@trouble", nTrouble);
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cm;
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);

                    dsinfo.ds = ds;

                }
                catch (Exception ex)
                {
                    // Logged under the selectRepairdetails tag, so log entries from this method
                    // look as if they came from that method.
                    exlog.insexception("wx_repairdetailsDAO.cs selectRepairdetails", ex.Message);
                    dsinfo.strException = "按报修编号查询异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 评价
        /// </summary>
        /// <param name="strId"></param>
        /// <param name="strEvaluate"></param>
        /// <returns></returns>
         public transitinfo updateRepairdetails(string strId, string strEvaluate)
        {
            trinfo = new transitinfo();

            using (SqlConnection cn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cm = cn.CreateCommand();
                cm.CommandType = CommandType.Text;
                // strId is matched against trouble, so the evaluation is written to every entry of
                // that report whose duration is not '0', not to a single entry; entries with
                // duration '0' keep their old value.
                cm.CommandText = "UPDATE wx_repairdetails SET evaluate=@evaluate where trouble=@trouble AND duration!='0' ";
                cm.Parameters.AddWithValue("@evaluate", strEvaluate);
                 cm.Parameters.AddWithValue("@trouble", strId);
                try
                {
                    if (cn.State == ConnectionState.Closed)
                    {
                        cn.Open();

                    }
                    // rowsnum counts the entries graded; 0 means the report does not exist or has
                    // no entry with a duration other than '0'.
                    trinfo.rowsnum = cm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("wx_repairdetailsDAO.cs updateRepairdetails", ex.Message);
                    trinfo.strException = "评价异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
     
    }
}
