/*
 * Reads and updates the kh_info settings table, which KhInstallDAO creates and seeds with one row.
 * SelectKhInfo returns every row as a DataSetInfo, and Up overwrites the two daterange columns.
 * Each call opens its own connection. Failures are logged through exlog and reported only through
 * StrException.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Data;

using GARTATRO.Model;
using GARTATRO.DAL_SQL;

namespace KH.DAL_SQL
{
    /*
     * ---------------------本页面涉及到的数据表-------------------
     * 考核设置表
     */

     /*
      * ----------------本文件夹下被调用次数最多的两个变量------------------
      * @dsinfo ：数据集信息。
      * @trinfo ：数据集信息。
      * 
      */
    public class KhInfoDAO
    {

        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        DataSetInfo dsinfo = new DataSetInfo();
        TransitInfo trinfo = new TransitInfo();
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();


        /*
     * 
     * 基本资料--看是是否存在基本信息表
     */
        public DataSetInfo SelectKhInfo()
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                // Fill opens and closes the connection itself, so no Open call is needed here.
                SqlDataAdapter da = new SqlDataAdapter("select * from kh_info", conn);
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                }
                catch (Exception ex)
                {
                    exlog.InsException("kh_infoDAO.cs selectkhinfo", ex.Message);
                    dsinfo.StrException = "查询考核设置异常。";
                    return dsinfo;
                }
                dsinfo.Ds = ds;
            }
            return dsinfo;
        }



        /*
        * 基本资料--修改 对我来说就是将考核设置写进去
        */
        public TransitInfo Up(int nDaterangestaff,int nDaterangeadmin)
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand command = conn.CreateCommand();
                // The UPDATE has no WHERE clause, so every kh_info row receives both values. With
                // the single row IntoInfo inserts, SuccessRows is 1. If the table is empty,
                // SuccessRows is 0 and no exception is raised.
                command.CommandText = "update kh_info set daterangestaff=@daterangestaff,daterangeadmin=@daterangeadmin";
                command.Parameters.AddWithValue("@daterangestaff", nDaterangestaff);
                command.Parameters.AddWithValue("@daterangeadmin", nDaterangeadmin);
                try
                {
                    // ExecuteNonQuery, unlike Fill, needs an already open connection.
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    trinfo.SuccessRows = command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("kh_infoDAO.cs updatekhinfo", ex.Message);
                    trinfo.StrException = "修改考核设置异常。";
                    return trinfo;
                }
            }
            return trinfo;


        }
    }
}
