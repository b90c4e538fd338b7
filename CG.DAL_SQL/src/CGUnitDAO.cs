/*
 * Manages the cg_unit table of measurement units by inserting, deleting, counting and listing
 * rows. Each method builds its own SqlConnection from the string that
 * configstringDAO.DecryptLsString returns and runs one parameterized or fixed SQL statement.
 * Errors never propagate to the caller: each catch writes the exception message through
 * exlog.InsException. Insert and Del return a TransitInfo carrying either the affected row count
 * or a message, while Rows and Select fall back to 0 or an empty table.
 */
using System;
using System.Data.SqlClient; 
using System.Data;
using GARTATRO.Model;

namespace CG.DAL_SQL
{
    public class CGUnitDAO
    {
        private readonly CultureHelper mg = new CultureHelper();
        /// <summary>
        /// Holds the result of the latest Insert or Del; each of those calls replaces it before
        /// use.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        private readonly GARTATRO.DAL_SQL.LSExceptionDAO exlog = new GARTATRO.DAL_SQL.LSExceptionDAO();
        private readonly GARTATRO.DAL_SQL.LSConfigStringDAO configstringDAO = new GARTATRO.DAL_SQL.LSConfigStringDAO();//解密类

        /// <summary>
        /// cg_unit增加项
        /// </summary>
        /// <param name="Unit">计量单位</param>
        public TransitInfo Insert(string Unit)
        {
            // A fresh object keeps a row count or error message from the previous call from
            // leaking into this result.
            trinfo = new TransitInfo();
            // The using block disposes the connection on every exit, including the early return
            // from the catch.
            using (SqlConnection cn = new SqlConnection(this.configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlCmd = cn.CreateCommand();
                sqlCmd.CommandType = CommandType.Text;
                sqlCmd.CommandText = "INSERT INTO cg_unit (unit) VALUES (@unit)";
                sqlCmd.Parameters.AddWithValue("@unit", Unit);
                try
                {
                    if (cn.State == ConnectionState.Closed)
                    {
                        cn.Open();
                    }
                    // ExecuteNonQuery returns the number of rows inserted, normally 1.
                    this.trinfo.SuccessRows = sqlCmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    this.exlog.InsException("CGUnitDAO.cs Ins", ex.Message);
                    // On failure only StrException is set; SuccessRows is left unassigned, so
                    // callers should check the message rather than the count.
                    this.trinfo.StrException = "添加计量单位异常。";
                    return this.trinfo;
                }
            }
            return this.trinfo;
        }
        /// <summary>
        /// 删除cg_unit单行数据
        /// </summary>
        /// <param name="Unit">计量单位</param>
        public TransitInfo Del(string Unit)
        {
            trinfo = new TransitInfo();
            using (SqlConnection cn = new SqlConnection(this.configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlCmd = cn.CreateCommand();
                sqlCmd.CommandType = CommandType.Text;
                // Removes every row whose unit equals the value, not only one. With two duplicate
                // rows SuccessRows becomes 2, and with no match it becomes 0 without any error.
                sqlCmd.CommandText = "DELETE cg_unit where unit=@strUnit";
                sqlCmd.Parameters.AddWithValue("@strUnit", Unit);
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
                    this.exlog.InsException("CGUnitDAO.cs Del", ex.Message);
                    this.trinfo.StrException = "删除计量单位异常。";
                    return this.trinfo;
                }
            }
            return this.trinfo;
        }
        /// <summary>
        /// 返回cg_unit中匹配的行数
        /// </summary>
        /// <param name="Unit">计量单位</param>
        public int Rows(string Unit)
        {
            // Stays 0 if the query fails, so a failure looks the same as "no matching unit".
            int i = 0;
            using (SqlConnection cn = new SqlConnection(this.configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlCmd = cn.CreateCommand(); 
                sqlCmd.CommandText = "select count(*) from cg_unit where unit=@strUnit";
                sqlCmd.Parameters.AddWithValue("@strUnit", Unit);
                sqlCmd.CommandType = CommandType.Text;
                try
                {
                    if (cn.State == ConnectionState.Closed)
                    {
                        cn.Open();
                    }
                    // The count is narrowed to a 16-bit value; a count above 32767 makes
                    // Convert.ToInt16 throw, which the catch logs, and 0 is returned.
                    i = Convert.ToInt16(sqlCmd.ExecuteScalar(), mg.Cu());
                }
                catch (Exception ex)
                {
                    this.exlog.InsException("CGUnitDAO.cs Rows", ex.Message);
                }
            }
            return i;
        }
        /// <summary>
        /// 查询cg_unit所有记录，并按id升序排列
        /// </summary>
        public DataTable Select()
        {
            DataTable dt = new DataTable();
            using (SqlConnection cn = new SqlConnection(this.configstringDAO.DecryptLsString()))
            {
                // Fill opens and closes the connection itself, so no explicit Open is needed here.
                SqlDataAdapter sda = new SqlDataAdapter("select id,unit from [cg_unit]  Order by id", cn);
                DataSet ds = new DataSet();
                try
                {
                    sda.Fill(ds);
                    // The single SELECT produces exactly one table, at index 0.
                    dt= ds.Tables[0];
                }
                catch (Exception ex)
                {
                    // A failure yields the empty DataTable created above, with no error flag, so
                    // the caller cannot tell it apart from an empty table.
                    this.exlog.InsException("CGUnitDAO.cs Select", ex.Message);
                }
            }
            return dt;
        }
    }
}
