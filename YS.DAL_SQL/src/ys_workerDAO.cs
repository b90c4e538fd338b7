/*
 * Manages ys_worker rows, each holding a worker id and a worker name. insworker adds a row, the
 * parameterless selectworker lists every row ordered by workerid, the overload filters by one
 * workerid, and delWorkid deletes by workerid. Each call opens its own connection from the
 * "lsstring" connection string passed through configstringDAO.Decryplssting. Errors are passed to
 * exlog.insexception and returned as a fixed message in strException rather than thrown.
 */
using GARTATRO.DAL_SQL;
using System;
using System.Data.SqlClient;
using System.Linq;
using GARTATRO.Model;

namespace YS.DAL_SQL
{
    public class ys_workerDAO
    {
        /// <summary>
        /// These fields are replaced at the start of each method, so a returned result is not
        /// changed by a later call.
        /// </summary>
        transitinfo trinfo = new transitinfo();
        datasetinfo dsinfo = new datasetinfo();
        ls_exception exlog = new ls_exception();
        ls_configstring configstringDAO = new ls_configstring();


        /// <summary>
        /// 新增印刷人员
        /// </summary>
        public transitinfo insworker(string workerid,string workername)
        {
            trinfo = new transitinfo();
            using (SqlConnection dbconn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand mycmd = dbconn.CreateCommand();
                mycmd.CommandType = System.Data.CommandType.Text;
                mycmd.CommandText = "INSERT INTO ys_worker (workerid,workername) VALUES (@workerid,@workername)";

                // Nothing here checks for an existing workerid. Inserting the same id twice leaves
                // two rows, and selectworker(string) then returns both.
                mycmd.Parameters.AddWithValue("@workerid", workerid);
                mycmd.Parameters.AddWithValue("@workername", workername);

                try
                {
                    if (dbconn.State == System.Data.ConnectionState.Closed)
                    { dbconn.Open(); }
                    // rowsnum is 1 on success; a null argument or a value over 50 characters
                    // throws and ends in the catch block instead.
                    trinfo.rowsnum = mycmd.ExecuteNonQuery();
                    return trinfo;
                }
                catch (Exception ex)
                {
                    exlog.insexception("ys_workerDAO.cs insworker", ex.Message);
                    trinfo.strException = "添加印刷人员异常。";
                    return trinfo;
                }
            }
        }
        /// <summary>
        /// 查询全部工人
        /// </summary>
        public datasetinfo selectworker()
        {
            dsinfo = new datasetinfo();
            using (SqlConnection dbconn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand mycmd = dbconn.CreateCommand();
                // workerid is nvarchar, so this sort is by text, not by number: "10" sorts before
                // "9".
                mycmd.CommandText = "select * from [ys_worker] Order by workerid";
                SqlDataAdapter sda = new SqlDataAdapter();
                sda.SelectCommand = mycmd;
                System.Data.DataSet myds = new System.Data.DataSet();
                try
                {
                    sda.Fill(myds);
                    dsinfo.ds = myds;
                    return dsinfo;
                }
                catch (Exception ex)
                {
                    exlog.insexception("ys_workerDAO.cs selectworker", ex.Message);
                    dsinfo.strException = "查询印刷人员异常。";
                    return dsinfo;
                }
            }
        }
        /// <summary>
        /// Returns the rows whose workerid equals the argument, or zero rows for an unknown id.
        /// There is no ORDER BY, so when several rows match, their order is not defined.
        /// </summary>
        public datasetinfo selectworker(string strWorkerid)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection dbconn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand mycmd = dbconn.CreateCommand();
                mycmd.CommandText = "select * from [ys_worker] where workerid=@workerid";
                mycmd.Parameters.AddWithValue("@workerid", strWorkerid);

                SqlDataAdapter sda = new SqlDataAdapter();
                sda.SelectCommand = mycmd;
                System.Data.DataSet myds = new System.Data.DataSet();
                try
                {
                    // Fill opens and closes the connection itself, as in the other select methods.
                    sda.Fill(myds);
                    dsinfo.ds = myds;
                    return dsinfo;
                }
                catch (Exception ex)
                {
                    exlog.insexception("ys_workerDAO.cs selectworker", ex.Message);
                    dsinfo.strException = "查询印刷人员异常。";
                    return dsinfo;
                }
            }
        }
        public transitinfo delWorkid(string Staffid)
        {
            trinfo = new transitinfo();
            using (SqlConnection dbconn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand mycmd = dbconn.CreateCommand();
                mycmd.CommandType = System.Data.CommandType.Text;
                mycmd.CommandText = "DELETE ys_worker where workerid=@workerid";
                mycmd.Parameters.AddWithValue("@workerid", Staffid);

                try
                {
                    if (dbconn.State == System.Data.ConnectionState.Closed)
                    { dbconn.Open(); }
                    trinfo.rowsnum = mycmd.ExecuteNonQuery();
                    return trinfo;
                }
                catch (Exception ex)
                {
                    exlog.insexception("ys_workerDAO.cs delWorkid", ex.Message);
                    trinfo.strException = "删除人员。";
                    return trinfo;
                }
            }
        }
    }
}
