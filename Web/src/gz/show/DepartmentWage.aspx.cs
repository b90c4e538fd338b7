/*
 * Shows a paged list of wage records filtered by wage project, department, the staff box and a
 * date range, and offers print and Excel output for the same filter. On a first request Page_Load
 * reads mg from session, binds the project radio list and the departments this user may query,
 * restores filters from the query string when a Page key is present, and calls ShowA. ShowA turns
 * the yyyy-MM-dd date boxes into yyyyMMdd integers and binds one page from SelectWage. It then
 * asks Rows for the total and renders paging links that carry the same filter keys back to
 * Page_Load. The query, print and Excel handlers each parse the date boxes again themselves.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.gz.show
{
    public partial class DepartmentWage : System.Web.UI.Page
    {
        #region//参数
        /// <summary>
        /// Two LSPublic instances are held: this one renders the paging HTML in ShowA, while
        /// LSPublicBLL counts ls_department rows in Page_Load.
        /// </summary>
        private readonly GARTATRO.BLL.LSPublic LsPublicBLL = new GARTATRO.BLL.LSPublic();
        private readonly GARTATRO.BLL.LSPermission lsPBLL = new GARTATRO.BLL.LSPermission();
        private readonly GARTATRO.BLL.LSPublic LSPublicBLL = new GARTATRO.BLL.LSPublic();
        /// <summary>
        /// Replaced by the session value only on the first, non-postback load; on postbacks the
        /// handlers call Cu() on this newly constructed instance.
        /// </summary>
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private readonly GZ.BLL.GZProject projectBLL = new GZ.BLL.GZProject();
        private readonly GZ.BLL.GZWage wageBLL = new GZ.BLL.GZWage();
        private readonly GZ.BLL.GZSystem gzsystemBLL = new GZ.BLL.GZSystem();
        private readonly LsClass LsC = new LsClass();

        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // Response.Redirect ends the request by default, so the cast below only runs when
                // a session value exists.
                if (Session["mg"] == null) Response.Redirect("/Default.aspx");
                mg = (GARTATRO.Model.Mg)Session["mg"];
                #region//工资条目
                dsinfo = projectBLL.SelectTree();
                // When the project load fails, its error text goes into an alert and the page
                // stops before any list is bound.
                if (dsinfo.StrException != null) { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>"); return; }
                rblProjectA.DataSource = dsinfo.Ds.Tables[0];
                // No value field is set, so each item's value equals its project text; FindByValue
                // on the P key and rblProjectA.Text both work with that text.
                rblProjectA.DataTextField = "project";//lab
                rblProjectA.DataBind();
                if (rblProjectA.Items.Count > 0) rblProjectA.Items[0].Selected = true;
                else { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('暂时没有工资数据');window.parent.location.href='/navigation/yw/Main.aspx'</script>"); return; }
                #endregion
                #region//部门
                // Departments this user may query for wages; an empty array hides the whole panel
                // and stops the load.
                string[] unitstr = lsPBLL.GetDepartment(mg.MgId, "工资");
                if (unitstr.Length != 0)//权限控制开始
                {
                    ddlDepartment.DataSource = unitstr;
                    ddlDepartment.DataBind();
                    // The 所有 item is added only when the permitted list is as long as the
                    // ls_department row count, e.g. 6 of 6 departments; with 5 of 6 only named
                    // departments are offered.
                    if (LSPublicBLL.Rows("ls_department") == ddlDepartment.Items.Count) ddlDepartment.Items.Add("所有");
                }
                else//权限控制结束
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('您没有查询的权限。')</script>");
                    pnAll.Visible = false; return;
                }
                #endregion
                // Defaults to the first page; a Page key means the request came from a paging link
                // built by ShowA, whose S, D, Dt1, Dt2 and P keys are restored here.
                int PageNum = 1;
                if (!string.IsNullOrWhiteSpace(Request.QueryString["Page"]))//views写入查询条件从0开始翻页
                {
                    PageNum = Convert.ToInt32(Request.QueryString["Page"], mg.Cu());
                    if (!string.IsNullOrWhiteSpace(Request.QueryString["S"])) tbStaff.Text = Request.QueryString["S"];
                    // A department or project not found in the bound lists is ignored, and the
                    // earlier selection stays.
                    ListItem roleitem = ddlDepartment.Items.FindByValue(Request.QueryString["D"]);
                    if (roleitem != null) ddlDepartment.SelectedIndex = ddlDepartment.Items.IndexOf(roleitem);
                    if (!string.IsNullOrWhiteSpace(Request.QueryString["Dt1"])) date1.Text = Request.QueryString["Dt1"];
                    if (!string.IsNullOrWhiteSpace(Request.QueryString["Dt2"])) date2.Text = Request.QueryString["Dt2"];
                    ListItem roleitem2 = rblProjectA.Items.FindByValue(Request.QueryString["P"]);
                    if (roleitem2 != null)
                    {
                        rblProjectA.ClearSelection(); rblProjectA.SelectedIndex = rblProjectA.Items.IndexOf(roleitem2);
                    }
                }
                else
                {
                    date2.Text = DateTime.Now.ToString("yyyy-MM-dd");
                    date1.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd");//开始时间默认设置1个月前
                }
                if (!string.IsNullOrWhiteSpace(Request.QueryString["Record_Per_Page"]))//根据views参数设定Record_Per_Page
                {
                    ListItem roleitem1 = DdlNum.Items.FindByValue(Request.QueryString["Record_Per_Page"]);
                    DdlNum.SelectedIndex = DdlNum.Items.IndexOf(roleitem1);//根据之前的选择的权限设置其选择索引
                }
                ShowA(PageNum, Convert.ToInt16(DdlNum.SelectedItem.Value));
            }
        }
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The previous row color is kept in a page-level script variable c and restored on
                // mouseout.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        protected void BtnQueryClick(object sender, EventArgs e)
        {
            TimeSpan ttss;
            try
            {
                ttss = Convert.ToDateTime(date2.Text.Trim(), mg.Cu()) - Convert.ToDateTime(date1.Text.Trim(), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('日期格式有误。')</script>");
                return;
            }
            // Used as a year count: a value of 2 allows ttss.Days up to 2 × 366 = 732.
            int PageNum = gzsystemBLL.SelectDateRangeAdmin();
            if (ttss.Days > PageNum * 366) { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('查询时间间隔超过" + PageNum.ToString() + "年。')</script>"); return; }
            ShowA(1, Convert.ToInt16(DdlNum.SelectedItem.Value));
        }
        protected void BtPrintViewClick(object sender, EventArgs e)
        {
            int dt1;
            try
            {
                // Dashes are stripped so a yyyy-MM-dd text becomes an eight-digit yyyyMMdd
                // integer; any non-digit left over makes the conversion throw.
                dt1 = Convert.ToInt32(date1.Text.Trim().Replace("-", ""), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('起始日期格式有误。')</script>"); return;
            }
            int dt2;
            try
            {
                dt2 = Convert.ToInt32(date2.Text.Trim().Replace("-", ""), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('终止日期格式有误。')</script>"); return;
            }
            // Project and department are passed as their selected text; the dates go as yyyyMMdd
            // integers rather than the box text.
            string parm = "S=" + Server.UrlEncode(tbStaff.Text.Trim()) + "&D=" + Server.UrlEncode(ddlDepartment.Text) + "&P=" + Server.UrlEncode(rblProjectA.Text) + "&";
            LsC.PrintB("/gz/admin/LWagePrint.aspx?" + parm + "dt1=" + dt1.ToString() + "&Dt2=" + dt2.ToString());
        }
        /// <summary>
        /// Exports the current filter: both dates are parsed again, then SelectWage is called with
        /// 0 for page number and page size instead of ShowA's paging values, and the table goes to
        /// DtToExcel with this page.
        /// </summary>
        protected void BtExcelClick(object sender, EventArgs e)
        {
            int dt1;
            try
            {
                dt1 = Convert.ToInt32(date1.Text.Trim().Replace("-", ""), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('起始日期格式有误。')</script>"); return;
            }
            int dt2;
            try
            {
                dt2 = Convert.ToInt32(date2.Text.Trim().Replace("-", ""), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('终止日期格式有误。')</script>"); return;
            }
            //查询数据
            DataTable wagetable = wageBLL.SelectWage(tbStaff.Text.Trim(), ddlDepartment.Text, dt1, dt2, rblProjectA.Text, 0, 0);
            //导出EXCEL
            LsC.DtToExcel(wagetable, Page);
        }
        protected void RblProjectASelectedIndexChanged(object sender, EventArgs e)
        {
            // Changing the project clears the grid, row count and paging links, so rows of the
            // previous project are not left on screen.
            GridView1.DataSource = null; GridView1.DataBind(); lbRowscountview.Text = ""; allowpage.InnerHtml = "";
            // Items[0] exists whenever the panel is visible, because Page_Load hides it when no
            // department is permitted.
            ddlDepartment.ClearSelection(); ddlDepartment.Items[0].Selected = true;
            tbStaff.Text = ""; ; date1.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd", mg.Cu()); date2.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.Cu());
            PlList.Visible = false;
        }


        //列表查询
        private void ShowA(int PageNum, int PageRows)
        {
            // Each date is converted separately so the alert names the faulty box; a failure
            // returns before the grid is rebound.
            int dt1;
            try
            {
                dt1 = Convert.ToInt32(date1.Text.Trim().Replace("-", ""), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('起始日期格式有误。')</script>"); return;
            }
            int dt2;
            try
            {
                dt2 = Convert.ToInt32(date2.Text.Trim().Replace("-", ""), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('终止日期格式有误。')</script>"); return;
            }
            DataTable queryinfo = wageBLL.SelectWage(tbStaff.Text.Trim(), ddlDepartment.Text, dt1, dt2, rblProjectA.Text, PageNum, PageRows);
            GridView1.DataSource = queryinfo;
            GridView1.DataBind();
            // The list panel and its title appear only for more than two rows: three rows show it,
            // two hide it.
            if (queryinfo.Rows.Count > 2)
            {
                PlList.Visible = true; lbbiaoti.Text = rblProjectA.SelectedItem.Text + "明细表";
            }
            else
            {
                PlList.Visible = false; lbbiaoti.Text = string.Empty;
            }
            int c = wageBLL.Rows(tbStaff.Text.Trim(), ddlDepartment.Text, dt1, dt2, rblProjectA.Text);
            lbRowscountview.Text = "共查到" + c.ToString() + "行数据";
            // Paging links appear only when the total exceeds one page, e.g. 45 rows at 20 per
            // page render links and 20 rows do not; they point back to this page's file name.
            if (c > PageRows)
            {
                string parm = "S=" + Server.UrlEncode(tbStaff.Text.Trim()) + "&D=" + Server.UrlEncode(ddlDepartment.Text) + "&Dt1=" + Server.UrlEncode(date1.Text.Trim()) + "&Dt2=" + Server.UrlEncode(date2.Text.Trim()) + "&P=" + Server.UrlEncode(rblProjectA.Text) + "&";
                allowpage.InnerHtml = LsPublicBLL.Allowpage(c, PageRows, PageNum, System.IO.Path.GetFileName(Request.Path), parm);
            }
            else allowpage.InnerHtml = "";
        }
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // RowCreated runs for header, data and footer rows alike, so the first column is
            // hidden in all of them.
            e.Row.Cells[0].Visible = false;
            // 列宽自适应
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer share of 100 over all cells, the hidden first one included; e.g. 6 cells
            // give 16% each.
            int w = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + w.ToString(mg.Cu()) + "%");//宽度自适应
            }
        }
    }
}
