using System.Text.RegularExpressions;
using CG.BLL;
using Xunit;

namespace Web.Tests.CG
{
    /// <summary>Application, review and approval, and the quota rule between them.</summary>
    [Collection("Site")]
    public class ApplicationTests
    {
        public ApplicationTests()
        {
            Cg.Ensure();
        }

        /// <summary>The applicant writes an application with one line and submits it: it waits for the department reviewer.</summary>
        [Fact]
        public void ApplicationIsSubmittedToReviewer()
        {
            string title = Base.Unique("申请"), item = Base.Unique("电脑");
            string id;
            using (Site site = Base.Staff(Cg.Applicant))
            {
                Page page = site.Click(site.Get("/cg/show/application/Application.aspx"), "btAddList", Cg.Values("tbTitle", title));
                id = Regex.Match(page.Html, "<span id=\"lbIouid\">([^<]+)</span>").Groups[1].Value;
                Assert.StartsWith("cg-", id);
                page = site.Click(page, "btTijiao", Cg.Values("tbProject", item, "tbNumber", "2", "ddlUnit", "台", "tbPrice", "1500", "tbUser", "使用人"));
                Assert.True(page.RowOf("gvList", item) >= 0, page.Html);
                Assert.Contains("<span id=\"lbCount\">3000</span>", page.Html);
                page = site.Click(page, "btCheck");
                Assert.False(page.IsServerError, page.Html);
            }
            Assert.Equal("待审核", new CGApplication().GetState(id));
            Assert.Equal(title, Cg.App(id)["title"].ToString());
            Assert.Equal(new[] { Cg.Reviewer + " 待审核" }, Cg.Checks(id, "申请"));
        }

        /// <summary>
        /// The reviewer passes one application under the approval quota (it is approved by the
        /// system at once) and refuses another.
        /// </summary>
        [Fact]
        public void ReviewPassesUnderQuotaAndRefuses()
        {
            string pass = Cg.Submitted(3000), refuse = Cg.Submitted(3000);
            using (Site site = Base.Staff(Cg.Reviewer))
            {
                site.Decide("/cg/show/application/ApplicationCheck.aspx", pass, "审核通过");
                site.Decide("/cg/show/application/ApplicationCheck.aspx", refuse, "审核未通过");
            }
            Assert.Equal("审批通过", new CGApplication().GetState(pass));
            Assert.Equal(new[] { Cg.Reviewer + " 审核通过", "system 审批通过" }, Cg.Checks(pass, "申请"));
            Assert.Equal("审核未通过", new CGApplication().GetState(refuse));
        }

        /// <summary>At or above the quota the reviewed application waits for the approver, who approves it.</summary>
        [Fact]
        public void AboveQuotaWaitsForApproval()
        {
            string id = Cg.Submitted(8000);
            using (Site site = Base.Staff(Cg.Reviewer))
            {
                site.Decide("/cg/show/application/ApplicationCheck.aspx", id, "审核通过");
                Assert.Equal("待审批", new CGApplication().GetState(id));
                site.Decide("/cg/show/application/ApplicationCheck2.aspx", id, "审批通过");
            }
            Assert.Equal("审批通过", new CGApplication().GetState(id));
            Assert.Equal(new[] { Cg.Reviewer + " 审核通过", Cg.Reviewer + " 审批通过" }, Cg.Checks(id, "申请"));
        }

        /// <summary>The state rule: an application past review can no longer be edited.</summary>
        [Fact]
        public void ReviewedApplicationCannotBeEdited()
        {
            string id = Cg.Submitted(3000);
            string title = Cg.App(id)["title"].ToString();
            using (Site site = Base.Staff(Cg.Applicant))
            {
                Page page = site.Click(site.Get("/cg/show/application/Application.aspx?iouid=" + id), "btAddList", Cg.Values("tbTitle", "改名"));
                Assert.Contains("申请不是编辑状态。", page.Alerts);
            }
            Assert.Equal(title, Cg.App(id)["title"].ToString());
        }

        /// <summary>Another staff member opens the applicant's application by its link and adds a line: the application keeps its one line.</summary>
        [Fact]
        public void OtherStaffCannotAddToApplication()
        {
            string id = Cg.Submitted(3000);
            using (Site site = Base.Staff(Base.NewStaff(department: Cg.Dep)))
            {
                Page page = site.Get("/cg/show/application/Application.aspx?iouid=" + id);
                site.Click(page, "btTijiao", Cg.Values("tbProject", Base.Unique("电脑"), "tbNumber", "1", "ddlUnit", "台", "tbPrice", "100", "tbUser", "使用人"));
            }
            Assert.Equal(1, new CGApplication().SelectAppList(id).Rows.Count);
        }
    }
}
