using System.Data;
using System.Linq;
using CG.BLL;
using GARTATRO.BLL;
using Xunit;

namespace Web.Tests.CG
{
    /// <summary>Set-up and roles: system settings, admin roles, staff delegation.</summary>
    [Collection("Site")]
    public class SetupTests
    {
        public SetupTests()
        {
            Cg.Ensure();
        }

        /// <summary>The admin adds a unit, a funding source and a year and switches shared approval.</summary>
        [Fact]
        public void SystemSettingsAreAdded()
        {
            string unit = Base.Unique("U"), finance = Base.Unique("F");
            string year = (2100 + new CGSystem().SelectYears().Ds.Tables[0].Rows.Count).ToString();
            using (Site site = Base.Admin())
            {
                Page page = site.Get("/cg/admin/CGSystem.aspx");
                string share = page.Html.Contains("<span id=\"lbShareCheck\">是</span>") ? "是" : "否";
                page = site.Click(page, "btAddUnit", Cg.Values("tbAddUnit", unit));
                Assert.Contains("计量单位 " + unit + " 添加成功！", page.Html);
                page = site.Click(page, "BtAddFinance", Cg.Values("TbFinance", finance));
                Assert.Contains("资金来源机构 " + finance + " 添加成功！", page.Html);
                page = site.Click(page, "btAddYears", Cg.Values("tbAddYears", year));
                Assert.Contains("年份 " + year + " 添加成功！", page.Html);
                page = site.Click(page, "BtShareCheck");
                Assert.False(page.IsServerError, page.Html);
                Assert.NotEqual(share, new CGSystem().GetShareCheck());
            }
            CGSystem system = new CGSystem();
            Assert.Contains(unit, system.SelectUnit().Rows.Cast<DataRow>().Select(r => r["unit"].ToString()));
            Assert.Contains(finance, system.SelectFinance().Ds.Tables[0].Rows.Cast<DataRow>().Select(r => r["department"].ToString()));
            Assert.Contains(year, system.SelectYears().Ds.Tables[0].Rows.Cast<DataRow>().Select(r => r["years"].ToString()));
        }

        /// <summary>A field the page checks: the year is required before the form posts.</summary>
        [Fact]
        public void EmptyYearIsRefused()
        {
            using (Site site = Base.Admin())
            {
                Assert.True(site.Get("/cg/admin/CGSystem.aspx").Requires("tbAddYears"));
            }
        }

        /// <summary>The admin makes a staff member a rank-1 reviewer with a quota; the same grant again is refused.</summary>
        [Fact]
        public void AdminGrantsReviewerOnce()
        {
            string dep = Base.Unique("部门");
            Assert.Null(new LSDepartment().Ins(dep).StrException);
            string staff = Base.NewStaff(department: dep);
            using (Site site = Base.Admin())
            {
                Page page = site.Get("/cg/admin/permissions/PermissionsSq.aspx");
                var add = Cg.Values("ddlDepartment", dep, "tbAdd", staff, "ddlRank", "1", "tbQuotaApp", "100");
                page = site.Click(page, "btAdd", add);
                Assert.False(page.IsServerError, page.Html);
                Assert.True(page.RowOf("gv", staff) >= 0, page.Html);
                page = site.Click(page, "btAdd", add);
                Assert.Contains("重复设置", page.Alerts);
            }
            DataRow grant = new CGPermissioncCategories().SelectStaff(staff, "申请").Rows.Cast<DataRow>().Single();
            Assert.Equal(dep, grant["managedepartment"].ToString());
            Assert.Equal("100", grant["quota"].ToString());
            Assert.Equal("1", grant["rank"].ToString());
        }

        /// <summary>
        /// A procurement manager whose rights are taken away while Permissions, PermissionsCg and
        /// PermissionsZb are open is refused the search and the grants, and no grant is made.
        /// </summary>
        [Fact]
        public void GrantPagesRefuseAfterRightsAreTaken()
        {
            string login = Base.NewManager(module: "采购"), staff = Base.NewStaff(department: Cg.Dep);
            using (Site site = new Site())
            {
                Base.LoginAdmin(site, login, Base.Strong);
                Page list = site.Get("/cg/admin/permissions/Permissions.aspx");
                Page cg = site.Get("/cg/admin/permissions/PermissionsCg.aspx");
                Page zb = site.Get("/cg/admin/permissions/PermissionsZb.aspx");
                Assert.True(cg.Buttons.ContainsKey("btAdd") && zb.Buttons.ContainsKey("btAdd"), cg.Html + zb.Html);
                Assert.Null(new LSManager().DelRank(login).StrException);
                Assert.Contains("您没有管理权限。", site.Click(list, "BtGlSearch").Alerts);
                Assert.Contains("您没有管理权限。", site.Click(cg, "btAdd", Cg.Values("ddlDepartment", Cg.Dep, "tbAdd", staff)).Alerts);
                Assert.Contains("您没有管理权限。", site.Click(zb, "btAdd", Cg.Values("ddlDepartment", Cg.Dep, "tbAdd", staff, "ddlRank", "1")).Alerts);
            }
            CGPermissioncCategories p = new CGPermissioncCategories();
            Assert.Empty(p.SelectStaff(staff, "采购").Rows);
            Assert.Empty(p.SelectStaff(staff, "竞争性采购").Rows);
        }

        /// <summary>A buyer delegates the review role within the buyer's own department and takes it back; outside it, refused.</summary>
        [Fact]
        public void BuyerDelegatesReviewWithinOwnDepartment()
        {
            string inside = Base.NewStaff(department: Cg.Dep);
            string outside = Base.NewStaff();
            CGPermissioncCategories roles = new CGPermissioncCategories();
            using (Site site = Base.Staff(Cg.Buyer))
            {
                Page page = site.Get("/cg/show/permissions/PermissionsSQ.aspx");
                page = site.Click(page, "btAdd", Cg.Values("tbStaffnumber", outside, "ddlRank", "2", "tbQuotaApp", "100000"));
                Assert.Contains(page.Alerts, a => a.Contains("您没有权限对"));
                page = site.Click(page, "btAdd", Cg.Values("tbStaffnumber", inside, "ddlRank", "2", "tbQuotaApp", "100000"));
                Assert.True(page.RowOf("gvList", inside) >= 0, page.Html);
                Assert.True(roles.ExistStaff(inside, "申请"));
                page = site.ClickLink(page, page.LinkIn("gvList", inside, "lbDel"));
                Assert.False(page.IsServerError, page.Html);
                Assert.True(page.RowOf("gvList", inside) < 0, page.Html);
            }
            Assert.False(roles.ExistStaff(inside, "申请"));
            Assert.False(roles.ExistStaff(outside, "申请"));
        }
    }
}
