using System;
using System.Linq;
using System.Text.RegularExpressions;
using DC.BLL;
using GARTATRO.BLL;
using Xunit;

namespace Web.Tests
{
    /// <summary>DC: design, edit, answer times, managers, staff and public answering.</summary>
    [Collection("Site")]
    public class QuestionnaireTests
    {
        public QuestionnaireTests()
        {
            Dc.Ready();
        }

        /// <summary>Design (LProject): a single-choice question (the default type) with its options is added and 完成设计 opens the questionnaire.</summary>
        [Fact]
        public void AdminDesignsQuestionnaireAndOpensIt()
        {
            string dcid = Dc.Title(Base.Unique("食堂调查"));
            string question = Base.Unique("您对食堂满意吗");
            using (Site site = Base.Admin())
            {
                Page page = Mod.Open(site, "/dc/admin/LProject.aspx?dcid=" + dcid);
                System.Func<string[]> boxes = () => Regex.Matches(page.Html, "name=\"(DataList1\\$ctl\\d+\\$tbItem)\"").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
                page = Mod.Fine(site.Click(page, "btAddItem"));
                page = Mod.Fine(site.Click(page, "btAddItem", Mod.Values(boxes()[0], "满意")));
                string[] items = boxes();
                var values = Mod.Values("tbAddField", question, "rblColumntype", "单选", "rblNecessary", "是");
                values[items[0]] = "满意";
                values[items[1]] = "不满意";
                page = Mod.Fine(site.Click(page, "btAddProject", values));
                Assert.Contains(question, page.Html);
                Mod.Fine(site.Click(page, "btNext"));
            }
            Assert.Equal("开启", new DCTitle().GetState(dcid));
            Assert.Equal("单选", Mod.Text("SELECT columntype FROM dc_dcproject WHERE dcid=@p0", dcid));
            Assert.Equal(2, (int)Mod.Scalar("SELECT COUNT(*) FROM dc_projectitems i JOIN dc_dcproject p ON p.projectid=i.projectid WHERE p.dcid=@p0", dcid));
        }

        /// <summary>A text question added on LProject stores no option items.</summary>
        [Fact]
        public void AdminAddsTextQuestionWithoutItems()
        {
            string dcid = Dc.Title(Base.Unique("文本调查"));
            using (Site site = Base.Admin())
            {
                Page page = Mod.Open(site, "/dc/admin/LProject.aspx?dcid=" + dcid);
                Mod.Fine(site.Click(page, "btAddProject", Mod.Values("tbAddField", Base.Unique("您的建议"), "rblColumntype", "文本", "rblNecessary", "是")));
            }
            Assert.Equal("文本", Mod.Text("SELECT columntype FROM dc_dcproject WHERE dcid=@p0", dcid));
            Assert.Equal(0, (int)Mod.Scalar("SELECT COUNT(*) FROM dc_projectitems i JOIN dc_dcproject p ON p.projectid=i.projectid WHERE p.dcid=@p0", dcid));
        }

        /// <summary>A picture option takes an image but stores no .aspx file.</summary>
        [Fact]
        public void PictureOptionStoresNoScriptFile()
        {
            string dcid = Dc.Title(Base.Unique("图片调查"));
            string folder = System.IO.Path.Combine(Base.RepoRoot, "Web", "src", "upload", "dc", "items", dcid);
            if (System.IO.Directory.Exists(folder)) System.IO.Directory.Delete(folder, true);
            using (Site site = Base.Admin())
            {
                Page page = Mod.Open(site, "/dc/admin/LProject.aspx?dcid=" + dcid);
                page = Mod.Fine(site.ClickLink(page, "rblColumntype$4", Mod.Values("rblColumntype", "图片单选")));
                page = Mod.Fine(site.Click(page, "btAddItemPic"));
                Mod.Fine(site.Upload(page, "DataList2$ctl00$btUp", "DataList2$ctl00$FileUpload1", "a.aspx", System.Text.Encoding.UTF8.GetBytes("<%@ Page %>")));
                page = Mod.Fine(site.Upload(page, "DataList2$ctl00$btUp", "DataList2$ctl00$FileUpload1", "a.png", new byte[] { 137, 80, 78, 71 }));
            }
            Assert.Equal(new[] { ".png" }, System.IO.Directory.GetFiles(folder).Select(System.IO.Path.GetExtension).ToArray());
        }

        /// <summary>Edit (LProjectEdit): an option's text is changed in place.</summary>
        [Fact]
        public void AdminEditsAnOption()
        {
            string dcid = Dc.Title(Base.Unique("宿舍调查"));
            string projectid = new DCProject().Ins(dcid, "宿舍卫生", "是", "是", "单选", "", 1);
            DCItems items = new DCItems();
            string item = items.AddItems("干净").RowId;
            Mod.Ok(items.AddProjectItems(projectid, "", item));
            string text = Base.Unique("很干净");
            using (Site site = Base.Admin())
            {
                Page page = Mod.Open(site, "/dc/admin/LProjectEdit.aspx?dcid=" + dcid + "&projectid=" + projectid);
                string box = Regex.Match(page.Html, "name=\"(DataList1\\$ctl\\d+\\$tbItem)\"").Groups[1].Value;
                Mod.Fine(site.ClickLink(page, box.Replace("tbItem", "lbtSave"), Mod.Values(box, text)));
            }
            Assert.Equal(text, Mod.Text("SELECT itemcontent FROM dc_items WHERE id=@p0", item));
        }

        /// <summary>Answer times (LRunTime): a slot ending before it starts is refused; a whole-day slot is kept.</summary>
        [Fact]
        public void AdminSetsAnswerTimeButNotBackwards()
        {
            string dcid = Dc.Title(Base.Unique("时段调查"));
            using (Site site = Base.Admin())
            {
                Page page = Mod.Open(site, "/dc/admin/LRunTime.aspx");
                page = Mod.Fine(site.ClickLink(page, "ddlTitle", Mod.Values("ddlTitle", dcid)));
                Page refused = Mod.Fine(site.Click(page, "btAddProject", Mod.Values("ddlH1", "10", "ddlM1", "00", "ddlH2", "09", "ddlM2", "00")));
                Assert.Contains("结束时间要大于开始时间 ", refused.Alerts);
                Mod.Fine(site.Click(page, "btAddProject", Mod.Values("ddlH1", "00", "ddlM1", "00", "ddlH2", "23", "ddlM2", "59")));
            }
            Assert.Equal(1, (int)Mod.Scalar("SELECT COUNT(*) FROM dc_runtime WHERE dcid=@p0", dcid));
        }

        /// <summary>Answer times (LRunTime): a slot that starts before and ends after a stored slot is refused.</summary>
        [Fact]
        public void AdminCannotSetAnswerTimeAroundAnother()
        {
            string dcid = Dc.Title(Base.Unique("时段调查"));
            using (Site site = Base.Admin())
            {
                Page page = Mod.Open(site, "/dc/admin/LRunTime.aspx");
                page = Mod.Fine(site.ClickLink(page, "ddlTitle", Mod.Values("ddlTitle", dcid)));
                Mod.Fine(site.Click(page, "btAddProject", Mod.Values("ddlH1", "09", "ddlM1", "00", "ddlH2", "10", "ddlM2", "00")));
                Mod.Fine(site.Click(page, "btAddProject", Mod.Values("ddlH1", "08", "ddlM1", "00", "ddlH2", "11", "ddlM2", "00")));
            }
            Assert.Equal(1, (int)Mod.Scalar("SELECT COUNT(*) FROM dc_runtime WHERE dcid=@p0", dcid));
        }

        /// <summary>Managers (LPermissionsGL): a staff member is found and given the 问卷 permission.</summary>
        [Fact]
        public void AdminGrantsQuestionnaireManager()
        {
            string staff = Base.NewStaff();
            using (Site site = Base.Admin())
            {
                Page page = Mod.Open(site, "/dc/admin/LPermissionsGL.aspx");
                page = Mod.Fine(site.Click(page, "btsearchStaff", Mod.Values("tbAdd", staff)));
                Mod.Fine(site.Click(page, "btCheckergrade"));
            }
            Assert.True(new LSPermission().ExistStaff(staff, "问卷"));
        }

        /// <summary>Staff answering (dc/show/Dc.aspx): a required question left empty saves nothing; the answer is then saved.</summary>
        [Fact]
        public void StaffAnswersButNotLeavingRequiredEmpty()
        {
            string dcid = Dc.Open(Base.Unique("员工调查"), "您的建议");
            string answer = Base.Unique("增加夜宵");
            using (Site site = Base.Staff(Base.NewStaff()))
            {
                Page page = Mod.Open(site, "/dc/show/Dc.aspx");
                if (page.Field("ddlProject") != null && page.Field("ddlProject") != dcid)
                    page = Mod.Fine(site.ClickLink(page, "ddlProject", Mod.Values("ddlProject", dcid)));
                Mod.Fine(site.Click(page, "btSave", Mod.Values("DataList1$ctl00$tbItem", "")));
                Assert.Equal("0:", Dc.Answers(dcid));
                Mod.Fine(site.Click(page, "btSave", Mod.Values("DataList1$ctl00$tbItem", answer)));
            }
            Assert.Equal("1:" + answer, Dc.Answers(dcid));
        }

        /// <summary>Public answering (dc/open/Default.aspx?id=): a visitor answers, then 修改答卷 replaces the answer.</summary>
        [Fact]
        public void VisitorAnswersPublicQuestionnaireThenEdits()
        {
            string dcid = Dc.Open(Base.Unique("公开调查"), "您的意见", "公开调查");
            using (Site site = new Site())
            {
                Page page = Mod.Open(site, "/dc/open/Default.aspx?id=" + dcid);
                page = Mod.Fine(site.Click(page, "btSave", Mod.Values("DataList1$ctl00$tbItem", "第一次")));
                Assert.Equal("1:第一次", Dc.Answers(dcid));
                page = Mod.Fine(site.Click(page, "btEdit"));
                Mod.Fine(site.Click(page, "btSave", Mod.Values("DataList1$ctl00$tbItem", "第二次")));
            }
            Assert.Equal("1:第二次", Dc.Answers(dcid));
        }
    }
}
