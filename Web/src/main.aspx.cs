/*
 * Landing page of the management center. A session without a rank is cleared and sent to
 * default.aspx; otherwise a header text is set and two log-cleanup calls run on every load.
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

public partial class admin_main : System.Web.UI.Page
{
    LS_System systemBLL = new LS_System();
    
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["rank"] == null || Session["rank"].ToString() == "")
        {
            Session.Clear();
            Response.Write("<script language=javascript >window.parent.location.href='default.aspx'</script>");
        }
        else 
        {
            Session["headtext"] = "——管理中心";
            LS_Manager managerBLL = new LS_Manager();
            // Passes the managersloginname session value to clearmanagerlog; the returned result
            // is discarded.
            transitinfo trinfo5 = managerBLL.clearmanagerlog(Session["managersloginname"].ToString());
            trinfo5 = null;

            trinfo5 = systemBLL.clearexception(); //清除无效异常日志
        }

    }
}
