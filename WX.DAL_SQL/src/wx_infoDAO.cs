/*
 * Reads and updates the repair settings kept in table wx_info. Each method builds a fresh result
 * object and opens its own connection from the "lsstring" connection string, which is first passed
 * through configstringDAO.Decryplssting. Any exception is logged through exlog and returned in
 * strException instead of being thrown, so callers check strException before using ds or rowsnum.
 */
using System;
using System.Linq;
using System.Data;
using System.Configuration;
using System.Data.SqlClient;
using GARTATRO.Model;

namespace WX.DAL_SQL
{
    public class wx_infoDAO
    {
        private GARTATRO.DAL_SQL.ls_exception exlog = new GARTATRO.DAL_SQL.ls_exception();
        /// <summary>
        /// Replaced by a new object at the start of selectinfo, so an object already returned is
        /// not changed by a later call.
        /// </summary>
        private datasetinfo dsinfo = new datasetinfo();
        private transitinfo trinfo = new transitinfo();
        private GARTATRO.DAL_SQL.ls_configstring configstringDAO = new GARTATRO.DAL_SQL.ls_configstring();
        /// <summary>
        /// 查询维修基本信息
        /// </summary>

        public datasetinfo selectinfo()
        {
            dsinfo = new datasetinfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                // There is no filter, so every row of wx_info is returned; wx_install.into_info
                // seeds exactly one row.
                SqlDataAdapter sda = new SqlDataAdapter("select * from wx_info", con);
                DataSet ds = new DataSet();
                try
                {
                    // Fill opens and closes the connection itself, so no explicit Open is needed
                    // here.
                    sda.Fill(ds);
                }
                catch (Exception e)
                {
                    exlog.insexception("wx_infoDAO.cs selectinfo", e.Message);
                    dsinfo.strException = "查询维修设置异常。";
                    return dsinfo;
                }
                // Reached only when Fill succeeded; on failure the method returns early and ds is
                // never assigned.
                dsinfo.ds = ds;
            }
            return dsinfo;
        }


        /// <summary>
        /// 修改维修基本信息
        /// </summary>
        public transitinfo updatewxinfo(int nDaysgood,string strNote)
        {
            trinfo = new transitinfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand com = con.CreateCommand();
                // There is no WHERE clause, so every row gets the same values; rowsnum reports how
                // many rows changed, for example 1 after into_info seeded a single row and 0 if
                // the table is empty.
                com.CommandText = "update wx_info set daysgood=@daysgood,wxnote=@note";
                com.Parameters.AddWithValue("@daysgood", nDaysgood);
                com.Parameters.AddWithValue("@note", strNote);
                try
                {
                    // A newly built connection is always Closed, so in practice this check always
                    // opens it.
                    if (con.State == ConnectionState.Closed) { con.Open(); }
                    trinfo.rowsnum = com.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.insexception("wx_infoDAO.cs updatewxinfo", e.Message);
                    trinfo.strException = "修改维修异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

    }
}
