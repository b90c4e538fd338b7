using System;
using GARTATRO.DAL_SQL;
using Xunit;

namespace Web.Tests
{
    /// <summary>Dictionaries, other-info items, dept-manager rights, desks and menus.</summary>
    [Collection("Site")]
    public class RlSetupTests
    {
        public RlSetupTests()
        {
            Rl.Ready();
        }

        /// <summary>
        /// A value added to a dropdown dictionary on LRLFieldDictSet can be deleted while unused;
        /// one in use by a file (the department) cannot; nothing chosen, nothing deleted.
        /// </summary>
        [Fact]
        public void DictionaryValueAddedAndDeletedOnlyWhileUnused()
        {
            string value = "健康" + Guid.NewGuid().ToString("N").Substring(0, 6);
            Rl.Person();
            using (Site site = Base.Admin())
            {
                Page page = Hr.Open(site, "/rl/admin/LRLFieldDictSet.aspx");
                Assert.Contains("请先选择项目。", Hr.Fine(site.Click(page, "btDel")).Alerts);
                page = Hr.Fine(site.ClickLink(page, "lbList", Hr.Values("lbList", "A9")));
                page = Hr.Fine(site.Click(page, "btAdd"));
                page = Hr.Fine(site.Click(page, "btAddSub", Hr.Values("tbAdd", value)));
                string id = Hr.Option(page, "lbField", value);
                page = Hr.Fine(site.Click(page, "btDel", Hr.Values("lbField", id)));
                Assert.Equal(0, Hr.Count("SELECT COUNT(*) FROM rl_fielddict WHERE fieldid='A9' AND fielditems=@p0", value));

                page = Hr.Fine(site.ClickLink(page, "lbList", Hr.Values("lbList", "A4")));
                page = Hr.Fine(site.Click(page, "btDel", Hr.Values("lbField", Hr.Option(page, "lbField", "办公室"))));
                Assert.Contains(page.Alerts, a => a.Contains("已经使用，不可删除"));
                Assert.Contains(">办公室</option>", page.Html);
            }
        }

        /// <summary>An item added on LProjectB gets its own rl_otherinfo column; a second one of the same name is refused; deleting drops both.</summary>
        [Fact]
        public void OtherInfoItemGetsItsColumnAndIsDeletedWithIt()
        {
            string item = "项目" + Guid.NewGuid().ToString("N").Substring(0, 6);
            using (Site site = Base.Admin())
            {
                Page page = Hr.Open(site, "/rl/admin/LProjectB.aspx");
                page = Hr.Fine(site.Click(page, "btAddProject", Hr.Values("tbAddField", item)));
                Assert.Contains(item, page.Html);
                string column = Hr.Scalar("SELECT columnname FROM rl_project_b WHERE project=@p0", item).ToString();
                Assert.True(new LSPublicClassDAO().ExistProject("rl_otherinfo", column));
                Assert.Contains("字段重复。", Hr.Fine(site.Click(page, "btAddProject", Hr.Values("tbAddField", item))).Alerts);

                page = Hr.Fine(site.Click(page, "btDelAll", Hr.Values(Hr.Box(page, item), "on")));
                Assert.DoesNotContain(item, page.Html);
                Assert.Equal(0, Hr.Count("SELECT COUNT(*) FROM rl_project_b WHERE project=@p0", item));
                Assert.False(new LSPublicClassDAO().ExistProject("rl_otherinfo", column));
            }
        }

        /// <summary>HR dept-manager rights granted and taken away on LPermissionsGL.</summary>
        [Fact]
        public void DeptManagerRightsGrantedAndRemoved()
        {
            Hr.GrantDeptManager("/rl/admin/LPermissionsGL.aspx", "人力资源");
        }

        /// <summary>
        /// The admin desk and menu answer (behind the licence the menu offers only the way
        /// back); the module frame (Main) checks the licence and clears the session; the staff desk's 修改档案 opens the edit page.
        /// </summary>
        [Fact]
        public void DesksAndMenusAnswerBehindTheLicence()
        {
            using (Site site = Base.Admin())
            {
                Hr.Open(site, "/rl/admin/Desk.aspx");
                Assert.Contains("/navigation/admin/Main.aspx", Hr.Open(site, "/navigation/rl/admin/Left1.aspx").Html);
                site.Get("/navigation/rl/admin/Main.aspx");
                Assert.True(Hr.AdminSessionGone(site));
            }
            using (Site site = Base.Staff(Base.NewStaff()))
            {
                Hr.Open(site, "/navigation/rl/show/Left1.aspx");
                Page desk = Hr.Open(site, "/rl/show/Desk.aspx");
                Assert.Equal("/rl/show/Edit.aspx", Hr.Fine(site.ClickImage(desk, "ImageEdit")).Url.AbsolutePath);
            }
        }
    }
}
