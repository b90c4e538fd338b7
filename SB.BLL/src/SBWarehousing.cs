/*
 * Business-layer handling of device warehousing (stock-in) records, where most public methods pass
 * their arguments to the data-access objects held in the fields and return the resulting
 * TransitInfo or DataSetInfo. Spreadsheet import has two steps. CheckDs checks the rows of the
 * "all" table, replaces location names with location ids, and gathers rows whose serial number is
 * already on record into an added "sn" table. UploadWarehousing then gives each row a fresh device
 * number from GeDeviceNumber and inserts it. Approval through UpdateWarehousing adds a passed
 * request's quantity to storage and may add a testing plan. Many methods overwrite the trinfo and
 * dsinfo fields, so those fields carry state between calls on one instance.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;

using SB.DAL_SQL;//调用DAL中相关操作类
namespace SB.BLL
{
    /// <summary>
    /// 业务逻辑层（BLL）
    /// 仓管表控制
    /// </summary>
    public class SBWarehousing
    {
        /// <summary>
        /// Used only through Cu(), whose result is passed as the format provider to the number
        /// conversions and formatting calls below.
        /// </summary>
        private readonly GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        private readonly SBLocationDAO locationDAO = new SBLocationDAO();
        private readonly SBStorageDAO storageDAO = new SBStorageDAO();
        private readonly SBWarehousingDAO warehousingDAO = new SBWarehousingDAO();
        /// <summary>
        /// Not readonly: UpdateWarehousing, DelWarehousing and UploadWarehousing assign DAO results
        /// to it, and UpdateWarehousing can return it without assigning it in that call.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Reassigned by several query methods, by CheckDs and by UpdateWarehousing, and written to
        /// directly by UploadWarehousing; SelectList returns whatever it holds after its switch.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly SBSystemDAO SbSystemDAO = new SBSystemDAO();
        private readonly SBCategoriesDAO SbCategoriesDAO = new SBCategoriesDAO();
        private readonly SBTestingDAO testingDAO = new SBTestingDAO();
        private readonly SBUnitDAO sb_unitDAO = new SBUnitDAO();
        /// <summary>
        /// Its Rows(table, column, value) result is used as a count of matching rows, both as an
        /// existence test for storage entries and device numbers and for SelectRowsCount.
        /// </summary>
        private readonly LSPublicClassDAO lSPublicClassDAO = new LSPublicClassDAO();

        public TransitInfo InsWarehousing(string strDevicenumber, string strCategories, string strDevicename, string strType, string strConfiguration, int nTestingDays, string Testingtime, int nInitialinventory, string strUnit, string strSn, decimal dUnitprice
            , string strSupplier, string strTransactor, string strProducers, string strInvoice, string strAcountingdocumentsid, string Warrantydate, string strManager, string strLocation, string strPicurl,string strState)
        {
            // Arguments go to the DAO unchanged; UploadWarehousing makes the same DAO call
            // directly for each imported row.
            return warehousingDAO.InsWarehousing(strDevicenumber, strCategories, strDevicename, strType, strConfiguration, nTestingDays, Testingtime, nInitialinventory, strUnit, strSn, dUnitprice, strSupplier, strTransactor, strProducers, strInvoice, strAcountingdocumentsid, Warrantydate, strManager, strLocation, strPicurl,strState);
        }

        //查询设备仓管表信息
        public DataSetInfo SelectWarehousingA(string strCategories)
        {
            // Forwards to the DAO's SelectWarehousing by category, while SelectWarehousing below
            // forwards to the DAO's SelectWarehousingA by audit result.
            return warehousingDAO.SelectWarehousing(strCategories);
        }
        
        public DataSetInfo SelectDevice(string Device)
        {
            // Kept in the dsinfo field before renaming, so the field ends up holding the renamed
            // result.
            dsinfo = warehousingDAO.SelectDevice(Device);
            return DeviceName(dsinfo);
        }
        /// <summary>
        /// 修改设备的栏目名称
        /// </summary>
        public DataSetInfo DeviceName(DataSetInfo dsinfoDevice)
        {
            // Renames the columns of the first table in place and returns the same object; null
            // passes through as null. Every source column listed below has to exist, since
            // Columns[name] yields null for an unknown name and setting ColumnName on that throws.
            if (dsinfoDevice != null)
            {
                // Only ColumnName changes, so data and column order stay the same, and afterwards
                // callers address these columns by the display headings.
                dsinfoDevice.Ds.Tables[0].Columns["devicenumber"].ColumnName = "设备编号";
                dsinfoDevice.Ds.Tables[0].Columns["devicename"].ColumnName = "设备名称";
                dsinfoDevice.Ds.Tables[0].Columns["categories"].ColumnName = "类别";
                dsinfoDevice.Ds.Tables[0].Columns["initialinventory"].ColumnName = "入库数量";
                dsinfoDevice.Ds.Tables[0].Columns["unit"].ColumnName = "单位";
                dsinfoDevice.Ds.Tables[0].Columns["sn"].ColumnName = "序列号";
                dsinfoDevice.Ds.Tables[0].Columns["supplier"].ColumnName = "供货商";
                dsinfoDevice.Ds.Tables[0].Columns["transactor"].ColumnName = "经手人";
                dsinfoDevice.Ds.Tables[0].Columns["invoice"].ColumnName = "发票号码";
                dsinfoDevice.Ds.Tables[0].Columns["manager"].ColumnName = "入库人";
                dsinfoDevice.Ds.Tables[0].Columns["auditer"].ColumnName = "审核人";
                dsinfoDevice.Ds.Tables[0].Columns["intostoragetime"].ColumnName = "入库时间";
                dsinfoDevice.Ds.Tables[0].Columns["id"].ColumnName = "序号";
                dsinfoDevice.Ds.Tables[0].Columns["type"].ColumnName = "型号";
                dsinfoDevice.Ds.Tables[0].Columns["configuration"].ColumnName = "详细参数";
                dsinfoDevice.Ds.Tables[0].Columns["auditernumber"].ColumnName = "审核人编号";
                dsinfoDevice.Ds.Tables[0].Columns["testingdays"].ColumnName = "检测周期";
                dsinfoDevice.Ds.Tables[0].Columns["testingtime"].ColumnName = "首检日期";
                dsinfoDevice.Ds.Tables[0].Columns["unitprice"].ColumnName = "单价（元）";
                dsinfoDevice.Ds.Tables[0].Columns["producers"].ColumnName = "制造商";
                dsinfoDevice.Ds.Tables[0].Columns["accountingdocumentsid"].ColumnName = "凭证号";
                dsinfoDevice.Ds.Tables[0].Columns["warrantydate"].ColumnName = "保修日期";
                dsinfoDevice.Ds.Tables[0].Columns["audited"].ColumnName = "审核结果";
                dsinfoDevice.Ds.Tables[0].Columns["locationname"].ColumnName = "存放地点";        
                dsinfoDevice.Ds.Tables[0].Columns["state"].ColumnName = "设备状态";
                dsinfoDevice.Ds.Tables[0].Columns["picurl"].ColumnName = "图片名称";
            }
            return dsinfoDevice;
        }

        /// <summary>
        /// Type selects which DAO query receives str, dtStar and dtEnd; the result then goes
        /// through DeviceName, as in SelectDevice(string).
        /// </summary>
        public DataSetInfo SelectList(string str, DateTime dtStar, DateTime dtEnd, string Type)
        {
            // A Type matching no case runs no query, so the dsinfo field keeps its previous
            // contents and those are what get renamed and returned.
            switch (Type)
            {
                // Case labels are compared as exact strings, so Type has to match one of them
                // character for character.
                case "设备类别"://根据用户的输入查询
                    dsinfo = warehousingDAO.SelectCategories(str, dtStar, dtEnd);
                    break;
                case "入库人":
                    dsinfo = warehousingDAO.SelectManager(str, dtStar, dtEnd);
                    break;
                case "经手人":
                    dsinfo = warehousingDAO.SelectTransactor(str, dtStar, dtEnd);
                    break;
                case "审核人":
                    dsinfo = warehousingDAO.SelectAuditer(str, dtStar, dtEnd);
                    break;
                case "供货商":
                    dsinfo = warehousingDAO.SelectSupplier(str, dtStar, dtEnd);
                    break;
                case "生产商":
                    dsinfo = warehousingDAO.SelectProducers(str, dtStar, dtEnd);
                    break;
            }
            return DeviceName(dsinfo);
        }

        //查询设备仓管表信息
        public DataSetInfo SelectDevice()
        {
            // Returns the DAO result with its database column names, unlike SelectDevice(string).
            dsinfo = warehousingDAO.SelectDevice();
            return dsinfo;
        }

        public DataSetInfo SelectSn(string strSn)
        {
            // Stored in the dsinfo field as well as returned; CheckDs calls this once per
            // spreadsheet row to find serial numbers already on record.
            dsinfo = warehousingDAO.SelectSn(strSn);
            return dsinfo;
        }

        public DataSetInfo SelectId(string strId)
        {
            // Unlike SelectSn, leaves the dsinfo field untouched.
            return warehousingDAO.SelectId(strId);
        }

        //查询设备仓管表信息
        public DataSetInfo SelectWarehousing(string strAudited)
        {
            return warehousingDAO.SelectWarehousingA(strAudited);
        }

        //更新仓管表，设备入库保存
        public TransitInfo UpdateWarehousing(string strId, string strAuditerNumber, string strAuditer, string strAudited)//添加仓管及修改信息方法
        {
            // Only a 通过 result changes inventory; any other audit result takes the else branch,
            // which records just the auditor and the result.
            if (strAudited == "通过")
            {
                // Reloads the request row so quantity, price and device details come from the
                // stored record rather than from the caller.
                dsinfo = warehousingDAO.SelectId(strId);
                // A DAO error is copied into trinfo and returned before any update.
                if (dsinfo.StrException != null)
                {
                    trinfo.StrException = dsinfo.StrException;
                    return trinfo;
                }
                // With no row for strId nothing is updated and trinfo is returned as it stands.
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    // Skipping a request that is already passed keeps a second approval from
                    // adding the same quantity to stock twice.
                    if (dsinfo.Ds.Tables[0].Rows[0]["audited"].ToString() != "通过")//非审核状态，处理数量
                    {
                        string strDevicenumber = dsinfo.Ds.Tables[0].Rows[0]["devicenumber"].ToString();
                        string strDevicename = dsinfo.Ds.Tables[0].Rows[0]["devicename"].ToString();
                        // The category passed on comes from the number column of the loaded row,
                        // not from categories.
                        string strCategories = dsinfo.Ds.Tables[0].Rows[0]["number"].ToString();
                        string strType = dsinfo.Ds.Tables[0].Rows[0]["type"].ToString();
                        string strConfiguration = dsinfo.Ds.Tables[0].Rows[0]["configuration"].ToString();
                        string strUnit = dsinfo.Ds.Tables[0].Rows[0]["unit"].ToString();
                        string strSn = dsinfo.Ds.Tables[0].Rows[0]["sn"].ToString();
                        string strLocationid = dsinfo.Ds.Tables[0].Rows[0]["location"].ToString();
                        string strPicurl = dsinfo.Ds.Tables[0].Rows[0]["picurl"].ToString();
                        string strState = dsinfo.Ds.Tables[0].Rows[0]["state"].ToString();
                        decimal dUnitprice = Convert.ToDecimal(dsinfo.Ds.Tables[0].Rows[0]["unitprice"].ToString(), mg.Cu());
                        // Read as decimal so it can be added to the decimal actual inventory from
                        // storage.
                        decimal nInitialinventory = Convert.ToDecimal(dsinfo.Ds.Tables[0].Rows[0]["initialinventory"].ToString(), mg.Cu());


                        // Convert.ToInt32 throws unless the stored testing days value is an
                        // integer string.
                        int nTestingDays = Convert.ToInt32(dsinfo.Ds.Tables[0].Rows[0]["testingdays"].ToString(), mg.Cu());
                        string Testingtime = dsinfo.Ds.Tables[0].Rows[0]["testingtime"].ToString();
                        // A nonzero count of sb_storage rows with this device number selects the
                        // short update that sets a new total; zero selects the full update with
                        // every device detail.
                        if (lSPublicClassDAO.Rows("sb_storage", "devicenumber", strDevicenumber) > 0)
                        {
                            // New stock level = current actual inventory + this request's
                            // quantity, e.g. 10 on hand and 5 requested gives 15; the DAO receives
                            // this total rather than the increment.
                            decimal A = storageDAO.GetActualinventory(strDevicenumber) + nInitialinventory;
                            trinfo = warehousingDAO.UpdateWarehousing(strId, strAuditerNumber, strAuditer, strAudited, strDevicenumber, A, dUnitprice);
                        }
                        else
                        {
                            // Passes every device detail read above together with the quantity,
                            // since sb_storage has no row for this device number yet.
                            trinfo = warehousingDAO.UpdateWarehousing(strId, strAuditerNumber, strAuditer, strAudited, strDevicenumber, strDevicename, strCategories, strType, strConfiguration, nTestingDays, strUnit, strSn, strLocationid, nInitialinventory, dUnitprice, strPicurl,strState);
                            // Returns at once on failure, so no testing plan is added after a
                            // failed update.
                            if (trinfo.StrException != null)
                            {
                                return trinfo;
                            }
                            // A testing period of 0 adds no plan; a positive period adds one for
                            // the full quantity, starting at the stored first testing time and
                            // marked 合格.
                            if (nTestingDays > 0)
                            {//添加检测计划
                                // Its result replaces the update's trinfo, so the caller sees the
                                // testing insert's outcome.
                                trinfo = testingDAO.Ins(strDevicenumber, nInitialinventory, strUnit, Testingtime, "合格", "入库录入", "入库录入");
                            }
                        }
                    }
                }
            }
            else
            {
                trinfo = warehousingDAO.UpdateWarehousing(strId, strAuditerNumber, strAuditer, strAudited);
            }
            return trinfo;
        }
        /// <summary>
        /// 删除申请记录
        /// </summary>
        public TransitInfo DelWarehousing(string strId)
        {
            // The result is stored in the shared trinfo field and returned.
            trinfo = warehousingDAO.DelWarehousing(strId);
            return trinfo;
        }

        /// <summary>
        /// Returns the same DataSet, now holding only the rows that did not insert, with
        /// DsRowsCount set to the number inserted. The 存放地点 value is passed on as given, which
        /// after CheckDs is the location id rather than the name.
        /// </summary>
        public DataSetInfo UploadWarehousing(DataSet ds, string strManager)
        {
            // Counts inserted rows for DsRowsCount.
            int i = 0;
            string Categories, devicetype, devicecpa, devicename, manager, supplier, producers, warrantydate, invoice, accountingdocumentsid, strLocation, state;
            int number;
            string sn;
            decimal unitprice = 0;
            
            {
                string unit;
                int testingdays;
                string manager_number;
                string testingtime;
                // Rows.Count is read again on each pass because inserted rows are removed inside
                // the loop.
                for (int r = 0; r < ds.Tables[0].Rows.Count; r++)
                {
                    devicename = ds.Tables["all"].Rows[r]["设备名称"].ToString();//设备名称
                    // The category name from the sheet becomes its category id, which is both
                    // stored and used as the prefix of the new device number.
                    Categories = SbCategoriesDAO.GetCategorieId(ds.Tables["all"].Rows[r]["设备类别"].ToString());
                    devicetype = ds.Tables["all"].Rows[r]["设备型号"].ToString();//设备型号
                    devicecpa = ds.Tables["all"].Rows[r]["详细配置"].ToString();//详细配置
                    unit = ds.Tables["all"].Rows[r]["计量单位"].ToString();//计量单位

                    supplier = ds.Tables["all"].Rows[r]["供货商名称"].ToString();//供货商名称
                    manager = ds.Tables["all"].Rows[r]["经办人"].ToString();//经办人
                    producers = ds.Tables["all"].Rows[r]["生产商"].ToString();//生产商
                    // Trimmed, unlike most text columns read here.
                    warrantydate = ds.Tables["all"].Rows[r]["保修时间"].ToString().Trim();//保修时间
                    invoice = ds.Tables["all"].Rows[r]["发票编号"].ToString();//发票编号
                    accountingdocumentsid = ds.Tables["all"].Rows[r]["凭证号"].ToString();//凭证号
                    strLocation = ds.Tables["all"].Rows[r]["存放地点"].ToString();//存放地点
                    // Throws if 入库数量 is not an integer string; CheckDs rejects such rows
                    // beforehand.
                    number = Convert.ToInt32(ds.Tables["all"].Rows[r]["入库数量"].ToString(), mg.Cu());//入库数量
                    state = ds.Tables["all"].Rows[r]["库存状态"].ToString();//库存状态
                    // Reset for each row so a blank price becomes 0 instead of carrying over the
                    // previous row's price.
                    unitprice = 0;
                    if (!string.IsNullOrWhiteSpace(ds.Tables["all"].Rows[r]["购买单价"].ToString()))
                    {
                        unitprice = Convert.ToDecimal(ds.Tables["all"].Rows[r]["购买单价"].ToString(), mg.Cu());//购买单价                                          
                    }
                    // 检测周期 has no default for blanks here; CheckDs requires a non-negative
                    // integer.
                    testingdays = Convert.ToInt32(ds.Tables["all"].Rows[r]["检测周期"].ToString(), mg.Cu());//检测周期 
                    testingtime = ds.Tables["all"].Rows[r]["首检时间"].ToString();//首检时间

                    // Generated per row just before that row's insert; earlier rows are already
                    // inserted by then, so the existence check inside GeDeviceNumber sees them and
                    // each row gets its own number.
                    manager_number = GeDeviceNumber(Categories);
                    // A blank serial number falls back to the generated device number.
                    if (!string.IsNullOrWhiteSpace(ds.Tables["all"].Rows[r]["设备序列号"].ToString()))
                    {
                        sn = ds.Tables["all"].Rows[r]["设备序列号"].ToString();//序列号
                    }
                    else
                    {
                        sn = manager_number;
                    }
                    // Each picture name gets the device number as a prefix, e.g. number A01001 and
                    // a cell a.jpg|b.jpg give A01001_a.jpg|A01001_b.jpg; a blank cell leaves the
                    // builder empty.
                    StringBuilder picUrls = new StringBuilder();
                    if (!string.IsNullOrWhiteSpace(ds.Tables["all"].Rows[r]["设备图片"].ToString()))
                    {
                        // The cell is trimmed before splitting on |, but the parts are not, so
                        // spaces around | stay in the names.
                        string[] pi = ds.Tables["all"].Rows[r]["设备图片"].ToString().Trim().Split('|');//图片地址
                        if (pi.Length != 0)
                        {
                            // The first part is written without a separator and later parts are
                            // prefixed with |, so the result has no leading or trailing |.
                            picUrls.Append(manager_number + "_" + pi[0]);
                            for (int p = 1; p < pi.Length; p++)
                            {
                                picUrls.Append("|" + manager_number + "_" + pi[p]);
                            }
                        }
                    }
                    // strManager from the caller is recorded as the 入库人 for every row, while the
                    // sheet's 经办人 column goes in as the transactor.
                    trinfo = warehousingDAO.InsWarehousing(manager_number, Categories, devicename, devicetype, devicecpa, testingdays, testingtime, number, unit, sn, unitprice, supplier, manager, producers, invoice, accountingdocumentsid, warrantydate, strManager, strLocation, picUrls.ToString(), state);
                    // The import stops at the first DAO error. Rows already inserted are gone from
                    // ds, the error goes back in StrException, and Ds and DsRowsCount are not set
                    // on this path.
                    if (trinfo.StrException != null)
                    {
                        dsinfo.StrException = trinfo.StrException;
                        return dsinfo;
                    }
                    // A row reporting zero affected rows stays in the table without an error, so
                    // it comes back to the caller as not imported.
                    if (trinfo.SuccessRows > 0)
                    {
                        i++;
                        // An inserted row is removed from the table, so what comes back lists only
                        // the rows still pending. Stepping r back keeps the loop on the row that
                        // moved into this index, as RemoveAt takes the row out of the
                        // collection.
                        ds.Tables[0].Rows.RemoveAt(r);
                        r--;
                    }
                }
            }
            // By now ds holds only the rows that were not inserted.
            dsinfo.Ds = ds;
            dsinfo.DsRowsCount = i;
            return dsinfo;
        }

        /// <summary>
        /// Produces a device number not yet used in sb_warehousing, made of category id, zero
        /// padding and serial, with the serial width read from system settings. For example, width
        /// 3 and category A01 with no existing number give A01001; if A01001 is taken, the loop
        /// yields A01002. An empty category id skips all steps and returns strDevicenumber's
        /// initial value.
        /// </summary>
        public string GeDeviceNumber(string CategoiesId)
        {
            string strDevicenumber = "";
            if (!string.IsNullOrEmpty(CategoiesId))
            {//获仓管信息 获取设备编号
                StringBuilder stringBuilder = new StringBuilder();
                // length is the serial width; when incrementing, that many trailing characters are
                // treated as the serial.
                int length = SbSystemDAO.GetSysDeviceNumber();//从系统设置获取编号长度 
                string Manager_number = warehousingDAO.SelectWarehousingDeviceNumber(CategoiesId);//将类别ID带入方法查询对应设备编号

                // With no number on record for the category, starts from the first serial: length
                // - 1 zeros then 1, e.g. width 4 gives 0001 after the category id.
                if (string.IsNullOrWhiteSpace(Manager_number))//如果是第一个设备编号时，取得类别标识后面跟的是0+1
                {
                    for (int i = 0; i < length - 1; i++)
                    {
                        stringBuilder.Append('0');
                    }
                    strDevicenumber = CategoiesId + stringBuilder.ToString() + "1";
                }
                else//若不是第一个设备，先取出其编号，已存在时在下面自加1
                {
                    // An existing number is only a starting candidate; the loop below increments
                    // it for as long as it is taken.
                    strDevicenumber = Manager_number;
                }
                // Each pass checks the candidate against sb_warehousing, so the loop ends at the
                // first unused number; the builder is cleared each pass because it holds only
                // padding.
                while (lSPublicClassDAO.Rows("sb_warehousing", "devicenumber", strDevicenumber) > 0)//如果设备编号已存在，重新生成新的设备编号，直到可以使用为止
                {
                    stringBuilder.Clear();
                    Manager_number = strDevicenumber;
                    // Only a number longer than the serial width is split into a prefix and a
                    // serial tail.
                    if (Manager_number.Length > length)//从后往前取，此处取得设备序号
                    {
                        string Serial_Number = Manager_number.Substring(Manager_number.Length - length);
                        // A tail made only of digits is an existing serial to increment; any other
                        // tail means the candidate has no serial yet.
                        if (Regex.IsMatch(Serial_Number, @"^\d{1,}$"))//如果取出来的设备编号是纯数字，加1
                        {
                            // Parsed with Convert.ToInt16 and incremented, which drops leading
                            // zeros, e.g. 009 becomes 10.
                            Serial_Number = Convert.ToString(Convert.ToInt16(Serial_Number, mg.Cu()) + 1, mg.Cu());//将设备编号加1

                            // Zeros are added back up to the width, e.g. 10 with width 3 gets one
                            // zero and becomes 010; a serial that outgrows the width, such as 1000
                            // from 999, is kept whole and the number gains a character.
                            if (Serial_Number.Length < length)//如果设备编号加1之后长度不足预设的长度则要补0
                            {
                                for (int i = 0; i < length - Serial_Number.Length; i++)
                                {
                                    stringBuilder.Append('0');
                                }
                            }
                            // The prefix is everything before the last length characters, so
                            // A01009 with width 3 becomes A01 + 0 + 10 = A01010.
                            strDevicenumber = Manager_number.Substring(0, Manager_number.Length - length) + stringBuilder.ToString() + Serial_Number;//将编号拼接起来
                        }
                        else//设备编号末尾跟随的不是已设定的流水号，此时为设备类别标识+此类第一个流水号，拼接起来为一个新的设备编号
                        {
                            // A non-numeric tail is kept and a first serial is appended, e.g.
                            // width 3 turns ABCDE into ABCDE001.
                            for (int i = 0; i < length - 1; i++)
                            {
                                stringBuilder.Append('0');
                            }
                            strDevicenumber = Manager_number + stringBuilder.ToString() + "1";
                        }
                    }
                    else
                    {
                        // A candidate no longer than the width is also treated as having no serial
                        // and gets one appended, e.g. AB with width 3 becomes AB001.
                        for (int i = 0; i < length - 1; i++)
                        {
                            stringBuilder.Append('0');
                        }
                        strDevicenumber = Manager_number + stringBuilder.ToString() + "1";
                    }
                }
            }
            return strDevicenumber;
        }

        public int SelectRowsCount(string strCategories)//统计该类别的仓管记录数
        {
            // Counts warehousing records whose categories column equals strCategories.
            return lSPublicClassDAO.Rows("sb_warehousing", "categories", strCategories);
        }

        /// <summary>
        /// Returns at the first problem found, with a message naming the spreadsheet row as r + 1,
        /// so the first data row is reported as row 1.
        /// </summary>
        public DataSetInfo CheckDs(DataSet ds)
        {
            DataTable table = ds.Tables["all"];
            // The allowed categories, units and locations are loaded into arrays first; any load
            // error is returned unchanged before a row is checked.
            dsinfo = SbCategoriesDAO.SelectCategories();
            if (dsinfo.StrException != null)
            {
                return dsinfo;
            }
            // Contains on these arrays is an exact, case-sensitive match against untrimmed sheet
            // values, so a trailing space makes a category, unit or location unknown.
            string[] categories = new string[dsinfo.Ds.Tables[0].Rows.Count];
            for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
            {
                categories[i] = dsinfo.Ds.Tables[0].Rows[i]["categories"].ToString();
            }
          
            dsinfo = sb_unitDAO.Get();
            if (dsinfo.StrException != null)
            {
                return dsinfo;
            }
            string[] unitadmin = new string[dsinfo.Ds.Tables[0].Rows.Count];
            for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
            {
                unitadmin[i] = dsinfo.Ds.Tables[0].Rows[i]["unit"].ToString();
            }
            dsinfo = locationDAO.SelectLocation();
            if (dsinfo.StrException != null)
            {
                return dsinfo;
            }
            // Names and ids are filled at the same index, so a matched name's position gives its
            // id.
            string[] locationadmin = new string[dsinfo.Ds.Tables[0].Rows.Count];
            string[] locationadmin1 = new string[dsinfo.Ds.Tables[0].Rows.Count];
            for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
            {
                locationadmin[i] = dsinfo.Ds.Tables[0].Rows[i]["locationname"].ToString();
                locationadmin1[i] = dsinfo.Ds.Tables[0].Rows[i]["locationid"].ToString();
            }
            for (int r = 0; r < table.Rows.Count; r++)
            {
                //设备名称                
                if (!Regex.IsMatch(table.Rows[r]["设备名称"].ToString().Trim(), @"^[^%><'&*=!""?]{1,25}$"))//设备名称为1-25个字符
                {
                    dsinfo.StrException = "EXCEL表中第" + (r + 1).ToString(mg.Cu()) + "行的设备名称：" + table.Rows[r]["设备名称"].ToString() + "，请使用1-25个规范字符。";
                    return dsinfo;
                }
                //设备类别
                if (!categories.Contains(table.Rows[r]["设备类别"].ToString()))//如果不包含EXCEL中的类别，返回未找到
                {
                    dsinfo.StrException = "EXCEL表中第" + (r + 1).ToString(mg.Cu()) + "行的设备类别：" + table.Rows[r]["设备类别"].ToString() + ",未在系统中设置。";
                    return dsinfo;
                }
                //设备型号
                if (!string.IsNullOrWhiteSpace(table.Rows[r]["设备型号"].ToString()) && !Regex.IsMatch(table.Rows[r]["设备型号"].ToString().Trim(), @"^[^%><'&*=!""?]{1,25}$"))//设备型号为1-25个字符
                {
                    dsinfo.StrException = "EXCEL表中第" + (r + 1).ToString(mg.Cu()) + "行的设备型号：" + table.Rows[r]["设备型号"].ToString() + "，请使用1-25个规范字符。";
                    return dsinfo;
                }
                //设备序列号
                if (!string.IsNullOrWhiteSpace(table.Rows[r]["设备序列号"].ToString()) && !Regex.IsMatch(table.Rows[r]["设备序列号"].ToString().Trim(), @"^[^%><'&*=!""?]{1,25}$"))//设备序列号为1-25个字符
                {
                    dsinfo.StrException = "EXCEL表中第" + (r + 1).ToString(mg.Cu()) + "行的设备序列号：" + table.Rows[r]["设备序列号"].ToString() + "，请使用1-25个规范字符。";
                    return dsinfo;
                }
                //详细配置
                if (!string.IsNullOrWhiteSpace(table.Rows[r]["详细配置"].ToString()) && table.Rows[r]["详细配置"].ToString().Trim().Length > 100)//不超过100个字符
                {
                    dsinfo.StrException = "EXCEL表中第" + (r + 1).ToString(mg.Cu()) + "行的详细配置：" + table.Rows[r]["详细配置"].ToString() + "，请不要超过100个字符。";
                    return dsinfo;
                }
                //检测周期
                if (!Regex.IsMatch(table.Rows[r]["检测周期"].ToString().Trim(), @"^\+?[0-9]+$") || Convert.ToInt32(table.Rows[r]["检测周期"].ToString().Trim(), mg.Cu()) < 0)//检测周期为非负整数
                {
                    dsinfo.StrException = "EXCEL表中第" + (r + 1).ToString(mg.Cu()) + "行的检测周期：" + table.Rows[r]["检测周期"].ToString() + "，请确认是否为大于0的整数。";
                    return dsinfo;
                }
                //首检时间
                if (!string.IsNullOrWhiteSpace(table.Rows[r]["首检时间"].ToString()) && !Regex.IsMatch(table.Rows[r]["首检时间"].ToString().Trim(), @"^\d{4}(\-|\/|\.)\d{1,2}\1\d{1,2}$"))//首检时间为日期格式
                {
                    dsinfo.StrException = "EXCEL表中第" + (r + 1).ToString(mg.Cu()) + "行的首检时间：" + table.Rows[r]["首检时间"].ToString() + "，请确认数据格式是否为日期格式1900-0-0。";
                    return dsinfo;
                }
                //制造商
                if (!string.IsNullOrWhiteSpace(table.Rows[r]["生产商"].ToString()) && !Regex.IsMatch(table.Rows[r]["生产商"].ToString().Trim(), @"^[^%><'&*=!""?]{1,25}$"))//制造商为1-25个字符
                {
                    dsinfo.StrException = "EXCEL表中第" + (r + 1).ToString(mg.Cu()) + "行的生产商：" + table.Rows[r]["生产商"].ToString() + "，请使用1-25个规范字符。";
                    return dsinfo;
                }
                //购买单价
                if (!string.IsNullOrWhiteSpace(table.Rows[r]["购买单价"].ToString()))
                {
                    // The pattern forbids leading zeros except a lone 0 and allows a fractional
                    // part, so 0, 12 and 12.50 pass while 012, .5 and -3 fail.
                    if (!Regex.IsMatch(table.Rows[r]["购买单价"].ToString().Trim(), @"^(?:[1-9][0-9]*|0)(?:\.[0-9]+)?$") || Convert.ToDecimal(table.Rows[r]["购买单价"].ToString().Trim(), mg.Cu()) < 0)//购买单价为正decimal
                    {
                        dsinfo.StrException = "EXCEL表中第" + (r + 1).ToString(mg.Cu()) + "行的购买单价：" + table.Rows[r]["购买单价"].ToString() + "，请确认是否为大于0的数字。";
                        return dsinfo;
                    }
                }
                //发票编号
                if (!string.IsNullOrWhiteSpace(table.Rows[r]["发票编号"].ToString()) && !Regex.IsMatch(table.Rows[r]["发票编号"].ToString().Trim(), @"^[^%><'&*=!""?]{1,25}$"))//发票编号为1-25个字符
                {
                    dsinfo.StrException = "EXCEL表中第" + (r + 1).ToString(mg.Cu()) + "行的发票编号：" + table.Rows[r]["发票编号"].ToString() + "，请使用1-25个规范字符。";
                    return dsinfo;
                }
                //凭证号
                if (!string.IsNullOrWhiteSpace(table.Rows[r]["凭证号"].ToString()) && table.Rows[r]["凭证号"].ToString().Trim().Length > 25)//凭证号不超过25个字符
                {
                    dsinfo.StrException = "EXCEL表中第" + (r + 1).ToString(mg.Cu()) + "行的凭证号：" + table.Rows[r]["凭证号"].ToString() + "，请不要超过25个字符。";
                    return dsinfo;
                }
                //入库数量
                if (!Regex.IsMatch(table.Rows[r]["入库数量"].ToString().Trim(), @"^\+?[0-9]+$") || Convert.ToInt32(table.Rows[r]["入库数量"].ToString().Trim(), mg.Cu()) <= 0)//入库数量为大于0的整数
                {
                    dsinfo.StrException = "EXCEL表中第" + (r + 1).ToString(mg.Cu()) + "行的入库数量：" + table.Rows[r]["入库数量"].ToString() + "，请确认是否为大于0的整数。";
                    return dsinfo;
                }
                //计量单位
                if (!unitadmin.Contains(table.Rows[r]["计量单位"].ToString()))//如果不包含EXCEL中的单位，返回未找到
                {
                    dsinfo.StrException = "EXCEL表中有系统设定之外的计量单位，请修改。对应设备名称为：" + table.Rows[r]["设备名称"].ToString();
                    return dsinfo;
                }
                //供货商名称
                if (!string.IsNullOrWhiteSpace(table.Rows[r]["供货商名称"].ToString()) && !Regex.IsMatch(table.Rows[r]["供货商名称"].ToString().Trim(), @"^[^%><'&*=!""?]{1,25}$"))//供货商名称为1-25个字符
                {
                    dsinfo.StrException = "EXCEL表中第" + (r + 1).ToString(mg.Cu()) + "行的供货商名称：" + table.Rows[r]["供货商名称"].ToString() + "，请使用1-25个规范字符。";
                    return dsinfo;
                }
                //经办人
                if (!string.IsNullOrWhiteSpace(table.Rows[r]["经办人"].ToString()) && !Regex.IsMatch(table.Rows[r]["经办人"].ToString().Trim(), @"^[^%><'&*=!""?]{1,25}$"))//经办人为1-25个字符
                {
                    dsinfo.StrException = "EXCEL表中第" + (r + 1).ToString(mg.Cu()) + "行的经办人：" + table.Rows[r]["经办人"].ToString() + "，请使用1-25个规范字符。";
                    return dsinfo;
                }
                //保修时间
                if (!string.IsNullOrWhiteSpace(table.Rows[r]["保修时间"].ToString()) && !Regex.IsMatch(table.Rows[r]["保修时间"].ToString().Trim(), @"^\d{4}(\-|\/|\.)\d{1,2}\1\d{1,2}$"))//保修时间为日期格式
                {
                    dsinfo.StrException = "EXCEL表中第" + (r + 1).ToString(mg.Cu()) + "行的保修时间：" + table.Rows[r]["保修时间"].ToString() + "，请确认数据格式是否为日期格式1900-0-0。";
                    return dsinfo;
                }
                //状态
                if (table.Rows[r]["库存状态"].ToString().Trim() != "正常" && table.Rows[r]["库存状态"].ToString().Trim() != "仓库")
                {
                    dsinfo.StrException = "EXCEL表中第" + (r + 1).ToString(mg.Cu()) + "行的库存状态不是“正常”或“仓库”。";
                    return dsinfo;
                }
                //存放地点
                if (!locationadmin.Contains(table.Rows[r]["存放地点"].ToString()))//如果不包含EXCEL中的存放地点，返回未找到
                {
                    dsinfo.StrException = "EXCEL表中第" + (r + 1).ToString(mg.Cu()) + "行的存放地点：" + table.Rows[r]["存放地点"].ToString() + ",未在系统中设置。";
                    return dsinfo;
                }
                else
                {
                    for (int i = 0; i < locationadmin.Length; i++)
                    {
                        if (table.Rows[r]["存放地点"].ToString() == locationadmin[i])
                        {
                            table.Rows[r]["存放地点"] = locationadmin1[i];
                            break;
                        }
                    }
                }
                //设备图片
                if (!string.IsNullOrWhiteSpace(table.Rows[r]["设备图片"].ToString()) && table.Rows[r]["设备图片"].ToString().Trim().Length > 25)//设备图片不超过25个字符
                {
                    dsinfo.StrException = "EXCEL表中第" + (r + 1).ToString(mg.Cu()) + "行的设备图片：" + table.Rows[r]["设备图片"].ToString() + "，请不要超过25个字符。";
                    return dsinfo;
                }
            }
            // Clone copies the columns but no rows, giving an empty table with the sheet's schema
            // for rows with duplicate serials.
            DataTable dt_sn = table.Clone();
            dt_sn.TableName = "sn";
            // Reached only once every row has passed validation; runs one SelectSn query per row.
            for (int r = 0; r < table.Rows.Count; r++)
            {
                // A blank serial is also looked up, using its trimmed value.
                dsinfo = SelectSn(table.Rows[r]["设备序列号"].ToString().Trim());
                if (dsinfo.StrException != null)
                {
                    return dsinfo;
                }
                // A matching record marks the row as a duplicate serial; the row also stays in the
                // all table.
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    DataRow dr_sn = dt_sn.NewRow();
                    for (int i = 0; i < table.Columns.Count; i++)
                    {
                        // Values are copied by column index, converted to strings.
                        dr_sn[i] = table.Rows[r][i].ToString();
                    }
                    dt_sn.Rows.Add(dr_sn);
                }
            }
            // ds now carries both the all table and the sn table.
            ds.Tables.Add(dt_sn);
            // Clears the data of the DataSet that dsinfo held from its last query before dsinfo is
            // pointed at ds.
            dsinfo.Ds.Clear();
            dsinfo.Ds = ds;
            return dsinfo;
        }

        public TransitInfo UpdateWarehousing(string id, string strDevicename, string strType, string strConfiguration, int nTestingDays, string dtTesttestingtime, int nInitialinventory, decimal dUnitprice,
            string strSupplier, string strTransactor, string strProducers, string strInvoice, string strAcountingdocumentsid, DateTime dtWarrantydate, string strManager, string strLocation, string audited, string strPicurl,string strState)//修改
        {
            // Edits a request's stored details through the DAO; unlike the approval overload, it
            // reads nothing back and changes neither inventory nor testing plans.
            return warehousingDAO.UpdateWarehousing(id, strDevicename, strType, strConfiguration, nTestingDays, dtTesttestingtime, nInitialinventory, dUnitprice,
                strSupplier, strTransactor, strProducers, strInvoice, strAcountingdocumentsid, dtWarrantydate, strManager, strLocation, audited, strPicurl,strState);
        }
    }
}
