/*
 * Admin menu built on the first request from the session's Mg object and Session["OA_projectA"].
 * 数据管理系统 shows only back; any other value shows divset1 to divset5, with divset4 only for MgRank
 * 超级管理员. The quit handler clears the session and sends the top window to /admin/Default.aspx.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.Model;


namespace Web.navigation.wx.admin
{
    public partial class Left : Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    // This target is relative, so Response.Redirect resolves it against the
                    // current request's folder rather than the site root. The one-argument form
                    // ends the request.
                    Response.Redirect("Default.aspx");
                }
                // mg is a local here; the Mg object is only needed for the rank test below.
                Mg mg = (Mg)Session["mg"];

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
                        // MgRank must match 超级管理员 exactly. Other ranks get every panel but
                        // divset4.
                        if (mg.MgRank == "超级管理员")
                        {
                            divset4.Visible = true;
                        }
                        divset5.Visible = true;
                    }
                }
            }
        }
        /// <summary>
        /// 退出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void LbQuitClick(object sender, EventArgs e)
        {
            Session.Clear();
            // window.top replaces the whole browser window.
            ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>window.top.location.href='/admin/Default.aspx'</script>");
        }
    }
}
