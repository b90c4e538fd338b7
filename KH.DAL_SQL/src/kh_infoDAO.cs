/*
 * Reads and updates the kh_info settings table, which holds two int values, daterangestaff and
 * daterangeadmin. selectkhinfo returns every row in a datasetinfo. updatekhinfo writes both values
 * with one UPDATE and reports the affected row count in a transitinfo. Both methods record a
 * failure through exlog.insexception and strException instead of throwing.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;

namespace KH.DAL_SQL
{
    public class kh_infoDAO
    {
        private ls_exception exlog = new ls_exception();

        private datasetinfo dsinfo = new datasetinfo();
        private transitinfo trinfo = new transitinfo();
        private ls_configstring configstringDAO = new ls_configstring();

        /// <summary>
        /// 查询考核设置
        /// </summary>
        /// <returns></returns>
        public datasetinfo selectkhinfo()
        {
            dsinfo = new datasetinfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                // The adapter builds its own SELECT command on cn and opens and closes the
                // connection during Fill.
                SqlDataAdapter da = new SqlDataAdapter("select * from kh_info", cn); //操作数据库
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);//创建数据集
                }
                catch (Exception doEx)
                {
                    exlog.insexception("kh_infoDAO.cs selectkhinfo", doEx.Message);
                    dsinfo.strException = "查询考核设置异常。";
                    return dsinfo;
                }
                dsinfo.ds = ds;
            }
            return dsinfo;
        }

        /// <summary>
        /// 修改考核设置
        /// </summary>
        /// <param name="nDaterangestaff"></param>
        /// <param name="nDaterangeadmin"></param>
        /// <returns></returns>
        public transitinfo updatekhinfo(int nDaterangestaff, int nDaterangeadmin)
        {
            trinfo = new transitinfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = cn.CreateCommand();
                // There is no WHERE clause, so every row in kh_info receives the same two values.
                // With only the single row seeded by kh_install.into_info, rowsnum comes back as
                // 1.
                cmd.CommandText = "update kh_info set daterangestaff=@daterangestaff,daterangeadmin=@daterangeadmin";
                cmd.Parameters.AddWithValue("@daterangestaff", nDaterangestaff);
                cmd.Parameters.AddWithValue("@daterangeadmin", nDaterangeadmin);
                try
                {
                    // ExecuteNonQuery, unlike Fill, needs an open connection; the using block
                    // closes it afterwards.
                    if (cn.State == ConnectionState.Closed)
                    {
                        cn.Open();
                    }
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception doEx)
                {
                    exlog.insexception("kh_infoDAO.cs updatekhinfo", doEx.Message);
                    trinfo.strException = "修改考核设置异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
    }
}
