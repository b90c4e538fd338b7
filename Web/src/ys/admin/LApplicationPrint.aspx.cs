/*
 * Renders a printable table of print requests for an admin. Without both session values the
 * request is redirected; otherwise it checks permission and parses a date range from the query
 * string. For PageType "applicationsearch" it loads the filtered rows and a title into GridView1.
 * A bad date or a range over 366 days ends the load with a browser alert and binds nothing.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using YS.BLL;
using GARTATRO.Model;

namespace Web.ys.admin
{
    public partial class LApplicationPrint : System.Web.UI.Page
    {
        private readonly LsClass LsC = new LsClass();

        readonly YSApplication ys_applicationBLL = new YSApplication();
        DataSetInfo dsinfo = new DataSetInfo();
        Mg mg = new Mg();
        /// <summary>
        /// Both bounds are overwritten by the parsed query values; if parsing fails the load
        /// returns early, so these defaults never reach a query.
        /// </summary>
        private DateTime dtDateStar = DateTime.Now.AddDays(-1);
        private DateTime dtDateEnd = DateTime.Now;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null||Session["company"]==null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            LsC.PermissionsAdmin(this.Page, "文印", mg.MgLogin, mg.MgRank);
            string state = Server.UrlDecode(Request.QueryString["state"]);
            string cate = Server.UrlDecode(Request.QueryString["cate"]);
            string staff = Server.UrlDecode(Request.QueryString["staff"]);
            string dep = Server.UrlDecode(Request.QueryString["dep"]);
            string DateStar = Request.QueryString["DateStar"];
            string DateEnd = Request.QueryString["DateEnd"];
            string pagetype = Request.QueryString["PageType"];
            try
            {
                // The value of mg.Cu() is the format provider for both dates; text that does not
                // parse throws and lands in the catch below.
                dtDateStar = Convert.ToDateTime(Request.QueryString["DateStar"], mg.Cu());
                // One day is added so the end day is included. Start and end on the same day give
                // a one-day span. An end 365 days after the start gives 366 days and passes; 366
                // days after gives 367 and is rejected.
                dtDateEnd = Convert.ToDateTime(Request.QueryString["DateEnd"], mg.Cu()).AddDays(1);
                TimeSpan ts = dtDateEnd - dtDateStar;
                if (ts.Days > 366)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + "查询间隔不要超过一年。" + "')</script>");
                    return;
                }
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + "时间格式不正确。" + "')</script>");
                return;
            }
            // Any other PageType leaves dsinfo as the field's initial instance, and that is what
            // gets bound below.
            if (pagetype == "applicationsearch")
            {
                dsinfo = ys_applicationBLL.SelectApplicationOut(staff, dep, cate, dtDateStar, dtDateEnd, state);
                if (dsinfo.StrException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                // The title shows the raw query text of the dates, HTML-encoded, so the end date
                // appears without the added day.
                lbTitle.Text = Session["company"].ToString() + Server.HtmlEncode(DateStar) + "至" + Server.HtmlEncode(DateEnd) + "文印明细表";
            }

            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
        }


        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division: with 3 cells each gets 33%, leaving 1% unassigned.
            int cellwidth = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + cellwidth.ToString(mg.Cu()) + "%");
            }
        }
    }
}
