/*
 * Routes a logged-in user by staff category on the first request. A
 * WXSystem.GetStaffCategory(MgId) result of 维修人员 sends the top window to wx/Main.aspx. Any other
 * result shows an alert and sends this window to /Default.aspx. Without Session["mg"], the request
 * is redirected to /Default.aspx before any lookup.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.Model;
using GARTATRO.BLL;

namespace Web.navigation.other
{
    public partial class Main : Page
    {
        Mg mg = new Mg();
        readonly WX.BLL.WXSystem wXSystemBLL = new WX.BLL.WXSystem();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }
                mg = (Mg)Session["mg"];
                // The comparison is exact, so any other category, an empty string or null falls to
                // the alert branch.
                if (wXSystemBLL.GetStaffCategory(mg.MgId) == "维修人员")
                {
                    // window.top replaces the whole browser window, not just this frame.
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>window.top.location.href='wx/Main.aspx'</script>");
                }
                else
                {
                    // Unlike the branch above, this navigates only the current window.
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('您目前没有使用权限 ，请联系管理员解决。');window.location.href='/Default.aspx'</script>");
                }
            }
        }
    }
}
