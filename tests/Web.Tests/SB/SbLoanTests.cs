using System;
using System.Net;
using System.Text.RegularExpressions;
using GARTATRO.Model;
using SB.BLL;
using Xunit;

namespace Web.Tests
{
    /// <summary>New return date at the desk, loan extensions (admin and staff desk), my extension requests.</summary>
    [Collection("Site")]
    public class SbLoanTests
    {
        public SbLoanTests()
        {
            Sb.Ready();
        }

        private static object PlannedReturn(string lendId)
        {
            return ((DateTime)Sb.Scalar("SELECT plansreturndate FROM sb_lend WHERE id=@p0", lendId)).ToString("yyyy-MM-dd");
        }

        /// <summary>Staff 123 asks on S LendSearch for a later return date; LLendDateChange approves it with a date of its own, which the loan takes.</summary>
        [Fact]
        public void ExtensionRequestedThenApproved()
        {
            string device = Sb.Stock("借用", 1);
            string lendId = Sb.Lent(device);
            using (Site staff = Base.Staff("123", Base.AdminPassword))
            {
                Page page = Sb.Open(staff, "/sb/show/LendSearch.aspx");
                page = Sb.ClickRow(staff, page, device, "lbtYanqi");
                Assert.Contains(page.Alerts, a => a.StartsWith("提交成功"));
            }
            Assert.Equal("未审核", Sb.Scalar("SELECT ratify FROM sb_lenddatechange WHERE lendid=@p0", lendId));
            string date = DateTime.Now.AddDays(50).ToString("yyyy-MM-dd");
            using (Site site = Base.Admin())
            {
                Page page = Sb.Open(site, "/sb/admin/LLendDateChange.aspx");
                site.Click(page, "brRatify", Sb.Values(page.BoxIn("GridView2", device), "on", "ddlRatify", "同意", "date3", date));
                Assert.Equal("同意", Sb.Scalar("SELECT ratify FROM sb_lenddatechange WHERE lendid=@p0", lendId));
                Assert.Equal(date, PlannedReturn(lendId));
            }
        }

        /// <summary>LLendDateChange pages the requests of a date range and its pager counts all of them, not only the page shown.</summary>
        [Fact]
        public void ExtensionRequestsPagedWithTheirTotal()
        {
            SBLendandreturn lend = new SBLendandreturn();
            for (int i = 0; i < 2; i++)
            {
                Sb.Ok(lend.InsLLendDateChange(int.Parse(Sb.Lent(Sb.Stock("借用", 1))), DateTime.Now.AddDays(40), "123", "张飞"));
            }
            DateTime from = DateTime.Today.AddDays(-1), to = DateTime.Today.AddDays(1);
            DataSetInfo page = new SBLendandreturn().SelectLendDateChange("未审核", from, to, 1, 1);
            Assert.Null(page.StrException);
            Assert.Single(page.Ds.Tables[0].Rows);
            int total = (int)Sb.Scalar("SELECT COUNT(*) FROM sb_lenddatechange WHERE ratify=N'未审核' AND claimdate>=@p0 AND claimdate<=@p1", from, to.AddDays(1));
            Assert.True(total >= 2);
            Assert.Equal(total, page.DsRowsCount);
        }

        /// <summary>Staff side: the category's manager refuses an extension on S JHLendDateChange (未批准); the loan keeps its date.</summary>
        [Fact]
        public void CategoryManagerRefusesExtension()
        {
            string device = Sb.Stock("借用", 1);
            string lendId = Sb.Lent(device);
            object before = PlannedReturn(lendId);
            Sb.Ok(new SBLendandreturn().InsLLendDateChange(int.Parse(lendId), DateTime.Now.AddDays(45), "123", "张飞"));
            string managerId = Base.NewStaff();
            Sb.Ok(new SBPermission().InsCategories(device.Substring(0, 9), managerId, "员工" + managerId));
            using (Site staff = Base.Staff(managerId))
            {
                Page page = Sb.Open(staff, "/sb/show/JHLendDateChange.aspx");
                staff.Click(page, "brRatify", Sb.Values(page.BoxIn("GridView2", device), "on", "ddlRatify", "未批准"));
            }
            Assert.Equal("未批准", Sb.Scalar("SELECT ratify FROM sb_lenddatechange WHERE lendid=@p0", lendId));
            Assert.Equal(before, PlannedReturn(lendId));
        }

        /// <summary>S YanqiSearch lists staff 123's pending extension request and cancels it.</summary>
        [Fact]
        public void PendingExtensionRequestCancelled()
        {
            string device = Sb.Stock("借用", 1);
            string lendId = Sb.Lent(device);
            Sb.Ok(new SBLendandreturn().InsLLendDateChange(int.Parse(lendId), DateTime.Now.AddDays(40), "123", "张飞"));
            using (Site staff = Base.Staff("123", Base.AdminPassword))
            {
                Page page = Sb.Open(staff, "/sb/show/YanqiSearch.aspx");
                Sb.ClickRow(staff, page, "设备" + device.Substring(0, 9), "LinkButton1");
            }
            Assert.Equal(0, (int)Sb.Scalar("SELECT COUNT(*) FROM sb_lenddatechange WHERE lendid=@p0", lendId));
        }

        /// <summary>LLendSearch finds a loan by device and sets a later return date directly (an approved change); a past date is refused.</summary>
        [Fact]
        public void DeskSetsNewReturnDateDirectly()
        {
            string device = Sb.Stock("借用", 1);
            string lendId = Sb.Lent(device);
            string date = DateTime.Now.AddDays(60).ToString("yyyy-MM-dd");
            using (Site site = Base.Admin())
            {
                Page page = Sb.Open(site, "/sb/admin/LLendSearch.aspx");
                page = site.ClickLink(page, "ddl", Sb.Values("ddl", "设备"));
                page = site.Click(page, "btCha", Sb.Values("tb", device));
                string box = page.BoxIn("GridView1", device);
                page = site.Click(page, "btCheck", Sb.Values(box, "on", "tb_plansreturndate_e", DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd")));
                Assert.Contains("归还时间必须大于当前时间。", page.Alerts);
                page = site.Click(page, "btCheck", Sb.Values(box, "on", "tb_plansreturndate_e", date));
                Assert.Contains("提交成功。", page.Alerts);
                Assert.Equal("同意", Sb.Scalar("SELECT ratify FROM sb_lenddatechange WHERE lendid=@p0", lendId));
                Assert.Equal(date, PlannedReturn(lendId));
            }
        }

        /// <summary>LLendDateChange on 所有 at 10 a page follows its pager link to page 2 with the filter and the page size kept.</summary>
        [Fact]
        public void ExtensionRequestsPagerLinkKeepsFilterAndPageSize()
        {
            SBLendandreturn lend = new SBLendandreturn();
            for (int i = 0; i < 11; i++)
            {
                Sb.Ok(lend.InsLLendDateChange(int.Parse(Sb.Lent(Sb.Stock("借用", 1))), DateTime.Now.AddDays(40), "123", "张飞"));
            }
            using (Site site = Base.Admin())
            {
                Page page = site.Click(Sb.Open(site, "/sb/admin/LLendDateChange.aspx"), "tijiao", Sb.Values("RadioButtonList1", "所有", "DropDownList2", "10"));
                page = site.Get("/sb/admin/" + WebUtility.HtmlDecode(Regex.Match(page.Html, "href=\"([^\"]*Page=2)\"").Groups[1].Value));
                Assert.False(page.IsServerError, page.Html);
                Assert.Equal("所有", page.Field("RadioButtonList1"));
                Assert.Equal("10", page.Field("DropDownList2"));
            }
        }
    }
}
