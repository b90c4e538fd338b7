/*
 * Reads the state column of every sb_state row, ordered by id, into a DataSet held in the shared
 * datasetinfo result. A failed query is logged through ls_exception and flagged by setting
 * nException to 1.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Data;

using GARTATRO.Model;

namespace SB.DAL_SQL
{
    public class sb_stateDAO
    {
        private transitinfo trinfo = new transitinfo();
        /// <summary>
        /// Every call returns this same instance, and nothing here clears nException after a
        /// failure.
        /// </summary>
        private datasetinfo dsinfo = new datasetinfo();
        private GARTATRO.DAL_SQL.ls_exception exlog = new GARTATRO.DAL_SQL.ls_exception();
        
        //查询状态
        public datasetinfo selectState()
        {
            using (SqlConnection conn1 = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                string strsql = "select state from [sb_state]  Order by id";


                SqlDataAdapter adp1 = new SqlDataAdapter(strsql, conn1);
                DataSet ds = new DataSet();
                try
                {
                    // Fill opens the closed connection itself and closes it again, so no explicit
                    // Open is needed.
                    adp1.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_stateDAO.cs selectState", ex.Message);
                    dsinfo.nException = 1;
                    return dsinfo;
                }
            }
            return dsinfo;
        }

    }
}
