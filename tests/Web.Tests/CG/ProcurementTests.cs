using System;
using System.Linq;
using System.Text.RegularExpressions;
using CG.BLL;
using Xunit;

namespace Web.Tests.CG
{
    /// <summary>Processing and direct purchase.</summary>
    [Collection("Site")]
    public class ProcurementTests
    {
        public ProcurementTests()
        {
            Cg.Ensure();
        }

        /// <summary>The buyer takes an approved application as a direct purchase without contract and is sent to DirectProcurement.</summary>
        [Fact]
        public void BuyerTakesApprovedApplication()
        {
            string id = Cg.Submitted(3000);
            Assert.Null(new CGApplication().UpdateApplicationIouid(id, "审批通过").StrException);
            using (Site site = Base.Staff(Cg.Buyer))
            {
                Page page = site.Select(site.Get("/cg/show/AppProcessing.aspx"), "GridView1", id);
                page = site.Click(page, "btTijiao");
                Assert.Contains("请先确定项目类别。", page.Alerts);
                page = site.ClickLink(page, "rblBid$0", Cg.Values("rblBid", "直采"));
                page = site.Click(page, "btTijiao", Cg.Values("RblType", "货物", "rblContract", "否"));
                Assert.False(page.IsServerError, page.Html);
                Assert.EndsWith("/cg/show/DirectProcurement.aspx", page.Url.AbsolutePath);
            }
            var app = Cg.App(id);
            Assert.Equal("采购中", app["state"].ToString());
            Assert.Equal("直采", app["bid"].ToString());
            Assert.Equal("否", app["contract"].ToString());
            Assert.Equal(Cg.Buyer, app["manager"].ToString());
        }

        /// <summary>The buyer records the line as bought, plans the whole payment and closes the purchase (采购完成).</summary>
        [Fact]
        public void DirectPurchaseIsCompleted()
        {
            string id = Cg.Processing("直采", "否");
            using (Site site = Base.Staff(Cg.Buyer))
            {
                Page page = site.Select(site.Get("/cg/show/DirectProcurement.aspx"), "GridView1", id);
                page = site.ClickLink(page, "gvAppList", null, "Edit$0");
                string update = Regex.Match(page.Html, @"__doPostBack\((?:'|&#39;)(gvAppList\$ctl02\$[^'&]+)(?:'|&#39;)[^>]*>保存<").Groups[1].Value;
                Assert.False(string.IsNullOrEmpty(update), page.Html);
                page = site.ClickLink(page, update, Cg.Values("gvAppList$ctl02$ddlstate_e", "完成"));
                Assert.Contains("<span id=\"lbFacttotal\">3000", page.Html);
                Assert.False(page.Buttons.ContainsKey("PayPlanFinish"), page.Html);
                page = site.Click(page, "btAddPay", Cg.Values("tbPayDate", DateTime.Today.ToString("yyyy-MM-dd"), "tbPrice", "100%"));
                Assert.False(page.IsServerError, page.Html);
                page = site.Click(page, "PayPlanFinish");
                Assert.False(page.IsServerError, page.Html);
            }
            Assert.Equal("采购完成", new CGApplication().GetState(id));
            Assert.Equal(3000m, new CgPayPlan().GetSumPrice(id));
            Assert.Equal("完成", new CGApplication().SelectAppList(id).Rows.Cast<System.Data.DataRow>().Single()["state"].ToString());
        }
    }
}
