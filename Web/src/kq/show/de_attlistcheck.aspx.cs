/*
 * Serves a page where a manager reviews staff attendance records and edits or bulk-updates them.
 * Page_Load checks the session and the network-attendance switch, fills the department list from
 * the user's permissions and restores any paged query from the URL. On a postback it reloads the
 * filter fields from the form controls before an event handler runs. Every query and edit ends in
 * viewList, which reads those shared fields, fetches one page of records, builds the pager links
 * and writes the filters back to the controls.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Web.kq.show
{
    public partial class de_attlistcheck : System.Web.UI.Page
    {
        GARTATRO.BLL.LS_Permission lsPBLL = new GARTATRO.BLL.LS_Permission();
        GARTATRO.BLL.LS_Departmentandpost departBLL = new GARTATRO.BLL.LS_Departmentandpost();
        KQ.BLL.KQ_Attendancelist attendancelistBLL = new KQ.BLL.KQ_Attendancelist();
        GARTATRO.BLL.LS_Allowpaging Allowpages = new GARTATRO.BLL.LS_Allowpaging();
        GARTATRO.BLL.LS_xls xlsBLL = new GARTATRO.BLL.LS_xls();
        KQ.BLL.KQ_System kqsystemBLL = new KQ.BLL.KQ_System();
        /// <summary>
        /// Shared result holders that are reassigned by each business-layer call. A non-null
        /// strException on them signals failure, and the code then alerts and stops.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();

        /// <summary>
        /// Filter and paging values shared between Page_Load, the event handlers and viewList,
        /// which reads them when it queries.
        /// </summary>
        private string strStaff;    //工号或姓名拆分
        private int Record_Per_Page;
        private int nPage;
        private string strDepartment;  //部门拆分
        private string strDateStar;
        private string strDateEnd;
        private string strCheck;   //审核拆分
        private string strPageName;

        protected void Page_Load(object sender, EventArgs e)
        {
            // A first request sets up the controls and may replay a query from the pager URL; a
            // postback only reloads the filters and checks permission again.
            if (!this.Page.IsPostBack)
            {
                #region 判断session
                if (Session["mg"] == null)
                {
                    // Response.Redirect(string) ends the response, so the session cast below runs
                    // only when a session object exists.
                    Response.Redirect("/default.aspx");
                }
                #endregion

                mg = (GARTATRO.Model.mg)Session["mg"];
                lbRowscountview.Text = "";
                //判断是否用网络考勤
                dsinfo = kqsystemBLL.selectkqinfo();
                // If the settings read fails, the page returns without showing a message and the
                // panel keeps its markup default; if it returns no rows, execution falls through
                // unchanged.
                if ( dsinfo.strException != null)
                {
                    return;
                }
                else
                {
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        // Only the value "T" enables the panel; any other value hides it and stops
                        // the page load.
                        if (dsinfo.ds.Tables[0].Rows[0]["netatt"].ToString().Trim() == "T")
                        {
                            this.pl.Visible = true;
                        }
                        else
                        {
                            this.pl.Visible = false;
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('系统未启用网络考勤功能，考勤审核功能关闭。')</script>");
                            return;
                        }
                    }
                }

                // Each permission row becomes one dropdown entry, shown through its
                // managedepartment column; no rows means no management rights.
                dsinfo = lsPBLL.selectPermission_staff(mg.mgid, "考勤");
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    this.ddlDepartment.DataSource = dsinfo.ds.Tables[0];
                    this.ddlDepartment.DataTextField = "managedepartment";
                    this.ddlDepartment.DataBind();
                    dsinfo = departBLL.selectdepartment();
                    if (dsinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                        return;
                    }
                    // "所有" is added only when the user manages as many departments as exist, e.g.
                    // 5 permission rows against 5 departments, so that only such users can query
                    // all of them.
                    if (dsinfo.ds.Tables[0].Rows.Count == this.ddlDepartment.Items.Count)
                    {
                        this.ddlDepartment.Items.Add("所有");
                    }
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('您没有管理权限。')</script>");
                    this.pl.Visible = false;
                    return;
                }


                #region //判断是否是第一次做且分页选录
                // Convert.ToInt32 returns 0 for a null string, so a missing Page parameter marks a
                // first visit rather than a pager click.
                nPage = Convert.ToInt32(Request.QueryString["Page"], mg.cu());
                if (nPage > 0)
                {
                    // These parameters come from the query string that viewList builds for the
                    // pager links.
                    strStaff = Server.UrlDecode(Request.QueryString["staff"]);

                    strDepartment = Server.UrlDecode(Request.QueryString["dep"]);

                    strCheck = Server.UrlDecode(Request.QueryString["check"]);

                    strDateStar = Request.QueryString["strDateStar"];
                    strDateEnd = Request.QueryString["strDateEnd"];

                    if (strDepartment != null)
                    {
                        // A department is applied only if it is in the user's own list; otherwise
                        // the query uses whatever the dropdown already shows.
                        if (ddlDepartment.Items.FindByText(strDepartment) != null)
                            ddlDepartment.Text = strDepartment;
                    }
                    strDepartment = ddlDepartment.Text;
                    viewList();
                }
                else
                {
                    // With no query replayed, the date range defaults to one month back through
                    // today.
                    date1.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd", mg.cu());
                    date2.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.cu());
                }
                #endregion
                return;
            }
            else
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];
                dsinfo = lsPBLL.selectPermission_staff(mg.mgid, "考勤");
                // Permission is checked again on every postback, and Response.End stops the page
                // before any handler runs.
                if (dsinfo.strException != null || dsinfo.ds.Tables[0].Rows.Count == 0)
                {
                    this.Response.Write("<script>alert('您没有管理权限。')</script>");
                    this.Response.End();
                }
                // Text in tbNum that is not a number throws FormatException here.
                Record_Per_Page = Convert.ToInt32(tbNum.Text.Trim(), mg.cu());
                strStaff = tbStaff.Text.Trim();
                strDepartment = ddlDepartment.Text;
                strCheck = ddlCheck.Text;
                strDateStar = date1.Text.Trim();
                strDateEnd = date2.Text.Trim();
            }
        }

        protected void btnQuery_Click(object sender, EventArgs e)
        {
            // The staff box may hold either a name or a staff number.
            strStaff = tbStaff.Text.Trim();  //找到姓名还有一个工号
            strDepartment = ddlDepartment.Text;
            strCheck = ddlCheck.Text;
            strDateStar = date1.Text.Trim();
            strDateEnd = date2.Text.Trim();

            DateTime dtEnd, dtStar;
            // Both dates must parse with the user's culture. The range may span up to 366 days, so
            // 2024-01-01 to 2025-01-01 (366) passes and 2024-01-01 to 2025-01-02 (367) is
            // rejected.
            if (!DateTime.TryParse(strDateEnd, mg.cu(), System.Globalization.DateTimeStyles.None, out dtEnd) || !DateTime.TryParse(strDateStar, mg.cu(), System.Globalization.DateTimeStyles.None, out dtStar))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('日期格式不正确。')</script>");
                return;
            }
            //时间间隔不可超过1年
            if ((dtEnd - dtStar).Days > 366)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查询间隔不要超过一年。')</script>");
                return;
            }

            viewList();
        }

        /// <summary>
        /// Saves the row's colour in the script variable c on hover and restores it on mouse-out.
        /// </summary>
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)//鼠标经过改变图表颜色
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        private void viewList()
        {
            // The starting value of 100 is always replaced, by the URL's Record_Per_Page if
            // present and by tbNum otherwise.
            Record_Per_Page = 100;
            if (Request.QueryString["Record_Per_Page"] != null)
            {
                Record_Per_Page = Convert.ToInt32(Request.QueryString["Record_Per_Page"], mg.cu());
            }
            else
            {
                Record_Per_Page = Convert.ToInt32(tbNum.Text, mg.cu());
            }
            // A pager click carries Page in the URL; otherwise nPage keeps the value it already
            // has, which is 0 on a postback.
            if (Request.QueryString["Page"] != null)
            {
                nPage = Convert.ToInt32(Request.QueryString["Page"], mg.cu());
            }

            // Returns the requested page of rows in ds and the total match count in dsrowscount.
            dsinfo = attendancelistBLL.selectAttendance(Record_Per_Page, nPage, strStaff, strDepartment, strDateStar, strDateEnd, strCheck);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }

            lbRowscountview.Text = "共查到 " + dsinfo.dsrowscount + " 行数据。";
            // Pager links are built only when there are more rows than fit on one page: 250
            // matches at 100 per page gives a pager, 80 matches clears it.
            if (Record_Per_Page < dsinfo.dsrowscount)
            {
                strPageName = System.IO.Path.GetFileName(Request.Path);

                // Each filter value is URL-encoded so that Page_Load can decode and replay it, and
                // the trailing '&' leaves the string open for more parameters.
                string tmpUrl = "staff=" + Server.UrlEncode(strStaff) + "&dep=" + Server.UrlEncode(strDepartment) + "&check=" + Server.UrlEncode(strCheck) + "&strDateStar=" + Server.UrlEncode(strDateStar) + "&strDateEnd=" + Server.UrlEncode(strDateEnd) + "&";

                GARTATRO.Model.allowpaging pinfo = Allowpages.AllowpageList(dsinfo.dsrowscount, Record_Per_Page, nPage, strPageName, tmpUrl);
                this.allowpage.InnerHtml = pinfo.strHtml;
            }
            else
            {
                this.allowpage.InnerHtml = "";
            }

            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // The batch button is turned on only under the "未审核" filter; the empty-result
                // branch below is where it is turned off.
                if (this.ddlCheck.Text == "未审核") btCheck_All.Visible = true;   //批量审核按钮显隐
                this.GridView1.DataSource = dsinfo.ds;
                this.GridView1.DataBind();

                // Writing the filters back to the controls lets a pager click, an edit or a cancel
                // postback repeat the same query.
                ddlDepartment.Text = strDepartment;
                tbNum.Text = Record_Per_Page.ToString(mg.cu());
                tbStaff.Text = strStaff;
                ddlCheck.Text = strCheck;
                date1.Text = strDateStar;
                // Empty or missing dates fall back to the same one-month default as the first
                // visit.
                if (strDateStar == "" || strDateStar == null)
                {
                    date1.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd", mg.cu());
                }
                date2.Text = strDateEnd;
                if (strDateEnd == "" || strDateEnd == null)
                {
                    date2.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.cu());
                }
            }
            else
            {
                btCheck_All.Visible = false;
                this.GridView1.DataSource = null;
                this.GridView1.DataBind();
                this.allowpage.InnerHtml = "";
            }
        }

        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Cell 0 holds the record key that RowUpdating and the batch button read from each
            // row.
            e.Row.Cells[0].Visible = false;  //记录不显示
            // Column 17 is shown only when a specific review status is selected, not for "所有".
            if (this.ddlCheck.Text == "所有")
            {
                e.Row.Cells[17].Visible = false;
            }
            else
            {
                e.Row.Cells[17].Visible = true;
            }
        }

        protected void GridView1_RowEditing(object sender, GridViewEditEventArgs e)
        {
            // The edit index is set before viewList rebinds, so the row opens in edit mode, but
            // only if the same date checks as a query pass.
            GridView1.EditIndex = e.NewEditIndex;
            strStaff = tbStaff.Text.Trim();  //找到姓名还有一个工号
            strDepartment = ddlDepartment.Text;
            strCheck = ddlCheck.Text;
            strDateStar = date1.Text.Trim();
            strDateEnd = date2.Text.Trim();

            DateTime dtEnd, dtStar;
            if (!DateTime.TryParse(strDateEnd, mg.cu(), System.Globalization.DateTimeStyles.None, out dtEnd) || !DateTime.TryParse(strDateStar, mg.cu(), System.Globalization.DateTimeStyles.None, out dtStar))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('日期格式不正确。')</script>");
                return;
            }
            //时间间隔不可超过1年
            if ((dtEnd - dtStar).Days > 366)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查询间隔不要超过一年。')</script>");
                return;
            }
            viewList();
        }

        protected void GridView1_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            // An index of -1 leaves edit mode, and the rebind redraws every row as read-only.
            GridView1.EditIndex = -1;
            viewList();
        }

        protected void GridView1_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            // The edit cells 9–16 are read by position, and each one's second control is cast to
            // TextBox; non-numeric text throws during conversion.
            int late = Convert.ToInt32(((TextBox)GridView1.Rows[e.RowIndex].Cells[9].Controls[1]).Text.Trim(), mg.cu());      //迟到次数
            int early = Convert.ToInt32(((TextBox)GridView1.Rows[e.RowIndex].Cells[10].Controls[1]).Text.Trim(), mg.cu());    //早退次数
            decimal tours = Convert.ToDecimal(((TextBox)GridView1.Rows[e.RowIndex].Cells[11].Controls[1]).Text.Trim(), mg.cu());   //周计划内外
            decimal public1 = Convert.ToDecimal(((TextBox)GridView1.Rows[e.RowIndex].Cells[12].Controls[1]).Text.Trim(), mg.cu());  //公休调休
            decimal annual = Convert.ToDecimal(((TextBox)GridView1.Rows[e.RowIndex].Cells[13].Controls[1]).Text.Trim(), mg.cu());   //年休假
            decimal sick = Convert.ToDecimal(((TextBox)GridView1.Rows[e.RowIndex].Cells[14].Controls[1]).Text.Trim(), mg.cu());      //病假
            decimal affair = Convert.ToDecimal(((TextBox)GridView1.Rows[e.RowIndex].Cells[15].Controls[1]).Text.Trim(), mg.cu());    //事假
            decimal abs = Convert.ToDecimal(((TextBox)GridView1.Rows[e.RowIndex].Cells[16].Controls[1]).Text.Trim(), mg.cu());       //旷工

            // The six leave amounts, counted in days, must not add up to more than one day. For
            // example 0.5 annual plus 0.75 sick gives 1.25 and is rejected.
            decimal vocation = tours + public1 + annual + sick + affair + abs; //判断假期天数之和

            if (vocation > 1)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('假期天数和超过1天。')</script>");
                return;
            }
            // A total of exactly 1, such as 0.5 annual plus 0.5 sick, is a full day's leave, so
            // late and early counts must both be 0.
            if (vocation == 1)
            {
                if (late > 0 || early > 0)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('假期天数为1整天，不应再有迟到或早退。')</script>");
                    return;
                }
            }
            // The record is identified by the text of the key cell 0, and the validated values are
            // saved.
            trinfo = attendancelistBLL.updateAtendancelist(GridView1.Rows[e.RowIndex].Cells[0].Text, late, early, tours, public1, annual, sick, affair, abs);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            //修改已经结束
            this.GridView1.EditIndex = -1; //退出编辑状态
            // Leaving edit mode before rebinding shows the saved values as read-only.
            viewList();
        }

        protected void btCheck_All_Click(object sender, EventArgs e)
        {
            // Rows holds only the records bound for the current page, so the one-argument update
            // runs once per shown record key; trinfo is overwritten on each pass.
            for (int i = 0; i < this.GridView1.Rows.Count; i++)
            {
                trinfo = attendancelistBLL.updateAtendancelist(GridView1.Rows[i].Cells[0].Text);
            }
            // Rebinding reruns the current filters, so the list shows the records after the
            // update.
            viewList();
        }

    }
}
