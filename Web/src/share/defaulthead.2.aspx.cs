/*
 * Fills a page header with a title built from session values and a welcome line from the session's
 * mg. When no mg is in session, it sends the browser to /default.aspx.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using GARTATRO.Model;
using GARTATRO.BLL;

namespace Web.share
{
    public partial class defaulthead : System.Web.UI.Page
    {
        mg mg = new mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                // Redirect ends the response, so the cast below runs only when an mg is present.
                Response.Redirect("/default.aspx");
            }

            mg = (mg)Session["mg"];

            if (Session["company"] != null)
            {
                lbBiaoti.Text = Session["company"].ToString() + Session["OA_projectA"].ToString();

                // The rank "无" gets a greeting with no rank suffix.
                if (mg.mgrank == "无")
                {
                    lbStaffinfo.Text = "欢迎 " + mg.mgname;
                }
                else
                {
                    lbStaffinfo.Text = "欢迎 " + mg.mgname + "，您的权限是：" + mg.mgrank;
                }
            }
        }
    }
}
