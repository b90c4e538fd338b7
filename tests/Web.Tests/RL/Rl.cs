using GARTATRO.Model;
using RL.BLL;

namespace Web.Tests
{
    /// <summary>What the RL (personnel files) tests share: the RL tables, and staff with a file.</summary>
    internal static class Rl
    {
        private static readonly object Gate = new object();
        private static bool made;
        public static TransitInfo Created;
        public static TransitInfo Example;

        /// <summary>The RL tables and example data, once a run: RLInstall, as the install wizard's 人力资源管理系统 item.</summary>
        public static void Ready()
        {
            lock (Gate)
            {
                if (made) return;
                Created = new RLInstall().CreateTableRl();
                Example = new RLInstall().InsExample();
                made = true;
            }
        }

        /// <summary>A new staff member with a personnel file (the roster synced as LstaffUpdate does).</summary>
        public static string Person()
        {
            string id = Base.NewStaff();
            Hr.Ok(new RLList().UpdateA1());
            Hr.Ok(new RLOtherInfo().UpdateA1());
            return id;
        }

        public static object File(string id, string column)
        {
            return Hr.Scalar("SELECT [" + column + "] FROM rl_archivaldata WHERE A1=@p0", id);
        }

        /// <summary>LRLEdit with the person's file opened (list filtered by the staff number, then 编辑).</summary>
        public static Page EditFile(Site site, string id)
        {
            Page page = Hr.Open(site, "/rl/admin/LRLEdit.aspx");
            page = Hr.Fine(site.Click(page, "btQuery1", Hr.Values("tbStaff", id, "ddlDepartment", "所有", "ddlZaizhi", "0")));
            return Hr.ClickRow(site, page, id, "lbtEdit");
        }
    }
}
