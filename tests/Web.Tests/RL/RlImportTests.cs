using System;
using RL.BLL;
using Xunit;

namespace Web.Tests
{
    /// <summary>Archive import with column mapping, appraisal import, other-info import.</summary>
    [Collection("Site")]
    public class RlImportTests
    {
        public RlImportTests()
        {
            Rl.Ready();
        }

        /// <summary>
        /// A sheet's columns are mapped by their headers on LRlUpload and imported into the
        /// files; a dictionary value (民族) is stored as its id; a row for an unknown staff number changes nothing.
        /// </summary>
        [Fact]
        public void ArchiveSheetImportedByMappedColumns()
        {
            string id = Rl.Person(), nation = "族" + Guid.NewGuid().ToString("N").Substring(0, 6);
            byte[] sheet = Hr.Xlsx(Hr.Row("人员编号", "籍贯", "民族"), Hr.Row(id, "籍贯" + id, nation), Hr.Row("X" + id, "无人", nation));
            using (Site site = Base.Admin())
            {
                Page page = Hr.Fine(site.Upload(Hr.Open(site, "/rl/admin/LRlUpload.aspx"), "btLoad1", "FileUpload1", "r.xlsx", sheet));
                Assert.Equal("人员编号", page.Field("A1"));
                Assert.Equal("籍贯", page.Field("A7"));
                page = Hr.Fine(site.Click(page, "btLoad2"));
                Assert.Contains("共成功更新 1名人员信息。", Hr.Said(page));
            }
            Assert.Equal("籍贯" + id, Rl.File(id, "A7"));
            Assert.Equal(Hr.Scalar("SELECT id FROM rl_fielddict WHERE fieldid='A6' AND fielditems=@p0", nation).ToString(), Rl.File(id, "A6"));
            Assert.Equal(0, Hr.Count("SELECT COUNT(*) FROM rl_archivaldata WHERE A1=@p0", "X" + id));
        }

        /// <summary>With the staff-number column unmapped nothing is imported.</summary>
        [Fact]
        public void ArchiveImportNeedsTheStaffNumberColumn()
        {
            string id = Rl.Person();
            byte[] sheet = Hr.Xlsx(Hr.Row("人员编号", "籍贯"), Hr.Row(id, "籍贯" + id));
            using (Site site = Base.Admin())
            {
                Page page = Hr.Fine(site.Upload(Hr.Open(site, "/rl/admin/LRlUpload.aspx"), "btLoad1", "FileUpload1", "r.xlsx", sheet));
                page = Hr.Fine(site.Click(page, "btLoad2", Hr.Values("A1", "")));
                Assert.Contains("没有指定人员编号。", page.Alerts);
            }
            Assert.Equal("", Rl.File(id, "A7") ?? "");
        }

        /// <summary>An HR manager maps a sheet on LRlUpload; once the HR rights are taken away its import is refused and the file stays as it was.</summary>
        [Fact]
        public void ArchiveImportRefusedOnceTheRightsAreTaken()
        {
            string id = Rl.Person(), login = Base.NewManager(module: "人力资源");
            GARTATRO.BLL.LSManager managers = new GARTATRO.BLL.LSManager();
            using (Site site = new Site())
            {
                Base.LoginAdmin(site, login, Base.Strong);
                Page page = Hr.Fine(site.Upload(Hr.Open(site, "/rl/admin/LRlUpload.aspx"), "btLoad1", "FileUpload1", "r.xlsx", Hr.Xlsx(Hr.Row("人员编号", "籍贯"), Hr.Row(id, "籍贯" + id))));
                Assert.Equal("籍贯", page.Field("A7"));
                Hr.Ok(managers.DelRank(login));
                Assert.Contains("您没有管理权限。", site.Click(page, "btLoad2").Alerts);
            }
            Assert.Equal("", Rl.File(id, "A7") ?? "");
        }

        /// <summary>Grades imported for the chosen year; an unknown staff number is skipped; a sheet without 考核等第 is refused.</summary>
        [Fact]
        public void AppraisalGradesImportedForTheYear()
        {
            string id = Rl.Person();
            using (Site site = Base.Admin())
            {
                Page form = Hr.Open(site, "/rl/admin/LRlUploadAssess.aspx");
                string year = form.Field("ddlAssessyears");
                Page page = Hr.Fine(site.Upload(form, "btLoad1", "FileUpload1", "a.xlsx", Hr.Xlsx(Hr.Row("人员编号", "等级"), Hr.Row(id, "合格"))));
                Assert.Contains("EXCEL表中未包含“考核等第”项", page.Alerts);

                byte[] sheet = Hr.Xlsx(Hr.Row("人员编号", "考核等第"), Hr.Row(id, "优秀"), Hr.Row("X" + id, "优秀"));
                page = Hr.Fine(site.Upload(form, "btLoad1", "FileUpload1", "a.xlsx", sheet));
                page = Hr.Fine(site.Click(page, "btLoad2"));
                Assert.Contains("共成功更新 1名人员信息。", Hr.Said(page));
                Assert.Equal("优秀", new RLAssess().SelectListA1(id).Ds.Tables[0].Rows[0]["assess"].ToString());
                Assert.Equal(year, Hr.Scalar("SELECT years FROM rl_assess WHERE A1=@p0", id).ToString());
            }
        }

        /// <summary>Other info imported into the item's column; the sample sheet lists the items; a row for an unknown staff number is skipped.</summary>
        [Fact]
        public void OtherInfoImportedIntoItemColumns()
        {
            string id = Rl.Person(), item = "奖项" + Guid.NewGuid().ToString("N").Substring(0, 6);
            Hr.Ok(new RLProjectB().Ins(item));
            string column = Hr.Scalar("SELECT columnname FROM rl_project_b WHERE project=@p0", item).ToString();
            byte[] sheet = Hr.Xlsx(Hr.Row("人员编号", item), Hr.Row(id, "先进" + id), Hr.Row("X" + id, "无人"));
            using (Site site = Base.Admin())
            {
                Page form = Hr.Open(site, "/rl/admin/LRlUploadOther.aspx");
                Assert.True(Hr.IsSheet(site.ClickImage(form, "ImageButton1")));

                Page page = Hr.Fine(site.Upload(form, "btLoad1", "FileUpload1", "o.xlsx", sheet));
                page = Hr.Fine(site.Click(page, "btLoad2"));
                Assert.Contains("共成功更新 1名人员信息。", Hr.Said(page));
            }
            Assert.Equal("先进" + id, Hr.Scalar("SELECT [" + column + "] FROM rl_otherinfo WHERE A1=@p0", id));
        }
    }
}
