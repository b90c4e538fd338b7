/*
 * Admin menu built on the first request from the session's Mg object and Session["OA_projectA"].
 * The value 数据管理系统 shows only back. Any other value shows divset1 to divset5, with divset4
 * reserved for MgRank 超级管理员. A missing session redirects to /admin/Default.aspx, and quit clears
 * the session and moves the top window to that page.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.Model;


namespace Web.navigation.zb.admin
{
    public partial class Left : Page
    {
        Mg mg = new Mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    // The redirect goes to the admin login at the site root.
                    Response.Redirect("/admin/Default.aspx");
                }
                // The one-argument redirect above ends the request, so this cast only sees a
                // present value.
                mg = (Mg)Session["mg"];

                // With OA_projectA null no panel is changed.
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
                        // Exact match only. Other ranks still receive divset1-3 and divset5.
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
            // window.top replaces the whole browser window, not just this frame.
            ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>window.top.location.href='/admin/Default.aspx'</script>");
        }

    }
}
