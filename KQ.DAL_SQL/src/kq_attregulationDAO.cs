/*
 * Reads, inserts and deletes rows of the kq_attregulation table in SQL Server, using one
 * short-lived connection per call. Each method builds its connection string by passing the
 * configured "lsstring" entry through configstringDAO.Decryplssting, runs one statement, and
 * reports back through a result object instead of throwing. On success the DataSet or affected-row
 * count is filled in; on any exception the message goes to exlog.insexception and a fixed Chinese
 * text is put in strException. Callers therefore need to check strException before trusting ds or
 * rowsnum.
 */
using System;
using System.Data;
using GARTATRO.Model;
using System.Data.SqlClient;
using System.Configuration;
using GARTATRO.DAL_SQL;
namespace KQ.DAL_SQL
{
    public class kq_attregulationDAO
    {
        /// <summary>
        /// Each public method assigns a new instance to these fields first, so a result handed back
        /// earlier is not changed by a later call.
        /// </summary>
        datasetinfo dsinfo = new datasetinfo();
        transitinfo trinfo = new transitinfo();
        ls_exception exlog = new ls_exception();
         /// <summary>
         /// Every method here applies its Decryplssting to the "lsstring" connection string before
         /// creating a connection.
         /// </summary>
         ls_configstring configstringDAO = new ls_configstring();

        /// <summary>
        /// 查找考勤规则集合
        /// </summary>
        /// <returns>dsinfo 结果集，strException 异常消息</returns>
        public datasetinfo selectattregulation()
        {
            dsinfo = new datasetinfo();
            // The using block disposes the connection on every exit path, including the early
            // return from the catch block.
            using (SqlConnection cmSql = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlDataAdapter sda = new SqlDataAdapter("select * from kq_attregulation", cmSql);
                DataSet dstemp = new DataSet();
                try
                {
                    // Fill opens the closed connection itself and closes it afterwards, so no
                    // explicit Open is needed here, unlike the command-based methods below.
                    sda.Fill(dstemp);
                }
                catch (Exception ex)
                {
                    exlog.insexception("kq_attregulationDAO.cs selectattregulation", ex.Message);
                    dsinfo.strException = "查询考勤规则异常。";
                    // On failure ds is never assigned on the fresh dsinfo, so strException is the
                    // signal to check.
                    return dsinfo;
                }
                dsinfo.ds = dstemp;
            }
            return dsinfo;

        }
        /// <summary>
        /// 添加一条考勤规则
        /// </summary>
        /// <param name="strtimename">班次名字</param>
        /// <param name="strtimestar">上班签卡时间</param>
        /// <param name="strtimeend">下班签卡时间</param>
        /// <param name="stratttimestar">上班时间</param>
        /// <param name="stratttimeend">下班时间</param>
        /// <param name="nlate">容许迟到分钟数</param>
        /// <param name="nleaveearly">容许早退分钟数</param>
        /// <param name="fabsenteeism_day">旷工小时数</param>
        /// <returns>rowsnum 影响行数,strException异常消息</returns> 
        public transitinfo insattregulation(string strtimename, string strtimestar, string strtimeend, string stratttimestar, string stratttimeend, int nlate, int nleaveearly, decimal fabsenteeism_day)
        {
            trinfo = new transitinfo();
            using (SqlConnection cnSql = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand comm = cnSql.CreateCommand();
                // The eight columns are filled in this order from the eight arguments as
                // parameters; the time values are passed on as the given strings with no parsing
                // here.
                comm.CommandText = "INSERT INTO kq_attregulation ([timename],[timestar],[timeend],[atttimestar],[atttimeend],[late],[leaveearly],[absenteeism_day]) VALUES (@timename,@timestar,@timeend,@atttimestar,@atttimeend,@late,@leaveearly,@absenteeism_day)";
                comm.Parameters.AddWithValue("@timename", strtimename);
                comm.Parameters.AddWithValue("@timestar", strtimestar);
                comm.Parameters.AddWithValue("@timeend", strtimeend);
                comm.Parameters.AddWithValue("@atttimestar", stratttimestar);
                comm.Parameters.AddWithValue("@atttimeend", stratttimeend);
                comm.Parameters.AddWithValue("@late", nlate);
                comm.Parameters.AddWithValue("@leaveearly", nleaveearly);
                comm.Parameters.AddWithValue("@absenteeism_day", fabsenteeism_day);
                try
                {
                    if (cnSql.State == ConnectionState.Closed)
                        cnSql.Open();
                    // A successful single-row INSERT gives rowsnum 1.
                    trinfo.rowsnum = comm.ExecuteNonQuery();
                }
                catch (Exception er)
                {
                    exlog.insexception("kq_attregulationDAO.cs insattregulation", er.Message);
                    trinfo.strException = "添加考勤规则异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }
           /// <summary>
        /// 删除考勤规则
        /// </summary>
        /// <param name="strId">标识ID</param>      
        /// <returns>rowsnum 影响行数,strException异常消息</returns>
        public transitinfo delattregulationid(string strId)
        {
            trinfo = new transitinfo();
            using (SqlConnection cnSql = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand comm = cnSql.CreateCommand();
                // DELETE without FROM is valid T-SQL; rowsnum is 0 when no rule has the given id.
                comm.CommandText = "DELETE  kq_attregulation  WHERE [id]= @id";               
                comm.Parameters.AddWithValue("@id", strId);
               
                try
                {
                    if (cnSql.State == ConnectionState.Closed)
                        cnSql.Open();
                    trinfo.rowsnum = comm.ExecuteNonQuery();
                }
                catch (Exception er)
                {
                    exlog.insexception("kq_attregulationDAO.cs delattregulationid", er.Message);
                    // The exception text is logged under the file and method name, while the
                    // caller only sees this fixed message.
                    trinfo.strException = "删除考勤规则异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
       
    }
}
