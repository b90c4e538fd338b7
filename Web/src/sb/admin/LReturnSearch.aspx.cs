/*
 * Searches lend and return records by device, category, lender or receipt id, shows them in
 * GridView1 and keeps the current result table in Session["dt1"]. SelectDt builds that table and
 * BtChaClick binds it. BtSearchClick, BtExcelClick and BtPrintViewClick all work from the stored
 * copy, so they act on whatever the last query or filter left there. DdlSelectedIndexChanged
 * changes which inputs are visible for each mode and hides the result controls until the next
 * query.
 */
using System;
using System.Data;

namespace Web.sb.admin
{
    public partial class LReturnSearch : System.Web.UI.Page
    {
        readonly SB.BLL.SBSystem sb_systemBLL = new SB.BLL.SBSystem();
        readonly SB.BLL.SBLendandreturn  lendandreturnBLL = new SB.BLL.SBLendandreturn();
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();

        readonly LsClass LsC = new LsClass();
        readonly GARTATRO.BLL.LSPublic pubBLL = new GARTATRO.BLL.LSPublic();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            LsC.PermissionsAdmin(this.Page, "设备", mg.MgLogin, mg.MgRank);
            if (!Page.IsPostBack)
            {
                // On first load, the category list is filled from the '借用' categories with '所有'
                // inserted at index 0, whose value is also '所有'. The date range defaults to one
                // month back through today, and any earlier Session["dt1"] is removed.
                dsinfo = new GARTATRO.Model.DataSetInfo();
                dsinfo = sb_systemBLL.SelectCategoriesType("借用");
                ddlCategories.DataSource = dsinfo.Ds.Tables[0];
                ddlCategories.DataTextField = "categories";
                ddlCategories.DataValueField = "number";
                ddlCategories.DataBind();
                ddlCategories.Items.Insert(0, "所有");
                tbGettime_Star.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd", mg.Cu());
                tbGettime_End.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.Cu());
                Session.Remove("dt1");
            }
        }
        protected void BtExcelClick(object sender, EventArgs e)
        {
            // Exports whatever table Session["dt1"] holds through LsC.DtToExcel.
            LsC.DtToExcel((DataTable)Session["dt1"], Page);
        }
        protected void BtPrintViewClick(object sender, EventArgs e)
        {
            // Hands the current table to LPrint.aspx through Session["selectsbData"], with
            // PageType=return in the query string.
            Session["selectsbData"] = (DataTable)Session["dt1"];
            Response.Redirect("LPrint.aspx?PageType=return");
        }
        protected void GridView1RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            // Hides the first column and splits widths evenly by integer division, with the hidden
            // column counted.
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            int w = (100 / e.Row.Cells.Count);
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + w.ToString(mg.Cu()) + "%");
            }
        }
        protected DataTable SelectDt()
        {
            // Returns the table for the chosen mode, or null. '设备' queries by tb alone; every
            // other mode first parses both dates with mg.Cu() and returns null if either fails.
            // This includes '归还凭证', which then queries by receipt id without using the dates. A
            // reported exception or a null first table also gives null; otherwise DeviceName is
            // applied and the result is stored in Session["dt1"].
            if (string.Equals(ddl.SelectedValue, "设备", StringComparison.Ordinal))
            {
                dsinfo = lendandreturnBLL.SelectDevice(tb.Text.Trim());
            }
            else
            {
                DateTime dtStar, dtEnd;
                try
                {
                    dtStar = Convert.ToDateTime(tbGettime_Star.Text.Trim(), mg.Cu());
                    dtEnd = Convert.ToDateTime(tbGettime_End.Text.Trim(), mg.Cu());
                }
                catch 
                {
                    return null;
                }
                switch (ddl.SelectedValue)
                {
                    case "设备类别":
                        // With '所有' selected, the literal '所有' is passed as the category value.
                        dsinfo = lendandreturnBLL.SelectCategories(ddlCategories.SelectedItem.Value, dtStar, dtEnd);
                        break;
                    case "借用人":
                        dsinfo = lendandreturnBLL.SelectStaff(tb.Text.Trim(), dtStar, dtEnd);
                        break;
                    case "归还凭证":
                        dsinfo = lendandreturnBLL.SelectReceiptId(tb.Text.Trim());
                        break;
                }
            }
            if (dsinfo.StrException != null )
            {
                return null;
            }

            if (dsinfo.Ds.Tables[0] == null)
            {
                return null;
            }
            dsinfo = lendandreturnBLL.DeviceName(dsinfo);
            Session["dt1"] = dsinfo.Ds.Tables[0];
            return dsinfo.Ds.Tables[0];
        }
        protected void DdlSelectedIndexChanged(object sender, EventArgs e)
        {
            // Clears the grid and hides the export, print and in-result search controls until
            // BtChaClick returns rows for the new mode.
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
                    spanDate.Visible = false;
                    tb.Visible = true;
                    tb.Text = string.Empty;
                    break;
                case "借用人":
                    ddlCategories.Visible = false;
                    spanDate.Visible = true;
                    tb.Visible = true;
                    tb.Text = string.Empty;
                    break;
                case "归还凭证":
                    ddlCategories.Visible = false;
                    spanDate.Visible = false;
                    tb.Visible = true;
                    tb.Text = string.Empty;
                    break;
            }
        }
        protected void BtChaClick(object sender, EventArgs e)
        {
            // A null result from SelectDt binds as an empty grid and shows the no-data message.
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
        protected void BtSearchClick(object sender, EventArgs e)
        {
            // Filters the stored table by tbSearch through DtSearch and writes the result back to
            // Session["dt1"], so repeated searches narrow the previous result and export and print
            // use only the filtered rows.
            DataTable dt= pubBLL.DtSearch((DataTable)Session["dt1"], tbSearch.Text.Trim());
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
