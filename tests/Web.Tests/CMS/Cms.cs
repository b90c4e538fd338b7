using CMS.BLL;

namespace Web.Tests
{
    /// <summary>The CMS tables once a run (with the default templates and the 首页 channel), and channels made in-process.</summary>
    internal static class Cms
    {
        private static readonly object Gate = new object();
        private static bool made;

        /// <summary>CMSInstall.CreateTableCMS, as the install wizard's CMS管理系统 item.</summary>
        public static void Ready()
        {
            lock (Gate)
            {
                if (made) return;
                Mod.Ok(new CMSInstall().CreateTableCMS());
                made = true;
            }
        }

        /// <summary>A new channel under 首页; returns its code (its name is "栏目" + code).</summary>
        public static string Channel()
        {
            string code = Base.Unique("c");
            Mod.Ok(new CMSChannel().Ins(code, "栏目" + code, "index", "首页", 1, "否", 1));
            return code;
        }

        public static string ChannelName(string code)
        {
            return Mod.Text("SELECT channelname FROM cms_channel WHERE channelcode=@p0", code);
        }
    }
}
