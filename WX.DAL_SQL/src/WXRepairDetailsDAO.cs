/*
 * Reads and writes rows of the wx_repairdetails table, where each row records one handling step
 * against a trouble number, with staff, details, folder, attachment, remarks and the time it was
 * written. Every method builds its own SqlConnection from the string returned by
 * configstringDAO.DecryptLsString, runs one parameterised statement and disposes the connection
 * when its using block ends. Errors are not thrown to the caller: the message is logged through
 * exlog and a fixed text is put in StrException of the returned TransitInfo or DataSetInfo, so
 * callers must check that field.
 */
using GARTATRO.DAL_SQL;
using GARTATRO.Model;
using System;
using System.Data;
using System.Data.SqlClient;

namespace WX.DAL_SQL
{
    public class WXRepairDetailsDAO
    {
        /// <summary>
        /// Replaced by a fresh instance at the start of Ins and Del and then returned, so the
        /// object a caller receives holds only that call's row count or error text.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Likewise renewed at the start of each Select method before being filled and returned.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();
        /// <summary>
        /// Inserts one detail row. The id column is not supplied here, yet the Select methods order
        /// by it. SuccessRows is 1 when the row is written; on failure it is left unset and
        /// StrException carries the message instead.
        /// </summary>
        public TransitInfo Ins(int nTrouble, string strStaffid, string strStaffname, string strDetails, string strFolder, string strAttachment, string strRemarks)
        {
            trinfo = new TransitInfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = cn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = @"INSERT INTO wx_repairdetails ([trouble],[staffid],[staffname],[details],[folder],[attachment],[repairdate],[remarks]) VALUES (@trouble,@staffid,@staffname,@details,@folder,@attachment,@repairdate,@remarks)";

                cmd.Parameters.AddWithValue("@trouble", nTrouble);
                cmd.Parameters.AddWithValue("@staffid", strStaffid);
                cmd.Parameters.AddWithValue("@staffname", strStaffname);
                cmd.Parameters.AddWithValue("@details", strDetails);
                cmd.Parameters.AddWithValue("@folder", strFolder);
                cmd.Parameters.AddWithValue("@attachment", strAttachment);
                // The timestamp is taken from the clock of the machine running this code at the
                // moment of the call, not from any caller argument.
                cmd.Parameters.AddWithValue("@repairdate", DateTime.Now);
                cmd.Parameters.AddWithValue("@remarks", strRemarks);

                try
                {
                    if (cn.State == ConnectionState.Closed)
                    {
                        cn.Open();
                    }
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // The first argument tags the failing method in the exception log; only
                    // ex.Message is kept, not the stack trace.
                    exlog.InsException("wx_repairdetailsDAO.cs ins", ex.Message);
                    trinfo.StrException = "添加处理记录异常。";
                }
            }
            return trinfo;
        }
        /// <summary>
        /// Deletes every detail row for the given trouble, so SuccessRows is the number removed: 0
        /// when none match, 3 when three steps had been recorded.
        /// </summary>
        public TransitInfo Del(string strTrouble)
        {
            trinfo = new TransitInfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = cn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = @"DELETE wx_repairdetails where trouble=@trouble";

                cmd.Parameters.AddWithValue("@trouble", strTrouble);

                try
                {
                    if (cn.State == ConnectionState.Closed)
                    {
                        cn.Open();
                    }
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("wx_repairdetailsDAO.cs deltrouble", ex.Message);
                    trinfo.StrException = "删除处理记录异常。";
                }
            }
            return trinfo;
        }
        /// <summary>
        /// Returns all detail rows of one trouble in ascending id order in the first table of Ds.
        /// Fill opens and closes the connection itself, which is why no Open call appears here; an
        /// unmatched trouble gives an empty table, not an error.
        /// </summary>
        public DataSetInfo Select(string TroubleId)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = cn.CreateCommand();
                cmd.CommandText = @"select * from [wx_repairdetails] WHERE trouble=@trouble  Order by id";
                cmd.Parameters.AddWithValue("@trouble", TroubleId);

                SqlDataAdapter da = new SqlDataAdapter
                {
                    SelectCommand = cmd
                };
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("wx_repairdetailsDAO.cs Select", ex.Message);
                    dsinfo.StrException = "按报修编号查询异常。";
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// Same as Select(string), but keeps only rows whose remarks equal strRemarks.
        /// </summary>
        public DataSetInfo Select(int nTroubleid, string strRemarks)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = cn.CreateCommand();
                cmd.CommandText = @"select * from [wx_repairdetails] WHERE trouble=@trouble AND remarks=@remarks  Order by id";
                cmd.Parameters.AddWithValue("@trouble", nTroubleid);
                cmd.Parameters.AddWithValue("@remarks", strRemarks);

                SqlDataAdapter da = new SqlDataAdapter
                {
                    SelectCommand = cmd
                };
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("wx_repairdetailsDAO.cs selectRepairdetails", ex.Message);
                    dsinfo.StrException = "按报修编号和备注内容查询异常。";
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// Ordering by id descending and keeping one row yields the row with the highest id for
        /// that trouble: ids 4, 9 and 12 give row 12.
        /// </summary>
        public DataSetInfo SelectTop1(int nTrouble)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = cn.CreateCommand();
                cmd.CommandText = @"select Top 1 * from [wx_repairdetails] WHERE trouble=@trouble  Order by id desc";
                cmd.Parameters.AddWithValue("@trouble", nTrouble);

                SqlDataAdapter da = new SqlDataAdapter
                {
                    SelectCommand = cmd
                };
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("wx_repairdetailsDAO.cs selectRepairdetails", ex.Message);
                    dsinfo.StrException = "按报修编号查询异常。";
                }
            }
            return dsinfo;
        }
    }
}
