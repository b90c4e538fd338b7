/*
 * Stores operation records in ys_operation grouped by appid. InsOperation appends one record
 * holding staff id and name, an operation text, optional remarks and a timestamp. SelectOperation
 * returns the records for one appid in insertion order, and DelAppId removes all records for one
 * appid. Each call opens its own connection from configstringDAO.DecryptLsString(). Execution
 * failures go to exlog and to StrException instead of propagating.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;

namespace YS.DAL_SQL
{
    public class YsOperationDAO
    {
        /// <summary>
        /// Reset at the start of InsOperation and DelAppId, so each result starts empty.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();

        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();

        /// <summary>
        /// 添加操作
        /// </summary>
        /// <returns></returns>
        public TransitInfo InsOperation(string appid, string staffid, string staffname, string operation, string remarks, DateTime operationtime)
        {
            trinfo = new TransitInfo();
            using (var conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "INSERT INTO ys_operation (appid,staffid,staffname,operation,remarks,operationtime) VALUES (@appid,@staffid,@staffname,@operation,@remarks,@operationtime)";
                // appid arrives as a string but the column is int, so SQL Server converts it. Text
                // such as "12a" fails that conversion, and the insert ends in the catch branch.
                cmd.Parameters.AddWithValue("@appid", appid);
                cmd.Parameters.AddWithValue("@staffid", staffid);
                cmd.Parameters.AddWithValue("@staffname", staffname);
                cmd.Parameters.AddWithValue("@operation", operation);
                // A null remarks is sent as DBNull.Value, which stores SQL NULL in the nullable
                // column. A parameter whose Value is null would be treated as not supplied, and
                // the command would fail.
                cmd.Parameters.AddWithValue("@remarks", (object)remarks ?? DBNull.Value);
                // operationtime is a non-nullable DateTime, so every inserted row gets the
                // caller's time rather than being left NULL.
                cmd.Parameters.AddWithValue("@operationtime", operationtime);
                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                    return trinfo;
                }
                catch (Exception ex)
                {
                    exlog.InsException("ys_operationDAO.cs insoperation", ex.Message);
                    trinfo.StrException = "添加申请异常。";
                    return trinfo;
                }
            }
        }

        /// <summary>
        /// 按申请id查询操作
        /// </summary>
        /// <param name="appid"></param>
        /// <returns></returns>
        public DataSetInfo SelectOperation(string appid)
        {
            dsinfo = new DataSetInfo();
            using (var conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var cmd = conn.CreateCommand();
                // id is IDENTITY(1,1), so ordering by it lists records in the order they were
                // inserted. An appid with no records yields an empty table. The string appid is
                // converted to int for the comparison, so non-numeric text fails.
                cmd.CommandText = "select * from [ys_operation] WHERE appid=@appid  Order by id";
                cmd.Parameters.AddWithValue("@appid", appid);
                var da = new SqlDataAdapter() { SelectCommand = cmd };
                var ds = new DataSet();
                try
                {
                    // Fill opens and closes the connection on its own, so no Open call precedes
                    // it.
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                    return dsinfo;
                }
                catch (Exception ex)
                {
                    exlog.InsException("ys_operationDAO.cs selectoperation", ex.Message);
                    dsinfo.StrException = "查询操作记录异常。";
                    return dsinfo;
                }
            }
        }


        /// <summary>
        /// 按申请id删除操作
        /// </summary>
        /// <param name="appid"></param>
        /// <returns></returns>
        public TransitInfo DelAppId(string appid)
        {
            trinfo = new TransitInfo();
            using (var conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // Deletes every record with this appid in one statement. SuccessRows is the number
                // removed, and 0 when none existed.
                cmd.CommandText = "DELETE ys_operation where appid=@appid";
                cmd.Parameters.AddWithValue("@appid", appid);
                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                    return trinfo;
                }
                catch (Exception ex)
                {
                    exlog.InsException("ys_operationDAO.cs delappid", ex.Message);
                    trinfo.StrException = "删除异常。";
                    return trinfo;
                }
            }
        }

    }//cls
}//ns
