/*
 * Restricts the wage admin page to signed-in users whose rank is super administrator or wage
 * administrator; anyone else is sent elsewhere through the parent frame.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using GARTATRO.BLL;
using LS.Common;
using GARTATRO.Model;
namespace Web.gz.admin
{
    public partial class main1 : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["rank"] == null || Session["rank"].ToString() == "")
            {
                Session.Clear();
                Response.Write("<script language=javascript >window.parent.location.href='../../admin/default.aspx'</script>");
                // Response.End stops the request here, so no page content follows the redirect
                // script.
                Response.End();
            }
            else
            {
                // Rank is compared as exact strings, so any other value, including a differently
                // spelled one, fails the check and gets the alert.
                if ((Session["rank"].ToString() != "超级管理员") && (Session["rank"].ToString() != "工资管理员")) //非超级管理员且权限不是工资管理
                {
                    Response.Write("<script language=javascript >alert('您没有管理权限。');window.parent.location.href='../../admin/main.aspx'</script>");
                    Response.End();
                }
            }
        }
    }
}
