/*
 * Reads and updates the repair settings in the wx_info table, opening a new SQL Server connection
 * per call from the string returned by DecryptLsString. Neither method throws on database errors:
 * the message is logged through LSExceptionDAO and a fixed text is put in StrException of the
 * returned object.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;

namespace WX.DAL_SQL
{

    public class WxInfoDAO
    {
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        /// <summary>
        /// Replaced at the start of SelectInfo, so an object returned by an earlier call is not
        /// changed by a later one.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        private TransitInfo trinfo = new TransitInfo();
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();

        public DataSetInfo SelectInfo()
        {
            dsinfo = new DataSetInfo();
            using (var conn = new SqlConnection(this.configstringDAO.DecryptLsString()))
            {
                var selectday = new SqlDataAdapter("select * from wx_info", conn);
                var myds = new DataSet();
                try
                {
                    // Fill opens and closes the connection itself when it is closed, so no
                    // explicit Open is needed.
                    selectday.Fill(myds);
                }
                catch (Exception ex)
                {
                    exlog.InsException("wx_infoDAO.cs selectinfo", ex.Message);
                    dsinfo.StrException = "查询维修设置异常。";
                    // Ds is left unset on this path, so callers should check StrException before
                    // reading it.
                    return dsinfo;
                }
                dsinfo.Ds = myds;
                return dsinfo;
            }
        }

        public TransitInfo UpdateWxInfo(int nDaysgood, string strNote)
        {
            trinfo = new TransitInfo();

            using (var conn = new SqlConnection(this.configstringDAO.DecryptLsString()))
            {
                var cmd = conn.CreateCommand();
                // With no WHERE clause every row of wx_info gets these values; SuccessRows is 1
                // when the table holds only the row seeded by WxInstallDAO.IntoInfo.
                cmd.CommandText = "update wx_info set daysgood=@daysgood,wxnote=@note";
                cmd.Parameters.AddWithValue("@daysgood", nDaysgood);
                cmd.Parameters.AddWithValue("@note",strNote);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("wx_infoDAO.cs updatewxinfo", ex.Message);
                    trinfo.StrException = "修改维修异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
    }
}
