using System;
using System.Linq;
using System.Text;
using CG.BLL;
using Xunit;

namespace Web.Tests.CG
{
    /// <summary>Supplementary entry (补录) of purchases made offline.</summary>
    [Collection("Site")]
    public class SupplementTests
    {
        public SupplementTests()
        {
            Cg.Ensure();
        }

        private static string Today
        {
            get { return DateTime.Today.ToString("yyyy-MM-dd"); }
        }

        /// <summary>
        /// The buyer back-fills a direct purchase: application, one line, method, the contract with its
        /// full payment plan and file, then submits it (补录待审核).
        /// </summary>
        [Fact]
        public void PurchaseIsBackFilledAndSubmitted()
        {
            string title = Base.Unique("补录");
            string id;
            using (Site site = Base.Staff(Cg.Buyer))
            {
                Page page = site.Get("/cg/show/supplement/cg/Supplement.aspx");
                page = site.Click(page, "btAddList", Cg.Values("tbAppDate", Today, "DdlDepartment", Cg.Dep, "tbTitle", title));
                Assert.EndsWith("/SupplementAppList.aspx", page.Url.AbsolutePath);
                id = page.Url.Query.Split('=')[1];
                page = site.Click(page, "btTijiao", Cg.Values("tbProject", "打印机", "tbNumber", "2", "ddlUnit", "台", "tbPrice", "1500", "tbUser", "使用人"));
                page = site.Click(page, "btCheck");
                Assert.EndsWith("/SupplementAppprocessing.aspx", page.Url.AbsolutePath);
                page = site.Click(page, "btTijiao", Cg.Values("RblType", "货物", "rblBid", "直采", "rblFunds", "常规支付"));
                Assert.EndsWith("/SupplementContract.aspx", page.Url.AbsolutePath);
                var contract = Cg.Values("tbCompany", Base.Unique("供应商"), "tbPrice", "3000", "RblFixedPrice", "是", "rblCheckstate", "否", "RblAudit", "否");
                page = site.ClickLink(page, "rblCheckstate$1", contract);
                contract.Remove("RblAudit");
                page = site.Click(page, "btAddPay", Cg.Values("tbPayDate", Today, "TextBox1", "100%"));
                Assert.Contains("<span id=\"LbPriceC\">0", page.Html);
                contract["tbSigndate"] = Today;
                contract["tbEnddate"] = DateTime.Today.AddYears(1).ToString("yyyy-MM-dd");
                Assert.Contains("请上传合同。", site.Click(page, "btAddNotice", contract).Alerts);
                page = site.Upload(page, "btAddNotice", "FileUpload1", "contract.pdf", Encoding.ASCII.GetBytes("%PDF-1.4 contract"), contract);
                Assert.EndsWith("/SupplementView.aspx", page.Url.AbsolutePath);
                page = site.Click(page, "btSub");
                Assert.False(page.IsServerError, page.Html);
            }
            Assert.Equal("补录待审核", new CGApplication().GetState(id));
            Assert.Equal(3000m, new CgPayPlan().GetSumPrice(id));
            Assert.Equal("是", new CGApplication().GetPayPlan(id));
            Assert.Contains("contract.pdf", new CGContract().Select(id).Rows[0]["attachment"].ToString());
        }

        /// <summary>A back-filled direct purchase (3000, contract without acceptance, full plan) as SupplementView submits it: 补录待审核.</summary>
        private static string Submitted(string funds)
        {
            CGApplication app = new CGApplication();
            string id = app.GetCgId();
            Assert.Null(app.InsApplication(id, Cg.Buyer, "采购人", Cg.Dep, Base.Unique("补录"), DateTime.Today).StrException);
            Assert.Null(app.InsAppList(id, "打印机", 1, 3000, "台", "使用人").StrException);
            Assert.Null(app.UpdateApplication(id, "补录编辑", 3000, "").StrException);
            Assert.Null(app.UpdateApplicationIouid(id, "补录编辑", "货物", "是", "直采", "是", Cg.Buyer, funds).StrException);
            CGContract c = new CGContract();
            Assert.Null(c.InsContract(id, "合同" + id, 0, "", Cg.Buyer, "采购人", "补录编辑", Cg.Dep, "是").StrException);
            Assert.Null(c.Up("合同" + id, Base.Unique("供应商"), "", "", "", "", "", "", "否", "否", 3000, Cg.Buyer, "采购人", "补录编辑", id, Cg.Dep, "是").StrException);
            Assert.Null(c.Up("", "", "", "", "签约人", Today, DateTime.Today.AddYears(1).ToString("yyyy-MM-dd"), Cg.Buyer, "采购人", "补录编辑", id, "合同" + id, "contract.pdf").StrException);
            Assert.Null(new CgPayPlan().Ins(id, "合同" + id, 1, 3000, "付至合同金额100%", DateTime.Today).StrException);
            Assert.Null(app.UpPayPlan(id, "是").StrException);
            Assert.Null(app.UpdateApplicationIouid(id, "补录待审核").StrException);
            return id;
        }

        private static string Decisions(string id)
        {
            return string.Join(",", new CgSupplementCheck().SelectList(id).Ds.Tables[0].Rows.Cast<System.Data.DataRow>().Select(r => r["checkdecided"]));
        }

        /// <summary>
        /// Finance checks a back-filled 常规支付 purchase: passing needs the paid records (SupplementPay),
        /// then the purchase is settled (合同签订) with its payments 完成.
        /// </summary>
        [Fact]
        public void FinanceEntersPaymentsAndPasses()
        {
            string id = Submitted("常规支付");
            using (Site site = Base.Staff(Cg.Finance()))
            {
                Page page = site.Select(site.Get("/cg/show/supplement/cw/SupplementCheck.aspx"), "GridView1", id);
                Assert.EndsWith("/SupplementCheckView.aspx", page.Url.AbsolutePath);
                Assert.Contains("需要录入付款记录。即将跳转到录入页面。", site.Click(page, "btSub").Alerts);
                page = site.Get("/cg/show/supplement/cw/SupplementPay.aspx?Iouid=" + id);
                var paid = Cg.Values("tbplanPlanpay", Today, "tbplanMoney", "3000.01", "tbDocId", "凭001");
                Assert.Contains("付款金额太大。", site.Click(page, "btAddPay", paid).Alerts);
                paid["tbplanMoney"] = "3000";
                page = site.Click(site.Click(page, "btAddPay", paid), "btAddNotice0");
                page = site.Click(page, "btSub");
                Assert.False(page.IsServerError, page.Html);
            }
            Assert.Equal("合同签订", new CGApplication().GetState(id));
            var pay = new CGPay().SelectPay(id).Rows.Cast<System.Data.DataRow>().Single();
            Assert.Equal("完成|凭001", pay["state"] + "|" + pay["docid"]);
            Assert.Equal("审核通过", Decisions(id));
        }

        /// <summary>Finance returns a back-filled purchase; the reason is required and logged (补录退回).</summary>
        [Fact]
        public void FinanceReturnsBackFill()
        {
            string id = Submitted("常规支付");
            using (Site site = Base.Staff(Cg.Finance()))
            {
                Page page = site.Get("/cg/show/supplement/cw/SupplementCheckView.aspx?Iouid=" + id);
                Assert.Contains("请填写退回原因。", site.ClickLink(page, "BtSubmit", Cg.Values("tbRetrun", " ")).Alerts);
                page = site.ClickLink(page, "BtSubmit", Cg.Values("tbRetrun", "缺发票"));
                Assert.False(page.IsServerError, page.Html);
            }
            Assert.Equal("补录退回", new CGApplication().GetState(id));
            Assert.Equal("补录退回", Decisions(id));
            Assert.Equal("缺发票", new CgSupplementCheck().SelectList(id).Ds.Tables[0].Rows[0]["checknote"].ToString());
        }

        /// <summary>
        /// A 专项支付 back-fill passes finance (补录待复核) and the finance manager's re-check (with its print
        /// link and its contract form): 签订合同, in 项目实施, payments 完成 and the purchase paid.
        /// </summary>
        [Fact]
        public void SpecialFundsBackFillIsRechecked()
        {
            string id = Submitted("专项支付");
            Assert.Null(new CGPay().Ins(id, "合同" + id, Cg.Dep, "专项支付", 1, DateTime.Today, 3000, DateTime.Today, 3000, "凭001", "", "补录编辑", Cg.Buyer, "采购人").StrException);
            using (Site site = Base.Staff(Cg.Finance()))
            {
                Page page = site.Click(site.Get("/cg/show/supplement/cw/SupplementCheckView.aspx?Iouid=" + id), "btSub");
                Assert.False(page.IsServerError, page.Html);
                Assert.Equal("补录待复核", new CGApplication().GetState(id));
                page = site.Select(site.Get("/cg/show/supplement/cwgl/SupplementCheckM.aspx"), "GridView1", id);
                Assert.Contains("href=\"/cg/show/application/ApplicationPrint.aspx?iouid=" + id, page.Html);
                Page form = site.Click(page, "btEditContact");
                Assert.EndsWith("/cwgl/SupplementContract.aspx", form.Url.AbsolutePath);
                Assert.False(form.IsServerError || form.Status == System.Net.HttpStatusCode.NotFound, form.Html);
                page = site.Click(page, "btSub");
                Assert.False(page.IsServerError, page.Html);
            }
            Assert.Equal("签订合同", new CGApplication().GetState(id));
            Assert.Equal("是", Cg.App(id)["pay"].ToString());
            Assert.Equal("完成", new CGPay().SelectPay(id).Rows[0]["state"].ToString());
            Assert.Equal(Cg.App(id)["title"].ToString(), new CGPmlist().GetConName(id));
            Assert.Equal("申请复核,复核通过", Decisions(id));
        }

        /// <summary>A returned back-fill is deleted from SupplementSearch with its contract; one awaiting the check cannot be.</summary>
        [Fact]
        public void ReturnedBackFillIsDeleted()
        {
            string waiting = Submitted("常规支付");
            string id = Submitted("常规支付");
            Assert.Null(new CGApplication().UpdateApplicationIouid(id, "补录退回").StrException);
            using (Site site = Base.Staff(Cg.Buyer))
            {
                Page page = site.Get("/cg/show/supplement/cg/SupplementSearch.aspx");
                Assert.DoesNotContain("lbDel", site.ClickLink(page, "RadioButtonList1$1", Cg.Values("RadioButtonList1", "补录待审核")).Rows("GridView1").First(r => r.Contains(waiting)));
                page = site.ClickLink(page, "RadioButtonList1$3", Cg.Values("RadioButtonList1", "补录退回"));
                page = site.ClickLink(page, page.LinkIn("GridView1", id, "lbDel"));
                Assert.False(page.IsServerError, page.Html);
                Assert.Equal(-1, page.RowOf("GridView1", id));
            }
            Assert.Equal(0, new CGApplication().SelectApplicationAppIouid(id).Ds.Tables[0].Rows.Count);
            Assert.Equal(0, new CGContract().Select(id).Rows.Count);
        }

        /// <summary>A back-filled bid opened again shows the contact, phone and e-mail saved with it, not its agent's defaults.</summary>
        [Fact]
        public void BackFilledBidKeepsItsContacts()
        {
            string agent = Base.Unique("代理");
            Assert.Null(new CGBidAgent().InsDep(agent, Base.Unique("C"), "代理联系人", "", "11111111", "agent@example.com", "", "", "", Cg.Dep, "").StrException);
            CGApplication app = new CGApplication();
            string id = app.GetCgId();
            Assert.Null(app.InsApplication(id, Cg.Buyer, "采购人", Cg.Dep, Base.Unique("补录"), DateTime.Today).StrException);
            CGBidlist bids = new CGBidlist();
            Assert.Null(bids.InsBidList(id, "招标" + id, Cg.Buyer, "采购人", Cg.Dep, "补录编辑").StrException);
            Assert.Null(bids.UpdateBidList(id, agent, "项目联系人", "22222222", "project@example.com", "招标" + id, "", "", "", "", "",
                Base.Unique("供应商"), 3000, "win.pdf", Cg.Buyer, "采购人", "补录编辑").StrException);
            using (Site site = Base.Staff(Cg.Buyer))
            {
                Page page = site.Get("/cg/show/supplement/cg/SupplementBid.aspx?Iouid=" + id);
                Assert.False(page.IsServerError, page.Html);
                Assert.Equal("项目联系人|22222222|project@example.com",
                    page.Field("tbContacts") + "|" + page.Field("tbBidagenttel") + "|" + page.Field("tbBidagentemail"));
            }
        }

        /// <summary>A back-fill with its lines but no purchase method yet is taken on from SupplementSearch to the method step (SupplementAppprocessing).</summary>
        [Fact]
        public void BackFillWithoutMethodGoesToMethodStep()
        {
            CGApplication app = new CGApplication();
            string id = app.GetCgId();
            Assert.Null(app.InsApplication(id, Cg.Buyer, "采购人", Cg.Dep, Base.Unique("补录"), DateTime.Today).StrException);
            Assert.Null(app.InsAppList(id, "打印机", 1, 3000, "台", "使用人").StrException);
            Assert.Null(app.UpdateApplication(id, "补录编辑", 3000, "").StrException);
            using (Site site = Base.Staff(Cg.Buyer))
            {
                Page page = site.Select(site.Get("/cg/show/supplement/cg/SupplementSearch.aspx"), "GridView1", id);
                Assert.EndsWith("/SupplementAppprocessing.aspx", page.Url.AbsolutePath);
            }
        }

        /// <summary>A deleted back-fill takes its payment plan along; the next back-fill, which gets its number, starts with an empty plan.</summary>
        [Fact]
        public void DeletedBackFillLeavesNoPayPlan()
        {
            string id = Submitted("常规支付");
            Assert.Null(new CGApplication().UpdateApplicationIouid(id, "补录退回").StrException);
            using (Site site = Base.Staff(Cg.Buyer))
            {
                Page page = site.Get("/cg/show/supplement/cg/SupplementSearch.aspx");
                page = site.ClickLink(page, "RadioButtonList1$3", Cg.Values("RadioButtonList1", "补录退回"));
                Assert.False(site.ClickLink(page, page.LinkIn("GridView1", id, "lbDel")).IsServerError);
                page = site.Click(site.Get("/cg/show/supplement/cg/Supplement.aspx"), "btAddList", Cg.Values("tbAppDate", Today, "DdlDepartment", Cg.Dep, "tbTitle", Base.Unique("补录")));
                Assert.Equal(id, page.Url.Query.Split('=')[1]);
                page = site.Get("/cg/show/supplement/cg/SupplementContract.aspx?Iouid=" + id);
                Assert.False(page.IsServerError, page.Html);
                Assert.DoesNotContain("付至合同金额100%", page.Html);
            }
        }
    }
}
