using System;
using GARTATRO.BLL;
using ZB.BLL;
using Xunit;

namespace Web.Tests
{
    /// <summary>ZB: code lists, agencies, roles, managers, projects, quota lines, payments, review.</summary>
    [Collection("Site")]
    public class QuotaTests
    {
        public QuotaTests()
        {
            Zb.Ready();
        }

        /// <summary>LDisbursetype adds a payment method; code and name are required before the form posts.</summary>
        [Fact]
        public void AdminAddsPaymentMethodButNotAnEmptyOne()
        {
            string code = Base.Unique("D");
            using (Site site = Base.Admin())
            {
                Page page = Mod.Open(site, "/zb/admin/LDisbursetype.aspx");
                Assert.True(page.Requires("TbCode") && page.Requires("TbName"));
                Assert.Contains("支付" + code, Mod.Fine(site.Click(page, "btAdd", Mod.Values("TbCode", code, "TbName", "支付" + code))).Html);
            }
            Assert.Equal("支付" + code, Mod.Text("SELECT name FROM zb_disbursetype WHERE code=@p0", code));
        }

        /// <summary>LAgency adds an agency.</summary>
        [Fact]
        public void AdminAddsAgency()
        {
            string code = Base.Unique("A");
            using (Site site = Base.Admin())
            {
                Page page = Mod.Open(site, "/zb/admin/LAgency.aspx");
                Assert.Contains("单位" + code, Mod.Fine(site.Click(page, "btAdd", Mod.Values("TbCode", code, "TbName", "单位" + code))).Html);
            }
            Assert.Equal("单位" + code, Mod.Text("SELECT name FROM zb_agency WHERE code=@p0", code));
        }

        /// <summary>PermissionsGl grants 资金指标 to a staff member.</summary>
        [Fact]
        public void AdminGrantsQuotaManager()
        {
            string staff = Base.NewStaff();
            using (Site site = Base.Admin())
            {
                Page page = Mod.Open(site, "/zb/admin/PermissionsGl.aspx");
                Mod.Fine(site.Click(page, "btAdd", Mod.Values("tbAdd", staff)));
            }
            Assert.True(new LSPermission().ExistStaff(staff, "资金指标"));
        }

        /// <summary>PermissionsSh gives a staff member the 复审 role for an agency.</summary>
        [Fact]
        public void AdminAssignsAgencyRole()
        {
            string agency = Zb.Agency();
            string staff = Base.NewStaff();
            using (Site site = Base.Admin())
            {
                Page page = Mod.Open(site, "/zb/admin/PermissionsSh.aspx");
                page = Mod.Fine(site.ClickLink(page, "linklist"));
                page = Mod.Fine(site.Click(page, "BtSearch", Mod.Values("TbStaff", staff)));
                string box = System.Text.RegularExpressions.Regex.Match(page.Html, "name=\"(CblAgency\\$\\d+)\"[^>]*value=\"" + agency + "\"").Groups[1].Value;
                Assert.NotEqual("", box);
                Mod.Fine(site.Click(page, "BtAdd", Mod.Values(box, agency, "DdlRole", "复审")));
            }
            Assert.Equal("复审", Mod.Text("SELECT role FROM zb_agencychecker WHERE staffid=@p0 AND agencycode=@p1", staff, agency));
        }

        /// <summary>A quota manager creates a project (文号 shown); an empty title is refused.</summary>
        [Fact]
        public void ManagerCreatesProjectButNotWithoutTitle()
        {
            string staff = Base.NewStaff();
            Mod.Ok(new LSPermission().Ins(staff, "资金指标", "所有"));
            string title = Base.Unique("教学经费");
            using (Site site = Base.Staff(staff))
            {
                Page page = Mod.Open(site, "/zb/show/quota/QuotaProject.aspx");
                Assert.Contains("项目名称不能为空。", Mod.Fine(site.Click(page, "BtAdd", Mod.Values("tbTitle", "", "TbMoney", "1000"))).Alerts);
                page = Mod.Fine(site.Click(page, "BtAdd", Mod.Values("tbTitle", title, "TbMoney", "100000")));
                string iou = Mod.Text("SELECT iouid FROM zb_quotaproject WHERE title=@p0 AND managerid=@p1", title, staff);
                Assert.NotNull(iou);
                Assert.Contains(iou, page.Html);
            }
            Assert.Equal(100000m, Convert.ToDecimal(Mod.Scalar("SELECT money FROM zb_quotaproject WHERE title=@p0", title)));
        }

        /// <summary>QuotaContentAdd gives part of a project to an agency; more than the remainder is refused.</summary>
        [Fact]
        public void ManagerSplitsProjectIntoQuotaLine()
        {
            string staff = Base.NewStaff();
            Mod.Ok(new LSPermission().Ins(staff, "资金指标", "所有"));
            string agency = Zb.Agency();
            string iou = Zb.Project(50000m);
            string note = Base.Unique("讲义印刷");
            using (Site site = Base.Staff(staff))
            {
                Page page = Mod.Open(site, "/zb/show/quota/QuotaContentAdd.aspx?IouId=" + iou);
                Assert.Contains("分配金额不能超过", string.Join("", Mod.Fine(site.Click(page, "btAdd", Mod.Values("DdlAgency", agency, "TbMoney", "60000"))).Alerts));
                Mod.Fine(site.Click(page, "btAdd", Mod.Values("DdlAgency", agency, "TbMoney", "30000", "TbNote", note)));
                Assert.Contains(note, Mod.Open(site, "/zb/show/quota/QuotaContent.aspx?IouId=" + iou).Html);
            }
            Assert.Equal(30000m, Convert.ToDecimal(Mod.Scalar("SELECT money FROM zb_quota WHERE iouid=@p0 AND agencycode=@p1 AND note=@p2", iou, agency, note)));
        }

        /// <summary>The agency's clerk (审核) records a payment (待复审); more than the balance is refused.</summary>
        [Fact]
        public void ClerkRecordsPaymentWithinBalance()
        {
            string agency = Zb.Agency();
            string clerk = Zb.Member(agency, "审核");
            string quota = Zb.Quota(agency, 5000m, Base.Unique("指标"));
            string note = Base.Unique("印刷费");
            using (Site site = Base.Staff(clerk))
            {
                Page page = Mod.Open(site, "/zb/show/usecheck1/QuotaUse.aspx");
                Assert.Contains("分配金额不能超过", string.Join("", Mod.Fine(site.Click(page, "btAdd", Mod.Values("TbMoney", "6000"))).Alerts));
                Assert.Contains(note, Mod.Fine(site.Click(page, "btAdd", Mod.Values("TbMoney", "1200", "TbNote", note))).Html);
            }
            Assert.Equal("待复审", Mod.Text("SELECT checkstate FROM zb_quotause WHERE quotaid=@p0 AND note=@p1", quota, note));
            Assert.Equal(3800m, new ZBQuota().Money(quota) - new ZBQuota().QuotaUseSum(quota));
        }

        /// <summary>A payment recorded on QuotaUse lowers the quota line's balance, as the mobile QuotaSearch shows it.</summary>
        [Fact]
        public void PaymentLowersQuotaBalance()
        {
            string agency = Zb.Agency();
            string clerk = Zb.Member(agency, "审核");
            Zb.Quota(agency, 7000m, Base.Unique("指标"));
            using (Site site = Base.Staff(clerk))
            {
                Mod.Fine(site.Click(Mod.Open(site, "/zb/show/usecheck1/QuotaUse.aspx"), "btAdd", Mod.Values("TbMoney", "300", "TbNote", Base.Unique("印刷费"))));
                Assert.Contains("余额 6700", Mod.Open(site, "/m/zb/use/QuotaSearch.aspx").Html);
            }
        }

        /// <summary>The reviewer (复审) approves a payment from QuotaUseCheck (复审通过).</summary>
        [Fact]
        public void ReviewerApprovesPayment()
        {
            string agency = Zb.Agency();
            string reviewer = Zb.Member(agency, "复审");
            string quota = Zb.Quota(agency, 5000m, Base.Unique("指标"));
            string note = Base.Unique("差旅费");
            Mod.Ok(new ZBQuota().InsQuotaUse(agency, DateTime.Now.Year, Mod.Text("SELECT iouid FROM zb_quota WHERE id=@p0", quota), quota, 800m, note, "admin", "管理员"));
            using (Site site = Base.Staff(reviewer))
            {
                Page page = Mod.Open(site, "/zb/show/usecheck2/QuotaUseCheck.aspx");
                page = Mod.Fine(site.Click(page, "btQuery2"));
                Mod.ClickRow(site, page, note, "lbtSel");
            }
            Assert.Equal("复审通过", Mod.Text("SELECT checkstate FROM zb_quotause WHERE note=@p0", note));
            Assert.Equal(reviewer, Mod.Text("SELECT checkerid FROM zb_quotause WHERE note=@p0", note));
        }

        /// <summary>The reviewer approves the last pending payment in a batch (BtCheck, BtSubmit); it leaves the list with the batch buttons.</summary>
        [Fact]
        public void ReviewerBatchApprovesLastPayment()
        {
            string agency = Zb.Agency();
            string reviewer = Zb.Member(agency, "复审");
            string quota = Zb.Quota(agency, 5000m, Base.Unique("指标"));
            string note = Base.Unique("会议费");
            Mod.Ok(new ZBQuota().InsQuotaUse(agency, DateTime.Now.Year, Mod.Text("SELECT iouid FROM zb_quota WHERE id=@p0", quota), quota, 600m, note, "admin", "管理员"));
            using (Site site = Base.Staff(reviewer))
            {
                Page page = Mod.Fine(site.Click(Mod.Open(site, "/zb/show/usecheck2/QuotaUseCheck.aspx"), "btQuery2"));
                string box = page.BoxIn("GridView1", note);
                page = Mod.Fine(site.Click(page, "BtCheck", Mod.Values(box, "on")));
                page = Mod.Fine(site.ClickLink(page, "BtSubmit", Mod.Values(box, "on", "RadioButtonList1", "复审通过")));
                Assert.DoesNotContain(note, page.Html);
                Assert.DoesNotContain("BtCheck", page.Buttons.Keys);
            }
            Assert.Equal("复审通过", Mod.Text("SELECT checkstate FROM zb_quotause WHERE note=@p0", note));
        }
    }
}
