/*
 * Lists wage records for one selected project in a paged grid, filtered by staff text, department
 * and a date range, with bulk delete, Excel export and a print link. Page_Load requires the
 * session object and fills the project list: every project for the super-administrator rank,
 * otherwise only projects whose managers column names the login. It then restores the filters from
 * the query string and calls ShowA. ShowA turns the date boxes into yyyyMMdd integers, binds the
 * grid, hides the selection control in the last two rows and builds the pager. The pager links
 * carry the filters back as S, D, Dt1, Dt2 and P. The query, delete and export handlers all read
 * the same filter controls.
 */
using System;
using System.Data;
using System.Linq;
using System.Web.UI.WebControls;
using GZ.BLL;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.gz.admin
{
    public partial class LWage : System.Web.UI.Page
    {
        readonly LSPublic LsPublicBLL = new LSPublic();
        readonly GZWage wageBLL = new GZWage();
        readonly GZProject projectBLL = new GZProject();
        /// <summary>
        /// Replaced in Page_Load by the object stored in the session under "mg". Handlers read its
        /// MgLogin and MgRank and call its Cu().
        /// </summary>
        Mg mg = new Mg();
        LsClass LsC = new LsClass();
        DataSetInfo dsinfo = new DataSetInfo();
        readonly GZSystem gzsystemBLL = new GZSystem();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Without the session object the user is sent to the admin default page, because the
            // cast below reads the same session key.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg)Session["mg"];

            // Runs on every request, postbacks included, before any data is loaded.
            LsC.PermissionsAdmin(Page, "工资", mg.MgLogin, mg.MgRank);

            // The project list, department list, filters and first page are built only on the
            // first request. Postbacks rely on view state for these controls.
            if (!Page.IsPostBack)
            {

                dsinfo = projectBLL.SelectTree();
                // A non-null StrException means SelectTree failed. Its text is shown in an alert
                // and nothing else on the page is set up.
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                // The super-administrator rank binds every project row. Any other rank gets only
                // the projects it manages, checked row by row below.
                if (string.Equals(mg.MgRank, "超级管理员"))
                {
                    rblProjectA.DataSource = dsinfo.Ds.Tables[0];
                    rblProjectA.DataTextField = "project";
                    rblProjectA.DataBind();
                    if (rblProjectA.Items.Count > 0)
                    {
                        // Preselects the first project so that ShowA and the later handlers always
                        // have an rblProjectA.Text to filter on.
                        rblProjectA.Items[0].Selected = true;
                    }
                    else
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "",
                            "<script>alert('请到模块管理中添加模块');window.location.href='LProjectA.aspx'</script>");
                    }
                }
                else
                {
                    for (var i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                    {
                        // The managers column is split on commas and matches only when one entry
                        // equals MgLogin exactly. So "a,bc" matches the login "bc" but not "b",
                        // and a space after a comma prevents a match.
                        if (dsinfo.Ds.Tables[0].Rows[i]["managers"].ToString()
                            .Split(',').Contains(mg.MgLogin))
                        {
                            rblProjectA.Items.Add(dsinfo.Ds.Tables[0].Rows[i]["project"].ToString());
                        }
                    }
                    if (rblProjectA.Items.Count > 0)
                    {
                        rblProjectA.Items[0].Selected = true;
                    }
                    else
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "",
                            "<script>alert('您暂时还没有管理权限，请联系超级管理员设置。');window.parent.location.href='/navigation/admin/Main.aspx'</script>");
                        // Returns before the departments and the grid are set up, because there is
                        // no project to query.
                        return;
                    }
                }
                LsC.SetDepAll(ddlDepartment);

                // Pager links built by ShowA come back with Page set. A plain first visit has no
                // Page, so it starts on page 1 with the last month as its range.
                var pageNum = 1;
                if (!string.IsNullOrWhiteSpace(Request.QueryString["Page"]))
                {
                    pageNum = Convert.ToInt32(Request.QueryString["Page"], mg.Cu());
                    if (!string.IsNullOrWhiteSpace(Request.QueryString["S"]))
                    {
                        tbStaff.Text = Request.QueryString["S"];
                    }
                    // FindByValue returns null for a missing or unknown D, which leaves the
                    // department selection unchanged.
                    var item = ddlDepartment.Items.FindByValue(Request.QueryString["D"]);
                    if (item != null)
                    {
                        ddlDepartment.SelectedIndex = ddlDepartment.Items.IndexOf(item);
                    }
                    if (!string.IsNullOrWhiteSpace(Request.QueryString["Dt1"]))
                    {
                        date1.Text = Request.QueryString["Dt1"];
                    }

                    if (!string.IsNullOrWhiteSpace(Request.QueryString["Dt2"]))
                    {
                        date2.Text = Request.QueryString["Dt2"];
                    }
                    // The project from P is restored only if it is among the projects this user
                    // was given above.
                    var item1 = rblProjectA.Items.FindByValue(Request.QueryString["P"]);
                    if (item1 != null)
                    {
                        rblProjectA.ClearSelection();
                        rblProjectA.SelectedIndex = rblProjectA.Items.IndexOf(item1);
                    }
                }
                else
                {
                    // The default range runs from one month ago to today, in the yyyy-MM-dd form
                    // that the integer conversion in ShowA expects.
                    date2.Text = DateTime.Now.ToString("yyyy-MM-dd");
                    date1.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd");
                }

                // Record_Per_Page chooses the DdlNum item. The selected value of DdlNum is what
                // ShowA receives as PageRows.
                if (!string.IsNullOrWhiteSpace(Request.QueryString["Record_Per_Page"]))
                {
                    var item = DdlNum.Items.FindByValue(Request.QueryString["Record_Per_Page"]);
                    DdlNum.SelectedIndex = DdlNum.Items.IndexOf(item);
                }

                ShowA(pageNum, Convert.ToInt16(DdlNum.SelectedItem.Value));

            }
        }

        protected void BtnQueryClick(object sender, EventArgs e)
        {
            DateTime dt1;
            try
            {
                // Parsed as DateTime only for the span check below. ShowA reads the same boxes
                // again and converts them itself.
                dt1 = Convert.ToDateTime(date1.Text.Trim(), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('起始日期格式有误。')</script>");
                return;
            }

            DateTime dt2;
            try
            {
                dt2 = Convert.ToDateTime(date2.Text.Trim(), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('终止日期格式有误。')</script>");
                return;
            }

            // The limit is SelectDateRangeAdmin years at 366 days each. With a setting of 2, a
            // span of 732 days passes and 733 days is rejected. An end date before the start gives
            // a negative span, which passes this check.
            var sp = dt2 - dt1;
            var daterangeadmin = gzsystemBLL.SelectDateRangeAdmin();
            if (sp.Days > daterangeadmin * 366)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('查询时间间隔超过" + daterangeadmin + "年。')</script>");
                return;
            }
            // A new query always starts again on page 1.
            ShowA(1, Convert.ToInt16(DdlNum.SelectedItem.Value));
        }

        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // On hover the current background is kept in the page-wide script variable c, and
                // mouse-out restores it from there.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        protected void BtExcelClick(object sender, EventArgs e)
        {
            int time1;
            try
            {
                time1 = Convert.ToInt32(date1.Text.Trim().Replace("-", ""), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('起始日期格式有误。')</script>");
                return;
            }

            int time2;
            try
            {
                time2 = Convert.ToInt32(date2.Text.Trim().Replace("-", ""), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('终止日期格式有误。')</script>");
                return;
            }

            // Uses the same filters as ShowA but passes 0 for both the page number and the page
            // size. The whole returned table goes to DtToExcel.
            DataTable dt = wageBLL.SelectWage(tbStaff.Text.Trim(), ddlDepartment.Text, time1, time2, rblProjectA.Text, 0, 0);
            LsC.DtToExcel(dt, Page);
        }

        protected void BtPrintViewClick(object sender, EventArgs e)
        {
            int time1;
            try
            {
                time1 = Convert.ToInt32(date1.Text.Trim().Replace("-", ""), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('起始日期格式有误。')</script>");
                return;
            }

            int time2;
            try
            {
                time2 = Convert.ToInt32(date2.Text.Trim().Replace("-", ""), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('终止日期格式有误。')</script>");
                return;
            }

            var queryStr = "S=" + Server.UrlEncode(tbStaff.Text.Trim()) + "&D=" + Server.UrlEncode(ddlDepartment.Text) + "&P=" + Server.UrlEncode(rblProjectA.Text) + "&";
            // The pager links carry the date boxes as typed. This print URL carries Dt1 and Dt2
            // already converted to yyyyMMdd integers.
            LsC.PrintB("LWagePrint.aspx?" + queryStr + "Dt1=" + time1 + "&Dt2=" + time2);
        }

        /// <summary>
        /// PageNum starts at 1 and PageRows comes from DdlNum. SelectWage gets both for the current
        /// page, and Rows gets the same filters for the total count.
        /// </summary>
        private void ShowA(int PageNum, int PageRows)
        {
            int time1;
            try
            {
                // Dropping the dashes turns yyyy-MM-dd text into an eight-digit integer in year,
                // month, day order, so the values order like the dates. Any other text, such as a
                // slash-separated date, throws here and the method stops with an alert.
                time1 = Convert.ToInt32(date1.Text.Trim().Replace("-", ""), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('起始日期格式有误。')</script>");
                return;
            }

            int time2;
            try
            {
                time2 = Convert.ToInt32(date2.Text.Trim().Replace("-", ""), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('终止日期格式有误。')</script>");
                return;
            }

            DataTable dt = wageBLL.SelectWage(tbStaff.Text.Trim(), ddlDepartment.Text, time1, time2, rblProjectA.Text, PageNum, PageRows);
            GridView1.DataSource = dt;
            GridView1.DataBind();

            // With more than two rows, the first control in the first cell of the last two grid
            // rows is hidden, so those two rows cannot be selected. With two rows or fewer, the
            // delete button and the output panel are hidden instead.
            if (dt.Rows.Count > 2)
            {
                btDelAll.Visible = true;
                plOutput.Visible = true;
                Panel1.Visible = true;
                GridView1.Rows[GridView1.Rows.Count - 1].Cells[0].Controls[0].Visible = false;
                GridView1.Rows[GridView1.Rows.Count - 2].Cells[0].Controls[0].Visible = false;
            }
            else
            {
                btDelAll.Visible = false;
                plOutput.Visible = false;
            }

            int tcount = wageBLL.Rows(tbStaff.Text.Trim(), ddlDepartment.Text, time1, time2, rblProjectA.Text);
            LbRowsCountView.Text = "共查到" + tcount + "行数据";
            // The pager appears only when the total is more than one page. For example, 45 rows at
            // 20 per page get a pager, while 20 rows do not.
            if (tcount > PageRows)
            {
                // Uses the same keys that Page_Load reads back, so moving between pages keeps the
                // current search.
                var queryStr = "S=" + Server.UrlEncode(tbStaff.Text.Trim()) + "&D=" + Server.UrlEncode(ddlDepartment.Text) + "&Dt1=" + Server.UrlEncode(date1.Text.Trim()) + "&Dt2=" + Server.UrlEncode(date2.Text.Trim()) + "&P=" + Server.UrlEncode(rblProjectA.Text) + "&";
                allowpage.InnerHtml = LsPublicBLL.Allowpage(tcount, PageRows, PageNum, System.IO.Path.GetFileName(Request.Path), queryStr);
            }
            else
            {
                allowpage.InnerHtml = "";
            }
        }

        protected void CheckBox2CheckedChanged(object sender, EventArgs e)
        {
            // The header check box sets every row check box to its own state, except in the last
            // two rows, whose selection control ShowA hides.
            var cbJ = (CheckBox)GridView1.HeaderRow.FindControl("CheckBox2");

            if (cbJ.Checked == true)
            {
                for (var i = 0; i < GridView1.Rows.Count - 2; i++)
                {
                    var cbQx = (CheckBox)GridView1.Rows[i].FindControl("CheckBox1");
                    cbQx.Checked = true;
                }
            }
            else
            {
                for (var i = 0; i < GridView1.Rows.Count - 2; i++)
                {
                    var cbQx = (CheckBox)GridView1.Rows[i].FindControl("CheckBox1");
                    cbQx.Checked = false;
                }
            }

        }

        protected void BtDelAllClick(object sender, EventArgs e)
        {
            // Deletes each checked row, one call per row, by the value in its hidden second cell
            // within the selected project. The grid is then rebuilt from page 1.
            for (var i = 0; i < GridView1.Rows.Count; i++)
            {
                var cb = (CheckBox)GridView1.Rows[i].FindControl("CheckBox1");
                if (cb.Checked == true)
                {
                    wageBLL.DelDataId(rblProjectA.Text, GridView1.Rows[i].Cells[1].Text.Trim());
                }
            }
            ShowA(1, Convert.ToInt16(DdlNum.SelectedItem.Value));
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Cell 1 holds the value that BtDelAllClick deletes by. It is hidden on every row
            // type, header included.
            e.Row.Cells[1].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division shares 100 among all cells, the hidden one included. With 7 cells,
            // each gets 14%.
            var width = 100 / e.Row.Cells.Count;
            for (var i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + width.ToString(mg.Cu()) + "%");
            } 
        }

        protected void RblProjectASelectedIndexChanged(object sender, EventArgs e)
        {
            // Changing project clears the grid, the count and the pager and resets every filter to
            // its default, but runs no query. The new project loads only when a query is made.
            Panel1.Visible = false;
            lbbiaoti.Text = rblProjectA.Text;
            GridView1.DataSource = null;
            GridView1.DataBind();
            LbRowsCountView.Text = "";
            allowpage.InnerHtml = "";

            ddlDepartment.ClearSelection();
            // Relies on SetDepAll having put at least one item in the department list on the first
            // request.
            ddlDepartment.Items[0].Selected = true;
            tbStaff.Text = "";
            date1.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd", mg.Cu());
            date2.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.Cu());
            plOutput.Visible = false;
        }

        protected void BtSmsviewClick(object sender, EventArgs e)
        {
            
        }

        protected void DdlSmsSelectedIndexChanged(object sender, EventArgs e)
        {
            
        }

        protected void BtSmsClick(object sender, EventArgs e)
        {
            
        }

        protected void BtSmsAllClick(object sender, EventArgs e)
        {
            
        }
    }
}
