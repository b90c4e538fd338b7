/*
 * Fills the page header with the company and project names from the session and a welcome line for
 * the signed-in user. When "mg" or "company" is missing from the session, it redirects to a static
 * page.
 */
using System;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using LS;
using GARTATRO.Model;
using GARTATRO.BLL;

namespace Web.share
{
    public partial class DefaultHead : Page
    {
        private Mg mg = new Mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null || Session["company"] == null)
            {
                Response.Redirect("/share/DefaultHead0.html");
            }
            mg = (Mg) Session["mg"];
            if (Session["company"] != null)
            {
                lbBiaoti.Text = Session["company"] + Session["OA_projectA"].ToString();
                // A rank of "无" shows only the name; any other rank is appended after the name.
                if (mg.MgRank == "无")
                {
                    lbStaffinfo.Text = "欢迎 " + mg.MgName;
                }
                else
                    lbStaffinfo.Text = "欢迎 " + mg.MgName + "，您的权限是：" + mg.MgRank;
            }
        }
    }
}
