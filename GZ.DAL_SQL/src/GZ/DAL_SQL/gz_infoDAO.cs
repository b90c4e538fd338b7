/*
 * Reads and updates the gz_info table, which holds the salary column count and the staff and admin
 * date ranges. Each method opens its own connection from the 'lsstring' connection string after
 * passing it through Decryplssting. Any caught exception goes to exlog. Results come back in an
 * object held in a field, with nException -1 for success and 1 for a caught failure.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Configuration;
using GARTATRO.Model;

namespace GZ.DAL_SQL
{
    /// <summary>
    /// 工资栏目和查看条件设置
    /// </summary>
    public class gz_infoDAO
    {
        GARTATRO.DAL_SQL.ls_configstring configstringDAO = new GARTATRO.DAL_SQL.ls_configstring();

        GARTATRO.DAL_SQL.ls_exception exlog = new GARTATRO.DAL_SQL.ls_exception();

        /// <summary>
        /// Both result objects are shared by every call on this instance. Each call resets
        /// nException, but ds is overwritten only on success, so after a failed Fill the ds from an
        /// earlier call stays in place.
        /// </summary>
        datasetinfo dsinfo = new datasetinfo();
        transitinfo trinfo = new transitinfo();

        /// <summary>
        /// 查询工资
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectgzinfo()
        {
            dsinfo.nException = -1;
            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlDataAdapter sqladapter = new SqlDataAdapter("select * from gz_info", sqlconn);
                DataSet ds = new DataSet();
                try
                {
                    sqladapter.Fill(ds);
                    
                }
                catch (System.Exception ex)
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
        /// 修改工资栏目和权限设置
        /// </summary>
        /// <param name="nViewNum"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo updategzinfo(int nViewNum, int nDaterangestaff, int nDaterangeadmin)
        {
            trinfo.nException = -1;
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand command = conn.CreateCommand();
                // The statement has no WHERE clause, so every row in gz_info receives the three
                // values. rowsnum then reports how many rows changed, for example 1 when the table
                // holds a single settings row.
                command.CommandText = "update gz_info set gzcolnum = @nViewNum,daterangestaff=@daterangestaff,daterangeadmin=@daterangeadmin";
                command.Parameters.AddWithValue("@nViewNum", nViewNum);
                command.Parameters.AddWithValue("@daterangestaff", nDaterangestaff);
                command.Parameters.AddWithValue("@daterangeadmin", nDaterangeadmin);
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // rowsnum is not reset before this call, so if Open or the update throws, the
                    // returned object still carries the count left by an earlier call on this
                    // instance.
                    trinfo.rowsnum = command.ExecuteNonQuery();
                }
                catch (System.Exception ex)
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
