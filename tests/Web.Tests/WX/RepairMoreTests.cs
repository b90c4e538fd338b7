using System;
using GARTATRO.BLL;
using WX.BLL;
using Xunit;

namespace Web.Tests
{
    /// <summary>WX: filing for another, queries, ratings, admin delete, permission, desks.</summary>
    [Collection("Site")]
    public class RepairMoreTests
    {
        public RepairMoreTests()
        {
            Wx.Ready();
        }

        /// <summary>RepairReportStaff finds another staff member and files the request for them; an unknown one is not found.</summary>
        [Fact]
        public void StaffFilesRequestForAnother()
        {
            string staff = Base.NewStaff();
            string trouble = Base.Unique("投影仪故障");
            using (Site site = Base.Staff(Base.NewStaff()))
            {
                Page page = Mod.Open(site, "/wx/show/RepairReportStaff.aspx");
                Assert.Contains("未查到此员工。", Mod.Fine(site.Click(page, "btStaff", Mod.Values("tbStaff", Base.Unique("X")))).Alerts);
                page = Mod.Fine(site.Click(page, "btStaff", Mod.Values("tbStaff", staff)));
                Assert.Contains(trouble, Mod.Fine(site.Click(page, "btAddGuestbook", Mod.Values("TextBox1", trouble))).Html);
            }
            Assert.Equal("已申请", Mod.Text("SELECT repairstate FROM wx_repair WHERE trouble=@p0 AND staffid=@p1", trouble, staff));
        }

        /// <summary>The dispatcher's RepairQuery finds a requester's request and prints it; a span over a year is refused.</summary>
        [Fact]
        public void DispatcherQueriesAndPrints()
        {
            string staff = Base.NewStaff();
            string trouble = Base.Unique("网络不通");
            string id = Wx.Request(trouble, "完成", staff);
            using (Site site = Base.Staff(Wx.Member("业务人员")))
            {
                Page page = Mod.Open(site, "/wx/show/RepairQuery.aspx");
                Page refused = Mod.Fine(site.Click(page, "btQuery2", Mod.Values("tbStaff", staff, "date1", DateTime.Now.AddYears(-2).ToString("yyyy-MM-dd"))));
                Assert.Contains("查询时间间隔超过1年。", refused.Alerts);
                page = Mod.Fine(site.Click(page, "btQuery2", Mod.Values("tbStaff", staff)));
                Assert.Contains("共查到1条记录。", page.Html);
                Assert.Contains(trouble, page.Html);
                Page print = Mod.Fine(site.Click(page, "btPrintView"));
                Assert.Equal("/wx/show/RpairPrint.aspx", print.Url.AbsolutePath);
                Assert.Contains(trouble, print.Html);
            }
            Assert.Equal(staff, Mod.Text("SELECT staffid FROM wx_repair WHERE id=@p0", id));
        }

        /// <summary>RepairQueryRepairMan lists the technician's own jobs only, and prints them.</summary>
        [Fact]
        public void TechnicianSeesOwnHistory()
        {
            string tech = Wx.Member("维修人员");
            string mine = Base.Unique("窗户破损"), other = Base.Unique("桌椅松动");
            string id = Wx.Request(mine, "完成", repairman: tech);
            Wx.Request(other, "完成", repairman: Wx.Member("维修人员"));
            using (Site site = Base.Staff(tech))
            {
                Page page = Mod.Open(site, "/wx/show/RepairQueryRepairMan.aspx");
                Assert.Contains(mine, page.Html);
                Assert.DoesNotContain(other, page.Html);
                Page print = Mod.Fine(site.Click(page, "btPrintView"));
                Assert.Contains("报修记录明细表", print.Html);
                Assert.Contains(mine, print.Html);
            }
            Assert.Equal(tech, Mod.Text("SELECT repairmanid FROM wx_repair WHERE id=@p0", id));
        }

        /// <summary>A job without a photo opens with no image; a job with one, opened after it, shows its photo.</summary>
        [Fact]
        public void TechnicianSeesPhotoOnlyWhereThereIsOne()
        {
            string tech = Wx.Member("维修人员");
            string plain = Base.Unique("插座松动"), pictured = Base.Unique("玻璃破裂");
            string folder = Base.Unique("wxf");
            Wx.Request(plain, "完成", repairman: tech);
            string id = Wx.Request(pictured, "完成", repairman: tech);
            Mod.Scalar("UPDATE wx_repair SET folder=@p0, attachment=@p1 WHERE id=@p2", folder, "photo.jpg", int.Parse(id));
            using (Site site = Base.Staff(tech))
            {
                Page page = Mod.ClickRow(site, Mod.Open(site, "/wx/show/RepairQueryRepairMan.aspx"), plain, "Select$");
                Assert.DoesNotContain("id=\"Imagetitle\"", page.Html);
                page = Mod.ClickRow(site, Mod.Fine(site.Click(page, "BtC")), pictured, "Select$");
                Assert.Contains("id=\"Imagetitle\"", page.Html);
                Assert.Contains(folder, page.Html);
            }
        }

        /// <summary>LEvaluate's auto-rating rates an overdue finished job 好评 and counts it for its technician.</summary>
        [Fact]
        public void AdminAutoRatesOverdueJobs()
        {
            string tech = Wx.Member("维修人员");
            string id = Wx.Request(Base.Unique("墙面渗水"), "完成", repairman: tech);
            Mod.Scalar("UPDATE wx_repair SET repairdateend=@p0 WHERE id=@p1", DateTime.Now.AddDays(-30), int.Parse(id));
            using (Site site = Base.Admin())
            {
                Page page = Mod.Open(site, "/wx/admin/LEvaluate.aspx");
                page = Mod.Fine(site.Click(page, "btEvaluate", Mod.Values("ddlRepairman", tech)));
                string row = page.Rows("GridView1")[page.RowOf("GridView1", "员工" + tech)];
                Assert.Contains("100", row);
            }
            Assert.Equal("好评", Mod.Text("SELECT evaluate FROM wx_repair WHERE id=@p0", id));
        }

        /// <summary>LRepairQuery finds a requester's request and deletes the ticked one with its notes.</summary>
        [Fact]
        public void AdminDeletesTickedRequests()
        {
            string staff = Base.NewStaff();
            string trouble = Base.Unique("电脑蓝屏");
            string id = Wx.Request(trouble, "已申请", staff);
            Mod.Ok(new WXRepairDetails().Ins(int.Parse(id), staff, "员工" + staff, "补充说明", "", "", ""));
            using (Site site = Base.Admin())
            {
                Page page = Mod.Open(site, "/wx/admin/LRepairQuery.aspx");
                page = Mod.Fine(site.Click(page, "btQuery1", Mod.Values("tbStaff", staff)));
                page = Mod.Fine(site.Click(page, "btDelAll", Mod.Values(page.BoxIn("GridView1", trouble), "on")));
                Assert.DoesNotContain(trouble, page.Html);
            }
            Assert.Equal(0, (int)Mod.Scalar("SELECT COUNT(*) FROM wx_repair WHERE id=@p0", int.Parse(id)));
            Assert.Equal(0, (int)Mod.Scalar("SELECT COUNT(*) FROM wx_repairdetails WHERE trouble=@p0", int.Parse(id)));
        }

        /// <summary>With the state 所有, LRepairQuery's print preview and export hold the request the list shows.</summary>
        [Fact]
        public void AdminPrintsAndExportsAllStates()
        {
            string staff = Base.NewStaff();
            string trouble = Base.Unique("门锁损坏");
            Wx.Request(trouble, "已申请", staff);
            using (Site site = Base.Admin())
            {
                Page page = Mod.Fine(site.Click(Mod.Open(site, "/wx/admin/LRepairQuery.aspx"), "btQuery1", Mod.Values("tbStaff", staff)));
                Assert.Contains(trouble, page.Html);
                Assert.Contains(staff, Mod.Fine(site.Click(page, "btExcel")).Html);
                Page print = Mod.Fine(site.Click(page, "btPrintView"));
                Assert.Equal("/wx/admin/LRepairPrint.aspx", print.Url.AbsolutePath);
                Assert.Contains(trouble, print.Html);
            }
        }

        /// <summary>LRepairQuery's print preview keeps to the chosen end date: a request of today is not printed for a range ending yesterday.</summary>
        [Fact]
        public void AdminPrintEndsOnChosenDate()
        {
            string staff = Base.NewStaff();
            string trouble = Base.Unique("水管漏水");
            Wx.Request(trouble, "已申请", staff);
            using (Site site = Base.Admin())
            {
                Page page = Mod.Fine(site.Click(Mod.Open(site, "/wx/admin/LRepairQuery.aspx"), "btQuery1", Mod.Values("tbStaff", staff)));
                Page print = Mod.Fine(site.Click(page, "btPrintView", Mod.Values("date2", DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd"))));
                Assert.Equal("/wx/admin/LRepairPrint.aspx", print.Url.AbsolutePath);
                Assert.DoesNotContain(trouble, print.Html);
            }
        }

        /// <summary>A date LRepairQuery cannot read (2024-02-30 fits the box's pattern) is refused with the format message.</summary>
        [Fact]
        public void AdminQueryRefusesImpossibleDate()
        {
            using (Site site = Base.Admin())
            {
                Page page = Mod.Open(site, "/wx/admin/LRepairQuery.aspx");
                Assert.Contains("时间格式不正确。", Mod.Fine(site.Click(page, "btQuery1", Mod.Values("date1", "2024-02-30"))).Alerts);
            }
        }

        /// <summary>LPermissionsGL grants 维修 for a department; without a staff number it is refused.</summary>
        [Fact]
        public void AdminGrantsRepairPermission()
        {
            string dep = Base.Unique("部门");
            Assert.Equal(1, new LSDepartment().Ins(dep).SuccessRows);
            string staff = Base.NewStaff(department: dep);
            using (Site site = Base.Admin())
            {
                Page page = Mod.Open(site, "/wx/admin/LPermissionsGL.aspx");
                page = Mod.Fine(site.ClickLink(page, "ddlDepartment", Mod.Values("ddlDepartment", dep)));
                Assert.Contains("请输入人员编号", Mod.Fine(site.Click(page, "btCheckergrade", Mod.Values("tbAdd", ""))).Alerts);
                Assert.Contains(staff, Mod.Fine(site.Click(page, "btCheckergrade", Mod.Values("tbAdd", staff))).Html);
            }
            Assert.True(new LSPermission().ExistStaff(staff, "维修"));
        }

        /// <summary>The staff desk sends a technician to Repair and the menu shows the technician's links; the module frame refuses (no licence) and ends the session.</summary>
        [Fact]
        public void DeskRoutesTechnicianFrameRefusesWithoutLicence()
        {
            string tech = Wx.Member("维修人员");
            using (Site site = Base.Staff(tech))
            {
                Assert.Equal("/wx/show/Repair.aspx", Mod.Fine(site.Get("/wx/show/Desk.aspx")).Url.AbsolutePath);
                Assert.Contains("/wx/show/Receiving.aspx", Mod.Open(site, "/navigation/wx/show/Left.aspx").Html);
                Assert.Contains("您没有网络报修使用权限。", Mod.Open(site, "/navigation/wx/show/Main.aspx").Alerts);
                Assert.Equal("/Default.aspx", site.Get("/wx/show/Desk.aspx").Url.AbsolutePath);
            }
            Assert.Equal("维修人员", new WXSystem().GetStaffCategory(tech));
        }
    }
}
