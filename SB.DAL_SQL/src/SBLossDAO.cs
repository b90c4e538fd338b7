/*
 * Data access for equipment loss requests in the sb_loss table, run against SQL Server through
 * ADO.NET with a connection string from LSConfigStringDAO.DecryptLsString(). A request is created
 * in one of two ways. Ins stores it as pending. InsCheck records it as already decided and changes
 * stock or the loan record straight away. Later steps record the manager's decision
 * (UpdateLossManager) and the final check (UpdateLossChecker or UpdateLossCheckerM), and a final
 * approval moves the quantity out of sb_lend or sb_storage in the same transaction. The query
 * methods return DataSetInfo or TransitInfo objects, which carry a user-facing error string
 * instead of throwing; the technical message is written through LSExceptionDAO.InsException.
 * SelectStr builds the extra "AND ..." filter text that several of the query methods append to
 * their SQL.
 */
using System;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;
using System.Data;
using System.Data.SqlClient;

namespace SB.DAL_SQL
{
    /// <summary>
    /// Each public method opens, uses and disposes its own SqlConnection, so no connection stays
    /// open between calls. The results go through the shared trinfo and dsinfo fields, so one
    /// instance should not serve overlapping calls.
    /// </summary>
    public class SBLossDAO
    {
        private readonly Mg mg = new Mg();
        /// <summary>
        /// Shared result holder; each write method replaces it with a new TransitInfo first and
        /// returns that instance.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Shared query result. Each query method replaces it, and InsCheck also overwrites it with
        /// the loan lookup from lendDAO.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Receives the method tag and the exception message whenever a database call fails, before
        /// the caller gets the short error text.
        /// </summary>
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        /// <summary>
        /// Used only by InsCheck, to read the loan row that a loan-type loss request refers to.
        /// </summary>
        private readonly SBLendDAO lendDAO = new SBLendDAO();
        /// <summary>
        /// Source of the connection string that every method decrypts anew each time it opens a
        /// connection.
        /// </summary>
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();

        /// <summary>
        /// Records a loss that an administrator decides at once. The manager name and decision are
        /// copied into both the manager and checker columns, and all three timestamps get the
        /// current time. Stock is then adjusted in the same transaction: a "库存报损" request lowers
        /// sb_storage.actualinventory of the row whose id is strOriginaldataid. Any other kind adds
        /// the quantity to the loan's returnnumber and may mark the loan returned. On success
        /// SuccessRows is 1. On a missing loan or a database error, StrException is set instead.
        /// </summary>
        public TransitInfo InsCheck(string strDevicenumber, string strDevicename, string strCategories, string strType, string strConfiguration, string strUnit, decimal nLossnumber, string strLosscause, string strLossnote, string strApplicantkinds, string strLossapplicantid, string strLossapplicant, string strManager, string strManagerdecided, string strManagernote, string strOriginaldataid)
        {
            trinfo = new TransitInfo();
            // The using block disposes the connection on every exit, including the early returns
            // inside it.
            using (SqlConnection con = new SqlConnection((configstringDAO.DecryptLsString())))
            {
                SqlCommand cmdA = con.CreateCommand();
                cmdA.CommandType = CommandType.Text;
                // The same 22-column insert as in Ins. Only the checker, checkdecided, checknote
                // and checktime values differ.
                cmdA.CommandText = "INSERT INTO sb_loss (devicenumber,devicename,categories,type,configuration,unit,lossnumber,losscause,lossnote,applicantkinds,lossapplicantid,lossapplicant,applicanttime,manager,managerdecided,managernote,managertime,checker,checkdecided,checknote,checktime,originaldataid) VALUES (@devicenumber,@devicename,@categories,@type,@configuration,@unit,@lossnumber,@losscause,@lossnote,@applicantkinds,@lossapplicantid,@lossapplicant,@applicanttime,@manager,@managerdecided,@managernote,@managertime,@checker,@checkdecided,@checknote,@checktime,@originaldataid)";
                cmdA.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                cmdA.Parameters.AddWithValue("@devicename", strDevicename);
                cmdA.Parameters.AddWithValue("@categories", strCategories);
                cmdA.Parameters.AddWithValue("@type", strType);
                cmdA.Parameters.AddWithValue("@configuration", strConfiguration);
                cmdA.Parameters.AddWithValue("@unit", strUnit);
                cmdA.Parameters.AddWithValue("@lossnumber", nLossnumber);
                cmdA.Parameters.AddWithValue("@losscause", strLosscause);
                cmdA.Parameters.AddWithValue("@lossnote", strLossnote);
                cmdA.Parameters.AddWithValue("@applicantkinds", strApplicantkinds);
                cmdA.Parameters.AddWithValue("@lossapplicantid", strLossapplicantid);
                cmdA.Parameters.AddWithValue("@lossapplicant", strLossapplicant);
                // DateTime.Now is read three times, so applicanttime, managertime and checktime
                // can differ by a few ticks.
                cmdA.Parameters.AddWithValue("@applicanttime", DateTime.Now);
                cmdA.Parameters.AddWithValue("@manager", strManager);
                cmdA.Parameters.AddWithValue("@managerdecided", strManagerdecided);
                cmdA.Parameters.AddWithValue("@managernote", strManagernote);
                cmdA.Parameters.AddWithValue("@managertime", DateTime.Now);
                // The manager's identity and decision also act as the final check, so the row
                // counts as fully decided and SelectStr's "报损完成" filter matches it right away,
                // unless the decision is "未审核".
                cmdA.Parameters.AddWithValue("@checker", strManager);
                cmdA.Parameters.AddWithValue("@checkdecided", strManagerdecided);
                // Fixed note that marks the check as done by an administrator rather than by a
                // separate checker.
                cmdA.Parameters.AddWithValue("@checknote", "管理员操作");
                cmdA.Parameters.AddWithValue("@checktime", DateTime.Now);
                cmdA.Parameters.AddWithValue("@originaldataid", strOriginaldataid);

                SqlCommand cmdB = con.CreateCommand();
                cmdB.CommandType = CommandType.Text;

                // The exact string "库存报损" picks the stock branch. Every other value of
                // strApplicantkinds, including null, is treated as a loss against a loan.
                if (strApplicantkinds == "库存报损")
                {
                    // Here originaldataid is the sb_storage row id. UpdateLossCheckerM, by
                    // contrast, matches storage rows on devicenumber.
                    cmdB.CommandText = "UPDATE sb_storage SET actualinventory=actualinventory - @lossnumber WHERE id=@id";
                    cmdB.Parameters.AddWithValue("@id", strOriginaldataid);
                    cmdB.Parameters.AddWithValue("@lossnumber", nLossnumber);
                }
                else
                {
                    // Default state for the loan; it changes only if this loss covers everything
                    // still out.
                    int nlendnumber = 0;
                    string strdevicestate = "已借";
                    // This lookup runs before any connection is opened. If it fails or finds
                    // nothing, the method returns without writing anything.
                    dsinfo = lendDAO.SelectLendId(strOriginaldataid);//根据id查询单条信息
                    if (dsinfo.StrException != null)
                    {
                        trinfo.StrException = dsinfo.StrException;
                        return trinfo;
                    }
                    // Tables[0] must exist whenever StrException is null. An empty result is
                    // reported as a missing loan record.
                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                    {
                        // Items still out equal lendnumber minus returnnumber. Both are read as
                        // text and parsed as integers using the culture from mg.Cu(), so a
                        // non-integer value throws here, outside the try block.
                        nlendnumber = Convert.ToInt32(dsinfo.Ds.Tables[0].Rows[0]["lendnumber"].ToString(), mg.Cu()) - Convert.ToInt32(dsinfo.Ds.Tables[0].Rows[0]["returnnumber"].ToString(), mg.Cu());
                        // Example: lendnumber 5 and returnnumber 2 leave 3 out. A loss of 3 or
                        // more sets "已还", while a loss of 2 keeps "已借". In both cases returnnumber
                        // then grows by the loss quantity.
                        if (nLossnumber >= nlendnumber)
                        {
                            strdevicestate = "已还";
                        }
                    }
                    else
                    {
                        trinfo.StrException = "未查到借用记录。";
                        return trinfo;
                    }

                    // The loss counts as returned items. That lets a later query of the same loan
                    // (lendnumber minus returnnumber) see fewer items outstanding.
                    cmdB.CommandText = "UPDATE sb_lend SET devicestate=@devicestate,returnnumber=returnnumber+@lossnumber WHERE id=@id";
                    cmdB.Parameters.AddWithValue("@devicestate", strdevicestate);
                    cmdB.Parameters.AddWithValue("@lossnumber", nLossnumber);
                    cmdB.Parameters.AddWithValue("@id", strOriginaldataid);
                }

                if (con.State == ConnectionState.Closed)
                {
                    con.Open();
                }
                // The insert and the stock or loan update share one transaction, so a database
                // error in either one rolls back both.
                SqlTransaction transaction = con.BeginTransaction();
                try
                {
                    cmdA.Transaction = transaction;
                    cmdB.Transaction = transaction;
                    int nA = cmdA.ExecuteNonQuery();
                    int nB = cmdB.ExecuteNonQuery();
                    // SuccessRows becomes 1 only if both statements changed rows. If the update
                    // matched no row, the insert is still committed and SuccessRows is not set by
                    // this method.
                    if (nA > 0 && nB > 0)
                    {
                        trinfo.SuccessRows = 1;
                    }
                    transaction.Commit();
                }
                catch (Exception err)
                {
                    // After a rollback nothing from this call remains in sb_loss, sb_storage or
                    // sb_lend.
                    transaction.Rollback();
                    exlog.InsException("SBLossDAO.cs InsCheck", err.Message);
                    trinfo.StrException = "添加报损申请异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Creates a pending loss request and does not touch stock or loans. The manager's fields
        /// are filled from the arguments, while the check stays open with checkdecided "未审核", an
        /// empty checker and note, and a NULL checktime. The quantity moves only when
        /// UpdateLossChecker or UpdateLossCheckerM later records "同意报损". SuccessRows holds the
        /// affected row count, which is 1 for a normal insert.
        /// </summary>
        public TransitInfo Ins(string strDevicenumber, string strDevicename, string strCategories, string strType, string strConfiguration, string strUnit, decimal nLossnumber, string strLosscause, string strLossnote, string strApplicantkinds, string strLossapplicantid, string strLossapplicant, string strManager, string strManagerdecided, string strManagernote, string strOriginaldataid)
        {
            trinfo = new TransitInfo();
            using (SqlConnection con = new SqlConnection((configstringDAO.DecryptLsString())))
            {
                SqlCommand cmdA = con.CreateCommand();
                cmdA.CommandType = CommandType.Text;
                cmdA.CommandText = "INSERT INTO sb_loss (devicenumber,devicename,categories,type,configuration,unit,lossnumber,losscause,lossnote,applicantkinds,lossapplicantid,lossapplicant,applicanttime,manager,managerdecided,managernote,managertime,checker,checkdecided,checknote,checktime,originaldataid) VALUES (@devicenumber,@devicename,@categories,@type,@configuration,@unit,@lossnumber,@losscause,@lossnote,@applicantkinds,@lossapplicantid,@lossapplicant,@applicanttime,@manager,@managerdecided,@managernote,@managertime,@checker,@checkdecided,@checknote,@checktime,@originaldataid)";
                cmdA.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                cmdA.Parameters.AddWithValue("@devicename", strDevicename);
                cmdA.Parameters.AddWithValue("@categories", strCategories);
                cmdA.Parameters.AddWithValue("@type", strType);
                cmdA.Parameters.AddWithValue("@configuration", strConfiguration);
                cmdA.Parameters.AddWithValue("@unit", strUnit);
                cmdA.Parameters.AddWithValue("@lossnumber", nLossnumber);
                cmdA.Parameters.AddWithValue("@losscause", strLosscause);
                cmdA.Parameters.AddWithValue("@lossnote", strLossnote);
                cmdA.Parameters.AddWithValue("@applicantkinds", strApplicantkinds);
                cmdA.Parameters.AddWithValue("@lossapplicantid", strLossapplicantid);
                cmdA.Parameters.AddWithValue("@lossapplicant", strLossapplicant);
                cmdA.Parameters.AddWithValue("@applicanttime", DateTime.Now);
                cmdA.Parameters.AddWithValue("@manager", strManager);
                cmdA.Parameters.AddWithValue("@managerdecided", strManagerdecided);
                cmdA.Parameters.AddWithValue("@managernote", strManagernote);
                cmdA.Parameters.AddWithValue("@managertime", DateTime.Now);
                cmdA.Parameters.AddWithValue("@checker", "");
                // This value, together with managerdecided, decides which status filter in
                // SelectLossLenderId or SelectStr the row falls under.
                cmdA.Parameters.AddWithValue("@checkdecided", "未审核");
                cmdA.Parameters.AddWithValue("@checknote", "");
                // DBNull.Value stores SQL NULL. Such a row cannot match the checktime range in the
                // SelectLossChecker overload that takes dates until a check is recorded.
                cmdA.Parameters.AddWithValue("@checktime", DBNull.Value);
                cmdA.Parameters.AddWithValue("@originaldataid", strOriginaldataid);

                if (con.State == ConnectionState.Closed)
                {
                    con.Open();
                }
                try
                {
                    // Single statement, so no transaction is needed. A failure leaves no row
                    // behind.
                    trinfo.SuccessRows = cmdA.ExecuteNonQuery();
                }
                catch (Exception err)
                {
                    exlog.InsException("SBLossDAO.cs Ins", err.Message);
                    trinfo.StrException = "添加报损申请异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Lists one applicant's requests made between dtStar and the end of dtEnd's day, newest id
        /// first, optionally narrowed by a status word. The status word is turned into SQL text
        /// before the query is built. The category code is joined to sb_categories to add
        /// categoriesname. Because the join is a LEFT JOIN, a request with an unknown code still
        /// appears, with categoriesname null.
        /// </summary>
        public DataSetInfo SelectLossLenderId(string strLenderid, string strRatify, DateTime dtStar, DateTime dtEnd)
        {

            // "待审核": neither step decided. "审核中": manager agreed, check open. "报损完成": check
            // decided or manager refused. "所有": no filter.
            switch (strRatify)
            {
                case "待审核":
                    strRatify = "AND sb_loss.managerdecided='未审核' AND checkdecided= '未审核' ";
                    break;
                case "审核中":
                    strRatify = "AND sb_loss.managerdecided='同意报损' AND checkdecided= '未审核' ";
                    break;
                case "报损完成":
                    // A manager refusal counts as finished even though checkdecided stays "未审核".
                    strRatify = "AND (sb_loss.checkdecided!='未审核' OR sb_loss.managerdecided='不同意报损')";
                    break;
                case "所有":
                    strRatify = "";
                    break;
            }
            dsinfo = new DataSetInfo();
            using (SqlConnection con = new SqlConnection((configstringDAO.DecryptLsString())))
            {
                SqlCommand cmd = con.CreateCommand();
                // CONVERT style 20 returns the three timestamps as "yyyy-mm-dd hh:mi:ss" text, so
                // callers receive strings and not DateTime values.
                cmd.CommandText = @"select 
                    sb_loss.[id],
                    sb_loss.[devicenumber],
                    sb_loss.[devicename],
                    sb_loss.[categories],
                    sb_loss.[type],
                    sb_loss.[configuration],
                    sb_loss.[unit],
                    sb_loss.[lossnumber],
                    sb_loss.[losscause],
                    sb_loss.[lossnote],
                    sb_loss.[applicantkinds],
                    sb_loss.[lossapplicantid],
                    sb_loss.[lossapplicant],
                    CONVERT(varchar(100),sb_loss.[applicanttime], 20) AS applicanttime,
                    sb_loss.[manager],
                    sb_loss.[managerdecided],
                    sb_loss.[managernote], 
                    CONVERT(varchar(100),sb_loss.[managertime], 20) AS managertime,
                    sb_loss.[checker],
                    sb_loss.[checkdecided],
                    sb_loss.[checknote], 
                    CONVERT(varchar(100),sb_loss.[checktime], 20) AS checktime,
                    sb_loss.[originaldataid] ,
                    sb_categories.categories AS categoriesname
                    from sb_loss  LEFT JOIN sb_categories ON sb_loss.categories=sb_categories.number WHERE sb_loss.lossapplicantid = @lossapplicantid AND sb_loss.applicanttime>=@dtstar AND sb_loss.applicanttime <@dtend " + strRatify + " Order by sb_loss.id desc";
                cmd.Parameters.AddWithValue("@lossapplicantid", strLenderid);
                cmd.Parameters.AddWithValue("@dtstar", dtStar);
                // The end bound is exclusive and one day later. With dtEnd at midnight of a day,
                // every request made during that day is included.
                cmd.Parameters.AddWithValue("@dtend", dtEnd.AddDays(1));

                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception err)
                {
                    exlog.InsException("SBLossDAO.cs SelectLossLenderId", err.Message);
                    dsinfo.StrException = "查询报损申请异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }


        /// <summary>
        /// Returns every request whose checkdecided equals the argument exactly, for example "未审核"
        /// for all requests still waiting on the final check, whatever the manager decided.
        /// </summary>
        public DataSetInfo SelectLossChecker(string checkdecided)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection con = new SqlConnection((configstringDAO.DecryptLsString())))
            {
                SqlCommand cmd = con.CreateCommand();
                cmd.CommandText = @"select 
                    sb_loss.[id],
                    sb_loss.[devicenumber],
                    sb_loss.[devicename],
                    sb_loss.[categories],
                    sb_loss.[type],
                    sb_loss.[configuration],
                    sb_loss.[unit],
                    sb_loss.[lossnumber],
                    sb_loss.[losscause],
                    sb_loss.[lossnote],
                    sb_loss.[applicantkinds],
                    sb_loss.[lossapplicantid],
                    sb_loss.[lossapplicant],
                    CONVERT(varchar(100),sb_loss.[applicanttime], 20) AS applicanttime,
                    sb_loss.[manager],
                    sb_loss.[managerdecided],
                    sb_loss.[managernote], 
                    CONVERT(varchar(100),sb_loss.[managertime], 20) AS managertime,
                    sb_loss.[checker],
                    sb_loss.[checkdecided],
                    sb_loss.[checknote],
                    CONVERT(varchar(100),sb_loss.[checktime], 20) AS checktime,
                    sb_loss.[originaldataid] ,
                    sb_categories.categories AS categoriesname
                    from [sb_loss]  LEFT JOIN sb_categories ON sb_loss.categories=sb_categories.number WHERE sb_loss.checkdecided=@checkdecided order by sb_loss.id desc";
                cmd.Parameters.AddWithValue("@checkdecided", checkdecided);

                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception err)
                {
                    exlog.InsException("SBLossDAO.cs SelectLossChecker", err.Message);
                    dsinfo.StrException = "查询报损申请异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }


        /// <summary>
        /// Returns requests still open for the final check whose manager decision equals the
        /// argument. For example, "同意报损" lists what a checker can act on next.
        /// </summary>
        public DataSetInfo SelectLossManager(string managerdecided)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection con = new SqlConnection((configstringDAO.DecryptLsString())))
            {
                SqlCommand cmd = con.CreateCommand();
                cmd.CommandText = @"select 
                    sb_loss.[id],
                    sb_loss.[devicenumber],
                    sb_loss.[devicename],
                    sb_loss.[categories],
                    sb_loss.[type],
                    sb_loss.[configuration],
                    sb_loss.[unit],
                    sb_loss.[lossnumber],
                    sb_loss.[losscause],
                    sb_loss.[lossnote],
                    sb_loss.[applicantkinds],
                    sb_loss.[lossapplicantid],
                    sb_loss.[lossapplicant],
                    CONVERT(varchar(100),sb_loss.[applicanttime], 20) AS applicanttime,
                    sb_loss.[manager],
                    sb_loss.[managerdecided],
                    sb_loss.[managernote], 
                    CONVERT(varchar(100),sb_loss.[managertime], 20) AS managertime,
                    sb_loss.[checker],
                    sb_loss.[checkdecided],
                    sb_loss.[checknote], 
                    CONVERT(varchar(100),sb_loss.[checktime], 20) AS checktime,
                    sb_loss.[originaldataid],
                    sb_categories.categories AS categoriesname
                    from [sb_loss]  LEFT JOIN sb_categories ON sb_loss.categories=sb_categories.number WHERE sb_loss.managerdecided=@managerdecided AND sb_loss.checkdecided='未审核' order by sb_loss.id desc";
                cmd.Parameters.AddWithValue("@managerdecided", managerdecided);

                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception err)
                {
                    exlog.InsException("SBLossDAO.cs SelectLossManager", err.Message);
                    dsinfo.StrException = "查询报损申请异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }



        /// <summary>
        /// Requests the manager approved that the checker has not approved: both those still
        /// pending ("未审核") and those the checker refused.
        /// </summary>
        public DataSetInfo SelectLossConditions()
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection con = new SqlConnection((configstringDAO.DecryptLsString())))
            {
                SqlCommand cmd = con.CreateCommand();
                cmd.CommandText = @"select sb_loss.[id],sb_loss.[devicenumber],sb_loss.[devicename],sb_loss.[categories],sb_loss.[type],sb_loss.[configuration],sb_loss.[unit],sb_loss.[lossnumber],sb_loss.[losscause],sb_loss.[lossnote],sb_loss.[applicantkinds],sb_loss.[lossapplicantid],sb_loss.[lossapplicant],CONVERT(varchar(100),sb_loss.[applicanttime], 20) AS applicanttime,sb_loss.[manager],sb_loss.[managerdecided],sb_loss.[managernote], CONVERT(varchar(100),sb_loss.[managertime], 20) AS managertime,sb_loss.[checker],sb_loss.[checkdecided],sb_loss.[checknote], CONVERT(varchar(100),sb_loss.[checktime], 20) AS checktime,sb_loss.[originaldataid],sb_categories.categories AS categoriesname from [sb_loss] LEFT JOIN sb_categories ON sb_loss.categories=sb_categories.number WHERE sb_loss.checkdecided!='同意报损' AND sb_loss.managerdecided='同意报损' order by sb_loss.id desc";

                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception err)
                {
                    exlog.InsException("SBLossDAO.cs SelectLossConditions", err.Message);
                    dsinfo.StrException = "查询报损申请异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// Searches by applicant over applicanttime between dtStar and one second before the next
        /// midnight after dtEnd. Extra filter text from SelectStr is appended after the fixed
        /// conditions. In this query and the three after it, the categories column holds the name
        /// from sb_categories in place of the code, and there is no separate categoriesname column.
        /// </summary>
        public DataSetInfo SelectLossStaff(string Staff, DateTime dtStar, DateTime dtEnd, string str)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection con = new SqlConnection((configstringDAO.DecryptLsString())))
            {
                SqlCommand cmd = con.CreateCommand();
                // str is placed into the SQL as is, so it must be empty or start with "AND", as
                // SelectStr's output does.
                cmd.CommandText = @"select sb_loss.[id],sb_loss.[devicenumber],sb_loss.[devicename],sb_categories.[categories],sb_loss.[type],sb_loss.[configuration],sb_loss.[unit],sb_loss.[lossnumber],sb_loss.[losscause],sb_loss.[lossnote],sb_loss.[applicantkinds],sb_loss.[lossapplicantid],sb_loss.[lossapplicant],CONVERT(varchar(100),sb_loss.[applicanttime], 20) AS applicanttime,sb_loss.[manager],sb_loss.[managerdecided],sb_loss.[managernote], CONVERT(varchar(100),sb_loss.[managertime], 20) AS managertime,sb_loss.[checker],sb_loss.[checkdecided],sb_loss.[checknote], CONVERT(varchar(100),sb_loss.[checktime], 20) AS checktime,sb_loss.[originaldataid] from [sb_loss] LEFT JOIN sb_categories ON sb_loss.categories=sb_categories.number WHERE sb_loss.applicanttime>= @dtStar AND sb_loss.applicanttime<= @dtEnd AND (sb_loss.lossapplicantid=@lossapplicantid OR sb_loss.lossapplicant LIKE @lossapplicant) " + str + " order by sb_loss.id desc";
                cmd.Parameters.AddWithValue("@lossapplicantid", Staff);
                // Staff matches either the exact applicant id or any part of the applicant name.
                // For example, "12" finds id "12" and any name containing "12".
                cmd.Parameters.AddWithValue("@lossapplicant", "%" + Staff + "%");
                cmd.Parameters.AddWithValue("@dtStar", dtStar);
                // The inclusive upper bound ends at 23:59:59 of dtEnd's day when dtEnd is at
                // midnight.
                cmd.Parameters.AddWithValue("@dtEnd", dtEnd.AddDays(1).AddSeconds(-1));

                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception err)
                {
                    exlog.InsException("SBLossDAO.cs SelectLossStaff", err.Message);
                    dsinfo.StrException = "查询报损申请异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// Same result shape as SelectLossStaff, but matches on the checker name (a substring) and
        /// the range applies to checktime. Rows whose check is still open have a NULL checktime and
        /// so never appear.
        /// </summary>
        public DataSetInfo SelectLossChecker(string Checker, DateTime dtStar, DateTime dtEnd, string str)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection con = new SqlConnection((configstringDAO.DecryptLsString())))
            {
                SqlCommand cmd = con.CreateCommand();
                cmd.CommandText = @"select sb_loss.[id],sb_loss.[devicenumber],sb_loss.[devicename],sb_categories.[categories],sb_loss.[type],sb_loss.[configuration],sb_loss.[unit],sb_loss.[lossnumber],sb_loss.[losscause],sb_loss.[lossnote],sb_loss.[applicantkinds],sb_loss.[lossapplicantid],sb_loss.[lossapplicant],CONVERT(varchar(100),sb_loss.[applicanttime], 20) AS applicanttime,sb_loss.[manager],sb_loss.[managerdecided],sb_loss.[managernote], CONVERT(varchar(100),sb_loss.[managertime], 20) AS managertime,sb_loss.[checker],sb_loss.[checkdecided],sb_loss.[checknote], CONVERT(varchar(100),sb_loss.[checktime], 20) AS checktime,sb_loss.[originaldataid] from [sb_loss] LEFT JOIN sb_categories ON sb_loss.categories=sb_categories.number  WHERE sb_loss.checktime>= @dtStar AND sb_loss.checktime<= @dtEnd AND sb_loss.checker LIKE @checker " + str + " order by sb_loss.id desc";
                cmd.Parameters.AddWithValue("@checker", "%" + Checker + "%");
                cmd.Parameters.AddWithValue("@dtStar", dtStar);
                cmd.Parameters.AddWithValue("@dtEnd", dtEnd.AddDays(1).AddSeconds(-1));

                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception err)
                {
                    exlog.InsException("SBLossDAO.cs SelectLossChecker", err.Message);
                    dsinfo.StrException = "查询报损申请异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }


        /// <summary>
        /// 查询批量终审报损
        /// </summary>
        /// <param name="Finalchecker">终审人姓名</param>
        public DataSetInfo SelectLossFinalchecker(string Finalchecker, DateTime dtStar, DateTime dtEnd, string str)
        {
            // Matches on the finalchecker name (a substring) and filters by finalchecktime. The
            // returned columns are the same as in the other date-range searches and do not include
            // those two fields.
            dsinfo = new DataSetInfo();
            using (SqlConnection con = new SqlConnection((configstringDAO.DecryptLsString())))
            {
                SqlCommand cmd = con.CreateCommand();
                cmd.CommandText = @"select sb_loss.[id],sb_loss.[devicenumber],sb_loss.[devicename],sb_categories.[categories],sb_loss.[type],sb_loss.[configuration],sb_loss.[unit],sb_loss.[lossnumber],sb_loss.[losscause],sb_loss.[lossnote],sb_loss.[applicantkinds],sb_loss.[lossapplicantid],sb_loss.[lossapplicant],CONVERT(varchar(100),sb_loss.[applicanttime], 20) AS applicanttime,sb_loss.[manager],sb_loss.[managerdecided],sb_loss.[managernote], CONVERT(varchar(100),sb_loss.[managertime], 20) AS managertime,sb_loss.[checker],sb_loss.[checkdecided],sb_loss.[checknote], CONVERT(varchar(100),sb_loss.[checktime], 20) AS checktime,sb_loss.[originaldataid] from [sb_loss] LEFT JOIN sb_categories ON sb_loss.categories=sb_categories.number WHERE sb_loss.finalchecktime>= @dtStar AND sb_loss.finalchecktime<= @dtEnd AND sb_loss.finalchecker LIKE @finalchecker " + str + " order by sb_loss.id desc";
                cmd.Parameters.AddWithValue("@finalchecker", "%" + Finalchecker + "%");
                cmd.Parameters.AddWithValue("@dtStar", dtStar);
                cmd.Parameters.AddWithValue("@dtEnd", dtEnd.AddDays(1).AddSeconds(-1));

                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception err)
                {
                    exlog.InsException("SBLossDAO.cs SelectLossChecker", err.Message);
                    dsinfo.StrException = "查询报损申请异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// Same pattern, matched on the manager name (a substring) and filtered by managertime.
        /// </summary>
        public DataSetInfo SelectLossManager(string Manager, DateTime dtStar, DateTime dtEnd, string str)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection con = new SqlConnection((configstringDAO.DecryptLsString())))
            {
                SqlCommand cmd = con.CreateCommand();
                cmd.CommandText = @"select sb_loss.[id],sb_loss.[devicenumber],sb_loss.[devicename],sb_categories.[categories],sb_loss.[type],sb_loss.[configuration],sb_loss.[unit],sb_loss.[lossnumber],sb_loss.[losscause],sb_loss.[lossnote],sb_loss.[applicantkinds],sb_loss.[lossapplicantid],sb_loss.[lossapplicant],CONVERT(varchar(100),sb_loss.[applicanttime], 20) AS applicanttime,sb_loss.[manager],sb_loss.[managerdecided],sb_loss.[managernote], CONVERT(varchar(100),sb_loss.[managertime], 20) AS managertime,sb_loss.[checker],sb_loss.[checkdecided],sb_loss.[checknote], CONVERT(varchar(100),sb_loss.[checktime], 20) AS checktime,sb_loss.[originaldataid] from [sb_loss] LEFT JOIN sb_categories ON sb_loss.categories=sb_categories.number WHERE sb_loss.managertime>= @dtStar AND sb_loss.managertime<= @dtEnd AND sb_loss.manager LIKE @manager " + str + " order by sb_loss.id desc";
                cmd.Parameters.AddWithValue("@manager", "%" + Manager + "%");
                cmd.Parameters.AddWithValue("@dtStar", dtStar);
                cmd.Parameters.AddWithValue("@dtEnd", dtEnd.AddDays(1).AddSeconds(-1));

                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception err)
                {
                    exlog.InsException("SBLossDAO.cs SelectLossManager", err.Message);
                    dsinfo.StrException = "查询报损申请异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// Builds the optional WHERE text for the date-range searches and SelectLoss. Each argument
        /// equal to "所有" adds nothing. Otherwise it adds an "AND" equality test, with single quotes
        /// doubled inside the literal. The result is empty or begins with "AND".
        /// </summary>
        public string SelectStr(string State, string Cause, string Kinds, string Categories)
        {
            // The "not yet checked" status here uses the key "未审核", while SelectLossLenderId uses
            // "待审核" for the same conditions.
            switch (State)
            {
                case "未审核":
                    State = "AND sb_loss.managerdecided='未审核' AND sb_loss.checkdecided= '未审核' ";
                    break;
                case "审核中":
                    State = "AND sb_loss.managerdecided='同意报损' AND sb_loss.checkdecided= '未审核' ";
                    break;
                case "报损完成":
                    State = "AND (sb_loss.checkdecided!='未审核' OR sb_loss.managerdecided='不同意报损')";
                    break;
                case "所有":
                    State = "";
                    break;
            }

            if (string.Equals(Cause, "所有"))
            {
                Cause = "";
            }
            else
            {
                // A null Cause becomes an empty string, so it filters for losscause = '' and does
                // not skip the filter.
                Cause = "AND sb_loss.losscause='" + (Cause ?? string.Empty).Replace("'", "''") + "' ";
            }

            if (string.Equals(Kinds, "所有"))
            {
                Kinds = "";
            }
            else
            {
                Kinds = "AND sb_loss.applicantkinds='" + (Kinds ?? string.Empty).Replace("'", "''") + "' ";
            }

            if (string.Equals(Categories, "所有"))
            {
                Categories = "";
            }
            else
            {
                Categories = "AND sb_loss.categories='" + (Categories ?? string.Empty).Replace("'", "''") + "' ";
            }
            // Example: ("审核中", "所有", "库存报损", "所有") gives "AND sb_loss.applicantkinds='库存报损' AND
            // sb_loss.managerdecided='同意报损' AND sb_loss.checkdecided= '未审核' ".
            return Cause + Kinds + Categories + State;
        }

        /// <summary>
        /// Searches by device: an exact device number or any part of the device name, plus the
        /// filter text from SelectStr. No date limit applies.
        /// </summary>
        public DataSetInfo SelectLoss(string Device, string str)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection con = new SqlConnection((configstringDAO.DecryptLsString())))
            {
                SqlCommand cmd = con.CreateCommand();
                // The category name is selected under the column name "categories", as in the
                // date-range searches.
                cmd.CommandText = "select sb_loss.[id],sb_loss.[devicenumber],sb_loss.[devicename],                   sb_categories.categories,sb_loss.[type],sb_loss.[configuration],sb_loss.[unit],sb_loss.[lossnumber],sb_loss.[losscause],sb_loss.[lossnote],sb_loss.[applicantkinds],sb_loss.[lossapplicantid],sb_loss.[lossapplicant],CONVERT(varchar(100),sb_loss.[applicanttime], 20) AS applicanttime,sb_loss.[manager],sb_loss.[managerdecided],sb_loss.[managernote], CONVERT(varchar(100),sb_loss.[managertime], 20) AS managertime,sb_loss.[checker],sb_loss.[checkdecided],sb_loss.[checknote], CONVERT(varchar(100),sb_loss.[checktime], 20) AS checktime,sb_loss.[originaldataid]from [sb_loss] LEFT JOIN sb_categories ON sb_loss.categories=sb_categories.number WHERE (sb_loss.devicenumber=@devicenumber OR sb_loss.devicename LIKE @devicename) " + str + " order by sb_loss.id desc";
                cmd.Parameters.AddWithValue("@devicenumber", Device);
                cmd.Parameters.AddWithValue("@devicename", "%" + Device + "%");

                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception err)
                {
                    exlog.InsException("SBLossDAO.cs SelectLoss", err.Message);
                    dsinfo.StrException = "查询报损申请异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// Loads one request by id. Tables[0] holds at most one row if ids are unique and is empty
        /// when the id is unknown. The raw category code and categoriesname are both returned.
        /// </summary>
        public DataSetInfo SelectLossId(string strId)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection con = new SqlConnection((configstringDAO.DecryptLsString())))
            {
                SqlCommand cmd = con.CreateCommand();
                cmd.CommandText = @"select sb_loss.[id],sb_loss.[devicenumber],sb_loss.[devicename],sb_loss.[categories],sb_loss.[type],sb_loss.[configuration],sb_loss.[unit],sb_loss.[lossnumber],sb_loss.[losscause],sb_loss.[lossnote],sb_loss.[applicantkinds],sb_loss.[lossapplicantid],sb_loss.[lossapplicant],CONVERT(varchar(100),sb_loss.[applicanttime], 20) AS applicanttime,sb_loss.[manager],sb_loss.[managerdecided],sb_loss.[managernote], CONVERT(varchar(100),sb_loss.[managertime], 20) AS managertime,sb_loss.[checker],sb_loss.[checkdecided],sb_loss.[checknote], CONVERT(varchar(100),sb_loss.[checktime], 20) AS checktime,sb_loss.[originaldataid] ,
                    sb_categories.categories AS categoriesname from [sb_loss] LEFT JOIN sb_categories ON sb_loss.categories=sb_categories.number WHERE sb_loss.id=@id";
                cmd.Parameters.AddWithValue("@id", strId);

                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception err)
                {
                    exlog.InsException("SBLossDAO.cs SelectLossId", err.Message);
                    dsinfo.StrException = "查询报损申请异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// Adds up the quantities of requests of one kind against one source row (stock id or loan
        /// id) whose final check is still "未审核". This gives the amount already claimed but not yet
        /// approved or refused.
        /// </summary>
        public decimal SelectLossNumber(string applicantkinds, string nOriginaldataid)
        {
            decimal lossNumber = new decimal();
            using (SqlConnection con = new SqlConnection((configstringDAO.DecryptLsString())))
            {
                SqlCommand cmd = con.CreateCommand();
                // SUM over no matching rows gives NULL, which the check below turns into a result
                // of 0.
                cmd.CommandText = "select SUM(lossnumber) from [sb_loss] WHERE  applicantkinds=@applicantkinds AND originaldataid=@originaldataid AND [checkdecided]='未审核'";
                cmd.Parameters.AddWithValue("@applicantkinds", applicantkinds);
                cmd.Parameters.AddWithValue("@originaldataid", nOriginaldataid);
                try
                {
                    if (con.State == ConnectionState.Closed)
                    {
                        con.Open();
                    }
                    object max = cmd.ExecuteScalar();
                    if (max != null && max != DBNull.Value)
                    {
                        lossNumber = Convert.ToDecimal(max, mg.Cu());
                    }
                }
                catch (Exception err)
                {
                    // On failure the method still returns the running total, which is 0 because
                    // the only assignment comes after the scalar read. The error text is put on
                    // the shared trinfo field and not on anything returned.
                    exlog.InsException("SBLossDAO.cs SelectLossNumber 1", err.Message);
                    trinfo.StrException = "查询报损申请异常。";
                    return lossNumber;
                }
            }
            return lossNumber;
        }

        /// <summary>
        /// Records the final check on a loan-type request. Only when checkdecided is "同意报损" is the
        /// sb_lend row strLendid updated: the loss quantity is added to returnnumber, and
        /// devicestate is set to the caller-supplied LendState, which this method does not compute.
        /// Any other decision updates only the sb_loss row. SuccessRows is 1 when both updates
        /// changed rows, or the row count of the single update otherwise.
        /// </summary>
        public TransitInfo UpdateLossChecker(decimal nLossnumber, string checker, string checkdecided, string checknote, string strLendid, string nLossId, string LendState)
        {
            trinfo = new TransitInfo();
            using (SqlConnection con = new SqlConnection((configstringDAO.DecryptLsString())))
            {
                SqlCommand cmdA = con.CreateCommand();
                cmdA.CommandType = CommandType.Text;
                cmdA.CommandText = "UPDATE sb_loss SET checker=@checker,checkdecided=@checkdecided,checknote=@checknote,checktime=@checktime WHERE id=@id";
                cmdA.Parameters.AddWithValue("@checker", checker);
                cmdA.Parameters.AddWithValue("@checkdecided", checkdecided);
                cmdA.Parameters.AddWithValue("@checknote", checknote);
                cmdA.Parameters.AddWithValue("@checktime", DateTime.Now);
                cmdA.Parameters.AddWithValue("@id", nLossId);

                SqlCommand cmdB = con.CreateCommand();
                cmdB.CommandType = CommandType.Text;
                cmdB.CommandText = "UPDATE sb_lend SET devicestate=@devicestate,returnnumber=returnnumber+@lossnumber WHERE id=@id";
                cmdB.Parameters.AddWithValue("@devicestate", LendState);
                cmdB.Parameters.AddWithValue("@lossnumber", nLossnumber);
                cmdB.Parameters.AddWithValue("@id", strLendid);

                if (con.State == ConnectionState.Closed)
                {
                    con.Open();
                }
                SqlTransaction transaction = con.BeginTransaction();
                try
                {
                    // The string must match exactly. Any other value, including a refusal, leaves
                    // the loan unchanged.
                    if (checkdecided == "同意报损")
                    {
                        cmdA.Transaction = transaction;
                        cmdB.Transaction = transaction;
                        int nA = cmdA.ExecuteNonQuery();
                        int nB = cmdB.ExecuteNonQuery();
                        if (nA > 0 && nB > 0)
                        {
                            trinfo.SuccessRows = 1;
                        }
                    }
                    else
                    {
                        cmdA.Transaction = transaction;
                        trinfo.SuccessRows = cmdA.ExecuteNonQuery();
                    }
                    // The commit runs even when an update matched no row. A failed check shows up
                    // only as an unset or zero SuccessRows.
                    transaction.Commit();

                }
                catch (Exception err)
                {
                    transaction.Rollback();
                    exlog.InsException("SBLossDAO.cs UpdateLossChecker", err.Message);
                    trinfo.StrException = "更新报损记录异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Stock-type counterpart of UpdateLossChecker. On "同意报损" it lowers actualinventory by the
        /// loss quantity in the same transaction as the check update. Any other decision updates
        /// only the sb_loss row.
        /// </summary>
        public TransitInfo UpdateLossCheckerM(string strDevicenumber, decimal nLossnumber, string checker, string checkdecided, string checknote, string nLossId)
        {
            trinfo = new TransitInfo();
            using (SqlConnection con = new SqlConnection((configstringDAO.DecryptLsString())))
            {
                SqlCommand cmdA = con.CreateCommand();
                cmdA.CommandType = CommandType.Text;
                cmdA.CommandText = "UPDATE sb_loss SET checker=@checker,checkdecided=@checkdecided,checknote=@checknote,checktime=@checktime WHERE id=@id";
                cmdA.Parameters.AddWithValue("@checker", checker);
                cmdA.Parameters.AddWithValue("@checkdecided", checkdecided);
                cmdA.Parameters.AddWithValue("@checknote", checknote);
                cmdA.Parameters.AddWithValue("@checktime", DateTime.Now);
                cmdA.Parameters.AddWithValue("@id", nLossId);

                SqlCommand cmdB = con.CreateCommand();
                cmdB.CommandType = CommandType.Text;
                // Matches on devicenumber, so every sb_storage row with that number is reduced by
                // the full quantity. nB counts all of them.
                cmdB.CommandText = "UPDATE sb_storage SET actualinventory=actualinventory - @lossnumber WHERE devicenumber=@devicenumber";
                cmdB.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                cmdB.Parameters.AddWithValue("@lossnumber", nLossnumber);

                if (con.State == ConnectionState.Closed)
                {
                    con.Open();
                }
                SqlTransaction transaction = con.BeginTransaction();
                try
                {
                    if (checkdecided == "同意报损")
                    {
                        cmdA.Transaction = transaction;
                        cmdB.Transaction = transaction;
                        int nA = cmdA.ExecuteNonQuery();
                        int nB = cmdB.ExecuteNonQuery();
                        if (nA > 0 && nB > 0)
                        {
                            trinfo.SuccessRows = 1;
                        }
                    }
                    else
                    {
                        cmdA.Transaction = transaction;
                        trinfo.SuccessRows = cmdA.ExecuteNonQuery();
                    }
                    transaction.Commit();
                }
                catch (Exception err)
                {
                    transaction.Rollback();
                    exlog.InsException("SBLossDAO.cs UpdateLossCheckerM", err.Message);
                    trinfo.StrException = "更新报损记录异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Stores the manager's decision and the current time on one request. It runs outside a
        /// transaction and never touches stock or loans, and SuccessRows is the number of rows
        /// changed (0 for an unknown id).
        /// </summary>
        public TransitInfo UpdateLossManager(string strManager, string strManagerdecided, string strManagernote, string nLossId)
        {
            trinfo = new TransitInfo();
            using (SqlConnection con = new SqlConnection((configstringDAO.DecryptLsString())))
            {
                SqlCommand cmd = con.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "UPDATE sb_loss SET manager=@manager,managerdecided=@managerdecided,managernote=@managernote,managertime=@managertime WHERE id=@id";
                cmd.Parameters.AddWithValue("@manager", strManager);
                cmd.Parameters.AddWithValue("@managerdecided", strManagerdecided);
                cmd.Parameters.AddWithValue("@managernote", strManagernote);
                cmd.Parameters.AddWithValue("@managertime", DateTime.Now);
                cmd.Parameters.AddWithValue("@id", nLossId);

                try
                {
                    if (con.State == ConnectionState.Closed)
                    {
                        con.Open();
                    }
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception err)
                {
                    exlog.InsException("SBLossDAO.cs UpdateLossManager", err.Message);
                    trinfo.StrException = "更新报损异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Deletes one request by id. Stock and loan quantities changed earlier by InsCheck or by a
        /// final approval are not restored here.
        /// </summary>
        public TransitInfo Del(string nId)
        {
            trinfo = new TransitInfo();
            using (SqlConnection con = new SqlConnection((configstringDAO.DecryptLsString())))
            {
                SqlCommand cmd = con.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "DELETE sb_loss WHERE id=@id ";
                cmd.Parameters.AddWithValue("@id", nId);

                try
                {
                    if (con.State == ConnectionState.Closed)
                    {
                        con.Open();
                    }
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception err)
                {
                    exlog.InsException("SBLossDAO.cs Del", err.Message);
                    trinfo.StrException = "删除报损异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
    }
}
