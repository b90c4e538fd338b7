using Xunit;

namespace Web.Tests
{
    /// <summary>WX on the mobile pages m/wx/*: filing and rating, filing for another, triage, taking, repairing, queries.</summary>
    [Collection("Site")]
    public class RepairMobileTests
    {
        public RepairMobileTests()
        {
            Wx.Ready();
        }

        /// <summary>m/wx/RepairReport files a request (已申请, listed) and withdraws it while still 已申请.</summary>
        [Fact]
        public void MobileStaffFilesAndWithdrawsRequest()
        {
            string staff = Base.NewStaff();
            string trouble = Base.Unique("空调漏水");
            using (Site site = Mod.Mobile(staff))
            {
                Page page = Mod.Open(site, "/m/wx/RepairReport.aspx");
                Assert.True(page.Requires("TextBox1"));
                page = Mod.Fine(site.Click(page, "btAddGuestbook", Mod.Values("TextBox1", trouble)));
                Assert.Contains(trouble, page.Html);
                Assert.Equal("已申请", Mod.Text("SELECT repairstate FROM wx_repair WHERE trouble=@p0 AND staffid=@p1", trouble, staff));
                page = Mod.ClickRow(site, page, trouble, "lbtView");
                Assert.DoesNotContain(trouble, Mod.Fine(site.Click(page, "btDel")).Html);
            }
            Assert.Equal(0, (int)Mod.Scalar("SELECT COUNT(*) FROM wx_repair WHERE trouble=@p0", trouble));
        }

        /// <summary>m/wx/RepairReport rates a finished request (已评价, a note logged); a finished one can no longer be withdrawn.</summary>
        [Fact]
        public void MobileRequesterRatesFinishedRequest()
        {
            string staff = Base.NewStaff();
            string trouble = Base.Unique("插座没电");
            string id = Wx.Request(trouble, "完成", staff);
            using (Site site = Mod.Mobile(staff))
            {
                Page page = Mod.ClickRow(site, Mod.Open(site, "/m/wx/RepairReport.aspx"), trouble, "lbtView");
                Assert.False(page.Buttons.ContainsKey("btDel"));
                Mod.Fine(site.Click(page, "btEvaluate", Mod.Values("rblEvaluate", "差评")));
            }
            Assert.Equal("已评价", Wx.State(id));
            Assert.Equal("差评", Mod.Text("SELECT evaluate FROM wx_repair WHERE id=@p0", id));
            Assert.Equal(1, (int)Mod.Scalar("SELECT COUNT(*) FROM wx_repairdetails WHERE trouble=@p0 AND details=@p1", int.Parse(id), "已评价"));
        }

        /// <summary>m/wx/ManagerRepairReportStaff lets a dispatcher file for a staff member found by number; others are sent to the mobile menu.</summary>
        [Fact]
        public void MobileDispatcherFilesForAnother()
        {
            string staff = Base.NewStaff();
            string trouble = Base.Unique("门禁失灵");
            using (Site other = Mod.Mobile(Base.NewStaff()))
            {
                Assert.Equal("/m/Main.aspx", other.Get("/m/wx/ManagerRepairReportStaff.aspx").Url.AbsolutePath);
            }
            using (Site site = Mod.Mobile(Wx.Member("业务人员")))
            {
                Page page = Mod.Open(site, "/m/wx/ManagerRepairReportStaff.aspx");
                page = Mod.Fine(site.Click(page, "btStaff", Mod.Values("tbStaff", staff)));
                Assert.Contains(trouble, Mod.Fine(site.Click(page, "btAddGuestbook", Mod.Values("TextBox1", trouble))).Html);
            }
            Assert.Equal("已申请", Mod.Text("SELECT repairstate FROM wx_repair WHERE trouble=@p0 AND staffid=@p1", trouble, staff));
        }

        /// <summary>m/wx/ManagerProcessing assigns a request to a technician (维修中); without one chosen it is refused.</summary>
        [Fact]
        public void MobileDispatcherAssignsTechnician()
        {
            string tech = Wx.Member("维修人员");
            string dispatcher = Wx.Member("业务人员");
            string trouble = Base.Unique("电梯异响");
            string id = Wx.Request(trouble, "处理中");
            using (Site site = Mod.Mobile(dispatcher))
            {
                Page page = Mod.Open(site, "/m/wx/ManagerProcessing.aspx");
                page = Mod.Fine(site.ClickLink(page, Mod.ItemOf(page, "rbl1", "处理中"), Mod.Values("rbl1", "处理中")));
                page = Mod.ClickRow(site, page, trouble, "lbtView");
                page = Mod.Fine(site.ClickLink(page, Mod.ItemOf(page, "rbl2", "维修中"), Mod.Values("rbl2", "维修中")));
                Assert.Contains("请选择维修人员", Mod.Fine(site.Click(page, "btNext")).Alerts);
                Assert.Equal("处理中", Wx.State(id));
                Mod.Fine(site.Click(page, "btNext", Mod.Values("rblManagerlist_add", tech)));
            }
            Assert.Equal("维修中", Wx.State(id));
            Assert.Equal(tech, Mod.Text("SELECT repairmanid FROM wx_repair WHERE id=@p0", id));
            Assert.Equal(dispatcher, Mod.Text("SELECT managerid FROM wx_repair WHERE id=@p0", id));
        }

        /// <summary>On m/wx/ManagerProcessing a request assigned (维修中) and then, in the same view, set back to 处理中 is stored as 处理中.</summary>
        [Fact]
        public void MobileDispatcherChangesStateTwice()
        {
            string tech = Wx.Member("维修人员");
            string dispatcher = Wx.Member("业务人员");
            string trouble = Base.Unique("空调漏水");
            string id = Wx.Request(trouble, "处理中");
            using (Site site = Mod.Mobile(dispatcher))
            {
                Page page = Mod.Open(site, "/m/wx/ManagerProcessing.aspx");
                page = Mod.Fine(site.ClickLink(page, Mod.ItemOf(page, "rbl1", "处理中"), Mod.Values("rbl1", "处理中")));
                page = Mod.ClickRow(site, page, trouble, "lbtView");
                page = Mod.Fine(site.ClickLink(page, Mod.ItemOf(page, "rbl2", "维修中"), Mod.Values("rbl2", "维修中")));
                page = Mod.Fine(site.Click(page, "btNext", Mod.Values("rblManagerlist_add", tech)));
                Assert.Equal("维修中", Wx.State(id));
                page = Mod.Fine(site.ClickLink(page, Mod.ItemOf(page, "rbl2", "处理中"), Mod.Values("rbl2", "处理中")));
                Mod.Fine(site.Click(page, "btNext"));
            }
            Assert.Equal("处理中", Wx.State(id));
        }

        /// <summary>m/wx/ManagerReceiving counts the broadcast jobs and lets a technician take one (维修中, technician set); others are sent to the mobile menu.</summary>
        [Fact]
        public void MobileTechnicianTakesBroadcastJob()
        {
            string tech = Wx.Member("维修人员");
            string trouble = Base.Unique("暖气不热");
            string id = Wx.Request(trouble, "派发中");
            using (Site other = Mod.Mobile(Wx.Member("业务人员")))
            {
                Assert.Equal("/m/Main.aspx", other.Get("/m/wx/ManagerReceiving.aspx").Url.AbsolutePath);
            }
            using (Site site = Mod.Mobile(tech))
            {
                Page page = Mod.Open(site, "/m/wx/ManagerReceiving.aspx");
                Assert.Contains("共查到", page.Html);
                page = Mod.ClickRow(site, page, trouble, "lbtView");
                Assert.DoesNotContain(trouble, Mod.Fine(site.Click(page, "btNext")).Html);
            }
            Assert.Equal("维修中", Wx.State(id));
            Assert.Equal(tech, Mod.Text("SELECT repairmanid FROM wx_repair WHERE id=@p0", id));
        }

        /// <summary>m/wx/ManagerRepair counts the technician's jobs, logs a 维修中 note without changing the state, then 维修完成 finishes the job.</summary>
        [Fact]
        public void MobileTechnicianNotesThenFinishes()
        {
            string tech = Wx.Member("维修人员");
            string trouble = Base.Unique("下水堵塞");
            string note = Base.Unique("等配件");
            string id = Wx.Request(trouble, "维修中", repairman: tech);
            using (Site site = Mod.Mobile(tech))
            {
                Page page = Mod.Open(site, "/m/wx/ManagerRepair.aspx");
                Assert.Contains("共查到1条记录", page.Html);
                page = Mod.ClickRow(site, page, trouble, "lbtView");
                page = Mod.Fine(site.Click(page, "btNext", Mod.Values("rbl2", "维修中", "tb_Trouble", note)));
                Assert.Contains(note, page.Html);
                Assert.Equal("维修中", Wx.State(id));
                Mod.Fine(site.Click(page, "btNext", Mod.Values("rbl2", "维修完成")));
            }
            Assert.Equal("维修完成", Wx.State(id));
            Assert.Equal(1, (int)Mod.Scalar("SELECT COUNT(*) FROM wx_repairdetails WHERE trouble=@p0 AND details LIKE @p1", int.Parse(id), note + "%"));
        }

        /// <summary>m/wx/ManamgerRepairQuery finds a requester's request and opens its notes.</summary>
        [Fact]
        public void MobileDispatcherQueriesRequests()
        {
            string staff = Base.NewStaff();
            string trouble = Base.Unique("键盘失灵");
            string id = Wx.Request(trouble, "完成", staff);
            Mod.Ok(new WX.BLL.WXRepairDetails().Ins(int.Parse(id), staff, "员工" + staff, "补充" + trouble, "", "", ""));
            using (Site site = Mod.Mobile(Wx.Member("业务人员")))
            {
                Page page = Mod.Fine(site.Click(Mod.Open(site, "/m/wx/ManamgerRepairQuery.aspx"), "btQuery2", Mod.Values("tbStaff", staff)));
                Assert.Contains("共查到1条记录", page.Html);
                Assert.Contains("补充" + trouble, Mod.ClickRow(site, page, trouble, "lbtView").Html);
            }
        }

        /// <summary>m/wx/ManamgerRepairQueryRepairman lists the technician's own jobs only.</summary>
        [Fact]
        public void MobileTechnicianSeesOwnHistory()
        {
            string tech = Wx.Member("维修人员");
            string mine = Base.Unique("风扇异响"), other = Base.Unique("灯罩脱落");
            Wx.Request(mine, "完成", repairman: tech);
            Wx.Request(other, "完成", repairman: Wx.Member("维修人员"));
            using (Site site = Mod.Mobile(tech))
            {
                Page page = Mod.Open(site, "/m/wx/ManamgerRepairQueryRepairman.aspx");
                Assert.DoesNotContain(other, page.Html);
                Assert.Contains(mine, Mod.ClickRow(site, page, mine, "lbtView").Html);
            }
        }
    }
}
