/*
 * Manages incoming equipment records (warehousing) and moves approved ones into storage. Records
 * are inserted singly or in bulk from a DataSet, searched with filters and 20-row paging (the same
 * count, LS_Allowpaging, page-query sequence as the storage search), and then audited. Approving a
 * record either adds its quantity to an existing storage device with a weighted-average unit
 * price, or creates the storage device and, when it has a testing cycle, an initial testing
 * record. Bulk upload reuses a device number through serial-number lookups or generates a new one
 * from the category code, a width read from the system table and a collision check against
 * storage. All methods share and overwrite the trinfo and dsinfo fields.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Reflection;//调用程序集
using System.Text.RegularExpressions;//正则表达式
using GARTATRO.BLL;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace SB.BLL
{
    /// <summary>
    /// BLL_SBWarehousing数据访问BLL层类(2012-10-27)
    /// </summary>
    public class SB_warehousing
    {
        DAL_SQL.sb_storageDAO storageDAO = new DAL_SQL.sb_storageDAO();                     //仓库DAO
        DAL_SQL.sb_warehousingDAO warehousingDAO = new DAL_SQL.sb_warehousingDAO();//实例化入库信息的DAO层

        /// <summary>
        /// Every method returns these two shared fields after overwriting them. devicenumber() and
        /// uploadWarehousing() also reassign them mid-call, so the value a method returns is
        /// whichever assignment happened last.
        /// </summary>
        transitinfo trinfo = new transitinfo();//实例化交互的结构体
        datasetinfo dsinfo = new datasetinfo();//实例化交互结构体DataSet
       


        GARTATRO.DAL_SQL.ls_publicclass publicclassDAO = new GARTATRO.DAL_SQL.ls_publicclass();//实例化公共方法的DAO   
        GARTATRO.BLL.LS_Allowpaging Allowpages = new GARTATRO.BLL.LS_Allowpaging();//实例化分页方法的BLL

        /// <summary>
        /// Only devicenumber() uses this DAO, to read the digit width of the numeric tail of a
        /// device number.
        /// </summary>
        DAL_SQL.sb_systemDAO sb_systemDAO = new DAL_SQL.sb_systemDAO();              //获取系统参数 DAO

        DAL_SQL.sb_categoriesDAO sb_categoriesDAO = new DAL_SQL.sb_categoriesDAO();       //设备类别的DAO
        DAL_SQL.sb_testingDAO testingDAO = new SB.DAL_SQL.sb_testingDAO();                 //实例化检修记录的DAO层

        /// <summary>
        /// 插入入库设备信息
        /// </summary>
        /// <param name="strDevicenumber">设备编号</param>
        /// <param name="strCategories">类别</param>
        /// <param name="strDevicename">设备名称</param>
        /// <param name="strType">型号</param>
        /// <param name="strConfiguration">配置</param>
        /// <param name="nTestingDays">检测周期</param>
        /// <param name="dtTesttestingtime">首检时间</param>
        /// <param name="nInitialinventory">入库数量</param>
        /// <param name="strUnit">计量单位</param>
        /// <param name="strSn">序列号</param>
        /// <param name="dUnitprice">购买单价</param>
        /// <param name="strSupplier">供货商</param>
        /// <param name="strTransactor">供货商经办人</param>
        /// <param name="strProducers">生产商</param>
        /// <param name="strInvoice">发票编号</param>
        /// <param name="dtWarrantydate">保修时间</param>
        /// <param name="strManager">管理员</param>
        /// <param name="strLocation">存储位置</param>
        /// <param name="strPicurl">设备图片</param>
        /// <returns>返回结果</returns>
        public transitinfo insWarehousing(string strDevicenumber, string strCategories, string strDevicename, string strType, string strConfiguration,
            int nTestingDays, DateTime dtTesttestingtime, int nInitialinventory, string strUnit, string strSn, double dUnitprice, string strSupplier, string strTransactor,
            string strProducers, string strInvoice, DateTime dtWarrantydate, string strManager, string strLocation, string strPicurl)
        {
            // The record is inserted directly with no duplicate or format checks here. The DAO's
            // trinfo, including rowsnum and nException, is returned as-is.
            trinfo = warehousingDAO.insWarehousing(strDevicenumber, strCategories, strDevicename, strType, strConfiguration,
                                           nTestingDays, dtTesttestingtime, nInitialinventory, strUnit, strSn, dUnitprice, strSupplier, strTransactor,
                                           strProducers, strInvoice, dtWarrantydate, strManager, strLocation, strPicurl);
            return trinfo;
        }

        /// <summary>
        /// 查询入库设备信息
        /// </summary>
        /// <param name="strCategories">类别</param>
        /// <returns>返回结果</returns>
        public datasetinfo select_Warehousing(string strCategories)
        {
            // devicenumber() takes the devicenumber of the first row returned here as the base for
            // the next number in this category.
            dsinfo = warehousingDAO.select_Warehousing(strCategories);//访问warehousingDAO方法
            return dsinfo;
        }

        /// <summary>
        /// 查询入库设备信息（分页）
        /// </summary>
        /// <param name="strDevicenumber">设备编号</param>
        /// <param name="strDevicename">设备名称</param>
        /// <param name="strSn">序列号</param>
        /// <param name="strSupplier">供货商</param>
        /// <param name="strCategories">类别</param>
        /// <param name="strTransactor">供货商经办人</param>
        /// <param name="strManager">管理员</param>
        /// <param name="strAuditer">审核人</param>
        /// <param name="nInitialinventory_Star">入库量-起始</param>
        /// <param name="nInitialinventory_End">入库量-终止</param>
        /// <param name="fUnitprice_Star">购买单价-起始</param>
        /// <param name="fUnitprice_End">购买单价-终止</param>
        /// <param name="strWarrantydate_Star">保修期-起始时间</param>
        /// <param name="strWarrantydate_End">保修期-起止时间</param>
        /// <param name="strIntostoragetime_Star">入库时间-起始</param>
        /// <param name="strIntostoragetime_End">入库时间- 终止</param>
        /// <param name="nPage">页码</param>
        /// <returns>返回结果</returns>
        public datasetinfo select_Warehousing(string strDevicenumber, string strDevicename, string strSn, string strSupplier, string strCategories, string strTransactor,
             string strManager, string strAuditer, int nInitialinventory_Star, int nInitialinventory_End, float fUnitprice_Star, float fUnitprice_End,
             string strWarrantydate_Star, string strWarrantydate_End, string strIntostoragetime_Star, string strIntostoragetime_End, int nPage)
        {
            //生成查询条件
            string strConditions = warehousingDAO.strConditions(strDevicenumber, strDevicename, strSn, strSupplier, strCategories, strTransactor,
             strManager, strAuditer, nInitialinventory_Star, nInitialinventory_End, fUnitprice_Star, fUnitprice_End,
             strWarrantydate_Star,  strWarrantydate_End,  strIntostoragetime_Star,  strIntostoragetime_End);
            // The count runs on table "sb_warehousing" with the same condition string the page
            // query uses.
            trinfo = publicclassDAO.rowscount(strConditions, "sb_warehousing");   //获取符合条件的总记录数
            if (trinfo.nException > 0)                                            //判断程序是否出现异常
            {
                // A failed count returns at once with only nException set on the shared dsinfo.
                dsinfo.nException = 1;
                return dsinfo;
            }

            // The page size is the literal 20, repeated in the page query and in the
            // more-than-one-page test below.
            allowpaging Allowpage = Allowpages.Allowpage(trinfo.rowscount, 20, nPage);//访问分页方法的BLL
            if (Allowpage.nException > 0)
            {
                dsinfo.nException = 1;
                return dsinfo;
            }

            // The page query returns a fresh dsinfo. The paging string and total are added to it
            // afterwards.
            dsinfo = warehousingDAO.select_Warehousing(Allowpage.nPageStart, 20, strConditions);//获取入库设备信息

            // Filter parameters are carried in strstaffnum only when the total exceeds one 20-row
            // page.
            if (trinfo.rowscount > 20)
            {
                dsinfo.strstaffnum = strPage_Conditions(strDevicenumber, strDevicename, strSn, strSupplier, strCategories, strTransactor,
              strManager, strAuditer, nInitialinventory_Star, nInitialinventory_End, fUnitprice_Star, fUnitprice_End,
              strWarrantydate_Star, strWarrantydate_End, strIntostoragetime_Star, strIntostoragetime_End);//生成分页条件
            }
            // dsrowscount is the total number of matches across all pages.
            dsinfo.dsrowscount = trinfo.rowscount;                                   //输出参数赋值
            return dsinfo;

        }

        /// <summary>
        /// 查询入库设备信息
        /// </summary>
        /// <param name="strDevicenumber">设备编号</param>
        /// <param name="strDevicename">设备名称</param>
        /// <param name="strSn">序列号</param>
        /// <param name="strSupplier">供货商</param>
        /// <param name="strCategories">类别</param>
        /// <param name="strTransactor">供货商经办人</param>
        /// <param name="strManager">管理员</param>
        /// <param name="strAuditer">审核人</param>
        /// <param name="nInitialinventory_Star">入库量-起始</param>
        /// <param name="nInitialinventory_End">入库量-终止</param>
        /// <param name="fUnitprice_Star">购买单价-起始</param>
        /// <param name="fUnitprice_End">购买单价-终止</param>
        /// <param name="strWarrantydate_Star">保修期-起始时间</param>
        /// <param name="strWarrantydate_End">保修期-起止时间</param>
        /// <param name="strIntostoragetime_Star">入库时间-起始</param>
        /// <param name="strIntostoragetime_End">入库时间- 终止</param>
        /// <param name="nPage">页码</param>
        /// <returns>返回结果</returns>
        public datasetinfo select_Warehousing_all(string strDevicenumber, string strDevicename, string strSn, string strSupplier, string strCategories, string strTransactor,
             string strManager, string strAuditer, int nInitialinventory_Star, int nInitialinventory_End, float fUnitprice_Star, float fUnitprice_End,
             string strWarrantydate_Star, string strWarrantydate_End, string strIntostoragetime_Star, string strIntostoragetime_End, int nPage)
        {
            //生成查询条件
            string strConditions = warehousingDAO.strConditions(strDevicenumber, strDevicename, strSn, strSupplier, strCategories, strTransactor,
             strManager, strAuditer, nInitialinventory_Star, nInitialinventory_End, fUnitprice_Star, fUnitprice_End,
             strWarrantydate_Star,  strWarrantydate_End,  strIntostoragetime_Star,  strIntostoragetime_End);

            // This takes the same filters as the paged search but makes one query with no count
            // and no paging. nPage does not enter the query.
            dsinfo = warehousingDAO.select_Warehousing_all(strConditions);//获取入库设备信息
            return dsinfo;
        }

        /// <summary>
        /// 获取入库设备信息编号
        /// </summary>
        /// <returns>返回结果</returns>
        public datasetinfo select_Device()
        {
            dsinfo = warehousingDAO.select_Device();//访问warehousingDAO方法
            return dsinfo;
        }

        /// <summary>
        /// 查询入库设备信息
        /// </summary>
        /// <param name="strDevicenumber">设备编号</param>
        /// <returns>返回结果</returns>
        public datasetinfo select_Warehousing_devicenumber(string strDevicenumber)
        {
            dsinfo = warehousingDAO.select_Warehousing_devicenumber(strDevicenumber);//访问warehousingDAO方法
            return dsinfo;
        }

        /// <summary>
        /// 查询入库设备重复性
        /// </summary>
        /// <param name="strSn">序列号</param>
        /// <returns>返回结果</returns>
        public datasetinfo select_Sn(string strSn)
        {
            // uploadWarehousing() uses this serial-number lookup to find an earlier warehousing
            // record whose device number and descriptive fields should be reused.
            dsinfo = warehousingDAO.select_Sn(strSn);//访问warehousingDAO方法
            return dsinfo;
        }

        /// <summary>
        /// 查询入库设备重复性
        /// </summary>
        /// <param name="strId">入库设备流水号（编号）</param>
        /// <returns>返回结果</returns>
        public datasetinfo select_Id(string strId)
        {
            // updateWarehousing() uses this lookup to load the record being approved. Only its
            // first row is read.
            dsinfo = warehousingDAO.select_Id(strId);//访问warehousingDAO方法
            return dsinfo;
        }

        /// <summary>
        /// 查询入库设备信息
        /// </summary>
        /// <param name="strAudited">审核结果</param>
        /// <param name="nPage">页码</param>
        /// <returns>返回结果</returns>
        public datasetinfo select_Warehousing(string strAudited, int nPage)
        {

            //生成查询条件
            string strConditions = "audited='" + (strAudited ?? "").Replace("'", "''") + "'";
            // Single quotes in the audit value are doubled before the value is embedded, so "a'b"
            // becomes audited='a''b'. A null value becomes audited=''.
            trinfo = publicclassDAO.rowscount(strConditions, "sb_warehousing");   //获取符合条件的总记录数
            if (trinfo.nException > 0)                                            //判断程序是否出现异常
            {
                dsinfo.nException = 1;
                return dsinfo;
            }

            allowpaging Allowpage = Allowpages.Allowpage(trinfo.rowscount, 20, nPage);//访问分页方法的BLL
            if (Allowpage.nException > 0)
            {
                dsinfo.nException = 1;
                return dsinfo;
            }

            dsinfo = warehousingDAO.select_Warehousing(Allowpage.nPageStart, 20, strConditions);//获取入库设备信息

            if (trinfo.rowscount > 20)
            {

                // The paging string uses the raw audit value, not the escaped one. It follows the
                // same odd-length "^&" rule as the other paging strings: a two-character value
                // ends in "&", a three-character one in "^&".
                if (strAudited.Length%2==0)                                                                 //根据审核结果生成分页条件
                {
                    dsinfo.strstaffnum = "audited=" + strAudited + "&";
                }
                else
                {
                    dsinfo.strstaffnum = "audited=" + strAudited + "^&";
                }

            }
            dsinfo.dsrowscount = trinfo.rowscount;                                   //输出参数赋值
            return dsinfo;
        }

        /// <summary>
        /// 生成分页条件
        /// </summary>
        /// <param name="strDevicenumber">设备编号</param>
        /// <param name="strDevicename">设备名称</param>
        /// <param name="strSn">序列号</param>
        /// <param name="strSupplier">供货商</param>
        /// <param name="strCategories">类别</param>
        /// <param name="strTransactor">供货商经办人</param>
        /// <param name="strManager">管理员</param>
        /// <param name="strAuditer">审核人</param>
        /// <param name="nInitialinventory_Star">入库量-起始</param>
        /// <param name="nInitialinventory_End">入库量-终止</param>
        /// <param name="fUnitprice_Star">购买单价-起始</param>
        /// <param name="fUnitprice_End">购买单价-终止</param>
        /// <param name="strWarrantydate_Star">保修期-起始时间</param>
        /// <param name="strWarrantydate_End">保修期-起止时间</param>
        /// <param name="strIntostoragetime_Star">入库时间-起始</param>
        /// <param name="strIntostoragetime_End">入库时间- 终止</param>
        /// <returns>返回结果</returns>
        private string strPage_Conditions(string strDevicenumber, string strDevicename, string strSn, string strSupplier, string strCategories, string strTransactor,
             string strManager, string strAuditer, int nInitialinventory_Star, int nInitialinventory_End, float fUnitprice_Star, float fUnitprice_End,
             string strWarrantydate_Star, string strWarrantydate_End, string strIntostoragetime_Star, string strIntostoragetime_End)
        {
            //创建一个字符串生成器，防止字符串发生改变，再次创建字符串；
            StringBuilder strBuild = new StringBuilder();

            // Category is always written, even when empty. Like every free-text field below, an
            // odd-length value is followed by "^&" and an even-length one by "&".
            if (strCategories.Length % 2 == 0)
            {
                strBuild.Append("categories=" + strCategories + "&");
            }
            else
            {
                strBuild.Append("categories=" + strCategories + "^&");
            }


            // Device number and serial number are written with a plain "&" whatever their length.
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

            if (strSupplier != "")
            {
                if (strSupplier.Length % 2 == 0)
                {
                    strBuild.Append("supplier=" + strSupplier + "&");
                }
                else
                {
                    strBuild.Append("supplier=" + strSupplier + "^&");
                }
            }

            if (strTransactor != "")
            {
                if (strTransactor.Length % 2 == 0)
                {
                    strBuild.Append("transactor=" + strTransactor + "&");
                }
                else
                {
                    strBuild.Append("transactor=" + strTransactor + "^&");
                }
            }

            if (strManager != "")
            {
                if (strManager.Length % 2 == 0)
                {
                    strBuild.Append("manager=" + strManager + "&");
                }
                else
                {
                    strBuild.Append("manager=" + strManager + "^&");
                }
            }

            if (strAuditer != "")
            {
                if (strAuditer.Length % 2 == 0)
                {
                    strBuild.Append("auditer=" + strAuditer + "&");
                }
                else
                {
                    strBuild.Append("auditer=" + strAuditer + "^&");
                }
            }


            // -1 means no bound for the quantity range, so only bounds other than -1 are carried
            // to the next page.
            if (nInitialinventory_Star != -1)
            {
                strBuild.Append("initialinventory_Star=" + nInitialinventory_Star + "&");
            }


            if (nInitialinventory_End != -1)
            {
                strBuild.Append("initialinventory_End=" + nInitialinventory_End + "&");
            }


            // The float price bounds use the same -1 sentinel. Any other value is written with
            // float's default ToString formatting.
            if (fUnitprice_Star != -1)
            {
                strBuild.Append("unitprice_Star=" + fUnitprice_Star + "&");
            }


            if (fUnitprice_End != -1)
            {
                strBuild.Append("unitprice_End=" + fUnitprice_End + "&");
            }


            // Date bounds are passed through as the strings received. An empty string means no
            // bound.
            if (strWarrantydate_Star != "")
            {
                strBuild.Append("warrantydate_Star=" + strWarrantydate_Star + "&");
            }


            if (strWarrantydate_End != "")
            {
                strBuild.Append("warrantydate_End=" + strWarrantydate_End + "&");
            }


            if (strIntostoragetime_Star != "")
            {
                strBuild.Append("intostoragetime_Star=" + strIntostoragetime_Star + "&");
            }


            if (strIntostoragetime_End != "")
            {
                strBuild.Append("intostoragetime_End=" + strIntostoragetime_End + "&");
            }


            // Every pair ends with a separator, so a non-empty result always ends in "&".
            return strBuild.ToString();
        }

        /// <summary>
        /// 更新入库设备信息
        /// </summary>
        /// <param name="strId">入库设备流水号（编号）</param>
        /// <param name="strAuditerNumber">审核人工号</param>
        /// <param name="strAuditer">审核人姓名</param>
        /// <param name="strAudited">审核结果</param>
        /// <returns>返回结果</returns>
        public transitinfo updateWarehousing(string strId, string strAuditerNumber, string strAuditer, string strAudited)
        {
            // Only the exact value "通过" moves stock. Any other audit result takes the else branch,
            // which just records the audit on the warehousing row.
            if (strAudited == "通过")                                                                          //根据审核结果进行操作
            {
                // The warehousing record is reloaded by id so that the quantity, price and
                // descriptive fields used for storage come from the database, not from the caller.
                dsinfo = warehousingDAO.select_Id(strId);
                if (dsinfo.nException > 0)
                {
                    trinfo.nException = 1;
                    return trinfo;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    string strDevicenumber = dsinfo.ds.Tables[0].Rows[0]["devicenumber"].ToString();    //设备编号
                    string strDevicename = dsinfo.ds.Tables[0].Rows[0]["devicename"].ToString();             //设备名称
                    string strCategories = dsinfo.ds.Tables[0].Rows[0]["categories"].ToString();             //设备类别
                    string strTyper = dsinfo.ds.Tables[0].Rows[0]["type"].ToString();                  //设备型号
                    string strConfiguration = dsinfo.ds.Tables[0].Rows[0]["configuration"].ToString();  //设备配置
                    string strUnit = dsinfo.ds.Tables[0].Rows[0]["unit"].ToString();                           //计量单位
                    string strSn = dsinfo.ds.Tables[0].Rows[0]["sn"].ToString();                               //设备序列号
                    string strLocation = dsinfo.ds.Tables[0].Rows[0]["location"].ToString();               //设备存放地点
                    double dUnitprice = 0;                       //购买单价
                    int nInitialinventory = 0;                                               //入库数量
                    int nTestingdays = 0;                                                    //检测周期
                    // This placeholder is always overwritten by the parse inside the try block. If
                    // that parse fails, the method returns before the value is used.
                    DateTime dtTesttestingtime = System.Convert.ToDateTime("1900-01-01");   //首检时间
                    string strManager = dsinfo.ds.Tables[0].Rows[0]["manager"].ToString();  //管理员
                    string strPicurl = dsinfo.ds.Tables[0].Rows[0]["picurl"].ToString(); //设备图片
                    // The four numeric and date fields are parsed together. A failure in any one
                    // of them, such as an empty unitprice, returns nException = 1 with nothing
                    // written.
                    try
                    {
                        dUnitprice = System.Convert.ToDouble(dsinfo.ds.Tables[0].Rows[0]["unitprice"].ToString());  //购买单价
                        nInitialinventory = System.Convert.ToInt32(dsinfo.ds.Tables[0].Rows[0]["initialinventory"].ToString());  //入库数量
                        nTestingdays = System.Convert.ToInt32(dsinfo.ds.Tables[0].Rows[0]["testingdays"].ToString());            //检测周期
                        dtTesttestingtime = System.Convert.ToDateTime(dsinfo.ds.Tables[0].Rows[0]["testingtime"].ToString());    //首检时间
                    }
                    catch
                    {
                        trinfo.nException = 1;                                              //程序发生异常
                        return trinfo;
                    }

                    // The storage lookup by device number decides between merging into an existing
                    // device and creating a new storage device.
                    dsinfo = storageDAO.select_Devicenumber(strDevicenumber);                  //读取该设备编号的记录
                    if (dsinfo.nException > 0)                                              //程序发生异常
                    {
                        trinfo.nException = 1;
                        return trinfo;
                    }

                    // Only the first storage row is used when the device already exists. Its unit
                    // price and actual inventory feed the average below.
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)//如果存在该设备编号的设备
                    {
                        double dUnitpricestorage = 0;//存储单价
                        int nActualinventorystorage = 0;//实际量
                        try
                        {
                            dUnitpricestorage = System.Convert.ToDouble(dsinfo.ds.Tables[0].Rows[0]["unitprice"].ToString());  //取存储单价
                            nActualinventorystorage = System.Convert.ToInt32(dsinfo.ds.Tables[0].Rows[0]["actualinventory"].ToString());//取实际量
                        }
                        catch
                        {
                            // A storage row whose unit price or inventory cannot be parsed stops
                            // the approval before any update.
                            trinfo.nException = 1;                                                                   //程序发生异常
                            return trinfo;
                        }

                        //计算加权平均单价
                        double dUnitpriceAverage = System.Convert.ToDouble(((dUnitpricestorage * nActualinventorystorage + dUnitprice * nInitialinventory) / (nActualinventorystorage + nInitialinventory)).ToString("0.00"));
                        // dUnitpriceAverage above is the quantity-weighted mean, rounded through
                        // ToString("0.00") and parsed back. Example: 5 in stock at 10.00 plus 15
                        // incoming at 12.00 gives (50 + 180) / 20 = 11.5. The new actual quantity
                        // is the plain sum, 20.
                        int nActualinventoryAdd = nActualinventorystorage + nInitialinventory;//实际量+入库数量

                        //更新入库设备信息至通过
                        trinfo = warehousingDAO.updateWarehousing(strId, strAuditerNumber, strAuditer, strAudited, strDevicenumber, nActualinventoryAdd, dUnitpriceAverage);

                    }
                    else                                                                                          //如果不存在该设备编号的设备
                    {
                        //更新入库设备信息至通过
                        trinfo = warehousingDAO.updateWarehousing(strId, strAuditerNumber, strAuditer, strAudited, strDevicenumber,
                            strDevicename, strCategories, strTyper, strConfiguration, nTestingdays, strUnit,
                            strSn, strLocation, nInitialinventory, dUnitprice, strPicurl);
                        // If creating the storage device fails, the testing record is not
                        // inserted, and the error from the update is returned.
                        if (trinfo.nException > 0)                                              //程序发生异常
                        {
                           return trinfo;
                        }

                        // A testing record is added only for a positive testing cycle. It uses the
                        // record's testingtime as the first test date.
                        if (nTestingdays > 0)                                                   //检测周期大于0
                        {
                            // This replaces trinfo, so a successful update followed by this insert
                            // returns the insert's result rather than the update's.
                            trinfo = testingDAO.insTesting(strDevicenumber, nInitialinventory, strUnit, dtTesttestingtime, "合格", "入库录入", "入库录入");//插入检修录入相关信息
                        }

                    }
                }
                else
                {
                    // An id with no warehousing record counts as an error, and nothing is updated.
                    trinfo.nException = 1;                                                                           //程序发生异常
                    return trinfo;
                }

            }
            else
            {

                // For any non-approval result only the audit fields are written. Storage and
                // testing tables are left untouched.
                trinfo = warehousingDAO.updateWarehousing(strId, strAuditerNumber, strAuditer, strAudited);//更新入库设备信息至不通过
            }
            return trinfo;
        }

        /// <summary>
        /// 删除入库设备信息
        /// </summary>
        /// <param name="strId">入库设备流水号（编号）</param>
        /// <returns>返回结果</returns>
        public transitinfo delWarehousing(string strId)
        {
            // The delete is passed straight to the DAO with no audit-state check in this class.
            trinfo = warehousingDAO.delWarehousing(strId);//访问warehousingDAO方法
            return trinfo;
        }

        /// <summary>
        /// 上传入库设备信息
        /// </summary>
        /// <param name="ds">入库设备集</param>
        /// <param name="strManager">管理员</param>
        /// <returns>返回结果</returns>
        public datasetinfo uploadWarehousing(DataSet ds, string strManager)
        {
            // -1 in both fields means no row has been processed yet. The final assignments replace
            // them once the loop completes.
            dsinfo.nException = -1;                       //定义-1为程序为初始化，输出结构体初始化
            dsinfo.dsrowscount = -1;

            // row counts successful inserts, and that count is returned in dsrowscount.
            int row = 0;                                  //成功插入的行数
            string strDevicenumberDevice = "";            //读入excel的设备编号
            string strDevicenameDevice = "";              //读入excel的设备名称
            string strCategoriesDevice = "";              //读入excel的设备类别
            string strTyperDevice = "";                   //读入excel的设备型号
            string strConfigurationDevice = "";           //读入excel的设备详细配置
            string strUnitDevice = "";                    //读入excel的计量单位
            string strSnDevice = "";                      //读入excel的设备序列号
            int nInitialinventoryDevice = 0;              //读入excel的入库数量
            double dUnitpriceDevice = 0;                  //读入excel的购买单价
            string strSupplierDevice = "";                //读入excel的供货商
            string strTransactorDevice = "";              //读入excel的经办人
            string strProducersDevice = "";               //读入excel的生产商
            DateTime dtWarrantydateDevice = System.Convert.ToDateTime("1900-1-1");  //读入excel的保修时间
            string strInvoiceDevice = "";                 //读入excel的发票编号
            string strLocationDevice = "";                //读入excel的存放地点
            int nTestingdaysDevice = 0;                  //读入excel的检修周期
            DateTime dtTesttestingtimeDevice = System.Convert.ToDateTime("1900-01-01");//读入excel的首检时间
            //读入excel文件
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                // The loop bound and the row deletion use Tables[0], while values are read from
                // the table named "all". Indices line up only when these are the same table.
                strDevicenameDevice = ds.Tables["all"].Rows[i]["设备名称"].ToString();
                strCategoriesDevice = ds.Tables["all"].Rows[i]["设备类别"].ToString();
                strTyperDevice = ds.Tables["all"].Rows[i]["设备型号"].ToString();
                strConfigurationDevice = ds.Tables["all"].Rows[i]["详细配置"].ToString();
                strUnitDevice = ds.Tables["all"].Rows[i]["计量单位"].ToString();
                strSupplierDevice = ds.Tables["all"].Rows[i]["供货商名称"].ToString();
                strTransactorDevice = ds.Tables["all"].Rows[i]["经办人"].ToString();
                strProducersDevice = ds.Tables["all"].Rows[i]["生产商"].ToString();
                // Each Convert call throws on a value that does not convert, and the exception is
                // not caught here. Rows inserted earlier in the loop remain inserted and removed
                // from ds.
                dtWarrantydateDevice = System.Convert.ToDateTime(ds.Tables["all"].Rows[i]["保修时间"].ToString());
                strInvoiceDevice = ds.Tables["all"].Rows[i]["发票编号"].ToString();
                strLocationDevice = ds.Tables["all"].Rows[i]["存放地点"].ToString();
                nInitialinventoryDevice = System.Convert.ToInt32(ds.Tables["all"].Rows[i]["入库数量"].ToString());
                dUnitpriceDevice = System.Convert.ToDouble(ds.Tables["all"].Rows[i]["购买单价"].ToString());
                nTestingdaysDevice = System.Convert.ToInt32(ds.Tables["all"].Rows[i]["检测周期"].ToString());
                dtTesttestingtimeDevice = System.Convert.ToDateTime(ds.Tables["all"].Rows[i]["首检时间"].ToString());
                // A non-empty serial number is checked against existing warehousing records. An
                // empty one gets a generated device number, which is also used as its serial.
                if (ds.Tables["all"].Rows[i]["设备序列号"].ToString() != "")//判断读入excel的序列号缺失
                {
                    strSnDevice = ds.Tables["all"].Rows[i]["设备序列号"].ToString();

                    dsinfo = select_Sn(strSnDevice);//检查重复性
                    if (dsinfo.nException > 0)
                    {
                        // An error from the serial lookup is returned as the lookup's own dsinfo,
                        // with no count of rows inserted so far.
                        return dsinfo;
                    }
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)//存在相同的序列号
                    {

                        // When the serial already exists, the earlier record's device number and
                        // descriptive fields replace the row's own values. This links the new
                        // entry to the same device, while supplier, quantity, price, dates and
                        // invoice still come from the row.
                        strDevicenumberDevice = dsinfo.ds.Tables[0].Rows[0]["devicenumber"].ToString();
                        strDevicenameDevice = dsinfo.ds.Tables[0].Rows[0]["devicename"].ToString();
                        strTyperDevice = dsinfo.ds.Tables[0].Rows[0]["type"].ToString();
                        strConfigurationDevice = dsinfo.ds.Tables[0].Rows[0]["configuration"].ToString();
                        strProducersDevice = dsinfo.ds.Tables[0].Rows[0]["producers"].ToString();
                        strLocationDevice = dsinfo.ds.Tables[0].Rows[0]["location"].ToString();
                        strCategoriesDevice = dsinfo.ds.Tables[0].Rows[0]["categories"].ToString();
                        strUnitDevice = dsinfo.ds.Tables[0].Rows[0]["unit"].ToString();
                    }
                    else//不存在相同的序列号
                    {
                        // A serial not seen before gets a new device number generated from the
                        // row's category.
                        trinfo = devicenumber(strCategoriesDevice);//自动生成设备编号
                        if (trinfo.nException > 0)//程序发生异常
                        {
                            dsinfo.nException = 1;
                            return dsinfo;
                        }
                        // devicenumber() returns the generated number in strTable.
                        strDevicenumberDevice = trinfo.strTable;

                    }
                }
                else//序列号缺失
                {

                    trinfo = devicenumber(strCategoriesDevice);//自动生成设备编号
                    if (trinfo.nException > 0)//程序发生异常
                    {
                        dsinfo.nException = 1;
                        return dsinfo;
                    }
                    strDevicenumberDevice = trinfo.strTable;
                    // With no serial, the generated device number doubles as the serial, so a
                    // later upload can find this record by that value.
                    strSnDevice = strDevicenumberDevice; //把自动生成的编号赋给序列号
                    
                }
                // Bulk inserts always store an empty picture URL. The manager is the single value
                // passed to this method, not a per-row value.
                trinfo = warehousingDAO.insWarehousing(strDevicenumberDevice, strCategoriesDevice, strDevicenameDevice, strTyperDevice, strConfigurationDevice,
                    nTestingdaysDevice, dtTesttestingtimeDevice, nInitialinventoryDevice, strUnitDevice, strSnDevice, dUnitpriceDevice, strSupplierDevice, 
                    strTransactorDevice,strProducersDevice, strInvoiceDevice, dtWarrantydateDevice, strManager, strLocationDevice, "");
                // An insert error stops the upload, and the rows already inserted stay committed.
                if (trinfo.nException > 0)                                                       //判断是否发生异常
                {
                    dsinfo.nException = 1;//程序发生异常
                    return dsinfo;
                }
                // A row that the insert reports as not inserted (rowsnum 0) stays in ds, so the
                // returned DataSet holds only the rows that did not go in.
                if (trinfo.rowsnum > 0)                                                             //判断是否成功插入
                {
                    row++;//成功插入数据库表，计数加1
                    // Delete plus AcceptChanges detaches the row, and stepping i back keeps the
                    // next row from being skipped.
                    ds.Tables[0].Rows[i].Delete();
                    ds.Tables[0].Rows[i].AcceptChanges();
                    i--;
                  
                }

            }
            dsinfo.ds = ds;                                             //输出参数赋值
            dsinfo.dsrowscount = row;
            return dsinfo;
        }

        /// <summary>
        /// 自动生成设备编号
        /// </summary>
        /// <param name="strCategories">设备类别</param>
        /// <returns>返回结果</returns>
        private transitinfo devicenumber(string strCategories)
        {
            //新编号
            string strDevicenumberNew = "";
        
                // For an empty category no number is generated, and strTable is set to an empty
                // string at the end.
                if (strCategories != "")                //判断类别是否为空
                {
                    StringBuilder stbDevicenumber = new StringBuilder();  //字符串生成器
                    dsinfo = sb_systemDAO.select_sb_System();             //读取系统参数表
                    if (dsinfo.nException > 0)
                    {
                        trinfo.nException = 1;
                        return trinfo;
                    }
                    // nPattern is the width of the numeric tail. It comes from the first row of
                    // the system table, and a non-numeric value throws here.
                    int nPattern = System.Convert.ToInt32(dsinfo.ds.Tables[0].Rows[0]["devicecharnumber"].ToString());

                    dsinfo = select_Warehousing(strCategories);           //读取该设备类别的最大值
                    if (dsinfo.nException > 0)
                    {
                        trinfo.nException = 1;
                        return trinfo;
                    }
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)              //存在最大值
                    {
                        string strOldDevicenumber = dsinfo.ds.Tables[0].Rows[0]["devicenumber"].ToString();
                        // The last nPattern characters are treated as the counter only when the
                        // number is longer than that width. Otherwise the whole number is treated
                        // as a prefix.
                        if (strOldDevicenumber.Length > nPattern)
                        {

                            if (Regex.IsMatch(strOldDevicenumber.Substring(strOldDevicenumber.Length - nPattern), @"^\d+$"))//判断最大的数值是否是数字
                            {
                                // The counter is incremented and left-padded back to nPattern
                                // digits. Example with nPattern 4: "AB0012" has tail "0012", 12 +
                                // 1 = 13, which is padded to "0013", giving "AB0013". A tail of
                                // "9999" becomes "10000", which is not padded, giving "AB10000".
                                string strOldDevicesn = System.Convert.ToString(System.Convert.ToInt32(strOldDevicenumber.Substring(strOldDevicenumber.Length - nPattern)) + 1);
                                if (strOldDevicesn.Length < nPattern)
                                {
                                    for (int i = 0; i < (nPattern - strOldDevicesn.Length); i++)
                                    {
                                        stbDevicenumber.Append("0");//在前面补0

                                    }
                                }
                                strDevicenumberNew = strOldDevicenumber.Substring(0, strOldDevicenumber.Length - nPattern) + stbDevicenumber.ToString() + strOldDevicesn;//生成新的编号
                            }
                            else //非数
                            {
                                // A tail that is not all digits is kept whole, and nPattern - 1
                                // zeros plus "1" are appended. Example with nPattern 4: "ABCDEF"
                                // becomes "ABCDEF0001".
                                for (int i = 0; i < (nPattern - 1); i++)//补0
                                {
                                    stbDevicenumber.Append("0");
                                }
                                strDevicenumberNew = strOldDevicenumber + stbDevicenumber.ToString() + "1";//生成新的编号
                            }
                        }
                        else//长度不够
                        {
                            // A base no longer than the width also gets a fresh counter appended.
                            // Example with nPattern 4: "AB" becomes "AB0001".
                            for (int i = 0; i < (nPattern-1); i++)
                            {
                                stbDevicenumber.Append("0");//补0
                                
                            }
                            strDevicenumberNew = strOldDevicenumber + stbDevicenumber.ToString() + "1";//生成新的编号
                        }

                    }
                    else//不存在
                    {
                        for (int i = 0; i < (nPattern-1); i++)
                        {
                            stbDevicenumber.Append("0");

                        }
                        // With no earlier record in this category, the prefix is the category's
                        // number field. Example with nPattern 4: number "XY" gives "XY0001". A
                        // missing category returns an error.
                        dsinfo = sb_categoriesDAO.selectCategories(strCategories);
                        if (dsinfo.nException > 0 || dsinfo.ds.Tables[0].Rows.Count == 0)
                        {
                            trinfo.nException = 1;
                            return trinfo;
                        }
                        strDevicenumberNew = dsinfo.ds.Tables[0].Rows[0]["number"].ToString() + stbDevicenumber.ToString() + "1";//将设备类别的编号存入
                    }
                    //判断设备编号是否重复
                    trinfo = storageDAO.select_devicenumber_rowsCount(strCategories);
                    if (trinfo.nException > 0)
                    {
                        trinfo.nException = 1;
                        return trinfo;
                    }
                    // At most as many candidates are tried as there are storage rows for the
                    // category. With a count of 0 the loop is skipped and the first candidate is
                    // returned without a storage check.
                    for (int i = 0; i < trinfo.rowscount; i++)
                    {
                        dsinfo = storageDAO.select_Devicenumber(strDevicenumberNew);//读取该设备编号的记录
                        if (dsinfo.nException > 0)//程序发生异常
                        {
                            trinfo.nException = 1;
                            return trinfo;
                        }
                        else
                        {
                            // A candidate with no storage row is free and is returned at once in
                            // strTable.
                            if (dsinfo.ds.Tables[0].Rows.Count == 0)
                            {
                                trinfo.strTable = strDevicenumberNew;
                                return trinfo;
                            }

                            
                            // A taken candidate has its last nPattern characters incremented and
                            // re-padded. This relies on that tail being digits, which every
                            // generation path above produces. Example: "XY0001" becomes "XY0002".
                            StringBuilder stbDevicenumberNew = new StringBuilder();
                            //创建一个字符串生成器，防止字符串发生改变，再次创建字符串；
                            string strOldDevicesn = System.Convert.ToString(System.Convert.ToInt32(strDevicenumberNew.Substring(strDevicenumberNew.Length - nPattern)) + 1);
                            if (strOldDevicesn.Length < nPattern)
                            {
                                for (int j = 0; j < (nPattern - strOldDevicesn.Length); j++)
                                {
                                    stbDevicenumberNew.Append("0");//在前面补0
                                }
                            }
                            strDevicenumberNew = strDevicenumberNew.Substring(0, strDevicenumberNew.Length - nPattern) + stbDevicenumberNew.ToString() + strOldDevicesn;//生成新的编号

                        }
                    }



                }
                // This is reached for an empty category, or when every tried candidate was taken.
                // In the second case the last incremented candidate is returned without a further
                // check.
                trinfo.strTable = strDevicenumberNew;
            return trinfo;
        }

        


    }

}
