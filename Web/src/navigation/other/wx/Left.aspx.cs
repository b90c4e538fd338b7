/*
 * Menu frame for the repair area. On the first request it shows the wx section only when
 * GetStaffCategory returns a non-empty category for the session user's MgId. The quit link clears
 * the session and sends the parent window to /Default.aspx.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.Model;

namespace Web.navigation.other.wx
{
    public partial class Left : Page
    {
        readonly WX.BLL.WXSystem wx_systemBLL = new WX.BLL.WXSystem();
        Mg mg = new Mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }
                mg = (Mg)Session["mg"];

                // wx is hidden first, so it only appears when the check below passes.
                wx.Visible = false;
                // Any category counts, not just 维修人员, and only string.Empty keeps wx hidden. A
                // null result differs from string.Empty, so it also shows wx.
                if (wx_systemBLL.GetStaffCategory(mg.MgId) != string.Empty)
                {
                    wx.Visible = true;
                }
            }
        }

        protected void LbQuitClick(object sender, EventArgs e)
        {
            Session.Clear();
            ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>window.parent.location.href='/Default.aspx'</script>");
        }
    }
}
