/*
 * Sets up the survey admin side menu on the first request. The session user is read first, then
 * the stored project name chooses between showing only the back link or showing the settings
 * sections, where divset4 also needs one rank. Quit clears the session and uses a startup script
 * to move the top window to the admin login, replacing the whole frameset.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Web.navigation.dc.admin
{
    public partial class Left : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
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
            // All visibility is decided on the first request; postbacks such as the quit click
            // skip this block.
            if (!Page.IsPostBack)
            {

                if (Session["mg"] == null)
                {
                    // This redirect URL is relative to the page. As a one-argument Redirect it
                    // ends the response, so mg is set before its rank is read.
                    Response.Redirect("Default.aspx");
                }
                else
                {
                    mg = (GARTATRO.Model.Mg)Session["mg"];
                }

                // When no project name is stored, neither branch runs and all sections keep their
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
                        // divset4 alone also requires this rank literal; divset1, 2, 3 and 5 show
                        // for any rank here.
                        if (mg.MgRank == "超级管理员")
                        {
                            divset4.Visible = true;
                        }
                        divset5.Visible = true;
                    }
                }
            }
        }

        protected void LbQuitClick(object sender, EventArgs e)
        {
            Session.Clear();

            // window.top is used so the login page replaces the whole frameset instead of this
            // frame.
            ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>window.top.location.href='/admin/Default.aspx'</script>");
        }
    }
}
