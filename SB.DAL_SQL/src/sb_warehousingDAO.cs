/*
 * Records devices entering the warehouse in sb_warehousing, looks them up and runs the audit step
 * that moves approved entries into sb_storage. All methods report through two shared fields,
 * trinfo and dsinfo, which each call resets and then returns by reference. Failures are logged
 * through ls_exception and signalled by nException = 1. strConditions builds a WHERE-clause
 * fragment that the two condition-taking queries splice straight into their SQL. The audit
 * overloads of updateWarehousing write the audit columns and, in two variants, also update or
 * insert the matching sb_storage row within one transaction.
 */
using System;
using System.Text;
using System.Data;

//程序集手动添加引用
using System.Data.SqlClient;
using System.Configuration;


namespace SB.DAL_SQL
{
    public class sb_warehousingDAO
    {
        /// <summary>
        /// This one instance is shared by the insert, update and delete methods. Each returns this
        /// same reference, so a second call changes what the first caller received.
        /// </summary>
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        /// <summary>
        /// This one instance is shared by every select method. A new query replaces ds and
        /// nException on the object that earlier callers still hold.
        /// </summary>
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();

        //私有类  
        private GARTATRO.DAL_SQL.ls_exception exlog = new GARTATRO.DAL_SQL.ls_exception();
        private GARTATRO.DAL_SQL.ls_publicclass publicclassDAO = new GARTATRO.DAL_SQL.ls_publicclass();

        /// <summary>
        /// 增加入库数据
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo insWarehousing(string strDevicenumber, string strCategories, string strDevicename,
            string strType, string strConfiguration, int nTestingDays,DateTime dtTesttestingtime, int nInitialinventory, string strUnit,
            string strSn, double dUnitprice, string strSupplier, string strTransactor, string strProducers, string strInvoice,DateTime dtWarrantydate,
            string strManager, string strLocation, string strPicurl)
        {
            // rowsnum stays -1 if the insert throws. Otherwise it becomes the number of rows
            // ExecuteNonQuery reports.
            trinfo.rowsnum = -1;
            trinfo.nException = -1;

            using (SqlConnection dbConn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {

                SqlCommand dbComm = dbConn.CreateCommand();

                dbComm.CommandType = CommandType.Text;
                dbComm.CommandText = @"INSERT INTO sb_warehousing 
                    (devicenumber,categories,devicename,type,configuration,testingdays,testingtime,initialinventory,unit,sn,unitprice,supplier,transactor,
                    producers,invoice,warrantydate,manager,intostoragetime,location,audited,picurl)
                    VALUES (@devicenumber,@categories,@devicename,@type,@configuration,@testingdays,@testingtime,@initialinventory,@unit,@sn,@unitprice,
                    @supplier,@transactor,@producers,@invoice,@warrantydate,@manager,@intostoragetime,@location,@audited,@picurl)";

                dbComm.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                dbComm.Parameters.AddWithValue("@categories", strCategories);
                dbComm.Parameters.AddWithValue("@devicename", strDevicename);
                dbComm.Parameters.AddWithValue("@type", strType);
                dbComm.Parameters.AddWithValue("@configuration", strConfiguration);
                dbComm.Parameters.AddWithValue("@testingdays", nTestingDays);
                dbComm.Parameters.AddWithValue("@testingtime", dtTesttestingtime);
                dbComm.Parameters.AddWithValue("@initialinventory", nInitialinventory);
                dbComm.Parameters.AddWithValue("@unit", strUnit);
                dbComm.Parameters.AddWithValue("@sn", strSn);
                dbComm.Parameters.AddWithValue("@unitprice", dUnitprice);
                dbComm.Parameters.AddWithValue("@supplier", strSupplier);
                dbComm.Parameters.AddWithValue("@transactor", strTransactor);
                dbComm.Parameters.AddWithValue("@producers", strProducers);
                dbComm.Parameters.AddWithValue("@invoice", strInvoice);
                dbComm.Parameters.AddWithValue("@warrantydate", dtWarrantydate);
                dbComm.Parameters.AddWithValue("@manager", strManager);
                // The time of entry into storage is taken from the server clock at the moment of
                // insert, not from the caller. select_Device and select_Warehousing sort on this
                // column to find the latest entries.
                dbComm.Parameters.AddWithValue("@intostoragetime", DateTime.Now);
                dbComm.Parameters.AddWithValue("@location", strLocation);
                // Each new entry starts in the unaudited state. strConditions filters on
                // audited='通过', so the entry is hidden from those queries until an
                // updateWarehousing overload sets the approved value, and delWarehousing can
                // remove it only while it is not approved.
                dbComm.Parameters.AddWithValue("@audited", "未审核");
                
                dbComm.Parameters.AddWithValue("@picurl", strPicurl);

                try
                {
                    if (dbConn.State == ConnectionState.Closed)
                    {
                        dbConn.Open();
                    }
                    trinfo.rowsnum = dbComm.ExecuteNonQuery();
                }
                catch (Exception  Exq)
                {
                    //写入日志
                    exlog.insexception("sb_warehousingDAO.cs insWarehousing",Exq.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
                // Returning inside the using block still disposes the connection, because Dispose
                // runs as control leaves the block.
                return trinfo;
            }
        }

        /// <summary>
        /// 查询设备编号
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo select_Device()
        {

            using (SqlConnection dbConn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand dbComm = dbConn.CreateCommand();

                // Returns the two most recently stored entries. Entries with the same
                // intostoragetime are ordered by id, highest first.
                dbComm.CommandText = @"select top 2 * from [sb_warehousing] Order by [intostoragetime] desc, [id] desc";
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();

                da.SelectCommand = dbComm;
                try
                {
                    // nException is reset inside try, just before Fill, so a failure in Fill
                    // changes it from -1 to 1.
                    dsinfo.nException = -1;
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception  Exq)
                {
                    //写入日志
                    exlog.insexception("sb_warehousingDAO.cs select_Device", Exq.Message);

                    dsinfo.nException = 1;
                    return dsinfo;
                }
            }
            return dsinfo;
        }
       
        /// <summary>
        /// 查询仓库数据
        /// </summary>
        /// <param name="strCategories">类别</param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo select_Warehousing(string strCategories)
        {
            dsinfo.nException = -1;
            using (SqlConnection dbConn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand dbComm = dbConn.CreateCommand();

                // Only the newest entry in the given category is returned. The DataSet table is
                // empty when the category has no rows.
                dbComm.CommandText = @"select top 1 * from [sb_warehousing] where categories = @strCategories  Order by [intostoragetime] desc, [id] desc";
                dbComm.Parameters.AddWithValue("@strCategories", strCategories);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();

                da.SelectCommand = dbComm;
                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception  Exq)
                {
                    //写入日志
                    exlog.insexception("sb_warehousingDAO.cs select_Warehousing", Exq.Message);

                    dsinfo.nException = 1;
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询仓库数据
        /// </summary>
        /// <param name="strDevicenumber">设备编号</param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo select_Warehousing_devicenumber(string strDevicenumber)
        {
            dsinfo.nException = -1;
            using (SqlConnection dbConn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand dbComm = dbConn.CreateCommand();

                // All entries with this device number are returned, newest id first. Any row
                // count, including none, is a normal result.
                dbComm.CommandText = @"select * from [sb_warehousing]  where devicenumber = @devicenumber  Order by id desc";
                dbComm.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();

                da.SelectCommand = dbComm;
                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception  Exq)
                {
                    //写入日志
                    exlog.insexception("sb_warehousingDAO.cs select_Warehousing_devicenumber", Exq.Message);

                    dsinfo.nException = 1;
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询仓库数据
        /// </summary>
        /// <param name="nStar">始</param>
        /// <param name="Record_Per_Page">每页显示记录数</param>
        /// <param name="strConditions">查询条件</param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo select_Warehousing(int nStar,int Record_Per_Page,string strConditions)
        {
            dsinfo.nException = -1;
            using (SqlConnection dbConn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {

                SqlCommand dbComm = dbConn.CreateCommand();
                // Page size and offset are concatenated into TOP clauses, and strConditions must
                // be a complete SQL predicate, because it is inserted unchanged into both the
                // outer and inner WHERE. For example, nStar=20 and Record_Per_Page=10 exclude the
                // 20 highest matching ids and return the next 10, which are the 21st to 30th
                // matches in descending id order.
                dbComm.CommandText="select TOP "+ Record_Per_Page +" * from [sb_warehousing] WHERE "+ strConditions +
                            " AND ( id not in (select TOP "+ nStar +" id from sb_warehousing where "+ strConditions +" Order by id desc)) order by id desc";

                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();

                da.SelectCommand = dbComm;
                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception  Exq)
                {
                    //写入日志
                    exlog.insexception("sb_warehousingDAO.cs select_Warehousing 3", Exq.Message);

                    dsinfo.nException = 1;
                    return dsinfo;
                }
            }
            return dsinfo;
        }
 
        /// <summary>
        /// 查询仓库数据
        /// </summary>
        /// <param name="strConditions">查询条件</param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo select_Warehousing_all(string strConditions)
        {
            dsinfo.nException = -1;


            using (SqlConnection dbConn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand dbComm = dbConn.CreateCommand();
                // The columns are renamed to Chinese display headings for direct presentation.
                // strConditions is concatenated into the WHERE clause, as in the paged query, and
                // all matching rows are returned, newest first.
                dbComm.CommandText = "select [id] as [序号],[devicenumber] as [设备编号],[devicename] as [设备名称],[categories] as [类别],[type] as [型号]," +
                "[configuration] as [详细配置],[testingdays] as [检测周期],[testingtime] as [首检时间],[unit] as [单位],[initialinventory] as [数量],[sn] as [序列号]," +
                "[unitprice] as [单价],[supplier] as [供货商],[transactor] as [经办人],[producers] as [生产商],[invoice] as [发票编号],[accountingdocumentsid] as [凭证号]," +
                "[warrantydate] as [保修日期],[manager] as [入库人],[auditernumber] as [审核人编号],[auditer] as [审核人],[audited] as [审核结果],[intostoragetime] as [入库时间],[location] as [存入地点]" +
                " from [sb_warehousing] WHERE " + strConditions + " order by id desc";

                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();

                da.SelectCommand = dbComm;
                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception Exq)
                {
                    //写入日志
                    exlog.insexception("sb_warehousingDAO.cs select_Warehousing 1", Exq.Message);

                    dsinfo.nException = 1;
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        
        /// <summary>
        /// 过滤条件
        /// </summary>
        /// <param name="strDevicenumber">设备编号</param>
        /// <param name="strDevicename">设备名称</param>
        /// <param name="strSn">序列号</param>
        /// <param name="strSupplier">供货商</param>
        /// <param name="strCategories">类别</param>
        /// <param name="strTransactor">经办人</param>
        /// <param name="strManager">入库人</param>
        /// <param name="strAuditer">审核人</param>
        /// <param name="nInitialinventory_Star">入库数始</param>
        /// <param name="nInitialinventory_End">入库数末</param>
        /// <param name="fUnitprice_Star">单价始</param>
        /// <param name="fUnitprice_End">单价末</param>
        /// <param name="strWarrantydate_Star">保修日期始</param>
        /// <param name="strWarrantydate_End">保修日期末</param>
        /// <param name="strIntostoragetime_Star">入库时间始</param>
        /// <param name="strIntostoragetime_End">入库时间末</param>
        /// <returns></returns>
        public string strConditions(string strDevicenumber, string strDevicename, string strSn, string strSupplier, string strCategories,
            string strTransactor, string strManager, string strAuditer,
            int nInitialinventory_Star, int nInitialinventory_End, float fUnitprice_Star
            , float fUnitprice_End, string strWarrantydate_Star, string strWarrantydate_End,
            string strIntostoragetime_Star, string strIntostoragetime_End)
        {
            // Each filter is added only when its argument is not the sentinel value: an empty
            // string for text, or -1 for numbers. Text values pass through escapeSql and are
            // wrapped in single quotes. After the first filter, each one begins with "AND ", and
            // the approved-audit filter is always added last.
            StringBuilder strConditions = new StringBuilder();

            if (strCategories != "")
            {
                // The category is tested first and appended without a leading AND, so it opens the
                // predicate when given.
                strConditions.Append("categories='" + escapeSql(strCategories) + "' ");
            }
            if (strDevicenumber != "")
            {
                strConditions.Append("AND devicenumber='" + escapeSql(strDevicenumber) + "' ");
            }
            if (strDevicename != "")
            {
                // The device name matches as a substring through LIKE with % on both ends. For
                // example, "pump" matches "oil pump A".
                strConditions.Append("AND devicename LIKE '%" + escapeSql(strDevicename) + "%' ");
            }
            if (strSn != "")
            {
                strConditions.Append("AND sn='" + escapeSql(strSn) + "' ");
            }
            if (strSupplier != "")
            {
                // The supplier also matches as a substring, while device number, serial number,
                // transactor, manager and auditer require exact equality.
                strConditions.Append("AND supplier LIKE '%" + escapeSql(strSupplier) + "%' ");
            }
            if (strTransactor != "")
            {
                strConditions.Append("AND transactor='" + escapeSql(strTransactor) + "' ");
            }
            if (strManager != "")
            {
                strConditions.Append("AND manager='" + escapeSql(strManager) + "' ");
            }
            if (strAuditer != "")
            {
                strConditions.Append("AND auditer='" + escapeSql(strAuditer) + "' ");
            }
            // -1 means no lower bound, so a real bound of -1 cannot be expressed. Passing 5 and 10
            // as the inventory bounds yields "AND initialinventory>=5 AND initialinventory<=10".
            if (nInitialinventory_Star != -1)
            {
                strConditions.Append("AND initialinventory>=" + nInitialinventory_Star + " ");
            }
            if (nInitialinventory_End != -1)
            {
                strConditions.Append("AND initialinventory<=" + nInitialinventory_End + " ");
            }
            if (fUnitprice_Star != -1)
            {
                // The float bounds use the same -1 sentinel. Their values are written into the SQL
                // by default string conversion of the float.
                strConditions.Append("AND unitprice>=" + fUnitprice_Star + " ");
            }
            if (fUnitprice_End != -1)
            {
                strConditions.Append("AND unitprice<=" + fUnitprice_End + " ");
            }
            if (strWarrantydate_Star != "")
            {
                // Dates arrive as strings and are quoted as SQL literals. SQL Server converts them
                // when comparing with warrantydate, so they must be in a format the server
                // accepts.
                strConditions.Append("AND warrantydate>='" + escapeSql(strWarrantydate_Star) + "' " );
            }
            if (strWarrantydate_End != "")
            {
                strConditions.Append("AND warrantydate<='" + escapeSql(strWarrantydate_End) + "' ");
            }
            if (strIntostoragetime_Star != "")
            {
                // The storage-time bounds compare against intostoragetime, which insWarehousing
                // sets to the server time at insert.
                strConditions.Append("AND intostoragetime>='" + escapeSql(strIntostoragetime_Star) + "' ");
            }
            if (strIntostoragetime_End != "")
            {
                strConditions.Append("AND intostoragetime<='" + escapeSql(strIntostoragetime_End) + "' ");
            }
            //审核通过
            strConditions.Append("AND audited='通过' ");
           
            // Because the audited='通过' filter is always appended, any query built from this string
            // returns approved entries only.
            return strConditions.ToString();
        }

        /// <summary>
        /// 转义字符串中的单引号
        /// </summary>
        /// <param name="strValue">值</param>
        /// <returns></returns>
        private static string escapeSql(string strValue)
        {
            // A null value is returned unchanged, because calling Replace on null would throw.
            if (strValue == null)
            {
                return strValue;
            }
            // Each single quote is doubled, so that the value stays inside its quoted SQL literal.
            // For example, O'Neil becomes O''Neil.
            return strValue.Replace("'", "''");
        }

        /// <summary>
        /// 查询序列号
        /// </summary>
        /// <param name="strSn">序列号</param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo select_Sn(string strSn)
        {
            dsinfo.nException = -1;
            using (SqlConnection dbConn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand dbComm = dbConn.CreateCommand();

                // A serial number can appear on several entries. All of them are returned, highest
                // id first.
                dbComm.CommandText = @"select * from [sb_warehousing] where sn = @sn Order by id desc";
                dbComm.Parameters.AddWithValue("@sn", strSn);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();

                da.SelectCommand = dbComm;
                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception  Exq)
                {
                    //写入日志
                    exlog.insexception("sb_warehousingDAO.cs select_Sn", Exq.Message);

                    dsinfo.nException = 1;
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询Id
        /// </summary>
        /// <param name="strId">Id</param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo select_Id(string strId)
        {
            dsinfo.nException = -1;
            using (SqlConnection dbConn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand dbComm = dbConn.CreateCommand();

                // The id arrives as a string. SQL Server converts the parameter when comparing it
                // with the id column, and a non-numeric string makes Fill throw, which takes the
                // logged failure path.
                dbComm.CommandText = @"select * from [sb_warehousing] where id = @id ";
                dbComm.Parameters.AddWithValue("@id", strId);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();

                da.SelectCommand = dbComm;
                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception  Exq)
                {
                    //写入日志
                    exlog.insexception("sb_warehousingDAO.cs select_Id", Exq.Message);

                    dsinfo.nException = 1;
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 修改数据
        /// </summary>
        /// <param name="strId"></param>
        /// <param name="strAuditerNumber"></param>
        /// <param name="strAuditer"></param>
        /// <param name="strAudited"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo updateWarehousing(string strId, string strAuditerNumber,
            string strAuditer, string strAudited)
        {
            // Only nException is reset here. rowsnum is then set by ExecuteNonQuery and is 0 when
            // no entry has this id.
            trinfo.nException = -1;
            using (SqlConnection dbConn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand dbComm = dbConn.CreateCommand();

                dbComm.CommandType = CommandType.Text;
                // Only the three audit columns change. sb_storage is left untouched, unlike in the
                // two overloads below.
                dbComm.CommandText = @"UPDATE [sb_warehousing] SET auditernumber=@auditernumber,auditer=@auditer,audited=@audited WHERE id=@id";

                dbComm.Parameters.AddWithValue("@id", strId);
                dbComm.Parameters.AddWithValue("@auditernumber", strAuditerNumber);
                dbComm.Parameters.AddWithValue("@auditer", strAuditer);
                dbComm.Parameters.AddWithValue("@audited", strAudited);

                try
                {
                    if (dbConn.State == ConnectionState.Closed)
                    {
                        dbConn.Open();
                    }
                    trinfo.rowsnum = dbComm.ExecuteNonQuery();
                }
                catch (Exception  Exq)
                {
                    //写入日志
                    exlog.insexception("sb_warehousingDAO.cs updateWarehousing", Exq.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
                return trinfo;
            }
        }

        /// <summary>
        /// 修改数据使用事务
        /// </summary>
        /// <param name="strId"></param>
        /// <param name="strAuditerNumber"></param>
        /// <param name="strAuditer"></param>
        /// <param name="strAudited"></param>
        /// <param name="strDevicenumber"></param>
        /// <param name="nInitialinventory"></param>
        /// <param name="dUnitprice"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo updateWarehousing(string strId, string strAuditerNumber,
            string strAuditer, string strAudited, string strDevicenumber, int nInitialinventory, double dUnitprice)
        {
            // This variant records the audit result and overwrites the inventory count and unit
            // price of the matching sb_storage row. Both updates are applied together or not at
            // all.
            trinfo.nException = -1;
            using (SqlConnection dbConn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand dbComm = dbConn.CreateCommand();

                dbComm.CommandType = CommandType.Text;
                dbComm.CommandText = @"UPDATE [sb_warehousing] SET auditernumber=@auditernumber,auditer=@auditer,audited=@audited WHERE id=@id";

                dbComm.Parameters.AddWithValue("@id", strId);
                dbComm.Parameters.AddWithValue("@auditernumber", strAuditerNumber);
                dbComm.Parameters.AddWithValue("@auditer", strAuditer);
                dbComm.Parameters.AddWithValue("@audited", strAudited);

                SqlCommand dbComm2 = dbConn.CreateCommand();

                dbComm2.CommandType = CommandType.Text;
                // Every sb_storage row with this device number is updated, so ret2 counts all such
                // rows.
                dbComm2.CommandText = @"UPDATE [sb_storage] SET actualinventory=@actualinventory,unitprice=@unitprice WHERE  devicenumber=@devicenumber";


                //修改设备信息和入库表数量
                dbComm2.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                dbComm2.Parameters.AddWithValue("@actualinventory", nInitialinventory);
                dbComm2.Parameters.AddWithValue("@unitprice", dUnitprice);

                // Opening the connection and starting the transaction happen outside the try
                // block. An exception from either one reaches the caller without being logged and
                // without setting nException.
                if (dbConn.State == ConnectionState.Closed)
                {
                    dbConn.Open();
                }

                //启动事务
                SqlTransaction dbTran = dbConn.BeginTransaction();
                try
                {
                    // Both commands must be enlisted in the transaction. SqlCommand throws on a
                    // connection that has a pending local transaction if the command's Transaction
                    // is not set.
                    dbComm.Transaction = dbTran;
                    dbComm2.Transaction = dbTran;

                    int ret = dbComm.ExecuteNonQuery();
                    int ret2 = dbComm2.ExecuteNonQuery();
                    
                    //设备和入库表都受影响
                    if (ret > 0 && ret2 > 0)
                    {
                        // rowsnum 1 and a commit happen only when both statements touched at least
                        // one row. If the entry id exists but no sb_storage row has the device
                        // number, both changes are rolled back and rowsnum is 0.
                        trinfo.rowsnum = 1;
                        //提交
                        dbTran.Commit();
                    }
                    else
                    {
                        trinfo.rowsnum = 0;
                        //回滚
                        dbTran.Rollback();
                    }
                }
                catch (Exception  Exq)
                {
                    //回滚
                    dbTran.Rollback();

                    //写入日志
                    exlog.insexception("sb_warehousingDAO.cs updateWarehousing", Exq.Message);

                    // The rollback has already run when this line is reached, so neither table has
                    // changed. The failure is reported through nException = 1.
                    trinfo.nException = 1;
                    return trinfo;
                }
                return trinfo;
            }
        }


        /// <summary>
        /// This variant approves an entry and creates its sb_storage row from the supplied device
        /// details in one transaction. The inventory count becomes actualinventory. The connection
        /// is opened and the transaction started outside the try block, as in the overload above.
        /// </summary>
        public GARTATRO.Model.transitinfo updateWarehousing(string strId, string strAuditerNumber,
            string strAuditer, string strAudited, string strDevicenumber, string strDevicename,
            string strCategories, string strType, string strConfiguration, int nTestingdays,
            string strUnit, string strSn, string strLocation, int nInitialinventory, double dUnitprice,
            string strPicurl)
        {
            trinfo.nException = -1;
            using (SqlConnection dbConn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand dbComm = dbConn.CreateCommand();

                dbComm.CommandType = CommandType.Text;
                dbComm.CommandText = @"UPDATE [sb_warehousing] SET auditernumber=@auditernumber,auditer=@auditer,audited=@audited WHERE id=@id";

                dbComm.Parameters.AddWithValue("@id", strId);
                dbComm.Parameters.AddWithValue("@auditernumber", strAuditerNumber);
                dbComm.Parameters.AddWithValue("@auditer", strAuditer);
                dbComm.Parameters.AddWithValue("@audited", strAudited);

                SqlCommand dbComm2 = dbConn.CreateCommand();

                dbComm2.CommandType = CommandType.Text;
                // The storage row is inserted with the entry's details. Unlike the previous
                // overload, this variant creates a row instead of updating an existing one.
                dbComm2.CommandText = @"INSERT INTO sb_storage 
                    (devicenumber,devicename,categories,type,configuration,picurl,testingdays,unit,actualinventory,sn,unitprice,location)
                    VALUES (@devicenumber,@devicename,@categories,@type,@configuration,@picurl,@testingdays,@unit,@actualinventory,@sn,@unitprice,@location)";

                dbComm2.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                dbComm2.Parameters.AddWithValue("@devicename", strDevicename);
                dbComm2.Parameters.AddWithValue("@categories", strCategories);
                dbComm2.Parameters.AddWithValue("@type", strType);
                dbComm2.Parameters.AddWithValue("@configuration", strConfiguration);
                dbComm2.Parameters.AddWithValue("@picurl", strPicurl);
                dbComm2.Parameters.AddWithValue("@testingdays", nTestingdays);
                dbComm2.Parameters.AddWithValue("@unit", strUnit);
                dbComm2.Parameters.AddWithValue("@actualinventory", nInitialinventory);
                dbComm2.Parameters.AddWithValue("@sn", strSn);
                dbComm2.Parameters.AddWithValue("@unitprice", dUnitprice);
                dbComm2.Parameters.AddWithValue("@location", strLocation);

              

                if (dbConn.State == ConnectionState.Closed)
                {
                    dbConn.Open();
                }

                //启动事务
                SqlTransaction dbTran = dbConn.BeginTransaction();
                try
                {
                    dbComm.Transaction = dbTran;
                    dbComm2.Transaction = dbTran;

                    int ret = dbComm.ExecuteNonQuery();
                    int ret2 = dbComm2.ExecuteNonQuery();
                    
                    //设备和入库表都受影响
                    if (ret > 0 && ret2 > 0)
                    {
                        // rowsnum is set to 1 only when both statements affected rows. The commit
                        // below runs whenever neither statement threw, even if the audit update
                        // matched no id.
                        trinfo.rowsnum = 1;
                    }
                    //提交
                    dbTran.Commit();
                }
                catch (Exception  Exq)
                {
                    //回滚
                    dbTran.Rollback();

                    //写入日志
                    exlog.insexception("sb_warehousingDAO.cs updateWarehousing", Exq.Message);

                    trinfo.nException = 1;
                    return trinfo;
                }
                return trinfo;
            }
        }

        /// <summary>
        /// 删除入库设备信息
        /// </summary>
        /// <param name="strId">Id</param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo delWarehousing(string strId)
        {
            trinfo.nException = -1;
            using (SqlConnection dbConn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand dbComm = dbConn.CreateCommand();

                dbComm.CommandType = CommandType.Text;
                // Only entries not yet approved can be deleted. An approved entry, a missing id,
                // or an audited value of NULL (for which <> is not true in SQL) leaves rowsnum at
                // 0.
                dbComm.CommandText = @"DELETE [sb_warehousing] WHERE id=@id AND audited <>'通过'";

                dbComm.Parameters.AddWithValue("@id", strId);
               

                try
                {
                    if (dbConn.State == ConnectionState.Closed)
                    {
                        dbConn.Open();
                    }
                    // rowsnum is the number of rows deleted, 1 or 0 when ids are unique. The
                    // caller tells "not allowed or not found" apart from an error by nException,
                    // which stays -1.
                    trinfo.rowsnum = dbComm.ExecuteNonQuery();
                }
                catch (Exception  Exq)
                {
                    //写入日志
                    exlog.insexception("sb_warehousingDAO.cs delWarehousing", Exq.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
                return trinfo;
            }
        }
    }
}
