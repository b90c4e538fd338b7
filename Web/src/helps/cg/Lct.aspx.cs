/*
 * Empty Page_Load: no server-side work is done when the page loads.
 */
using System;
using System.Web.UI;

namespace Web.helps.cg
{
    public partial class Lct : Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
           
        }
    }
}
