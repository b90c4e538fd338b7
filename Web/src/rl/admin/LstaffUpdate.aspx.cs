/*
 * Admin page that runs a two-step staff synchronisation when its button is clicked. Every request
 * requires a logged-in user and passes the 人力资源 permission check. The click calls UpdateA1 on
 * RLList, then on RLOtherInfo. It stops at the first TransitInfo carrying a StrException and
 * reports that message in an alert.
 */
using System;
using System.Web.UI;
using RL.BLL;
using GARTATRO.Model;
namespace Web.rl.admin
{
    /// <summary>
    /// 【作用】 员工表同步
    /// 【功能】 LSStaffInfo表优先，先插入、更新，后删除。
    /// </summary>
    public partial class LStaffUpdate : System.Web.UI.Page
    {
        private readonly LsClass LsC = new LsClass();
        private TransitInfo trinfo = new TransitInfo();
        private readonly RL.BLL.RLList rl_listBLL = new RL.BLL.RLList();
        private readonly RL.BLL.RLOtherInfo rl_otherinfoBLL = new RL.BLL.RLOtherInfo();
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            //登录验证
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // This check runs on every request, including the postback of the sync click.
            LsC.PermissionsAdmin(this.Page, "人力资源", mg.MgLogin, mg.MgRank);
        }
        protected void IdUpdateClick(object sender, EventArgs e)
        {
            // The list update runs first; the other-info update is only attempted after it returns
            // no StrException.
            trinfo = rl_listBLL.UpdateA1();
            if (trinfo.StrException != null)
            {
                // JavaScriptStringEncode escapes quotes and line breaks, so the message stays
                // inside the single-quoted alert literal.
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            trinfo = rl_otherinfoBLL.UpdateA1();
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            // Reached only when both steps returned no StrException.
            Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('同步成功。')</script>");
        }
    }
}
