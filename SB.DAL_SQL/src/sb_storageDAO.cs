/*
 * Provides read access to the sb_storage inventory table: lookups by device number, paged and
 * unpaged filtered listings, a per-category row count, and listings of stocked items with a
 * positive testing period. Callers first build a WHERE predicate with strConditions or
 * strConditions_testing, which pass each value through SqlLiteral. They then hand that string to
 * select_storage or select_storage_testing, which splice it into the SQL text. Results come back
 * in the trinfo or dsinfo field objects, which every call on the same instance reuses. Failures
 * are logged through ls_exception and signalled by nException = 1 rather than thrown.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Data;

using GARTATRO.Model;

namespace SB.DAL_SQL
{
	public class sb_storageDAO
	{
        /// <summary>
        /// Result holder for the count query; only select_devicenumber_rowsCount writes to it.
        /// </summary>
        private transitinfo trinfo = new transitinfo();
        /// <summary>
        /// Shared by every DataSet-returning method, so each call overwrites ds, and no method here
        /// clears nException once it is set to 1.
        /// </summary>
        private datasetinfo dsinfo = new datasetinfo();
        private GARTATRO.DAL_SQL.ls_exception exlog = new GARTATRO.DAL_SQL.ls_exception();
        private GARTATRO.DAL_SQL.ls_publicclass publicDAO = new GARTATRO.DAL_SQL.ls_publicclass();

        //根据设备编号查找
        public datasetinfo select_Devicenumber(string strDevicenumber)
        {
            using (SqlConnection conn1 = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand mycommand = conn1.CreateCommand();
                mycommand.CommandText = "select * from [sb_storage] where devicenumber = @devicenumber  Order by id desc";

                // The device number is sent as a parameter rather than spliced into the text, so
                // it needs no quote escaping; matches come newest id first.
                mycommand.Parameters.AddWithValue("@devicenumber", strDevicenumber); 

                SqlDataAdapter adp1 = new SqlDataAdapter();
                DataSet ds = new DataSet();

                adp1.SelectCommand = mycommand;
                try
                {
                    // Fill opens the connection if it is closed and closes it again, which is why
                    // this method never calls Open, unlike the count method.
                    adp1.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_storageDAO.cs select_Devicenumber", ex.Message);
                    dsinfo.nException = 1;
                    return dsinfo;
                }
            }

            return dsinfo;
        }


        //查询数据
        public datasetinfo select_storage(int nStar, int Record_Per_Page, string strConditions)
        {
            using (SqlConnection conn1 = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand mycommand = conn1.CreateCommand();
                // Pages by skipping rows: the inner TOP nStar query finds the ids of the first
                // nStar matches in id-descending order, and the outer TOP Record_Per_Page takes
                // the next rows once those are excluded. For example, nStar = 20 and
                // Record_Per_Page = 10 return the 21st through 30th newest matches, and nStar = 0
                // gives the first page. strConditions appears twice and must be a complete
                // predicate, such as the output of strConditions().
                mycommand.CommandText = "select TOP " + Record_Per_Page + " * from [sb_storage] WHERE " + strConditions + " AND ( id not in (select TOP " + nStar + " id from sb_storage where " + strConditions + " Order by id desc)) order by id desc";
                
                SqlDataAdapter adp1 = new SqlDataAdapter();
                DataSet ds = new DataSet();

                adp1.SelectCommand = mycommand;
                try
                {
                    adp1.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_storageDAO.cs select_storage 3", ex.Message);
                    dsinfo.nException = 1;
                    return dsinfo;
                }
            }

            return dsinfo;
        }

        /// <summary>
        /// Unpaged listing for the same kind of predicate, returning every matching row with only
        /// the display columns, each renamed to a Chinese caption through AS aliases.
        /// </summary>
        public datasetinfo select_storage(string strConditions)
        {
            using (SqlConnection conn1 = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand mycommand = conn1.CreateCommand();
                mycommand.CommandText = "select [id] as [序号],[categories] as [类别],[devicenumber] as [设备编号],[devicename] as [设备名称],[type] as [型号],[configuration] as [详细配置],[testingdays] as [强制检测周期],[sn] as [序列号],[unitprice] as [单价],[actualinventory] as [库存数量],[unit] as [单位],[location] as [存放地点] from [sb_storage] WHERE " + strConditions + " order by id desc";

                SqlDataAdapter adp1 = new SqlDataAdapter();
                DataSet ds = new DataSet();

                adp1.SelectCommand = mycommand;
                try
                {
                    adp1.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_storageDAO.cs select_storage 1", ex.Message);
                    dsinfo.nException = 1;
                    return dsinfo;
                }
            }

            return dsinfo;
        }

        // 查询条件
        /// <summary>
        /// 查询条件
        /// </summary>
        public string strConditions(
            string strCategories,
            string strDevicenumber,
            string strDevicename,
            string strSn,
            string strTyper,
            string strConfiguration,
            string strLocation,
            int nActualinventory_Star,
            int nActualinventory_End
            )
        {
            // The predicate always starts with the category test, so each optional filter can be
            // appended with a leading AND and the result is never empty. A null category becomes
            // categories='' because SqlLiteral returns null and string concatenation treats null
            // as empty.
            System.Text.StringBuilder strConditions = new System.Text.StringBuilder();

            strConditions.Append("categories='" + SqlLiteral(strCategories) + "' ");

            // An empty string skips a filter, but null does not: null != "" is true, so a null
            // argument adds an equality test against ''.
            if (strDevicenumber != "")
            {
                strConditions.Append("AND devicenumber='" + SqlLiteral(strDevicenumber) + "' ");
            }
            if (strDevicename != "")
            {
                // Device name and configuration match by substring through LIKE '%...%', while the
                // other text fields need exact equality.
                strConditions.Append("AND devicename LIKE '%" + SqlLiteral(strDevicename) + "%' ");
            }
            if (strSn != "")
            {
                strConditions.Append("AND sn='" + SqlLiteral(strSn) + "' ");
            }
            if (strTyper != "")
            {
                strConditions.Append("AND type='" + SqlLiteral(strTyper) + "' ");
            }
            if (strConfiguration != "")
            {
                strConditions.Append("AND configuration LIKE '%" + SqlLiteral(strConfiguration) + "%' ");
            }
            if (strLocation != "")
            {
                strConditions.Append("AND location='" + SqlLiteral(strLocation) + "' ");
            }
            // -1 means no bound on that side; for example, 5 and -1 add AND actualinventory>=5
            // with no upper limit. The bounds are appended as plain integers.
            if (nActualinventory_Star != -1)
            {
                strConditions.Append("AND actualinventory>=" + nActualinventory_Star + " ");
            }
            if (nActualinventory_End != -1)
            {
                strConditions.Append("AND actualinventory<=" + nActualinventory_End + " ");
            }

            return strConditions.ToString();
        }


        // 统计业务数
        public transitinfo select_devicenumber_rowsCount(string strCategories)
        {
            // The connection is opened explicitly because ExecuteScalar, unlike an adapter's Fill,
            // needs an open connection. The outer finally disposes it on every path, including the
            // early return from the catch.
            SqlConnection conn1 = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);

            try
            {
                SqlCommand mycommand = conn1.CreateCommand();

                mycommand.CommandText = "select count(*) from [sb_storage] where categories = @strCategories ";
                mycommand.Parameters.AddWithValue("@strCategories", strCategories); 
                
                try
                {
                    if (conn1.State == ConnectionState.Closed)
                    {
                        conn1.Open();
                    }

                    // count(*) returns one row even when nothing matches, so a successful call
                    // yields a value, which is turned into text and parsed back to an int.
                    trinfo.rowscount = Convert.ToInt32(mycommand.ExecuteScalar().ToString());

                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_storageDAO.cs select_devicenumber_rowsCount", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
            }
            finally
            {
                if (conn1 != null) conn1.Dispose();
            }

            return trinfo;
        }

        //强制检测--查询数据
        public datasetinfo select_Devicenumber_testing()
        {
            using (SqlConnection conn1 = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand mycommand = conn1.CreateCommand();
                // Lists stocked items in every category that have a positive testingdays period,
                // in ascending id order.
                mycommand.CommandText = "select * from [sb_storage] where testingdays >0 AND actualinventory>0  Order by id ";

                SqlDataAdapter adp1 = new SqlDataAdapter();
                DataSet ds = new DataSet();

                adp1.SelectCommand = mycommand;
                try
                {
                    adp1.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_storageDAO.cs select_Devicenumber_testing", ex.Message);
                    dsinfo.nException = 1;
                    return dsinfo;
                }
            }

            return dsinfo;
        }


        // 查询条件
        public string strConditions_testing(
            string strCategories,
            string strDevicenumber,
            string strDevicename,
            string strSn
            )
        {
            System.Text.StringBuilder strConditions = new System.Text.StringBuilder();

            // The literal 所有 turns off the category filter: 9=9 is always true and only gives the
            // following AND clauses something to attach to.
            if (strCategories == "所有")
            {
                strConditions.Append("9=9 ");
            }
            else
            {
                strConditions.Append("categories='" + SqlLiteral(strCategories) + "' ");
            }

            if (strDevicenumber != "")
            {
                strConditions.Append("AND devicenumber='" + SqlLiteral(strDevicenumber) + "' ");
            }
            if (strDevicename != "")
            {
                strConditions.Append("AND devicename LIKE '%" + SqlLiteral(strDevicename) + "%' ");
            }
            if (strSn != "")
            {
                strConditions.Append("AND sn='" + SqlLiteral(strSn) + "' ");
            }


            return strConditions.ToString();
        }


        //强制检测--查询数据
        public datasetinfo select_storage_testing(string strConditions)
        {
            using (SqlConnection conn1 = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand mycommand = conn1.CreateCommand();
                // Applies the same fixed testing filters as select_Devicenumber_testing, narrowed
                // by the caller's predicate, such as the output of strConditions_testing.
                mycommand.CommandText = "select * from [sb_storage] where " + strConditions + " AND testingdays >0 AND actualinventory>0  Order by id ";

                SqlDataAdapter adp1 = new SqlDataAdapter();
                DataSet ds = new DataSet();

                adp1.SelectCommand = mycommand;
                try
                {
                    adp1.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_storageDAO.cs select_storage_testing", ex.Message);
                    dsinfo.nException = 1;
                    return dsinfo;
                }
            }

            return dsinfo;
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a '...' SQL literal; for example,
        /// a'b becomes a''b. Null passes through unchanged.
        /// </summary>
        private static string SqlLiteral(string strValue)
        {
            return strValue == null ? null : strValue.Replace("'", "''");
        }

    }
}
