/*
 * Shows the lending record for the device whose id arrives in the "did" query value, on every
 * request including postbacks.
 */
using System;
using System.Web;
using System.Data;
using GARTATRO.Model;

namespace Web.m.sb._2d
{
    public partial class _default : System.Web.UI.Page
    {
        SB.BLL.SB_Lendandreturn lendandreturnBLL = new SB.BLL.SB_Lendandreturn();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(Request.QueryString["did"]))
            {
                DataTable dt = lendandreturnBLL.select_Lend_DevicenumberA(Request.QueryString["did"]);
                // The list is bound only when exactly one row comes back; zero rows or several
                // rows leave dlShow empty.
                if (dt.Rows.Count == 1)
                {
                    dlShow.DataSource = dt;
                    dlShow.DataBind();
                }
            }
        }
    }
}
