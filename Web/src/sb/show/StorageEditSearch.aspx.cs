/*
 * Searches storage-edit records by audit state, manager, checker, device number and date range,
 * and supports Excel export and an in-page text search. On first load it fills the manager list
 * with super and device managers, builds the checker list from checker-grade staff followed by
 * those managers, sets a one-month range and runs ViewList. Any lookup error stops the page setup
 * at that point. ViewList stores the result table in Session["dt1"], and export and text search
 * both work on that table.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;

namespace Web.sb.show{
    public partial class StorageEditSearch : System.Web.UI.Page{
        private readonly GARTATRO.BLL.LSPublic pubBLL = new GARTATRO.BLL.LSPublic();
        private readonly GARTATRO.BLL.LSManager managerBLL = new GARTATRO.BLL.LSManager();
        private readonly SB.BLL.SBSystem sbsystemBLL = new SB.BLL.SBSystem();
        private readonly SB.BLL.SBStorage storageBLL = new SB.BLL.SBStorage();
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        /// <summary>
        /// Set by ViewList from the date boxes just before each query.
        /// </summary>
        private DateTime dtDateStar;
        private DateTime dtDateEnd;
        private readonly LsClass LsC = new LsClass();
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private readonly SbClass sbClass = new SbClass();

        protected void Page_Load(object sender, EventArgs e){
            if (!Page.IsPostBack){
                if (Session["mg"] == null){
                    Response.Redirect("/Default.aspx");
                }

                mg = (GARTATRO.Model.Mg)Session["mg"];
                // No DataValueField is set, so each super manager's value is its managersname
                // text.
                dsinfo = managerBLL.SelectRank("超级管理员");
                if (dsinfo.StrException != null){
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    // Returning here leaves the later lists unfilled, and ViewList does not run.
                    return;
                }
                ddlManager.DataSource = dsinfo.Ds.Tables[0];
                ddlManager.DataTextField = "managersname";
                ddlManager.DataBind();

                dsinfo = managerBLL.SelectRank("设备管理员");
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }

                for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++){
                    // Device managers are appended with the name as both text and value.
                    ListItem it = new ListItem{
                        Value = dsinfo.Ds.Tables[0].Rows[i]["managersname"].ToString(),
                        Text = dsinfo.Ds.Tables[0].Rows[i]["managersname"].ToString()
                    };
                    ddlManager.Items.Add(it);
                }

                // 所有 is inserted first, with the same text as its value.
                ddlManager.Items.Insert(0, "所有");

                dsinfo = sbsystemBLL.SelectCheckerGrade();
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                ddlChecder.DataSource = dsinfo.Ds.Tables[0];
                ddlChecder.DataTextField = "staffname";
                ddlChecder.DataValueField = "staffname";
                ddlChecder.DataBind();

                // Starting at 1 skips 所有. The same ListItem objects are added, so the checker list
                // ends up as checker-grade staff followed by every manager.
                for (int i = 1; i < ddlManager.Items.Count; i++)
                    ddlChecder.Items.Add(ddlManager.Items[i]);
                
                ddlChecder.Items.Insert(0, "所有");
                

                date1.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd", mg.Cu());
                date2.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.Cu());
                ViewList();
            }
        }

        /// <summary>
        /// 查询
        /// </summary>
        protected void BtnQueryClick(object sender, EventArgs e){
            ViewList();
        }

        /// <summary>
        /// 导出到Excel
        /// </summary>
        protected void BtExcelClick(object sender, EventArgs e){
            LsC.DtToExcel((DataTable)Session["dt1"], Page);
        }

        /// <summary>
        /// 查询。
        /// </summary>
        private void ViewList(){
            // For 未审核, Text = "所有" selects the item with that value and the list is disabled, so
            // unaudited queries always pass 所有 as the checker.
            if (rbl1.Text == "未审核"){
                ddlChecder.Text = "所有";
                ddlChecder.Enabled = false;
            }
            else{
                ddlChecder.Enabled = true;
            }
            try{
                dtDateStar = Convert.ToDateTime(date1.Text.Trim(), mg.Cu());
                // AddDays(1) moves the end to midnight after the chosen day. For example, an end
                // date of the 10th is passed as the start of the 11th, so the whole 10th falls
                // inside the range.
                dtDateEnd = Convert.ToDateTime(date2.Text.Trim(), mg.Cu()).AddDays(1);
            }
            catch{
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('时间格式不正确。')</script>");
                return;
            }
            // ddlManager.Text and ddlChecder.Text give the selected values. The device box text
            // goes through GetDeviceNumber before it is passed on.
            dsinfo = storageBLL.SelectStorageEdit(rbl1.SelectedValue, ddlManager.Text, ddlChecder.Text, sbClass.GetDeviceNumber(tbDevicenumber.Text), dtDateStar, dtDateEnd);
            if (dsinfo.StrException != null){
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // The table is saved for the export and text-search handlers, which have no query of
            // their own.
            Session["dt1"] = dsinfo.Ds.Tables[0];
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
            if (GridView1.Rows.Count > 0){
                btExcel.Visible = true;
                divSearch.Visible = true;
            }
            else{
                btExcel.Visible = false;
                divSearch.Visible = false;
            }
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e){
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Same integer split as on the other pages. Nothing is hidden here, so every cell
            // counts toward the 100%.
            int span = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++){
                e.Row.Cells[i].Attributes.Add("style", "width:" + span.ToString(mg.Cu()) + "%");
            }
        }

        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e){
            if (e.Row.RowType == DataControlRowType.DataRow){
                // Saves the row's color in the script variable c on hover and restores it on
                // mouse-out.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        protected void LinkButton3Click(object sender, EventArgs e){
            Response.Redirect("StoragEeditCheck.aspx");
        }

        protected void BtSearchClick(object sender, EventArgs e){
            // Each search replaces the stored table with its own result, so a later search or
            // export works on the narrowed set.
            DataTable dt = pubBLL.DtSearch((DataTable)Session["dt1"], tbSearch.Text.Trim());
            Session["dt1"] = dt;
            GridView1.DataSource = dt;
            GridView1.DataBind();
            if (GridView1.Rows.Count > 0){
                btExcel.Visible = true;
                divSearch.Visible = true;
            }
            else{
                btExcel.Visible = false;
                divSearch.Visible = false;
            }
        }
    }
}
