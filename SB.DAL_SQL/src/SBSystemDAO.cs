/*
 * Reads and writes the settings in the sb_system table: predate, the lend-days and return-date
 * settings, the uppredate stamp and the device code length. Each method opens its own
 * SqlConnection from the string returned by configstringDAO.DecryptLsString() and runs one
 * parameterized statement. The using block disposes the connection when the method ends. Write
 * methods report through a fresh TransitInfo. SuccessRows holds the affected row count; on any
 * exception the message is logged through exlog and StrException gets a fixed text. The UPDATE
 * statements have no WHERE clause, so they change every row, while each Ins call adds another row.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace SB.DAL_SQL
{
    /// <summary>
    /// 系统设置--参数DAO
    /// </summary>
    public class SBSystemDAO
    {
        #region 实例化
        /// <summary>
        /// Used only to supply the provider argument, via mg.Cu(), for Convert.ToInt16 in
        /// GetSysDeviceNumber.
        /// </summary>
        private readonly GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        /// <summary>
        /// Shared result slot for the write methods. Each write method replaces it with a new
        /// TransitInfo on entry, so an object already handed back to a caller is never reused by a
        /// later call on this instance.
        /// </summary>
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        /// <summary>
        /// Every catch block in the class records its method label and the exception message
        /// through this logger.
        /// </summary>
        private readonly GARTATRO.DAL_SQL.LSExceptionDAO exlog = new GARTATRO.DAL_SQL.LSExceptionDAO();
        /// <summary>
        /// Result holder for GetSystem, which replaces it with a new instance on each call.
        /// </summary>
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        /// <summary>
        /// Every method builds its connection from DecryptLsString(), so all reads and writes go to
        /// the same configured database.
        /// </summary>
        private readonly GARTATRO.DAL_SQL.LSConfigStringDAO configstringDAO = new GARTATRO.DAL_SQL.LSConfigStringDAO();

        #endregion

        /// <summary>
        /// 插入预借期
        /// </summary>
        /// <param name="nPredate"></param>
        /// <returns></returns>
        #region 插入预借期
        public GARTATRO.Model.TransitInfo InsPredate(int nPredate)
        {
            // Start from an empty result so that SuccessRows or StrException from an earlier call
            // cannot appear in this one.
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection connect = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand command = connect.CreateCommand();
                command.CommandType = CommandType.Text;
                // Adds a new row on every call and supplies only predate. The other columns are
                // not set by this statement, so repeated calls build up rows rather than replacing
                // one.
                command.CommandText = "INSERT INTO sb_system (predate) VALUES (@nPredate)";
                command.Parameters.AddWithValue("@nPredate", nPredate);
                try
                {
                    // A freshly constructed SqlConnection is always Closed, so Open always runs
                    // here; the same check appears in every method.
                    if (connect.State == ConnectionState.Closed)
                    {
                        connect.Open();
                    }
                    // ExecuteNonQuery returns the number of rows inserted, which is 1 when the
                    // INSERT succeeds.
                    trinfo.SuccessRows = command.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    // Failures from Open or the INSERT end up here. SuccessRows is not assigned,
                    // and the caller detects the failure by StrException being set.
                    exlog.InsException("SBSystemDAO.cs InsPredate", e.Message);
                    trinfo.StrException = "添加预借期异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }
        #endregion

        /// <summary>
        /// 更新预借期
        /// </summary>
        /// <param name="nPredate"></param>
        /// <returns></returns>
        #region 更新预借期
        public GARTATRO.Model.TransitInfo UpdatePredate(int nPredate)
        {
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection connect = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand command = connect.CreateCommand();
                command.CommandType = CommandType.Text;

                // No WHERE clause, so every row gets the new predate and SuccessRows equals the
                // table's row count. For example, with 3 rows it returns 3; with an empty table it
                // returns 0 and stores nothing, without raising an error.
                command.CommandText = "UPDATE sb_system SET predate=@nPredate ";
                command.Parameters.AddWithValue("@nPredate", nPredate);

                try
                {
                    if (connect.State == ConnectionState.Closed)
                    {
                        connect.Open();
                    }
                    trinfo.SuccessRows = command.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.InsException("SBSystemDAO.cs UpdatePredate", e.Message);
                    trinfo.StrException = "修改预借期异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        #endregion

        /// <summary>
        /// 插入缺省借出天数
        /// </summary>
        /// <param name="nLendDays"></param>
        /// <returns></returns>
        #region 插入缺省借出天数
        public GARTATRO.Model.TransitInfo InsLendDays(int nLendDays)
        {
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection connect = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand command = connect.CreateCommand();
                command.CommandType = CommandType.Text;
                // returndateway receives the literal column name "lenddays" to mark which return
                // setting this row uses; InsRetrundate writes "retrundate" into the same column
                // instead.
                command.CommandText = "INSERT INTO sb_system (returndateway,lenddays) VALUES (@returndateway,@lenddays)";
                command.Parameters.AddWithValue("@returndateway", "lenddays");
                command.Parameters.AddWithValue("@lenddays", nLendDays);
                try
                {
                    if (connect.State == ConnectionState.Closed)
                    {
                        connect.Open();
                    }
                    // Returns 1 for the single inserted row.
                    trinfo.SuccessRows = command.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.InsException("SBSystemDAO.cs InsLendDays", e.Message);
                    trinfo.StrException = "添加缺省借出天数异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }
        #endregion

        /// <summary>
        /// 更新缺省借出天数
        /// </summary>
        /// <param name="nLendDays"></param>
        /// <returns></returns>
        #region 更新缺省借出天数
        public GARTATRO.Model.TransitInfo UpdateLendDays(int nLendDays)
        {
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection connect = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand command = connect.CreateCommand();
                command.CommandType = CommandType.Text;

                // Updates both columns on every row: the mode switches to "lenddays" and the day
                // count is stored, while retrundate keeps whatever value it had.
                command.CommandText = "UPDATE sb_system SET returndateway=@returndateway ,lenddays=@lenddays";
                command.Parameters.AddWithValue("@returndateway", "lenddays");
                command.Parameters.AddWithValue("@lenddays", nLendDays);

                try
                {
                    if (connect.State == ConnectionState.Closed)
                    {
                        connect.Open();
                    }
                    trinfo.SuccessRows = command.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.InsException("SBSystemDAO.cs UpdateLendDays", e.Message);
                    trinfo.StrException = "修改缺省借出天数异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        #endregion

        /// <summary>
        /// 插入归还日期
        /// </summary>
        /// <param name="dtRetrundate"></param>
        /// <returns></returns>
        #region 插入归还日期
        public GARTATRO.Model.TransitInfo InsRetrundate(DateTime dtRetrundate)
        {
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection connect = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand command = connect.CreateCommand();
                command.CommandType = CommandType.Text;
                // Same pattern as InsLendDays, but the mode value is "retrundate" and the date
                // goes into the retrundate column; lenddays is not supplied.
                command.CommandText = "INSERT INTO sb_system (returndateway,retrundate) VALUES (@returndateway,@retrundate)";
                command.Parameters.AddWithValue("@returndateway", "retrundate");
                command.Parameters.AddWithValue("@retrundate", dtRetrundate);
                try
                {
                    if (connect.State == ConnectionState.Closed)
                    {
                        connect.Open();
                    }
                    trinfo.SuccessRows = command.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.InsException("SBSystemDAO.cs InsRetrundate", e.Message);
                    trinfo.StrException = "添加缺省借出天数异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }
        #endregion

        /// <summary>
        /// 更新归还日期
        /// </summary>
        /// <param name="dtRetrundate"></param>
        /// <returns></returns>
        #region 更新归还日期
        public GARTATRO.Model.TransitInfo UpdateRetrundate(DateTime dtRetrundate)
        {
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection connect = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand command = connect.CreateCommand();
                command.CommandType = CommandType.Text;

                // Updates every row, switching the mode to "retrundate" and storing the date;
                // lenddays is left unchanged, so both values can coexist with only the mode
                // telling them apart.
                command.CommandText = "UPDATE sb_system SET returndateway=@returndateway ,retrundate=@retrundate";
                command.Parameters.AddWithValue("@returndateway", "retrundate");
                command.Parameters.AddWithValue("@retrundate", dtRetrundate);

                try
                {
                    if (connect.State == ConnectionState.Closed)
                    {
                        connect.Open();
                    }
                    trinfo.SuccessRows = command.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.InsException("SBSystemDAO.cs UpdateRetrundate", e.Message);
                    trinfo.StrException = "修改缺省借出天数异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        #endregion

        #region 更新更新日期
        /// <summary>
        /// Takes no input and stamps uppredate with DateTime.Now, the local clock of the machine
        /// running this code rather than the database server's clock.
        /// </summary>
        public GARTATRO.Model.TransitInfo UpdateUppredate()
        {
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection connect = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand command = connect.CreateCommand();
                command.CommandType = CommandType.Text;

                // No WHERE clause, so every row receives the same timestamp.
                command.CommandText = "UPDATE sb_system SET uppredate=@uppredate";
                command.Parameters.AddWithValue("@uppredate", DateTime.Now);

                try
                {
                    if (connect.State == ConnectionState.Closed)
                    {
                        connect.Open();
                    }
                    trinfo.SuccessRows = command.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.InsException("SBSystemDAO.cs UpdateUppredate", e.Message);
                    trinfo.StrException = "更新数据异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        #endregion

        /// <summary>
        /// 查询设备代码位数
        /// </summary>
        /// <returns></returns>
        #region 查询设备代码位数
        public int GetSysDeviceNumber()
        {
            // -1 is returned when the table has no row or the query fails, so callers can tell
            // these cases apart from a stored value.
            int sysDeviceCharNumber = -1;
            using (SqlConnection connect = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand command = connect.CreateCommand();
                // TOP 1 without ORDER BY: if several rows exist, SQL Server chooses which one is
                // read.
                command.CommandText = "select TOP 1 devicecharnumber from [sb_system]";
                try
                {
                    if (connect.State == ConnectionState.Closed)
                    {
                        connect.Open();
                    }

                    // ExecuteScalar gives null when no row is returned. A NULL column comes back
                    // as DBNull instead, which Convert.ToInt16 rejects with an exception; the
                    // catch then logs it and the method returns -1.
                    object result = command.ExecuteScalar();
                    if (result != null)
                    {
                        // The value is converted through Int16, so a stored value above 32767
                        // throws and also returns -1 via the catch. A stored 8 simply returns 8.
                        sysDeviceCharNumber = Convert.ToInt16(result, mg.Cu());
                    }
                }
                catch (Exception e)
                {
                    exlog.InsException("SBSystemDAO.cs GetSysDeviceNumber", e.Message);
                    // Conversion or connection failures are only logged; no message is passed
                    // back, because the return type is a plain int.
                    return sysDeviceCharNumber;
                }
            }
            return sysDeviceCharNumber;
        }
        #endregion

        /// <summary>
        /// 查询系统设置表
        /// </summary>
        /// <returns></returns>
        #region 查询系统设置表
        public GARTATRO.Model.DataSetInfo GetSystem()
        {
            dsinfo = new GARTATRO.Model.DataSetInfo();
            using (SqlConnection connection = new SqlConnection(configstringDAO.DecryptLsString()))
            {

                // Both dates are rendered with CONVERT style 23 (yyyy-mm-dd), so the DataSet
                // carries them as strings rather than DateTime. Rows are sorted by highest id
                // first, which puts the largest id in row 0.
                SqlDataAdapter da = new SqlDataAdapter("select [id],[predate], CONVERT(varchar(100),[uppredate], 23) AS uppredate,[returndateway],[lenddays], CONVERT(varchar(100),[retrundate], 23) AS retrundate,[devicecharnumber] from [sb_system]  Order by id desc", connection);
                DataSet ds = new DataSet();
                try
                {
                    // Fill opens and closes the connection itself, which is why this method has no
                    // explicit Open. The result goes into the DataSet's first table.
                    da.Fill(ds);

                    dsinfo.Ds = ds;
                }
                catch (Exception e)
                {
                    exlog.InsException("SBSystemDAO.cs GetSystem", e.Message);
                    // On failure Ds is not assigned and StrException carries the message.
                    dsinfo.StrException = "查询系统设置表异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        #endregion

        /// <summary>
        /// 设置设备代码位数
        /// </summary>
        /// <param name="nDevicecharnumber"></param>
        /// <returns></returns>
        #region 设置设备代码位数
        public GARTATRO.Model.TransitInfo SetDeviceCharNumber(int nDevicecharnumber)
        {
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection connect = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand command = connect.CreateCommand();
                command.CommandType = CommandType.Text;

                // No WHERE clause, so every row gets the new length. This is the value
                // GetSysDeviceNumber later reads back with TOP 1.
                command.CommandText = "UPDATE sb_system SET devicecharnumber=@devicecharnumber ";
                command.Parameters.AddWithValue("@devicecharnumber", nDevicecharnumber);

                try
                {
                    if (connect.State == ConnectionState.Closed)
                    {
                        connect.Open();
                    }
                    trinfo.SuccessRows = command.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.InsException("SBSystemDAO.cs SetDeviceCharNumber", e.Message);
                    trinfo.StrException = "设置设备代码位数异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        #endregion
    }
}
