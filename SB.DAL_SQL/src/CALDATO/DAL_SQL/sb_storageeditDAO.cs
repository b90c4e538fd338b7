/*
 * Keeps the sb_storageedit table of proposed changes to sb_storage device rows, and applies an
 * approved change to sb_storage in the same transaction as the record write. The insert and both
 * update methods pair a write to sb_storageedit with an UPDATE of sb_storage. That UPDATE's SET
 * column comes from strStorageColumn, and it runs only when the status is exactly "审核通过". Query
 * methods return a datasetinfo and count methods an int. Each method opens its own connection from
 * the decrypted "lsstring" connection string. strTiaojian builds a condition that
 * selectStorageeidt_tiaojian and SelectList place after their own WHERE, while selectRows needs
 * the WHERE inside the string. Failures are logged through exlog and reported in strException or a
 * zero count rather than thrown.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using GARTATRO.Model;
using GARTATRO.DAL_SQL;

//插入设备库存修改记录时一并修改库存。

namespace CALDATO.DAL_SQL
{
    /// <summary>
    /// Each method that returns trinfo or dsinfo first replaces that field with a new object, so
    /// one call's result never carries values from an earlier call.
    /// </summary>
    public class sb_storageeditDAO
    { 
        private GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        //实体类
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        /// <summary>
        /// Every catch block passes it a "file method" label and the exception message before the
        /// method returns its error result.
        /// </summary>
        GARTATRO.DAL_SQL.ls_exception exlog = new GARTATRO.DAL_SQL.ls_exception();
        /// <summary>
        /// Its Decryplssting is applied to the "lsstring" connection string each time a
        /// SqlConnection is built.
        /// </summary>
        ls_configstring configstringDAO = new ls_configstring();

        //插入一行修改记录
        public GARTATRO.Model.transitinfo insStorageedit(string strDevicenumber, string strProject, string strProjectcontentold, string strProjectcontentnew, string strManager, string strChecked, string strCheckederid, string strCheckedername) 
        {
            // 1900-1-1 is the check time stored for a record that is not approved; only an exact
            // ordinal match on "审核通过" replaces it with the current time.
            DateTime dtchecked = Convert.ToDateTime("1900-1-1", mg.cu());
            if (String.Equals(strChecked, "审核通过", StringComparison.Ordinal))
            {
                dtchecked = DateTime.Now;
            }

            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand command = conn.CreateCommand();
                command.CommandType = CommandType.Text;
                command.CommandText = "INSERT INTO sb_storageedit (devicenumber,project,projectcontentold,projectcontentnew,manager,edittime,checked,checkederid,checkedername,checkedtime) VALUES (@devicenumber,@project,@projectcontentold,@projectcontentnew,@manager,@edittime,@checked,@checkederid,@checkedername,@checkedtime)";
                command.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                command.Parameters.AddWithValue("@project", strProject);
                command.Parameters.AddWithValue("@projectcontentold", strProjectcontentold);
                command.Parameters.AddWithValue("@projectcontentnew", strProjectcontentnew);
                command.Parameters.AddWithValue("@manager", strManager);
                command.Parameters.AddWithValue("@edittime", DateTime.Now);
                command.Parameters.AddWithValue("@checked", strChecked);
                command.Parameters.AddWithValue("@checkederid", strCheckederid);
                command.Parameters.AddWithValue("@checkedername", strCheckedername);
                command.Parameters.AddWithValue("@checkedtime", dtchecked);
                
                // The sb_storage update is built here but only executed further down when
                // approved; it binds the same new content value as the record insert, so the
                // device row receives exactly what the record stores.
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "UPDATE sb_storage SET  " + strStorageColumn(strProject, strProjectcontentnew) + " WHERE devicenumber=@devicenumber";
                cmd.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                cmd.Parameters.AddWithValue("@projectcontentnew", (object)strProjectcontentnew ?? DBNull.Value);

                // Opening happens before the try, so a failure to connect reaches the caller as an
                // exception instead of being logged.
                if (conn.State == ConnectionState.Closed)
                {
                    conn.Open();
                }
                // Both commands share this transaction, so if the sb_storage update throws, the
                // inserted record is rolled back with it and no approved record is left without
                // its storage change.
                SqlTransaction trans = conn.BeginTransaction();

                try
                {
                    command.Transaction = trans;
                    cmd.Transaction = trans;
                    // rowsnum starts as the insert's affected-row count; it is 0 in the returned
                    // object only if nothing was inserted.
                    trinfo.rowsnum = command.ExecuteNonQuery();

                    if (strChecked == "审核通过")
                    {
                        int num = cmd.ExecuteNonQuery();
                        // When both statements touched rows, rowsnum is set to 1. If the storage
                        // UPDATE matched no device (num is 0), rowsnum keeps the insert's count
                        // and the transaction still commits.
                        if (trinfo.rowsnum > 0 && num > 0)
                        {
                            trinfo.rowsnum = 1;
                        }
                    }

                    trans.Commit();
                    return trinfo;
                }
                catch (Exception ex)
                {
                    // After a rollback, the returned trinfo can still hold the rowsnum set by the
                    // insert, so callers should test strException before trusting rowsnum.
                    trans.Rollback();
                    exlog.insexception("sb_storageeditDAO.cs insStorageedit", ex.Message);
                    trinfo.strException = "插入一行库存修改记录异常。";
                    return trinfo;
                }
            }

        }

        //查询1条编辑情况
        //根据sn跟project ---为了在设备详情页面中只显示1条编辑记录，如果以后读入全部记录，这个方法就舍弃掉。
        public GARTATRO.Model.datasetinfo selectStorageedit(string strDevicenumber, string strProject,string strChecked)
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlDataAdapter adp = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand cmd = conn.CreateCommand();
                // Returns every row matching device, project and status, not just one; the caller
                // decides which row to show.
                cmd.CommandText = "select * from [sb_storageedit] WHERE devicenumber=@devicenumber AND project=@project AND checked=@checked";
                cmd.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                cmd.Parameters.AddWithValue("@project", strProject);
                cmd.Parameters.AddWithValue("@checked", strChecked); 
                adp.SelectCommand = cmd;

                try
                {
                    adp.Fill(ds);
                    dsinfo.ds = ds;
                    return dsinfo;
                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_storageeditDAO.cs selectStorageedit", ex.Message);
                    dsinfo.strException = "查询设备库存修改异常。";
                    return dsinfo;
                }
            }
        }

       //查询全部库存修改记录
        public GARTATRO.Model.datasetinfo selectStorageedit(int nStar,string strChecked){
            // Pages newest first by id: the inner TOP nStar list holds the ids to skip, and TOP 20
            // takes the next ones. For example, nStar = 40 gives the 41st to 60th newest rows with
            // that status.
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // The left join adds devicename from sb_storage, which is null for a record whose
                // device number has no storage row. CONVERT style 20 turns both times into
                // "yyyy-mm-dd hh:mi:ss" text.
                cmd.CommandText = "select TOP 20 sb_storageedit.[id],sb_storageedit.[devicenumber],sb_storageedit.[project],sb_storageedit.[projectcontentold],sb_storageedit.[projectcontentnew],sb_storageedit.[manager],CONVERT(varchar(100),sb_storageedit.[edittime], 20) AS edittime,sb_storageedit.[checked],sb_storageedit.[checkederid],sb_storageedit.[checkedername], CONVERT(varchar(100),sb_storageedit.[checkedtime], 20) AS checkedtime,sb_storage.devicename " +
                    " from [sb_storageedit] left join sb_storage on sb_storageedit.devicenumber = sb_storage.devicenumber" +
                    " WHERE sb_storageedit.checked=@checked AND (sb_storageedit.id not in (select TOP " + nStar.ToString() + " sb_storageedit.id from sb_storageedit where sb_storageedit.checked=@checked Order by sb_storageedit.id desc)) order by sb_storageedit.id desc";

                cmd.Parameters.AddWithValue("@checked", strChecked);
                SqlDataAdapter adp = new SqlDataAdapter();
                DataSet ds = new DataSet();

                adp.SelectCommand = cmd;
                try
                {
                    adp.Fill(ds);
                    dsinfo.ds = ds;
                    return dsinfo;
                }
                catch(Exception ex){
                    exlog.insexception("sb_storageeditDAO.cs selectStorageedit", ex.Message);
                    dsinfo.strException = "查询库存设备修改记录异常。";
                    return dsinfo;
                }

            }
        }

        /// <summary>
        /// Counts records with one status, pairing with the paged selectStorageedit overload. A
        /// failure returns 0, the same value as "no rows".
        /// </summary>
        public int selectRowsA(string strChecked)
        {
            int numRows = 0;
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select COUNT(*) from sb_storageedit where checked=@checked";
                cmd.Parameters.AddWithValue("@checked", strChecked);

                try
                {
                    //打开connection
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    object obj = cmd.ExecuteScalar();
                    if (obj != null)
                    {
                        numRows = Convert.ToInt32(obj, mg.cu());
                    }
                    return numRows;
                }
                catch (Exception ex)
                {
                exlog.insexception("sb_storageeditDAO.cs selectRows", ex.Message);
                return 0;
                }
            }
        }
        
        //默认用户登陆状态、项目、设备编号
        //在软件需求分析与设计说明书中“库存修改记录管理”第3点“管理员点击”保存按钮后“修改时改变库存里面的值”这里只是更新库存，修改的备注内容（比如盘点检验异常）还会如下记录下来。
        
        public GARTATRO.Model.transitinfo updateStorageedit(string strDevicenumber, string strProject, string strProjectcontentnew, string strManager, string strChecked, string strCheckederid, string strCheckedername, string strId)
        {
            // Unlike the insert, any status other than "未审核" gets the current check time,
            // including rejections, while sb_storage still changes only on "审核通过".
            DateTime dtchecked = Convert.ToDateTime("1900-1-1", mg.cu());
            if (!String.Equals(strChecked, "未审核", StringComparison.Ordinal))
            {
                dtchecked = DateTime.Now;
            }

            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand command = conn.CreateCommand();
                command.CommandType = CommandType.Text;
                // Overwrites the record found by id with new content, manager and review fields,
                // and resets edittime to now; devicenumber and project stay as stored.
                command.CommandText = "UPDATE sb_storageedit SET projectcontentnew=@projectcontentnew,manager=@manager,edittime=@edittime,checked=@checked,checkederid=@checkederid,checkedername=@checkedername,checkedtime=@checkedtime where id=@id";
                command.Parameters.AddWithValue("@projectcontentnew", strProjectcontentnew);
                command.Parameters.AddWithValue("@manager", strManager);
                command.Parameters.AddWithValue("@edittime", DateTime.Now);
                command.Parameters.AddWithValue("@checked", strChecked);
                command.Parameters.AddWithValue("@checkederid", strCheckederid);
                command.Parameters.AddWithValue("@checkedername", strCheckedername);
                command.Parameters.AddWithValue("@checkedtime", dtchecked);
                command.Parameters.AddWithValue("@id", strId);

                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "UPDATE sb_storage SET  " + strStorageColumn(strProject, strProjectcontentnew) + " WHERE devicenumber=@devicenumber"; 
                cmd.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                cmd.Parameters.AddWithValue("@projectcontentnew", (object)strProjectcontentnew ?? DBNull.Value);

                if (conn.State == ConnectionState.Closed)
                {
                    conn.Open();
                }
                SqlTransaction trans = conn.BeginTransaction();

                try
                {
                    command.Transaction = trans;
                    cmd.Transaction = trans;
                    // cmd still runs when this UPDATE matched no id. An approved call with an
                    // unknown id therefore changes sb_storage and commits, with rowsnum left at 0.
                    trinfo.rowsnum = command.ExecuteNonQuery();

                    if (strChecked == "审核通过")
                    {
                        int num = cmd.ExecuteNonQuery();
                        if (trinfo.rowsnum > 0 && num > 0)
                        {
                            trinfo.rowsnum = 1;
                        }
                    }
                    
                    trans.Commit();
                    return trinfo;
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    exlog.insexception("sb_storageeditDAO.cs insStorageedit", ex.Message);
                    trinfo.strException = "更新库存异常。";
                    return trinfo;
                }
            }
        }

        /// <summary>
        /// This overload changes only the review fields. Content, manager and edittime keep their
        /// stored values, and strProjectcontentnew is used only for the sb_storage row.
        /// </summary>
        public GARTATRO.Model.transitinfo updateStorageedit(string strDevicenumber, string strProject, string strProjectcontentnew, string strChecked, string strCheckederid, string strCheckedername, string strId)
        {
            DateTime dtchecked = Convert.ToDateTime("1900-1-1", mg.cu());
            if (!String.Equals(strChecked, "未审核", StringComparison.Ordinal))
            {
                dtchecked = DateTime.Now;
            }
            
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand command = conn.CreateCommand();
                command.CommandType = CommandType.Text;
                command.CommandText = "UPDATE sb_storageedit SET checked=@checked,checkederid=@checkederid,checkedername=@checkedername,checkedtime=@checkedtime where id=@id";
                command.Parameters.AddWithValue("@checked", strChecked);
                command.Parameters.AddWithValue("@checkederid", strCheckederid);
                command.Parameters.AddWithValue("@checkedername", strCheckedername);
                command.Parameters.AddWithValue("@checkedtime", dtchecked);
                command.Parameters.AddWithValue("@id", strId);

                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "UPDATE sb_storage SET  " + strStorageColumn(strProject, strProjectcontentnew) + " WHERE devicenumber=@devicenumber";
                cmd.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                cmd.Parameters.AddWithValue("@projectcontentnew", (object)strProjectcontentnew ?? DBNull.Value);

                if (conn.State == ConnectionState.Closed)
                {
                    conn.Open();
                }
                SqlTransaction trans = conn.BeginTransaction();

                try
                {
                    command.Transaction = trans;
                    cmd.Transaction = trans;
                    // Same order as the other overload: the record update runs first, then the
                    // storage update only when approved, and both commit or roll back together.
                    trinfo.rowsnum = command.ExecuteNonQuery();

                    if (strChecked == "审核通过")
                    {
                        int num = cmd.ExecuteNonQuery();
                        if (trinfo.rowsnum > 0 && num > 0)
                        {
                            trinfo.rowsnum = 1;
                        }
                    }

                    trans.Commit();
                    return trinfo;
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    exlog.insexception("sb_storageeditDAO.cs insStorageedit", ex.Message);
                    trinfo.strException = "更新库存异常。";
                    return trinfo;
                }
            }
  
        }

        //库存列信息
        private string strStorageColumn(string strProject, string strProjectcontentnew){
            string strColumn = "";
            // Maps an edited field's display name to one sb_storage column assignment; for
            // example, "存放地点" yields "location=@projectcontentnew". Any other value, null
            // included, leaves the empty string, so the caller's UPDATE has nothing after SET and
            // throws when run, rolling back the caller's transaction.
            switch (strProject)
            {
                case "设备名称":
                    strColumn = "devicename=@projectcontentnew"; break;
                case "设备类别":
                    strColumn = "categories=@projectcontentnew"; break;
                case "设备序列号":
                    strColumn = "sn=@projectcontentnew"; break;
                case "设备数量":
                    strColumn = "actualinventory=@projectcontentnew"; break;
                case "设备型号":
                    strColumn = "type=@projectcontentnew"; break;
                case "存放地点":
                    strColumn = "location=@projectcontentnew"; break;
                case "详细配置":
                    strColumn = "configuration=@projectcontentnew"; break;
                case "设备图片":
                    strColumn = "picurl=@projectcontentnew"; break;
                case "库存状态":
                    strColumn = "state=@projectcontentnew"; break;

            }
            return strColumn; 
        
        }

        //查看设备库存修改明细   ---1.根据查询条件查询库存修改记录；2.根据ID查询库存修改记录
        public string strTiaojian(string strState, string strManager, string strChecker, string strDevicenumber, DateTime dtDateStar, DateTime dtDateEnd)
        {
            // Returns a condition without the WHERE keyword. For example, state "审核通过", manager
            // and checker "所有" and a blank device number give " [checked] = '审核通过' AND
            // [edittime]>='…' AND [edittime]<'…'" followed by spaces.
            string strManagerTemp; string strCheckerTemp; string strDevicenumberTemp; string strCheckedTemp;
            string strTiaojian;
            // "所有" drops the filter. Any other value, with null treated as an empty string,
            // becomes an exact match with single quotes doubled.
            if (strManager == "所有")
            {
                strManagerTemp = "";
            }
            else { strManagerTemp = "AND [manager]='" + (strManager ?? "").Replace("'", "''") + "'"; }

            if (strChecker == "所有")
            {
                strCheckerTemp = "";
            }
            else { strCheckerTemp = " AND [checkedername] = '" + (strChecker ?? "").Replace("'", "''") + "'"; }

            // For a null or whitespace-only device number, the fragment is that value itself: null
            // concatenates as nothing, and whitespace stays as spaces.
            if (!String.IsNullOrWhiteSpace(strDevicenumber))
            {
                strDevicenumberTemp = " AND [devicenumber] = '" + strDevicenumber.Replace("'", "''") + "'"; 
            }
            else { strDevicenumberTemp = strDevicenumber; }

            // "未通过" matches every status except "未审核" and "审核通过"; any other state is matched
            // exactly.
            if (strState == "未通过")
            {
                strCheckedTemp = " [checked] != '未审核' AND [checked] != '审核通过'";
            }
            else { strCheckedTemp = " [checked] = '" + (strState ?? "").Replace("'", "''") + "'"; }

            // The dates are written with DateTime.ToString() under the current culture, so SQL
            // Server must be able to parse that format. The range includes the start and excludes
            // the end.
            strTiaojian = strCheckedTemp + " AND [edittime]>='" + dtDateStar.ToString() + "' AND [edittime]<'" + dtDateEnd.ToString() + "' " + strDevicenumberTemp + " " + strManagerTemp + " " + strCheckerTemp;

            return strTiaojian;

        }
        public GARTATRO.Model.datasetinfo selectStorageeidt_tiaojian(string strTiaojian)
        {
            // Expects strTiaojian to be a fragment like the one strTiaojian returns, since it is
            // placed directly after WHERE. Results come in ascending id order, unlike the paged
            // queries.
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlDataAdapter adp = new SqlDataAdapter("select [id],[devicenumber],[project],[projectcontentold],[projectcontentnew],[manager],CONVERT(varchar(100),[edittime], 20) AS edittime,[checked],[checkederid],[checkedername], CONVERT(varchar(100),[checkedtime], 20) AS checkedtime from sb_storageedit WHERE " + strTiaojian + " order by [id] ", conn);

                DataSet ds = new DataSet();

                try
                {
                    adp.Fill(ds);
                    dsinfo.ds = ds;
                    return dsinfo;
                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_storageeditDAO.cs selectStorageeidt_tiaojian", ex.Message);
                    dsinfo.strException = "查询明细异常。";
                    return dsinfo;
                }
            }
        }

        //查询1条编辑情况 根据ID
        public GARTATRO.Model.datasetinfo selectStorageedit_id(string strId)
        {
            // Returns the full row with unconverted columns for one id; an unknown id gives an
            // empty table, not an error.
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlDataAdapter adp = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select * from [sb_storageedit] WHERE id=@id";
                cmd.Parameters.AddWithValue("@id", strId);
                adp.SelectCommand = cmd;

                try
                {
                    adp.Fill(ds);
                    dsinfo.ds = ds;
                    return dsinfo;
                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_storageeditDAO.cs selectStorageedit_id", ex.Message);
                    dsinfo.strException = "查询设备库存修改异常。";
                    return dsinfo;
                }
            }
        }

        /// <summary>
        /// Unlike the other condition-taking methods, the text goes straight after the table name,
        /// so the caller must include the WHERE keyword; an empty string counts every row.
        /// </summary>
        public int selectRows(string strTiaojian)
        {
            int numRows = 0;
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select COUNT(*) from sb_storageedit  " + strTiaojian;

                try
                {
                    //打开connection
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    object obj = cmd.ExecuteScalar();
                    if (obj != null)
                    {
                        numRows = Convert.ToInt32(obj, mg.cu());
                    }
                    return numRows;
                }
                catch (Exception ex)
                {
                    // Errors return 0, which callers cannot tell apart from an empty match.
                    exlog.insexception("sb_storageeditDAO.cs selectRows", ex.Message);
                    return 0;
                }
            }
        }
        
        //根据查询条件查询库存修改记录
        public GARTATRO.Model.datasetinfo SelectList(int nStar, int Record_Per_Page, string strTiaojian)
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // The condition appears twice so that the skipped ids are drawn from the same
                // filtered set. For example, nStar = 20 and Record_Per_Page = 10 return the 21st
                // to 30th newest matching rows, and nStar = 0 skips nothing.
                cmd.CommandText = "select TOP " + Record_Per_Page.ToString() + " [id],[devicenumber],[project],[projectcontentold],[projectcontentnew],[manager],CONVERT(varchar(100),[edittime], 20) AS edittime,[checked],[checkederid],[checkedername], CONVERT(varchar(100),[checkedtime], 20) AS checkedtime from sb_storageedit where " + strTiaojian + "  AND(id not in (select TOP " + nStar.ToString() + " id from sb_storageedit where " + strTiaojian + " Order by id desc)) order by id desc";

                SqlDataAdapter adp = new SqlDataAdapter();
                DataSet ds = new DataSet();
                adp.SelectCommand = cmd;
                try
                {
                    adp.Fill(ds);
                    dsinfo.ds = ds;
                    return dsinfo;
                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_storageeditDAO.cs SelectList", ex.Message);
                    dsinfo.strException = "查询明细异常。";
                    return dsinfo;
                }

            }
        }
    }
}
