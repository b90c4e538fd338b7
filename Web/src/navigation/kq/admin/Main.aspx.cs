/*
 * Entry page of the attendance admin area. It requires a logged-in manager, admits only rank
 * 超级管理员, sets the header text and verifies that module code kq is present.
 */
using System;

using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.navigation.kq.admin
{
    /// <summary>
    /// Main 的摘要说明。
    /// </summary>
    public partial class Main : System.Web.UI.Page
    {
        readonly LSOA01 lsoa01BLL = new LSOA01();
        Mg mg = new Mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg)Session["mg"];

            // Lower ranks get an alert and the parent frame goes to the admin login. The return
            // skips the header text and the module check, and unlike the module failure below, the
            // session is kept.
            if (mg.MgRank != "超级管理员")
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/admin/Default.aspx'</script>");
                return;
            }

            Session["headtext"] = "——考勤管理";

            string[] components = lsoa01BLL.ComponentsBL(); // 模块数组            
            if (!Array.Exists(components, item => item == "kq"))
            {
                Session.Clear();
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有考勤查询模块使用权限。');window.parent.location.href='/admin/Default.aspx'</script>");
            }
        }
    }
}
