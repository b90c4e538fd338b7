/*
 * Page class whose Page_Load is empty, so loading runs no code here.
 */
using System;

namespace Web.share
{
    public class LeftSub : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
