/*
 * Keeps equipment lending records in the sb_lend table and the stock figure actualinventory in
 * sb_storage in step. Each write that changes the quantity on loan also applies the opposite
 * change to sb_storage, and both run in one SqlTransaction. Each query fills a DataSet into a
 * DataSetInfo, and each write returns a TransitInfo whose SuccessRows is 1 on success. Rows whose
 * lenderid is 'system' record custody at a storage location and are made by the ten-argument
 * InsLend with a batch number from Iouid. Conditions builds the WHERE text for
 * SelectLendConditionsBaoguan. Database errors are logged through exlog and reported in
 * StrException instead of being thrown.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace SB.DAL_SQL
{
    /// <summary>
    /// 科研管理系统数据层 —— 设备财产借用活动类。
    /// </summary>
    public class SBLendDAO
    {
        private readonly Mg mg = new Mg();
        /// <summary>
        /// Holds the result of the most recent write call. Every write method first replaces it
        /// with a new TransitInfo and then returns that same object, so the object a caller
        /// receives is also what this DAO holds until the next write call on the same instance.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Holds the result of the most recent query. Every query method first replaces it with a
        /// new DataSetInfo, fills in Ds or StrException, and returns it. It is instance state, so
        /// all calls on one instance share it.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Every catch block passes this logger a tag of the form "SBLendDAO.cs MethodName" and the
        /// exception message. Some tags carry a trailing number, such as "SelectLend 1" or
        /// "SelectLendStateDay 4", which tells overloads apart in the log.
        /// </summary>
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        /// <summary>
        /// Every database method calls DecryptLsString() on this object to get the connection
        /// string for a new SqlConnection. That connection lives only inside the method's using
        /// block, so no connection is kept between calls.
        /// </summary>
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();
        /// <summary>
        /// 存储数据库设备借入信息。
        /// </summary>
        /// <param name="strDevicenumber">设备编号</param>
        /// <param name="strCategories">设备类别</param>
        /// <param name="strDevicename">设备名称</param>
        /// <param name="strType">设备型号</param>
        /// <param name="strConfiguration">设备配置</param>
        /// <param name="strUnit">单位</param>
        /// <param name="Lendnumber">借用数量</param>
        /// <param name="strLenderid">借用者的工号</param>
        /// <param name="strLender">借用者</param>
        /// <param name="strLendnote">借用说明</param>
        /// <param name="dtPlansreturndate">预计返还日期。</param>
        /// <param name="strDevicestate">设备借用状态，是已借、首次预借，预计归还、预计归还但已超期的其中之一 。</param>
        /// <param name="strManager">操作人</param>
        /// <returns>返回TransitInfo类，是数据传输类。</returns>
        public TransitInfo InsLend(string strDevicenumber, string strCategories, string strDevicename, string strType, string strConfiguration, string strUnit, decimal Lendnumber, string strLenderid, string strLender, string strLendnote, string dtPlansreturndate, string strDevicestate, string strManager)
        {
            // Records a loan to a named borrower. It inserts one sb_lend row and subtracts the
            // same quantity from sb_storage.actualinventory. For example, with 10 in stock and
            // Lendnumber 3, the row stores lendnumber 3 and stock becomes 7. The caller chooses
            // the state, such as a first reservation or a confirmed loan.
            trinfo = new TransitInfo();
            using (System.Data.SqlClient.SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd1 = conn.CreateCommand();
                cmd1.CommandType = CommandType.Text;
                // Sets fifteen columns. locationid and iouid are not listed, so they take whatever
                // the table supplies. The ten-argument overload and UpLend(strIouid, strId,
                // strManager) are the methods that set iouid.
                cmd1.CommandText = "INSERT INTO sb_lend(devicenumber,categories,devicename,type,configuration,unit,lendnumber,lenderid,lender,lendnote,lenddate,plansreturndate,devicestate,returnnumber,manager) " +
                    "VALUES (@devicenumber,@categories,@devicename,@type,@configuration,@unit,@lendnumber,@lenderid,@lender,@lendnote,@lenddate,@plansreturndate,@devicestate,@returnnumber,@manager)";
                cmd1.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                cmd1.Parameters.AddWithValue("@categories", strCategories);
                cmd1.Parameters.AddWithValue("@devicename", strDevicename);
                cmd1.Parameters.AddWithValue("@type", strType);
                cmd1.Parameters.AddWithValue("@configuration", strConfiguration);
                cmd1.Parameters.AddWithValue("@unit", strUnit);
                cmd1.Parameters.AddWithValue("@lendnumber", Lendnumber);
                cmd1.Parameters.AddWithValue("@lenderid", strLenderid);
                cmd1.Parameters.AddWithValue("@lender", strLender);
                cmd1.Parameters.AddWithValue("@lendnote", strLendnote);
                // The start time comes from the application machine's clock at the moment of the
                // call, not from the caller. Re-running the call for the same loan therefore
                // stamps a new time.
                cmd1.Parameters.AddWithValue("@lenddate", DateTime.Now);
                // The planned return date is passed as a string, so SQL Server converts it to the
                // column's type when the command runs. A string it cannot convert makes
                // ExecuteNonQuery throw inside the try, and the whole transaction rolls back.
                cmd1.Parameters.AddWithValue("@plansreturndate", dtPlansreturndate);
                cmd1.Parameters.AddWithValue("@devicestate", strDevicestate);
                // A new loan starts with nothing returned. The queries compute surplus as
                // lendnumber - returnnumber, so a fresh row's surplus equals its full quantity.
                cmd1.Parameters.AddWithValue("@returnnumber", 0);
                cmd1.Parameters.AddWithValue("@manager", strManager);

                SqlCommand cmd2 = conn.CreateCommand();
                cmd2.CommandType = CommandType.Text;
                // The subtraction runs in SQL against the stored value at execution time, not
                // against a value read earlier by the application. Concurrent loans of the same
                // device each take their own quantity off the current figure.
                cmd2.CommandText = "UPDATE sb_storage SET actualinventory=actualinventory - @lendnumber WHERE devicenumber=@devicenumber";
                cmd2.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                cmd2.Parameters.AddWithValue("@lendnumber", Lendnumber);
                // BeginTransaction needs an open connection, so the connection is opened here.
                // This happens before the try, so a failure to open is thrown to the caller
                // instead of being logged and returned in StrException.
                if (conn.State == ConnectionState.Closed)
                {
                    conn.Open();
                }
                // Runs the INSERT and the stock UPDATE as one unit. The new lend row and the lower
                // stock are either both saved or both undone.
                SqlTransaction transaction = conn.BeginTransaction();
                try
                {
                    // ADO.NET requires every command on a connection with a pending local
                    // transaction to have its Transaction property set. Without these two
                    // assignments, ExecuteNonQuery would throw before touching the database.
                    cmd1.Transaction = transaction;
                    cmd2.Transaction = transaction;
                    int i1 = cmd1.ExecuteNonQuery();
                    int i2 = cmd2.ExecuteNonQuery();
                    // Success is reported only when both statements changed at least one row.
                    // Commit still runs when the UPDATE matched no sb_storage row, for instance
                    // for a device number missing from storage. In that case the lend row is saved
                    // and SuccessRows stays 0, so callers must check SuccessRows and not just
                    // StrException.
                    if (i1 > 0 && i2 > 0)
                    {
                        trinfo.SuccessRows = 1;
                    }
                    transaction.Commit();
                }
                catch (Exception exc)
                {
                    // Rolling back removes the inserted row if the stock update failed, and the
                    // reverse. The detailed message goes only to the exception log. The caller
                    // sees only the fixed Chinese text in StrException.
                    transaction.Rollback();
                    exlog.InsException("SBLendDAO.cs InsLend", exc.Message);
                    trinfo.StrException = "添加借用信息异常。";
                    return trinfo;
                }
            }
            // Reached after a commit. trinfo then carries SuccessRows 1, or 0 if a statement
            // matched nothing, and StrException is left unset.
            return trinfo;
        }
        /// <summary>
        /// 获取下一个批次号。
        /// "yyyy-MM-dd-(当日批次数+1)"
        /// </summary>
        /// <returns>返回下一个批次号，"yyyy-MM-dd-(当日批次数+1)"</returns>
        public string Iouid()
        {
            // Builds the next batch number for today as the date in yyyy-MM-dd form, a hyphen, and
            // one more than the number of distinct batch numbers already stored under that date
            // prefix. For example, if two distinct batches exist for today, the result is today's
            // date followed by "-3".
            string strIouid = DateTime.Now.ToString("yyyy-MM-dd");

            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // DISTINCT makes a batch that spans many sb_lend rows, one per device, count once.
                // Without it, the suffix would grow with the number of rows instead of the number
                // of batches.
                cmd.CommandText = "select distinct iouid from sb_lend where iouid like @iouid";
                // The trailing % makes this a prefix match on the date. A hyphen is not a LIKE
                // wildcard, so only values that begin with today's exact date string are counted.
                cmd.Parameters.AddWithValue("@iouid", strIouid + "%");
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    // The count is read at call time and nothing is reserved in the table. The
                    // number only becomes taken once rows are inserted with it. If Fill throws,
                    // this line is skipped and the method returns the bare date with no suffix.
                    strIouid = strIouid + "-" + (ds.Tables[0].Rows.Count + 1).ToString(mg.Cu());
                }
                catch (Exception exc)
                {
                    exlog.InsException("SBLendDAO.cs Iouid", exc.Message);
                    trinfo.StrException = "生成批次号异常。";
                }
            }
            return strIouid;
        }
        /// <summary>
        /// 存储数据库设备借入信息。
        /// </summary>
        /// <param name="strDevicenumber">设备编号</param>
        /// <param name="strCategories">设备类别</param>
        /// <param name="strDevicename">设备名称</param>
        /// <param name="strType">设备型号</param>
        /// <param name="strConfiguration">设备配置</param>
        /// <param name="strUnit">单位</param>
        /// <param name="Lendnumber">借用数量</param>
        /// <param name="strManager">操作人</param>
        /// <param name="strUserlocationid">用户存放地点</param>
        /// <param name="strIouid">批次号</param>
        /// <returns>返回TransitInfo类，是数据传输类。</returns>
        public TransitInfo InsLend(string strDevicenumber, string strCategories, string strDevicename, string strType, string strConfiguration, string strUnit, decimal Lendnumber, string strManager, string strUserlocationid, string strIouid)
        {
            // Records custody of stock at a user's location, not a loan to a person. It inserts a
            // row with lender 'system' under the given batch number and lowers
            // sb_storage.actualinventory by Lendnumber in the same transaction as the other
            // InsLend.
            trinfo = new TransitInfo();
            using (System.Data.SqlClient.SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd1 = conn.CreateCommand();
                cmd1.CommandType = CommandType.Text;
                cmd1.CommandText = "INSERT INTO sb_lend " +
                    "(devicenumber,categories,devicename,type,configuration,unit,lendnumber,lenderid,lender,lendnote,lenddate,plansreturndate,devicestate,returnnumber,manager,locationid,iouid) " +
                    "VALUES " +
                    "(@devicenumber,@categories,@devicename,@type,@configuration,@unit,@lendnumber,@lenderid,@lender,@lendnote,@lenddate,@plansreturndate,@devicestate,@returnnumber,@manager,@locationid,@iouid)";
                cmd1.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                cmd1.Parameters.AddWithValue("@categories", strCategories);
                cmd1.Parameters.AddWithValue("@devicename", strDevicename);
                cmd1.Parameters.AddWithValue("@type", strType);
                cmd1.Parameters.AddWithValue("@configuration", strConfiguration);
                cmd1.Parameters.AddWithValue("@unit", strUnit);
                cmd1.Parameters.AddWithValue("@lendnumber", Lendnumber);
                // The literal 'system' in lenderid and lender marks custody rows. Conditions
                // selects only these rows with lenderid='system'. SelectLendLoss,
                // SelectLendCategories, SelectLendDevice(string) and SelectLendStaff exclude them
                // with lenderid !='system'.
                cmd1.Parameters.AddWithValue("@lenderid", "system");
                cmd1.Parameters.AddWithValue("@lender", "system");
                cmd1.Parameters.AddWithValue("@lendnote", "");
                cmd1.Parameters.AddWithValue("@lenddate", DateTime.Now);
                // Custody has no planned return, so the date is fixed far in the future.
                // SelectLendStateDay and Rows compare plansreturndate with now plus nDays days, so
                // for any realistic nDays these rows never show up as due or overdue.
                cmd1.Parameters.AddWithValue("@plansreturndate", Convert.ToDateTime("9999-12-31", mg.Cu()));
                // Custody rows are stored directly as 已借, not as 预借. Both DelLend overloads delete
                // only 预借 rows, so these rows cannot be removed and restocked through them.
                cmd1.Parameters.AddWithValue("@devicestate", "已借");
                cmd1.Parameters.AddWithValue("@returnnumber", 0);
                cmd1.Parameters.AddWithValue("@manager", strManager);
                // locationid is the key that SelectLendLocal and SelectLendConditionsBaoguan join
                // to sb_locationuser to show the location name and the person in charge.
                cmd1.Parameters.AddWithValue("@locationid", strUserlocationid);
                cmd1.Parameters.AddWithValue("@iouid", strIouid);

                SqlCommand cmd2 = conn.CreateCommand();
                cmd2.CommandType = CommandType.Text;
                cmd2.CommandText = "UPDATE sb_storage SET actualinventory=actualinventory - @lendnumber WHERE devicenumber=@devicenumber";
                cmd2.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                cmd2.Parameters.AddWithValue("@lendnumber", Lendnumber);
                if (conn.State == ConnectionState.Closed)
                {
                    conn.Open();
                }
                SqlTransaction transaction = conn.BeginTransaction();
                // The transaction handling matches the first InsLend. The lend row and the stock
                // decrease commit or roll back together. SuccessRows is 1 only when both
                // statements hit a row, and a commit with an unmatched storage row leaves
                // SuccessRows at 0.
                try
                {
                    cmd1.Transaction = transaction;
                    cmd2.Transaction = transaction;
                    int i1 = cmd1.ExecuteNonQuery();
                    int i2 = cmd2.ExecuteNonQuery();
                    if (i1 > 0 && i2 > 0)
                    {
                        trinfo.SuccessRows = 1;
                    }
                    transaction.Commit();
                }
                catch (Exception exc)
                {
                    transaction.Rollback();
                    exlog.InsException("SBLendDAO.cs InsLend", exc.Message);
                    trinfo.StrException = "添加借用信息异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 更新数据库中的领用信息。
        /// </summary>
        /// <param name="strIouid">批次号</param>
        /// <param name="strId">记录ID</param>
        /// <param name="strManager">操作员</param>
        /// <returns>返回TransitInfo类，是数据传输类。</returns>
        public TransitInfo UpLend(string strIouid, string strId, string strManager)
        {
            // Turns one existing row into a confirmed loan under a batch number. It sets iouid,
            // sets the state to 已借, and restamps lenddate and manager. It does not touch stock,
            // because the insert already subtracted the quantity and DelLend adds it back only for
            // rows still in the 预借 state.
            trinfo = new TransitInfo();
            using (System.Data.SqlClient.SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // The row is chosen by id alone, whatever its current state. An id that matches
                // nothing gives 0 affected rows: no exception is raised and SuccessRows stays 0.
                cmd.CommandText = "UPDATE sb_lend SET iouid =@iouid,devicestate=@devicestate, lenddate=@lenddate,manager=@manager WHERE id=@id";
                cmd.Parameters.AddWithValue("@iouid", strIouid);
                cmd.Parameters.AddWithValue("@id", strId);
                cmd.Parameters.AddWithValue("@devicestate", "已借");
                cmd.Parameters.AddWithValue("@lenddate", DateTime.Now);
                cmd.Parameters.AddWithValue("@manager", strManager);
                try
                {
                    // The connection is opened inside the try here, unlike in the transactional
                    // methods. A failure to connect is therefore logged and returned in
                    // StrException instead of being thrown.
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    if (cmd.ExecuteNonQuery() > 0)
                    {
                        trinfo.SuccessRows = 1;
                    }
                }
                catch (Exception exc)
                {
                    exlog.InsException("SBLendDAO.cs UpLend", exc.Message);
                    trinfo.StrException = "更新借用状态异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 更新数据库设备借用信息。已被本人借用，继续借用。
        /// </summary>
        /// <param name="Id">设备ID</param>
        /// <param name="strDevicenumber">设备编号</param>
        /// <param name="Lendnumber">借用数量</param>
        /// <param name="strManager">操作人</param>
        /// <returns>返回TransitInfo类，是数据传输类。</returns>
        public TransitInfo UpLend(string Id, string strDevicenumber, decimal Lendnumber, string strManager)
        {
            // Adds more of the same device to the borrower's existing loan row and takes that
            // quantity out of stock in one transaction. For example, a row with lendnumber 2 and
            // an extra 3 becomes 5, and stock of 10 becomes 7.
            trinfo = new TransitInfo();
            using (System.Data.SqlClient.SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd1 = conn.CreateCommand();
                cmd1.CommandType = CommandType.Text;
                // lendnumber is increased in SQL, not overwritten. lenddate is restamped to now,
                // so after a top-up it shows the time of the latest addition, not of the first
                // loan.
                cmd1.CommandText = "UPDATE sb_lend SET lendnumber=lendnumber+@lendnumber,lenddate=@lenddate,manager=@manager WHERE id=@id ";
                cmd1.Parameters.AddWithValue("@id", Id);
                cmd1.Parameters.AddWithValue("@lendnumber", Lendnumber);
                cmd1.Parameters.AddWithValue("@lenddate", DateTime.Now);
                cmd1.Parameters.AddWithValue("@manager", strManager);


                SqlCommand cmd2 = conn.CreateCommand();
                cmd2.CommandType = CommandType.Text;
                cmd2.CommandText = "UPDATE sb_storage SET actualinventory=actualinventory - @lendnumber WHERE devicenumber=@devicenumber";
                cmd2.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                cmd2.Parameters.AddWithValue("@lendnumber", Lendnumber);
                if (conn.State == ConnectionState.Closed)
                {
                    conn.Open();
                }
                // Both updates share the transaction. SuccessRows is 1 only if the lend row and
                // the storage row were both found, and a commit still happens when only one of
                // them matched.
                SqlTransaction transaction = conn.BeginTransaction();
                try
                {
                    cmd1.Transaction = transaction;
                    cmd2.Transaction = transaction;
                    int i1 = cmd1.ExecuteNonQuery();
                    int i2 = cmd2.ExecuteNonQuery();
                    if(i1>0 && i2>0)
                    {
                        trinfo.SuccessRows = 1;
                    }
                    transaction.Commit();
                }
                catch (Exception exc)
                {
                    transaction.Rollback();
                    exlog.InsException("SBLendDAO.cs UpLend", exc.Message);
                    trinfo.StrException = "更新借用信息异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 更新数据库设备借用信息。已被其他人借用，需要更新借用说明和预计返还日期。
        /// </summary>
        /// <param name="Id">设备ID</param>
        /// <param name="strDevicenumber">设备编号</param>
        /// <param name="Lendnumber">借用数量</param>
        /// <param name="strLendnote">借用说明</param>
        /// <param name="dtPlansreturndate">预计返还日期</param>
        /// <param name="strManager">操作人</param>
        /// <returns>返回TransitInfo类，是数据传输类。</returns>
        public TransitInfo UpLend(string Id, string strDevicenumber, decimal Lendnumber, string strLendnote, DateTime dtPlansreturndate, string strManager)
        {
            // Handles the same top-up as the four-argument UpLend, and also overwrites the lend
            // note and the planned return date with the caller's values. The new quantity is added
            // to lendnumber and subtracted from stock in one transaction.
            trinfo = new TransitInfo();
            using (System.Data.SqlClient.SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd1 = conn.CreateCommand();
                cmd1.CommandType = CommandType.Text;
                // Only lendnumber accumulates. lendnote and plansreturndate are replaced outright,
                // so any earlier note or return date on this row is lost.
                cmd1.CommandText = "UPDATE sb_lend SET lendnumber=lendnumber+@lendnumber,lendnote =@lendnote, lenddate=@lenddate,plansreturndate=@plansreturndate,manager=@manager WHERE id=@id";
                cmd1.Parameters.AddWithValue("@id", Id);
                cmd1.Parameters.AddWithValue("@lendnumber", Lendnumber);
                cmd1.Parameters.AddWithValue("@lendnote", strLendnote);
                cmd1.Parameters.AddWithValue("@lenddate", DateTime.Now);
                // Here the return date is a DateTime and is sent as a date parameter, whereas the
                // first InsLend passes a string that SQL Server converts.
                cmd1.Parameters.AddWithValue("@plansreturndate", dtPlansreturndate);
                cmd1.Parameters.AddWithValue("@manager", strManager);

                SqlCommand cmd2 = conn.CreateCommand();
                cmd2.CommandType = CommandType.Text;
                cmd2.CommandText = "UPDATE sb_storage SET actualinventory=actualinventory - @lendnumber WHERE devicenumber=@devicenumber";
                cmd2.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                cmd2.Parameters.AddWithValue("@lendnumber", Lendnumber);
                if (conn.State == ConnectionState.Closed)
                {
                    conn.Open();
                }
                // The transaction makes the row update and the stock decrease one unit. A failure
                // in either undoes both before the error is logged.
                SqlTransaction transaction = conn.BeginTransaction();
                try
                {
                    cmd1.Transaction = transaction;
                    cmd2.Transaction = transaction;
                    int i1 = cmd1.ExecuteNonQuery();
                    int i2 = cmd2.ExecuteNonQuery();
                    if (i1 > 0 && i2 > 0)
                    {
                        trinfo.SuccessRows = 1;
                    }
                    transaction.Commit();
                }
                catch (Exception exc)
                {
                    transaction.Rollback();
                    exlog.InsException("SBLendDAO.cs UpLend", exc.Message);
                    trinfo.StrException = "更新借用信息异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 查询数据库设备借用信息，根据批次号查询。
        /// </summary>
        /// <param name="strIouid">批次号</param>
        /// <returns>DataSetInfo类，是数据传输类。</returns>
        public DataSetInfo SelectLend(string strIouid)
        {
            // Returns every row of one batch, selected by exact iouid. The LEFT JOINs add the
            // borrower's phone and mailbox columns from ls_staff and the category name from
            // sb_categories. A lend row with no match in either table is still returned, with
            // nulls in those columns.
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // CONVERT style 20 renders lenddate as "yyyy-mm-dd hh:mi:ss" text, and style 23
                // renders plansreturndate as "yyyy-mm-dd". Callers therefore receive strings in
                // those columns, not DateTime values.
                cmd.CommandText = "select sb_lend.[id],sb_lend.[iouid],sb_lend.[devicenumber],sb_lend.[devicename],sb_categories.[categories],sb_lend.[type],sb_lend.[configuration],sb_lend.[unit],sb_lend.[lendnumber],sb_lend.[lenderid],sb_lend.[lender],sb_lend.[lendnote],CONVERT(varchar(100), sb_lend.lenddate, 20) AS lenddate,CONVERT(varchar(100),sb_lend.plansreturndate, 23) AS plansreturndate, sb_lend.[devicestate],sb_lend.[returnnumber],sb_lend.[manager],ls_staff.电话,ls_staff.邮箱 from [sb_lend] left join ls_staff on sb_lend.lenderid = ls_staff.人员编号  LEFT JOIN sb_categories ON sb_lend.categories=sb_categories.number WHERE sb_lend.iouid = @iouid";
                cmd.Parameters.AddWithValue("@iouid", strIouid);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception exc)
                {
                    exlog.InsException("SBLendDAO.cs SelectLend 1", exc.Message);
                    dsinfo.StrException = "查询借用记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询数据库设备借入信息，按存放地点查询。
        /// </summary>
        /// <param name="strLocal">存放地点。</param>
        /// <param name="strDevicestate">设备借用的状态。</param>
        /// <returns>DataSetInfo类，是数据传输类。</returns>
        public DataSetInfo SelectLendLocal(string strLocal, string strDevicestate)
        {
            // Lists the custody rows of one storage location in a given state, ordered by id. The
            // Chinese column aliases give display headers, for example lendnumber appears as the
            // custody quantity column.
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // The join to sb_locationuser on locationid supplies the location name and the
                // responsible person's id and name. A row whose locationid has no entry there
                // keeps nulls in those three columns.
                cmd.CommandText = "select sb_lend.id,sb_lend.iouid as [凭证号],sb_lend.devicenumber as [设备编号],sb_lend.devicename as [设备名称],sb_categories.categories as [类别],sb_lend.type as [型号],sb_lend.configuration as [配置],sb_lend.unit as [单位],sb_lend.lendnumber as [保管数量],sb_lend.lendnote as [保管说明],CONVERT(varchar(100),sb_lend.lenddate,23) as [开始时间],sb_lend.manager as [操作人],sb_lend.locationid as [存放地点编号],sb_locationuser.location as [存放地点],sb_locationuser.managerid as [责任人编号],sb_locationuser.manager as [责任人] from [sb_lend] left join sb_locationuser on sb_lend.locationid = sb_locationuser.locationid  LEFT JOIN sb_categories ON sb_lend.categories=sb_categories.number where sb_lend.locationid=@locationid AND sb_lend.devicestate=@devicestate Order by sb_lend.id ";
                cmd.Parameters.AddWithValue("@locationid", strLocal);
                cmd.Parameters.AddWithValue("@devicestate", strDevicestate);

                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception exc)
                {
                    exlog.InsException("SBLendDAO.cs SelectLendLocal", exc.Message);
                    dsinfo.StrException = "查询借用记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 根据条件查询保管设备借用记录。
        /// </summary>
        /// <param name="strConditions">条件。</param>
        /// <returns>DataSetInfo类，是数据传输类。</returns>
        public DataSetInfo SelectLendConditionsBaoguan(string strConditions)
        {
            // Runs the custody listing with a WHERE clause supplied as raw text. strConditions is
            // placed verbatim after WHERE, so it must be valid SQL over the joined tables, with
            // sb_lend. prefixes, such as the string Conditions builds. An empty string leaves
            // nothing after WHERE, and the resulting SQL error is caught and logged.
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // The columns match SelectLendLocal, except that the start time uses style 20 and
                // so includes the time of day. Results are ordered by locationid, which groups the
                // custody rows of each location together.
                cmd.CommandText = "select sb_lend.id,sb_lend.iouid as [凭证号],sb_lend.devicenumber as [设备编号],sb_lend.devicename as [设备名称],sb_categories.categories as [类别],sb_lend.type as [型号],sb_lend.configuration as [配置],sb_lend.unit as [单位],sb_lend.lendnumber as [保管数量],sb_lend.lendnote as [保管说明],CONVERT(varchar(100),sb_lend.lenddate ,20) AS [开始时间],sb_lend.manager as [操作人],sb_lend.locationid as [存放地点编号],sb_locationuser.location as [存放地点],sb_locationuser.managerid as [责任人编号],sb_locationuser.manager as [责任人] from [sb_lend] left join sb_locationuser on sb_lend.locationid = sb_locationuser.locationid  LEFT JOIN sb_categories ON sb_lend.categories=sb_categories.number WHERE " + strConditions + " order by sb_lend.locationid ";
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception exc)
                {
                    exlog.InsException("SBLendDAO.cs SelectLendConditionsBaoguan 1", exc.Message);
                    dsinfo.StrException = "查询借用记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询数据库设备借出信息，按借用者查询。
        /// </summary>
        /// <param name="strLenderid">借用者。</param>
        /// <param name="strDevicestate">借用状态。</param>
        /// <returns>DataSetInfo类，是数据传输类。</returns>
        public DataSetInfo SelectLend(string strLenderid, string strDevicestate)
        {
            // Lists a borrower's rows in one state together with the device's current storage
            // record. surplus is lendnumber - returnnumber; for example, 5 lent and 2 returned
            // gives 3. sumactualinventory is actualinventory + lendnumber; for example, stock 7
            // and this row's 5 give 12, the stock as if this row's quantity were back.
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();

                // The \r\n and tab sequences in the text are whitespace to SQL Server. The join to
                // sb_storage is a LEFT JOIN, so a lend row whose device is absent from storage is
                // returned with null storage columns and a null sumactualinventory.
                cmd.CommandText = "select sb_lend.[id]\r\n                  ,sb_lend.[iouid]\r\n                  ,sb_lend.[devicenumber]\r\n                  ,sb_lend.[devicename]\r\n                  ,sb_categories.[categories]\r\n                  ,sb_lend.[type]\r\n                  ,sb_lend.[configuration]\r\n                  ,sb_lend.[unit]\r\n                  ,sb_lend.[lendnumber]\r\n                  ,sb_lend.[lenderid]\r\n                  ,sb_lend.[lender]\r\n                  ,sb_lend.[lendnote]\r\n\t              ,CONVERT(varchar(100),sb_lend.[lenddate],20) AS lenddate\r\n\t              ,CONVERT(varchar(100),sb_lend.[plansreturndate],23) AS plansreturndate\r\n                  ,sb_lend.[devicestate]\r\n                  ,sb_lend.[returnnumber]\r\n                  ,sb_lend.[manager],(sb_lend.lendnumber-sb_lend.returnnumber) as surplus,sb_storage.devicename,sb_storage.type,sb_storage.configuration,sb_storage.unit,(sb_storage.actualinventory +sb_lend.lendnumber) as sumactualinventory from [sb_lend] left join sb_storage on sb_lend.devicenumber = sb_storage.devicenumber  LEFT JOIN sb_categories ON sb_lend.categories=sb_categories.number where sb_lend.lenderid=@lenderid AND sb_lend.devicestate=@devicestate  Order by sb_lend.id ";
                cmd.Parameters.AddWithValue("@lenderid", strLenderid);
                cmd.Parameters.AddWithValue("@devicestate", strDevicestate);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception exc)
                {
                    exlog.InsException("SBLendDAO.cs SelectLend", exc.Message);
                    dsinfo.StrException = "查询借用记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询数据库设备送检借出信息，按借用者查询。
        /// </summary>
        /// <param name="strLenderid">借用者。</param>
        /// <param name="strDevicestate">借用状态。</param>
        /// <returns>DataSetInfo类，是数据传输类。</returns>
        public DataSetInfo SelectLendTesting(string strLenderid, string strDevicestate)
        {
            // Lists a borrower's inspection loans, meaning rows whose lendnote is exactly "送检借出"
            // and whose state equals strDevicestate. The note text acts as a type marker, so a row
            // with any other note, even one with extra spaces, is not matched. Both dates are
            // rendered date-only with style 23.
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select sb_lend.id,sb_lend.devicenumber,sb_lend.lendnumber,sb_lend.lendnote,CONVERT(varchar(100),sb_lend.[lenddate],23) AS lenddate,CONVERT(varchar(100),sb_lend.[plansreturndate],23) AS plansreturndate, sb_storage.devicename,sb_storage.type,sb_storage.configuration,sb_storage.unit,(sb_storage.actualinventory +sb_lend.lendnumber) as sumactualinventory from [sb_lend] left join sb_storage on sb_lend.devicenumber = sb_storage.devicenumber where sb_lend.lenderid=@lenderid AND sb_lend.devicestate=@devicestate AND sb_lend.lendnote=@lendnote Order by sb_lend.id ";
                cmd.Parameters.AddWithValue("@lenderid", strLenderid);
                cmd.Parameters.AddWithValue("@devicestate", strDevicestate);
                cmd.Parameters.AddWithValue("@lendnote", "送检借出");
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception exc)
                {
                    exlog.InsException("SBLendDAO.cs SelectLendTesting", exc.Message);
                    dsinfo.StrException = "查询借用记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询数据库设备借出信息，按设备编号查询。
        /// </summary>
        /// <param name="strDevicenumber">设备编号。</param>
        /// <returns>DataSetInfo类，是数据传输类。</returns>
        public DataSetInfo SelectLendDeviceNumber(string strDevicenumber)
        {
            // Lists every row for one device number whose state is anything except 已还, such as
            // reservations and confirmed loans, ordered by id. It returns all sb_lend columns
            // without joins.
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select  * from sb_lend where devicenumber=@devicenumber AND devicestate!=@devicestate  Order by id ";
                cmd.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                cmd.Parameters.AddWithValue("@devicestate", "已还");
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception exc)
                {
                    exlog.InsException("SBLendDAO.cs SelectLendDeviceNumber", exc.Message);
                    dsinfo.StrException = "查询借用记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询数据库设备借出信息，按设备编号和状态查询。
        /// </summary>
        /// <param name="strDevicenumber">设备编号。</param>
        /// <param name="strState">设备状态。</param>
        /// <returns>DataSetInfo类，是数据传输类。</returns>
        public DataSetInfo SelectLendDevice(string strDevicenumber, string strState)
        {
            // Lists one device's rows in an exact state and adds a surplus column of lendnumber -
            // returnnumber, the quantity still out on each row. For example, lendnumber 4 with
            // returnnumber 1 gives surplus 3.
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select  *,(lendnumber-returnnumber) as surplus from sb_lend where devicenumber=@devicenumber AND devicestate=@devicestate  Order by id ";
                cmd.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                cmd.Parameters.AddWithValue("@devicestate", strState);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception exc)
                {
                    exlog.InsException("SBLendDAO.cs SelectLendDevice", exc.Message);
                    dsinfo.StrException = "查询借用记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询数据库设备借出信息，按借用者查询。
        /// </summary>
        /// <param name="strStaffid">借用者。</param>
        /// <returns>DataSetInfo类，是数据传输类。</returns>
        public DataSetInfo SelectLendLender(string strStaffid)
        {
            // The single argument is compared with both lenderid and lender, so a caller may pass
            // either a staff id or a borrower name. Rows in the 已还 state are left out.
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select  * from sb_lend where (lenderid=@lenderid OR lender=@lender) AND devicestate!=@devicestate  Order by id ";
                cmd.Parameters.AddWithValue("@lenderid", strStaffid);
                cmd.Parameters.AddWithValue("@lender", strStaffid);
                cmd.Parameters.AddWithValue("@devicestate", "已还");
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception exc)
                {
                    exlog.InsException("SBLendDAO.cs SelectLendLender", exc.Message);
                    dsinfo.StrException = "查询借用记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询数据库设备借出信息，按借出状态查询。
        /// </summary>
        /// <param name="strDevicestate">借出状态</param>
        /// <returns>DataSetInfo类，是数据传输类。</returns>
        public DataSetInfo SelectLendState(string strDevicestate)
        {
            // Returns at most ten rows in the given state. The rows are ordered by ascending id,
            // so these are the lowest ids in that state. Dates are rendered as text with styles 20
            // and 23.
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();

                cmd.CommandText = "select TOP 10 sb_lend.[id]\r\n                  ,sb_lend.[iouid]\r\n                  ,sb_lend.[devicenumber]\r\n                  ,sb_lend.[devicename]\r\n                  ,sb_categories.[categories]\r\n                  ,sb_lend.[type]\r\n                  ,sb_lend.[configuration]\r\n                  ,sb_lend.[unit]\r\n                  ,sb_lend.[lendnumber]\r\n                  ,sb_lend.[lenderid]\r\n                  ,sb_lend.[lender]\r\n                  ,sb_lend.[lendnote]\r\n\t              ,CONVERT(varchar(100),lenddate,20) AS lenddate\r\n\t              ,CONVERT(varchar(100),plansreturndate,23) AS plansreturndate\r\n                  ,sb_lend.[devicestate]\r\n                  ,sb_lend.[returnnumber]\r\n                  ,sb_lend.[manager] from sb_lend  LEFT JOIN sb_categories ON sb_lend.categories=sb_categories.number where sb_lend.devicestate=@devicestate  Order by sb_lend.id ";

                cmd.Parameters.AddWithValue("@devicestate", strDevicestate);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception exc)
                {
                    exlog.InsException("SBLendDAO.cs SelectLendState", exc.Message);
                    dsinfo.StrException = "查询借用记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询数据库设备借出信息，按记录数，借用状态,借出人查询。
        /// </summary>
        /// <param name="nRows">记录数</param>
        /// <param name="strDevicestate">设备状态</param>
        /// <param name="strLenderid">借出人</param>
        /// <returns>DataSetInfo类，是数据传输类。</returns>
        public DataSetInfo SelectLendState(int nRows, string strDevicestate, string strLenderid)
        {
            // nRows is joined into the SQL as text. Being an int, it renders as digits with an
            // optional minus sign. TOP 0 returns an empty table, and a negative value makes
            // invalid SQL whose error is caught, logged and returned in StrException.
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select TOP " + nRows.ToString() + " * from sb_lend where devicestate=@devicestate AND lenderid=@lenderid  Order by id ";
                cmd.Parameters.AddWithValue("@devicestate", strDevicestate);
                cmd.Parameters.AddWithValue("@lenderid", strLenderid);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception exc)
                {
                    exlog.InsException("SBLendDAO.cs SelectLendState 3", exc.Message);
                    dsinfo.StrException = "查询借用记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询数据库设备借出信息，按状态和天数，要按借出按时间排列。
        /// </summary>
        /// <param name="strDevicestate">设备状态</param>
        /// <param name="nDays">设备借出天数</param>
        /// <returns>DataSetInfo类，是数据传输类。</returns>
        public DataSetInfo SelectLendStateDay(string strDevicestate, int nDays)
        {
            // Returns up to ten rows in the given state whose planned return date is before now
            // plus nDays days, ordered by id. With nDays 0 it finds rows already past their
            // planned date. With nDays 3 it also includes those due within the next 72 hours.
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();

                cmd.CommandText = "select TOP 10 sb_lend.[id]\r\n                  ,sb_lend.[iouid]\r\n                  ,sb_lend.[devicenumber]\r\n                  ,sb_lend.[devicename]\r\n                  ,sb_categories.[categories]\r\n                  ,sb_lend.[type]\r\n                  ,sb_lend.[configuration]\r\n                  ,sb_lend.[unit]\r\n                  ,sb_lend.[lendnumber]\r\n                  ,sb_lend.[lenderid]\r\n                  ,sb_lend.[lender]\r\n                  ,sb_lend.[lendnote]\r\n\t              ,CONVERT(varchar(100),lenddate,20) AS lenddate\r\n\t              ,CONVERT(varchar(100),plansreturndate,23) AS plansreturndate\r\n                  ,sb_lend.[devicestate]\r\n                  ,sb_lend.[returnnumber]\r\n                  ,sb_lend.[manager] from sb_lend  LEFT JOIN sb_categories ON sb_lend.categories=sb_categories.number where sb_lend.devicestate=@devicestate AND sb_lend.plansreturndate<@dt Order by sb_lend.id ";

                cmd.Parameters.AddWithValue("@devicestate", strDevicestate);
                // AddHours(nDays * 24) moves the cutoff by whole days from the current time of
                // day, not from midnight. A negative nDays moves the cutoff into the past.
                cmd.Parameters.AddWithValue("@dt", DateTime.Now.AddHours(nDays * 24));
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception exc)
                {
                    exlog.InsException("SBLendDAO.cs SelectLendStateDay", exc.Message);
                    dsinfo.StrException = "查询借用记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询记录总数。
        /// </summary>
        /// <param name="strDevicestate">设备的状态。</param>
        /// <param name="nDays">设备逾期返还的天数。</param>
        /// <param name="strLenderid">借入者。</param>
        /// <returns>记录总数。</returns>
        public int Rows(string strDevicestate, int nDays, string strLenderid)
        {
            // Counts the same rows that SelectLendStateDay(nRows, strDevicestate, nDays,
            // strLenderid) lists: given state, planned return before now plus nDays days, and one
            // borrower. A database error returns 0, the same value as no matches, and is only
            // visible in the exception log.
            int nRows = 0;
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select count(*) from sb_lend where devicestate=@devicestate AND plansreturndate<@dt AND lenderid = @lenderid ";
                cmd.Parameters.AddWithValue("@devicestate", strDevicestate);
                cmd.Parameters.AddWithValue("@dt", DateTime.Now.AddHours(nDays * 24));
                cmd.Parameters.AddWithValue("@lenderid", strLenderid);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // count(*) always yields one row, so the result is normally a number. The null
                    // check only guards the conversion, and a failed conversion is caught like any
                    // other error and returns 0.
                    object result = cmd.ExecuteScalar();
                    if (result != null)
                    {
                        nRows = Convert.ToInt32(result, mg.Cu());
                    }
                }
                catch (Exception exc)
                {
                    exlog.InsException("SBLendDAO.cs Rows", exc.Message);
                    return nRows;
                }
            }
            return nRows;
        }
        /// <summary>
        /// 查询数据库设备借出信息，按天数，要按借出按时间排列。
        /// </summary>
        /// <param name="nRows">记录数。</param>
        /// <param name="strDevicestate">设备的状态。</param>
        /// <param name="nDays">设备逾期返还的天数。</param>
        /// <param name="strLenderid">借入者。</param>
        /// <returns>DataSetInfo类，是数据传输类。</returns>
        public DataSetInfo SelectLendStateDay(int nRows, string strDevicestate, int nDays, string strLenderid)
        {
            // Lists, in id order, at most nRows of one borrower's rows in the given state whose
            // planned return is before now plus nDays days. This is the filter Rows counts. The
            // TOP value is joined in as integer text, as in SelectLendState(int, string, string).
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select TOP " + nRows.ToString() + " * from sb_lend where devicestate=@devicestate AND plansreturndate<@dt AND lenderid = @lenderid Order by id ";
                cmd.Parameters.AddWithValue("@devicestate", strDevicestate);
                cmd.Parameters.AddWithValue("@dt", DateTime.Now.AddHours(nDays * 24));
                cmd.Parameters.AddWithValue("@lenderid", strLenderid);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception exc)
                {
                    exlog.InsException("SBLendDAO.cs SelectLendStateDay 4", exc.Message);
                    dsinfo.StrException = "查询借用记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询预借记录，按时间排列。
        /// </summary>
        /// <param name="strDevicestate">设备的状态。</param>
        /// <param name="nDays">设备预借时间的天数。</param>
        /// <returns>DataSetInfo类，是数据传输类。</returns>
        public DataSetInfo SelectLendPreLend(string strDevicestate, int nDays)
        {
            // Finds rows in the given state whose lenddate is more than nDays days old. For
            // example, nDays 3 gives a cutoff 72 hours before now. The rows carry id, devicenumber
            // and lendnumber, which are the inputs of DelLend(string, decimal, string).
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select * from sb_lend where devicestate=@devicestate AND lenddate<@dt Order by id ";

                cmd.Parameters.AddWithValue("@devicestate", strDevicestate);
                // The minus sign puts the cutoff in the past, the opposite of the planned-return
                // queries. nDays 0 makes the cutoff now, which matches every row in the state that
                // was lent before this moment.
                cmd.Parameters.AddWithValue("@dt", DateTime.Now.AddHours(-nDays * 24));
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception exc)
                {
                    exlog.InsException("SBLendDAO.cs SelectLendPreLend 2", exc.Message);
                    dsinfo.StrException = "查询借用记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询数据库设备借出信息，按人员编号，设备编号，状态查询。
        /// </summary>
        /// <param name="strLenderid">借出人</param>
        /// <param name="strDevicenumber">设备编号</param>
        /// <param name="strDevicestate">借出状态</param>
        /// <returns>DataSetInfo类，是数据传输类。</returns>
        public DataSetInfo SelectLend(string strLenderid, string strDevicenumber, string strDevicestate)
        {
            // Returns every row matching borrower, device number and state exactly, ordered by id.
            // It is the full-row form of SelectLendId(string, string, string), for callers that
            // need more than the id.
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select * from [sb_lend] where  lenderid=@lenderid AND devicenumber = @devicenumber AND devicestate=@devicestate order by id ";
                cmd.Parameters.AddWithValue("@lenderid", strLenderid);
                cmd.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                cmd.Parameters.AddWithValue("@devicestate", strDevicestate);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception exc)
                {
                    exlog.InsException("SBLendDAO.cs SelectLend", exc.Message);
                    dsinfo.StrException = "查询借用记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询数据库设备借出的Id，按人员编号，设备编号，状态查询。
        /// </summary>
        /// <param name="strLenderid">借出人</param>
        /// <param name="strDevicenumber">设备编号</param>
        /// <param name="strDevicestate">借出状态</param>
        /// <returns>借用记录Id，未找到时为空字符串。</returns>
        public string SelectLendId(string strLenderid, string strDevicenumber, string strDevicestate)
        {
            // Looks up the id of one borrower's row for a device in a given state. It returns the
            // id as text, or an empty string when nothing matches or an error occurs, so the
            // caller cannot tell those two cases apart.
            string strId = string.Empty;
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select id from [sb_lend] where lenderid=@lenderid AND devicenumber = @devicenumber AND devicestate=@devicestate order by id ";
                cmd.Parameters.AddWithValue("@lenderid", strLenderid);
                cmd.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                cmd.Parameters.AddWithValue("@devicestate", strDevicestate);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // ExecuteScalar returns the first column of the first row. With ORDER BY id,
                    // that is the lowest matching id when several rows match. No row gives null,
                    // which leaves strId empty.
                    object result = cmd.ExecuteScalar();
                    if (result != null)
                    {
                        strId = result.ToString();
                    }
                    // Closes the connection early on the success path. The using block disposes it
                    // again either way, which also covers the catch path.
                    conn.Close();
                }
                catch (Exception exc)
                {
                    exlog.InsException("SBLendDAO.cs SelectLendId", exc.Message);
                    return strId;
                }
            }
            return strId;
        }
        /// <summary>
        /// 查询数据库设备送检借出信息，按人员编号，设备编号，状态查询。
        /// </summary>
        /// <param name="strLenderid">借出人</param>
        /// <param name="strDevicenumber">设备编号</param>
        /// <param name="strDevicestate">借出状态</param>
        /// <returns>DataSetInfo类，是数据传输类。</returns>
        public DataSetInfo SelectLendTesting(string strLenderid, string strDevicenumber, string strDevicestate)
        {
            // Returns a borrower's inspection-loan rows for one device in one state, again matched
            // on the exact note "送检借出". There is no ORDER BY here, so the row order is whatever
            // SQL Server produces.
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select * from [sb_lend] where lenderid=@lenderid AND devicenumber = @devicenumber AND devicestate=@devicestate AND lendnote=@lendnote";
                cmd.Parameters.AddWithValue("@lenderid", strLenderid);
                cmd.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                cmd.Parameters.AddWithValue("@devicestate", strDevicestate);
                cmd.Parameters.AddWithValue("@lendnote", "送检借出");
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception exc)
                {
                    exlog.InsException("SBLendDAO.cs SelectLendTesting", exc.Message);
                    dsinfo.StrException = "查询借用记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询数据库设备借出信息，按借用记录Id查询。
        /// </summary>
        /// <param name="strLendid">借用记录Id</param>
        /// <returns>DataSetInfo类，是数据传输类。</returns>
        public DataSetInfo SelectLendId(string strLendid)
        {
            // Returns the single sb_lend row with the given id, with all columns, or an empty
            // table when the id matches nothing. The id is passed as a string parameter and
            // compared with the id column by SQL Server.
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select * from [sb_lend] where id=@id ";
                cmd.Parameters.AddWithValue("@id", strLendid);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception exc)
                {
                    exlog.InsException("SBLendDAO.cs SelectLendId", exc.Message);
                    dsinfo.StrException = "查询借用记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 删除预借信息，还原设备库存实际数量。
        /// </summary>
        /// <param name="strDevicenumber">设备编号</param>
        /// <param name="nLendnumber">借用数量</param>
        /// <param name="strLenderid">借用者的工作证号</param>
        /// <returns>返回TransitInfo类，是数据传输类。</returns>
        public TransitInfo DelLend(string strDevicenumber, int nLendnumber, string strLenderid)
        {
            // Cancels a reservation. It deletes the borrower's 预借 rows for the device and, if any
            // were deleted, adds nLendnumber back to stock in one transaction. This undoes the
            // decrease the first InsLend made when the reservation was inserted.
            trinfo = new TransitInfo();
            using (System.Data.SqlClient.SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd1 = conn.CreateCommand();
                cmd1.CommandType = CommandType.Text;
                // The fixed state 预借 keeps confirmed loans and returned rows out of reach. Every
                // 预借 row for that borrower and device is deleted, while stock rises once by
                // nLendnumber, whatever number of rows the DELETE removed.
                cmd1.CommandText = "DELETE sb_lend WHERE devicenumber=@devicenumber AND lenderid = @lenderid AND devicestate =@devicestate ";
                cmd1.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                cmd1.Parameters.AddWithValue("@lenderid", strLenderid);
                cmd1.Parameters.AddWithValue("@devicestate", "预借");

                SqlCommand cmd2 = conn.CreateCommand();
                cmd2.CommandType = CommandType.Text;
                cmd2.CommandText = "UPDATE sb_storage SET actualinventory=actualinventory + @lendnumber WHERE devicenumber=@devicenumber";
                cmd2.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                cmd2.Parameters.AddWithValue("@lendnumber", nLendnumber);
                if (conn.State == ConnectionState.Closed)
                {
                    conn.Open();
                }
                SqlTransaction transaction = conn.BeginTransaction();
                try
                {
                    cmd1.Transaction = transaction;
                    cmd2.Transaction = transaction;
                    int i1 = cmd1.ExecuteNonQuery();
                    int i2 = 0;
                    // Stock is restored only when the DELETE removed something. Calling again
                    // after a successful cancel finds no 预借 row and so cannot add the quantity
                    // back a second time.
                    if (i1 > 0)
                    {
                        i2 = cmd2.ExecuteNonQuery();
                    }
                    if (i1 > 0 && i2 > 0)
                    {
                        trinfo.SuccessRows = 1;
                    }
                    // A commit with nothing deleted changes nothing and leaves SuccessRows 0,
                    // which tells the caller there was no reservation to cancel.
                    transaction.Commit();
                }
                catch (Exception exc)
                {
                    transaction.Rollback();
                    exlog.InsException("SBLendDAO.cs DelLend", exc.Message);
                    trinfo.StrException = "删除预借异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 删除预借信息，还原设备库存实际数量。
        /// </summary>
        /// <param name="Devicenumber">设备编号</param>
        /// <param name="Lendnumber">借用数量</param>
        /// <param name="LendId">借用记录ID</param>
        /// <returns>返回TransitInfo类，是数据传输类。</returns>
        public TransitInfo DelLend(string Devicenumber, decimal Lendnumber, string LendId)
        {
            // Cancels one reservation row by its id. It adds Lendnumber back to the device's stock
            // only if that row existed and was still 预借. A row in any other state is neither
            // deleted nor restocked.
            trinfo = new TransitInfo();
            using (System.Data.SqlClient.SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd1 = conn.CreateCommand();
                cmd1.CommandType = CommandType.Text;
                cmd1.CommandText = "DELETE sb_lend WHERE id=@id AND devicestate =@devicestate ";
                cmd1.Parameters.AddWithValue("@id", LendId);
                cmd1.Parameters.AddWithValue("@devicestate", "预借");

                SqlCommand cmd2 = conn.CreateCommand();
                cmd2.CommandType = CommandType.Text;
                cmd2.CommandText = "UPDATE sb_storage SET actualinventory=actualinventory + @lendnumber WHERE devicenumber=@devicenumber";
                cmd2.Parameters.AddWithValue("@devicenumber", Devicenumber);
                cmd2.Parameters.AddWithValue("@lendnumber", Lendnumber);
                if (conn.State == ConnectionState.Closed)
                {
                    conn.Open();
                }
                SqlTransaction transaction = conn.BeginTransaction();
                int i2 = 0;
                try
                {
                    cmd1.Transaction = transaction;
                    cmd2.Transaction = transaction;
                    int i1 = cmd1.ExecuteNonQuery();
                    // As in the other overload, the stock update is skipped when the DELETE
                    // removed nothing, so repeating the call or passing the id of a confirmed loan
                    // leaves stock unchanged.
                    if (i1 > 0)
                    {
                        i2 = cmd2.ExecuteNonQuery();
                    }
                    if (i1 > 0 && i2 > 0)
                    {
                        trinfo.SuccessRows = 1;
                    }
                    transaction.Commit();
                }
                catch (Exception exc)
                {
                    transaction.Rollback();
                    exlog.InsException("SBLendDAO.cs DelLend", exc.Message);
                    trinfo.StrException = "删除预借异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 查询数据库中相关的所有记录信息。已借，以及一年内已还。
        /// </summary>
        /// <param name="strStaffid">员工工号。</param>
        /// <returns>DataSetInfo类，是数据传输类。</returns>
        public DataSetInfo SelectLendStaffidA(string strStaffid)
        {
            // Lists a staff member's current loans, plus returned rows whose lenddate falls in the
            // last year, newest id first. The one-year window is measured on lenddate, not on a
            // return date.
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // The parentheses keep the lenddate test on the 已还 branch only, so current loans
                // are returned however old they are.
                cmd.CommandText = "select * from [sb_lend] WHERE lenderid=@lenderid AND (devicestate='已借' OR ( devicestate='已还' AND lenddate>@date1)) order by id desc";
                cmd.Parameters.AddWithValue("@lenderid", strStaffid);
                cmd.Parameters.AddWithValue("@date1", DateTime.Now.AddYears(-1));

                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception exc)
                {
                    exlog.InsException("SBLendDAO.cs SelectLendStaffidA", exc.Message);
                    dsinfo.StrException = "查询借用记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询数据库中相关的记录信息。已借与可以归还。
        /// </summary>
        /// <param name="strStaffid">员工工号。</param>
        /// <returns>DataSetInfo类，是数据传输类。</returns>
        public DataSetInfo SelectLendStaffidL(string strStaffid)
        {
            // Lists only the staff member's rows in the 已借 state, newest id first, with no date
            // limit. These are the rows that can still be returned.
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select * from [sb_lend] WHERE lenderid=@lenderid AND devicestate='已借' order by id desc";
                cmd.Parameters.AddWithValue("@lenderid", strStaffid);

                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception exc)
                {
                    exlog.InsException("SBLendDAO.cs SelectLendStaffidL", exc.Message);
                    dsinfo.StrException = "查询借用记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询数据库中相关的记录信息。一年内已还。
        /// </summary>
        /// <param name="strStaffid">员工工号。</param>
        /// <returns>DataSetInfo类，是数据传输类。</returns>
        public DataSetInfo SelectLendStaffidR(string strStaffid)
        {
            // Lists the staff member's 已还 rows whose lenddate is within one year before now,
            // newest id first. It is the second half of SelectLendStaffidA's filter on its own.
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select * from [sb_lend] WHERE lenderid=@lenderid  AND devicestate='已还' AND lenddate>@date1 order by id desc";
                cmd.Parameters.AddWithValue("@lenderid", strStaffid);
                cmd.Parameters.AddWithValue("@date1", DateTime.Now.AddYears(-1));

                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception exc)
                {
                    exlog.InsException("SBLendDAO.cs SelectLendStaffidR", exc.Message);
                    dsinfo.StrException = "查询借用记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询数据库设备借出信息，即领取查询和归还查询。
        /// </summary>
        /// <param name="strStaffid">借出人人工号</param>
        /// <param name="dtStar">借出时间</param>
        /// <param name="dtEnd">借出时间</param>
        /// <returns>DataSetInfo类，是数据传输类。</returns>
        public DataSetInfo SelectLendStaffId(string strStaffid, DateTime dtStar, DateTime dtEnd)
        {
            // Lists a staff member's 已借 and 已还 rows whose lenddate lies from dtStar up to the end
            // of dtEnd's day, newest id first. Rows in other states, such as reservations, are
            // excluded.
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select * from [sb_lend] WHERE lenderid=@lenderid AND lenddate>=@dtStar AND lenddate<@dtEnd AND (devicestate='已借' OR devicestate='已还') order by id desc";

                cmd.Parameters.AddWithValue("@lenderid", strStaffid);
                cmd.Parameters.AddWithValue("@dtStar", dtStar);
                // The upper bound is dtEnd plus one day, compared with <. If dtStar and dtEnd are
                // both midnight of the same day, the query covers that whole day, including times
                // after 23:59:59.
                cmd.Parameters.AddWithValue("@dtEnd", dtEnd.AddDays(1));

                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception exc)
                {
                    exlog.InsException("SBLendDAO.cs SelectLendStaffId", exc.Message);
                    dsinfo.StrException = "查询借用记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询数据库设备借入信息，按设备编号或设备名称。同一个人借的。
        /// </summary>
        /// <param name="strDevice">设备编号或设备名称。</param>
        /// <param name="strStaffnumber">员工工号。</param>
        /// <returns>DataSetInfo类，是数据传输类。</returns>
        public DataSetInfo SelectLendLoss(string strDevice, string strStaffnumber)
        {
            // Builds the filter for a borrower's current loans, excluding custody rows. The device
            // clause is added only when strDevice has visible text, so a blank search lists all of
            // that borrower's 已借 rows.
            StringBuilder sb = new StringBuilder();
            sb.Append("sb_lend.lenderid !='system' AND sb_lend.devicestate='已借' AND sb_lend.lenderid=@lenderid ");
            if (!string.IsNullOrWhiteSpace(strDevice))
            {
                // Matches either the exact device number or any name containing the text. % and _
                // typed into strDevice act as LIKE wildcards in the name test.
                sb.Append("AND ( sb_lend.devicenumber=@devicenumber OR sb_lend.devicename LIKE @devicename ) ");
            }
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // The LEFT JOIN to sb_loss, limited to applicantkinds '借用报损', adds lossnumber. It
                // is null for a loan with no loss record, and a loan with several matching loss
                // records appears once per record.
                cmd.CommandText = "select  sb_lend.id,sb_lend.devicenumber,sb_categories.categories,sb_lend.devicename,sb_lend.type,sb_lend.unit,sb_lend.lendnumber,sb_lend.returnnumber,sb_lend.lenderid,sb_lend.lender,sb_lend.lenddate,sb_lend.iouid,sb_loss.lossnumber from [sb_lend] left join sb_loss on sb_lend.id = sb_loss.originaldataid and sb_loss.applicantkinds = '借用报损'  LEFT JOIN sb_categories ON sb_lend.categories=sb_categories.number WHERE " + sb.ToString() + " order by sb_lend.id desc";
                // The ?? operators turn a null argument into an empty string before it is bound as
                // a parameter value.
                cmd.Parameters.AddWithValue("@lenderid", strStaffnumber ?? string.Empty);
                cmd.Parameters.AddWithValue("@devicenumber", strDevice ?? string.Empty);
                // String concatenation treats null as empty, so a null strDevice gives "%%". That
                // pattern is only used when the device clause was added, which requires non-blank
                // text.
                cmd.Parameters.AddWithValue("@devicename", "%" + strDevice + "%");
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception exc)
                {
                    exlog.InsException("SBLendDAO.cs SelectLendLoss", exc.Message);
                    dsinfo.StrException = "查询借用记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 创建条件实体
        /// </summary>
        /// <param name="strLocal">存放地点。</param>
        /// <param name="strCategories">设备类别。</param>
        /// <param name="strDevicenumber">设备编号。</param>
        /// <param name="strDevicename">设备名称。</param>
        /// <param name="strState">设备状态。</param>
        /// <returns>返回查询条件字符串。</returns>
        public string Conditions(string strLocal, string strCategories, string strDevicenumber, string strDevicename, string strState)
        {
            // Builds the WHERE text for SelectLendConditionsBaoguan. It always restricts to
            // custody rows with lenderid='system' and adds one AND clause per supplied filter. For
            // example, state 已借 with every other filter at "所有" or blank gives
            // "sb_lend.lenderid='system' AND sb_lend.devicestate='已借'".
            StringBuilder sb = new StringBuilder();
            sb.Append("sb_lend.lenderid='system' ");
            // "所有" means no filter for state, location and category. The comparison is exact and
            // ordinal, and a null argument is not "所有", so null adds a clause comparing with an
            // empty literal.
            if (strState != "所有")
            {
                // Values are written into the SQL as quoted literals, not parameters, because the
                // result is plain text passed to SelectLendConditionsBaoguan. EscapeSql doubles
                // each single quote so the value stays inside its literal.
                sb.Append("AND sb_lend.devicestate='" + EscapeSql(strState) + "' ");
            }
            if (strLocal != "所有")
            {
                sb.Append("AND sb_lend.locationid='" + EscapeSql(strLocal) + "' ");
            }
            if (strCategories != "所有")
            {
                sb.Append("AND sb_lend.categories='" + EscapeSql(strCategories) + "' ");
            }

            // Device number and name use blank-or-whitespace to mean no filter, unlike the "所有"
            // sentinel above. The name becomes a contains match wrapped in % on both sides.
            if (!string.IsNullOrWhiteSpace(strDevicenumber))
            {
                sb.Append("AND sb_lend.devicenumber='" + EscapeSql(strDevicenumber) + "' ");
            }
            if (!string.IsNullOrWhiteSpace(strDevicename))
            {
                sb.Append("AND sb_lend.devicename LIKE '%" + EscapeSql(strDevicename) + "%' ");
            }
            // Each clause ends with a space so the next AND stays separated. Trim removes the last
            // trailing space before the text is returned.
            return sb.ToString().Trim();
        }
        /// <summary>
        /// 转义字符串中的单引号，用于拼接SQL字面量。
        /// </summary>
        /// <param name="strValue">原始值。</param>
        /// <returns>转义后的值。</returns>
        private static string EscapeSql(string strValue)
        {
            // Replaces every ' with '' so that, for example, a'b becomes a''b, which SQL Server
            // reads back as a'b inside a quoted literal. Null is passed through, and concatenation
            // then renders it as an empty literal.
            return strValue == null ? null : strValue.Replace("'", "''");
        }
        /// <summary>
        /// 查询数据库设备送检借出信息，按状态查询。
        /// </summary>
        /// <returns>DataSetInfo类，是数据传输类。</returns>
        public DataSetInfo SelectLendTesting()
        {
            // Lists every inspection-loan row, with note exactly "送检借出", that is not yet returned,
            // across all borrowers, in id order. On error it reports a message specific to
            // inspection records.
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select * from [sb_lend] where devicestate!='已还' AND lendnote='送检借出' order by id ";
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception exc)
                {
                    exlog.InsException("SBLendDAO.cs SelectLendTesting", exc.Message);
                    dsinfo.StrException = "查询送检设备记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询数据库设备借出信息，按设备类别和借出时间查询。
        /// </summary>
        /// <param name="Categories">设备类别编号。</param>
        /// <param name="dtStar">借出时间</param>
        /// <param name="dtEnd">借出时间</param>
        /// <returns>DataSetInfo类，是数据传输类。</returns>
        public DataSetInfo SelectLendCategories(string Categories, DateTime dtStar, DateTime dtEnd)
        {
            // Lists non-custody rows lent from dtStar through the end of dtEnd's day, newest id
            // first, optionally limited to one category number. Phone and mailbox come from
            // ls_staff and the category name from sb_categories through LEFT JOINs.
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                string strCategories = "";
                // The ordinal comparison with "所有" decides whether the category clause is
                // appended. With "所有" the @categories parameter is still bound, but the SQL text
                // never refers to it.
                if (!string.Equals(Categories, "所有", StringComparison.Ordinal))
                {
                    strCategories = "AND sb_lend.categories=@categories";
                }
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select sb_lend.[id],sb_lend.[iouid],sb_lend.[devicenumber],sb_lend.[devicename],sb_categories.[categories],sb_lend.[type],sb_lend.[configuration],sb_lend.[unit],sb_lend.[lendnumber],sb_lend.[lenderid],sb_lend.[lender],sb_lend.[lendnote],CONVERT(varchar(100), sb_lend.lenddate, 20) AS lenddate,CONVERT(varchar(100), sb_lend.plansreturndate, 23) AS plansreturndate, sb_lend.[devicestate],sb_lend.[returnnumber],sb_lend.[manager],ls_staff.电话,ls_staff.邮箱 from [sb_lend] left join ls_staff on sb_lend.lenderid = ls_staff.人员编号  LEFT JOIN sb_categories ON sb_lend.categories=sb_categories.number WHERE sb_lend.lenderid !='system' AND sb_lend.lenddate>= @dtStar AND sb_lend.lenddate<= @dtEnd " + strCategories + " order by sb_lend.id desc";

                cmd.Parameters.AddWithValue("@categories", Categories);
                cmd.Parameters.AddWithValue("@dtStar", dtStar);
                // The upper bound is the last whole second of dtEnd's day, compared with <=. For
                // example, a dtEnd at midnight becomes 23:59:59 of that day, while dtStar is used
                // as given.
                cmd.Parameters.AddWithValue("@dtEnd", dtEnd.AddDays(1).AddSeconds(-1));

                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception exc)
                {
                    exlog.InsException("SBLendDAO.cs SelectLendCategories", exc.Message);
                    dsinfo.StrException = "按条件查询记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询数据库设备借出信息，按设备编号或名称查询。
        /// </summary>
        /// <param name="Device">设备编号或名称。</param>
        /// <returns>DataSetInfo类，是数据传输类。</returns>
        public DataSetInfo SelectLendDevice(string Device)
        {
            // Searches non-custody rows, of any state, by exact device number or by a device name
            // containing the text, newest id first, adding borrower contact and category name. %
            // and _ in Device act as wildcards in the name match.
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select sb_lend.[id],sb_lend.[iouid],sb_lend.[devicenumber],sb_lend.[devicename],sb_categories.[categories],sb_lend.[type],sb_lend.[configuration],sb_lend.[unit],sb_lend.[lendnumber],sb_lend.[lenderid],sb_lend.[lender],sb_lend.[lendnote],CONVERT(varchar(100), sb_lend.lenddate, 20) AS lenddate,CONVERT(varchar(100),sb_lend.plansreturndate, 23) AS plansreturndate, sb_lend.[devicestate],sb_lend.[returnnumber],sb_lend.[manager],ls_staff.电话,ls_staff.邮箱 from [sb_lend] left join ls_staff on sb_lend.lenderid = ls_staff.人员编号  LEFT JOIN sb_categories ON sb_lend.categories=sb_categories.number WHERE sb_lend.lenderid !='system' AND (sb_lend.devicenumber=@devicenumber OR sb_lend.devicename LIKE @devicename) order by sb_lend.id desc";
                cmd.Parameters.AddWithValue("@devicenumber", Device);
                cmd.Parameters.AddWithValue("@devicename", "%" + Device + "%");
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception exc)
                {
                    exlog.InsException("SBLendDAO.cs SelectLendDevice", exc.Message);
                    dsinfo.StrException = "按条件查询记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询数据库领用信息，按时间与领用人查询。
        /// </summary>
        /// <param name="Staff">领用人员工号。</param>
        /// <param name="dtStar">领用时间</param>
        /// <param name="dtEnd">领用时间</param>
        /// <returns>DataSetInfo类，是数据传输类。</returns>
        public DataSetInfo SelectLendStaff(string Staff, DateTime dtStar, DateTime dtEnd)
        {
            // Searches non-custody rows lent between dtStar and the last second of dtEnd's day
            // that belong to a staff member given either as an exact lenderid or as part of the
            // lender name. The same Staff text feeds both tests, so a name fragment can also match
            // several borrowers.
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select sb_lend.[id],sb_lend.[iouid],sb_lend.[devicenumber],sb_lend.[devicename],sb_categories.[categories],sb_lend.[type],sb_lend.[configuration],sb_lend.[unit],sb_lend.[lendnumber],sb_lend.[lenderid],sb_lend.[lender],sb_lend.[lendnote],CONVERT(varchar(100), sb_lend.lenddate, 20) AS lenddate,CONVERT(varchar(100), sb_lend.plansreturndate, 23) AS plansreturndate,sb_lend.[devicestate],sb_lend.[returnnumber],sb_lend.[manager],ls_staff.电话,ls_staff.邮箱 from [sb_lend] left join ls_staff on sb_lend.lenderid = ls_staff.人员编号  LEFT JOIN sb_categories ON sb_lend.categories=sb_categories.number WHERE sb_lend.lenderid !='system' AND sb_lend.lenddate>= @dtStar AND sb_lend.lenddate<= @dtEnd AND (sb_lend.lenderid=@staffid OR sb_lend.lender LIKE @staff) order by sb_lend.id desc";
                cmd.Parameters.AddWithValue("@staffid", Staff);
                // The name test is a contains match, so a short fragment can match many people.
                // LIKE wildcards typed into Staff are honoured.
                cmd.Parameters.AddWithValue("@staff", "%" + Staff + "%");
                cmd.Parameters.AddWithValue("@dtStar", dtStar);
                cmd.Parameters.AddWithValue("@dtEnd", dtEnd.AddDays(1).AddSeconds(-1));

                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception exc)
                {
                    exlog.InsException("SBLendDAO.cs SelectLendStaff", exc.Message);
                    dsinfo.StrException = "按条件查询领用记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
    }
}
