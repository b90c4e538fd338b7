/*
 * Builds the survey side menu for a front-end user on the first request. After reading the session
 * user, and only when a project name is stored, it either shows the back link alone or shows u102.
 * ul03 is added when the user passes the staff permission check for this module. Quit clears the
 * session and moves the parent window to /Default.aspx.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Web.navigation.dc.show
{
    public partial class Left : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.HtmlControls.HtmlGenericControl ul03;
        protected System.Web.UI.HtmlControls.HtmlGenericControl u102;
        protected System.Web.UI.HtmlControls.HtmlGenericControl back;
        protected System.Web.UI.WebControls.LinkButton LinkButton1;

        GARTATRO.BLL.LSPermission lsPBLL = new GARTATRO.BLL.LSPermission();
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs only on the first request; postbacks skip the visibility logic.
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    // The one-argument Redirect ends the response, so MgId below belongs to the
                    // session user.
                    Response.Redirect("/Default.aspx");
                }
                else
                {
                    mg = (GARTATRO.Model.Mg)Session["mg"];
                }

                // The back link starts hidden; only the project-name branch can show it.
                back.Visible = false;


                if (Session["OA_projectA"] != null)
                {
                    // In this branch u102 and ul03 are hidden and only the back link shows, with
                    // no permission check.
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

                        // When the check fails, ul03 keeps its markup visibility.
                        if (lsPBLL.ExistStaff(mg.MgId, "问卷"))//是否有调查问卷权限
                        {
                            ul03.Visible = true;
                        }
                    }
                }
            }
        }

        protected void LbQuitClick(object sender, EventArgs e)
        {
            Session.Clear();

            // window.parent is used so the root login page replaces the parent frame, not this
            // side frame.
            ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>window.parent.location.href='/Default.aspx'</script>");
        }
    }
}
