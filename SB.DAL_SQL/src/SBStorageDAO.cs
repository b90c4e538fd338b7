/*
 * Reads device stock rows from sb_storage for lookups and searches. Each method opens its own
 * connection from configstringDAO.DecryptLsString(). A method either fills a fresh DataSetInfo,
 * with Ds on success or StrException after logging through exlog, or returns one column value that
 * falls back to 0 or an empty string when no row matches or an error is logged. The searches
 * mostly combine an optional category equality, a positive-inventory filter and a keyword that
 * matches the name as a substring or the device number and serial number exactly. Some add
 * category and location names through LEFT JOINs on sb_categories.number and
 * sb_location.locationid.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.DAL_SQL;

namespace SB.DAL_SQL
{
    public class SBStorageDAO
    {

        #region 声明
        /// <summary>
        /// Result holder for the DataSet queries; each of them assigns a new instance before
        /// querying, so the returned object holds only that call's data or error.
        /// </summary>
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();
        #endregion

        #region  SelectDevicenumber 按编号查询
        /// <summary>
        /// Returns the sb_storage rows for one device number with categoriesname and locationname
        /// added. A missing category or location leaves that column NULL instead of dropping the
        /// row.
        /// </summary>
        public GARTATRO.Model.DataSetInfo SelectDevicenumber(string strDevicenumber)
        {
            dsinfo = new GARTATRO.Model.DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                using (SqlCommand cmd = conn.CreateCommand())
                {
                    // Ordered by id descending, so if several rows share the device number, the
                    // newest id comes first.
                    cmd.CommandText = "select sb_storage.*,sb_categories.categories AS categoriesname,sb_location.locationname from [sb_storage] LEFT JOIN sb_categories ON sb_storage.categories=sb_categories.number LEFT JOIN sb_location ON  sb_storage.location=sb_location.locationid where devicenumber = @devicenumber Order by id desc";
                    cmd.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                    SqlDataAdapter myData = new SqlDataAdapter();
                    System.Data.DataSet ds = new System.Data.DataSet();
                    myData.SelectCommand = cmd;
                    try
                    {
                        // Fill opens and closes the connection itself.
                        myData.Fill(ds);//使用Fill方法填充数据集
                        dsinfo.Ds = ds;
                    }
                    catch (Exception ex)
                    {
                        //将异常写入日志
                        exlog.InsException("SBStorageDAO.cs SelectDevicenumber", ex.Message);
                        dsinfo.StrException = "查询库存异常。";
                    }
                }

            }
            return dsinfo;
        }

        #endregion

        #region  Getactualinventory 获取库存
        /// <summary>
        /// Returns actualinventory of the first row with this device number as a decimal, and 0
        /// when no row matches.
        /// </summary>
        public decimal GetActualinventory(string Devicenumber)
        {
            decimal actualinventory = 0;
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                using (SqlCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = "select actualinventory from [sb_storage] where devicenumber = @devicenumber";
                    cmd.Parameters.AddWithValue("@devicenumber", Devicenumber);
                    try
                    {
                        if (conn.State == ConnectionState.Closed)
                        {
                            conn.Open();
                        }
                        // ExecuteScalar returns null when there is no row and DBNull for a NULL
                        // column. Convert.ToDecimal throws on DBNull, which the catch logs,
                        // leaving the result 0.
                        object obj = cmd.ExecuteScalar();
                        if (obj != null)
                        {
                            actualinventory = Convert.ToDecimal(obj);
                        }
                    }
                    catch (Exception ex)
                    {
                        //将异常写入日志
                        exlog.InsException("SBStorageDAO.cs Getactualinventory", ex.Message);

                    }
                }

            }
            return actualinventory;
        }
        #endregion


        #region  GetTestingdays 获取检测天数
        /// <summary>
        /// Returns testingdays for the device: 0 when no row matches or an error is logged.
        /// </summary>
        public int GetTestingdays(string Devicenumber)
        {
            int total = 0;
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                using (SqlCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = "select testingdays from [sb_storage] where devicenumber = @devicenumber";
                    cmd.Parameters.AddWithValue("@devicenumber", Devicenumber);
                    try
                    {
                        if (conn.State == ConnectionState.Closed)
                        {
                            conn.Open();
                        }
                        object obj = cmd.ExecuteScalar();
                        if (obj != null)
                        {
                            // Convert.ToInt16 limits the value to -32768..32767; for example,
                            // 40000 raises OverflowException, which is caught below, and the
                            // method returns 0.
                            total = Convert.ToInt16(obj);
                        }
                    }
                    catch (Exception ex)
                    {
                        //将异常写入日志
                        exlog.InsException("SBStorageDAO.cs GetTestingdays", ex.Message);

                    }
                }

            }
            return total;
        }
        #endregion

        #region  GetCategories 获取设备类别
        /// <summary>
        /// Returns the raw categories column of the device, the value joined to
        /// sb_categories.number elsewhere, not the display name.
        /// </summary>
        public string GetCategories(string Devicenumber)
        {
            string categories = string.Empty;
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                using (SqlCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = "select categories from [sb_storage] where devicenumber = @devicenumber";
                    cmd.Parameters.AddWithValue("@devicenumber", Devicenumber);
                    try
                    {
                        if (conn.State == ConnectionState.Closed)
                        {
                            conn.Open();
                        }
                        object obj = cmd.ExecuteScalar();
                        if (obj != null)
                        {
                            // DBNull.ToString() is the empty string, so a NULL column also yields
                            // string.Empty.
                            categories = obj.ToString();
                        }
                    }
                    catch (Exception ex)
                    {
                        //将异常写入日志
                        exlog.InsException("SBStorageDAO.cs GetCategories", ex.Message);

                    }
                }

            }
            return categories;
        }
        #endregion

        #region 查询大于0的库存(解码)
        /// <summary>
        /// 查询大于0的库存
        /// </summary>
        /// <returns>返回有数据的DataSetInfo</returns>
        public GARTATRO.Model.DataSetInfo SelectStorage(string strCategories, string strDevicename)
        {
            // Lists devices with stock above 0 in category strCategories whose name contains
            // strDevicename, and adds categoriesname.
            dsinfo = new GARTATRO.Model.DataSetInfo();
            using (System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(configstringDAO.DecryptLsString()))
            {
                //参数化查询
                using (System.Data.SqlClient.SqlCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = "select sb_storage.*,sb_categories.categories AS categoriesname from [sb_storage]  LEFT JOIN sb_categories ON sb_storage.categories=sb_categories.number where sb_storage.actualinventory>0 AND sb_storage.devicename LIKE @devicename  AND sb_storage.categories =@categories";
                    // Wrapping in % matches anywhere in devicename. An empty name matches every
                    // non-NULL name, and %, _ or [ in the input act as LIKE wildcards.
                    cmd.Parameters.AddWithValue("@devicename", "%" + strDevicename + "%");
                    cmd.Parameters.AddWithValue("@categories", strCategories);
                    System.Data.SqlClient.SqlDataAdapter myData = new System.Data.SqlClient.SqlDataAdapter();
                    System.Data.DataSet ds = new System.Data.DataSet();
                    myData.SelectCommand = cmd;
                    try
                    {
                        myData.Fill(ds);//使用Fill方法填充数据集
                        dsinfo.Ds = ds;
                    }
                    catch (Exception ex)
                    {
                        //将异常写入日志
                        exlog.InsException("SBStorageDAO.cs SelectStorage", ex.Message);
                        dsinfo.StrException = "按设备类别及名称查询大于0库存异常。";
                    }
                }

            }
            return dsinfo;
        }


        public GARTATRO.Model.DataSetInfo SelectStorage( string strDevicename)
        {
            // Same search without the category filter; errors are logged under the same tag and
            // message as the two-argument overload.
            dsinfo = new GARTATRO.Model.DataSetInfo();
            using (System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(configstringDAO.DecryptLsString()))
            {
                //参数化查询
                using (System.Data.SqlClient.SqlCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = "select sb_storage.*,sb_categories.categories AS categoriesname  from [sb_storage]  LEFT JOIN sb_categories ON sb_storage.categories=sb_categories.number where sb_storage.actualinventory>0 AND sb_storage.devicename LIKE @devicename";
                    cmd.Parameters.AddWithValue("@devicename", "%" + strDevicename + "%");
                    System.Data.SqlClient.SqlDataAdapter myData = new System.Data.SqlClient.SqlDataAdapter();
                    System.Data.DataSet ds = new System.Data.DataSet();
                    myData.SelectCommand = cmd;
                    try
                    {
                        myData.Fill(ds);//使用Fill方法填充数据集
                        dsinfo.Ds = ds;
                    }
                    catch (Exception ex)
                    {
                        //将异常写入日志
                        exlog.InsException("SBStorageDAO.cs SelectStorage", ex.Message);
                        dsinfo.StrException = "按设备类别及名称查询大于0库存异常。";
                    }
                }

            }
            return dsinfo;
        }
        #endregion

        #region 按类别及名称、编号、序列号等关键字查询大于0库存
        /// <summary>
        /// 按类别及名称、编号、序列号等关键字查询大于0库存
        /// </summary>
        /// <param name="strCategories">类别</param>
        /// <param name="strkey">关键字</param>
        /// <returns>返回有数据的DataSetInfo，异常时返回异常信息的DataSetInfo</returns>
        public GARTATRO.Model.DataSetInfo SelectStorageM( string strCategories, string strkey)
        {
            // Lists devices with stock above 0 in one category whose name contains strkey or whose
            // device number or serial equals it.
            dsinfo = new GARTATRO.Model.DataSetInfo();
            using (System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(configstringDAO.DecryptLsString()))
            {
                //参数化查询
                using (System.Data.SqlClient.SqlCommand cmd = conn.CreateCommand())
                {
                    // No joins here, so rows lack categoriesname. Example: key "A1" matches name
                    // "XA1Y", device number "A1" or serial "A1", but not device number "A12".
                    cmd.CommandText = "select * from [sb_storage] where actualinventory>0  AND categories =@categories AND ( devicename LIKE @key1 OR devicenumber=@key OR sn=@key)";
                    cmd.Parameters.AddWithValue("@categories", strCategories);
                    // The keyword is bound twice: @key for exact devicenumber and sn matches,
                    // @key1 wrapped in % for the devicename substring.
                    cmd.Parameters.AddWithValue("@key", strkey);
                    cmd.Parameters.AddWithValue("@key1", "%" + strkey + "%");
                    System.Data.SqlClient.SqlDataAdapter myData = new System.Data.SqlClient.SqlDataAdapter();
                    System.Data.DataSet ds = new System.Data.DataSet();
                    myData.SelectCommand = cmd;
                    try
                    {
                        myData.Fill(ds);//使用Fill方法填充数据集
                        dsinfo.Ds = ds;
                    }
                    catch (Exception ex)
                    {
                        //将异常写入日志
                        exlog.InsException("SBStorageDAO.cs SelectStorageM", ex.Message);
                        dsinfo.StrException = "按设备类别及名称、编号、序列号等关键字查询大于0库存异常。";
                    }
                }

            }
            return dsinfo;
        }


        public GARTATRO.Model.DataSetInfo SelectStorageMB( string strkey)
        {
            // Keyword search across all categories with stock above 0, matching the same three
            // columns as SelectStorageM.
            dsinfo = new GARTATRO.Model.DataSetInfo();
            using (System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(configstringDAO.DecryptLsString()))
            {
                //参数化查询
                using (System.Data.SqlClient.SqlCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = "select * from [sb_storage] where actualinventory>0 AND ( devicename LIKE @key1 OR devicenumber=@key OR sn=@key)";
                    cmd.Parameters.AddWithValue("@key", strkey);
                    cmd.Parameters.AddWithValue("@key1", "%" + strkey + "%");
                    System.Data.SqlClient.SqlDataAdapter myData = new System.Data.SqlClient.SqlDataAdapter();
                    System.Data.DataSet ds = new System.Data.DataSet();
                    myData.SelectCommand = cmd;
                    try
                    {
                        myData.Fill(ds);//使用Fill方法填充数据集
                        dsinfo.Ds = ds;
                    }
                    catch (Exception ex)
                    {
                        //将异常写入日志
                        exlog.InsException("SBStorageDAO.cs SelectStorageMB", ex.Message);
                        dsinfo.StrException = "按设备类别及名称、编号、序列号等关键字查询大于0库存异常。";
                    }
                }

            }
            return dsinfo;
        }


        public GARTATRO.Model.DataSetInfo SelectStorageM( string strCategories)
        {
            // Lists all devices with stock above 0 in one category, without a keyword.
            dsinfo = new GARTATRO.Model.DataSetInfo();
            using (System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(configstringDAO.DecryptLsString()))
            {
                //参数化查询
                using (System.Data.SqlClient.SqlCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = "select * from [sb_storage] where actualinventory>0 AND categories =@categories";
                    cmd.Parameters.AddWithValue("@categories", strCategories);
                    System.Data.SqlClient.SqlDataAdapter myData = new System.Data.SqlClient.SqlDataAdapter();
                    System.Data.DataSet ds = new System.Data.DataSet();
                    myData.SelectCommand = cmd;
                    try
                    {
                        myData.Fill(ds);//使用Fill方法填充数据集
                        dsinfo.Ds = ds;
                    }
                    catch (Exception ex)
                    {
                        //将异常写入日志
                        exlog.InsException("SBStorageDAO.cs SelectStorageM", ex.Message);
                        dsinfo.StrException = "按设备类别及名称查询大于0库存异常。";
                    }
                }

            }
            return dsinfo;
        }

        public GARTATRO.Model.DataSetInfo SelectStorageM()
        {
            // Lists every device with stock above 0, with no other filter.
            dsinfo = new GARTATRO.Model.DataSetInfo();
            using (System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(configstringDAO.DecryptLsString()))
            {
                //参数化查询
                using (System.Data.SqlClient.SqlCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = "select * from [sb_storage] where actualinventory>0 ";
                    System.Data.SqlClient.SqlDataAdapter myData = new System.Data.SqlClient.SqlDataAdapter();
                    System.Data.DataSet ds = new System.Data.DataSet();
                    myData.SelectCommand = cmd;
                    try
                    {
                        myData.Fill(ds);//使用Fill方法填充数据集
                        dsinfo.Ds = ds;
                    }
                    catch (Exception ex)
                    {
                        //将异常写入日志
                        exlog.InsException("SBStorageDAO.cs SelectStorageM", ex.Message);
                        dsinfo.StrException = "按设备类别及名称、编号、序列号等关键字查询大于0库存异常。";
                    }
                }

            }
            return dsinfo;
        }

        #endregion

        #region 按类别及名称、编号、序列号等关键字查询库存 -实验室库存管理
        public GARTATRO.Model.DataSetInfo SelectStorage(string Categories, string Device, string State,bool bl0)
        {
            // State must equal State exactly; Categories "所有" drops the category test; bl0 true
            // keeps rows with zero or negative stock.
            string strSqlCategories = "";
            // Ordinal compare, so only the exact text "所有" disables the filter.
            if (!string.Equals(Categories, "所有",System.StringComparison.Ordinal))
            {
                strSqlCategories = " AND sb_storage.categories =@categories ";
            }
            string strSqlbl0 = "";
            // bl0 false adds the actualinventory>0 test; true leaves stock unfiltered.
            if (bl0==false)
            {
                strSqlbl0 = " AND sb_storage.actualinventory>0 ";
            }
            dsinfo = new GARTATRO.Model.DataSetInfo();
            using (System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(configstringDAO.DecryptLsString()))
            {
                //参数化查询
                using (System.Data.SqlClient.SqlCommand cmd = conn.CreateCommand())
                {
                    // Optional fragments carry leading spaces so they fit between the state test
                    // and the keyword group. Example: Categories "所有", bl0 true, Device "X" gives
                    // state=@state AND (devicename LIKE '%X%' OR devicenumber='X' OR sn='X').
                    cmd.CommandText = "select sb_storage.*,sb_location.locationname,sb_categories.categories AS categoriesname from [sb_storage] LEFT JOIN sb_location ON sb_storage.location =sb_location.locationid  LEFT JOIN sb_categories ON sb_storage.categories=sb_categories.number where sb_storage.state=@state " + strSqlCategories + strSqlbl0 + " AND ( sb_storage.devicename LIKE @devicename OR sb_storage.devicenumber=@devicenumber OR sb_storage.sn=@devicenumber)";
                    cmd.Parameters.AddWithValue("@state", State);
                    // @categories is bound even when the category fragment is omitted; a parameter
                    // that the text does not use has no effect on the rows.
                    cmd.Parameters.AddWithValue("@categories", Categories);
                    cmd.Parameters.AddWithValue("@devicenumber", Device);
                    cmd.Parameters.AddWithValue("@devicename", "%" + Device + "%");
                    System.Data.SqlClient.SqlDataAdapter myData = new System.Data.SqlClient.SqlDataAdapter();
                    System.Data.DataSet ds = new System.Data.DataSet();
                    myData.SelectCommand = cmd;
                    try
                    {
                        myData.Fill(ds);//使用Fill方法填充数据集
                        dsinfo.Ds = ds;
                    }
                    catch (Exception ex)
                    {
                        //将异常写入日志
                        exlog.InsException("SBStorageDAO.cs SelectStorage", ex.Message);
                        dsinfo.StrException = "按设备类别及名称、编号、序列号等关键字查询大于0库存异常。";
                    }
                }

            }
            return dsinfo;
        }
        #endregion

        #region 查询检测设备 -基础材料外观检测
        /// <summary>
        /// 查询检测设备
        /// </summary>
        /// <param name="strCategories">设备类别，如为“所有”时表示不按设备类别筛选</param>
        /// <param name="strDevice">检测设备，编号，名称或序列号</param>
        /// <returns>返回有数据的DataSetInfo，异常时返回异常信息的DataSetInfo</returns>
        public GARTATRO.Model.DataSetInfo SelectStorageTesting(string strCategories, string strDevice)
        {
            // strw stays empty for "所有", so the category test is skipped.
            string strw = "";
            if (!string.Equals(strCategories, "所有",System.StringComparison.Ordinal))
            {
                strw = "AND sb_storage.categories=@categories ";
            }
            dsinfo = new GARTATRO.Model.DataSetInfo();
            using (System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(configstringDAO.DecryptLsString()))
            {
                //参数化查询
                using (System.Data.SqlClient.SqlCommand cmd = conn.CreateCommand())
                {
                    // Besides matching the keyword, a device needs testingdays above 0 and stock
                    // above 0. Results come in ascending id order with locationname joined in.
                    cmd.CommandText = "select sb_storage.*,sb_location.locationname from [sb_storage] LEFT JOIN sb_location ON sb_storage.location=sb_location.locationid where (sb_storage.devicenumber=@devicenumber OR sb_storage.devicename LIKE @devicename OR sb_storage.sn=@sn) AND sb_storage.testingdays >0 AND sb_storage.actualinventory>0 " + strw + " Order by sb_storage.id ";
                    cmd.Parameters.AddWithValue("@categories", strCategories);
                    cmd.Parameters.AddWithValue("@devicenumber", strDevice);
                    cmd.Parameters.AddWithValue("@devicename", "%" + strDevice + "%");
                    // @sn carries the same value as @devicenumber, so both exact matches use the
                    // raw strDevice.
                    cmd.Parameters.AddWithValue("@sn", strDevice);
                    System.Data.SqlClient.SqlDataAdapter myData = new System.Data.SqlClient.SqlDataAdapter();
                    System.Data.DataSet ds = new System.Data.DataSet();
                    myData.SelectCommand = cmd;
                    try
                    {
                        myData.Fill(ds);//使用Fill方法填充数据集
                        dsinfo.Ds = ds;
                    }
                    catch (Exception ex)
                    {
                        //将异常写入日志
                        exlog.InsException("SBStorageDAO.cs SelectStorageTesting", ex.Message);
                        dsinfo.StrException = "查询检测设备异常。";
                    }
                }

            }
            return dsinfo;
        }
        #endregion
    }
}
