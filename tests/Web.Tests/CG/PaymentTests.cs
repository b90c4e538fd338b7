using System;
using System.Linq;
using System.Text;
using CG.BLL;
using Xunit;

namespace Web.Tests.CG
{
    /// <summary>Payment plans, requests, quotas and payments.</summary>
    [Collection("Site")]
    public class PaymentTests
    {
        public PaymentTests()
        {
            Cg.Ensure();
        }

        private static string Today
        {
            get { return DateTime.Today.ToString("yyyy-MM-dd"); }
        }

        /// <summary>An accepted contract is planned on its settlement amount in two instalments; then it leaves PayPlan.</summary>
        [Fact]
        public void PaymentIsPlannedOnSettlement()
        {
            string id = Cg.Signed(checkstate: "是");
            Assert.NotEqual("", new CGPmCheck().Ins(id, "合同" + id, "", "", 2900, DateTime.Today, "验收合格", DateTime.Today.AddYears(1), Cg.Buyer, "采购人"));
            using (Site site = Base.Staff(Cg.Buyer))
            {
                Page page = site.Select(site.Get("/cg/show/pay/PayPlan.aspx"), "Gv", id);
                Assert.Contains("<span id=\"LbNote\">结算金额</span>", page.Html);
                page = site.Click(page, "btAddPay", Cg.Values("tbPayDate", Today, "tbPrice", "50%"));
                Assert.Contains("<span id=\"LbPriceA\">1450", page.Html);
                page = site.Click(page, "btAddPay", Cg.Values("tbPayDate", Today, "tbPrice", "100%"));
                Assert.False(page.IsServerError, page.Html);
                Assert.Equal(-1, site.Get("/cg/show/pay/PayPlan.aspx").RowOf("Gv", id));
            }
            Assert.Equal(2900m, new CgPayPlan().GetSumPrice(id));
            Assert.Equal("是", new CGApplication().GetPayPlan(id));
        }

        /// <summary>A contract awaiting its audit cannot be planned in full.</summary>
        [Fact]
        public void FullPlanWaitsForAudit()
        {
            string id = Cg.Signed(audit: "是");
            using (Site site = Base.Staff(Cg.Buyer))
            {
                Page page = site.Select(site.Get("/cg/show/pay/PayPlan.aspx"), "Gv", id);
                page = site.Click(page, "btAddPay", Cg.Values("tbPayDate", Today, "tbPrice", "100%"));
                Assert.Contains("该项目需要审计，待审计后完成付款计划。", page.Alerts);
            }
            Assert.Equal(0m, new CgPayPlan().GetSumPrice(id));
        }

        /// <summary>On PayPlanB (a contract without a fixed price) an instalment with a date but no amount is refused with a message.</summary>
        [Fact]
        public void OpenPriceInstalmentNeedsAnAmount()
        {
            string id = Cg.Signed();
            using (Site site = Base.Staff(Cg.Buyer))
            {
                Page page = site.Click(site.Get("/cg/show/pay/PayPlanB.aspx?Iouid=" + id), "btAddPay", Cg.Values("tbPayDate", Today, "tbPrice", ""));
                Assert.False(page.IsServerError, page.Html);
                Assert.Contains("请填入付款金额", page.Alerts);
            }
            Assert.Equal(0m, new CgPayPlan().GetSumPrice(id));
        }

        /// <summary>
        /// A contract signed on ContractEdit2 with its whole plan due today is offered on PayAdd; a request
        /// above what is unpaid is refused, the due amount is requested (cg_pay 计划).
        /// </summary>
        [Fact]
        public void PaymentIsRequested()
        {
            string id = Cg.Processing("直采", "是");
            CGContract contract = new CGContract();
            Assert.Null(contract.InsContract(id, "合同" + id, 0, "", Cg.Buyer, "采购人", "编辑", Cg.Dep, "").StrException);
            Assert.Null(contract.Up("合同" + id, Base.Unique("供应商"), "", "", "", "", "", "", "否", "否", 3000, Cg.Buyer, "采购人", "编辑", id, Cg.Dep, "是").StrException);
            Assert.Null(contract.Up1(id, "审批通过").StrException);
            using (Site site = Base.Staff(Cg.Buyer))
            {
                Page page = site.Get("/cg/show/contact/ContractEdit2.aspx?iouid=" + id);
                page = site.Click(page, "btAddPay", Cg.Values("tbPayDate", Today, "tbPrice", "100%"));
                page = site.ClickLink(page, "ddlState", Cg.Values("ddlState", "完成"));
                page = site.Upload(page, "btAddNotice", "FileUpload1", "signed.pdf", Encoding.ASCII.GetBytes("%PDF-1.4 signed"),
                    Cg.Values("ddlState", "完成", "tbSigndate", Today, "tbEnddate", DateTime.Today.AddYears(1).ToString("yyyy-MM-dd"), "tbSignname", "签约人"));
                Assert.Equal("项目实施", new CGContract().Select(id).Rows[0]["state"].ToString());
                page = site.Select(site.Get("/cg/show/pay/PayAdd.aspx"), "gv1", id);
                Assert.Equal("3000", page.Field("tbplanMoney").Split('.')[0]);
                Assert.Contains("付款金额太大。", site.Click(page, "btAddNotice", Cg.Values("tbplanMoney", "3000.01")).Alerts);
                page = site.Click(page, "btAddNotice");
                Assert.False(page.IsServerError, page.Html);
                Assert.NotEqual(-1, page.RowOf("gvPayList", id));
            }
            var pay = new CGPay().SelectPay(id).Rows.Cast<System.Data.DataRow>().Single();
            Assert.Equal("计划", pay["state"].ToString());
            Assert.Equal(3000m, Convert.ToDecimal(pay["planmoney"]));
        }

        /// <summary>A signed contract (3000) planned in full for today with one payment request of <paramref name="funds"/>.</summary>
        private static string Requested(string funds = "常规支付")
        {
            string id = Cg.Signed(funds: funds);
            Assert.Null(new CgPayPlan().Ins(id, "合同" + id, 1, 3000, "付至100%", DateTime.Today).StrException);
            Assert.Null(new CGApplication().UpPayPlan(id, "是").StrException);
            Assert.Null(new CGPay().Ins(id, "合同" + id, Cg.Dep, funds, 1, DateTime.Today, 3000, "计划", Cg.Buyer, "采购人", "计划付至合同金额100%").StrException);
            return id;
        }

        /// <summary>Finance pays a request in full (常规支付): cg_pay 完成 with the amount and voucher, the application paid.</summary>
        [Fact]
        public void RequestIsPaid()
        {
            string id = Requested();
            using (Site site = Base.Staff(Cg.Finance()))
            {
                Page page = site.Select(site.Get("/cg/show/pay/Pay.aspx"), "gvPayList", id);
                Assert.Equal("3000", page.Field("tbMoney").Split('.')[0]);
                Assert.Contains("付款时间不能晚于当前时间。", site.Click(page, "btUp", Cg.Values("tbPayDate", DateTime.Today.AddDays(2).ToString("yyyy-MM-dd"))).Alerts);
                page = site.Click(page, "btUp", Cg.Values("tbDocId", "凭001"));
                Assert.False(page.IsServerError, page.Html);
                Assert.Equal(-1, page.RowOf("gvPayList", id));
            }
            var pay = new CGPay().SelectPay(id).Rows.Cast<System.Data.DataRow>().Single();
            Assert.Equal("完成|3000|凭001", pay["state"] + "|" + Convert.ToDecimal(pay["money"]).ToString("0") + "|" + pay["docid"]);
            Assert.Equal("是", Cg.App(id)["pay"].ToString());
        }

        /// <summary>The quota allocated to a payment request (the row with a negative amount).</summary>
        private static System.Data.DataRow Quota(string payId)
        {
            return new CGQuota().SelectQuota("所有", "所有", "所有", DateTime.Today.AddDays(-1), DateTime.Now.AddMinutes(1), "").Ds.Tables[0]
                .Rows.Cast<System.Data.DataRow>().Single(r => r["payid"].ToString() == payId && Convert.ToDecimal(r["money"]) < 0);
        }

        /// <summary>
        /// A 专项支付 request gets a quota (QuotaAllocation); paying above it is refused, paying
        /// below it closes the quota and gives the rest back to the balance.
        /// </summary>
        [Fact]
        public void QuotaIsAllocatedAndPaymentStaysWithinIt()
        {
            string id = Requested("专项支付");
            string payId = new CGPay().SelectPay(id).Rows[0]["id"].ToString();
            using (Site site = Base.Staff(Cg.Finance()))
            {
                Page page = site.Select(site.Get("/cg/show/pay/Pay.aspx"), "gvPayList", id);
                Assert.Contains("此项目资金来源为专项资金，需要核定额度后才能支付。", page.Alerts);
                page = site.Select(site.Get("/cg/show/quota/QuotaAllocation.aspx"), "gvPayList", id);
                page = site.Click(page, "btUp", Cg.Values("TbMoney", "2500"));
                Assert.False(page.IsServerError, page.Html);
                Assert.Equal(-1, page.RowOf("gvPayList", id));
                Assert.Equal("已分配|-2500", Quota(payId)["state"] + "|" + Convert.ToDecimal(Quota(payId)["money"]).ToString("0"));
                decimal balance = new CGQuota().DBalance();
                page = site.Select(site.Get("/cg/show/pay/Pay.aspx"), "gvPayList", id);
                Assert.Contains("支付金额大于审批额度，无法支付。", site.Click(page, "btUp", Cg.Values("tbMoney", "2600")).Alerts);
                page = site.Click(page, "btUp", Cg.Values("tbMoney", "2400"));
                Assert.False(page.IsServerError, page.Html);
                Assert.Equal(balance + 100, new CGQuota().DBalance());
            }
            Assert.Equal("完成", new CGPay().SelectPay(id).Rows[0]["state"].ToString());
            Assert.Equal("完成", new CGQuota().GetState(Quota(payId)["id"].ToString()));
        }

        /// <summary>The finance manager adds quota for a funding institution; an unused allocation is taken back.</summary>
        [Fact]
        public void QuotaIsAddedAndRecovered()
        {
            string institution = Base.Unique("财政");
            Assert.Null(new CGSystem().InsDepartment(institution).StrException);
            string payId = Base.Unique("P");
            Assert.Null(new CGQuota().InsQuota(Cg.Dep, -500, payId, "项目" + payId, payId, "", "", "已分配", Cg.Finance(), "财务").StrException);
            using (Site site = Base.Staff(Cg.Finance()))
            {
                Page page = site.Get("/cg/show/quota/Quota.aspx");
                decimal balance = new CGQuota().DBalance();
                page = site.Click(page, "btAdd", Cg.Values("DdlAddDepartment", institution, "TbMoney", "10000", "tbNote", "拨款" + institution));
                Assert.False(page.IsServerError, page.Html);
                Assert.Contains("拨款" + institution, page.Html);
                Assert.Equal(balance + 10000, new CGQuota().DBalance());
                page = site.ClickLink(page, page.LinkIn("GridView1", "项目" + payId, "LinkButton1"));
                Assert.False(page.IsServerError, page.Html);
                Assert.Equal(balance + 10500, new CGQuota().DBalance());
            }
            Assert.Equal("完成", new CGQuota().GetState(Quota(payId)["id"].ToString()));
        }

        /// <summary>Finance corrects a paid record (voucher, file) on PayView, then undoes it: the record goes, the application is unpaid.</summary>
        [Fact]
        public void PaidRecordIsCorrectedAndUndone()
        {
            string id = Cg.Signed();
            Assert.Null(new CGPay().Ins(id, "合同" + id, Cg.Dep, "常规支付", 1, DateTime.Today, 3000, DateTime.Today, 3000, "凭001", "付至100%", "完成", Cg.Buyer, "采购人").StrException);
            Assert.Null(new CGApplication().UpPay(id, "是").StrException);
            using (Site site = Base.Staff(Cg.Finance()))
            {
                Page page = site.Select(site.Get("/cg/show/pay/PayView.aspx"), "gvPayList", id);
                page = site.ClickLink(page, "GridView1", null, "Select$0");
                page = site.Upload(page, "btUp", "FileUpload1", "voucher.pdf", Encoding.ASCII.GetBytes("%PDF-1.4 voucher"), Cg.Values("tbDocId", "凭002"));
                Assert.False(page.IsServerError, page.Html);
                var pay = new CGPay().SelectPay(id).Rows[0];
                Assert.Equal("凭002", pay["docid"].ToString());
                Assert.Contains("voucher.pdf", pay["attachment"].ToString());
                page = site.ClickLink(page, "GridView1", null, "Select$0");
                page = site.Click(page, "BtDel");
                Assert.False(page.IsServerError, page.Html);
            }
            Assert.Equal(0, new CGPay().SelectPay(id).Rows.Count);
            Assert.Equal("否", Cg.App(id)["pay"].ToString());
        }

        /// <summary>PayView's period ends with its last day: a payment made today is not listed up to yesterday.</summary>
        [Fact]
        public void PaidRecordsStayWithinPeriod()
        {
            string id = Cg.Signed();
            Assert.Null(new CGPay().Ins(id, "合同" + id, Cg.Dep, "常规支付", 1, DateTime.Today, 3000, DateTime.Today, 3000, "凭001", "付至100%", "完成", Cg.Buyer, "采购人").StrException);
            string from = DateTime.Today.AddDays(-7).ToString("yyyy-MM-dd");
            using (Site site = Base.Staff(Cg.Finance()))
            {
                Page page = site.Get("/cg/show/pay/PayView.aspx");
                Page upToYesterday = site.Click(page, "btCha", Cg.Values("tbDate", from, "tbDate1", DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd"), "tbApp", id));
                Assert.False(upToYesterday.IsServerError, upToYesterday.Html);
                Assert.Equal(-1, upToYesterday.RowOf("gvPayList", id));
                Assert.NotEqual(-1, site.Click(page, "btCha", Cg.Values("tbDate", from, "tbDate1", Today, "tbApp", id)).RowOf("gvPayList", id));
            }
        }

        /// <summary>The buyer prints the request (PayPrint, from PayAdd) and, once paid, sees it on PayView1.</summary>
        [Fact]
        public void RequestIsPrintedAndPaidRecordShown()
        {
            string id = Requested();
            using (Site site = Base.Staff(Cg.Buyer))
            {
                Page page = site.Click(site.Select(site.Get("/cg/show/pay/PayAdd.aspx"), "gvPayList", id), "btPayPrint");
                Assert.Contains("PayPrint.aspx?iouid=" + id, page.Html);
                Assert.Contains("本次为第1次付款，计划支付3000", site.Get("/cg/show/pay/PayPrint.aspx?iouid=" + id).Html);
                string payId = new CGPay().SelectPay(id).Rows[0]["id"].ToString();
                Assert.Null(new CGPay().Up(payId, "完成", DateTime.Today, 3000, "凭001", "", Cg.Finance(), "财务", DateTime.Now, DateTime.Now).StrException);
                Assert.Contains("凭001", site.Get("/cg/show/pay/PayView1.aspx").Rows("gvPayList").Single(r => r.Contains(id)));
            }
        }
    }
}
