/*
 * Lists lend-date-change requests filtered by approval status and date range, and lets an
 * administrator approve, reject or delete the ticked ones. Page_Load fills the filters, either
 * with defaults or from a pager link's query string, and then calls ViewLendDateChange, which runs
 * the paged query, binds GridView2 and builds the pager links. SelectDate runs the same query
 * without paging, for the Excel export and the print preview. The row events shorten long text and
 * show the checkbox column, the new-date column and the ratify panel only when the "未审核" filter is
 * selected. Every handler reads the Session "mg" object for its culture.
 */
using System;
using System.Data;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.sb.admin
{
    public partial class LLendDateChange : System.Web.UI.Page
    {
        SB.BLL.SBLendandreturn lendandreturnBLL = new SB.BLL.SBLendandreturn();
        GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        GARTATRO.BLL.LSPublic LSPublicBLL = new GARTATRO.BLL.LSPublic();
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        LsClass LsC = new LsClass();
        /// <summary>
        /// Assigned only from the "page" query string on first load; on postbacks it keeps its
        /// default of 0.
        /// </summary>
        int nPage;
        int Record_Per_Page = 20;
        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a logged-in "mg" object the page goes back to the admin login.
            if (Session["mg"] == null) Response.Redirect("/admin/Default.aspx");

            mg = (GARTATRO.Model.Mg)Session["mg"];
            LsC.PermissionsAdmin(Page, "设备", mg.MgLogin, mg.MgRank);
            if (!Page.IsPostBack)
            {
                date2.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.Cu());
                // Default range runs from one month ago to today, e.g. 2024-04-15 to 2024-05-15.
                date1.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd", mg.Cu());
                // Convert.ToInt32 turns a missing "page" parameter into 0, so a plain first visit
                // skips the restore block below.
                nPage = Convert.ToInt32(Request.QueryString["page"], mg.Cu());
                if (nPage > 0)
                {
                    date1.Text = Server.UrlDecode(Request.QueryString["date1"]);
                    date2.Text = Server.UrlDecode(Request.QueryString["date2"]);
                    var ratifyValue = Server.UrlDecode(Request.QueryString["ratify"]);
                    // An empty ratify value in the link stands for the "所有" (all) filter, because
                    // ViewLendDateChange encodes that choice as an empty string.
                    RadioButtonList1.SelectedValue = string.IsNullOrEmpty(ratifyValue) ? "所有" : ratifyValue;
                    // The pager links built in ViewLendDateChange carry the Record_Per_Page value,
                    // so the page size is restored here.
                    DropDownList2.Text = Server.UrlDecode(Request.QueryString["Record_Per_Page"]);
                }
                ViewLendDateChange();
            }
        }

        protected void BtExcelClick(object sender, EventArgs e)
        {
            // Exports every matching row, not just the current page.
            LsC.DtToExcel(SelectDate().Tables[0], Page);
        }

        protected void BtPrintViewClick(object sender, EventArgs e)
        {
            if (SelectDate().Tables[0].Rows.Count > 0)
            {
                // The full, unpaged result is handed to LPrint.aspx through the session, under the
                // key it is stored as here.
                Session["selectsbData"] = SelectDate();
                Response.Redirect("LPrint.aspx?PageType=lenddatechange");
            }
            else Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有预览数据。')</script>");
        }
        /// <summary>
        /// Builds the same filter as ViewLendDateChange but calls the query without page size or
        /// page number. On an error it shows the message and returns a DataSet holding one empty
        /// table, so callers can still read Tables[0] and get zero rows.
        /// </summary>
        protected DataSet SelectDate()
        {
            mg = (GARTATRO.Model.Mg)Session["mg"];
            var ratify = "";
            // "所有" means no status filter, so an empty ratify string is passed on.
            if (RadioButtonList1.Text != "所有") ratify = RadioButtonList1.Text;
            Record_Per_Page = Convert.ToInt32(DropDownList2.Text, mg.Cu());
            dsinfo = lendandreturnBLL.SelectLendDateChange(ratify, Convert.ToDateTime(date1.Text, mg.Cu()), Convert.ToDateTime(date2.Text, mg.Cu()));
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", $"<script>alert('{dsinfo.StrException}')</script>");
                DataSet empty = new DataSet();
                empty.Tables.Add();
                return empty;
            }
            return dsinfo.Ds;
        }
        protected void LbtViewlenddatechangeClick(object sender, EventArgs e)
        {
            ViewLendDateChange();
        }
        private void ViewLendDateChange()
        {
            mg = (GARTATRO.Model.Mg)Session["mg"];
            var ratify = "";
            if (RadioButtonList1.Text != "所有") ratify = RadioButtonList1.Text;
            Record_Per_Page = Convert.ToInt32(DropDownList2.Text, mg.Cu());
            // The paged query also reports the total match count in DsRowsCount, which drives the
            // pager below.
            dsinfo = lendandreturnBLL.SelectLendDateChange(ratify, Convert.ToDateTime(date1.Text, mg.Cu()), Convert.ToDateTime(date2.Text, mg.Cu()), Record_Per_Page, nPage);
            GridView2.DataSource = dsinfo.Ds;
            GridView2.DataBind();
            if (GridView2.Rows.Count > 0)
            {
                plOutput.Visible = true;
            }
            else
            {
                plOutput.Visible = false;
                allowpage.InnerHtml = "";
            }

            // Pager links are needed only when the matches exceed one page; with 20 per page, 45
            // rows get links and 20 rows get none.
            if (Record_Per_Page < dsinfo.DsRowsCount)
            {
                var URL = Path.GetFileName(Request.Path);
                // The current filters are carried in the links so Page_Load can restore them when
                // another page is requested.
                string SureCondition = "ratify=" + Server.UrlEncode(ratify) +
                    "&date1=" + Server.UrlEncode(date1.Text) +
                    "&date2=" + Server.UrlEncode(date2.Text) +
                    "&Record_Per_Page=" + Server.UrlEncode(Record_Per_Page.ToString(mg.Cu())) +
                     "&";
                allowpage.InnerHtml = LSPublicBLL.Allowpage(dsinfo.DsRowsCount, Record_Per_Page, nPage, URL, SureCondition);
            }
            else allowpage.InnerHtml = "";
        }
        /// <summary>
        /// Adds a hover highlight to each data row and shortens the configuration and lend-note
        /// texts. Text longer than 10 characters shows its first 10 characters plus "..." and keeps
        /// the full text as a tooltip; text of exactly 10 characters is shown whole.
        /// </summary>
        protected void GridView2RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                var configuration_v0_notv = (Label)e.Row.FindControl("configuration_notv0");
                var configuration_v0_v = (Label)e.Row.FindControl("configuration_v0");
                if (configuration_v0_notv != null)
                {
                    if (configuration_v0_notv.Text.Length > 10)
                    {
                        configuration_v0_v.ToolTip = configuration_v0_notv.Text;
                        configuration_v0_v.Text = configuration_v0_notv.Text.Substring(0, 10) + "...";
                    }
                    else configuration_v0_v.Text = configuration_v0_notv.Text;
                    var lendnote_notv = (Label)e.Row.FindControl("lendnote_notv0");
                    var lendnote_v = (Label)e.Row.FindControl("lendnote_v0");
                    if (lendnote_notv.Text.Length > 10)
                    {
                        lendnote_v.ToolTip = lendnote_notv.Text;
                        lendnote_v.Text = lendnote_notv.Text.Substring(0, 10) + "...";
                    }
                    else lendnote_v.Text = lendnote_notv.Text;
                }
            }
        }

        protected void CheckBox2CheckedChanged(object sender, EventArgs e)
        {
            // The header checkbox ticks or clears the CheckBox1 in every grid row.
            if (((CheckBox)GridView2.HeaderRow.FindControl("CheckBox2")).Checked)
            {
                for (int i = 0; i < GridView2.Rows.Count; i++)
                {
                    ((CheckBox)GridView2.Rows[i].FindControl("CheckBox1")).Checked = true;
                }
            }
            else
            {
                for (int i = 0; i < GridView2.Rows.Count; i++)
                {
                    ((CheckBox)GridView2.Rows[i].FindControl("CheckBox1")).Checked = false;
                }
            }
        }
        /// <summary>
        /// Applies the action chosen in ddlRatify to each ticked row, using the hidden cell 1 as
        /// the record number. It stops at the first error and reports it; rows handled before that
        /// stay changed, and the grid is not reloaded.
        /// </summary>
        protected void BrRatifyClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null) Response.Redirect("/admin/Default.aspx");

            mg = (GARTATRO.Model.Mg)Session["mg"];
            var rdlRatify = ddlRatify.Text;
            for (int i = 0; i < GridView2.Rows.Count; i++)
            {
                var chk = (CheckBox)GridView2.Rows[i].FindControl("CheckBox1");
                var num = GridView2.Rows[i].Cells[1].Text;
                if (chk.Checked)
                {
                    switch (rdlRatify)
                    {
                        case "删除":
                            trinfo = lendandreturnBLL.DelLendDateChange(num);
                            break;
                        case "同意":
                            var DetailedNumber = Convert.ToInt32(GridView2.Rows[i].Cells[2].Text, mg.Cu());
                            DateTime dtNew;
                            // An empty date3 means each row keeps the new date in its own cell 15,
                            // the column shown only in the "未审核" view.
                            if (string.IsNullOrWhiteSpace(date3.Text))
                                dtNew = Convert.ToDateTime(GridView2.Rows[i].Cells[15].Text, mg.Cu());
                            else dtNew = Convert.ToDateTime(date3.Text.Trim(), mg.Cu());
                            trinfo = lendandreturnBLL.UpdateLendDateChange(mg.MgName, num, dtNew, DetailedNumber);
                            break;
                        case "未批准":
                            if (rdlRatify == "未批准")
                            {
                                trinfo = lendandreturnBLL.UpdateLendDateChange(mg.MgName, num);
                            }
                            break;
                    }
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", $"<script>alert('{trinfo.StrException}')</script>");
                        return;
                    }
                }
            }
            ViewLendDateChange();
        }

        /// <summary>
        /// Cells 1 and 2 are hidden from view but are still read by BrRatifyClick.
        /// </summary>
        protected void GridView2RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[1].Visible = false;
            e.Row.Cells[2].Visible = false;
            if (RadioButtonList1.Text == "未审核")
            {
                e.Row.Cells[0].Visible = true;
                divratify.Visible = true;
                e.Row.Cells[15].Visible = true;
            }
            else
            {
                e.Row.Cells[0].Visible = false;
                divratify.Visible = false;
                e.Row.Cells[15].Visible = false;
            }

            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division gives equal column widths; 16 cells give 6% each, so the widths add
            // up to less than 100%.
            int w = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + w.ToString(mg.Cu()) + "%");
            }
        }
        protected void DropDownList2_SelectedIndexChanged(object sender, EventArgs e)
        {
            ViewLendDateChange();
        }


    }
}
