using System;
using System.Data;
using System.Linq;
using DC.BLL;
using GARTATRO.BLL;
using GARTATRO.Model;
using Xunit;

namespace Web.Tests
{
    /// <summary>
    /// Create, questionnaire list, preview, answers, desks and frames. LDcCreate, LTitle
    /// and LDc end the request at their licence check, so their jobs are done through the classes they call.
    /// </summary>
    [Collection("Site")]
    public class DcTitleTests
    {
        private static string Admin
        {
            get { return Mod.Text("SELECT id FROM ls_managers WHERE managersloginname='admin'"); }
        }

        public DcTitleTests()
        {
            Dc.Ready();
        }

        /// <summary>LDcCreate shows no form behind the licence; its 保存 stores the title, closed, with the chosen departments as range.</summary>
        [Fact]
        public void QuestionnaireCreatedForChosenDepartments()
        {
            using (Site site = Base.Admin())
            {
                Assert.DoesNotContain("btAddProject", site.Get("/dc/admin/LDcCreate.aspx").Html);
            }
            string[] departments = new LSDepartment().SelectDepartment().Rows.Cast<DataRow>().Take(2).Select(r => r["department"].ToString()).ToArray();
            string title = Base.Unique("部门调查");
            TransitInfo t = new DCTitle().Addtitle(title, "请如实填写", DateTime.Today, DateTime.Today.AddDays(3), Admin);
            Mod.Ok(t);
            foreach (string d in departments) Mod.Ok(new DCRange().AddRange(t.RowId, d));
            Assert.Equal(title, new DCTitle().GetTitle(t.RowId));
            Assert.Equal("关闭", new DCTitle().GetState(t.RowId));
            Assert.Equal(departments, new DCRange().SelectRange(t.RowId).Ds.Tables[0].Rows.Cast<DataRow>().Select(r => r["range"].ToString()).ToArray());
        }

        /// <summary>As LTitle's 更新 and 删除 do, a questionnaire is renamed, opened to the public (range replaced), then deleted.</summary>
        [Fact]
        public void QuestionnaireEditedOpenedToPublicThenDeleted()
        {
            string dcid = Dc.Title(Base.Unique("旧标题"));
            string title = Base.Unique("新标题");
            DCRange range = new DCRange();
            Mod.Ok(range.DelRange(dcid));
            Mod.Ok(range.AddRange(dcid, "公开调查"));
            Mod.Ok(new DCTitle().EditTitle(title, "", DateTime.Today, DateTime.Today.AddDays(5), "开启", dcid));
            Assert.Contains(new DCTitle().SelectTitleYear(DateTime.Today.Year.ToString(), Admin).Ds.Tables[0].Rows.Cast<DataRow>(), r => r["title"].ToString() == title);
            Assert.Equal("开启", new DCTitle().GetState(dcid));
            Assert.Equal("公开调查", range.DelectRangeTop1(dcid));
            Mod.Ok(new DCTitle().DelTitle(dcid));
            Assert.Null(Mod.Scalar("SELECT id FROM dc_title WHERE id=@p0", dcid));
        }

        /// <summary>LProjectView previews a public questionnaire's questions with its link and QR code; 进入测试 ends the session and opens the public page.</summary>
        [Fact]
        public void PreviewShowsPublicLinkAndQrCode()
        {
            string question = Base.Unique("您从哪里得知");
            string dcid = Dc.Open(Base.Unique("预览调查"), question, "公开调查");
            using (Site site = Base.Admin())
            {
                Page page = Mod.Open(site, "/dc/admin/LProjectView.aspx?dcid=" + dcid);
                Assert.Contains(question, page.Html);
                Assert.Contains(Site.BaseUrl + "/dc/open/Default.aspx?id=" + dcid, page.Html);
                Assert.Contains("/share/code2d.aspx?content=" + Site.BaseUrl + "/m/dcopen/Default.aspx&amp;id=" + dcid, page.Html);
                Assert.Contains("/dc/open/Default.aspx?id=" + dcid, Mod.Fine(site.Click(page, "Button1")).Html);
                Assert.EndsWith("/Default.aspx", site.Get("/dc/admin/Desk.aspx").Url.AbsolutePath);
            }
            Assert.Equal("公开调查", new DCRange().DelectRangeTop1(dcid));
        }

        /// <summary>A questionnaire for staff (所有机构) is previewed without public link, QR code or 进入测试.</summary>
        [Fact]
        public void PreviewOfStaffQuestionnaireHasNoPublicLink()
        {
            string question = Base.Unique("工作时间");
            string dcid = Dc.Open(Base.Unique("内部调查"), question);
            using (Site site = Base.Admin())
            {
                Page page = Mod.Open(site, "/dc/admin/LProjectView.aspx?dcid=" + dcid);
                Assert.Contains(question, page.Html);
                Assert.DoesNotContain("/dc/open/Default.aspx", page.Html);
                Assert.DoesNotContain("Button1", page.Buttons.Keys);
            }
            Assert.Equal("所有机构", new DCRange().DelectRangeTop1(dcid));
        }

        /// <summary>LDc ends the request at its licence check; DCList.SelectList, as it lists answers, gives a header row, then each respondent with name and answer.</summary>
        [Fact]
        public void AnswersListedByRespondent()
        {
            using (Site site = Base.Admin())
            {
                Assert.DoesNotContain("ddlTitle", site.Get("/dc/admin/LDc.aspx").Html);
            }
            string question = Base.Unique("意见");
            string dcid = Dc.Open(Base.Unique("答卷调查"), question);
            string projectid = Mod.Text("SELECT projectid FROM dc_dcproject WHERE dcid=@p0", dcid);
            string staff = Base.NewStaff();
            string staffid = new LSStaff().GetStaffId(staff);
            Mod.Ok(new DCList().Ins(dcid, projectid, "", staffid, "", "多开窗"));
            DataTable list = new DCList().SelectList(dcid, DateTime.Today.AddDays(-1), DateTime.Today.AddDays(1)).Ds.Tables[0];
            Assert.Equal(2, list.Rows.Count);
            Assert.Equal(new object[] { "人员编号", "人员姓名", "提交时间", question }, list.Rows[0].ItemArray);
            Assert.Equal(new object[] { staffid, "员工" + staff, "多开窗" }, new[] { list.Rows[1][0], list.Rows[1][1], list.Rows[1][3] });
        }

        /// <summary>The admin desk sends 问卷管理 to LTitle; the admin frame refuses without the licence's dc component and clears the session; behind the licence the staff menu leads back and the staff desk goes to the questionnaires.</summary>
        [Fact]
        public void DeskLeadsToPagesAndFrameRefusedWithoutLicence()
        {
            using (Site site = Base.Admin())
            {
                Page desk = Mod.Open(site, "/dc/admin/Desk.aspx");
                Assert.Equal("/dc/admin/LTitle.aspx", site.ClickImage(desk, "imgTitle").Url.AbsolutePath);
                Assert.Contains("/dc/admin/Desk.aspx", Mod.Open(site, "/navigation/dc/admin/Left.aspx").Html);
                Assert.Contains(Mod.Open(site, "/navigation/dc/admin/Main.aspx").Alerts, a => a.Contains("模块使用权限"));
                Assert.EndsWith("/Default.aspx", site.Get("/dc/admin/Desk.aspx").Url.AbsolutePath);
            }
            using (Site site = Base.Staff(Base.NewStaff()))
            {
                Assert.Contains("/navigation/yw/Main.aspx", Mod.Open(site, "/navigation/dc/show/Left.aspx").Html);
                Assert.Equal("/dc/show/Dc.aspx", site.Get("/dc/show/Desk.aspx").Url.AbsolutePath);
            }
        }
    }
}
