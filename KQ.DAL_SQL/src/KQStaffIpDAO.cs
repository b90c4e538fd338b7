/*
 * Reads and writes rows of the kq_staffip table, which pairs a staff id (and name) with an IP
 * address. Each method opens its own connection from the decrypted connection string, runs one
 * statement and returns a new DataSetInfo or TransitInfo. On any exception it logs the message
 * through LSExceptionDAO and sets StrException instead of throwing, so callers must check
 * StrException before trusting Ds, RowsCount or SuccessRows. The dsinfo and trinfo fields are
 * replaced with a new object at the start of each call, so a result already returned is not
 * altered by a later call.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;

namespace KQ.DAL_SQL
{
    public  class KQStaffIpDAO
    {
        private readonly CultureProvider mg = new CultureProvider();
        private DataSetInfo dsinfo = new DataSetInfo();
        private TransitInfo trinfo = new TransitInfo();
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();
        public DataSetInfo SelectSatffIpList()
        {
            // A new object is needed so that Ds or StrException from an earlier call is not
            // returned again.
            dsinfo = new DataSetInfo();
            using(SqlConnection sqlcon=new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlDataAdapter sqladp = new SqlDataAdapter("select * from kq_staffip", sqlcon);
                DataSet ds = new DataSet();
                try
                {
                    // Fill opens and closes the connection itself, which is why this method never
                    // calls Open.
                    sqladp.Fill(ds);
                }
                catch (Exception ex)
                {
                    exlog.InsException("kq_staffipDAO.cs selectsatffiplist", ex.Message);
                    dsinfo.StrException = "查询绑定IP异常。";
                    // On failure Ds is left unset and only StrException carries the error text.
                    return dsinfo;
                }
                dsinfo.Ds = ds;
            }
            return dsinfo;
        }
        //查询员工是有绑定的IP
        public TransitInfo SelectStaffIp(string strStaffid,string strIP)
        {
            trinfo = new TransitInfo();
            using(SqlConnection sqlcon=new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmm = sqlcon.CreateCommand();
                cmm.CommandText = "select count(*) from [kq_staffip] where staffid=@staffid AND ip=@ip";
                cmm.CommandType = CommandType.Text;
                cmm.Parameters.AddWithValue("@staffid", strStaffid);
                cmm.Parameters.AddWithValue("@ip", strIP);
                try
                {
                    // The connection was just created and is always closed here, so this check
                    // simply opens it.
                    if(sqlcon.State==ConnectionState.Closed)
                    {
                        sqlcon.Open();
                    }
                    // ExecuteScalar returns the single count(*) value, for example 1 when the pair
                    // was inserted once, or 2 if it was inserted twice.
                    trinfo.RowsCount = Convert.ToInt32(cmm.ExecuteScalar(),mg.Cu());
                }
                catch(Exception ex)
                {
                    exlog.InsException("kq_staffipDAO.cs selectstaffip", ex.Message);
                    trinfo.StrException = "查询绑定IP异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// Counts all IPs bound to the staff id regardless of address, so any value above 0 means
        /// the staff member has at least one binding.
        /// </summary>
        public TransitInfo SelectStaffIp(string strStaffid)
        {
            trinfo = new TransitInfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmm = sqlcon.CreateCommand();
                cmm.CommandText = "select count(*) from [kq_staffip] where staffid=@staffid";
                cmm.CommandType = CommandType.Text;
                cmm.Parameters.AddWithValue("@staffid", strStaffid);
                try
                {
                    if (sqlcon.State == ConnectionState.Closed)
                    {
                        sqlcon.Open();
                    }
                    trinfo.RowsCount = Convert.ToInt32(cmm.ExecuteScalar(), mg.Cu());
                }
                catch (Exception ex)
                {
                    exlog.InsException("kq_staffipDAO.cs selectstaffip", ex.Message);
                    trinfo.StrException = "查询绑定IP异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        //插入一IP
        public TransitInfo InsIP(string strstaffid,string strStaffname,string strIP)
        {
            trinfo = new TransitInfo();
            using (SqlConnection sqlcon=new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmm = sqlcon.CreateCommand();
                cmm.CommandText = "INSERT INTO kq_staffip ([staffid],[staffname],[ip]) VALUES (@staffid,@staffname,@ip)";
                cmm.Parameters.AddWithValue("@staffid", strstaffid);
                cmm.Parameters.AddWithValue("@staffname", strStaffname);
                cmm.Parameters.AddWithValue("@ip", strIP);
                try
                {
                    if(sqlcon.State==ConnectionState.Closed)
                    {
                        sqlcon.Open();
                    }
                    // SuccessRows is 1 after a successful insert, while an error raised by the
                    // database goes to the catch block and leaves it unset.
                    trinfo.SuccessRows = cmm.ExecuteNonQuery();
                }
                catch(Exception ex)
                {
                    exlog.InsException("kq_staffipDAO.cs insIP", ex.Message);
                    trinfo.StrException = "插入一IP异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Removes every IP row for the staff id in one statement, not just a single address.
        /// </summary>
        public TransitInfo DelIP(string strStaffid)
        {
            trinfo = new TransitInfo();
            using(SqlConnection sqlcon=new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmm = sqlcon.CreateCommand();
                cmm.CommandText = "DELETE  kq_staffip  WHERE [staffid]= @staffid";
                cmm.Parameters.AddWithValue("@staffid", strStaffid);
                try
                {
                    if (sqlcon.State == ConnectionState.Closed)
                    {
                        sqlcon.Open();
                    }
                    // SuccessRows is the number of rows deleted, so 0 means the staff id had no
                    // bindings, which is not reported as an error.
                    trinfo.SuccessRows = cmm.ExecuteNonQuery();
                }
                catch(Exception ex)
                {
                    exlog.InsException("kq_staffipDAO.cs delIP", ex.Message);
                    trinfo.StrException = "删除IP异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
    }
}
