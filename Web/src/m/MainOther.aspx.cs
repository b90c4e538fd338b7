/*
 * Builds the mobile menu for a logged-in user. Page_Load takes the user from session, then writes
 * an HTML list into the tdgz container. The three repair links are added only when two checks pass
 * and the user's staff category matches one literal; the personal-info link is added in every
 * case. The quit button clears the whole session and returns to Default.aspx.
 */
using System;
using System.Linq;
using System.Text;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Web.m
{
    public partial class MainOther : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.HtmlControls.HtmlGenericControl tdgz;
        protected System.Web.UI.WebControls.LinkButton lbQuit;

        /// <summary>
        /// Page_Load replaces this placeholder with the session user before any field is read.
        /// </summary>
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        GARTATRO.BLL.LSOA01 lsoa01BLL = new GARTATRO.BLL.LSOA01();
        WX.BLL.WXSystem wXSystem = new WX.BLL.WXSystem();
        GARTATRO.BLL.LSPublic publicBLL = new GARTATRO.BLL.LSPublic();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                // Response.Redirect with only a URL ends the response, so the menu below is built
                // only when a session user exists.
                Response.Redirect("Default.aspx");
            }
            else
            {
                mg = (GARTATRO.Model.Mg)Session["mg"];
            }

            StringBuilder sb = new StringBuilder();
            sb.Append("<ul class=\"oh menu2\"> ");

            // The component list must contain "wx" and the table check must also pass. Because &&
            // short-circuits, the table check is skipped when the component is absent.
            if (lsoa01BLL.ComponentsBL().Contains("wx") && publicBLL.Tables("wx_repair"))//报修权限
            {
                // Only users whose staff category equals this literal get the three repair links.
                // Every other user sees just the personal-info item.
                if (wXSystem.GetStaffCategory(mg.MgId) == "维修人员")//接单
                {
                    sb.Append("<li><a href =\"wx/ManagerReceiving.aspx\" ><div><img src=\"images/menu15Pic3.png\"  /></div><span>接单</span></a></li>");
                    sb.Append("<li><a href =\"wx/ManagerRepair.aspx\" ><div><img src=\"images/menu15Pic4.png\"  /></div><span>维修</span></a></li>");
                    sb.Append("<li><a href =\"wx/ManamgerRepairQueryRepairman.aspx\" ><div><img src=\"images/menu15Pic5.png\"  /></div><span>查询</span></a></li>");
                }
            }
            sb.Append("<li><a href =\"StaffInfo.aspx\" ><div><img src=\"images/menu15Pic6.png\"  /></div><span>个人信息</span></a></li>");
            sb.Append("</ul>");
            // There is no IsPostBack guard, so InnerHtml is rebuilt and replaced on every request,
            // including postbacks.
            tdgz.InnerHtml = sb.ToString();
        }
        protected void LbQuitClick(object sender, EventArgs e)
        {
            Session.Clear();
            // The session is cleared before redirecting, so Default.aspx no longer finds
            // Session["mg"].
            Response.Redirect("Default.aspx");
        }
    }
}
