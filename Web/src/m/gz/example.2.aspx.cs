/*
 * Navigation-only page: the home button opens the main menu, and the exit button ends the session
 * and returns to the login page.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Web.m.gz
{
    public partial class example : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
        protected void imgBHome_Click(object sender, ImageClickEventArgs e)
        {
            Response.Redirect("/m/main.aspx");
        }
        protected void imgBExit_Click(object sender, ImageClickEventArgs e)
        {
            // Dropping every session value logs the user out, including the "mg" entry that other
            // pages check.
            Session.RemoveAll();
            Response.Redirect("/m/default.aspx");
        }

    }
}
