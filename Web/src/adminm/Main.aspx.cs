/*
 * Builds the menu HTML for the logged-in start page. The equipment entry is added only when the
 * component list contains "sb" and publicBLL.Tables reports true for sb_system; the staff entry is
 * added in every case. Quitting clears the whole session.
 */
using GARTATRO.BLL;
using System;
using System.Linq;
using System.Text;
using System.Web.UI;

namespace Web.adminm
{
    public partial class Main : Page
    {
        private readonly LSPublic publicBLL = new LSPublic();

        protected void Page_Load(object sender, EventArgs e)
        {

            // Response.Redirect ends the request here, so the menu is built only for a session
            // that holds an Mg object.
            if (Session["mg"] == null)
            {
                Response.Redirect("Default.aspx");
            }
            StringBuilder sb = new StringBuilder();

            sb.Append("<ul class=\"oh menu2\"> ");

            if (new LSOA01().ComponentsBL().Contains("sb") && publicBLL.Tables("sb_system"))
            {
                sb.Append("<li><a href =\"/adminm/sb/Main.aspx\" ><div><img src=\"/css/images/menu15Pic5.png\"  /></div><span>设备借还</span></a></li>");
            }

            sb.Append("<li><a href =\"Staff.aspx\" ><div><img src=\"/css/images/menu15Pic6.png\"  /></div><span>人员管理</span></a></li>");

            sb.Append("</ul>");

            tdgz.InnerHtml = sb.ToString();


        }

        protected void LbQuitClick(object sender, EventArgs e)
        {
            Session.Clear();
            Response.Redirect("Default.aspx");
        }
    }
}
