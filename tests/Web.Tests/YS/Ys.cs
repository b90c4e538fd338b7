using YS.BLL;

namespace Web.Tests
{
    /// <summary>The YS (print shop) tables once a run, a category and a place, and print jobs made in-process.</summary>
    internal static class Ys
    {
        private static readonly object Gate = new object();
        private static bool made;

        /// <summary>YSInstall.CreateTableYS, as the install wizard's 印刷管理系统 item, then one category and one pickup place.</summary>
        public static void Ready()
        {
            lock (Gate)
            {
                if (made) return;
                Mod.Ok(new YSInstall().CreateTableYS());
                Mod.Ok(new YSSystem().InsCategories("讲义"));
                Mod.Ok(new YSSystem().InsPlace("一楼文印室"));
                made = true;
            }
        }

        /// <summary>A print job of a new requester for <paramref name="department"/>, moved to <paramref name="state"/>; returns its id.</summary>
        public static string Job(string title, string state, string department = "办公室", string requester = null)
        {
            requester = requester ?? Base.NewStaff();
            YSApplication app = new YSApplication();
            Mod.Ok(app.InsApplication(requester, "员工" + requester, department, "讲义", title, "A4", "单面", 2, 3, "202601", title + ".docx", "已申请", ""));
            string id = Mod.Text("SELECT id FROM ys_application WHERE name=@p0", title);
            if (state != "已申请") Mod.Ok(app.UpdateState(id, state, "", "admin", "管理员", ""));
            return id;
        }

        public static string State(string id)
        {
            return Mod.Text("SELECT state FROM ys_application WHERE id=@p0", id);
        }
    }
}
