/*
 * Writes one procurement-progress record per call into the cg_procurement table and reports the
 * outcome through a transitinfo object. insProcurement opens its own connection from the decrypted
 * "lsstring" connection string, binds all six strings as parameters and runs a single INSERT.
 * Success leaves the affected row count in rowsnum. A database failure is logged through
 * ls_exception and turned into a fixed message in strException instead of being rethrown.
 */
using System;
using System.Data.SqlClient;
using System.Configuration;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace CG.DAL_SQL
{
    public class cg_procurementDAO
    {
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();


        ls_exception exlog = new ls_exception();
        ls_configstring configstringDAO = new ls_configstring();

        #region 新增采购进程数据
        public GARTATRO.Model.transitinfo insProcurement(string iouid, string contract, string bid, string procurement, string maintenance, string pay)
        {
            // The shared field is replaced on each call, so rowsnum or strException from an
            // earlier call never carry over into this result.
            trinfo = new transitinfo();
            // The connection is built outside the try, so an exception while decrypting or
            // constructing the connection string reaches the caller instead of being logged.
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.CommandText = @"INSERT INTO cg_procurement (
                    [iouid]
                   ,[contract]
                   ,[bid]
                   ,[procurement]
                   ,[maintenance]
                   ,[pay]) VALUES ( 
                    @iouid
                   ,@contract
                   ,@bid
                   ,@procurement
                   ,@maintenance
                   ,@pay)";

                // A null argument makes ExecuteNonQuery fail inside the try, so the caller sees it
                // as strException rather than as an exception.
                cmd.Parameters.AddWithValue("@iouid", iouid);
                cmd.Parameters.AddWithValue("@contract", contract);
                cmd.Parameters.AddWithValue("@bid", bid);
                cmd.Parameters.AddWithValue("@procurement", procurement);
                cmd.Parameters.AddWithValue("@maintenance", maintenance);
                cmd.Parameters.AddWithValue("@pay", pay);

                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_procurementDAO.cs insProcurement", ex.Message);
                    trinfo.strException = "插入采购进程数据异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        #endregion
    }
}
