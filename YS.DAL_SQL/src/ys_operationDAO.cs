/*
 * Records and reads the action history of applications in ys_operation, and lists the checkers
 * found in ys_department. Each method opens its own connection from the "lsstring" connection
 * string passed through configstringDAO.Decryplssting, then runs one parameterized statement. It
 * returns a transitinfo or a datasetinfo; exceptions go to exlog.insexception and become a fixed
 * message in strException instead of propagating. The history of one application is linked only by
 * appid: insoperation adds entries, selectoperation reads them in id order, and delappid removes
 * them all.
 */
using GARTATRO.DAL_SQL;
using System;
using System.Data.SqlClient;
using System.Linq;
using GARTATRO.Model;

namespace YS.DAL_SQL
{
    public class ys_operationDAO
    {
        /// <summary>
        /// Both result fields are reset at the start of each call, so objects returned earlier are
        /// not changed by later calls.
        /// </summary>
        transitinfo trinfo = new transitinfo();
        datasetinfo dsinfo = new datasetinfo();
        ls_exception exlog = new ls_exception();
        ls_configstring configstringDAO = new ls_configstring();


        /// <summary>
        /// 新增操作记录
        /// </summary>
        public transitinfo insoperation(string appid, string staffid, string staffname, string operation, string remarks, DateTime operationtime)
        {
            trinfo = new transitinfo();
            using (SqlConnection dbconn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand mycmd = dbconn.CreateCommand();
                mycmd.CommandType = System.Data.CommandType.Text;
                mycmd.CommandText = "INSERT INTO ys_operation (appid,staffid,staffname,operation,remarks,operationtime) VALUES (@appid,@staffid,@staffname,@operation,@remarks,@operationtime)";

                // appid is sent as a string, although createTable_operation declares the column
                // int. SQL Server converts the value, so "42" is stored as 42, while a non-numeric
                // value such as "a1" makes the insert throw and end in the catch block.
                mycmd.Parameters.AddWithValue("@appid", appid);
                mycmd.Parameters.AddWithValue("@staffid", staffid);
                mycmd.Parameters.AddWithValue("@staffname", staffname);
                mycmd.Parameters.AddWithValue("@operation", operation);
                // remarks maps to a nullable column, so a null string is stored as NULL.
                // An empty string is stored as empty text.
                mycmd.Parameters.AddWithValue("@remarks", (object)remarks ?? DBNull.Value);
                // operationtime is a non-nullable DateTime, so every record written here gets a
                // time, even though the column would accept NULL.
                mycmd.Parameters.AddWithValue("@operationtime", operationtime);

                try
                {
                    if (dbconn.State == System.Data.ConnectionState.Closed)
                    { dbconn.Open(); }
                    // rowsnum is 1 after a successful insert.
                    trinfo.rowsnum = mycmd.ExecuteNonQuery();
                    return trinfo;
                }
                catch (Exception ex)
                {
                    exlog.insexception("ys_operationDAO.cs insoperation", ex.Message);
                    trinfo.strException = "添加申请异常。";
                    return trinfo;
                }
            }
        }
        /// <summary>
        /// 查询所有的审批人
        /// </summary>
        public datasetinfo selectchecker()
        {
            dsinfo = new datasetinfo();
            using (SqlConnection dbconn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand mycmd = dbconn.CreateCommand();
                // The approvers are the departments' checkers in ys_department; each one is listed
                // once, ordered by checkerid.
                mycmd.CommandText = "select distinct checkerid,checkername from [ys_department] Order by checkerid";
                // Because distinct compares the checkerid and checkername pair, a checker
                // responsible for three institutions yields one row. The same checkerid stored
                // with two different checkernames yields two rows.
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
                    exlog.insexception("ys_checkerDAO.cs selectchecker", ex.Message);
                    dsinfo.strException = "查询审核人异常。";
                    return dsinfo;
                }
            }
        }
        /// <summary>
        /// 查询操作记录
        /// </summary>
        public datasetinfo selectoperation(string appid)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection dbconn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand mycmd = dbconn.CreateCommand();
                // appid is converted to int for the comparison, as in the insert. Rows come back
                // in ascending id, which for an IDENTITY column follows insert order, and an appid
                // with no records gives zero rows rather than an error.
                mycmd.CommandText = "select * from [ys_operation] WHERE appid=@appid  Order by id";
                mycmd.Parameters.AddWithValue("@appid", appid);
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
                    exlog.insexception("ys_operationDAO.cs selectoperation", ex.Message);
                    dsinfo.strException = "查询操作记录异常。";
                    return dsinfo;
                }
            }
        }

        /// <summary>
        /// Deletes every operation record of one application; rowsnum reports how many were
        /// removed, and it is 0 when there were none.
        /// </summary>
        public transitinfo delappid(string appid)
        {
            trinfo = new transitinfo();
            using (SqlConnection dbconn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand mycmd = dbconn.CreateCommand();
                mycmd.CommandType = System.Data.CommandType.Text;
                mycmd.CommandText = "DELETE ys_operation where appid=@appid";
                mycmd.Parameters.AddWithValue("@appid", appid);

                try
                {
                    if (dbconn.State == System.Data.ConnectionState.Closed)
                    { dbconn.Open(); }
                    trinfo.rowsnum = mycmd.ExecuteNonQuery();
                    return trinfo;
                }
                catch (Exception ex)
                {
                    exlog.insexception("ys_operationDAO.cs delappid", ex.Message);
                    trinfo.strException = "删除异常。";
                    return trinfo;
                }
            }
        }
    }
}
