/*
 * Reads and writes rows of the sb_return table, which records devices handed back against entries
 * in sb_lend, and joins sb_storage and sb_lend for display queries. insReturn first writes a
 * return row with state 待还. The update_Return and dell_Return overloads keyed by lend id can then
 * adjust or remove it. The five-argument update_Return confirms it: in one transaction it stamps
 * the receipt id and state 已还, adds the quantity to the lend row and puts it back into stock. Each
 * data method opens its own connection from the lsstring connection string and reports through the
 * shared trinfo or dsinfo field, where nException stays -1 unless a caught failure sets it to 1.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Text;
using GARTATRO.DAL_SQL;
using System.Data.OleDb;
namespace SB.DAL_SQL
{
    /// <summary>
    /// “备用设备的归还类”数据访问类
    /// </summary> 
    public class sb_returnDAO
    {
        /// <summary>
        /// Shared result holder for the insert, update and delete methods; each of them resets
        /// rowsnum and nException to -1 and returns this same object, so a result a caller keeps is
        /// overwritten by the next such call on this instance.
        /// </summary>
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        /// <summary>
        /// Shared result holder for the queries; they reset nException but not ds, so after a
        /// failed query ds still holds the previous query's DataSet and callers must test
        /// nException first. The confirming update_Return replaces this reference with the object
        /// returned by lendDAO.select_Lendid.
        /// </summary>
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        /// <summary>
        /// Receives a location tag and the exception message for each failure these methods catch.
        /// </summary>
        private ls_exception exlog = new ls_exception();
        private sb_systemDAO systemDAO = new sb_systemDAO();
        /// <summary>
        /// Used only by the confirming update_Return, to read the lend row whose quantities decide
        /// the lend row's new state.
        /// </summary>
        private sb_lendDAO lendDAO = new sb_lendDAO();
        /// <summary>
        ///  添加归还数据
        /// </summary>
        /// <param name="nLendid">借用记录序号</param>
        ///  <param name="strDevicenumber">设备编号</param>
        ///  <param name="strDevicename">设备名称</param>
        ///  <param name="strCategories">设备类别</param>
        ///  <param name="strType">型号</param>
        ///  <param name="strConfiguration">详细配置</param>
        ///  <param name="strUnit">单位</param>
        ///  <param name="nReturnnumber">归还的数量</param>
        ///  <param name="strReturnnote">归还说明，检测合格归还，检测不合格归还</param>
        ///  <param name="strLenderid">借用人编号</param>
        ///  <param name="strLender">借用人姓名</param>
        /// <param name="strManager">归还登记人</param>
        public GARTATRO.Model.transitinfo insReturn(int nLendid, string strDevicenumber, string strDevicename, string strCategories, string strType,
                                string strConfiguration, string strUnit, int nReturnnumber, string strReturnnote, string strLenderid, string strLender,string strManager)
        {

            // -1 in both fields means nothing has run yet; on success rowsnum becomes the affected
            // row count, normally 1 for this single-row insert, while nException stays -1.
            trinfo.rowsnum = -1;
            trinfo.nException = -1;

            // The lsstring entry must exist in the application configuration; if it does not, the
            // lookup throws before any try block and the exception reaches the caller.
            using (SqlConnection pConn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                try
                {  
                    SqlCommand pCmd = pConn.CreateCommand();
                    pCmd.CommandType = CommandType.Text;
                    // receiptid is not written here; it is filled in later when the return is
                    // confirmed by the five-argument update_Return.
                    pCmd.CommandText = @"INSERT INTO sb_return 
                    (lendid,devicenumber,devicename,categories,type,configuration,unit,returnnumber,returnnote,lenderid,lender,returnstate,returndate,manager)
                    VALUES (@lendid,@devicenumber,@devicename,@categories,@type,@configuration,@unit,@returnnumber,@returnnote,@lenderid,@lender,@returnstate,@returndate,@manager)";

                    pCmd.Parameters.AddWithValue("@lendid", nLendid);
                    pCmd.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                    pCmd.Parameters.AddWithValue("@devicename", strDevicename);
                    pCmd.Parameters.AddWithValue("@categories", strCategories);
                    pCmd.Parameters.AddWithValue("@type", strType);
                    pCmd.Parameters.AddWithValue("@configuration", strConfiguration);
                    pCmd.Parameters.AddWithValue("@unit", strUnit);
                    pCmd.Parameters.AddWithValue("@returnnumber", nReturnnumber);
                    pCmd.Parameters.AddWithValue("@returnnote", strReturnnote);
                    pCmd.Parameters.AddWithValue("@lenderid", strLenderid);
                    pCmd.Parameters.AddWithValue("@lender", strLender);
                    // Every new return starts in the pending state 待还; the confirming
                    // update_Return later switches it to 已还, and the borrower and state queries
                    // match these literals exactly.
                    pCmd.Parameters.AddWithValue("@returnstate", "待还");
                    // Timestamp from the application machine's clock; the update overloads
                    // overwrite it with their own time of change.
                    pCmd.Parameters.AddWithValue("@returndate", DateTime.Now);
                    pCmd.Parameters.AddWithValue("@manager", strManager);


                    // Open sits outside the inner try, so a connection failure is neither logged
                    // nor flagged here and propagates to the caller through the outer try/finally.
                    if (pConn.State == ConnectionState.Closed)
                    {
                        pConn.Open();
                    }
                    // Only failures of the insert statement itself are logged and reported as
                    // nException 1, with rowsnum left at -1.
                    try
                    {
                        trinfo.rowsnum = pCmd.ExecuteNonQuery();
                    }
                    catch (System.Exception Exc)
                    {
                        exlog.insexception("sb_returnDAO.cs insReturn", Exc.Message);
                        trinfo.nException = 1;
                        return trinfo;
                    }

                    return trinfo;
                }
                finally
                {
                    // Runs on every exit path, including the early return from the catch, so the
                    // connection is released before the method returns.
                    if (pConn != null)
                    {
                        pConn.Dispose();
                    }
                }
            }
        }
        /// <summary>
        /// 根据归还凭证号查询 归还的设备
        /// </summary>
        /// <param name="strReceiptid">归还凭证号</param>
        /// <returns>返回dataset结果集</returns>
        public GARTATRO.Model.datasetinfo select_Return_Receiptid(string strReceiptid)
        {
            // Only nException is reset; ds keeps its old value until Fill succeeds.
            dsinfo.nException = -1;
            using (SqlConnection pConn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand pCmd2 = pConn.CreateCommand();
                // Left joins keep return rows that have no matching storage or lend row, with
                // those columns coming back as DBNull. notreturnnumber is the lend row's lent
                // quantity minus its already-returned quantity: lent 5 with 2 returned gives 3.
                pCmd2.CommandText = "select sb_return.receiptid,sb_return.devicenumber,sb_return.returnnumber,sb_return.returnnote,sb_return.lenderid," +
                    " sb_return.lender,sb_return.returndate,sb_return.manager," +
                    " sb_storage.devicename,sb_storage.type,sb_storage.configuration,sb_storage.unit," +
                    " sb_lend.lendnote,sb_lend.lendnumber,sb_lend.lendnumber-sb_lend.returnnumber as notreturnnumber,sb_lend.lenddate" +
                    " from [sb_return] left join sb_storage on sb_return.devicenumber = sb_storage.devicenumber" +
                    " left join sb_lend on sb_return.lendid= sb_lend.id" +
                    " where sb_return.receiptid=@receiptid Order by sb_return.id ";

                pCmd2.Parameters.AddWithValue("@receiptid", strReceiptid);
                // SqlDataAdapter.Fill opens a closed connection itself and closes it again
                // afterwards, so the query methods need no explicit Open.
                SqlDataAdapter pDap = new SqlDataAdapter();
                DataSet pDs = new DataSet();
                pDap.SelectCommand = pCmd2;
                try
                {
                    // Rows land in the DataSet's first table, Tables[0]; an unknown receipt id
                    // gives an empty table, not an error.
                    pDap.Fill(pDs);
                    dsinfo.ds = pDs;
                }
                catch (System.Exception Exec)
                {
                    exlog.insexception("sb_returnDAO.cs select_Return_Receiptid", Exec.Message);
                    dsinfo.nException = 1;
                    return dsinfo;
                }
            }
            // Reached after the using block has released the connection; dsinfo.ds now holds the
            // freshly filled DataSet.
            return dsinfo;
        }
        /// <summary>
        /// 根据 归还序号 查询 归还的设备
        /// </summary>
        /// <param name="nId">归还序号</param>
        /// <returns>返回dataset结果集</returns>
        public GARTATRO.Model.datasetinfo select_Return(int nId)
        {
            dsinfo.nException = -1;
            using (SqlConnection pConn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand pCmd2 = pConn.CreateCommand();
                // Returns all columns of the rows whose id matches; no match yields an empty table
                // rather than a failure.
                pCmd2.CommandText = "select * from [sb_return] where id=@id ";

                pCmd2.Parameters.AddWithValue("@id", nId);
                SqlDataAdapter pDap = new SqlDataAdapter();
                DataSet pDs = new DataSet();
                pDap.SelectCommand = pCmd2;
                try
                {
                    pDap.Fill(pDs);
                    dsinfo.ds = pDs;
                }
                catch (System.Exception Exec)
                {
                    exlog.insexception("sb_returnDAO.cs select_Return 1", Exec.Message);
                    dsinfo.nException = 1;
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 根据借用人编号查询 归还的设备 显示全部记录
        /// </summary>
        /// <param name="strLenderid">借用人编号</param>
        /// <param name="strReturnstate">归还状态 待还、已还</param>
        /// <returns>返回dataset结果集</returns>
        public GARTATRO.Model.datasetinfo select_Return(string strLenderid, string strReturnstate)
        {
            dsinfo.nException = -1;
            using (SqlConnection pConn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand pCmd2 = pConn.CreateCommand();
                // Same joins as select_Return_Receiptid, but the lent-minus-returned difference is
                // named sumreturnnumber here. strReturnstate is compared exactly, so it must be
                // one of the stored literals such as 待还 or 已还.
                pCmd2.CommandText = "select sb_return.id,sb_return.lendid,sb_return.devicenumber,sb_return.returnnumber,sb_return.returnnote," +
                " sb_storage.devicename,sb_storage.type,sb_storage.configuration,sb_storage.unit," +
                " sb_lend.lendnote,sb_lend.lendnumber-sb_lend.returnnumber as sumreturnnumber" +
                " from [sb_return] left join sb_storage on sb_return.devicenumber = sb_storage.devicenumber" +
                " left join sb_lend on sb_return.lendid= sb_lend.id" +
                " where sb_return.lenderid=@lenderid AND sb_return.returnstate=@returnstate  Order by sb_return.id ";

                pCmd2.Parameters.AddWithValue("@lenderid", strLenderid);
                pCmd2.Parameters.AddWithValue("@returnstate", strReturnstate);
                SqlDataAdapter pDap = new SqlDataAdapter();
                DataSet pDs = new DataSet();
                pDap.SelectCommand = pCmd2;
                try
                {
                    pDap.Fill(pDs);
                    dsinfo.ds = pDs;
                }
                catch (System.Exception Exec)
                {
                    exlog.insexception("sb_returnDAO.cs select_Return 2", Exec.Message);
                    dsinfo.nException = 1;
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 根据借用人编号查询 检测合格归还记录
        /// </summary>
        /// <param name="strLenderid">借用人编号</param>
        /// <param name="strReturnstate">归还状态 待还、已还</param>
        /// <returns>返回dataset结果集</returns>
        public GARTATRO.Model.datasetinfo select_Return_testing(string strLenderid, string strReturnstate)
        {
            dsinfo.nException = -1;
            using (SqlConnection pConn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand pCmd2 = pConn.CreateCommand();
                // Identical to the two-argument select_Return except for the extra returnnote
                // filter, which is fixed to 检测合格归还, so only returns recorded with exactly that
                // note are listed.
                pCmd2.CommandText = "select sb_return.id,sb_return.lendid,sb_return.devicenumber,sb_return.returnnumber,sb_return.returnnote," +
                " sb_storage.devicename,sb_storage.type,sb_storage.configuration,sb_storage.unit," +
                " sb_lend.lendnote,sb_lend.lendnumber-sb_lend.returnnumber as sumreturnnumber" +
                " from [sb_return] left join sb_storage on sb_return.devicenumber = sb_storage.devicenumber" +
                " left join sb_lend on sb_return.lendid= sb_lend.id" +
                " where sb_return.lenderid=@lenderid AND sb_return.returnstate=@returnstate AND sb_return.returnnote=@returnnote  Order by sb_return.id ";

                pCmd2.Parameters.AddWithValue("@lenderid", strLenderid);
                pCmd2.Parameters.AddWithValue("@returnstate", strReturnstate);
                pCmd2.Parameters.AddWithValue("@returnnote", "检测合格归还");
                SqlDataAdapter pDap = new SqlDataAdapter();
                DataSet pDs = new DataSet();
                pDap.SelectCommand = pCmd2;
                try
                {
                    pDap.Fill(pDs);
                    dsinfo.ds = pDs;
                }
                catch (System.Exception Exec)
                {
                    exlog.insexception("sb_returnDAO.cs select_Return 2", Exec.Message);
                    dsinfo.nException = 1;
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 根据借用人编号和设备编号查询 检测合格归还记录
        /// </summary>
        /// <param name="strLenderid">借用人编号</param>
        /// <param name="strDevicenumber">设备编号</param>
        /// <param name="strReturnstate">归还状态 待还、已还</param>
        /// <returns>返回dataset结果集</returns>
        public GARTATRO.Model.datasetinfo select_Return_testing(string strLenderid,string strDevicenumber, string strReturnstate)
        {
            dsinfo.nException = -1;
            using (SqlConnection pConn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand pCmd2 = pConn.CreateCommand();
                // Returns whole sb_return rows without joins; its four conditions match those of
                // the three-argument select_Return, so both methods select the same rows.
                pCmd2.CommandText = @"select *from [sb_return] where lenderid=@lenderid AND returnstate=@returnstate AND returnnote=@returnnote AND devicenumber =@devicenumber ";

                pCmd2.Parameters.AddWithValue("@lenderid", strLenderid);
                pCmd2.Parameters.AddWithValue("@returnstate", strReturnstate);
                pCmd2.Parameters.AddWithValue("@returnnote", "检测合格归还");
                pCmd2.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                SqlDataAdapter pDap = new SqlDataAdapter();
                DataSet pDs = new DataSet();
                pDap.SelectCommand = pCmd2;
                try
                {
                    pDap.Fill(pDs);
                    dsinfo.ds = pDs;
                }
                catch (System.Exception Exec)
                {
                    exlog.insexception("sb_returnDAO.cs select_Return 3", Exec.Message);
                    dsinfo.nException = 1;
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 根据归还状态 查询 归还的设备 显示最新的几条记录
        /// </summary>
        /// <param name="nRows">最新记录的行数</param>
        /// <param name="strReturnstate">归还状态</param>
        /// <returns>返回dataset结果集</returns>
        public GARTATRO.Model.datasetinfo select_Return_State(int nRows, string strReturnstate)
        {
            dsinfo.nException = -1;
            using (SqlConnection pConn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand pCmd2 = pConn.CreateCommand();
                // nRows is an int, so only digits enter the SQL text. TOP with descending id gives
                // the newest rows first, e.g. nRows 5 returns the five highest ids in the given
                // state and nRows 0 an empty table. A negative nRows makes the statement invalid
                // and ends in the catch with nException 1.
                pCmd2.CommandText = @"select TOP " + nRows + " * from sb_return where returnstate=@returnstate  Order by id desc ";

                pCmd2.Parameters.AddWithValue("@returnstate", strReturnstate);
                SqlDataAdapter pDap = new SqlDataAdapter();
                DataSet pDs = new DataSet();
                pDap.SelectCommand = pCmd2;
                try
                {
                    pDap.Fill(pDs);
                    dsinfo.ds = pDs;
                }
                catch (System.Exception Exec)
                {
                    exlog.insexception("sb_returnDAO.cs select_Return_State", Exec.Message);
                    dsinfo.nException = 1;
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 根据 归还状态和借用人编号 查询 归还的设备 显示最近的几条记录
        /// </summary>
        /// <param name="nRows">最近的几条记录</param>
        /// <param name="strReturnstate">归还状态</param>
        /// <param name="strLenderid">借用人编号</param>
        /// <returns>返回dataset结果集</returns>
        public GARTATRO.Model.datasetinfo select_Return_State(int nRows, string strReturnstate,string strLenderid)
        {
            dsinfo.nException = -1;
            using (SqlConnection pConn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand pCmd2 = pConn.CreateCommand();
                // Same newest-first TOP selection as the two-argument overload, narrowed to one
                // borrower.
                pCmd2.CommandText = @"select TOP " + nRows + " * from sb_return where returnstate=@returnstate AND lenderid=@lenderid  Order by id desc ";

                pCmd2.Parameters.AddWithValue("@returnstate", strReturnstate);
                pCmd2.Parameters.AddWithValue("@lenderid", strLenderid);
                SqlDataAdapter pDap = new SqlDataAdapter();
                DataSet pDs = new DataSet();
                pDap.SelectCommand = pCmd2;
                try
                {
                    pDap.Fill(pDs);
                    dsinfo.ds = pDs;
                }
                catch (System.Exception Exec)
                {
                    exlog.insexception("sb_returnDAO.cs select_Return_State 3", Exec.Message);
                    dsinfo.nException = 1;
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 根据借用人编号，设备编号，归还状态 查询 检测合格归还的设备 显示全部记录
        /// </summary>
        /// <param name="strLenderid">借用人编号</param>
        /// <param name="strDevicenumber">设备编号</param>
        /// <param name="strReturnstate">归还状态 待还、已还</param>
        /// <returns>返回dataset结果集</returns>
        public GARTATRO.Model.datasetinfo select_Return(string strLenderid,string strDevicenumber, string strReturnstate)
        {
            dsinfo.nException = -1;
            using (SqlConnection pConn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand pCmd2 = pConn.CreateCommand();
                pCmd2.CommandText = @"select * from [sb_return] where ( lenderid=@lenderid AND devicenumber = @devicenumber 
                                    AND returnstate=@returnstate AND returnnote =@returnnote ) ";

                pCmd2.Parameters.AddWithValue("@lenderid", strLenderid);
                pCmd2.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                pCmd2.Parameters.AddWithValue("@returnstate", strReturnstate);
                // The note is fixed here, so callers choose only borrower, device and state.
                pCmd2.Parameters.AddWithValue("@returnnote", "检测合格归还");
                SqlDataAdapter pDap = new SqlDataAdapter();
                DataSet pDs = new DataSet();
                pDap.SelectCommand = pCmd2;
                try
                {
                    pDap.Fill(pDs);
                    dsinfo.ds = pDs;
                }
                catch (System.Exception Exec)
                {
                    exlog.insexception("sb_returnDAO.cs select_Return 3", Exec.Message);
                    dsinfo.nException = 1;
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 根据头表序号修改归还设备表的归还数量(没有凭证号)
        /// </summary>
        /// <param name="nLendid">头表借用数据的序号</param>
        /// <param name="nReturnnumber">归还设备的数量</param>
        /// <param name="strManager">归还处理人</param>
        /// <returns>影响的行数</returns>
        public GARTATRO.Model.transitinfo update_Return(int nLendid, int nReturnnumber,string strManager)
        {
            trinfo.rowsnum = -1;
            trinfo.nException = -1;
            using (SqlConnection pConn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                try
                {
                    SqlCommand pCmd = pConn.CreateCommand();
                    pCmd.CommandType = CommandType.Text;
                    // Matches on lendid, so every return row linked to that lend entry gets the
                    // same quantity, timestamp and manager; rowsnum reports how many rows that
                    // was, 0 when none exist.
                    pCmd.CommandText = @"UPDATE sb_return SET returnnumber=@returnnumber,returndate =@returndate,manager=@manager
                                        WHERE lendid=@lendid ";

                    pCmd.Parameters.AddWithValue("@returnnumber", nReturnnumber);
                    pCmd.Parameters.AddWithValue("@returndate", DateTime.Now);
                    pCmd.Parameters.AddWithValue("@lendid", nLendid);
                    pCmd.Parameters.AddWithValue("@manager", strManager);

                    // As in insReturn, a failure to open escapes to the caller without being
                    // logged.
                    if (pConn.State == ConnectionState.Closed)
                    {
                        pConn.Open();
                    }
                    try
                    {
                        trinfo.rowsnum = pCmd.ExecuteNonQuery();
                    }
                    catch (System.Exception Exc)
                    {
                        exlog.insexception("sb_returnDAO.cs update_Return 3", Exc.Message);
                        trinfo.nException = 1;
                        return trinfo;
                    }
                    return trinfo;
                }
                finally
                {
                    if (pConn != null)
                    {
                        pConn.Dispose();
                    }
                }
            }
        }
        /// <summary>
        /// 根据头表序号修改归还设备表的归还数量 和原因
        /// </summary>
        /// <param name="nLendid">头表借用数据的序号</param>
        /// <param name="nReturnnumber">归还设备的数量</param>
        /// <param name="strReturnnote">原因 检测合格、检测不合格</param>
        /// <param name="strManager">归还处理人</param>
        /// <returns>影响的行数</returns>
        public GARTATRO.Model.transitinfo update_Return(int nLendid, int nReturnnumber,string strReturnnote,string strManager)
        {
            trinfo.rowsnum = -1;
            trinfo.nException = -1;
            using (SqlConnection pConn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                try
                {
                    SqlCommand pCmd = pConn.CreateCommand();
                    pCmd.CommandType = CommandType.Text;
                    // Same as the three-argument overload but also overwrites returnnote, which
                    // the test-passed queries filter on; any other note removes the rows from
                    // their results.
                    pCmd.CommandText = @"UPDATE sb_return SET returnnumber=@returnnumber,returnnote=@returnnote,returndate =@returndate,
                                        manager=@manager WHERE lendid=@lendid ";

                    pCmd.Parameters.AddWithValue("@returnnumber", nReturnnumber);
                    pCmd.Parameters.AddWithValue("@returnnote", strReturnnote);
                    pCmd.Parameters.AddWithValue("@returndate", DateTime.Now);
                    pCmd.Parameters.AddWithValue("@lendid", nLendid);
                    pCmd.Parameters.AddWithValue("@manager", strManager);

                    if (pConn.State == ConnectionState.Closed)
                    {
                        pConn.Open();
                    }
                    try
                    {
                        trinfo.rowsnum = pCmd.ExecuteNonQuery();
                    }
                    catch (System.Exception Exc)
                    {
                        exlog.insexception("sb_returnDAO.cs update_Return", Exc.Message);
                        trinfo.nException = 1;
                        return trinfo;
                    }
                    return trinfo;
                }
                finally
                {
                    if (pConn != null)
                    {
                        pConn.Dispose();
                    }
                }
            }
        }
        /// <summary>
        /// 根据借用数据头表的序号删除归还数据的表
        /// </summary>
        /// <param name="nLendid">借用数据头表的序号</param>
        /// <returns>影响的行数</returns>
        public GARTATRO.Model.transitinfo dell_Return(int nLendid)
        {
            trinfo.rowsnum = -1;
            trinfo.nException = -1;
            using (SqlConnection pConn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                try
                {
                    SqlCommand pCmd = pConn.CreateCommand();
                    pCmd.CommandType = CommandType.Text;
                    // Removes every return row tied to the lend entry; rowsnum is the number
                    // removed, 0 if none.
                    pCmd.CommandText = "DELETE sb_return WHERE lendid=@lendid ";

                    pCmd.Parameters.AddWithValue("@lendid", nLendid);
                    try
                    {
                        // Unlike insReturn and the update overloads, Open sits inside the inner
                        // try here, so a connection failure is logged and reported as nException
                        // 1.
                        if (pConn.State == ConnectionState.Closed)
                        {
                            pConn.Open();
                        }
                        trinfo.rowsnum = pCmd.ExecuteNonQuery();
                    }
                    catch (System.Exception Exc)
                    {
                        exlog.insexception("sb_returnDAO.cs dell_Return", Exc.Message);
                        trinfo.nException = 1;
                        return trinfo;
                    }
                }
                finally
                {
                    if (pConn != null)
                    {
                        pConn.Dispose();
                    }
                }
                // Reached after the finally block has run; on success rowsnum holds the delete
                // count.
                return trinfo;
            }
        }
        /// <summary>
        /// 根据借用人编号 和归还数量 删除归还数据的表
        /// </summary>
        /// <param name="strLenderid">借用人编号</param>
        /// <param name="nReturnnumber">归还数量</param>
        /// <returns>影响的行数</returns>
        public GARTATRO.Model.transitinfo dell_Return(string strLenderid,int nReturnnumber)
        {
            trinfo.rowsnum = -1;
            trinfo.nException = -1;
            using (SqlConnection pConn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                try
                {
                    SqlCommand pCmd = pConn.CreateCommand();
                    pCmd.CommandType = CommandType.Text;
                    // Matches any row of the borrower with that exact quantity, whatever its
                    // state, lend entry or receipt, so two rows of quantity 1 for the same
                    // borrower are both deleted.
                    pCmd.CommandText = "DELETE sb_return WHERE returnnumber=@returnnumber AND lenderid=@lenderid";

                    pCmd.Parameters.AddWithValue("@returnnumber", nReturnnumber);
                    pCmd.Parameters.AddWithValue("@lenderid", strLenderid);
                    try
                    {
                        if (pConn.State == ConnectionState.Closed)
                        {
                            pConn.Open();
                        }
                        trinfo.rowsnum = pCmd.ExecuteNonQuery();
                    }
                    catch (System.Exception Exc)
                    {
                        exlog.insexception("sb_returnDAO.cs dell_Return", Exc.Message);
                        trinfo.nException = 1;
                        return trinfo;
                    }
                }
                finally
                {
                    if (pConn != null)
                    {
                        pConn.Dispose();
                    }
                }
                return trinfo;
            }
        }
        /// <summary>
        /// 确认归还 保存归还凭证（三个表，在同一事务中修改）
        /// 归还表，保存 凭证号，状态修改为已还
        /// 借用数据表，累加归还数量，归还数量不小于未还数量时 状态修改为已还
        /// 库存表，归还数量加入到 库存数量 修改实际的库存数量
        /// </summary>
        /// <param name="nId">归还序号</param>
        /// <param name="strReceiptid">归还凭证</param>
        /// <param name="nLeadid">头表序号（借用记录表）</param>
        /// <param name="nReturnnumber">归还数量</param>
        /// <param name="strManager">归还处理人</param>
        /// <returns>影响的行数</returns>
        public GARTATRO.Model.transitinfo update_Return(int nId,string strReceiptid,int nLeadid, int nReturnnumber, string strManager)
        {
            // rowsnum becomes 1 only when all three updates succeed and commit. A rollback without
            // an exception leaves both fields at -1, which lets callers tell an unmatched key from
            // a logged error.
            trinfo.rowsnum = -1;
            trinfo.nException = -1;
            using (SqlConnection pConn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                // Outstanding quantity and the lend row's new state, which starts as still lent
                // (已借); only the comparison below can switch it.
                int nLendnumber = 0; //未还数量
                string strDevicestate = "已借";
                // Reads the lend row before the connection is opened and outside the transaction
                // below; this also replaces the dsinfo field with lendDAO's result object.
                dsinfo = lendDAO.select_Lendid(nLeadid); //根据 归还表的借用记录序号 查询 借用记录表
                // A failed lookup stops the confirmation before any update runs.
                if (dsinfo.nException > 0)
                {
                    trinfo.nException = 1;
                    return trinfo;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    //借用数量 与 已归还数量的差
                    nLendnumber = Convert.ToInt32(dsinfo.ds.Tables[0].Rows[0]["lendnumber"].ToString())
                            - Convert.ToInt32(dsinfo.ds.Tables[0].Rows[0]["returnnumber"].ToString()); 
                    // Returning 3 of an outstanding 3, or more, marks the lend row 已还, while
                    // returning 2 leaves it 已借. The quantity is not capped, so returning 4 still
                    // adds 4 to both counters below.
                    if (nReturnnumber >= nLendnumber) //归还数量不小于未还数量时，状态修改为已还
                    {
                        strDevicestate = "已还";
                    }
                }
                else
                {
                    // No lend row for nLeadid means there is nothing to credit, so the method
                    // fails with nException 1 before touching any table.
                    trinfo.nException = 1;
                    return trinfo;
                }

                SqlCommand pCmd = pConn.CreateCommand();
                pCmd.CommandType = CommandType.Text;
                // Confirms a single return row by its id: it stamps the receipt id that
                // select_Return_Receiptid later looks up and moves the state from pending to 已还.
                pCmd.CommandText = @"UPDATE sb_return SET receiptid =@receiptid,returnstate=@returnstate, returndate=@returndate,
                                        manager=@manager WHERE id=@id";

                pCmd.Parameters.AddWithValue("@receiptid", strReceiptid);
                pCmd.Parameters.AddWithValue("@returnstate","已还");
                pCmd.Parameters.AddWithValue("@returndate", DateTime.Now);
                pCmd.Parameters.AddWithValue("@manager", strManager);
                pCmd.Parameters.AddWithValue("@id", nId);


                SqlCommand pCmd1 = pConn.CreateCommand(); 
                pCmd1.CommandType = CommandType.Text;
                // Adds to the stored returned count inside SQL rather than writing a computed
                // total, so the increment applies to whatever value the row holds when the
                // statement runs.
                pCmd1.CommandText = "UPDATE sb_lend SET devicestate=@devicestate,returnnumber=returnnumber+@returnnumber WHERE id=@id";

                pCmd1.Parameters.AddWithValue("@devicestate", strDevicestate);
                pCmd1.Parameters.AddWithValue("@returnnumber", nReturnnumber);
                pCmd1.Parameters.AddWithValue("@id",nLeadid);

                SqlCommand pCmd2 = pConn.CreateCommand();
                pCmd2.CommandType = CommandType.Text;
                     // Puts the returned quantity back into stock for the device number read from
                     // the lend row, not the one stored on the return row.
                     pCmd2.CommandText = "UPDATE sb_storage SET actualinventory= actualinventory+@returnnumber WHERE devicenumber =@devicenumber";

                pCmd2.Parameters.AddWithValue("@returnnumber", nReturnnumber);
                // Row 0 exists here because the empty case already returned above.
                pCmd2.Parameters.AddWithValue("@devicenumber", dsinfo.ds.Tables[0].Rows[0]["devicenumber"].ToString());

                try
                {
                    if (pConn.State == ConnectionState.Closed)
                    {
                        pConn.Open();
                    }
                    // The three commands share this connection, and each must be given the
                    // transaction, because SqlClient refuses to run a command without it while a
                    // local transaction is pending.
                    SqlTransaction pTran = pConn.BeginTransaction();
                    try
                    {
                        pCmd.Transaction = pTran;
                        pCmd1.Transaction = pTran;
                        pCmd2.Transaction = pTran;
                        // Order is return row, then lend row, then stock; all three run before the
                        // check below, so a zero count on the first still lets the other two
                        // execute before everything is rolled back.
                        int nRes = pCmd.ExecuteNonQuery();
                        int nRes1 = pCmd1.ExecuteNonQuery();
                        int nRes2 = pCmd2.ExecuteNonQuery();
                        // Each statement must touch at least one row. If the return id, lend id or
                        // device number matched nothing, all three changes are rolled back
                        // together, keeping return state, lend count and stock in step.
                        if (nRes > 0 && nRes1 >0 && nRes2 > 0)
                        {
                            trinfo.rowsnum = 1;
                            pTran.Commit();
                        }
                        else
                        {
                            pTran.Rollback();
                        }
                    }
                    catch (System.Exception Exc)
                    {
                        // Any exception during the three updates or the commit undoes all three,
                        // is logged, and reports nException 1.
                        pTran.Rollback();
                        exlog.insexception("sb_returnDAO.cs update_Return", Exc.Message);
                        trinfo.nException = 1;
                        return trinfo;
                    }
                    return trinfo;
                }
                finally
                {
                    if (pConn != null)
                    {
                        pConn.Dispose();
                    }
                }
            }
        }
        /// <summary>
        /// 组合条件 查询
        /// </summary>
        /// <param name="nStar">起始行数</param>
        /// <param name="Record_Per_Page">每页显示的行数</param>
        /// <param name="strConditions">组合查询的SQL  用strPage_Conditions()函数得到</param>
        /// <returns>返回dataset结果集</returns>
        public GARTATRO.Model.datasetinfo select_Return_Conditions(int nStar,int Record_Per_Page, string strConditions)
        {
            dsinfo.nException = -1;
            using (SqlConnection pConn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand pCmd = pConn.CreateCommand();
                // Pages newest first by excluding the nStar highest ids that meet the condition
                // and taking the next Record_Per_Page: nStar 20 with 10 per page gives the 21st to
                // 30th newest rows, and nStar 0 gives the first ten. strConditions is inserted as
                // SQL text into both the outer and inner WHERE, so it must be a complete condition
                // such as the one strPage_Conditions returns.
                pCmd.CommandText = "select TOP " + Record_Per_Page + " * from [sb_return] WHERE " + strConditions + " AND ( id not in (select TOP " + nStar + " id from sb_return where " + strConditions + " Order by id desc)) order by id desc";

                SqlDataAdapter pDap = new SqlDataAdapter();
                DataSet pDs = new DataSet();
                pDap.SelectCommand = pCmd;
                try
                {
                    pDap.Fill(pDs);
                    dsinfo.ds = pDs;
                }
                catch (System.Exception Exec)
                {
                    exlog.insexception("sb_returnDAO.cs select_Return_Conditions 3", Exec.Message);
                    dsinfo.nException = 1;
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询所有记录
        /// </summary>
        /// <param name="strConditions">查询的SQL  用strPage_Conditions()函数得到</param>
        /// <returns>返回dataset结果集</returns>
        public GARTATRO.Model.datasetinfo select_Return_Conditions(string strConditions)
        {
            dsinfo.nException = -1;
            using (SqlConnection pConn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand pCmd = pConn.CreateCommand();
                // Returns every matching row newest first with each column renamed to a display
                // header, so code reading this DataSet must use the aliases rather than the
                // table's column names.
                pCmd.CommandText = "select [id] as [序号],[devicenumber] as [设备编号],[categories] as [类别],[devicename] as [设备名称],[type] as [型号],[configuration] as [详细配置],[unit] as [单位],[returnnumber] as [已还数量],[returnnote] as [归还说明],[lenderid] as [借用人编号],[lender] as [借用人姓名],[returndate] as [归还时间],[receiptid] as [归还凭证],[manager] as [接收人] from [sb_return] WHERE " + strConditions + "  order by id desc";

                SqlDataAdapter pDap = new SqlDataAdapter();
                DataSet pDs = new DataSet();
                pDap.SelectCommand = pCmd;
                try
                {
                    pDap.Fill(pDs);
                    dsinfo.ds = pDs;
                }
                catch (System.Exception Exec)
                {
                    exlog.insexception("sb_returnDAO.cs select_Return_Conditions 1", Exec.Message);
                    dsinfo.nException = 1;
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 根据条件组合SQL 有值添加条件，无值不添加条件
        /// </summary>
        /// <param name="strCategories">设备类别</param>
        /// <param name="strDevicenumber">设备编号</param>
        /// <param name="strDevicename">设备名称</param>
        /// <param name="strType">型号</param>
        /// <param name="strReceiptid">归还凭证</param>
        /// <param name="strReturntime_Star">归还时间 从</param>
        /// <param name="strReturntime_End">归还时间 到</param>
        /// <param name="strStaffnumber">借用人编号</param>
        /// <param name="strStaffname">借用人姓名</param>
        /// <param name="strManager">接收人</param>
        /// <returns>返回string查询条件</returns>
        public string strPage_Conditions(string strCategories,string strDevicenumber,string strDevicename, string strType,
            string strReceiptid, string strReturntime_Star, string strReturntime_End,
            string strStaffnumber, string strStaffname, string strManager)
        {
            StringBuilder strCommand = new StringBuilder();//实例化字符串
            // The category test is added unconditionally, so the text always starts with one bare
            // condition and each optional part can begin with AND. With only category A and device
            // name pump given, the result reads categories='A' AND devicename LIKE '%pump%'.
            strCommand.Append("categories='" + strEscape(strCategories) + "' ");
            // Only an empty string skips a filter; null passes this test, strEscape returns it
            // unchanged and concatenation renders it as nothing, giving devicenumber=''.
            if (strDevicenumber != "") //有值加入 查询条件
            {
                strCommand.Append("AND devicenumber='" + strEscape(strDevicenumber) + "' ");
            }
            if (strDevicename != "") //有值加入 查询条件
            {
                // Substring match: the value may occur anywhere in the device name, and any % or _
                // it contains still act as LIKE wildcards.
                strCommand.Append("AND devicename LIKE '%" + strEscape(strDevicename) + "%' ");
            }
            if (strType != "") //有值加入 查询条件
            {
                strCommand.Append("AND type='" + strEscape(strType) + "' ");
            }
            if (strReceiptid != "") //有值加入 查询条件
            {
                strCommand.Append("AND receiptid='" + strEscape(strReceiptid) + "' ");
            }
            if (strReturntime_Star != "") //有值加入 查询条件
            {
                // The date bounds are passed as quoted text and left to SQL Server to convert and
                // compare, so their format must be one the server accepts; the start bound is
                // inclusive.
                strCommand.Append("AND returndate>='" + strEscape(strReturntime_Star) + "' ");
            }
            if (strReturntime_End != "") //有值加入 查询条件
            {
                // The end bound is inclusive as well.
                strCommand.Append("AND returndate<='" + strEscape(strReturntime_End) + "' ");
            }
            if (strStaffnumber != "") //有值加入 查询条件
            {
                strCommand.Append("AND lenderid='" + strEscape(strStaffnumber) + "' ");
            }
            if (strStaffname != "") //有值加入 查询条件
            {
                // The borrower name is matched as a substring, unlike the borrower id, which must
                // match exactly.
                strCommand.Append("AND lender LIKE '%" + strEscape(strStaffname) + "%' ");
            }
            if (strManager != "") //有值加入 查询条件
            {
                strCommand.Append("AND manager='" + strEscape(strManager) + "' ");
            }
            // Returns the conditions without the WHERE keyword; both select_Return_Conditions
            // overloads supply it.
            return strCommand.ToString(); //返回 string 
        }
        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="strValue">条件值</param>
        /// <returns>转义后的值</returns>
        private static string strEscape(string strValue)
        {
            // Doubles each single quote, so it's becomes it''s and stays one SQL literal inside
            // the quotes added by strPage_Conditions; null is returned unchanged.
            return strValue == null ? strValue : strValue.Replace("'", "''");
        }
    }
}
