/*
 * Reads and writes rows of the sb_inventory stock-count table in SQL Server through ADO.NET,
 * opening one short-lived connection per call. Each method builds its connection string by passing
 * the configured "lsstring" entry through configstringDAO.Decryplssting and runs one parameterised
 * statement. It wraps the outcome in a fresh datasetinfo (for queries) or transitinfo (for
 * writes), stores that in the shared field and returns it. Exceptions do not propagate: each catch
 * hands a method tag and the exception message to exlog.insexception and returns the object with
 * strException set, so callers must check strException before using ds or the counts.
 * inventorystate starts at "未开始" on insert, becomes "盘点中" when a count is recorded, and takes
 * whatever value the finishing update supplies. The open-row queries and both Rows overloads leave
 * out rows in "完成".
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;

namespace CALDATO.DAL_SQL
{
    /// <summary>
    /// The only fields are the result holders and helpers below. Every method replaces its result
    /// holder with a new object before use, so an object returned by one call is not changed when a
    /// later call reassigns the field.
    /// </summary>
    public class sb_inventoryDAO
    {

        /// <summary>
        /// Used only by the two Rows overloads, as the second argument to Convert.ToInt16.
        /// </summary>
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();

        //转移信息
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();

        /// <summary>
        /// Result holder for the query methods. Each of them assigns a new instance here first, so
        /// a returned datasetinfo is not reused by a later query.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();

        //创建异常记录对象
        GARTATRO.DAL_SQL.ls_exception exlog = new GARTATRO.DAL_SQL.ls_exception();

        //创建ls_configstring数据访问层对象
        GARTATRO.DAL_SQL.ls_configstring configstringDAO = new GARTATRO.DAL_SQL.ls_configstring();
        /// <summary>
        /// 查找条件盘点，盘点状态为未开始和盘点中
        /// </summary>
        /// <returns>盘点数据集信息</returns>
        public GARTATRO.Model.datasetinfo SelectInventory(string strCategories)
        {
            // A fresh result is created first so that a ds or strException left over from an
            // earlier call cannot leak into this one.
            dsinfo = new GARTATRO.Model.datasetinfo();
            //创建数据库对象
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                // Returns the rows of one category that are not yet "完成". CONVERT style 23 renders
                // inventorydate as yyyy-mm-dd and style 20 renders checktime as yyyy-mm-dd
                // hh:mi:ss, so both columns arrive as strings, not DateTime values.
                SqlCommand cmd = conn.CreateCommand();  //创建DB数据库命令对象
                //SQL数据库
                cmd.CommandText = "select [id]\r\n      ,CONVERT(varchar(100),[inventorydate],23) AS inventorydate\r\n      ,[devicenumber]\r\n      ,[devicename]\r\n      ,[categories]\r\n      ,[type]\r\n      ,[configuration]\r\n      ,[unit]\r\n      ,[actualinventory]\r\n      ,[sn]\r\n      ,[location]\r\n      ,[state]\r\n      ,[checknumber]\r\n      ,[checker]\r\n\t  ,CONVERT(varchar(100),[checktime],20) AS checktime\r\n      ,[inventorystate]\r\n      ,[remarks]  from [sb_inventory] where inventorystate!='完成' AND categories=@categories";
                //防注入
                cmd.Parameters.AddWithValue("@categories", strCategories);
                // No Open call is needed, because Fill opens a closed connection itself and closes
                // it again afterwards. The using block then disposes the connection.
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    // Matching rows land in ds.Tables[0]. If nothing matches, the table is empty
                    // rather than an error is raised, so ds is still assigned and strException
                    // stays unset.
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                //收到异常，则输出异常信息
                catch (Exception ee)
                {
                    // This tag is shared with select_Inventory and with the filtered
                    // SelectInventory, so log entries from these three methods carry the same
                    // label.
                    exlog.insexception("sb_inventoryDAO.cs select_Inventory", ee.Message);
                    dsinfo.strException = "查询盘点异常。";
                    // ds is not assigned on this path, so callers detect the failure only through
                    // strException.
                    return dsinfo;
                }
            }
            // Reached on success, with ds holding the result set.
            return dsinfo;
        }
        /// <summary>
        /// 查找条件盘点，盘点状态不为完成
        /// </summary>
        /// <returns>盘点数据集信息</returns>
        public GARTATRO.Model.datasetinfo select_Inventory()
        {
            // Same flow as the category overload but with no category filter. It returns every
            // column of all rows whose state is not "完成".
            dsinfo = new GARTATRO.Model.datasetinfo();
            //创建数据库对象
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();  //创建DB数据库命令对象
                //SQL数据库
                cmd.CommandText = "select * from [sb_inventory] where inventorystate!='完成'";
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                //收到异常，则输出异常信息
                catch (Exception ee)
                {
                    exlog.insexception("sb_inventoryDAO.cs select_Inventory", ee.Message);
                    dsinfo.strException = "查询盘点异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }



        /// <summary>
        /// 计算未完成的条目
        /// </summary>
        /// <returns>未完成的条目数</returns>
        public int Rows()
        {
            // Starts at 0, so both a null scalar and a caught exception report zero open rows. The
            // return value alone does not separate an empty table from a failed query.
            int nRowCount = 0;
            //创建数据库对象
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                // Counts rows whose state is not "完成". Under SQL comparison rules, a row with a
                // NULL inventorystate does not satisfy != and is therefore not counted.
                SqlCommand cmd = conn.CreateCommand();  //创建DB数据库命令对象
                //SQL数据库
                cmd.CommandText = "select Count(*) from [sb_inventory] where inventorystate!='完成'";
                try
                {
                    // Unlike Fill, ExecuteScalar needs an open connection. Opening it inside the
                    // try means a connection failure is also logged and reported as 0.
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    object result = cmd.ExecuteScalar();
                    // COUNT(*) always returns exactly one row, so result holds the count whenever
                    // the query succeeds.
                    if (result != null)
                    {
                        nRowCount = Convert.ToInt16(result, mg.cu());
                    }
                }
                //收到异常，则输出异常信息
                catch (Exception ee)
                {
                    exlog.insexception("sb_inventoryDAO.cs Rows", ee.Message);
                    return 0;
                }
            }
            return nRowCount;
        }
        /// <summary>
        /// 计算未完成的条目
        /// </summary>
        /// <returns>未完成的条目数</returns>
        public int Rows(string strCategories)
        {
            // Same count as Rows(), restricted to one category through @categories. A category
            // with no rows simply yields 0.
            int nRowCount = 0;
            //创建数据库对象
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();  //创建DB数据库命令对象
                //SQL数据库
                cmd.CommandText = "select Count(*) from [sb_inventory] where inventorystate!='完成' AND categories=@categories";
                //防注入
                cmd.Parameters.AddWithValue("@categories", strCategories);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    object result = cmd.ExecuteScalar();
                    if (result != null)
                    {
                        nRowCount = Convert.ToInt16(result, mg.cu());
                    }
                }
                //收到异常，则输出异常信息
                catch (Exception ee)
                {
                    // Logged under the same "Rows" tag as the parameterless overload, and likewise
                    // returns 0 on failure.
                    exlog.insexception("sb_inventoryDAO.cs Rows", ee.Message);
                    return 0;
                }
            }
            return nRowCount;
        }
        /// <summary>
        /// 按条件查询
        /// </summary>
        /// <returns>盘点数据集信息</returns>
        public GARTATRO.Model.datasetinfo SelectInventory(string strCategories,string strInventorystate,string strDevicenumber, DateTime dtStar, DateTime dtEnd)
        {
            // The original filter values are saved here because the three parameters are
            // overwritten below with SQL fragments. Null becomes "" so that the bound parameter is
            // an empty string, not null.
            string strCategoriesValue = strCategories ?? "";
            string strInventorystateValue = strInventorystate ?? "";
            string strDevicenumberValue = strDevicenumber ?? "";

            // The literal "所有" switches a filter off. Any other value, including "" or null, adds
            // an equality clause. Example: a category of "所有" drops the category filter, while a
            // category of "" filters on categories = ''.
            if (strCategories == "所有")
            {
                strCategories = "";
            }
            else
            {
                strCategories = " AND categories=@categories";
            }
            if (strInventorystate == "所有") {
                strInventorystate = "";
            } else {
                strInventorystate = " AND inventorystate=@inventorystate";
            }if (strDevicenumber != "") {
                // The device filter is skipped only for "". The value "所有" has no special meaning
                // here, so it is matched literally as a device number.
                strDevicenumber = " AND devicenumber=@devicenumber";
            }

            dsinfo = new GARTATRO.Model.datasetinfo();
            //创建数据库对象
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                // Both date bounds are inclusive. Because inserts store inventorydate as a date at
                // midnight, day-only bounds match whole days. The fragments follow the date range
                // in the order state, device, category; each begins with " AND", so their order
                // does not change the result. Example: ("所有", "盘点中", "", d1, d2) appends only "
                // AND inventorystate=@inventorystate" and binds @dtStar, @dtEnd and
                // @inventorystate.
                SqlCommand cmd = conn.CreateCommand();  //创建DB数据库命令对象
                //SQL数据库
                cmd.CommandText = "select [id]\r\n      ,CONVERT(varchar(100),[inventorydate],23) AS inventorydate\r\n      ,[devicenumber]\r\n      ,[devicename]\r\n      ,[categories]\r\n      ,[type]\r\n      ,[configuration]\r\n      ,[unit]\r\n      ,[actualinventory]\r\n      ,[sn]\r\n      ,[location]\r\n      ,[state]\r\n      ,[checknumber]\r\n      ,[checker]\r\n\t  ,CONVERT(varchar(100),[checktime],20) AS checktime\r\n      ,[inventorystate]\r\n      ,[remarks] from [sb_inventory] where inventorydate>=@dtStar AND inventorydate<=@dtEnd " + strInventorystate + strDevicenumber + strCategories;
                //防注入
                cmd.Parameters.AddWithValue("@dtStar", dtStar);
                cmd.Parameters.AddWithValue("@dtEnd", dtEnd);
                // Each parameter is bound only when its clause was appended. The tests use the
                // rewritten variables, so the parameter list matches the placeholders in the SQL;
                // the bound values come from the saved copies.
                if (strCategories != "")
                {
                    cmd.Parameters.AddWithValue("@categories", strCategoriesValue);
                }
                if (strInventorystate != "")
                {
                    cmd.Parameters.AddWithValue("@inventorystate", strInventorystateValue);
                }
                if (!string.IsNullOrEmpty(strDevicenumber))
                {
                    cmd.Parameters.AddWithValue("@devicenumber", strDevicenumberValue);
                }
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    // The same date-formatting conversions as in the category query apply here, so
                    // callers see string dates.
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                //收到异常，则输出异常信息
                catch (Exception ee)
                {
                    exlog.insexception("sb_inventoryDAO.cs select_Inventory", ee.Message);
                    dsinfo.strException = "查询盘点异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 按条件查询
        /// </summary>
        /// <param name="strId"></param>
        public GARTATRO.Model.datasetinfo select_Inventory_id(string strId)
        {

            // Returns every column of the row whose id equals strId, whatever its state, so
            // finished counts are included too. An unknown id gives an empty table.
            dsinfo = new GARTATRO.Model.datasetinfo();
            //创建数据库对象
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();  //创建DB数据库命令对象
                //SQL数据库
                cmd.CommandText = "select *  from [sb_inventory] where id=@id";
                //防注入
                cmd.Parameters.AddWithValue("@id", strId);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                //收到异常，则输出异常信息
                catch (Exception ee)
                {
                    exlog.insexception("sb_inventoryDAO.cs select_Inventory_id", ee.Message);
                    dsinfo.strException = "查询盘点异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 按条件查询
        /// </summary>
        /// <param name="strDevicenumber"></param>
        public GARTATRO.Model.datasetinfo select_Inventory_device(string strDevicenumber)
        {

            // Returns all open (not "完成") rows whose devicenumber matches. There can be more than
            // one row, and all of them come back in ds.Tables[0].
            dsinfo = new GARTATRO.Model.datasetinfo();
            //创建数据库对象
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();  //创建DB数据库命令对象
                //SQL数据库
                cmd.CommandText = "select *  from [sb_inventory] where inventorystate!='完成' AND  devicenumber=@devicenumber";
                //防注入
                cmd.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                //收到异常，则输出异常信息
                catch (Exception ee)
                {
                    exlog.insexception("sb_inventoryDAO.cs select_Inventory_device", ee.Message);
                    dsinfo.strException = "查询盘点异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }






        /// <summary>
        /// 插入盘点
        /// </summary>
        /// <returns>转移信息</returns>
        public GARTATRO.Model.transitinfo insInventory(string strDevicenumber, string strDevicename, string strCategories, string strType, string strConfiguration, string strUnit, string strActualinventory, string strSn, string strLocation, string strState)
        {
            // Creates a new count row. checknumber, checker, checktime and remarks are left out of
            // the column list; in this class only the upInventory overloads write them.
            trinfo = new GARTATRO.Model.transitinfo();
            //创建数据库对象
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();  //创建DB数据库命令对象
                //SQL数据库
                cmd.CommandType = CommandType.Text;
                // inventorydate is bound to today's date at midnight by the local clock of the
                // machine running this code, which lets the date-range search match it with
                // day-only bounds.
                cmd.CommandText = "INSERT INTO sb_inventory (inventorydate,devicenumber,devicename,categories,type,configuration,unit,actualinventory,sn,location,state,inventorystate) VALUES (@inventorydate,@devicenumber,@devicename,@categories,@type,@configuration,@unit,@actualinventory,@sn,@location,@state,@inventorystate)";
                //防注入
                cmd.Parameters.AddWithValue("@inventorydate", DateTime.Now.Date);
                cmd.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                cmd.Parameters.AddWithValue("@devicename", strDevicename);
                cmd.Parameters.AddWithValue("@categories", strCategories);
                cmd.Parameters.AddWithValue("@type", strType);
                cmd.Parameters.AddWithValue("@configuration", strConfiguration);
                cmd.Parameters.AddWithValue("@unit", strUnit);
                // Every value here, including the stock quantity, is bound as a string. SQL Server
                // converts each one to its column type when the statement runs, and a value that
                // cannot convert raises an error that lands in the catch.
                cmd.Parameters.AddWithValue("@actualinventory", strActualinventory);
                cmd.Parameters.AddWithValue("@sn", strSn);
                cmd.Parameters.AddWithValue("@location", strLocation);
                cmd.Parameters.AddWithValue("@state", strState);
                // Every new row starts in the first of the three states.
                cmd.Parameters.AddWithValue("@inventorystate", "未开始");
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        
                        conn.Open();
                    }
                    // rowscount receives the affected-row count, normally 1 for this single-row
                    // insert.
                    trinfo.rowscount = cmd.ExecuteNonQuery();
                }
                //收到异常，则输出异常信息
                catch (Exception ee)
                {
                    exlog.insexception("sb_inventoryDAO.cs insInventory", ee.Message);
                    trinfo.strException = "插入库存异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 修改盘点数量
        /// </summary>
        /// <returns>转移信息</returns>
        public GARTATRO.Model.transitinfo upInventory(string strId, int nNumber, string strManager)
        {
            // Records a count. It stores nNumber as checknumber, the manager as checker and the
            // current local time as checktime, and moves the row to "盘点中". Calling it again on the
            // same id overwrites the previous count, checker and time.
            trinfo = new GARTATRO.Model.transitinfo();
            //创建数据库对象
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();  //创建DB数据库命令对象
                //SQL数据库
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "UPDATE sb_inventory SET checknumber =@checknumber,checker=@checker, checktime=@checktime,inventorystate=@inventorystate WHERE id=@id";
                //防注入
                cmd.Parameters.AddWithValue("@id", strId);
                cmd.Parameters.AddWithValue("@checknumber", nNumber);
                cmd.Parameters.AddWithValue("@checktime", DateTime.Now);
                cmd.Parameters.AddWithValue("@checker", strManager);
                cmd.Parameters.AddWithValue("@inventorystate", "盘点中");
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // rowsnum becomes 1 only when a row matched the id. An unknown id leaves
                    // rowsnum as the new transitinfo had it and strException unset, so the miss is
                    // not reported as an error.
                    if (cmd.ExecuteNonQuery() > 0) 
                    {
                        trinfo.rowsnum = 1;
                    }
                }
                //收到异常，则输出异常信息
                catch (Exception ee)
                {
                    exlog.insexception("sb_inventoryDAO.cs upInventory", ee.Message);
                    trinfo.strException = "更新盘点异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 修改盘点状态
        /// </summary>
        /// <returns>转移信息</returns>
        public GARTATRO.Model.transitinfo upInventory(string strId, string strInventorystate)
        {
            // Sets only inventorystate, to whatever value the caller passes. The values are not
            // checked here against the three states named in the field notes.
            trinfo = new GARTATRO.Model.transitinfo();
            //创建数据库对象
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();  //创建DB数据库命令对象
                //SQL数据库
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "UPDATE sb_inventory SET inventorystate =@inventorystate WHERE id=@id";
                //防注入
                cmd.Parameters.AddWithValue("@id", strId);
                cmd.Parameters.AddWithValue("@inventorystate", strInventorystate);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // Same convention as the count update: rowsnum is 1 when the id matched, and
                    // is left untouched otherwise.
                    if (cmd.ExecuteNonQuery() > 0)
                    {
                        trinfo.rowsnum = 1;
                    }
                }
                //收到异常，则输出异常信息
                catch (Exception ee)
                {
                    exlog.insexception("sb_inventoryDAO.cs upInventory", ee.Message);
                    trinfo.strException = "更新盘点异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 结束盘点
        /// </summary>
        /// <returns>转移信息</returns>
        public GARTATRO.Model.transitinfo upInventory(string strId, string strInventorystate,string strRemarks,string strManager)
        {
            // Finishing update. It writes the supplied state, the remarks and the checker, and
            // leaves checknumber and checktime as the count update set them. Passing "完成" removes
            // the row from the open-row queries and from both Rows counts.
            trinfo = new GARTATRO.Model.transitinfo();
            //创建数据库对象
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();  //创建DB数据库命令对象
                //SQL数据库
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "UPDATE sb_inventory SET inventorystate =@inventorystate,remarks=@remarks,checker=@checker WHERE id=@id";
                //防注入
                cmd.Parameters.AddWithValue("@id", strId);
                cmd.Parameters.AddWithValue("@inventorystate", strInventorystate);
                cmd.Parameters.AddWithValue("@remarks", strRemarks);
                cmd.Parameters.AddWithValue("@checker", strManager);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // The checker is overwritten here, so the finishing manager replaces whoever
                    // recorded the count.
                    if (cmd.ExecuteNonQuery() > 0)
                    {
                        trinfo.rowsnum = 1;
                    }
                }
                //收到异常，则输出异常信息
                catch (Exception ee)
                {
                    // All three upInventory overloads log under the same tag.
                    exlog.insexception("sb_inventoryDAO.cs upInventory", ee.Message);
                    trinfo.strException = "更新盘点异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }


        #region 字段说明
        //盘点
        //盘点状态默认为未开始，修改时为盘点中和完成
        //这里面的东西分别是
        //id 这个是唯一的 ，可以根据这个id修改该条代码
        //inventorydate 这个是盘点日期，插入时取当天日期
        //devicenumber 这个是设备编号
        //devicename               设备名称
        //categories             设备类型
        //type             设备型号
        //configuration             设备配置
        //unit            单位
        //actualinventory           库存数量
        //sn          sn码
        //location           存放地点
        //state            保存状态
        //checknumber 这个是盘点数量 盘点前是没有的/可以修改 显示实际盘点数
        //checker         盘点人
        //checktime          盘点时间
        //inventorystate         盘点状态是未开始、盘点中和完成状态，盘点前是未开始，盘点时是盘点中，结束时变成完成状态
        //remarks        备注 结束盘点时写入
        #endregion
    }
}
