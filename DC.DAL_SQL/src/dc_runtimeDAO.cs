/*
 * Manages dc_runtime, the start and end periods stored for each dcid. It can list a dcid's periods
 * in datestar order, add a period, and delete one period by id or all periods of a dcid. Each call
 * opens its own connection from the "lsstring" string passed through configstringDAO.Decryplssting
 * and disposes it at the end of its using block. Failures are logged through exlog.insexception
 * and reported through strException, leaving ds or rowsnum unset.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Configuration;

namespace DC.DAL_SQL {
    public class dc_runtimeDAO {

        private GARTATRO.DAL_SQL.ls_configstring configstringDAO = new GARTATRO.DAL_SQL.ls_configstring();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.DAL_SQL.ls_exception exlog = new GARTATRO.DAL_SQL.ls_exception(); //声明异常日志类
        // 功能：按问卷Id查找运营时间段
        public GARTATRO.Model.datasetinfo select_dcid(string strDcid) {
            dsinfo = new GARTATRO.Model.datasetinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))) {
                SqlCommand cmd = conn.CreateCommand();

                // Ordered by datestar so periods come back earliest first. A dcid with no periods
                // gives an empty table, not an error.
                cmd.CommandText = "select * from dc_runtime where [dcid]=@dcid order by datestar";

                cmd.Parameters.AddWithValue("@dcid", strDcid);

                // Fill opens and closes the connection itself, so this method has no explicit
                // Open.
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cmd;
                DataSet ds = new DataSet();

                try {
                    da.Fill(ds);
                }
                catch (Exception ex) {
                    exlog.insexception("dc_runtimeDAO.cs select_dcid", ex.Message);
                    dsinfo.strException = "按查询内容列表异常。";
                    return dsinfo;
                }
                dsinfo.ds = ds;

            }
            return dsinfo;
        }

        //功能：插入一个问卷运营时间段
        public GARTATRO.Model.transitinfo insRuntime(string strDcid, string strStar, string strEnd) {
            trinfo = new GARTATRO.Model.transitinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))) {
                SqlCommand cmd = conn.CreateCommand();

                cmd.CommandText = "INSERT INTO [dc_runtime]([dcid],[datestar],[dateend]) VALUES (@dcid, @datestar, @dateend)";

                cmd.Parameters.AddWithValue("@dcid", strDcid);
                // The dates arrive as strings, so any conversion to the column's type happens in
                // SQL Server. A value it rejects makes the insert throw and sets strException.
                cmd.Parameters.AddWithValue("@datestar", strStar);
                cmd.Parameters.AddWithValue("@dateend", strEnd);

                try {
                    if (conn.State == ConnectionState.Closed) {
                        conn.Open();
                    }
                    // rowsnum reports the rows inserted and stays unset if the insert throws.
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ex) {
                    exlog.insexception("dc_runtimeDAO.cs insRuntime", ex.Message);//错误位置；异常信息
                    trinfo.strException = "插入时间段异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        //功能：删除一条数据
        public GARTATRO.Model.transitinfo del_id(string strId) {
            trinfo = new GARTATRO.Model.transitinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))) {
                SqlCommand cmd = conn.CreateCommand();

                // Deletes one period by its id. rowsnum is 0 if the id does not exist.
                cmd.CommandText = "DELETE  dc_runtime  WHERE [id]= @id";

                cmd.Parameters.AddWithValue("@id", strId);

                try {
                    if (conn.State == ConnectionState.Closed) {
                        conn.Open();
                    }
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ex) {
                    exlog.insexception("dc_runtimeDAO.cs del_id", ex.Message);//错误位置；异常信息
                    trinfo.strException = "删除一行异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        //功能：删除问题下的所有时间的所有数据
        public GARTATRO.Model.transitinfo del_dc(string strDcid) {
            trinfo = new GARTATRO.Model.transitinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))) {
                SqlCommand cmd = conn.CreateCommand();

                // Deletes every period of the dcid; for example, rowsnum is 3 when the dcid had
                // three periods.
                cmd.CommandText = "DELETE  dc_runtime  WHERE [dcid]= @dcid";

                cmd.Parameters.AddWithValue("@dcid", strDcid);

                try {
                    if (conn.State == ConnectionState.Closed) {
                        conn.Open();
                    }
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ex) {
                    exlog.insexception("dc_runtimeDAO.cs del_dc", ex.Message);//错误位置；异常信息
                    trinfo.strException = "按问卷ID删除时间段异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }       
    }
}
