using System;
using RL.BLL;
using Xunit;

namespace Web.Tests
{
    /// <summary>Archive query, other-info query, work-experience query, appraisal query.</summary>
    [Collection("Site")]
    public class RlQueryTests
    {
        public RlQueryTests()
        {
            Rl.Ready();
        }

        /// <summary>LInquire finds the file by a range condition and shows the chosen columns; print preview and export carry it.</summary>
        [Fact]
        public void ArchiveQueriedByConditionPrintedAndExported()
        {
            string id = Rl.Person();
            Hr.Scalar("UPDATE rl_archivaldata SET A31=@p0, A7=@p1 WHERE A1=@p2", "X" + id, "籍贯" + id, id);
            using (Site site = Base.Admin())
            {
                Page page = Hr.Open(site, "/rl/admin/LInquire.aspx");
                page = Hr.Fine(site.Click(page, "btAddField1", Hr.Values("ddlList1", "A31", "tbValue1", "X" + id, "tbValue2", "X" + id)));
                page = Hr.Fine(site.Click(page, "btQuery1", Hr.Values("ddlZaizhi", "0").Tick(page, "CheckBoxList1", "籍贯")));
                Assert.Contains("共查到 1 行数据。", page.Html);
                Assert.Contains("籍贯" + id, page.Html);
                Assert.Contains("籍贯" + id, Hr.Fine(site.Click(page, "btPrintView")).Html);
                Page sheet = site.Click(page, "btExcel");
                Assert.True(Hr.IsSheet(sheet));
                Assert.Contains(id, sheet.Html);
            }
        }

        /// <summary>LInquireOtherInfo finds staff by an item's value; a condition needs a value.</summary>
        [Fact]
        public void OtherInfoQueriedByItemValue()
        {
            string id = Rl.Person(), item = "证书" + Guid.NewGuid().ToString("N").Substring(0, 6);
            Hr.Ok(new RLProjectB().Ins(item));
            string column = Hr.Scalar("SELECT columnname FROM rl_project_b WHERE project=@p0", item).ToString();
            Hr.Scalar("UPDATE rl_otherinfo SET [" + column + "]=@p0 WHERE A1=@p1", "证" + id, id);
            using (Site site = Base.Admin())
            {
                Page page = Hr.Open(site, "/rl/admin/LInquireOtherInfo.aspx");
                Assert.Contains("请填入项目对应的值。", Hr.Fine(site.Click(page, "btAddField", Hr.Values("ddlList", column, "TextBox1", ""))).Alerts);
                page = Hr.Fine(site.Click(page, "btAddField", Hr.Values("ddlList", column, "TextBox1", "证" + id)));
                page = Hr.Fine(site.Click(page, "btQuery1", Hr.Values("ddlZaizhi", "0").Tick(page, "CheckBoxList1", item)));
                Assert.Contains("共查到 1 行数据。", page.Html);
                Assert.Contains(id, page.Html);
            }
        }

        /// <summary>LInquireWorkExperience lists a person's work experience, exports it, and deletes a row.</summary>
        [Fact]
        public void WorkExperienceQueriedExportedAndDeleted()
        {
            string id = Rl.Person();
            Hr.Ok(new RLWorkExperience().UpdateWorkExperience(id, "201001", "201212", "单位" + id, "科员", ""));
            using (Site site = Base.Admin())
            {
                Page page = Hr.Open(site, "/rl/admin/LInquireWorkExperience.aspx");
                page = Hr.Fine(site.Click(page, "btQuery1", Hr.Values("tbStaff", id, "ddlZaizhi", "0")));
                Assert.Contains("单位" + id, page.Html);
                Page sheet = site.Click(page, "btExcel");
                Assert.True(Hr.IsSheet(sheet));
                Assert.Contains(id, sheet.Html);
                Hr.ClickRow(site, page, "单位" + id, "lbtDel");
            }
            Assert.Equal(0, Hr.Count("SELECT COUNT(*) FROM rl_workexperience WHERE A1=@p0", id));
        }

        /// <summary>LInquireAssess lists a person's grades, prints them, and deletes a row.</summary>
        [Fact]
        public void AppraisalRecordsQueriedPrintedAndDeleted()
        {
            string id = Rl.Person();
            Hr.Ok(new RLAssess().InsAssess(id, "2021", "合格"));
            using (Site site = Base.Admin())
            {
                Page page = Hr.Open(site, "/rl/admin/LInquireAssess.aspx");
                page = Hr.Fine(site.Click(page, "btQuery1", Hr.Values("tbStaff", id, "ddlZaizhi", "0", "ddlAssessyears", "所有")));
                Assert.Contains("共查到 1 行数据。", page.Html);
                Assert.Contains(id, Hr.Fine(site.Click(page, "btPrintView")).Html);
                Hr.ClickRow(site, page, id, "lbtDel");
            }
            Assert.Equal(0, Hr.Count("SELECT COUNT(*) FROM rl_assess WHERE A1=@p0", id));
        }

        /// <summary>An HR manager lists a grade on LInquireAssess; once the HR rights are taken away its delete is refused and the grade stays.</summary>
        [Fact]
        public void AppraisalDeleteRefusedOnceTheRightsAreTaken()
        {
            string id = Rl.Person(), login = Base.NewManager(module: "人力资源");
            Hr.Ok(new RLAssess().InsAssess(id, "2021", "合格"));
            using (Site site = new Site())
            {
                Base.LoginAdmin(site, login, Base.Strong);
                Page page = Hr.Open(site, "/rl/admin/LInquireAssess.aspx");
                page = Hr.Fine(site.Click(page, "btQuery1", Hr.Values("tbStaff", id, "ddlZaizhi", "0", "ddlAssessyears", "所有")));
                Hr.Ok(new GARTATRO.BLL.LSManager().DelRank(login));
                Assert.Contains("您没有管理权限。", Hr.ClickRow(site, page, id, "lbtDel").Alerts);
            }
            Assert.Equal(1, Hr.Count("SELECT COUNT(*) FROM rl_assess WHERE A1=@p0", id));
        }
    }
}
