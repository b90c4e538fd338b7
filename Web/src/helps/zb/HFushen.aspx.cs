/*
 * Empty Page_Load: no server-side work is done when the page loads.
 */
using System;

namespace Web.helps.zb
{
    public partial class HFushen : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
