/*
 * Stores and reads the detail lines of a purchase application in the cg_applist table, keyed by
 * appid, with one row per line identified by id. Insert writes a line's planned figures, UpFact
 * later fills the fact columns, a state and a timestamp on one line, and the two sum methods total
 * either the planned or the fact amounts for one application. Every method opens its own
 * connection from the decrypted connection string, and database errors are logged through exlog
 * rather than thrown. Write methods report through a TransitInfo, while reads fall back to an
 * empty table or zero.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;

namespace CG.DAL_SQL
{
    public class CgApplistDAO
    {
        /// <summary>
        /// Supplies the format provider used when the SUM results are converted to decimal.
        /// </summary>
        private readonly CultureHelper culture = new CultureHelper();
        /// <summary>
        /// Replaced at the start of every write method, so it only ever holds the result of the
        /// most recent call on this instance.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Each catch block records a "file method" tag plus the exception message here.
        /// </summary>
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        /// <summary>
        /// Each method builds a new SqlConnection from DecryptLsString(), so no connection is
        /// shared between calls.
        /// </summary>
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();

        /// <summary>
        /// 采购清单
        /// </summary>
        /// <param name="Appid">申请</param>
        /// <param name="Project">项目名称</param>
        /// <param name="Number">申购数量</param>
        /// <param name="Price">单价</param>
        /// <param name="Unit">单位</param>
        /// <param name="Total">采购总价</param>
        /// <param name="User">用户工号</param>
        /// <returns>受影响的总行数</returns>
        public TransitInfo Insert(string Appid, string Project, decimal Number, decimal Price, string Unit, decimal Total, string User)
        {
            // A fresh result object keeps an earlier call's StrException from leaking into this
            // call's result.
            trinfo = new TransitInfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand com = con.CreateCommand();
                com.CommandType = CommandType.Text;
                // Total is stored exactly as passed and is never computed here: with Number 3 and
                // Price 2.5, the caller must pass Total 7.5 for GetPlanSum to see 7.5. The user
                // column is bracketed because USER is a T-SQL keyword.
                com.CommandText = @"INSERT INTO cg_applist
                    ([appid]
                   ,[project]
                   ,[number]
                   ,[price]
                   ,[unit]
                   ,[total]
                   ,[user]) VALUES
                   (@appid
                   ,@project
                   ,@number
                   ,@price
                   ,@unit
                   ,@total
                   ,@user)";
                com.Parameters.AddWithValue("@appid",Appid);
                com.Parameters.AddWithValue("@project",Project);
                com.Parameters.AddWithValue("@number",Number);
                com.Parameters.AddWithValue("@price",Price);
                com.Parameters.AddWithValue("@unit",Unit);
                com.Parameters.AddWithValue("@total",Total);
                com.Parameters.AddWithValue("@user",User);
                try
                {
                    // A newly constructed connection is always closed, so Open runs on every call.
                    if (con.State == ConnectionState.Closed)
                    {
                        con.Open();
                    }
                    // For a single-row insert this is 1.
                    trinfo.SuccessRows = com.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // On failure the method logs, sets a message and returns early, so callers
                    // detect errors by StrException being set.
                    exlog.InsException("CgApplistDAO.cs Ins", ex.Message);
                    trinfo.StrException = "添加采购申请明细异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 查询采购明细清单
        /// </summary>
        /// <param name="Appid">申请编号</param>
        /// <returns>返回采购明细datatable</returns>
        public DataTable Select(string Appid)
        {
            // Stays empty if the query fails, so a caller cannot tell an error apart from an
            // application with no lines.
            DataTable dt = new DataTable();
            using (SqlConnection con = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand com = con.CreateCommand();
                com.CommandText = "select * from [cg_applist] where appid=@appid";
                com.Parameters.AddWithValue("@appid",Appid);
                SqlDataAdapter dAdapter = new SqlDataAdapter();
                DataSet ds = new DataSet();
                dAdapter.SelectCommand = com;
                try
                {
                    // SqlDataAdapter.Fill opens and closes the connection itself when it is
                    // closed, which is why there is no explicit Open here.
                    dAdapter.Fill(ds);
                    // The query returns a single result set, so the first table holds every line
                    // of the application.
                    dt = ds.Tables[0];
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgApplistDAO.cs Select", ex.Message);
                }
            }
            return dt;
        }
        /// <summary>
        /// 计算出分类采购金额
        /// </summary>
        /// <param name="Appid">申请编号</param>
        /// <param name="State">状态</param>
        /// <returns>返回金额</returns>
        public decimal GetSum(string Appid,string State)
        {
            // Optional filter text, appended to the query only when a state is given.
            string statestr = string.Empty;
            if (!string.IsNullOrWhiteSpace(State))
            {
                // With State null, empty or only spaces, every line of the application is summed
                // regardless of state.
                statestr = " AND state=@state ";
            }
            decimal sum = 0.00M;
            using (SqlConnection con = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand com = con.CreateCommand();
                // Sums facttotal, the actual amounts written by UpFact, not the planned total
                // column.
                com.CommandText = "select SUM(facttotal) from [cg_applist] where appid=@appid " + statestr;
                com.Parameters.AddWithValue("@appid",Appid);
                com.Parameters.AddWithValue("@state",State);
                try
                {
                    if (con.State == ConnectionState.Closed)
                    {
                        con.Open();
                    }
                    object objsum = com.ExecuteScalar();
                    // When no rows match, SUM returns DBNull, whose ToString() is empty, so sum
                    // stays 0.00 instead of failing the conversion.
                    if (objsum != null && (!string.IsNullOrWhiteSpace(objsum.ToString())))
                    {
                        // Converts through the string form using the provider from culture.Cu().
                        sum = Convert.ToDecimal(objsum.ToString(), culture.Cu());
                    }
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgApplistDAO.cs GetSum", ex.Message);
                }
            }
            return sum;
        }
        /// <summary>
        /// 根据申请编号计算预采合计
        /// </summary>
        /// <param name="Appid">申请编号</param>
        /// <returns>返回预采金额</returns>
        public decimal GetPlanSum(string Appid)
        {
            decimal sum = 0.00M;
            using (SqlConnection con = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand com = con.CreateCommand();
                // Sums the planned total column that Insert writes. Like GetSum, it yields 0.00
                // when the application has no lines or the query fails.
                com.CommandText = "select SUM(total) from [cg_applist] where appid=@appid";
                com.Parameters.AddWithValue("@appid",Appid);
                try
                {
                    if (con.State == ConnectionState.Closed)
                    {
                        con.Open();
                    }
                    object objsum = com.ExecuteScalar();
                    if (objsum != null && (!string.IsNullOrWhiteSpace(objsum.ToString())))
                    {
                        sum = Convert.ToDecimal(objsum.ToString(), culture.Cu());
                    }
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgApplistDAO.cs GetPlanSum", ex.Message);
                }
            }
            return sum;
        }

        /// <summary>
        /// 删除采购申请明细
        /// </summary>
        /// <param name="Id">采购明细编号</param>
        /// <returns>返回受影响的总行</returns>
        public TransitInfo Del(string Id)
        {
            trinfo = new TransitInfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand com = con.CreateCommand();
                com.CommandType = CommandType.Text;
                // T-SQL allows DELETE without FROM. This removes one line by its id, and
                // SuccessRows is 0 when no row matches.
                com.CommandText = "DELETE cg_applist where id=@id";
                com.Parameters.AddWithValue("@id",Id);
                try
                {
                    if (con.State == ConnectionState.Closed)
                    {
                        con.Open();
                    }
                    trinfo.SuccessRows = com.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgApplistDAO.cs Del", ex.Message);
                    trinfo.StrException = "删除异常。";
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 删除采购申请明细
        /// </summary>
        /// <param name="Iouid">申请编号</param>
        /// <returns>返回受影响的总行</returns>
        public TransitInfo DelIouid(string Iouid)
        {
            trinfo = new TransitInfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand com = con.CreateCommand();
                com.CommandType = CommandType.Text;
                // Removes every line of the application at once. For example, an application with
                // three lines gives SuccessRows 3.
                com.CommandText = "DELETE cg_applist where appid=@appid";
                com.Parameters.AddWithValue("@appid",Iouid);
                try
                {
                    if (con.State == ConnectionState.Closed)
                    {
                        con.Open();
                    }
                    trinfo.SuccessRows = com.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgApplistDAO.cs DelIouid", ex.Message);
                    trinfo.StrException = "删除采购清单异常。";
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 根据明细编号更新明细清单
        /// </summary>
        /// <param name="Id">编号</param>
        /// <param name="FactProject">实际采购项目名称</param>
        /// <param name="FactNumber">实际采购数量</param>
        /// <param name="FactPrice">实际采购价格</param>
        /// <param name="FactUnit">实际采购单位</param>
        /// <param name="FactTotal">实际采购总价</param>
        /// <param name="State">状态</param>
        /// <returns>返回实际受影响的总行数</returns>
        public TransitInfo UpFact(string Id,string FactProject,decimal FactNumber,decimal FactPrice,string FactUnit,decimal FactTotal,string State)
        {
            trinfo = new TransitInfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand com = con.CreateCommand();
                com.CommandType = CommandType.Text;
                // Only the fact columns, state and factdatetime are overwritten. The planned
                // columns written by Insert keep their values.
                com.CommandText = @"UPDATE cg_applist SET 
                   [factproject] = @factproject
                  ,[factnumber] = @factnumber
                  ,[factprice] = @factprice
                  ,[factunit] = @factunit
                  ,[facttotal] = @facttotal
                  ,[state] = @state
                  ,[factdatetime] = @factdatetime   
                    where [id]=@id";
                com.Parameters.AddWithValue("@factproject",FactProject);
                com.Parameters.AddWithValue("@factnumber",FactNumber);
                com.Parameters.AddWithValue("@factprice",FactPrice);
                com.Parameters.AddWithValue("@factunit",FactUnit);
                com.Parameters.AddWithValue("@facttotal",FactTotal);
                com.Parameters.AddWithValue("@state",State);
                // The timestamp comes from this machine's clock at the moment of the call, not
                // from the caller.
                com.Parameters.AddWithValue("@factdatetime",DateTime.Now);
                com.Parameters.AddWithValue("@id",Id);
                try
                {
                    if (con.State == ConnectionState.Closed)
                    {
                        con.Open();
                    }
                    trinfo.SuccessRows = com.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgApplistDAO.cs UpFact", ex.Message);
                    trinfo.StrException = "更新实际采购清单异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
    }
}
