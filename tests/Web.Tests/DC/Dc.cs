using System;
using DC.BLL;

namespace Web.Tests
{
    /// <summary>
    /// The DC (questionnaire) tables once a run, and questionnaires made in-process: LDcCreate, LTitle and LDc
    /// end the request at the licence check, so a questionnaire is created through DCTitle.Addtitle / DCRange.AddRange.
    /// </summary>
    internal static class Dc
    {
        private static readonly object Gate = new object();
        private static bool made;

        /// <summary>DCInstall.CreateTableDC, as the install wizard's 问卷调查系统 item.</summary>
        public static void Ready()
        {
            lock (Gate)
            {
                if (made) return;
                Mod.Ok(new DCInstall().CreateTableDC());
                made = true;
            }
        }

        /// <summary>A questionnaire of admin (as LDcCreate would save it) running from yesterday to next week for <paramref name="range"/> (所有机构/公开调查); returns its id.</summary>
        public static string Title(string title, string range = "所有机构")
        {
            Mod.Ok(new DCTitle().Addtitle(title, "", DateTime.Today.AddDays(-1), DateTime.Today.AddDays(7), Mod.Text("SELECT id FROM ls_managers WHERE managersloginname='admin'")));
            string dcid = Mod.Text("SELECT id FROM dc_title WHERE title=@p0", title);
            Mod.Ok(new DCRange().AddRange(dcid, range));
            return dcid;
        }

        /// <summary>A required text question in <paramref name="dcid"/>; returns its project id.</summary>
        public static string TextQuestion(string dcid, string question)
        {
            return new DCProject().Ins(dcid, question, "是", "是", "文本", "", 1);
        }

        /// <summary>A questionnaire with one required text question, opened (开启); returns its id.</summary>
        public static string Open(string title, string question, string range = "所有机构")
        {
            string dcid = Title(title, range);
            TextQuestion(dcid, question);
            Mod.Ok(new DCTitle().EditTitle("开启", dcid));
            return dcid;
        }

        /// <summary>The answer texts given in <paramref name="dcid"/> (its one question): "rows:last text".</summary>
        public static string Answers(string dcid)
        {
            return Mod.Text("SELECT COUNT(*) FROM dc_list WHERE dcid=@p0", dcid) + ":" + Mod.Text("SELECT MAX(itemcontent) FROM dc_list WHERE dcid=@p0", dcid);
        }
    }
}
