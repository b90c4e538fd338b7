/*
 * Page code-behind whose only behaviour is two image buttons: home returns to Main.aspx, and exit
 * empties the session and goes back to Default.aspx.
 */
using System;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.m
{
    public partial class Example : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void ImgBHomeClick(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            Response.Redirect("Main.aspx");
        }

        protected void ImgBExitClick(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            Session.RemoveAll();
            Response.Redirect("Default.aspx");
        }
    }
}
