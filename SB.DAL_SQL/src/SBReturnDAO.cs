/*
 * Reads and writes device return records in the sb_return table over SQL Server, and keeps the
 * related sb_lend borrowing rows and sb_storage inventory counts in step with them. Each method
 * opens its own connection from the string returned by configstringDAO.DecryptLsString() and runs
 * parameterised SQL. Results come back in a TransitInfo (rows affected) or a DataSetInfo (a filled
 * DataSet); RowsReturnTesting returns a plain int instead. An exception raised inside a method's
 * try block is logged through exlog, and the method returns its result object with StrException
 * set rather than rethrowing. Two methods change three tables inside one transaction: the int
 * overload of Ins records a return as it happens, and the five-argument UpdateReturn marks an
 * existing sb_return row as "已还" after reading its lend row through lendDAO.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;

namespace SB.DAL_SQL
{
    /// <summary>
    /// Stateless apart from the result fields below, so one instance can serve many calls in
    /// sequence.
    /// </summary>
    public class SBReturnDAO
    {
        /// <summary>
        /// Used only in the five-argument UpdateReturn, as the format argument when lend quantities
        /// are parsed.
        /// </summary>
        private readonly Mg mg = new Mg();
        /// <summary>
        /// Shared result holder. Every TransitInfo method assigns a new object here before it runs,
        /// so an object returned to a caller is not modified by later calls.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Shared result holder for the query methods, replaced on each call like trinfo. The
        /// five-argument UpdateReturn also overwrites it with the lend lookup result.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();

        /// <summary>
        /// Receives every caught exception as a location tag plus ex.Message. Only the message text
        /// is passed on, not the stack trace.
        /// </summary>
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        /// <summary>
        /// Used only by the five-argument UpdateReturn, to load the lend row before any update
        /// runs.
        /// </summary>
        private readonly SBLendDAO lendDAO = new SBLendDAO();
        /// <summary>
        /// Supplies the connection string that every method passes to a new SqlConnection.
        /// </summary>
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();

        /// <summary>
        /// Records a completed return in one transaction: it inserts an sb_return row stamped "已还",
        /// adds nReturnnumber to the lend row's returnnumber and sets its state to "已还", and adds
        /// the same amount to the device's actualinventory. Callers pick this overload over the
        /// decimal one by passing an int quantity. The lend state is set to "已还" whatever quantity
        /// is still outstanding on the lend row.
        /// </summary>
        public TransitInfo Ins(string Lendid, string strDevicenumber, string strDevicename, string strCategories, string strType, string strConfiguration, string strUnit, int nReturnnumber, string strReturnnote, string strLenderid, string strLender, string strManager)
        {
            // A fresh result object per call, so SuccessRows starts unset and a value from a
            // previous call is not carried over.
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {          
                SqlCommand insertcmd = conn.CreateCommand();
                insertcmd.CommandType = CommandType.Text;
                // Column list and VALUES list must stay in the same order. returnstate and
                // returndate come from this method rather than from the caller.
                insertcmd.CommandText = "INSERT INTO sb_return (lendid,devicenumber,devicename,categories,type,configuration,unit,returnnumber,returnnote,lenderid,lender,returnstate,returndate,manager) VALUES (@lendid,@devicenumber,@devicename,@categories,@type,@configuration,@unit,@returnnumber,@returnnote,@lenderid,@lender,@returnstate,@returndate,@manager)";

                insertcmd.Parameters.AddWithValue("@lendid", Lendid);
                insertcmd.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                insertcmd.Parameters.AddWithValue("@devicename", strDevicename);
                insertcmd.Parameters.AddWithValue("@categories", strCategories);
                insertcmd.Parameters.AddWithValue("@type", strType);
                insertcmd.Parameters.AddWithValue("@configuration", strConfiguration);
                insertcmd.Parameters.AddWithValue("@unit", strUnit);
                insertcmd.Parameters.AddWithValue("@returnnumber", nReturnnumber);
                insertcmd.Parameters.AddWithValue("@returnnote", strReturnnote);
                insertcmd.Parameters.AddWithValue("@lenderid", strLenderid);
                insertcmd.Parameters.AddWithValue("@lender", strLender);
                // Marks the new record as already returned. The decimal overload writes "待还"
                // instead, and the query methods filter on these literal values.
                insertcmd.Parameters.AddWithValue("@returnstate", "已还");
                // Uses the application server's local clock rather than the database server's
                // clock.
                insertcmd.Parameters.AddWithValue("@returndate", DateTime.Now);
                insertcmd.Parameters.AddWithValue("@manager", strManager);


                // Adds the returned quantity to the running total on the lend row that Lendid
                // names. A Lendid that matches no row leaves RowCount2 at 0.
                SqlCommand updatecmd = conn.CreateCommand();//更新借用表
                updatecmd.CommandType = CommandType.Text;
                updatecmd.CommandText = "UPDATE sb_lend SET devicestate=@devicestate,returnnumber=returnnumber+@returnnumber WHERE id=@id";
                updatecmd.Parameters.AddWithValue("@devicestate", "已还");
                updatecmd.Parameters.AddWithValue("@returnnumber", nReturnnumber);
                updatecmd.Parameters.AddWithValue("@id", Lendid);

                // Puts the returned units back into stock. The device is matched by device number,
                // so if several sb_storage rows share that number, each of them is increased.
                SqlCommand UpdateStoragecmd = conn.CreateCommand();//更新库存表 实际库存
                UpdateStoragecmd.CommandType = CommandType.Text;
                UpdateStoragecmd.CommandText = "UPDATE sb_storage SET actualinventory= actualinventory+@returnnumber WHERE devicenumber =@devicenumber";
                UpdateStoragecmd.Parameters.AddWithValue("@returnnumber", nReturnnumber);
                UpdateStoragecmd.Parameters.AddWithValue("@devicenumber", strDevicenumber);

                // The connection and transaction are created before the try block, so an exception
                // while opening or calling BeginTransaction goes straight to the caller without
                // being logged or turned into StrException.
                if (conn.State == ConnectionState.Closed)
                {
                    conn.Open();
                }

                // All three commands must be given this transaction before they run. SqlCommand
                // refuses to execute on a connection that has a pending local transaction unless
                // its Transaction property is set.
                SqlTransaction sqlTransaction = conn.BeginTransaction();

                try
                {
                    insertcmd.Transaction = sqlTransaction;
                    updatecmd.Transaction = sqlTransaction;
                    UpdateStoragecmd.Transaction = sqlTransaction;

                    // The order is insert, then lend update, then stock update. An exception at
                    // any step skips the rest and leads to the rollback in the catch block.
                    int RowCount1 = insertcmd.ExecuteNonQuery();
                    int RowCount2 = updatecmd.ExecuteNonQuery();
                    int RowCount3 = UpdateStoragecmd.ExecuteNonQuery();
                    // SuccessRows becomes 1 only when every statement matched a row. For example,
                    // counts of 1, 1 and 0 (no storage row for the device) leave SuccessRows
                    // unset.
                    if (RowCount1 > 0 && RowCount2 > 0 && RowCount3 > 0)
                    {
                        trinfo.SuccessRows = 1;
                    }

                    // Commits whatever the row counts were, so a statement that matched no row
                    // does not undo the other two. The five-argument UpdateReturn rolls back in
                    // that case instead.
                    sqlTransaction.Commit();
                }
                catch (Exception ex)
                {
                    // Rolls back all three statements, so a failed stock update also removes the
                    // inserted return row.
                    sqlTransaction.Rollback();
                    exlog.InsException("SBReturnDAO.cs Ins", ex.Message);
                    trinfo.StrException = "归还异常。";
                    // The caller sees StrException set and SuccessRows never set to 1.
                    return trinfo;
                }
                return trinfo;
            }
        }

        /// <summary>
        /// Records a pending return: it inserts one sb_return row with state "待还" and touches
        /// neither sb_lend nor sb_storage. The decimal type of nReturnnumber is all that separates
        /// this overload from the transactional int overload above.
        /// </summary>
        public TransitInfo Ins(string strLendid, string strDevicenumber, string strDevicename, string strCategories, string strType, string strConfiguration, string strUnit, decimal nReturnnumber, string strReturnnote, string strLenderid, string strLender, string strManager)
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand insertcmd = conn.CreateCommand();
                insertcmd.CommandType = CommandType.Text;
                insertcmd.CommandText = "INSERT INTO sb_return (lendid,devicenumber,devicename,categories,type,configuration,unit,returnnumber,returnnote,lenderid,lender,returnstate,returndate,manager) VALUES (@lendid,@devicenumber,@devicename,@categories,@type,@configuration,@unit,@returnnumber,@returnnote,@lenderid,@lender,@returnstate,@returndate,@manager)";

                insertcmd.Parameters.AddWithValue("@lendid", strLendid);
                insertcmd.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                insertcmd.Parameters.AddWithValue("@devicename", strDevicename);
                insertcmd.Parameters.AddWithValue("@categories", strCategories);
                insertcmd.Parameters.AddWithValue("@type", strType);
                insertcmd.Parameters.AddWithValue("@configuration", strConfiguration);
                insertcmd.Parameters.AddWithValue("@unit", strUnit);
                insertcmd.Parameters.AddWithValue("@returnnumber", nReturnnumber);
                insertcmd.Parameters.AddWithValue("@returnnote", strReturnnote);
                insertcmd.Parameters.AddWithValue("@lenderid", strLenderid);
                insertcmd.Parameters.AddWithValue("@lender", strLender);
                // "待还" marks the row as awaiting return. The five-argument UpdateReturn later
                // changes a row's state to "已还" by id.
                insertcmd.Parameters.AddWithValue("@returnstate", "待还");
                insertcmd.Parameters.AddWithValue("@returndate", DateTime.Now);
                insertcmd.Parameters.AddWithValue("@manager", strManager);

                // Unlike the int overload, opening the connection happens inside the try block, so
                // connection failures are logged and reported through StrException.
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // SuccessRows holds the raw insert count, normally 1.
                    trinfo.SuccessRows = insertcmd.ExecuteNonQuery();

               }
                catch (Exception ex)
                {
                    exlog.InsException("SBReturnDAO.cs Ins", ex.Message);
                    trinfo.StrException = "添加待还记录异常。";
                    return trinfo;
                }
                return trinfo;
            }

        }

     

        /// <summary>
        /// Loads every return line that shares a receipt id, together with device details from
        /// sb_storage, lend details from sb_lend and the category name from sb_categories. Because
        /// all joins are LEFT JOINs, a return line with no matching storage, lend or category row
        /// still appears, with those columns null.
        /// </summary>
        public DataSetInfo SelectReceiptId(string strReceiptid)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // notreturnnumber is the lend quantity still outstanding, lendnumber minus
                // returnnumber; for example 10 lent with 4 returned gives 6. Style 20 in CONVERT
                // formats the dates as yyyy-mm-dd hh:mi:ss text, so those columns reach the
                // DataSet as strings, not DateTime.
                cmd.CommandText = "select sb_return.receiptid,sb_return.devicenumber,sb_categories.[categories],sb_return.returnnumber,sb_return.returnnote,sb_return.lenderid,sb_return.lender,CONVERT(varchar(100),sb_return.[returndate],20) AS returndate,sb_return.manager, sb_storage.devicename,sb_storage.type,sb_storage.configuration,sb_storage.unit, sb_lend.lendnote,sb_lend.lendnumber,sb_lend.lendnumber-sb_lend.returnnumber as notreturnnumber,CONVERT(varchar(100),sb_lend.[lenddate],20) AS lenddate from [sb_return] left join sb_storage on sb_return.devicenumber = sb_storage.devicenumber left join sb_lend on sb_return.lendid= sb_lend.id  LEFT JOIN sb_categories ON sb_return.categories=sb_categories.number where sb_return.receiptid=@receiptid";
                cmd.Parameters.AddWithValue("@receiptid", strReceiptid);

                SqlDataAdapter adap = new SqlDataAdapter();
                DataSet ds1 = new DataSet();
                adap.SelectCommand = cmd;

                try
                {
                    adap.Fill(ds1);
                    dsinfo.Ds = ds1;
                    return dsinfo;
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBReturnDAO.cs SelectReceiptId", ex.Message);
                    dsinfo.StrException = "查询归还记录异常。";
                    return dsinfo;
                }
            }
        }

        /// <summary>
        /// Fetches the raw sb_return row or rows whose id equals Id. Any type conversion of the
        /// string parameter is left to SQL Server.
        /// </summary>
        public DataSetInfo SelectReturn(string Id)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select * from [sb_return] where id=@id ";
                cmd.Parameters.AddWithValue("@id", Id);

                SqlDataAdapter adap = new SqlDataAdapter();
                DataSet ds1 = new DataSet();
                adap.SelectCommand = cmd;

                try
                {
                    adap.Fill(ds1);
                    dsinfo.Ds = ds1;
                    return dsinfo;
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBReturnDAO.cs SelectReturn 1", ex.Message);
                    dsinfo.StrException = "查询归还记录异常。";
                    return dsinfo;
                }
            }
        }

        /// <summary>
        /// Lists one lender's return rows in a given state, in ascending id order, with device
        /// details from sb_storage and the lend row's note and remaining quantity.
        /// </summary>
        public DataSetInfo SelectReturn(string Lenderid, string Returnstate)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // sumreturnnumber is lendnumber minus returnnumber on the lend row, the quantity
                // not yet returned. It is null when the lend row is missing, because of the LEFT
                // JOIN.
                cmd.CommandText = "select sb_return.id,sb_return.lendid,sb_return.devicenumber,sb_return.returnnumber,sb_return.returnnote,sb_storage.devicename,sb_storage.type,sb_storage.configuration,sb_storage.unit,sb_lend.lendnote,sb_lend.lendnumber-sb_lend.returnnumber as sumreturnnumber from [sb_return] left join sb_storage on sb_return.devicenumber = sb_storage.devicenumber left join sb_lend on sb_return.lendid= sb_lend.id where sb_return.lenderid=@lenderid AND sb_return.returnstate=@returnstate  Order by sb_return.id ";
                cmd.Parameters.AddWithValue("@lenderid", Lenderid);
                cmd.Parameters.AddWithValue("@returnstate", Returnstate);

                SqlDataAdapter adap = new SqlDataAdapter();
                DataSet ds1 = new DataSet();
                adap.SelectCommand = cmd;

                try
                {
                    adap.Fill(ds1);
                    dsinfo.Ds = ds1;
                    return dsinfo;
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBReturnDAO.cs SelectReturn", ex.Message);
                    dsinfo.StrException = "查询归还记录异常。";
                    return dsinfo;
                }

            }
        }

        /// <summary>
        /// Returns raw sb_return columns only, without joins, for one lender and one state, in
        /// ascending id order.
        /// </summary>
        public DataSetInfo SelectReturnStaff(string strLenderid, string strReturnstate)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select * from [sb_return] where lenderid=@lenderid AND returnstate=@returnstate  Order by id ";
                cmd.Parameters.AddWithValue("@lenderid", strLenderid);
                cmd.Parameters.AddWithValue("@returnstate", strReturnstate);

                SqlDataAdapter adap = new SqlDataAdapter();
                DataSet ds1 = new DataSet();
                adap.SelectCommand = cmd;

                try
                {
                    adap.Fill(ds1);
                    dsinfo.Ds = ds1;
                    return dsinfo;
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBReturnDAO.cs SelectReturnStaff", ex.Message);
                    dsinfo.StrException = "查询归还记录异常。";
                    return dsinfo;
                }
            }
        }

        /// <summary>
        /// Returns one lender's return records from the last year, newest id first.
        /// </summary>
        public DataSetInfo SelectReturnStaffId(string strStaffid)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select * from [sb_return] WHERE lenderid=@lenderid AND returndate>@returndate order by id desc";
                cmd.Parameters.AddWithValue("@lenderid", strStaffid);
                // The cutoff is now minus one year on the application clock, and the comparison is
                // strict, so a record stamped exactly at the cutoff is excluded.
                cmd.Parameters.AddWithValue("@returndate", DateTime.Now.AddYears(-1));

                SqlDataAdapter adap = new SqlDataAdapter();
                DataSet ds1 = new DataSet();
                adap.SelectCommand = cmd;

                try
                {
                    adap.Fill(ds1);
                    dsinfo.Ds = ds1;
                    return dsinfo;
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBReturnDAO.cs SelectReturnStaffId", ex.Message);
                    dsinfo.StrException = "按条件查询近一年的归还记录异常。";
                    return dsinfo;
                }
            }
        }

        /// <summary>
        /// Returns one lender's return records within a date range, newest id first, with
        /// returndate formatted as text.
        /// </summary>
        public DataSetInfo SelectReturnStaffId(string strStaffid, DateTime dtStar, DateTime dtEnd)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = @"select  sb_return.[id]
                  ,sb_return.[lendid]
                  ,sb_return.[devicenumber]
                  ,sb_return.[devicename]
                  ,sb_return.[categories]
                  ,sb_return.[type]
                  ,sb_return.[configuration]
                  ,sb_return.[unit]
                  ,sb_return.[returnnumber]
                  ,sb_return.[returnnote]
                  ,sb_return.[lenderid]
                  ,sb_return.[lender]
                  ,sb_return.[returnstate]
	              ,CONVERT(varchar(100),sb_return.[returndate],20) AS returndate
                  ,sb_return.[manager]
                  ,sb_return.[receiptid] from [sb_return]  LEFT JOIN sb_categories ON sb_return.categories=sb_categories.number WHERE sb_return.lenderid=@lenderid AND sb_return.returndate>= @dtStar AND sb_return.returndate< @dtEnd order by sb_return.id desc";
                cmd.Parameters.AddWithValue("@lenderid", strStaffid);
                cmd.Parameters.AddWithValue("@dtStar", dtStar);
                // Adding a day and using < makes dtEnd inclusive by calendar day. If dtEnd is a
                // midnight, every record up to the next midnight is included; if dtEnd carries a
                // time of day, the cutoff moves forward by the same amount.
                cmd.Parameters.AddWithValue("@dtEnd", dtEnd.AddDays(1));

                SqlDataAdapter adap = new SqlDataAdapter();
                DataSet ds1 = new DataSet();
                adap.SelectCommand = cmd;

                try
                {
                    adap.Fill(ds1);
                    dsinfo.Ds = ds1;
                    return dsinfo;
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBReturnDAO.cs SelectReturnStaffId", ex.Message);
                    dsinfo.StrException = "按条件查询归还记录异常。";
                    return dsinfo;
                }
            }
        }

        /// <summary>
        /// Same result as the two-argument SelectReturn, plus the category name from sb_categories.
        /// </summary>
        public DataSetInfo SelectReturnT(string strLenderid, string strReturnstate)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // The category join comes first, but each LEFT JOIN is independent, so the order
                // does not change which sb_return rows appear.
                cmd.CommandText = "select sb_return.id,sb_return.lendid,sb_return.devicenumber,sb_categories.categories,sb_return.returnnumber,sb_return.returnnote,sb_storage.devicename,sb_storage.type,sb_storage.configuration,sb_storage.unit,sb_lend.lendnote,sb_lend.lendnumber-sb_lend.returnnumber as sumreturnnumber from [sb_return]  LEFT JOIN sb_categories ON sb_return.categories=sb_categories.number left join sb_storage on sb_return.devicenumber = sb_storage.devicenumber left join sb_lend on sb_return.lendid= sb_lend.id where sb_return.lenderid=@lenderid AND sb_return.returnstate=@returnstate Order by sb_return.id ";
                cmd.Parameters.AddWithValue("@lenderid", strLenderid);
                cmd.Parameters.AddWithValue("@returnstate", strReturnstate);

                SqlDataAdapter adap = new SqlDataAdapter();
                DataSet ds1 = new DataSet();
                adap.SelectCommand = cmd;

                try
                {
                    adap.Fill(ds1);
                    dsinfo.Ds = ds1;
                    return dsinfo;
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBReturnDAO.cs SelectReturnT 2", ex.Message);
                    dsinfo.StrException = "查询归还记录异常。";
                    return dsinfo;
                }
            }
        }

        /// <summary>
        /// Same as the two-argument SelectReturn, but only for rows whose returnnote is exactly
        /// "检测合格归还".
        /// </summary>
        public DataSetInfo SelectReturnTesting(string strLenderid, string strReturnstate)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select sb_return.id,sb_return.lendid,sb_return.devicenumber,sb_return.returnnumber,sb_return.returnnote,sb_storage.devicename,sb_storage.type,sb_storage.configuration,sb_storage.unit,sb_lend.lendnote,sb_lend.lendnumber-sb_lend.returnnumber as sumreturnnumber from [sb_return] left join sb_storage on sb_return.devicenumber = sb_storage.devicenumber left join sb_lend on sb_return.lendid= sb_lend.id where sb_return.lenderid=@lenderid AND sb_return.returnstate=@returnstate AND sb_return.returnnote=@returnnote Order by sb_return.id ";
                cmd.Parameters.AddWithValue("@lenderid", strLenderid);
                cmd.Parameters.AddWithValue("@returnstate", strReturnstate);
                // The note is a fixed literal matched exactly. A note with extra spaces or other
                // text does not match.
                cmd.Parameters.AddWithValue("@returnnote", "检测合格归还");

                SqlDataAdapter adap = new SqlDataAdapter();
                DataSet ds1 = new DataSet();
                adap.SelectCommand = cmd;

                try
                {
                    adap.Fill(ds1);
                    dsinfo.Ds = ds1;
                    return dsinfo;
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBReturnDAO.cs SelectReturnTesting 2", ex.Message);
                    dsinfo.StrException = "查询归还记录异常。";
                    return dsinfo;
                }
            }
        }

        /// <summary>
        /// Counts one lender's return rows for one device in a given state whose note is "检测合格归还".
        /// Returns 0 when the query fails, so a failure cannot be told apart from an empty result.
        /// </summary>
        public int RowsReturnTesting(string strLenderid, string strDevicenumber, string strReturnstate)
        {
            int nRows = 0;
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // COUNT(*) always returns exactly one row, so ExecuteScalar returns a value even
                // when nothing matches.
                cmd.CommandText = "select COUNT(*) from [sb_return] where lenderid=@lenderid AND returnstate=@returnstate AND returnnote=@returnnote AND devicenumber =@devicenumber ";
                cmd.Parameters.AddWithValue("@lenderid", strLenderid);
                cmd.Parameters.AddWithValue("@returnstate", strReturnstate);
                cmd.Parameters.AddWithValue("@returnnote", "检测合格归还");
                cmd.Parameters.AddWithValue("@devicenumber", strDevicenumber);

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // The null check only guards against ExecuteScalar returning null. COUNT(*)
                    // itself yields 0 when no rows match.
                    object result = cmd.ExecuteScalar();
                    if (result != null)
                    {
                        // Converting to a 16-bit integer means a count above 32767 throws
                        // OverflowException. That exception is caught below, and the method
                        // returns 0.
                        nRows = Convert.ToInt16(result);
                    }
                    // An explicit close is redundant next to the using block, but it is harmless.
                    conn.Close();
                    return nRows;
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBReturnDAO.cs RowsReturnTesting", ex.Message);
                    return nRows;
                }
            }
        }

        /// <summary>
        /// Returns the ten lowest-id return rows in a given state, across all lenders, with
        /// returndate formatted as text.
        /// </summary>
        public DataSetInfo SelectReturnState(string strReturnstate)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // TOP 10 together with ORDER BY id ascending picks the oldest records by id, not
                // the most recent.
                cmd.CommandText = @"select TOP 10 sb_return.[id]
                  ,sb_return.[lendid]
                  ,sb_return.[devicenumber]
                  ,sb_return.[devicename]
                  ,sb_return.[categories]
                  ,sb_return.[type]
                  ,sb_return.[configuration]
                  ,sb_return.[unit]
                  ,sb_return.[returnnumber]
                  ,sb_return.[returnnote]
                  ,sb_return.[lenderid]
                  ,sb_return.[lender]
                  ,sb_return.[returnstate]
	               ,CONVERT(varchar(100),sb_return.[returndate],20) AS returndate
                  ,sb_return.[manager]
                  ,sb_return.[receiptid] from sb_return  LEFT JOIN sb_categories ON sb_return.categories=sb_categories.number where sb_return.returnstate=@returnstate  Order by sb_return.id ";
                cmd.Parameters.AddWithValue("@returnstate", strReturnstate);

                SqlDataAdapter adap = new SqlDataAdapter();
                DataSet ds1 = new DataSet();
                adap.SelectCommand = cmd;

                try
                {
                    adap.Fill(ds1);
                    dsinfo.Ds = ds1;
                    return dsinfo;
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBReturnDAO.cs SelectReturnState", ex.Message);
                    dsinfo.StrException = "查询归还记录异常。";
                    return dsinfo;
                }

            }
        }

        /// <summary>
        /// Returns up to nRows of one lender's raw return rows in a given state, lowest id first.
        /// </summary>
        public DataSetInfo SelectReturnState(int nRows, string strReturnstate, string strLenderid)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // nRows is an int, so it is written into the SQL text as plain digits. A value of
                // 0 returns an empty table.
                cmd.CommandText = "select TOP " + nRows + " * from sb_return where returnstate=@returnstate AND lenderid=@lenderid  Order by id ";
                cmd.Parameters.AddWithValue("@returnstate", strReturnstate);
                cmd.Parameters.AddWithValue("@lenderid", strLenderid);

                SqlDataAdapter adap = new SqlDataAdapter();
                DataSet ds1 = new DataSet();
                adap.SelectCommand = cmd;

                try
                {
                    adap.Fill(ds1);
                    dsinfo.Ds = ds1;
                    return dsinfo;
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBReturnDAO.cs SelectReturnState 3", ex.Message);
                    dsinfo.StrException = "查询归还记录异常。";
                    return dsinfo;
                }

            }
        }

        /// <summary>
        /// Lists each distinct lenderid and lender pair that still has a lend row for the device
        /// whose state is not "已还". It reads sb_lend, not sb_return.
        /// </summary>
        public DataSetInfo SelectLendDevicenumberDistinctLender(string strDevicenumber)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Under SQL comparison rules, a row whose devicestate is NULL fails != as well, so
                // such rows are not listed.
                cmd.CommandText = "select Distinct lenderid,lender from sb_lend where devicenumber=@devicenumber AND devicestate!=@devicestate";
                cmd.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                cmd.Parameters.AddWithValue("@devicestate", "已还");

                SqlDataAdapter adap = new SqlDataAdapter();
                DataSet ds1 = new DataSet();
                adap.SelectCommand = cmd;

                try
                {
                    adap.Fill(ds1);
                    dsinfo.Ds = ds1;
                    return dsinfo;
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBReturnDAO.cs SelectLendDevicenumberDistinctLender", ex.Message);
                    dsinfo.StrException = "查询异常。";
                    return dsinfo;
                }
            }
        }

        /// <summary>
        /// Overwrites the quantity, date and manager on every sb_return row with this lend id, and
        /// stores the row count in SuccessRows. sb_lend and sb_storage are not touched.
        /// </summary>
        public TransitInfo UpdateReturn(string Lendid, decimal Returnnumber, string Manager)
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // The filter is lendid, not id, so if one lend has several return rows, they all
                // receive the same quantity.
                cmd.CommandText = "UPDATE sb_return SET returnnumber=@returnnumber,returndate =@returndate,manager=@manager WHERE lendid=@lendid ";

                cmd.Parameters.AddWithValue("@returnnumber", Returnnumber);
                cmd.Parameters.AddWithValue("@returndate", DateTime.Now);
                cmd.Parameters.AddWithValue("@lendid", Lendid);
                cmd.Parameters.AddWithValue("@manager", Manager);

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();

                }
                catch (Exception ex)
                {
                    exlog.InsException("SBReturnDAO.cs UpdateReturn", ex.Message);
                    trinfo.StrException = "更新待还数量异常。";
                    return trinfo;
                }
                return trinfo;
            }

        }

        /// <summary>
        /// Same as the three-argument UpdateReturn, but also replaces returnnote on every row for
        /// the lend id.
        /// </summary>
        public TransitInfo UpdateReturn(string Lendid, decimal Returnnumber, string strReturnnote, string strManager)
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // The returnnote written here is what SelectReturnTesting and RowsReturnTesting
                // filter on, so a note other than "检测合格归还" removes the rows from their results.
                cmd.CommandText = "UPDATE sb_return SET returnnumber=@returnnumber,returnnote=@returnnote,returndate =@returndate, manager=@manager WHERE lendid=@lendid ";

                cmd.Parameters.AddWithValue("@returnnumber", Returnnumber);
                cmd.Parameters.AddWithValue("@returnnote", strReturnnote);
                cmd.Parameters.AddWithValue("@returndate", DateTime.Now);
                cmd.Parameters.AddWithValue("@lendid", Lendid);
                cmd.Parameters.AddWithValue("@manager", strManager);


                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();

                }
                catch (Exception ex)
                {
                    exlog.InsException("SBReturnDAO.cs UpdateReturn", ex.Message);
                    trinfo.StrException = "更新待还数量异常。";
                    return trinfo;
                }
                return trinfo;
            }

        }

        /// <summary>
        /// Deletes every sb_return row tied to a lend id, whatever their state. SuccessRows holds
        /// the number removed, which may be 0.
        /// </summary>
        public TransitInfo DelReturn(string strLendid)
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "DELETE sb_return WHERE lendid=@lendid ";

                cmd.Parameters.AddWithValue("@lendid", strLendid);

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();

                }
                catch (Exception ex)
                {
                    exlog.InsException("SBReturnDAO.cs DelReturn", ex.Message);
                    trinfo.StrException = "删除待还异常。";
                    return trinfo;
                }
                return trinfo;
            }

        }
        /// <summary>
        /// Deletes the single sb_return row with this id. SuccessRows is 0 if the id matched
        /// nothing.
        /// </summary>
        public TransitInfo DelReturnA(string id)
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "DELETE sb_return WHERE id=@id ";

                cmd.Parameters.AddWithValue("@id", id);

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();

                }
                catch (Exception ex)
                {
                    exlog.InsException("SBReturnDAO.cs DelReturnA", ex.Message);
                    trinfo.StrException = "删除待还异常。";
                    return trinfo;
                }
                return trinfo;
            }

        }

        /// <summary>
        /// Removes one lender's return rows whose quantity is zero.
        /// </summary>
        public TransitInfo DelReturn0(string strLenderid)
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // The '0' literal is converted by SQL Server to the column's type before
                // comparing, so this matches a stored numeric zero.
                cmd.CommandText = "DELETE sb_return WHERE returnnumber='0' AND lenderid=@lenderid";

                cmd.Parameters.AddWithValue("@lenderid", strLenderid);

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();

                }
                catch (Exception ex)
                {
                    exlog.InsException("SBReturnDAO.cs DelReturn0", ex.Message);
                    trinfo.StrException = "删除待还异常。";
                    return trinfo;
                }
                return trinfo;
            }

        }


        /// <summary>
        /// Marks one sb_return row as "已還" returned: it stamps the receipt id, date and manager,
        /// adds nReturnnumber to the lend row's returnnumber and to the device's actualinventory,
        /// and sets the lend state from the quantity still outstanding. The three updates commit
        /// only together.
        /// </summary>
        public TransitInfo UpdateReturn(string nId, string strReceiptid, string strLendid, Int32 nReturnnumber, string strManager)
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {

                // Outstanding quantity on the lend row before this return: lendnumber minus
                // returnnumber.
                int nsumreturnnumber = 0;   //应还数量
                // Stays "已借" (still lent) unless this return covers the whole outstanding
                // quantity.
                string strDevicestate = "已借";  //借用状态

                // The lend row is read before this method opens its own connection, so it is not
                // part of the transaction below.
                dsinfo = lendDAO.SelectLendId(strLendid);
                if (dsinfo.StrException != null)
                {
                    trinfo.StrException = dsinfo.StrException;
                    return trinfo;
                }
                // An empty result means the lend id is unknown. The method stops before any update
                // and reports "未查到借用记录。".
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    // Both columns are read as text and parsed, so a non-integer value throws
                    // here. This code is outside any try block, so that exception reaches the
                    // caller.
                    nsumreturnnumber = Convert.ToInt32(dsinfo.Ds.Tables[0].Rows[0]["lendnumber"].ToString(), mg.Cu()) - Convert.ToInt32(dsinfo.Ds.Tables[0].Rows[0]["returnnumber"].ToString(), mg.Cu());
                    // Example: lendnumber 10, returnnumber 4 gives 6 outstanding. Returning 6 or
                    // more sets "已还"; returning 5 leaves "已借", and the lend row's returnnumber
                    // becomes 9.
                    if (nReturnnumber >= nsumreturnnumber)
                    {
                        strDevicestate = "已还";
                    }

                }
                else
                {
                    // Only the empty-result case reaches this branch.
                    trinfo.StrException = "未查到借用记录。";
                    return trinfo;
                }

                SqlCommand updateReturncmd = conn.CreateCommand();
                updateReturncmd.CommandType = CommandType.Text;
                // Updates the row by its own id. The quantity on the return row is left as stored;
                // only the lend and storage rows receive nReturnnumber.
                updateReturncmd.CommandText = "UPDATE sb_return SET receiptid =@receiptid,returnstate=@returnstate, returndate=@returndate,  manager=@manager WHERE id=@id";

                updateReturncmd.Parameters.AddWithValue("@receiptid", strReceiptid);
                updateReturncmd.Parameters.AddWithValue("@returnstate", "已还");
                updateReturncmd.Parameters.AddWithValue("@returndate", DateTime.Now);
                updateReturncmd.Parameters.AddWithValue("@manager", strManager);
                updateReturncmd.Parameters.AddWithValue("@id", nId);

                SqlCommand updatelendcmd = conn.CreateCommand();
                updatelendcmd.CommandType = CommandType.Text;
                // Uses the state decided above rather than a fixed "已还", unlike the int overload
                // of Ins.
                updatelendcmd.CommandText = "UPDATE sb_lend SET devicestate=@devicestate,returnnumber=returnnumber+@returnnumber WHERE id=@id";

                updatelendcmd.Parameters.AddWithValue("@devicestate", strDevicestate);
                updatelendcmd.Parameters.AddWithValue("@returnnumber", nReturnnumber);
                updatelendcmd.Parameters.AddWithValue("@id", strLendid);

                SqlCommand UpdateStoragecmd = conn.CreateCommand();//更新库存表 实际库存
                UpdateStoragecmd.CommandType = CommandType.Text;
                UpdateStoragecmd.CommandText = "UPDATE sb_storage SET actualinventory= actualinventory+@returnnumber WHERE devicenumber =@devicenumber";

                UpdateStoragecmd.Parameters.AddWithValue("@returnnumber", nReturnnumber);
                // The device number comes from the lend row, not from the return row or from the
                // caller.
                UpdateStoragecmd.Parameters.AddWithValue("@devicenumber", dsinfo.Ds.Tables[0].Rows[0]["devicenumber"].ToString());

                // Opening the connection and beginning the transaction happen outside the try
                // block, so failures here reach the caller unlogged.
                if (conn.State == ConnectionState.Closed)
                {
                    conn.Open();
                }

                // All three commands are given this transaction before any of them runs.
                SqlTransaction sqlTransaction = conn.BeginTransaction();

                try
                {
                    updateReturncmd.Transaction = sqlTransaction;
                    updatelendcmd.Transaction = sqlTransaction;
                    UpdateStoragecmd.Transaction = sqlTransaction;

                    // The order is return row, then lend row, then stock. Because rollback undoes
                    // all three, this order has no lasting effect when a later step matches
                    // nothing.
                    int RowCount1 = updateReturncmd.ExecuteNonQuery();
                    int RowCount2 = updatelendcmd.ExecuteNonQuery();
                    int RowCount3 = UpdateStoragecmd.ExecuteNonQuery();
                    // SuccessRows is 1 only if every statement matched a row; when one of them
                    // matched nothing, all three are rolled back.
                    if (RowCount1 > 0 && RowCount2 > 0 && RowCount3 > 0)
                    {
                        trinfo.SuccessRows = 1;
                        sqlTransaction.Commit();
                    }
                    else
                    {
                        // Nothing is logged and StrException stays null, so SuccessRows not being
                        // 1 is the only sign of this outcome.
                        sqlTransaction.Rollback();
                    }
                }
                catch (Exception ex)
                {
                    // Rolls back any statements that had already run before the failure.
                    sqlTransaction.Rollback();
                    exlog.InsException("SBReturnDAO.cs UpdateReturn", ex.Message);
                    trinfo.StrException = "更新归还状态异常。";
                    return trinfo;
                }
                return trinfo;
            }

        }

        /// <summary>
        /// Lists return records between two dates, newest id first, either for one category number
        /// or for all categories.
        /// </summary>
        public DataSetInfo SelectCategories(string Categories, DateTime dtStar, DateTime dtEnd)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                string strCategorisesSql = "";
                // The literal "所有" (all) drops the category filter. Any other value, including
                // null or an empty string, adds an exact match on sb_return.categories.
                if (!string.Equals(Categories, "所有", StringComparison.Ordinal))
                {
                    strCategorisesSql = "sb_return.categories=@categories AND";
                }
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = @"select  sb_return.[id]
                  ,sb_return.[lendid]
                  ,sb_return.[devicenumber]
                  ,sb_return.[devicename]
                  ,sb_categories.[categories]
                  ,sb_return.[type]
                  ,sb_return.[configuration]
                  ,sb_return.[unit]
                  ,sb_return.[returnnumber]
                  ,sb_return.[returnnote]
                  ,sb_return.[lenderid]
                  ,sb_return.[lender]
                  ,sb_return.[returnstate]
	               ,CONVERT(varchar(100),sb_return.[returndate],20) AS returndate
                  ,sb_return.[manager]
                  ,sb_return.[receiptid] from [sb_return] LEFT JOIN sb_categories ON sb_return.categories=sb_categories.number  WHERE " + strCategorisesSql + " sb_return.returndate>= @dtStar AND sb_return.returndate<= @dtEnd order by sb_return.id desc";

                // Added even when the filter text leaves @categories out of the query. An unused
                // parameter does not cause an error.
                cmd.Parameters.AddWithValue("@categories", Categories);
                cmd.Parameters.AddWithValue("@dtStar", dtStar);
                // Sets the upper bound to one second before the next day when dtEnd is a midnight,
                // and <= makes that second inclusive.
                cmd.Parameters.AddWithValue("@dtEnd", dtEnd.AddDays(1).AddSeconds(-1));

                SqlDataAdapter adap = new SqlDataAdapter();
                DataSet ds1 = new DataSet();
                adap.SelectCommand = cmd;

                try
                {
                    adap.Fill(ds1);
                    dsinfo.Ds = ds1;
                    return dsinfo;
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBReturnDAO.cs SelectCategories", ex.Message);
                    dsinfo.StrException = "按条件查询记录异常。";
                    return dsinfo;
                }
            }
        }

        /// <summary>
        /// Finds return records by device: an exact device-number match or a device name containing
        /// the text, newest id first.
        /// </summary>
        public DataSetInfo SelectDevice(string Device)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = @"select  sb_return.[id]
                  ,sb_return.[lendid]
                  ,sb_return.[devicenumber]
                  ,sb_return.[devicename]
                  ,sb_categories.[categories]
                  ,sb_return.[type]
                  ,sb_return.[configuration]
                  ,sb_return.[unit]
                  ,sb_return.[returnnumber]
                  ,sb_return.[returnnote]
                  ,sb_return.[lenderid]
                  ,sb_return.[lender]
                  ,sb_return.[returnstate]
	               ,CONVERT(varchar(100),sb_return.[returndate],20) AS returndate
                  ,sb_return.[manager]
                  ,sb_return.[receiptid] from [sb_return]  LEFT JOIN sb_categories ON sb_return.categories=sb_categories.number  WHERE sb_return.devicenumber=@devicenumber OR sb_return.devicename LIKE @devicename order by sb_return.id desc";

                cmd.Parameters.AddWithValue("@devicenumber", Device);
                // The input is wrapped in % on both sides without escaping, so any %, _ or [ typed
                // by the user also act as LIKE wildcards. An empty string matches every non-null
                // devicename.
                cmd.Parameters.AddWithValue("@devicename", "%" + Device + "%");

                SqlDataAdapter adap = new SqlDataAdapter();
                DataSet ds1 = new DataSet();
                adap.SelectCommand = cmd;

                try
                {
                    adap.Fill(ds1);
                    dsinfo.Ds = ds1;
                    return dsinfo;
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBReturnDAO.cs SelectDevice", ex.Message);
                    dsinfo.StrException = "按条件查询记录异常。";
                    return dsinfo;
                }
            }
        }

        /// <summary>
        /// Finds return records by lender between two dates: the lender id matches exactly, or the
        /// lender name contains the text. The results are newest id first.
        /// </summary>
        public DataSetInfo SelectStaff(string Staff, DateTime dtStar, DateTime dtEnd)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // The parentheses keep the OR inside the lender test, so the date range applies to
                // both branches.
                cmd.CommandText = @"select  sb_return.[id]
                  ,sb_return.[lendid]
                  ,sb_return.[devicenumber]
                  ,sb_return.[devicename]
                  ,sb_categories.[categories]
                  ,sb_return.[type]
                  ,sb_return.[configuration]
                  ,sb_return.[unit]
                  ,sb_return.[returnnumber]
                  ,sb_return.[returnnote]
                  ,sb_return.[lenderid]
                  ,sb_return.[lender]
                  ,sb_return.[returnstate]
	               ,CONVERT(varchar(100),sb_return.[returndate],20) AS returndate
                  ,sb_return.[manager]
                  ,sb_return.[receiptid] from [sb_return] LEFT JOIN sb_categories ON sb_return.categories=sb_categories.number WHERE (sb_return.lenderid=@lenderid OR sb_return.lender LIKE @lender) AND  sb_return.returndate>= @dtStar AND sb_return.returndate<= @dtEnd order by sb_return.id desc";

                cmd.Parameters.AddWithValue("@lenderid", Staff);
                cmd.Parameters.AddWithValue("@lender", "%" + Staff + "%");
                cmd.Parameters.AddWithValue("@dtStar", dtStar);
                // The same end-of-day bound as SelectCategories: if dtEnd is a midnight, the range
                // reaches one second before the next midnight.
                cmd.Parameters.AddWithValue("@dtEnd", dtEnd.AddDays(1).AddSeconds(-1));

                SqlDataAdapter adap = new SqlDataAdapter();
                DataSet ds1 = new DataSet();
                adap.SelectCommand = cmd;

                try
                {
                    adap.Fill(ds1);
                    dsinfo.Ds = ds1;
                    return dsinfo;
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBReturnDAO.cs SelectStaff", ex.Message);
                    dsinfo.StrException = "按条件查询记录异常。";
                    return dsinfo;
                }
            }
        }

    }
}
