/*
 * Code-behind for a page whose Page_Load is empty, so no code runs when it loads.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;


namespace Web.navigation.gz.admin
{
    public partial class Main : Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
