/*
 * Print view that lists staff filtered by the key, dep and ind query-string values, each
 * URL-decoded before the lookup. When the session holds a non-empty company name, the title is
 * prefixed with it.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LS;

namespace Web.yw
{
    public partial class staffprint1 : System.Web.UI.Page
    {
        #region Page_Load
        /// <summary>
        /// Page_Load
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();
            GARTATRO.Model.datasetinfo dsinfo =staffBLL.selectstaff_Department(Server.UrlDecode(Request.QueryString["key"]), Server.UrlDecode(Request.QueryString["dep"]), Server.UrlDecode(Request.QueryString["ind"]));
            if (dsinfo.strException != null)
            {
                // The BLL error text is placed into the alert script as it is, and the grid stays
                // unbound.
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
            }
            else
            {
                GridView1.DataSource = dsinfo.ds;
                GridView1.DataBind();
                // Without a company name in the session, lbTitle keeps its markup text.
                if (Session["company"] != null && Session["company"].ToString() != "")
                    lbTitle.Text = Session["company"].ToString() + "人员明细表";
            }
        }
        #endregion
    }
}
