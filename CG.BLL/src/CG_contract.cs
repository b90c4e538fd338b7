/*
 * Runs contract queries and the contract review and approval workflow on top of the contract,
 * check, permission and project-list DAOs. Queries turn a year filter into a date window and pick
 * a DAO overload from the "所有" (all) markers. Submitting a contract as "待审核" (pending review)
 * creates one review row per staff member holding "合同" (contract) permission. If there are none,
 * it records an automatic pass and goes on to Htgl, which assigns one random approver or
 * auto-approves. updatecheck1 applies the approver's decision to the check row and the contract,
 * then clears unchecked rows.
 */
using GARTATRO.Model;
using System;
using System.Linq;


namespace CG.BLL
{
    /// <summary>
    /// Every method writes into the same dsinfo and trinfo fields. Htgl's writes are therefore
    /// visible to updateContract, which calls it.
    /// </summary>
    public class CG_Contract
    {
        mg mg = new mg();
        /// <summary>
        /// Overwritten by each query and returned, so it holds only the latest result.
        /// </summary>
        datasetinfo dsinfo = new datasetinfo();
        transitinfo trinfo = new transitinfo();
        CG.DAL_SQL.cg_contractDAO contractDAO = new CG.DAL_SQL.cg_contractDAO();
        CG.DAL_SQL.cg_checkDAO checkDAO = new CG.DAL_SQL.cg_checkDAO();
        CG.DAL_SQL.cgPermissionDAO cgPermissionDAO = new CG.DAL_SQL.cgPermissionDAO();
        /// <summary>
        /// Used only when a contract reaches "项目实施" (project implementation), to add its
        /// project-list row.
        /// </summary>
        CG.DAL_SQL.cg_pmlistDAO pmlistDAO = new CG.DAL_SQL.cg_pmlistDAO();
        /// <summary>
        /// 获取合同
        /// </summary>
        /// <param name="strConid"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectContract(string strConid)
        {
            dsinfo = contractDAO.selectContract(strConid);
            return dsinfo;
        }
        /// <summary>
        /// 验证是否能够合同IOUID
        /// </summary>
        /// <param name="Iouid"></param>
        /// <returns></returns>
        public int SelectRows(string Iouid)
        {
            // Returns the DAO's integer result for the IOU id unchanged.
            return contractDAO.SelectRows(Iouid);
        }




        /// <summary>
        /// 获取中标价
        /// </summary>
        /// <param name="strConid"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectContractFinalPrice(string strConid)
        {
            // Pass-through query for the winning bid price tied to the contract.
            dsinfo = contractDAO.selectContractFinalPrice(strConid);
            return dsinfo;
        }
        /// <summary>
        /// 合同验收查询
        /// </summary>
        /// <param name="strContractName"></param>
        /// <param name="strCom"></param>
        /// <param name="Years"></param>
        /// <param name="checker"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectContract_check(string strContractName, string strCom, string Years, string checker)
        {
            // "所有" keeps the open range 1900-1-1 to 9999-12-31. Otherwise a year text Y becomes
            // the window from Y-01-01 to one year later. Text that cannot be parsed once "-01-01"
            // is appended makes Convert.ToDateTime throw.
            DateTime starttime = Convert.ToDateTime("1900-1-1", mg.cu());
            DateTime endtime = Convert.ToDateTime("9999-12-31", mg.cu());
            if (Years != "所有")
            {
                starttime = Convert.ToDateTime(Years + "-01-01", mg.cu());
                endtime = starttime.AddYears(1);
            }
            // A blank checker selects the DAO overload without a checker filter.
            if (string.IsNullOrWhiteSpace(checker))
            {
                dsinfo = contractDAO.selectContract_check(strContractName, strCom, starttime, endtime);
            }
            else
            {
                dsinfo = contractDAO.selectContract_check(strContractName, strCom, starttime, endtime, checker);
            }
            return dsinfo;
        }
        /// <summary>
        /// 合同验收查询
        /// </summary>
        /// <param name="strContractName"></param>
        /// <param name="strCom"></param>
        /// <param name="Years"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectContract_check(string strContractName, string strCom, string Years)
        {
            // Uses the same year window as the four-argument overload but never filters by
            // checker.
            DateTime starttime = Convert.ToDateTime("1900-1-1", mg.cu());
            DateTime endtime = Convert.ToDateTime("9999-12-31", mg.cu());
            if (Years != "所有")
            {
                starttime = Convert.ToDateTime(Years + "-01-01", mg.cu());
                endtime = starttime.AddYears(1);
            }

            dsinfo = contractDAO.selectContract_check(strContractName, strCom, starttime, endtime);

            return dsinfo;
        }
        /// <summary>
        /// 合同验收已审核
        /// </summary>
        /// <param name="checker"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectContractCheck(string checker)
        {
            // The window is the month ending now. AddMonths clamps to the end of the shorter
            // month, so a call on the 31st that follows a 30-day month starts on the 30th.
            DateTime end = DateTime.Now;
            DateTime start = end.AddMonths(-1);
            if (string.IsNullOrWhiteSpace(checker))
            {
                dsinfo = contractDAO.selectContract_check(start, end);
            }
            else
            {
                dsinfo = contractDAO.selectContract_check(start, end, checker);
            }
            return dsinfo;
        }
        /// <summary>
        /// 合同审批管理查询
        /// </summary>
        /// <param name="strContractName"></param>
        /// <param name="strCom"></param>
        /// <param name="Years"></param>
        /// <param name="managerid"></param>
        /// <param name="department"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectContractM(string strContractName, string strCom, string Years, string managerid, string department)
        {
            // Same year-window rule as selectContract_check.
            DateTime starttime = Convert.ToDateTime("1900-1-1", mg.cu());
            DateTime endtime = Convert.ToDateTime("9999-12-31", mg.cu());
            if (Years != "所有")
            {
                starttime = Convert.ToDateTime(Years + "-01-01", mg.cu());
                endtime = starttime.AddYears(1);
            }


            // Routes on the two "所有" markers. Both all goes to selectContractM with four
            // arguments; a department of all with a set manager goes to selectContractMM. A set
            // department with a manager of all goes to selectContractMD; both set goes to the
            // six-argument selectContractM. Here the manager is compared with "所有", not tested for
            // blank.
            if (department == "所有")
            {
                if (managerid == "所有")
                {
                    dsinfo = contractDAO.selectContractM(strContractName, strCom, starttime, endtime);
                }
                else
                {
                    dsinfo = contractDAO.selectContractMM(strContractName, strCom, starttime, endtime, managerid);
                }

            }
            else
            {
                if (managerid == "所有")
                {
                    dsinfo = contractDAO.selectContractMD(strContractName, strCom, starttime, endtime,  department);
                }
                else
                {
                    dsinfo = contractDAO.selectContractM(strContractName, strCom, starttime, endtime, managerid, department);
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 插入合同新增
        /// </summary>
        /// <param name="Iouid"></param>
        /// <param name="strConname"></param>
        /// <param name="dPrice"></param>
        /// <param name="strCompany"></param>
        /// <param name="strManagerid"></param>
        /// <param name="strManagername"></param>
        /// <param name="strState"></param>
        /// <param name="department"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo InsContract(string Iouid, string strConname, double dPrice, string strCompany, string strManagerid, string strManagername, string strState, string department)
        {
              

            // Inserts directly and leaves the shared fields untouched.
            return  contractDAO.InsContract(Iouid, strConname, dPrice, strCompany, strManagerid, strManagername, strState, department);
        }
        /// <summary>
        /// 更新合同新增
        /// </summary>
        /// <param name="strConname"></param>
        /// <param name="strCompany"></param>
        /// <param name="liaison"></param>
        /// <param name="strAddress"></param>
        /// <param name="strTel"></param>
        /// <param name="strEmail"></param>
        /// <param name="strBusinesslicense"></param>
        /// <param name="contractplan"></param>
        /// <param name="checkstate"></param>
        /// <param name="dPrice"></param>
        /// <param name="strManager"></param>
        /// <param name="strManagername"></param>
        /// <param name="strState"></param>
        /// <param name="strConid"></param>
        /// <param name="strDepartment"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo updateContract(string strConname, string strCompany, string liaison, string strAddress, string strTel, string strEmail, string strBusinesslicense, string contractplan, string checkstate, double dPrice, string strManager, string strManagername, string strState, string strConid,string strDepartment)
        {



           
          
                // Saves the contract fields first. The department is not sent to the DAO; it only
                // narrows the permission lookup below.
                trinfo  = contractDAO.updateContract(strConname, strCompany, liaison, strAddress, strTel, strEmail, strBusinesslicense, contractplan, checkstate, dPrice, strManager, strManagername, strState, strConid );
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
                // Only a submission for review starts the workflow; any other state is just saved.
                if (strState == "待审核")
                {
                    // "所有" searches holders of "合同" permission in every department; otherwise only
                    // in strDepartment.
                    if (strDepartment == "所有")
                    {
                        dsinfo = cgPermissionDAO.selectPermissionA("合同");

                    }
                    else
                    {
                        dsinfo = cgPermissionDAO.selectPermission("合同", strDepartment);
                    }
                    if (dsinfo.strException != null)
                    {
                        // Copies the lookup error into the update result, so the caller always
                        // gets a transitinfo.
                        trinfo.strException = dsinfo.strException;
                        return trinfo;
                    }
                    // One pending review row is added per authorised staff member. A failed insert
                    // returns its error at once.
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {

                        for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                        {
                            // Each permission row's staffid, staff and rank columns become the
                            // checker id, name and rank. The row is written with the submitted
                            // state and an empty note.
                            trinfo = checkDAO.insCheck("合同", strConid, dsinfo.ds.Tables[0].Rows[i]["staffid"].ToString(), dsinfo.ds.Tables[0].Rows[i]["staff"].ToString(), dsinfo.ds.Tables[0].Rows[i]["rank"].ToString(), strState, "");
                            if (trinfo.strException != null)
                            {
                                return trinfo;
                            }
                        }


                    }
                    else
                    {
                        // No one can review, so the review is recorded as passed by "system" with
                        // rank "0" and the note "自动审核" (automatic review). The contract then moves
                        // straight to the approval stage.
                        strState = "审核通过";
                        trinfo = checkDAO.insChecked("合同", strConid, "system", "系统", "0", strState, "自动审核");
                        if (trinfo.strException != null)
                        {
                            return trinfo;
                        }

                        // Htgl reassigns the shared trinfo field, so from here trinfo is the
                        // result of Htgl's last DAO call. Htgl returns error text, or the null
                        // strException on success, which the whitespace test lets pass.
                        string error = Htgl(strConid);
                        if (!string.IsNullOrWhiteSpace(error))
                        {
                            trinfo.strException  = error;
                            return trinfo;
                        }

                    }
                }
              return trinfo;
            }

        public GARTATRO.Model.transitinfo updateContract(string strConotherid, string strConsigner, string strDepositbank, string strBankaccount, string strSignname, string Signdate, string Enddate, string strManager, string strManagername, string strState, string strConid,string strTitle,string strAttachment)
        {


            // A submitted "完成" (complete) state is stored as "项目实施", and only that state creates a
            // project-list entry.
            if (strState == "完成")
            {
                 strState = "项目实施";
               

            } 

            // strTitle is not sent to the contract DAO; it is used only for the project-list row.
            trinfo = contractDAO.updateContract(strConotherid, strConsigner, strDepositbank, strBankaccount, strSignname, Signdate, Enddate, strManager, strManagername, strState, strConid,strAttachment);
                if (trinfo.strException != null)
                {
                    return trinfo;

                }
                if (strState == "项目实施")
                {

                    // The project-list row carries the contract id, title, state and manager id
                    // and name, and its result is what the caller receives.
                    trinfo = pmlistDAO.insPmlist(strConid, strTitle, strState, strManager, strManagername);
                    
                }
            return trinfo;
        }
        /// <summary>
        /// 执行合同管理新增查询
        /// </summary>
        /// <param name="staffid"></param>
        /// <param name="strState"></param>
        /// <returns></returns>

        public GARTATRO.Model.datasetinfo selectContractlist(string staffid, string strState)
        {
            // A blank state lists all of the staff member's contracts through selectContractlistA;
            // otherwise the list is filtered by state.
            if (string.IsNullOrWhiteSpace(strState))
            {
                dsinfo = contractDAO.selectContractlistA(staffid);
            }
            else
            {


                dsinfo = contractDAO.selectContractlist(staffid, strState);
            }
            return dsinfo;
        }
        /// <summary>
        /// 合同执行管理 /我经手的
        /// </summary>
        /// <param name="staffid"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo seletContracting(string staffid)
        {
            // Pass-through query for contracts handled by this staff member.
            dsinfo = contractDAO.seletContracting(staffid);
            return dsinfo;
        }
        /// <summary>
        /// 合同执行管理 我已完成的
        /// </summary>
        /// <param name="staffid"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectContractlist(string staffid)
        {
            dsinfo = contractDAO.selectContractlist(staffid);
            return dsinfo;
        }
        /// <summary>
        ///首页审批查询
        /// </summary>
        /// <param name="checker"></param>
        /// <param name="checkstate"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectcontract(string checker, string checkstate)
        {
            // Filters by both checker and check state; the one-argument overload below drops the
            // checker.
            dsinfo = contractDAO.selectcontract(checker, checkstate);
            return dsinfo;
        }

        public GARTATRO.Model.datasetinfo selectcontract(string checkstate)
        {
            dsinfo = contractDAO.selectcontract(checkstate);
            return dsinfo;
        }


        /// <summary>
        /// 合同审批
        /// </summary>
        /// <param name="strIouid"></param>
        /// <param name="strChecker"></param>
        /// <param name="strCheckdecided"></param>
        /// <param name="strChecknote"></param>
        /// <param name="strRole"></param>
        /// <param name="strDepartment"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo updatecheck1(string strIouid, string strChecker, string strCheckdecided, string strChecknote, string strRole, string strDepartment)
        {




            // The approval step. The state "待审批" (pending approval) selects the pending approval
            // row of type "合同" to receive the decision.
            trinfo = checkDAO.updateCheck(strIouid, strChecker, strCheckdecided, strChecknote, "待审批", "合同");
            if (trinfo.strException != null)
            {

                return trinfo;
            }
            // The decision text itself becomes the contract state, for example "审批通过" (approved).
            trinfo = contractDAO.updatecontract(strIouid, strCheckdecided);
            if (trinfo.strException != null)
            {

                return trinfo;
            }
            // Runs last, after both the check row and the contract state are written; its result
            // is returned.
            trinfo = checkDAO.delCheck_notcheck(strIouid, "合同");
            return trinfo;

        }
        /// <summary>
        /// 合同管理 删除
        /// </summary>
        /// <param name="Iouid"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo delContractIouid(string Iouid)
        {

            // Deletes by IOU id through the DAO.
            trinfo = contractDAO.delContractIouid(Iouid);
            return trinfo;
        }

        public GARTATRO.Model.transitinfo updatecontract(string strIouid, string strState)
        {

            // Sets the contract state directly, with no check rows involved.
            trinfo = contractDAO.updatecontract(strIouid, strState);
            return trinfo;
        }

        /// <summary>
        /// Starts the approval stage for a contract whose review has passed. It returns the error
        /// text, or the null strException of the final update on success.
        /// </summary>
        public string Htgl(string strIouid)
        {
            
            // Default state for when no one holds approval permission; replaced by "待审批" once an
            // approver exists.
            string state = "审批通过";
            // The one-argument lookup for "合同管理" (contract management) has no department filter.
            dsinfo = cgPermissionDAO.selectPermission("合同管理");
            if (dsinfo.strException != null)
            {
                return dsinfo.strException;

            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                state = "待审批";
                Random ranstaffno = new Random();
                // One approver is picked uniformly: with 3 rows, Next(3) returns 0, 1 or 2.
                int no = ranstaffno.Next(dsinfo.ds.Tables[0].Rows.Count);



                trinfo = checkDAO.insCheck("合同", strIouid, dsinfo.ds.Tables[0].Rows[no]["staffid"].ToString(), dsinfo.ds.Tables[0].Rows[no]["staff"].ToString(), dsinfo.ds.Tables[0].Rows[no]["rank"].ToString(), state, "");
                if (trinfo.strException != null)
                {

                    return trinfo.strException;
                }

            }
            else
            {
                // No approvers: the system records "审批通过" with rank "0" and the note "自动审批"
                // (automatic approval).
                trinfo = checkDAO.insChecked("合同", strIouid, "system", "系统", "0", state, "自动审批");
                if (trinfo.strException != null)
                {

                    return trinfo.strException;
                }
            }
            // The contract state is set to match the check row just written, either "待审批" or
            // "审批通过".
            trinfo = contractDAO.updatecontract(strIouid, state);


            return trinfo.strException;
        }
    }
}
