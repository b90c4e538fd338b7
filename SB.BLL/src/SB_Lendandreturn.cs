/*
 * Business layer for lending and returning devices: many methods pass queries straight to the
 * lend, return, storage, system and testing data-access objects, and the rest add the logic for
 * pre-lending, pre-returning, confirming batches and paging searches. Pre-lend and pre-return
 * records are built up call by call (preLend_Admin, preReturn_Admin and their testing forms), then
 * confirmed as a batch by upLend, upLend_testing, update_Return or update_Return_testing, which
 * write every row with one key made of today's date and the first row's id. Those confirm methods
 * set nException to -1 when no row was counted as failed and to 1 otherwise, and clear the key
 * when every row failed. Methods share the dsinfo and trinfo fields as working result objects and
 * usually return them.
 */
using System;
using System.Linq;
using System.Text;
using GARTATRO.Model;
using System.Data;

namespace SB.BLL
{
    /// <summary>
    /// 设备借用及归还类
    /// </summary>
    public class SB_Lendandreturn
    {
        #region 借用相关方法

        /// <summary>
        /// Working result of the latest query. Most methods overwrite it, and several set it to
        /// null after copying out its DataSet. A returned object is whatever the field held at that
        /// moment, and a later call on the same instance replaces it.
        /// </summary>
        private datasetinfo dsinfo = new datasetinfo();
        /// <summary>
        /// Working result of the latest write. Error paths set nException to 1 on it and return it.
        /// Paths that write nothing return it as the previous call left it.
        /// </summary>
        private transitinfo trinfo = new transitinfo();
        /// <summary>
        /// Source of every lend query and lend write in this class, including the condition builder
        /// used by the lend searches.
        /// </summary>
        private SB.DAL_SQL.sb_lendDAO sb_lendDAO = new SB.DAL_SQL.sb_lendDAO();
        private SB.DAL_SQL.sb_storageDAO storageDAO = new SB.DAL_SQL.sb_storageDAO();
        /// <summary>
        /// Business-layer storage object, used only by preLend_Admin to read a device's category,
        /// name, type, configuration and unit before inserting a new pre-lend.
        /// </summary>
        private SB_Storage sb_storageBLL = new SB_Storage();
        /// <summary>
        /// Supplies the parameter row read for the planned return date and for pre-lend cleanup,
        /// and advances the cleanup date stamp.
        /// </summary>
        private SB.DAL_SQL.sb_systemDAO sb_systemDAO = new SB.DAL_SQL.sb_systemDAO();
        /// <summary>
        /// Source of every return query and return write, including the condition builder used by
        /// the return searches.
        /// </summary>
        private SB.DAL_SQL.sb_returnDAO sb_returnDAO = new SB.DAL_SQL.sb_returnDAO();
        /// <summary>
        /// Receives the exception message when a lend id or quantity in the pre-return methods
        /// cannot be converted.
        /// </summary>
        GARTATRO.DAL_SQL.ls_exception exlog = new GARTATRO.DAL_SQL.ls_exception();
        /// <summary>
        /// Turns a total row count, page size and page number into the start row used by the paged
        /// searches.
        /// </summary>
        GARTATRO.BLL.LS_Allowpaging Allowpages = new GARTATRO.BLL.LS_Allowpaging();
        /// <summary>
        /// Counts the rows that match a condition string in a named table, so the paged searches
        /// know the total.
        /// </summary>
        GARTATRO.DAL_SQL.ls_publicclass publicclassDAO = new GARTATRO.DAL_SQL.ls_publicclass();
        /// <summary>
        /// Receives the testing records written when a lend or return batch is confirmed through
        /// the testing variants.
        /// </summary>
        SB.DAL_SQL.sb_testingDAO testingDAO = new SB.DAL_SQL.sb_testingDAO();

        /// <summary>
        /// 根据借条编号找借用
        /// </summary>
        /// <param name="strIouid">借条编号</param>
        /// <returns>借用表数据集</returns>
        public datasetinfo select_Lend(string strIouid)
        {
            // Pass-through: the DAO's result becomes the shared dsinfo and is returned unchanged,
            // including any nException it carries.
            dsinfo = sb_lendDAO.select_Lend(strIouid);
            return dsinfo;
        }

        /// <summary>
        /// 根据借出人的ID和借用状态找借用信息
        /// </summary>
        /// <param name="strLenderid">借出人的ID</param>
        /// <returns></returns>
        public datasetinfo select_Lend(string strLenderid, string strDevicestate)
        {
            // strDevicestate is forwarded unchanged, so the caller chooses which state is matched;
            // preLend_Admin uses the three-key form with "预借".
            dsinfo = sb_lendDAO.select_Lend(strLenderid, strDevicestate);
            return dsinfo;
        }

        /// <summary>
        /// 根据借出人的ID和借用状态找在测借用信息
        /// </summary>
        /// <param name="strLenderid"></param>
        /// <param name="strDevicestate"></param>
        /// <returns></returns>
        public datasetinfo select_Lend_testing(string strLenderid, string strDevicestate)
        {
            // Testing-list counterpart of the query above, read through the DAO's separate testing
            // method.
            dsinfo = sb_lendDAO.select_Lend_testing(strLenderid, strDevicestate);
            return dsinfo;
        }

        /// <summary>
        /// 找在测借用信息
        /// </summary>
        /// <returns></returns>
        public datasetinfo select_Lend_testing()
        {
            dsinfo = sb_lendDAO.select_Lend_testing();
            return dsinfo;
        }

        /// <summary>
        /// 根据设备编号找借用信息
        /// </summary>
        /// <param name="strDevicenumber"></param>
        /// <returns></returns>
        public datasetinfo select_Lend_Devicenumber(string strDevicenumber)
        {
            // Pass-through keyed only on device number, across all lenders and states that the DAO
            // returns.
            dsinfo = sb_lendDAO.select_Lend_Devicenumber(strDevicenumber);
            return dsinfo; 
        }

        /// <summary>
        /// 根据借出人的ID和设备编号找借用信息
        /// </summary>
        /// <param name="strLenderid"></param>
        /// <param name="strDevicenumber"></param>
        /// <returns></returns>
        public datasetinfo select_Lend(string strLenderid, string strDevicenumber,string strDevicestate)
        {
            // Same three keys that preLend_Admin and preLend_Admin_Update use through the DAO
            // directly to find an existing pre-lend row.
            dsinfo = sb_lendDAO.select_Lend(strLenderid,strDevicenumber,strDevicestate);
            return dsinfo;
        }

        /// <summary>
        /// 根据借出人的ID和设备编号找在测借用信息
        /// </summary>
        /// <param name="strLenderid"></param>
        /// <param name="strDevicenumber"></param>
        /// <returns></returns>
        public datasetinfo select_Lend_testing(string strLenderid, string strDevicenumber, string strDevicestate)
        {
            dsinfo = sb_lendDAO.select_Lend_testing(strLenderid, strDevicenumber, strDevicestate);
            return dsinfo;
        }

        /// <summary>
        /// 根据条件找借用信息
        /// </summary>
        /// <param name="strNeirong">内容条件</param>
        /// <param name="strCategories">设备种类</param>
        /// <param name="strDevicenumber">设备编号</param>
        /// <param name="strDevicename">设备名称</param>
        /// <param name="strType">规格型号</param>
        /// <param name="nLend_Str">借用量起始数量</param>
        /// <param name="nLend_End">借用量结束数量</param>
        /// <param name="strStaffnumber">借出人工号</param>
        /// <param name="strStaffname">借出人姓名</param>
        /// <param name="nReturn_Star">归还量起始数量</param>
        /// <param name="nReturn_End">归还量结束数量</param>
        /// <param name="strIouid">借条编号</param>
        /// <param name="strLenddate_Star">借用日期起始日期</param>
        /// <param name="strLenddate_End">借用日期结束日期</param>
        /// <param name="nPage">当前页</param>
        /// <returns></returns>
        public datasetinfo select_Lend(string strNeirong, string strCategories, string strDevicenumber, string strDevicename,
       string strType, int nLend_Str, int nLend_End, string strStaffnumber, string strStaffname, int nReturn_Star,
       int nReturn_End, string strIouid, string strLenddate_Star, string strLenddate_End, int nPage)
        {
            // One condition string serves both the row count and the page fetch, so the total and
            // the page always describe the same filter.
            string strConditions;      //条件
            strConditions = sb_lendDAO.strConditions(strNeirong, strCategories, strDevicenumber, strDevicename, strType, nLend_Str, nLend_End, strStaffnumber, strStaffname, nReturn_Star, nReturn_End, strIouid, strLenddate_Star, strLenddate_End);
            // The count runs against table "sb_Lend"; it must be the table the page query reads,
            // or the pager total will not match.
            trinfo = publicclassDAO.rowscount(strConditions, "sb_Lend");
            // On a count error, returns the shared dsinfo marked 1 without fetching any rows.
            if (trinfo.nException > 0)
            {
                dsinfo.nException = 1;
                return dsinfo;
            }
            GARTATRO.Model.allowpaging onlythis;
            // Page size 20 is fixed here and repeated in the fetch and the ">20" test below; all
            // three must change together.
            onlythis = Allowpages.Allowpage(trinfo.rowscount, 20, nPage);
            // If the pager reports an error, no page is fetched.
            if (onlythis.nException > 0)
            {
                dsinfo.nException = 1;
                return dsinfo;
            }
            // Fetches 20 rows starting at the pager's start row for the requested page.
            dsinfo = sb_lendDAO.select_Lend_Conditions(onlythis.nPageStart, 20, strConditions);
            // The query string is attached only when there is more than one page. With 45 matches
            // it is attached; with exactly 20 it is not, because 20 is not greater than 20.
            if (trinfo.rowscount > 20)
            {
                // The filters are rebuilt by the private strPage_Conditions and stored in
                // strstaffnum, so the next page request can repeat the same search.
                dsinfo.strstaffnum = strPage_Conditions(strNeirong, strCategories, strDevicenumber, strDevicename,
                                strType, nLend_Str, nLend_End, strStaffnumber, strStaffname, nReturn_Star,
                                nReturn_End, strIouid, strLenddate_Star, strLenddate_End);
            }
            // Total match count for the caller's pager, independent of the 20 rows actually
            // returned.
            dsinfo.dsrowscount = trinfo.rowscount;
            return dsinfo;
        }

        /// <summary>
        /// 根据条件找借用信息
        /// </summary>
        /// <param name="strNeirong">内容条件</param>
        /// <param name="strCategories">设备种类</param>
        /// <param name="strDevicenumber">设备编号</param>
        /// <param name="strDevicename">设备名称</param>
        /// <param name="strType">规格型号</param>
        /// <param name="nLend_Str">借用量起始数量</param>
        /// <param name="nLend_End">借用量结束数量</param>
        /// <param name="strStaffnumber">借出人工号</param>
        /// <param name="strStaffname">借出人姓名</param>
        /// <param name="nReturn_Star">归还量起始数量</param>
        /// <param name="nReturn_End">归还量结束数量</param>
        /// <param name="strIouid">借条编号</param>
        /// <param name="strLenddate_Star">借用日期起始日期</param>
        /// <param name="strLenddate_End">借用日期结束日期</param>
        /// <param name="nPage">当前页</param>
        /// <returns></returns>
        public datasetinfo select_Lend_all(string strNeirong, string strCategories, string strDevicenumber, string strDevicename,
       string strType, int nLend_Str, int nLend_End, string strStaffnumber, string strStaffname, int nReturn_Star,
       int nReturn_End, string strIouid, string strLenddate_Star, string strLenddate_End, int nPage)
        {
            string strConditions;      //条件
            // Uses the same condition builder as select_Lend but skips counting and paging, so
            // every match comes back in one set.
            strConditions = sb_lendDAO.strConditions(strNeirong, strCategories, strDevicenumber, strDevicename, strType, nLend_Str, nLend_End, strStaffnumber, strStaffname, nReturn_Star, nReturn_End, strIouid, strLenddate_Star, strLenddate_End);
            dsinfo = sb_lendDAO.select_Lend_Conditions(strConditions);
            return dsinfo;
        }

        /// <summary>
        /// 判断strDevicestate状态下的借用共有几笔
        /// </summary>
        /// <param name="nRows">条数</param>
        /// <param name="strDevicestate">状态名称</param>
        /// <returns>借用数据集</returns>
        public datasetinfo select_Lend_State(int nRows, string strDevicestate)
        {
            // nRows is passed to the DAO untouched; how it limits the result is decided there.
            dsinfo = sb_lendDAO.select_Lend_State(nRows, strDevicestate);
            return dsinfo;
        }

        /// <summary>
        /// 根据借用人ID列出待还数据
        /// </summary>
        /// <param name="nRows"></param>
        /// <param name="strDevicestate"></param>
        /// <param name="strLenderid"></param>
        /// <returns></returns>
        public datasetinfo select_Lend_State(int nRows, string strDevicestate, string strLenderid)
        {
            // Same as above, narrowed to one lender id.
            dsinfo = sb_lendDAO.select_Lend_State(nRows, strDevicestate, strLenderid);
            return dsinfo; 
        }

        /// <summary>
        /// 5.根据判断strDevicestate状态下的借用共有几笔
        /// </summary>
        /// <param name="nRows">条数</param>
        /// <param name="strDevicestate">状态名称</param>
        /// <param name="nDays">本月的天数</param>
        /// <returns></returns>
        public datasetinfo select_Lend_StateDay(int nRows, string strDevicestate, int nDays)
        {
            // nDays is forwarded untouched; this layer does no date arithmetic.
            dsinfo = sb_lendDAO.select_Lend_StateDay(nRows, strDevicestate, nDays);
            return dsinfo;
        }

        /// <summary>
        /// 5.根据判断strDevicestate状态下的借用共有几笔
        /// </summary>
        /// <param name="nRows">条数</param>
        /// <param name="strDevicestate">状态名称</param>
        /// <param name="nDays">本月的天数</param>
        /// <returns></returns>
        public datasetinfo select_Lend_StateDay(int nRows, string strDevicestate, int nDays, string strLenderid)
        {
            // Per-lender form of the day-based query above.
            dsinfo = sb_lendDAO.select_Lend_StateDay(nRows, strDevicestate, nDays, strLenderid);
            return dsinfo;
        }

        /// <summary>
        /// 根据条件找借用信息(丢失用，查a替b)
        /// </summary>
        /// <param name="strNeirong">内容条件</param>
        /// <param name="strCategories">设备种类</param>
        /// <param name="strDevicenumber">设备编号</param>
        /// <param name="strDevicename">设备名称</param>
        /// <param name="strType">规格型号</param>
        /// <param name="nLend_Str">借用量起始数量</param>
        /// <param name="nLend_End">借用量结束数量</param>
        /// <param name="strStaffnumber">借出人工号</param>
        /// <param name="strStaffname">借出人姓名</param>
        /// <param name="nReturn_Star">归还量起始数量</param>
        /// <param name="nReturn_End">归还量结束数量</param>
        /// <param name="strIouid">借条编号</param>
        /// <param name="strLenddate_Star">借用日期起始日期</param>
        /// <param name="strLenddate_End">借用日期结束日期</param>
        /// <param name="nPage">当前页</param>
        /// <returns></returns>
        public datasetinfo select_Lend_Conditions_loss(string strNeirong, string strCategories, string strDevicenumber, string strDevicename,
       string strType, int nLend_Str, int nLend_End, string strStaffnumber, string strStaffname, int nReturn_Star,
       int nReturn_End, string strIouid, string strLenddate_Star, string strLenddate_End, int nPage)
        {
            string strConditions;      //条件
            // Same flow as the paged select_Lend: count in "sb_Lend", page of 20, query string
            // attached beyond one page.
            strConditions = sb_lendDAO.strConditions(strNeirong, strCategories, strDevicenumber, strDevicename, strType, nLend_Str, nLend_End, strStaffnumber, strStaffname, nReturn_Star, nReturn_End, strIouid, strLenddate_Star, strLenddate_End);
            trinfo = publicclassDAO.rowscount(strConditions, "sb_Lend");
            if (trinfo.nException > 0)
            {
                dsinfo.nException = 1;
                return dsinfo;
            }
            GARTATRO.Model.allowpaging onlythis;
            onlythis = Allowpages.Allowpage(trinfo.rowscount, 20, nPage);
            if (onlythis.nException > 0)
            {
                dsinfo.nException = 1;
                return dsinfo;
            }
            // Only the page fetch differs, going through the DAO's loss query instead of the
            // ordinary condition query.
            dsinfo = sb_lendDAO.select_Lend_Conditions_loss(onlythis.nPageStart, 20, strConditions);
            if (trinfo.rowscount > 20)
            {
                dsinfo.strstaffnum = strPage_Conditions(strNeirong, strCategories, strDevicenumber, strDevicename,
                                strType, nLend_Str, nLend_End, strStaffnumber, strStaffname, nReturn_Star,
                                nReturn_End, strIouid, strLenddate_Star, strLenddate_End);
            }
            // Total match count for the pager.
            dsinfo.dsrowscount = trinfo.rowscount;
            return dsinfo;
        }

        /// <summary>
        /// 管理员预借入库
        /// </summary>
        /// <param name="strDevicenumber">设备编号</param>
        /// <param name="nLendnumber">预借数量</param>
        /// <param name="strLenderid">借出人工号</param>
        /// <param name="strLender">借出人姓名</param>
        /// <param name="strLendnote">借用备注</param>
        /// <param name="strDevicestate">设备状态</param>
        /// <param name="strManager">管理员</param>
        /// <returns>结果对象</returns>
        public transitinfo preLend_Admin(string strDevicenumber, int nLendnumber, string strLenderid,string strLender,
            string strLendnote, string strDevicestate, string strManager)
        {
            // The planned return date defaults to now. It stays now when the parameter table is
            // empty or a configured value cannot be converted.
            DateTime dtPlan = DateTime.Now;
            //赋值预计归还时间
            //获得系统参数
            dsinfo = sb_systemDAO.select_sb_System();
            // Only the DataSet is kept; the shared dsinfo is nulled so the later lend query starts
            // from a new object.
            DataSet ds = dsinfo.ds;
            dsinfo = null;
            // Only the first parameter row is read; with no rows the default date is kept.
            if (ds.Tables[0].Rows.Count > 0)
            {
                //表中有参数时
                try
                {

                    // Fixed-date mode: when returndateway is "retrundate", the date stored in the
                    // retrundate column is used, as long as it is not blank.
                    if (ds.Tables[0].Rows[0]["returndateway"].ToString().Trim() == "retrundate"
                        && ds.Tables[0].Rows[0]["retrundate"].ToString().Trim() != "")
                    {
                        //当预计还入方式为固定日期，并且日期不为空
                        dtPlan = Convert.ToDateTime(ds.Tables[0].Rows[0]["retrundate"].ToString().Trim());
                    }
                    // Days mode: when returndateway is "lenddays", that many days are added to
                    // now. For example, lenddays 7 called on the 1st gives the 8th at the same
                    // time of day.
                    if (ds.Tables[0].Rows[0]["returndateway"].ToString().Trim() == "lenddays"
                        && ds.Tables[0].Rows[0]["lenddays"].ToString().Trim() != "")
                    {
                        //当预计还入方式为借用天数，并且天数不为空
                        dtPlan = DateTime.Now.AddDays(Convert.ToInt32(ds.Tables[0].Rows[0]["lenddays"].ToString().Trim()));
                    }
                }
                catch
                {
                    // A bad date or a non-numeric day count lands here and falls back to now
                    // instead of failing the pre-lend.
                    dtPlan = DateTime.Now;
                }
            }
            //查询该设备的预借信息
            dsinfo = new datasetinfo();
            // Looks for an existing "预借" row for this lender and device; only the first row found
            // is used below.
            dsinfo = sb_lendDAO.select_Lend(strLenderid, strDevicenumber,"预借");
            // A lookup error returns trinfo marked 1 before anything is written.
            if (dsinfo.nException > 0)
            {
                trinfo.nException = 1;
                return trinfo;
            }
            // The table is copied out before dsinfo is nulled, because dsinfo is reused for the
            // storage lookup.
            DataTable dtLend = dsinfo.ds.Tables[0];
            dsinfo = null;
            //判断该设备是否有预借信息
            if (dtLend.Rows.Count > 0)
            {
                //有预借信息，只修改借用量
                trinfo = sb_lendDAO.upLend(Convert.ToInt32(dtLend.Rows[0]["id"].ToString()), strDevicenumber, nLendnumber, strManager);
            }
            else
            {
                //无预借信息，新建借用信息                
                dsinfo = new datasetinfo();
                // No pre-lend exists yet, so the device's stored attributes are copied into a new
                // lend row. The device must have a storage row: an empty result makes Rows[0]
                // throw.
                dsinfo = sb_storageBLL.select_storage_Devicenumber(strDevicenumber);
                if (dsinfo.nException > 0)
                {
                    // A storage lookup error returns trinfo marked 1 with no insert.
                    trinfo.nException = 1;
                    return trinfo;
                }
                // Category, name, type, configuration and unit come from the storage record, not
                // from the caller.
                string strCategories = dsinfo.ds.Tables[0].Rows[0]["categories"].ToString();
                string strDevicename = dsinfo.ds.Tables[0].Rows[0]["devicename"].ToString();
                string strType = dsinfo.ds.Tables[0].Rows[0]["type"].ToString();
                string strConfiguration = dsinfo.ds.Tables[0].Rows[0]["configuration"].ToString();
                string strUnit = dsinfo.ds.Tables[0].Rows[0]["unit"].ToString();
                // Only this insert uses dtPlan; the branch that updates an existing pre-lend
                // leaves its planned date as it is.
                trinfo = sb_lendDAO.insLend(strDevicenumber, strCategories, strDevicename, strType, strConfiguration, strUnit, nLendnumber, strLenderid, strLender, strLendnote, dtPlan, strDevicestate, strManager);
            }
            return trinfo;
        }

        /// <summary>
        /// 管理员预借修改
        /// </summary>
        /// <param name="strDevicenumber">设备编号</param>
        /// <param name="nLendnumber">预借数量</param>
        /// <param name="strLenderid">借出人工号</param>
        /// <param name="strLendnote">借用备注</param>
        /// <param name="dtPlansreturndate">预计归还时间</param>
        /// <param name="strManager">管理员</param>
        /// <returns>结果对象</returns>
        public transitinfo preLend_Admin_Update(string strDevicenumber, int nLendnumber, string strLendnote, string strLenderid, DateTime dtPlansreturndate, string strManager)
        {
            //查询该设备的预借信息
            dsinfo = sb_lendDAO.select_Lend(strLenderid, strDevicenumber,"预借");
            // A lookup error returns trinfo marked 1 with no update.
            if (dsinfo.nException > 0)
            {
                trinfo.nException = 1;
                return trinfo;
            }
            // When no pre-lend row exists, nothing is written and trinfo is returned as an earlier
            // call left it.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // The DAO receives the change, not the new total. With 5 stored, a request for 8
                // passes 3 and a request for 2 passes -3.
                int nLendnumberthere = nLendnumber - Convert.ToInt32(dsinfo.ds.Tables[0].Rows[0]["lendnumber"].ToString());
                // The note, planned return date and manager are written together with the quantity
                // change on the first matching row.
                trinfo = sb_lendDAO.upLend(Convert.ToInt32(dsinfo.ds.Tables[0].Rows[0]["id"].ToString()), strDevicenumber, nLendnumberthere, strLendnote, dtPlansreturndate, strManager);
            }
            return trinfo;
        }

       
        /// <summary>
        /// 取消在测预借
        /// </summary>
        /// <param name="strDevicenumber">设备编号</param>
        /// <param name="nLendnumber">预借数量</param>
        /// <param name="strLenderid">借出人工号</param>
        /// <returns></returns>
        public transitinfo delLend_testing(string strDevicenumber, int nLendnumber, string strLenderid)
        {
            // Pass-through to the DAO's testing cancel, keyed by device number, quantity and
            // lender id.
            trinfo = sb_lendDAO.delLend_testing(strDevicenumber, nLendnumber, strLenderid);
            return trinfo;
        }

         /// <summary>
        /// 取消预借
        /// </summary>
        /// <param name="strDevicenumber">设备编号</param>
        /// <param name="nLendnumber">预借数量</param>
        /// <param name="strLenderid">借出人工号</param>
        /// <returns></returns>   
        public transitinfo delLend(string strDevicenumber, int nLendnumber, string strLenderid)
        {
            // Pass-through; clearPreLend also calls the DAO method behind it for each pre-lend it
            // clears.
            trinfo = sb_lendDAO.delLend(strDevicenumber, nLendnumber, strLenderid);
            return trinfo;
        }


        /// <summary>
        /// 根据表数据集更改方法集的借条号
        /// </summary>
        /// <param name="ds"></param>
        /// <returns></returns>
        public transitinfo upLend(DataSet ds, string strManager)
        {
            // rows starts at the batch size and drops by one for each row that failed and is still
            // "预借"; by the end it is the success count.
            int rows = ds.Tables[0].Rows.Count;
            // The batch key is today's date in yyyy-MM-dd form, a dash and the first row's id, so
            // a first id of 42 gives a key ending "-42". ds must hold at least one row, or Rows[0]
            // throws.
            string strKey = DateTime.Now.ToString("yyyy-MM-dd") + "-" + ds.Tables[0].Rows[0]["id"].ToString();
            int intId = 0;
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                intId = Convert.ToInt32(ds.Tables[0].Rows[i]["id"].ToString());
                // Every row is written with the same key, so the whole batch shares one slip
                // number.
                trinfo = sb_lendDAO.upLend(strKey, intId, strManager);
                // A DAO error or zero affected rows counts as a failure only after the row is
                // re-read. If its state has already moved on from "预借", it is not subtracted.
                if (trinfo.nException > 0 || trinfo.rowsnum < 1)
                {
                    dsinfo = sb_lendDAO.select_Lendid(intId);
                    if (dsinfo.ds.Tables[0].Rows[0]["devicestate"].ToString().Trim() == "预借")
                    {
                        rows = rows - 1;
                    }
                    dsinfo = null;
                }
            }
            // The outcome overwrites whatever the last row's call left in nException. For example,
            // 3 rows with 1 subtracted gives rows 2, nException 1, and the key is kept.
            if (ds.Tables[0].Rows.Count == rows)
            {
                trinfo.nException = -1;
            }
            else
            {
                trinfo.nException = 1;
                // When every row failed, the key is cleared so the caller gets an empty slip
                // number.
                if (rows == 0)
                {
                    strKey = "";
                }
            }
            // The key is returned to the caller in strTable.
            trinfo.strTable = strKey;
            return trinfo;
        }

        /// <summary>
        /// 管理员借用入送检中
        /// </summary>
        /// <param name="ds">借用数据集</param>
        /// <param name="strManager">管理员</param>
        /// <returns>结果对象</returns>
        public transitinfo upLend_testing(DataSet ds, string strManager)
        {

            // Same key and failure counting as upLend, with a testing record added for each row
            // that updates.
            int rows = ds.Tables[0].Rows.Count;
            string strKey = DateTime.Now.ToString("yyyy-MM-dd") + "-" + ds.Tables[0].Rows[0]["id"].ToString();
            int intId = 0; 
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                intId = Convert.ToInt32(ds.Tables[0].Rows[i]["id"].ToString());
                trinfo = sb_lendDAO.upLend(strKey, intId, strManager);
                // The row is re-read on every pass, because its fields feed both the failure check
                // and the testing insert.
                dsinfo = sb_lendDAO.select_Lendid(intId);
                if (trinfo.nException > 0 || trinfo.rowsnum < 1)
                {
                    if (dsinfo.ds.Tables[0].Rows[0]["devicestate"].ToString().Trim() == "预借")
                    {
                        rows = rows - 1;
                    }
                    dsinfo = null;
                }
                else
                {
                        // Writes a "送检中" testing record from the re-read lend row: device number,
                        // quantity, unit, lend date, lender id and name. Its result replaces
                        // trinfo, but the final nException below is set only from the row count.
                        trinfo = testingDAO.insTesting(dsinfo.ds.Tables[0].Rows[0]["devicenumber"].ToString(), Convert.ToInt32(dsinfo.ds.Tables[0].Rows[0]["lendnumber"].ToString()), dsinfo.ds.Tables[0].Rows[0]["unit"].ToString(),
                            Convert.ToDateTime(dsinfo.ds.Tables[0].Rows[0]["lenddate"].ToString()), "送检中", dsinfo.ds.Tables[0].Rows[0]["lenderid"].ToString(), dsinfo.ds.Tables[0].Rows[0]["lender"].ToString());
                }
            }
            // Outcome rules match upLend: -1 when nothing was subtracted, 1 otherwise, and an
            // empty key when rows reaches 0.
            if (ds.Tables[0].Rows.Count == rows)
            {
                trinfo.nException = -1;
            }
            else
            {
                trinfo.nException = 1;
                if (rows == 0)
                {
                    strKey = "";
                }
            }
            trinfo.strTable = strKey;
            return trinfo;
        }

        #endregion

        #region 归还相关方法

        /// <summary>
        /// 管理员预还入库
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="strReturnnote"></param>
        /// <param name="strManager"></param>
        /// <returns></returns>
        public transitinfo preReturn_Admin(DataSet ds, string strReturnnote, string strManager)
        {
            // ds is the caller's set of lend rows. Lender, device and descriptive fields come from
            // its first row and are used for every inserted return, so all rows are expected to
            // share lender and device.
            string strLenderid = ds.Tables[0].Rows[0]["lenderid"].ToString();
            string strDevicenumber = ds.Tables[0].Rows[0]["devicenumber"].ToString();
            string strDevicename = ds.Tables[0].Rows[0]["devicename"].ToString();
            string strCategories = ds.Tables[0].Rows[0]["categories"].ToString();
            string strType = ds.Tables[0].Rows[0]["type"].ToString();
            string strConfiguration = ds.Tables[0].Rows[0]["configuration"].ToString();
            string strUnit = ds.Tables[0].Rows[0]["unit"].ToString();
            // Finds returns still "待还" for this lender and device. Whether any exist decides
            // between adding one unit to a pending return and creating new pending returns.
            dsinfo = sb_returnDAO.select_Return(strLenderid, strDevicenumber, "待还");
            if (dsinfo.nException > 0)
            {
                trinfo.nException = 1;
                return trinfo;
            }
            DataTable dtReturn = dsinfo.ds.Tables[0];
            dsinfo = null;
            // Pending returns exist, so one unit is added to the first one whose lend still has
            // room.
            if (dtReturn.Rows.Count > 0)
            {
                // Each pending return is matched to its lend row by comparing the lend row's id
                // with the return's lendid.
                for (int i = 0; i < dtReturn.Rows.Count; i++)
                {
                    //待还信息的总还量
                    int nSumqty = 0;
                    // A blank pending quantity counts as 0.
                    if (dtReturn.Rows[i]["returnnumber"].ToString().Trim() != "")
                    {
                        nSumqty = Convert.ToInt32(dtReturn.Rows[i]["returnnumber"].ToString().Trim());
                    }

                    //借用中的借用总量与已还总量
                    int nQty = 0;
                    // Declared inside the outer loop, so both totals reset for each pending
                    // return.
                    int nReturnQty = 0;

                    for (int j = 0; j < ds.Tables[0].Rows.Count; j++)
                    {
                        // Only the lend row that owns this pending return is considered.
                        if (ds.Tables[0].Rows[j]["id"].ToString() == dtReturn.Rows[i]["lendid"].ToString())
                        {
                            //借用明细中的借用数量
                            nQty = Convert.ToInt32(ds.Tables[0].Rows[j]["lendnumber"].ToString().Trim());

                            //借用明细中的归还数量
                            if (ds.Tables[0].Rows[j]["returnnumber"].ToString().Trim() != "")
                            {
                                // A blank returned quantity on the lend row counts as 0.
                                nReturnQty = Convert.ToInt32(ds.Tables[0].Rows[j]["returnnumber"].ToString().Trim());
                            }

                            //判断借用总量-已还总量>本次归还量
                            if (nQty - nReturnQty > nSumqty)
                            {
                                // Adds one unit and stops. For example, lent 5, already returned
                                // 2, pending 2: 5-2=3 is greater than 2, so pending becomes 3. If
                                // no pending return has room, nothing is written and trinfo is
                                // returned as left.
                                trinfo = sb_returnDAO.update_Return(Convert.ToInt32(dtReturn.Rows[i]["lendid"].ToString()), nSumqty + 1, strManager);
                                return trinfo;
                            }
                        }
                    }
                }
            }
            else
            {
                //添加归还信息
                //借用表ID
                int intLendid = 0;
                // No pending return yet, so one is created for every lend row, starting with the
                // first.
                try
                {
                    intLendid = Convert.ToInt32(ds.Tables[0].Rows[0]["id"].ToString().Trim());
                }
                catch (Exception ex)
                {
                    // A non-numeric id is logged and reported as nException 1 before anything is
                    // written.
                    exlog.insexception("SB_Lendandreturn.cs preReturn_Admin", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
                // The first return carries quantity 1 and takes the manager from the lend row's
                // manager column, not from strManager.
                trinfo = sb_returnDAO.insReturn(intLendid, strDevicenumber, strDevicename, strCategories, strType, strConfiguration, strUnit, 1, strReturnnote, strLenderid, ds.Tables[0].Rows[0]["Lender"].ToString().Trim(), ds.Tables[0].Rows[0]["manager"].ToString().Trim());
                // Remaining lend rows get quantity-0 returns with strManager; later calls can
                // raise them one unit at a time through the branch above.
                for (int i = 1; i < ds.Tables[0].Rows.Count; i++)
                {
                    //借用表ID
                    try
                    {
                        // A bad id on a later row stops the loop, leaving the returns already
                        // inserted in place.
                        intLendid = Convert.ToInt32(ds.Tables[0].Rows[i]["id"].ToString().Trim());
                    }
                    catch (Exception ex)
                    {
                        exlog.insexception("SB_Lendandreturn.cs preReturn_Admin", ex.Message);
                        trinfo.nException = 1;
                        return trinfo;
                    }
                    // The lender name is still read from the first row for every insert.
                    trinfo = sb_returnDAO.insReturn(intLendid, strDevicenumber, strDevicename, strCategories, strType, strConfiguration, strUnit, 0, strReturnnote, strLenderid, ds.Tables[0].Rows[0]["Lender"].ToString().Trim(), strManager);
                }
            }
            // Returns the result of the last insert or update performed.
            return trinfo;
        }

        /// <summary>
        /// 管理员预还入送检中
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="strReturnnote"></param>
        /// <param name="strManager"></param>
        /// <returns></returns>
        public transitinfo preReturn_Admin_testing(DataSet ds, string strReturnnote, string strManager)
        {
            // Only the first row of ds is used; any further rows are ignored.
            string strLenderid = ds.Tables[0].Rows[0]["lenderid"].ToString();
            string strDevicenumber = ds.Tables[0].Rows[0]["devicenumber"].ToString();
            string strDevicename = ds.Tables[0].Rows[0]["devicename"].ToString();
            string strCategories = ds.Tables[0].Rows[0]["categories"].ToString();
            string strType = ds.Tables[0].Rows[0]["type"].ToString();
            string strConfiguration = ds.Tables[0].Rows[0]["configuration"].ToString();
            string strUnit = ds.Tables[0].Rows[0]["unit"].ToString();
            int intLendid = 0;//借用表ID
            // The returned quantity is the whole lend quantity, unlike preReturn_Admin, which adds
            // one unit per call.
            int intQty = 0; //归还量
                    try
                    {
                        intLendid = Convert.ToInt32(ds.Tables[0].Rows[0]["id"].ToString().Trim());
                        intQty = Convert.ToInt32(ds.Tables[0].Rows[0]["lendnumber"].ToString().Trim());
                    }
                    catch (Exception ex)
                    {
                        // Logged under the preReturn_Admin label. A bad id or quantity stops the
                        // method before the insert.
                        exlog.insexception("SB_Lendandreturn.cs preReturn_Admin", ex.Message);
                        trinfo.nException = 1;
                        return trinfo;
                    }
                    // The manager comes from the lend row's manager column; strManager is not
                    // passed to the insert.
                    trinfo = sb_returnDAO.insReturn(intLendid, strDevicenumber, strDevicename, strCategories, strType, strConfiguration, strUnit, intQty, strReturnnote, strLenderid, ds.Tables[0].Rows[0]["Lender"].ToString().Trim(), ds.Tables[0].Rows[0]["manager"].ToString().Trim());
            return trinfo;
        }

        /// <summary>
        /// 根据借出人的ID和设备状态查询表并分页输出待还列表
        /// </summary>
        /// <param name="strLenderid">借出人的ID</param>
        /// <returns>返回查询到的表的结果集</returns>
        public datasetinfo select_Return(string strLenderid, string strReturnstate)
        {
            // Pass-through; update_Return calls this with "待还" to load the returns it confirms.
            dsinfo = sb_returnDAO.select_Return(strLenderid, strReturnstate);
            return dsinfo;
        }

        /// <summary>
        /// 根据借出人的ID和设备状态查询表并分页输出待还在测列表
        /// </summary>
        /// <param name="strLenderid">借出人的ID</param>
        /// <returns>返回查询到的表的结果集</returns>
        public datasetinfo select_Return_testing(string strLenderid, string strReturnstate)
        {
            // Testing-list counterpart; update_Return_testing uses the DAO form of this query.
            dsinfo = sb_returnDAO.select_Return_testing(strLenderid, strReturnstate);
            return dsinfo;
        }

        /// <summary>
        /// 根据借出人的ID和设备状态查询表并分页输出待还在测列表
        /// </summary>
        /// <param name="strLenderid">借出人的ID</param>
        /// <returns>返回查询到的表的结果集</returns>
        public datasetinfo select_Return_testing(string strLenderid, string strDevicenumber, string strReturnstate)
        {
            // Adds the device number as a third filter to the testing pending list.
            dsinfo = sb_returnDAO.select_Return_testing(strLenderid, strDevicenumber, strReturnstate);
            return dsinfo;
        }

        /// <summary>
        /// 判断strReturnstate状态下的归还共有几笔
        /// </summary>
        /// <param name="nRows"></param>
        /// <param name="strReturnstate"></param>
        /// <returns></returns>
        public datasetinfo select_Return_State(int nRows, string strReturnstate)
        {
            // nRows is passed to the return DAO untouched.
            dsinfo = sb_returnDAO.select_Return_State(nRows, strReturnstate);
            return dsinfo;
        }


        /// <summary>
        /// Per-lender form of the state query above.
        /// </summary>
        public datasetinfo select_Return_State(int nRows, string strReturnstate, string strLenderid)
        {
            dsinfo = sb_returnDAO.select_Return_State(nRows, strReturnstate, strLenderid);
            return dsinfo;
        }

        /// <summary>
        /// 根据条件找归还信息
        /// </summary>
        /// <param name="strCategories"></param>
        /// <param name="strDevicenumber"></param>
        /// <param name="strDevicename"></param>
        /// <param name="strType"></param>
        /// <param name="strReceiptid"></param>
        /// <param name="strReturntime_Star"></param>
        /// <param name="strReturntime_End"></param>
        /// <param name="strStaffnumber"></param>
        /// <param name="strStaffname"></param>
        /// <param name="strManager"></param>
        /// <returns></returns>
        public datasetinfo select_Return(
            string strCategories, string strDevicenumber, string strDevicename, string strType, string strReceiptid,
            string strReturntime_Star, string strReturntime_End, string strStaffnumber, string strStaffname, string strManager,
            int nPage)
        {
            // Built by the return DAO's own condition builder; the private strPage_Conditions
            // below only makes the query string for the pager.
            string strConditions;      //条件
            strConditions = sb_returnDAO.strPage_Conditions(strCategories,strDevicenumber,strDevicename,strType,strReceiptid,
                strReturntime_Star,strReturntime_End,strStaffnumber,strStaffname,strManager);
            // Counts matches in table "sb_return" before paging.
            trinfo = publicclassDAO.rowscount(strConditions, "sb_return");
            // A count error returns the shared dsinfo marked 1 with no page fetched.
            if (trinfo.nException > 0)
            {
                dsinfo.nException = 1;
                return dsinfo;
            }
            GARTATRO.Model.allowpaging onlythis;
            // Page size is 20 here, in the fetch and in the ">20" test; change all three together.
            onlythis = Allowpages.Allowpage(trinfo.rowscount, 20, nPage);
            if (onlythis.nException > 0)
            {
                dsinfo.nException = 1;
                return dsinfo;
            }
            // Fetches the 20 rows of the requested page.
            dsinfo = sb_returnDAO.select_Return_Conditions(onlythis.nPageStart, 20, strConditions);
            // The query string is attached only when the total exceeds one page of 20.
            if (trinfo.rowscount > 20)
            {
                dsinfo.strstaffnum = strPage_Conditions(strCategories, strDevicenumber, strDevicename, strType, strReceiptid,
                    strReturntime_Star, strReturntime_End, strStaffnumber, strStaffname, strManager);
            }
            // Total match count for the caller's pager.
            dsinfo.dsrowscount = trinfo.rowscount;
            return dsinfo;
        }

        /// <summary>
        /// 根据条件找归还信息
        /// </summary>
        /// <param name="strCategories"></param>
        /// <param name="strDevicenumber"></param>
        /// <param name="strDevicename"></param>
        /// <param name="strType"></param>
        /// <param name="strReceiptid"></param>
        /// <param name="strReturntime_Star"></param>
        /// <param name="strReturntime_End"></param>
        /// <param name="strStaffnumber"></param>
        /// <param name="strStaffname"></param>
        /// <param name="strManager"></param>
        /// <returns></returns>
        public datasetinfo select_Return_all(
            string strCategories, string strDevicenumber, string strDevicename, string strType, string strReceiptid,
            string strReturntime_Star, string strReturntime_End, string strStaffnumber, string strStaffname, string strManager,
            int nPage)
        {
            string strConditions;      //条件
            // Same condition as the paged search but fetched in one set, with no count or paging.
            strConditions = sb_returnDAO.strPage_Conditions(strCategories, strDevicenumber, strDevicename, strType, strReceiptid,
                strReturntime_Star, strReturntime_End, strStaffnumber, strStaffname, strManager);
            dsinfo = sb_returnDAO.select_Return_Conditions(strConditions);
            return dsinfo;
        }

        /// <summary>
        /// 根据归还收据号查询归还信息（连借用）
        /// </summary>
        /// <param name="strReceiptid"></param>
        /// <returns></returns>
        public datasetinfo select_Return_Receiptid(string strReceiptid)
        {
            // Pass-through keyed on receipt id; the DAO returns the return rows joined with their
            // lend data.
            dsinfo = sb_returnDAO.select_Return_Receiptid(strReceiptid);
            return dsinfo;
        }
        /// <summary>
        /// 生成归还并更改借用信息
        /// </summary>
        /// <param name="nLendid"></param>
        /// <param name="nReturnnumber"></param>
        /// <param name="strReturnnote"></param>
        /// <param name="strManager"></param>
        /// <returns></returns>
        public transitinfo update_Return(int nLendid, int nReturnnumber, string strReturnnote, string strManager)
        {
            // Pass-through for a single lend id, quantity, note and manager.
            trinfo = sb_returnDAO.update_Return(nLendid, nReturnnumber, strReturnnote, strManager);
            return trinfo;
        }

        /// <summary>
        /// 生成归还并更改借用信息
        /// </summary>
        /// <param name="strLenderid"></param>
        /// <param name="strManager"></param>
        /// <returns></returns>
        public transitinfo update_Return(string strLenderid, string strManager)
        {
            //1、进入归还表查询
            trinfo = sb_returnDAO.dell_Return(strLenderid, 0);//删除数量为0的归还信息
            // Runs after the zero-quantity returns for this lender are deleted; a delete error is
            // returned as is, before anything is confirmed.
            if (trinfo.nException > 0)
            {
                return trinfo;
            }
            // Uses this class's select_Return, so it confirms the same "待还" list that the
            // pre-return methods build.
            dsinfo = select_Return(strLenderid, "待还");
            if (dsinfo.nException > 0)
            {
                trinfo.nException = 1;
                return trinfo;
            }
            // With no pending rows, the delete step's trinfo is returned and no key is set.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                DataTable dt = dsinfo.ds.Tables[0];//临时数据集
                dsinfo = null;
                // Success counter, lowered for each failed row that is still "待还", as in upLend.
                int rows = dt.Rows.Count;
                int nID = 0;
                int nLendid = 0;
                int nReturnnumber = 0;
                // The batch key is today's date, a dash and the first pending return's id.
                string strKey = DateTime.Now.ToString("yyyy-MM-dd") + "-" + dt.Rows[0]["id"].ToString();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    nID = Convert.ToInt32(dt.Rows[i]["id"].ToString());
                    nLendid = Convert.ToInt32(dt.Rows[i]["lendid"].ToString());
                    // A blank or non-numeric returnnumber throws here; zero-quantity rows were
                    // removed by the delete above.
                    nReturnnumber = Convert.ToInt32(dt.Rows[i]["returnnumber"].ToString());
                    // Each return is written with the batch key, its own id, its lend id and its
                    // quantity.
                    trinfo = sb_returnDAO.update_Return(nID, strKey, nLendid, nReturnnumber, strManager);
                    // A DAO error or zero affected rows is subtracted only if re-reading the
                    // return shows it still "待还".
                    if (trinfo.nException > 0 || trinfo.rowsnum < 1)
                    {
                        dsinfo = new datasetinfo();
                        dsinfo = sb_returnDAO.select_Return(nID);
                        if (dsinfo.ds.Tables[0].Rows[0]["returnstate"].ToString().Trim() == "待还")
                        {
                            rows = rows - 1;
                        }
                    }
                }
                // The outcome overwrites the last row's nException: -1 when nothing was
                // subtracted, 1 otherwise.
                if (dt.Rows.Count == rows)
                {
                    trinfo.nException = -1;
                }
                else
                {
                    trinfo.nException = 1;
                    // When every row failed, the key is cleared.
                    if (rows == 0)
                    {
                        strKey = "";
                    }
                }
                // The key is returned to the caller in strTable.
                trinfo.strTable = strKey;
            }
            return trinfo;
        }

        /// <summary>
        /// 生成归还并更改借用信息
        /// </summary>
        /// <param name="strLenderid"></param>
        /// <param name="strManager"></param>
        /// <returns></returns>
        public transitinfo update_Return_testing(string strLenderid, string strManager)
        {
            //1、进入待还在测归还表查询
            dsinfo = sb_returnDAO.select_Return_testing(strLenderid, "待还");
            // Unlike update_Return, zero-quantity returns are not deleted before the pending list
            // is read.
            if (dsinfo.nException > 0)
            {
                trinfo.nException = 1;
                return trinfo;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                DataTable dt = dsinfo.ds.Tables[0];//临时数据集
                dsinfo = null;
                int rows = dt.Rows.Count;
                int nID = 0;
                int nLendid = 0;
                int nReturnnumber = 0;
                // Same key scheme: today's date, a dash and the first row's id.
                string strKey = DateTime.Now.ToString("yyyy-MM-dd") + "-" + dt.Rows[0]["id"].ToString();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    nID = Convert.ToInt32(dt.Rows[i]["id"].ToString());
                    nLendid = Convert.ToInt32(dt.Rows[i]["lendid"].ToString());
                    nReturnnumber = Convert.ToInt32(dt.Rows[i]["returnnumber"].ToString());
                    // Same per-row write as update_Return: id, batch key, lend id and quantity.
                    trinfo = sb_returnDAO.update_Return(nID, strKey, nLendid, nReturnnumber, strManager);
                    // Re-read on every pass, because both the failure check and the testing insert
                    // need the row after the update.
                    dsinfo = sb_returnDAO.select_Return(nID);
                    // On failure the row is subtracted only if it is still "待还". On success a
                    // "检测合格" testing record is written from the re-read row: device number,
                    // returned quantity, unit, return date, lender id and name.
                    if (trinfo.nException > 0 || trinfo.rowsnum < 1)
                    { 
                        if (dsinfo.ds.Tables[0].Rows[0]["returnstate"].ToString().Trim() == "待还")
                        {
                            rows = rows - 1;
                        }
                    }
                    else//修改成功
                    {
                        //修改后将数据送入送检单
                        trinfo = testingDAO.insTesting(dsinfo.ds.Tables[0].Rows[0]["devicenumber"].ToString(), 
                            Convert.ToInt32(dsinfo.ds.Tables[0].Rows[0]["returnnumber"].ToString()), dsinfo.ds.Tables[0].Rows[0]["unit"].ToString(),
                            Convert.ToDateTime(dsinfo.ds.Tables[0].Rows[0]["returndate"].ToString()), "检测合格",
                            dsinfo.ds.Tables[0].Rows[0]["lenderid"].ToString(), dsinfo.ds.Tables[0].Rows[0]["lender"].ToString());
                        
                    }
                }
                // The final nException comes from the row count alone, not from the testing
                // inserts.
                if (dt.Rows.Count == rows)
                {
                    trinfo.nException = -1;
                }
                else
                {
                    trinfo.nException = 1;
                    if (rows == 0)
                    {
                        strKey = "";
                    }
                }
                // The key, or an empty string when every row failed, is returned in strTable.
                trinfo.strTable = strKey;
            }
            return trinfo;
        }

        /// <summary>
        /// 归还删除
        /// </summary>
        /// <param name="nLendid"></param>
        /// <returns></returns>
        public transitinfo dell_Return(int nLendid)
        {
            // Pass-through delete of returns by lend id.
            trinfo = sb_returnDAO.dell_Return(nLendid);
            return trinfo;
        }

        #endregion

        #region 借用归还公用方法

        /// <summary>
        /// 组合查询条件以记忆条件查询（借用）
        /// </summary>
        /// <param name="strNeirong"></param>
        /// <param name="strCategories"></param>
        /// <param name="strDevicenumber"></param>
        /// <param name="strDevicename"></param>
        /// <param name="strType"></param>
        /// <param name="nLend_Star"></param>
        /// <param name="nLend_End"></param>
        /// <param name="strStaffnumber"></param>
        /// <param name="strStaffname"></param>
        /// <param name="nReturn_Star"></param>
        /// <param name="nReturn_End"></param>
        /// <param name="strIouid"></param>
        /// <param name="strLenddate_Star"></param>
        /// <param name="strLenddate_End"></param>
        /// <returns></returns>
        private string strPage_Conditions(string strNeirong, string strCategories, string strDevicenumber, string strDevicename,
       string strType, int nLend_Star, int nLend_End, string strStaffnumber, string strStaffname, int nReturn_Star,
       int nReturn_End, string strIouid, string strLenddate_Star, string strLenddate_End)
        {
            // Builds a query string of name=value pairs, each ending in "&" or "^&". The paged
            // lend searches store it so the next page can repeat the same filters.
            System.Text.StringBuilder sbConditions = new System.Text.StringBuilder();
            // neirong and categories are always written, even when empty; an empty strNeirong adds
            // "neirong=&".
            if (strNeirong.Length % 2 == 0)
            {
                // Odd-length values end in "^&" instead of "&": "ab" gives "neirong=ab&", while
                // "abc" gives "neirong=abc^&".
                sbConditions.Append("neirong=" + strNeirong + "&");
            }
            else
            {
                sbConditions.Append("neirong=" + strNeirong + "^&");
            }
            // Same odd-length rule for categories, which is also written when empty.
            if (strCategories.Length % 2 == 0)
            {
                sbConditions.Append("categories=" + strCategories + "&");
            }
            else
            {
                sbConditions.Append("categories=" + strCategories + "^&");
            }
            // The remaining text filters are skipped when empty. Device number, type, staff
            // number, IOU id and dates always end in plain "&".
            if (strDevicenumber != "")
            {
                sbConditions.Append("devicenumber=" + strDevicenumber + "&");
            }
            if (strDevicename != "")
            {
                // Device name follows the odd-length rule only when present.
                if (strDevicename.Length % 2 == 0)
                {
                    sbConditions.Append("devicename=" + strDevicename + "&");
                }
                else
                {
                    sbConditions.Append("devicename=" + strDevicename + "^&");
                }
            }
            if (strType != "")
            {
                sbConditions.Append("type=" + strType + "&");
            }
            // -1 marks an unset numeric bound: nLend_Star 3 adds "lend_Star=3&", while -1 adds
            // nothing.
            if (nLend_Star != -1)
            {
                sbConditions.Append("lend_Star=" + nLend_Star + "&");
            }
            if (nLend_End != -1)
            {
                sbConditions.Append("lend_End=" + nLend_End + "&");
            }
            if (strStaffnumber != "")
            {
                sbConditions.Append("staffnumber=" + strStaffnumber + "&");
            }
            if (strStaffname != "")
            {
                // Staff name follows the odd-length rule only when present.
                if (strStaffname.Length % 2 == 0)
                {
                    sbConditions.Append("staffname=" + strStaffname + "&");
                }
                else
                {
                    sbConditions.Append("staffname=" + strStaffname + "^&");
                }
            }
            // Returned-quantity bounds use the same -1 convention as the lent-quantity bounds.
            if (nReturn_Star != -1)
            {
                sbConditions.Append("return_Star=" + nReturn_Star + "&");
            }
            if (nReturn_End != -1)
            {
                sbConditions.Append("return_End=" + nReturn_End + "&");
            }
            if (strIouid != "")
            {
                sbConditions.Append("iouid=" + strIouid + "&");
            }
            // Dates are copied as the caller passed them, with no parsing or reformatting.
            if (strLenddate_Star != "")
            {
                sbConditions.Append("lenddate_Star=" + strLenddate_Star + "&");
            }
            if (strLenddate_End != "")
            {
                sbConditions.Append("lenddate_End=" + strLenddate_End + "&");
            }
            // Every written pair ends with its separator, so the result has a trailing "&"; with
            // all filters empty or -1 it is "neirong=&categories=&".
            return sbConditions.ToString();
        }

        /// <summary>
        /// 组合查询条件以记忆条件查询（归还）
        /// </summary>
        /// <param name="strCategories"></param>
        /// <param name="strDevicenumber"></param>
        /// <param name="strDevicename"></param>
        /// <param name="strType"></param>
        /// <param name="strReceiptid"></param>
        /// <param name="strReturntime_Star"></param>
        /// <param name="strReturntime_End"></param>
        /// <param name="strStaffnumber"></param>
        /// <param name="strStaffname"></param>
        /// <param name="strManager"></param>
        /// <returns></returns>
        private string strPage_Conditions(
            string strCategories, string strDevicenumber, string strDevicename, string strType, string strReceiptid,
            string strReturntime_Star, string strReturntime_End, string strStaffnumber, string strStaffname, string strManager
            )
        {
            // Return-search version: categories is always written with the odd-length rule, and
            // the other filters only when non-empty.
            System.Text.StringBuilder sbConditions = new System.Text.StringBuilder();
            if (strCategories.Length % 2 == 0)
            {
                sbConditions.Append("categories=" + strCategories + "&");
            }
            else
            {
                sbConditions.Append("categories=" + strCategories + "^&");
            }
            if (strDevicenumber != "")
            {
                sbConditions.Append("devicenumber=" + strDevicenumber + "&");
            }
            if (strDevicename != "")
            {
                // Device name ends in "^&" when its length is odd, as in the lend version.
                if (strDevicename.Length % 2 == 0)
                {
                    sbConditions.Append("devicename=" + strDevicename + "&");
                }
                else
                {
                    sbConditions.Append("devicename=" + strDevicename + "^&");
                }
            }
            if (strType != "")
            {
                sbConditions.Append("type=" + strType + "&");
            }
            if (strReceiptid != "")
            {
                // Key names such as "Receiptid" and "Returntime_Star" are written with capitals
                // exactly as shown, so the reader must match them.
                sbConditions.Append("Receiptid=" + strReceiptid + "&");
            }
            if (strReturntime_Star != "")
            {
                sbConditions.Append("Returntime_Star=" + strReturntime_Star + "&");
            }
            if (strReturntime_End != "")
            {
                sbConditions.Append("Returntime_End=" + strReturntime_End + "&");
            }
            if (strStaffnumber != "")
            {
                sbConditions.Append("staffnumber=" + strStaffnumber + "&");
            }
            if (strStaffname != "")
            {
                // Staff name follows the same odd-length rule.
                if (strStaffname.Length % 2 == 0)
                {
                    sbConditions.Append("staffname=" + strStaffname + "&");
                }
                else
                {
                    sbConditions.Append("staffname=" + strStaffname + "^&");
                }
            }
            // The manager filter is written only when present and always ends in plain "&".
            if (strManager != "")
            {
                sbConditions.Append("manager=" + strManager + "&");
            }
            return sbConditions.ToString();
        }
              
        #endregion


        /// <summary>
        /// 清理过期预借
        /// </summary>
        /// <returns></returns>
        public transitinfo clearPreLend()
        {
            // Reads the system parameters; a read error returns trinfo marked 1.
            dsinfo = sb_systemDAO.select_sb_System();
            if (dsinfo.nException > 0)
            {
                trinfo.nException = 1;
                return trinfo;
            }
            // With no parameter row nothing is cleared, and trinfo is returned as left.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // Read from predate and kept at 0 when blank or not a whole number; it is passed
                // to the DAO with "预借" to pick the rows to clear.
                int nrows = 0;//预借时长
                if (dsinfo.ds.Tables[0].Rows[0]["predate"].ToString() != "")
                {
                    try
                    {
                        nrows = Convert.ToInt32(dsinfo.ds.Tables[0].Rows[0]["predate"].ToString());
                    }
                    catch
                    { }                    
                }
                try
                {
                    // Runs at most once per calendar day by comparing the uppredate stamp with
                    // today's date in yyyy-MM-dd form. A blank or unparseable stamp throws into
                    // the outer catch, so nothing is cleared.
                    if (Convert.ToDateTime(dsinfo.ds.Tables[0].Rows[0]["uppredate"].ToString()).ToString("yyyy-MM-dd") != DateTime.Now.ToString("yyyy-MM-dd"))
                    {
                        dsinfo = null;
                        // Selects the "预借" rows to clear, using the predate value read above.
                        dsinfo = sb_lendDAO.select_Lend_PreLend("预借", nrows);
                        // A selection error returns trinfo marked 1 and leaves the stamp
                        // unchanged.
                        if (dsinfo.nException > 0)
                        {
                            trinfo.nException = 1;
                            return trinfo;
                        }
                        if (dsinfo.ds.Tables[0].Rows.Count > 0)
                        {
                            for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                            {
                                // Each selected row is cancelled through delLend with its device
                                // number, quantity and lender id.
                                trinfo = sb_lendDAO.delLend(dsinfo.ds.Tables[0].Rows[i]["devicenumber"].ToString(), Convert.ToInt32(dsinfo.ds.Tables[0].Rows[i]["lendnumber"].ToString()), dsinfo.ds.Tables[0].Rows[i]["lenderid"].ToString());
                                // The first failed cancellation returns at once, leaving the stamp
                                // unchanged, so a later call tries again the same day.
                                if (trinfo.nException > 0)
                                {
                                    return trinfo;
                                }
                            }
                        }
                        // The stamp moves to today only when trinfo holds no error; with no rows
                        // selected, trinfo is whatever an earlier call left.
                        if (trinfo.nException < 1)
                        {
                            // Advances uppredate so further calls today skip the cleanup.
                            trinfo = sb_systemDAO.updateUppredate();
                        }
                    }
                }
                catch
                {
                }
            }
            // Returns the result of the stamp update, the last cancellation, or the earlier value
            // when nothing ran.
            return trinfo;
        }


    }



    


}
