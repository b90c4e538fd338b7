/*
 * Declares a form and an Image control, but Page_Load is empty, so this code-behind adds no
 * behaviour of its own.
 */
using GARTATRO.BLL;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Security.Cryptography;

using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using GARTATRO.Model;

namespace Web.share
{
    public class imgbyte : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected System.Web.UI.WebControls.Image Image1;

        protected void Page_Load(object sender, EventArgs e)
        {

        }

    }
}
