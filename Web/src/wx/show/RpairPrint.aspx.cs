/*
 * Renders a printable report of repair records: Page_Load reads filters and a date range from the
 * query string, picks one of two WX.BLL.WXRepair queries by PageType, sets a title and binds the
 * returned DataSet to GridView1. GridView1RowCreated then gives every cell of each row an equal
 * percentage width. A date-parse failure or a query error is shown as a browser alert and stops
 * the page before binding.
 */
using System;
using System.Web.UI.WebControls;
using GARTATRO.Model;

namespace Web.wx.show
{
    public partial class RpairPrint : System.Web.UI.Page
    {
        DataSetInfo dsinfo = new DataSetInfo();
        GARTATRO.Model.Mg mg = new Mg();
        private readonly WX.BLL.WXRepair repairBLL = new WX.BLL.WXRepair();
        /// <summary>
        /// Both bounds are parsed once in Page_Load and passed to whichever query PageType selects.
        /// </summary>
        DateTime dtDateStar, dtDateEnd;
        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a company in session the page renders empty. Without mg the user is
            // redirected, and mg is needed below to parse the dates.
            if (Session["company"] == null) { return; }
            if (Session["mg"] == null) { Response.Redirect("/Default.aspx"); }

            mg = (GARTATRO.Model.Mg)Session["mg"];

            // The text filters are URL-decoded. The date strings are parsed as given, with the
            // format provider from mg.Cu().
            string strState = Server.UrlDecode(Request.QueryString["state"]);
            string strRepairMan = Server.UrlDecode(Request.QueryString["man"]);
            string strstaff = Server.UrlDecode(Request.QueryString["staff"]);
            string strdepartment = Server.UrlDecode(Request.QueryString["dep"]);

            string strDStar = Request.QueryString["DateStar"];
            string strDEnd = Request.QueryString["DateEnd"];
            string strPageType = Request.QueryString["PageType"];

            try
            {
                // If either bound fails to parse, the page returns before any query runs.
                dtDateStar = Convert.ToDateTime(strDStar, mg.Cu());
                dtDateEnd = Convert.ToDateTime(strDEnd, mg.Cu());
            }
            catch
            {

                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('时间格式不正确。')</script>");
                return;
            }



            // "processing" filters by department, staff, state and repair man, while "repairman"
            // filters only by staff. Any other PageType runs no query and leaves dsinfo as the
            // instance created with the field.
            switch (strPageType)
            {
                case "processing":
                    dsinfo = repairBLL.SelectRepairOut(strdepartment, strstaff, strState, strRepairMan, dtDateStar, dtDateEnd);
                    if (dsinfo.StrException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                        return;
                    }
                    // The title joins the session company name with the raw date strings and is
                    // HTML-encoded before it reaches the label.
                    lbTitle.Text = Server.HtmlEncode(Session["company"].ToString() + strDStar + "至" + strDEnd + "报修记录明细表");
                    break;

                case "repairman":
                    dsinfo = repairBLL.SelectRepairListOut(strstaff, dtDateStar, dtDateEnd);
                    if (dsinfo.StrException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                        return;
                    }
                    lbTitle.Text = Server.HtmlEncode(Session["company"].ToString() + strDStar + "至" + strDEnd + "报修记录明细表");
                    break;
                default:
                    break;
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

            // Integer division truncates, so 7 cells give 14% each, 98% in total.
            int intColWidth = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + intColWidth.ToString(mg.Cu()) + "%");
            }
        }

    }
}
