/*
 * Each request to this page only calls CheckCode.DrawImage from Page_Load.
 */
using System;

namespace Web.css
{
    public partial class checkCode : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            CheckCode.DrawImage();
        }
    }
}
