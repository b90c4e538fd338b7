/*
 * Reads and updates the attendance settings kept in table kq_info. selectkqinfo returns all rows
 * in a datasetinfo. upNetatt, upIP, upRest and upDate each overwrite one column with a
 * parameterized UPDATE and put the affected row count in a transitinfo. Every method opens its own
 * connection from the lsstring connection string after passing it through
 * configstringDAO.Decryplssting. On any exception a method hands its name and the message to
 * exlog.insexception and returns a result whose strException holds a fixed message, instead of
 * throwing.
 */
using System;
using System.Linq;


using System.Data.SqlClient;
using System.Data;
using System.Configuration;

using GARTATRO.Model;
using GARTATRO.DAL_SQL;

namespace KQ.DAL_SQL
{
    public class kq_infoDAO
    {
        //本地变量
        datasetinfo dsinfo = new datasetinfo();
        transitinfo trinfo = new transitinfo();
        ls_exception exlog = new ls_exception();
        ls_configstring configstringDAO = new ls_configstring();


        /// <summary>
        /// 查询考勤设置查询
        /// </summary>
        public datasetinfo selectkqinfo()
        {
            dsinfo = new datasetinfo();
            using (SqlConnection sqlConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlDataAdapter sqlDa = new SqlDataAdapter("select * from kq_info", sqlConn);

                DataSet ds = new DataSet();
                try
                {
                    // Fill opens and closes the connection itself, so no explicit Open is needed
                    // here.
                    sqlDa.Fill(ds);
                }
                catch (Exception ex)
                {
                    exlog.insexception("kq_infoDAO.cs selectkqinfo", ex.Message);
                    dsinfo.strException = "查询考勤设置异常。";
                    // On failure ds is never assigned, so callers must test strException before
                    // reading ds.
                    return dsinfo;
                }
                dsinfo.ds = ds;
            }
            return dsinfo;

        }


        /// <summary>
        /// 修改网络考勤开关
        /// </summary>
        public transitinfo upNetatt(string strNetatt)
        {
            trinfo = new transitinfo();

            using (SqlConnection sqlConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand sqlComm = sqlConn.CreateCommand();
                // There is no WHERE clause, so every row of kq_info is changed; createTable_Kqinfo
                // seeds exactly one. updatetime is stamped at the same time as yyyy-MM-dd text,
                // because the column is varchar, not datetime.
                sqlComm.CommandText = "update kq_info set  netatt=@netatt,updatetime=@updatetime";
                sqlComm.Parameters.AddWithValue("@netatt", strNetatt);
                sqlComm.Parameters.AddWithValue("@updatetime", DateTime.Now.ToString("yyyy-MM-dd"));

                try
                {
                    // A newly created connection is Closed, so this always opens it before the
                    // command runs.
                    if (sqlConn.State == ConnectionState.Closed) sqlConn.Open();
                    // rowsnum is the number of kq_info rows changed; zero means the table has no
                    // rows.
                    trinfo.rowsnum = sqlComm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("kq_infoDAO.cs upNetatt", ex.Message);
                    trinfo.strException = "修改网络考勤开关异常。";
                    return trinfo;
                }
            }
            return trinfo;

        }

        /// <summary>
        /// 修改IP绑定开关
        /// </summary>
        public transitinfo upIP(string strIP)
        {
            trinfo = new transitinfo();

            using (SqlConnection sqlConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand sqlComm = sqlConn.CreateCommand();
                // Like upNetatt this touches every row, but it leaves updatetime as it was.
                sqlComm.CommandText = "update kq_info set  ip=@ip";
                sqlComm.Parameters.AddWithValue("@ip", strIP);
                try
                {
                    if (sqlConn.State == ConnectionState.Closed) sqlConn.Open();
                    trinfo.rowsnum = sqlComm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("kq_infoDAO.cs upIP", ex.Message);
                    trinfo.strException = "修改IP绑定开关异常。";
                    return trinfo;
                }
            }
            return trinfo;

        }


        /// <summary>
        /// 修改休息设置
        /// </summary>
        public transitinfo upRest(string strRest)
        {
            trinfo = new transitinfo();

            using (SqlConnection sqlConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand sqlComm = sqlConn.CreateCommand();
                sqlComm.CommandText = "update kq_info set rest = @rest";
                sqlComm.Parameters.AddWithValue("@rest", strRest);

                try
                {
                    if (sqlConn.State == ConnectionState.Closed) sqlConn.Open();
                    trinfo.rowsnum = sqlComm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("kq_infoDAO.cs upRest", ex.Message);
                    trinfo.strException = "修改考勤系统设置异常。";
                    return trinfo;
                }
            }
            return trinfo;

        }


        /// <summary>
        /// 修改考勤导入时间
        /// </summary>
        public transitinfo upDate(string strUpdate)
        {
            trinfo = new transitinfo();

            using (SqlConnection sqlConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand sqlComm = sqlConn.CreateCommand();
                sqlComm.CommandText = "update kq_info set  updatetime=@updatetime";
                // strUpdate is written exactly as given, with no format check, so the caller
                // decides the text stored in updatetime.
                sqlComm.Parameters.AddWithValue("@updatetime", strUpdate);

                try
                {
                    if (sqlConn.State == ConnectionState.Closed) sqlConn.Open();
                    trinfo.rowsnum = sqlComm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("kq_infoDAO.cs upDate", ex.Message);
                    trinfo.strException = "修改考勤系统设置异常。";
                    return trinfo;
                }
            }
            return trinfo;

        }
    



    }
}
