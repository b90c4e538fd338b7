/*
 * Reads and writes rows of the sb_inventory table, which tracks per-device stock-take records,
 * over a fresh SqlConnection per call. Query methods fill a DataSet into a DataSetInfo, and write
 * methods put an affected-row count into a TransitInfo. Any exception is logged through exlog and
 * turned into a fixed message in StrException instead of being thrown. Records are written by
 * InsInventory in state '未开始', moved to '盘点中' by the count-recording UpInventory, and set to a
 * caller-chosen state by the other overloads. Rows in state '完成' are left out of the open-record
 * queries.
 */
namespace SB.DAL_SQL
{
using System;
using System.Data;
using System.Data.SqlClient;

using GARTATRO.Model;

public class SBInventoryDAO
    {
        /// <summary>
        /// Used only by RowsDeviceNumber, as the second argument when converting the scalar count.
        /// </summary>
        private readonly Mg mg = new Mg();

        /// <summary>
        /// Each write method replaces this with a fresh object before use and returns it, so after
        /// a call it holds that call's result.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo(); //设置使用TransitInfo

        /// <summary>
        /// Each query method replaces this with a fresh object and returns it, so no result data
        /// carries over from an earlier call.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo(); //设置使用DataSetInfo  

        /// <summary>
        /// Every catch block passes this the method's location string and the exception message,
        /// then sets a fixed error text for the caller.
        /// </summary>
        readonly GARTATRO.DAL_SQL.LSExceptionDAO exlog = new GARTATRO.DAL_SQL.LSExceptionDAO();
        readonly GARTATRO.DAL_SQL.LSConfigStringDAO configstringDAO = new GARTATRO.DAL_SQL.LSConfigStringDAO();

        // 查询盘点
        public DataSetInfo SelectInventory(string strCategories)
        {
            // Copies the raw value before strCategories is reused to hold an SQL fragment; a null
            // argument becomes "" for the parameter.
            string strCategoriesValue = strCategories ?? "";

            // Only the exact literal "所有" drops the category filter; any other value, including
            // null, adds the clause, and null then matches categories equal to "".
            if (string.Equals(strCategories, "所有", StringComparison.Ordinal))
            {
                strCategories = "";
            }
            else
            {
                strCategories = "AND sb_inventory.categories=@categories";
            }

            dsinfo = new DataSetInfo();         //设置使用DataSetInfo

            // The connection string comes from DecryptLsString() on every call, and the using
            // block disposes the connection even when Fill throws.
            using (SqlConnection connect = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand mycom = connect.CreateCommand();//（1）构建SQL字符串

                // The LEFT JOIN keeps inventory rows whose category code has no match in
                // sb_categories, giving a null category name instead of dropping them. Style 23
                // formats inventorydate as yyyy-mm-dd and style 20 formats checktime as yyyy-mm-dd
                // hh:mi:ss.
                mycom.CommandText = @"select sb_inventory.[id]
                  ,CONVERT(varchar(100),sb_inventory.[inventorydate],23) AS inventorydate
                  ,sb_inventory.[devicenumber]
                  ,sb_inventory.[devicename]
                  ,sb_categories.[categories]
                  ,sb_inventory.[type]
                  ,sb_inventory.[configuration]
                  ,sb_inventory.[unit]
                  ,sb_inventory.[actualinventory]
                  ,sb_inventory.[sn]
                  ,sb_inventory.[location]
                  ,sb_inventory.[state]
                  ,sb_inventory.[checknumber]
                  ,sb_inventory.[checker]
	              ,CONVERT(varchar(100),sb_inventory.[checktime],20) AS checktime
                  ,sb_inventory.[inventorystate]
                  ,sb_inventory.[remarks]  from [sb_inventory]  LEFT JOIN sb_categories ON sb_inventory.categories=sb_categories.number where sb_inventory.inventorystate!='完成' " + strCategories;

                // The parameter is added even when the clause was dropped; it is then declared but
                // not referenced by the query.
                mycom.Parameters.AddWithValue("@categories", strCategoriesValue);

                SqlDataAdapter adapter = new SqlDataAdapter();
                DataSet ds = new DataSet();
                adapter.SelectCommand = mycom;
                try
                {
                    // Fill opens a closed connection itself and closes it again, which is why the
                    // query methods never call Open.
                    adapter.Fill(ds);//（4）结果返回数组集
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    // On failure dsinfo.Ds stays unset, so callers must check StrException before
                    // reading Ds.
                    exlog.InsException("SBInventoryDAO.cs SelectInventory", ex.Message);
                    dsinfo.StrException = "查询盘点异常。";
                }

            }//通过using 自动关闭连接
            return dsinfo;
        }

        // 查询设备是否正在盘点
        public int RowsDeviceNumber(string DeviceNumber)
        {
            int nCount = 0;
            using (SqlConnection connect = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand mycom = connect.CreateCommand();//（1）构建SQL字符串

                // Counts only rows whose state is not '完成', so a nonzero result means the device
                // already has an open inventory record.
                mycom.CommandText = "select Count(*)" + " from [sb_inventory] where inventorystate!='完成' AND  devicenumber=@devicenumber";
                mycom.Parameters.AddWithValue("@devicenumber", DeviceNumber);

                // 使用try 捕获异常
                try
                {
                    // A new connection is always closed at this point, so this check always opens
                    // it here.
                    if (connect.State == ConnectionState.Closed)
                    {
                        connect.Open();//（2）连接数据库
                    }

                    Object obj = mycom.ExecuteScalar();   // 返回第一行第一列
                    // COUNT(*) always returns exactly one row, so obj is normally non-null; the
                    // null check leaves nCount at 0 otherwise.
                    if (obj != null) nCount = System.Convert.ToInt16(obj, mg.Cu());
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBInventoryDAO.cs RowsDeviceNumber", ex.Message);
                    // A database error also yields 0, so callers see the same value as for a
                    // device with no open records.
                    nCount = 0;
                }
            }               //通过using 自动关闭连接
            return nCount;
        }

        //查询盘点
        public DataSetInfo SelectInventory(string strCategories, string strInventorystate, string strDevicenumber, DateTime dtStar, DateTime dtEnd)
        {
            // Keeps the raw values for the parameters before the three variables are overwritten
            // with SQL fragments.
            string strCategoriesValue = strCategories ?? "";
            string strInventorystateValue = strInventorystate ?? "";
            string strDevicenumberValue = strDevicenumber ?? "";

            if (strCategories == "所有")
            {
                strCategories = "";
            }
            else
            {
                strCategories = " AND sb_inventory.categories=@categories";
            }

            // The state filter follows the same rule as the category filter: only "所有" removes it.
            if (strInventorystate == "所有")
            {
                strInventorystate = "";
            }
            else
            {
                strInventorystate = " AND sb_inventory.inventorystate=@inventorystate";
            }

            // A null, empty or whitespace device number is left unchanged, so the concatenation
            // adds nothing or only spaces, and no device filter applies.
            if (!string.IsNullOrWhiteSpace(strDevicenumber))
            {
                strDevicenumber = " AND sb_inventory.devicenumber=@devicenumber";
            }

            dsinfo = new DataSetInfo();         //设置使用DataSetInfo

            using (SqlConnection connect = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand mycom = connect.CreateCommand();//（1）构建SQL字符串

                // Both date bounds are inclusive, and the optional fragments are appended in the
                // order state, device, category, each starting with AND. Because InsInventory
                // stores only the date part, a dtEnd at midnight still includes records inserted
                // by it on that day.
                mycom.CommandText = @"select sb_inventory.[id]
                  ,CONVERT(varchar(100),sb_inventory.[inventorydate],23) AS inventorydate
                  ,sb_inventory.[devicenumber]
                  ,sb_inventory.[devicename]
                  ,sb_categories.[categories]
                  ,sb_inventory.[type]
                  ,sb_inventory.[configuration]
                  ,sb_inventory.[unit]
                  ,sb_inventory.[actualinventory]
                  ,sb_inventory.[sn]
                  ,sb_inventory.[location]
                  ,sb_inventory.[state]
                  ,sb_inventory.[checknumber]
                  ,sb_inventory.[checker]
	              ,CONVERT(varchar(100),sb_inventory.[checktime],20) AS checktime
                  ,sb_inventory.[inventorystate]
                  ,sb_inventory.[remarks] from [sb_inventory] LEFT JOIN sb_categories ON sb_inventory.categories=sb_categories.number where sb_inventory.inventorydate>=@dtStar AND sb_inventory.inventorydate<=@dtEnd " + strInventorystate + strDevicenumber + strCategories;


                // All five parameters are always added; those whose clause was not appended are
                // simply unused by the query.
                mycom.Parameters.AddWithValue("@dtStar", dtStar);
                mycom.Parameters.AddWithValue("@dtEnd", dtEnd);
                mycom.Parameters.AddWithValue("@categories", strCategoriesValue);
                mycom.Parameters.AddWithValue("@inventorystate", strInventorystateValue);
                mycom.Parameters.AddWithValue("@devicenumber", strDevicenumberValue);




                SqlDataAdapter adapter = new SqlDataAdapter();
                DataSet ds = new DataSet();
                adapter.SelectCommand = mycom;
                try
                {
                    adapter.Fill(ds);//（4）结果返回数组集
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBInventoryDAO.cs SelectInventory", ex.Message);
                    dsinfo.StrException = "查询盘点异常。";
                }

            }//通过using 自动关闭连接
            return dsinfo;
        }

        // 查询盘点
        public DataSetInfo SelectInventoryId(string strId)
        {
            dsinfo = new DataSetInfo();         //设置使用DataSetInfo

            using (SqlConnection connect = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand mycom = connect.CreateCommand();//（1）构建SQL字符串

                // Returns every raw column, so categories here is the stored code rather than the
                // joined name returned by SelectInventory, and dates are not reformatted.
                mycom.CommandText = @"select *  from [sb_inventory] where id=@id";


                mycom.Parameters.AddWithValue("@id", strId);

                SqlDataAdapter adapter = new SqlDataAdapter();
                DataSet ds = new DataSet();
                adapter.SelectCommand = mycom;
                try
                {
                    adapter.Fill(ds);//（4）结果返回数组集
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBInventoryDAO.cs SelectInventoryId", ex.Message);
                    dsinfo.StrException = "查询盘点异常。";
                }

            }//通过using 自动关闭连接
            return dsinfo;
        }

        // 查询盘点
        public DataSetInfo SelectInventoryDevice(string strDevicenumber)
        {
            dsinfo = new DataSetInfo();         //设置使用DataSetInfo

            using (SqlConnection connect = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand mycom = connect.CreateCommand();//（1）构建SQL字符串

                // Uses the same open-record condition as RowsDeviceNumber, but returns the rows
                // themselves instead of their count.
                mycom.CommandText = @"select *  from [sb_inventory] where inventorystate!='完成' AND  devicenumber=@devicenumber";


                mycom.Parameters.AddWithValue("@devicenumber", strDevicenumber);

                SqlDataAdapter adapter = new SqlDataAdapter();
                DataSet ds = new DataSet();
                adapter.SelectCommand = mycom;
                try
                {
                    adapter.Fill(ds);//（4）结果返回数组集
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBInventoryDAO.cs SelectInventoryDevice", ex.Message);
                    dsinfo.StrException = "查询盘点异常。";
                }

            }//通过using 自动关闭连接
            return dsinfo;
        }

        // 插入代盘点库存
        public TransitInfo InsInventory(string strDevicenumber, string strDevicename, string strCategories, string strType, string strConfiguration, string strUnit, string strActualinventory, string strSn, string strLocation, string strState)
        {
            trinfo = new TransitInfo();

            using (SqlConnection connect = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand mycom = connect.CreateCommand();

                mycom.CommandType = CommandType.Text;
                // Only the listed columns are set, so checknumber, checker, checktime and remarks
                // are left to their column defaults until an UpInventory call fills them.
                mycom.CommandText = "INSERT INTO sb_inventory (inventorydate,devicenumber,devicename,categories,type,configuration,unit,actualinventory,sn,location,state,inventorystate) VALUES (@inventorydate,@devicenumber,@devicename,@categories,@type,@configuration,@unit,@actualinventory,@sn,@location,@state,@inventorystate)";

                // DateTime.Now.Date drops the time of day, so every record inserted on one day
                // shares the same midnight inventorydate.
                mycom.Parameters.AddWithValue("@inventorydate", DateTime.Now.Date);
                mycom.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                mycom.Parameters.AddWithValue("@devicename", strDevicename);
                mycom.Parameters.AddWithValue("@categories", strCategories);
                mycom.Parameters.AddWithValue("@type", strType);
                mycom.Parameters.AddWithValue("@configuration", strConfiguration);
                mycom.Parameters.AddWithValue("@unit", strUnit);
                mycom.Parameters.AddWithValue("@actualinventory", strActualinventory);
                mycom.Parameters.AddWithValue("@sn", strSn);
                mycom.Parameters.AddWithValue("@location", strLocation);
                mycom.Parameters.AddWithValue("@state", strState);
                // New records always start in state '未开始', and the status-only UpInventory
                // overloads can later change that state.
                mycom.Parameters.AddWithValue("@inventorystate", "未开始");


                try
                {
                    if (connect.State == ConnectionState.Closed)
                    {
                        connect.Open();
                    }

                    // A successful single-row insert sets SuccessRows to 1; when the insert
                    // throws, this assignment is skipped.
                    trinfo.SuccessRows = mycom.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBInventoryDAO.cs InsInventory", ex.Message);
                    trinfo.StrException = "插入库存异常。";
                }
            }               //通过using 自动关闭连接
            return trinfo;
        }

        /// <summary>
        /// Records the counted quantity and the person counting, stamps checktime with the current
        /// local time, and moves the record into state '盘点中'.
        /// </summary>
        public TransitInfo UpInventory(string strId, decimal nNumber, string strManager)
        {
            trinfo = new TransitInfo();
            using (SqlConnection connect = new SqlConnection(configstringDAO.DecryptLsString()))
            {

                SqlCommand mycom = connect.CreateCommand();

                mycom.CommandType = CommandType.Text;
                mycom.CommandText = "UPDATE sb_inventory SET checknumber =@checknumber,checker=@checker, checktime=@checktime,inventorystate=@inventorystate WHERE id=@id";


                mycom.Parameters.AddWithValue("@id", strId);
                // nNumber is a decimal and goes into checknumber, which is separate from the
                // actualinventory value set at insert time.
                mycom.Parameters.AddWithValue("@checknumber", nNumber);
                mycom.Parameters.AddWithValue("@checktime", DateTime.Now);
                mycom.Parameters.AddWithValue("@checker", strManager);
                mycom.Parameters.AddWithValue("@inventorystate", "盘点中");

                try
                {
                    if (connect.State == ConnectionState.Closed)
                    {
                        connect.Open(); //（2）连接数据库
                    }

                    // Any positive affected count is reported as 1, so a match on several rows
                    // still reads as one success, and no match leaves SuccessRows unset.
                    if (mycom.ExecuteNonQuery() > 0) trinfo.SuccessRows = 1;

                }
                catch (Exception ex)
                {
                    exlog.InsException("SBInventoryDAO.cs UpInventory", ex.Message);
                    trinfo.StrException = "更新盘点异常。";
                }
            }               //通过using 自动关闭连接
            return trinfo;
        }


        // 更新盘点
        public TransitInfo UpInventory(string Id, string InventoryState)
        {
            trinfo = new TransitInfo();
            using (SqlConnection connect = new SqlConnection(configstringDAO.DecryptLsString()))
            {

                SqlCommand mycom = connect.CreateCommand();

                mycom.CommandType = CommandType.Text;
                // Changes only the state column; the check fields and remarks are left as they
                // were.
                mycom.CommandText = "UPDATE sb_inventory SET inventorystate =@inventorystate WHERE id=@id";


                mycom.Parameters.AddWithValue("@id", Id);
                mycom.Parameters.AddWithValue("@inventorystate", InventoryState);

                try
                {
                    if (connect.State == ConnectionState.Closed)
                    {
                        connect.Open(); //（2）连接数据库
                    }

                    // Unlike the other two overloads, this one passes the raw affected-row count
                    // through, so no matching id gives 0.
                    trinfo.SuccessRows = mycom.ExecuteNonQuery();

                }
                catch (Exception ex)
                {
                    exlog.InsException("SBInventoryDAO.cs UpInventory", ex.Message);
                    trinfo.StrException = "更新盘点异常。";
                }
            }               //通过using 自动关闭连接
            return trinfo;
        }

        // 更新盘点
        public TransitInfo UpInventory(string strId, string strInventorystate, string strRemarks, string strManager)
        {
            trinfo = new TransitInfo();
            using (SqlConnection connect = new SqlConnection(configstringDAO.DecryptLsString()))
            {

                SqlCommand mycom = connect.CreateCommand();

                mycom.CommandType = CommandType.Text;
                // Overwrites checker along with state and remarks but leaves checktime and
                // checknumber untouched, so the stored check time can come from an earlier count
                // by someone else.
                mycom.CommandText = "UPDATE sb_inventory SET inventorystate =@inventorystate,remarks=@remarks,checker=@checker WHERE id=@id";


                mycom.Parameters.AddWithValue("@id", strId);
                mycom.Parameters.AddWithValue("@inventorystate", strInventorystate);
                mycom.Parameters.AddWithValue("@remarks", strRemarks);
                mycom.Parameters.AddWithValue("@checker", strManager);

                try
                {
                    if (connect.State == ConnectionState.Closed)
                    {
                        connect.Open(); //（2）连接数据库
                    }

                    // Reports 1 on any positive count, matching the count-recording overload, so
                    // callers can treat both results the same way.
                    if (mycom.ExecuteNonQuery() > 0) trinfo.SuccessRows = 1;

                }
                catch (Exception ex)
                {
                    exlog.InsException("SBInventoryDAO.cs UpInventory", ex.Message);
                    trinfo.StrException = "更新盘点异常。";
                }
            }               //通过using 自动关闭连接
            return trinfo;
        }

    }

}
