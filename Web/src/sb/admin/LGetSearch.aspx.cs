/*
 * Searches issued-equipment records and shows them in GridView1, with Excel export, a print view
 * and a text filter over the results. The mode chosen in ddl decides which getBLL query SelectDt
 * runs and which inputs DdlSelectedIndexChanged shows. Each successful query stores its table in
 * Session["dt1"], and export, print and the text filter all read that entry, so the query button
 * has to run before them. First load removes the entry so that results from a previous visit are
 * not reused.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using System.Data.SqlClient;
using GARTATRO.Model;
using System.Web.UI.DataVisualization.Charting;

namespace Web.sb.admin
{
    public partial class LGetSearch : System.Web.UI.Page
    {
        private readonly SB.BLL.SBSystem sb_systemBLL = new SB.BLL.SBSystem();
        private readonly SB.BLL.SBGet getBLL = new SB.BLL.SBGet();
        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly LsClass LsC = new LsClass();
        private Mg mg = new Mg();
        private readonly GARTATRO.BLL.LSPublic pubBLL = new GARTATRO.BLL.LSPublic();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect ends the response by default, so the code below runs only when a
            // manager is in session.
            if (Session["mg"] == null)
            {
                this.Response.Redirect("/admin/Default.aspx");

            }

            // The manager and the rights are read on every request, postbacks included.
            mg = (Mg)Session["mg"];
            LsC.PermissionsAdmin(this.Page, "设备", mg.MgLogin, mg.MgRank);
            if (!this.Page.IsPostBack)
            {
                dsinfo = sb_systemBLL.SelectCategoriesType("领用");
                ddlCategories.DataSource = dsinfo.Ds.Tables[0];
                ddlCategories.DataTextField = "categories";
                ddlCategories.DataValueField = "number";
                ddlCategories.DataBind();
                // Items.Insert with a plain string gives the leading entry the same text and
                // value, and that string is what SelectDt passes to the BLL when it is chosen.
                ddlCategories.Items.Insert(0, "所有");
                // The default window runs from one month ago to today, formatted with the culture
                // from mg.Cu(), which is the same culture SelectDt parses with.
                tbGettime_Star.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd", mg.Cu());
                tbGettime_End.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.Cu());
                Session.Remove("dt1");
            }
        }
        protected void BtExcelClick(object sender, EventArgs e)
        {

            // Exports whatever Session["dt1"] currently holds, which after BtSearchClick is the
            // filtered table rather than the full query result.
            LsC.DtToExcel((DataTable)Session["dt1"], this.Page);
        }

        protected void BtPrintViewClick(object sender, EventArgs e)
        {


            // Hands the cached table to LPrint.aspx under a separate session key, with PageType in
            // the query string.
            Session["selectsbData"] = (DataTable)Session["dt1"];
            this.Response.Redirect("LPrint.aspx?PageType=get");
        }
        protected void GridView1RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {

            // RowCreated fires for header, data and footer rows alike, so the first column is
            // hidden in each of them.
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            int cellb;
            // Integer division splits the width evenly and counts the hidden cell too; with 7
            // cells each gets 14%, which totals 98%.
            cellb = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + cellb.ToString(mg.Cu()) + "%");
            }


        }

        protected void GvShow()
        {
            // SelectDt returns null when a date does not parse or the query fails; binding null
            // gives zero rows, so those cases show the no-data message.
            GridView1.DataSource = SelectDt();
            GridView1.DataBind();
            if (GridView1.Rows.Count > 0)
            {
                btPrintView.Visible = true;
                btExcel.Visible = true;
                divSearch.Visible = true;
                lbMessage.Text = "";
            }



            else
            {
                btPrintView.Visible = false;
                btExcel.Visible = false;
                divSearch.Visible = false;
                lbMessage.Text = "没有查到数据。";
            }


        }

        protected DataTable SelectDt()
        {
            DateTime dtStar;
            DateTime dtEnd;
            try
            {
                dtStar = Convert.ToDateTime(tbGettime_Star.Text.Trim(), mg.Cu());
                dtEnd = Convert.ToDateTime(tbGettime_End.Text.Trim(), mg.Cu());
            }
            catch
            {
                return null;
            }
            // Only the category mode uses ddlCategories; the other three use the tb text, and the
            // last one ignores the date range.
            switch (ddl.SelectedValue)
            {
                case "设备类别":
                    dsinfo = getBLL.SelectGetCategories(ddlCategories.SelectedItem.Value, dtStar, dtEnd);
                    break;
                case "设备":
                    dsinfo = getBLL.SelectGetDevice(tb.Text.Trim(), dtStar, dtEnd);
                    break;
                case "领用人":
                    dsinfo = getBLL.SelectGeter(tb.Text.Trim(), dtStar, dtEnd);
                    break;
                case "领出凭证":
                    dsinfo = getBLL.SelectGet(tb.Text.Trim());
                    break;


            }

            // A BLL error or a missing first table yields null, and in that case Session["dt1"]
            // keeps its previous contents.
            if (dsinfo.StrException != null || dsinfo.Ds.Tables[0] == null)
            {
                return null;
            }

            // The result passes through getBLL.DeviceName before it is cached and returned, so the
            // grid, export, print and filter all see the same table.
            dsinfo = getBLL.DeviceName(dsinfo);
            Session["dt1"] = dsinfo.Ds.Tables[0];
            return dsinfo.Ds.Tables[0];


        }

        protected void DdlSelectedIndexChanged(object sender, EventArgs e)
        {
            // Switching mode clears the grid and hides the output controls so that results from
            // the previous mode are not shown beside the new inputs.
            GridView1.DataSource = null;
            GridView1.DataBind();
            btPrintView.Visible = false;
            btExcel.Visible = false;
            divSearch.Visible = false;
            switch (ddl.SelectedValue)
            {
                case "设备类别":
                    ddlCategories.Visible = true;
                    spanDate.Visible = true;
                    tb.Visible = false;
                    break;
                case "设备":
                    ddlCategories.Visible = false;
                    spanDate.Visible = true;
                    tb.Visible = true;
                    tb.Text = string.Empty;
                    break;
                case "领用人":
                    ddlCategories.Visible = false;
                    spanDate.Visible = true;
                    tb.Visible = true;
                    tb.Text = string.Empty;
                    break;
                // This mode hides the date range because SelectDt queries it without dates.
                case "领出凭证":
                    ddlCategories.Visible = false;
                    spanDate.Visible = false;
                    tb.Visible = true;
                    tb.Text = string.Empty;
                    break;


            }


        }

        protected void BtChaClick(object sender, EventArgs e)
        {

            GvShow();

        }

        protected void BtSearchClick(object sender, EventArgs e)
        {
            // Filters the cached table and writes the result back, so a second filter narrows the
            // already filtered rows, and export and print then use that narrowed table.
            DataTable dt = pubBLL.DtSearch((DataTable)Session["dt1"], tbSearch.Text.Trim());
            Session["dt1"] = dt;
            GridView1.DataSource = dt;
            GridView1.DataBind();
            if (GridView1.Rows.Count > 0)
            {
                lbMessage.Text = "";
                btPrintView.Visible = true;
                btExcel.Visible = true;
                divSearch.Visible = true;
            }



            else
            {
                lbMessage.Text = "没有查到数据。";
                btPrintView.Visible = false;
                btExcel.Visible = false;
                divSearch.Visible = false;
            }
        }
    }
}
