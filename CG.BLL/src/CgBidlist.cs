/*
 * Drives the bid-list side of procurement. Bid plans, details and results are saved through
 * CGBidListDAO, and submitting a plan for review creates reviewer rows in the check table.
 * Submission looks up departmental reviewers who hold the "竞争性采购" permission. If there are none, a
 * system row records an automatic pass and Zbgl moves the bid to a management stage, where it
 * either picks an approver or approves automatically. UpdateCheck1 then records the management
 * decision, copies it onto the bid state and clears the rows that are still unchecked. Every call
 * reassigns the dsinfo and trinfo fields, which hand back each DAO result.
 */
using System;
using System.Data;
using GARTATRO.Model;
using CG.DAL_SQL;

namespace CG.BLL
{
    public class CGBidlist
    {
        private readonly Mg mg = new Mg();
        /// <summary>
        /// Holds the last DataSetInfo returned by a query method; each query call replaces it.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Holds the last TransitInfo from a write. The review methods and Zbgl overwrite it step
        /// by step, and the review path may also set its StrException directly.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        
        private readonly CGBidListDAO BidListDAO = new CGBidListDAO();
        private readonly CGPermissionDAO CgPermissionDAO = new CGPermissionDAO();
        private readonly CGCheckDAO CheckDAO = new CGCheckDAO();

        public DataSetInfo SelectBidList(string Id)
        {
            dsinfo = BidListDAO.SelectBidList(Id);
            return dsinfo;
        }

        public int Rows(string StaffId,string State)
        {
            return BidListDAO.Rows(StaffId, State);
        }

        public TransitInfo InsBidList(string IouId, string BidNoticeTitle, string Manager, string ManagerName, string Department, string State)
        {
            trinfo = BidListDAO.InsertBid(IouId, BidNoticeTitle, Manager, ManagerName, Department, State);
            return trinfo;
        }

        public TransitInfo UpdateBidList(string IouId, string BidNoticeId, string Attachment, string BidWeb,
            string BidDateStar, string BidOpenDate,string WinBider,decimal WinBidPrice,string WinAttachment, string Manager, string ManagerName, string State)
        {
            trinfo = BidListDAO.Up(IouId, BidNoticeId, Attachment, BidWeb, BidDateStar, BidOpenDate,WinBider, WinBidPrice,WinAttachment, Manager, ManagerName, State);
            return trinfo;
        }

        public TransitInfo UpdateBidList(string IouId, string BidAgent, string Contacts, string BidAgentTel,
            string BidAgentEmail, string BidNoticeTitle,string BidNoticeId, string Attachment, string BidWeb,
            string BidDateStar, string BidOpenDate,string WinBider,decimal WinBidPrice,string WinAttachment, string Manager, string ManagerName, string State)
        {
            return BidListDAO.UpdateBidDetails(IouId, BidAgent, Contacts, BidAgentTel, BidAgentEmail,BidNoticeTitle,BidNoticeId, Attachment, BidWeb, BidDateStar, BidOpenDate, WinBider, WinBidPrice,WinAttachment, Manager, ManagerName, State);
        }

        /// <summary>
        /// Saves the bid plan and, when State is "待审核", starts the review. Each reviewer row takes
        /// that person's staff id, name and rank from the permission table. UpdateBidPlan has
        /// already stored the original State, so reassigning State in the no-reviewer branch only
        /// affects the system check row and Zbgl.
        /// </summary>
        public TransitInfo UpdateBidList(string IouId, string BidAgent, string Contacts, string BidAgentTel,
            string BidAgentEmail, string BidNoticeTitle, string BidPlan, string Manager, string ManagerName, string State,string Department)
        {
            trinfo = BidListDAO.UpdateBidPlan(IouId, BidAgent, Contacts, BidAgentTel, BidAgentEmail, BidNoticeTitle, BidPlan, Manager, ManagerName, State);
            // A failed plan update ends the method before any check row is written.
            if(trinfo.StrException!=null)
            {
                return trinfo;
            }
            if(State=="待审核")
            {
                DataTable dt = CgPermissionDAO.SelectPermission("竞争性采购", Department);
                if(dt.Rows.Count>0)
                {
                    // A failed insert stops here and its error is returned, so no reviewer is
                    // silently left without a pending row.
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        trinfo = CheckDAO.InsertCheck("竞争性采购", IouId, dt.Rows[i]["staffid"].ToString(), dt.Rows[i]["staff"].ToString(), dt.Rows[i]["rank"].ToString(), State, "");
                        if (trinfo.StrException != null)
                        {
                            return trinfo;
                        }
                    }
                }
                else
                {
                    // No reviewer exists for this department. A row attributed to "system" with
                    // rank "0" records the automatic pass, and Zbgl then opens the next stage.
                    State = "审核通过";
                    trinfo = CheckDAO.InsertCheck("竞争性采购", IouId, "system", "系统", "0", State, "自动审核");
                    if (trinfo.StrException != null)
                    {
                        return trinfo;
                    }
                    string strException = Zbgl(IouId);
                    // Zbgl returns null or empty text on success, so only a non-blank message is
                    // copied onto the returned TransitInfo.
                    if(!string.IsNullOrWhiteSpace(strException))
                    {
                        trinfo.StrException = strException;
                        return trinfo;
                    }
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Opens the management stage for a bid and returns the error text, or null when every step
        /// succeeded. If staff hold "竞争性采购管理", one of them is chosen at random and gets a "待审批"
        /// row. Otherwise a system row records "审批通过". The chosen state is then written to the bid,
        /// so the bid ends up either waiting for approval or approved.
        /// </summary>
        public string Zbgl(string Iouid)
        {
            string state = "审批通过";
            DataTable dt = CgPermissionDAO.SelectPermission("竞争性采购管理");
            if (dt.Rows.Count > 0)
            {
                state = "待审批";
                Random random = new Random();
                // Random.Next(n) returns a value from 0 to n-1, so with three managers j is 0, 1
                // or 2, each equally likely. This branch runs only when the table has rows, so the
                // index is always in range.
                int j = random.Next(dt.Rows.Count);
                trinfo = CheckDAO.InsertCheck("竞争性采购", Iouid, dt.Rows[j]["staffid"].ToString(), dt.Rows[j]["staff"].ToString(), dt.Rows[j]["rank"].ToString(), state, "");
                if (trinfo.StrException != null)
                {
                    return trinfo.StrException;
                }
            }
            else
            {
                trinfo = CheckDAO.InsertCheck("竞争性采购", Iouid, "system", "系统", "0", state, "自动审批");
                if (trinfo.StrException != null)
                {
                    return trinfo.StrException;
                }
            }
            trinfo = BidListDAO.UpdateBidState(Iouid, state);
            return trinfo.StrException;
        }

        public TransitInfo UpdateBidList(string Iouid, string State)
        {
            trinfo = BidListDAO.UpdateBidList(Iouid, State);
            return trinfo;
        }

        /// <summary>
        /// Applies a management decision in three steps and stops at the first error. First the
        /// "待审批" check row for Checker is updated. Then the decision becomes the bid state.
        /// Finally, DelNotCheck removes the rows still unchecked for this bid under "竞争性采购".
        /// </summary>
        public TransitInfo UpdateCheck1(string Iouid, string Checker, string CheckDecided, string CheckNote)
        {
            trinfo = CheckDAO.UpdateCheck(Iouid, Checker, CheckDecided, CheckNote, "待审批", "竞争性采购");
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            trinfo = BidListDAO.UpdateBidState(Iouid, CheckDecided);
            if(trinfo.StrException!=null)
            {
                return trinfo;
            }
            trinfo = CheckDAO.DelNotCheck(Iouid, "竞争性采购");
            return trinfo;
        }

        public DataSetInfo SelectBiding(string StaffId)
        {
            dsinfo = BidListDAO.SelectBiding(StaffId);
            return dsinfo;
        }

        public DataSetInfo SelectBid(string StaffId, string CheckDecided)
        {
            dsinfo = BidListDAO.SelectBid(StaffId, CheckDecided);
            return dsinfo;
        }

        public DataSetInfo SelectBid(string CheckDecided)
        {
            dsinfo = BidListDAO.SelectBid(CheckDecided);
            return dsinfo;
        }

        public DataTable SelectBidListContractAdd(string Manager)
        {
            return BidListDAO.SelectBidListContractAdd(Manager);
        }

        public int RowsContract(string Manager)
        {
            return BidListDAO.RowsContract(Manager);
        }

        public DataSetInfo SelectBidM(string Years,string ManagerId, string Department)
        {
            dsinfo = BidListDAO.SelectBidM(Years,ManagerId, Department);
            return dsinfo;
        }

        /// <summary>
        /// An ordinal match on "所有" keeps the widest range the two literals give. Any other value
        /// is parsed as a year: Start becomes its first day and End the first day of the following
        /// year. A value that cannot be parsed makes Convert.ToDateTime throw a FormatException.
        /// </summary>
        public DataSetInfo SelectBid(string Years, string Department, string Checker)
        {
            DateTime Start = Convert.ToDateTime("1900-1-1",mg.Cu());
            DateTime End = Convert.ToDateTime("9999-12-31",mg.Cu());
            if (!String.Equals(Years, "所有", StringComparison.Ordinal))
            {
                Start = Convert.ToDateTime(Years + "-01-01",mg.Cu());
                End = Start.AddYears(1);
            }
            dsinfo = BidListDAO.SelectBid(Start, End, Department, Checker);
            return dsinfo;
        }

        public TransitInfo DelBidIouid(string Iouid)
        {
            trinfo=BidListDAO.Del(Iouid);
            return trinfo;
        }

    }
}
