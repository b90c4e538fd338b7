/*
 * Runs business-layer queries over the storage table. Each method turns its filter arguments into
 * a condition string through sb_storageDAO and then returns the matching rows. The paged search
 * first counts matches with ls_publicclass.rowscount, asks LS_Allowpaging for the start offset of
 * a 20-row page, fetches that page, and builds a query-string of the active filters so the caller
 * can carry them between pages. The due-for-testing query pairs each stored device with the first
 * row sb_testingDAO returns for its device number and drops devices that are not yet close to
 * their testing cycle. Every method overwrites the shared trinfo and dsinfo fields.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Reflection;//调用程序集
using GARTATRO.BLL;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;


namespace SB.BLL
{
    /// <summary>
    /// BLL_SBStorage数据访问BLL层类(2012-10-27)
    /// </summary>
    public class SB_Storage
    {
        DAL_SQL.sb_storageDAO storageDAO = new DAL_SQL.sb_storageDAO();                   //实例化仓库的DAO层

        GARTATRO.BLL.LS_Allowpaging Allowpages = new GARTATRO.BLL.LS_Allowpaging();//实例化分页方法的BLL

        /// <summary>
        /// Every method overwrites these two fields and returns them. On an early error return only
        /// nException is set, so any dataset or counts from an earlier call on the same instance
        /// are still in the returned value.
        /// </summary>
        transitinfo trinfo = new transitinfo();//实例化交互的结构体
        datasetinfo dsinfo = new datasetinfo();//实例化交互结构体DataSet

        GARTATRO.DAL_SQL.ls_publicclass publicclassDAO = new GARTATRO.DAL_SQL.ls_publicclass();//实例化公共方法的DAO
        DAL_SQL.sb_testingDAO testingDAO = new SB.DAL_SQL.sb_testingDAO();       //实例化检修记录的DAO

        /// <summary>
        /// 查询仓库（分页）
        /// </summary>
        /// <param name="strCategories">类别</param>
        /// <param name="strDevicenumber">设备编号</param>
        /// <param name="strDevicename">设备名称</param>
        /// <param name="strSn">序列号</param>
        /// <param name="strTyper">型号</param>
        /// <param name="strConfiguration">配置</param>
        /// <param name="strLocation">存储位置</param>
        /// <param name="nActualinventory_Star">实际量</param>
        /// <param name="nActualinventory_End">实际量</param>
        /// <param name="nPage">页码</param>
        /// <returns>返回结果</returns>
        public datasetinfo select_storage(string strCategories, string strDevicenumber, string strDevicename, string strSn, string strTyper, string strConfiguration,
            string strLocation, int nActualinventory_Star, int nActualinventory_End, int nPage)
        {

            // The same condition string drives both the row count and the page query, so the total
            // and the page contents always describe the same filter.
            string strConditions = storageDAO.strConditions(strCategories, strDevicenumber, strDevicename, strSn, strTyper, strConfiguration,
            strLocation, nActualinventory_Star, nActualinventory_End);//生成查询条件

            // The total is needed before paging, because LS_Allowpaging computes the page start
            // from it.
            trinfo = publicclassDAO.rowscount(strConditions, "sb_storage");    //获取符合条件的总记录数

            if (trinfo.nException > 0)  //判断是否发生异常
            {
                // A failed count stops the method before any paging or query runs, and the caller
                // sees only nException = 1.
                dsinfo.nException = 1;
                return dsinfo;
            }

            // 20 is the page size. The same literal is passed to the page query and used in the
            // more-than-one-page test below, so all three must change together.
            allowpaging Allowpage = Allowpages.Allowpage(trinfo.rowscount, 20, nPage);//获取分页返回的结果

            if (Allowpage.nException > 0)  //判断是否发生异常
            {
                dsinfo.nException = 1;
                return dsinfo;
            }

            // This replaces dsinfo with the DAO's result. The paging string and total count are
            // written onto that new object afterwards, not onto the old one.
            dsinfo = storageDAO.select_storage(Allowpage.nPageStart, 20, strConditions);//获取仓库信息

            // The filter query-string is built only when the matches span more than one page.
            // Example: 20 rows leave strstaffnum as the DAO returned it, while 21 rows build it.
            if (trinfo.rowscount > 20)
            {
                dsinfo.strstaffnum = strPage_Conditions(strCategories, strDevicenumber, strDevicename, strSn, strTyper, strConfiguration,
                strLocation, nActualinventory_Star, nActualinventory_End);//生成分页条件
            }
            // dsrowscount holds the total number of matches, not the number of rows on this page.
            dsinfo.dsrowscount = trinfo.rowscount;         //输出参数赋值
            return dsinfo;
        }

        /// <summary>
        /// 查询仓库
        /// </summary>
        /// <param name="strCategories">类别</param>
        /// <param name="strDevicenumber">设备编号</param>
        /// <param name="strDevicename">设备名称</param>
        /// <param name="strSn">序列号</param>
        /// <param name="strTyper">型号</param>
        /// <param name="strConfiguration">配置</param>
        /// <param name="strLocation">存储位置</param>
        /// <param name="nActualinventory_Star">实际量</param>
        /// <param name="nActualinventory_End">实际量</param>
        /// <param name="nPage">页码</param>
        /// <returns>返回结果</returns>
        public datasetinfo select_storage_all(string strCategories, string strDevicenumber, string strDevicename, string strSn, string strTyper, string strConfiguration,
            string strLocation, int nActualinventory_Star, int nActualinventory_End, int nPage)
        {

            // The conditions are built exactly as in the paged search, but the result is fetched
            // in one query with no count and no LS_Allowpaging call.
            string strConditions = storageDAO.strConditions(strCategories, strDevicenumber, strDevicename, strSn, strTyper, strConfiguration,
            strLocation, nActualinventory_Star, nActualinventory_End);//生成查询条件

            dsinfo = storageDAO.select_storage(strConditions);//获取仓库信息

            return dsinfo;
        }

        /// <summary>
        /// 查询仓库（设备编号）
        /// </summary>
        /// <param name="strDevicenumber">设备编号</param>
        /// <returns>返回结果</returns>
        public datasetinfo select_storage_Devicenumber(string strDevicenumber)
        {
            // This is a direct lookup by device number. The warehousing class uses the same DAO
            // call to test whether a device already exists in storage.
            dsinfo = storageDAO.select_Devicenumber(strDevicenumber);//获取仓库信息
            return dsinfo;
        }

        /// <summary>
        /// 生成分页条件
        /// </summary>
        /// <param name="strCategories">类别</param>
        /// <param name="strDevicenumber">设备编号</param>
        /// <param name="strDevicename">设备名称</param>
        /// <param name="strSn">序列号</param>
        /// <param name="strTyper">型号</param>
        /// <param name="strConfiguration">配置</param>
        /// <param name="strLocation">存储位置</param>
        /// <param name="nActualinventory_Star">实际量</param>
        /// <param name="nActualinventory_End">实际量</param>
        /// <returns>返回结果</returns>
        private string strPage_Conditions(string strCategories, string strDevicenumber, string strDevicename, string strSn, string strTyper, string strConfiguration,string strLocation, int nActualinventory_Star, int nActualinventory_End)
        {
            //创建一个字符串生成器，防止字符串发生改变，再次创建字符串；
            StringBuilder strBuild = new StringBuilder();

            // Category is always written, even when empty, which gives "categories=&". When the
            // value's length is odd the separator is "^&" instead of "&". Example: "ab" gives
            // "categories=ab&" and "abc" gives "categories=abc^&".
            if (strCategories.Length % 2 == 0)
            {
                strBuild.Append("categories=" + strCategories + "&");
            }
            else
            {
                strBuild.Append("categories=" + strCategories + "^&");
            }

            // Device number and serial number are written with a plain "&" whatever their length.
            // Only the free-text fields use the odd-length "^&" rule.
            if (strDevicenumber != "")
            {
                strBuild.Append("devicenumber=" + strDevicenumber + "&");
            }

            if (strDevicename != "")
            {
                if (strDevicename.Length % 2 == 0)
                {
                    strBuild.Append("devicename=" + strDevicename + "&");
                }
                else
                {
                    strBuild.Append("devicename=" + strDevicename + "^&");
                }
            }

            if (strSn != "")
            {
                strBuild.Append("sn=" + strSn + "&");
            }

            if (strTyper != "")
            {
                if (strTyper.Length % 2 == 0)
                {
                    strBuild.Append("type=" + strTyper + "&");
                }
                else
                {
                    strBuild.Append("type=" + strTyper + "^&");
                }
            }


            if (strConfiguration != "")
            {
                if (strConfiguration.Length % 2 == 0)
                {
                    strBuild.Append("configuration=" + strConfiguration + "&");
                }
                else
                {
                    strBuild.Append("configuration=" + strConfiguration + "^&");
                }
            }


            if (strLocation != "")
            {
                if (strLocation.Length % 2 == 0)
                {
                    strBuild.Append("location=" + strLocation + "&");
                }
                else
                {
                    strBuild.Append("location=" + strLocation + "^&");
                }
            }


            // -1 means no bound was given, so a real bound of -1 can never be carried in the
            // paging string.
            if (nActualinventory_Star != -1)
            {
                strBuild.Append("actualinventory_Star=" + nActualinventory_Star + "&");
            }


            if (nActualinventory_End != -1)
            {
                strBuild.Append("actualinventory_End=" + nActualinventory_End + "&");
            }
            // Each appended pair ends in a separator, so the returned string always ends with "&".
            // Callers append it as-is.
            return strBuild.ToString();
        }

        /// <summary>
        /// 查询设备编号对应的数据行数
        /// </summary>
        /// <param name="strCategories">设备类别</param>
        /// <returns>返回结果</returns>
        public transitinfo select_devicenumber_rowsCount(string strCategories)
        {
            // The count comes from sb_storageDAO grouped by category. The warehousing class uses
            // it to bound how many device-number candidates it will try.
            trinfo = storageDAO.select_devicenumber_rowsCount(strCategories);
            return trinfo;
        }

        /// <summary>
        /// 查询设备检修到期
        /// </summary>
        /// <param name="strCategories">类别</param>
        /// <param name="strDevicenumber">设备编号</param>
        /// <param name="strDevicename">设备名称</param>
        /// <param name="strSn">序列号</param>
        /// <param name="strDays">天数</param>
        /// <returns>返回结果</returns>
        public datasetinfo select_storage_testing(string strCategories, string strDevicenumber, string strDevicename, string strSn, string strDays)
        {
            // Only category, device number, name and serial number filter this query. The day
            // window is applied afterwards, row by row, in memory.
            string strConditions = storageDAO.strConditions_testing(strCategories, strDevicenumber, strDevicename, strSn);//生成查询条件

            // If the DAO reports an exception, the result is returned unchanged, so the caller
            // gets the DAO's own error state.
            dsinfo = storageDAO.select_storage_testing(strConditions);//类型：自检类型设备

            if (dsinfo.nException > 0)  //判断是否发生异常
            {
                return dsinfo;
            }
            //查询仓库中的相关信息
            if (dsinfo.ds.Tables[0].Rows.Count > 0)//判断是否存在数据
            {
                // ds keeps the storage rows while dsinfo is reused below for each testing lookup.
                // At the end the filtered ds is put back onto whatever the last lookup returned.
                DataSet ds = dsinfo.ds;
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)//检查所有的行，检查是否符合条件，不符合则移除
                {
                    // The device number is read from the current storage row. Only the first row
                    // of the lookup result is used, taken as the latest testing record.
                    dsinfo = testingDAO.select_testing_devicenumber(ds.Tables[0].Rows[i]["devicenumber"].ToString());//取该设备编号设备的最近一次检修日期
                    if (dsinfo.nException > 0)  //判断是否发生异常
                    {
                        return dsinfo;
                    }
                    // A device with no testing record is never removed, so it always appears in
                    // the result.
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)//判断是否存在设备编号相同的数据
                    {
                        // "-" means no day window was given. In that case every row is kept and
                        // only the storage filter applies.
                        if (strDays != "-")//判断是否输入了天数
                        {
                            // Elapsed time runs from the recorded testingtime to now. It is
                            // truncated to whole days in the comparison below.
                            TimeSpan tim_Adjusted = System.DateTime.Now - System.Convert.ToDateTime(dsinfo.ds.Tables[0].Rows[0]["testingtime"].ToString());

                            // The row is removed when whole elapsed days plus the window is still
                            // below the device's testingdays. Example with testingdays 30 and a
                            // test 25.7 days ago: elapsed is 25, so a window of 3 gives 28 < 30
                            // and the row is removed, while a window of 5 gives 30 and the row is
                            // kept.
                            if ((Math.Truncate(tim_Adjusted.TotalDays) + System.Convert.ToInt32(strDays)) < System.Convert.ToInt32(ds.Tables[0].Rows[i]["testingdays"].ToString()))
                            {
                                // Delete followed by AcceptChanges detaches the row, so the next
                                // row moves into index i. Stepping i back makes the loop examine
                                // that row rather than skip it.
                                ds.Tables[0].Rows[i].Delete();
                                ds.Tables[0].Rows[i].AcceptChanges();
                                i--;
                            
                            }
                        }
                    }
                }
                // The returned nException and other fields come from the last testing lookup, with
                // only ds replaced by the filtered storage rows.
                dsinfo.ds = ds;//输出参数赋值
            }
            // If the storage query matched nothing, the storage result is returned as the DAO
            // produced it.
            return dsinfo;//输出参数赋值
        }

    }

}
