/*
 * Reads and writes rows of cg_payplan, where each row is one payment stage of an iouid, with an
 * order number, an amount, a note and a date. Each method gets the connection string from
 * LSConfigStringDAO, opens its own SqlConnection and runs one parameterized statement. Errors are
 * not thrown. They are logged through LSExceptionDAO, and the method returns a default value. Ins,
 * Del and DelIouid return a TransitInfo that carries either a row count or a fixed message. The
 * readers return the stages as a DataTable, or return amounts summed by SQL as a decimal.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;
namespace CG.DAL_SQL
{
    public class CgPayPlanDAO
    {
        /// <summary>
        /// Holds the result of the latest Ins, Del or DelIouid call. Each of those methods replaces
        /// it with a new TransitInfo before running and returns that same object, so a later call
        /// swaps the field but does not touch an object a caller already holds.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        /// <summary>
        /// The connection string is fetched on every call, so each method builds, opens and
        /// disposes its own SqlConnection.
        /// </summary>
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();
        //添加付款计划
        public TransitInfo Ins(string Iouid, string ConName, int PayOrder, decimal Price, string Note, DateTime PayDate)
        {
            trinfo = new TransitInfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = cn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "INSERT INTO cg_payplan ([iouid],[conname],[payorder],[price],[note],[paydate]) VALUES (@iouid,@conname,@payorder,@price,@note,@paydate)";
                cmd.Parameters.AddWithValue("@iouid", Iouid);
                cmd.Parameters.AddWithValue("@conname", ConName);
                cmd.Parameters.AddWithValue("@payorder", PayOrder);
                cmd.Parameters.AddWithValue("@price", Price);
                cmd.Parameters.AddWithValue("@note", Note);
                cmd.Parameters.AddWithValue("@paydate", PayDate);
                // On success, SuccessRows holds the count from ExecuteNonQuery. On failure,
                // SuccessRows keeps the value a new TransitInfo starts with and StrException
                // carries a fixed message, so callers check StrException instead of catching an
                // exception.
                try
                {
                    // A newly built SqlConnection starts closed, so this always opens it. The
                    // using block closes it on every exit, including the early return in the
                    // catch.
                    if (cn.State == System.Data.ConnectionState.Closed) { cn.Open(); }
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.InsException("CgPayPlanDAO.cs Ins", e.Message);
                    trinfo.StrException = "插入付款计划异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        //删除付款计划
        public TransitInfo Del(string Id)
        {
            trinfo = new TransitInfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = cn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // Removes the rows whose id matches. SuccessRows is 0 when no row has that id, and
                // that case is not reported as an error.
                cmd.CommandText = "DELETE cg_payplan where id=@id";
                cmd.Parameters.AddWithValue("@id", Id);
                try
                {
                    if (cn.State == System.Data.ConnectionState.Closed) { cn.Open(); }
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.InsException("CgPayPlanDAO.cs Del", e.Message);
                    trinfo.StrException = "删除付款计划异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        //删除iouid的全部付款计划
        public TransitInfo DelIouid(string Iouid)
        {
            trinfo = new TransitInfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = cn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // Deletes every stage of the iouid in one statement. SuccessRows tells how many
                // stages were removed, for example 3 for a plan with three stages.
                cmd.CommandText = "DELETE cg_payplan where iouid=@iouid";
                cmd.Parameters.AddWithValue("@iouid", Iouid);
                try
                {
                    if (cn.State == System.Data.ConnectionState.Closed) { cn.Open(); }
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.InsException("CgPayPlanDAO.cs DelIouid", e.Message);
                    trinfo.StrException = "删除付款计划异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        //根据iouid获取付款计划
        public DataTable Select(string Iouid)
        {
            DataTable dt = new DataTable();
            using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = cn.CreateCommand();
                // CONVERT style 23 renders paydate as yyyy-mm-dd text, so the paydate column of
                // the returned table is a string, not a date. Rows come back in ascending
                // payorder.
                cmd.CommandText = @"select [id]
                  ,[iouid]
                  ,[conname]
                  ,[payorder]
                  ,[price]
                  ,[note]
                  ,CONVERT(varchar(100),[paydate],23) AS paydate
                   from [cg_payplan] where iouid=@iouid Order by payorder";
                cmd.Parameters.AddWithValue("@iouid", Iouid);
                // SqlDataAdapter.Fill opens and closes a closed connection itself, which is why
                // this method has no Open call.
                SqlDataAdapter da = new SqlDataAdapter { SelectCommand = cmd };
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    dt = ds.Tables[0];
                }
                catch (Exception e)
                {
                    // On failure, dt stays the empty table created above, with no columns. A
                    // caller looking only at the row count cannot tell an error from an iouid with
                    // no stages.
                    exlog.InsException("CgPayPlanDAO.cs Select", e.Message);
                }
            }
            return dt;
        }

        //计算截至给定时间应该付款数
        public decimal SelectPayable(string Iouid, DateTime Dt)
        {
            decimal dec = 0;
            using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = cn.CreateCommand();
                // SUM over no matching rows gives NULL, which arrives as DBNull and leaves dec at
                // 0. A query error also returns 0.
                cmd.CommandText = "select SUM(price) from [cg_payplan] where iouid=@iouid AND paydate<@paydate";
                cmd.Parameters.AddWithValue("@iouid", Iouid);
                // Moving the bound one day on with a strict '<' counts stages due on Dt itself.
                // Example: Dt at midnight on day D gives paydate < midnight of D+1, so every stage
                // on day D counts. Any time of day in Dt is dropped first, so no stage on D+1
                // is counted.
                cmd.Parameters.AddWithValue("@paydate", Dt.Date.AddDays(1)); //等于当天的也算
                try
                {
                    if (cn.State == System.Data.ConnectionState.Closed) { cn.Open(); }
                    object obj = cmd.ExecuteScalar();
                    if (obj != null && obj != DBNull.Value)
                    {
                        dec = Convert.ToDecimal(obj);
                    }
                }
                catch (Exception e)
                {
                    exlog.InsException("CgPayPlanDAO.cs SelectPayable", e.Message);
                }
            }
            return dec;
        }

        //获得iouid对应的付款计划
        public DataTable GetPayPlanTop1(string Iouid)
        {
            DataTable dt = new DataTable();
            using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = cn.CreateCommand();
                // TOP 1 with descending payorder picks the stage with the highest order number.
                // When payorder values are equal, the query does not decide which row wins. Unlike
                // Select, this query leaves out note.
                cmd.CommandText = @"select TOP 1 [id]
                  ,[iouid]
                  ,[conname]
                  ,[payorder]
                  ,[price]
                  ,CONVERT(varchar(100),[paydate],23) AS paydate 
                  from [cg_payplan] where iouid=@iouid Order by payorder desc";
                cmd.Parameters.AddWithValue("@iouid", Iouid);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dt = ds.Tables[0];
                }
                catch (Exception e)
                {
                    exlog.InsException("CgPayPlanDAO.cs GetPayPlanTop1", e.Message);
                }
            }
            return dt;
        }

        //获取iouid总和
        public decimal GetSumPrice(string Iouid)
        {
            decimal dec = 0;
            using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = cn.CreateCommand();
                // Totals every stage of the iouid regardless of date. Example: stages of 100, 200
                // and 300, where only the first two fall on or before Dt. SelectPayable gives 300,
                // this method gives 600, and the difference is what is scheduled later.
                cmd.CommandText = @"select SUM(price) from [cg_payplan] where iouid=@iouid";
                cmd.Parameters.AddWithValue("@iouid", Iouid);
                try
                {
                    if (cn.State == System.Data.ConnectionState.Closed) { cn.Open(); }
                    object obj = cmd.ExecuteScalar();
                    if (obj != null && obj != DBNull.Value)
                    {
                        dec = Convert.ToDecimal(obj);
                    }
                }
                catch (Exception e)
                {
                    exlog.InsException("CgPayPlanDAO.cs GetSumPrice", e.Message);
                }
            }
            return dec;
        }

    }
}
