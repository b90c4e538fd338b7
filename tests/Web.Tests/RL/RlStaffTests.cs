using System;
using RL.BLL;
using Xunit;

namespace Web.Tests
{
    /// <summary>
    /// Staff submissions and their review: file corrections and photos, withdrawing,
    /// appraisal entries, work experience, other info.
    /// </summary>
    [Collection("Site")]
    public class RlStaffTests
    {
        /// <summary>A 1×1 PNG.</summary>
        private static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg==");

        public RlStaffTests()
        {
            Rl.Ready();
        }

        /// <summary>LCheckArchivalData: the person's waiting changes, all ticked, then 选中记录审核通过.</summary>
        private static void ApproveAll(string id)
        {
            using (Site site = Base.Admin())
            {
                Page page = Hr.Fine(site.Click(Hr.Open(site, "/rl/admin/LCheckArchivalData.aspx"), "btQuery1", Hr.Values("tbStaff", id)));
                var boxes = Hr.Values();
                foreach (string row in page.Rows("GridView1"))
                {
                    System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(row, "name=\"([^\"]*CheckBox1)\"");
                    if (row.Contains(id) && m.Success) boxes[m.Groups[1].Value] = "on";
                }
                Assert.NotEmpty(boxes);
                Hr.Fine(site.Click(page, "btChecded", boxes));
            }
        }

        /// <summary>A staff member's correction and new photo wait unreviewed on Edit, and approving them writes them into the file.</summary>
        [Fact]
        public void CorrectionAndPhotoApprovedIntoTheFile()
        {
            string id = Rl.Person();
            using (Site site = Base.Staff(id))
            {
                Page page = site.Upload(Hr.Open(site, "/rl/show/Edit.aspx"), "btsavejiben", "FileUpload1", "me.png", Png, Hr.Values("A7", "籍贯" + id));
                Assert.Contains(Hr.Fine(page).Alerts, a => a.StartsWith("成功提交修改的项目有籍贯、照片"));
            }
            Assert.Equal(2, Hr.Count("SELECT COUNT(*) FROM rl_editarchivaldata WHERE staffnumber=@p0 AND checked='未审核'", id));
            Assert.Equal("", Rl.File(id, "A7") ?? "");

            ApproveAll(id);
            Assert.Equal("籍贯" + id, Rl.File(id, "A7"));
            Assert.False(string.IsNullOrEmpty((string)Rl.File(id, "pic")));
            Assert.Equal(0, Hr.Count("SELECT COUNT(*) FROM rl_editarchivaldata WHERE staffnumber=@p0 AND checked='未审核'", id));
        }

        /// <summary>Submitting nothing new is refused; an item already waiting is not submitted twice.</summary>
        [Fact]
        public void UnchangedOrWaitingItemIsNotSubmitted()
        {
            string id = Rl.Person();
            using (Site site = Base.Staff(id))
            {
                Page page = Hr.Open(site, "/rl/show/Edit.aspx");
                Assert.Contains("未作任何修改", Hr.Fine(site.Click(page, "btsavejiben")).Alerts);
                Hr.Fine(site.Click(page, "btsavejiben", Hr.Values("A15", "住址" + id)));
                Assert.Contains(Hr.Fine(site.Click(page, "btsavejiben", Hr.Values("A15", "别处" + id))).Alerts, a => a.StartsWith("重复提交的项目有住址"));
            }
            Assert.Equal(1, Hr.Count("SELECT COUNT(*) FROM rl_editarchivaldata WHERE staffnumber=@p0", id));
        }

        /// <summary>A change is rejected only with a reason; the file keeps its value and the staff member sees the reason.</summary>
        [Fact]
        public void RejectionNeedsAReason()
        {
            string id = Rl.Person();
            Hr.Ok(new RLAchivalData().InsEditArchivalData(id, "员工" + id, "办公室", "籍贯", "A7", "籍贯" + id, "", "", "未审核"));
            using (Site site = Base.Admin())
            {
                Page page = Hr.Fine(site.Click(Hr.Open(site, "/rl/admin/LCheckArchivalData.aspx"), "btQuery1", Hr.Values("tbStaff", id)));
                page = Hr.ClickRow(site, page, "籍贯" + id, "lbtSelect");
                Assert.Contains("请填写审核未通过原因。", Hr.Fine(site.Click(page, "btNotChecked")).Alerts);
                Hr.Fine(site.Click(page, "btNotChecked", Hr.Values("tbNotChecked", "不符")));
            }
            Assert.Equal("审核未通过，原因是：不符", Hr.Scalar("SELECT checked FROM rl_editarchivaldata WHERE staffnumber=@p0", id));
            Assert.Equal("", Rl.File(id, "A7") ?? "");
            using (Site site = Base.Staff(id))
            {
                Page page = Hr.Open(site, "/rl/show/editarchivaldata.aspx");
                Assert.Contains("不符", Hr.Fine(site.ClickLink(page, "rbl1", Hr.Values("rbl1", "审核未通过"))).Html);
            }
        }

        /// <summary>The staff member withdraws a waiting change on editarchivaldata.</summary>
        [Fact]
        public void WaitingChangeWithdrawn()
        {
            string id = Rl.Person();
            Hr.Ok(new RLAchivalData().InsEditArchivalData(id, "员工" + id, "办公室", "住址", "A15", "住址" + id, "", "", "未审核"));
            using (Site site = Base.Staff(id))
            {
                Page page = Hr.Open(site, "/rl/show/editarchivaldata.aspx");
                Assert.Contains("删除成功。", Hr.ClickRow(site, page, "住址" + id, "lbtDel").Alerts);
            }
            Assert.Equal(0, Hr.Count("SELECT COUNT(*) FROM rl_editarchivaldata WHERE staffnumber=@p0", id));
        }

        /// <summary>A staff member's appraisal entry, approved on LCheckAssess, becomes the year's grade.</summary>
        [Fact]
        public void AppraisalEntryApprovedIntoGrades()
        {
            string id = Rl.Person();
            string year;
            using (Site site = Base.Staff(id))
            {
                Page page = Hr.Open(site, "/rl/show/editassess.aspx");
                year = page.Field("ddlAssessyears");
                Assert.Contains(year, Hr.Fine(site.Click(page, "btAssess", Hr.Values("ddlasse", "合格"))).Html);
            }
            Assert.Equal("未审核", Hr.Scalar("SELECT checked FROM rl_editassess WHERE staffnumber=@p0", id));
            using (Site site = Base.Admin())
            {
                Page page = Hr.Fine(site.Click(Hr.Open(site, "/rl/admin/LCheckAssess.aspx"), "btQuery1", Hr.Values("tbStaff", id, "ddlAssessyears", "所有")));
                page = Hr.ClickRow(site, page, id, "lbtSelect");
                Hr.Fine(site.Click(page, "btChecked"));
            }
            Assert.Equal(year, Hr.Scalar("SELECT years FROM rl_assess WHERE A1=@p0", id).ToString());
            Assert.Equal("审核通过", Hr.Scalar("SELECT checked FROM rl_editassess WHERE staffnumber=@p0", id));
        }

        /// <summary>A staff member's work experience, approved on LCheckWorkExperience, joins the file.</summary>
        [Fact]
        public void WorkExperienceApprovedIntoTheFile()
        {
            string id = Rl.Person();
            using (Site site = Base.Staff(id))
            {
                Page page = Hr.Open(site, "/rl/show/editworkexperience.aspx");
                page = Hr.Fine(site.Click(page, "btjianli", Hr.Values("tbDateStar", "200801", "tbDateEnd", "200912", "tbWorkplace", "旧单位" + id, "tbPost", "职员")));
                Assert.Contains("旧单位" + id, page.Html);
            }
            using (Site site = Base.Admin())
            {
                Page page = Hr.Fine(site.Click(Hr.Open(site, "/rl/admin/LCheckWorkExperience.aspx"), "btQuery1", Hr.Values("tbStaff", id)));
                page = Hr.ClickRow(site, page, id, "lbtSelect");
                Assert.Contains("旧单位" + id, page.Html);
                Hr.Fine(site.Click(page, "btChecked"));
            }
            Assert.Equal("旧单位" + id, Hr.Scalar("SELECT workplace FROM rl_workexperience WHERE A1=@p0", id));
        }

        /// <summary>Approving a staff member's new work experience leaves the review of an earlier, rejected entry as it was.</summary>
        [Fact]
        public void WorkExperienceApprovalKeepsEarlierReview()
        {
            string id = Rl.Person();
            RLWorkExperience bll = new RLWorkExperience();
            Hr.Ok(bll.InsEditWorkExperience(id, "员工" + id, "办公室", "200801", "200912", "旧单位" + id, "职员", "", "未审核"));
            Hr.Ok(bll.UpdateChecked("admin", "审核未通过，原因是：不符", id));
            Hr.Ok(bll.InsEditWorkExperience(id, "员工" + id, "办公室", "201001", "201212", "新单位" + id, "科员", "", "未审核"));
            using (Site site = Base.Admin())
            {
                Page page = Hr.Fine(site.Click(Hr.Open(site, "/rl/admin/LCheckWorkExperience.aspx"), "btQuery1", Hr.Values("tbStaff", id)));
                page = Hr.ClickRow(site, page, id, "lbtSelect");
                Hr.Fine(site.Click(page, "btChecked"));
            }
            Assert.Equal("审核未通过，原因是：不符", Hr.Scalar("SELECT checked FROM rl_editworkexperience WHERE workplace=@p0", "旧单位" + id));
            Assert.Equal("审核通过", Hr.Scalar("SELECT checked FROM rl_editworkexperience WHERE workplace=@p0", "新单位" + id));
            Assert.Equal("新单位" + id, Hr.Scalar("SELECT workplace FROM rl_workexperience WHERE A1=@p0", id));
        }

        /// <summary>A rejected work-experience entry is listed under 审核未通过 for its department on LCheckWorkExperience.</summary>
        [Fact]
        public void RejectedWorkExperienceListedForItsDepartment()
        {
            string id = Rl.Person();
            RLWorkExperience bll = new RLWorkExperience();
            Hr.Ok(bll.InsEditWorkExperience(id, "员工" + id, "办公室", "200801", "200912", "旧单位" + id, "职员", "", "未审核"));
            Hr.Ok(bll.UpdateChecked("admin", "审核未通过，原因是：不符", id));
            using (Site site = Base.Admin())
            {
                Page page = Hr.Open(site, "/rl/admin/LCheckWorkExperience.aspx");
                Assert.Contains("旧单位" + id, Hr.Fine(site.Click(page, "btQuery2", Hr.Values("tbStaff2", id, "ddlDepartment2", "办公室", "rbl1", "审核未通过"))).Html);
            }
        }

        /// <summary>A staff member's other-info entry, approved, fills the item's column.</summary>
        [Fact]
        public void OtherInfoEntryApprovedIntoItsColumn()
        {
            string id = Rl.Person(), item = "荣誉" + Guid.NewGuid().ToString("N").Substring(0, 6);
            Hr.Ok(new RLProjectB().Ins(item));
            string column = Hr.Scalar("SELECT columnname FROM rl_project_b WHERE project=@p0", item).ToString();
            using (Site site = Base.Staff(id))
            {
                Page page = Hr.Open(site, "/rl/show/editqita.aspx");
                page = Hr.Fine(site.Click(page, "btTijiao", Hr.Values("ddlList", column, "tbJiben1", "先进" + id)));
                Assert.Contains(page.Alerts, a => a.StartsWith("成功提交修改的项目有" + item));
            }
            ApproveAll(id);
            Assert.Equal("先进" + id, Hr.Scalar("SELECT [" + column + "] FROM rl_otherinfo WHERE A1=@p0", id));
        }
    }
}
