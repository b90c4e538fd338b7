/*
 * Business layer for procurement applications: it creates applications under generated ids, runs
 * their two-stage approval, records pay progress, reassigns the purchaser across related tables,
 * keeps item lists, and builds payment-plan reports; CG_Bidagent keeps agent company records. Most
 * methods either pass a call straight to one DAO or chain several DAOs, stopping at the first
 * result whose strException is non-null, which serves as the error channel throughout. Results
 * travel in the shared dsinfo and trinfo fields, so most methods return whatever object their last
 * DAO call produced. Approval runs in order: updateapplication with an amount either picks
 * department reviewers or auto-approves and then calls Sqgl, which applies the management quota;
 * updateAppcheck1 then records a reviewer's decision on an application left in "待审批".
 */
using CG.DAL_SQL;
using GARTATRO.Model;
using System;
using System.Data;
using System.Linq;

namespace CG.BLL
{
    /// <summary>
    /// 采购申请模块
    /// 记录我的申请的相关模块
    /// </summary>
    public class CG_Application
    {
        /// <summary>
        /// The report methods use cg_payDAO for completed-payment sums and pending payments, while
        /// payDAO, a second instance of the same DAO type, is used only by
        /// nSelectApplicationPayManager to list payments already planned.
        /// </summary>
        private cg_payDAO cg_payDAO = new cg_payDAO();
        private mg mg = new mg();
        /// <summary>
        /// dsinfo and trinfo are instance fields that nearly every method overwrites, so a returned
        /// result stays meaningful only until the next call on the same CG_Application object; a
        /// non-null strException on either one marks a failure that callers must check before
        /// reading ds or other fields.
        /// </summary>
        private datasetinfo dsinfo = new datasetinfo();
        private transitinfo trinfo = new transitinfo();
        /// <summary>
        /// applicationDAO reads and writes the main application rows; the other DAOs held here
        /// cover checks, items, payment plans, contracts, bids, maintenance and payments, and the
        /// methods below mostly look them up by the application id string (appiouid).
        /// </summary>
        private cg_applicationDAO applicationDAO = new cg_applicationDAO();
        private cgPermissionDAO cgPermissionDAO = new cgPermissionDAO();
        private cg_checkDAO checkDAO = new cg_checkDAO();
        private cg_applistDAO cg_applistDAO = new cg_applistDAO();
        private cg_maintenanceDAO cg_maintenanceDAO = new cg_maintenanceDAO();
        // 旧版按日期取付款计划（selectPayPlan）与 cumulativescale 列新版都没有：取全部计划；用到它们的三个付款查询无人调用。
        private CgPayPlanDAO CgPayPlanDAO = new CgPayPlanDAO();
        private cg_pmcheckDAO cg_pmcheckDAO = new cg_pmcheckDAO();
        private cg_contractDAO cg_contractDAO = new cg_contractDAO();
        private cg_bidlistDAO cg_bidlistDAO = new cg_bidlistDAO();
        private cg_payDAO payDAO = new cg_payDAO();

        /// <summary>
        /// 获取采购人的采购申请
        /// </summary>
        /// <param name="manager">采购人</param>
        /// <returns></returns>
        public datasetinfo SelectApplicationManager(string manager)
        {
            dsinfo = this.applicationDAO.SelectApplicationManager(manager);
            return dsinfo;
        }

        /// <summary>
        /// 采购统计，审核计划，采购模块
        /// 需要修改该成付款的计划日期和已付款最大累加金额
        /// 此处也修改为需要由计划金额管理次数，是否超过还有次数可以付款
        /// </summary>
        /// <param name="department">申请人的部门</param>
        /// <param name="dt">计划年月日</param>
        /// <returns></returns>
        public datasetinfo selectapplicationPay(string department, DateTime dt)
        {
            // Columns created with only a name hold strings, so every numeric value placed in this
            // report is converted to text first and callers must parse it back.
            DataTable table = new DataTable();
            table.Columns.Add("department");
            table.Columns.Add("appiouid");
            table.Columns.Add("title");
            table.Columns.Add("contractprice");
            table.Columns.Add("checkdate");
            table.Columns.Add("finalprice");
            table.Columns.Add("payedprice");
            table.Columns.Add("pay");
            table.Columns.Add("planprice");
            table.Columns.Add("planDate");
            table.Columns.Add("planCumulativescale");
            table.Columns.Add("appprice");
            table.Columns.Add("planNote");

            // The literal "所有" selects the overload with no department filter; any other value is
            // passed on as a department name.
            if (department == "所有")
            {
                dsinfo = this.applicationDAO.selectapplicationPay();
            }
            else
            {
                dsinfo = this.applicationDAO.selectapplicationPay(department);
            }
            // A failed application query is returned as is, without the report table, so callers
            // see the DAO's own tables and error text.
            if (dsinfo.strException != null) return dsinfo;
            // With no application rows the loop is skipped, but the tables are still replaced at
            // the end, so callers get an empty report table rather than the raw query.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                DataTable dt1 = dsinfo.ds.Tables[0];
                for (int i = 0; i < dt1.Rows.Count; i++)
                {
                    // The plan is fetched here only to read its first row's cumulativescale and
                    // payorder; dsinfo is reused for contract and payment lookups before the full
                    // plan is read a second time further down.
                    dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(this.CgPayPlanDAO.Select(dt1.Rows[i]["appiouid"].ToString()));
                    if (dsinfo.strException != null) return dsinfo;
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        // The application's pay column is a paid percentage
                        // (UpdateApplicationIouid treats "100" as fully paid) and is compared with
                        // the first plan row's cumulative percentage; for example pay 30 against
                        // cumulativescale 50 keeps the application, while pay 50 or more leaves it
                        // out of the report.
                        if (Convert.ToDouble(dt1.Rows[i]["pay"].ToString(), mg.cu()) < Convert.ToDouble(dsinfo.ds.Tables[0].Rows[0]["cumulativescale"].ToString(), mg.cu()))
                        {
                            // order is the first plan row's payorder and later caps how many plan
                            // rows, counted by position, go into planPay; Convert.ToInt16 throws
                            // on text that is not a whole number within the Int16 range.
                            int order = Convert.ToInt16(dsinfo.ds.Tables[0].Rows[0]["payorder"].ToString(), mg.cu());
                            DataRow dr = table.NewRow();
                            dr["appiouid"] = dt1.Rows[i]["appiouid"].ToString();
                            dr["department"] = dt1.Rows[i]["department"].ToString();
                            dr["title"] = dt1.Rows[i]["title"].ToString();
                            dr["pay"] = dt1.Rows[i]["pay"].ToString();
                            dr["planDate"] = dsinfo.ds.Tables[0].Rows[0]["paydate"].ToString();
                            dr["planCumulativescale"] = dsinfo.ds.Tables[0].Rows[0]["cumulativescale"].ToString();
                            // dsinfo is overwritten by this lookup, which is why the plan date and
                            // scale were copied into dr before it; a missing contract simply
                            // leaves contractprice empty.
                            dsinfo = this.cg_contractDAO.selectContract(dt1.Rows[i]["appiouid"].ToString());
                            if (dsinfo.strException != null) return dsinfo;
                            if (dsinfo.ds.Tables[0].Rows.Count > 0)
                            {
                                dr["contractprice"] = dsinfo.ds.Tables[0].Rows[0]["price"].ToString();
                            }
                            dsinfo = this.cg_pmcheckDAO.selectPmcheckapp_conid(dt1.Rows[i]["appiouid"].ToString());
                            if (dsinfo.ds.Tables[0].Rows.Count > 0)
                            {
                                dr["finalprice"] = dsinfo.ds.Tables[0].Rows[0]["finalprice"].ToString();
                            }

                            // selectPaySum with "完成" gives the money total of completed payments
                            // for this application, unlike the percentage held in the pay column;
                            // a negative return leaves payedprice empty.
                            double pay = this.cg_payDAO.selectPaySum(dt1.Rows[i]["appiouid"].ToString(), "完成");
                            if (pay >= 0)
                            {
                                dr["payedprice"] = pay.ToString();
                            }
                            // planPay accumulates the prices of plan rows up to order, while
                            // notemsg lists every plan row regardless of order, so the note can
                            // describe installments not yet due.
                            double planPay = 0;
                            System.Text.StringBuilder notemsg = new System.Text.StringBuilder();
                            dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(this.CgPayPlanDAO.Select(dt1.Rows[i]["appiouid"].ToString()));
                            if (dsinfo.strException != null) return dsinfo;
                            for (int j = 0; j < dsinfo.ds.Tables[0].Rows.Count; j++)
                            {
                                // Worked example: order 2 with plan rows priced 300, 500 and 200
                                // gives planPay 800; if 300 has been paid, planprice becomes 500,
                                // the amount still due under the first two installments.
                                if (j < order)
                                {
                                    planPay += Convert.ToDouble(dsinfo.ds.Tables[0].Rows[j]["price"].ToString(), mg.cu());
                                }
                                // Each installment adds text such as "第1次<paydate>应支付300元，付至30%；",
                                // built from payorder, paydate, price and cumulativescale of that
                                // plan row.
                                notemsg.Append("第" + dsinfo.ds.Tables[0].Rows[j]["payorder"].ToString() + "次" + dsinfo.ds.Tables[0].Rows[j]["paydate"].ToString() + "应支付" + dsinfo.ds.Tables[0].Rows[j]["price"].ToString() + "元，付至" + dsinfo.ds.Tables[0].Rows[j]["cumulativescale"].ToString() + "%；");
                            }
                            dr["planprice"] = (planPay - pay).ToString(mg.cu());
                            // TrimEnd strips the separator left after the last installment so the
                            // note ends cleanly.
                            dr["planNote"] = notemsg.ToString().TrimEnd('；');
                            // appprice shows planmoney from the first pending payment row returned
                            // for this application, or "0" when there is none.
                            dsinfo = this.cg_payDAO.selectPaying(dt1.Rows[i]["appiouid"].ToString());
                            if (dsinfo.strException != null) return dsinfo;
                            if (dsinfo.ds.Tables[0].Rows.Count > 0)
                            {
                                dr["appprice"] = dsinfo.ds.Tables[0].Rows[0]["planmoney"].ToString();
                            }
                            else 
                            {
                                dr["appprice"] ="0";
                            }
                            table.Rows.Add(dr);
                        }
                    }
                }
            }
            // dsinfo now holds the last lookup's result, or the application query when no row
            // qualified; its tables are cleared and replaced so callers always read the report
            // from Tables[0].
            dsinfo.ds.Tables.Clear();
            dsinfo.ds.Tables.Add(table);
            return dsinfo;
        }

        /// <summary>
        /// 审核计划、采购模块
        /// 需要修改该成付款的计划日期和已付款最大累加金额
        /// 此处也修改为需要由计划金额管理次数，是否超过还有次数可以付款
        /// </summary>
        /// <param name="manager">查询人</param>
        /// <param name="dt">计划年月日</param>
        /// <param name="funds">付款方式</param>
        /// <returns></returns>
        public datasetinfo SelectApplicationPayManager(DateTime dt, string manager, string funds, string[] arr)
        {
            // Builds the same kind of report for one purchaser, adding funds and checkdate but
            // leaving out appprice and planNote, and skipping any application whose id appears in
            // arr.
            DataTable table = new DataTable();
            table.Columns.Add("department");
            table.Columns.Add("appiouid");
            table.Columns.Add("title");
            table.Columns.Add("contractprice");
            table.Columns.Add("checkdate");
            table.Columns.Add("funds");
            table.Columns.Add("finalprice");
            table.Columns.Add("payedprice");
            table.Columns.Add("pay");
            table.Columns.Add("planprice");
            table.Columns.Add("planDate");
            table.Columns.Add("planCumulativescale");
            // The literal "所有支付类别" selects the query without a payment-type filter; any other text
            // filters by that payment type.
            if (funds == "所有支付类别")
            {
                dsinfo = this.applicationDAO.selectapplicationPayManager(manager);
            }
            else
            {
                dsinfo = this.applicationDAO.selectapplicationPayManager(manager, funds);
            }

            if (dsinfo.strException != null) return dsinfo;
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                DataTable dt1 = dsinfo.ds.Tables[0];
                for (int i = 0; i < dt1.Rows.Count; i++)
                {
                    // Only ids absent from arr are reported; when arr is null no row is added at
                    // all, so the result is an empty table.
                    if (arr != null)
                    {
                        if (!(arr.Contains(dt1.Rows[i]["appiouid"].ToString())))
                        {
                            dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(this.CgPayPlanDAO.Select(dt1.Rows[i]["appiouid"].ToString()));
                            if (dsinfo.strException != null) return dsinfo;
                            if (dsinfo.ds.Tables[0].Rows.Count > 0)
                            {
                                // Same percentage test as in selectapplicationPay: the application
                                // is listed only while its paid percentage is below the first plan
                                // row's cumulative percentage.
                                if (Convert.ToDouble(dt1.Rows[i]["pay"].ToString(), mg.cu()) < Convert.ToDouble(dsinfo.ds.Tables[0].Rows[0]["cumulativescale"].ToString(), mg.cu()))
                                {
                                    int order = Convert.ToInt16(dsinfo.ds.Tables[0].Rows[0]["payorder"].ToString(), mg.cu());
                                    DataRow dr = table.NewRow();
                                    dr["appiouid"] = dt1.Rows[i]["appiouid"].ToString();
                                    dr["department"] = dt1.Rows[i]["department"].ToString();
                                    dr["title"] = dt1.Rows[i]["title"].ToString();
                                    dr["pay"] = dt1.Rows[i]["pay"].ToString();
                                    dr["funds"] = dt1.Rows[i]["funds"].ToString();
                                    dr["planDate"] = dsinfo.ds.Tables[0].Rows[0]["paydate"].ToString();
                                    dr["planCumulativescale"] = dsinfo.ds.Tables[0].Rows[0]["cumulativescale"].ToString();
                                    dsinfo = this.cg_contractDAO.selectContract(dt1.Rows[i]["appiouid"].ToString());
                                    if (dsinfo.strException != null) return dsinfo;
                                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                                    {
                                        dr["contractprice"] = dsinfo.ds.Tables[0].Rows[0]["price"].ToString();
                                    }
                                    // pmcheck supplies both the final price and the check date
                                    // from its first row; with no row both columns stay empty.
                                    dsinfo = this.cg_pmcheckDAO.selectPmcheckapp_conid(dt1.Rows[i]["appiouid"].ToString());
                                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                                    {
                                        dr["finalprice"] = dsinfo.ds.Tables[0].Rows[0]["finalprice"].ToString();
                                        dr["checkdate"] = dsinfo.ds.Tables[0].Rows[0]["checkdate"].ToString();
                                    }

                                    double pay = this.cg_payDAO.selectPaySum(dt1.Rows[i]["appiouid"].ToString(), "完成");
                                    if (pay >= 0)
                                    {
                                        dr["payedprice"] = pay.ToString(mg.cu());
                                    }
                                    double planPay = 0;
                                    dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(this.CgPayPlanDAO.Select(dt1.Rows[i]["appiouid"].ToString()));
                                    if (dsinfo.strException != null) return dsinfo;
                                    for (int j = 0; j < dsinfo.ds.Tables[0].Rows.Count; j++)
                                    {
                                        if (j < order)
                                        {
                                            planPay += Convert.ToDouble(dsinfo.ds.Tables[0].Rows[j]["price"].ToString(), mg.cu());
                                        }
                                    }
                                    // planprice is the sum of the first order plan prices minus
                                    // the completed-payment total, computed exactly as in
                                    // selectapplicationPay.
                                    dr["planprice"] = (planPay - pay).ToString(mg.cu());
                                    table.Rows.Add(dr);
                                }
                            }
                        }
                    }
                }
            }
            dsinfo.ds.Tables.Clear();
            dsinfo.ds.Tables.Add(table);
            return dsinfo;
        }

        /// <summary>
        /// 采购总表供查询总人数用，主要是工程
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="manager"></param>
        /// <param name="funds"></param>
        /// <returns></returns>
        public int nSelectApplicationPayManager(DateTime dt, string manager, string funds)
        {
            // Counts the applications SelectApplicationPayManager would list for the same
            // purchaser and payment type, building the exclusion list itself; a failed application
            // query yields 0.
            int n = 0;
            if (funds == "所有支付类别")
            {
                dsinfo = this.applicationDAO.selectapplicationPayManager(manager);
            }
            else
            {
                dsinfo = this.applicationDAO.selectapplicationPayManager(manager, funds);
            }
            if (dsinfo.strException != null) { return n; }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                DataTable dt1 = dsinfo.ds.Tables[0];
                string[] arr = null;
                // Payments in state "计划" for this purchaser and date are read so that their conid
                // values can act as the list of applications already planned.
                dsinfo = this.payDAO.selectPay(manager, "计划", dt);
                //查询所有已经计划的
                if (dsinfo.strException == null)
                {
                    // conid is read with Field<string>, so the list holds application ids in the
                    // same form as appiouid; if the payment query failed, arr stays null and the
                    // loop below counts nothing.
                    arr = dsinfo.ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("conid")).ToArray();

                }

                for (int i = 0; i < dt1.Rows.Count; i++)
                {
                    if (arr != null)
                    {
                        if (!(arr.Contains(dt1.Rows[i]["appiouid"].ToString())))
                        {
                            // A failed plan lookup for one application is not returned; that
                            // application is simply not counted and the loop moves on.
                            dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(this.CgPayPlanDAO.Select(dt1.Rows[i]["appiouid"].ToString()));
                            if (dsinfo.strException == null)
                            {
                                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                                {
                                    if (Convert.ToDouble(dt1.Rows[i]["pay"].ToString(), mg.cu()) < Convert.ToDouble(dsinfo.ds.Tables[0].Rows[0]["cumulativescale"].ToString(), mg.cu()))
                                    {
                                        // An application is counted only when it is not already
                                        // planned, has at least one plan row, and its paid
                                        // percentage is below the first row's cumulative
                                        // percentage.
                                        n++;
                                    }
                                }
                            }
                        }

                    }
                }

            }
            return n;
        }

        /// <summary>
        /// 根据唯一项目编号获取状态
        /// </summary>
        /// <param name="Iouid">唯一项目编号</param>
        /// <returns>返回状态</returns>
        public string getState(string Iouid)
        {
            return this.applicationDAO.getState(Iouid);
        }

        public datasetinfo selectapplication_appiouid(string strAppiouid)
        {
            dsinfo = this.applicationDAO.selectapplication_appiouid(strAppiouid);
            return dsinfo;
        }

        /// <summary>
        /// Only applications in state "验收合格" for this purchaser are returned; a blank maintenance
        /// value drops the extra maintenance filter.
        /// </summary>
        public datasetinfo selectapplication_maintenance(string manager, string maintenance)
        {
            if (String.IsNullOrWhiteSpace(maintenance))
            {
                dsinfo = this.applicationDAO.selectManagerStae(manager, "验收合格");
            }
            else
            {
                dsinfo = this.applicationDAO.selectMaintenance(manager, "验收合格", maintenance);
            }

            return dsinfo;
        }

        /// <summary>
        /// 新增采购申请
        /// </summary>
        /// <param name="strStaffid">申请人ID</param>
        /// <param name="strStaff">申请人姓名</param>
        /// <param name="strDepartment">申请人部门</param>
        /// <param name="strTitle">采购标题</param>
        /// <param name="AppDate">申请年月日</param>
        /// <returns></returns>
        public transitinfo insapplication(string strStaffid, string strStaff, string strDepartment, string strTitle, DateTime AppDate)
        {
            // The id is generated before the insert; an empty id means the day's four-digit
            // sequence is used up, and that case is reported as a message without touching the
            // database.
            string appiouid = getCgid();
            if (String.IsNullOrWhiteSpace(appiouid))
            {
                trinfo.strException = "业务超量，请第二天再试";
                return trinfo;
            }
            trinfo = this.applicationDAO.insapplication(strStaffid, strStaff, strDepartment, strTitle, appiouid, AppDate);
            trinfo.strTable = appiouid;//为了存储mq编号
            return trinfo;
        }

        /// <summary>
        /// 获取年度统计
        /// </summary>
        /// <param name="staffid">申请人</param>
        /// <param name="Years">统计年</param>
        /// <returns></returns>
        public datasetinfo selectapplication_year(string staffid, string Years)
        {
            // Years is parsed as text joined with "-01-01", so begindate is January 1 of that year
            // and enddate January 1 of the next year; text that is not a year makes
            // Convert.ToDateTime throw.
            DateTime begindate = Convert.ToDateTime(Years + "-01-01", mg.cu());
            DateTime enddate = begindate.AddYears(1);
            dsinfo = this.applicationDAO.selectapplication_year(staffid, begindate, enddate);
            return dsinfo;
        }

        /// <summary>
        /// 获取近一年度统计
        /// </summary>
        /// <param name="staffid">申请人</param>
        /// <returns></returns>
        public datasetinfo selectapplicationMonth(string staffid)
        {
            // Despite using the yearly DAO query, this range runs from one month before the
            // current moment up to now.
            DateTime enddate = System.DateTime.Now;
            DateTime begindate = enddate.AddMonths(-1);
            dsinfo = this.applicationDAO.selectapplication_year(staffid, begindate, enddate);
            return dsinfo;
        }


        /// <summary>
        /// 获取到的工单
        /// </summary>
        /// <returns></returns>
        public string getCgid()
        {
            // GetIouid supplies the id to continue numbering from; the loop turns it into the next
            // candidate and keeps trying until an unused id is found.
            string iouid = this.applicationDAO.GetIouid();//项目唯一号
            do
            {
                // A well-formed id is "cg-" plus yyyy-MM-dd plus "-" plus four digits, 3 + 10 + 1
                // + 4 = 18 characters; any other length restarts the sequence at 0001 for today.
                if (iouid.Length == 18)
                {
                    string Nowtoday = DateTime.Now.ToString("yyyy-MM-dd");
                    // Characters 3 to 12 hold the date part; only an id from today continues the
                    // sequence, an older one restarts at 0001.
                    if (iouid.Substring(3, 10) == Nowtoday)
                    {
                        // "9999" is the last number a day can use, so an empty string is returned
                        // and insapplication turns it into its error message.
                        if (iouid.Substring(14, 4) == "9999")
                        {
                            return "";
                        }
                        else
                        {
                            // Adding 10001 and dropping the first digit keeps leading zeros:
                            // "0042" parses to 42, 42 + 10001 = 10043, and Substring(1, 4) gives
                            // "0043".
                            iouid = "cg-" + DateTime.Now.ToString("yyyy-MM-dd", mg.cu()) + "-" + (Convert.ToInt16(iouid.Substring(14, 4), mg.cu()) + 10001).ToString(mg.cu()).Substring(1, 4);
                        }
                    }
                    else
                    {
                        iouid = "cg-" + DateTime.Now.ToString("yyyy-MM-dd", mg.cu()) + "-0001";
                    }
                }
                else
                {
                    iouid = "cg-" + DateTime.Now.ToString("yyyy-MM-dd", mg.cu()) + "-0001";
                }
            }
            while (!String.IsNullOrWhiteSpace(this.applicationDAO.SelectAppiouid(iouid)));//判断是否存在
            return iouid;
        }

        /// <summary>
        ///  角色获取自己的采购信息
        /// </summary>
        /// <param name="staffid">员工ID</param>
        /// <param name="strBidstate">招投标专员</param>
        /// <param name="strContractstate">合同审核状态</param>
        /// <param name="state">采购单状态(逗号风格离)</param>
        /// <returns>
        /// 返回采购申请
        /// </returns>
        public datasetinfo selectapplication_role(string staffid, string strBidstate, string strContractstate, string state)
        {
            dsinfo = this.applicationDAO.selectapplication_role(staffid, strBidstate, strContractstate, state);
            return dsinfo;
        }

        public datasetinfo selectapplication_role(string staffid, string state)
        {
            dsinfo = this.applicationDAO.selectapplication_role(staffid, state);
            return dsinfo;
        }

        public int SelectApplicationRoleCount(string staffid, string state)
        {
            return this.applicationDAO.SelectApplicationRoleCount(staffid, state);
        }

        public int SelectApplicationRoleCount(string staffid, string strBidstate, string strContractstate, string state)
        {
            return this.applicationDAO.SelectApplicationRoleCount(staffid, strBidstate, strContractstate, state);
        }

        /// <summary>
        /// 添加合同查询采购信息
        /// </summary>
        /// <param name="staffid">员工ID</param>
        /// <returns>返回采购申请</returns>
        public datasetinfo selectapplication__contractadd(string staffid)
        {
            dsinfo = this.applicationDAO.selectapplication__contractadd(staffid);
            return dsinfo;
        }


        /// <summary>
        /// 获取个人采购
        /// </summary>
        /// <param name="staffid">员工ID</param>
        /// <param name="State">采购审核状态</param>
        /// <returns>返回采购申请</returns>
        public datasetinfo selectapplication(string staffid, string State)
        {
            dsinfo = this.applicationDAO.selectapplication(staffid, State);
            return dsinfo;
        }

        /// <summary>
        /// 获取所有部门采购
        /// </summary>
        /// <param name="staffid">员工ID</param>
        /// <param name="State">采购审核状态</param>
        /// <returns>返回采购申请</returns>
        public datasetinfo SelectApplicationDepart(string Department, string State)
        {
            // "所有" queries by state alone across every department; any other value adds the
            // department filter.
            if (Department == "所有")
            {
                dsinfo = this.applicationDAO.SelectState(State);
            }
            else
            {
                dsinfo = this.applicationDAO.SelectApplicationDepart(Department, State);
            }
            return dsinfo;
        }

        public datasetinfo selectapplication(string strState, string contractstate, string bidstate)
        {
            dsinfo = this.applicationDAO.selectapplication(strState, contractstate, bidstate);
            return dsinfo;
        }

        /// <summary>
        /// 获取个人采购
        /// </summary>
        /// <param name="staffid">员工ID</param>
        /// <param name="State">采购审核状态</param>
        /// <returns>返回采购申请</returns>
        public datasetinfo selectapplication_apping(string staffid, string checkdecided, string type)
        {
            dsinfo = this.applicationDAO.selectapplication_apping(staffid, checkdecided, type);
            return dsinfo;
        }

        /// <summary>
        /// 获取采购审批单（汇总用）
        /// </summary>
        /// <param name="checkdecided">审核决定</param>
        /// <returns>返回采购申请</returns>
        public datasetinfo selectapplication_apping(string checkdecided)
        {
            dsinfo = this.applicationDAO.selectapplication_apping(checkdecided);
            return dsinfo;
        }

        /// <summary>
        /// 采购统计
        /// </summary>
        /// <param name="State">审核状态</param>
        /// <param name="Years">统计年</param>
        /// <param name="Months">统计月 ，使用0表示，没有选择月</param>
        /// <param name="checker">采购人</param>
        /// <returns>返回采购申请</returns>
        public datasetinfo selectapplication(string str, string Years, string Months, string checker)
        {

            // Months "0" keeps the whole year; any other value narrows the range to that month,
            // for example Months "3" runs from the first of the third month to the first of the
            // fourth.
            DateTime begindate = Convert.ToDateTime(Years + "-01-01", mg.cu());
            DateTime enddate = begindate.AddYears(1);
            if (!(String.Equals(Months, "0", StringComparison.Ordinal)))
            {
                begindate = Convert.ToDateTime(Years + "-" + Months + "-01", mg.cu());
                enddate = begindate.AddMonths(1);
            }
            //判断选择部门
            if (checker == "所有")
            {
                dsinfo = this.applicationDAO.selectapplication(str, begindate, enddate);
            }
            else
            {
                dsinfo = this.applicationDAO.selectapplication(str, begindate, enddate, checker);
            }
            return dsinfo;
        }

        /// <summary>
        /// 获取年度统计
        /// </summary>
        /// <param name="checker">采购人</param>
        /// <returns></returns>
        public datasetinfo selectapplication(string checker)
        {
            // The range covers one month back from the current moment, passed with checker to the
            // date-range overload.
            DateTime enddate = System.DateTime.Now;
            DateTime begindate = enddate.AddMonths(-1);

            dsinfo = this.applicationDAO.selectapplication(begindate, enddate, checker);
            return dsinfo;
        }


        /// <summary>
        /// 采购综合查询
        /// </summary>
        /// <param name="strStaffid">申请人</param>
        /// <param name="Title">标题</param>
        /// <param name="contract">采购类型</param>
        /// <param name="maintenance">是否是维修</param>
        /// <param name="pay">是否付款</param>
        /// <param name="bid">是否招聘</param>
        /// <param name="Years">年度</param>
        /// <param name="Months">月份</param>
        /// <param name="manager">采购人</param>
        /// <returns></returns>
        public datasetinfo selectapplicationM(string strStaffid, string Title, string contract, string bid, string maintenance, string pay, string Years, string Months, string manager, string department)
        {
            // Same year and month rule as the statistics query: Months "0" means the whole year,
            // any other value a single month, and the resulting range is passed with every filter
            // to selectapplicationM.
            DateTime begindate = Convert.ToDateTime(Years + "-01-01", mg.cu());
            DateTime enddate = begindate.AddYears(1);
            if (!(String.Equals(Months, "0", StringComparison.Ordinal)))
            {
                begindate = Convert.ToDateTime(Years + "-" + Months + "-01", mg.cu());
                enddate = begindate.AddMonths(1);
            }
            dsinfo = this.applicationDAO.selectapplicationM(strStaffid, Title, contract, bid, maintenance, pay, begindate, enddate, manager, department);
            return dsinfo;
        }

        /// <summary>
        /// 删除采购申请
        /// </summary>
        /// <param name="strAppiouid">唯一编码</param>
        /// <returns></returns>
        public transitinfo delapplication(string strAppiouid)
        {
            // The application row is deleted first and its check records only after that succeeds;
            // if deleting the checks fails, the application deletion has already happened.
            trinfo = this.applicationDAO.delapplication(strAppiouid);
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            trinfo = this.checkDAO.delCheck(strAppiouid);
            return trinfo;
        }

        /// <summary>
        /// 采购申请审核流程
        /// </summary>
        /// <param name="strId">工单id</param>
        /// <param name="strChecker">审核人</param>
        /// <param name="strCheckdecided">审核是否通过</param>
        /// <param name="strChecknote">留言</param>
        /// <returns></returns>
        public transitinfo updateAppcheck1(string strIouid, string strChecker, string strCheckdecided, string strChecknote)
        {
            // The decision is accepted only while the application exists and is still in "待审批"; a
            // missing row and any other state both give the same message, so a second reviewer
            // cannot act on an already decided application.
            dsinfo = this.applicationDAO.selectapplication_appiouid(strIouid);

            if (dsinfo.strException != null)
            {
                trinfo.strException = dsinfo.strException;
                return trinfo;
            }
            //存在更新
            if (dsinfo.ds.Tables[0].Rows.Count == 0)
            {
                trinfo.strException = "项目有变更，暂时不需要审批";
                return trinfo;
            }
            if (!(string.Equals(dsinfo.ds.Tables[0].Rows[0]["state"].ToString(), "待审批", StringComparison.Ordinal)))
            {
                trinfo.strException = "项目有变更，暂时不需要审批";
                return trinfo;
            }
            // Order matters here: the reviewer's pending "申请" check record is completed first,
            // then the application takes the decision text as its state, and only then are the
            // other reviewers' unfinished records removed.
            trinfo = this.checkDAO.updateCheck(strIouid, strChecker, strCheckdecided, strChecknote, "待审批", "申请");
            if (trinfo.strException != null) return trinfo;
            //更新采购申请表
            trinfo = this.applicationDAO.updateapplication_iouid(strIouid, strCheckdecided);
            if (trinfo.strException != null) return trinfo;
            //如果出现多个人审批，删除其他人的记录
            trinfo = this.checkDAO.delCheck_notcheck(strIouid, "申请");
            return trinfo;
        }

        public transitinfo UpdateApplicationIouid(string strIouid, string strState, string contract, string bid, string maintenance, string manager, string funds)
        {
            // pay stays 0 for normal purchases; the self-purchase case below stores -1 instead.
            double pay = 0;
            // When the applicant buys directly, state, contract, maintenance, pay and funds are
            // all forced to fixed values, overriding whatever the caller passed.
            if (String.Equals(bid, "申请人自行采购", StringComparison.Ordinal))
            {
                strState = "完成";//签收状态
                contract = "否";//合同
                maintenance = "否";
                pay = -1;
                funds = "常规支付";
            }
            trinfo = this.applicationDAO.updateapplication_iouid(strIouid, strState, contract, bid, maintenance, pay, manager, funds);
            return trinfo;
        }

        public transitinfo UpdateApplicationIouid(string strIouid, string strState)
        {
            trinfo = this.applicationDAO.updateapplication_iouid(strIouid, strState);
            return trinfo;
        }

        public transitinfo UpdateApplicationIouid(string strIouid, double pay)
        {
            // The new paid percentage is written first, then the row is read back to decide
            // whether the application can be closed.
            trinfo = this.applicationDAO.updateapplication_iouid(strIouid, pay);
            if (trinfo.strException != null) return trinfo;

            //获取支付状态和维修状态
            dsinfo = this.applicationDAO.selectapplication_appiouid(strIouid);
            if (dsinfo.strException != null)
            {
                trinfo.strException = dsinfo.strException;
                return trinfo;
            }
            // Exactly one row is expected; any other count sets an error message, while the pay
            // update already written stays in place.
            if (dsinfo.ds.Tables[0].Rows.Count == 1)
            {
                //支付完成，不用维修时改为完成状态。
                if (string.Equals(dsinfo.ds.Tables[0].Rows[0]["pay"].ToString(), "100",StringComparison.Ordinal) && !string.Equals(dsinfo.ds.Tables[0].Rows[0]["maintenance"].ToString(), "是", StringComparison.Ordinal))
                {
                    trinfo = this.applicationDAO.updateapplication_iouid(strIouid, "完成");
                }
            }
            else
            {
                trinfo.strException = "数据更新异常。";
            }
            return trinfo;
        }

        /// <summary>
        /// Reassigns the purchaser in the application, bid, contract and maintenance tables in that
        /// order; the first failure returns immediately and the tables already updated keep the new
        /// purchaser.
        /// </summary>
        public transitinfo UpdateManager(string strIouid, string manager, string managername)
        {
            //更新主体申请表
            trinfo = this.applicationDAO.UpdateManager(strIouid, manager);
            if (trinfo.strException != null) return trinfo;
            //更新招投标
            trinfo = this.cg_bidlistDAO.UpdateManager(strIouid, manager, managername);
            if (trinfo.strException != null) return trinfo;
            //更新合同管理
            trinfo = this.cg_contractDAO.UpdateManager(strIouid, manager, managername);
            if (trinfo.strException != null) return trinfo;
            //更新维修管理
            trinfo = this.cg_maintenanceDAO.UpdateManager(strIouid, manager, managername);
            return trinfo;
        }

        public transitinfo updateapplication(string strTitle, string strIouid)
        {
            trinfo = this.applicationDAO.updateapplication(strTitle, strIouid);
            return trinfo;
        }

        /// <summary>
        /// A new attachment is appended to any existing list with "|", for example existing "a.pdf"
        /// plus "b.pdf" is stored as "a.pdf|b.pdf"; when the application is not found nothing is
        /// written.
        /// </summary>
        public transitinfo UpdateAtt(string strIouid, string attachment)
        {
            dsinfo = this.applicationDAO.selectapplication_appiouid(strIouid);
            if (dsinfo.strException != null)
            {
                trinfo.strException = dsinfo.strException;
                return trinfo;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                //存储使用“|”分割一个项目可能多个帐号
                if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString()))
                {
                    attachment = dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString() + "|" + attachment;
                }
                trinfo = this.applicationDAO.UpdateAtt(strIouid, attachment);
                return trinfo;
            }
            return trinfo;
        }

        /// <summary>
        /// 采购申请审核流程
        /// </summary>
        /// <param name="strIouid">唯一申请编号</param>
        /// <param name="dCount">申请总金额</param>
        /// <param name="attachment"></param>
        /// <returns></returns>
        public transitinfo updateapplication(string strIouid, double dCount, string attachment)
        {
            // First approval stage: the application's department and the total amount decide
            // whether department reviewers are needed or the request passes automatically to Sqgl.
            dsinfo = this.applicationDAO.selectapplication_appiouid(strIouid);

            if (dsinfo.strException != null)
            {
                trinfo.strException = dsinfo.strException;
                return trinfo;
            }
            //存在更新
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                //获取申请部门

                string department = dsinfo.ds.Tables[0].Rows[0]["department"].ToString();
                // The permission rows returned for "申请", this department and amount are the
                // reviewers to involve; an empty result means no department review is required.
                dsinfo = this.cgPermissionDAO.selectPermission("申请", department, dCount);
                if (dsinfo.strException != null)
                {
                    trinfo.strException = dsinfo.strException;
                    return trinfo;
                }
                string state;
                if (dsinfo.ds.Tables[0].Rows.Count == 0)
                {
                    //通过
                    state = "审核通过";
                    // An automatic pass is recorded as a completed check by the "system" account
                    // before the state and amount are saved.
                    trinfo = this.checkDAO.insChecked("申请", strIouid, "system", "系统", "0", state, "自动审核");
                    if (trinfo.strException != null)
                    {
                        return trinfo;
                    }
                    trinfo = this.applicationDAO.updateapplication(strIouid, state, dCount, attachment);
                    if (trinfo.strException != null)
                    {
                        return trinfo;
                    }

                    //插入采购申请发送到采购管理
                    string str = Sqgl(strIouid, dCount);
                    // Sqgl returns error text, blank on success; a non-blank value is copied into
                    // trinfo so the caller sees it as a failure.
                    if (!String.IsNullOrWhiteSpace(str))
                    {
                        trinfo.strException = str;
                        return trinfo;
                    }
                }
                else
                {
                    // Each listed reviewer gets a pending "待审核" check record carrying their
                    // staffid, name and rank.
                    state = "待审核";
                    for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                    {
                        // A failed insert returns its error before the state update below.
                        trinfo = this.checkDAO.insCheck("申请", strIouid, dsinfo.ds.Tables[0].Rows[i]["staffid"].ToString(), dsinfo.ds.Tables[0].Rows[i]["staff"].ToString(), dsinfo.ds.Tables[0].Rows[i]["rank"].ToString(), state, "");
                        if (trinfo.strException != null)
                        {
                            return trinfo;
                        }
                    }
                    // The application's state, amount and attachment are saved only after every
                    // reviewer record was inserted.
                    trinfo = this.applicationDAO.updateapplication(strIouid, state, dCount, attachment);
                }
            }
            return trinfo;
        }

        public string Sqgl(string strIouid, double dCount)
        {

            //审核通过
            string state = "审批通过";
            // Second approval stage: the "申请管理" permission rows supply both the quota and the pool
            // of approvers.
            dsinfo = this.cgPermissionDAO.selectPermission("申请管理");
            if (dsinfo.strException != null)
            {
                return dsinfo.strException;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                //判断是否超出额度，超过就副经理以上审批
                double quota = 0;
                try
                {
                    quota = Convert.ToDouble(dsinfo.ds.Tables[0].Rows[0]["quota"].ToString());
                }
                catch
                {
                    return ("数据读取错误");
                }
                // Worked example: with quota 5000, an amount of 5000 or more goes to an approver
                // and stays "待审批", while 4999.99 is approved by the system as below the limit.
                if (dCount >= quota)
                {
                    //大于限额
                    state = "待审批";
                    //随机选择审核
                    Random r = new Random();
                    // One approver is picked at random from all returned rows, and a new Random is
                    // created on each call.
                    int num = r.Next(dsinfo.ds.Tables[0].Rows.Count);
                    trinfo = this.checkDAO.insCheck("申请", strIouid, dsinfo.ds.Tables[0].Rows[num]["staffid"].ToString(), dsinfo.ds.Tables[0].Rows[num]["staff"].ToString(), dsinfo.ds.Tables[0].Rows[num]["rank"].ToString(), state, "");
                    if (trinfo.strException != null)
                    {
                        return trinfo.strException;
                    }
                }
                else
                {
                    //小于限额
                    trinfo = this.checkDAO.insChecked("申请", strIouid, "system", "系统", "0", state, "限额以下");
                    if (trinfo.strException != null)
                    {
                        return trinfo.strException;
                    }
                }
            }
            else
            {
                //限额以下
                trinfo = this.checkDAO.insChecked("申请", strIouid, "system", "系统", "0", state, "自动审批");
                if (trinfo.strException != null)
                {
                    return trinfo.strException;
                }
            }
            // The final state and amount are written last, so this state replaces the "审核通过" set
            // by updateapplication; the returned strException is null or blank on success.
            trinfo = this.applicationDAO.updateapplication(strIouid, state, dCount);
            return trinfo.strException;
        }


        public transitinfo updateStatePay(string appiouid, string strState, double pay)
        {
            return this.applicationDAO.updateStatePay(appiouid, strState, pay);
        }

        /// <summary>
        /// 采购申请审核流程
        /// </summary>
        /// <param name="strIouid">唯一申请编号</param>
        /// <param name="dCount">申请总金额</param>
        /// <param name="attachment"></param>
        /// <returns></returns>
        public transitinfo updateapplication(string appiouid, string strState, double dCount, string attachment)
        {
            trinfo = this.applicationDAO.updateapplication(appiouid, strState, dCount, attachment);
            return trinfo;
        }

        /// <summary>
        /// 添加采购物品
        /// </summary>
        /// <param name="appid">唯一编码</param>
        /// <param name="project">物品</param>
        /// <param name="number">数量</param>
        /// <param name="price">单价</param>
        /// <param name="unit">单位</param>
        /// <param name="user">用途</param>
        /// <returns></returns>
        public transitinfo insapplist(string appid, string project, double number, double price, string unit, string user)
        {
            // The line total is rounded to two decimals, for example 3 × 19.999 = 59.997 is stored
            // as 60.
            double totalprice = Math.Round(number * price, 2);
            trinfo = this.cg_applistDAO.insapplist(appid, project, number, price, unit, totalprice, user);
            return trinfo;
        }

        /// <summary>
        /// 查询采购申请物品
        /// </summary>
        /// <param name="appid">唯一编码</param>
        /// <returns></returns>
        public datasetinfo selectApplist(string appid)
        {
            dsinfo = this.cg_applistDAO.selectApplist(appid);
            return dsinfo;
        }

        /// <summary>
        /// 删除申请采购物品
        /// </summary>
        /// <param name="strId">编码</param>
        /// <returns></returns>
        public transitinfo delapplist(string strId)
        {
            trinfo = this.cg_applistDAO.delapplist(strId);
            return trinfo;
        }

        /// <summary>
        /// 删除采购申请和相关物品
        /// </summary>
        /// <param name="Iouid">编码</param>
        /// <returns></returns>
        public transitinfo delApplistIouid(string Iouid)
        {
            trinfo = this.cg_applistDAO.delApplistIouid(Iouid);
            return trinfo;
        }
        /// <summary>
        /// 采购管理调整实际采购物品
        /// </summary>
        /// <param name="id">物品ID</param>
        /// <param name="factproject">实际采购物品</param>
        /// <param name="factnumber">实际采购数量</param>
        /// <param name="factprice">实际采购单价</param>
        /// <param name="factunit">实际采购单价</param>
        /// <param name="state">实际采购总价</param>
        /// <returns></returns>
        public transitinfo updatefact(string strId, string factproject, double factnumber, double factprice, string factunit, string state)
        {
            // The actual total is computed from the actual quantity and unit price with the same
            // two-decimal rounding, and state is passed through to the DAO unchanged.
            double totalprice = Math.Round(factnumber * factprice, 2);
            trinfo = this.cg_applistDAO.updatefact(strId, factproject, factnumber, factprice, factunit, totalprice, state);
            return trinfo;
        }
    }

    /// <summary>
    /// 代理商信息表
    /// </summary>
    public class CG_Bidagent
    {
        /// <summary>
        /// Like CG_Application, these fields are reused by every call, so a result is only
        /// meaningful until the next call on the same instance.
        /// </summary>
        private datasetinfo dsinfo = new datasetinfo();
        private transitinfo trinfo = new transitinfo();
        private cg_bidagentDAO bidagentDAO = new cg_bidagentDAO();

        /// <summary>
        /// 新增代理商信息
        /// </summary>
        /// <param name="strCompany">公司名称</param>
        /// <param name="strCompanyid">统一社会信用代码</param>
        /// <param name="strContacts">联系人</param>
        /// <param name="strAddress">地址</param>
        /// <param name="strTel">电话</param>
        /// <param name="strEmail">电邮</param>
        /// <returns></returns>
        public transitinfo insBidagent(string strCompany, string strCompanyid, string strContacts, string strAddress, string strTel, string strEmail, string strId)
        {
            // A blank strId means a new agent is inserted; otherwise the record with that id is
            // updated.
            if (String.IsNullOrWhiteSpace(strId))
            {
                // selectconn is consulted with the company name and code, and for updates also the
                // id; any error text it reports stops the write and is returned unchanged.
                trinfo = this.bidagentDAO.selectconn(strCompany, strCompanyid);
                if (trinfo.strException != null) return trinfo;
                trinfo = this.bidagentDAO.insBidagent(strCompany, strCompanyid, strContacts, strAddress, strTel, strEmail);
            }
            else
            {
                trinfo = this.bidagentDAO.selectconn(strCompany, strCompanyid, strId);
                if (trinfo.strException != null) return trinfo;
                trinfo = this.bidagentDAO.updateBidagent(strCompany, strCompanyid, strContacts, strAddress, strTel, strEmail, strId);
            }
            return trinfo;
        }


        /// <summary>
        /// 删除代理商信息
        /// </summary>
        /// <param name="strId">编码</param>
        /// <returns></returns>
        public transitinfo delBidagent(string strId)
        {
            trinfo = this.bidagentDAO.delBidagent(strId);
            return trinfo;
        }


        /// <summary>
        /// 查询所有代理商信息
        /// </summary>
        /// <returns></returns>
        public datasetinfo selectBidagent(string stragentname)
        {
            // A blank name lists every agent; otherwise the name is passed on as a filter.
            if (String.IsNullOrWhiteSpace(stragentname))
            {
                dsinfo = this.bidagentDAO.selectBidagent();
            }
            else
            {
                dsinfo = this.bidagentDAO.selectBidagent(stragentname);
            }
            return dsinfo;
        }


    }
}
