/*
 * DEV admin main frame. It loads the session user, runs the admin permission check for the DEV
 * module with the user's login and rank, stores the header text, and ends the session when the
 * component list lacks "dev".
 */
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace Web.navigation.dev.admin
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
            // A missing session user sends the parent frame back to the admin login.
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // A missing session entry casts to null, which this test catches. Returning early
            // keeps PermissionsAdmin from reading fields of a null user, and the client script
            // lets the response complete before the parent frame navigates.
            if (mg == null)
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>window.parent.location.href='/admin/Default.aspx'</script>");
                return;
            }
            LsC.PermissionsAdmin(Page, "DEV", mg.MgLogin, mg.MgRank);

            Session["headtext"] = "——DEV管理";

            // Clearing the session also removes the headtext stored just above.
            if (!lsoa01BLL.ComponentsBL().Contains("dev"))
            {
                Session.Clear();
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有DEV模块使用权限。');window.parent.location.href='/admin/Default.aspx'</script>");
            }
        }
    }
}
