/*
 * Serves the equipment stock table and its pending edit records. Stock queries pick a DAO query
 * from the category and keyword given, and several rename columns so the caller gets Chinese
 * display headers. SelectStorageTesting also reads each device's testing records and drops devices
 * not yet due for testing. Edit records are inserted or merged into a pending one for the same
 * device and field; when listed, ConvertDs turns stored category and location ids into names. A
 * set StrException on a DAO result stops further processing.
 */
using GARTATRO.Model;
using GARTATRO.DAL_SQL;
using System.Data;
using SB.DAL_SQL;

namespace SB.BLL
{
    public class SBStorage
    {
        readonly LSPublicClassDAO lSPublicClassDAO = new LSPublicClassDAO();
        readonly SBCategoriesDAO CategoriesDAO = new SBCategoriesDAO();
        private readonly Mg mg = new Mg();  //公共函数类
        readonly SBLocationDAO locationDAO = new SBLocationDAO();
        readonly SBStorageDAO storageDAO = new SBStorageDAO();
        readonly SBStoragEditDAO storageeditDAO = new SBStoragEditDAO();
        /// <summary>
        /// trinfo and dsinfo hold the last result from the methods that assign them. ConvertDs
        /// works on its own parameter of the same name, not on this field.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();
        readonly SBTestingDAO testingDAO = new SBTestingDAO();
        #region 库存表
        //1.3.1获得库存信息
        public DataSetInfo SelectStorage(string Categories, string Device, string State, bool bl0)
        {

            // The DAO result goes straight into DeviceName, so its columns must match the list
            // DeviceName renames and removes.
            return DeviceName(storageDAO.SelectStorage(Categories, Device, State, bl0));
        }
        /// <summary>
        /// An error result, which has no Ds, is passed back unchanged; otherwise Ds and its first
        /// table must hold every listed column, or the renames and removals throw.
        /// </summary>
        public DataSetInfo DeviceName(DataSetInfo dsinfoDevice)
        {
            // A null argument is returned as null.
            if (dsinfoDevice != null && dsinfoDevice.StrException == null)
            {
                dsinfoDevice.Ds.Tables[0].Columns["devicenumber"].ColumnName = "设备编号";
                dsinfoDevice.Ds.Tables[0].Columns["devicename"].ColumnName = "设备名称";
                dsinfoDevice.Ds.Tables[0].Columns["categoriesname"].ColumnName = "类别";
                dsinfoDevice.Ds.Tables[0].Columns["actualinventory"].ColumnName = "库存数量";
                dsinfoDevice.Ds.Tables[0].Columns["unit"].ColumnName = "单位";
                dsinfoDevice.Ds.Tables[0].Columns["sn"].ColumnName = "序列号";
                dsinfoDevice.Ds.Tables[0].Columns["id"].ColumnName = "序号";
                dsinfoDevice.Ds.Tables[0].Columns["type"].ColumnName = "型号";
                dsinfoDevice.Ds.Tables[0].Columns["configuration"].ColumnName = "详细参数";
                dsinfoDevice.Ds.Tables[0].Columns["unitprice"].ColumnName = "单价（元）";
                dsinfoDevice.Ds.Tables[0].Columns["locationname"].ColumnName = "存放地点";
                dsinfoDevice.Ds.Tables[0].Columns["state"].ColumnName = "设备状态";
                dsinfoDevice.Ds.Tables[0].Columns["picurl"].ColumnName = "图片名称";
                dsinfoDevice.Ds.Tables[0].Columns["testingdays"].ColumnName = "检测周期";
                // location, A1 to A3 and categories are dropped after the renames, leaving the
                // renamed categoriesname as the only category column.
                dsinfoDevice.Ds.Tables[0].Columns.Remove("location");
                dsinfoDevice.Ds.Tables[0].Columns.Remove("A1");
                dsinfoDevice.Ds.Tables[0].Columns.Remove("A2");
                dsinfoDevice.Ds.Tables[0].Columns.Remove("A3");
                dsinfoDevice.Ds.Tables[0].Columns.Remove("categories");
            }
            return dsinfoDevice;
        }
        //1.3.1获得库存信息
        public DataSetInfo SelectStorage(string strCategories, string strDevicename)
        {
            // Only the exact, case-sensitive string 所有 selects the query with no category filter.
            // Any other value, including null, is passed on as the category.
            if (string.Equals(strCategories, "所有", System.StringComparison.Ordinal))
            {
                dsinfo = storageDAO.SelectStorage(strDevicename);
            }
            else
            {
                dsinfo = storageDAO.SelectStorage(strCategories, strDevicename);
            }
            return dsinfo;
        }
        //1.3.1获得库存信息 与免登陆
        public DataSetInfo SelectStorageM(string strCategories, string strkey)
        {
            // There are four cases. 所有 with a blank key lists everything; 所有 with a key uses
            // SelectStorageMB; a category with a blank key lists that category; a category with a
            // key filters on both. A key that is null, empty or only whitespace counts as blank.
            if (string.Equals(strCategories, "所有", System.StringComparison.Ordinal))
            {
                if (string.IsNullOrWhiteSpace(strkey))
                {
                    dsinfo = storageDAO.SelectStorageM();
                }
                else
                {
                    dsinfo = storageDAO.SelectStorageMB(strkey);
                }
            }
            else
            {
                if (string.IsNullOrWhiteSpace(strkey))
                {
                    dsinfo = storageDAO.SelectStorageM(strCategories);
                }
                else
                {
                    dsinfo = storageDAO.SelectStorageM(strCategories, strkey);
                }

            }
            return dsinfo;
        }
        //1.3.1获得库存信息
        public DataSetInfo SelectStorageDevicenumber(string strDevicenumber)
        {
            return storageDAO.SelectDevicenumber(strDevicenumber);
        }
        //1.3.3获得指定类别设备数量
        public int SelectRowsCount(string strCategories)
        {
            return lSPublicClassDAO.Rows("sb_storage", "categories", strCategories);
        }
        // 1.3.4 设备是否存在
        public int RowsDeviceNumber(string strDevicenumber)
        {
            // A count above zero means the device number is already in stock.
            return lSPublicClassDAO.Rows("sb_storage", "devicenumber", strDevicenumber);
        }
        //1.3.5获得库存
        public decimal GetActualinventory(string Devicenumber)
        {
            return storageDAO.GetActualinventory(Devicenumber);
        }
        //1.3.6 获得检测周期
        public int GetTestingdays(string Devicenumber)
        {
            return storageDAO.GetTestingdays(Devicenumber);
        }
        //1.3.7 获得类别
        public string GetCategories(string Devicenumber)
        {
            return storageDAO.GetCategories(Devicenumber);
        }
        //1.3.9 按类别和设备名称模糊查询库存、时间
        public DataSetInfo SelectStorageTesting(string strCategories, string strDevice, string strDays)
        {
            // Stock rows are fetched first, then one testing query runs per stock row.
            dsinfo = storageDAO.SelectStorageTesting(strCategories, strDevice);
            if (dsinfo.StrException != null)
            {
                return dsinfo;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // ds keeps the stock DataSet, because dsinfo is reassigned to each device's
                // testing result inside the loop.
                DataSet ds = dsinfo.Ds;
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    dsinfo = testingDAO.SelectTestingDevicenumber(ds.Tables[0].Rows[i]["devicenumber"].ToString());
                    if (dsinfo.StrException != null)
                    {
                        // A failed testing query returns its error at once, and the rows already
                        // deleted from ds are not returned.
                        return dsinfo;
                    }
                    // A device with no testing record is kept whatever strDays is, and the string
                    // - turns the due filter off for every row.
                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                    {
                        if (strDays != "-")
                        {
                            // Takes whole days since the testingtime of the first testing row, so
                            // 20.7 days gives 20. With testingdays 30 and 20 days elapsed, strDays
                            // 5 gives 25 < 30 and the row is dropped, while strDays 10 gives 30
                            // and the row stays. Kept rows are those due within strDays days.
                            // strDays and testingdays must parse as integers, or Convert.ToInt32
                            // throws.
                            double days2 = System.Math.Truncate((System.DateTime.Now - System.Convert.ToDateTime(dsinfo.Ds.Tables[0].Rows[0]["testingtime"].ToString(), mg.Cu())).TotalDays);
                            if (days2 + System.Convert.ToInt32(strDays, mg.Cu()) < System.Convert.ToInt32(ds.Tables[0].Rows[i]["testingdays"].ToString(), mg.Cu()))
                            {
                                // Delete followed by AcceptChanges takes the row out of the
                                // collection. The next row then moves into index i, so i-- makes
                                // the loop test that index again.
                                ds.Tables[0].Rows[i].Delete();
                                ds.Tables[0].Rows[i].AcceptChanges();
                                i--;
                            }
                        }
                    }//2检测过
                }
                // The object returned is the last device's testing result with the filtered stock
                // DataSet put into it. Its StrException is null, since every error was returned
                // earlier.
                dsinfo.Ds = ds;
            }
            return dsinfo;
        }
        //改变列名
        public DataSetInfo SelectStorageTestingName(string strCategories, string strDevice, string strDays)
        {
            // An error result from SelectStorageTesting has no DataSet, so it is passed straight
            // back before the column calls below.
            dsinfo = SelectStorageTesting(strCategories, strDevice, strDays);
            if (dsinfo.StrException != null)
            {
                return dsinfo;
            }
            // picurl is removed and the other columns are renamed. Each name must exist in the
            // stock query's table, or the rename throws.
            dsinfo.Ds.Tables[0].Columns.Remove("picurl");
            dsinfo.Ds.Tables[0].Columns["id"].ColumnName = "序号";
            dsinfo.Ds.Tables[0].Columns["devicenumber"].ColumnName = "设备编号";
            dsinfo.Ds.Tables[0].Columns["devicename"].ColumnName = "设备名称";
            dsinfo.Ds.Tables[0].Columns["categories"].ColumnName = "类别";
            dsinfo.Ds.Tables[0].Columns["type"].ColumnName = "型号";
            dsinfo.Ds.Tables[0].Columns["configuration"].ColumnName = "详细配置";
            dsinfo.Ds.Tables[0].Columns["testingdays"].ColumnName = "检测周期";
            dsinfo.Ds.Tables[0].Columns["unit"].ColumnName = "单位";
            dsinfo.Ds.Tables[0].Columns["actualinventory"].ColumnName = "数量";
            dsinfo.Ds.Tables[0].Columns["sn"].ColumnName = "序列号";
            dsinfo.Ds.Tables[0].Columns["unitprice"].ColumnName = "单价";
            dsinfo.Ds.Tables[0].Columns["locationname"].ColumnName = "存放地点";
            dsinfo.Ds.Tables[0].Columns["state"].ColumnName = "状态";
            // 数量 is moved to index 7 while location and A1 to A3 are still present. Its final
            // index therefore drops by one for each of those four that sits before it.
            dsinfo.Ds.Tables[0].Columns["数量"].SetOrdinal(7);

            dsinfo.Ds.Tables[0].Columns.Remove("location");
            dsinfo.Ds.Tables[0].Columns.Remove("A1");
            dsinfo.Ds.Tables[0].Columns.Remove("A2");
            dsinfo.Ds.Tables[0].Columns.Remove("A3");
            return dsinfo;
        }
        #endregion
        #region 精简
        //1.5.1 添加变动
        public TransitInfo InsStorageEdit(string strDevicenumber, string strProject, string strProjectcontentold, string strProjectcontentnew, string strManager, string strChecked, string strCheckederid, string strCheckedername)
        {
            // A pending record is looked up by device number, field and the state 未审核, and a
            // non-empty id means one exists. The update call is not given strProjectcontentold, so
            // repeated edits to one field before review reuse a single record.
            string strId = storageeditDAO.SelectStorageEdit(strDevicenumber, strProject, "未审核");
            if (strId != string.Empty)
            {
                trinfo = storageeditDAO.UpdateStorageEdit(strDevicenumber, strProject, strProjectcontentnew, strManager, strChecked, strCheckederid, strCheckedername, strId);
            }
            else
            {
                trinfo = storageeditDAO.Ins(strDevicenumber, strProject, strProjectcontentold, strProjectcontentnew, strManager, strChecked, strCheckederid, strCheckedername);
            }
            return trinfo;
        }
        public TransitInfo UpdateStorageEdit(string strDevicenumber, string strProject, string strProjectcontentnew, string strChecked, string strCheckederid, string strCheckedername, string strId)
        {
            return storageeditDAO.UpdateStorageEdit(strDevicenumber, strProject, strProjectcontentnew, strChecked, strCheckederid, strCheckedername, strId);
        }
        public DataSetInfo SelectStorageEditId(string strId)
        {
            dsinfo = storageeditDAO.SelectStorageEditId(strId);
            return dsinfo;
        }
        //5.1获取库存变动表
        public DataSetInfo SelectStorageEdit()
        {
            // ConvertDs runs only on a result without StrException, because an error result has no
            // DataSet to read.
            dsinfo = storageeditDAO.SelectStorageedit();
            if (dsinfo.StrException != null)
            {
                return dsinfo;
            }
            dsinfo = ConvertDs(dsinfo);

            return dsinfo;
        }
        //库存变动查询
        public DataSetInfo SelectStorageEdit(string strState, string strManager, string strChecker, string strDevicenumber, System.DateTime dtDateStar, System.DateTime dtDateEnd)
        {
            // Tiaojian builds one condition string from state, submitter, reviewer, device number
            // and date range. That string is the only filter passed to the query.
            string strTiaojian = storageeditDAO.Tiaojian(strState, strManager, strChecker, strDevicenumber, dtDateStar, dtDateEnd);
            dsinfo = storageeditDAO.SelectStorageeidtTiaojian(strTiaojian);
            if (dsinfo.StrException != null)
            {
                return dsinfo;
            }
            // An empty result skips the mapping and renaming, so it keeps raw column names,
            // including id.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                dsinfo = ConvertDs(dsinfo);
                dsinfo.Ds.Tables[0].Columns.Remove("id");
                dsinfo.Ds.Tables[0].Columns["devicenumber"].ColumnName = "设备编号";
                dsinfo.Ds.Tables[0].Columns["project"].ColumnName = "项目名称";
                dsinfo.Ds.Tables[0].Columns["projectcontentold"].ColumnName = "修改前";
                dsinfo.Ds.Tables[0].Columns["projectcontentnew"].ColumnName = "修改后";
                dsinfo.Ds.Tables[0].Columns["manager"].ColumnName = "提交人";
                dsinfo.Ds.Tables[0].Columns["edittime"].ColumnName = "提交时间";
                dsinfo.Ds.Tables[0].Columns["checked"].ColumnName = "审核意见";
                dsinfo.Ds.Tables[0].Columns["checkederid"].ColumnName = "审核人编号";
                dsinfo.Ds.Tables[0].Columns["checkedername"].ColumnName = "审核人";
                dsinfo.Ds.Tables[0].Columns["checkedtime"].ColumnName = "审核时间";
            }
            return dsinfo;
        }
        /// <summary>
        /// Rewrites projectcontentold and projectcontentnew in place for rows whose project is 设备类别
        /// or 存放地点. Stored ids become names through GetCategoriesName or GetLocation, and rows for
        /// any other field keep their text. Each mapped row costs two DAO lookups, and the same
        /// DataSetInfo is returned.
        /// </summary>
        private DataSetInfo ConvertDs(DataSetInfo dsinfo)
        {
            for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
            {

                switch (dsinfo.Ds.Tables[0].Rows[i]["project"].ToString())
                {
                    case "设备类别":
                        dsinfo.Ds.Tables[0].Rows[i]["projectcontentold"] = CategoriesDAO.GetCategoriesName(dsinfo.Ds.Tables[0].Rows[i]["projectcontentold"].ToString());
                        dsinfo.Ds.Tables[0].Rows[i]["projectcontentnew"] = CategoriesDAO.GetCategoriesName(dsinfo.Ds.Tables[0].Rows[i]["projectcontentnew"].ToString());
                        break;
                    case "存放地点":
                        dsinfo.Ds.Tables[0].Rows[i]["projectcontentold"] = locationDAO.GetLocation(dsinfo.Ds.Tables[0].Rows[i]["projectcontentold"].ToString());
                        dsinfo.Ds.Tables[0].Rows[i]["projectcontentnew"] = locationDAO.GetLocation(dsinfo.Ds.Tables[0].Rows[i]["projectcontentnew"].ToString());
                        break;
                    default:
                        break;
                }
            }
            return dsinfo;
        }
        #endregion
    }
}
