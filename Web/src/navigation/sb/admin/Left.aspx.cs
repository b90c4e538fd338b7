/*
 * Builds the left navigation frame of the equipment admin area by showing or hiding server-side
 * panels. It decides from the logged-in user in Session["mg"] and the Session["OA_projectA"]
 * value, and only on the first request, not on postbacks. LbQuitClick clears the session and sends
 * the whole browser window to the admin login page.
 */
using System;
using GARTATRO.BLL;
using GARTATRO.Model;
using SB.BLL;
namespace Web.navigation.sb.admin
{
    /// <summary>
    /// 【作用】 导航左侧 模块
    /// 【功能】 功能导航
    /// </summary>
    public partial class Left : System.Web.UI.Page
    {
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                //登录验证
                if (Session["mg"] == null)
                {
                    // Response.Redirect with only a URL ends the request, so the cast below runs
                    // only when a user is in the session.
                    Response.Redirect("/admin/Default.aspx");
                }
                mg = (GARTATRO.Model.Mg)Session["mg"];
                // When the key equals 数据管理系统, only the back link is shown. Any other value shows
                // divset1-3 and divset5, plus divset4 for the rank 超级管理员. With no key, none of
                // these panels is touched and they keep their markup state.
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
                        if (mg.MgRank == "超级管理员")
                        {
                            divset4.Visible = true;
                        }
                        divset5.Visible = true;
                    }
                }

                // The user was already checked above, so this block runs on every first request.
                // It shows sbset, li0 and li1 only for the rank 超级管理员 and hides them otherwise.
                if (Session["mg"] != null)
                {
                    mg = (GARTATRO.Model.Mg)Session["mg"];
                    if (mg.MgRank.Equals("超级管理员"))
                    {
                        sbset.Visible = true;
                        li0.Visible = true;
                        li1.Visible = true;
                    }
                    else
                    {
                        sbset.Visible = false;
                        li0.Visible = false;
                        li1.Visible = false;
                    }
                }
            }
        }
        protected void LbQuitClick(object sender, EventArgs e)
        {
            Session.Clear();
            // window.top makes the outermost window navigate, not just this left frame, after the
            // session is cleared.
            ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.top.location.href='/admin/Default.aspx'</script>");
        }
    }
}
