/*
 * Adds, lists, searches, approves, edits and deletes equipment intake records in the
 * sb_warehousing table of a SQL Server database, and on approval can also write the matching stock
 * row in sb_storage. Each public method builds its own connection from the decrypted connection
 * string, fills one parameterised command (or two sharing a transaction), and wraps the outcome in
 * a TransitInfo or DataSetInfo, or returns a plain string. Read methods fill a DataSet through
 * SqlDataAdapter, while write methods report affected row counts. Statement errors are caught,
 * logged through exlog and turned into a fixed message or an empty string, except that the two
 * transactional approval overloads open their connection outside the try. Most reads join
 * sb_categories and sb_location to add display names and format dates as text with CONVERT.
 */
using System;
using System.Data.SqlClient;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace SB.DAL_SQL
{
    /// <summary>
    /// The class keeps no open connection between calls. Its state is the two result fields, which
    /// every method that returns them resets, and three helper objects created once with the
    /// instance and reused by every call.
    /// </summary>
    public class SBWarehousingDAO
    {
        /// <summary>
        /// Each call below replaces trinfo or dsinfo with a new object and returns it, so the
        /// result a caller holds is this shared field. A second call on the same instance swaps the
        /// field for a new object.
        /// </summary>
        private readonly Mg mg = new();
        /// <summary>
        /// Every insert, update and delete method assigns a fresh TransitInfo here before building
        /// its command. Because of that, SuccessRows, RowsCount and StrException of one call never
        /// carry over into the result of the next call.
        /// </summary>
        private TransitInfo trinfo = new();
        /// <summary>
        /// Every method that returns DataSetInfo resets this field first. On success Ds holds the
        /// filled DataSet, and on failure only StrException is set. The two methods that return
        /// plain strings leave the field untouched.
        /// </summary>
        private DataSetInfo dsinfo = new();
        /// <summary>
        /// Each catch block passes this logger a tag naming the file and method, together with
        /// ex.Message only. The stack trace and the parameter values are not passed, so the tag is
        /// what tells the log reader which query failed.
        /// </summary>
        private readonly LSExceptionDAO exlog = new();
        /// <summary>
        /// Every method asks this object for the decrypted connection string each time it creates a
        /// connection, and this class caches nothing, so a changed connection string takes effect
        /// on the next call.
        /// </summary>
        private readonly LSConfigStringDAO configstringDAO = new();

        //添加入库
        public TransitInfo InsWarehousing(string strDevicenumber, string strCategories, string strDevicename, string strType, string strConfiguration, int nTestingDays, string Testingtime, int nInitialinventory, string strUnit, string strSn, decimal dUnitprice, string strSupplier, string strTransactor, string strProducers, string strInvoice, string strAcountingdocumentsid, string Warrantydate, string strManager, string strLocation, string strPicurl, string strState)
        {
            // The result is reset before any work, so a failed insert returns StrException with
            // SuccessRows untouched by this call rather than a count left from an earlier call.
            trinfo = new TransitInfo();

            using SqlConnection conn = new(configstringDAO.DecryptLsString()); ;
            // The command is created from the connection declared with using, so it is only usable
            // until the method returns and the connection is disposed.
            SqlCommand sqlComm = conn.CreateCommand();
            sqlComm.CommandType = System.Data.CommandType.Text;
            // The column list and the VALUES list must stay in the same order and count, 23
            // entries each. The auditor columns auditernumber and auditer are not listed, so a new
            // record gets whatever the table default gives them until an approval overload writes
            // them.
            sqlComm.CommandText = "INSERT INTO sb_warehousing " +
                " (devicenumber,categories,devicename,type,configuration,testingdays,testingtime,initialinventory,unit,sn,unitprice,supplier,transactor,producers,invoice,accountingdocumentsid,warrantydate,manager,intostoragetime,location,audited,picurl,state) " +
                " VALUES (@devicenumber,@categories,@devicename,@type,@configuration,@testingdays,@testingtime,@initialinventory,@unit,@sn,@unitprice,@supplier,@transactor,@producers,@invoice,@accountingdocumentsid,@warrantydate,@manager,@intostoragetime,@location,@audited,@picurl,@state)";

            // AddWithValue infers the SQL type from the .NET type of each argument, so the string
            // arguments go as nvarchar, the ints as int and the decimal as decimal.
            sqlComm.Parameters.AddWithValue("@devicenumber", strDevicenumber);
            // The category is stored as the code that the read queries join to
            // sb_categories.number, not as the display name, so callers must pass the code here.
            sqlComm.Parameters.AddWithValue("@categories", strCategories);
            sqlComm.Parameters.AddWithValue("@devicename", strDevicename);

            sqlComm.Parameters.AddWithValue("@type", strType);
            sqlComm.Parameters.AddWithValue("@configuration", strConfiguration);
            // On insert the test time is stored whatever this count is. The edit overload of
            // UpdateWarehousing behaves differently and clears the test time unless the days are
            // positive and the quantity is exactly one.
            sqlComm.Parameters.AddWithValue("@testingdays", nTestingDays);

            // A null, empty or blank test time is stored as SQL NULL rather than as an empty
            // string the date column could not take.
            if(string.IsNullOrWhiteSpace(Testingtime))
            {
                sqlComm.Parameters.AddWithValue("@testingtime", System.DBNull.Value);
            }
            else
            {
                // A non-blank value is passed as text unchanged. If the server cannot read it as a
                // date, ExecuteNonQuery throws, and the insert ends with StrException instead of a
                // stored row.
                sqlComm.Parameters.AddWithValue("@testingtime",Testingtime);
            }

            // This is the received quantity on the intake record. The approval overloads do not
            // read this column; they take their own quantity argument and write that to
            // sb_storage.actualinventory.
            sqlComm.Parameters.AddWithValue("@initialinventory", nInitialinventory);
            sqlComm.Parameters.AddWithValue("@unit", strUnit);
            sqlComm.Parameters.AddWithValue("@sn", strSn);
            // The price is a decimal, so it is sent as a decimal parameter and keeps its exact
            // digits rather than passing through floating point.
            sqlComm.Parameters.AddWithValue("@unitprice", dUnitprice);
            sqlComm.Parameters.AddWithValue("@supplier", strSupplier);
            sqlComm.Parameters.AddWithValue("@transactor", strTransactor);
            sqlComm.Parameters.AddWithValue("@producers", strProducers);
            sqlComm.Parameters.AddWithValue("@invoice", strInvoice);
            sqlComm.Parameters.AddWithValue("@accountingdocumentsid", strAcountingdocumentsid);

            // A blank warranty date becomes NULL for the same reason. A non-blank value is sent as
            // text, so SQL Server must be able to parse it as a date.
            if(string.IsNullOrWhiteSpace(Warrantydate))
            {
                sqlComm.Parameters.AddWithValue("@warrantydate", System.DBNull.Value);
            }
            else
            {
                sqlComm.Parameters.AddWithValue("@warrantydate", Warrantydate);
            }

            // Manager is stored as free text. The manager report later finds it with a substring
            // LIKE match, so any part of this text can be used to search for it.
            sqlComm.Parameters.AddWithValue("@manager", strManager);
            // The intake time is the server process's local time at insert. The date-range reports
            // filter on this column.
            sqlComm.Parameters.AddWithValue("@intostoragetime", System.DateTime.Now);
            // Location holds the code that several read queries join to sb_location.locationid in
            // order to show locationname.
            sqlComm.Parameters.AddWithValue("@location", strLocation);
            // New records always enter unapproved. Approval happens only through the
            // UpdateWarehousing overloads that set audited.
            sqlComm.Parameters.AddWithValue("@audited", "未审核");
            sqlComm.Parameters.AddWithValue("@picurl", strPicurl);
            sqlComm.Parameters.AddWithValue("@state", strState);
            // Only opening and executing are inside the try. Building the connection string and
            // the parameters happens above it, so an exception there reaches the caller instead of
            // StrException.
            try
            {
                // A connection created a few lines earlier is always in the Closed state, so this
                // test only guards against opening it twice. The same pattern recurs in every
                // method that calls Open itself.
                if (conn.State == System.Data.ConnectionState.Closed)
                {
                    conn.Open();
                }
                // For a single-row INSERT the count is 1 on success. A database error skips this
                // assignment and goes to the catch.
                trinfo.SuccessRows = sqlComm.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                // The caller only ever sees the fixed message below, never the SQL error text,
                // which goes to the log together with this tag.
                exlog.InsException("SBWarehousingDAO.cs InsWarehousing", ex.Message);
                trinfo.StrException = "添加入库记录异常。";//异常
            }
            // The result is returned whether or not the insert worked, so callers must test
            // StrException or SuccessRows; on failure SuccessRows is not set by this call.
            return trinfo;
        }


        /// <summary>
        /// 查询最新入库的两件设备
        /// </summary>
        /// <returns></returns>
        public DataSetInfo SelectDevice()
        {
            // The result is reset so that a failure in this call cannot return a Ds left from an
            // earlier query on the same instance.
            dsinfo = new DataSetInfo();
            using SqlConnection conn = new(configstringDAO.DecryptLsString()); ;
            SqlCommand sqlComm = conn.CreateCommand();
            // TOP 2 with ordering by intake time and then id returns the two most recent intakes,
            // and id breaks ties when two rows share one intake time. Style 23 renders yyyy-mm-dd
            // and style 20 renders yyyy-mm-dd hh:mi:ss, so these date columns arrive as strings,
            // not DateTime values. The LEFT JOIN keeps a record whose category code has no match,
            // with a NULL category name. There is no audit filter, so unapproved records can
            // appear.
            sqlComm.CommandText = "select top 2 " +
                    "sb_warehousing.[id],\r\n" +
                    "sb_warehousing.[devicenumber],\r\n" +
                    "sb_warehousing.[devicename],\r\n" +
                    "sb_warehousing.[type],\r\n" +
                    "sb_warehousing.[configuration],\r\n" +
                    "sb_warehousing.[picurl],\r\n" +
                    "sb_warehousing.[testingdays],\r\n" +
                    " CONVERT(varchar(100),sb_warehousing.[testingtime],23) AS testingtime,\r\n" +
                    "sb_warehousing.[unit],\r\n" +
                    "sb_warehousing.[initialinventory],\r\n" +
                    "sb_warehousing.[sn],\r\n" +
                    "sb_warehousing.[unitprice],\r\n" +
                    "sb_warehousing.[supplier],\r\n" +
                    "sb_warehousing.[transactor],\r\n" +
                    "sb_warehousing.[producers],\r\n" +
                    "sb_warehousing.[invoice],\r\n" +
                    "sb_warehousing.[accountingdocumentsid],\r\n" +
                    "CONVERT(varchar(100),sb_warehousing.[warrantydate],23) AS warrantydate,\r\n" +
                    "sb_warehousing.[manager],\r\n" +
                    "sb_warehousing.[auditernumber],\r\n" +
                    "sb_warehousing.[auditer],\r\n" +
                    "sb_warehousing.[audited],\r\n" +
                    "CONVERT(varchar(100),sb_warehousing.[intostoragetime],20) AS intostoragetime,\r\n" +
                    "sb_warehousing.[location],\r\n" +
                    "sb_warehousing.[state],\r\n" +
                    "sb_categories.categories\r\n" +
                    "from [sb_warehousing]\r\n" +
                    "LEFT JOIN sb_categories ON sb_warehousing.categories=sb_categories.number \r\n" +
                    "Order by sb_warehousing.[intostoragetime] desc, sb_warehousing.[id] desc";
                    

            // SqlDataAdapter.Fill opens a closed connection itself and closes it again when done,
            // which is why the read methods built on Fill never call Open.
            SqlDataAdapter sqlDA = new();
            System.Data.DataSet ds = new();
            sqlDA.SelectCommand = sqlComm;
            try
            {
                // An empty result is not an error: Fill simply adds no rows, Ds is still assigned,
                // and StrException stays unset.
                sqlDA.Fill(ds);
                dsinfo.Ds = ds;
            }
            catch (Exception ex)
            {
                // Ds is not assigned on failure, so a caller must check StrException before
                // reading Ds.
                exlog.InsException("SBWarehousingDAO.cs SelectDevice", ex.Message);
                dsinfo.StrException = "查询最新入库的两件设备异常。";
                return dsinfo;
            }
            return dsinfo;
        }


      
        /// <summary>
        /// 查询入库设备列表
        /// </summary>
        /// <returns></returns>
        public DataSetInfo SelectWarehousing(string strCategories)
        {
            // This reset follows the same rule as the other readers, so a failure cannot expose a
            // Ds from a previous call.
            dsinfo = new DataSetInfo();
            using SqlConnection conn = new(configstringDAO.DecryptLsString()); ;
            SqlCommand sqlComm = conn.CreateCommand();
            // TOP 1 with devicenumber descending returns at most one row: the record in the given
            // category whose device number sorts last. The filter compares the category code
            // column, so the argument must be a code rather than a display name. Approval status
            // is not checked, so the row can be an unapproved intake.
            sqlComm.CommandText = "select top 1  " +
                   "sb_warehousing.[id],\r\n" +
                   "sb_warehousing.[devicenumber],\r\n" +
                   "sb_warehousing.[devicename],\r\n" +
                    "sb_categories.categories,\r\n" +
                   "sb_warehousing.[type],\r\n" +
                   "sb_warehousing.[configuration],\r\n" +
                   "sb_warehousing.[picurl],\r\n" +
                   "sb_warehousing.[testingdays],\r\n" +
                   " CONVERT(varchar(100),sb_warehousing.[testingtime],23) AS testingtime,\r\n" +
                   "sb_warehousing.[unit],\r\n" +
                   "sb_warehousing.[initialinventory],\r\n" +
                   "sb_warehousing.[sn],\r\n" +
                   "sb_warehousing.[unitprice],\r\n" +
                   "sb_warehousing.[supplier],\r\n" +
                   "sb_warehousing.[transactor],\r\n" +
                   "sb_warehousing.[producers],\r\n" +
                   "sb_warehousing.[invoice],\r\n" +
                   "sb_warehousing.[accountingdocumentsid],\r\n" +
                   "CONVERT(varchar(100),sb_warehousing.[warrantydate],23) AS warrantydate,\r\n" +
                   "sb_warehousing.[manager],\r\n" +
                   "sb_warehousing.[auditernumber],\r\n" +
                   "sb_warehousing.[auditer],\r\n" +
                   "sb_warehousing.[audited],\r\n" +
                   "CONVERT(varchar(100),sb_warehousing.[intostoragetime],20) AS intostoragetime,\r\n" +
                   "sb_warehousing.[location],\r\n" +
                    "sb_warehousing.[state] \r\n" +
                   "from [sb_warehousing] LEFT JOIN sb_categories ON sb_warehousing.categories=sb_categories.number " +
                   " where sb_warehousing.categories = @strCategories " + 
                   " Order by sb_warehousing.[devicenumber] desc";

            // The discard only drops the SqlParameter object that AddWithValue returns; the
            // parameter itself is still added to the command.
            _ = sqlComm.Parameters.AddWithValue("@strCategories", strCategories);
            SqlDataAdapter sqlDA = new();
            System.Data.DataSet ds = new();
            sqlDA.SelectCommand = sqlComm;
            try
            {
                sqlDA.Fill(ds);
                dsinfo.Ds = ds;
            }
            catch (Exception ex)
            {
                exlog.InsException("SBWarehousingDAO.cs SelectWarehousing", ex.Message);
                dsinfo.StrException = "查询入库设备异常。";
                return dsinfo;
            }
            return dsinfo;
        }



        /// <summary>
        /// 查询入库设备编码
        /// </summary>
        /// <returns></returns>
        public string SelectWarehousingDeviceNumber(string Categories)
        {
            // The empty default is what the caller gets when no record matches, when the match
            // holds a NULL number, or when the query fails.
            string strDevicenumber = string.Empty;
            string num;
            using SqlConnection conn = new(configstringDAO.DecryptLsString()); ;
            SqlCommand sqlComm = conn.CreateCommand();
            // This is the scalar form of the SelectWarehousing query. Example: if a category holds
            // numbers 0003 and 0012, descending order puts 0012 first and that text is returned.
            sqlComm.CommandText = "select top 1 devicenumber from [sb_warehousing] where categories = @Categories " +
                   " Order by [devicenumber] desc";

            // The category is compared with the stored code exactly, with no wildcards, so the
            // argument must match the code as stored.
            _ = sqlComm.Parameters.AddWithValue("@Categories", Categories);
            try
            {
                if (conn.State == System.Data.ConnectionState.Closed)
                {
                    conn.Open();
                }
                // ExecuteScalar yields null when no row matches, which leaves the empty default.
                object obj = sqlComm.ExecuteScalar();
                // A NULL devicenumber comes back as DBNull rather than null; its ToString text is
                // empty, so the result is still the empty string.
                if (obj != null)
                {
                    num = obj.ToString();
                    strDevicenumber = num;//将值赋予给编号               
                }
            }
            catch (Exception ex)
            {
                exlog.InsException("SBWarehousingDAO.cs SelectWarehousingDeviceNumber", ex.Message);
                // The assignment is the last step in the try, so an error in the query leaves the
                // empty string. The caller therefore cannot tell a failure from a category with no
                // records.
                return strDevicenumber;
            }

            return strDevicenumber;
        }


        /// <summary>
        /// 查询已经审核的入库设备列表
        /// </summary>
        /// <returns></returns>
        public DataSetInfo SelectWarehousingA(string strAudited)
        {
            // The result is reset first, like in the other readers, so a failure never returns an
            // earlier Ds.
            dsinfo = new DataSetInfo();
            using SqlConnection conn = new(configstringDAO.DecryptLsString()); ;
            SqlCommand sqlComm = conn.CreateCommand();
            // There is no TOP clause, so every record whose status equals the argument is
            // returned, newest id first. Passing the status text written on insert lists the
            // records waiting for approval, and passing the approved text lists the approved ones.
            sqlComm.CommandText = "select \r\n" +
                    "sb_warehousing.[id],\r\n" +
                    "sb_warehousing.[devicenumber],\r\n" +
                    "sb_warehousing.[devicename],\r\n" +
                    "sb_categories.categories,\r\n" +
                    "sb_warehousing.[type],\r\n" +
                    "sb_warehousing.[configuration],\r\n" +
                    "sb_warehousing.[picurl],\r\n" +
                    "sb_warehousing.[testingdays],\r\n" +
                    " CONVERT(varchar(100),sb_warehousing.[testingtime],23) AS testingtime,\r\n" +
                    "sb_warehousing.[unit],\r\n" +
                    "sb_warehousing.[initialinventory],\r\n" +
                    "sb_warehousing.[sn],\r\n" +
                    "sb_warehousing.[unitprice],\r\n" +
                    "sb_warehousing.[supplier],\r\n" +
                    "sb_warehousing.[transactor],\r\n" +
                    "sb_warehousing.[producers],\r\n" +
                    "sb_warehousing.[invoice],\r\n" +
                    "sb_warehousing.[accountingdocumentsid],\r\n" +
                    "CONVERT(varchar(100),sb_warehousing.[warrantydate],23) AS warrantydate,\r\n" +
                    "sb_warehousing.[manager],\r\n" +
                    "sb_warehousing.[auditernumber],\r\n" +
                    "sb_warehousing.[auditer],\r\n" +
                    "sb_warehousing.[audited],\r\n" +
                    "CONVERT(varchar(100),sb_warehousing.[intostoragetime],20) AS intostoragetime,\r\n" +
                    "sb_warehousing.[location],\r\n" +
                    "sb_warehousing.[state]\r\n" +
                    "from [sb_warehousing]  LEFT JOIN sb_categories ON sb_warehousing.categories=sb_categories.number " +
                    " WHERE sb_warehousing.audited=@audited order by sb_warehousing.id desc";
            // The status is matched exactly with =, so a value with extra spaces or another
            // spelling returns no rows.
            _ = sqlComm.Parameters.AddWithValue("@audited", strAudited);
            SqlDataAdapter sqlDA = new();
            System.Data.DataSet ds = new();
            sqlDA.SelectCommand = sqlComm;
            try
            {
                sqlDA.Fill(ds);
                dsinfo.Ds = ds;
            }
            catch (Exception ex)
            {
                exlog.InsException("SBWarehousingDAO.cs SelectWarehousingA", ex.Message);
                dsinfo.StrException = "查询设备入库记录异常。";
                return dsinfo;
            }
            return dsinfo;
        }


        /// <summary>
        /// 查询入库设备列表
        /// </summary>
        /// <returns></returns>
        public DataSetInfo SelectDevice(string Device)
        {
            // This overload takes one search text and is the only reader that matches either a
            // device number or a device name.
            dsinfo = new DataSetInfo();
            using SqlConnection conn = new(configstringDAO.DecryptLsString()); ;
            SqlCommand sqlComm = conn.CreateCommand();
            // A record qualifies if its number equals the input exactly or its name contains it,
            // and it has the approved status. This query returns locationname but not the raw
            // location code, and the category display name but not its code.
            sqlComm.CommandText = "select " +
                    "sb_warehousing.[id],\r\n" +
                    "sb_warehousing.[devicenumber],\r\n" +
                    "sb_warehousing.[devicename],\r\n" +
                    "sb_warehousing.[type],\r\n" +
                    "sb_warehousing.[configuration],\r\n" +
                    "sb_warehousing.[picurl],\r\n" +
                    "sb_warehousing.[testingdays],\r\n" +
                    " CONVERT(varchar(100),sb_warehousing.[testingtime],23) AS testingtime,\r\n" +
                    "sb_warehousing.[unit],\r\n" +
                    "sb_warehousing.[initialinventory],\r\n" +
                    "sb_warehousing.[sn],\r\n" +
                    "sb_warehousing.[unitprice],\r\n" +
                    "sb_warehousing.[supplier],\r\n" +
                    "sb_warehousing.[transactor],\r\n" +
                    "sb_warehousing.[producers],\r\n" +
                    "sb_warehousing.[invoice],\r\n" +
                    "sb_warehousing.[accountingdocumentsid],\r\n" +
                    "CONVERT(varchar(100),sb_warehousing.[warrantydate],23) AS warrantydate,\r\n" +
                    "sb_warehousing.[manager],\r\n" +
                    "sb_warehousing.[auditernumber],\r\n" +
                    "sb_warehousing.[auditer],\r\n" +
                    "sb_warehousing.[audited],\r\n" +
                    "CONVERT(varchar(100),sb_warehousing.[intostoragetime],20) AS intostoragetime,\r\n" +
                    "sb_warehousing.[state],\r\n" +
                    "sb_location.locationname,\r\n" +
                    "sb_categories.categories \r\n" +
                    "from [sb_warehousing]  LEFT JOIN sb_location ON sb_warehousing.location =sb_location.locationid " +
                    "LEFT JOIN sb_categories ON sb_warehousing.categories=sb_categories.number " +
                    "where (sb_warehousing.devicenumber=@devicenumber OR sb_warehousing.devicename LIKE @devicename) " +
                    " AND sb_warehousing.audited='通过' " +
                    " Order by sb_warehousing.id desc";


            // Example: input PC matches a record whose number is exactly PC and any record whose
            // name contains PC anywhere.
            _ = sqlComm.Parameters.AddWithValue("@devicenumber", Device);
            // The same input is wrapped in % for the name match, so % and _ typed by the user act
            // as LIKE wildcards. An empty input becomes %%, which matches every approved record
            // with a non-null name.
            _ = sqlComm.Parameters.AddWithValue("@devicename", "%" + Device + "%");
            SqlDataAdapter sqlDA = new();
            System.Data.DataSet ds = new();
            sqlDA.SelectCommand = sqlComm;
            try
            {
                sqlDA.Fill(ds);
                dsinfo.Ds = ds;
            }
            catch (Exception ex)
            {
                exlog.InsException("SBWarehousingDAO.cs SelectDevice", ex.Message);
                dsinfo.StrException = "查询入库设备列表异常。";
                return dsinfo;
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询入库设备报表
        /// </summary>
        /// <returns></returns>
        public DataSetInfo SelectCategories(string Categories, DateTime dtStar, DateTime dtEnd)
        {
            // An empty fragment means no category filter is added to the query.
            string employeesCondition = "";
            // The ordinal comparison is exact, so only the text 所有 skips the category filter. Any
            // other value, including 所有 with a trailing space, is treated as a category code and
            // usually matches nothing.
            if (!string.Equals(Categories, "所有", StringComparison.Ordinal))
            {
                // This fragment is the only text spliced into the SQL, and it is a fixed string.
                // The @categories parameter is still added when the fragment is absent; SQL Server
                // ignores the unused parameter.
                employeesCondition = "AND sb_warehousing.categories=@categories";
            }
            dsinfo = new DataSetInfo();
            using SqlConnection conn = new(configstringDAO.DecryptLsString()); ;
            SqlCommand sqlComm = conn.CreateCommand();
            // The date range uses >= and <=, so records at exactly the start instant or exactly
            // the widened end instant are both included. Only records with the approved status
            // count, and the newest id comes first.
            sqlComm.CommandText = "select " +
                    "sb_warehousing.[id],\r\n" +
                    "sb_warehousing.[devicenumber],\r\n" +
                    "sb_warehousing.[devicename],\r\n" +
                    "sb_warehousing.[type],\r\n" +
                    "sb_warehousing.[configuration],\r\n" +
                    "sb_warehousing.[picurl],\r\n" +
                    "sb_warehousing.[testingdays],\r\n" +
                    " CONVERT(varchar(100),sb_warehousing.[testingtime],23) AS testingtime,\r\n" +
                    "sb_warehousing.[unit],\r\n" +
                    "sb_warehousing.[initialinventory],\r\n" +
                    "sb_warehousing.[sn],\r\n" +
                    "sb_warehousing.[unitprice],\r\n" +
                    "sb_warehousing.[supplier],\r\n" +
                    "sb_warehousing.[transactor],\r\n" +
                    "sb_warehousing.[producers],\r\n" +
                    "sb_warehousing.[invoice],\r\n" +
                    "sb_warehousing.[accountingdocumentsid],\r\n" +
                    "CONVERT(varchar(100),sb_warehousing.[warrantydate],23) AS warrantydate,\r\n" +
                    "sb_warehousing.[manager],\r\n" +
                    "sb_warehousing.[auditernumber],\r\n" +
                    "sb_warehousing.[auditer],\r\n" +
                    "sb_warehousing.[audited],\r\n" +
                    "CONVERT(varchar(100),sb_warehousing.[intostoragetime],20) AS intostoragetime,\r\n" +
                    "sb_warehousing.[state],\r\n" +
                    "sb_location.locationname ,\r\n" +
                    "sb_categories.categories \r\n" +
                    "from [sb_warehousing]  LEFT JOIN sb_location ON sb_warehousing.location =sb_location.locationid " +
                    " LEFT JOIN sb_categories ON sb_warehousing.categories=sb_categories.number " +
                    " where sb_warehousing.intostoragetime>= @dtStar AND sb_warehousing.intostoragetime<= @dtEnd " +
                    " AND sb_warehousing.audited='通过' " + employeesCondition + " Order by sb_warehousing.id desc";


            // This parameter is added even when the fragment is absent, so the statement text and
            // the parameter list can differ without error.
            _ = sqlComm.Parameters.AddWithValue("@categories", Categories);
            // The start value is used as passed. Example: a start carrying 08:00 excludes a record
            // taken in at 07:30 on the same day, so callers wanting whole days should pass
            // midnight.
            _ = sqlComm.Parameters.AddWithValue("@dtStar", dtStar);
            // The end date is widened to the last second of that day. An end value at midnight
            // becomes 23:59:59 of the same day, so the whole end day is included. An end value
            // that already carries a time shifts by a full day instead.
            _ = sqlComm.Parameters.AddWithValue("@dtEnd", dtEnd.AddDays(1).AddSeconds(-1));
            SqlDataAdapter sqlDA = new();
            System.Data.DataSet ds = new();
            sqlDA.SelectCommand = sqlComm;
            try
            {
                sqlDA.Fill(ds);
                dsinfo.Ds = ds;
            }
            catch (Exception ex)
            {
                exlog.InsException("SBWarehousingDAO.cs SelectCategories", ex.Message);
                dsinfo.StrException = "查询入库设备列表异常。";
                return dsinfo;
            }
            return dsinfo;
        }


        /// <summary>
        /// 查询入库设备报表-保管人
        /// </summary>
        /// <returns></returns>
        public DataSetInfo SelectManager(string Manager, DateTime dtStar, DateTime dtEnd)
        {
            // This is the same report as SelectCategories but filtered by manager. There is no
            // special all-managers text; an empty name becomes %% and matches every non-null
            // manager.
            dsinfo = new DataSetInfo();
            using SqlConnection conn = new(configstringDAO.DecryptLsString()); ;
            SqlCommand sqlComm = conn.CreateCommand();
            sqlComm.CommandText = "select " +
                    "sb_warehousing.[id],\r\n" +
                    "sb_warehousing.[devicenumber],\r\n" +
                    "sb_warehousing.[devicename],\r\n" +
                    "sb_warehousing.[type],\r\n" +
                    "sb_warehousing.[configuration],\r\n" +
                    "sb_warehousing.[picurl],\r\n" +
                    "sb_warehousing.[testingdays],\r\n" +
                    " CONVERT(varchar(100),sb_warehousing.[testingtime],23) AS testingtime,\r\n" +
                    "sb_warehousing.[unit],\r\n" +
                    "sb_warehousing.[initialinventory],\r\n" +
                    "sb_warehousing.[sn],\r\n" +
                    "sb_warehousing.[unitprice],\r\n" +
                    "sb_warehousing.[supplier],\r\n" +
                    "sb_warehousing.[transactor],\r\n" +
                    "sb_warehousing.[producers],\r\n" +
                    "sb_warehousing.[invoice],\r\n" +
                    "sb_warehousing.[accountingdocumentsid],\r\n" +
                    "CONVERT(varchar(100),sb_warehousing.[warrantydate],23) AS warrantydate,\r\n" +
                    "sb_warehousing.[manager],\r\n" +
                    "sb_warehousing.[auditernumber],\r\n" +
                    "sb_warehousing.[auditer],\r\n" +
                    "sb_warehousing.[audited],\r\n" +
                    "CONVERT(varchar(100),sb_warehousing.[intostoragetime],20) AS intostoragetime,\r\n" +
                    "sb_warehousing.[state],\r\n" +
                    "sb_location.locationname ,\r\n" +
                    "sb_categories.categories \r\n" +
                    "from [sb_warehousing]  LEFT JOIN sb_location ON sb_warehousing.location =sb_location.locationid " +
                    " LEFT JOIN sb_categories ON sb_warehousing.categories=sb_categories.number " +
                    " where sb_warehousing.intostoragetime>= @dtStar AND sb_warehousing.intostoragetime<= @dtEnd AND sb_warehousing.manager LIKE @manager " +
                    " AND sb_warehousing.audited='通过' Order by sb_warehousing.id desc";


            // Example: abc becomes %abc%, which matches any manager text containing abc. % and _
            // in the input act as wildcards.
            _ = sqlComm.Parameters.AddWithValue("@manager", "%" + Manager + "%");
            _ = sqlComm.Parameters.AddWithValue("@dtStar", dtStar);
            // The end is widened exactly as in SelectCategories, so a midnight end covers that
            // whole day.
            _ = sqlComm.Parameters.AddWithValue("@dtEnd", dtEnd.AddDays(1).AddSeconds(-1));
            SqlDataAdapter sqlDA = new();
            System.Data.DataSet ds = new();
            sqlDA.SelectCommand = sqlComm;
            try
            {
                sqlDA.Fill(ds);
                dsinfo.Ds = ds;
            }
            catch (Exception ex)
            {
                exlog.InsException("SBWarehousingDAO.cs SelectManager", ex.Message);
                dsinfo.StrException = "查询入库设备列表异常。";
                return dsinfo;
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询入库设备报表-采购人
        /// </summary>
        /// <returns></returns>
        public DataSetInfo SelectTransactor(string Transactor, DateTime dtStar, DateTime dtEnd)
        {
            // This is the same report filtered by transactor, the person stored on insert, using
            // the same substring match and the same approved-only rule.
            dsinfo = new DataSetInfo();
            using SqlConnection conn = new(configstringDAO.DecryptLsString()); ;
            SqlCommand sqlComm = conn.CreateCommand();
            sqlComm.CommandText = "select " +
                    "sb_warehousing.[id],\r\n" +
                    "sb_warehousing.[devicenumber],\r\n" +
                    "sb_warehousing.[devicename],\r\n" +
                    "sb_warehousing.[type],\r\n" +
                    "sb_warehousing.[configuration],\r\n" +
                    "sb_warehousing.[picurl],\r\n" +
                    "sb_warehousing.[testingdays],\r\n" +
                    " CONVERT(varchar(100),sb_warehousing.[testingtime],23) AS testingtime,\r\n" +
                    "sb_warehousing.[unit],\r\n" +
                    "sb_warehousing.[initialinventory],\r\n" +
                    "sb_warehousing.[sn],\r\n" +
                    "sb_warehousing.[unitprice],\r\n" +
                    "sb_warehousing.[supplier],\r\n" +
                    "sb_warehousing.[transactor],\r\n" +
                    "sb_warehousing.[producers],\r\n" +
                    "sb_warehousing.[invoice],\r\n" +
                    "sb_warehousing.[accountingdocumentsid],\r\n" +
                    "CONVERT(varchar(100),sb_warehousing.[warrantydate],23) AS warrantydate,\r\n" +
                    "sb_warehousing.[manager],\r\n" +
                    "sb_warehousing.[auditernumber],\r\n" +
                    "sb_warehousing.[auditer],\r\n" +
                    "sb_warehousing.[audited],\r\n" +
                    "CONVERT(varchar(100),sb_warehousing.[intostoragetime],20) AS intostoragetime,\r\n" +
                    "sb_warehousing.[state],\r\n" +
                    "sb_location.locationname,\r\n" +
                    "sb_categories.categories \r\n" +
                    "from [sb_warehousing]  LEFT JOIN sb_location ON sb_warehousing.location =sb_location.locationid " +
                    " LEFT JOIN sb_categories ON sb_warehousing.categories=sb_categories.number " +
                    "where sb_warehousing.intostoragetime>= @dtStar AND sb_warehousing.intostoragetime<= @dtEnd AND sb_warehousing.transactor LIKE @transactor " +
                    " AND sb_warehousing.audited='通过' Order by sb_warehousing.id desc";


            // The input is wrapped in % on both sides, so a partial name matches, and an empty
            // name matches every record with a non-null transactor.
            _ = sqlComm.Parameters.AddWithValue("@transactor", "%" + Transactor + "%");
            _ = sqlComm.Parameters.AddWithValue("@dtStar", dtStar);
            // The end instant becomes one second before the next midnight when a date without time
            // is passed, which keeps the whole end day in range.
            _ = sqlComm.Parameters.AddWithValue("@dtEnd", dtEnd.AddDays(1).AddSeconds(-1));
            SqlDataAdapter sqlDA = new();
            System.Data.DataSet ds = new();
            sqlDA.SelectCommand = sqlComm;
            try
            {
                sqlDA.Fill(ds);
                dsinfo.Ds = ds;
            }
            catch (Exception ex)
            {
                exlog.InsException("SBWarehousingDAO.cs SelectTransactor", ex.Message);
                dsinfo.StrException = "查询入库设备列表异常。";
                return dsinfo;
            }
            return dsinfo;
        }


        /// <summary>
        /// 查询入库设备报表-经手人
        /// </summary>
        /// <returns></returns>
        public DataSetInfo SelectAuditer(string Auditer, DateTime dtStar, DateTime dtEnd)
        {
            // This is the same report filtered by the auditer column. Within this class that
            // column is written only by the three approval overloads, so it holds the name given
            // when the record was approved.
            dsinfo = new DataSetInfo();
            using SqlConnection conn = new(configstringDAO.DecryptLsString()); ;
            SqlCommand sqlComm = conn.CreateCommand();
            sqlComm.CommandText = "select " +
                    "sb_warehousing.[id],\r\n" +
                    "sb_warehousing.[devicenumber],\r\n" +
                    "sb_warehousing.[devicename],\r\n" +
                    "sb_warehousing.[type],sb_warehousing.[configuration],\r\n" +
                    "sb_warehousing.[picurl],\r\n" +
                    "sb_warehousing.[testingdays],\r\n" +
                    " CONVERT(varchar(100),sb_warehousing.[testingtime],23) AS testingtime,\r\n" +
                    "sb_warehousing.[unit],\r\n" +
                    "sb_warehousing.[initialinventory],\r\n" +
                    "sb_warehousing.[sn],\r\n" +
                    "sb_warehousing.[unitprice],\r\n" +
                    "sb_warehousing.[supplier],\r\n" +
                    "sb_warehousing.[transactor],\r\n" +
                    "sb_warehousing.[producers],\r\n" +
                    "sb_warehousing.[invoice],\r\n" +
                    "sb_warehousing.[accountingdocumentsid],\r\n" +
                    "CONVERT(varchar(100),sb_warehousing.[warrantydate],23) AS warrantydate,\r\n" +
                    "sb_warehousing.[manager],\r\n" +
                    "sb_warehousing.[auditernumber],\r\n" +
                    "sb_warehousing.[auditer],\r\n" +
                    "sb_warehousing.[audited],\r\n" +
                    "CONVERT(varchar(100),sb_warehousing.[intostoragetime],20) AS intostoragetime,\r\n" +
                    "sb_warehousing.[state],\r\n" +
                    "sb_location.locationname,\r\n" +
                    "sb_categories.categories \r\n" +
                    "from [sb_warehousing] LEFT JOIN sb_location ON sb_warehousing.location =sb_location.locationid " +
                    " LEFT JOIN sb_categories ON sb_warehousing.categories=sb_categories.number  " +
                    " where sb_warehousing.intostoragetime>= @dtStar AND sb_warehousing.intostoragetime<= @dtEnd AND sb_warehousing.auditer LIKE @auditer " +
                    " AND sb_warehousing.audited='通过' Order by sb_warehousing.id desc";


            // A substring match on the auditor name: an empty input matches every row with a
            // non-null auditer, and a NULL auditer never matches LIKE.
            _ = sqlComm.Parameters.AddWithValue("@auditer", "%" + Auditer + "%");
            _ = sqlComm.Parameters.AddWithValue("@dtStar", dtStar);
            // The same end-of-day widening as the other date reports is applied, so passing the
            // same day as start and end lists that single day.
            _ = sqlComm.Parameters.AddWithValue("@dtEnd", dtEnd.AddDays(1).AddSeconds(-1));
            SqlDataAdapter sqlDA = new();
            System.Data.DataSet ds = new();
            sqlDA.SelectCommand = sqlComm;
            try
            {
                sqlDA.Fill(ds);
                dsinfo.Ds = ds;
            }
            catch (Exception ex)
            {
                exlog.InsException("SBWarehousingDAO.cs SelectAuditer", ex.Message);
                dsinfo.StrException = "查询入库设备列表异常。";
                return dsinfo;
            }
            return dsinfo;
        }


        /// <summary>
        /// 查询入库设备报表-供应商
        /// </summary>
        /// <returns></returns>
        public DataSetInfo SelectSupplier(string Supplier, DateTime dtStar, DateTime dtEnd)
        {
            // This is the same report filtered by supplier, the text stored on insert or edit,
            // with the approved-only rule and newest id first.
            dsinfo = new DataSetInfo();
            using SqlConnection conn = new(configstringDAO.DecryptLsString()); ;
            SqlCommand sqlComm = conn.CreateCommand();
            sqlComm.CommandText = "select " +
                    "sb_warehousing.[id],\r\n" +
                    "sb_warehousing.[devicenumber],\r\n" +
                    "sb_warehousing.[devicename],\r\n" +
                    "sb_warehousing.[type],\r\n" +
                    "sb_warehousing.[configuration],\r\n" +
                    "sb_warehousing.[picurl],\r\n" +
                    "sb_warehousing.[testingdays],\r\n" +
                    " CONVERT(varchar(100),sb_warehousing.[testingtime],23) AS testingtime,\r\n" +
                    "sb_warehousing.[unit],\r\n" +
                    "sb_warehousing.[initialinventory],\r\n" +
                    "sb_warehousing.[sn],\r\n" +
                    "sb_warehousing.[unitprice],\r\n" +
                    "sb_warehousing.[supplier],\r\n" +
                    "sb_warehousing.[transactor],\r\n" +
                    "sb_warehousing.[producers],\r\n" +
                    "sb_warehousing.[invoice],\r\n" +
                    "sb_warehousing.[accountingdocumentsid],\r\n" +
                    "CONVERT(varchar(100),sb_warehousing.[warrantydate],23) AS warrantydate,\r\n" +
                    "sb_warehousing.[manager],\r\n" +
                    "sb_warehousing.[auditernumber],\r\n" +
                    "sb_warehousing.[auditer],\r\n" +
                    "sb_warehousing.[audited],\r\n" +
                    "CONVERT(varchar(100),sb_warehousing.[intostoragetime],20) AS intostoragetime,\r\n" +
                    "sb_warehousing.[state],\r\n" +
                    "sb_location.locationname,\r\n" +
                    "sb_categories.categories \r\n" +
                    "from [sb_warehousing]  LEFT JOIN sb_location ON sb_warehousing.location =sb_location.locationid " +
                    "LEFT JOIN sb_categories ON sb_warehousing.categories=sb_categories.number " +
                    " where sb_warehousing.intostoragetime>= @dtStar AND sb_warehousing.intostoragetime<= @dtEnd AND sb_warehousing.supplier LIKE @supplier " +
                    " AND sb_warehousing.audited='通过' Order by sb_warehousing.id desc";


            // The supplier text is wrapped in %, so any part of the stored supplier name finds the
            // record.
            _ = sqlComm.Parameters.AddWithValue("@supplier", "%" + Supplier + "%");
            _ = sqlComm.Parameters.AddWithValue("@dtStar", dtStar);
            _ = sqlComm.Parameters.AddWithValue("@dtEnd", dtEnd.AddDays(1).AddSeconds(-1));
            SqlDataAdapter sqlDA = new();
            System.Data.DataSet ds = new();
            sqlDA.SelectCommand = sqlComm;
            try
            {
                sqlDA.Fill(ds);
                dsinfo.Ds = ds;
            }
            catch (Exception ex)
            {
                exlog.InsException("SBWarehousingDAO.cs SelectSupplier", ex.Message);
                dsinfo.StrException = "查询入库设备列表异常。";
                return dsinfo;
            }
            return dsinfo;
        }


        /// <summary>
        /// 查询入库设备报表-生产厂家
        /// </summary>
        /// <returns></returns>
        public DataSetInfo SelectProducers(string Producers, DateTime dtStar, DateTime dtEnd)
        {
            // This is the same report filtered by producers. The select list matches the other
            // reports column for column, so the DataTable shape is the same.
            dsinfo = new DataSetInfo();
            using SqlConnection conn = new(configstringDAO.DecryptLsString()); ;
            SqlCommand sqlComm = conn.CreateCommand();
            sqlComm.CommandText = "select " +
                    "sb_warehousing.[id],\r\n" +
                    "sb_warehousing.[devicenumber],\r\n" +
                    "sb_warehousing.[devicename],\r\n" +
                    "sb_warehousing.[type],\r\n" +
                    "sb_warehousing.[configuration],\r\n" +
                    "sb_warehousing.[picurl],\r\n" +
                    "sb_warehousing.[testingdays],\r\n" +
                    " CONVERT(varchar(100),sb_warehousing.[testingtime],23) AS testingtime,\r\n" +
                    "sb_warehousing.[unit],\r\n" +
                    "sb_warehousing.[initialinventory],\r\n" +
                    "sb_warehousing.[sn],\r\n" +
                    "sb_warehousing.[unitprice],\r\n" +
                    "sb_warehousing.[supplier],\r\n" +
                    "sb_warehousing.[transactor],\r\n" +
                    "sb_warehousing.[producers],\r\n" +
                    "sb_warehousing.[invoice],\r\n" +
                    "sb_warehousing.[accountingdocumentsid],\r\n" +
                    "CONVERT(varchar(100),sb_warehousing.[warrantydate],23) AS warrantydate,\r\n" +
                    "sb_warehousing.[manager]\r\n" +
                    ",sb_warehousing.[auditernumber],\r\n" +
                    "sb_warehousing.[auditer],\r\n" +
                    "sb_warehousing.[audited],\r\n" +
                    "CONVERT(varchar(100),sb_warehousing.[intostoragetime],20) AS intostoragetime,\r\n" +
                    "sb_warehousing.[state],\r\n" +
                    "sb_location.locationname,\r\n" +
                    "sb_categories.categories \r\n" +
                    "from [sb_warehousing] LEFT JOIN sb_location ON sb_warehousing.location =sb_location.locationid " +
                    " LEFT JOIN sb_categories ON sb_warehousing.categories=sb_categories.number " +
                    " where sb_warehousing.intostoragetime>= @dtStar AND sb_warehousing.intostoragetime<= @dtEnd AND sb_warehousing.producers LIKE @producers " +
                    " AND sb_warehousing.audited='通过' Order by sb_warehousing.id desc";


            // A substring match on producers, with the same wildcard behaviour for % and _ as the
            // other report filters.
            _ = sqlComm.Parameters.AddWithValue("@producers", "%" + Producers + "%");
            _ = sqlComm.Parameters.AddWithValue("@dtStar", dtStar);
            _ = sqlComm.Parameters.AddWithValue("@dtEnd", dtEnd.AddDays(1).AddSeconds(-1));
            SqlDataAdapter sqlDA = new();
            System.Data.DataSet ds = new();
            sqlDA.SelectCommand = sqlComm;
            try
            {
                sqlDA.Fill(ds);
                dsinfo.Ds = ds;
            }
            catch (Exception ex)
            {
                exlog.InsException("SBWarehousingDAO.cs SelectProducers", ex.Message);
                dsinfo.StrException = "查询入库设备列表异常。";
                return dsinfo;
            }
            return dsinfo;
        }


        /// <summary>
        /// 根据sn查询
        /// </summary>
        /// <returns></returns>
        public DataSetInfo SelectSn(string strSn)
        {
            // SELECT * returns the raw table columns: dates stay DateTime values rather than
            // formatted text, category and location stay as codes, and there is no join. Every
            // record with this serial number is returned, newest id first, whatever its approval
            // status.
            dsinfo = new DataSetInfo();
            using SqlConnection conn = new(configstringDAO.DecryptLsString()); ;
            SqlCommand sqlComm = conn.CreateCommand();
            sqlComm.CommandText = "select * from [sb_warehousing] where sn = @sn" +
                                        " Order by id desc";
            // The serial number is compared exactly, so several intakes sharing one serial number
            // all appear.
            _ = sqlComm.Parameters.AddWithValue("@sn", strSn);
            SqlDataAdapter sqlDA = new();
            System.Data.DataSet ds = new();
            sqlDA.SelectCommand = sqlComm;
            try
            {
                sqlDA.Fill(ds);
                dsinfo.Ds = ds;
            }
            catch (Exception ex)
            {
                exlog.InsException("SBWarehousingDAO.cs SelectSn", ex.Message);
                dsinfo.StrException = "查询入库设备列表异常。";
                return dsinfo;
            }
            return dsinfo;
        }

        /// <summary>
        /// 根据id查询
        /// </summary>
        /// <returns></returns>
        public DataSetInfo SelectId(string strId)
        {
            // This reader returns one record by id with both the category code (number) and its
            // name, and both the location code and locationname. There is no audit filter, so
            // unapproved records can be loaded too.
            dsinfo = new DataSetInfo();
            using SqlConnection conn = new(configstringDAO.DecryptLsString()); ;
            SqlCommand sqlComm = conn.CreateCommand();
            sqlComm.CommandText = "select " +
                    "sb_warehousing.[id],\r\n" +
                    "sb_warehousing.[devicenumber],\r\n" +
                    "sb_warehousing.[devicename],\r\n" +
                    "sb_categories.categories,\r\n" +
                    "sb_categories.number,\r\n" +
                    "sb_warehousing.[type],\r\n" +
                    "sb_warehousing.[configuration],\r\n" +
                    "sb_warehousing.[picurl],\r\n" +
                    "sb_warehousing.[testingdays],\r\n" +
                    " CONVERT(varchar(100),sb_warehousing.[testingtime],23) AS testingtime,\r\n" +
                    "sb_warehousing.[unit],\r\n" +
                    "sb_warehousing.[initialinventory],\r\n" +
                    "sb_warehousing.[sn],\r\n" +
                    "sb_warehousing.[unitprice],\r\n" +
                    "sb_warehousing.[supplier],\r\n" +
                    "sb_warehousing.[transactor],\r\n" +
                    "sb_warehousing.[producers],\r\n" +
                    "sb_warehousing.[invoice],\r\n" +
                    "sb_warehousing.[accountingdocumentsid],\r\n" +
                    "CONVERT(varchar(100),sb_warehousing.[warrantydate],23) AS warrantydate,\r\n" +
                    "sb_warehousing.[manager],\r\n" +
                    "sb_warehousing.[auditernumber],\r\n" +
                    "sb_warehousing.[auditer],\r\n" +
                    "sb_warehousing.[audited],\r\n" +
                    "CONVERT(varchar(100),sb_warehousing.[intostoragetime],20) AS intostoragetime,\r\n" +
                    "sb_warehousing.[location],\r\n" +
                    "sb_location.[locationname],\r\n" +
                    "sb_warehousing.[state] \r\n" +
                    "from [sb_warehousing]  LEFT JOIN sb_categories ON sb_warehousing.categories=sb_categories.number " +
                    "LEFT JOIN sb_location ON sb_warehousing.[location]=sb_location.locationid " +
                    "where sb_warehousing.id = @id ";
            // The id is passed as a string; the server converts it for the comparison with the id
            // column.
            _ = sqlComm.Parameters.AddWithValue("@id", strId);
            SqlDataAdapter sqlDA = new();
            System.Data.DataSet ds = new();
            sqlDA.SelectCommand = sqlComm;
            try
            {
                sqlDA.Fill(ds);
                dsinfo.Ds = ds;
            }
            catch (Exception ex)
            {
                exlog.InsException("SBWarehousingDAO.cs SelectId", ex.Message);
                dsinfo.StrException = "查询入库设备列表异常。";
                return dsinfo;
            }
            return dsinfo;
        }


        /// <summary>
        /// 查询入库设备在建的质保期
        /// </summary>
        /// <returns></returns>
        public string SelectWarrantyDate(string strDevicenumber, string sn)
        {
            // The result is yyyy-MM-dd text for a readable value, or the empty string for no
            // match, a NULL date or any failure.
            string strwarrantydate = "";
            using SqlConnection conn = new(configstringDAO.DecryptLsString());
            SqlCommand sqlComm = conn.CreateCommand();
            // The filter needs both device number and serial number to match exactly, and only
            // approved records count.
            sqlComm.CommandText = "select warrantydate from [sb_warehousing] where devicenumber = @devicenumber " +
                   "AND sn=@sn " +
                   "AND  audited='通过' "+//通过投入使用的才有质保期
                   "ORDER BY id DESC";//取最近的质保期
            _ = sqlComm.Parameters.AddWithValue("@devicenumber", strDevicenumber);
            _ = sqlComm.Parameters.AddWithValue("@sn", sn);
            try
            {
                if (conn.State == System.Data.ConnectionState.Closed)
                {
                    conn.Open();
                }
                // ExecuteScalar reads only the first column of the first row, so the ORDER BY id
                // DESC above decides which record's date is used.
                object obj = sqlComm.ExecuteScalar();
                // A NULL column comes back as DBNull, whose text is empty. The length test skips
                // it and any value too short to be a date.
                if (obj != null && obj.ToString().Length > 4)
                {
                    // mg.Cu() is passed as the format provider both when converting and when
                    // formatting. The pattern pads month and day, so month 3 and day 5 end in
                    // -03-05.
                    strwarrantydate = Convert.ToDateTime(obj, mg.Cu()).ToString("yyyy-MM-dd", mg.Cu());
                }
            }
            catch (Exception ex)
            {
                exlog.InsException("CgPayPlanDAO.cs SelectWarrantyDate", ex.Message);
                // Returning the empty string here makes a failure look the same to the caller as a
                // record without a warranty date.
                return "";
            }

            return strwarrantydate;
        }


        //审核入库
        public TransitInfo UpdateWarehousing(string strId, string strAuditerNumber, string strAuditer, string strAudited)
        {
            // This overload changes only the three audit columns of one record and does not touch
            // stock. The status is free text, and whatever the caller passes is stored.
            trinfo = new TransitInfo();

            using SqlConnection conn = new(configstringDAO.DecryptLsString()); ;
            SqlCommand sqlComm = conn.CreateCommand();
            sqlComm.CommandType = System.Data.CommandType.Text;
            // SuccessRows below is the affected count: 1 when the id exists, 0 when it does not,
            // with no StrException in the second case.
            sqlComm.CommandText = "UPDATE [sb_warehousing] SET auditernumber=@auditernumber,auditer=@auditer,audited=@audited " +
                                    "WHERE id=@id";

            sqlComm.Parameters.AddWithValue("@id", strId);
            sqlComm.Parameters.AddWithValue("@auditernumber", strAuditerNumber);
            sqlComm.Parameters.AddWithValue("@auditer", strAuditer);
            sqlComm.Parameters.AddWithValue("@audited", strAudited);
            try
            {
                if (conn.State == System.Data.ConnectionState.Closed)
                {
                    conn.Open();
                }
                trinfo.SuccessRows = sqlComm.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                exlog.InsException("SBWarehousingDAO.cs UpdateWarehousing", ex.Message);
                trinfo.StrException = "审核入库记录异常。";//异常
            }
            return trinfo;
        }


        //审核入库
        public TransitInfo UpdateWarehousing(string strId, string strAuditerNumber, string strAuditer, string strAudited, string strDevicenumber, decimal Initialinventory, decimal dUnitprice)
        {

            // This overload approves a record and overwrites the quantity and price of the
            // existing stock row in one transaction.
            trinfo = new TransitInfo();

            using SqlConnection conn = new(configstringDAO.DecryptLsString()); ;
            SqlCommand sqlComm = conn.CreateCommand();
            sqlComm.CommandType = System.Data.CommandType.Text;
            sqlComm.CommandText = "UPDATE [sb_warehousing] SET auditernumber=@auditernumber,auditer=@auditer,audited=@audited " +
                                    "WHERE id=@id";

            sqlComm.Parameters.AddWithValue("@id", strId);
            sqlComm.Parameters.AddWithValue("@auditernumber", strAuditerNumber);
            sqlComm.Parameters.AddWithValue("@auditer", strAuditer);
            sqlComm.Parameters.AddWithValue("@audited", strAudited);

            SqlCommand sqlComm2 = conn.CreateCommand();
            sqlComm2.CommandType = System.Data.CommandType.Text;
            // actualinventory is replaced, not increased. Example: a stock row holding 5 ends at 3
            // when Initialinventory is 3. Every sb_storage row with this device number is updated,
            // not just one.
            sqlComm2.CommandText = "UPDATE [sb_storage] SET actualinventory=@actualinventory,unitprice=@unitprice " +
                                    "WHERE  devicenumber=@devicenumber";

            sqlComm2.Parameters.AddWithValue("@devicenumber", strDevicenumber);
            // The quantity is passed as decimal here, while the insert stores initialinventory
            // from an int.
            sqlComm2.Parameters.AddWithValue("@actualinventory", Initialinventory);
            sqlComm2.Parameters.AddWithValue("@unitprice", dUnitprice);
            // The connection is opened outside the try, so a connection failure reaches the caller
            // as an exception instead of StrException.
            if (conn.State == System.Data.ConnectionState.Closed)
            {
                conn.Open();
            }
            // The transaction needs the connection already open, which is why Open comes first.
            // Both commands run under this one transaction.
            SqlTransaction sqlTran = conn.BeginTransaction();
            try
            {
                // Both commands must be attached to the transaction before they run, because
                // SqlClient refuses to execute a command on a connection with an active local
                // transaction unless its Transaction property is set.
                sqlComm.Transaction = sqlTran;
                sqlComm2.Transaction = sqlTran;
                // The approval update runs first and the stock update second; both see the same
                // transaction.
                int a = sqlComm.ExecuteNonQuery();
                // b counts every stock row matched. Example: two sb_storage rows sharing the
                // device number give b = 2, which still yields SuccessRows 1.
                int b = sqlComm2.ExecuteNonQuery();

                // SuccessRows becomes 1 only when both statements touched a row. If no stock entry
                // has this device number, b is 0, yet the transaction is still committed, so the
                // approval fields are saved while the call reports 0.
                if (a > 0 && b > 0)
                {
                    trinfo.SuccessRows = 1;
                }
                sqlTran.Commit();
            }
            catch (Exception ex)
            {
                // Rollback undoes the approval update too, so a record is never left approved
                // after a failed stock write.
                sqlTran.Rollback();
                exlog.InsException("SBWarehousingDAO.cs UpdateWarehousing", ex.Message);
                trinfo.StrException = "审核入库记录异常。";//异常
            }
            // On success SuccessRows is 1 or unset; on an exception StrException is set and
            // neither change is kept.
            return trinfo;
        }

        //审核入库
        public TransitInfo UpdateWarehousing(string strId, string strAuditerNumber, string strAuditer, string strAudited, string strDevicenumber, string strDevicename, string strCategories, string strType, string strConfiguration, int nTestingdays, string strUnit, string strSn, string strLocation, decimal Initialinventory, decimal dUnitprice, string strPicurl, string strState)
        {

            // This overload approves a record and creates a new stock row from the given fields,
            // all in one transaction.
            trinfo = new TransitInfo();

            using SqlConnection conn = new(configstringDAO.DecryptLsString()); ;
            SqlCommand sqlComm = conn.CreateCommand();
            sqlComm.CommandType = System.Data.CommandType.Text;
            sqlComm.CommandText = "UPDATE [sb_warehousing] SET auditernumber=@auditernumber,auditer=@auditer,audited=@audited " +
                                    "WHERE id=@id";

            sqlComm.Parameters.AddWithValue("@id", strId);
            sqlComm.Parameters.AddWithValue("@auditernumber", strAuditerNumber);
            sqlComm.Parameters.AddWithValue("@auditer", strAuditer);
            sqlComm.Parameters.AddWithValue("@audited", strAudited);

            SqlCommand sqlComm2 = conn.CreateCommand();
            sqlComm2.CommandType = System.Data.CommandType.Text;
            // A new sb_storage row is inserted on each call, so approving the same intake twice
            // would add a second stock row unless a table constraint rejects it; a rejection
            // throws and rolls back both changes. Thirteen columns are copied; supplier, price
            // history and dates from the intake are not.
            sqlComm2.CommandText = "INSERT INTO sb_storage " +
                " (devicenumber,devicename,categories,type,configuration,picurl,testingdays,unit,actualinventory,sn,unitprice,location,state) " +
                " VALUES (@devicenumber,@devicename,@categories,@type,@configuration,@picurl,@testingdays,@unit,@actualinventory,@sn,@unitprice,@location,@state)";

            sqlComm2.Parameters.AddWithValue("@devicenumber", strDevicenumber);
            sqlComm2.Parameters.AddWithValue("@devicename", strDevicename);
            sqlComm2.Parameters.AddWithValue("@categories", strCategories);
            sqlComm2.Parameters.AddWithValue("@type", strType);
            sqlComm2.Parameters.AddWithValue("@configuration", strConfiguration);
            sqlComm2.Parameters.AddWithValue("@picurl", strPicurl);
            sqlComm2.Parameters.AddWithValue("@testingdays", nTestingdays);
            sqlComm2.Parameters.AddWithValue("@unit", strUnit);
            // The quantity is stored as the stock row's actual inventory, and the unit price is
            // carried over as given.
            sqlComm2.Parameters.AddWithValue("@actualinventory", Initialinventory);
            sqlComm2.Parameters.AddWithValue("@sn", strSn);
            sqlComm2.Parameters.AddWithValue("@unitprice", dUnitprice);
            sqlComm2.Parameters.AddWithValue("@location", strLocation);
            sqlComm2.Parameters.AddWithValue("@state", strState);
            // As in the previous overload, opening happens outside the try, so a connection
            // failure is thrown to the caller rather than logged.
            if (conn.State == System.Data.ConnectionState.Closed)
            {
                conn.Open();
            }
            // Both statements share this transaction, so a failure in either one undoes the
            // approval update as well as the stock insert.
            SqlTransaction sqlTran = conn.BeginTransaction();
            try
            {
                sqlComm.Transaction = sqlTran;
                sqlComm2.Transaction = sqlTran;
                // Approval is written first and the stock insert second; if the insert throws, the
                // rollback also reverts the approval.
                int a = sqlComm.ExecuteNonQuery();
                int b = sqlComm2.ExecuteNonQuery();

                // The commit happens whatever a and b are. Only a thrown error, such as a key
                // violation on sb_storage, rolls both changes back.
                if (a > 0 && b > 0)
                {
                    trinfo.SuccessRows = 1;
                }
                sqlTran.Commit();
            }
            catch (Exception ex)
            {
                // The rollback reverts both statements before the error is logged and the fixed
                // message is set.
                sqlTran.Rollback();
                exlog.InsException("SBWarehousingDAO.cs UpdateWarehousing", ex.Message);
                trinfo.StrException = "审核入库记录异常。";//异常
            }
            return trinfo;
        }


        /// <summary>
        /// 删除入库记录
        /// </summary>
        /// <param name="strId"></param>
        /// <returns></returns>
        public TransitInfo DelWarehousing(string strId)
        {
            // The result is reset so that a refused delete reports 0 rows from this call, not a
            // count left from an earlier one.
            trinfo = new TransitInfo();

            using SqlConnection conn = new(configstringDAO.DecryptLsString()); ;
            SqlCommand sqlComm_ = conn.CreateCommand();
            sqlComm_.CommandType = System.Data.CommandType.Text;
            // Only a record whose status differs from 通过 is deleted. An approved record or an
            // unknown id gives SuccessRows 0 without StrException. A NULL status also blocks
            // deletion, because NULL <> '通过' is not true in SQL. No stock row in sb_storage is
            // removed.
            sqlComm_.CommandText = "DELETE [sb_warehousing] WHERE id=@id AND audited <>'通过'";

            sqlComm_.Parameters.AddWithValue("@id", strId);
            try
            {
                if (conn.State == System.Data.ConnectionState.Closed)
                {
                    conn.Open();
                }
                // The count is 1 when the record was deleted, and 0 when it was approved or
                // absent.
                trinfo.SuccessRows = sqlComm_.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                exlog.InsException("SBWarehousingDAO.cs DelWarehousing", ex.Message);
                trinfo.StrException = "删除入库记录异常。";//异常
            }
            return trinfo;
        }


        //修改入库
        public TransitInfo UpdateWarehousing(string id, string strDevicename, string strType, string strConfiguration, int nTestingDays, string dtTesttestingtime, int nInitialinventory, decimal dUnitprice, string strSupplier, string strTransactor, string strProducers, string strInvoice, string strAcountingdocumentsid, DateTime dtWarrantydate, string strManager, string strLocation, string audited, string strPicurl, string strState)
        {
            // This overload edits an intake record in place. Its count goes into RowsCount rather
            // than SuccessRows, unlike every other write method here, so callers must read
            // RowsCount.
            trinfo = new TransitInfo();

            using SqlConnection conn = new(configstringDAO.DecryptLsString()); ;
            SqlCommand sqlComm = conn.CreateCommand();
            sqlComm.CommandType = System.Data.CommandType.Text;
            // Device number, category, unit, serial number and the auditor fields are not in the
            // SET list, so an edit cannot change them. Every listed column is overwritten, so
            // callers must pass the current value for fields they do not mean to change.
            sqlComm.CommandText = "UPDATE sb_warehousing SET devicename=@devicename,type=@type,configuration=@configuration,testingdays=@testingdays,testingtime=@testingtime,initialinventory=@initialinventory,unitprice=@unitprice,supplier=@supplier,transactor=@transactor, producers=@producers,invoice=@invoice,accountingdocumentsid=@accountingdocumentsid,warrantydate=@warrantydate,manager=@manager,intostoragetime=@intostoragetime,location=@location,audited=@audited,picurl=@picurl,state=@state where id=@id";

            sqlComm.Parameters.AddWithValue("@id", id);
            sqlComm.Parameters.AddWithValue("@devicename", strDevicename);
            sqlComm.Parameters.AddWithValue("@type", strType);
            sqlComm.Parameters.AddWithValue("@configuration", strConfiguration);
            sqlComm.Parameters.AddWithValue("@testingdays", nTestingDays);
            // A test time is kept only for a single unit (quantity 1) with a positive test period.
            // Otherwise it is cleared to NULL, whatever was passed.
            if (nTestingDays>0 && nInitialinventory == 1)
            {
                // Example: 7 testing days with quantity 1 keeps the passed test time, while 7 days
                // with quantity 3, or 0 days with quantity 1, stores NULL instead.
                sqlComm.Parameters.AddWithValue("@testingtime", dtTesttestingtime);
            }
            else
            {
                sqlComm.Parameters.AddWithValue("@testingtime", System.DBNull.Value);
            }
            // The quantity is stored as passed and is not pushed to sb_storage; only the approval
            // overloads write stock.
            sqlComm.Parameters.AddWithValue("@initialinventory", nInitialinventory);

            sqlComm.Parameters.AddWithValue("@unitprice", dUnitprice);
            sqlComm.Parameters.AddWithValue("@supplier", strSupplier);
            sqlComm.Parameters.AddWithValue("@transactor", strTransactor);
            sqlComm.Parameters.AddWithValue("@producers", strProducers);
            sqlComm.Parameters.AddWithValue("@invoice", strInvoice);
            sqlComm.Parameters.AddWithValue("@accountingdocumentsid", strAcountingdocumentsid);
            // The warranty date is always written as a value here, unlike on insert, so an edit
            // cannot clear it to NULL.
            sqlComm.Parameters.AddWithValue("@warrantydate", dtWarrantydate);
            sqlComm.Parameters.AddWithValue("@manager", strManager);
            // Editing resets the intake time to now. This moves the record in the date-range
            // reports and to the top of SelectDevice().
            sqlComm.Parameters.AddWithValue("@intostoragetime", System.DateTime.Now);
            sqlComm.Parameters.AddWithValue("@location", strLocation);
            // The audited value is taken from the caller, so an edit can change the approval
            // status without going through an approval overload.
            sqlComm.Parameters.AddWithValue("@audited", audited);
            sqlComm.Parameters.AddWithValue("@picurl", strPicurl);
            sqlComm.Parameters.AddWithValue("@state", strState);
            try
            {
                if (conn.State == System.Data.ConnectionState.Closed)
                {
                    conn.Open();
                }
                // The count is 1 when the id exists and 0 when it does not; SuccessRows is left
                // unset in both cases.
                trinfo.RowsCount = sqlComm.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                exlog.InsException("SBWarehousingDAO.cs UpdateWarehousing", ex.Message);
                // The SQL error text goes only to the log, and the caller receives this fixed
                // message with RowsCount unset.
                trinfo.StrException = "修改入库异常。";//异常
            }
            return trinfo;
        }
    }
}
