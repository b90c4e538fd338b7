/*
 * Manages the wx_repairman table, which maps a staff id to a staff name and a staff category.
 * Insert and delete return a TransitInfo with the affected row count. The query methods return a
 * DataSetInfo holding a filled DataSet, and GetStaffcategory returns a single category string.
 * Each method builds its own connection from the decrypted configuration string and releases it
 * when its using block ends. Failures are logged through exlog and reported as a message in
 * StrException, or as an empty string from GetStaffcategory, rather than thrown.
 */
using GARTATRO.DAL_SQL;
using GARTATRO.Model;
using System;
using System.Data;
using System.Data.SqlClient;

namespace WX.DAL_SQL
{
    public class WXRepairManDAO
    {
        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Receives a location tag and the exception message from each catch block.
        /// </summary>
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();
        /// <summary>
        /// Adds one staff row; id is not supplied here, though the query methods order by it.
        /// SuccessRows is 1 when the insert succeeds and stays unset when StrException is filled.
        /// </summary>
        public TransitInfo Ins(string strStaffid, string strStaff, string strStaffcategory)
        {
            trinfo = new TransitInfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = cn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = @"INSERT INTO wx_repairman (staffid,staff,staffcategory) VALUES (@staffid,@staff,@staffcategory)";

                cmd.Parameters.AddWithValue("@staffid", strStaffid);
                cmd.Parameters.AddWithValue("@staff", strStaff);
                cmd.Parameters.AddWithValue("@staffcategory", strStaffcategory);

                try
                {
                    if (cn.State == ConnectionState.Closed)
                    {
                        cn.Open();
                    }
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("wx_repairmanDAO.cs insStaffcategory", ex.Message);
                    trinfo.StrException = "添加员工到管理级别表异常。";
                }
            }
            return trinfo;
        }
        /// <summary>
        /// Removes every row with this staff id, so duplicate rows for one id all go at once;
        /// SuccessRows reports how many were removed.
        /// </summary>
        public TransitInfo Del(string strStaffid)
        {
            trinfo = new TransitInfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = cn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = @"DELETE wx_repairman where staffid=@staffid";

                cmd.Parameters.AddWithValue("@staffid", strStaffid);

                try
                {
                    if (cn.State == ConnectionState.Closed)
                    {
                        cn.Open();
                    }
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("wx_repairDAO.cs delid", ex.Message);
                    trinfo.StrException = "在管理级别表中删除员工异常。";
                }
            }
            return trinfo;
        }
        /// <summary>
        /// The literal 所有 means no filter: with it the statement reads every row of the table
        /// ordered by id. Any other value, such as E01, adds the WHERE clause. The comparison is
        /// ordinal, so only an exact match of that text skips the filter.
        /// </summary>
        public DataSetInfo SelectRepairMan(string strStaffid)
        {
            string strCondition = string.Empty;
            if (!string.Equals(strStaffid, "所有", StringComparison.Ordinal))
            {
                strCondition = " WHERE staffid=@staffid ";
            }
            dsinfo = new DataSetInfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = cn.CreateCommand();
                cmd.CommandText = @"select * from [wx_repairman] " + strCondition + "  Order by id";
                // The parameter is added in both cases; when the WHERE clause is absent, the
                // statement simply never references it.
                cmd.Parameters.AddWithValue("@staffid", strStaffid);

                SqlDataAdapter da = new SqlDataAdapter
                {
                    SelectCommand = cmd
                };
                DataSet ds = new DataSet();
                try
                {
                    // Fill opens the closed connection for the read and closes it again, so no
                    // explicit Open is needed before it.
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("wx_repairmanDAO.cs SelectRepairMan", ex.Message);
                    dsinfo.StrException = "查员工的管理级别异常。";
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// ExecuteScalar reads the first column of the first row, so with several rows for one
        /// staff id only the first returned is used. No row gives null and strR stays empty. A NULL
        /// category arrives as DBNull, whose ToString is also empty. A failure is logged and also
        /// returns empty, so the result alone cannot tell a missing staff from an error.
        /// </summary>
        public string GetStaffcategory(string strStaffid)
        {
            string strR = string.Empty;
            using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = cn.CreateCommand();
                cmd.CommandText = @"select staffcategory from [wx_repairman] WHERE staffid=@staffid";
                cmd.Parameters.AddWithValue("@staffid", strStaffid);
                try
                {
                    if (cn.State == ConnectionState.Closed)
                    {
                        cn.Open();
                    }
                    object o = cmd.ExecuteScalar();
                    if (o != null)
                    {
                        strR = o.ToString();
                    }
                }
                catch (Exception ex)
                {
                    exlog.InsException("wx_repairmanDAO.cs GetStaffcategory", ex.Message);
                    return strR;
                }
            }
            return strR;
        }
        /// <summary>
        /// Returns every staff in one category, ascending by id; an unmatched category gives an
        /// empty table.
        /// </summary>
        public DataSetInfo SelectRepairManCategory(string strStaffcategory)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = cn.CreateCommand();
                cmd.CommandText = @"select * from [wx_repairman] WHERE staffcategory =@staffcategory Order by id";
                cmd.Parameters.AddWithValue("@staffcategory", strStaffcategory);

                SqlDataAdapter da = new SqlDataAdapter
                {
                    SelectCommand = cmd
                };
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("wx_repairmanDAO.cs selectRepairman", ex.Message);
                    dsinfo.StrException = "查询报修记录异常。";
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// The parameterless overload returns the whole table unfiltered, the same rows as
        /// SelectRepairMan called with 所有.
        /// </summary>
        public DataSetInfo SelectRepairManCategory()
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = cn.CreateCommand();
                cmd.CommandText = @"select * from [wx_repairman] Order by id";
                SqlDataAdapter da = new SqlDataAdapter
                {
                    SelectCommand = cmd
                };
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("wx_repairmanDAO.cs selectRepairman", ex.Message);
                    dsinfo.StrException = "查询报修记录异常。";
                }
            }
            return dsinfo;
        }
    }
}
