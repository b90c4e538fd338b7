/*
 * Stores and reads audit records in the cg_audit table, each tied to a purchase order id held in
 * appiouid. Every method builds its own SqlConnection from the string returned by
 * configstringDAO.DecryptLsString and disposes it on exit, so calls share no connection and need
 * no particular order. Failures do not propagate: each method logs through exlog.InsException and
 * returns a neutral value, which is a TransitInfo carrying StrException, a zero price or an empty
 * table.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace CG.DAL_SQL
{
    /// <summary>
    /// 验收单_B
    /// </summary>
    public class CGAuditDAO
    {
        /// <summary>
        /// 定义局部变量
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// 实例化异常类
        /// </summary>
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        /// <summary>
        /// 数据库连接字符串
        /// </summary>
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();
        /// <summary>
        /// 插入记录
        /// </summary>
        public TransitInfo Ins(string AppiouId, string Conname, string Attachment, decimal AuditPrice, DateTime AuditDate, string Managerid, string Managername)
        {
            // Replaces the shared field on every call, so the returned object is the only handle
            // to this call's outcome, and a later call on the same instance does not alter it.
            trinfo = new TransitInfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cm = cn.CreateCommand();
                cm.CommandType = CommandType.Text;
                // The trailing SELECT SCOPE_IDENTITY() runs in the same batch and scope as the
                // INSERT, so ExecuteScalar returns the identity generated for this row rather than
                // one made by another session or a trigger.
                cm.CommandText = @"INSERT INTO cg_audit (
                    [appiouid]
                   ,[conname]
                   ,[attachment]
                   ,[auditprice]
                   ,[auditdate]
                   ,[managerid]
                   ,[managername]
                   ,[managerdate]) VALUES (
                    @appiouid
                   ,@conname
                   ,@attachment
                   ,@auditprice
                   ,@auditdate
                   ,@managerid
                   ,@managername
                   ,@managerdate); SELECT SCOPE_IDENTITY()";
                cm.Parameters.AddWithValue("@appiouid", AppiouId);
                cm.Parameters.AddWithValue("@conname", Conname);
                cm.Parameters.AddWithValue("@attachment", Attachment);
                cm.Parameters.AddWithValue("@auditprice", AuditPrice);
                cm.Parameters.AddWithValue("@auditdate", AuditDate);
                cm.Parameters.AddWithValue("@managerid", Managerid);
                cm.Parameters.AddWithValue("@managername", Managername);
                // managerdate is stamped from the application's local clock at call time rather
                // than supplied by the caller, so it records when the row was written.
                cm.Parameters.AddWithValue("@managerdate", DateTime.Now);
                try
                {
                    // A connection created just above is always closed, so Open always runs here.
                    if (cn.State == ConnectionState.Closed)
                    {
                        cn.Open();
                    }
                    object obj = cm.ExecuteScalar();
                    // SCOPE_IDENTITY yields NULL when no identity value was produced, and that
                    // arrives as DBNull, whose ToString is empty; the whitespace test then leaves
                    // RowId unset. A normal result such as 42 becomes RowId "42".
                    if (obj != null && !String.IsNullOrWhiteSpace(obj.ToString()))
                    {
                        trinfo.RowId = obj.ToString();
                    }
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGAuditDAO.cs Ins", ex.Message);
                    // Callers detect failure through StrException, and RowId stays unset in that
                    // case.
                    trinfo.StrException = "插入记录异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 获取审计金额
        /// </summary>
        public decimal GetAuditPrice(string Iouid)
        {
            // Stays 0 when no row matches or the query fails, so a zero result cannot be told
            // apart from a stored price of zero.
            decimal Auditprice = default;
            using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cm = cn.CreateCommand();
                cm.CommandText = "select [auditprice] from [cg_audit] where appiouid=@appiouid";
                cm.Parameters.AddWithValue("@appiouid", Iouid);
                try
                {
                    if (cn.State == ConnectionState.Closed)
                    {
                        cn.Open();
                    }
                    // ExecuteScalar reads only the first column of the first row. If several audit
                    // rows share the order id, the query has no ORDER BY, so which row's price
                    // comes back is not fixed.
                    object obj = cm.ExecuteScalar();
                    if (obj != null)
                    {
                        // A NULL auditprice arrives as DBNull, and Convert.ToDecimal throws
                        // InvalidCastException on it; the catch below logs that and the method
                        // returns 0.
                        Auditprice = Convert.ToDecimal(obj);
                    }

                }
                catch (Exception ex)
                {
                    exlog.InsException("CGAuditDAO.cs GetAuditPrice", ex.Message);
                }
            }
            return Auditprice;
        }

        /// <summary>
        /// 根据采购单查询审计
        /// </summary>
        public DataTable Select(string IouId)
        {
            DataTable dt = new DataTable();
            using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cm = cn.CreateCommand();
                // Style 23 of CONVERT turns both date columns into yyyy-mm-dd text, so the
                // returned table holds strings in those columns, not DateTime values.
                cm.CommandText = @"select [id]
                  ,[appiouid]
                  ,[conname]
                  ,[attachment]
                  ,[auditprice]
                  ,CONVERT(varchar(100),[auditdate],23) AS auditdate
                  ,[managerid]
                  ,[managername]
                  ,CONVERT(varchar(100),[managerdate],23) AS managerdate
                   from cg_audit where appiouid=@appiouid ";
                cm.Parameters.AddWithValue("@appiouid", IouId);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cm;
                try
                {
                    // Fill opens and closes the connection itself, which is why this method has no
                    // explicit Open.
                    da.Fill(ds);
                    dt = ds.Tables[0];
                }
                catch (Exception ex)
                {
                    // dt stays the column-less table created above, so callers get no rows and no
                    // error flag.
                    exlog.InsException("CGAuditDAO.cs Select", ex.Message);
                }
            }
            return dt;
        }

    }
}
