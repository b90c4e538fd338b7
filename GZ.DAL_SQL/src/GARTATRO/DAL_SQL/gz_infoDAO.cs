/*
 * Reads and rewrites the gz_info table, which holds one integer setting, gzcolnum, using the
 * connection string named lsstring. Each method resets its result's nException to -1 and runs one
 * statement. On any exception it logs the message through ls_exception, sets nException to 1 and
 * returns early. The same datasetinfo and transitinfo instances are reused across calls on one
 * object.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;


namespace GARTATRO.DAL_SQL
{
    public class gz_infoDAO
    {

        //写入info信息数据库 保存第1-10列数据    
        private ls_exception exlog = new ls_exception();
        /// <summary>
        /// Reused by every selectgzinfo call; its ds is assigned only when Fill succeeds.
        /// </summary>
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        public GARTATRO.Model.datasetinfo selectgzinfo()
        {
            dsinfo.nException = -1;
            using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {

                // The adapter opens and closes the connection itself inside Fill, so no explicit
                // Open is needed here.
                SqlDataAdapter adp_info = new SqlDataAdapter("select * from gz_info", conn);
                DataSet ds = new DataSet();
                try
                {
                    adp_info.Fill(ds);
                }
                catch (Exception ex)
                {
                    exlog.insexception("gz_infoDAO.cs selectgzinfo", ex.Message);
                    dsinfo.nException = 1;
                    return dsinfo;
                }
                dsinfo.ds = ds;
            }
            return dsinfo;
        
         }

        /// <summary>
        /// 更新info保密数据
        /// </summary>
        /// <param name="nViewNum"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo updategzinfo(int nViewNum)
        {
            trinfo.nException = -1;
            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (conn)
            {
                SqlCommand upcmd = conn.CreateCommand();
                // There is no WHERE clause, so every row of gz_info gets the new gzcolnum, and
                // rowsnum reports how many rows changed (0 if the table is empty).
                upcmd.CommandText = "update gz_info set gzcolnum = @nViewNum";
                upcmd.Parameters.AddWithValue("@nViewNum", nViewNum);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.rowsnum = upcmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("gz_infoDAO.cs updategzinfo", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
            }
            return trinfo;
        }
    }
}
