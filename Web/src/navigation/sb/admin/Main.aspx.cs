/*
 * Entry page of the equipment module's admin side, run on every request including postbacks. It
 * requires a logged-in user, runs the shared admin permission check for 设备 and sets the header
 * text in Session. It ends the session when the enabled component list lacks "sb".
 */
using System;
using System.Linq;
using GARTATRO.Model;
using GARTATRO.BLL;
namespace Web.navigation.sb.admin
{
    /// <summary>
    /// 【作用】 设备借用系统
    /// 【功能】 管理面
    /// </summary>
    public partial class Main : System.Web.UI.Page
    {
        private readonly LsClass LsC = new LsClass();
        private readonly LSOA01 lsoa01BLL = new LSOA01();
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
            // PermissionsAdmin receives the page itself so it can act on this response; nothing is
            // read back from it here.
            LsC.PermissionsAdmin(this.Page, "设备", mg.MgLogin, mg.MgRank);
            // Written before the component check, so the header text is set even when access is
            // then refused.
            Session["headtext"] = "——设备管理";
            //权限判断
            if (!lsoa01BLL.ComponentsBL().Contains("sb"))
            {
                // Without "sb" among the enabled module codes, the session is emptied, an alert is
                // shown and the parent frame is sent to the admin login page.
                Session.Clear();
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有设备管理模块使用权限。');window.parent.location.href='/admin/Default.aspx'</script>");
            }
        }
    }
}
