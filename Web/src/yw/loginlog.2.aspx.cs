/*
 * Shows the signed-in user's login log in a grid, querying it by the user's id on every request,
 * postbacks included. Without a user in Session["mg"], the request is redirected to the home page.
 * A query error is shown as an alert and leaves the grid unbound.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Web.yw
{
    public partial class loginlog : System.Web.UI.Page
    {
        GARTATRO.BLL.LS_Staff staffBLL=new GARTATRO.BLL.LS_Staff();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            dsinfo = staffBLL.selectstafflog_Login(mg.mgid);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }

            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
        }

        protected void GridView1_RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The hover highlight stores the old background in the page variable c and
                // restores it on mouseout.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        protected void GridView1_RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            // Runs for header and data rows alike, hiding the first column in both.
            e.Row.Cells[0].Visible = false;
        }
    }
}
