/*
 * Sets up the admin side menu on the first request. The session user is read first, and a stored
 * project name chooses between the back link alone or the settings sections, with divset4 needing
 * one rank. A separate rank check then shows or hides three more items. Quit clears the session
 * and moves the top window to the admin login through a startup script.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Web.navigation.gz.admin
{
    public partial class Left : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.HtmlControls.HtmlGenericControl LiProjectA;
        protected System.Web.UI.HtmlControls.HtmlGenericControl LiPermissionsGL;
        protected System.Web.UI.HtmlControls.HtmlGenericControl LiViewColumnNum;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divset1;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divset2;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divset3;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divset4;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divset5;
        protected System.Web.UI.HtmlControls.HtmlGenericControl back;
        protected System.Web.UI.WebControls.LinkButton LinkButton1;

        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Everything here runs only on the first request; postbacks skip it.
            if (!Page.IsPostBack)
            {

                if (Session["mg"] == null)
                {
                    // This redirect URL is relative to the page. The one-argument Redirect ends
                    // the response, so both rank checks below read the session user.
                    Response.Redirect("Default.aspx");
                }
                else
                {
                    mg = (GARTATRO.Model.Mg)Session["mg"];
                }

                // Without a stored project name neither branch runs, and the sections keep their
                // markup visibility.
                if (Session["OA_projectA"] != null)
                {
                    if (Session["OA_projectA"].ToString() == "数据管理系统")
                    {
                        back.Visible = true;
                    }
                    else
                    {
                        divset1.Visible = true;
                        divset2.Visible = true;
                        divset3.Visible = true;
                        // divset4 needs the rank literal; the other four sections show for any
                        // rank in this branch.
                        if (mg.MgRank == "超级管理员")
                        {
                            divset4.Visible = true;
                        }
                        divset5.Visible = true;
                    }
                }

                // This check runs whether or not a project name is stored and sets all three items
                // explicitly both ways. A user with any other rank therefore never sees them,
                // whatever the markup says.
                if (mg.MgRank == "超级管理员")
                {
                    LiProjectA.Visible = true;
                    LiPermissionsGL.Visible = true;
                    LiViewColumnNum.Visible = true;
                }
                else
                {
                    LiProjectA.Visible = false;
                    LiPermissionsGL.Visible = false;
                    LiViewColumnNum.Visible = false;
                }

            }
        }

        protected void LbQuitClick(object sender, EventArgs e)
        {
            Session.Clear();

            // The script targets window.top so the login page replaces the whole frameset; a
            // server redirect would only reload this frame.
            ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>window.top.location.href='/admin/Default.aspx'</script>");
        }
    }
}
