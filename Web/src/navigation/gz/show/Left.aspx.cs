/*
 * Builds the left-hand menu for a logged-in user by showing or hiding sections on the first
 * request. It reads the Mg object from Session["mg"] and the Session["OA_projectA"] value, then
 * asks LSPermission.ExistStaff whether the user's MgId holds the 工资 permission. The quit link
 * clears the session and sends the parent window to /Default.aspx.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.Model;

namespace Web.navigation.gz.show
{
    public partial class Left : Page
    {
        GARTATRO.Model.Mg mg = new Mg();


        GARTATRO.BLL.LSPermission lsPBLL = new GARTATRO.BLL.LSPermission();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Visibility is worked out only on the first request; postbacks such as the quit click
            // skip these checks.
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    // Response.Redirect with one argument ends the request, so the cast below only
                    // runs when the session holds a value.
                    Response.Redirect("/Default.aspx");
                }
                mg = (Mg)Session["mg"];


                // u102, g2 and back start hidden. If Session["OA_projectA"] is null they stay
                // hidden and ul03 is left untouched.
                u102.Visible = false;
                g2.Visible = false;
                back.Visible = false;

                if (Session["OA_projectA"] != null)
                {
                    // The value 数据管理系统 shows only back and hides u102 and ul03. Any other value
                    // shows u102, and also ul03 when the user has the 工资 permission.
                    if (Session["OA_projectA"].ToString() == "数据管理系统")
                    {
                        u102.Visible = false;
                        back.Visible = true;
                        ul03.Visible = false;
                    }
                    else
                    {
                        u102.Visible = true;
                        back.Visible = false;
                        if (lsPBLL.ExistStaff(mg.MgId, "工资"))
                        {
                            ul03.Visible = true;
                        }
                    }



                    // g2 depends only on the 工资 permission, whichever branch ran above.
                    if (lsPBLL.ExistStaff(mg.MgId, "工资"))
                    {
                        g2.Visible = true;
                    }
                    else
                    {
                        g2.Visible = false;
                    }
                }
            }
        }

        protected void LbQuitClick(object sender, EventArgs e)
        {
            Session.Clear();
            // The session is cleared before the script is registered, so the client navigates to
            // /Default.aspx with an empty session. window.parent moves the enclosing window, not
            // only this frame.
            ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>window.parent.location.href='/Default.aspx'</script>");
        }
    }
}
