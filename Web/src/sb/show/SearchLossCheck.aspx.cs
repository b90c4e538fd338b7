/*
 * Lists loss records matching a search form and lets the user export them to Excel, open a print
 * preview or filter them with a text search. On first load it fills the category and loss-cause
 * lists, sets the date range to the past month and runs SelectDt. The query button runs SelectDt
 * again. SelectDt stores its result table in Session["dt1"], and the Excel export, print preview
 * and in-page search all read that table, so each acts on the last stored query or search result.
 * After every rebind the message, print, export and search controls are switched on or off by
 * whether the grid has rows.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;

namespace Web.sb.show{
    public partial class SearchLossCheck : System.Web.UI.Page{
        private readonly SB.BLL.SBSystem sb_systemBLL = new SB.BLL.SBSystem();
        private readonly SB.BLL.SBLoss lossBLL = new SB.BLL.SBLoss();
        /// <summary>
        /// Shared holder for every BLL result. Each query overwrites it, so read it right after the
        /// call that filled it.
        /// </summary>
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private readonly LsClass LsC = new LsClass();
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        private readonly GARTATRO.BLL.LSPublic pubBLL = new GARTATRO.BLL.LSPublic();

        protected void Page_Load(object sender, EventArgs e){
            if (!Page.IsPostBack){
                if (Session["mg"] == null){
                    // Response.Redirect(string) ends the response, so without a session entry the
                    // code below does not run.
                    Response.Redirect("/admin/Default.aspx");
                }

                mg = (GARTATRO.Model.Mg)Session["mg"];
                // Only categories of the 借用 type are listed. Each item's value is its number
                // column and its text is the category name.
                dsinfo = sb_systemBLL.SelectCategoriesType("借用");
                ddlCategories.DataSource = dsinfo.Ds.Tables[0];
                ddlCategories.DataTextField = "categories";
                ddlCategories.DataValueField = "number";
                ddlCategories.DataBind();
                // Insert(0, string) creates an item whose text and value are both 所有. SelectDt
                // passes that value on unchanged as the category.
                ddlCategories.Items.Insert(0, "所有");

                dsinfo = sb_systemBLL.SelectLosscause();
                ddlLosscause.DataSource = dsinfo.Ds.Tables[0];
                ddlLosscause.DataTextField = "losscause";
                // No DataValueField is set, so each item's value is its losscause text.
                ddlLosscause.DataBind();
                ddlLosscause.Items.Insert(0, "所有");

                // The default range runs from one month before today to today, both as yyyy-MM-dd,
                // so the first query already has valid dates to parse.
                tbGettime_Star.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd", mg.Cu());
                tbGettime_End.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.Cu());
                
                // If SelectDt returns null, the bind yields no rows and the else branch shows
                // 没有查到数据。.
                GridView1.DataSource = SelectDt();
                GridView1.DataBind();
                if (GridView1.Rows.Count > 0){
                    lbMessage.Text = "";
                    btPrintView.Visible = true;
                    btExcel.Visible = true;
                    divSearch.Visible = true;
                }
                else{
                    lbMessage.Text = "没有查到数据。";
                    btPrintView.Visible = false;
                    btExcel.Visible = false;
                    divSearch.Visible = false;
                }
            }
        }

        /// <summary>
        /// 单击查询后。
        /// </summary>
        protected void TbSubClick(object sender, EventArgs e){
            GridView1.DataSource = SelectDt();
            GridView1.DataBind();
            if (GridView1.Rows.Count > 0){
                lbMessage.Text = "";
                btPrintView.Visible = true;
                btExcel.Visible = true;
                divSearch.Visible = true;
            }
            else{
                lbMessage.Text = "没有查到数据。";
                btPrintView.Visible = false;
                btExcel.Visible = false;
                divSearch.Visible = false;
            }
        }

        /// <summary>
        /// 导出到Excel
        /// </summary>
        protected void BtExcelClick(object sender, EventArgs e){
            // Exports whatever table SelectDt or BtSearchClick last put in Session["dt1"].
            LsC.DtToExcel((DataTable)Session["dt1"], Page);
        }

        /// <summary>
        /// 单击打印预览。
        /// </summary>
        protected void BtPrintViewClick(object sender, EventArgs e){
            // Passes the current table to JHPrint.aspx under the session key selectsbData.
            // PageType=loss is passed in the query string.
            Session["selectsbData"] = (DataTable)Session["dt1"];
            Response.Redirect("JHPrint.aspx?PageType=loss");
        }

        /// <summary>
        /// 隐藏第一列并设置列宽。
        /// </summary>
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e){
            // Runs for header and data rows alike, so the first column is hidden in both.
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer share of 100 across all cells, including the hidden one. For example, 7
            // cells give 100 / 7 = 14, so each cell gets width 14%.
            int span = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++){
                e.Row.Cells[i].Attributes.Add("style", "width:" + span.ToString(mg.Cu()) + "%");
            }
        }

        /// <summary>
        /// 查询数据。
        /// </summary>
        protected DataTable SelectDt(){
            // The 设备 mode calls the overload without dates. This matches DdlSelectedIndexChanged
            // hiding the date span for 设备.
            if (string.Equals(ddl.SelectedValue, "设备", StringComparison.Ordinal)){
                dsinfo = lossBLL.SelectLoss(tb.Text.Trim(), ddlLossstate.SelectedValue, ddlLosscause.SelectedValue,
                    ddlApplicantkinds.SelectedValue, ddlCategories.SelectedItem.Value);
            }
            else{
                DateTime dateStar;
                DateTime dateEnd;
                // If either date text cannot be parsed, the method returns null, and the caller
                // then shows the no-data state.
                try{
                    dateStar = Convert.ToDateTime(tbGettime_Star.Text.Trim(), mg.Cu());
                    dateEnd = Convert.ToDateTime(tbGettime_End.Text.Trim(), mg.Cu());
                }
                catch{
                    return null;
                }
                
                // The role chosen in ddl is passed as the last argument, together with the parsed
                // date range.
                dsinfo = lossBLL.SelectLoss(tb.Text.Trim(), dateStar, dateEnd,
                        ddlLossstate.SelectedValue, ddlLosscause.SelectedValue, ddlApplicantkinds.SelectedValue,
                        ddlCategories.SelectedItem.Value, ddl.SelectedValue);
            }

            // Returns before the session write, so after a failed query Session["dt1"] still holds
            // the previous table.
            if (dsinfo.StrException != null || dsinfo.Ds.Tables[0] == null){
                return null;
            }
            Session["dt1"] = dsinfo.Ds.Tables[0];
            return dsinfo.Ds.Tables[0];
        }

        protected void DdlSelectedIndexChanged(object sender, EventArgs e){
            // Clears the grid so rows from the old role do not stay on screen under the new
            // caption.
            GridView1.DataSource = null;
            GridView1.DataBind();
            // Each known role empties the tb text. All roles except 设备 set the lb caption and show
            // the date span. A value not listed leaves the controls as they were.
            switch (ddl.SelectedValue){
                case "申请人":
                    lb.Text = "申请日期";
                    spanDate.Visible = true;
                    tb.Visible = true;
                    tb.Text = "";
                    break;

                case "设备":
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

        protected void BtSearchClick(object sender, EventArgs e){
            // Searches the stored table and puts the result back in the session. A second search
            // therefore runs on the first one's output, and export and print use it too.
            DataTable dt = pubBLL.DtSearch((DataTable)Session["dt1"], tbSearch.Text.Trim());
            Session["dt1"] = dt;
            GridView1.DataSource = dt;
            GridView1.DataBind();
            if (GridView1.Rows.Count > 0){
                lbMessage.Text = "";
                btPrintView.Visible = true;
                btExcel.Visible = true;
                divSearch.Visible = true;
            }
            else{
                lbMessage.Text = "没有查到数据。";
                btPrintView.Visible = false;
                btExcel.Visible = false;
                divSearch.Visible = false;
            }
        }
    }
}
