/*
 * Queries loss records by a chosen field and several filters, shows them in GridView1, and offers
 * an Excel export and a print view of the same rows. SelectDt builds each query from the
 * dropdowns, adding the date range unless the field is "设备". It stores the result in
 * Session["dt1"], which BtSearchClick filters further and BtExcelClick and BtPrintViewClick read.
 * DdlSelectedIndexChanged changes the date caption and visibility for the chosen field and empties
 * the grid. After each bind, the message, the export buttons and the search box are switched on or
 * off depending on whether any rows came back.
 */
using System;
using System.Data;
using GARTATRO.BLL;
using GARTATRO.Model;
using SB.BLL;

namespace Web.sb.admin
{
    public class LLossSearch : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.DropDownList ddlLossstate;
        protected System.Web.UI.WebControls.DropDownList ddlLosscause;
        protected System.Web.UI.WebControls.DropDownList ddlApplicantkinds;
        protected System.Web.UI.WebControls.DropDownList ddlCategories;
        protected System.Web.UI.WebControls.DropDownList ddl;
        protected System.Web.UI.WebControls.TextBox tb;
        protected System.Web.UI.HtmlControls.HtmlGenericControl spanDate;
        protected System.Web.UI.WebControls.Label lb;
        protected System.Web.UI.WebControls.TextBox tbGettime_Star;
        protected System.Web.UI.WebControls.TextBox tbGettime_End;
        protected System.Web.UI.WebControls.Button btCha;
        protected System.Web.UI.WebControls.Label lbMessage;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divSearch;
        protected System.Web.UI.WebControls.TextBox tbSearch;
        protected System.Web.UI.WebControls.Button btSearch;
        protected System.Web.UI.WebControls.GridView GridView1;
        protected System.Web.UI.WebControls.Button btPrintView;
        protected System.Web.UI.WebControls.Button btExcel;

        private readonly SBSystem sb_systemBLL = new SBSystem();
        private readonly SBLoss lossBLL = new SBLoss();
        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly LsClass LsC = new LsClass();
        private Mg mg = new Mg();
        private readonly LSPublic pubBLL = new LSPublic();

        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Permissions are checked on every request, postbacks included, before any data is
            // loaded.
            LsC.PermissionsAdmin(Page, "设备", mg.MgLogin, mg.MgRank);
            if (!Page.IsPostBack)
            {
                // Category items come from the "借用" type list, with the number column as each
                // item's value and the categories column as its text.
                dsinfo = sb_systemBLL.SelectCategoriesType("借用");
                ddlCategories.DataSource = dsinfo.Ds.Tables[0];
                ddlCategories.DataTextField = "categories";
                ddlCategories.DataValueField = "number";
                ddlCategories.DataBind();
                // Items.Insert(int, string) uses "所有" as both text and value, so SelectDt passes
                // "所有" to the query when no category is chosen.
                ddlCategories.Items.Insert(0, "所有");
                dsinfo = sb_systemBLL.SelectLosscause();
                ddlLosscause.DataSource = dsinfo.Ds.Tables[0];
                ddlLosscause.DataTextField = "losscause";
                ddlLosscause.DataBind();
                ddlLosscause.Items.Insert(0, "所有");
                // The default range runs from one month ago to today; for example, a visit on the
                // 15th covers the 15th of the previous month through the 15th. SelectDt parses
                // these values with the same provider.
                tbGettime_Star.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd", mg.Cu());
                tbGettime_End.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.Cu());
                // SelectDt can return null, and binding null leaves no rows, which leads to the
                // "没有查到数据。" message below.
                GridView1.DataSource = SelectDt();
                GridView1.DataBind();
                if(GridView1.Rows.Count > 0)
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
        protected void TbSubClick(object sender, System.EventArgs e)
        {
            // Runs the query again with the current field, filters and dates, replacing any
            // earlier result and filter.
            GridView1.DataSource = SelectDt();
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
        protected void BtExcelClick(object sender, System.EventArgs e)
        {
            // Exports the table last cached in Session["dt1"], so any BtSearchClick filtering also
            // applies to the export.
            LsC.DtToExcel((DataTable)Session["dt1"], Page);
        }
        protected void BtPrintViewClick(object sender, System.EventArgs e)
        {
            // The table is passed to LPrint.aspx under the session key "selectsbData", and
            // PageType=loss is sent in the query string.
            Session["selectsbData"] = (DataTable)Session["dt1"];
            Response.Redirect("LPrint.aspx?PageType=loss");
        }
        protected void GridView1RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            // Hides the first column in every row, including the header; the width of 100 /
            // Cells.Count still counts the hidden cell, so 6 cells get 16% each.
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            int cellW = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + cellW.ToString(mg.Cu()) + "%");
            }
        }
        protected DataTable SelectDt()
        {
            // Only "设备" uses the overload without dates. Every other field sends the parsed range
            // together with its own name from ddl.SelectedValue.
            if (string.Equals(ddl.SelectedValue, "设备", StringComparison.Ordinal))
            {
                dsinfo = lossBLL.SelectLoss(tb.Text.Trim(), ddlLossstate.SelectedValue, ddlLosscause.SelectedValue, ddlApplicantkinds.SelectedValue, ddlCategories.SelectedItem.Value);
            }
            else
            {
                DateTime dbegintime;
                DateTime dendtime;
                // If either date fails to parse with mg.Cu(), the method returns null before
                // querying, and Session["dt1"] keeps its earlier table.
                try
                {
                    dbegintime = Convert.ToDateTime(tbGettime_Star.Text.Trim(), mg.Cu());
                    dendtime = Convert.ToDateTime(tbGettime_End.Text.Trim(), mg.Cu());
                }
                catch
                {
                    return null;
                }
                dsinfo = lossBLL.SelectLoss(tb.Text.Trim(), dbegintime, dendtime, ddlLossstate.SelectedValue, ddlLosscause.SelectedValue, ddlApplicantkinds.SelectedValue, ddlCategories.SelectedItem.Value, ddl.SelectedValue);
            }
            // A query error or a missing table also returns null without touching the cache, so
            // export and print still see the previous result.
            if (dsinfo.StrException != null || dsinfo.Ds.Tables[0] == null)
            {
                return null;
            }
            // Caching here ties the export, the print view and the in-grid search to the most
            // recent successful query.
            Session["dt1"] = dsinfo.Ds.Tables[0];
            return dsinfo.Ds.Tables[0];
        }
        protected void DdlSelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The grid is emptied when the field changes, so rows from the previous field are no
            // longer shown.
            GridView1.DataSource = null;
            GridView1.DataBind();
            switch (ddl.SelectedValue)
            {
                case "申请人":
                    lb.Text = "申请日期";
                    spanDate.Visible = true;
                    tb.Visible = true;
                    tb.Text = "";
                    break;
                case "设备":
                    // For "设备", the date controls are hidden and lb keeps its previous caption,
                    // because SelectDt ignores the dates for this field.
                    spanDate.Visible = false;
                    tb.Visible = true;
                    tb.Text = "";
                    break;
                case "办理人":
                    lb.Text = "处理日期";
                    spanDate.Visible = true;
                    tb.Visible = true;
                    tb.Text = "";
                    break;
                case "审核人":
                    lb.Text = "审核日期";
                    // The date boxes are shown for this field, since SelectDt parses and
                    // passes their values.
                    spanDate.Visible = true;
                    tb.Visible = true;
                    tb.Text = "";
                    break;
                case "审批人":
                    lb.Text = "审批日期";
                    spanDate.Visible = true;
                    tb.Visible = true;
                    tb.Text = "";
                    break;
            }
        }
        /// <summary>
        /// 搜索gv框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtSearchClick(object sender, System.EventArgs e)
        {
            DataTable ldt = (DataTable)Session["dt1"];
            ldt = pubBLL.DtSearch(ldt, tbSearch.Text.Trim());
            // Writing the filtered table back makes each search narrow the previous result, and
            // the export and print view use the narrowed table.
            Session["dt1"] = ldt;
            GridView1.DataSource = ldt;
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
