using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Text;

using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace ZB.DAL_SQL
{
    /// <summary>
    /// 指标使用（支付）记录 zb_quotause：审核人员（managerid/manager）录入，复审人员（checkerid/checker）复审，
    /// 状态 checkstate 为 待复审 → 复审通过 / 不通过。
    /// 查询条件中以“所有”开头的值（所有预算单位、所有支付方式、所有经济分类、所有功能分类、所有资金性质、所有状态、所有项目、所有审核人员）不作限制；
    /// 金额为空或不是数字时不作限制。列表的列依次为 id, years, agencycode, agency, iouid, title, quotanote（指标的使用方向）,
    /// 四个分类编码与名称, money, note, manager, apptime, checkstate, checker, checkdate, managerid, checkerid, quotaid。
    /// </summary>
    public class ZBQuotaUseDAO
    {
        readonly LSPublicClassDAO LSPCDAO = new LSPublicClassDAO();
        readonly LSExceptionDAO Exlog = new LSExceptionDAO();
        readonly LSConfigStringDAO ConfigstringDAO = new LSConfigStringDAO();

        private const string Columns = @"select zb_quotause.id
                    ,zb_quotause.years
                    ,zb_quotause.agencycode
                    ,zb_quotause.agency
                    ,zb_quotause.iouid
                    ,zb_quotaproject.title
                    ,zb_quota.note AS quotanote
                    ,zb_quotause.disbursetypecode
                    ,zb_quotause.economiccategorycode
                    ,zb_quotause.functionalcategorycode
                    ,zb_quotause.fundcategorycode
                    ,zb_disbursetype.name as disbursetype
                    ,zb_economiccategory.name as economiccategory
                    ,zb_functionalcategory.name as functionalcategory
                    ,zb_fundcategory.name as fundcategory
                    ,zb_quotause.money
                    ,zb_quotause.note
                    ,zb_quotause.manager
                    ,zb_quotause.apptime
                    ,zb_quotause.checkstate
                    ,zb_quotause.checker
                    ,zb_quotause.checkdate
                    ,zb_quotause.managerid
                    ,zb_quotause.checkerid
                    ,zb_quotause.quotaid ";

        private const string From = @" from [zb_quotause]
                     left join zb_quota ON zb_quotause.quotaid=zb_quota.id
                     left join zb_quotaproject ON zb_quotause.iouid=zb_quotaproject.iouid
                     left join zb_disbursetype ON zb_quotause.disbursetypecode=zb_disbursetype.code
                     left join zb_economiccategory ON zb_quotause.economiccategorycode=zb_economiccategory.code
                     left join zb_functionalcategory ON zb_quotause.functionalcategorycode=zb_functionalcategory.code
                     left join zb_fundcategory ON zb_quotause.fundcategorycode=zb_fundcategory.code ";

        #region --- 添加、修改、删除 ---

        /// <summary>
        /// 插入一条支付记录，状态为“待复审”，并把指标余额 zb_quota.remain 改为 Remain。
        /// </summary>
        public TransitInfo Ins(string AgencyCode, string Agency, int Years, string IouId, string QuotaId, string DisburseTypeCode,
            string EconomicCategoryCode, string FunctionalCategoryCode, string FundCategoryCode, decimal Money, decimal Remain,
            string Note, string ManagerId, string Manager)
        {
            TransitInfo trinfo = Execute("ZBQuotaUseDAO.cs Ins", "插入指标使用异常。",
                @"INSERT INTO zb_quotause ([agencycode],[agency],[years],[iouid],[quotaid],[disbursetypecode],[economiccategorycode],
                    [functionalcategorycode],[fundcategorycode],[money],[note],[managerid],[manager],[apptime],[checkstate])
                    VALUES (@agencycode,@agency,@years,@iouid,@quotaid,@disbursetypecode,@economiccategorycode,
                    @functionalcategorycode,@fundcategorycode,@money,@note,@managerid,@manager,@apptime,@checkstate)",
                "@agencycode", AgencyCode, "@agency", Agency, "@years", Years, "@iouid", IouId, "@quotaid", QuotaId,
                "@disbursetypecode", DisburseTypeCode, "@economiccategorycode", EconomicCategoryCode,
                "@functionalcategorycode", FunctionalCategoryCode, "@fundcategorycode", FundCategoryCode,
                "@money", Money, "@note", Note, "@managerid", ManagerId, "@manager", Manager, "@apptime", DateTime.Now, "@checkstate", "待复审");
            return trinfo.StrException != null ? trinfo : new ZBQuotaDAO().Update(QuotaId, Remain);
        }

        /// <summary>
        /// 复审：写入状态、复审人与复审时间
        /// </summary>
        public TransitInfo Check(string Id, string CheckState, string CheckerId, string Checker)
        {
            return Execute("ZBQuotaUseDAO.cs Check", "复审指标使用异常。",
                "UPDATE zb_quotause SET checkstate=@checkstate, checkerid=@checkerid, checker=@checker, checkdate=@checkdate WHERE id=@id",
                "@checkstate", CheckState, "@checkerid", CheckerId, "@checker", Checker, "@checkdate", DateTime.Now, "@id", Id);
        }

        /// <summary>
        /// 审核人员修改后重新提交：写入状态、支付备注与审核人员
        /// </summary>
        public TransitInfo Up(string Id, string CheckState, string Note, string ManagerId, string Manager)
        {
            return Execute("ZBQuotaUseDAO.cs Up", "修改指标使用异常。",
                "UPDATE zb_quotause SET checkstate=@checkstate, note=@note, managerid=@managerid, manager=@manager WHERE id=@id",
                "@checkstate", CheckState, "@note", Note, "@managerid", ManagerId, "@manager", Manager, "@id", Id);
        }

        /// <summary>
        /// 删除一条支付记录
        /// </summary>
        public TransitInfo Del(string Id)
        {
            return Execute("ZBQuotaUseDAO.cs Del", "删除指标使用异常。", "DELETE zb_quotause WHERE id=@id", "@id", Id);
        }

        #endregion

        #region --- 统计 ---

        /// <summary>
        /// 某指标的支付总额（无记录或出错时为 0）
        /// </summary>
        public decimal Sum(string QuotaId)
        {
            object obj = Scalar("ZBQuotaUseDAO.cs Sum", "SELECT SUM(money) FROM zb_quotause WHERE quotaid=@quotaid", "@quotaid", QuotaId);
            return obj == null || obj == DBNull.Value ? 0 : Convert.ToDecimal(obj, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 支付记录所属的指标编号（没有则为空字符串）
        /// </summary>
        public string GetQuotaId(string Id)
        {
            object obj = Scalar("ZBQuotaUseDAO.cs GetQuotaId", "SELECT quotaid FROM zb_quotause WHERE id=@id", "@id", Id);
            return obj == null || obj == DBNull.Value ? string.Empty : obj.ToString();
        }

        /// <summary>
        /// 某审核人员是否有某状态（如“不通过”）的支付记录
        /// </summary>
        public bool Exist(string ManagerId, string State)
        {
            object obj = Scalar("ZBQuotaUseDAO.cs Exist", "SELECT COUNT(*) FROM zb_quotause WHERE managerid=@managerid AND checkstate=@checkstate",
                "@managerid", ManagerId, "@checkstate", State);
            return obj != null && obj != DBNull.Value && Convert.ToInt32(obj, CultureInfo.InvariantCulture) > 0;
        }

        /// <summary>
        /// 支付记录中的全部年度
        /// </summary>
        public string[] GetYears()
        {
            DataSetInfo info = Query("ZBQuotaUseDAO.cs GetYears", "查询年度异常。", "select distinct years from [zb_quotause] Order by years");
            List<string> years = new List<string>();
            if (info.StrException == null)
            {
                foreach (DataRow row in info.Ds.Tables[0].Rows)
                {
                    years.Add(row[0].ToString());
                }
            }
            return years.ToArray();
        }

        /// <summary>
        /// 年度、日期范围、分类下各预算单位的支付总额：agencycode, usedmoney（出错时为空表）
        /// </summary>
        public DataTable SelectAllSum(string Years, DateTime DateStar, DateTime DateEnd, string DisburseType,
            string EconomicCategory, string FunctionalCategory, string FundCategory)
        {
            List<object> p = new List<object>();
            string where = Where(p, Years, null, "所有预算单位", DisburseType, EconomicCategory, FunctionalCategory, FundCategory,
                DateStar, DateEnd, "所有状态", "所有项目", string.Empty, "所有审核人员");
            DataSetInfo info = Query("ZBQuotaUseDAO.cs SelectAllSum", "查询指标使用合计异常。",
                "select zb_quotause.agencycode, SUM(zb_quotause.money) AS usedmoney from [zb_quotause] WHERE " + where +
                " GROUP BY zb_quotause.agencycode ORDER BY zb_quotause.agencycode", p.ToArray());
            return info.StrException == null ? info.Ds.Tables[0] : new DataTable();
        }

        #endregion

        #region --- 查询 ---

        /// <summary>
        /// 某预算单位当天的支付记录：id, iouid, note, money, apptime, checkstate
        /// </summary>
        public DataSetInfo SelectToday(string AgencyCode)
        {
            return Query("ZBQuotaUseDAO.cs SelectToday", "查询当天指标使用异常。",
                "select id, iouid, note, money, apptime, checkstate from [zb_quotause] WHERE agencycode=@agencycode AND apptime>=@today AND apptime<@tomorrow Order by apptime desc",
                "@agencycode", AgencyCode, "@today", DateTime.Today, "@tomorrow", DateTime.Today.AddDays(1));
        }

        /// <summary>
        /// 某复审人员（zb_agencychecker 中角色“复审”）所管预算单位中，某年度有待复审支付记录的单位：agencycode, agency
        /// </summary>
        public DataSetInfo SelectAgency(string Years, string StaffId)
        {
            return Query("ZBQuotaUseDAO.cs SelectAgency", "查询预算单位异常。",
                @"select distinct agencycode, agency from [zb_quotause] WHERE years=@years AND checkstate=@checkstate
                    AND agencycode IN (select agencycode from zb_agencychecker where staffid=@staffid AND role=@role) Order by agencycode",
                "@years", Years, "@checkstate", "待复审", "@staffid", StaffId, "@role", "复审");
        }

        /// <summary>
        /// 某指标的全部支付记录，新的在前
        /// </summary>
        public DataSetInfo SelectQuotaId(string QuotaId)
        {
            return Query("ZBQuotaUseDAO.cs SelectQuotaId", "查询指标使用异常。",
                Columns + From + " WHERE zb_quotause.quotaid=@quotaid Order by zb_quotause.apptime desc", "@quotaid", QuotaId);
        }

        /// <summary>
        /// 多个预算单位的支付记录（不分页）
        /// </summary>
        public DataSetInfo Select(string Years, string[] ArrAgencyCode, string DisburseType, string EconomicCategory, string FunctionalCategory,
            string FundCategory, DateTime DateStar, DateTime DateEnd, string State, string Money, string CheckerId, string Order)
        {
            return Select(Years, ArrAgencyCode, DisburseType, EconomicCategory, FunctionalCategory, FundCategory, DateStar, DateEnd, State, 0, 0, Money, CheckerId, Order);
        }

        /// <summary>
        /// 多个预算单位的支付记录，分页（PageRows 小于 1 时不分页）
        /// </summary>
        public DataSetInfo Select(string Years, string[] ArrAgencyCode, string DisburseType, string EconomicCategory, string FunctionalCategory,
            string FundCategory, DateTime DateStar, DateTime DateEnd, string State, int PageNum, int PageRows, string Money, string CheckerId, string Order)
        {
            List<object> p = new List<object>();
            string where = Where(p, Years, ArrAgencyCode, null, DisburseType, EconomicCategory, FunctionalCategory, FundCategory,
                DateStar, DateEnd, State, "所有项目", Money, CheckerId);
            return Query("ZBQuotaUseDAO.cs Select", "查询指标使用异常。",
                Columns + From + " WHERE " + where + OrderBy(Order) + LSPCDAO.Paging(PageNum, PageRows), p.ToArray());
        }

        /// <summary>
        /// 一个预算单位（或所有预算单位）、一个指标项目（或所有项目）的支付记录，分页（PageRows 小于 1 时不分页）
        /// </summary>
        public DataSetInfo Select(string Years, string AgencyCode, string DisburseType, string EconomicCategory, string FunctionalCategory,
            string FundCategory, DateTime DateStar, DateTime DateEnd, string State, string Iouid, int PageNum, int PageRows, string Money,
            string CheckerId, string Order)
        {
            List<object> p = new List<object>();
            string where = Where(p, Years, null, AgencyCode, DisburseType, EconomicCategory, FunctionalCategory, FundCategory,
                DateStar, DateEnd, State, Iouid, Money, CheckerId);
            return Query("ZBQuotaUseDAO.cs Select", "查询指标使用异常。",
                Columns + From + " WHERE " + where + OrderBy(Order) + LSPCDAO.Paging(PageNum, PageRows), p.ToArray());
        }

        /// <summary>
        /// 与 Select（一个预算单位、一个指标项目）相同条件的记录数（出错时为 0）
        /// </summary>
        public int Rows(string Years, string AgencyCode, string DisburseType, string EconomicCategory, string FunctionalCategory,
            string FundCategory, DateTime DateStar, DateTime DateEnd, string State, string Iouid, string Money, string CheckerId)
        {
            List<object> p = new List<object>();
            string where = Where(p, Years, null, AgencyCode, DisburseType, EconomicCategory, FunctionalCategory, FundCategory,
                DateStar, DateEnd, State, Iouid, Money, CheckerId);
            object obj = Scalar("ZBQuotaUseDAO.cs Rows", "SELECT COUNT(*) FROM zb_quotause WHERE " + where, p.ToArray());
            return obj == null || obj == DBNull.Value ? 0 : Convert.ToInt32(obj, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 与 Select（多个预算单位）相同条件的记录数（出错时为 0）
        /// </summary>
        public int Rows(string Years, string[] ArrAgencyCode, string DisburseType, string EconomicCategory, string FunctionalCategory,
            string FundCategory, DateTime DateStar, DateTime DateEnd, string State, string Money, string CheckerId)
        {
            List<object> p = new List<object>();
            string where = Where(p, Years, ArrAgencyCode, null, DisburseType, EconomicCategory, FunctionalCategory, FundCategory,
                DateStar, DateEnd, State, "所有项目", Money, CheckerId);
            object obj = Scalar("ZBQuotaUseDAO.cs Rows", "SELECT COUNT(*) FROM zb_quotause WHERE " + where, p.ToArray());
            return obj == null || obj == DBNull.Value ? 0 : Convert.ToInt32(obj, CultureInfo.InvariantCulture);
        }

        #endregion

        #region --- 内部 ---

        /// <summary>
        /// 条件（列名都带 zb_quotause. 前缀），值放入参数表 p。ArrAgencyCode 不为 null 时按其中的单位（空数组不取任何记录），
        /// 否则按 AgencyCode（以“所有”开头不限）。结束日期含当天。
        /// </summary>
        private static string Where(List<object> p, string Years, string[] ArrAgencyCode, string AgencyCode, string DisburseType,
            string EconomicCategory, string FunctionalCategory, string FundCategory, DateTime DateStar, DateTime DateEnd,
            string State, string Iouid, string Money, string CheckerId)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("zb_quotause.years=@years AND zb_quotause.apptime>=@DateStar AND zb_quotause.apptime<@DateEnd ");
            p.AddRange(new object[] { "@years", Years, "@DateStar", DateStar, "@DateEnd", DateEnd.Date.AddDays(1) });
            if (ArrAgencyCode != null)
            {
                if (ArrAgencyCode.Length == 0)
                {
                    sb.Append(" AND 1=0 ");
                }
                else
                {
                    sb.Append(" AND zb_quotause.agencycode IN (");
                    for (int i = 0; i < ArrAgencyCode.Length; i++)
                    {
                        sb.Append(i == 0 ? "@ac" + i : ",@ac" + i);
                        p.Add("@ac" + i);
                        p.Add(ArrAgencyCode[i] ?? string.Empty);
                    }
                    sb.Append(") ");
                }
            }
            else
            {
                Filter(sb, p, "agencycode", AgencyCode);
            }
            Filter(sb, p, "disbursetypecode", DisburseType);
            Filter(sb, p, "economiccategorycode", EconomicCategory);
            Filter(sb, p, "functionalcategorycode", FunctionalCategory);
            Filter(sb, p, "fundcategorycode", FundCategory);
            Filter(sb, p, "checkstate", State);
            Filter(sb, p, "iouid", Iouid);
            Filter(sb, p, "managerid", CheckerId);
            decimal money;
            if (decimal.TryParse((Money ?? string.Empty).Trim(), NumberStyles.Number, CultureInfo.InvariantCulture, out money))
            {
                sb.Append(" AND zb_quotause.money=@money ");
                p.Add("@money");
                p.Add(money);
            }
            return sb.ToString();
        }

        private static void Filter(StringBuilder sb, List<object> p, string strColumn, string strValue)
        {
            if (strValue == null || strValue.StartsWith("所有", StringComparison.Ordinal)) return;
            sb.Append(" AND zb_quotause." + strColumn + "=@" + strColumn + " ");
            p.Add("@" + strColumn);
            p.Add(strValue);
        }

        /// <summary>
        /// 排序：money（金额大的在前）、agencycode（按单位）、apptime 或其他值（新的在前）
        /// </summary>
        private static string OrderBy(string Order)
        {
            switch ((Order ?? string.Empty).Trim())
            {
                case "money":
                    return " Order by zb_quotause.money desc, zb_quotause.id desc ";
                case "agencycode":
                    return " Order by zb_quotause.agencycode, zb_quotause.apptime desc, zb_quotause.id desc ";
                default:
                    return " Order by zb_quotause.apptime desc, zb_quotause.id desc ";
            }
        }

        private SqlCommand Command(SqlConnection Con, string strSql, object[] nameValues)
        {
            SqlCommand Cmd = Con.CreateCommand();
            Cmd.CommandType = CommandType.Text;
            Cmd.CommandText = strSql;
            for (int i = 0; i + 1 < nameValues.Length; i += 2)
            {
                Cmd.Parameters.AddWithValue((string)nameValues[i], nameValues[i + 1] ?? DBNull.Value);
            }
            return Cmd;
        }

        private TransitInfo Execute(string strSource, string strError, string strSql, params object[] nameValues)
        {
            TransitInfo trinfo = new TransitInfo();
            using (SqlConnection Con = new SqlConnection(ConfigstringDAO.DecryptLsString()))
            {
                SqlCommand Cmd = Command(Con, strSql, nameValues);
                try
                {
                    Con.Open();
                    trinfo.SuccessRows = Cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    Exlog.InsException(strSource, ex.Message);
                    trinfo.StrException = strError;
                }
            }
            return trinfo;
        }

        private object Scalar(string strSource, string strSql, params object[] nameValues)
        {
            using (SqlConnection Con = new SqlConnection(ConfigstringDAO.DecryptLsString()))
            {
                SqlCommand Cmd = Command(Con, strSql, nameValues);
                try
                {
                    Con.Open();
                    return Cmd.ExecuteScalar();
                }
                catch (Exception ex)
                {
                    Exlog.InsException(strSource, ex.Message);
                    return null;
                }
            }
        }

        private DataSetInfo Query(string strSource, string strError, string strSql, params object[] nameValues)
        {
            DataSetInfo dsinfo = new DataSetInfo();
            using (SqlConnection Con = new SqlConnection(ConfigstringDAO.DecryptLsString()))
            {
                SqlCommand Cmd = Command(Con, strSql, nameValues);
                try
                {
                    DataSet ds = new DataSet();
                    new SqlDataAdapter(Cmd).Fill(ds);
                    dsinfo.Ds = ds;
                    dsinfo.DsRowsCount = ds.Tables[0].Rows.Count;
                }
                catch (Exception ex)
                {
                    Exlog.InsException(strSource, ex.Message);
                    dsinfo.StrException = strError;
                }
            }
            return dsinfo;
        }

        #endregion
    }
}
