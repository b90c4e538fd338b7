/*
 * Shows the lend record for the device number in the did query value, binding dlShow only when
 * exactly one row matches; a missing did or any other row count leaves it empty.
 */
using System;
using System.Data;
using System.Web.UI;

namespace Web.m.sb._2d
{
    public partial class Default : Page
    {
        readonly SB.BLL.SBLendandreturn lendandreturnBLL = new SB.BLL.SBLendandreturn();       
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(Request.QueryString["did"]))
            {
                DataTable dt = lendandreturnBLL.SelectLendDevicenumberA(Request.QueryString["did"]);
                if (dt.Rows.Count == 1)
                {
                    dlShow.DataSource = dt;
                    dlShow.DataBind();
                }
            }
        }
    }
}
