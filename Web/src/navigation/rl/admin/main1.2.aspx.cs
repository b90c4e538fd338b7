/*
 * Guards the administrator frame for the human resources module. It requires the session entry, a
 * rank containing "超级管理员", and an element "rl" in the enabled component list. Each failure
 * registers a script that alerts and moves the parent window to /admin/default.aspx.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
/// <summary>
/// 人力资源管理“管理员版”右边导航
/// 20160415
/// </summary>
namespace Web.navigation.rl.admin
{
    public partial class main1 : System.Web.UI.Page
    {
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];


            if (!mg.mgrank.Contains("超级管理员"))
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/admin/default.aspx'</script>");
                return;
            }

            // headtext is set before the module check, so a missing "rl" component clears it again
            // together with the rest of the session.
            Session["headtext"] = "——人力资源管理";

            GARTATRO.BLL.LS_OA01 oa01 = new GARTATRO.BLL.LS_OA01();
            // componentsBL returns a string array, and Contains here is the LINQ element test, so
            // only an element exactly equal to "rl" passes.
            string[] str1 = oa01.componentsBL();
            //---如果没有使用权限 退出
            if (!str1.Contains("rl")) //人力资源
            {
                Session.Clear();
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有人力资源管理模块使用权限。');window.parent.location.href='/admin/default.aspx'</script>");
            }
            //---如果没有使用权限 退出

        }
    }
}
