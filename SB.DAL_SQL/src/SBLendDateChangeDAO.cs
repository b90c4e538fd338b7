/*
 * Stores and reads extension requests for borrowed equipment in the sb_lenddatechange table, and
 * moves the planned return date on the matching sb_lend row when a request is approved. Every
 * method opens its own connection. Writes report through a TransitInfo holding the rows affected
 * or an error text, while reads fill a DataSetInfo or return a scalar. The approval paths run the
 * request change and the sb_lend update in one transaction, so an exception in either statement
 * rolls back both. Review state lives in the ratify column: a plain claim is "未审核", and a decision
 * sets it to "同意" or "未批准". The paged queries and the SelectConn counts use the same claim-date
 * and ratify filters, so page counts and page contents agree.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;
namespace SB.DAL_SQL
{
    /// <summary>
    /// 延期申请数据访问对象，对 sb_lenddatechange 表进行数据库操作
    /// </summary>
    public class SBLendDateChangeDAO
    {
        /// <summary>
        /// mg is used only in the two SelectConn methods, where mg.Cu() is passed to
        /// Convert.ToInt32 together with the scalar count.
        /// </summary>
        private readonly Mg mg = new Mg();
        /// <summary>
        /// Each write method replaces trinfo with a new TransitInfo at its start and returns it.
        /// Each call therefore hands back its own result object, and between calls the field only
        /// holds the most recent one.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Each query method replaces dsinfo with a new DataSetInfo and returns it. When a query
        /// fails, Ds is not assigned on that new object and StrException carries a fixed message
        /// instead.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Every caught failure is logged here with a method label and the exception message.
        /// Callers only see the fixed Chinese text written to StrException, never the underlying
        /// exception message.
        /// </summary>
        readonly LSExceptionDAO exlog = new LSExceptionDAO();
        /// <summary>
        /// DecryptLsString() is called again for every connection a method opens, so each call
        /// reads the connection string afresh.
        /// </summary>
        readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();
        /// <summary>
        /// 延期申请
        /// </summary>
        /// <param name="nLendid"></param>
        /// <param name="DatePlansreturndate_new"></param>
        /// <param name="strClaimerid"></param>
        /// <param name="strClaimer"></param>
        /// <returns></returns>
        public TransitInfo InsLendDateChange(int nLendid, DateTime DatePlansreturndate_new, string strClaimerid, string strClaimer)
        {
            trinfo = new TransitInfo();
            // The connection is created inside using, so it is closed and disposed when the block
            // ends, even if a step inside throws.
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // A plain claim is stored as pending: ratify is fixed to "未审核", and manager and
                // ratifydate are left out of the insert. sb_lend keeps its old planned return date
                // until UpdateLendDateChange approves the request.
                cmd.CommandText = "INSERT INTO sb_lenddatechange (lendid,plansreturndate_new,claimerid,claimer,claimdate,ratify) VALUES (@lendid,@plansreturndate_new,@claimerid,@claimer,@claimdate,@ratify)";
                cmd.Parameters.AddWithValue("@lendid", nLendid);
                cmd.Parameters.AddWithValue("@plansreturndate_new", DatePlansreturndate_new);
                cmd.Parameters.AddWithValue("@claimerid", strClaimerid);
                cmd.Parameters.AddWithValue("@claimer", strClaimer);
                // claimdate comes from DateTime.Now on the machine running this code, not from the
                // caller. Every date-range query and count in this class filters on this column.
                cmd.Parameters.AddWithValue("@claimdate", DateTime.Now);
                cmd.Parameters.AddWithValue("@ratify", "未审核");

                // Open and the insert share one try. A connection failure is therefore logged and
                // returned as StrException, and this call does not set SuccessRows.
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // SuccessRows is the affected-row count that the insert reports.
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBLendDateChangeDAO.cs InsLendDateChange", ex.Message);
                    trinfo.StrException = "添加延期申请异常。";
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 延期申请-无审核
        /// </summary>
        /// <param name="nLendid"></param>
        /// <param name="DatePlansreturndate_new"></param>
        /// <param name="strClaimerid"></param>
        /// <param name="strClaimer"></param>
        /// <param name="strManager"></param>
        /// <param name="strRatifydate"></param>
        /// <returns></returns>
        public TransitInfo InsLendDateChange(int nLendid, DateTime DatePlansreturndate_new, string strClaimerid, string strClaimer, string strManager, string strRatifydate)
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // This overload is for claims that need no review. The request is written already
                // approved ("同意"), with the given manager and ratify date, and the lend's planned
                // return date is moved in the same call.
                cmd.CommandText = "INSERT INTO sb_lenddatechange (lendid,plansreturndate_new,claimerid,claimer,claimdate,ratify,manager,ratifydate) VALUES (@lendid,@plansreturndate_new,@claimerid,@claimer,@claimdate,@ratify,@manager,@ratifydate)";
                cmd.Parameters.AddWithValue("@lendid", nLendid);
                cmd.Parameters.AddWithValue("@plansreturndate_new", DatePlansreturndate_new);
                cmd.Parameters.AddWithValue("@claimerid", strClaimerid);
                cmd.Parameters.AddWithValue("@claimer", strClaimer);
                cmd.Parameters.AddWithValue("@claimdate", DateTime.Now);
                cmd.Parameters.AddWithValue("@ratify", "同意");
                cmd.Parameters.AddWithValue("@manager", strManager);
                // strRatifydate is passed through as the caller's string, unlike claimdate, which
                // is taken from the clock here.
                cmd.Parameters.AddWithValue("@ratifydate", strRatifydate);

                SqlCommand cmd1 = conn.CreateCommand();
                cmd1.CommandType = CommandType.Text;
                // The second command updates sb_lend so the lend itself carries the new planned
                // return date that the request records.
                cmd1.CommandText = "UPDATE sb_lend SET plansreturndate=@plansreturndate WHERE id=@id";
                cmd1.Parameters.AddWithValue("@plansreturndate", DatePlansreturndate_new);
                cmd1.Parameters.AddWithValue("@id", nLendid);

                // Open sits before the try, and so does BeginTransaction below. A failure in
                // either one propagates to the caller instead of being logged and returned in
                // trinfo.
                if (conn.State == ConnectionState.Closed)
                {
                    conn.Open();
                }

                SqlTransaction tran = conn.BeginTransaction();
                try
                {
                    // Both commands must be enlisted in tran. SqlClient will not run a command on
                    // a connection that has a pending local transaction unless the command's
                    // Transaction property is set.
                    cmd.Transaction = tran;
                    cmd1.Transaction = tran;

                    int insRows = cmd.ExecuteNonQuery();
                    int updRows = cmd1.ExecuteNonQuery();
                    // SuccessRows becomes 1 only when the insert and the update each touched at
                    // least one row. For example, a nLendid with no sb_lend row gives updRows 0,
                    // so SuccessRows stays unset even though the commit below keeps the inserted
                    // request.
                    if (insRows > 0 && updRows > 0)
                    {
                        trinfo.SuccessRows = 1;
                    }
                    tran.Commit();
                }
                catch (Exception ex)
                {
                    // An exception from either command rolls both back, so neither the request row
                    // nor the sb_lend date change persists. The error is then logged and reported
                    // through StrException.
                    tran.Rollback();
                    exlog.InsException("SBLendDateChangeDAO.cs InsLendDateChange", ex.Message);
                    trinfo.StrException = "添加延期申请异常。";
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 删除延期申请记录
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public TransitInfo DelLendDateChange(string Id)
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // Deletes by request id only, with no ratify check. An approved request can be
                // removed as well, and the sb_lend planned return date it set is not touched.
                cmd.CommandText = "DELETE sb_lenddatechange where id=@id";
                cmd.Parameters.AddWithValue("@id", Id);

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // SuccessRows is 0 when no row has that id, which lets a caller tell a missing
                    // id apart from a completed deletion.
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBLendDateChangeDAO.cs DelLendDateChange", ex.Message);
                    trinfo.StrException = "删除延期申请异常。";
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 修改延期记录
        /// </summary>
        /// <param name="strManager"></param>
        /// <param name="Id"></param>
        /// <param name="DatePlansreturndate_new"></param>
        /// <param name="nLendid"></param>
        /// <returns></returns>
        public TransitInfo UpdateLendDateChange(string strManager, string Id, DateTime DatePlansreturndate_new, int nLendid)
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // Approves an existing request. It sets ratify to "同意", stamps the manager and the
                // current time, and replaces plansreturndate_new with the date passed in, which is
                // the same date copied onto sb_lend below.
                cmd.CommandText = "UPDATE sb_lenddatechange SET plansreturndate_new=@plansreturndate_new,ratify=@ratify,manager=@manager,ratifydate=@ratifydate where id=@id";
                cmd.Parameters.AddWithValue("@plansreturndate_new", DatePlansreturndate_new);
                cmd.Parameters.AddWithValue("@ratify", "同意");
                cmd.Parameters.AddWithValue("@manager", strManager);
                cmd.Parameters.AddWithValue("@ratifydate", DateTime.Now);
                cmd.Parameters.AddWithValue("@id", Id);

                SqlCommand cmd1 = conn.CreateCommand();
                cmd1.CommandType = CommandType.Text;
                cmd1.CommandText = "UPDATE sb_lend SET plansreturndate=@plansreturndate WHERE id=@id";
                cmd1.Parameters.AddWithValue("@plansreturndate", DatePlansreturndate_new);
                // Nothing here checks that nLendid is the lendid stored on request Id. The caller
                // must pass a matching pair, otherwise a different lend's date gets changed.
                cmd1.Parameters.AddWithValue("@id", nLendid);

                if (conn.State == ConnectionState.Closed)
                {
                    conn.Open();
                }

                // Both updates run in this one transaction. As in the no-review insert, Open and
                // BeginTransaction stay outside the try.
                SqlTransaction tran = conn.BeginTransaction();
                try
                {
                    cmd.Transaction = tran;
                    cmd1.Transaction = tran;

                    int updRows = cmd.ExecuteNonQuery();
                    int updRows1 = cmd1.ExecuteNonQuery();
                    // SuccessRows is 1 only when both statements matched a row. An unknown Id
                    // gives updRows 0, and the commit still applies whichever statement did match.
                    if (updRows > 0 && updRows1 > 0)
                    {
                        trinfo.SuccessRows = 1;
                    }
                    tran.Commit();
                }
                catch (Exception ex)
                {
                    // Rollback undoes both the approval on the request and the new date on sb_lend
                    // before the error is logged.
                    tran.Rollback();
                    exlog.InsException("SBLendDateChangeDAO.cs UpdateLendDateChange", ex.Message);
                    trinfo.StrException = "修改延期申请异常。";
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 修改延期记录
        /// </summary>
        /// <param name="strManager"></param>
        /// <param name="Id"></param>
        /// <returns></returns>
        public TransitInfo UpdateLendDateChange(string strManager, string Id)
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // Rejects a request: ratify becomes "未批准", with the manager and the current time.
                // The requested date and sb_lend are left as they are, and this single statement
                // runs without a transaction.
                cmd.CommandText = "UPDATE sb_lenddatechange SET ratify=@ratify,manager=@manager,ratifydate=@ratifydate where id=@id";
                cmd.Parameters.AddWithValue("@ratify", "未批准");
                cmd.Parameters.AddWithValue("@manager", strManager);
                cmd.Parameters.AddWithValue("@ratifydate", DateTime.Now);
                cmd.Parameters.AddWithValue("@id", Id);

                // Open sits outside the try, so a connection failure propagates to the caller
                // instead of being logged.
                if (conn.State == ConnectionState.Closed)
                {
                    conn.Open();
                }
                try
                {
                    // SuccessRows is the number of rows updated, which is 0 for an unknown Id.
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBLendDateChangeDAO.cs UpdateLendDateChange", ex.Message);
                    trinfo.StrException = "修改延期申请(未批准）异常。";
                }
            }
            return trinfo;
        }      
        /// <summary>
        /// 按借用Id、审核状态获取延期申请记录Id
        /// </summary>
        /// <param name="nLendid"></param>
        /// <param name="strRatify"></param>
        /// <returns></returns>
        public string SelectLendDateChange(int nLendid, string strRatify)
        {
            // The empty string is returned both when no request matches and when the query throws.
            string strId = string.Empty;
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // ExecuteScalar returns the first column of the first row, and with ascending id
                // order that is the lowest matching id. For example, pending requests 7 and 12 on
                // one lend give "7".
                cmd.CommandText = "select id from sb_lenddatechange where lendid=@lendid  AND  ratify =@ratify Order by id ";
                cmd.Parameters.AddWithValue("@lendid", nLendid);
                cmd.Parameters.AddWithValue("@ratify", strRatify);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // ExecuteScalar yields null when no row matches, which leaves strId empty.
                    object obj = cmd.ExecuteScalar();
                    if (obj != null)
                    {
                        strId = obj.ToString();
                    }
                    conn.Close();
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBLendDateChangeDAO.cs SelectLendDateChangeId", ex.Message);
                }
            }
            return strId;
        }
        /// <summary>
        /// 按Id,审核状态查询延期申请
        /// </summary>
        /// <param name="Id"></param>
        /// <param name="strRatify"></param>
        /// <returns></returns>
        public DataSetInfo SelectLendDateChangeId(string Id, string strRatify)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Returns the full row only when both id and ratify match. Asking for a request in
                // a different review state yields an empty table rather than an error.
                cmd.CommandText = "select  * from sb_lenddatechange where id=@id  AND  ratify =@ratify Order by id ";
                cmd.Parameters.AddWithValue("@id", Id);
                cmd.Parameters.AddWithValue("@ratify", strRatify);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    // Fill opens the closed connection itself and closes it again afterwards,
                    // which is why these query methods have no explicit Open.
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBLendDateChangeDAO.cs SelectLendDateChangeId", ex.Message);
                    // A caller tells a failed query apart from an empty result by checking
                    // StrException, not Ds alone.
                    dsinfo.StrException = "查询延期申请异常。";
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 按借用人Id、审核状态、申请时间查询延期申请
        /// </summary>
        /// <param name="strLenderid"></param>
        /// <param name="strRatify"></param>
        /// <param name="dtClaimStar"></param>
        /// <param name="dtClaimEnd"></param>
        /// <returns></returns>
        public DataSetInfo SelectLendDateChangeLenderId(string strLenderid, string strRatify, DateTime dtClaimStar, DateTime dtClaimEnd)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // The three request dates come back as text: CONVERT style 23 gives yyyy-mm-dd,
                // and style 20 gives yyyy-mm-dd hh:mi:ss. The sb_lend dates in this query stay
                // typed.
                cmd.CommandText = @"select  
                   sb_lenddatechange.[id]
                  ,sb_lenddatechange.[lendid]
	              ,CONVERT(varchar(100),sb_lenddatechange.[plansreturndate_new],23) AS plansreturndate_new
                  ,sb_lenddatechange.[claimerid]
                  ,sb_lenddatechange.[claimer]
                  ,CONVERT(varchar(100),sb_lenddatechange.[claimdate],20) AS claimdate
                  ,sb_lenddatechange.[ratify]
                  ,sb_lenddatechange.[manager]
	              ,CONVERT(varchar(100),sb_lenddatechange.[ratifydate],20) AS ratifydate
                    ,sb_lend.devicename,
                    sb_lend.type,
                    sb_lend.configuration,
                    sb_lend.unit,
                    sb_lend.lendnumber,
                    sb_lend.lenderid,
                    sb_lend.lender,
                    sb_lend.lendnote,
                    sb_lend.lenddate,
                    sb_lend.plansreturndate,
                    sb_lend.returnnumber 
                    from sb_lenddatechange LEFT OUTER join sb_lend ON sb_lenddatechange.lendid = sb_lend.id WHERE sb_lend.lenderid = @lenderid AND claimdate>=@claimdateStar AND claimdate < @claimdateEnd AND sb_lenddatechange.ratify=@ratify Order by sb_lenddatechange.id desc";
                // The join is LEFT OUTER, but the WHERE test on sb_lend.lenderid drops any request
                // whose lend row is missing. Only requests tied to that borrower's lends are
                // returned, newest id first.
                cmd.Parameters.AddWithValue("@lenderid", strLenderid);
                cmd.Parameters.AddWithValue("@claimdateStar", dtClaimStar);
                cmd.Parameters.AddWithValue("@ratify", strRatify);
                // The end date is pushed one day forward and compared with <, so the range covers
                // the whole end day. For example, an end of day D at midnight becomes midnight of
                // D+1: a claim at 18:30 on D is included, and one at midnight of D+1 is not.
                cmd.Parameters.AddWithValue("@claimdateEnd", dtClaimEnd.AddDays(1));
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBLendDateChangeDAO.cs SelectLendDateChangeLenderId", ex.Message);
                    dsinfo.StrException = "查询延期记录异常。";
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 按借用人Id、申请时间查询延期申请
        /// </summary>
        /// <param name="strLenderid"></param>       
        /// <param name="dtClaimStar"></param>
        /// <param name="dtClaimEnd"></param>
        /// <returns></returns>
        public DataSetInfo SelectLendDateChangeLenderId(string strLenderid, DateTime dtClaimStar, DateTime dtClaimEnd)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Uses the same columns and borrower filter as the overload above but has no
                // ratify filter, so it returns requests in every review state.
                cmd.CommandText = @"select  
                sb_lenddatechange.[id]
                 ,sb_lenddatechange.[lendid]
	             ,CONVERT(varchar(100),sb_lenddatechange.[plansreturndate_new],23) AS plansreturndate_new
                 ,sb_lenddatechange.[claimerid]
                 ,sb_lenddatechange.[claimer]
                 ,CONVERT(varchar(100),sb_lenddatechange.[claimdate],20) AS claimdate
                 ,sb_lenddatechange.[ratify]
                 ,sb_lenddatechange.[manager]
	             ,CONVERT(varchar(100),sb_lenddatechange.[ratifydate],20) AS ratifydate,
                sb_lend.devicename,
                sb_lend.type,
                sb_lend.configuration,
                sb_lend.unit,
                sb_lend.lendnumber,
                sb_lend.lenderid,
                sb_lend.lender,
                sb_lend.lendnote,
                sb_lend.lenddate,
                sb_lend.plansreturndate,
                sb_lend.returnnumber from sb_lenddatechange LEFT OUTER join sb_lend ON sb_lenddatechange.lendid = sb_lend.id WHERE sb_lend.lenderid = @lenderid AND claimdate>=@claimdateStar AND claimdate < @claimdateEnd Order by sb_lenddatechange.id desc";
                cmd.Parameters.AddWithValue("@lenderid", strLenderid);
                cmd.Parameters.AddWithValue("@claimdateStar", dtClaimStar);
                // Same one-day widening as above, with the upper bound exclusive.
                cmd.Parameters.AddWithValue("@claimdateEnd", dtClaimEnd.AddDays(1));
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBLendDateChangeDAO.cs SelectLendDateChangeLenderId", ex.Message);
                    dsinfo.StrException = "查询延期记录异常。";
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 按借用人Id查询近一年的延期申请
        /// </summary>
        /// <param name="strLenderid"></param>
        /// <returns></returns>
        public DataSetInfo SelectLendDateChangeLenderId(string strLenderid)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Selects sb_lenddatechange.* without CONVERT, so dates come back as DateTime
                // values. The sb_lend column list here has no configuration field, unlike the
                // ranged overloads.
                cmd.CommandText = "select sb_lenddatechange.*,sb_lend.devicename,sb_lend.type,sb_lend.unit,sb_lend.lendnumber,sb_lend.lenderid,sb_lend.lender,sb_lend.lendnote,sb_lend.lenddate,sb_lend.plansreturndate,sb_lend.returnnumber from sb_lenddatechange LEFT OUTER join sb_lend ON sb_lenddatechange.lendid = sb_lend.id WHERE sb_lend.lenderid = @lenderid AND claimdate>=@claimdate Order by sb_lenddatechange.id desc";
                cmd.Parameters.AddWithValue("@lenderid", strLenderid);
                // The window runs from one year before DateTime.Now, taken at call time, with no
                // upper bound. It therefore also includes claims stamped later than now.
                cmd.Parameters.AddWithValue("@claimdate", DateTime.Now.AddYears(-1));
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBLendDateChangeDAO.cs SelectLendDateChangeLenderId", ex.Message);
                    dsinfo.StrException = "查询延期记录异常。";
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 按审批人名查询延期记录
        /// </summary>
        /// <param name="strManager"></param>
        /// <returns></returns>
        public DataSetInfo SelectLendDateChangeManager(string strManager)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Returns at most 10 rows: the most recently decided requests for that manager
                // name. SQL Server sorts NULL ratifydate values last in descending order, so any
                // such rows appear only after the dated ones.
                cmd.CommandText = @"select TOP 10 sb_lenddatechange.[id]
      ,sb_lenddatechange.[lendid]
	  ,CONVERT(varchar(100),sb_lenddatechange.[plansreturndate_new],23) AS plansreturndate_new
      ,sb_lenddatechange.[claimerid]
      ,sb_lenddatechange.[claimer]
      ,CONVERT(varchar(100),sb_lenddatechange.[claimdate],20) AS claimdate
      ,sb_lenddatechange.[ratify]
      ,sb_lenddatechange.[manager]
	   ,CONVERT(varchar(100),sb_lenddatechange.[ratifydate],20) AS ratifydate,sb_lend.devicename,sb_lend.devicenumber,sb_lend.categories,sb_lend.type,sb_lend.configuration,sb_lend.unit,sb_lend.lendnumber,sb_lend.lenderid,sb_lend.lender,sb_lend.lendnote,CONVERT(varchar(100),sb_lend.lenddate,20) AS lenddate,  CONVERT(varchar(100),sb_lend.plansreturndate,23) AS plansreturndate,sb_lend.returnnumber from sb_lenddatechange LEFT OUTER join sb_lend ON sb_lenddatechange.lendid = sb_lend.id WHERE sb_lenddatechange.manager = @manager Order by sb_lenddatechange.ratifydate desc";
                // Matches on the manager name as the approve and reject updates store it, not on
                // an id.
                cmd.Parameters.AddWithValue("@manager", strManager);

                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBLendDateChangeDAO.cs SelectLendDateChangeManager", ex.Message);
                    dsinfo.StrException = "查询延期记录异常。";
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 按审核状态、申请日期范围查询延期记录
        /// </summary>
        /// <param name="strRatify"></param>
        /// <param name="dtClaimStar"></param>
        /// <param name="dtClaimEnd"></param>
        /// <param name="nStar"></param>
        /// <param name="Record_Per_Page"></param>
        /// <returns></returns>
        public DataSetInfo SelectLendDateChange(string strRatify, DateTime dtClaimStar, DateTime dtClaimEnd, int nStar, int Record_Per_Page)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Pages by exclusion. The inner TOP nStar picks the highest matching ids, and the
                // outer TOP Record_Per_Page takes the next ones in descending id order. For
                // example, nStar 20 with Record_Per_Page 10 skips the 20 newest matches and
                // returns ranks 21 to 30, while nStar 0 empties the inner set and returns the
                // first page. The inner and outer WHERE clauses must stay identical, or rows get
                // skipped or repeated between pages.
                cmd.CommandText = "select TOP " + Record_Per_Page.ToString() + " sb_lenddatechange.[id],sb_lenddatechange.[lendid],CONVERT(varchar(100), sb_lenddatechange.[plansreturndate_new], 23) AS plansreturndate_new, sb_lenddatechange.[claimerid],sb_lenddatechange.[claimer],CONVERT(varchar(100), sb_lenddatechange.[claimdate], 20) AS claimdate, sb_lenddatechange.[ratify],sb_lenddatechange.[manager],CONVERT(varchar(100), sb_lenddatechange.[ratifydate], 20) AS ratifydate, sb_lend.devicename, sb_lend.devicenumber, sb_lend.type, sb_lend.configuration, sb_lend.unit,sb_lend.lendnumber,sb_lend.lenderid,sb_lend.lender,sb_lend.lendnote,CONVERT(varchar(100), sb_lend.lenddate,20) AS lenddate, CONVERT(varchar(100),sb_lend.plansreturndate,23) AS plansreturndate,sb_lend.returnnumber  from sb_lenddatechange LEFT OUTER join sb_lend ON sb_lenddatechange.lendid = sb_lend.id WHERE  claimdate>=@claimdateStar AND claimdate <= @claimdateEnd AND sb_lenddatechange.ratify=@ratify AND (sb_lenddatechange.id not in (select TOP " + nStar.ToString() + " sb_lenddatechange.id from sb_lenddatechange where (claimdate>=@claimdateStar AND claimdate <= @claimdateEnd AND sb_lenddatechange.ratify=@ratify) Order by sb_lenddatechange.id desc)) order by sb_lenddatechange.id desc";

                cmd.Parameters.AddWithValue("@claimdateStar", dtClaimStar);
                // Here the upper bound uses <= after the one-day push, so it includes the instant
                // at midnight after dtClaimEnd. SelectConn uses the same bounds, which keeps
                // counts and pages in step.
                cmd.Parameters.AddWithValue("@claimdateEnd", dtClaimEnd.AddDays(1));
                cmd.Parameters.AddWithValue("@ratify", strRatify);

                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBLendDateChangeDAO.cs SelectLendDateChange", ex.Message);
                    dsinfo.StrException = "查询延期记录异常。";
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 按申请时间范围查询延期申请
        /// </summary>
        /// <param name="dtClaimStar"></param>
        /// <param name="dtClaimEnd"></param>
        /// <param name="nStar"></param>
        /// <param name="Record_Per_Page"></param>
        /// <returns></returns>
        public DataSetInfo SelectLendDateChange(DateTime dtClaimStar, DateTime dtClaimEnd, int nStar, int Record_Per_Page)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Pages the same way as the overload above, by excluding the top nStar ids, but
                // has no ratify filter. The column list here also includes sb_lend.categories.
                cmd.CommandText = "select TOP " + Record_Per_Page.ToString() + " sb_lenddatechange.[id],sb_lenddatechange.[lendid],CONVERT(varchar(100), sb_lenddatechange.[plansreturndate_new], 23) AS plansreturndate_new, sb_lenddatechange.[claimerid],sb_lenddatechange.[claimer],CONVERT(varchar(100), sb_lenddatechange.[claimdate], 20) AS claimdate, sb_lenddatechange.[ratify],sb_lenddatechange.[manager],CONVERT(varchar(100), sb_lenddatechange.[ratifydate], 20) AS ratifydate, sb_lend.devicename,sb_lend.devicenumber,sb_lend.categories,sb_lend.type,sb_lend.configuration,sb_lend.unit,sb_lend.lendnumber,sb_lend.lenderid,sb_lend.lender,sb_lend.lendnote,CONVERT(varchar(100),sb_lend.lenddate, 20) AS  lenddate, CONVERT(varchar(100),sb_lend.plansreturndate,23) AS plansreturndate,sb_lend.returnnumber  from sb_lenddatechange LEFT OUTER join sb_lend ON sb_lenddatechange.lendid = sb_lend.id WHERE  claimdate>=@claimdateStar AND claimdate <= @claimdateEnd AND (sb_lenddatechange.id not in (select TOP " + nStar.ToString() + " sb_lenddatechange.id from sb_lenddatechange where (claimdate>=@claimdateStar AND claimdate <= @claimdateEnd) Order by sb_lenddatechange.id desc)) order by sb_lenddatechange.id desc";
                cmd.Parameters.AddWithValue("@claimdateStar", dtClaimStar);
                // Same inclusive bound as the other paged overload and the two-date SelectConn.
                cmd.Parameters.AddWithValue("@claimdateEnd", dtClaimEnd.AddDays(1));
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBLendDateChangeDAO.cs SelectLendDateChange", ex.Message);
                    dsinfo.StrException = "查询延期记录异常。";
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 按审核状态、申请时间范围查询延期申请
        /// </summary>
        /// <param name="strRatify"></param>
        /// <param name="dtClaimStar"></param>
        /// <param name="dtClaimEnd"></param>
        /// <returns></returns>
        public DataSetInfo SelectLendDateChangeA(string strRatify, DateTime dtClaimStar, DateTime dtClaimEnd)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Every column is aliased to a Chinese header and every date is converted to text,
                // so callers must read columns by these header names, not by table column names.
                // Rows come back in ascending id order, oldest request first.
                cmd.CommandText = "select CONVERT(varchar(100), sb_lenddatechange.[claimdate], 20) as [申请时间],   sb_lenddatechange.claimerid as [申请人人员编号], sb_lenddatechange.claimer as [申请人姓名],sb_lend.devicename as [设备名称],sb_lend.devicenumber as [设备编号],sb_lend.categories as [设备类别],sb_lend.type as [设备型号],sb_lend.configuration as [配置],sb_lend.unit as [计量单位],sb_lend.lendnumber as [借用数量],sb_lend.lenderid as [借用人人员编号],sb_lend.lender[借用人姓名],sb_lend.lendnote as [借用说明],CONVERT(varchar(100),sb_lend.lenddate, 20) AS [借用时间],CONVERT(varchar(100), sb_lenddatechange.[plansreturndate_new], 23) AS [新计划归还时间],sb_lend.returnnumber [已还数量] ,sb_lenddatechange.ratify as [审批意见], sb_lenddatechange.manager as [审批人],CONVERT(varchar(100),  sb_lenddatechange.ratifydate, 20) AS [审批时间] from sb_lenddatechange LEFT OUTER join sb_lend ON sb_lenddatechange.lendid = sb_lend.id WHERE  claimdate>=@claimdateStar AND claimdate <= @claimdateEnd AND sb_lenddatechange.ratify=@ratify order by sb_lenddatechange.id ";
                cmd.Parameters.AddWithValue("@claimdateStar", dtClaimStar);
                // Inclusive upper bound after the one-day push, as in the paged queries.
                cmd.Parameters.AddWithValue("@claimdateEnd", dtClaimEnd.AddDays(1));
                cmd.Parameters.AddWithValue("@ratify", strRatify);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBLendDateChangeDAO.cs SelectLendDateChangeA", ex.Message);
                    dsinfo.StrException = "查询延期记录异常。";
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 按申请时间范围、审核状态查询
        /// </summary>
        /// <param name="strRatify"></param>
        /// <param name="dtClaimStar"></param>
        /// <param name="dtClaimEnd"></param>
        /// <returns></returns>
        public DataSetInfo SelectLendDateChange(string strRatify, DateTime dtClaimStar, DateTime dtClaimEnd)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // The SQL text and parameters match SelectLendDateChangeA, so the same arguments
                // return the same header-aliased rows.
                cmd.CommandText = "select CONVERT(varchar(100), sb_lenddatechange.[claimdate], 20) as [申请时间],   sb_lenddatechange.claimerid as [申请人人员编号], sb_lenddatechange.claimer as [申请人姓名],sb_lend.devicename as [设备名称],sb_lend.devicenumber as [设备编号],sb_lend.categories as [设备类别],sb_lend.type as [设备型号],sb_lend.configuration as [配置],sb_lend.unit as [计量单位],sb_lend.lendnumber as [借用数量],sb_lend.lenderid as [借用人人员编号],sb_lend.lender[借用人姓名],sb_lend.lendnote as [借用说明],CONVERT(varchar(100),sb_lend.lenddate, 20) AS [借用时间],CONVERT(varchar(100), sb_lenddatechange.[plansreturndate_new], 23) AS [新计划归还时间],sb_lend.returnnumber [已还数量] ,sb_lenddatechange.ratify as [审批意见], sb_lenddatechange.manager as [审批人],CONVERT(varchar(100),  sb_lenddatechange.ratifydate, 20) AS [审批时间] from sb_lenddatechange LEFT OUTER join sb_lend ON sb_lenddatechange.lendid = sb_lend.id WHERE claimdate>=@claimdateStar AND claimdate <= @claimdateEnd AND sb_lenddatechange.ratify=@ratify order by sb_lenddatechange.id ";
                cmd.Parameters.AddWithValue("@claimdateStar", dtClaimStar);
                // Same one-day widening with an inclusive upper bound.
                cmd.Parameters.AddWithValue("@claimdateEnd", dtClaimEnd.AddDays(1));
                cmd.Parameters.AddWithValue("@ratify", strRatify);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBLendDateChangeDAO.cs SelectLendDateChange", ex.Message);
                    dsinfo.StrException = "查询延期记录异常。";
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 按申请时间
        /// </summary>
        /// <param name="dtClaimStar"></param>
        /// <param name="dtClaimEnd"></param>
        /// <returns></returns>
        public DataSetInfo SelectLendDateChange(DateTime dtClaimStar, DateTime dtClaimEnd)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Unpaged, header-aliased query over a claim-date range that covers every review
                // state, in ascending id order.
                cmd.CommandText = "select CONVERT(varchar(100), sb_lenddatechange.[claimdate], 20) as [申请时间],   sb_lenddatechange.claimerid as [申请人人员编号], sb_lenddatechange.claimer as [申请人姓名],sb_lend.devicename as [设备名称],sb_lend.devicenumber as [设备编号],sb_lend.categories as [设备类别],sb_lend.type as [设备型号],sb_lend.configuration as [配置],sb_lend.unit as [计量单位],sb_lend.lendnumber as [借用数量],sb_lend.lenderid as [借用人人员编号],sb_lend.lender[借用人姓名],sb_lend.lendnote as [借用说明],CONVERT(varchar(100),sb_lend.lenddate, 20) AS [借用时间],CONVERT(varchar(100), sb_lenddatechange.[plansreturndate_new], 23) AS [新计划归还时间],sb_lend.returnnumber [已还数量] ,sb_lenddatechange.ratify as [审批意见], sb_lenddatechange.manager as [审批人],CONVERT(varchar(100),sb_lenddatechange.ratifydate, 20) AS [审批时间] from sb_lenddatechange LEFT OUTER join sb_lend ON sb_lenddatechange.lendid = sb_lend.id WHERE claimdate>=@claimdateStar AND claimdate <= @claimdateEnd order by sb_lenddatechange.id ";
                cmd.Parameters.AddWithValue("@claimdateStar", dtClaimStar);
                // Same one-day widening with an inclusive upper bound as the ratify-filtered form.
                cmd.Parameters.AddWithValue("@claimdateEnd", dtClaimEnd.AddDays(1));
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBLendDateChangeDAO.cs SelectLendDateChange", ex.Message);
                    dsinfo.StrException = "查询延期记录异常。";
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 按审批状态、申请日期查询
        /// </summary>
        /// <param name="strRatify"></param>
        /// <param name="dtClaimStar"></param>
        /// <param name="dtClaimEnd"></param>
        /// <returns></returns>
        public DataSetInfo SelectLendDateChangeT(string strRatify, DateTime dtClaimStar, DateTime dtClaimEnd)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Unlike the header-aliased variants, this returns the raw sb_lenddatechange.*
                // columns and typed dates, together with sb_lend fields under their own names.
                cmd.CommandText = "select sb_lenddatechange.*,sb_lend.devicename,sb_lend.devicenumber,sb_lend.categories,sb_lend.type,sb_lend.configuration,sb_lend.unit,sb_lend.lendnumber,sb_lend.lenderid,sb_lend.lender,sb_lend.lendnote,sb_lend.lenddate,sb_lend.plansreturndate,sb_lend.returnnumber from sb_lenddatechange LEFT OUTER join sb_lend ON sb_lenddatechange.lendid = sb_lend.id WHERE claimdate>=@claimdateStar AND claimdate <= @claimdateEnd  AND sb_lenddatechange.ratify=@ratify order by sb_lenddatechange.id ";

          
                cmd.Parameters.AddWithValue("@claimdateStar", dtClaimStar);
                // The end is widened by one day and compared with <=, matching SelectConn for the
                // same arguments.
                cmd.Parameters.AddWithValue("@claimdateEnd", dtClaimEnd.AddDays(1));
                cmd.Parameters.AddWithValue("@ratify", strRatify);

                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBLendDateChangeDAO.cs SelectLendDateChangeT", ex.Message);
                    dsinfo.StrException = "查询延期记录异常。";
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 按申请日期查询记录
        /// </summary>
        /// <param name="dtClaimStar"></param>
        /// <param name="dtClaimEnd"></param>
        /// <returns></returns>
        public DataSetInfo SelectLendDateChangeT(DateTime dtClaimStar, DateTime dtClaimEnd)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Raw-column counterpart of the header-aliased date-range query, covering every
                // review state.
                cmd.CommandText = "select sb_lenddatechange.*,sb_lend.devicename,sb_lend.devicenumber,sb_lend.categories,sb_lend.type,sb_lend.configuration,sb_lend.unit,sb_lend.lendnumber,sb_lend.lenderid,sb_lend.lender,sb_lend.lendnote,sb_lend.lenddate,sb_lend.plansreturndate,sb_lend.returnnumber from sb_lenddatechange LEFT OUTER join sb_lend ON sb_lenddatechange.lendid = sb_lend.id WHERE claimdate>=@claimdateStar AND claimdate <= @claimdateEnd  order by sb_lenddatechange.id ";
   
                cmd.Parameters.AddWithValue("@claimdateStar", dtClaimStar);
                cmd.Parameters.AddWithValue("@claimdateEnd", dtClaimEnd.AddDays(1));

                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBLendDateChangeDAO.cs SelectLendDateChangeT", ex.Message);
                    dsinfo.StrException = "查询延期记录异常。";
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 按审批状态、申请日期范围查询记录数
        /// </summary>
        /// <param name="strRatify"></param>
        /// <param name="dtClaimStar"></param>
        /// <param name="dtClaimEnd"></param>
        /// <returns></returns>
        public int SelectConn(string strRatify, DateTime dtClaimStar, DateTime dtClaimEnd)
        {
            int rows = 0;
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Counts with the same claimdate and ratify filter as the paged
                // SelectLendDateChange, so a caller can size pages from it. For example, 45
                // matching rows at 10 per page make 5 pages, and the last one holds 5 rows. It
                // counts sb_lenddatechange alone, without the sb_lend join.
                cmd.CommandText = "select count(*) from sb_lenddatechange WHERE claimdate>=@claimdateStar AND claimdate <= @claimdateEnd  AND sb_lenddatechange.ratify=@ratify  ";
                cmd.Parameters.AddWithValue("@claimdateStar", dtClaimStar);
                cmd.Parameters.AddWithValue("@claimdateEnd", dtClaimEnd.AddDays(1));
                cmd.Parameters.AddWithValue("@ratify", strRatify);
                cmd.CommandType = CommandType.Text;
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // The method returns from inside the using, so the connection is disposed
                    // after the count is read. Any failure is logged and turned into 0.
                    rows = Convert.ToInt32(cmd.ExecuteScalar(), mg.Cu());
                    return rows;
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBLendDateChangeDAO.cs SelectConn", ex.Message);
                    return 0;
                }
            }
        }
        /// <summary>
        /// 按申请日期范围查询记录数
        /// </summary>
        /// <param name="dtClaimStar"></param>
        /// <param name="dtClaimEnd"></param>
        /// <returns></returns>
        public int SelectConn(DateTime dtClaimStar, DateTime dtClaimEnd)
        {
            int rows = 0;
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Count counterpart of the paged query without a ratify filter, with the same
                // inclusive upper bound.
                cmd.CommandText = "select count(*) from sb_lenddatechange WHERE claimdate>=@claimdateStar AND claimdate <= @claimdateEnd";
                cmd.Parameters.AddWithValue("@claimdateStar", dtClaimStar);
                cmd.Parameters.AddWithValue("@claimdateEnd", dtClaimEnd.AddDays(1));
                cmd.CommandType = CommandType.Text;
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    rows = Convert.ToInt32(cmd.ExecuteScalar(), mg.Cu());
                    return rows;
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBLendDateChangeDAO.cs SelectConn", ex.Message);
                    // 0 stands both for a range with no requests and for a failed query.
                    return 0;
                }
            }
        }
    }
}
