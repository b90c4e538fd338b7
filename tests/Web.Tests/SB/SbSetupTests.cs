using GARTATRO.BLL;
using SB.BLL;
using Xunit;

namespace Web.Tests
{
    /// <summary>Rights, navigation and licence gate, install.</summary>
    [Collection("Site")]
    public class SbSetupTests
    {
        public SbSetupTests()
        {
            Sb.Ready();
        }

        /// <summary>
        /// SBInstall, as the install wizard's 设备借还系统 item (behind the licence, see Sb.Ready), made the module's
        /// tables with the system defaults, the reviewer 999 and the example laptop approved into stock.
        /// </summary>
        [Fact]
        public void InstallMadeTablesAndExample()
        {
            Assert.Equal(3, Sb.Scalar("SELECT predate FROM sb_system"));
            Assert.Equal(5, Sb.Scalar("SELECT devicecharnumber FROM sb_system"));
            Assert.Equal("审核人", Sb.Scalar("SELECT checkergrade FROM sb_checkergrade WHERE staffnumber='999'"));
            Assert.Equal(1, Sb.Inventory("71170200001"));
        }

        /// <summary>LPermissionsGL grants a staff member the 设备 role and lists it; granting it twice is refused.</summary>
        [Fact]
        public void EquipmentAdminRightGranted()
        {
            string staffId = Base.NewStaff();
            using (Site site = Base.Admin())
            {
                Page page = Sb.Open(site, "/sb/admin/LPermissionsGL.aspx");
                page = site.Click(page, "btsearchStaff", Sb.Values("tbAdd", staffId));
                page = site.Click(page, "btCheckergrade");
                Assert.Contains(staffId, page.Html);
                Assert.Equal("设备", Sb.Scalar("SELECT role FROM ls_permission WHERE staffid=@p0", staffId));
                page = site.Click(page, "btCheckergrade", Sb.Values("tbAdd", staffId));
                Assert.Contains("此人员已有该权限。", page.Alerts);
                Assert.Equal(1, (int)Sb.Scalar("SELECT COUNT(*) FROM ls_permission WHERE staffid=@p0", staffId));
            }
        }

        /// <summary>LPermissionsLB makes a staff member manager of a lending category; the staff desk (S JHLend) then opens on it.</summary>
        [Fact]
        public void CategoryManagerRunsStaffDesk()
        {
            string staffId = Base.NewStaff();
            string category = Sb.Code();
            Sb.Ok(new SBSystem().InsCategories("类别" + category, category, "借用"));
            using (Site staff = Base.Staff(staffId))
            {
                Assert.Contains("您没有管理权限。", Sb.Open(staff, "/sb/show/JHLend.aspx").Alerts);
            }
            using (Site site = Base.Admin())
            {
                Page page = Sb.Open(site, "/sb/admin/LPermissionsLB.aspx");
                page = site.Click(page, "btsearchStaff", Sb.Values("tbStaffnumber", staffId));
                site.Click(page, "btCheckergrade", Sb.Values("ddlCategories", category));
                Assert.Equal(category, Sb.Scalar("SELECT categories FROM sb_permission WHERE staffid=@p0", staffId));
            }
            using (Site staff = Base.Staff(staffId))
            {
                Page page = Sb.Open(staff, "/sb/show/JHLend.aspx");
                Assert.Empty(page.Alerts);
                Assert.Contains("类别" + category, page.Html);
            }
        }

        /// <summary>A 设备 manager opens LPermissionsLB; the admin then takes the right away, and their grant click is refused and changes nothing.</summary>
        [Fact]
        public void RevokedManagerCannotGrantCategory()
        {
            string staffId = Base.NewStaff(), category = Sb.Code(), login = Base.NewManager(module: "设备");
            Sb.Ok(new SBSystem().InsCategories("类别" + category, category, "借用"));
            LSManager managers = new LSManager();
            using (Site site = new Site())
            {
                Base.LoginAdmin(site, login, Base.Strong);
                Page page = Sb.Open(site, "/sb/admin/LPermissionsLB.aspx");
                page = site.Click(page, "btsearchStaff", Sb.Values("tbStaffnumber", staffId));
                Sb.Ok(managers.UpRank(login, new[] { "考核管理员" }));
                Assert.Contains("您没有管理权限。", site.Click(page, "btCheckergrade", Sb.Values("ddlCategories", category)).Alerts);
            }
            Assert.Null(Sb.Scalar("SELECT categories FROM sb_permission WHERE staffid=@p0", staffId));
        }

        /// <summary>LPermissionsSH makes a staff member 审核人; they then audit an intake on S WarehousingChecked.</summary>
        [Fact]
        public void ReviewerAuditsIntakeOnStaffSide()
        {
            string staffId = Base.NewStaff();
            string device = Sb.Stock("借用", 1, approve: false);
            using (Site site = Base.Admin())
            {
                Page page = Sb.Open(site, "/sb/admin/LPermissionsSH.aspx");
                page = site.Click(page, "btsearchStaff", Sb.Values("tbStaffnumber", staffId));
                site.Click(page, "btCheckergrade");
                Assert.Equal("审核人", Sb.Scalar("SELECT checkergrade FROM sb_checkergrade WHERE staffnumber=@p0", staffId));
            }
            using (Site staff = Base.Staff(staffId))
            {
                Page page = Sb.Open(staff, "/sb/show/WarehousingChecked.aspx");
                page = Sb.ClickRow(staff, page, device, "Select$");
                staff.Click(page, "btTijiao", Sb.Values("rblAudited", "通过"));
            }
            Assert.Equal(1, Sb.Inventory(device));
        }

        /// <summary>The module frame refuses without the licence's sb component and clears the session; the module pages then send to the login.</summary>
        [Fact]
        public void ModuleFrameRefusedWithoutLicence()
        {
            using (Site site = Base.Admin())
            {
                Assert.Contains("您没有设备管理模块使用权限。", Sb.Open(site, "/navigation/sb/admin/Main.aspx").Alerts);
                Assert.EndsWith("/Default.aspx", site.Get("/sb/admin/LDesk.aspx").Url.AbsolutePath);
            }
        }

        /// <summary>
        /// Without a licensed project the admin Left menu offers only the way back; the staff Left menu gives a
        /// 领用 category manager the desk block with the stock search.
        /// </summary>
        [Fact]
        public void LeftMenusFollowLicenceAndRights()
        {
            using (Site site = Base.Admin())
            {
                string left = Sb.Open(site, "/navigation/sb/admin/Left.aspx").Html;
                Assert.Contains("/navigation/admin/Main.aspx", left);
                Assert.DoesNotContain("/sb/admin/LLend.aspx", left);
            }
            string staffId = Base.NewStaff();
            string item = Sb.Stock("领用", 1);
            Sb.Ok(new SBPermission().InsCategories(item.Substring(0, 9), staffId, "员工" + staffId));
            using (Site staff = Base.Staff(staffId))
            {
                Assert.Contains("/sb/show/JHSearchStorage.aspx", Sb.Open(staff, "/navigation/sb/show/Left.aspx").Html);
            }
        }
    }
}
