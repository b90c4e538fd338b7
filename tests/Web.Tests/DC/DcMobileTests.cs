using Xunit;

namespace Web.Tests
{
    /// <summary>DC on the phone: m/dc/Dc.aspx.</summary>
    [Collection("Site")]
    public class DcMobileTests
    {
        public DcMobileTests()
        {
            Dc.Ready();
        }

        /// <summary>m/dc/Dc.aspx: staff logged in on the phone answer an open questionnaire; a required question left empty is refused and saves nothing.</summary>
        [Fact]
        public void StaffAnswersOnPhoneButNotLeavingRequiredEmpty()
        {
            string dcid = Dc.Open(Base.Unique("手机调查"), "您的意见");
            string answer = Base.Unique("多开班车");
            using (Site site = Sb.Mobile(Base.NewStaff()))
            {
                Page page = Mod.Open(site, "/m/dc/Dc.aspx");
                if (page.Field("ddlProject") != null && page.Field("ddlProject") != dcid) page = Mod.Fine(site.ClickLink(page, "ddlProject", Mod.Values("ddlProject", dcid)));
                Assert.Contains("您的意见为必须完成项。", Mod.Fine(site.Click(page, "btSave", Mod.Values("DataList1$ctl00$tbItem", ""))).Alerts);
                Assert.Equal("0:", Dc.Answers(dcid));
                Mod.Fine(site.Click(page, "btSave", Mod.Values("DataList1$ctl00$tbItem", answer)));
            }
            Assert.Equal("1:" + answer, Dc.Answers(dcid));
        }

        /// <summary>m/dcopen: a visitor on the phone answers, leaving an optional single choice open, then 修改答卷 with the required answer emptied is refused and keeps the first answer.</summary>
        [Fact]
        public void VisitorOnPhoneAnswersThenEditRefusedKeepsAnswer()
        {
            string dcid = Dc.Title(Base.Unique("手机公开调查"), "公开调查");
            Dc.TextQuestion(dcid, "您的意见");
            string projectid = new DC.BLL.DCProject().Ins(dcid, "是否满意", "否", "是", "单选", "", 2);
            DC.BLL.DCItems items = new DC.BLL.DCItems();
            Mod.Ok(items.AddProjectItems(projectid, "", items.AddItems("满意").RowId));
            Mod.Ok(new DC.BLL.DCTitle().EditTitle("开启", dcid));
            using (Site site = new Site())
            {
                Page page = Mod.Open(site, "/m/dcopen/Default.aspx?id=" + dcid);
                page = Mod.Fine(site.Click(page, "btSave", Mod.Values("DataList1$ctl00$tbItem", "第一次")));
                Assert.Equal("1:第一次", Dc.Answers(dcid));
                page = Mod.Fine(site.Click(page, "btEdit"));
                Assert.Contains("您的意见为必须完成项。", Mod.Fine(site.Click(page, "btSave", Mod.Values("DataList1$ctl00$tbItem", ""))).Alerts);
            }
            Assert.Equal("1:第一次", Dc.Answers(dcid));
        }
    }
}
