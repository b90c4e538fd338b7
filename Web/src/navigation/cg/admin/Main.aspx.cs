/*
 * Main frame for procurement admin. It requires a session user, then runs the admin permission
 * check for the procurement module with the user's login and rank, and stores the header text in
 * session. When the component list lacks "cg", it clears the session and sends the parent window
 * to the admin login.
 */
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace Web.navigation.cg.admin
{
    public partial class Main : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.WebControls.Literal lstitle;
        protected Web.share.Foot foot1;

        LsClass LsC = new LsClass();
        GARTATRO.BLL.LSOA01 lsoa01BLL = new GARTATRO.BLL.LSOA01();
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                // The one-argument Redirect ends the response, so mg holds the session user before
                // MgLogin and MgRank are passed below.
                Response.Redirect("/admin/Default.aspx");
            }
            else
            {
                mg = (GARTATRO.Model.Mg)Session["mg"];
            }
            LsC.PermissionsAdmin(Page, "采购", mg.MgLogin, mg.MgRank);

            Session["headtext"] = "——采购管理";


            if (!lsoa01BLL.ComponentsBL().Contains("cg"))
            {
                // Clearing here also discards the headtext just stored. The alert script then
                // moves the parent window rather than this frame.
                Session.Clear();
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有采购管理模块使用权限。');window.parent.location.href='/admin/Default.aspx'</script>");
            }
        }
    }
}
