/*
 * Offers three buttons that each redirect, relative to this page's folder, to login_rlupload.aspx,
 * login_rlupload_assess.aspx or login_rlupload_other.aspx. Page_Load does nothing, and because
 * Response.Redirect ends the request, each click leaves this page immediately.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
/// <summary>
/// 员工信息上传 20171022
/// </summary>


namespace Web.rl.admin
{
    public partial class login_upload : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void idUpdate_1_Click(object sender, EventArgs e)
        {
            Response.Redirect("login_rlupload.aspx");
        }

        protected void idUpdate_2_Click(object sender, EventArgs e)
        {
            Response.Redirect("login_rlupload_assess.aspx");//学习: 考核
        }

        protected void idUpdate_3_Click(object sender, EventArgs e)
        {
            Response.Redirect("login_rlupload_other.aspx");
        }
    }
}
