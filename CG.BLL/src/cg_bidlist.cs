/*
 * Runs bid list (tender) queries and the review and approval workflow for "竞争性采购" (competitive
 * procurement) items on top of the bid list, check and permission DAOs. Submitting with "待审核"
 * (pending review) creates one review row per permitted staff member. If there are none, it
 * records an automatic pass and calls Zbgl, which picks one random approver or auto-approves.
 * updatecheck1 applies the approver's decision and clears unchecked rows. Queries build a date
 * window from a year and choose a DAO overload from department and manager or checker filters.
 */
using GARTATRO.Model;
using System;
using System.Linq;


namespace CG.BLL
{
    /// <summary>
    /// Every method writes into the same dsinfo and trinfo fields, so Zbgl's writes are seen by the
    /// updateBidlist overload that calls it.
    /// </summary>
    public class CG_Bidlist
    {
        mg mg = new mg();
        /// <summary>
        /// Overwritten by each query and returned, so it holds only the latest result.
        /// </summary>
        datasetinfo dsinfo = new datasetinfo();
        transitinfo trinfo = new transitinfo();
        CG.DAL_SQL.cg_bidlistDAO bidlistDAO = new CG.DAL_SQL.cg_bidlistDAO();
        CG.DAL_SQL.cgPermissionDAO cgPermissionDAO = new CG.DAL_SQL.cgPermissionDAO();
        CG.DAL_SQL.cg_checkDAO checkDAO = new CG.DAL_SQL.cg_checkDAO();


        /// <summary>
        /// 获取标书
        /// </summary>
        /// <param name="strBidid"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectBidlist(string strBidid)
        {
            dsinfo = bidlistDAO.selectBidlist(strBidid);
            return dsinfo;
        }
        /// <summary>
        /// Returns the DAO's integer result for the IOU id unchanged.
        /// </summary>
        public int SelectBidlistRows(string Iouid)
        {
            return bidlistDAO.SelectBidlistRows(Iouid);
        }
        /// <summary>
        /// 获取标书数目
        /// </summary>
        /// <param name="staffid"></param>
        /// <param name="strState"></param>
        /// <returns></returns>
        public int selectBidlist(string staffid, string strState)
        {
            // This overload returns an int from the DAO rather than a dataset.
            return bidlistDAO.selectBidlist(staffid, strState);
        }

        /// <summary>
        /// 插入
        /// </summary>
        /// <param name="strBidid"></param>
        /// <param name="strBidnoticetitle"></param>
        /// <param name="strManager"></param>
        /// <param name="strManagername"></param>
        /// <param name="department"></param>
        /// <param name="state"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo insBidlist(string strBidid, string strBidnoticetitle, string strManager, string strManagername, string department, string state)
        {
            // Inserts through the DAO unchanged, including the given state.
            trinfo = bidlistDAO.insBidlist(strBidid, strBidnoticetitle, strManager, strManagername, department, state);
            return trinfo;
        }
        /// <summary>
        /// Twelve-argument pass-through covering the notice, bid dates, winning bidder and price,
        /// and state.
        /// </summary>
        public GARTATRO.Model.transitinfo updateBidlist(string strBidid, string strBidnoticeid, string strAttachment, string strBidweb, System.DateTime dtBiddatestar, System.DateTime dtBidopendate, string strwinbider, double dWinbidprice, string strWinattachment, string strManager, string strManagername, string strState)
        {
            trinfo = bidlistDAO.updateBidlist(strBidid, strBidnoticeid, strAttachment, strBidweb, dtBiddatestar, dtBidopendate, strwinbider, dWinbidprice, strWinattachment, strManager, strManagername, strState);
            return trinfo;
        }
        /// <summary>
        /// Seventeen-argument pass-through that also writes the agent contact fields and notice
        /// title.
        /// </summary>
        public GARTATRO.Model.transitinfo updateBidlist(string strBidid, string strBidagent, string strContacts, string strBidagenttel, string strBidagentemail, string strBidnoticetitle, string strBidnoticeid,string strAttachment, string strBidweb, System.DateTime dtBiddatestar,System.DateTime dtBidopendate, string strwinbider,double dWinbidprice,string strWinattachment,string strManager,string strManagername,string strState)
        {
            trinfo = bidlistDAO.updateBidlist(strBidid, strBidagent, strContacts, strBidagenttel, strBidagentemail, strBidnoticetitle, strBidnoticeid, strAttachment, strBidweb, dtBiddatestar, dtBidopendate, strwinbider, dWinbidprice, strWinattachment, strManager, strManagername, strState);
            return trinfo;
        }
        /// <summary>
        /// Saves the bid fields and, for a "待审核" submission, starts the review workflow.
        /// strDepartment is not sent to the DAO; it only narrows the permission lookup.
        /// </summary>
        public GARTATRO.Model.transitinfo updateBidlist(string strBidid, string strBidagent, string strContacts, string strBidagenttel, string strBidagentemail, string strBidnoticetitle, string bidplan,  string strManager, string strManagername, string strState,string strDepartment)
        {
            trinfo = bidlistDAO.updateBidlist(strBidid, strBidagent, strContacts, strBidagenttel, strBidagentemail, strBidnoticetitle, bidplan, strManager, strManagername, strState);
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            // Only a submission for review creates check rows; any other state is just saved.
            if (strState == "待审核")
            {
                // "所有" searches "竞争性采购" permission holders in every department; otherwise only in
                // strDepartment.
                if (strDepartment == "所有")
                {
                    dsinfo = cgPermissionDAO.selectPermissionA("竞争性采购");

                }
                else
                {
                    dsinfo = cgPermissionDAO.selectPermission("竞争性采购", strDepartment);
                }
                if (dsinfo.strException != null)
                {
                    // Copies the lookup error into the update result, so the caller always gets a
                    // transitinfo.
                    trinfo.strException = dsinfo.strException;
                     return trinfo;
                }
                // Each authorised staff member gets their own pending review row, carrying their
                // rank. A failed insert stops the loop and its error is returned.
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {

                    for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                    {
                        // The staffid, staff and rank columns become the checker id, name and
                        // rank; the note is empty.
                        trinfo = checkDAO.insCheck("竞争性采购", strBidid, dsinfo.ds.Tables[0].Rows[i]["staffid"].ToString(), dsinfo.ds.Tables[0].Rows[i]["staff"].ToString(), dsinfo.ds.Tables[0].Rows[i]["rank"].ToString(), strState, "");
                        if (trinfo.strException != null)
                        {
                            return trinfo;
                        }
                    }


                }
                else
                {
                    // No one can review, so "system" with rank "0" records "审核通过" (review passed)
                    // with the note "自动审核". The item then goes to the approval stage.
                    strState = "审核通过";
                    trinfo = checkDAO.insChecked("竞争性采购", strBidid, "system", "系统", "0", strState, "自动审核");
                    if (trinfo.strException != null)
                    {
                        return trinfo;
                    }

                    // Zbgl reassigns the shared trinfo field, so on success the value returned
                    // below is Zbgl's final DAO result. A null or empty error counts as success.
                    string error = Zbgl(strBidid);
                    if (!string.IsNullOrWhiteSpace(error))
                    {
                        trinfo.strException = error;
                        return trinfo;
                    }

                }
            }
            return trinfo;
        }
        /// <summary>
        /// Starts approval for a bid whose review passed. It returns error text, or the null
        /// strException of the final state update on success.
        /// </summary>
        public string Zbgl(string strIouid)
        {

            string state = "审批通过";
            // Approvers are holders of "竞争性采购管理" (procurement management), looked up with no
            // department filter.
            dsinfo = cgPermissionDAO.selectPermission("竞争性采购管理");
            if (dsinfo.strException != null)
            {
                return dsinfo.strException;

            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                state = "待审批";
                Random ranstaffno = new Random();
                // One approver is chosen uniformly: 4 rows give an index from 0 to 3.
                int no = ranstaffno.Next(dsinfo.ds.Tables[0].Rows.Count);



                trinfo = checkDAO.insCheck("竞争性采购", strIouid, dsinfo.ds.Tables[0].Rows[no]["staffid"].ToString(), dsinfo.ds.Tables[0].Rows[no]["staff"].ToString(), dsinfo.ds.Tables[0].Rows[no]["rank"].ToString(), state, "");
                if (trinfo.strException != null)
                {

                    return trinfo.strException;
                }

            }
            else
            {
                // With no approver, the system records "审批通过" with the note "自动审批" (automatic
                // approval), and the bid gets that state.
                trinfo = checkDAO.insChecked("竞争性采购", strIouid, "system", "系统", "0", state, "自动审批");
                if (trinfo.strException != null)
                {

                    return trinfo.strException;
                }
            }
            // The bid state is set to match the check row just written, either "待审批" or "审批通过".
            trinfo = bidlistDAO.UpdateBid(strIouid, state);


            return trinfo.strException;
        }
        public GARTATRO.Model.transitinfo updateBidlist(string strBidid, string strState)
        {
            // Sets the bid state only, with no check rows involved.
            trinfo = bidlistDAO.updateBidlist(strBidid, strState);
            return trinfo;
        }
        public GARTATRO.Model.transitinfo updatecheck1(string strIouid, string strChecker, string strCheckdecided, string strChecknote, string strRole, string strDepartment)
        {
            // "待审批" selects the pending approval row of type "竞争性采购" to receive the decision.
            trinfo = checkDAO.updateCheck(strIouid, strChecker, strCheckdecided, strChecknote, "待审批", "竞争性采购");
            if (trinfo.strException != null)
            {

                return trinfo;
            }
            // The decision text becomes the bid state through UpdateBid.
            trinfo = bidlistDAO.UpdateBid(strIouid, strCheckdecided);
            if (trinfo.strException != null)
            {

                return trinfo;
            }

            // Runs only after both writes succeed; its result is returned.
            trinfo = checkDAO.delCheck_notcheck(strIouid,  "竞争性采购");


            return trinfo;

        }
        /// <summary>
        /// 我经手的
        /// </summary>
        /// <param name="staffid"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectBiding(string staffid)
        {
            // Pass-through query for bids handled by this staff member.
            dsinfo = bidlistDAO.selectBiding(staffid);
            return dsinfo;
        }

        /// <summary>
        ///已审核 我经手的
        /// </summary>
        /// <param name="staffid"></param>
        /// <param name="checkdecided"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo SelectBid(string staffid, string checkdecided)
        {
            // Filters by staff member and decision; the one-argument overload below drops the
            // staff filter.
            dsinfo = bidlistDAO.SelectBid(staffid, checkdecided);
            return dsinfo;
        }
        /// <summary>
        /// 招标管理 已审核的
        /// </summary>
        /// <param name="checkdecided"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo SelectBid(string checkdecided)
        {
            dsinfo = bidlistDAO.SelectBid(checkdecided);
            return dsinfo;
        }
        /// <summary>
        /// 合同新增时查询项目
        /// </summary>
        /// <param name="manager"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectBidlist_contractadd(string manager)
        {
            // Lists bid items for a manager, for use when adding a contract.
            dsinfo = bidlistDAO.selectBidlist_contractadd(manager);
            return dsinfo;
        }
        /// <summary>
        /// 项目经经理 竞争性采购审批管理 查询
        /// </summary>
        /// <param name="Years"></param>
        /// <param name="managerid"></param>
        /// <param name="department"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectBidM(string Years, string managerid,  string department)
        {
            DateTime starttime;
            DateTime endtime;
            // Unlike selectBid, there is no "所有" case here: Years must be a year string, and the
            // window runs from its first day to one year later.
            starttime = Convert.ToDateTime(Years + "-01-01",mg.cu());
            endtime = starttime.AddYears(1);
           

            // Department "所有" and a blank manager mean no filter. The four combinations map to
            // selectBidM, selectBidMM, selectBidMD and the four-argument selectBidM.
            if (department == "所有")
            {
                if (string.IsNullOrWhiteSpace(managerid))
                {
                    dsinfo = bidlistDAO.selectBidM(starttime, endtime);
                }
                else
                {
                    dsinfo = bidlistDAO.selectBidMM(starttime, endtime, managerid);
                }
            }
            else
            {
                if (string.IsNullOrWhiteSpace(managerid))
                {
                    dsinfo = bidlistDAO.selectBidMD(starttime, endtime, department);
                }
                else
                {
                    dsinfo = bidlistDAO.selectBidM(starttime, endtime, managerid, department);
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 审核权限
        /// </summary>
        /// <param name="Years"></param>
        /// <param name="department"></param>
        /// <param name="checker"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectBid(string Years, string department, string checker)
        {
            // "所有" keeps the open range 1900-1-1 to 9999-12-31; otherwise the window covers one
            // year from Y-01-01.
            DateTime starttime = Convert.ToDateTime("1900-1-1", mg.cu());
            DateTime endtime = Convert.ToDateTime("9999-12-31", mg.cu());
            if (Years != "所有")
            {
                starttime = Convert.ToDateTime(Years + "-01-01", mg.cu());
                endtime = starttime.AddYears(1);
            }
            // Department "所有" and a blank checker mean no filter on that field; the combination
            // picks selectBid, selectBidC, selectBidD or the four-argument selectBid.
            if (department == "所有")
            {
                if (string.IsNullOrWhiteSpace(checker))
                {
                    dsinfo = bidlistDAO.selectBid(starttime, endtime);
                }
                else
                {
                    dsinfo = bidlistDAO.selectBidC(starttime, endtime, checker);
                }

            }
            else
            {
                if (string.IsNullOrWhiteSpace(checker))
                {
                    dsinfo = bidlistDAO.selectBidD(starttime, endtime, department);
                }
                else
                {
                    dsinfo = bidlistDAO.selectBid(starttime, endtime, department, checker);
                }

            }

            return dsinfo;
        }

        /// <summary>
        /// 近一个月审核过的
        /// </summary>
        /// <param name="checker"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectBid( string checker)
        {
            // Covers the month ending now, using the same DAO calls as the unfiltered or
            // checker-filtered branches above.
            DateTime end = DateTime.Now;
            DateTime start = end.AddMonths(-1);
            if (string.IsNullOrWhiteSpace(checker))
            {
                dsinfo = bidlistDAO.selectBid(start, end);
            }
            else
            {
                dsinfo = bidlistDAO.selectBidC(start, end, checker);
            }

            return dsinfo;
        }
        /// <summary>
        /// 删除招标
        /// </summary>
        /// <param name="Iouid"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo delBidIouid(string Iouid)
        {
            // Deletes by IOU id through the DAO.
            trinfo = bidlistDAO.delBidIouid(Iouid);
            return trinfo;
        }


    }
}
