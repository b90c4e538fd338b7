/*
 * Business logic for device get records: it forwards lookups to sb_getDAO, pages filtered searches
 * twenty rows at a time, and manages records whose devicestate is "预领". A pre-get request either
 * updates the caller's existing "预领" row or inserts a new one built from the device's storage
 * record. clearPreGet purges expired "预领" rows, at most once per calendar day, using settings from
 * sb_systemDAO. Results travel in datasetinfo and transitinfo objects, where an nException above
 * zero marks failure. The dsinfo and trinfo fields are shared by all methods of an instance, so a
 * path that never assigns trinfo returns whatever the previous call left there.
 */
using System;
using System.Text;

namespace SB.BLL
{
    public class SB_Get
    {
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();

        private SB.DAL_SQL.sb_getDAO sb_getDAO = new SB.DAL_SQL.sb_getDAO();
        private SB.DAL_SQL.sb_storageDAO storageDAO = new SB.DAL_SQL.sb_storageDAO();
        private SB_Storage sb_storageBLL = new SB_Storage();
        private SB.DAL_SQL.sb_systemDAO sb_systemDAO = new SB.DAL_SQL.sb_systemDAO();
        private SB.DAL_SQL.sb_returnDAO sb_returnDAO = new SB.DAL_SQL.sb_returnDAO();
        private GARTATRO.DAL_SQL.ls_exception exlog = new GARTATRO.DAL_SQL.ls_exception();
        private GARTATRO.BLL.LS_Allowpaging Allowpages = new GARTATRO.BLL.LS_Allowpaging();
        private GARTATRO.DAL_SQL.ls_publicclass publicclassDAO = new GARTATRO.DAL_SQL.ls_publicclass();

        /// <summary>
        /// 查找部分领用记录
        /// </summary>
        /// <param name="strIouid">领取单据号</param>
        /// <returns>用ds传出，Null时：0查找失败；Not Null时：0成功，1异常。</returns>
        public GARTATRO.Model.datasetinfo select_Get(string strIouid)
        {
            dsinfo = sb_getDAO.select_Get(strIouid);
            return dsinfo;
        }
        /// <summary>
        /// 查找部分领用记录
        /// </summary>
        /// <param name="strGeterid">领取人工号</param>
        /// <param name="strDevicestate">设备状态</param>
        /// <returns>用ds传出，Null时：0查找失败；Not Null时：0成功，1异常。</returns>
        public GARTATRO.Model.datasetinfo select_Get(string strGeterid, string strDevicestate)
        {
            dsinfo = sb_getDAO.select_Get(strGeterid, strDevicestate);
            return dsinfo;
        }




        //查询 条件带id
        public GARTATRO.Model.datasetinfo select_Get(string strNeirong, string strCategories, string strDevicenumber, string strDevicename, string strType,
            int nGet_Str, int nGet_End, string strStaffnumber, string strStaffname, string strIouid, string strGetdate_Star, string strGetdate_End, int nPage)
        {
            // The DAO turns the filter values into one condition string, and the row count and the
            // page query below both use it, so they see the same filter.
            string strConditions = sb_getDAO.strConditions(strNeirong, strCategories, strDevicenumber, strDevicename, strType,
            nGet_Str, nGet_End, strStaffnumber, strStaffname, strIouid, strGetdate_Star, strGetdate_End);
            // The total is counted first because the page start depends on it. A failed count sets
            // nException on the shared dsinfo, which may still hold data from an earlier call.
            trinfo = publicclassDAO.rowscount(strConditions, "sb_get");
            if (trinfo.nException > 0)
            {
                dsinfo.nException = 1;
                return dsinfo;
            }

            // The page size of 20 appears here, in the page query and in the more-than-one-page
            // check below. All three must match or pages and links fall out of step.
            GARTATRO.Model.allowpaging allowpaging = Allowpages.Allowpage(trinfo.rowscount, 20, nPage);
            if (allowpaging.nException > 0)
            {
                dsinfo.nException = 1;
                return dsinfo;
            }

            dsinfo = sb_getDAO.select_Get_Conditions(allowpaging.nPageStart, 20, strConditions);
            // The query-string form of the filters is built only when the matches exceed one page.
            // With 20 rows or fewer, strstaffnum stays as the DAO returned it.
            if (trinfo.rowscount > 20)
            {
                dsinfo.strstaffnum = strPage_Conditions(strNeirong, strCategories, strDevicenumber, strDevicename, strType,
                    nGet_Str, nGet_End, strStaffnumber, strStaffname, strIouid, strGetdate_Star, strGetdate_End);
            }
            // dsrowscount carries the total number of matching rows, not the number of rows on
            // this page.
            dsinfo.dsrowscount = trinfo.rowscount;
            return dsinfo;
        }
        //查询 查询全部记录
        public GARTATRO.Model.datasetinfo select_Get_all(string strNeirong, string strCategories, string strDevicenumber, string strDevicename, string strType,
            int nGet_Str, int nGet_End, string strStaffnumber, string strStaffname, string strIouid, string strGetdate_Star, string strGetdate_End, int nPage)
        {
            string strConditions = sb_getDAO.strConditions(strNeirong, strCategories, strDevicenumber, strDevicename, strType,
            nGet_Str, nGet_End, strStaffnumber, strStaffname, strIouid, strGetdate_Star, strGetdate_End);
            // Uses the same filter as the paged search but skips the count and paging, so every
            // matching row comes back at once.
            dsinfo = sb_getDAO.select_Get_Conditions(strConditions);
            return dsinfo;
        }
        //先找那些设备状态是预领的记录
        //查找前几行
        //领用管理1
        public GARTATRO.Model.datasetinfo select_Get_State(int nRows, string strDevicestate)
        {
            // Both arguments go to the DAO unchanged.
            dsinfo = sb_getDAO.select_Get_State(nRows, strDevicestate);
            return dsinfo;
        }

        //已有预领记录时修改领取数量，否则增加领取记录
        public GARTATRO.Model.transitinfo preGet_Admin(string strDevicenumber, int nGetnumber, string strGeterid, string strGeter,
            string strGetnote, string strDevicestate, string strManager)
        {
            // Looks for an existing "预领" row for this geter and device. A match leads to an update
            // of that row; no match leads to an insert.
            dsinfo = new GARTATRO.Model.datasetinfo();
            dsinfo = sb_getDAO.select_Get(strGeterid, strDevicenumber, "预领");
            if (dsinfo.nException > 0)
            {
                trinfo.nException = 1;
                return trinfo;
            }
            // The table is kept aside because dsinfo is reused for the storage lookup in the
            // insert branch.
            System.Data.DataTable dt = dsinfo.ds.Tables[0];
            dsinfo = null;
            if (dt.Rows.Count > 0)
            {
                // When several rows match, only the first row's id is used.
                trinfo = sb_getDAO.upGet(Convert.ToInt32(dt.Rows[0]["id"].ToString()), strDevicenumber, nGetnumber, strManager);
            }
            else
            {
                dsinfo = new GARTATRO.Model.datasetinfo();
                // The device's storage row supplies the descriptive columns copied into the new
                // get record. Rows[0] is read without a count check, so the device number must
                // exist in storage.
                dsinfo = sb_storageBLL.select_storage_Devicenumber(strDevicenumber);
                if (dsinfo.nException > 0)
                {
                    trinfo.nException = 1;
                    return trinfo;
                }
                string strCategories = dsinfo.ds.Tables[0].Rows[0]["categories"].ToString();
                string strDevicename = dsinfo.ds.Tables[0].Rows[0]["devicename"].ToString();
                string strType = dsinfo.ds.Tables[0].Rows[0]["type"].ToString();
                string strConfiguration = dsinfo.ds.Tables[0].Rows[0]["configuration"].ToString();
                string strUnit = dsinfo.ds.Tables[0].Rows[0]["unit"].ToString();

                //增加领取
                trinfo = sb_getDAO.insGet(strDevicenumber, strCategories, strDevicename, strType,
                    strConfiguration, strUnit, nGetnumber, strGeterid, strGeter, strGetnote, strDevicestate, strManager);
            }
            return trinfo;
        }





        //修改/预领管理1
        public GARTATRO.Model.transitinfo preGet_Admin_Update(string strDevicenumber, int nGetnumber, string strGetnote, string strGeterid, string strManager)
        {
            dsinfo = sb_getDAO.select_Get(strGeterid, strDevicenumber, "预领");
            if (dsinfo.nException > 0)
            {
                trinfo.nException = 1;
                return trinfo;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // upGet receives the difference between the requested and stored quantities, not
                // the new quantity. For example, stored 5 and requested 8 pass 3, while requested
                // 2 passes -3.
                int num = nGetnumber - Convert.ToInt32(dsinfo.ds.Tables[0].Rows[0]["getnumber"].ToString());
                trinfo = sb_getDAO.upGet(Convert.ToInt32(dsinfo.ds.Tables[0].Rows[0]["id"].ToString()), strDevicenumber, num, strGetnote, strManager);
            }
            // With no matching "预领" row nothing changes, and trinfo is returned as the previous
            // call left it.
            return trinfo;
        }

        //删除预领记录
        public GARTATRO.Model.transitinfo delGet(string strDevicenumber, int nGetnumber, string strGeterid)
        {
            trinfo = sb_getDAO.delGet(strDevicenumber, nGetnumber, strGeterid);
            return trinfo;
        }
        //领用管理1中的确认领用
        //ds中把预领记录的 id查出，按id修改
        public GARTATRO.Model.transitinfo upGet(System.Data.DataSet ds, string strManager)
        {
            // nRows starts at the row count and drops by one for each row still "预领" after its
            // update. It ends as the number of rows actually confirmed.
            int nRows = ds.Tables[0].Rows.Count;
            // One batch key is shared by all rows: today's yyyy-MM-dd date, a dash, and the first
            // row's id. Rows[0] is read here, so ds must hold at least one row.
            string strTable = DateTime.Now.ToString("yyyy-MM-dd") + "-" + ds.Tables[0].Rows[0]["id"].ToString();
            int id = 0;
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                id = Convert.ToInt32(ds.Tables[0].Rows[i]["id"].ToString());
                trinfo = sb_getDAO.upGet(strTable, id, strManager);
                // A failed or zero-row update is not counted as unconfirmed on its own. The row is
                // reread, and it counts as unconfirmed only if it is still "预领"; a row already out
                // of that state counts as done.
                if (trinfo.nException > 0 || trinfo.rowsnum < 1)
                {
                    dsinfo = sb_getDAO.select_Getid(id);
                    if (dsinfo.ds.Tables[0].Rows[0]["devicestate"].ToString().Trim() == "预领")
                    {
                        nRows--;
                    }
                    dsinfo = null;
                }
            }

            // nException -1 marks that every row was confirmed, and 1 marks any shortfall. For
            // example, with 3 rows and one left "预领", nRows is 2, nException is 1 and the key is
            // kept; with all 3 left, nRows is 0 and strTable becomes empty.
            if (ds.Tables[0].Rows.Count == nRows)
            {
                trinfo.nException = -1;
            }
            else
            {
                trinfo.nException = 1;
                if (nRows == 0)
                {
                    strTable = "";
                }
            }
            // strTable goes back on trinfo in every outcome. It is empty only when no row was
            // confirmed.
            trinfo.strTable = strTable;
            return trinfo;
        }


        //将条件变成字符传给Page
        private string strPage_Conditions(string strNeirong, string strCategories, string strDevicenumber, string strDevicename, string strType,
            int nGet_Str, int nGet_End, string strStaffnumber, string strStaffname, string strIouid, string strGetdate_Star, string strGetdate_End)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // Text values of odd length end with "^&" instead of "&". For example, neirong "abc"
            // gives "neirong=abc^&" and "ab" gives "neirong=ab&". The same rule applies to
            // categories, devicename and staffname.
            if (strNeirong.Length % 2 == 0)
            {
                sb.Append("neirong=" + strNeirong + "&");
            }
            else
            {
                sb.Append("neirong=" + strNeirong + "^&");
            }

            // neirong and categories are always written, even when empty, while the later fields
            // are skipped when empty.
            if (strCategories.Length % 2 == 0)
            {
                sb.Append("categories=" + strCategories + "&");
            }
            else
            {
                sb.Append("categories=" + strCategories + "^&");
            }
            if (strDevicenumber != "")
            {
                sb.Append("devicenumber=" + strDevicenumber + "&");
            }
            if (strDevicename != "")
            {
                if (strDevicename.Length % 2 == 0)
                {
                    sb.Append("devicename=" + strDevicename + "&");
                }
                else
                {
                    sb.Append("devicename=" + strDevicename + "^&");
                }
            }
            if (strType != "")
            {
                sb.Append("type=" + strType + "&");
            }
            // A value of -1 means no bound for that end of the get quantity range, so the pair is
            // left out.
            if (nGet_Str != -1)
            {
                sb.Append("get_Star=" + nGet_Str + "&");
            }
            if (nGet_End != -1)
            {
                sb.Append("get_End=" + nGet_End + "&");
            }
            if (strStaffnumber != "")
            {
                sb.Append("staffnumber=" + strStaffnumber + "&");
            }
            if (strStaffname != "")
            {
                if (strStaffname.Length % 2 == 0)
                {
                    sb.Append("staffname=" + strStaffname + "&");
                }
                else
                {
                    sb.Append("staffname=" + strStaffname + "^&");
                }
            }
            if (strIouid != "")
            {
                sb.Append("iouid=" + strIouid + "&");
            }
            if (strGetdate_Star != "")
            {
                sb.Append("getdate_Star=" + strGetdate_Star + "&");
            }
            if (strGetdate_End != "")
            {
                sb.Append("getdate_End=" + strGetdate_End + "&");
            }
            // The result keeps a trailing "&" or "^&" after its last pair.
            return sb.ToString();
        }




        //领用管理1页面加载，清空前台预领超时未领取记录。
        public GARTATRO.Model.transitinfo clearPreGet()
        {
            // The settings row supplies predate, the threshold handed to the DAO, and uppredate,
            // the date of the last purge.
            dsinfo = sb_systemDAO.select_sb_System();
            if (dsinfo.nException > 0)
            {
                trinfo.nException = 1;
                return trinfo;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)//第一步查找数据  
            {
                int nMin = 0;
                // nMin stays 0 when predate is empty or not an integer, because the parse error is
                // swallowed.
                if (dsinfo.ds.Tables[0].Rows[0]["predate"].ToString() != "")
                {
                    try
                    {
                        nMin = Convert.ToInt32(dsinfo.ds.Tables[0].Rows[0]["predate"].ToString());
                    }
                    catch
                    { }
                }
                // Any exception in this block, from date parsing or a DAO call, is swallowed, and
                // trinfo is returned as it stands.
                try
                {
                    // The purge runs only when the stored uppredate falls on a different day from
                    // today, so later loads on the same day do nothing more. An unparsable
                    // uppredate throws, and the purge is skipped.
                    if (Convert.ToDateTime(dsinfo.ds.Tables[0].Rows[0]["uppredate"].ToString()).ToString("yyyy-MM-dd") != System.DateTime.Now.ToString("yyyy-MM-dd"))//第二步，判断上次执行时间  
                    {
                        dsinfo = null;
                        dsinfo = sb_getDAO.select_Get_PreGet("预领", nMin);
                        if (dsinfo.nException > 0)
                        {
                            trinfo.nException = 1;
                            return trinfo;
                        }
                        if (dsinfo.ds.Tables[0].Rows.Count > 0)
                        {
                            for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                            {
                                // Each expired row is removed through delGet using its own device
                                // number, quantity and geter id. The first failure returns at
                                // once, leaving later rows and uppredate untouched.
                                trinfo = sb_getDAO.delGet(dsinfo.ds.Tables[0].Rows[i]["devicenumber"].ToString()
                                    , Convert.ToInt32(dsinfo.ds.Tables[0].Rows[i]["getnumber"].ToString())
                                    , dsinfo.ds.Tables[0].Rows[i]["geterid"].ToString());
                                if (trinfo.nException > 0)
                                {
                                    return trinfo;
                                }
                            }//第三步，删除预领超时的记录  
                        }
                        // uppredate moves only when trinfo shows no failure, so after a failed
                        // deletion the purge runs again on the next load.
                        if (trinfo.nException < 1)
                        {
                            trinfo = sb_systemDAO.updateUppredate();//第四步，修改预领超时管理时间 
                        }
                    }
                }
                catch
                { }
            }
            return trinfo;
        }




        //查询 “预领管理1”的领用记录
        public GARTATRO.Model.datasetinfo select_Get_State(int nRows, string strDevicestate, string strGeterid)
        {
            // Works like the two-argument lookup but is narrowed to one geter id, and all three
            // arguments go to the DAO unchanged.
            dsinfo = sb_getDAO.select_Get_State(nRows, strDevicestate, strGeterid);
            return dsinfo;
        }
    }
}
