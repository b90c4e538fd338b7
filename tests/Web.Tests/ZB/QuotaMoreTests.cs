using System;
using System.Linq;
using GARTATRO.BLL;
using ZB.BLL;
using Xunit;

namespace Web.Tests
{
    /// <summary>ZB: projects, xls import, clerk's search and payments, 使用, 查询, help, desks.</summary>
    [Collection("Site")]
    public class QuotaMoreTests
    {
        private static readonly string[] Head = { "预算单位代码", "预算单位", "金额", "使用方向", "功能分类", "经济分类", "支付方式", "资金性质" };

        public QuotaMoreTests()
        {
            Zb.Ready();
        }

        private static string Manager()
        {
            string staff = Base.NewStaff();
            Mod.Ok(new LSPermission().Ins(staff, "资金指标", "所有"));
            return staff;
        }

        /// <summary>A payment of <paramref name="money"/> against <paramref name="quota"/>, reviewed to <paramref name="state"/> unless 待复审.</summary>
        private static string Payment(string agency, string quota, decimal money, string note, string state = "待复审")
        {
            Mod.Ok(new ZBQuota().InsQuotaUse(agency, DateTime.Now.Year, Mod.Text("SELECT iouid FROM zb_quota WHERE id=@p0", quota), quota, money, note, "admin", "管理员"));
            string id = Mod.Text("SELECT id FROM zb_quotause WHERE note=@p0", note);
            if (state != "待复审") Mod.Ok(new ZBQuota().CheckQuotaUse(id, state, "admin", "管理员"));
            return id;
        }

        /// <summary>Quota edits a project's title and amount; an amount below what is already given out is refused.</summary>
        [Fact]
        public void ManagerEditsProjectNotBelowAllocated()
        {
            string quota = Zb.Quota(Zb.Agency(), 5000m, Base.Unique("指标"));
            string iou = Mod.Text("SELECT iouid FROM zb_quota WHERE id=@p0", quota);
            string title = Base.Unique("新项目");
            using (Site site = Base.Staff(Manager()))
            {
                Page page = Mod.ClickRow(site, Mod.Open(site, "/zb/show/quota/Quota.aspx"), iou, "lbtEdit");
                Assert.Contains("修改后金额不能少于", string.Join("", Mod.Fine(site.Click(page, "BtEdit", Mod.Values("TbMoney", "4000"))).Alerts));
                Assert.Contains(title, Mod.Fine(site.Click(page, "BtEdit", Mod.Values("tbTitle", title, "TbMoney", "8000"))).Html);
            }
            Assert.Equal(title, Mod.Text("SELECT title FROM zb_quotaproject WHERE iouid=@p0", iou));
            Assert.Equal(8000m, Convert.ToDecimal(Mod.Scalar("SELECT money FROM zb_quotaproject WHERE iouid=@p0", iou)));
        }

        /// <summary>A quota line's amount changed on QuotaContent (修改) sets its 余额 to the new amount less what is paid.</summary>
        [Fact]
        public void EditedQuotaLineBalanceFollowsAmount()
        {
            string agency = Zb.Agency(), note = Base.Unique("指标");
            string quota = Zb.Quota(agency, 20000m, note);
            Payment(agency, quota, 300m, Base.Unique("支付"));
            using (Site site = Base.Staff(Manager()))
            {
                Page page = Mod.ClickRow(site, Mod.Open(site, "/zb/show/quota/QuotaContent.aspx?IouId=" + Mod.Text("SELECT iouid FROM zb_quota WHERE id=@p0", quota)), note, "lbtEdit");
                page = Mod.Fine(site.Click(page, "btEdit", Mod.Values("TbMoney", "15000")));
                Assert.Contains("14700", page.Rows("GridView1").First(r => r.Contains(note)));
            }
        }

        /// <summary>QuotaUpdate imports quota lines from an xlsx; a file naming an unknown agency is refused.</summary>
        [Fact]
        public void ManagerImportsQuotaLinesFromXlsx()
        {
            string agency = Zb.Agency();
            string iou = Zb.Project(10000m);
            string note = Base.Unique("购书");
            using (Site site = Base.Staff(Manager()))
            {
                Page page = Mod.Open(site, "/zb/show/quota/QuotaUpdate.aspx?iouid=" + iou);
                Page bad = Mod.Fine(site.Upload(page, "btLoad1", "FileUpload1", "q.xlsx", Hr.Xlsx(Head, new object[] { "Z" + agency, "", "3000", note, "205", "301", "01", "11" })));
                Assert.Contains("EXCEL文件存在错误，请查看页面提示的错误信息。", bad.Alerts);
                Assert.Contains("预算单位代码不存在", bad.Html);
                page = Mod.Fine(site.Upload(page, "btLoad1", "FileUpload1", "q.xlsx", Hr.Xlsx(Head, new object[] { agency, "", "3000", note, "205", "301", "01", "11" })));
                Mod.Fine(site.Click(page, "btLoad2"));
            }
            Assert.Equal(3000m, Convert.ToDecimal(Mod.Scalar("SELECT money FROM zb_quota WHERE iouid=@p0 AND agencycode=@p1 AND note=@p2", iou, agency, note)));
        }

        /// <summary>The clerk's QuotaSearch shows the agency's quota with its balance.</summary>
        [Fact]
        public void ClerkSeesQuotaBalance()
        {
            string agency = Zb.Agency();
            string note = Base.Unique("指标");
            string quota = Zb.Quota(agency, 5000m, note);
            Payment(agency, quota, 1200m, Base.Unique("支付"), "复审通过");
            using (Site site = Base.Staff(Zb.Member(agency, "审核")))
            {
                Page page = Mod.Open(site, "/zb/show/usecheck1/QuotaSearch.aspx");
                Assert.Contains("3800", page.Rows("GridView1").First(r => r.Contains(note)));
            }
            Assert.Equal(3800m, new ZBQuota().Money(quota) - new ZBQuota().QuotaUseSum(quota));
        }

        /// <summary>In QuotaUsedCheck the clerk edits a rejected payment and resubmits it (待复审); an approved one offers no edit.</summary>
        [Fact]
        public void ClerkResubmitsRejectedPayment()
        {
            string agency = Zb.Agency();
            string quota = Zb.Quota(agency, 5000m, Base.Unique("指标"));
            string rejected = Base.Unique("退回"), approved = Base.Unique("通过"), fixedNote = Base.Unique("改");
            string id = Payment(agency, quota, 700m, rejected, "不通过");
            Payment(agency, quota, 300m, approved, "复审通过");
            using (Site site = Base.Staff(Zb.Member(agency, "审核")))
            {
                Page page = Mod.Open(site, "/zb/show/usecheck1/QuotaUsedCheck.aspx");
                Assert.DoesNotContain("LbtEdit", page.Rows("GridView1").First(r => r.Contains(approved)));
                page = Mod.ClickRow(site, page, rejected, "LbtEdit");
                string box = page.Fields.Keys.First(k => k.EndsWith("TbNoteE"));
                Mod.ClickRow(site, page, "TbNoteE", "lbtUp", Mod.Values(box, fixedNote));
            }
            Assert.Equal("待复审", Mod.Text("SELECT checkstate FROM zb_quotause WHERE id=@p0", id));
            Assert.Equal(fixedNote, Mod.Text("SELECT note FROM zb_quotause WHERE id=@p0", id));
        }

        /// <summary>A 使用 member sees their agency's quotas (SearchA) and payments (SearchB), not another agency's.</summary>
        [Fact]
        public void UserViewsOwnAgencyOnly()
        {
            string agency = Zb.Agency();
            string note = Base.Unique("指标"), other = Base.Unique("指标"), paid = Base.Unique("支付");
            string quota = Zb.Quota(agency, 5000m, note);
            Zb.Quota(Zb.Agency(), 5000m, other);
            Payment(agency, quota, 500m, paid);
            using (Site site = Base.Staff(Zb.Member(agency, "使用")))
            {
                Page page = Mod.Open(site, "/zb/show/use/SearchA.aspx");
                Assert.Contains(note, page.Html);
                Assert.DoesNotContain(other, page.Html);
                Assert.Contains(paid, Mod.Open(site, "/zb/show/use/SearchB.aspx").Html);
            }
            Assert.Equal(agency, Mod.Text("SELECT agencycode FROM zb_quotause WHERE note=@p0", paid));
        }

        /// <summary>A staff member with no unit opening the quota and payment searches is told 您没有查询权限 and sent back, not shown an error.</summary>
        [Fact]
        public void StaffWithoutUnitIsSentBackFromSearches()
        {
            using (Site site = Base.Staff(Base.NewStaff()))
            {
                foreach (string path in new[] { "/zb/show/use/SearchA.aspx", "/zb/show/use/SearchB.aspx", "/zb/show/usecheck1/QuotaSearch.aspx", "/zb/show/usecheck1/QuotaUsedCheck.aspx" })
                {
                    Assert.Contains("您没有查询权限。", Mod.Open(site, path).Alerts);
                }
            }
        }

        /// <summary>A quota line of 0 (as QuotaContentAdd takes it) is listed on use/SearchA, QuotaSearch and search/SearchA.</summary>
        [Fact]
        public void ZeroQuotaLineIsListed()
        {
            string agency = Zb.Agency();
            string note = Base.Unique("指标");
            Zb.Quota(agency, 0m, note);
            using (Site site = Base.Staff(Zb.Member(agency, "使用")))
            {
                Assert.Contains(note, Mod.Open(site, "/zb/show/use/SearchA.aspx").Html);
            }
            using (Site site = Base.Staff(Zb.Member(agency, "审核")))
            {
                Assert.Contains(note, Mod.Open(site, "/zb/show/usecheck1/QuotaSearch.aspx").Html);
            }
            using (Site site = Base.Staff(Zb.Member(Zb.Agency(), "查询")))
            {
                Assert.Contains(note, Mod.Open(site, "/zb/show/search/SearchA.aspx?Page=1&Y=" + DateTime.Now.Year + "&A=" + agency).Html);
            }
        }

        /// <summary>A 查询 member searches any agency's quotas (SearchA) and opens one quota's payments (SearchQuotaUsed).</summary>
        [Fact]
        public void SearcherOpensQuotaPayments()
        {
            string agency = Zb.Agency();
            string note = Base.Unique("指标"), paid = Base.Unique("支付");
            string quota = Zb.Quota(agency, 5000m, note);
            Payment(agency, quota, 900m, paid);
            using (Site site = Base.Staff(Zb.Member(Zb.Agency(), "查询")))
            {
                Page page = Mod.Open(site, "/zb/show/search/SearchA.aspx?Page=1&Y=" + DateTime.Now.Year + "&A=" + agency);
                page = Mod.ClickRow(site, page, note, "lbtSel");
                Assert.Equal("/zb/show/search/SearchQuotaUsed.aspx", page.Url.AbsolutePath);
                Assert.Contains(paid, page.Html);
            }
            Assert.Equal(quota, Mod.Text("SELECT quotaid FROM zb_quotause WHERE note=@p0", paid));
        }

        /// <summary>Choosing another year on SearchA lists that year's projects under 指标项目.</summary>
        [Fact]
        public void SearcherYearChangeListsThatYearsProjects()
        {
            int last = DateTime.Now.Year - 1;
            Zb.Project(1000m);
            ZBQuota quota = new ZBQuota();
            string iou = quota.GetId();
            Mod.Ok(quota.InsQuotaProject(last.ToString(), iou, "项目" + iou, 3000m, "", "admin", "管理员"));
            Mod.Ok(quota.InsQuota(last, iou, Zb.Agency(), 3000m, "01", "301", "205", "11", Base.Unique("指标"), "admin", "管理员"));
            using (Site site = Base.Staff(Zb.Member(Zb.Agency(), "查询")))
            {
                Page page = Mod.Open(site, "/zb/show/search/SearchA.aspx");
                page = Mod.Fine(site.ClickLink(page, "DdlYears", Mod.Values("DdlYears", last.ToString())));
                string titles = System.Text.RegularExpressions.Regex.Match(page.Html, "<select[^>]*DdlQuotaTitle.*?</select>", System.Text.RegularExpressions.RegexOptions.Singleline).Value;
                Assert.Contains("value=\"" + iou + "\"", titles);
            }
        }

        /// <summary>The four help pages open (they have no code and no data).</summary>
        [Fact]
        public void HelpPagesOpen()
        {
            using (Site site = Base.Staff(Base.NewStaff()))
            {
                foreach (string help in new[] { "HFushen", "HGuanli", "HLuru", "HShiyong" })
                {
                    Assert.Equal(System.Net.HttpStatusCode.OK, Mod.Open(site, "/helps/zb/" + help + ".aspx").Status);
                }
            }
        }

        /// <summary>
        /// The staff frame opens a clerk's QuotaUse but refuses without the licence's zb component and ends the
        /// session; the staff desk shows a clerk 支付录入 (not 支付复审) and opens QuotaUse.
        /// </summary>
        [Fact]
        public void DeskShowsClerkEntry()
        {
            string clerk = Zb.Member(Zb.Agency(), "审核");
            using (Site site = Base.Staff(clerk))
            {
                Page frame = site.Get("/navigation/zb/show/Main.aspx");
                Assert.Contains("您没有资金指标管理使用权限。", frame.Alerts);
                Assert.Contains("src=\"/zb/show/usecheck1/QuotaUse.aspx\"", frame.Html);
                Assert.EndsWith("/Default.aspx", site.Get("/zb/show/desk.aspx").Url.AbsolutePath);
            }
            using (Site site = Base.Staff(clerk))
            {
                Page desk = Mod.Open(site, "/zb/show/desk.aspx");
                Assert.Contains("ImageSy", desk.ImageButtons);
                Assert.DoesNotContain("ImageFs", desk.ImageButtons);
                Assert.Equal("/zb/show/usecheck1/QuotaUse.aspx", Mod.Fine(site.ClickImage(desk, "ImageSy")).Url.AbsolutePath);
            }
            Assert.True(new ZBAgency().ExistStaff(clerk, "审核"));
        }
    }
}
