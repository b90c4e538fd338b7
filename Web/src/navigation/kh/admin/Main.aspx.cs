/*
 * Entry page of the assessment admin area. It requires a logged-in manager and passes the page,
 * login and rank to PermissionsAdmin under the name 考核. It then sets the header text and checks
 * that module code kh is present.
 */
using System;

using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.navigation.kh.admin
{
    /// <summary>
    /// Main 的摘要说明。
    /// </summary>
    public partial class Main : System.Web.UI.Page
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

            LsC.PermissionsAdmin(Page, "考核", mg.MgLogin, mg.MgRank);

            Session["headtext"] = "——考核管理";

            string[] components = lsoa01BLL.ComponentsBL(); // 模块数组            
            if (!Array.Exists(components, item => item == "kh"))
            {
                // The page keeps executing after this. The cleared session and the registered
                // alert take effect only once the response reaches the browser, where the parent
                // frame is sent to the admin login.
                Session.Clear();
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有考核查询模块使用权限。');window.parent.location.href='/admin/Default.aspx'</script>");
            }
        }
    }
}
