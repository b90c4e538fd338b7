/*
 * Keeps the records of devices drawn from stock in the sb_get table and keeps
 * sb_storage.actualinventory in step with them through a SQL Server connection built from
 * configstringDAO.DecryptLsString(). InsGet and the two quantity-changing UpGet overloads subtract
 * stock, and both DelGet overloads add it back. In each of these, the sb_get change and the
 * sb_storage change run in one transaction on one connection. Write methods report through a
 * TransitInfo: SuccessRows 1 on success, StrException set and the error written through exlog on
 * failure. Query methods return a DataSet inside a DataSetInfo, or set StrException instead.
 * SelectGetId(three strings) returns a bare id string.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;
namespace SB.DAL_SQL {
    /// <summary>
    /// Every public method opens and disposes its own connection, so calls do not depend on each
    /// other's order. Callers tie them together through sb_get.id, iouid and the devicestate
    /// strings '预领' and '已领'.
    /// </summary>
    public class SBGetDAO {
        /// <summary>
        /// Shared result slot for write methods. Each write method replaces it with a new
        /// TransitInfo before use, so a result never carries SuccessRows or StrException from an
        /// earlier call.
        /// </summary>
        TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Shared result slot for query methods. Each one resets it to a new DataSetInfo first; Ds
        /// stays unset when the fill throws.
        /// </summary>
        DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Receives the method label and exception message from every catch block, so failures are
        /// logged as well as turned into a StrException text.
        /// </summary>
        readonly LSExceptionDAO exlog = new LSExceptionDAO();
        readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();//建实例
        /// <summary>
        /// Records a new draw of nGetnumber units of strDevicenumber and lowers that device's stock
        /// by the same amount. Both changes are applied together or not at all. Example: stock 10
        /// and nGetnumber 3 leave actualinventory 7 and add one sb_get row with getnumber 3. The
        /// row keeps the caller's devicestate and gets no iouid here; UpGet(iouid, id, manager)
        /// sets those later.
        /// </summary>
        public TransitInfo InsGet(string strDevicenumber, string strCategories, string strDevicename, string strType,
            string strConfiguration, string strUnit, int nGetnumber,
            string strGeterid, string strGeter, string strGetnote, string strDevicestate,string strManager)
        {
            trinfo = new TransitInfo();
            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))//连接数据
            {
                 SqlCommand sqlorder = sqlconn.CreateCommand();
                sqlorder.CommandType = CommandType.Text;
                sqlorder.CommandText = "INSERT INTO sb_get(devicenumber,categories,devicename,type,configuration,unit,getnumber,geterid,geter,getnote,getdate,devicestate,manager) "
                                     + "VALUES (@devicenumber,@categories,@devicename,@type,@configuration,@unit,@getnumber,@geterid,@geter,@getnote,@getdate,@devicestate,@manager)";
                sqlorder.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                sqlorder.Parameters.AddWithValue("@categories", strCategories);
                sqlorder.Parameters.AddWithValue("@devicename", strDevicename);
                sqlorder.Parameters.AddWithValue("@type", strType);
                sqlorder.Parameters.AddWithValue("@configuration", strConfiguration);
                sqlorder.Parameters.AddWithValue("@unit", strUnit);
                sqlorder.Parameters.AddWithValue("@getnumber", nGetnumber);
                sqlorder.Parameters.AddWithValue("@geterid", strGeterid);
                sqlorder.Parameters.AddWithValue("@geter", strGeter);
                sqlorder.Parameters.AddWithValue("@getnote", strGetnote);
                sqlorder.Parameters.AddWithValue("@getdate", DateTime.Now);
                sqlorder.Parameters.AddWithValue("@devicestate", strDevicestate);
                sqlorder.Parameters.AddWithValue("@manager", strManager);
                //库存增减
                 SqlCommand sqlstorage = sqlconn.CreateCommand();

                sqlstorage.CommandType = CommandType.Text;
                // The amount is subtracted as given, with no check against the current stock. A
                // negative nGetnumber therefore raises actualinventory.
                sqlstorage.CommandText = "UPDATE sb_storage SET actualinventory=actualinventory - @getnumber " +
                                         "WHERE devicenumber=@devicenumber";
                sqlstorage.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                sqlstorage.Parameters.AddWithValue("@getnumber", nGetnumber);
                // The connection must be open before BeginTransaction; a failure in either is
                // reported through StrException.
                SqlTransaction tx;
                try
                {
                    if (sqlconn.State == ConnectionState.Closed)
                        sqlconn.Open();
                    tx = sqlconn.BeginTransaction();
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBGetDAO.cs InsGet", ex.Message);
                    trinfo.StrException = "添加领用信息异常。";
                    return trinfo;
                }
                try
                {
                    // Both commands must be enlisted in tx; a command on a connection with an open
                    // transaction fails if its Transaction is not set.
                    sqlorder.Transaction = tx;
                    sqlstorage.Transaction = tx;

                    // The insert runs before the stock update. If the update throws or matches
                    // nothing, the inserted row is undone by Rollback.
                    int countor = sqlorder.ExecuteNonQuery();
                    int storageor = sqlstorage.ExecuteNonQuery();

                    // SuccessRows stays 0 when no sb_storage row matches devicenumber, and the
                    // insert is then rolled back.
                    if (countor > 0 && storageor > 0)
                    {
                        trinfo.SuccessRows = 1;
                        tx.Commit();
                    }
                    else
                    {
                        tx.Rollback();
                    }
                }
                catch (Exception ex)
                {
                    tx.Rollback();
                    exlog.InsException("SBGetDAO.cs InsGet", ex.Message);
                    trinfo.StrException = "添加领用信息异常。";
                    return trinfo;
                }
                // A normal exit with SuccessRows 0 means the insert or the stock update changed no
                // row and nothing was committed.
                return trinfo;
            }
        }
        /// <summary>
        /// Marks one sb_get row, chosen by id, as '已领', attaches it to strIouid, and restamps
        /// getdate and manager. Stock is not touched, because the quantity was already deducted
        /// when the row was inserted or enlarged. SuccessRows is 1 when at least one row matched
        /// strId.
        /// </summary>
        public TransitInfo UpGet(string strIouid, string strId, string strManager)
        {
            trinfo = new TransitInfo();
            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))//连接数据
            {
                 SqlCommand sqlstock = sqlconn.CreateCommand();

                sqlstock.CommandType = CommandType.Text;
                // getdate is overwritten with the current time, so after this call it reflects
                // when the state changed rather than when the row was first inserted.
                sqlstock.CommandText = "UPDATE sb_get SET iouid =@iouid,devicestate=@devicestate, getdate=@getdate,manager=@manager WHERE id=@id";

                sqlstock.Parameters.AddWithValue("@iouid", strIouid);
                sqlstock.Parameters.AddWithValue("@id", strId);
                sqlstock.Parameters.AddWithValue("@devicestate", "已领");
                sqlstock.Parameters.AddWithValue("@getdate", DateTime.Now);
                sqlstock.Parameters.AddWithValue("@manager", strManager);
                try
                {
                    if (sqlconn.State == ConnectionState.Closed)
                        sqlconn.Open();
                    int nCount = sqlstock.ExecuteNonQuery();
                    if (nCount > 0)
                    {
                        trinfo.SuccessRows = 1;
                    }
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBGetDAO.cs UpGet", ex.Message);
                    trinfo.StrException = "更新领用状态异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// Adds nGetnumber to an existing row's getnumber and takes the same amount from the stock
        /// of strDevicenumber. Example: a row with 2 and stock 8, called with 3, becomes 5 and
        /// stock 5. A negative value shrinks the row and returns stock. The caller must pass the
        /// device number that belongs to the row named by Id, because the two are not
        /// cross-checked.
        /// </summary>
        public TransitInfo UpGet(string Id, string strDevicenumber, int nGetnumber,string strManager)
        {
            trinfo = new TransitInfo();
            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))//连接数据
            {
                 SqlCommand sqlorder = sqlconn.CreateCommand();
                sqlorder.CommandType = CommandType.Text;
                // The quantity grows in place rather than adding a second row. getdate and manager
                // are restamped on every call.
                sqlorder.CommandText = "UPDATE sb_get SET getnumber=getnumber+@getnumber,getdate=@getdate,manager=@manager " +
                                       "WHERE id=@id ";
                sqlorder.Parameters.AddWithValue("@id", Id);
                sqlorder.Parameters.AddWithValue("@getnumber", nGetnumber);
                sqlorder.Parameters.AddWithValue("@getdate", DateTime.Now);
                sqlorder.Parameters.AddWithValue("@manager", strManager);
                //库存增减
                 SqlCommand sqlstorage = sqlconn.CreateCommand();

                sqlstorage.CommandType = CommandType.Text;
                sqlstorage.CommandText = "UPDATE sb_storage SET actualinventory=actualinventory - @getnumber " +
                                         "WHERE devicenumber=@devicenumber";
                sqlstorage.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                sqlstorage.Parameters.AddWithValue("@getnumber", nGetnumber);
                SqlTransaction tx;
                try
                {
                    if (sqlconn.State == ConnectionState.Closed)
                        sqlconn.Open();
                    tx = sqlconn.BeginTransaction();
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBGetDAO.cs UpGet 4", ex.Message);
                    trinfo.StrException = "更新领用信息异常。";
                    return trinfo;
                }
                try
                {

                    sqlorder.Transaction = tx;
                    sqlstorage.Transaction = tx;

                    int countor = sqlorder.ExecuteNonQuery();
                    int storageor = sqlstorage.ExecuteNonQuery();

                    // Unlike InsGet, the transaction commits even when one of the two updates
                    // matched no row. SuccessRows is 1 only when both matched.
                    if (countor > 0 && storageor > 0)
                    {
                        trinfo.SuccessRows = 1;
                    }
                    // Commit also runs when a count is zero. In that case a matched half stays
                    // applied while SuccessRows stays 0.
                    tx.Commit();
                }
                catch (Exception ex)
                {
                    tx.Rollback();
                    exlog.InsException("SBGetDAO.cs UpGet 4", ex.Message);
                    trinfo.StrException = "更新领用信息异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// Same as the four-argument UpGet, and it also replaces getnote with strGetnote. The row
        /// quantity grows by nGetnumber, stock drops by the same amount, and both run in one
        /// transaction.
        /// </summary>
        public TransitInfo UpGet(string Id, string strDevicenumber, int nGetnumber, string strGetnote, string strManager)
        {
            trinfo = new TransitInfo();
            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))//连接数据
            {
                 SqlCommand sqlorder = sqlconn.CreateCommand();
                sqlorder.CommandType = CommandType.Text;
                sqlorder.CommandText = "UPDATE sb_get SET getnumber=getnumber+@getnumber,getnote =@getnote, getdate=@getdate,manager=@manager " +
                                       "WHERE id=@id";
                sqlorder.Parameters.AddWithValue("@id", Id);
                sqlorder.Parameters.AddWithValue("@getnumber", nGetnumber);
                sqlorder.Parameters.AddWithValue("@getnote", strGetnote);
                sqlorder.Parameters.AddWithValue("@getdate", DateTime.Now);
                sqlorder.Parameters.AddWithValue("@manager", strManager);
                //库存增减
                 SqlCommand sqlstorage = sqlconn.CreateCommand();

                sqlstorage.CommandType = CommandType.Text;
                sqlstorage.CommandText = "UPDATE sb_storage SET actualinventory=actualinventory - @getnumber " +
                                         "WHERE devicenumber=@devicenumber";
                sqlstorage.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                sqlstorage.Parameters.AddWithValue("@getnumber", nGetnumber);
                SqlTransaction tx;
                try
                {
                    if (sqlconn.State == ConnectionState.Closed)
                        sqlconn.Open();
                    tx = sqlconn.BeginTransaction();
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBGetDAO.cs UpGet 5", ex.Message);
                    trinfo.StrException = "更新领用信息异常。";
                    return trinfo;
                }
                try
                {

                    sqlorder.Transaction = tx;
                    sqlstorage.Transaction = tx;

                    int countor = sqlorder.ExecuteNonQuery();
                    int storageor = sqlstorage.ExecuteNonQuery();

                    // As in the four-argument overload, the commit below is unconditional.
                    // SuccessRows reports whether both statements hit a row.
                    if (countor > 0 && storageor > 0)
                    {
                        trinfo.SuccessRows = 1;
                    }
                    tx.Commit();
                }
                catch (Exception ex)
                {
                    tx.Rollback();
                    exlog.InsException("SBGetDAO.cs UpGet 5", ex.Message);
                    trinfo.StrException = "更新领用信息异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// Lists every sb_get row attached to one iouid, in id order. getdate is turned into text
        /// by CONVERT style 20, which gives 'yyyy-mm-dd hh:mi:ss' with no fractional seconds.
        /// </summary>
        public DataSetInfo SelectGet(string Iouid)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))//连接数据
            {
                 SqlCommand sqlcmd = sqlconn.CreateCommand();
                sqlcmd.CommandText =
                    "select [id]" +
                    "\r\n                  ,[iouid]" +
                    "\r\n                  ,[devicenumber]" +
                    "\r\n                  ,[devicename]" +
                    "\r\n                  ,[categories]" +
                    "\r\n                  ,[type]" +
                    "\r\n                  ,[configuration]" +
                    "\r\n                  ,[unit]" +
                    "\r\n                  ,[getnumber]" +
                    "\r\n                  ,[geterid]" +
                    "\r\n                  ,[geter]" +
                    "\r\n                  ,[getnote]" +
                    "\r\n                  ,CONVERT(varchar(100),[getdate],20) AS getdate" +
                    "\r\n                  ,[devicestate]" +
                    "\r\n                  ,[manager] from [sb_get] where iouid=@iouid Order by id ";
                // No iouid match gives a DataSet whose single table has the columns but no rows,
                // not an error.
                sqlcmd.Parameters.AddWithValue("@iouid", Iouid);
                 SqlDataAdapter sqlda = new SqlDataAdapter();
                DataSet sQLDataSet = new DataSet();
                sqlda.SelectCommand = sqlcmd;
                try
                {
                    // Fill opens the connection itself and closes it afterwards, which is why this
                    // method never calls Open.
                    sqlda.Fill(sQLDataSet);
                    dsinfo.Ds = sQLDataSet;
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBGetDAO.cs SelectGet 1", ex.Message);
                    dsinfo.StrException = "查询领用信息异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// Returns the '已领' rows for one geterid whose getdate falls within the last year, newest
        /// id first. getdate keeps its raw datetime type here, unlike the queries that use CONVERT.
        /// </summary>
        public DataSetInfo SelectGetStaffid(string strStaffid)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))//连接数据
            {
                 SqlCommand sqlcmd = sqlconn.CreateCommand();
                sqlcmd.CommandText ="select * from [sb_get] WHERE geterid=@geterid AND getdate>@getdate  AND devicestate='已领' order by id desc";
                sqlcmd.Parameters.AddWithValue("@geterid", strStaffid);
                // The cutoff is now minus one year and the comparison is strict. A row stamped
                // exactly one year before the call is excluded.
                sqlcmd.Parameters.AddWithValue("@getdate", DateTime.Now.AddYears(-1));
                 SqlDataAdapter sqlda = new SqlDataAdapter();
                DataSet sQLDataSet = new DataSet();
                sqlda.SelectCommand = sqlcmd;
                try
                {
                    sqlda.Fill(sQLDataSet);
                    dsinfo.Ds = sQLDataSet;
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBGetDAO.cs SelectGetStaffid", ex.Message);
                    dsinfo.StrException = "按条件查询近一年的领用记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// Returns the '已领' rows for one geterid within an inclusive date range, newest id first.
        /// </summary>
        public DataSetInfo SelectGetStaffid(string strStaffid, DateTime dtStar, DateTime dtEnd)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))//连接数据
            {
                 SqlCommand sqlcmd = sqlconn.CreateCommand();
                sqlcmd.CommandText =
                    "select * from [sb_get] WHERE geterid=@geterid AND getdate>= @dtStar AND getdate<= @dtEnd AND devicestate='已领' order by id desc";
                sqlcmd.Parameters.AddWithValue("@geterid", strStaffid);
                sqlcmd.Parameters.AddWithValue("@dtStar", dtStar);
                // Widens the end date to the last second of that day. A dtEnd at midnight of day D
                // becomes 23:59:59 of day D, so rows from all of day D are included. A dtEnd with
                // a time part is shifted by a full day minus one second from that time.
                sqlcmd.Parameters.AddWithValue("@dtEnd", dtEnd.AddDays(1).AddSeconds(-1));
                 SqlDataAdapter sqlda = new SqlDataAdapter();
                DataSet sQLDataSet = new DataSet();
                sqlda.SelectCommand = sqlcmd;
                try
                {
                    sqlda.Fill(sQLDataSet);
                    dsinfo.Ds = sQLDataSet;
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBGetDAO.cs SelectGetStaffid", ex.Message);
                    dsinfo.StrException = "按条件查询领用记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// Returns '已领' rows in a date range, optionally limited to one category. The category
        /// column in the result is sb_categories.categories, found by matching sb_get.categories
        /// against sb_categories.number.
        /// </summary>
        public DataSetInfo SelectGetCategories(string Categories, DateTime dtStar, DateTime dtEnd)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))//连接数据
            {
                // Starts empty, so by default the WHERE clause begins straight with the date
                // conditions.
                string strcategories = "";
                // Ordinal comparison: only the exact string '所有' turns off the category filter.
                // Any other value, including null or an empty string, is compared with
                // sb_get.categories.
                if (!String.Equals(Categories, "所有", StringComparison.Ordinal))
                {
                    strcategories = "sb_get.categories=@categories AND";
                }
                 SqlCommand sqlcmd = sqlconn.CreateCommand();
                // The optional fragment ends in 'AND' and the following text begins with a space.
                // Either way the WHERE clause stays valid, for example 'WHERE
                // sb_get.categories=@categories AND sb_get.getdate>= ...'.
                sqlcmd.CommandText ="select  " +
                                    "\r\n                   sb_get.[id]" +
                                    "\r\n                  ,sb_get.[iouid]" +
                                    "\r\n                  ,sb_get.[devicenumber]" +
                                    "\r\n                  ,sb_get.[devicename]" +
                                    "\r\n                  ,sb_categories.[categories]" +
                                    "\r\n                  ,sb_get.[type]" +
                                    "\r\n                  ,sb_get.[configuration]" +
                                    "\r\n                  ,sb_get.[unit]" +
                                    "\r\n                  ,sb_get.[getnumber]" +
                                    "\r\n                  ,sb_get.[geterid]" +
                                    "\r\n                  ,sb_get.[geter]" +
                                    "\r\n                  ,sb_get.[getnote]" +
                                    "\r\n                  ,CONVERT(varchar(100),sb_get.[getdate],20) AS getdate" +
                                    "\r\n                  ,sb_get.[devicestate]" +
                                    "\r\n                  ,sb_get.[manager] from [sb_get] LEFT JOIN sb_categories ON sb_get.categories=sb_categories.number WHERE " +
                                    strcategories +
                                    " sb_get.getdate>= @dtStar AND sb_get.getdate<= @dtEnd AND sb_get.devicestate='已领' order by sb_get.id desc";
                // The parameter is added in both cases. Extra parameters that the text does not
                // reference are accepted by SqlClient.
                sqlcmd.Parameters.AddWithValue("@categories", Categories);
                sqlcmd.Parameters.AddWithValue("@dtStar", dtStar);
                // Same end-of-day widening as in SelectGetStaffid: day D ends at 23:59:59.
                sqlcmd.Parameters.AddWithValue("@dtEnd", dtEnd.AddDays(1).AddSeconds(-1));
                 SqlDataAdapter sqlda = new SqlDataAdapter();
                DataSet sQLDataSet = new DataSet();
                sqlda.SelectCommand = sqlcmd;
                try
                {
                    sqlda.Fill(sQLDataSet);
                    dsinfo.Ds = sQLDataSet;
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBGetDAO.cs SelectGetCategories", ex.Message);
                    dsinfo.StrException = "按条件查询领用记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// Returns '已领' rows in a date range where Device equals the device number exactly or
        /// appears anywhere inside the device name.
        /// </summary>
        public DataSetInfo SelectGetDevice(string Device, DateTime dtStar, DateTime dtEnd)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))//连接数据
            {
                 SqlCommand sqlcmd = sqlconn.CreateCommand();
                sqlcmd.CommandText = "select  sb_get.[id]" +
                                     "\r\n                  ,sb_get.[iouid]" +
                                     "\r\n                  ,sb_get.[devicenumber]" +
                                     "\r\n                  ,sb_get.[devicename]" +
                                     "\r\n                  ,sb_categories.[categories]" +
                                     "\r\n                  ,sb_get.[type]" +
                                     "\r\n                  ,sb_get.[configuration]" +
                                     "\r\n                  ,sb_get.[unit]" +
                                     "\r\n                  ,sb_get.[getnumber]" +
                                     "\r\n                  ,sb_get.[geterid]" +
                                     "\r\n                  ,sb_get.[geter]" +
                                     "\r\n                  ,sb_get.[getnote]" +
                                     "\r\n                  ,CONVERT(varchar(100),sb_get.[getdate],20) AS getdate" +
                                     "\r\n                  ,sb_get.[devicestate]" +
                                     "\r\n                  ,sb_get.[manager] from [sb_get] LEFT JOIN sb_categories ON sb_get.categories=sb_categories.number WHERE (sb_get.devicenumber=@devicenumber " +
                                     "OR sb_get.devicename LIKE @devicename) AND " +
                                     " sb_get.getdate>= @dtStar AND sb_get.getdate<= @dtEnd" +
                                     " AND sb_get.devicestate='已领' order by sb_get.id desc";
                sqlcmd.Parameters.AddWithValue("@devicenumber", Device);
                // Wrapped in % for a contains-match. Device 'ab' matches names such as 'xaby'. An
                // empty Device gives '%%', which matches every non-null devicename. Any % or _
                // inside Device acts as a wildcard.
                sqlcmd.Parameters.AddWithValue("@devicename", "%" + Device + "%");
                sqlcmd.Parameters.AddWithValue("@dtStar", dtStar);
                // Inclusive to the last second of dtEnd's day, as in the other range queries.
                sqlcmd.Parameters.AddWithValue("@dtEnd", dtEnd.AddDays(1).AddSeconds(-1));
                 SqlDataAdapter sqlda = new SqlDataAdapter();
                DataSet sQLDataSet = new DataSet();
                sqlda.SelectCommand = sqlcmd;
                try
                {
                    sqlda.Fill(sQLDataSet);
                    dsinfo.Ds = sQLDataSet;
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBGetDAO.cs SelectGetDevice", ex.Message);
                    dsinfo.StrException = "按条件查询领用记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// Returns '已领' rows in a date range where Staff equals geterid exactly or appears anywhere
        /// inside the geter name. It has the same column list and category join as SelectGetDevice.
        /// </summary>
        public DataSetInfo SelectGeter(string Staff, DateTime dtStar, DateTime dtEnd)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))//连接数据
            {
                 SqlCommand sqlcmd = sqlconn.CreateCommand();
                sqlcmd.CommandText = "select  sb_get.[id]" +
                                     "\r\n                  ,sb_get.[iouid]" +
                                     "\r\n                  ,sb_get.[devicenumber]" +
                                     "\r\n                  ,sb_get.[devicename]" +
                                     "\r\n                  ,sb_categories.[categories]" +
                                     "\r\n                  ,sb_get.[type]" +
                                     "\r\n                  ,sb_get.[configuration]" +
                                     "\r\n                  ,sb_get.[unit]" +
                                     "\r\n                  ,sb_get.[getnumber]" +
                                     "\r\n                  ,sb_get.[geterid]" +
                                     "\r\n                  ,sb_get.[geter]" +
                                     "\r\n                  ,sb_get.[getnote]" +
                                     "\r\n                  ,CONVERT(varchar(100),sb_get.[getdate],20) AS getdate" +
                                     "\r\n                  ,sb_get.[devicestate]" +
                                     "\r\n                  ,sb_get.[manager] from [sb_get]  LEFT JOIN sb_categories ON sb_get.categories=sb_categories.number WHERE (sb_get.geterid=@geterid " +
                                     "OR sb_get.geter LIKE @geter) AND " +
                                     " sb_get.getdate>= @dtStar AND sb_get.getdate<= @dtEnd" +
                                     " AND sb_get.devicestate='已领' order by sb_get.id desc";
                sqlcmd.Parameters.AddWithValue("@geterid", Staff);
                // Same contains-match as the device-name search: an empty Staff matches every
                // non-null geter.
                sqlcmd.Parameters.AddWithValue("@geter", "%" + Staff + "%");
                sqlcmd.Parameters.AddWithValue("@dtStar", dtStar);
                sqlcmd.Parameters.AddWithValue("@dtEnd", dtEnd.AddDays(1).AddSeconds(-1));
                 SqlDataAdapter sqlda = new SqlDataAdapter();
                DataSet sQLDataSet = new DataSet();
                sqlda.SelectCommand = sqlcmd;
                try
                {
                    sqlda.Fill(sQLDataSet);
                    dsinfo.Ds = sQLDataSet;
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBGetDAO.cs SelectGeter", ex.Message);
                    dsinfo.StrException = "按条件查询领用记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// Returns one geterid's rows in a given devicestate, with name, type, configuration and
        /// unit taken from sb_storage instead of from sb_get.
        /// </summary>
        public DataSetInfo SelectGet(string strGeterid, string strDevicestate)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))//连接数据
            {
                 SqlCommand sqlcmd = sqlconn.CreateCommand();
                // sumactualinventory adds the row's getnumber back onto current stock. With 7 left
                // after a row of 3, it reports 10, the amount available if this row's quantity
                // were changed. With no matching sb_storage row, the LEFT JOIN gives NULL there.
                sqlcmd.CommandText =
                    "select sb_get.id,sb_get.devicenumber,sb_get.getnumber,sb_categories.categories,sb_get.getnote,CONVERT(varchar(100),sb_get.getdate,20) AS getdate,sb_storage.devicename,sb_storage.type,sb_storage.configuration,sb_storage.unit,(sb_storage.actualinventory +sb_get.getnumber) as sumactualinventory from [sb_get] left join sb_storage on sb_get.devicenumber = sb_storage.devicenumber  LEFT JOIN sb_categories ON sb_get.categories=sb_categories.number where sb_get.geterid=@geterid AND sb_get.devicestate=@devicestate  Order by sb_get.id ";
                sqlcmd.Parameters.AddWithValue("@geterid", strGeterid);
                sqlcmd.Parameters.AddWithValue("@devicestate", strDevicestate);
                 SqlDataAdapter sqlda = new SqlDataAdapter();
                DataSet sQLDataSet = new DataSet();
                sqlda.SelectCommand = sqlcmd;
                try
                {
                    sqlda.Fill(sQLDataSet);
                    dsinfo.Ds = sQLDataSet;
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBGetDAO.cs SelectGet", ex.Message);
                    dsinfo.StrException = "查询领用信息异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// Returns at most the first 10 rows in the given devicestate, in ascending id order, so
        /// the oldest ids come first.
        /// </summary>
        public DataSetInfo SelectGetState(string strDevicestate)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))//连接数据
            {
                 SqlCommand sqlcmd = sqlconn.CreateCommand();
                // TOP 10 is applied after the ORDER BY, so it picks the ten lowest ids, not an
                // arbitrary ten.
                sqlcmd.CommandText = "select TOP 10 sb_get.[id]" +
                                     "\r\n                  ,sb_get.[iouid]" +
                                     "\r\n                  ,sb_get.[devicenumber]" +
                                     "\r\n                  ,sb_get.[devicename]" +
                                     "\r\n                  ,sb_categories.[categories]" +
                                     "\r\n                  ,sb_get.[type]" +
                                     "\r\n                  ,sb_get.[configuration]" +
                                     "\r\n                  ,sb_get.[unit]" +
                                     "\r\n                  ,sb_get.[getnumber]" +
                                     "\r\n                  ,sb_get.[geterid]" +
                                     "\r\n                  ,sb_get.[geter]" +
                                     "\r\n                  ,sb_get.[getnote]" +
                                     "\r\n\t               ,CONVERT(varchar(100),sb_get.[getdate],20) AS getdate" +
                                     "\r\n                  ,sb_get.[devicestate]" +
                                     "\r\n                  ,sb_get.[manager] from sb_get LEFT JOIN sb_categories ON sb_get.categories=sb_categories.number  where sb_get.devicestate=@devicestate  Order by sb_get.id ";
                sqlcmd.Parameters.AddWithValue("@devicestate", strDevicestate);
                 SqlDataAdapter sqlda = new SqlDataAdapter();
                DataSet sQLDataSet = new DataSet();
                sqlda.SelectCommand = sqlcmd;
                try
                {
                    sqlda.Fill(sQLDataSet);
                    dsinfo.Ds = sQLDataSet;
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBGetDAO.cs SelectGetState", ex.Message);
                    dsinfo.StrException = "查询领用信息异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// Returns all sb_get columns for rows matching geterid, device number and state together.
        /// An empty table means no such record exists yet.
        /// </summary>
        public DataSetInfo SelectGet(string strGeterid, string strDevicenumber, string strDevicestate)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))//连接数据
            {
                 SqlCommand sqlcmd = sqlconn.CreateCommand();
                // No ORDER BY is given, so when several rows match, their order is not defined.
                sqlcmd.CommandText =
                    "select * from [sb_get] where ( geterid=@geterid AND devicenumber = @devicenumber AND devicestate=@devicestate) ";
                sqlcmd.Parameters.AddWithValue("@geterid", strGeterid);
                sqlcmd.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                sqlcmd.Parameters.AddWithValue("@devicestate", strDevicestate);
                 SqlDataAdapter sqlda = new SqlDataAdapter();
                DataSet sQLDataSet = new DataSet();
                sqlda.SelectCommand = sqlcmd;
                try
                {
                    sqlda.Fill(sQLDataSet);
                    dsinfo.Ds = sQLDataSet;
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBGetDAO.cs SelectGet", ex.Message);
                    dsinfo.StrException = "查询领用信息异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// Returns the id of a row matching geterid, device number and state, or an empty string.
        /// Callers cannot tell "no row" apart from "query failed", because no StrException exists
        /// here.
        /// </summary>
        public string SelectGetId(string strGeterid, string strDevicenumber, string strDevicestate)
        {
            string strid = string.Empty;
            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))//连接数据
            {
                 SqlCommand sqlcmd = sqlconn.CreateCommand();
                sqlcmd.CommandText =
                    "select id from [sb_get] where ( geterid=@geterid AND devicenumber = @devicenumber AND devicestate=@devicestate) ";
                sqlcmd.Parameters.AddWithValue("@geterid", strGeterid);
                sqlcmd.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                sqlcmd.Parameters.AddWithValue("@devicestate", strDevicestate);
                 SqlDataAdapter sqlda = new SqlDataAdapter();
                sqlda.SelectCommand = sqlcmd;
                try
                {
                    if (sqlconn.State == ConnectionState.Closed)
                        sqlconn.Open();
                    // ExecuteScalar reads only the first column of the first row. If several rows
                    // match, which id is returned is up to the server, since there is no ORDER BY.
                    object obj = sqlcmd.ExecuteScalar();
                    // null means no row matched, and strid stays empty.
                    if (obj != null)
                    {
                        strid = obj.ToString();
                    }
                }
                catch (Exception ex)
                {
                    // The error is only logged; the caller receives the same empty string as for
                    // no match.
                    exlog.InsException("SBGetDAO.cs SelectGetId", ex.Message);
                    return strid;
                }
            }
            return strid;
        }
        /// <summary>
        /// Fetches all columns of the single sb_get row with this id. An unknown id gives an empty
        /// table.
        /// </summary>
        public DataSetInfo SelectGetId(string strGetid)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))//连接数据
            {
                 SqlCommand sqlcmd = sqlconn.CreateCommand();
                sqlcmd.CommandText = "select * from [sb_get] where id=@id ";
                sqlcmd.Parameters.AddWithValue("@id", strGetid);
                 SqlDataAdapter sqlda = new SqlDataAdapter();
                DataSet sQLDataSet = new DataSet();
                sqlda.SelectCommand = sqlcmd;
                try
                {
                    sqlda.Fill(sQLDataSet);
                    dsinfo.Ds = sQLDataSet;
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBGetDAO.cs SelectGetId", ex.Message);
                    dsinfo.StrException = "查询领用信息异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// Cancels '预领' records for a device and geter and credits nGetnumber back to that device's
        /// stock in the same transaction.
        /// </summary>
        public TransitInfo DelGet(string strDevicenumber, int nGetnumber, string strGeterid)
        {
            trinfo = new TransitInfo();
            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))//连接数据
            {
                 SqlCommand sqlgetdel = sqlconn.CreateCommand();
                sqlgetdel.CommandType = CommandType.Text;
                // All '预领' rows for this device and geterid are deleted, however many there are.
                // Rows in any other state are left alone.
                sqlgetdel.CommandText = "DELETE sb_get WHERE devicenumber=@devicenumber AND geterid = @geterid AND devicestate =@devicestate ";
                sqlgetdel.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                sqlgetdel.Parameters.AddWithValue("@geterid", strGeterid);
                sqlgetdel.Parameters.AddWithValue("@devicestate", "预领");
                //库存增减
                 SqlCommand sqlstorage = sqlconn.CreateCommand();

                sqlstorage.CommandType = CommandType.Text;
                // Stock is raised by exactly nGetnumber once, whatever the number of rows deleted.
                // Example: deleting two rows of 2 and 3 with nGetnumber 5 restores 5. The caller
                // must pass the matching total.
                sqlstorage.CommandText = "UPDATE sb_storage SET actualinventory=actualinventory + @getnumber " +
                                         "WHERE devicenumber=@devicenumber";
                sqlstorage.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                sqlstorage.Parameters.AddWithValue("@getnumber", nGetnumber);
                SqlTransaction tx;
                try
                {
                    if (sqlconn.State == ConnectionState.Closed)
                        sqlconn.Open();
                    tx = sqlconn.BeginTransaction();
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBGetDAO.cs DelGet", ex.Message);
                    trinfo.StrException = "删除预领异常。";
                    return trinfo;
                }
                try
                {

                    sqlgetdel.Transaction = tx;
                    sqlstorage.Transaction = tx;

                    int delgetdel = sqlgetdel.ExecuteNonQuery();
                    // Stock is credited only when the delete removed at least one row.
                    int storageor = 0;
                    if (delgetdel > 0)
                    {
                        storageor = sqlstorage.ExecuteNonQuery();
                    }

                    if (delgetdel > 0 && storageor > 0)
                    {
                        trinfo.SuccessRows = 1;
                    }
                    // Commits unconditionally. When the delete hit rows but no sb_storage row
                    // matched, the delete is kept and SuccessRows stays 0.
                    tx.Commit();
                }
                catch (Exception ex)
                {
                    tx.Rollback();
                    exlog.InsException("SBGetDAO.cs DelGet", ex.Message);
                    trinfo.StrException = "删除预领异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }
        /// <summary>
        /// Cancels a single '预领' row by id and credits Getnumber to the stock of Devicenumber. Both
        /// amounts come from the caller, not from the deleted row, so they must match that row.
        /// </summary>
        public TransitInfo DelGet(string Devicenumber, decimal Getnumber, string GetId)
        {
            trinfo = new TransitInfo();
            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))//连接数据
            {
                 SqlCommand sqlgetdel = sqlconn.CreateCommand();
                sqlgetdel.CommandType = CommandType.Text;
                // The state condition means an id whose row is already '已领' deletes nothing. In
                // that case the stock update is skipped and SuccessRows stays 0.
                sqlgetdel.CommandText = "DELETE sb_get WHERE id=@id AND devicestate =@devicestate ";
                sqlgetdel.Parameters.AddWithValue("@id", GetId);
                sqlgetdel.Parameters.AddWithValue("@devicestate", "预领");
                //库存增减
                 SqlCommand sqlstorage = sqlconn.CreateCommand();

                sqlstorage.CommandType = CommandType.Text;
                sqlstorage.CommandText = "UPDATE sb_storage SET actualinventory=actualinventory + @getnumber " +
                                         "WHERE devicenumber=@devicenumber";
                sqlstorage.Parameters.AddWithValue("@devicenumber", Devicenumber);
                // Getnumber is decimal here, and AddWithValue sends it as a decimal parameter.
                // Example: Getnumber 2 on stock 5 gives 7.
                sqlstorage.Parameters.AddWithValue("@getnumber", Getnumber);
                SqlTransaction tx;
                try
                {
                    if (sqlconn.State == ConnectionState.Closed)
                        sqlconn.Open();
                    tx = sqlconn.BeginTransaction();
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBGetDAO.cs DelGet", ex.Message);
                    trinfo.StrException = "删除预领异常。";
                    return trinfo;
                }
                // Declared outside the try but only read inside it. It stays 0 unless the delete
                // removed a row.
                int storageor = 0;
                try
                {

                    sqlgetdel.Transaction = tx;
                    sqlstorage.Transaction = tx;

                    int delgetdel = sqlgetdel.ExecuteNonQuery();
                    if (delgetdel > 0)
                    {
                        storageor = sqlstorage.ExecuteNonQuery();
                    }

                    if (delgetdel > 0 && storageor > 0)
                    {
                        trinfo.SuccessRows = 1;
                    }
                    // Committed whether or not the stock update matched, as in the other DelGet
                    // overload.
                    tx.Commit();
                }
                catch (Exception ex)
                {
                    tx.Rollback();
                    exlog.InsException("SBGetDAO.cs DelGet", ex.Message);
                    trinfo.StrException = "删除预领异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }
        /// <summary>
        /// Returns up to nRows rows for one geterid in the given devicestate, lowest ids first.
        /// </summary>
        public DataSetInfo SelectGetState(int nRows, string strDevicestate, string strGeterid)
        {
            dsinfo = new DataSetInfo();

            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))//连接数据
            {
                 SqlCommand sqlcmd = sqlconn.CreateCommand();
                // nRows is an int, so it is inserted as a number after TOP, because TOP accepts no
                // parameter without parentheses. nRows 0 returns no rows. A negative value makes
                // the statement invalid, so the catch reports it.
                sqlcmd.CommandText = "select TOP " + nRows + " * from sb_get where devicestate=@devicestate AND geterid=@geterid  Order by id ";
                sqlcmd.Parameters.AddWithValue("@devicestate", strDevicestate);
                sqlcmd.Parameters.AddWithValue("@geterid", strGeterid);
                 SqlDataAdapter sqlda = new SqlDataAdapter();
                DataSet sQLDataSet = new DataSet();
                sqlda.SelectCommand = sqlcmd;
                try
                {
                    sqlda.Fill(sQLDataSet);
                    dsinfo.Ds = sQLDataSet;
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBGetDAO.cs SelectGetState 3", ex.Message);
                    dsinfo.StrException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
    }
}
