using System.Text.RegularExpressions;
using DEV.BLL;
using Web.Tests.SY;
using Xunit;

namespace Web.Tests.DEV
{
    /// <summary>The DEV catalogue: the project tree, classes under level-2 projects.</summary>
    [Collection("Site")]
    public class DevTests
    {
        private static readonly object Gate = new object();
        private static bool made;

        /// <summary>The DEV tables, once per run, as the install wizard's DEV管理系统 item makes them.</summary>
        public DevTests()
        {
            lock (Gate)
            {
                if (made) return;
                Assert.Null(new DEVInstall().CreateTableDEV().StrException);
                made = true;
            }
        }

        /// <summary>A project under <paramref name="parent"/> (id), made in-process; its id.</summary>
        private static string Project(string parent, int grade)
        {
            string name = Base.Unique("项目");
            Assert.Null(new DEVProject().Ins(name, parent, grade, 1).StrException);
            return new DEVProject().GetId(name);
        }

        /// <summary>The TreeView postback argument of the node named <paramref name="text"/>.</summary>
        private static string Node(Page page, string text)
        {
            Match m = Regex.Match(page.Html, @"__doPostBack\((?:'|&#39;)TreeView2(?:'|&#39;),\s*(?:'|&#39;)([^'&]*)(?:'|&#39;)\)[^>]*>" + Regex.Escape(text) + "<");
            Assert.True(m.Success, page.Html);
            return m.Groups[1].Value;
        }

        private static string Name(string id)
        {
            return Sy.Value("SELECT projectname FROM dev_project WHERE id=@p0", int.Parse(id));
        }

        /// <summary>A level-1 project is added under the root and a level-2 under it; a level-2 project takes no children.</summary>
        [Fact]
        public void ProjectsAreAddedTwoLevelsDeep()
        {
            string one = Base.Unique("项目"), two = Base.Unique("项目");
            using (Site site = Base.Admin())
            {
                Page page = site.Get("/dev/LProject.aspx");
                page = site.ClickLink(page, "TreeView2", null, Node(page, "root"));
                page = site.Click(page, "BtAdd", Sy.Values("TbName", one));
                Assert.False(page.IsServerError, page.Html);
                page = site.ClickLink(page, "TreeView2", null, Node(page, one));
                page = site.Click(page, "BtAdd", Sy.Values("TbName", two));
                Assert.False(page.IsServerError, page.Html);
                page = site.ClickLink(page, "TreeView2", null, Node(page, two));
                Assert.DoesNotContain("TbName", page.Fields.Keys);
            }
            string oneId = new DEVProject().GetId(one);
            Assert.Equal("1 " + new DEVProject().GetId("root"), Sy.Value("SELECT CAST(grade AS nvarchar(5))+' '+parentid FROM dev_project WHERE projectname=@p0", one));
            Assert.Equal("2 " + oneId, Sy.Value("SELECT CAST(grade AS nvarchar(5))+' '+parentid FROM dev_project WHERE projectname=@p0", two));
        }

        /// <summary>A project with classes is not deleted; an empty one is.</summary>
        [Fact]
        public void OnlyEmptyProjectIsDeleted()
        {
            string one = Project(new DEVProject().GetId("root"), 1);
            string full = Project(one, 2), empty = Project(one, 2);
            new DEVClass().Ins(full, 1, "Cls", "", "", "void", "", "");
            using (Site site = Base.Admin())
            {
                Page page = site.Get("/dev/LProject.aspx");
                page = site.ClickLink(page, "TreeView2", null, Node(page, Name(one)));
                page = site.ClickLink(page, page.LinkIn("GridView1", Name(full), "LbtDel"));
                Assert.Contains("有内容，不能删除。", page.Alerts);
                page = site.ClickLink(page, page.LinkIn("GridView1", Name(empty), "LbtDel"));
                Assert.False(page.IsServerError, page.Html);
                Assert.Single(page.Rows("GridView1"));
            }
            Assert.Equal(1, Sy.Count("SELECT count(*) FROM dev_project WHERE parentid=@p0", one));
            Assert.Equal(1, Sy.Count("SELECT count(*) FROM dev_class WHERE projectid=@p0", full));
        }

        /// <summary>A class entry is added under a level-2 project.</summary>
        [Fact]
        public void ClassIsAddedUnderLevelTwoProject()
        {
            string one = Project(new DEVProject().GetId("root"), 1);
            string two = Project(one, 2);
            string cls = Base.Unique("Cls");
            using (Site site = Base.Admin())
            {
                Page page = site.Get("/dev/LClass.aspx");
                page = site.ClickLink(page, "TreeView2", null, Node(page, Name(two)));
                page = site.ClickLink(page, "LbtAdd");
                page = site.Click(page, "BtSave", Sy.Values("TbClassName", cls, "TbClassFunction", "功能", "TbClassInput", "输入",
                    "DdlClassOutputType", "string", "TbClassOutput", "输出", "TbErr", "错误"));
                Assert.False(page.IsServerError, page.Html);
                Assert.Contains(cls, page.Rows("GridView1")[0]);
            }
            Assert.Equal(two + " 功能 输入 string 输出 错误", Sy.Value(
                "SELECT projectid+' '+classfunction+' '+classinput+' '+classoutputtype+' '+classoutput+' '+err FROM dev_class WHERE classname=@p0", cls));
        }
    }
}
