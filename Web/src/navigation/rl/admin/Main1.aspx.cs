/*
 * Entry page of the human-resources admin area. It requires a logged-in manager and calls
 * PermissionsAdmin with the name 人力资源, the login and the rank. It then sets the header text and
 * checks for module code rl.
 */
using System;

using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.navigation.rl.admin
{
    /// <summary>
    /// Main1 的摘要说明。
    /// </summary>
    public partial class Main1 : System.Web.UI.Page
    {
        readonly LsClass LsC = new LsClass();
        readonly LSOA01 lsoa01BLL = new LSOA01();
        Mg mg = new Mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg)Session["mg"];

            LsC.PermissionsAdmin(Page, "人力资源", mg.MgLogin, mg.MgRank);

            Session["headtext"] = "——人力资源管理";

            string[] components = lsoa01BLL.ComponentsBL(); // 模块数组            
            if (!Array.Exists(components, item => item == "rl"))
            {
                // The page keeps executing after this. The emptied session and the alert take
                // effect once the response arrives, and the parent frame then goes to the admin
                // login.
                Session.Clear();
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有人力资源管理模块使用权限。');window.parent.location.href='/admin/Default.aspx'</script>");
            }
        }
    }
}
