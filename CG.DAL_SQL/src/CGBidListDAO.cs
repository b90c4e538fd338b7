/*
 * Reads and writes rows of the SQL Server table cg_bidlist, and looks up bids through the review
 * table cg_check and the contract table cg_contract. InsertBid creates a row with its first fields
 * and a state. The update methods fill in later fields or change the state by bidid, and Del
 * removes rows. Each call opens its own connection from the string that configstringDAO returns.
 * Database errors are caught, logged through exlog, and reported back as a Chinese message in
 * StrException instead of being thrown. Writes return TransitInfo with SuccessRows; reads return
 * DataSetInfo, a DataTable or a count.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.Model;
using System.Text;
using GARTATRO.DAL_SQL;

namespace CG.DAL_SQL
{
    public class CGBidListDAO
    {
        /// <summary>
        /// Culture provider passed to the conversions in Rows and SelectBidM, so that number and
        /// date parsing does not depend on the thread culture.
        /// </summary>
        readonly CultureHelper mg = new CultureHelper();
        /// <summary>
        /// Result holder shared by the write methods. Each of them replaces it with a fresh
        /// TransitInfo before use, so SuccessRows and StrException from an earlier call never leak
        /// into a new result.
        /// </summary>
        TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Result holder for the DataSet queries. It is renewed at the top of each such method for
        /// the same reason as trinfo.
        /// </summary>
        DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Sink for caught exceptions. Each method logs under a tag of the form "CGBidListDAO.cs
        /// &lt;name&gt;" together with the exception message.
        /// </summary>
        readonly LSExceptionDAO exlog = new LSExceptionDAO();
        readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();

        /// <summary>
        /// Creates a bid row holding only the identity, title, department, manager and state. The
        /// columns set later by Up, UpdateBidDetails and UpdateBidPlan stay unset here. On success
        /// SuccessRows is the affected row count, normally 1. On failure StrException is set and
        /// SuccessRows keeps its default.
        /// </summary>
        public TransitInfo InsertBid(string BidId, string BidNoticeTitle, string Manager, string ManagerName, string Department, string State)
        {
            trinfo = new TransitInfo();

            using (var conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmdInsert = conn.CreateCommand();
                cmdInsert.CommandType = CommandType.Text;
                cmdInsert.CommandText = "INSERT INTO cg_bidlist (bidid,department,bidnoticetitle,manager,managername,managertime,state) VALUES (@bidid,@department,@bidnoticetitle,@manager,@managername,@managertime,@state)";
                cmdInsert.Parameters.AddWithValue("@bidid", BidId);
                cmdInsert.Parameters.AddWithValue("@department", Department);
                cmdInsert.Parameters.AddWithValue("@bidnoticetitle", BidNoticeTitle);
                cmdInsert.Parameters.AddWithValue("@manager", Manager);
                cmdInsert.Parameters.AddWithValue("@managername", ManagerName);
                // The time is taken from the application's local clock at the moment of the call,
                // not from the database server.
                cmdInsert.Parameters.AddWithValue("@managertime", DateTime.Now);
                cmdInsert.Parameters.AddWithValue("@state", State);

                try
                {
                    // The connection is new and therefore closed, so this check always opens it.
                    // The using block closes it again on every path, including the early return in
                    // catch.
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.SuccessRows = cmdInsert.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.InsException("CGBidListDAO.cs Ins", e.Message);
                    trinfo.StrException = "插入记录异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Updates the notice, attachments, dates, winner, price, manager and state of the row
        /// whose bidid matches. Agent, contact and plan columns are left unchanged. If no row has
        /// that bidid, the command succeeds with SuccessRows 0 and no StrException, so callers must
        /// check the count to detect a missing bid.
        /// </summary>
        public TransitInfo Up(string BidId, string BidNoticeId, string Attachment, string BidWeb, string BidDatestar, string BidOpenDate, string WinBider, decimal WinBidPrice, string WinAttachment, string Manager, string ManagerName, string State)
        {
            trinfo = new TransitInfo();

            using (var conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmdUp = conn.CreateCommand();
                cmdUp.CommandType = CommandType.Text;
                cmdUp.CommandText = "UPDATE cg_bidlist SET bidnoticeid=@bidnoticeid,attachment=@attachment,bidweb=@bidweb,biddatestar=@biddatestar,bidopendate=@bidopendate,winbider=@winbider,winbidprice=@winbidprice, winattachment=@winattachment,manager=@manager,managername=@managername,state=@state where bidid=@bidid";
                cmdUp.Parameters.AddWithValue("@bidnoticeid", BidNoticeId);
                cmdUp.Parameters.AddWithValue("@attachment", Attachment);
                cmdUp.Parameters.AddWithValue("@bidweb", BidWeb);
                // A null, empty or whitespace-only date clears the column to NULL instead of
                // failing to parse.
                if (string.IsNullOrWhiteSpace(BidDatestar))
                {
                    cmdUp.Parameters.AddWithValue("@biddatestar", DBNull.Value);
                }
                else
                {
                    // The conversion uses the current culture and runs before the try block. A
                    // string that cannot be parsed therefore raises FormatException to the caller
                    // instead of being logged and turned into StrException.
                    cmdUp.Parameters.AddWithValue("@biddatestar", Convert.ToDateTime(BidDatestar));
                }
                if (string.IsNullOrWhiteSpace(BidOpenDate))
                {
                    cmdUp.Parameters.AddWithValue("@bidopendate", DBNull.Value);
                }
                else
                {
                    cmdUp.Parameters.AddWithValue("@bidopendate", Convert.ToDateTime(BidOpenDate));
                }
                cmdUp.Parameters.AddWithValue("@winbider", WinBider);
                cmdUp.Parameters.AddWithValue("@winbidprice", WinBidPrice);
                cmdUp.Parameters.AddWithValue("@winattachment", WinAttachment);
                cmdUp.Parameters.AddWithValue("@manager", Manager);
                cmdUp.Parameters.AddWithValue("@managername", ManagerName);
                cmdUp.Parameters.AddWithValue("@state", State);
                cmdUp.Parameters.AddWithValue("@bidid", BidId);

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.SuccessRows = cmdUp.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.InsException("CGBidListDAO.cs Up", e.Message);
                    trinfo.StrException = "更新信息异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Broadest update: it sets the agent and contact fields, the title and every field that Up
        /// sets, all in one statement keyed by bidid. It shares the "CGBidListDAO.cs Up" log tag
        /// and the failure message with Up and UpdateBidPlan, so log entries alone do not show
        /// which of the three failed.
        /// </summary>
        public TransitInfo UpdateBidDetails(string BidId, string BidAgent, string Contacts, string BidAgentTel, string BidAgentEmail, string BidNoticeTitle, string BidNoticeId, string Attachment, string BidWeb, string BidDateStar, string BidOpenDate, string WinBider, decimal WinBidPrice, string WinAttachment, string Manager, string ManagerName, string State)
        {
            trinfo = new TransitInfo();

            using (var conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmdUp = conn.CreateCommand();
                cmdUp.CommandType = CommandType.Text;
                cmdUp.CommandText = "UPDATE cg_bidlist SET bidagent=@bidagent,contacts =@contacts,bidagenttel=@bidagenttel,bidagentemail=@bidagentemail,bidnoticetitle=@bidnoticetitle,bidnoticeid=@bidnoticeid,attachment=@attachment,bidweb=@bidweb,biddatestar=@biddatestar,bidopendate=@bidopendate,winbider=@winbider,winbidprice=@winbidprice,winattachment=@winattachment,manager=@manager,managername=@managername,state=@state where bidid=@bidid";
                cmdUp.Parameters.AddWithValue("@bidagent", BidAgent);
                cmdUp.Parameters.AddWithValue("@contacts", Contacts);
                cmdUp.Parameters.AddWithValue("@bidagenttel", BidAgentTel);
                cmdUp.Parameters.AddWithValue("@bidagentemail", BidAgentEmail);
                cmdUp.Parameters.AddWithValue("@bidnoticetitle", BidNoticeTitle);
                cmdUp.Parameters.AddWithValue("@bidnoticeid", BidNoticeId);
                cmdUp.Parameters.AddWithValue("@attachment", Attachment);
                cmdUp.Parameters.AddWithValue("@bidweb", BidWeb);
                // Same blank-to-NULL rule as in Up. Here too, an unparseable start date throws
                // before the try block.
                if (string.IsNullOrWhiteSpace(BidDateStar))
                {
                    cmdUp.Parameters.AddWithValue("@biddatestar", DBNull.Value);
                }
                else
                {
                    cmdUp.Parameters.AddWithValue("@biddatestar", Convert.ToDateTime(BidDateStar));
                }
                if (string.IsNullOrWhiteSpace(BidOpenDate))
                {
                    cmdUp.Parameters.AddWithValue("@bidopendate", DBNull.Value);
                }
                else
                {
                    // The non-blank open date is sent as the string itself, so its conversion to
                    // the column's type happens in SQL Server. A value the server cannot convert
                    // fails inside the try and becomes StrException.
                    cmdUp.Parameters.AddWithValue("@bidopendate", BidOpenDate);
                }
                cmdUp.Parameters.AddWithValue("@winbider", WinBider);
                cmdUp.Parameters.AddWithValue("@winbidprice", WinBidPrice);
                cmdUp.Parameters.AddWithValue("@winattachment", WinAttachment);
                cmdUp.Parameters.AddWithValue("@manager", Manager);
                cmdUp.Parameters.AddWithValue("@managername", ManagerName);
                cmdUp.Parameters.AddWithValue("@state", State);
                cmdUp.Parameters.AddWithValue("@bidid", BidId);

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.SuccessRows = cmdUp.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.InsException("CGBidListDAO.cs Up", e.Message);
                    trinfo.StrException = "更新信息异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Sets the agent, contact, title, plan, manager and state fields only. Notice, date and
        /// winner columns stay as they are, so this can run before those details are known without
        /// wiping them.
        /// </summary>
        public TransitInfo UpdateBidPlan(string BidId, string BidAgent, string Contacts, string BidAgentTel, string BidAgentEmail, string BidNoticeTitle, string BidPlan, string Manager, string ManagerName, string State)
        {
            trinfo = new TransitInfo();

            using (var conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmdUp = conn.CreateCommand();
                cmdUp.CommandType = CommandType.Text;
                cmdUp.CommandText = "UPDATE cg_bidlist SET bidagent=@bidagent,contacts =@contacts,bidagenttel=@bidagenttel,bidagentemail=@bidagentemail,bidnoticetitle=@bidnoticetitle,bidplan=@bidplan,manager=@manager,managername=@managername,state=@state where bidid=@bidid";
                cmdUp.Parameters.AddWithValue("@bidagent", BidAgent);
                cmdUp.Parameters.AddWithValue("@contacts", Contacts);
                cmdUp.Parameters.AddWithValue("@bidagenttel", BidAgentTel);
                cmdUp.Parameters.AddWithValue("@bidagentemail", BidAgentEmail);
                cmdUp.Parameters.AddWithValue("@bidnoticetitle", BidNoticeTitle);
                cmdUp.Parameters.AddWithValue("@bidplan", BidPlan);
                cmdUp.Parameters.AddWithValue("@manager", Manager);
                cmdUp.Parameters.AddWithValue("@managername", ManagerName);
                cmdUp.Parameters.AddWithValue("@state", State);
                cmdUp.Parameters.AddWithValue("@bidid", BidId);

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.SuccessRows = cmdUp.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.InsException("CGBidListDAO.cs Up", e.Message);
                    trinfo.StrException = "更新信息异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Changes only the state of one bid. Iouid is matched against bidid, the same value that
        /// cg_check.iouid refers to in the queries below.
        /// </summary>
        public TransitInfo UpdateBidState(string Iouid, string State)
        {
            trinfo = new TransitInfo();

            using (var conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmdUp = conn.CreateCommand();
                cmdUp.CommandType = CommandType.Text;
                cmdUp.CommandText = "UPDATE cg_bidlist SET state=@state where bidid=@bidid";
                cmdUp.Parameters.AddWithValue("@bidid", Iouid);
                cmdUp.Parameters.AddWithValue("@state", State);

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.SuccessRows = cmdUp.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.InsException("CGBidListDAO.cs UpBid", e.Message);
                    trinfo.StrException = "修改审核状态异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Lists the unfinished bids that StaffId manages. It excludes the states '完成' and '签订合同'
        /// and any state starting with '补录'. Rows whose state is NULL are excluded too, because the
        /// comparisons are not true for NULL.
        /// </summary>
        public DataSetInfo SelectBiding(string StaffId)
        {
            dsinfo = new DataSetInfo();
            // This connection is never opened here. SqlDataAdapter.Fill opens a closed connection
            // itself and closes it again after filling.
            var conn = new SqlConnection(configstringDAO.DecryptLsString());
            var sda = new SqlDataAdapter();
            var ds = new DataSet();

            SqlCommand withBlock = conn.CreateCommand();
            // CONVERT style 23 renders dates as yyyy-mm-dd, and style 20 renders managertime as
            // yyyy-mm-dd hh:mi:ss. These columns therefore reach the caller as strings, not
            // DateTime values.
            withBlock.CommandText = "select [id]\r\n              ,[bidid]\r\n              ,[bidagent]\r\n              ,[contacts]\r\n              ,[bidagenttel]\r\n              ,[bidagentemail]\r\n              ,[bidnoticetitle]\r\n              ,[department]\r\n              ,[bidplan]\r\n              ,[bidnoticeid]\r\n              ,[attachment]\r\n              ,[bidweb]\r\n              ,CONVERT(varchar(100),[biddatestar],23) AS biddatestar\r\n              ,CONVERT(varchar(100),[bidopendate],23) AS bidopendate\r\n              ,[winbider]\r\n              ,[winbidprice]\r\n              ,[winattachment]\r\n              ,[manager]\r\n              ,[managername]\r\n              ,CONVERT(varchar(100),[managertime],20) AS managertime\r\n              ,[state] from cg_bidlist where manager=@manager AND (state!='完成' AND state!='签订合同' AND state NOT LIKE '补录%')";
            withBlock.Parameters.AddWithValue("@manager", StaffId);
            
            sda.SelectCommand = withBlock;
            try
            {
                sda.Fill(ds);
                dsinfo.Ds = ds;
                return dsinfo;
            }
            catch (Exception e)
            {
                exlog.InsException("CGBidListDAO.cs SelectBiding", e.Message);
                dsinfo.StrException = "查询正在进行中的竞争性采购记录异常。";
                return dsinfo;
            }
        }

        /// <summary>
        /// Returns the bids that this staff member was asked to review as checker, for the given
        /// decision value. The IN subquery means a bid with several matching cg_check rows still
        /// appears only once, and no cg_check columns are returned.
        /// </summary>
        public DataSetInfo SelectBid(string StaffId, string CheckDecided)
        {
            dsinfo = new DataSetInfo();
            var conn = new SqlConnection(configstringDAO.DecryptLsString());
            var sda = new SqlDataAdapter();
            var ds = new DataSet();

            SqlCommand withBlock = conn.CreateCommand();
            withBlock.CommandText = "select cg_bidlist.* from cg_bidlist where cg_bidlist.bidid IN (select cg_check .iouid from cg_check where cg_check .type=@type and cg_check.checker=@staffid AND cg_check.checkdecided=@checkdecided )";
            withBlock.Parameters.AddWithValue("@staffid", StaffId);
            // Review rows carry a type, and only '竞争性采购' rows belong to this table.
            withBlock.Parameters.AddWithValue("@type", "竞争性采购");
            withBlock.Parameters.AddWithValue("@checkdecided", CheckDecided);

            sda.SelectCommand = withBlock;
            try
            {
                sda.Fill(ds);
                dsinfo.Ds = ds;
                return dsinfo;
            }
            catch (Exception e)
            {
                exlog.InsException("CGBidListDAO.cs SelectBid", e.Message);
                dsinfo.StrException = "查询异常。";
                return dsinfo;
            }
        }

        /// <summary>
        /// Returns the bids with any reviewer's check rows for the given decision, adding each
        /// check's checkername. Because this is a join, a bid appears once per matching check row.
        /// The WHERE filter on cg_check columns also drops bids that have no check row, despite the
        /// LEFT JOIN.
        /// </summary>
        public DataSetInfo SelectBid(string CheckDecided)
        {
            dsinfo = new DataSetInfo();
            var conn = new SqlConnection(configstringDAO.DecryptLsString());
            var sda = new SqlDataAdapter();
            var ds = new DataSet();

            SqlCommand withBlock = conn.CreateCommand();
            withBlock.CommandText = "select cg_bidlist.*,cg_check.checkername from cg_bidlist left join cg_check on cg_bidlist.bidid=cg_check.iouid where cg_check.checkdecided=@checkdecided AND cg_check.type='竞争性采购'";
            withBlock.Parameters.AddWithValue("@checkdecided", CheckDecided);

            sda.SelectCommand = withBlock;
            try
            {
                sda.Fill(ds);
                dsinfo.Ds = ds;
                return dsinfo;
            }
            catch (Exception e)
            {
                exlog.InsException("CGBidListDAO.cs SelectBid", e.Message);
                dsinfo.StrException = "查询异常。";
                return dsinfo;
            }
        }

        /// <summary>
        /// Performs the same state-only update as UpdateBidState and differs only in the log tag. A
        /// state change can go through either method with identical effect on the table.
        /// </summary>
        public TransitInfo UpdateBidList(string Iouid, string State)
        {
            trinfo = new TransitInfo();

            using (var conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmdUp = conn.CreateCommand();
                cmdUp.CommandType = CommandType.Text;
                cmdUp.CommandText = "UPDATE cg_bidlist SET state=@state where bidid=@bidid";
                cmdUp.Parameters.AddWithValue("@bidid", Iouid);
                cmdUp.Parameters.AddWithValue("@state", State);

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.SuccessRows = cmdUp.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.InsException("CGBidListDAO.cs UpdateBidList", e.Message);
                    trinfo.StrException = "修改审核状态异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Counts the bids managed by StaffId that are exactly in the given state. It returns 0
        /// both when nothing matches and when the query fails, so the two cases cannot be told
        /// apart by the result.
        /// </summary>
        public int Rows(string StaffId, string State)
        {
            int intRec = 0;

            using (var conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmdSelect = conn.CreateCommand();
                cmdSelect.CommandText = "select COUNT(*) from cg_bidlist where manager=@manager AND state=@state";
                cmdSelect.Parameters.AddWithValue("@manager", StaffId);
                cmdSelect.Parameters.AddWithValue("@state", State);

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    var result = cmdSelect.ExecuteScalar();
                    // COUNT(*) always yields one row, so result is normally non-null. The null
                    // check only guards the conversion.
                    if (result != null)
                    {
                        // The count is narrowed through a 16-bit conversion with the helper's
                        // culture before being stored in the int.
                        intRec = Convert.ToInt16(result, mg.Cu());
                    }
                }
                catch (Exception e)
                {
                    exlog.InsException("CGBidListDAO.cs Rows", e.Message);
                    return 0;
                }
            }
            return intRec;
        }

        /// <summary>
        /// Returns the completed bids ('完成') of this manager for which no cg_contract row has conid
        /// equal to the bidid, that is, finished bids still awaiting a contract. If the query
        /// fails, the method returns an empty DataTable with no error message.
        /// </summary>
        public DataTable SelectBidListContractAdd(string Manager)
        {
            var dt = new DataTable();
            var conn = new SqlConnection(configstringDAO.DecryptLsString());
            var sda = new SqlDataAdapter();
            var ds = new DataSet();

            SqlCommand withBlock = conn.CreateCommand();
            withBlock.CommandText = "select cg_bidlist.* from cg_bidlist where cg_bidlist.manager=@manager AND cg_bidlist.state='完成' AND cg_bidlist.bidid NOT IN (SELECT cg_contract.conid from cg_contract WHERE cg_bidlist.bidid=cg_contract.conid)";
            withBlock.Parameters.AddWithValue("@manager", Manager);
            
            sda.SelectCommand = withBlock;
            try
            {
                sda.Fill(ds);
                // Fill with a single SELECT creates exactly one table, so index 0 is the result
                // set even when it holds no rows.
                dt = ds.Tables[0];
                return dt;
            }
            catch (Exception e)
            {
                exlog.InsException("CGBidListDAO.cs SelectBidListContractAdd", e.Message);
            }
            return dt;
        }

        /// <summary>
        /// Counts the same set that SelectBidListContractAdd returns, using the same filter. Keep
        /// the two WHERE clauses identical so the count matches the list. On failure the error is
        /// logged and 0 is returned.
        /// </summary>
        public int RowsContract(string Manager)
        {
            int intRec = 0;

            using (var conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmdSelect = conn.CreateCommand();
                cmdSelect.CommandText = "select COUNT(*) from cg_bidlist where cg_bidlist.manager=@manager AND cg_bidlist.state='完成' AND cg_bidlist.bidid NOT IN (SELECT cg_contract.conid from cg_contract WHERE cg_bidlist.bidid=cg_contract.conid)";
                cmdSelect.Parameters.AddWithValue("@manager", Manager);

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    var result = cmdSelect.ExecuteScalar();
                    if (result != null)
                    {
                        intRec = Convert.ToInt32(result);
                    }
                }
                catch (Exception e)
                {
                    exlog.InsException("CGBidListDAO.cs RowsContract", e.Message);
                }
            }

            return intRec;
        }

        /// <summary>
        /// Fetches one bid by bidid, with the same column list and date formatting as SelectBiding.
        /// A bidid that does not exist yields a DataSet whose single table has no rows, not an
        /// error.
        /// </summary>
        public DataSetInfo SelectBidList(string BidId)
        {
            dsinfo = new DataSetInfo();

            using (var conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmdSelect = conn.CreateCommand();
                cmdSelect.CommandText = "select [id]\r\n                  ,[bidid]\r\n                  ,[bidagent]\r\n                  ,[contacts]\r\n                  ,[bidagenttel]\r\n                  ,[bidagentemail]\r\n                  ,[bidnoticetitle]\r\n                  ,[department]\r\n                  ,[bidplan]\r\n                  ,[bidnoticeid]\r\n                  ,[attachment]\r\n                  ,[bidweb]\r\n                  ,CONVERT(varchar(100),[biddatestar],23) AS biddatestar\r\n                  ,CONVERT(varchar(100),[bidopendate],23) AS bidopendate\r\n                  ,[winbider]\r\n                  ,[winbidprice]\r\n                  ,[winattachment]\r\n                  ,[manager]\r\n                  ,[managername]\r\n                  ,CONVERT(varchar(100),[managertime],20) AS managertime\r\n                  ,[state] from [cg_bidlist] where bidid=@bidid";
                cmdSelect.Parameters.AddWithValue("@bidid", BidId);
                var sda = new SqlDataAdapter();
                var ds = new DataSet();
                sda.SelectCommand = cmdSelect;
                try
                {
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                    return dsinfo;
                }
                catch (Exception e)
                {
                    exlog.InsException("CGBidListDAO.cs SelectBidList 2", e.Message);
                    dsinfo.StrException = "查询异常。";
                    return dsinfo;
                }
            }
        }

        /// <summary>
        /// Builds a filtered list for reporting. The value "所有" for Years or ManagerId, and "all"
        /// for Department, turns that filter off. Results are ordered by biddatestar, newest first.
        /// </summary>
        public DataSetInfo SelectBidM(string Years, string ManagerId, string Department)
        {
            var strSqlWhere = new StringBuilder();
            object dateFirstValue = DBNull.Value;
            object dateEndValue = DBNull.Value;
            if (!string.Equals(Years,"所有", StringComparison.Ordinal))
            {
                // A year such as "2023" becomes the half-open range from 2023-01-01 up to but not
                // including 2024-01-01. Any other Years text that cannot be read as a year throws
                // here, outside the try block.
                DateTime dateFirst = Convert.ToDateTime(Years + "-01-01", mg.Cu());
                DateTime dateEnd = dateFirst.AddYears(1);
                dateFirstValue = dateFirst;
                dateEndValue = dateEnd;
                // Every clause ends in " AND ", so the trailing connective can be cut off once all
                // clauses are appended.
                strSqlWhere.Append(" biddatestar>=@datefirst AND biddatestar<@dateend AND ");
            }
            if (!string.Equals(ManagerId, "所有", StringComparison.Ordinal))
            {
                strSqlWhere.Append(" manager=@manager AND ");
            }
            if (!string.Equals(Department, "all", StringComparison.Ordinal))
            {
                strSqlWhere.Append(" department=@department AND ");
            }

            string strWhere = string.Empty;
            // Removing the last four characters drops "AND " and keeps the clause text. For
            // example, only the manager filter gives " manager=@manager AND ", which becomes "
            // WHERE  manager=@manager ". With no filters the builder is empty and no WHERE clause
            // is added.
            if (strSqlWhere.Length > 4)
            {
                strWhere = " WHERE " + strSqlWhere.ToString().Substring(0, strSqlWhere.Length - 4);
            }
            
            dsinfo = new DataSetInfo();
            var conn = new SqlConnection(configstringDAO.DecryptLsString());
            var sda = new SqlDataAdapter();
            var ds = new DataSet();
             
            SqlCommand withBlock = conn.CreateCommand();
            withBlock.CommandText =
                "select\r\n               [bidnoticetitle]\r\n              ,[bidid]\r\n              ,[bidagent]\r\n              ,[contacts]\r\n              ,[bidnoticeid]\r\n              ,CONVERT(varchar(100),[biddatestar],23) AS biddatestar\r\n              ,CONVERT(varchar(100),[bidopendate],23) AS bidopendate\r\n              ,[state] from cg_bidlist "+strWhere+" ORDER by biddatestar DESC ";
            // All four parameters are added whatever filters are active. The date parameters stay
            // DBNull when Years is "所有", and then their placeholders are absent from the text.
            withBlock.Parameters.AddWithValue("@datefirst", dateFirstValue);
            withBlock.Parameters.AddWithValue("@dateend", dateEndValue);
            withBlock.Parameters.AddWithValue("@manager", ManagerId);
            withBlock.Parameters.AddWithValue("@department", Department);

            sda.SelectCommand = withBlock;
            try
            {
                sda.Fill(ds);
                dsinfo.Ds = ds;
                return dsinfo;
            }
            catch (Exception e)
            {
                exlog.InsException("CGBidListDAO.cs SelectBidM", e.Message);
                dsinfo.StrException = "查询异常。";
                return dsinfo;
            }
        }

        /// <summary>
        /// Finds bids with a '竞争性采购' check whose checktime falls strictly between DateStar and
        /// DateEnd, since both bounds are exclusive. The results are optionally narrowed by
        /// department (off when Department is "所有") and by checker (off when Checker is blank).
        /// They are ordered by id, newest first.
        /// </summary>
        public DataSetInfo SelectBid(DateTime DateStar, DateTime DateEnd, string Department,string Checker)
        {
            string strWhere = string.Empty;

            if (!string.Equals(Department, "所有", StringComparison.Ordinal))
            {
                strWhere = " AND cg_bidlist.department =@department ";
            }

            string strWhereChecker = string.Empty;

            // Null, empty or whitespace Checker means any checker. The @checker parameter is still
            // added below but is not referenced in that case.
            if (!string.IsNullOrWhiteSpace(Checker))
            {
                strWhereChecker = " AND cg_check.checker =@checker ";
            }

            dsinfo = new DataSetInfo();
            var conn = new SqlConnection(configstringDAO.DecryptLsString());
            var sda = new SqlDataAdapter();
            var ds = new DataSet();

            SqlCommand withBlock = conn.CreateCommand();
            // The checker filter sits inside the cg_check subquery, while the department filter
            // applies to cg_bidlist outside it. The IN still returns each bid once however many
            // checks match.
            withBlock.CommandText =
                "select cg_bidlist.[id]\r\n              , cg_bidlist.[bidid]\r\n              , cg_bidlist.[bidagent]\r\n              , cg_bidlist.[contacts]\r\n              , cg_bidlist.[bidagenttel]\r\n              , cg_bidlist.[bidagentemail]\r\n              , cg_bidlist.[bidnoticetitle]\r\n              , cg_bidlist.[department]\r\n              , cg_bidlist.[bidplan]\r\n              , cg_bidlist.[bidnoticeid]\r\n              , cg_bidlist.[attachment]\r\n              , cg_bidlist.[bidweb]\r\n              ,CONVERT(varchar(100), cg_bidlist.[biddatestar],23) AS biddatestar\r\n              ,CONVERT(varchar(100), cg_bidlist.[bidopendate],23) AS bidopendate\r\n              , cg_bidlist.[winbider]\r\n              , cg_bidlist.[winbidprice]\r\n              , cg_bidlist.[winattachment]\r\n              , cg_bidlist.[manager]\r\n              , cg_bidlist.[managername]\r\n              ,CONVERT(varchar(100), cg_bidlist.[managertime],20) AS managertime\r\n              ,cg_bidlist.[state] from cg_bidlist where cg_bidlist.bidid IN (select cg_check .iouid from cg_check where  cg_check.type='竞争性采购'"+strWhereChecker+" AND  cg_check.checktime>@dtDateStar AND cg_check.checktime<@dtDateEnd) " + strWhere + " ORDER by cg_bidlist.id DESC ";
            withBlock.Parameters.AddWithValue("@dtDateStar", DateStar);
            withBlock.Parameters.AddWithValue("@dtDateEnd", DateEnd);
            withBlock.Parameters.AddWithValue("@department", Department);
            withBlock.Parameters.AddWithValue("@checker", Checker);

            sda.SelectCommand = withBlock;
            try
            {
                sda.Fill(ds);
                dsinfo.Ds = ds;
                return dsinfo;
            }
            catch (Exception e)
            {
                exlog.InsException("CGBidListDAO.cs SelectBid", e.Message);
                dsinfo.StrException = "查询异常。";
                return dsinfo;
            }
        }
        /// <summary>
        /// 删除
        /// </summary>
        public TransitInfo Del(string Iouid)
        {
            // Removes every row whose bidid equals Iouid. SuccessRows gives the number deleted,
            // which is 0 if none matched. The rows in cg_check and cg_contract that refer to the
            // bid are not touched here.
            trinfo = new TransitInfo();

            using (var conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmdDel = conn.CreateCommand();
                cmdDel.CommandType = CommandType.Text;
                cmdDel.CommandText = "DELETE cg_bidlist where bidid=@bidid";
                cmdDel.Parameters.AddWithValue("@bidid", Iouid);

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.SuccessRows = cmdDel.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.InsException("CGBidListDAO.cs Del", e.Message);
                    trinfo.StrException = "删除信息异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
    }
}
