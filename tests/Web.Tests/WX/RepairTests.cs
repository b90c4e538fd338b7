using Xunit;

namespace Web.Tests
{
    /// <summary>WX: settings, filing, triage, taking, repairing, rating.</summary>
    [Collection("Site")]
    public class RepairTests
    {
        public RepairTests()
        {
            Wx.Ready();
        }

        /// <summary>System finds a staff member and registers them as technician; adding before a search is refused.</summary>
        [Fact]
        public void AdminRegistersTechnicianAfterSearchOnly()
        {
            string staff = Base.NewStaff();
            using (Site site = Base.Admin())
            {
                Page page = Mod.Open(site, "/wx/admin/System.aspx");
                Page refused = Mod.Fine(site.Click(page, "btCheckergrade", Mod.Values("ddlStaffcategory", "维修人员")));
                Assert.Contains("请先查询员工。", refused.Alerts);
                page = Mod.Fine(site.Click(page, "btsearchStaff", Mod.Values("tbStaff", staff)));
                page = Mod.Fine(site.Click(page, "btCheckergrade", Mod.Values("ddlStaffcategory", "维修人员")));
                Assert.Contains(staff, page.Html);
            }
            Assert.Equal("维修人员", Mod.Text("SELECT staffcategory FROM wx_repairman WHERE staffid=@p0", staff));
        }

        /// <summary>RepairReport files the request (已申请, own list); the text is required before the form posts.</summary>
        [Fact]
        public void StaffFilesRequestButNotAnEmptyOne()
        {
            string staff = Base.NewStaff();
            string trouble = Base.Unique("空调不制冷");
            using (Site site = Base.Staff(staff))
            {
                Page page = Mod.Open(site, "/wx/show/RepairReport.aspx?m=0");
                Assert.True(page.Requires("TextBox1"));
                page = Mod.Fine(site.Click(page, "btAddGuestbook", Mod.Values("TextBox1", trouble)));
                Assert.Contains(trouble, page.Html);
                Assert.Contains("件报修正在处理中", page.Html);
            }
            Assert.Equal("已申请", Mod.Text("SELECT repairstate FROM wx_repair WHERE trouble=@p0 AND staffid=@p1", trouble, staff));
        }

        /// <summary>The dispatcher accepts a request (处理中, manager set) then broadcasts it (派发中) with a task.</summary>
        [Fact]
        public void DispatcherAcceptsThenBroadcasts()
        {
            Wx.Member("维修人员");
            string dispatcher = Wx.Member("业务人员");
            string trouble = Base.Unique("打印机夹纸");
            string id = Wx.Request(trouble, "已申请");
            using (Site site = Base.Staff(dispatcher))
            {
                Page page = Mod.Open(site, "/wx/show/Processing.aspx");
                page = Mod.ClickRow(site, page, trouble, "Select$");
                page = Mod.Fine(site.Click(page, "btNext", Mod.Values("tb_Trouble", "已收到")));
                Assert.Equal("处理中", Wx.State(id));
                Assert.Equal(dispatcher, Mod.Text("SELECT managerid FROM wx_repair WHERE id=@p0", id));

                page = Mod.Fine(site.ClickLink(page, Mod.ItemOf(page, "rbl1", "处理中"), Mod.Values("rbl1", "处理中")));
                page = Mod.ClickRow(site, page, trouble, "Select$");
                page = Mod.Fine(site.ClickLink(page, Mod.ItemOf(page, "rbl2", "派发中"), Mod.Values("rbl2", "派发中")));
                Assert.Contains(trouble, page.Field("tb_Trouble"));
                Mod.Fine(site.Click(page, "btNext"));
            }
            Assert.Equal("派发中", Wx.State(id));
        }

        /// <summary>The dispatcher marks a request 完成; the note typed with it is kept in the request's history.</summary>
        [Fact]
        public void DispatcherCompletesWithNote()
        {
            string dispatcher = Wx.Member("业务人员");
            string trouble = Base.Unique("插座松动");
            string note = Base.Unique("已更换插座");
            string id = Wx.Request(trouble, "处理中");
            using (Site site = Base.Staff(dispatcher))
            {
                Page page = Mod.Open(site, "/wx/show/Processing.aspx");
                page = Mod.Fine(site.ClickLink(page, Mod.ItemOf(page, "rbl1", "处理中"), Mod.Values("rbl1", "处理中")));
                page = Mod.ClickRow(site, page, trouble, "Select$");
                page = Mod.Fine(site.ClickLink(page, Mod.ItemOf(page, "rbl2", "完成"), Mod.Values("rbl2", "完成")));
                Mod.Fine(site.Click(page, "btNext", Mod.Values("tb_Trouble", note)));
            }
            Assert.Equal("完成", Wx.State(id));
            Assert.Equal(1, (int)Mod.Scalar("SELECT COUNT(*) FROM wx_repairdetails WHERE trouble=@p0 AND details LIKE @p1", int.Parse(id), "%" + note + "%"));
        }

        /// <summary>A technician takes a broadcast job (维修中, technician set); a non-technician is refused the page.</summary>
        [Fact]
        public void TechnicianTakesBroadcastJob()
        {
            string tech = Wx.Member("维修人员");
            string trouble = Base.Unique("门锁损坏");
            string id = Wx.Request(trouble, "派发中");
            using (Site other = Base.Staff(Base.NewStaff()))
            {
                Assert.Contains("您没有操作权限。", Mod.Open(other, "/wx/show/Receiving.aspx").Alerts);
            }
            using (Site site = Base.Staff(tech))
            {
                Page page = Mod.Open(site, "/wx/show/Receiving.aspx");
                page = Mod.ClickRow(site, page, trouble, "Select$");
                Mod.Fine(site.Click(page, "btNext"));
            }
            Assert.Equal("维修中", Wx.State(id));
            Assert.Equal(tech, Mod.Text("SELECT repairmanid FROM wx_repair WHERE id=@p0", id));
        }

        /// <summary>The technician notes the work and reports 维修完成.</summary>
        [Fact]
        public void TechnicianFinishesAssignedJob()
        {
            string tech = Wx.Member("维修人员");
            string trouble = Base.Unique("水管漏水");
            string note = Base.Unique("更换阀门");
            string id = Wx.Request(trouble, "维修中", repairman: tech);
            using (Site site = Base.Staff(tech))
            {
                Page page = Mod.Open(site, "/wx/show/Repair.aspx");
                page = Mod.ClickRow(site, page, trouble, "Select$");
                Mod.Fine(site.Click(page, "btNext", Mod.Values("rbl2", "维修完成", "tb_Trouble", note)));
            }
            Assert.Equal("维修完成", Wx.State(id));
            Assert.Equal(1, (int)Mod.Scalar("SELECT COUNT(*) FROM wx_repairdetails WHERE trouble=@p0 AND details LIKE @p1", int.Parse(id), "%" + note + "%"));
        }

        /// <summary>The requester rates a finished request (已评价 with the rating).</summary>
        [Fact]
        public void RequesterRatesFinishedRequest()
        {
            string staff = Base.NewStaff();
            string trouble = Base.Unique("灯管不亮");
            string id = Wx.Request(trouble, "完成", staff);
            using (Site site = Base.Staff(staff))
            {
                Page page = Mod.Open(site, "/wx/show/RepairReportQuery.aspx");
                page = Mod.ClickRow(site, page, trouble, "Select$");
                Mod.Fine(site.Click(page, "btEvaluate", Mod.Values("rblEvaluate", "中评")));
            }
            Assert.Equal("已评价", Wx.State(id));
            Assert.Equal("中评", Mod.Text("SELECT evaluate FROM wx_repair WHERE id=@p0", id));
        }

        /// <summary>A date the yyyy-MM-dd validator passes but no calendar has gets the format alert on query, not a server error.</summary>
        [Fact]
        public void RequesterQueryWithImpossibleDateIsRefused()
        {
            using (Site site = Base.Staff(Base.NewStaff()))
            {
                Page page = Mod.Open(site, "/wx/show/RepairReportQuery.aspx");
                Assert.Contains("时间格式不正确。", Mod.Fine(site.Click(page, "btQuery2", Mod.Values("date1", "2024-02-30"))).Alerts);
            }
        }

        /// <summary>On a later result page (a pager link carrying its dates), the dates typed and queried are the ones searched.</summary>
        [Fact]
        public void RequesterQueriesNewDatesFromLaterPage()
        {
            string staff = Base.NewStaff();
            string trouble = Base.Unique("水管漏水");
            Wx.Request(trouble, "完成", staff);
            using (Site site = Base.Staff(staff))
            {
                Page page = Mod.Open(site, "/wx/show/RepairReportQuery.aspx?star=2000-01-01&end=2000-01-31&Page=2");
                Assert.DoesNotContain(trouble, page.Html);
                page = Mod.Fine(site.Click(page, "btQuery2", Mod.Values("date1", System.DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd"), "date2", System.DateTime.Now.ToString("yyyy-MM-dd"))));
                Assert.Contains(trouble, page.Html);
            }
        }
    }
}
