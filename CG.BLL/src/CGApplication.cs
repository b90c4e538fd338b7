/*
 * Runs the business rules for procurement applications: numbering, date-range queries, submission
 * and approval routing, payment progress, attachments and priced item lists. Most methods pass
 * their arguments straight to CgApplicationDAO, and the rest also use CgApplistDAO, CGCheckDAO and
 * CGPermissionDAO. Every method of an instance shares the dsinfo and trinfo fields and overwrites
 * them. A non-null StrException on a TransitInfo or DataSetInfo means a step failed, and
 * multi-step methods return at the first one. Submission goes through UpdateApplication(Iouid,
 * Count, Attachment), which can chain into Sqgl; UpdateAppCheck1 then records an approver's
 * decision.
 */
using System;
using System.Data;
using CG.DAL_SQL;
using GARTATRO.Model;

namespace CG.BLL
{
    public class CGApplication
    {
        /// <summary>
        /// Supplies the format provider, through Cu(), that the date conversions and the id
        /// formatting below use.
        /// </summary>
        private readonly Mg mg = new Mg();

        /// <summary>
        /// Shared by every method of this instance: each query that loads an application stores its
        /// result here, so a later call replaces what an earlier one left.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Shared result holder. Several methods copy a query's StrException onto it and return it.
        /// A path that returns without assigning it hands back whatever the instance held last.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();

        //采购申请
        private readonly CgApplicationDAO ApplicationDAO = new CgApplicationDAO();
        /// <summary>
        /// Gives the approver rows, with staffid, staff and rank columns, for the 申请 and 申请管理
        /// stages that UpdateApplication and Sqgl route through.
        /// </summary>
        private readonly CGPermissionDAO CgPermissionDAO = new CGPermissionDAO();
        /// <summary>
        /// Writes and updates the approval check rows that are kept per application and stage type,
        /// here always "申请".
        /// </summary>
        private readonly CGCheckDAO CheckDAO = new CGCheckDAO();
        /// <summary>
        /// Stores the estimated and actual item lines of an application that InsAppList, UpdateFact
        /// and GetSum work on.
        /// </summary>
        private readonly CgApplistDAO CgApplistDAO = new CgApplistDAO();


        /// <summary>
        /// 管理员权限查询
        /// </summary>
        /// <param name="Manager">用户名</param>
        /// <returns></returns>
        public DataTable SelectApplicationManager(string Manager)
        {
            // Hands the manager name to the DAO unchanged and returns its table.
            return ApplicationDAO.SelectApplicationManager(Manager);
        }

        public string GetPayPlan(string Appiouid)
        {
            return ApplicationDAO.GetPayPlan(Appiouid);
        }

        /// <summary>
        /// 付款查询用于报表输出
        /// </summary>
        /// <param name="Department">用户部门</param>
        /// <param name="Dt">年月</param>
        /// <param name="ConName">合同名称</param>
        /// <param name="Company">合同签署人</param>
        /// <param name="Funds">资金来源</param>
        /// <param name="Type">付款单类型</param>
        /// <returns></returns>
        public DataTable SelectApplicationPay(string Department, DateTime Dt, string ConName, string Company,
            string Funds, string Type)
        {
            // A Company that is null, empty or whitespace picks the DAO overload without a company
            // filter. Any other value is passed on as an extra filter.
            if (string.IsNullOrWhiteSpace(Company))
                return ApplicationDAO.Select(Department, ConName, Funds, Dt, Type);
            return ApplicationDAO.Select(Department, ConName, Company, Funds, Dt, Type);
        }

        /// <summary>
        /// 付款查询用于报表输出
        /// </summary>
        /// <param name="Dt">年月</param>
        /// <param name="Manager">用户名</param>
        /// <param name="Funds">资金来源</param>
        /// <param name="Title">标题</param>
        /// <param name="Company">合同签署人</param>
        /// <returns></returns>
        public DataTable SelectPay(DateTime Dt, string Manager, string Funds, string Title, string Company)
        {
            // Unlike SelectApplicationPay this test is IsNullOrEmpty, so a Company of only spaces
            // still takes the overload that filters by company.
            if (string.IsNullOrEmpty(Company))
                return ApplicationDAO.SelectPayPlan(Manager, Funds, Title, Dt);
            return ApplicationDAO.SelectPayPlan(Manager, Funds, Title, Company, Dt);
        }

        /// <summary>
        /// 查询变更审批数量
        /// </summary>
        /// <param name="Manager"></param>
        /// <param name="DTime"></param>
        /// <returns></returns>
        public int Rows(string Manager, DateTime DTime)
        {
            // Same name as the three-argument Rows below, but this overload counts by manager and
            // date.
            return ApplicationDAO.Rows(Manager, DTime);
        }

        /// <summary>
        /// 查询审批状态
        /// </summary>
        /// <param name="Iouid"></param>
        /// <returns></returns>
        public string GetState(string Iouid)
        {
            return ApplicationDAO.GetState(Iouid);
        }

        /// <summary>
        /// 查询申请单信息
        /// </summary>
        /// <param name="Iouid">申请单ID</param>
        /// <returns></returns>
        public DataSetInfo SelectApplicationAppIouid(string Iouid)
        {
            // Also stores the result in the shared dsinfo field before returning it.
            dsinfo = ApplicationDAO.SelectApplicationAppIouid(Iouid);
            return dsinfo;
        }

        /// <summary>
        /// 获取id
        /// </summary>
        /// <param name="Iouid">申请单号</param>
        /// <returns></returns>
        public string GetStaffId(string Iouid)
        {
            return ApplicationDAO.GetStaffId(Iouid);
        }

        /// <summary>
        /// 获取部门
        /// </summary>
        /// <param name="Iouid"></param>
        /// <returns></returns>
        public string GetDepartment(string Iouid)
        {
            return ApplicationDAO.GetDepartment(Iouid);
        }

        /// <summary>
        /// 获取资金来源
        /// </summary>
        /// <param name="Appiouid"></param>
        /// <returns></returns>
        public string GetFunds(string Appiouid)
        {
            return ApplicationDAO.GetFunds(Appiouid);
        }

        /// <summary>
        /// 获取附件
        /// </summary>
        /// <param name="Iouid"></param>
        /// <returns></returns>
        public string GetAttachment(string Iouid)
        {
            return ApplicationDAO.GetAttachment(Iouid);
        }


        /// <summary>
        /// 获取维保字段
        /// </summary>
        /// <param name="Iouid"></param>
        /// <returns></returns>
        public string GetMaintenance(string Iouid)
        {
            return ApplicationDAO.GetMaintenance(Iouid);
        }

        /// <summary>
        /// 查询合同要求
        /// </summary>
        /// <param name="Iouid"></param>
        /// <returns></returns>
        public string GetContract(string Iouid)
        {
            return ApplicationDAO.GetContract(Iouid);
        }

        /// <summary>
        /// 查询维保
        /// </summary>
        /// <param name="Manager">管理部门</param>
        /// <returns></returns>
        public DataTable SelectMaintenance(string Manager)
        {
            return ApplicationDAO.SelectMaintenance(Manager);
        }
        
        /// <summary>
        /// 添加项目
        /// </summary>
        /// <param name="StaffId">申请人Id</param>
        /// <param name="Staff">申请人</param>
        /// <param name="Department">部门</param>
        /// <param name="Title">项目标题</param>
        /// <param name="Iouid">单据号</param>
        /// <param name="AppDate">申请日期</param>
        /// <returns>错误信息</returns>
        public TransitInfo InsApplication(string Iouid, string StaffId, string Staff, string Department, string Title,
            DateTime AppDate)
        {
            // The DAO takes Iouid fifth, not first, so the arguments are reordered here. Keep that
            // order when changing either signature.
            return ApplicationDAO.InsApplication(StaffId, Staff, Department, Title, Iouid, AppDate);
        }


        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="StaffId">用户Id</param>
        /// <param name="Years">年月</param>
        /// <returns></returns>
        public DataSetInfo SelectApplicationYear(string StaffId, string Years)
        {
            // Builds a one-year window from the text year. For a year Y it runs from Y-01-01 to
            // (Y+1)-01-01. A Years value that cannot be parsed makes Convert.ToDateTime throw.
            var ntime = Convert.ToDateTime(Years + "-01-01", mg.Cu());
            var eTime = ntime.AddYears(1);
            dsinfo = ApplicationDAO.SelectApplicationYear(StaffId, ntime, eTime);
            return dsinfo;
        }

        /// <summary>
        /// 查询最近一个月
        /// </summary>
        /// <param name="StaffId">用户Id</param>
        /// <returns></returns>
        public DataSetInfo SelectApplicationMonth(string StaffId)
        {
            // Rolling window from exactly one calendar month before the current moment up to now.
            // It reuses the same DAO query as the yearly search.
            var eTime = DateTime.Now;
            var ntime = eTime.AddMonths(-1);
            dsinfo = ApplicationDAO.SelectApplicationYear(StaffId, ntime, eTime);
            return dsinfo;
        }

        /// <summary>
        /// 获取单据号
        /// </summary>
        /// <returns></returns>
        public string GetCgId()
        {
            // Read once before the loop. Each pass then derives the next candidate from the
            // previous candidate, not from the database.
            var Iouid = ApplicationDAO.GetIouid();

            // Ids have the form "cg-" + yyyy-MM-dd + "-" + four digits, 18 characters. The loop
            // keeps moving to the next number until Rows finds no application with that id.
            do
            {
                // Any value that is not 18 characters long, such as an empty result, restarts
                // numbering at 0001 for the current day.
                if (Iouid.Length == 18)
                {
                    // Characters 3 to 12 hold the date. Only an id from the current day continues
                    // its sequence; an id from any other day restarts it.
                    if (string.Equals(Iouid.Substring(3, 10), DateTime.Now.ToString("yyyy-MM-dd"),
                        StringComparison.Ordinal))
                    {
                        // The four-digit sequence is used up for the day, so an empty string comes
                        // back instead of an id. Callers must treat empty as "no id".
                        if (string.Equals(Iouid.Substring(14, 4), "9999", StringComparison.Ordinal)) return string.Empty;
                        // Adds 10001 and drops the leading digit to keep four zero-padded digits.
                        // For example "0042" gives 42 + 10001 = 10043, which becomes "10043" and
                        // then "0043".
                        Iouid = "cg-" + DateTime.Now.ToString("yyyy-MM-dd", mg.Cu()) + "-" +
                                (Convert.ToInt16(Iouid.Substring(14, 4), mg.Cu()) + 10001)
                                .ToString(mg.Cu()).Substring(1, 4);
                    }
                    else
                    {
                        Iouid = "cg-" + DateTime.Now.ToString("yyyy-MM-dd", mg.Cu()) + "-0001";
                    }
                }
                else
                {
                    // Also reached when the first candidate repeats "-0001" for today and that id
                    // is taken. The next pass then sees an 18-character id for today and moves on
                    // to 0002.
                    Iouid = "cg-" + DateTime.Now.ToString("yyyy-MM-dd", mg.Cu()) + "-0001";
                }
            } while (ApplicationDAO.Rows(Iouid) > 0);

            return Iouid;
        }

        /// <summary>
        /// 根据角色查询
        /// </summary>
        /// <param name="StaffId"></param>
        /// <param name="BidState"></param>
        /// <param name="ContractState"></param>
        /// <param name="State"></param>
        /// <returns></returns>
        public DataSetInfo SelectApplicationRole(string StaffId, string BidState, string ContractState, string State)
        {
            // Filters by role, purchase method, contract requirement and state, and caches the
            // result in dsinfo.
            dsinfo = ApplicationDAO.SelectApplicationRole(StaffId, BidState, ContractState, State);
            return dsinfo;
        }

        /// <summary>
        /// Table-returning overload with only staff and state filters. It does not touch dsinfo.
        /// </summary>
        public DataTable SelectApplicationRole(string StaffId, string State)
        {
            return ApplicationDAO.SelectApplicationRole(StaffId, State);
        }

        /// <summary>
        /// Count for the two-filter role query. Its filter arguments match
        /// SelectApplicationRole(StaffId, State).
        /// </summary>
        public int SelectApplicationRoleCount(string StaffId, string State)
        {
            return ApplicationDAO.SelectApplicationRoleCount(StaffId, State);
        }
        
        /// <summary>
        /// Count for the four-filter role query, with the same argument order as the DataSetInfo
        /// overload above.
        /// </summary>
        public int SelectApplicationRoleCount(string StaffId, string BidState, string ContractState, string State)
        {
            return ApplicationDAO.SelectApplicationRoleCount(StaffId, BidState, ContractState, State);
        }

        /// <summary>
        /// 根据角色查询
        /// </summary>
        /// <param name="StaffId"></param>
        /// <returns></returns>
        public DataSetInfo SelectApplicationContractAdd(string StaffId)
        {
            // Lists applications for the given staff id through the DAO's contract-add query, and
            // caches the result in dsinfo.
            dsinfo = ApplicationDAO.SelectApplicationContractAdd(StaffId);
            return dsinfo;
        }

        /// <summary>
        /// Row count for SelectApplicationContractAdd with the same staff id.
        /// </summary>
        public int RowsContractAdd(string StaffId)
        {
            return ApplicationDAO.RowsContractAdd(StaffId);
        }

        /// <summary>
        /// 查询个人
        /// </summary>
        /// <param name="StaffId">申请人</param>
        /// <param name="State">状态</param>
        /// <returns></returns>
        public DataSetInfo SelectApplication(string StaffId, string State)
        {
            // Applications of one applicant in one state, cached in dsinfo.
            dsinfo = ApplicationDAO.SelectApplication(StaffId, State);
            return dsinfo;
        }

        public DataSetInfo SelectApplicationDepart(string Department, string State)
        {
            // Department-wide variant of SelectApplication. It returns the DAO result directly and
            // leaves dsinfo unchanged.
            return ApplicationDAO.SelectApplicationDepart(Department, State);
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="State">状态</param>
        /// <param name="ContractState">合同要求</param>
        /// <param name="BidState">采购方式</param>
        /// <returns></returns>
        public DataSetInfo SelectApplication(string State, string ContractState, string BidState)
        {
            // Filters by state, contract requirement and purchase method. The argument order
            // differs from the parameter names of the role query above.
            dsinfo = ApplicationDAO.SelectApplication(State, ContractState, BidState);
            return dsinfo;
        }

        /// <summary>
        /// 审批查询
        /// </summary>
        /// <param name="StaffId">审批人</param>
        /// <param name="CheckDecided">审批状态</param>
        /// <param name="Type">审批类型</param>
        /// <returns></returns>
        public DataSetInfo SelectApplicationApping(string StaffId, string CheckDecided, string Type)
        {
            // Applications waiting on, or decided by, one approver for a given decision state and
            // check type.
            dsinfo = ApplicationDAO.SelectApplicationApping(StaffId, CheckDecided, Type);
            return dsinfo;
        }

        /// <summary>
        /// 审批统计
        /// </summary>
        /// <param name="StaffId">审批人Id</param>
        /// <param name="CheckDecided">审批状态</param>
        /// <param name="Type">审批类型</param>
        /// <returns></returns>
        public int Rows(string StaffId, string CheckDecided, string Type)
        {
            // Count for SelectApplicationApping with the same three filters.
            return ApplicationDAO.Rows(StaffId, CheckDecided, Type);
        }

        /// <summary>
        /// 用于变更时查询申报信息
        /// </summary>
        /// <param name="CheckDecided"></param>
        /// <returns></returns>
        public DataSetInfo SelectApplicationApping(string CheckDecided)
        {
            // Filters by decision state only, across all approvers.
            dsinfo = ApplicationDAO.SelectApplicationApping(CheckDecided);
            return dsinfo;
        }


        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="Str">查询内容</param>
        /// <param name="Years">年</param>
        /// <param name="Months">月</param>
        /// <param name="Checker">查询部门</param>
        /// <returns></returns>
        public DataSetInfo SelecApplication(string Str, string Years, string Months, string Checker)
        {
            // Months "0" means the whole year, from Y-01-01 to (Y+1)-01-01.
            var ntime = Convert.ToDateTime(Years + "-01-01", mg.Cu());
            var eTime = ntime.AddYears(1);

            // Any other Months value narrows the search to one month. For Months "3" the range is
            // Y-3-01 to Y-4-01, and for "12" AddMonths moves the end to January 1 of the next
            // year.
            if (!string.Equals(Months, "0", StringComparison.Ordinal))
            {
                ntime = Convert.ToDateTime(Years + "-" + Months + "-01", mg.Cu());
                eTime = ntime.AddMonths(1);
            }

            dsinfo = ApplicationDAO.SelectApplication(Str, ntime, eTime, Checker);
            return dsinfo;
        }

        /// <summary>
        /// 查询最近一个月
        /// </summary>
        /// <param name="Checker"></param>
        /// <returns></returns>
        public DataSetInfo SelectApplication(string Checker)
        {
            // Same rolling one-month window as SelectApplicationMonth, but filtered by checker,
            // not applicant.
            var eTime = DateTime.Now;
            var ntime = eTime.AddMonths(-1);
            dsinfo = ApplicationDAO.SelectApplication(ntime, eTime, Checker);
            return dsinfo;
        }

        /// <summary>
        /// 查询采购意向（未确定是否立项）
        /// </summary>
        /// <param name="StaffId">申请人</param>
        /// <param name="Title">标题</param>
        /// <param name="Contract">是否需要合同</param>
        /// <param name="Bid">是否需要招标</param>
        /// <param name="Maintenance">维获字段</param>
        /// <param name="Pay">付款</param>
        /// <param name="Years">年</param>
        /// <param name="Months">月</param>
        /// <param name="Manager">管理部门</param>
        /// <param name="Department">部门</param>
        /// <returns></returns>
        public DataSetInfo SelectApplicationM(string StaffId, string Title, string Contract, string Bid,
            string Maintenance, string Pay, string Years, string Months, string Manager, string Department)
        {
            // The DAO takes Manager and Department before Years and Months, unlike this method's
            // parameters. Keep that order when editing either side.
            return ApplicationDAO.SelectApplicationM(StaffId, Title, Contract, Bid, Maintenance, Pay, Manager,
                Department, Years, Months);
        }

        /// <summary>
        /// 查询需要合同管理合同
        /// </summary>
        /// <param name="StaffId">申请人Id</param>
        /// <param name="Contract">合同要求</param>
        /// <param name="Bid">采购方式</param>
        /// <param name="Maintenance">维护字段</param>
        /// <param name="Pay">付款完成</param>
        /// <param name="Years">年份</param>
        /// <param name="Months">月份</param>
        /// <param name="Manager"></param>
        /// <param name="Department">部门</param>
        /// <returns></returns>
        public DataSetInfo SelectApplicationM(string StaffId, string Contract, string Bid, string Maintenance,
            string Pay, string Years, string Months, string Manager, string Department)
        {
            // Overload without a Title filter. Here Years and Months come before Manager and
            // Department, matching the parameter list, and the result is cached in dsinfo.
            dsinfo = ApplicationDAO.SelectApplicationM(StaffId, Contract, Bid, Maintenance, Pay, Years, Months, Manager,
                Department);
            return dsinfo;
        }

        //项目查询
        public DataSetInfo SelectApplicationM(string Title)
        {
            // Title-only search that returns the DAO result without caching it.
            return ApplicationDAO.SelectApplicationM(Title);
        }

        /// <summary>
        /// 删除单据和审核
        /// </summary>
        /// <param name="Iouid">单据号</param>
        /// <returns></returns>
        public TransitInfo DelApplication(string Iouid)
        {
            // Deletes the application first. If that fails, its checks are left alone. If the
            // check delete then fails, the application is already gone and the check error is
            // returned.
            trinfo = ApplicationDAO.DelApplication(Iouid);
            if (trinfo.StrException != null) return trinfo;
            trinfo = CheckDAO.Del(Iouid);
            return trinfo;
        }


        /// <summary>
        /// 更新申请单的审批状态
        /// </summary>
        /// <param name="Iouid">单据号</param>
        /// <param name="Checker">审批员</param>
        /// <param name="CheckDecided">审批状态</param>
        /// <param name="CheckNote">审批意见</param>
        /// <returns></returns>
        public TransitInfo UpdateAppCheck1(string Iouid, string Checker, string CheckDecided, string CheckNote)
        {
            // Reloads the application to make sure it still waits for approval before a decision
            // is recorded.
            dsinfo = ApplicationDAO.SelectApplicationAppIouid(Iouid);

            if (dsinfo.StrException != null)
            {
                // The read error is copied onto the shared trinfo so the caller gets a
                // TransitInfo.
                trinfo.StrException = dsinfo.StrException;
                return trinfo;
            }

            //判断状态，如果为待审批继续操作如果不是待审批退出
            //因为这种情况是启动流程，但是变更的单子还未审批，已经开始了操作了
            if (dsinfo.Ds.Tables[0].Rows.Count == 0)
            {
                // No row for this id is reported with the same message as a non-pending state.
                trinfo.StrException = "项目有变更，暂时不需要审批";
                return trinfo;
            }

            // Exact ordinal match on the stored state. Any other state, including 待审核 or a
            // completed one, stops here without writing.
            if (!string.Equals(dsinfo.Ds.Tables[0].Rows[0]["state"].ToString(), "待审批", StringComparison.Ordinal))
            {
                trinfo.StrException = "项目有变更，暂时不需要审批";
                return trinfo;
            }

            // Records the decision on this checker's pending 申请 check. The application state is
            // changed only after this succeeds, so a failure leaves both as they were.
            trinfo = CheckDAO.UpdateCheck(Iouid, Checker, CheckDecided, CheckNote, "待审批", "申请");
            if (trinfo.StrException != null) return trinfo;
            // The decision text itself becomes the application's new state.
            trinfo = ApplicationDAO.UpdateApplicationIouid(Iouid, CheckDecided);
            if (trinfo.StrException != null) return trinfo;

            // Runs only after both writes succeed. It calls DelNotCheck for the 申请 type on this
            // application, and its result is what the caller gets back.
            trinfo = CheckDAO.DelNotCheck(Iouid, "申请");


            return trinfo;
        }

        /// <summary>
        /// 变更申请内容
        /// </summary>
        /// <param name="Iouid">单据ID</param>
        /// <param name="State">状态</param>
        /// <param name="Type">项目类型</param>
        /// <param name="Contract">是否合同</param>
        /// <param name="Bid">是否招标</param>
        /// <param name="Maintenance">维保字段</param>
        /// <param name="Manager">管理部门</param>
        /// <param name="Funds">资金来源</param>
        /// <returns></returns>
        public TransitInfo UpdateApplicationIouid(string Iouid, string State, string Type,
            string Contract, string Bid, string Maintenance, string Manager, string Funds)
        {
            // Default supplement flag for every purchase method except self-purchase.
            var Supplement = "否";


            //如果直接采购更改相关字段
            if (string.Equals(Bid, "申请人自行采购", StringComparison.Ordinal))
            {
                // When Bid is 申请人自行采购, the caller's State, Contract, Maintenance and Funds are
                // overridden. The application is written as complete with no contract, no
                // maintenance, an empty supplement and regular payment.
                State = "完成";
                Contract = "否";
                Maintenance = "否";
                Supplement = string.Empty;
                Funds = "常规支付";
            }

            trinfo = ApplicationDAO.UpdateApplicationIouid(Iouid, State, Type, Contract, Bid, Maintenance, Supplement
                , Manager, Funds);
            return trinfo;
        }

        /// <summary>
        /// Plain pass-through by application id. Note that it hides object.GetType() because its
        /// parameter list is different.
        /// </summary>
        public string GetType(string Iouid)
        {
            return ApplicationDAO.GetType(Iouid);
        }

        /// <summary>
        /// 修改状态和项目
        /// </summary>
        /// <param name="Iouid"></param>
        /// <param name="State"></param>
        /// <returns></returns>
        public TransitInfo UpdateApplicationIouid(string Iouid, string State)
        {
            // Writes only the state. UpPay uses the same DAO call to close an application.
            trinfo = ApplicationDAO.UpdateApplicationIouid(Iouid, State);
            return trinfo;
        }

        /// <summary>
        /// 第二次付款
        /// </summary>
        /// <param name="Iouid"></param>
        /// <param name="Pay"></param>
        /// <returns></returns>
        public TransitInfo UpPay(string Iouid, string Pay)
        {
            // Saves the payment value, then reloads the row to decide whether the application can
            // close.
            trinfo = ApplicationDAO.UpPay(Iouid, Pay);
            if (trinfo.StrException != null) return trinfo;
            dsinfo = ApplicationDAO.SelectApplicationAppIouid(Iouid);
            if (dsinfo.StrException != null)
            {
                trinfo.StrException = dsinfo.StrException;
                return trinfo;
            }

            // Closes the application only when exactly one row comes back, pay is exactly the
            // string "100" and maintenance is not "是". For example pay "100" with maintenance "否"
            // sets 完成, while maintenance "是" leaves the state unchanged.
            if (dsinfo.Ds.Tables[0].Rows.Count == 1)
                if (string.Equals(dsinfo.Ds.Tables[0].Rows[0]["pay"].ToString(), "100", StringComparison.Ordinal) &&
                    !string.Equals(dsinfo.Ds.Tables[0].Rows[0]["maintenance"].ToString(), "是", StringComparison.Ordinal))
                    trinfo = ApplicationDAO.UpdateApplicationIouid(Iouid, "完成");
            // When the closing rule does not apply, the result of UpPay is returned.
            return trinfo;
        }

        /// <summary>
        /// 输入需要付款计划
        /// </summary>
        /// <param name="Iouid">单号</param>
        /// <param name="PayPlan">付款计划</param>
        /// <returns></returns>
        public TransitInfo UpPayPlan(string Iouid, string PayPlan)
        {
            // Stores the payment plan text as given. GetPayPlan reads it back.
            return ApplicationDAO.UpPayPlan(Iouid, PayPlan);
        }

        public TransitInfo UpdateManager(string Iouid, string Manager, string ManagerName)
        {
            // Passes the manager id and display name together to the DAO.
            return ApplicationDAO.UpdateManager(Iouid, Manager, ManagerName);
        }

        /// <summary>
        /// 修改项目名称
        /// </summary>
        /// <param name="Title"></param>
        /// <param name="Iouid"></param>
        /// <returns></returns>
        public TransitInfo UpdateApplication(string Title, string Iouid)
        {
            // Title comes first here. The other UpdateApplication overloads take Iouid first.
            trinfo = ApplicationDAO.UpdateApplication(Title, Iouid);
            return trinfo;
        }

        /// <summary>
        /// 合同中上传附件
        /// </summary>
        /// <param name="Iouid">申请单号</param>
        /// <param name="Attachment">附件</param>
        /// <returns></returns>
        public TransitInfo UpdateAtt(string Iouid, string Attachment)
        {
            // Reads the current attachment field so the new attachment can be appended to it.
            dsinfo = ApplicationDAO.SelectApplicationAppIouid(Iouid);
            if (dsinfo.StrException != null)
            {
                trinfo.StrException = dsinfo.StrException;
                return trinfo;
            }

            // If no application row exists, nothing is written and trinfo is returned as it stood.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // Existing attachments are joined to the new one with "|". For example "a.pdf"
                // plus "b.pdf" is saved as "a.pdf|b.pdf". An empty or whitespace field is
                // replaced.
                if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["attachment"].ToString()))
                    Attachment = dsinfo.Ds.Tables[0].Rows[0]["attachment"] + "|" + Attachment;

                trinfo = ApplicationDAO.UpdateAtt(Iouid, Attachment);
                return trinfo;
            }

            return trinfo;
        }

        /// <summary>
        /// 修改项目
        /// </summary>
        /// <param name="Iouid">申请单id</param>
        /// <param name="Count">预估金额</param>
        /// <param name="Attachment">附件</param>
        /// <returns></returns>
        public TransitInfo UpdateApplication(string Iouid, decimal Count, string Attachment)
        {
            //根据部门查询管理部门
            dsinfo = ApplicationDAO.SelectApplicationAppIouid(Iouid);
            // Submission entry point. It reads the applicant's department, finds the 申请 approvers
            // for that department and amount, then either routes the application to them or
            // approves it automatically.
            if (dsinfo.StrException != null)
            {
                trinfo.StrException = dsinfo.StrException;
                return trinfo;
            }

            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // The department stored on the application, not one given by the caller, decides
                // which approvers apply.
                var department = dsinfo.Ds.Tables[0].Rows[0]["department"].ToString();

                //根据部门查询管理部门
                dsinfo = CgPermissionDAO.SelectPermission("申请", department, Count);
                if (dsinfo.StrException != null)
                {
                    trinfo.StrException = dsinfo.StrException;
                    return trinfo;
                }

                string States;
                // With no matching approvers, a system check row with rank "0" is written as 审核通过.
                // The application is saved in that state, then Sqgl runs the management stage.
                if (dsinfo.Ds.Tables[0].Rows.Count == 0)
                {
                    States = "审核通过";
                    trinfo = CheckDAO.InsertCheck("申请", Iouid, "system", "系统", "0",
                        States, "自动审核");
                    if (trinfo.StrException != null) return trinfo;

                    trinfo = ApplicationDAO.UpdateApplication(Iouid, States, Count, Attachment);
                    if (trinfo.StrException != null) return trinfo;

                    // Sqgl returns null or empty on success. Any other text is its error, which is
                    // moved onto trinfo.
                    var Ms = Sqgl(Iouid, Count);
                    if (!string.IsNullOrWhiteSpace(Ms))
                    {
                        trinfo.StrException = Ms;
                        return trinfo;
                    }
                }
                else
                {
                    // With approvers, each one gets a 待审核 check row. The application state is
                    // saved only after every insert succeeds.
                    States = "待审核";
                    // One pending check row per returned approver with their rank; a failed
                    // insert is returned before the state is saved.
                    for (var i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                    {
                        trinfo = CheckDAO.InsertCheck("申请", Iouid, dsinfo.Ds.Tables[0].Rows[i]["staffid"].ToString(),
                            dsinfo.Ds.Tables[0].Rows[i]["staff"].ToString(),
                            dsinfo.Ds.Tables[0].Rows[i]["rank"].ToString(), States, "");
                        if (trinfo.StrException != null) return trinfo;
                    }

                    // The state, amount and attachment are saved once, after all approver rows
                    // exist.
                    trinfo = ApplicationDAO.UpdateApplication(Iouid, States, Count, Attachment);
                }
            }

            // When no application row is found, nothing is written and the shared trinfo is
            // returned as it stood.
            return trinfo;
        }

        /// <summary>
        /// 申请管理
        /// </summary>
        /// <returns></returns>
        public string Sqgl(string Iouid, decimal Count)
        {
            // Starts from 审批通过 and keeps it unless the amount reaches the management quota. It
            // returns an error message, or null or empty on success.
            var States = "审批通过";
            //申请管理部门
            var dtsqgl = CgPermissionDAO.SelectPermission("申请管理");
            // The quota is read from the first 申请管理 row only, even when there are several rows.
            if (dtsqgl.Rows.Count > 0)
            {
                decimal dQuota;
                try
                {
                    // A quota that is not a number returns "数据读取错误" before any check row or state
                    // is written.
                    dQuota = Convert.ToDecimal(dtsqgl.Rows[0]["quota"].ToString());
                }
                catch
                {
                    return "数据读取错误";
                }

                // The quota is inclusive. With a quota of 50000, a Count of 50000 goes to a
                // manager as 待审批, while 49999.99 is approved by the system with the note 限额以下.
                if (Count >= dQuota)
                {
                    States = "待审批";
                    // Random.Next(n) returns 0 to n-1, and n is at least 1 inside this branch, so
                    // one manager row is picked at random for the single pending check.
                    var ix = new Random().Next(dtsqgl.Rows.Count);
                    trinfo = CheckDAO.InsertCheck("申请", Iouid, dtsqgl.Rows[ix]["staffid"].ToString(),
                        dtsqgl.Rows[ix]["staff"].ToString(), dtsqgl.Rows[ix]["rank"].ToString(), States, "");
                    if (trinfo.StrException != null) return trinfo.StrException;
                }
                else
                {
                    trinfo = CheckDAO.InsertCheck("申请", Iouid, "system", "系统", "0", States, "限额以下");
                    if (trinfo.StrException != null) return trinfo.StrException;
                }
            }
            else
            {
                // No 申请管理 rows at all means the system approves automatically, whatever the
                // amount.
                trinfo = CheckDAO.InsertCheck("申请", Iouid, "system", "系统", "0",
                    States, "自动审批");
                if (trinfo.StrException != null) return trinfo.StrException;
            }

            // The final state is written only after the check row insert succeeds. That insert's
            // error returns earlier.
            trinfo = ApplicationDAO.UpdateApplication(Iouid, States, Count);


            return trinfo.StrException;
        }

        /// <summary>
        /// 合同添加修改状态
        /// </summary>
        /// <param name="Iouid"></param>
        /// <param name="State"></param>
        /// <param name="Pay"></param>
        /// <returns></returns>
        public TransitInfo UpdateStatePay(string Iouid, string State, string Pay)
        {
            // Sets state and pay in one DAO call, for when a contract is added.
            return ApplicationDAO.UpdateStatePay(Iouid, State, Pay);
        }

        /// <summary>
        /// 根据申请编号修改状态
        /// </summary>
        /// <param name="Iouid">申请编号</param>
        /// <param name="State">状态</param>
        /// <param name="Count">预估金额</param>
        /// <param name="Attachment">附件</param>
        /// <returns></returns>
        public TransitInfo UpdateApplication(string Iouid, string State, decimal Count, string Attachment)
        {
            // Sets state, amount and attachment directly, with none of the approval routing of the
            // three-argument overload.
            trinfo = ApplicationDAO.UpdateApplication(Iouid, State, Count, Attachment);
            return trinfo;
        }

        /// <summary>
        /// 插入采购物品
        /// </summary>
        /// <param name="Iouid">申请编号</param>
        /// <param name="Project">项目</param>
        /// <param name="Number">数量</param>
        /// <param name="Price">报价</param>
        /// <param name="Unit">单位</param>
        /// <param name="User">调价人</param>
        /// <returns></returns>
        public TransitInfo InsAppList(string Iouid, string Project, decimal Number,
            decimal Price, string Unit, string User)
        {
            // Line total is rounded to 2 decimals with Math.Round's default to-even mode. For
            // example 3 × 1.115 = 3.345 gives 3.34, not 3.35.
            var Sums = Math.Round(Number * Price, 2);

            trinfo = CgApplistDAO.Insert(Iouid, Project, Number, Price, Unit, Sums, User);
            return trinfo;
        }

        /// <summary>
        /// 查询报价
        /// </summary>
        /// <param name="Iouid">申请单号</param>
        /// <returns>项目，数量，报价，单位，预估报价，调价人，实际项目，实际数量，实际报价，实际单位，实际报价</returns>
        public DataTable SelectAppList(string Iouid)
        {
            // Returns the item lines with both the estimated and the actual columns.
            return CgApplistDAO.Select(Iouid);
        }

        /// <summary>
        /// 查询总值
        /// </summary>
        /// <param name="Appid">请求单</param>
        /// <param name="State">计算状态（'0':'1'）</param>
        /// <returns></returns>
        public decimal GetSum(string Appid, string State)
        {
            // State picks which lines the DAO totals, as the documented '0' or '1' value.
            return CgApplistDAO.GetSum(Appid, State);
        }

        /// <summary>
        /// 查询加工计划含税总价
        /// </summary>
        /// <param name="Appid"></param>
        /// <returns></returns>
        public decimal GetPlanSum(string Appid)
        {
            // Delegates the total to the DAO's plan-sum query for the same application id.
            return CgApplistDAO.GetPlanSum(Appid);
        }

        /// <summary>
        /// 删除预估报价
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public TransitInfo DelAppList(string Id)
        {
            // Removes one item line by its own id. DelAppListIouid removes every line of an
            // application.
            trinfo = CgApplistDAO.Del(Id);
            return trinfo;
        }

        /// <summary>
        /// 删除预估报价
        /// </summary>
        /// <param name="Iouid">单据编号</param>
        /// <returns></returns>
        public TransitInfo DelAppListIouid(string Iouid)
        {
            // Deletes every item line of the given application in one DAO call.
            trinfo = CgApplistDAO.DelIouid(Iouid);
            return trinfo;
        }

        /// <summary>
        /// 更新实际物品
        /// </summary>
        /// <param name="Id">列表Id</param>
        /// <param name="FactProject">实际项目</param>
        /// <param name="FactNumber">实际数量</param>
        /// <param name="FactPrice">实际报价</param>
        /// <param name="FactUnit">实际单位</param>
        /// <param name="State">是否计算</param>
        /// <returns></returns>
        public TransitInfo UpdateFact(string Id, string FactProject, decimal FactNumber,
            decimal FactPrice,
            string FactUnit, string State)
        {
            // Actual total uses the same 2-decimal to-even rounding as InsAppList, so estimated
            // and actual sums are rounded the same way.
            var FactSums = Math.Round(FactNumber * FactPrice, 2);
            trinfo = CgApplistDAO.UpFact(Id, FactProject, FactNumber, FactPrice, FactUnit, FactSums, State);
            return trinfo;
        }
    }
}
