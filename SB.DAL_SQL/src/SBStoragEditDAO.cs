/*
 * Records edits to stock devices in sb_storageedit. When an edit carries the approved status
 * "审核通过", it also writes the new value to the matching sb_storage row inside the same transaction.
 * Ins and both UpdateStorageEdit overloads build a record command and a storage command on one
 * connection; StorageColumn turns the edited item label into the sb_storage column to set and adds
 * the @projectcontent parameter to the storage command. The query methods read back unapproved
 * records, one record by id, or records filtered by a WHERE fragment that Tiaojian builds as text
 * for SelectStorageeidtTiaojian. Each database method opens its own connection from
 * configstringDAO.DecryptLsString() and returns its result through the trinfo or dsinfo field,
 * which it first replaces with a fresh object.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.DAL_SQL;

namespace SB.DAL_SQL
{
    public class SBStoragEditDAO
    {

        #region 声明
        /// <summary>
        /// Result holder for Ins and both UpdateStorageEdit overloads. Each of them assigns a new
        /// instance first, so SuccessRows or StrException from an earlier call never carries into
        /// the next result.
        /// </summary>
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        /// <summary>
        /// Same role for the DataSet queries: SelectStorageedit, SelectStorageeidtTiaojian and
        /// SelectStorageEditId each start from a new instance before filling it.
        /// </summary>
        private GARTATRO.Model.DataSetInfo dsinfo= new GARTATRO.Model.DataSetInfo();
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();
        /// <summary>
        /// Used only by StorageColumn, to turn a location name into the id that is stored in
        /// sb_storage.location.
        /// </summary>
        private readonly SBLocationDAO LocationDAO = new SBLocationDAO();
        #endregion
        #region 增（解码）
        /// <summary>
        /// 插入一行将库存修改记录
        /// </summary>
        public GARTATRO.Model.TransitInfo Ins(string strDevicenumber, string strProject, string strProjectcontentold, string strProjectcontentnew, string strManager, string strChecked, string strCheckederid, string strCheckedername)
        {
            // Writes one history record and, only when strChecked is "审核通过", applies
            // strProjectcontentnew to the sb_storage row with strDevicenumber; both statements run
            // in one transaction.
            trinfo = new GARTATRO.Model.TransitInfo();
            // The using block closes the connection on every exit path, including after a caught
            // exception.
            using (System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmdInsert = conn.CreateCommand();
                cmdInsert.CommandType = System.Data.CommandType.Text;
                // edittime is always the current time of this machine; checkedtime is filled only
                // for an approved record and is otherwise stored as NULL through DBNull.Value.
                cmdInsert.CommandText = "INSERT INTO sb_storageedit (devicenumber,project,projectcontentold,projectcontentnew,manager,edittime,checked,checkederid,checkedername,checkedtime) VALUES (@devicenumber,@project,@projectcontentold,@projectcontentnew,@manager,@edittime,@checked,@checkederid,@checkedername,@checkedtime)";
                cmdInsert.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                cmdInsert.Parameters.AddWithValue("@project", strProject);
                cmdInsert.Parameters.AddWithValue("@projectcontentold", strProjectcontentold);
                cmdInsert.Parameters.AddWithValue("@projectcontentnew", strProjectcontentnew);
                cmdInsert.Parameters.AddWithValue("@manager", strManager);
                cmdInsert.Parameters.AddWithValue("@edittime", DateTime.Now);
                cmdInsert.Parameters.AddWithValue("@checked", strChecked);
                cmdInsert.Parameters.AddWithValue("@checkederid", strCheckederid);
                cmdInsert.Parameters.AddWithValue("@checkedername", strCheckedername);
                // Ordinal comparison with the approval status. The same test, written with ==,
                // decides at execution below whether sb_storage is touched, so both places must
                // keep the same literal.
                if (string.Equals(strChecked,"审核通过", System.StringComparison.Ordinal))
                {
                    cmdInsert.Parameters.AddWithValue("@checkedtime", DateTime.Now);
                }
                else
                {
                    cmdInsert.Parameters.AddWithValue("@checkedtime", DBNull.Value);
                }


                SqlCommand cmdUpdate = conn.CreateCommand();
                cmdUpdate.CommandType = System.Data.CommandType.Text;

                // StorageColumn both returns the SET fragment and adds @projectcontent to
                // cmdUpdate, so it is called once per command. Example: strProject "设备数量" with
                // strProjectcontentnew "5" yields "UPDATE sb_storage SET
                // actualinventory=@projectcontent WHERE devicenumber=@devicenumber" with
                // @projectcontent bound to "5".
                cmdUpdate.CommandText = "UPDATE sb_storage SET  " + StorageColumn(strProject, strProjectcontentnew, cmdUpdate)+" WHERE devicenumber=@devicenumber";
                cmdUpdate.Parameters.AddWithValue("@devicenumber", strDevicenumber);

                // A freshly created connection is closed here, so this opens it. Opening and
                // BeginTransaction sit outside the try, so a failure at either point propagates to
                // the caller instead of being logged.
                if (conn.State == System.Data.ConnectionState.Closed)
                {
                    conn.Open();
                }
                SqlTransaction tx = conn.BeginTransaction();
                try
                {
                    // Both commands must be enlisted in tx, because SqlClient refuses to run a
                    // command on a connection with a pending local transaction unless its
                    // Transaction is set.
                    cmdInsert.Transaction = tx;
                    cmdUpdate.Transaction = tx;
                    // SuccessRows starts as the insert's affected count, normally 1.
                    trinfo.SuccessRows = cmdInsert.ExecuteNonQuery();
                    // Only an approved record changes stock; any other status writes the history
                    // row alone.
                    if (strChecked=="审核通过")
                    {
                        int irows= cmdUpdate.ExecuteNonQuery();
                        // Trace: insert 1 row and storage update 1 row gives SuccessRows 1. If no
                        // sb_storage row has the device number, irows is 0, SuccessRows keeps the
                        // insert count and the transaction still commits.
                        if (trinfo.SuccessRows>0 && irows>0)
                        {
                            trinfo.SuccessRows = 1;
                        }
                    }

                    tx.Commit();
                }
                catch (Exception ex)
                {
                    // Rollback also undoes the insert when the storage update throws, for example
                    // when StorageColumn returned an empty SET list for an unlisted item label.
                    // SuccessRows may still hold the insert count, so callers need StrException to
                    // tell a failure.
                    tx.Rollback();   // 回滚
                    //将异常写入日志
                    exlog.InsException("SBStoragEditDAO.cs Ins", ex.Message);
                    trinfo.StrException = "插入一行库存修改记录异常。";
                }
            }
            // The caller reads the outcome from SuccessRows and StrException together.
            return trinfo;
        }
        #endregion

        #region 查询--编辑未审核数据
        /// <summary>
        /// Looks up an existing record for this device, item and status, and returns one value from
        /// it as a string.
        /// </summary>
        public string SelectStorageEdit(string strDevicenumber, string strProject, string strChecked)
        {
            string strid = string.Empty;
            using (System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select * from [sb_storageedit] WHERE devicenumber=@devicenumber AND project=@project AND checked=@checked";
                cmd.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                cmd.Parameters.AddWithValue("@project", strProject);
                cmd.Parameters.AddWithValue("@checked", strChecked);
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // ExecuteScalar yields the first column of the first matching row, in
                    // sb_storageedit column order. No match leaves string.Empty; a NULL value also
                    // gives string.Empty because DBNull.ToString() is empty; a logged error keeps
                    // the initial empty value.
                    object obj = cmd.ExecuteScalar();
                    if (obj != null)
                    {
                        strid = obj.ToString();
                    }

                }
                catch (Exception ex)
                {
                    //将异常写入日志
                    exlog.InsException("SBStoragEditDAO.cs SelectStorageEdit", ex.Message);

                }

            }
            return strid;
        }
        #endregion

        #region 查询库存修改数据
        /// <summary>
        /// Lists every record whose checked value is not "审核通过", newest id first, with devicename
        /// added from sb_storage.
        /// </summary>
        public GARTATRO.Model.DataSetInfo SelectStorageedit()
        {
            dsinfo = new GARTATRO.Model.DataSetInfo();
            using (System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(configstringDAO.DecryptLsString()))
            {
                //参数化查询
                using (System.Data.SqlClient.SqlCommand cmd = conn.CreateCommand())
                {
                    // The LEFT JOIN keeps records whose device number has no sb_storage row, with
                    // devicename NULL. CONVERT style 20 renders both times as yyyy-mm-dd hh:mi:ss
                    // text. Rows with a NULL checked value fail the != test and are left out.
                    cmd.CommandText = "select sb_storageedit.[id],sb_storageedit.[devicenumber],sb_storageedit.[project],sb_storageedit.[projectcontentold],sb_storageedit.[projectcontentnew],sb_storageedit.[manager],CONVERT(varchar(100),sb_storageedit.[edittime], 20) AS edittime,sb_storageedit.[checked],sb_storageedit.[checkederid],sb_storageedit.[checkedername], CONVERT(varchar(100),sb_storageedit.[checkedtime], 20) AS checkedtime,sb_storage.devicename  from [sb_storageedit] left join sb_storage on sb_storageedit.devicenumber = sb_storage.devicenumber WHERE sb_storageedit.checked!='审核通过' order by sb_storageedit.id desc";
                    System.Data.SqlClient.SqlDataAdapter myData = new System.Data.SqlClient.SqlDataAdapter();
                    System.Data.DataSet ds = new System.Data.DataSet();
                    myData.SelectCommand = cmd;
                    try
                    {
                        // Fill opens the closed connection itself and closes it again, so no
                        // explicit Open is needed here.
                        myData.Fill(ds);//使用Fill方法填充数据集
                        dsinfo.Ds = ds;
                    }
                    catch (Exception ex)
                    {
                        //将异常写入日志
                        exlog.InsException("SBStoragEditDAO.cs SelectStorageedit", ex.Message);
                        dsinfo.StrException = "查询库存设备修改记录异常。";
                    }
                }

            }
            return dsinfo;
        }
        #endregion

        #region 更改一行库存修改数据
        /// <summary>
        /// 更改一行库存修改数据
        /// </summary>
        public GARTATRO.Model.TransitInfo UpdateStorageEdit(string strDevicenumber, string strProject, string strProjectcontentnew, string strManager, string strChecked, string strCheckederid, string strCheckedername, string strId)
        {
            // Rewrites the record with id strId with the new value, manager, status and reviewer.
            // Only for "审核通过" does it also copy the new value into sb_storage in the same
            // transaction.
            trinfo = new GARTATRO.Model.TransitInfo();
            using (System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmdUpdate = conn.CreateCommand();
                cmdUpdate.CommandType = System.Data.CommandType.Text;
                // edittime is reset to now on every call, so the record shows its latest edit
                // rather than its creation time.
                cmdUpdate.CommandText = "UPDATE sb_storageedit SET projectcontentnew=@projectcontentnew,manager=@manager,edittime=@edittime,checked=@checked,checkederid=@checkederid,checkedername=@checkedername,checkedtime=@checkedtime where id=@id";
                cmdUpdate.Parameters.AddWithValue("@projectcontentnew", strProjectcontentnew);
                cmdUpdate.Parameters.AddWithValue("@manager", strManager);
                cmdUpdate.Parameters.AddWithValue("@edittime", DateTime.Now);
                cmdUpdate.Parameters.AddWithValue("@checked", strChecked);
                cmdUpdate.Parameters.AddWithValue("@checkederid", strCheckederid);
                cmdUpdate.Parameters.AddWithValue("@checkedername", strCheckedername);
                // Unlike Ins, any status other than "未审核" gets a check time here, so a rejected
                // record is stamped too; only "未审核" clears it to NULL.
                if (strChecked!="未审核")
                {
                    cmdUpdate.Parameters.AddWithValue("@checkedtime", DateTime.Now);
                }
                else
                {
                    cmdUpdate.Parameters.AddWithValue("@checkedtime", DBNull.Value);
                }

                cmdUpdate.Parameters.AddWithValue("@id", strId);


                SqlCommand cmdStorage = conn.CreateCommand();
                cmdStorage.CommandType = System.Data.CommandType.Text;

                // Same construction as in Ins; StorageColumn adds @projectcontent to cmdStorage
                // only, not to cmdUpdate.
                cmdStorage.CommandText = "UPDATE sb_storage SET  " + StorageColumn(strProject, strProjectcontentnew, cmdStorage)+" WHERE devicenumber=@devicenumber";
                cmdStorage.Parameters.AddWithValue("@devicenumber", strDevicenumber);

                if (conn.State == System.Data.ConnectionState.Closed)
                {
                    conn.Open();
                }
                SqlTransaction tx = conn.BeginTransaction();
                try
                {
                    cmdUpdate.Transaction = tx;
                    cmdStorage.Transaction = tx;
                    //更改库存修改数据
                    trinfo.SuccessRows = cmdUpdate.ExecuteNonQuery();
                    //审核通过则更新库存
                    if (strChecked=="审核通过")
                    {
                        int irows= cmdStorage.ExecuteNonQuery();
                        // If no record has this id, SuccessRows is 0, yet an approved call still
                        // runs the storage update and commits it.
                        if (trinfo.SuccessRows>0 && irows >0 )
                        {
                            trinfo.SuccessRows = 1;
                        }
                    }
                    tx.Commit();
                }
                catch (Exception ex)
                {
                    tx.Rollback();   // 回滚
                    //将异常写入日志
                    exlog.InsException("SBStoragEditDAO.cs UpdateStorageEdit", ex.Message);
                    trinfo.StrException = "更新库存异常。";
                }

            }
            return trinfo;
        }


        /// <summary>
        /// Review-only overload: changes the status, reviewer and check time of the record by id
        /// and leaves its stored new value, manager and edittime as they are.
        /// </summary>
        public GARTATRO.Model.TransitInfo UpdateStorageEdit(string strDevicenumber, string strProject, string strProjectcontentnew, string strChecked, string strCheckederid, string strCheckedername, string strId)
        {
            trinfo = new GARTATRO.Model.TransitInfo();
            using (System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmdUpdate = conn.CreateCommand();
                cmdUpdate.CommandType = System.Data.CommandType.Text;
                cmdUpdate.CommandText = "UPDATE sb_storageedit SET checked=@checked,checkederid=@checkederid,checkedername=@checkedername,checkedtime=@checkedtime where id=@id";
                cmdUpdate.Parameters.AddWithValue("@checked", strChecked);
                cmdUpdate.Parameters.AddWithValue("@checkederid", strCheckederid);
                cmdUpdate.Parameters.AddWithValue("@checkedername", strCheckedername);
                // The check time is set for every status here, including "未审核".
                cmdUpdate.Parameters.AddWithValue("@checkedtime", DateTime.Now);
                cmdUpdate.Parameters.AddWithValue("@id", strId);


                SqlCommand cmdStorage = conn.CreateCommand();
                cmdStorage.CommandType = System.Data.CommandType.Text;
                // The value written to sb_storage is the argument strProjectcontentnew; the
                // record's stored projectcontentnew is not read back.
                cmdStorage.CommandText = "UPDATE sb_storage SET  " + StorageColumn(strProject, strProjectcontentnew, cmdStorage)+" WHERE devicenumber=@devicenumber";
                cmdStorage.Parameters.AddWithValue("@devicenumber", strDevicenumber);

                if (conn.State == System.Data.ConnectionState.Closed)
                {
                    conn.Open();
                }
                SqlTransaction tx = conn.BeginTransaction();
                try
                {
                    cmdUpdate.Transaction = tx;
                    cmdStorage.Transaction = tx;
                    //更改库存修改数据
                    trinfo.SuccessRows = cmdUpdate.ExecuteNonQuery();
                    //审核通过则更新库存
                    if (strChecked == "审核通过")
                    {
                        int irows = cmdStorage.ExecuteNonQuery();
                        // Same result rule as the other overload: 1 when both statements changed
                        // rows, otherwise the record update count.
                        if (trinfo.SuccessRows > 0 && irows > 0)
                        {
                            trinfo.SuccessRows = 1;
                        }
                    }
                    tx.Commit();
                }
                catch (Exception ex)
                {
                    tx.Rollback();   // 回滚
                    //将异常写入日志
                    exlog.InsException("SBStoragEditDAO.cs UpdateStorageEdit", ex.Message);
                    trinfo.StrException = "更新库存异常。";
                }

            }
            return trinfo;
        }
        #endregion


        #region StorageColumn 字符串转库存设备信息列
        private string StorageColumn(string strProject, string strProjectcontentnew, SqlCommand cmd)
        {
            string strw = "";
            object value = strProjectcontentnew;
            // Labels are matched exactly. An unlisted label leaves strw empty, which leaves the
            // caller's UPDATE with no SET list.
            switch (strProject)
            {
                case "设备名称":
                    strw = "devicename=@projectcontent";
                    break;
                case "设备类别":
                    strw = "categories=@projectcontent";
                    break;
                case "设备序列号":
                    strw = "sn=@projectcontent";
                    break;
                case "设备数量":
                    strw = "actualinventory=@projectcontent";
                    break;
                case "设备型号":
                    strw = "type=@projectcontent";
                    break;
                case "存放地点":
                    strw = "location=@projectcontent";
                    // The location column holds an id, so the typed location name is converted
                    // through LocationDAO.GetLocationId before binding.
                    value = LocationDAO.GetLocationId(strProjectcontentnew);
                    break;
                case "详细配置":
                    strw = "configuration=@projectcontent";
                    break;
                case "设备图片":
                    strw = "picurl=@projectcontent";
                    break;
                case "库存状态":
                    strw = "state=@projectcontent";
                    break;
            }
            // ?? substitutes an empty string when the value is null, so the parameter always
            // carries a value; every other item binds strProjectcontentnew as given.
            cmd.Parameters.AddWithValue("@projectcontent", value ?? string.Empty);
            return strw;
        }
        #endregion



        #region 按条件查询库存修改数据
        /// <summary>
        /// Builds a WHERE fragment as literal SQL text for SelectStorageeidtTiaojian; manager,
        /// checker, device number and state values pass through EscapeSql before quoting.
        /// </summary>
        public string Tiaojian(string strState, string strManager, string strChecker, string strDevicenumber, DateTime dtDateStar, DateTime dtDateEnd)
        {
            // "所有" means no manager filter; any other value becomes an equality test on manager.
            if (strManager == "所有")
            {
                strManager = "";
            }
            else
            {
                strManager = "AND [manager]='" + EscapeSql(strManager) + "'";
            }
            // Same rule for the reviewer name: "所有" drops the filter.
            if (strChecker == "所有")
            {
                strChecker = "";
            }
            else
            {
                strChecker = " AND [checkedername] = '" + EscapeSql(strChecker) + "'";
            }
            // A null, empty or whitespace device number is left unchanged and appended as is,
            // which adds no condition.
            if (!String.IsNullOrWhiteSpace(strDevicenumber))
            {
                strDevicenumber = " AND [devicenumber] = '" + EscapeSql(strDevicenumber) + "'";
            }
            // "未通过" is a derived status, meaning anything that is neither "未审核" nor "审核通过"; any
            // other value is compared literally with checked.
            if (strState=="未通过")
            {
                strState = " [checked] != '未审核' AND [checked] != '审核通过'";
            }
            else
            {
                strState = " [checked] = '" + EscapeSql(strState) + "'";
            }

            // The date range includes the start and excludes the end. DateTime.ToString() uses the
            // current culture's format, so the server has to parse that text. Example: state
            // "未审核", manager and checker "所有", empty device gives " [checked] = '未审核' AND
            // [edittime]>='start' AND [edittime]<'end' " followed by spaces.
            return strState + " AND [edittime]>='" + dtDateStar.ToString() + "' AND [edittime]<'" + dtDateEnd.ToString() + "' " + strDevicenumber + " " + strManager + " " + strChecker;
        }

        /// <summary>
        /// Doubles each single quote, so a'b becomes a''b inside the literal; null stays null and
        /// then concatenates as empty text.
        /// </summary>
        private static string EscapeSql(string strValue)
        {
            return strValue == null ? null : strValue.Replace("'", "''");
        }

        /// <summary>
        /// Puts strTiaojian after WHERE unchanged and orders by id ascending, so the fragment has
        /// to be a complete condition such as the output of Tiaojian.
        /// </summary>
        public GARTATRO.Model.DataSetInfo SelectStorageeidtTiaojian(string strTiaojian)
        {
            dsinfo = new GARTATRO.Model.DataSetInfo();
            using (System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(configstringDAO.DecryptLsString()))
            {
                // Unlike SelectStorageedit there is no join, so rows carry no devicename.
                System.Data.SqlClient.SqlDataAdapter myData = new System.Data.SqlClient.SqlDataAdapter("select [id],[devicenumber],[project],[projectcontentold],[projectcontentnew],[manager],CONVERT(varchar(100),[edittime], 20) AS edittime,[checked],[checkederid],[checkedername], CONVERT(varchar(100),[checkedtime], 20) AS checkedtime from sb_storageedit WHERE " + strTiaojian + " order by [id] ", conn);
                System.Data.DataSet ds = new System.Data.DataSet();
                try
                {
                    myData.Fill(ds);//使用Fill方法填充数据集
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    //将异常写入日志
                    exlog.InsException("SBStoragEditDAO.cs SelectStorageeidtTiaojian", ex.Message);
                    dsinfo.StrException = "查询明细异常。";
                }
            }
            return dsinfo;
        }
        #endregion

        #region SelectStorageEditId 按Id查询设备库存修改记录
        /// <summary>
        /// Returns every column of the record with id strId; unlike the list queries, the times are
        /// not converted to text.
        /// </summary>
        public GARTATRO.Model.DataSetInfo SelectStorageEditId(string strId)
        {
            dsinfo = new GARTATRO.Model.DataSetInfo();
            using (System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(configstringDAO.DecryptLsString()))
            {
                //参数化查询
                System.Data.SqlClient.SqlDataAdapter myData = new System.Data.SqlClient.SqlDataAdapter();
                System.Data.DataSet ds = new System.Data.DataSet();
                using (System.Data.SqlClient.SqlCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = "select * from [sb_storageedit] WHERE id=@id";
                    cmd.Parameters.AddWithValue("@id", strId);
                    myData.SelectCommand = cmd;
                    try
                    {
                        // Fill opens and closes the connection itself.
                        myData.Fill(ds);//使用Fill方法填充数据集
                        dsinfo.Ds = ds;
                    }
                    catch (Exception ex)
                    {
                        //将异常写入日志
                        exlog.InsException("SBStoragEditDAO.cs SelectStorageEditId", ex.Message);
                        dsinfo.StrException = "查询设备库存修改异常。";
                    }
                }
            }
            return dsinfo;
        }
        #endregion
    }
}
