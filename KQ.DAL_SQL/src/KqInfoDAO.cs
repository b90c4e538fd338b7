/*
 * Reads and updates the settings row in kq_info: the net-attendance switch netatt, the IP-binding
 * switch ip, the rest setting and updatetime. None of the UPDATE statements has a WHERE clause, so
 * each writes every row. The code relies on the table holding the single row that the install step
 * seeds. Every method opens its own connection from the string returned by
 * configstringDAO.DecryptLsString(). Failures are logged through exlog and reported in
 * StrException rather than thrown.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace KQ.DAL_SQL
{
    public class KqInfoDAO
    {
        /// <summary>
        /// Gives the format provider passed to DateTime.ToString when UpNetatt stamps updatetime.
        /// </summary>
        readonly CultureProvider cultureProvider = new CultureProvider();
        DataSetInfo dsinfo = new DataSetInfo();
        TransitInfo trinfo = new TransitInfo();
        readonly LSExceptionDAO exlog = new LSExceptionDAO();
        readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();

        //查询考勤信息
        public DataSetInfo SelectKqInfo()
        {
            // Replaced on each call so that every returned DataSetInfo is a separate object.
            dsinfo = new DataSetInfo();
            using (SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlDataAdapter myda = new SqlDataAdapter("select * from " + "kq_info", myconn);
                DataSet myds = new DataSet();
                try
                {
                    // Fill opens and closes the connection itself. With the seeded setup the first
                    // table holds one settings row.
                    myda.Fill(myds);
                }
                catch (Exception errormsg)
                {
                    exlog.InsException("kq_infoDAO.cs selectkqinfo", errormsg.Message);
                    // The message reads as a settings-query error, though the method reads
                    // kq_info. Only this text and the log tag tell the operations apart.
                    dsinfo.StrException = "查询考勤设置异常。";
                    return dsinfo;
                }
                dsinfo.Ds = myds;
                return dsinfo;
            }
        }

        //修改网络考勤开关
        public TransitInfo UpNetatt(String strNetatt)
        {
            trinfo = new TransitInfo();
            using (SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand mycmd = myconn.CreateCommand();
                // Changing the switch also stamps updatetime with today's date, so the two columns
                // always change together in this method.
                mycmd.CommandText = "update kq_info set  netatt=@netatt,updatetime=@updatetime";
                mycmd.Parameters.AddWithValue("@netatt", strNetatt);
                // The format yields a year, month and day joined by hyphens, the same shape the
                // install step writes into the seed row.
                mycmd.Parameters.AddWithValue("@updatetime", DateTime.Now.ToString("yyyy-MM-dd", cultureProvider.Cu()));
                try
                {
                    if (myconn.State == ConnectionState.Closed)
                    {
                        myconn.Open();
                    }
                    // SuccessRows is the number of rows in kq_info, since nothing filters the
                    // update; 1 for the seeded table, 0 if it is empty.
                    trinfo.SuccessRows = mycmd.ExecuteNonQuery();
                }
                catch (Exception errormsg)
                {
                    exlog.InsException("kq_infoDAO.cs upNetatt", errormsg.Message);
                    trinfo.StrException = "修改网络考勤开关异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }

        //修改ip绑定开关
        public TransitInfo UpIP(String strIP)
        {
            trinfo = new TransitInfo();
            using (SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand mycmd = myconn.CreateCommand();
                // Only the ip column changes here; updatetime is left as it was, unlike in
                // UpNetatt.
                mycmd.CommandText = "update kq_info set  ip=@ip";
                mycmd.Parameters.AddWithValue("@ip", strIP);
                try
                {
                    if (myconn.State == ConnectionState.Closed)
                    {
                        myconn.Open();
                    }
                    trinfo.SuccessRows = mycmd.ExecuteNonQuery();
                }
                catch (Exception errormsg)
                {
                    exlog.InsException("kq_infoDAO.cs upIP", errormsg.Message);
                    trinfo.StrException = "修改IP绑定开关异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }


        //修改考勤系统设置
        public TransitInfo UpRest(String strRest)
        {
            trinfo = new TransitInfo();
            using (SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand mycmd = myconn.CreateCommand();
                // Writes rest into every row of kq_info and leaves updatetime unchanged.
                mycmd.CommandText = "update kq_info set rest = @rest";
                mycmd.Parameters.AddWithValue("@rest", strRest);
                try
                {
                    if (myconn.State == ConnectionState.Closed)
                    {
                        myconn.Open();
                    }
                    trinfo.SuccessRows = mycmd.ExecuteNonQuery();
                }
                catch (Exception errormsg)
                {
                    exlog.InsException("kq_infoDAO.cs upRest", errormsg.Message);
                    trinfo.StrException = "修改考勤系统设置异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }

        //修改更新时间
        public TransitInfo UpDate(String strUpdate)
        {
            trinfo = new TransitInfo();
            using (SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand mycmd = myconn.CreateCommand();
                // The caller supplies the text stored as updatetime, so its format is whatever the
                // caller passes, unlike UpNetatt, which formats the date itself.
                mycmd.CommandText = "update kq_info set  updatetime=@updatetime";
                mycmd.Parameters.AddWithValue("@updatetime", strUpdate);
                try
                {
                    if (myconn.State == ConnectionState.Closed)
                    {
                        myconn.Open();
                    }
                    trinfo.SuccessRows = mycmd.ExecuteNonQuery();
                }
                catch (Exception errormsg)
                {
                    exlog.InsException("kq_infoDAO.cs upDate", errormsg.Message);
                    // This reuses the error text from UpRest; only the log tag "upDate" shows
                    // which method failed.
                    trinfo.StrException = "修改考勤系统设置异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }
    }
}
