using System;
using System.Linq;
using CG.BLL;
using Xunit;

namespace Web.Tests.CG
{
    /// <summary>Applying on behalf, histories and searches.</summary>
    [Collection("Site")]
    public class QueryTests
    {
        /// <summary>The searches offer the years set up on CGSystem; this year is chosen in them.</summary>
        private static readonly string Year = DateTime.Today.Year.ToString();

        public QueryTests()
        {
            Cg.Ensure();
            Assert.Null(new CGSystem().InsYears(Year).StrException);
        }

        private static string Title(string id)
        {
            return Cg.App(id)["title"].ToString();
        }

        /// <summary>The applicant finds the submitted application of this year, opens it and prints it with its check trail.</summary>
        [Fact]
        public void ApplicantFindsOwnApplication()
        {
            string id = Cg.Submitted(1000);
            using (Site site = Base.Staff(Cg.Applicant))
            {
                Page page = site.ClickLink(site.Get("/cg/show/application/ApplicationSerch.aspx"), "ddlYears", Cg.Values("ddlYears", Year));
                page = site.Select(page, "GridView1", id);
                Assert.False(page.IsServerError, page.Html);
                Assert.Contains(Title(id), page.Html);
                Assert.Contains("待审核", page.Html);
                string print = System.Text.RegularExpressions.Regex.Match(page.Html, "id=\"hlPrint\"[^>]*href=\"([^\"]+)\"|href=\"([^\"]+)\"[^>]*id=\"hlPrint\"").Groups.Cast<System.Text.RegularExpressions.Group>().Skip(1).First(g => g.Success).Value;
                page = site.Get(new Uri(page.Url, System.Net.WebUtility.HtmlDecode(print)).PathAndQuery);
                Assert.Contains(Title(id), page.Html);
                Assert.Contains(Cg.Reviewer, page.Html);
            }
        }

        /// <summary>The reviewer's history lists an application the reviewer decided.</summary>
        [Fact]
        public void ReviewerHistoryListsDecision()
        {
            string id = Cg.Submitted(1000);
            Assert.Null(new CGCheck().Up(id, Cg.Reviewer, "审核通过", "同意", "待审核", "申请").StrException);
            using (Site site = Base.Staff(Cg.Reviewer))
            {
                Page page = site.Click(site.Get("/cg/show/application/ApplicationCheckSearch.aspx"), "btQuery2", Cg.Values("ddlYears", Year, "tbName", Title(id)));
                Assert.NotEqual(-1, page.RowOf("GridView1", id));
            }
        }

        /// <summary>The reviewer's history finds an application by the applicant's staff id.</summary>
        [Fact]
        public void ReviewerHistoryFindsByStaffId()
        {
            string id = Cg.Submitted(1000);
            using (Site site = Base.Staff(Cg.Reviewer))
            {
                Page page = site.Click(site.Get("/cg/show/application/ApplicationCheckSearch.aspx"), "btQuery2", Cg.Values("ddlYears", Year, "tbName", Cg.Applicant));
                Assert.NotEqual(-1, page.RowOf("GridView1", id));
            }
        }

        /// <summary>The bid approval history (from the menu) and the reviewer's contract history list the records checked.</summary>
        [Fact]
        public void BidAndContractHistoriesListChecks()
        {
            string bid = Cg.Processing("竞争性采购", "是");
            Assert.Null(new CGBidlist().InsBidList(bid, "招标" + bid, Cg.Buyer, "采购人", Cg.Dep, "审批通过").StrException);
            Assert.Null(new CGCheck().Ins("竞争性采购", bid, Cg.Reviewer, "审核人", "0", "审批通过", "同意").StrException);
            string con = Cg.Signed();
            Assert.Null(new CGCheck().Ins("合同", con, Cg.Reviewer, "审核人", "1", "审核通过", "同意").StrException);
            using (Site site = Base.Staff(Cg.Reviewer))
            {
                string menu = System.Text.RegularExpressions.Regex.Match(site.Get("/navigation/cg/show/Left.aspx").Html, "href=\"(/cg/show/bid/BidCheckSearch[^\"]*)\"").Groups[1].Value;
                Page page = site.Get(System.Net.WebUtility.HtmlDecode(menu));
                Assert.NotEqual(-1, site.ClickLink(page, "ddlYears", Cg.Values("ddlYears", Year)).RowOf("GridView1", bid));
                page = site.Click(site.Get("/cg/show/contact/ContractCheckSearch.aspx"), "btQuery2", Cg.Values("ddlYears", Year, "tbName", "合同" + con));
                Assert.NotEqual(-1, page.RowOf("GridView1", con));
            }
        }

        /// <summary>The buyer finds the procurement, its bid and its contract in the searches and opens them.</summary>
        [Fact]
        public void BuyerSearchesFindRecords()
        {
            string id = Cg.Signed();
            Assert.Null(new CGBidlist().InsBidList(id, "招标" + id, Cg.Buyer, "采购人", Cg.Dep, "审批通过").StrException);
            string today = DateTime.Today.ToString("yyyy-MM-dd");
            Assert.Null(new CGBidlist().UpdateBidList(id, "", "", "", today, today, "中标人", 3000, "award.pdf", Cg.Buyer, "采购人", "签订合同").StrException);
            using (Site site = Base.Staff(Cg.Buyer))
            {
                Page page = site.Click(site.Get("/cg/show/application/ApplicationSearchA.aspx"), "btnQuery", Cg.Values("tbName", id));
                Assert.NotEqual(-1, page.RowOf("GridView1", id));
                page = site.Select(site.ClickLink(site.Get("/cg/show/bid/bidserch.aspx"), "ddlYears", Cg.Values("ddlYears", Year)), "GridView1", id);
                Assert.Contains("招标" + id, page.Html);
                page = site.Click(site.Get("/cg/show/contract/ContractSearch.aspx"), "btQuery2", Cg.Values("ddlYears", Year, "tbName", "合同" + id));
                page = site.Select(page, "GridView1", id);
                Assert.Contains("签约人", page.Html);
            }
        }

        /// <summary>The buyer applies on behalf of the department: the application is the department's and goes to its reviewer.</summary>
        [Fact]
        public void BuyerAppliesOnBehalf()
        {
            string title = Base.Unique("代申请");
            using (Site site = Base.Staff(Cg.Buyer))
            {
                Page page = site.Get("/cg/show/application/ApplyBehalf.aspx");
                page = site.Click(page, "btAddList", Cg.Values("DdlDepartment", Cg.Dep, "tbTitle", title));
                page = site.Click(page, "btTijiao", Cg.Values("tbProject", "电脑", "tbNumber", "1", "ddlUnit", "台", "tbPrice", "2000", "tbUser", "使用人"));
                page = site.Click(page, "btCheck");
                Assert.False(page.IsServerError, page.Html);
                Assert.EndsWith("/ApplicationSerch.aspx", page.Url.AbsolutePath);
            }
            string id = new CGApplication().SelectApplicationM(title).Ds.Tables[0].Rows.Cast<System.Data.DataRow>().Single()["appiouid"].ToString();
            var app = Cg.App(id);
            Assert.Equal(Cg.Dep + "|待审核", app["department"] + "|" + app["state"]);
            Assert.Equal(new[] { Cg.Reviewer + " 待审核" }, Cg.Checks(id, "申请"));
        }
    }
}
