/*
 * Maintains the ys_worker table of worker ids and names. Ins adds a pair, the parameterless Select
 * lists all workers by id, Select(strWorkerid) fetches the rows for one id, and Del removes rows
 * by id. Each method builds its own connection from configstringDAO.DecryptLsString() and runs one
 * parameterized statement. Results come back in a TransitInfo or DataSetInfo. A failure during
 * execution is logged through exlog and returned as a fixed StrException message instead of being
 * thrown.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;

namespace YS.DAL_SQL
{
    public class YSWorkerDAO
    {
        /// <summary>
        /// Reset at the start of Ins and Del. The instance handed to a caller stays referenced here
        /// until the next such call.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();

        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();

        public TransitInfo Ins(string workerid, string workername)
        {
            trinfo = new TransitInfo();
            using (var conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "INSERT INTO ys_worker (workerid,workername) VALUES (@workerid,@workername)";
                // Both values are bound as parameters. The table from
                // YsInstallDAO.CreateTableWorker has no unique constraint on workerid and nothing
                // here checks for an existing id, so duplicate ids can be stored.
                cmd.Parameters.AddWithValue("@workerid", workerid);
                cmd.Parameters.AddWithValue("@workername", workername);
                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                    return trinfo;
                }
                catch (Exception ex)
                {
                    exlog.InsException("ys_workerDAO.cs insworker", ex.Message);
                    trinfo.StrException = "添加印刷人员异常。";
                    return trinfo;
                }
            }
        }

        public DataSetInfo Select()
        {
            dsinfo = new DataSetInfo();
            using (var conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var cmd = conn.CreateCommand();
                // workerid is nvarchar, so the sort is textual: ids 9, 10 and 100 come back as 10,
                // 100, 9.
                cmd.CommandText = "select * from [ys_worker] Order by workerid";
                var da = new SqlDataAdapter() { SelectCommand = cmd };
                var ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                    return dsinfo;
                }
                catch (Exception ex)
                {
                    exlog.InsException("ys_workerDAO.cs selectworker", ex.Message);
                    dsinfo.StrException = "查询印刷人员异常。";
                    return dsinfo;
                }
            }
        }

        public DataSetInfo Select(string strWorkerid)
        {
            dsinfo = new DataSetInfo();
            using (var conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var cmd = conn.CreateCommand();
                // An unknown id returns an empty table rather than an error. Because duplicate ids
                // are possible, more than one row can match, and with no ORDER BY their order is
                // not fixed.
                cmd.CommandText = "select * from [ys_worker] where workerid=@workerid";
                cmd.Parameters.AddWithValue("@workerid", strWorkerid);
                var da = new SqlDataAdapter() { SelectCommand = cmd };
                var ds = new DataSet();
                try
                {
                    // Fill opens and closes the connection itself, so no explicit Open is needed
                    // here.
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                    return dsinfo;
                }
                catch (Exception ex)
                {
                    exlog.InsException("ys_workerDAO.cs selectworker", ex.Message);
                    dsinfo.StrException = "查询印刷人员异常。";
                    return dsinfo;
                }
            }
        }

        public TransitInfo Del(string Staffid)
        {
            trinfo = new TransitInfo();
            using (var conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "DELETE ys_worker where workerid=@workerid";
                // Removes every row carrying this id. SuccessRows is 0 when none matched, and that
                // is not treated as an error.
                cmd.Parameters.AddWithValue("@workerid", Staffid);
                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                    return trinfo;
                }
                catch (Exception ex)
                {
                    exlog.InsException("ys_workerDAO.cs delWorkid", ex.Message);
                    trinfo.StrException = "删除人员。";
                    return trinfo;
                }
            }
        }

    }//cls
}//ns
