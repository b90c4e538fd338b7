/*
 * Maintains the cg_years table of year values, offering insert, delete, count and two ways of
 * listing. Every method opens its own connection from the decrypted connection string and runs one
 * SQL statement, with exceptions logged through exlog.InsException instead of being rethrown.
 * Insert and Del report through a TransitInfo, SelectYears through a DataSetInfo, and Rows and
 * GetYears return plain values that default to 0 or an empty table on failure. SelectYears and
 * GetYears run the same newest-first query, differing only in how they hand back the result and
 * report errors.
 */
using System;
using System.Data.SqlClient; 
using System.Data;
using GARTATRO.Model;

namespace CG.DAL_SQL
{
    public class YearDao
    {
        private readonly CultureHelper mg = new CultureHelper();
        /// <summary>
        /// Result holder for Insert and Del, replaced at the start of each of those calls.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Result holder for SelectYears, likewise replaced at the start of each call.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly GARTATRO.DAL_SQL.LSExceptionDAO exlog = new GARTATRO.DAL_SQL.LSExceptionDAO();
        private readonly GARTATRO.DAL_SQL.LSConfigStringDAO configstringDAO = new GARTATRO.DAL_SQL.LSConfigStringDAO();//解密类

        /// <summary>
        /// cg_years增加项
        /// </summary>
        /// <param name="Years">年度</param>
        public TransitInfo Insert(string Years)
        {
            trinfo = new TransitInfo();
            using (SqlConnection cn = new SqlConnection(this.configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlCmd = cn.CreateCommand();
                sqlCmd.CommandType = CommandType.Text;
                // The year is passed as a string parameter, so its format is whatever the caller
                // supplies.
                sqlCmd.CommandText = "INSERT INTO cg_years (years) VALUES (@years)";
                sqlCmd.Parameters.AddWithValue("@years", Years);
                try
                {
                    if (cn.State == ConnectionState.Closed)
                    {
                        cn.Open();
                    }
                    this.trinfo.SuccessRows = sqlCmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    this.exlog.InsException("CGYearsDAO.cs Ins", ex.Message);
                    // SuccessRows is not set on this path; StrException alone signals the failure.
                    this.trinfo.StrException = "添加年度异常。";
                    return this.trinfo;
                }
            }
            return this.trinfo;
        }
        /// <summary>
        /// 删除cg_years单行数据
        /// </summary>
        /// <param name="Years">年度</param>
        public TransitInfo Del(string Years)
        {
            trinfo = new TransitInfo();
            using (SqlConnection cn = new SqlConnection(this.configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlCmd = cn.CreateCommand();
                sqlCmd.CommandType = CommandType.Text;
                // Deletes all rows with an equal years value; SuccessRows gives that number, for
                // example 0 when the year is absent.
                sqlCmd.CommandText = "DELETE cg_years where years=@strYears";
                sqlCmd.Parameters.AddWithValue("@strYears", Years);
                try
                {
                    if (cn.State == ConnectionState.Closed)
                    {
                        cn.Open();
                    }
                    this.trinfo.SuccessRows = sqlCmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    this.exlog.InsException("CGYearsDAO.cs Del", ex.Message);
                    this.trinfo.StrException = "删除年度异常。";
                    return this.trinfo;
                }
            }
            return this.trinfo;
        }
        /// <summary>
        /// 返回cg_years中匹配的行数
        /// </summary>
        /// <param name="Years">年度</param>
        public int Rows(string Years)
        {
            // Remains 0 when the query throws, so an error reads as "year not present".
            int i = 0;
            using (SqlConnection cn = new SqlConnection(this.configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlCmd = cn.CreateCommand();
                sqlCmd.CommandText = "select count(*) from cg_years where years=@strYears";
                sqlCmd.Parameters.AddWithValue("@strYears", Years);
                sqlCmd.CommandType = CommandType.Text;
                try
                {
                    if (cn.State == ConnectionState.Closed)
                    {
                        cn.Open();
                    }
                    // A count above 32767 overflows Convert.ToInt16; the catch logs it and the
                    // method returns 0.
                    i = Convert.ToInt16(sqlCmd.ExecuteScalar(), mg.Cu());
                    cn.Close();
                }
                catch (Exception ex)
                {
                    this.exlog.InsException("CGYearsDAO.cs Rows", ex.Message);
                }
            }
            return i;
        }
        /// <summary>
        /// Lists all years newest first, returning the whole DataSet inside a DataSetInfo so that a
        /// failure is reported through StrException.
        /// </summary>
        public DataSetInfo SelectYears()
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection cn = new SqlConnection(this.configstringDAO.DecryptLsString()))
            {
                SqlDataAdapter sda = new SqlDataAdapter("select years from [cg_years]  Order by years desc", cn);
                DataSet ds = new DataSet();
                try
                {
                    sda.Fill(ds);
                    // Ds is only assigned on success; on failure the returned object has
                    // StrException set instead.
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    this.exlog.InsException("CGYearsDAO.cs SelectYears", ex.Message);
                    this.dsinfo.StrException = "查询年度异常。";
                    return this.dsinfo;
                }
            }
            return this.dsinfo;
        }
        /// <summary>
        /// Returns the same years list as SelectYears, but as a bare DataTable with no error
        /// indicator.
        /// </summary>
        public DataTable GetYears()
        {
            DataTable dt = new DataTable();
            using (SqlConnection cn = new SqlConnection(this.configstringDAO.DecryptLsString()))
            {
                SqlDataAdapter sda = new SqlDataAdapter("select years from [cg_years]  Order by years desc", cn);
                DataSet ds = new DataSet();
                try
                {
                    sda.Fill(ds);
                    // The query's result set is the first and only table in the DataSet.
                    dt= ds.Tables[0];
                }
                catch (Exception ex)
                {
                    // After a logged failure the caller receives the empty DataTable created at
                    // the start of the method.
                    this.exlog.InsException("CGYearsDAO.cs SelectYears", ex.Message);
                }
            }
            return dt;
        }
    }
}
