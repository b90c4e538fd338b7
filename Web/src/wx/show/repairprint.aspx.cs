/*
 * Builds a printable table of repair records for the company held in session. Filter values and a
 * date range come from the query string, and the dates are parsed with the format provider
 * returned by `mg.cu()`. `PageType` picks one of two `WX_Repair` queries. The result sets the
 * title and is bound to `GridView1`. A parse failure or query exception shows a browser alert and
 * stops the page.
 */
using System;
using System.Web;

using System.Web.UI.WebControls;

using GARTATRO.BLL;
using WX.BLL;
using GARTATRO.Model;
using FluentScheduler;
using qcloudsms_csharp;
using qcloudsms_csharp.json;

namespace Web.wx.show
{
    public partial class repairprint : System.Web.UI.Page
    {
        /// <summary>
        /// The query result: a non-null `strException` marks failure, and `ds` otherwise feeds the
        /// grid.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        WX.BLL.WX_Repair repairBLL = new WX.BLL.WX_Repair();
        DateTime dtDateStar;
        DateTime dtDateEnd;
        protected void Page_Load(object sender, EventArgs e)
        {
            // With no company in session, nothing is queried or bound, so the page renders empty.
            if (Session["company"] != null)
            {
                if (Session["mg"] == null)
                {
                    // `Redirect(url)` ends the response, so the cast below never runs with a
                    // missing `mg`.
                    this.Response.Redirect("/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];
                string state = Server.UrlDecode(Request.QueryString["state"]);
                string man = Server.UrlDecode(Request.QueryString["man"]);
                string staff = Server.UrlDecode(Request.QueryString["staff"]);
                string dep = Server.UrlDecode(Request.QueryString["dep"]);
                // The dates are not URL-decoded, and these raw strings are also reused in the
                // title.
                string strDateStar = Request.QueryString["DateStar"];
                string strDateEnd = Request.QueryString["DateEnd"];
                string PageType = Request.QueryString["PageType"];
                try
                {
                    // A missing parameter gives `DateTime.MinValue` rather than throwing; only a
                    // malformed string reaches the catch.
                    dtDateStar = Convert.ToDateTime(strDateStar, mg.cu());
                    dtDateEnd = Convert.ToDateTime(strDateEnd, mg.cu());
                }
                catch
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('时间格式不正确。')</script>");
                    return;
                }
                // "processing" filters by department, staff, state and man; "repairman" filters
                // only by staff. Any other value keeps the initial `dsinfo` and leaves the title
                // unset.
                switch (PageType)
                {
                    case "processing":
                        dsinfo = repairBLL.selectRepair_out(dep, staff, state, man, dtDateStar, dtDateEnd);
                        if (dsinfo.strException != null)
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                            return;
                        }
                        lbTitle.Text = Session["company"].ToString() + strDateStar + "至" + strDateEnd + "报修记录明细表";
                        break;
                    case "repairman":
                        dsinfo = repairBLL.selectRepairList_out(staff, dtDateStar, dtDateEnd);
                        if (dsinfo.strException != null)
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                            return;
                        }
                        lbTitle.Text = Session["company"].ToString() + strDateStar + "至" + strDateEnd + "报修记录明细表";
                        break;
                }
                // Repeats the error check for the path that passes through the switch without
                // matching a case.
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                GridView1.DataSource = dsinfo.ds;
                GridView1.DataBind();
            }
        }
    }
}
