/*
 * Admin page that reports counts of repair evaluations over a date range, optionally for one
 * repairman, as a grid and a 3D chart. Page_Load checks the session and the repair-module
 * permission on every request, and fills the repairman list and the default dates only on the
 * first one. The query and auto-rate buttons both end in ViewList, which parses the two date
 * boxes, enforces the range limit, calls SelectEvaluate and binds the grid and chart. Excel export
 * runs the same checks and query on its own. Print view hands the current filter to LRepairPrint
 * through the query string.
 */
using System;
using System.Web.UI;
using GARTATRO.Model;
using WX.BLL;
using GARTATRO.BLL;

namespace Web.wx.admin
{
    public partial class LEvaluate : Page
    {
        /// <summary>
        /// Each handler overwrites the result holder below with a fresh result: a non-null
        /// StrException marks a failed call, and Ds carries the tables.
        /// </summary>
        private readonly WXSystem wx_systemBLL = new WXSystem();
        private readonly WXRepair repairBLL = new WXRepair();
        Mg mg = new Mg();
        /// <summary>
        /// Supplies both the permission check run on every load and the Excel export.
        /// </summary>
        private readonly LsClass LsC = new LsClass();
        DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Each request builds a new page instance, and every query path replaces these defaults
        /// with the parsed text boxes before using them.
        /// </summary>
        private DateTime dtDateStar = DateTime.Now.AddDays(-1);
        private DateTime dtDateEnd = DateTime.Now;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }

            mg = (Mg)Session["mg"];
            // Runs on postbacks too, so every button handler is covered by the same
            // module-and-rank check.
            LsC.PermissionsAdmin(this.Page, "维修", mg.MgLogin, mg.MgRank);
            // On postbacks, view state keeps the dropdown items, the user's selection and the
            // typed dates, so they must not be rebound here.
            if (!IsPostBack)
            {
                dsinfo = wx_systemBLL.SelectRepairManCategory();
                // The early return also skips the date defaults, so a failed category load leaves
                // both the list and the date boxes empty.
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                    return;
                }
                ddlRepairman.DataSource = dsinfo.Ds.Tables[0];
                ddlRepairman.DataTextField = "staff";
                ddlRepairman.DataValueField = "staffid";
                ddlRepairman.DataBind();
                // Inserted after DataBind so "所有" stays first; it is also the value later passed
                // on as the repairman filter.
                ddlRepairman.Items.Insert(0, "所有");
                // The default range is the last month, well inside the 366-day limit checked on
                // query.
                date1.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd", mg.Cu());
                date2.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.Cu());
            }
        }
        protected void BtEvaluateClick(object sender, EventArgs e)
        {
            // The daysgood setting drives automatic rating: UpdateRepair is called for all
            // repairers with that day count and "好评".
            dsinfo = wx_systemBLL.SelectInfo();
            // With no settings row, nothing is updated, but the list below is still refreshed.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                try
                {
                    // A non-numeric daysgood makes Convert.ToInt32 throw, and any exception from
                    // UpdateRepair lands in the same catch with the generic message.
                    var trinfo = repairBLL.UpdateRepair("所有", Convert.ToInt32(dsinfo.Ds.Tables[0].Rows[0]["daysgood"].ToString().Trim(), mg.Cu()), "好评");
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    }
                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('批量更新失败。')</script>");
                }
            }
            // Runs whatever the update outcome, so the grid shows the ratings as they stand after
            // the attempt.
            ViewList();
        }

        protected void BtnQueryClick(object sender, EventArgs e)
        {
            ViewList();
        }

        protected void BtExcelClick(object sender, EventArgs e)
        {
            try
            {
                // Either date failing to parse jumps to the format alert and nothing is exported.
                dtDateStar = Convert.ToDateTime(date1.Text.Trim(), mg.Cu());
                dtDateEnd = Convert.ToDateTime(date2.Text.Trim(), mg.Cu());
                // TimeSpan.Days counts whole days, so up to 366 is allowed and a leap year fits;
                // an end date before the start is not rejected.
                if ((dtDateEnd - dtDateStar).Days > 366)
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
            // The filter and dates match those ViewList uses, so the file holds the same rows as
            // the grid.
            dsinfo = repairBLL.SelectEvaluate(ddlRepairman.SelectedValue, dtDateStar, dtDateEnd);
            if (dsinfo.StrException == null)
            {
                // On a failed query the handler ends without exporting anything and shows no
                // message.
                LsC.DtToExcel(dsinfo.Ds.Tables[0], Page);
            }
        }
        /// <summary>
        /// Dates are not validated here; LRepairPrint reparses them and applies the same 366-day
        /// limit.
        /// </summary>
        protected void BtPrintViewClick(object sender, EventArgs e)
        {
            // Only the repairman is URL-encoded; the dates are passed raw and reparsed by the
            // print page.
            Response.Redirect("LRepairPrint.aspx?man=" + Server.UrlEncode(ddlRepairman.SelectedValue) + "&DateStar=" + date1.Text.Trim() + "&DateEnd=" + date2.Text.Trim() + "&PageType=evaluate");
        }
        //查询报评价
        private void ViewList()
        {
            try
            {
                dtDateStar = Convert.ToDateTime(date1.Text.Trim(), mg.Cu());
                dtDateEnd = Convert.ToDateTime(date2.Text.Trim(), mg.Cu());
                // Example: 2024-01-01 to 2025-01-01 is 366 days and passes, while 2024-01-01 to
                // 2025-01-02 is 367 and is rejected.
                if ((dtDateEnd - dtDateStar).Days > 366)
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
            dsinfo = repairBLL.SelectEvaluate(ddlRepairman.SelectedValue, dtDateStar, dtDateEnd);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            // Binding a DataSet uses its first table, the same table the checks below read.
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();

            // Export and print are offered only when the query returned rows, and they are hidden
            // again after an empty result.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                btExcel.Visible = true;
                btPrintView.Visible = true;
                // Columns 1 to 3 of the result are taken as the three rating categories; column 0
                // is skipped.
                string[] xvalue = new string[3];
                for (int i = 1; i < 4; i++)
                {
                    // The result must have at least four columns, or this indexing throws.
                    xvalue[i - 1] = dsinfo.Ds.Tables[0].Columns[i].ColumnName;
                }
                int[] yvalue = new int[3];
                for (int i = 1; i < 4; i++)
                {
                    // With several rows the last one is charted, which the grid layout suggests is
                    // a totals row; a single row is charted as is.
                    if (dsinfo.Ds.Tables[0].Rows.Count == 1)
                    {
                        // With one row, Count - 1 is 0, so both branches read the same row.
                        yvalue[i - 1] = Convert.ToInt32(dsinfo.Ds.Tables[0].Rows[0][i].ToString(), mg.Cu());
                    }
                    else
                    {
                        yvalue[i - 1] = Convert.ToInt32(dsinfo.Ds.Tables[0].Rows[dsinfo.Ds.Tables[0].Rows.Count - 1][i].ToString(), mg.Cu());
                    }
                }
                Chart1.Series["Series1"].Points.DataBindXY(xvalue, yvalue);
                // #PERCENT shows each slice as its share of the three values together.
                Chart1.Series[0].Label = "#AXISLABEL：#PERCENT ";
                Chart1.ChartAreas["ChartArea1"].Area3DStyle.Enable3D = true;
            }
            else
            {
                btExcel.Visible = false;
                btPrintView.Visible = false;
            }
        }
        protected void GridView1RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)
            {
                // The previous colour is saved in the page-global JavaScript variable c so that
                // onmouseout can restore it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }

        }

        protected void GridView1RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // This runs for header, data and footer rows alike; with 3 cells each gets 33%.
            int width = 100 / e.Row.Cells.Count;
            for (int a = 0; a < e.Row.Cells.Count; a++)
            {
                e.Row.Cells[a].Attributes.Add("style", "width:" + width.ToString(mg.Cu()) + "%");
            }
        }
    }
}
