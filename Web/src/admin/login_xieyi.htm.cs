/*
 * Fills the xieyi table cell with HTML text returned by LS_System.Xieyi on every request,
 * postbacks included.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Web.admin
{
    public partial class login_xieyi : System.Web.UI.Page
    {
        GARTATRO.BLL.LS_System systemBLL = new GARTATRO.BLL.LS_System();
        protected void Page_Load(object sender, EventArgs e)
        {
            xieyi.InnerHtml= systemBLL.Xieyi();
        }
    }
}
