/*
 * Prepares the left frame of the human-resources admin area on first load only. A logged-in
 * manager is required, and OA_projectA decides between showing just the back link or the setting
 * blocks, with divset4 reserved for 超级管理员. Quitting empties the session and redirects the top
 * window to the admin login.
 */
using System;

using GARTATRO.Model;

namespace Web.navigation.rl.admin
{
    /// <summary>
    /// Left1 的摘要说明。
    /// </summary>
    public partial class Left1 : System.Web.UI.Page
    {
        Mg mg = new Mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("Default.aspx");
                }
                mg = (Mg)Session["mg"];

                // When OA_projectA is missing, the page leaves every control as the markup sets
                // it.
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

                        // Only rank 超级管理员 gets divset4; the other blocks depend on OA_projectA
                        // alone.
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
            ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>window.top.location.href='/admin/Default.aspx'</script>");
        }
    }
}
