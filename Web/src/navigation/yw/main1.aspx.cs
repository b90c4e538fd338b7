/*
 * Checks on each load whether the session holds a non-empty rank; if not, it clears the session
 * and sends the parent window to the default page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

namespace Web.navigation.yw
{
    public partial class main1 : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
           // A missing rank and an empty rank both count as absent.
           if(!(Session["rank"] != null && Session["rank"].ToString()!= ""))
            {
                Session.Clear();
                // This sets window.parent so the enclosing window navigates, not only this frame.
                Response.Write("<script language=javascript >window.parent.location.href='../default.aspx'</script>");
             
            }            
        }      
}
}
