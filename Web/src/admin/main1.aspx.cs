/*
 * Guards an admin page shown inside a frame: a request whose session has no rank value gets its
 * session cleared and is sent back to default.aspx.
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

namespace Web.admin
{
    public partial class main1 : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["rank"] == null || Session["rank"].ToString() == "")
            {
                Session.Clear();
                // The script sets window.parent, not the frame's own location, so the whole
                // frameset navigates away.
                Response.Write("<script language=javascript >window.parent.location.href='default.aspx'</script>");
            }
     
        
        }
    }
}
