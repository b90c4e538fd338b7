/*
 * Lists staff rows matching the URL-decoded dep and key query values in GridView1 for printing,
 * and sets a title from the session company.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.yw
{
    public partial class staffprint : System.Web.UI.Page
    {
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();

        protected void Page_Load(object sender, EventArgs e)
        {
            GARTATRO.BLL.LS_Staff Staff = new GARTATRO.BLL.LS_Staff();
            // Both query values are URL-decoded before filtering; an exception's text is shown in
            // an alert instead of the grid.
            dsinfo = Staff.selectstaff(Server.UrlDecode(Request.QueryString["dep"]), Server.UrlDecode(Request.QueryString["key"]));
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
            }
            else
            {
                GridView1.DataSource = dsinfo.ds;
                GridView1.DataBind();
                // The title is set only when the session company is present and not empty.
                if (Session["company"] != null && Session["company"].ToString() != "")
                {
                    lbTitle.Text = Session["company"].ToString() + "员工明细表";
                }
            }
        }
    }
}
