/*
 * Records the claiming of devices from stock in the sb_get table, keeping the actualinventory
 * column of sb_storage in step, and reads those records back as DataSets. The write methods
 * (insGet, the upGet overloads, delGet) pair a change to sb_get with an opposite change to
 * sb_storage, and most run both statements in one SqlTransaction so the claim and the stock level
 * move together. The read methods fill a DataSet through a SqlDataAdapter. The paged and unpaged
 * select_Get_Conditions overloads take a WHERE predicate that strConditions assembles from search
 * fields. Results go out through two instance fields that every call overwrites and hands back as
 * the same object.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace SB.DAL_SQL
{
    /// <summary>
    /// Each public method opens its own connection from the "lsstring" connection string and
    /// disposes it before returning, so no connection is held between calls; only the trinfo and
    /// dsinfo result holders persist across calls on one instance.
    /// </summary>
    public  class sb_getDAO
    {
        /// <summary>
        /// Result holder for write methods: rowsnum is 1 on success and -1 otherwise, nException is
        /// 1 after a caught exception and -1 otherwise. The same object is returned by every write
        /// call, so a caller keeping an earlier result sees it change on the next call.
        /// </summary>
        private transitinfo trinfo = new transitinfo();
        /// <summary>
        /// Result holder for read methods, also returned as one shared object; ds is replaced on
        /// each successful fill and nException is set to 1 on failure, and neither is reset at the
        /// start of a read.
        /// </summary>
        private datasetinfo dsinfo = new datasetinfo();

        /// <summary>
        /// Receives a location tag and the exception message whenever a method here catches an
        /// exception, so the tag string in each catch block identifies which method failed.
        /// </summary>
        private ls_exception exlog = new ls_exception();
        private ls_publicclass publicclassDAO = new ls_publicclass();
        private sb_storageDAO storageDAO = new sb_storageDAO();
        private sb_systemDAO systemDAO = new sb_systemDAO();

        /// <summary>
        /// 单条记录添加（计算机设备）
        /// </summary>
        public transitinfo insGet(string strDevicenumber, string strCategories,
        string strDevicename, string strType, string strConfiguration,
        string strUnit,int nGetnumber,string strGeterid, string strGeter,
        string strGetnote, string strDevicestate, string strManager)
        {
            // Both flags start at their failure values so that any path that does not reach a
            // success branch reports -1 rows.
            trinfo.rowsnum = -1;
            trinfo.nException = -1;
            using (SqlConnection cn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand cmd = cn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // The claimed quantity is stored as given; the stock reduction for the same
                // quantity happens in the second command below, not in this INSERT.
                cmd.CommandText = @"INSERT INTO sb_get(devicenumber,categories,devicename,type,configuration,unit,getnumber,geterid,geter,getnote,getdate,devicestate,manager) VALUES (@devicenumber,@categories,@devicename,@type,@configuration,@unit,@getnumber,@geterid,@geter,@getnote,@getdate,@devicestate,@manager)";
                cmd.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                cmd.Parameters.AddWithValue("@categories", strCategories);
                cmd.Parameters.AddWithValue("@devicename", strDevicename);
                cmd.Parameters.AddWithValue("@type", strType);
                cmd.Parameters.AddWithValue("@configuration", strConfiguration);
                cmd.Parameters.AddWithValue("@unit", strUnit);
                cmd.Parameters.AddWithValue("@getnumber", nGetnumber);
                cmd.Parameters.AddWithValue("@geterid", strGeterid);
                cmd.Parameters.AddWithValue("@geter", strGeter);
                cmd.Parameters.AddWithValue("@getnote", strGetnote);
                // The claim time is taken from the application machine's clock at the moment the
                // parameters are built, not from the database server.
                cmd.Parameters.AddWithValue("@getdate", DateTime.Now);
                cmd.Parameters.AddWithValue("@devicestate", strDevicestate);
                cmd.Parameters.AddWithValue("@manager", strManager);

                SqlCommand cmd1 = cn.CreateCommand();
                cmd1.CommandType = CommandType.Text;
                // Subtracts the claimed quantity from stock for the matching device: with
                // actualinventory 10 and nGetnumber 3 the row ends at 7. If no sb_storage row has
                // this devicenumber, no row changes and the whole claim is undone below.
                cmd1.CommandText = @"UPDATE sb_storage SET actualinventory=actualinventory - @getnumber WHERE devicenumber=@devicenumber";
                cmd1.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                cmd1.Parameters.AddWithValue("@getnumber", nGetnumber);

                if (cn.State == ConnectionState.Closed)
                {
                    cn.Open();
                }
                // The INSERT and the stock UPDATE share this transaction, so either both take
                // effect or neither does.
                SqlTransaction tr = cn.BeginTransaction();
                try
                {
                    cmd.Transaction = tr;
                    cmd1.Transaction = tr;
                    int r = cmd.ExecuteNonQuery();
                    int r1 = cmd1.ExecuteNonQuery();

                    // Commits only when the INSERT added a row and the UPDATE found a stock row;
                    // rowsnum becomes 1 only on this path.
                    if (r > 0 && r1 > 0)
                    {
                        trinfo.rowsnum = 1;
                        tr.Commit();
                    }
                    else
                    {
                        // A device missing from sb_storage leads here, removing the inserted
                        // sb_get row as well, and the method returns rowsnum -1 with nException
                        // -1.
                        tr.Rollback();
                    }
                }
                catch (Exception ex)
                {
                    // Any database error rolls back both statements and sets nException to 1,
                    // while rowsnum keeps its starting value of -1.
                    tr.Rollback();
                    exlog.insexception("sb_getDAO.cs insGet", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 更新领用单号（计算机设备）
        /// </summary>
        public transitinfo upGet(string strIouid, int nId,string strManager)
        {
            // Assigns a voucher number to one existing sb_get row by id; unlike the other write
            // methods it touches only sb_get and runs a single statement without a transaction.
            trinfo.rowsnum = -1;
            trinfo.nException = -1;
            using (SqlConnection cn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand cmd = cn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = @"UPDATE sb_get SET iouid =@iouid,devicestate=@devicestate, getdate=@getdate,manager=@manager WHERE id=@id";
                cmd.Parameters.AddWithValue("@iouid", strIouid);
                cmd.Parameters.AddWithValue("@id", nId);
                // The state written is always the fixed value "已领", whatever state the row had
                // before, and getdate is moved to the current time.
                cmd.Parameters.AddWithValue("@devicestate", "已领");
                cmd.Parameters.AddWithValue("@getdate", DateTime.Now);
                cmd.Parameters.AddWithValue("@manager", strManager);
                try
                {
                    if (cn.State == ConnectionState.Closed)
                    {
                        cn.Open();
                    }
                    // rowsnum becomes 1 when the id matched a row; an id that matches nothing
                    // leaves it at -1 with nException still -1.
                    int r = cmd.ExecuteNonQuery();
                    if (r > 0)
                    {
                        trinfo.rowsnum = 1;
                    }
                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_getDAO.cs upGet 3", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 领取计算机设备预领
        /// </summary>
        public transitinfo upGet(int nId,string strDevicenumber, int nGetnumber, string strManager)
        {
            // Adds more quantity to an existing claim row and takes the same amount from stock,
            // both inside one transaction.
            trinfo.rowsnum = -1;
            trinfo.nException = -1;
            using (SqlConnection cn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand cmd = cn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // The quantity is added to the stored value rather than replacing it: a row
                // holding getnumber 2 with nGetnumber 3 ends at 5, and the stock update below
                // drops actualinventory by 3.
                cmd.CommandText = @"UPDATE sb_get SET getnumber=getnumber+@getnumber,getdate=@getdate,manager=@manager WHERE id=@id ";
                cmd.Parameters.AddWithValue("@id", nId);             
                cmd.Parameters.AddWithValue("@getnumber",nGetnumber);
                cmd.Parameters.AddWithValue("@getdate", DateTime.Now);
                cmd.Parameters.AddWithValue("@manager", strManager);

                SqlCommand cmd1 = cn.CreateCommand();
                cmd1.CommandType = CommandType.Text;
                // Same amount as added above, so the total of claimed plus stock for the device
                // stays unchanged; a negative nGetnumber moves quantity from the claim back into
                // stock.
                cmd1.CommandText = @"UPDATE sb_storage SET actualinventory=actualinventory - @getnumber WHERE devicenumber=@devicenumber";
                cmd1.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                cmd1.Parameters.AddWithValue("@getnumber", nGetnumber);

                if (cn.State == ConnectionState.Closed)
                {
                    cn.Open();
                }
                SqlTransaction tr = cn.BeginTransaction();
                try
                {
                    cmd.Transaction = tr;
                    cmd1.Transaction = tr;
                    int r = cmd.ExecuteNonQuery();
                    int r1 = cmd1.ExecuteNonQuery();

                    // rowsnum is 1 only if the id matched a claim row and the devicenumber matched
                    // a stock row.
                    if (r > 0 && r1 > 0)
                    {
                        trinfo.rowsnum = 1;
                    }
                    tr.Commit();
                }
                catch (Exception ex)
                {
                    tr.Rollback();
                    exlog.insexception("sb_getDAO.cs insGet 4", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 配重计算机设备预领
        /// </summary>
        public transitinfo upGet(int nId, string strDevicenumber, int nGetnumber,string strGetnote, string strManager)
        {
            // Works like the previous overload but also replaces getnote with the supplied text in
            // the same UPDATE.
            trinfo.rowsnum = -1;
            trinfo.nException = -1;
            using (SqlConnection cn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand cmd = cn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // getnumber is incremented by nGetnumber, while getnote is overwritten outright,
                // not appended to.
                cmd.CommandText = @"UPDATE sb_get SET getnumber=getnumber+@getnumber,getnote =@getnote, getdate=@getdate,manager=@manager WHERE id=@id";
                cmd.Parameters.AddWithValue("@id", nId);
                cmd.Parameters.AddWithValue("@getnumber", nGetnumber);
                cmd.Parameters.AddWithValue("@getnote",strGetnote);
                cmd.Parameters.AddWithValue("@getdate", DateTime.Now);
                cmd.Parameters.AddWithValue("@manager", strManager);

                SqlCommand cmd1 = cn.CreateCommand();
                cmd1.CommandType = CommandType.Text;
                cmd1.CommandText = @"UPDATE sb_storage SET actualinventory=actualinventory - @getnumber WHERE devicenumber=@devicenumber";
                cmd1.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                cmd1.Parameters.AddWithValue("@getnumber", nGetnumber);

                if (cn.State == ConnectionState.Closed)
                {
                    cn.Open();
                }
                SqlTransaction tr = cn.BeginTransaction();
                try
                {
                    cmd.Transaction = tr;
                    cmd1.Transaction = tr;
                    int r = cmd.ExecuteNonQuery();
                    int r1 = cmd1.ExecuteNonQuery();

                    // rowsnum is 1 only when both the claim row and the stock row were found; the
                    // transaction is committed after this check.
                    if (r > 0 && r1 > 0)
                    {
                        trinfo.rowsnum = 1;
                    }
                    tr.Commit();
                }
                catch (Exception ex)
                {
                    tr.Rollback();
                    exlog.insexception("sb_getDAO.cs insGet 5", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
            }
            return trinfo;
        }

        #region 查询领用计算机设备单号

        /// <summary>
        /// 查询领用计算机设备单号
        /// </summary>
        public datasetinfo select_Get(string strIouid)
        {
            // Returns every sb_get row carrying the given voucher number, in id order.
            using (SqlConnection cn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand cmd = cn.CreateCommand();
                cmd.CommandText = "select * from [sb_get] where iouid=@iouid Order by id ";
                cmd.Parameters.AddWithValue("@iouid", strIouid);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;

                try
                {
                    // Fill opens and closes the connection itself, so no explicit Open is needed
                    // in the read methods.
                    da.Fill(ds);
                    dsinfo.ds = ds;

                }
                catch (Exception ex)
                {
                    // On failure dsinfo.ds keeps whatever DataSet an earlier call stored, so
                    // callers rely on nException rather than on ds being empty.
                    exlog.insexception("sb_getDAO.cs select_Get 1", ex.Message);
                    dsinfo.nException = 1;
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 按设备状态查询领用计算机设备单号
        /// </summary>
        public datasetinfo select_Get(string strGeterid, string strDevicestate)
        {
            using (SqlConnection cn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand cmd = cn.CreateCommand();
                // Left join so claim rows still appear when sb_storage has no matching device; the
                // device details then come back as NULL. sumactualinventory adds the claimed
                // amount back onto current stock, for example stock 5 and getnumber 3 give 8, the
                // quantity available before this claim was taken.
                cmd.CommandText = "select sb_get.id,sb_get.devicenumber,sb_get.getnumber,sb_get.getnote,sb_get.getdate,sb_storage.devicename,sb_storage.type,sb_storage.configuration,sb_storage.unit,(sb_storage.actualinventory +sb_get.getnumber) as sumactualinventory from [sb_get] left join sb_storage on sb_get.devicenumber = sb_storage.devicenumber where sb_get.geterid=@geterid AND sb_get.devicestate=@devicestate  Order by sb_get.id ";
                cmd.Parameters.AddWithValue("@geterid", strGeterid);
                cmd.Parameters.AddWithValue("@devicestate", strDevicestate);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;

                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;

                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_getDAO.cs select_Get 2", ex.Message);
                    dsinfo.nException = 1;
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 预约领用查询
        /// </summary>
        public datasetinfo select_Get_State(int nRows, string strDevicestate)
        {
            using (SqlConnection cn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand cmd = cn.CreateCommand();
                // nRows is an int spliced into the TOP clause, limiting the result to the lowest
                // ids in the given state; with nRows 0 the result has no rows.
                cmd.CommandText = "select TOP " + nRows + " * from sb_get where devicestate=@devicestate  Order by id ";
                cmd.Parameters.AddWithValue("@devicestate", strDevicestate);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;

                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;

                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_getDAO.cs select_Get_State", ex.Message);
                    dsinfo.nException = 1;
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 预约领用查询
        /// </summary>
        public datasetinfo select_Get_State(int nRows, string strDevicestate,string strGeterid)
        {
            using (SqlConnection cn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand cmd = cn.CreateCommand();
                // Same as the previous overload with an extra filter on the claimer id, so one
                // claimer's rows are listed in id order up to nRows.
                cmd.CommandText = "select TOP " + nRows + " * from sb_get where devicestate=@devicestate AND geterid=@geterid  Order by id ";
                cmd.Parameters.AddWithValue("@devicestate", strDevicestate);
                cmd.Parameters.AddWithValue("@geterid", strGeterid);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;

                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;

                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_getDAO.cs select_Get_State 3", ex.Message);
                    dsinfo.nException = 1;
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        public datasetinfo select_Get_PreGet(string strDevicestate,int nDays)
        {
            using (SqlConnection cn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand cmd = cn.CreateCommand();
                // Both conditions must hold: the row is in the given state and its getdate is
                // earlier than the computed cutoff.
                cmd.CommandText = "select * from sb_get where devicestate=@devicestate AND getdate<@dt Order by id ";
                cmd.Parameters.AddWithValue("@devicestate", strDevicestate);
                // The cutoff is nDays whole days after now: nDays 3 gives now plus 72 hours, so
                // rows dated before that moment match, and a negative nDays moves the cutoff into
                // the past.
                cmd.Parameters.AddWithValue("@dt", DateTime.Now.AddHours(nDays*24));
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;

                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;

                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_getDAO.cs select_Get_PreGet 2", ex.Message);
                    dsinfo.nException = 1;
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 按设备状态查询领用计算机设备单号
        /// </summary>
        public datasetinfo select_Get(string strGeterid, string strDevicenumber, string strDevicestate)
        {
            using (SqlConnection cn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand cmd = cn.CreateCommand();
                // All three values must match; any number of rows may come back, in no stated
                // order since there is no ORDER BY.
                cmd.CommandText = "select * from [sb_get] where ( geterid=@geterid AND devicenumber = @devicenumber AND devicestate=@devicestate) ";
                cmd.Parameters.AddWithValue("@geterid", strGeterid);
                cmd.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                cmd.Parameters.AddWithValue("@devicestate",strDevicestate);                
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;

                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;

                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_getDAO.cs select_Get", ex.Message);
                    dsinfo.nException = 1;
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 按计算机设备领用ID查询(计算机设备）
        /// </summary>
        public datasetinfo select_Getid(int nGetid)
        {
            using (SqlConnection cn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand cmd = cn.CreateCommand();
                // id identifies a single claim row, so the DataSet holds one row or none.
                cmd.CommandText = "select * from [sb_get] where id=@id ";
                cmd.Parameters.AddWithValue("@id", nGetid);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;

                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;

                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_getDAO.cs select_Getid", ex.Message);
                    dsinfo.nException = 1;
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        #endregion

        #region 删除计算机设备预领记录
        /// <summary>
        /// 删除计算机设备预领记录
        /// </summary>
        public transitinfo delGet(string strDevicenumber, int nGetnumber, string strGeterid)
        {
            // Removes a claimer's pre-claim rows for one device and returns quantity to stock in
            // one transaction.
            trinfo.rowsnum = -1;
            trinfo.nException = -1;
            using (SqlConnection cn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand cmd = cn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // Deletes every row matching the device, claimer and the fixed state "预领", so
                // several matching rows are all removed in one statement.
                cmd.CommandText = @"DELETE sb_get WHERE devicenumber=@devicenumber AND geterid = @geterid AND devicestate =@devicestate ";
                cmd.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                cmd.Parameters.AddWithValue("@geterid", strGeterid);
                cmd.Parameters.AddWithValue("@devicestate", "预领");

                SqlCommand cmd1 = cn.CreateCommand();
                cmd1.CommandType = CommandType.Text;
                // The amount returned to stock is the caller's nGetnumber, not read from the
                // deleted rows: with stock 7 and nGetnumber 3 the row ends at 10, even if more
                // than one row was deleted.
                cmd1.CommandText = @"UPDATE sb_storage SET actualinventory=actualinventory + @getnumber WHERE devicenumber=@devicenumber";
                cmd1.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                cmd1.Parameters.AddWithValue("@getnumber", nGetnumber);

                if (cn.State == ConnectionState.Closed)
                {
                    cn.Open();
                }
                SqlTransaction tr = cn.BeginTransaction();
                try
                {
                    cmd.Transaction = tr;
                    cmd1.Transaction = tr;
                    int r = cmd.ExecuteNonQuery();
                    int r1 = cmd1.ExecuteNonQuery();

                    // Commits only if at least one row was deleted and the stock row exists;
                    // otherwise both changes are rolled back and rowsnum stays -1.
                    if (r > 0 && r1 > 0)
                    {
                        trinfo.rowsnum = 1;
                        tr.Commit();
                    }
                    else
                    {
                        tr.Rollback();
                    }
                }
                catch (Exception ex)
                {
                    tr.Rollback();
                    exlog.insexception("sb_getDAO.cs delGet", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
            }
            return trinfo;
        }
        #endregion 

        #region I查询记录整合模块
        /// <summary>
        /// 按设备方式通过分页查询领用记录（计算机设备）
        /// </summary>
        public datasetinfo select_Get_Conditions(int nStar, int Record_Per_Page, string strConditions)
        {
            using (SqlConnection cn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand cmd = cn.CreateCommand();
                // Pages by skipping: the inner query takes the first nStar ids in descending id
                // order and the outer query returns the next Record_Per_Page rows. With nStar 20
                // and Record_Per_Page 10 it returns the 21st to 30th newest matching rows.
                // strConditions is inserted after WHERE twice, so it must be a complete predicate
                // that is valid in both places.
                cmd.CommandText = "select TOP " + Record_Per_Page + " * from [sb_get] WHERE " + strConditions +  " AND ( id not in (select TOP " + nStar + " id from sb_get where " + strConditions + " Order by id desc)) order by id desc";
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;

                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;

                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_getDAO.cs select_Get_Conditions 3", ex.Message);
                    dsinfo.nException = 1;
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 按设备方式查询领用记录（计算机设备）
        /// </summary>
        public datasetinfo select_Get_Conditions(string strConditions)
        {
            using (SqlConnection cn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand cmd = cn.CreateCommand();
                // Returns all matching rows, newest first, with each column renamed to a Chinese
                // display heading, so callers read the columns by those aliases rather than by the
                // table's column names; devicestate is not among the columns selected.
                cmd.CommandText = "select [id] as [序号],[devicenumber] as [设备编号],[categories] as [类别],[devicename] as [设备名称],[type] as [型号],[configuration] as [详细配置],[unit] as [单位],[getnumber] as [领用数量],[getnote] as [领用说明],[geterid] as [领用人编号],[geter] as [领用人姓名],[getdate] as [领用时间],[iouid] as [领用凭证],[manager] as [办理人] from [sb_get] WHERE " + strConditions + " order by id desc";
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;

                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;

                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_getDAO.cs select_Get_Conditions 1", ex.Message);
                    dsinfo.nException = 1;
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询条件
        /// </summary>
        public string strConditions(string strNeirong, string strCategories, string strDevicenumber, string strDevicename,
        string strType, int nGet_Str, int nGet_End, string strStaffnumber, string strStaffname, string strIouid, string strGetdate_Star, string strGetdate_End)
        {
            // Builds a predicate for the select_Get_Conditions methods; state and category are
            // always filtered, and each other field is added only when it is set.
            StringBuilder strConditions = new StringBuilder();
            // Text values are passed through Quote and wrapped in single quotes; a value of O'Neil
            // becomes 'O''Neil' in the SQL.
            strConditions.Append("sb_get.devicestate='" + Quote(strNeirong) + "' ");
            strConditions.Append("AND sb_get.categories='" + Quote(strCategories) + "' ");
            // An empty string means no filter on that field; a null value passes this check, and
            // the concatenation then writes an empty quoted string into the predicate.
            if (strDevicenumber != "")
            {
                strConditions.Append("AND sb_get.devicenumber='" + Quote(strDevicenumber) + "' ");
            }
            if (strDevicename != "")
            {
                strConditions.Append("AND sb_get.devicename LIKE '%" + Quote(strDevicename) + "%' ");
            }
            if (strType != "")
            {
                strConditions.Append("AND sb_get.type='" + Quote(strType) + "' ");
            }
            // -1 is the marker for no bound on quantity; with nGet_Str 2 and nGet_End 5 the
            // predicate gains getnumber>=2 AND getnumber<=5. Numbers are appended without quotes.
            if (nGet_Str != -1)
            {
                strConditions.Append("AND sb_get.getnumber>=" + nGet_Str + " ");
            }
            if (nGet_End != -1)
            {
                strConditions.Append("AND sb_get.getnumber<=" + nGet_End + " ");
            }
            if (strStaffnumber != "")
            {
                strConditions.Append("AND sb_get.geterid='" + Quote(strStaffnumber) + "' ");
            }
            if (strStaffname != "")
            {
                strConditions.Append("AND sb_get.geter LIKE '%" + Quote(strStaffname) + "%' ");
            }
            if (strIouid != "")
            {
                strConditions.Append("AND sb_get.iouid='" + Quote(strIouid) + "' ");
            }
            if (strGetdate_Star != "")
            {
                // Dates arrive as text and are compared as quoted literals, so their format must
                // be one the database converts to a date.
                strConditions.Append("AND sb_get.getdate>='" + Quote(strGetdate_Star) + "' ");
            }
            if (strGetdate_End != "")
            {
                strConditions.Append("AND sb_get.getdate<='" + Quote(strGetdate_End) + "' ");
            }
            // Every added clause ends with a space and each later one starts with AND, so the
            // pieces join into one valid predicate without a trailing operator.
            return strConditions.ToString();
        }

        /// <summary>
        /// Doubles each single quote so a value stays inside its surrounding quotes; null is
        /// returned unchanged.
        /// </summary>
        private static string Quote(string strValue)
        {
            return strValue == null ? strValue : strValue.Replace("'", "''");
        }
        #endregion

    }
}
