/*
 * Admin page that shows wage totals or monthly averages for one project, filtered by department,
 * staff text and a date window. Page_Load checks the session login and permission on every
 * request. On first load it fills the project list, the department list and a default one-month
 * date range. The query, Excel and print handlers read the same controls. Each one turns the
 * dashed date text into a yyyyMMdd integer and picks the sum or the average query from the wage
 * type list. The query handler also caps the date span with a year limit from system settings
 * before ViewList binds the grid.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Web.gz.admin
{
    public partial class LWageSum : System.Web.UI.Page
    {
        private readonly GZ.BLL.GZWage wageBLL = new GZ.BLL.GZWage();
        private readonly GZ.BLL.GZProject projectBLL = new GZ.BLL.GZProject();
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        /// <summary>
        /// Replaced from Session in Page_Load on every request; the handlers use its culture and
        /// login, so they rely on Page_Load having run first.
        /// </summary>
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        private readonly LsClass LsC = new LsClass();
        private readonly LsClass LsClass = new LsClass();
        private readonly GZ.BLL.GZSystem gzsystemBLL = new GZ.BLL.GZSystem();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a manager object in session, the user is sent to the admin login page.
            if (Session["mg"] == null) { Response.Redirect("/admin/Default.aspx"); }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            LsC.PermissionsAdmin(Page, "工资", mg.MgLogin, mg.MgRank);
            if (!Page.IsPostBack)
            {
                //读取模块
                dsinfo = projectBLL.SelectTree();
                // Any error text from the project query is shown in an alert and loading stops, so
                // the lists below stay unbound.
                if (dsinfo.StrException != null) { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>"); return; }
                // The top rank gets every project row bound directly; other ranks are filtered row
                // by row below.
                if (mg.MgRank == "超级管理员")
                {
                    rblProjectA.DataSource = dsinfo.Ds.Tables[0];
                    rblProjectA.DataTextField = "project";
                    rblProjectA.DataBind();
                    if (rblProjectA.Items.Count > 0)
                    { rblProjectA.Items[0].Selected = true; }
                    else
                    { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请到模块管理中添加模块');window.location.href='LProjectA.aspx'</script>"); return; }
                }
                else
                {
                    for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                    {
                        // The managers column is split on commas and must contain an entry equal
                        // to the login, so "ab,cd" grants access to login "cd" but not to "c".
                        if (dsinfo.Ds.Tables[0].Rows[i]["managers"].ToString().Split(',').Contains(mg.MgLogin))
                        {
                            rblProjectA.Items.Add(dsinfo.Ds.Tables[0].Rows[i]["project"].ToString());
                        }
                    }
                    // The first allowed project is preselected so that rblProjectA.Text has a
                    // value for later queries; with none, the whole frame is sent back to the main
                    // navigation page.
                    if (rblProjectA.Items.Count > 0)
                    { rblProjectA.Items[0].Selected = true; }
                    else
                    { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('您暂时还没有管理权限，请联系超级管理员设置。');window.parent.location.href='/navigation/admin/Main.aspx'</script>"); return; }
                }

                //绑定部门
                LsC.SetDepAll(ddlDepartment);

                //日期
                date1.Text = System.DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd", mg.Cu());
                // The default window runs from one month ago to today, formatted with the
                // manager's culture.
                date2.Text = System.DateTime.Now.ToString("yyyy-MM-dd", mg.Cu());
            }

            //更改标题
            if(rbWageType.SelectedValue == "月平均查询")
            { lbbiaoti.Text = rblProjectA.Text + "月平均工资查询"; }
            else
            { lbbiaoti.Text = rblProjectA.Text + "汇总查询"; }
        }

        protected void BtnQueryClick(object sender, EventArgs e)
        {
            DateTime dtEnd, dtStar;
            // Both dates must parse under the manager's culture before the span check; ViewList
            // then parses the same text again as integers.
            if (!DateTime.TryParse(date2.Text.Trim(), mg.Cu(), System.Globalization.DateTimeStyles.None, out dtEnd) || !DateTime.TryParse(date1.Text.Trim(), mg.Cu(), System.Globalization.DateTimeStyles.None, out dtStar))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('日期格式不正确。')</script>");
                return;
            }
            //限制时间段
            TimeSpan dateSpan = dtEnd - dtStar;
            int years = gzsystemBLL.SelectDateRangeAdmin();
            // The limit is years times 366 days, so with a setting of 2 a span of 732 days passes
            // and 733 is rejected.
            if (dateSpan.Days > years * 366) { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('查询时间间隔超过" + years.ToString() + "年。')</script>"); return; }
            else
            {
                ViewList();
            }
        }

        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                //鼠标移动
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                // Restores the colour that the mouseover handler saved in the browser variable c.
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        protected void BtExcelClick(object sender, EventArgs e)
        {
            string staff = tbStaff.Text.Trim();
            string department = ddlDepartment.Text;
            int date1;
            // Removing the dashes turns yyyy-MM-dd text into an eight-digit yyyyMMdd number for
            // the wage queries; anything that is not purely digits after that falls into the
            // catch.
            try { date1 = Convert.ToInt32(this.date1.Text.Trim().Replace("-", ""), mg.Cu()); }
            catch { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('起始日期格式有误。')</script>"); return; }
            int date2;
            try { date2 = Convert.ToInt32(this.date2.Text.Trim().Replace("-", ""), mg.Cu()); }
            catch { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('终止日期格式有误。')</script>"); return; }
            DataTable dt = new DataTable();
            // If neither wage type is selected, dt stays the new empty table and the export
            // receives no rows.
            if (rbWageType.SelectedValue == "汇总查询")
            {
                dt = wageBLL.SelectWageSum(rblProjectA.Text, staff, department, date1, date2);
            }
            else if (rbWageType.SelectedValue == "月平均查询")
            {
                dt = wageBLL.SelectWageAve(rblProjectA.Text, staff, department, date1, date2);
            }
            LsC.DtToExcel(dt, Page);
        }

        protected void BtPrintViewClick(object sender, EventArgs e)
        {
            //日期
            int dt1;
            try { dt1 = Convert.ToInt32(this.date1.Text.Trim().Replace("-", ""), mg.Cu()); }
            catch { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('起始日期格式有误。')</script>"); return; }
            int dt2;
            try { dt2 = Convert.ToInt32(this.date2.Text.Trim().Replace("-", ""), mg.Cu()); }
            catch { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('终止日期格式有误。')</script>"); return; }
            //条件
            string getStr = "S=" + Server.UrlEncode(this.tbStaff.Text.Trim()) + "&D=" + Server.UrlEncode(this.ddlDepartment.Text)
                + "&P=" + Server.UrlEncode(this.rblProjectA.Text) + "&";

            //查询类别
            string type = string.Empty;
            // Pt is "sum" or "ave", or stays empty if neither type is selected; together with S,
            // D, P, Dt1 and Dt2 it forms the query string handed to PrintB.
            if (rbWageType.SelectedValue == "汇总查询")
            { type = "sum"; }
            else if (rbWageType.SelectedValue == "月平均查询")
            { type = "ave"; }

            //跳转
            LsClass.PrintB("LWagePrint.aspx?" + getStr + "Dt1=" + dt1.ToString() + "&Dt2=" + dt2.ToString() + "&Pt=" + type);
        }

        /// <summary>
        /// Rebuilds the grid from the current filters; in this page it runs only after
        /// BtnQueryClick has passed the date span check.
        /// </summary>
        private void ViewList()
        {
            int date1;
            try { date1 = Convert.ToInt32(this.date1.Text.Trim().Replace("-", ""), mg.Cu()); }
            catch { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('起始日期格式有误。')</script>"); return; }
            int date2;
            try { date2 = Convert.ToInt32(this.date2.Text.Trim().Replace("-", ""), mg.Cu()); }
            catch { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('终止日期格式有误。')</script>"); return; }
            DataTable dt = new DataTable();
            string staff = tbStaff.Text.Trim();
            string department = ddlDepartment.Text;
            if (rbWageType.SelectedValue == "汇总查询")
            {
                dt = wageBLL.SelectWageSum(rblProjectA.Text, staff, department, date1, date2);
            }
            else if (rbWageType.SelectedValue == "月平均查询")
            {
                dt = wageBLL.SelectWageAve(rblProjectA.Text, staff, department, date1, date2);
            }
            // The reported count is the table's rows minus two, so a five-row table reports 3, and
            // tables of two or fewer rows are shown as no data.
            if (dt.Rows.Count > 2)
            {
                GridView1.DataSource = dt;
                GridView1.DataBind();
                plOutput.Visible = true;
                lbRowscountview.Text = "共查到 " + (dt.Rows.Count-2).ToString() + " 行数据。";
            }
            else
            {
                GridView1.DataSource = null;
                GridView1.DataBind();
                plOutput.Visible = false;
                // An empty result also clears the staff filter, not just the grid.
                this.tbStaff.Text = "";
                this.lbRowscountview.Text = "没有查到数据。";
            }
        }

        /// <summary>
        /// Changing project resets the filters and hides the output, so results from the previous
        /// project are not left under the new title.
        /// </summary>
        protected void RblProjectASelectedIndexChanged(object sender, EventArgs e)
        {
            if (rbWageType.SelectedValue == "月平均查询")
            {
                lbbiaoti.Text = rblProjectA.Text + "月平均工资明细表";
            }
            else
            {
                lbbiaoti.Text = rblProjectA.Text + "汇总表";
            }
            GridView1.DataSource = null;
            GridView1.DataBind();
            lbRowscountview.Text = "";
            ddlDepartment.ClearSelection();
            ddlDepartment.Items[0].Selected = true;
            tbStaff.Text = "";
            // Unlike Page_Load, these dates are formatted with the thread's current culture rather
            // than mg.Cu().
            date1.Text = System.DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd");
            date2.Text = System.DateTime.Now.ToString("yyyy-MM-dd");
            plOutput.Visible = false;
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division spreads 100 percent across the cells: six columns give 16% each,
            // leaving 4% unassigned.
            int width = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + width.ToString(mg.Cu()) + "%");
            }
        }
    }
}
