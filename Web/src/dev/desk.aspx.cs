/*
 * Backs the Desk page, whose load handler runs no code.
 */
using DEV;
using System;
using System.Web;
using System.Web.UI;
namespace Web.dev
{
    public partial class Desk : System.Web.UI.Page
    {
        protected void Page_Load(object sender, System.EventArgs e)
        {

        }
    }
}
