/*
 * Shows the agreement text from systemBLL.Xieyi as raw HTML in the xieyi cell.
 */
using GARTATRO.BLL;
using System;
using System.Web.UI;

namespace Web.admin
{
    public partial class LXieyi : Page
    {

        private readonly LSSystem systemBLL = new LSSystem();

        protected void Page_Load(object sender, EventArgs e)
        {
            xieyi.InnerHtml = systemBLL.Xieyi();
        }
    }
}
