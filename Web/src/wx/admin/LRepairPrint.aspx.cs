/*
 * Print page that shows either the repair record detail list or the repair evaluation statistics
 * as a titled grid, based only on the query string. Page_Load checks the session and the
 * repair-module permission, reads the filters, parses the two dates against the same 366-day limit
 * used by the callers, then chooses the query from PageType, sets the title and binds the grid.
 * The page has no postback handlers, so each request runs the whole sequence again.
 */
using System;
using System.Web.UI;
using WX.BLL;
using GARTATRO.Model;

namespace Web.wx.admin
{
    public partial class LRepairPrint : Page
    {
        private readonly LsClass LsC = new LsClass();
        DataSetInfo dsinfo = new DataSetInfo();
        Mg mg = new Mg();
        private readonly WXRepair repairBLL = new WXRepair();
        private DateTime dtDateStar = DateTime.Now.AddDays(-1);
        private DateTime dtDateEnd = DateTime.Now;
        protected void Page_Load(object sender, EventArgs e)
        {
            // The company name is needed for the report title, so both session values are
            // required.
            if (Session["mg"] == null || Session["company"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            LsC.PermissionsAdmin(this.Page, "维修", mg.MgLogin, mg.MgRank);
            string stName = Server.UrlDecode(Request.QueryString["state"]);
            string stMan = Server.UrlDecode(Request.QueryString["man"]);
            string stStaff = Server.UrlDecode(Request.QueryString["staff"]);
            string stDep = Server.UrlDecode(Request.QueryString["dep"]);
            // The dates are kept as raw strings because they are echoed unchanged in the title.
            string date1 = Request.QueryString["DateStar"];
            string date2 = Request.QueryString["DateEnd"];
            string pageType = Request.QueryString["PageType"];
            try
            {
                // A missing DateStar or DateEnd gives Convert.ToDateTime(null), which returns
                // DateTime.MinValue and does not throw.
                dtDateStar = Convert.ToDateTime(date1, mg.Cu());
                // SelectRepairOut and SelectEvaluate add the one day that makes the end date
                // inclusive: 2024-01-01 to 2024-01-31 becomes the half-open range up to 2024-02-01.
                dtDateEnd = Convert.ToDateTime(date2, mg.Cu());
                TimeSpan ts = dtDateEnd - dtDateStar;
                if (ts.Days > 366)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('查询间隔不要超过一年。')</script>");
                    return;
                }
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('时间格式不正确。')</script>");
                return;
            }
            // An unknown or missing PageType leaves dsinfo as its initial empty instance and binds
            // that.
            switch (pageType)
            {
                case "repairlist":
                    // Arguments go in the order department, staff, state, repairman, followed by
                    // the range.
                    dsinfo = repairBLL.SelectRepairOut(stDep, stStaff, stName, stMan, dtDateStar, dtDateEnd);
                    if (dsinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                        return;
                    }
                    // The title is HTML-encoded because the dates come straight from the query
                    // string.
                    lbTitle.Text = Server.HtmlEncode(Session["company"].ToString() + date1 + "至" + date2 + "报修记录明细表");
                    break;
                case "evaluate":
                    dsinfo = repairBLL.SelectEvaluate(stMan, dtDateStar, dtDateEnd);
                    if (dsinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                        return;
                    }
                    lbTitle.Text = Server.HtmlEncode(Session["company"].ToString() + date1 + "至" + date2 + "维修评价统计表");
                    break;
            }
            // Both cases already return on failure, so this check sees only the dsinfo left in
            // place by an unmatched PageType.
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
        }
        protected void GridView1RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division: with 6 cells each gets 16%, and the remaining 4% is left
            // unassigned.
            int width = 100 / e.Row.Cells.Count;
            for (int a = 0; a < e.Row.Cells.Count; a++)
            {
                e.Row.Cells[a].Attributes.Add("style", "width:" + width.ToString(mg.Cu()) + "%");
            }
        }
    }
}
