using System;
using System.IO;
using RL.BLL;
using Xunit;

namespace Web.Tests
{
    /// <summary>Install, roster sync, editing a file, viewing it.</summary>
    [Collection("Site")]
    public class RlFileTests
    {
        /// <summary>A 1×1 PNG.</summary>
        private static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg==");

        public RlFileTests()
        {
            Rl.Ready();
        }

        /// <summary>RLInstall creates the tables and its example file for staff 123 (the base example staff).</summary>
        [Fact]
        public void InstallCreatesTablesAndExampleFile()
        {
            Hr.Ok(Rl.Created);
            Hr.Ok(Rl.Example);
            Assert.True(Hr.Count("SELECT COUNT(*) FROM rl_fieldname") > 50);
            Assert.Equal(1, Hr.Count("SELECT COUNT(*) FROM rl_archivaldata WHERE A1='123'"));
        }

        /// <summary>同步 on LstaffUpdate files a new staff member and drops one gone from the roster.</summary>
        [Fact]
        public void SyncFilesNewStaffAndDropsLeavers()
        {
            string stays = Base.NewStaff(), leaves = Rl.Person();
            Hr.Ok(new GARTATRO.BLL.LSStaff().Del(Hr.Scalar("SELECT id FROM ls_staff WHERE [人员编号]=@p0", leaves).ToString()));
            using (Site site = Base.Admin())
            {
                Page page = Hr.Fine(site.Click(Hr.Open(site, "/rl/admin/LstaffUpdate.aspx"), "idUpdate"));
                Assert.Contains("同步成功。", page.Alerts);
            }
            Assert.Equal("员工" + stays, Rl.File(stays, "A2"));
            Assert.Equal(1, Hr.Count("SELECT COUNT(*) FROM rl_otherinfo WHERE A1=@p0", stays));
            Assert.Null(Rl.File(leaves, "A2"));
        }

        /// <summary>The basic section is saved from LRLEdit; a value typed for 民族 joins its dropdown dictionary.</summary>
        [Fact]
        public void BasicSectionSavedAndTypedValueJoinsDictionary()
        {
            string id = Rl.Person(), nation = "族" + Guid.NewGuid().ToString("N").Substring(0, 6);
            using (Site site = Base.Admin())
            {
                Page page = Rl.EditFile(site, id);
                page = Hr.Fine(site.Click(page, "btsavejiben", Hr.Values("A7", "籍贯" + id, "A8", "1990-01-02", "A6", nation)));
                Assert.Contains("保存成功。", page.Alerts);
                Assert.Contains(">" + nation + "</option>", page.Html);
            }
            Assert.Equal("籍贯" + id, Rl.File(id, "A7"));
            Assert.Equal("1990-01-02", Rl.File(id, "A8"));
            Assert.Equal(Hr.Scalar("SELECT id FROM rl_fielddict WHERE fieldid='A6' AND fielditems=@p0", nation).ToString(), Rl.File(id, "A6"));
        }

        /// <summary>A photo saved on LRLEdit stays when a file that is not a picture is chosen to replace it.</summary>
        [Fact]
        public void PhotoStaysWhenItsReplacementIsRefused()
        {
            string id = Rl.Person();
            string photo = Path.Combine(Base.RepoRoot, "Web", "src", "upload", "rl", "pic", "l", id + ".png");
            using (Site site = Base.Admin())
            {
                Page page = Hr.Fine(site.Upload(Rl.EditFile(site, id), "btsavejiben", "FileUpload1", "me.png", Png));
                Assert.Contains("保存成功。", page.Alerts);
                Assert.True(File.Exists(photo), photo);
                Assert.Contains("请上传jpg、gif、png格式的图片。", Hr.Fine(site.Upload(page, "btsavejiben", "FileUpload1", "me.txt", Png)).Alerts);
            }
            Assert.Equal(id + ".png", Rl.File(id, "pic"));
            Assert.True(File.Exists(photo), photo);
        }

        /// <summary>Saving, on LRLEdit, the file of a person without a scan after one with a scan stores no scan for the second.</summary>
        [Fact]
        public void NextFileSavedWithoutTheScanOfTheOneBefore()
        {
            string had = Rl.Person(), none = Rl.Person();
            using (Site site = Base.Admin())
            {
                Page page = Hr.Fine(site.Upload(Rl.EditFile(site, had), "btsavejiben", "upA3A", "id.png", Png));
                Assert.Contains("保存成功。", page.Alerts);
                page = Hr.Fine(site.ClickLink(page, "linkback"));
                page = Hr.Fine(site.Click(page, "btQuery1", Hr.Values("tbStaff", none, "ddlDepartment", "所有", "ddlZaizhi", "0")));
                page = Hr.ClickRow(site, page, none, "lbtEdit");
                Assert.Contains("保存成功。", Hr.Fine(site.Click(page, "btsavejiben")).Alerts);
            }
            Assert.Equal(had + ".png", Rl.File(had, "pica3a"));
            Assert.Equal("", Rl.File(none, "pica3a") ?? "");
        }

        /// <summary>On the file, a year's appraisal grade is added, and a work-experience row added then deleted.</summary>
        [Fact]
        public void AppraisalAndWorkExperienceKeptOnTheFile()
        {
            string id = Rl.Person();
            using (Site site = Base.Admin())
            {
                Page page = Hr.Fine(site.ClickLink(Rl.EditFile(site, id), "lbtkaohe"));
                string year = page.Field("ddlAssessyears");
                page = Hr.Fine(site.Click(page, "btAssess", Hr.Values("ddlasse", "合格")));
                Assert.Equal(1, Hr.Count("SELECT COUNT(*) FROM rl_assess WHERE A1=@p0 AND years=@p1", id, year));

                page = Hr.Fine(site.ClickLink(page, "linkjianli"));
                page = Hr.Fine(site.Click(page, "btjianli", Hr.Values("tbDateStar", "201001", "tbDateEnd", "201512", "tbWorkplace", "单位" + id, "tbPost", "科员")));
                Assert.Contains("单位" + id, page.Html);
                Assert.Equal(1, Hr.Count("SELECT COUNT(*) FROM rl_workexperience WHERE A1=@p0 AND workplace=@p1", id, "单位" + id));
                Hr.ClickRow(site, page, "单位" + id, "lbtDel");
            }
            Assert.Equal(0, Hr.Count("SELECT COUNT(*) FROM rl_workexperience WHERE A1=@p0", id));
        }

        /// <summary>
        /// The view pages end the request on the licence check (the session is cleared), so the
        /// file they show is read through the classes behind them: the basic data, grades and contracts.
        /// </summary>
        [Fact]
        public void ViewPageClearsSessionAndFileIsReadBehindIt()
        {
            string id = Rl.Person();
            Hr.Ok(new RLAssess().InsAssess(id, "2020", "合格"));
            Hr.Ok(new RLContract().InsContract(id, "员工" + id, "单位", "HT" + id, new DateTime(2020, 1, 1), new DateTime(2030, 1, 1), "", "2020", ""));
            using (Site site = Base.Admin())
            {
                Page view = Hr.Fine(site.Get("/rl/admin/LRLView.aspx?A1=" + id));
                Assert.Contains("员工" + id, view.Html);
                Assert.True(Hr.AdminSessionGone(site));
            }
            Assert.Equal("员工" + id, new RLList().SelectListA1(id).Ds.Tables[0].Rows[0]["A2"].ToString());
            Assert.Equal(1, new RLAssess().SelectListA1(id).Ds.Tables[0].Rows.Count);
            Assert.Equal("HT" + id, new RLContract().SelectListA1(id).Ds.Tables[0].Rows[0]["contractid"].ToString());
        }
    }
}
