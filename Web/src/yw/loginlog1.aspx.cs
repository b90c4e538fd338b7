/*
 * Shows the signed-in user's login-log rows in a grid with hover highlighting. Page_Load queries
 * by the session user's mgid on every request, postbacks included. It reads Session["mg"] without
 * checking for null, so it needs a signed-in session. A BLL error becomes an alert instead of the
 * grid.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LS;

namespace Web.yw
{
    public partial class loginlog1 : System.Web.UI.Page
    {
        private GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();
        private GARTATRO.Model.mg mg = new GARTATRO.Model.mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            mg = (GARTATRO.Model.mg)Session["mg"];
            GARTATRO.Model.datasetinfo dsinfo = staffBLL.selectstafflog_Login(mg.mgid);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
            }
            else
            {
                GridView1.DataSource = dsinfo.ds;
                GridView1.DataBind();
                dsinfo = null;
            }
        }

        /// <summary>
        /// Only data rows get the hover script; the global c holds the previous colour until
        /// mouseout.
        /// </summary>
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
    }
}
