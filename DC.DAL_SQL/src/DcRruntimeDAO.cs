/*
 * Reads and writes rows of the dc_runtime table, which holds start and end values keyed by a dcid.
 * Every method builds its own SqlConnection from the string returned by
 * configstringDAO.DecryptLsString() and runs one parameterised statement. Any error raised while
 * that statement runs is caught and passed to exlog.InsException with a location tag, and the
 * caller gets a fixed message in StrException instead of an exception. The calls share no state
 * that would require them to run in a particular order.
 */
using GARTATRO.Model;
using System;
using System.Data;
using System.Data.SqlClient;


namespace DC.DAL_SQL
{
    /// <summary>
    /// The dsinfo and trinfo fields are given a new object at the start of each call, so an object
    /// a caller already holds is not changed by a later call on the same instance.
    /// </summary>
    public class DcRruntimeDAO
    {
        /// <summary>
        /// Gives the connection string for every method; each call asks it again rather than
        /// keeping the result.
        /// </summary>
        readonly GARTATRO.DAL_SQL.LSConfigStringDAO configstringDAO = new GARTATRO.DAL_SQL.LSConfigStringDAO();
        private DataSetInfo dsinfo = new DataSetInfo();
        private TransitInfo trinfo = new TransitInfo();
        readonly GARTATRO.DAL_SQL.LSExceptionDAO exlog = new GARTATRO.DAL_SQL.LSExceptionDAO(); //用于记录程序异常。

        /// <summary>
        /// 查询本问卷的调查时间区段。
        /// </summary>
        /// <param name="strDcid"></param>
        /// <returns></returns>
        public DataSetInfo SelectDcId(string strDcid)
        {
            // On success Ds carries the filled DataSet; on failure only StrException is set and Ds
            // is never assigned.
            dsinfo = new DataSetInfo();

            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcom = sqlcon.CreateCommand();
                // Rows come back in ascending datestar order, so the earliest range is first; an
                // unknown dcid gives a DataSet with an empty table, not an error.
                sqlcom.CommandText = "select * from dc_runtime where [dcid]=@dcid order by datestar";
                sqlcom.Parameters.AddWithValue("@dcid", strDcid);
                SqlDataAdapter sqlda = new SqlDataAdapter();
                sqlda.SelectCommand = sqlcom;
                DataSet ds = new DataSet();
                try
                {
                    // Fill opens the closed connection itself and closes it again, so no Open call
                    // is needed on this path.
                    sqlda.Fill(ds);
                }
                catch (Exception ex)
                {
                    exlog.InsException("dc_runtimeDAO.cs select_dcid", ex.Message);
                    dsinfo.StrException = "按查询内容列表异常。";
                    return dsinfo;
                }
                dsinfo.Ds = ds;
            }

            return dsinfo;
        }

        /// <summary>
        /// 添加一个时间段。
        /// </summary>
        /// <param name="strDcid"></param>
        /// <param name="strStar"></param>
        /// <param name="strEnd"></param>
        /// <returns></returns>
        public TransitInfo InsRuntime(string strDcid, string strStar, string strEnd)
        {
            trinfo = new TransitInfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcom = sqlcon.CreateCommand();
                // The start and end arguments are sent as string parameters, and SQL Server does
                // any conversion to the column types.
                sqlcom.CommandText = "INSERT INTO [dc_runtime]([dcid],[datestar],[dateend]) VALUES (@dcid, @datestar, @dateend)";
                sqlcom.Parameters.AddWithValue("@dcid", strDcid);
                sqlcom.Parameters.AddWithValue("@datestar", strStar);
                sqlcom.Parameters.AddWithValue("@dateend", strEnd);

                try
                {
                    if (sqlcon.State == ConnectionState.Closed)
                        sqlcon.Open();
                    // ExecuteNonQuery needs an open connection, unlike Fill; SuccessRows receives
                    // the affected-row count, normally 1 for this insert.
                    trinfo.SuccessRows = sqlcom.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("dc_runtimeDAO.cs insRuntime", ex.Message);
                    trinfo.StrException = "插入时间段异常。";
                    return trinfo;
                }

                return trinfo;
            }
        }
        /// <summary>
        /// 按ID删除。
        /// </summary>
        /// <param name="strId"></param>
        /// <returns></returns>
        public TransitInfo DelId(string strId)
        {
            trinfo = new TransitInfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcom = sqlcon.CreateCommand();
                // Removes one range by its own row id, not by dcid; SuccessRows is 0 when no row
                // has that id, and this is not reported as an error.
                sqlcom.CommandText = "DELETE  dc_runtime  WHERE [id]= @id";
                sqlcom.Parameters.AddWithValue("@id", strId);

                try
                {
                    if (sqlcon.State == ConnectionState.Closed)
                        sqlcon.Open();
                    trinfo.SuccessRows = sqlcom.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("dc_runtimeDAO.cs del_id", ex.Message);
                    trinfo.StrException = "删除一行异常。";
                    return trinfo;
                }

                return trinfo;
            }
        }
        /// <summary>
        /// 按Dcid删除。
        /// </summary>
        /// <param name="strDcid"></param>
        /// <returns></returns>
        public TransitInfo DelDc(string strDcid)
        {
            trinfo = new TransitInfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcom = sqlcon.CreateCommand();
                // Removes every range of the given dcid in one statement; SuccessRows is how many
                // rows were deleted, 0 if there were none.
                sqlcom.CommandText = "DELETE  dc_runtime  WHERE [dcid]= @dcid";
                sqlcom.Parameters.AddWithValue("@dcid", strDcid);

                try
                {
                    if (sqlcon.State == ConnectionState.Closed)
                        sqlcon.Open();
                    trinfo.SuccessRows = sqlcom.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("dc_runtimeDAO.cs del_dc", ex.Message);
                    trinfo.StrException = "按问卷ID删除时间段异常。";
                    return trinfo;
                }

                return trinfo;
            }
        }
    }
}
