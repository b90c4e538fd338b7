/*
 * Handles the business logic for budget quotas: allocation projects, the quotas allocated to
 * budget agencies under each project, and the payment-use records drawn against each quota. Most
 * methods pass straight through to ZBQuotaProjectDAO, ZBQuotaDAO or ZBQuotaUseDAO. The methods
 * that do real work have two jobs. The quota list methods recompute each quota's used, remaining
 * and remaining-ratio figures from ZBQuotaUseDAO.Sum, then reshape the DataTable through
 * FormatTableQuota, FormatTableUse or FormatDsinfo into "code name" columns with Chinese headers.
 * CheckDs validates an imported Excel sheet and UploadQuota writes it; both read the table named
 * "all". The dsinfo and trinfo fields are reassigned by most methods, so a returned result object
 * is one this instance keeps reusing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using GARTATRO.BLL;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;
using ZB.DAL_SQL;
using RENRERA.DAL_SQL;

namespace ZB.BLL
{
    /// <summary>
    /// Holds one instance of each DAO it calls. The dsinfo and trinfo fields are overwritten by
    /// nearly every method, so a DataSetInfo or TransitInfo returned from one call can be
    /// reassigned by the next call on this instance, and UploadQuota writes into the current dsinfo
    /// object.
    /// </summary>
    public class ZBQuota
    {
        #region  实例化
        /// <summary>
        /// Used only by GetId, to test whether a generated project number already exists in the
        /// iouid column of zb_quotaproject.
        /// </summary>
        private readonly LSPublicClassDAO LsPublicClassDAO = new LSPublicClassDAO();
        /// <summary>
        /// Used by SelectRemainOnlyNot0, which passes it the filtered table to page in memory.
        /// </summary>
        private readonly LSPublic LSPublicBLL = new LSPublic();
        private readonly Mg mg = new Mg();
        /// <summary>
        /// Shared result holder, reassigned by most query methods. UploadQuota does not assign a
        /// new instance; it sets StrException, Ds and DsRowsCount on whatever object the field
        /// holds at that moment.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Shared result holder for write calls. InsQuotaUse returns it as it stands when the quota
        /// id matches no row, so the value then comes from the previous write on this instance.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        private readonly ZBQuotaDAO ZBQuotaDAO = new ZBQuotaDAO();
        private readonly ZBQuotaProjectDAO ZBQuotaProjectDAO = new ZBQuotaProjectDAO();
        private readonly ZBQuotaUseDAO ZBQuotaUseDAO = new ZBQuotaUseDAO();
        private readonly ZBDisbursetypeDAO ZBDsbursetypeDAO = new ZBDisbursetypeDAO();
        private readonly ZBEconomicCategoryDAO ZBEconomicCategoryDAO = new ZBEconomicCategoryDAO();
        private readonly ZBFunctionalCategoryDAO ZBFunctionalCategoryDAO = new ZBFunctionalCategoryDAO();
        private readonly ZBFundCategoryDAO ZBFundCategoryDAO = new ZBFundCategoryDAO();
        private readonly ZBAgencyDAO ZBAgencyDAO = new ZBAgencyDAO();
        #endregion

        #region  分配指标项目
        /// <summary>
        /// 分配项目总额
        /// </summary>
        /// <param name="Years">年度</param>
        /// <param name="Iouid">编号</param>
        /// <param name="Title">标题</param>
        /// <param name="Money">金额</param>
        /// <param name="Note">备注</param>
        /// <param name="ManagerId">添加人ID</param>
        /// <param name="Manager">添加人名称</param>
        /// <returns></returns>
        public TransitInfo InsQuotaProject(string Years, string Iouid, string Title, decimal Money, string Note, string ManagerId, string Manager)
        {
            // Stores the project under the given Iouid as passed. GetId is the method here that
            // produces a number not yet present in zb_quotaproject.
            return ZBQuotaProjectDAO.Ins(Years, Iouid, Title, Money, Note, ManagerId, Manager);
        }

        /// <summary>
        /// 删除项目
        /// </summary>
        /// <param name="IouId">项目编号</param>
        /// <returns></returns>
        public TransitInfo DelQuotaProject(string IouId)
        {
            // Deletes by project number only; the quotas allocated under that project are not
            // touched by this method.
            return ZBQuotaProjectDAO.Del(IouId);
        }

        /// <summary>
        /// 修改项目
        /// </summary>
        /// <param name="IouId">编号</param>
        /// <param name="Title">项目名称</param>
        /// <param name="Money">金额</param>
        /// <param name="Note">备注</param>
        /// <returns></returns>
        public TransitInfo UpdateProject(string IouId, string Title, decimal Money, string Note)
        {
            // Updates only the project header fields. No quota balance is recomputed here, unlike
            // Update for a single quota.
            return ZBQuotaProjectDAO.Update(IouId, Title, Money, Note);
        }

        /// <summary>
        /// 获取编号
        /// </summary>
        /// <returns></returns>
        public string GetId()
        {
            // Starts from the number returned by GetIouid; the loop below derives each next
            // candidate from the current value of Id.
            var Id = ZBQuotaProjectDAO.GetIouid();
            do
            {
                // Numbers have the form "zb-", then yyyy-MM-dd, then "-", then a four-digit
                // sequence: 3 + 10 + 1 + 4 = 18 characters. A value of any other length, including
                // an empty one, restarts the sequence at 0001 for today.
                if (Id.Length == 18)
                {
                    // Characters 3 to 12 hold the date. Only a number from today continues its
                    // sequence; a number from any earlier day restarts at 0001.
                    if (string.Equals(Id.Substring(3, 10), DateTime.Now.ToString("yyyy-MM-dd"), StringComparison.Ordinal))
                    {
                        // Characters 14 to 17 hold the sequence. 9999 is the last sequence a day
                        // can issue, so the method returns an empty string, which callers must
                        // treat as "no number available".
                        if (string.Equals(Id.Substring(14, 4), "9999", StringComparison.Ordinal))
                        {
                            return "";
                        }

                        // Adding 10001 and dropping the leading digit increments the sequence
                        // while keeping four zero-padded digits. For example, 0041 gives 41 +
                        // 10001 = 10042, and Substring(1, 4) of "10042" is "0042".
                        Id = "zb-" + DateTime.Now.ToString("yyyy-MM-dd", mg.Cu()) + @"-" + (Convert.ToInt16((Id.Substring(14, 4)), mg.Cu()) + 10001).ToString(mg.Cu()).Substring(1, 4);
                    }
                    else
                    {
                        // The previous number is from another day, so today's sequence starts
                        // fresh.
                        Id = "zb-" + DateTime.Now.ToString("yyyy-MM-dd", mg.Cu()) + @"-0001";
                    }
                }
                else
                {
                    Id = "zb-" + DateTime.Now.ToString("yyyy-MM-dd", mg.Cu()) + @"-0001";
                }
            } while (LsPublicClassDAO.ExistValue("zb_quotaproject", "iouid", Id));
            return Id;
        }

        /// <summary>
        /// 指标编号获取当前年份
        /// </summary>
        /// <returns></returns>
        public string[] GetYears()
        {
            return ZBQuotaProjectDAO.GetYears();
        }

        /// <summary>
        /// 使用年份
        /// </summary>
        /// <returns></returns>
        public string[] GetYearsQuotaUse()
        {
            // Returns the years found in the use records, as opposed to GetYears, which reads the
            // project table.
            return ZBQuotaUseDAO.GetYears();
        }

        /// <summary>
        /// 获取年度的项目列表
        /// </summary>
        /// <param name="Years">年度</param>
        /// <returns></returns>
        public DataSetInfo SelectProjectYears(string Years)
        {
            dsinfo = ZBQuotaProjectDAO.Select(Years);
            // On a DAO error the result is returned with its table untouched, so the caller must
            // check StrException before reading columns.
            if (dsinfo.StrException != null)
                return dsinfo;

            // The removals and renames below assume the DAO table has all of these columns.
            // DataColumnCollection.Remove throws when a name is missing, and the indexer returns
            // null, so the rename that follows then fails.
            dsinfo.Ds.Tables[0].Columns.Remove("years");
            dsinfo.Ds.Tables[0].Columns.Remove("managerid");
            dsinfo.Ds.Tables[0].Columns["iouid"].ColumnName = "编号";
            dsinfo.Ds.Tables[0].Columns["title"].ColumnName = "项目名称";
            dsinfo.Ds.Tables[0].Columns["money"].ColumnName = "金额";
            dsinfo.Ds.Tables[0].Columns["manager"].ColumnName = "管理员";
            dsinfo.Ds.Tables[0].Columns["apptime"].ColumnName = "时间";
            dsinfo.Ds.Tables[0].Columns["note"].ColumnName = "备注";
            return dsinfo;
        }

        /// <summary>
        /// 获取指定分配项目
        /// </summary> 
        /// <param name="IouId">项目编号</param>
        /// <returns></returns>
        public DataSetInfo SelectProjectIouId(string IouId)
        {
            return ZBQuotaProjectDAO.SelectIouId(IouId);
        }
        #endregion

        #region 指标分配
        /// <summary>
        /// 该项目编号下所有指标（用于指标明细）
        /// </summary>
        /// <param name="IouId">指标项目编号</param>
        /// <param name="AgencyCode">指标分配单位</param>
        public DataTable Select(string IouId, string AgencyCode)
        {
            DataTable dt = new DataTable();
            // AgencyCode narrows the quotas to one agency. SelectIouId passes the string "所有" to
            // this same DAO method in place of an agency code.
            dsinfo = ZBQuotaDAO.Select(IouId, AgencyCode);

            if (dsinfo.StrException == null)
            {
                // Drops the year, the manager id and the four review columns before formatting.
                // Every name removed here must exist in the DAO table, or Remove throws.
                dsinfo.Ds.Tables[0].Columns.Remove("years");
                dsinfo.Ds.Tables[0].Columns.Remove("managerid");
                //双人复审，移除新添加列
                dsinfo.Ds.Tables[0].Columns.Remove("checkstate");
                dsinfo.Ds.Tables[0].Columns.Remove("checkerid");
                dsinfo.Ds.Tables[0].Columns.Remove("checker");
                dsinfo.Ds.Tables[0].Columns.Remove("checkdate");

                // Formatting happens in place: the returned table is the DAO's table with merged
                // "code name" columns and Chinese headers.
                dt = FormatTableQuota(dsinfo.Ds.Tables[0]);
            }
            // On a DAO error the method returns an empty DataTable with no columns instead of the
            // error text.
            return dt;
        }

        /// <summary>
        /// 该项目编号下所有指标（用于支付分配）
        /// </summary>
        /// <param name="IouId">指标项目编号</param>
        /// <param name="RemainOnlyNot0"></param>
        public DataTable SelectIouId(string IouId, bool RemainOnlyNot0)
        {
            DataTable dt = new DataTable();
            // Reads every agency's quotas for the project by passing "所有" as the agency argument.
            dsinfo = ZBQuotaDAO.Select(IouId, "所有");

            if (dsinfo.StrException == null)
            {
                dsinfo.Ds.Tables[0].Columns.Remove("years");
                dsinfo.Ds.Tables[0].Columns.Remove("managerid");
                //双人复审，移除新添加列
                dsinfo.Ds.Tables[0].Columns.Remove("checkstate");
                dsinfo.Ds.Tables[0].Columns.Remove("checkerid");
                dsinfo.Ds.Tables[0].Columns.Remove("checker");
                dsinfo.Ds.Tables[0].Columns.Remove("checkdate");
                // The filter below uses the remain value stored with each quota row. It does not
                // recompute remain from use records, as the paged Select overloads do.
                dt = dsinfo.Ds.Tables[0];

                // Clone copies only the schema, so dtm starts empty but with matching columns,
                // which ImportRow needs.
                var dtm = dt.Clone();
                for (var i = 0; i < dt.Rows.Count; i++)
                {
                    // A DBNull remain turns into an empty string here, and Convert.ToDecimal
                    // throws FormatException on it.
                    var decMoney = Convert.ToDecimal(dt.Rows[i]["remain"].ToString());
                    // Only rows with a strictly positive balance are kept; a remain of 0 or less
                    // is dropped. When RemainOnlyNot0 is false, dtm stays empty and the full table
                    // is used.
                    if (RemainOnlyNot0 && decMoney > 0)
                    {
                        dtm.ImportRow(dt.Rows[i]);
                    }
                }

                // Clearing the DataSet's tables detaches dt, which stays usable on its own and is
                // what gets formatted and returned.
                dsinfo.Ds.Tables.Clear();
                if (RemainOnlyNot0)
                {
                    dt = dtm;
                }

                dt = FormatTableQuota(dt);
            }
            return dt;
        }

        /// <summary>
        /// 年度、分配单位，所有指标
        /// </summary>
        /// <param name="Years">年度</param>
        /// <param name="Agency"></param>
        /// <param name="DisburseType">付款方式</param>
        /// <param name="EconomicCategory">经济分类</param>
        /// <param name="FunctionalCategory">功能分类</param>
        /// <param name="FundCategory">资金性质</param>
        /// <param name="DateStar">查询开始日期</param>
        /// <param name="DateEnd">查询结束日期</param>
        /// <param name="Iouid">指标编码</param>
        /// <param name="PageNum">页码</param>
        /// <param name="PageRows">每页行数</param>
        public DataTable Select(string Years, string Agency, string DisburseType, string EconomicCategory, string FunctionalCategory, string FundCategory, DateTime DateStar, DateTime DateEnd, string Iouid, int PageNum, int PageRows)
        {
            DataTable dt = new DataTable();
            // Paging happens in the DAO, so the used, remain and ratio figures below are computed
            // only for the rows of the requested page.
            dsinfo = ZBQuotaDAO.Select(Years, Agency, DisburseType, EconomicCategory, FunctionalCategory, FundCategory, DateStar, DateEnd, Iouid, PageNum, PageRows);

            if (dsinfo.StrException == null)
            {
                for (var i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                {
                    // money is the allocated amount. Used is summed afresh from the use records,
                    // with one ZBQuotaUseDAO.Sum query per row.
                    var decAmount = Convert.ToDecimal(dsinfo.Ds.Tables[0].Rows[i]["money"].ToString());
                    var decUse = ZBQuotaUseDAO.Sum(dsinfo.Ds.Tables[0].Rows[i]["id"].ToString());
                    var decRemain = decAmount - decUse;
                    // Remaining ratio as a percentage rounded to two places. Example: money 1000
                    // with 250 used gives remain 750 and ratio 750 × 100 / 1000 = 75.00. A zero
                    // allocation gives 0 instead of dividing by zero.
                    var decBl = decAmount != 0 ? Math.Round(decRemain * 100 / decAmount, 2) : 0;

                    // Overwrites the used, remain and ratio values the DAO returned; these columns
                    // must already exist in the DAO table.
                    dsinfo.Ds.Tables[0].Rows[i]["used"] = decUse;
                    dsinfo.Ds.Tables[0].Rows[i]["remain"] = decRemain;
                    dsinfo.Ds.Tables[0].Rows[i]["ratio"] = decBl;
                }

                dt = FormatTableQuota(dsinfo.Ds.Tables[0]);
            }
            return dt;
        }

        /// <summary>
        /// 年度、分配单位，所有指标（用于列表）
        /// </summary>
        /// <param name="Years">年度</param>
        /// <param name="ArrAgencyCode">分配单位</param>
        /// <param name="DisburseType">付款方式</param>
        /// <param name="EconomicCategory">经济分类</param>
        /// <param name="FunctionalCategory">功能分类</param>
        /// <param name="FundCategory">资金性质</param>
        /// <param name="DateStar">查询开始日期</param>
        /// <param name="DateEnd">查询结束日期</param>
        /// <param name="PageNum">页码</param>
        /// <param name="PageRows">每页行数</param>
        public DataTable Select(string Years, string[] ArrAgencyCode, string DisburseType, string EconomicCategory, string FunctionalCategory, string FundCategory, DateTime DateStar, DateTime DateEnd, int PageNum, int PageRows)
        {
            DataTable dt = new DataTable();
            // SelectA filters by an array of agency codes instead of a single agency and returns
            // one page.
            dsinfo = ZBQuotaDAO.SelectA(Years, ArrAgencyCode, DisburseType, EconomicCategory, FunctionalCategory, FundCategory, DateStar, DateEnd, PageNum, PageRows);

            if (dsinfo.StrException == null)
            {
                for (var i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                {
                    var decAmount = Convert.ToDecimal(dsinfo.Ds.Tables[0].Rows[i]["money"].ToString());
                    var decUse = ZBQuotaUseDAO.Sum(dsinfo.Ds.Tables[0].Rows[i]["id"].ToString());
                    // Same percentage as in the single-agency overload, computed inline from
                    // decAmount − decUse; a zero allocation again yields 0.
                    var decBl = decAmount != 0 ? Math.Round((decAmount - decUse) * 100 / decAmount, 2) : 0;

                    dsinfo.Ds.Tables[0].Rows[i]["used"] = decUse;
                    dsinfo.Ds.Tables[0].Rows[i]["remain"] = decAmount - decUse;
                    dsinfo.Ds.Tables[0].Rows[i]["ratio"] = decBl;
                }

                dt = FormatTableQuota(dsinfo.Ds.Tables[0]);
            }
            return dt;
        }

        /// <summary>
        /// 根据指标编号查询（用于导出）
        /// </summary>
        /// <param name="IdList">指标编号数组</param>
        public DataSetInfo Select(string[] IdList)
        {
            // Export query: unlike the list methods, the code columns are kept and no "code name"
            // merging or header renaming is applied.
            dsinfo = ZBQuotaDAO.Select(IdList);

            if (dsinfo.StrException != null)
                return dsinfo;

            // Remove throws if any of these columns is absent, so the DAO table for this query
            // must include all five.
            dsinfo.Ds.Tables[0].Columns.Remove("managerid");
            //双人复审，移除新添加列
            dsinfo.Ds.Tables[0].Columns.Remove("checkstate");
            dsinfo.Ds.Tables[0].Columns.Remove("checkerid");
            dsinfo.Ds.Tables[0].Columns.Remove("checker");
            dsinfo.Ds.Tables[0].Columns.Remove("checkdate");

            // Columns.Add with only a name creates string columns, so the decimal used and ratio
            // values are stored as text. remain is not added here and must already come from the
            // DAO.
            dsinfo.Ds.Tables[0].Columns.Add("used");
            dsinfo.Ds.Tables[0].Columns.Add("ratio");
            for (var i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
            {
                var decAmount = Convert.ToDecimal(dsinfo.Ds.Tables[0].Rows[i]["money"].ToString());
                var decUse = ZBQuotaUseDAO.Sum(dsinfo.Ds.Tables[0].Rows[i]["id"].ToString());

                var decBl = decAmount != 0 ? Math.Round((decAmount - decUse) * 100 / decAmount, 2) : 0;

                dsinfo.Ds.Tables[0].Rows[i]["used"] = decUse;
                dsinfo.Ds.Tables[0].Rows[i]["remain"] = decAmount - decUse;
                dsinfo.Ds.Tables[0].Rows[i]["ratio"] = decBl;
            }
            return dsinfo;
        }

        /// <summary>
        /// 年度、分配单位，所有指标使用情况
        /// </summary>
        /// <param name="Years">年度</param>
        /// <param name="ArrAgencyCode">分配单位数组</param>
        /// <param name="DisburseType">付款方式</param>
        /// <param name="EconomicCategory">经济分类</param>
        /// <param name="FunctionalCategory">功能分类</param>
        /// <param name="FundCategory">资金性质</param>
        /// <param name="DateStar">查询开始日期</param>
        /// <param name="DateEnd">查询结束日期</param>
        /// <param name="State">使用状态</param>
        /// <param name="Money">使用金额</param>
        /// <param name="CheckerId">支付状态（备用，审核人ID）</param>
        /// <param name="Order">排序</param>
        public DataTable SelectUse(string Years, string[] ArrAgencyCode, string DisburseType, string EconomicCategory, string FunctionalCategory, string FundCategory, DateTime DateStar, DateTime DateEnd, string State, String Money, string CheckerId, string Order)
        {
            DataTable dt = new DataTable();
            // Unpaged variant: filtering and ordering are left to the DAO, and only display
            // formatting happens here.
            dsinfo = ZBQuotaUseDAO.Select(Years, ArrAgencyCode, DisburseType, EconomicCategory, FunctionalCategory, FundCategory, DateStar, DateEnd, State, Money, CheckerId, Order);

            if (dsinfo.StrException == null)
            {
                dt = FormatTableUse(dsinfo.Ds.Tables[0]);
            }
            return dt;
        }

        /// <summary>
        /// 年度、分配单位，所有指标使用情况（用于列表）
        /// </summary>
        /// <param name="Years">年度</param>
        /// <param name="ArrAgencyCode">指标编号</param>
        /// <param name="DisburseType">付款方式</param>
        /// <param name="EconomicCategory">经济分类</param>
        /// <param name="FunctionalCategory">功能分类</param>
        /// <param name="FundCategory">资金性质</param>
        /// <param name="DateStar">查询开始日期</param>
        /// <param name="DateEnd">查询结束日期</param>
        /// <param name="State">使用状态</param>
        /// <param name="PageNum">页码</param>
        /// <param name="PageRows">每页行数</param>
        /// <param name="Money">使用金额</param>
        /// <param name="CheckerId">支付状态（备用，审核人ID）</param>
        /// <param name="Order">排序</param>
        public DataTable SelectUse(string Years, string[] ArrAgencyCode, string DisburseType, string EconomicCategory, string FunctionalCategory, string FundCategory, DateTime DateStar, DateTime DateEnd, string State, int PageNum, int PageRows, String Money, string CheckerId, string Order)
        {
            DataTable dt = new DataTable();
            // Paged variant of the same use query; PageNum and PageRows go straight to the DAO.
            dsinfo = ZBQuotaUseDAO.Select(Years, ArrAgencyCode, DisburseType, EconomicCategory, FunctionalCategory, FundCategory, DateStar, DateEnd, State, PageNum, PageRows, Money, CheckerId, Order);

            if (dsinfo.StrException == null)
            {
                dt = FormatTableUse(dsinfo.Ds.Tables[0]);
            }
            return dt;
        }

        /// <summary>
        /// 获取指定指标总额
        /// </summary>
        /// <param name="QuotaId">指标编号</param>
        /// <returns></returns>
        public Decimal Money(string QuotaId)
        {
            // Allocated amount of one quota. InsQuotaUse, Update and DelQuotaUse each combine it
            // with ZBQuotaUseDAO.Sum to derive a balance.
            return ZBQuotaDAO.Money(QuotaId);
        }

        /// <summary>
        /// 从指标项目编号获取该项目下指标分配单位
        /// </summary>
        /// <param name="IouId">指标项目编号</param>
        /// <returns></returns>
        public DataSetInfo SelectDisAgency(string IouId)
        {
            return ZBQuotaDAO.SelectDisAgency(IouId);
        }

        /// <summary>
        /// 添加指标
        /// </summary>
        /// <param name="Years">指标年度</param>
        /// <param name="IouId">指标编号</param>
        /// <param name="AgencyCode">单位编号</param>
        /// <param name="Money">分配金额</param>
        /// <param name="DisburseTypeCode">付款方式</param>
        /// <param name="EconomicCategoryCode">经济分类</param>
        /// <param name="FunctionalCategoryCode">功能分类</param>
        /// <param name="FundCategoryCode">资金性质</param>
        /// <param name="Note">备注</param>
        /// <param name="ManagerId">管理员id</param>
        /// <param name="Manager">管理员</param>
        /// <returns></returns>
        public TransitInfo InsQuota(int Years, string IouId, string AgencyCode, decimal Money, string DisburseTypeCode, string EconomicCategoryCode, string FunctionalCategoryCode, string FundCategoryCode, string Note, string ManagerId, string Manager)
        {
            // The agency name is looked up from its code and stored with the quota, so the caller
            // supplies only the code.
            return ZBQuotaDAO.InsertQuota(Years, IouId, AgencyCode, ZBAgencyDAO.GetName(AgencyCode), Money, DisburseTypeCode, EconomicCategoryCode, FunctionalCategoryCode, FundCategoryCode, Note, ManagerId, Manager);
        }

        /// <summary>
        /// 修改指标
        /// </summary>
        /// <param name="Id">指标ID</param>
        /// <param name="DisburseTypeCode">付款方式编号</param>
        /// <param name="EconomicCategoryCode">经济分类编号</param>
        /// <param name="FunctionalCategoryCode">公共分类编号</param>
        /// <param name="FundCategoryCode">资金性质编号</param>
        /// <param name="Money">金额</param>
        /// <param name="Note">备注</param>
        /// <returns></returns>
        public TransitInfo Update(String Id, string DisburseTypeCode, string EconomicCategoryCode, string FunctionalCategoryCode, string FundCategoryCode, string Money, string Note)
        {
            // First writes the edited fields, including the new amount, which is passed as a
            // string.
            trinfo = ZBQuotaDAO.Update(Id, DisburseTypeCode, EconomicCategoryCode, FunctionalCategoryCode, FundCategoryCode, Money, Note);
            // If this first update failed, the stored balance is left as it was and the error
            // result is returned.
            if (trinfo.StrException != null)
                return trinfo;
            // Recomputes the stored balance as the amount just saved minus all use records.
            // Example: amount changed to 800 with 300 already paid stores 500. Money(Id) is read
            // after the first update, so the two steps must stay in this order.
            return ZBQuotaDAO.Update(Id, ZBQuotaDAO.Money(Id) - ZBQuotaUseDAO.Sum(Id));
        }

        /// <summary>
        /// 删除指标
        /// </summary>
        /// <param name="Id">指标ID</param>
        /// <returns></returns>
        public TransitInfo Del(String Id)
        {
            return ZBQuotaDAO.Del(Id);
        }

        /// <summary>
        /// 添加分配使用记录
        /// </summary>
        /// <param name="AgencyCode">支付单位代码（非模型属性）</param>
        /// <param name="Years">指标年度</param>
        /// <param name="IouId">指标项目编号</param>
        /// <param name="QuotaId">指标编号</param>
        /// <param name="Money">指标使用金额</param>
        /// <param name="Note">指标使用说明</param>
        /// <param name="ManagerId">管理员ID</param>
        /// <param name="Manager">管理员名称</param>
        /// <returns></returns>
        public TransitInfo InsQuotaUse(string AgencyCode, int Years, string IouId, string QuotaId, decimal Money, string Note, string ManagerId, string Manager)
        {
            // The balance stored with the new use record is what remains after this payment as
            // well.
            var useAmount = ZBQuotaUseDAO.Sum(QuotaId);
            // Example: allocated 1000, 300 already used and a new payment of 200 give 1000 − 300 −
            // 200 = 500. A payment larger than the balance produces a negative remainder here.
            var remainAmount = ZBQuotaDAO.Money(QuotaId) - useAmount - Money;

            // Reads the quota row so that its four classification codes are copied onto the use
            // record; each payment carries the disbursement type and categories of its quota.
            dsinfo = ZBQuotaDAO.SelectId(QuotaId);
            // When the quota id matches no row, nothing is inserted and trinfo is returned as this
            // instance last held it.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // The paying agency's name is looked up from the AgencyCode argument, not taken
                // from the quota row.
                var agencyName = ZBAgencyDAO.GetName(AgencyCode);
                trinfo = ZBQuotaUseDAO.Ins(AgencyCode, agencyName, Years, IouId, QuotaId, dsinfo.Ds.Tables[0].Rows[0]["disbursetypecode"].ToString(),
                    dsinfo.Ds.Tables[0].Rows[0]["economiccategorycode"].ToString(), dsinfo.Ds.Tables[0].Rows[0]["functionalcategorycode"].ToString(), dsinfo.Ds.Tables[0].Rows[0]["fundcategorycode"].ToString(),
                    Money, remainAmount, Note, ManagerId, Manager);
            }

            return trinfo;
        }

        /// <summary>
        /// 指标项目下的指标总金额
        /// </summary>
        /// <param name="IouId">指标编号</param>
        /// <returns></returns>
        public decimal QuotaSum(string IouId)
        {
            // Total of all quota amounts allocated under one project number.
            return ZBQuotaDAO.Sum(IouId);
        }

        /// <summary>
        /// 获取指定指标使用的总金额
        /// </summary>
        /// <param name="QuotaId">指标编号</param>
        /// <returns></returns>
        public decimal QuotaUseSum(string QuotaId)
        {
            // The same per-quota sum of use records that the balance calculations in this class
            // rely on.
            return ZBQuotaUseDAO.Sum(QuotaId);
        }

        /// <summary>
        /// 获取指定指标项目下，分配的单位，列表
        /// </summary>
        /// <param name="Years">年度</param>
        /// <param name="AgencyCode">指定单位</param>
        /// <returns></returns>
        public DataSetInfo SelectQuotaProject(string Years, string AgencyCode)
        {
            return ZBQuotaDAO.SelectQuotaProject(Years, AgencyCode);
        }

        /// <summary>
        /// 获取指定指标项目下，分配的单位，列表
        /// </summary>
        /// <param name="Years">年度</param>
        /// <param name="AgencyCode">指定单位</param>
        /// <returns></returns>
        public DataSetInfo SelectQuotaProjectA(string Years, string AgencyCode)
        {
            return ZBQuotaDAO.SelectQuotaProjectA(Years, AgencyCode);
        }

        /// <summary>
        /// 获取指定指标id的详细信息
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public DataSetInfo SelectId(string Id)
        {
            // InsQuotaUse reads a quota's classification codes through this same DAO call.
            return ZBQuotaDAO.SelectId(Id);
        }


        /// <summary>
        /// 检查EXCEL数据
        /// </summary>
        /// <param name="Ds">EXCEL数据</param>
        /// <returns></returns>
        public string CheckDs(DataSet Ds)
        {
            var sb = new StringBuilder();
            // Validation reads the table named "all". UploadQuota reads the same table by name.
            DataTable dtA = Ds.Tables["all"];

            //所有支付方式
            var aDisbursetype = ZBDsbursetypeDAO.GetCode();
            //所有经济分类
            var aEconomicCategory = ZBEconomicCategoryDAO.GetCode();
            //所有功能分类
            var aFunctionalCategory = ZBFunctionalCategoryDAO.GetCode();
            //所有资金性质
            var aFundCategory = ZBFundCategoryDAO.GetCode();
            //所有预算单位
            var aAgency = ZBAgencyDAO.GetCode();
            //EXCEL文件必须存在的数据列
            var arrCol = new[] { "预算单位代码", "预算单位", "金额", "使用方向", "功能分类", "经济分类", "支付方式", "资金性质" };
            //数据表的所有数据列
            var arrColA = new List<string>();

            // Column names are collected first so that the presence of each required column can be
            // checked by name.
            foreach (DataColumn tColumn in dtA.Columns)
            {
                arrColA.Add(tColumn.ColumnName);
            }

            //只检测EXCEL中的必须列的存在性
            for (var i = 0; i < arrCol.Length; i++)
            {
                // Every missing required column is collected, so one message lists all of them at
                // once, separated by 、.
                if (!arrColA.Contains(arrCol[i]))
                {
                    sb.Append(arrCol[i] + "、");
                }
            }

            // Stops before the row checks whenever a column is missing, because reading a missing
            // column from a DataRow throws.
            if (sb.Length > 0)
            {
                return "EXCEL文件不存在以下数据列：" + sb.ToString().TrimEnd('、') + "。";
            }

            //逐行检查数据
            for (var i = 0; i < dtA.Rows.Count; i++)
            {
                // Errors for one row are gathered in sbRow, so each faulty row contributes a
                // single line to the report.
                var sbRow = new StringBuilder();

                //检测预算单位代码
                if (string.IsNullOrWhiteSpace(dtA.Rows[i]["预算单位代码"].ToString()))
                {
                    sbRow.Append("预算单位代码不能为空，");
                }
                else if (!aAgency.Contains(dtA.Rows[i]["预算单位代码"].ToString()))
                {
                    sbRow.Append("预算单位代码不存在，");
                }

                // The name column may be left blank. When it is filled, it must equal the name
                // registered for the trimmed code, and the message states the expected name.
                if (!string.IsNullOrWhiteSpace(dtA.Rows[i]["预算单位"].ToString()))
                {
                    var name = ZBAgencyDAO.GetName(dtA.Rows[i]["预算单位代码"].ToString().Trim());

                    if (!string.Equals(name, dtA.Rows[i]["预算单位"].ToString().Trim(), StringComparison.Ordinal))
                    {
                        sbRow.Append("预算单位名称应为“" + name + "”，");
                    }
                }

                //检测金额
                if (string.IsNullOrWhiteSpace(dtA.Rows[i]["金额"].ToString()))
                {
                    sbRow.Append("金额不能为空，");
                }
                else if (!Regex.IsMatch(dtA.Rows[i]["金额"].ToString().Trim(), @"^(?:[1-9][0-9]*(?:\.[0-9]+)?|0\.[0-9]*[1-9][0-9]*)$"))
                {
                    sbRow.Append("金额应为大于0的数字，");
                }

                //检测使用方向
                if (dtA.Rows[i]["使用方向"].ToString().Trim().Length > 0 && !Regex.IsMatch(dtA.Rows[i]["使用方向"].ToString().Trim(), @"^[^%><'&*=!\x22?]{1,50}$"))
                {
                    sbRow.Append("使用方向不能超过50个字符，且不得含有“^%><'&*=!\x22?”等字符，");
                }

                //检测功能分类
                if (string.IsNullOrWhiteSpace(dtA.Rows[i]["功能分类"].ToString()))
                {
                    sbRow.Append("功能分类不能为空，");
                }
                else if (!aFunctionalCategory.Contains(dtA.Rows[i]["功能分类"].ToString()))
                {
                    sbRow.Append("功能分类不存在，");
                }

                //检测经济分类
                if (string.IsNullOrWhiteSpace(dtA.Rows[i]["经济分类"].ToString()))
                {
                    sbRow.Append("经济分类不能为空，");
                }
                else if (!aEconomicCategory.Contains(dtA.Rows[i]["经济分类"].ToString()))
                {
                    sbRow.Append("经济分类不存在，");
                }

                //检测支付方式
                if (string.IsNullOrWhiteSpace(dtA.Rows[i]["支付方式"].ToString()))
                {
                    sbRow.Append("支付方式不能为空，");
                }
                else if (!aDisbursetype.Contains(dtA.Rows[i]["支付方式"].ToString()))
                {
                    sbRow.Append("支付方式不存在，");
                }

                //检测资金性质
                if (string.IsNullOrWhiteSpace(dtA.Rows[i]["资金性质"].ToString()))
                {
                    sbRow.Append("资金性质不能为空，");
                }
                else if (!aFundCategory.Contains(dtA.Rows[i]["资金性质"].ToString()))
                {
                    sbRow.Append("资金性质不存在，");
                }

                if (sbRow.Length > 0)
                {
                    // Rows are reported 1-based, so i = 2 appears as 第3行. The trailing comma is
                    // trimmed, and </br> separates rows for HTML display.
                    sb.Append("第" + (i + 1) + "行，" + sbRow.ToString().TrimEnd('，') + "。</br>");
                }
            }

            if (sb.Length > 0)
            {
                // Returns one report covering every faulty row, not just the first one found.
                return "EXCEL文件，数据存在以下错误：</br>" + sb.ToString();
            }
            // An empty string means the sheet passed every check.
            return string.Empty;
        }

        /// <summary>
        /// 向数据库写入EXCEL数据
        /// </summary>
        /// <param name="Ds">EXCEL数据</param>
        /// <param name="Years">指标年度</param>
        /// <param name="IouId">指标编码</param>
        /// <param name="ManagerId">管理员ID</param>
        /// <param name="Manager">管理员名称</param>
        /// <returns></returns>
        public DataSetInfo UploadQuota(DataSet Ds, int Years, string IouId, string ManagerId, string Manager)
        {
            // Counts inserted rows; the total is returned in DsRowsCount.
            var iRow = 0;

            // The loop bound is re-read on each pass because rows are removed inside the loop.
            for (var i = 0; i < Ds.Tables[0].Rows.Count; i++)
            {
                // Cell values are taken as the sheet holds them; only the code used for the name
                // lookup is trimmed.
                var agencyCode = Ds.Tables["all"].Rows[i]["预算单位代码"].ToString();
                var agencyName = ZBAgencyDAO.GetName(Ds.Tables["all"].Rows[i]["预算单位代码"].ToString().Trim());
                // Convert.ToDecimal throws on text that is not a number; CheckDs's amount pattern
                // rejects such values.
                var money = Convert.ToDecimal(Ds.Tables["all"].Rows[i]["金额"].ToString());
                var disbursetypeCode = Ds.Tables["all"].Rows[i]["支付方式"].ToString();
                var economiccategoryCode = Ds.Tables["all"].Rows[i]["经济分类"].ToString();
                var functionalcategoryCode = Ds.Tables["all"].Rows[i]["功能分类"].ToString();
                var fundcategoryCode = Ds.Tables["all"].Rows[i]["资金性质"].ToString();
                var note = Ds.Tables["all"].Rows[i]["使用方向"].ToString();

                trinfo = ZBQuotaDAO.InsertQuota(Years, IouId, agencyCode, agencyName, money, disbursetypeCode, economiccategoryCode, functionalcategoryCode, fundcategoryCode, note, ManagerId, Manager);
                // The first failed insert stops the import. Rows before it stay written, and the
                // error is passed back in the shared dsinfo.
                if (trinfo.StrException != null)
                {
                    dsinfo.StrException = trinfo.StrException;
                    return dsinfo;
                }

                // A successfully inserted row is removed and i is stepped back, so the next row,
                // which slides into index i, is not skipped. If rows A, B and C all succeed, each
                // removal happens at index 0.
                if (trinfo.SuccessRows > 0)
                {
                    iRow += 1;
                    Ds.Tables[0].Rows.RemoveAt(i);
                    i -= 1;
                }
            }

            // The returned DataSet keeps only the rows that were not inserted, together with the
            // count of rows that were.
            dsinfo.Ds = Ds;
            dsinfo.DsRowsCount = iRow;
            return dsinfo;
        }

        /// <summary>
        /// 查询当天使用列表
        /// </summary>
        /// <param name="AgencyCode">指定单位代码</param>
        /// <returns></returns>
        public DataSetInfo SelectTodayQuotaUse(string AgencyCode)
        {
            return ZBQuotaUseDAO.SelectToday(AgencyCode);
        }

        /// <summary>
        /// 获取指定管理员审核过的所有预算单位
        /// </summary>
        /// <param name="Years">年度</param>
        /// <param name="StaffId">管理员编码</param>
        /// <returns></returns>
        public DataSetInfo SelectAgency(string Years, string StaffId)
        {
            return ZBQuotaUseDAO.SelectAgency(Years, StaffId);
        }

        /// <summary>
        /// 根据指标编号获取，该指标的支付使用记录（前端列表刷新）
        /// </summary>
        /// <param name="QuotaId">指标编号</param>
        /// <returns></returns>
        public DataTable SelectQuotaUseId(string QuotaId)
        {
            DataTable dt = new DataTable();
            // Reads every use record of one quota for the refreshed list.
            dsinfo = ZBQuotaUseDAO.SelectQuotaId(QuotaId);

            if (dsinfo.StrException == null)
            {
                // Hides per-record fields from the refreshed list. Only checkerid is removed among
                // the review columns, so checkstate, checker and checkdate remain and are renamed
                // by FormatTableUse.
                dsinfo.Ds.Tables[0].Columns.Remove("years");
                dsinfo.Ds.Tables[0].Columns.Remove("quotaid");
                dsinfo.Ds.Tables[0].Columns.Remove("managerid");
                //双人复审，移除新添加列
                dsinfo.Ds.Tables[0].Columns.Remove("checkerid");
                dsinfo.Ds.Tables[0].Columns.Remove("title");
                dsinfo.Ds.Tables[0].Columns.Remove("quotanote");
                dt = FormatTableUse(dsinfo.Ds.Tables[0]);
            }
            return dt;
        }

        /// <summary>
        /// 删除指标使用情况
        /// </summary>
        /// <param name="Id">指标使用情况编号</param>
        /// <returns></returns>
        public TransitInfo DelQuotaUse(string Id)
        {
            // The quota id is read before deleting, because the use record that links to it is
            // gone afterwards.
            var quotaId = ZBQuotaUseDAO.GetQuotaId(Id);

            trinfo = ZBQuotaUseDAO.Del(Id);
            // If the delete failed, the quota balance is not recomputed.
            if (trinfo.StrException != null)
                return trinfo;

            //计算使用后余额
            var decMoney = ZBQuotaDAO.Money(quotaId);
            var decUse = ZBQuotaUseDAO.Sum(quotaId);
            var decRemain = decMoney - decUse;
            // Example: amount 1000 with 600 left in use records after the delete stores a balance
            // of 400.
            trinfo = ZBQuotaDAO.Update(quotaId, decRemain);
            return trinfo;
        }

        /// <summary>
        /// 审核指标支付
        /// </summary>
        /// <param name="Id">编号</param>
        /// <param name="CheckState">审核结果</param>
        /// <param name="CheckerId">审核人ID</param>
        /// <param name="Checker">审核人</param>
        /// <returns></returns>
        public TransitInfo CheckQuotaUse(string Id, string CheckState, string CheckerId, string Checker)
        {
            // Records the review result and the reviewer; quota balances are not changed here.
            return ZBQuotaUseDAO.Check(Id, CheckState, CheckerId, Checker);
        }

        /// <summary>
        /// 撤销财政确认
        /// </summary>
        /// <param name="Id">编号</param>
        /// <param name="CheckState">审核结果</param>
        /// <param name="Note">备注</param>
        /// <param name="ManagerId">管理员ID</param>
        /// <param name="Manager">管理员</param>
        /// <returns></returns>
        public TransitInfo QuotaUseUp(string Id, string CheckState, string Note, string ManagerId, string Manager)
        {
            return ZBQuotaUseDAO.Up(Id, CheckState, Note, ManagerId, Manager);
        }

        /// <summary>
        /// 获取指标明细
        /// </summary>
        /// <param name="Years"></param>
        /// <param name="Aqency"></param>
        /// <param name="IouId"></param>
        /// <returns></returns>
        public DataSetInfo SelectQuota(string Years, string Aqency, string IouId)
        {
            dsinfo = ZBQuotaDAO.SelectQuota(Years, Aqency, IouId);
            if (dsinfo.StrException != null)
                return dsinfo;

            // FormatDsinfo merges the code columns into the name columns first. The renames below
            // then set headers for the remaining columns, and agency keeps its DAO name.
            dsinfo = FormatDsinfo(dsinfo);
            dsinfo.Ds.Tables[0].Columns["allmoney"].ColumnName = "项目金额";
            dsinfo.Ds.Tables[0].Columns["disbursetype"].ColumnName = "支付方式";
            dsinfo.Ds.Tables[0].Columns["economiccategory"].ColumnName = "经济分类";
            dsinfo.Ds.Tables[0].Columns["functionalcategory"].ColumnName = "功能分类";
            dsinfo.Ds.Tables[0].Columns["fundcategory"].ColumnName = "资金性质";
            return dsinfo;
        }

        /// <summary>
        /// 把DataSetInfo中的Table按指定规则格式化，app和swagger接口用，
        /// combox显示为“编码 名称”，并移除多余编码列
        /// </summary>
        /// <param name="DsinfoS"></param>
        private DataSetInfo FormatDsinfo(DataSetInfo DsinfoS)
        {
            // Each name cell becomes the code, a space and the name. This must run before the code
            // columns are removed below.
            for (var i = 0; i < DsinfoS.Ds.Tables[0].Rows.Count; i++)
            {
                DsinfoS.Ds.Tables[0].Rows[i]["agency"] = DsinfoS.Ds.Tables[0].Rows[i]["agencycode"] + " " + DsinfoS.Ds.Tables[0].Rows[i]["agency"];

                DsinfoS.Ds.Tables[0].Rows[i]["disbursetype"] = DsinfoS.Ds.Tables[0].Rows[i]["disbursetypecode"] + " " + DsinfoS.Ds.Tables[0].Rows[i]["disbursetype"];

                DsinfoS.Ds.Tables[0].Rows[i]["economiccategory"] = DsinfoS.Ds.Tables[0].Rows[i]["economiccategorycode"] + " " + DsinfoS.Ds.Tables[0].Rows[i]["economiccategory"];

                DsinfoS.Ds.Tables[0].Rows[i]["functionalcategory"] = DsinfoS.Ds.Tables[0].Rows[i]["functionalcategorycode"] + " " + DsinfoS.Ds.Tables[0].Rows[i]["functionalcategory"];

                DsinfoS.Ds.Tables[0].Rows[i]["fundcategory"] = DsinfoS.Ds.Tables[0].Rows[i]["fundcategorycode"] + " " + DsinfoS.Ds.Tables[0].Rows[i]["fundcategory"];
            }

            // Remove throws if any of these five columns is missing, so every table passed in must
            // carry all of them.
            DsinfoS.Ds.Tables[0].Columns.Remove("agencycode");
            DsinfoS.Ds.Tables[0].Columns.Remove("disbursetypecode");
            DsinfoS.Ds.Tables[0].Columns.Remove("economiccategorycode");
            DsinfoS.Ds.Tables[0].Columns.Remove("functionalcategorycode");
            DsinfoS.Ds.Tables[0].Columns.Remove("fundcategorycode");

            return DsinfoS;
        }

        /// <summary>
        /// 部门员工是否有提交的审核
        /// </summary>
        /// <param name="ManagerId"></param>
        /// <param name="State"></param>
        /// <returns></returns>
        public bool Exist(string ManagerId, string State)
        {
            return ZBQuotaUseDAO.Exist(ManagerId, State);
        }

        /// <summary>
        /// 根据指标主键查询编号
        /// </summary>
        /// <param name="Id">指标主键</param>
        /// <returns></returns>
        public String GetIouId(string Id)
        {
            return ZBQuotaProjectDAO.GetIouId(Id);
        }

        /// <summary>
        /// 年度、分配单位，所有指标
        /// </summary>
        /// <param name="Years">年度</param>
        /// <param name="ArrAgencyCode">分配单位</param>
        /// <param name="DisburseType">付款方式</param>
        /// <param name="EconomicCategory">经济分类</param>
        /// <param name="FunctionalCategory">功能分类</param>
        /// <param name="FundCategory">资金性质</param>
        /// <param name="DateStar">查询开始日期</param>
        /// <param name="DateEnd">查询结束日期</param>
        public int Rows(string Years, string[] ArrAgencyCode, string DisburseType, string EconomicCategory, string FunctionalCategory, string FundCategory, DateTime DateStar, DateTime DateEnd)
        {
            // Counts the rows matching the same filters as the paged Select overload that takes an
            // array of agency codes.
            return ZBQuotaDAO.Rows(Years, ArrAgencyCode, DisburseType, EconomicCategory, FunctionalCategory, FundCategory, DateStar, DateEnd);
        }

        /// <summary>
        /// 返回指标总行数
        /// </summary>
        /// <param name="Years">年度</param>
        /// <param name="Agency"></param>
        /// <param name="DisburseType">付款方式</param>
        /// <param name="EconomicCategory">经济分类</param>
        /// <param name="FunctionalCategory">功能分类</param>
        /// <param name="FundCategory">资金性质</param>
        /// <param name="DateStar">查询开始日期</param>
        /// <param name="DateEnd">查询结束日期</param>
        /// <param name="Iouid">指标编号</param>
        /// <returns></returns>
        public int Rows(string Years, string Agency, string DisburseType, string EconomicCategory, string FunctionalCategory,
            string FundCategory, DateTime DateStar, DateTime DateEnd, string Iouid)
        {
            // Counts the rows matching the same filters as the paged single-agency Select
            // overload.
            return ZBQuotaDAO.Rows(Years, Agency, DisburseType, EconomicCategory, FunctionalCategory, FundCategory, DateStar, DateEnd, Iouid);
        }

        /// <summary>
        /// 年度、分配单位，所有指标
        /// </summary>
        /// <param name="Years">年度</param>
        /// <param name="Agency"></param>
        /// <param name="DisburseType">付款方式</param>
        /// <param name="EconomicCategory">经济分类</param>
        /// <param name="FunctionalCategory">功能分类</param>
        /// <param name="FundCategory">资金性质</param>
        /// <param name="DateStar">查询开始日期</param>
        /// <param name="DateEnd">查询结束日期</param>
        /// <param name="Iouid">指标编码</param>
        /// <param name="PageNum">页码</param>
        /// <param name="PageRows">每页行数</param>
        public DataSetInfo SelectRemainOnlyNot0(string Years, string Agency, string DisburseType, string EconomicCategory, string FunctionalCategory,
         string FundCategory, DateTime DateStar, DateTime DateEnd, string Iouid, int PageNum, int PageRows)
        {
            // Fetches every matching quota unpaged. Remain is computed per row from the use
            // records, so the filtering on it and the paging must both happen here in memory.
            dsinfo = ZBQuotaDAO.SelectAll(Years, Agency, DisburseType, EconomicCategory, FunctionalCategory, FundCategory, DateStar, DateEnd, Iouid);

            if (dsinfo.StrException != null)
                return dsinfo;

            var dt = dsinfo.Ds.Tables[0];
            // Schema-only copy that collects the quotas with money left.
            var dtn = dt.Clone();
            for (var i = 0; i < dt.Rows.Count; i++)
            {
                var decAmount = Convert.ToDecimal(dt.Rows[i]["money"].ToString());
                var decUse = ZBQuotaUseDAO.Sum(dt.Rows[i]["id"].ToString());
                var decRemain = decAmount - decUse;
                // Same percentage as the other list queries; a zero allocation gives 0.
                var decBl = decAmount != 0 ? Math.Round(decRemain * 100 / decAmount, 2) : 0;

                dt.Rows[i]["used"] = decUse;
                dt.Rows[i]["remain"] = decRemain;
                dt.Rows[i]["ratio"] = decBl;
                // Only quotas with a positive balance are kept; fully paid or overdrawn quotas are
                // dropped.
                if (decRemain > 0)
                {
                    dtn.ImportRow(dt.Rows[i]);
                }
            }
            dsinfo.Ds.Tables.Clear();
            // The filtered table is paged by LSPublicBLL.DtPage, with apptime passed as the key
            // column, and then formatted. Only that page is returned.
            dsinfo.Ds.Tables.Add(FormatTableQuota(LSPublicBLL.DtPage(dtn, "apptime", PageNum, PageRows)));
            // DsRowsCount holds the filtered total before paging. For example, 23 rows with a
            // balance at 10 per page give three pages.
            dsinfo.DsRowsCount = dtn.Rows.Count;
            return dsinfo;
        }

        /// <summary>
        /// 年度、分配单位，所有指标使用情况
        /// </summary>
        /// <param name="Years">年度</param>
        /// <param name="AgencyCode">指标编号</param>
        /// <param name="DisburseType">付款方式</param>
        /// <param name="EconomicCategory">经济分类</param>
        /// <param name="FunctionalCategory">功能分类</param>
        /// <param name="FundCategory">资金性质</param>
        /// <param name="DateStar">查询开始日期</param>
        /// <param name="DateEnd">查询结束日期</param>
        /// <param name="State">使用状态</param>
        /// <param name="Iouid">指标编号</param>
        /// <param name="Money">使用金额</param>
        /// <param name="CheckerId">支付状态（备用，审核人ID）</param>
        public int UseRows(string Years, string AgencyCode, string DisburseType, string EconomicCategory, string FunctionalCategory, string FundCategory, DateTime DateStar, DateTime DateEnd, string State, string Iouid, String Money, string CheckerId)
        {
            // Counts use records for the single-agency filters, which include a project number.
            return ZBQuotaUseDAO.Rows(Years, AgencyCode, DisburseType, EconomicCategory, FunctionalCategory, FundCategory, DateStar, DateEnd, State, Iouid, Money, CheckerId);
        }

        /// <summary>
        /// 年度、分配单位，所有指标
        /// </summary>
        /// <param name="Years">年度</param>
        /// <param name="ArrAgencyCode">分配单位</param>
        /// <param name="DisburseType">付款方式</param>
        /// <param name="EconomicCategory">经济分类</param>
        /// <param name="FunctionalCategory">功能分类</param>
        /// <param name="FundCategory">资金性质</param>
        /// <param name="DateStar">查询开始日期</param>
        /// <param name="DateEnd">查询结束日期</param>
        /// <param name="State">审核状态</param>
        /// <param name="Money">使用总额</param>
        /// <param name="CheckerId">支付状态（备用，审核人ID）</param>
        public int UseRows(string Years, string[] ArrAgencyCode, string DisburseType, string EconomicCategory, string FunctionalCategory,
            string FundCategory, DateTime DateStar, DateTime DateEnd, string State, String Money, string CheckerId)
        {
            // Counts use records for the same filters as the SelectUse overloads that take an
            // array of agency codes.
            return ZBQuotaUseDAO.Rows(Years, ArrAgencyCode, DisburseType, EconomicCategory, FunctionalCategory, FundCategory, DateStar, DateEnd, State, Money, CheckerId);
        }

        /// <summary>
        /// 把DataTable中的指标数据格式化，app接口用，
        /// combox显示为“编码 名称”，并移除多余编码列
        /// </summary>
        /// <returns></returns>
        private DataTable FormatTableQuota(DataTable Dt)
        {
            // A null table is returned as null. Otherwise the table is changed in place and the
            // same instance is returned.
            if (Dt != null)
            {
                for (var i = 0; i < Dt.Rows.Count; i++)
                {
                    // Each name cell becomes the code, a space and the name. This must happen
                    // before the code columns are removed below.
                    Dt.Rows[i]["agency"] = Dt.Rows[i]["agencycode"] + " " + Dt.Rows[i]["agency"];

                    Dt.Rows[i]["disbursetype"] = Dt.Rows[i]["disbursetypecode"] + " " + Dt.Rows[i]["disbursetype"];

                    Dt.Rows[i]["economiccategory"] = Dt.Rows[i]["economiccategorycode"] + " " + Dt.Rows[i]["economiccategory"];

                    Dt.Rows[i]["functionalcategory"] = Dt.Rows[i]["functionalcategorycode"] + " " + Dt.Rows[i]["functionalcategory"];

                    Dt.Rows[i]["fundcategory"] = Dt.Rows[i]["fundcategorycode"] + " " + Dt.Rows[i]["fundcategory"];
                }

                // Remove throws if any of these five code columns is missing, so every caller's
                // table must carry all of them.
                Dt.Columns.Remove("agencycode");
                Dt.Columns.Remove("disbursetypecode");
                Dt.Columns.Remove("economiccategorycode");
                Dt.Columns.Remove("functionalcategorycode");
                Dt.Columns.Remove("fundcategorycode");

                // Renames are conditional, so callers can pass different column sets. Here money
                // is labelled as the allocated amount, whereas FormatTableUse labels it as a
                // payment amount.
                if (Dt.Columns.Contains("years"))
                {
                    Dt.Columns["years"].ColumnName = "预算年度";
                }
                if (Dt.Columns.Contains("agency"))
                {
                    Dt.Columns["agency"].ColumnName = "预算单位";
                }
                if (Dt.Columns.Contains("iouid"))
                {
                    Dt.Columns["iouid"].ColumnName = "指标编号";
                }
                if (Dt.Columns.Contains("title"))
                {
                    Dt.Columns["title"].ColumnName = "指标项目";
                }
                if (Dt.Columns.Contains("disbursetype"))
                {
                    Dt.Columns["disbursetype"].ColumnName = "支付方式";
                }
                if (Dt.Columns.Contains("economiccategory"))
                {
                    Dt.Columns["economiccategory"].ColumnName = "经济分类";
                }
                if (Dt.Columns.Contains("functionalcategory"))
                {
                    Dt.Columns["functionalcategory"].ColumnName = "功能分类";
                }
                if (Dt.Columns.Contains("fundcategory"))
                {
                    Dt.Columns["fundcategory"].ColumnName = "资金性质";
                }
                if (Dt.Columns.Contains("allmoney"))
                {
                    Dt.Columns["allmoney"].ColumnName = "项目金额";
                }
                if (Dt.Columns.Contains("money"))
                {
                    Dt.Columns["money"].ColumnName = "分配金额";
                }
                if (Dt.Columns.Contains("note"))
                {
                    Dt.Columns["note"].ColumnName = "使用方向";
                }
                if (Dt.Columns.Contains("manager"))
                {
                    Dt.Columns["manager"].ColumnName = "管理员";
                }
                if (Dt.Columns.Contains("used"))
                {
                    Dt.Columns["used"].ColumnName = "支付金额";
                }
                if (Dt.Columns.Contains("remain"))
                {
                    Dt.Columns["remain"].ColumnName = "余额";
                }
                if (Dt.Columns.Contains("ratio"))
                {
                    Dt.Columns["ratio"].ColumnName = "余额比例";
                }
                if (Dt.Columns.Contains("apptime"))
                {
                    Dt.Columns["apptime"].ColumnName = "分配时间";
                }
            }
            return Dt;
        }

        /// <summary>
        /// 年度，预算单位，所有指标分配项目合计
        /// </summary>
        /// <param name="Years">年度</param>
        /// <param name="AgencyCode">指标编号</param>
        /// <param name="DisburseType">付款方式</param>
        /// <param name="EconomicCategory">经济分类</param>
        /// <param name="FunctionalCategory">功能分类</param>
        /// <param name="FundCategory">资金性质</param>
        /// <param name="DateStar">查询开始日期</param>
        /// <param name="DateEnd">查询结束日期</param>
        /// <param name="State">使用状态</param>
        /// <param name="Iouid">指标编号</param>
        /// <param name="PageNum">页码</param>
        /// <param name="PageRows">每页行数</param>
        /// <param name="Money">使用总额</param>
        /// <param name="CheckerId">审核人ID</param>
        /// <param name="Order">排序</param>
        public DataTable SelectUse(string Years, string AgencyCode, string DisburseType, string EconomicCategory, string FunctionalCategory, string FundCategory, DateTime DateStar, DateTime DateEnd, string State, string Iouid, int PageNum, int PageRows, string Money, string CheckerId, string Order)
        {
            // Single-agency variant that also filters by project number; paging and ordering are
            // done by the DAO.
            dsinfo = ZBQuotaUseDAO.Select(Years, AgencyCode, DisburseType, EconomicCategory, FunctionalCategory, FundCategory, DateStar, DateEnd, State, Iouid, PageNum, PageRows, Money, CheckerId, Order);
            DataTable dt = new DataTable();
            if (dsinfo.StrException == null)
            {
                // Formatting is applied only when the query succeeded; otherwise an empty table is
                // returned.
                dt = FormatTableUse(dsinfo.Ds.Tables[0]);
            }

            return dt;
        }

        /// <summary>
        /// 把DataTable中的指标数据格式化，app接口用，
        /// combox显示为“编码 名称”，并移除多余编码列
        /// </summary>
        /// <returns></returns>
        private DataTable FormatTableUse(DataTable Dt)
        {
            // Unlike FormatTableQuota, there is no null check, so callers pass only the table from
            // a successful DAO result.
            for (var i = 0; i < Dt.Rows.Count; i++)
            {
                Dt.Rows[i]["agency"] = Dt.Rows[i]["agencycode"] + " " + Dt.Rows[i]["agency"];

                Dt.Rows[i]["disbursetype"] = Dt.Rows[i]["disbursetypecode"] + " " + Dt.Rows[i]["disbursetype"];

                Dt.Rows[i]["economiccategory"] = Dt.Rows[i]["economiccategorycode"] + " " + Dt.Rows[i]["economiccategory"];

                Dt.Rows[i]["functionalcategory"] = Dt.Rows[i]["functionalcategorycode"] + " " + Dt.Rows[i]["functionalcategory"];

                Dt.Rows[i]["fundcategory"] = Dt.Rows[i]["fundcategorycode"] + " " + Dt.Rows[i]["fundcategory"];
            }

            // Remove throws when a code column is absent, so every use query must return all five
            // code columns.
            Dt.Columns.Remove("agencycode");
            Dt.Columns.Remove("disbursetypecode");
            Dt.Columns.Remove("economiccategorycode");
            Dt.Columns.Remove("functionalcategorycode");
            Dt.Columns.Remove("fundcategorycode");

            if (Dt.Columns.Contains("years"))
            {
                Dt.Columns["years"].ColumnName = "预算年度";
            }
            if (Dt.Columns.Contains("agency"))
            {
                Dt.Columns["agency"].ColumnName = "预算单位";
            }
            if (Dt.Columns.Contains("iouid"))
            {
                Dt.Columns["iouid"].ColumnName = "指标编号";
            }
            if (Dt.Columns.Contains("title"))
            {
                Dt.Columns["title"].ColumnName = "指标项目";
            }
            // quotanote is the note carried over from the quota; it gets the use-direction header,
            // while note becomes the payment remark.
            if (Dt.Columns.Contains("quotanote"))
            {
                Dt.Columns["quotanote"].ColumnName = "使用方向";
            }
            if (Dt.Columns.Contains("disbursetype"))
            {
                Dt.Columns["disbursetype"].ColumnName = "支付方式";
            }
            if (Dt.Columns.Contains("economiccategory"))
            {
                Dt.Columns["economiccategory"].ColumnName = "经济分类";
            }
            if (Dt.Columns.Contains("functionalcategory"))
            {
                Dt.Columns["functionalcategory"].ColumnName = "功能分类";
            }
            if (Dt.Columns.Contains("fundcategory"))
            {
                Dt.Columns["fundcategory"].ColumnName = "资金性质";
            }
            if (Dt.Columns.Contains("money"))
            {
                // In use records, money is the payment amount and manager is labelled as the
                // reviewer, unlike in the quota formatting.
                Dt.Columns["money"].ColumnName = "支付金额";
            }
            if (Dt.Columns.Contains("note"))
            {
                Dt.Columns["note"].ColumnName = "支付备注";
            }
            if (Dt.Columns.Contains("manager"))
            {
                Dt.Columns["manager"].ColumnName = "审核人";
            }
            if (Dt.Columns.Contains("apptime"))
            {
                Dt.Columns["apptime"].ColumnName = "使用时间";
            }

            //双人复审相关属性
            if (Dt.Columns.Contains("checkstate"))
            {
                // Review columns are renamed only when present. The list queries keep them, while
                // Select(IouId, AgencyCode) and SelectIouId remove them before calling
                // FormatTableQuota.
                Dt.Columns["checkstate"].ColumnName = "复审状态";
            }
            if (Dt.Columns.Contains("checker"))
            {
                Dt.Columns["checker"].ColumnName = "复审人";
            }
            if (Dt.Columns.Contains("checkdate"))
            {
                Dt.Columns["checkdate"].ColumnName = "复审时间";
            }
            return Dt;
        }

        /// <summary>
        /// 年度、分所有指标导出
        /// </summary>
        /// <param name="Years">年度</param>
        /// <param name="Agency"></param>
        /// <param name="DisburseType">付款方式</param>
        /// <param name="EconomicCategory">经济分类</param>
        /// <param name="FunctionalCategory">功能分类</param>
        /// <param name="FundCategory">资金性质</param>
        /// <param name="DateStar">查询开始日期</param>
        /// <param name="DateEnd">查询结束日期</param>
        /// <param name="Iouid">指标编码</param>
        public DataTable SelectRemainOnlyNot0All(string Years, string Agency, string DisburseType, string EconomicCategory, string FunctionalCategory,
         string FundCategory, DateTime DateStar, DateTime DateEnd, string Iouid)
        {
            // Export variant of SelectRemainOnlyNot0 without paging or display formatting, so the
            // code columns remain.
            DataTable dtCopy = new DataTable();

            dsinfo = ZBQuotaDAO.SelectAll(Years, Agency, DisburseType, EconomicCategory, FunctionalCategory, FundCategory, DateStar, DateEnd, Iouid);
            if (dsinfo.StrException == null)
            {
                var dt = dsinfo.Ds.Tables[0];
                // Schema-only copy that receives the rows with a positive balance.
                dtCopy = dt.Clone();

                for (var i = 0; i < dt.Rows.Count; i++)
                {
                    var decAmount = Convert.ToDecimal(dt.Rows[i]["money"].ToString());
                    var decUse = ZBQuotaUseDAO.Sum(dt.Rows[i]["id"].ToString());
                    var decRemain = decAmount - decUse;
                    // Example: money 500 with 500 used gives remain 0 and ratio 0.00, and the row
                    // is then left out below.
                    var decBl = decAmount != 0 ? Math.Round(decRemain * 100 / decAmount, 2) : 0;

                    dt.Rows[i]["used"] = decUse;
                    dt.Rows[i]["remain"] = decRemain;
                    dt.Rows[i]["ratio"] = decBl;
                    // Only quotas with money left are exported.
                    if (decRemain > 0)
                    {
                        dtCopy.ImportRow(dt.Rows[i]);
                    }
                }
            }
            // On a DAO error an empty table with no columns is returned.
            return dtCopy;
        }

        /// <summary>
        /// 年度、分配单位，所有指标分配项目合计
        /// </summary>
        /// <param name="Years">年度</param>
        /// <param name="DateStar">查询开始日期</param>
        /// <param name="DateEnd">查询结束日期</param>
        /// <param name="DisburseType">付款方式</param>
        /// <param name="EconomicCategory">经济分类</param>
        /// <param name="FunctionalCategory">功能分类</param>
        /// <param name="FundCategory">资金性质</param>
        public DataTable SelectAllSum(string Years, DateTime DateStar, DateTime DateEnd, string DisburseType, string EconomicCategory, string FunctionalCategory, string FundCategory)
        {
            // Allocation totals per agency and used totals per agency come from two separate
            // queries and are joined here by agencycode.
            DataTable dt = ZBQuotaDAO.SelectAllSum(Years, DateStar, DateEnd, DisburseType, EconomicCategory, FunctionalCategory, FundCategory);
            // dt2 is expected to carry agencycode and usedmoney, the two columns read from it
            // below.
            DataTable dt2 = ZBQuotaUseDAO.SelectAllSum(Years, DateStar, DateEnd, DisburseType, EconomicCategory, FunctionalCategory, FundCategory);

            decimal decimalTotalMoney = 0;
            decimal decimalTotalUsed = 0;

            // If either query returns null, dt is returned as it came, without computed figures, a
            // totals row or renamed headers.
            if (dt != null && dt2 != null)
            {
                // 遍历dt表格的每一行，检查dt2表格中是否存在相同的预算单位编码
                foreach (DataRow row in dt.Rows)
                {
                    // Each allocation row is matched to its used total by agency code.
                    string agencyCode = row["agencycode"].ToString();
                    // Starts at 0 for agencies with no payments. The lookup below doubles single
                    // quotes so the code is a valid string literal in the DataTable.Select filter.
                    decimal decimalUsed = 0;

                    // 在dt2表格中查找相同的预算单位编码
                    DataRow[] matchingRows = dt2.Select($"agencycode = '{agencyCode.Replace("'", "''")}'");

                    // 如果找到了相同的行，则获取usedmoney的金额并赋值给对应的used行
                    if (matchingRows.Length == 1)
                    {
                        // Only an exact single match is used; no match, or more than one, leaves
                        // used at 0.
                        decimalUsed = Convert.ToDecimal(matchingRows[0]["usedmoney"]);
                    }
                    row["used"] = decimalUsed;

                    // 计算余额，并将余额赋值给对应的remain行
                    decimal totalMoney = Convert.ToDecimal(row["total_money"]);  // 分配总金额
                    // Example: total 2000 with 500 used gives remain 1500 and ratio 1500 / 2000 =
                    // 0.75, stored as 75.00. A total of 0 or less gives ratio 0.
                    decimal remain = totalMoney - decimalUsed;  // 计算余额
                    row["remain"] = remain;

                    // 计算比例值，除数为0时设置比例为0
                    decimal ratio = totalMoney > 0 ? remain / totalMoney : 0;

                    // 将四舍五入的结果转换为两位小数并赋值给对应的比例行
                    row["ratio"] = Math.Round(ratio * 100, 2);

                    // 增加合计值
                    decimalTotalMoney += totalMoney;
                    // Grand totals accumulate the allocated and used amounts of every agency row
                    // for the summary row.
                    decimalTotalUsed += decimalUsed;
                }

                // 计算总余额
                decimal decimalTotalRemain = decimalTotalMoney - decimalTotalUsed;

                // 计算总比例值，除数为0时设置比例为0
                decimal decimalTotalRatio = decimalTotalMoney > 0 ? decimalTotalRemain / decimalTotalMoney : 0;

                // 在表格底部插入一行，显示总合计
                DataRow newRow = dt.NewRow();
                // The totals row has no agencycode. Its ratio is computed from the grand totals,
                // not as an average of the per-row ratios.
                newRow["agency"] = "合计";
                newRow["total_money"] = decimalTotalMoney;
                newRow["used"] = decimalTotalUsed;
                newRow["remain"] = decimalTotalRemain;
                newRow["ratio"] = Math.Round(decimalTotalRatio * 100, 2);
                // Adding the row before the rename matters, because the row is filled by the
                // original column names.
                dt.Rows.Add(newRow);

                // Headers are renamed last, after all rows have been filled by column name.
                dt.Columns["agencycode"].ColumnName = "预算编码";
                dt.Columns["agency"].ColumnName = "预算单位";
                dt.Columns["total_money"].ColumnName = "分配金额";
                dt.Columns["used"].ColumnName = "支付金额";
                dt.Columns["remain"].ColumnName = "余额";
                dt.Columns["ratio"].ColumnName = "余额比例";
            }

            return dt;
        }

        /// <summary>
        /// 年度、分配单位，所有预算单位编码合计汇总
        /// </summary>
        /// <param name="Years">年度</param>
        /// <param name="Agency"></param>
        /// <param name="DisburseType">付款方式</param>
        /// <param name="EconomicCategory">经济分类</param>
        /// <param name="FunctionalCategory">功能分类</param>
        /// <param name="FundCategory">资金性质</param>
        public DataTable Select(string Years, string Agency, string DisburseType, string EconomicCategory, string FunctionalCategory,
            string FundCategory)
        {
            // Per-agency summary, returned exactly as the DAO builds it, with no recomputed
            // balances or formatting.
            return ZBQuotaDAO.Select(Years, Agency, DisburseType, EconomicCategory, FunctionalCategory, FundCategory);
        }
        #endregion
    }
}
