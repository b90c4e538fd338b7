/*
 * Lists a department's attendance records for review, and lets the user correct a row's lateness
 * and leave figures or mark every listed row in one step. The page runs only when network
 * attendance is switched on and the session manager has attendance departments. On a first load it
 * either rebuilds the filters and page number from a paging link's query string and shows the
 * list, or fills in a default one-month date range. On a postback, Page_Load copies the filters
 * from the form controls into the fields before any button or grid handler runs, and those
 * handlers then call ViewList. ViewList queries one page of records, builds paging links that
 * carry the filters, and writes the values it used back into the controls.
 */
using System;
using System.Web.UI.WebControls;  //button label image
using System.Web.UI.HtmlControls;

using KQ.BLL; 
using GARTATRO.BLL; 
using GARTATRO.Model;
namespace Web.kq.show
{

    public partial class DeAttLisTCheck : System.Web.UI.Page            //部门考勤列表
    {
        private readonly LSPermission lsPBLL = new LSPermission();    //定义LS_Permission
        private readonly KQAttendanceList attendancelistBLL = new KQAttendanceList(); //定义KQ_AttendanceList 
        private readonly LSPublic LSPublicBLL = new LSPublic();    //定义LS_Public
        private readonly KQSystem kqsystemBLL = new KQSystem();    //定义KQ_System
        /// <summary>
        /// Reused for both the system-settings read and the attendance query, so its contents
        /// depend on which call ran last.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();     //定义数据集信息
        private TransitInfo trinfo = new TransitInfo();
        private Mg mg = new Mg();                              //定义Mg
        /// <summary>
        /// A new page instance is created for every request, so these filter fields start empty
        /// each time and are filled either from the query string or from the form in Page_Load.
        /// </summary>
        private string strStaff;
        private int Record_Per_Page;
        /// <summary>
        /// Stays 0 unless a Page query-string value is present.
        /// </summary>
        private int nPage;
        private string strDepartment;
        private string strDateStar;
        private string strDateEnd;
        private string strCheck;
        private string strPageName;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                // Response.Redirect with one argument ends the response, so the cast below never
                // runs without a session manager.
                if (Session["mg"] == null) Response.Redirect("/Default.aspx");
                mg = (Mg)Session["mg"];

                lbRowscountview.Text = "";

                //判断网络考勤是否启用
                dsinfo = kqsystemBLL.SelectKqInfo();
                // If the settings read fails, the method returns with no message and leaves pl as
                // it is.
                if (dsinfo.StrException == null)//成功
                {
                    // An empty settings table falls through and the page carries on as if the
                    // feature were enabled.
                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                    {
                        if (dsinfo.Ds.Tables[0].Rows[0]["netatt"].ToString().Trim() == "T")//启用
                        {
                            pl.Visible = true;
                        }
                        else
                        {
                            pl.Visible = false;
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('系统未启用网络考勤功能，考勤审核功能关闭。')</script>");
                            return;
                        }
                    }
                }
                else
                {
                    return;
                }
                //考勤管理的部门
                string[] sDt = lsPBLL.GetDepartment(mg.MgId, "考勤");
                if (sDt.Length > 0)
                {
                    ddlDepartment.DataSource = sDt;
                    ddlDepartment.DataBind();

                    // "所有" is added only when the count for ls_department equals the number of
                    // departments this manager may see, that is, when they manage all of them.
                    if (LSPublicBLL.Rows("ls_department") == ddlDepartment.Items.Count)//添加“所有”
                    {
                        ddlDepartment.Items.Add("所有");
                    }
                }
                else//没有管理权限
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('您没有管理权限。')</script>");
                    pl.Visible = false;
                    return;
                }
                // Convert.ToInt32 returns 0 for a null string, so a missing Page parameter means a
                // fresh visit. A non-numeric value throws.
                nPage = Convert.ToInt32(Request.QueryString["Page"], mg.Cu());
                if (nPage > 0)//翻页
                {
                    this.strStaff = Server.UrlDecode(Request.QueryString["staff"]);
                    this.strDepartment = Server.UrlDecode(Request.QueryString["dep"]);
                    this.strCheck = Server.UrlDecode(Request.QueryString["check"]);
                    this.strDateStar = Request.QueryString["strDateStar"];
                    this.strDateEnd = Request.QueryString["strDateEnd"];
                    // A department from the URL is applied only if it is one of this manager's
                    // listed items.
                    if ((this.strDepartment != null) && (ddlDepartment.Items.FindByText(this.strDepartment) != null))
                    {
                        ddlDepartment.Text = this.strDepartment;
                    }
                    // Reads the department back from the dropdown, so the query can only use a
                    // listed department. A rejected URL value falls back to the dropdown's current
                    // selection.
                    this.strDepartment = ddlDepartment.Text;
                    ViewList();
                }
                else
                {
                    // Default range runs from one month before now up to today, formatted in the
                    // manager's culture.
                    date1.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd", mg.Cu());
                    date2.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.Cu());
                }
            }
            else
            {
                if (Session["mg"] == null) Response.Redirect("/Default.aspx");
                mg = (Mg)Session["mg"];
                // Permission is checked again on every postback, and Response.End stops the page
                // before any handler runs.
                if (lsPBLL.GetDepartment(mg.MgId, "考勤").Length == 0)//没有管理权限
                {
                    this.Response.Write("<script>alert('您没有管理权限。')</script>");
                    this.Response.End();
                }
                // Throws if the rows-per-page box is empty or not numeric.
                Record_Per_Page = Convert.ToInt32(tbNum.Text.Trim(), mg.Cu());
                this.strStaff = tbStaff.Text.Trim();
                this.strDepartment = ddlDepartment.Text;
                this.strCheck = ddlCheck.Text;
                this.strDateStar = date1.Text.Trim();
                this.strDateEnd = date2.Text.Trim();
            }
        }
        #region 按钮事件
        protected void BtnQueryClick(object sender, EventArgs e)
        {
            this.strStaff = tbStaff.Text.Trim();
            this.strDepartment = ddlDepartment.Text;
            this.strCheck = ddlCheck.Text;
            this.strDateStar = date1.Text.Trim();
            this.strDateEnd = date2.Text.Trim();

            DateTime dtEnd, dtStar;
            // Both dates are parsed with the manager's culture. Because of short-circuiting, the
            // start date is parsed only when the end date is valid.
            if (!DateTime.TryParse(this.strDateEnd, mg.Cu(), System.Globalization.DateTimeStyles.None, out dtEnd) || !DateTime.TryParse(this.strDateStar, mg.Cu(), System.Globalization.DateTimeStyles.None, out dtStar))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('日期格式不正确。')</script>");
                return;
            }
            // Spans of up to 366 days pass, so a leap year fits. A span of 367 days is rejected,
            // and an end date before the start gives a negative span that passes.
            if ((dtEnd - dtStar).Days > 366)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查询间隔不要超过一年。')</script>");
                return;
            }
            ViewList();
        }
        #endregion
        #region GridView处理
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The previous background colour is saved in a page-wide script variable c, which
                // onmouseout restores.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        #endregion
        #region 自定义事件方法
        private void ViewList()
        {
            Record_Per_Page = 100;
            // A page-size value in the query string takes priority over the text box.
            if (Request.QueryString["Record_Per_Page"] != null)
            {
                Record_Per_Page = Convert.ToInt32(Request.QueryString["Record_Per_Page"], mg.Cu());
            }
            else
            {
                Record_Per_Page = Convert.ToInt32(tbNum.Text, mg.Cu());
            }
            if (Request.QueryString["Page"] != null)
            {
                nPage = Convert.ToInt32(Request.QueryString["Page"], mg.Cu());
            }
            // Returns one page of rows in Ds, plus the total match count in DsRowsCount.
            dsinfo = attendancelistBLL.SelectAttendance(Record_Per_Page, nPage, strStaff, strDepartment, strDateStar, strDateEnd, strCheck);
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
            }
            else
            {
                lbRowscountview.Text = "共查到 " + dsinfo.DsRowsCount.ToString() + " 行数据。";
                // Paging links appear only when the matches exceed one page. For example, 250 rows
                // at 100 per page get links, while 80 rows clear them.
                if (Record_Per_Page < dsinfo.DsRowsCount)
                {
                    strPageName = System.IO.Path.GetFileName(Request.Path);
                    // The filters are URL-encoded so that Page_Load can decode them on the next
                    // visit. The trailing "&" lets more parameters follow.
                    string strToPage = "staff=" + Server.UrlEncode(this.strStaff) + "&dep=" + Server.UrlEncode(strDepartment) + "&check=" + Server.UrlEncode(strCheck) + "&strDateStar=" + Server.UrlEncode(this.strDateStar) + "&strDateEnd=" + Server.UrlEncode(this.strDateEnd) + "&";
                    allowpage.InnerHtml = LSPublicBLL.Allowpage(dsinfo.DsRowsCount, Record_Per_Page, nPage, strPageName, strToPage);
                }
                else
                {
                    allowpage.InnerHtml = "";
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    if (ddlCheck.Text == "未审核")
                    {
                        btCheck_All.Visible = true;
                    }
                    GridView1.DataSource = dsinfo.Ds;
                    GridView1.DataBind();

                    // Writes the values actually used back into the controls, so the form matches
                    // what a paging link requested.
                    ddlDepartment.Text = this.strDepartment;
                    tbNum.Text = Record_Per_Page.ToString(mg.Cu());
                    tbStaff.Text = this.strStaff;
                    ddlCheck.Text = this.strCheck;
                    date1.Text = this.strDateStar;
                    if (string.IsNullOrEmpty(this.strDateStar))
                    {
                        date1.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd", mg.Cu());
                    }
                    date2.Text = this.strDateEnd;
                    if (string.IsNullOrEmpty(this.strDateEnd))
                    {
                        date2.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.Cu());
                    }
                }
                else
                {
                    // With no rows, the grid is bound to null and the paging links are cleared.
                    btCheck_All.Visible = false;
                    GridView1.DataSource = null;
                    GridView1.DataBind();
                    allowpage.InnerHtml = "";
                }
            }
        }
        #endregion
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Cell 0 holds the record key that both update calls read.
            e.Row.Cells[0].Visible = false; //隐藏序号列
            // This runs for header rows as well as data rows, so the heading of cell 17 is hidden
            // together with its data. Every row needs at least 18 cells.
            if (ddlCheck.Text == "所有")
            {
                e.Row.Cells[17].Visible = false; //审核人信息，所有时隐藏
            }
            else
            {
                e.Row.Cells[17].Visible = true;
            }
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division, so 18 cells give 5% each and the widths total only 90%.
            int iCellWidth = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; ++i)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + iCellWidth.ToString(mg.Cu()) + "%");
            }
        }

        protected void GridView1_RowEditing(object sender, GridViewEditEventArgs e)
        {
            // The edit index is set before validation and rebinding, so ViewList renders that row
            // in edit mode.
            GridView1.EditIndex = e.NewEditIndex;
            this.strStaff = tbStaff.Text.Trim();
            this.strDepartment = ddlDepartment.Text;
            this.strCheck = ddlCheck.Text;
            this.strDateStar = date1.Text.Trim();
            this.strDateEnd = date2.Text.Trim();

            DateTime dtEnd, dtStar;
            if (!DateTime.TryParse(this.strDateEnd, mg.Cu(), System.Globalization.DateTimeStyles.None, out dtEnd) || !DateTime.TryParse(this.strDateStar, mg.Cu(), System.Globalization.DateTimeStyles.None, out dtStar))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('日期格式不正确。')</script>");
                return;
            }
            if ((dtEnd - dtStar).Days > 366)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查询间隔不要超过一年。')</script>");
                return;
            }
            ViewList();
        }

        protected void GridView1_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            GridView1.EditIndex = -1;
            ViewList();
        }

        protected void GridView1_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            int iTDLeave, iEaStop;
            // Each edited cell from 9 to 16 must have a TextBox as its second control. Empty or
            // non-numeric text makes the conversion throw.
            iTDLeave = Convert.ToInt32(((TextBox)GridView1.Rows[e.RowIndex].Cells[9].Controls[1]).Text.Trim(), mg.Cu());
            iEaStop = Convert.ToInt32(((TextBox)GridView1.Rows[e.RowIndex].Cells[10].Controls[1]).Text.Trim(), mg.Cu());

            decimal dSumLeave;
            decimal dAnLeave;
            decimal dSiLeave;
            decimal dBiLeave;
            decimal dOtLeave;
            decimal dFuLeave;
            decimal dPeLeave;

            dAnLeave = Convert.ToDecimal(((TextBox)GridView1.Rows[e.RowIndex].Cells[11].Controls[1]).Text.Trim(), mg.Cu());
            dSiLeave = Convert.ToDecimal(((TextBox)GridView1.Rows[e.RowIndex].Cells[12].Controls[1]).Text.Trim(), mg.Cu());
            dBiLeave = Convert.ToDecimal(((TextBox)GridView1.Rows[e.RowIndex].Cells[13].Controls[1]).Text.Trim(), mg.Cu());
            dOtLeave = Convert.ToDecimal(((TextBox)GridView1.Rows[e.RowIndex].Cells[14].Controls[1]).Text.Trim(), mg.Cu());
            dFuLeave = Convert.ToDecimal(((TextBox)GridView1.Rows[e.RowIndex].Cells[15].Controls[1]).Text.Trim(), mg.Cu());
            dPeLeave = Convert.ToDecimal(((TextBox)GridView1.Rows[e.RowIndex].Cells[16].Controls[1]).Text.Trim(), mg.Cu());

            // Total leave for the day. For example, 0.5 + 0.5 = 1 passes only with zero lateness
            // and early leave, while 0.5 + 0.75 = 1.25 is rejected.
            dSumLeave = dAnLeave + dSiLeave + dBiLeave + dOtLeave + dFuLeave + dPeLeave;
            if (dSumLeave > 1)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('假期天数和超过1天。')</script>");
                return;
            }
            else if (dSumLeave == 1)
            {
                if (iTDLeave > 0 || iEaStop > 0)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('假期天数为1整天，不应再有迟到或早退。')</script>");
                    return;
                }
            }
            // The row is identified by the text of hidden cell 0, and the edited counts are passed
            // in column order.
            trinfo = attendancelistBLL.UpdateAtendanceList(GridView1.Rows[e.RowIndex].Cells[0].Text, iTDLeave, iEaStop, dAnLeave, dSiLeave, dBiLeave, dOtLeave, dFuLeave, dPeLeave);
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
            }
            else
            {
                // Edit mode is left only when the save succeeds, so after an error the row stays
                // editable with the user's input.
                GridView1.EditIndex = -1;
                ViewList();
            }
        }

        protected void BtCheckAllClick(object sender, EventArgs e)
        {
            // Covers only the rows bound to the grid, which means the current page of results.
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                trinfo = attendancelistBLL.UpdateAtendanceList(GridView1.Rows[i].Cells[0].Text);
            }
            // Rebinds so the rows that were just marked reflect their new state under the current
            // filter.
            ViewList();
        }
    }
}
