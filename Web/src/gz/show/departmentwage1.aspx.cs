/*
 * Code-behind for a wage-detail query page. The user picks a project, unit category, department,
 * staff filter and date range, and gets a paged grid, a print view or an .xls download. On first
 * load it lists the projects the user has a permission link to. Failing that, unit-level ranks see
 * unit-managed projects. It then fills categories and departments. A Page value in the query
 * string rebuilds an earlier query from the URL, which is how viewList's paging links work. The
 * filter fields are plain instance fields, so they live only for one request and are refilled each
 * time from the controls or the URL.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Text;
using LS;


namespace Web.gz.show
{
    public partial class departmentwage1 : System.Web.UI.Page
    {
        private string strProjectA;
        private string strDateStar;
        private string strDateEnd;
        private string strStaff;
        private int Record_Per_Page;//每页显示的行数
        /// <summary>
        /// Page number from the query string. It is 0 on a fresh load and on every postback,
        /// because fields are not kept between requests.
        /// </summary>
        private int nPage;
        private string strDepartment;
        private string strIndustry;
        private string strPageName;

        private lspublic lspub = new lspublic();
        private GARTATRO.BLL.LS_Allowpaging Allowpages = new GARTATRO.BLL.LS_Allowpaging();
        private GZ.BLL.GZ_System systemBLL = new GZ.BLL.GZ_System();
        private System.Data.DataSet ds = new System.Data.DataSet();
        /// <summary>
        /// Overwritten by most BLL calls; each caller checks strException before touching ds.
        /// </summary>
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        private GZ.BLL.GZ_Project projectBLL = new GZ.BLL.GZ_Project();
        private GARTATRO.BLL.LS_xls xlsBLL = new GARTATRO.BLL.LS_xls();
        private GARTATRO.BLL.LS_Departmentandpost departBLL = new GARTATRO.BLL.LS_Departmentandpost();
        private GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();
        private GZ.BLL.GZ_Wage wageBLL = new GZ.BLL.GZ_Wage();
        private GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        private GZ.BLL.GZ_Permission gzpermissionBLL = new GZ.BLL.GZ_Permission();


        #region Page_Load
        /// <summary>
        /// Page_Load
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Redirect ends the response by default, so the cast below only runs when a session
            // user exists. Every event handler relies on mg being set here.
            if (Session["mg"] == null) Response.Redirect("../../default.aspx");
            mg = (GARTATRO.Model.mg)Session["mg"];

            if (this.Page.IsPostBack == false)
            {
                dsinfo.ds = null;
                dsinfo = projectBLL.selecttree();
                if (dsinfo.strException != null) { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    DataTable dt = dsinfo.ds.Tables[0];
                    // Each project costs its own permission lookup. Only projects with at least
                    // one link row for this user are listed.
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        trinfo = gzpermissionBLL.selectconn(mg.mgid, dt.Rows[i]["project"].ToString().Trim());
                        if (trinfo.strException != null) { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); return; }
                        if (trinfo.rowscount > 0)
                        {
                            rblProjectA.Items.Add(dt.Rows[i]["project"].ToString().Trim());
                        }
                    }
                    // With permissioned projects, the first one is preselected and its allowed
                    // unit categories fill ddlIndustry from the 单位类别 column. Departments are then
                    // loaded for the first category.
                    if (rblProjectA.Items.Count > 0)
                    {
                        rblProjectA.Items[0].Selected = true;
                        dsinfo = gzpermissionBLL.selectpermission(mg.mgid, rblProjectA.SelectedValue);
                        if (dsinfo.strException != null) { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
                        if (dsinfo.ds.Tables[0].Rows.Count > 0)
                        {
                            ddlIndustry.DataSource = dsinfo.ds.Tables[0];
                            ddlIndustry.DataTextField = "单位类别";
                            ddlIndustry.DataBind();
                            if (ddlIndustry.Items.Count > 0) viewDepartment();
                        }
                    }
                    else
                    {
                        // When no project has a permission link, only the ranks 单位管理 and 单位查看 get
                        // projects, and only those whose management column is 单位. Their category
                        // and department lists are fixed to the user's own mgind and mgdep. Any
                        // other rank gets an empty project list.
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            if (mg.mgrank == "单位管理" || mg.mgrank == "单位查看")
                            {
                                if (dt.Rows[i]["management"].ToString().Trim() == "单位") rblProjectA.Items.Add(dt.Rows[i]["project"].ToString().Trim());
                            }
                        }
                        if (rblProjectA.Items.Count > 0)
                        {
                            rblProjectA.Items[0].Selected = true;
                            ddlIndustry.Items.Add(mg.mgind);
                            ddlDepartment.Items.Add(mg.mgdep);
                        }
                    }
                }
                else
                {
                    // When there are no projects at all, an alert sends the parent frame back to
                    // the main navigation page. The rest of this load still runs.
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('暂时没有工资数据');window.parent.location.href='../../navigation/yw/main.aspx'</script>");
                }
                // Convert.ToInt32 of a missing key gives 0, so only a link carrying Page of 1 or
                // more takes this branch. A non-numeric value throws.
                nPage = Convert.ToInt32(Request.QueryString["Page"]);
                if (nPage > 0)
                {
                    Record_Per_Page = Convert.ToInt32(Request.QueryString["Record_Per_Page"]);
                    // A missing or zero per-page value falls back to 20 rows.
                    if (Convert.ToInt32(Request.QueryString["Record_Per_Page"]) == 0)
                        Record_Per_Page = 20;//每页显示的行数
                    strStaff = Server.UrlDecode(Request.QueryString["staff"]);
                    strDepartment = Server.UrlDecode(Request.QueryString["dep"]);
                    strIndustry = Server.UrlDecode(Request.QueryString["ind"]);
                    strProjectA = Server.UrlDecode(Request.QueryString["pro"]);
                    strDateStar = Server.UrlDecode(Request.QueryString["star"]);
                    strDateEnd = Server.UrlDecode(Request.QueryString["end"]);
                    // The URL's project is selected only if it is still in this user's list;
                    // otherwise the first project stays selected. viewList reads the project from
                    // rblProjectA, not from strProjectA.
                    if (rblProjectA.Items.FindByValue(strProjectA) != null) rblProjectA.SelectedValue = strProjectA;
                    // viewList runs before the text boxes are refilled below because it works from
                    // the fields just read from the URL, not from the controls.
                    viewList();
                    date1.Text = strDateStar;
                    date2.Text = strDateEnd;
                    tbStaff.Text = strStaff;
                    tbNum.Text = Record_Per_Page.ToString();
                    // Setting Text on a list selects the item whose value matches.
                    ddlIndustry.Text = strIndustry;
                    ddlDepartment.Text = strDepartment;
                }
                else
                {
                    date1.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd");
                    date2.Text = DateTime.Now.ToString("yyyy-MM-dd");
                    // strProjectA has not been set in this request, so the title shows only the
                    // suffix.
                    lbbiaoti.Text = strProjectA + "明细表";

                }

            }
        }
        #endregion

        #region GridView1_RowDataBound
        /// <summary>
        /// GridView1_RowDataBound
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Only data rows get hover handlers. The browser-global variable c keeps the old
            // colour on mouseover so mouseout can restore it.
            if (e.Row.RowType == DataControlRowType.DataRow)
            { 
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        #endregion
        #region btnQuery_Click
        /// <summary>
        /// btnQuery_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnQuery_Click(object sender, EventArgs e)
        {
            // tbNum must hold an integer, or Convert.ToInt32 throws. nPage stays 0 on this
            // postback.
            Record_Per_Page = Convert.ToInt32(tbNum.Text.Trim());
            strStaff = tbStaff.Text.Trim();
            strIndustry = ddlIndustry.Text;
            strDepartment = ddlDepartment.Text;
            strDateStar = date1.Text.Trim();
            strDateEnd = date2.Text.Trim();
            DateTime dtEnd, dtStar;
            // Both dates must parse. An end date before the start date gives a negative span,
            // which passes the limit check below.
            if (!DateTime.TryParse(strDateEnd, out dtEnd) || !DateTime.TryParse(strDateStar, out dtStar))
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('日期格式不正确。')</script>");
                return;
            }
            TimeSpan ts = dtEnd - dtStar;
            // Defaults to one year when the settings table returns no rows.
            int ix = 1;
            //系统设置
            dsinfo = systemBLL.selectgzinfo();
            if (dsinfo.strException != null) { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                try
                {
                    // daterangeadmin is a year count. Text that does not convert to a short stops
                    // the query with an alert.
                    ix = Convert.ToInt16(dsinfo.ds.Tables[0].Rows[0]["daterangeadmin"].ToString().Trim());
                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('数据库中最大查询时段设置有误，请重新设置。')</script>"); return;
                }
            }
            // A year is counted as 366 days, so ix = 2 allows up to 732 days between the dates.
            if (ts.Days > ix * 366)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查询时间间隔超过" + ix.ToString() + "年。')</script>"); return;
            }
            viewList();
        }
        #endregion

        #region btPrintView_Click
        /// <summary>
        /// btPrintView_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btPrintView_Click(object sender, EventArgs e)
        {
            strProjectA = rblProjectA.Text;
            strStaff = tbStaff.Text.Trim();
            strIndustry = ddlIndustry.Text;
            strDepartment = ddlDepartment.Text;
            strDateStar = date1.Text.Trim();
            strDateEnd = date2.Text.Trim();
            // Unlike viewList's links, the print page gets DateStar and DateEnd keys with the
            // dates unencoded. Server.Transfer runs that page within this request, so the browser
            // URL does not change.
            string nCondition = "staff=" + Server.UrlEncode(strStaff) + "&ind=" + Server.UrlEncode(strIndustry) + "&dep=" + Server.UrlEncode(strDepartment) + "&pro=" + Server.UrlEncode(strProjectA) + "&";
            Server.Transfer("departmentwageprint.aspx?" + nCondition + "DateStar=" + strDateStar + "&DateEnd=" + strDateEnd);
        }
        #endregion

        #region 导出excel方法
        /// <summary>
        /// 导出excel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btExcel_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null) Response.Redirect("../../default.aspx");
            mg = (GARTATRO.Model.mg)Session["mg"];

            strProjectA = rblProjectA.Text;
            strStaff = tbStaff.Text.Trim();
            strIndustry = ddlIndustry.Text;
            strDepartment = ddlDepartment.Text;
            strDateStar = date1.Text.Trim();
            strDateEnd = date2.Text.Trim();
            // This overload takes the category but no paging, so the export holds every matching
            // row rather than the shown page.
            dsinfo = wageBLL.selectWage(strProjectA, strStaff, strDepartment, strIndustry, strDateStar, strDateEnd);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
            }
            else
            {
                ds = dsinfo.ds;

                // Export files go into a temp folder under the path from lspub.filemappath(),
                // which is created on first use.
                string Path = lspub.filemappath() + "temp";//导出文件目录
                if (!Directory.Exists(Path)) Directory.CreateDirectory(Path);


                // The file name is the timestamp to the second followed by Next(9999), a number
                // from 0 to 9998 without padding.
                string url = Path + "\\" + DateTime.Now.ToString("yyyyMMddHHmmss") + new Random().Next(9999).ToString() + ".xls";//设置文件名                    
                try
                {
                    trinfo = xlsBLL.Write_excel(ds, url);
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); return;
                    }

                    // The workbook written by Write_excel is read back whole and sent as an
                    // attachment named by the URL-encoded title. The temp file stays on disk.
                    using (FileStream stream = new FileStream(url, FileMode.OpenOrCreate))
                    {
                        Response.Clear();
                        Response.Buffer = true;
                        Response.Charset = "GB2312";
                        Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode("工资明细表", System.Text.Encoding.UTF8) + ".xls");
                        Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                        Response.ContentType = "application/ms-excel";//设置输出文件类型为excel文件。 
                        byte[] buffer = new byte[(int)stream.Length];
                        stream.Read(buffer, 0, (int)stream.Length);
                        Response.BinaryWrite(buffer);
                        Response.Flush();
                        // Response.End stops the request here, so the Close and Dispose calls
                        // after it are not reached; the using block disposes the stream as that
                        // exception unwinds.
                        Response.End();
                        stream.Close();
                        stream.Dispose();
                    }
                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('导出失败。')</script>"); return;
                }
            }
        }
        #endregion
        #region rblProjectA_SelectedIndexChanged
        /// <summary>
        /// rblProjectA_SelectedIndexChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void rblProjectA_SelectedIndexChanged(object sender, EventArgs e)
        {
            // mg was already loaded from the session by Page_Load, which runs before this event.
            trinfo = gzpermissionBLL.selectconn(mg.mgid, rblProjectA.SelectedValue);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // Same rule as the first load: a permission link gives the allowed categories,
            // otherwise both lists are fixed to the user's own category and department.
            if (trinfo.rowscount > 0)
            {
                dsinfo = gzpermissionBLL.selectpermission(mg.mgid, rblProjectA.SelectedValue);
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    ddlIndustry.Items.Clear();
                    ddlIndustry.DataSource = dsinfo.ds.Tables[0];
                    ddlIndustry.DataTextField = "单位类别";
                    ddlIndustry.DataBind();
                    if (ddlIndustry.Items.Count > 0) viewDepartment();
                }
            }
            else
            {
                ddlIndustry.Items.Clear();
                ddlDepartment.Items.Clear();
                ddlIndustry.Items.Add(mg.mgind);
                ddlDepartment.Items.Add(mg.mgdep);
            }
            // strProjectA is not set in this handler either, so the title gets only the suffix.
            lbbiaoti.Text = strProjectA + "明细表";
            // Clears the grid, row count, pager and export panel so no results from the previous
            // project remain. The filters then reset to their first-load defaults: last month to
            // today, 20 rows.
            GridView1.DataSource = null;
            GridView1.DataBind();
            lbRowscountview.Text = "";
            allowpage.InnerHtml = "";
            ddlDepartment.ClearSelection();
            ddlDepartment.Items[0].Selected = true;
            tbStaff.Text = "";
            date1.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd");
            date2.Text = DateTime.Now.ToString("yyyy-MM-dd");
            tbNum.Text = "20";
            plOutput.Visible = false;

        }
        #endregion

        #region GridView1_RowCreated
        /// <summary>
        /// Hides the first cell of each row as it is created, header included, so that column is
        /// bound but never shown.
        /// </summary>
        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
        }
        #endregion

        #region 显示数据
        /// <summary>
        /// 显示数据
        /// </summary>
        private void viewList()
        {
            // Re-checks the session user, then takes the project from rblProjectA and asks for one
            // page of rows using the current filter fields.
            if (Session["mg"] == null) Response.Redirect("../../default.aspx");
            mg = (GARTATRO.Model.mg)Session["mg"];
            strProjectA = rblProjectA.Text;
            // This paged overload takes no category; strIndustry only ends up in the paging links.
            dsinfo = wageBLL.selectWage(strProjectA, Record_Per_Page, nPage, strStaff, strDepartment, strDateStar, strDateEnd);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return;
            }
            lbRowscountview.Text = "共查到 " + dsinfo.dsrowscount.ToString() + " 行数据。";
            ds = dsinfo.ds;
            // The grid and the export panel appear only when the returned page has more than two
            // rows. With two or fewer, the grid and pager are cleared.
            if (ds.Tables[0].Rows.Count > 2)
            {
                plOutput.Visible = true;
                GridView1.DataSource = ds;
                GridView1.DataBind();
            }
            else
            {
                plOutput.Visible = false;
                GridView1.DataSource = null;
                GridView1.DataBind();
                allowpage.InnerHtml = "";
            }


            // The pager appears only when the total exceeds the page size; for example, 45 rows at
            // 20 per page gives a pager. Its links carry every filter URL-encoded under the keys
            // Page_Load reads back (staff, ind, dep, pro, star, end), alongside Page and
            // Record_Per_Page.
            if (Record_Per_Page < dsinfo.dsrowscount)//总数超过每页行数时，显示翻页控件
            {
                // Only the file name is kept, so the links point at this same page.
                strPageName = Path.GetFileName(Request.Path);//获取参数中的文件名称

                string nCondition;
                nCondition = "staff=" + Server.UrlEncode(strStaff) + "&ind=" + Server.UrlEncode(strIndustry) + "&dep=" + Server.UrlEncode(strDepartment) + "&pro=" + Server.UrlEncode(strProjectA) + "&star=" + Server.UrlEncode(strDateStar) + "&end=" + Server.UrlEncode(strDateEnd) + "&";
                GARTATRO.Model.allowpaging paging = Allowpages.AllowpageList(dsinfo.dsrowscount, Record_Per_Page, nPage, strPageName, nCondition);
                allowpage.InnerHtml = paging.strHtml;

            }
            else allowpage.InnerHtml = "";//不足时删除原有的翻页控件，不然仍会在页面上存在之前的翻页控件。
        }
        #endregion

        #region ddlIndustry_SelectedIndexChanged
        protected void ddlIndustry_SelectedIndexChanged(object sender, EventArgs e)
        {
            viewDepartment();
        }
        #endregion

        #region 显示部门
        /// <summary>
        /// 显示部门
        /// </summary>
        private void viewDepartment()
        {
            // Rebuilds the departments for the selected category from the department column. No
            // lookup runs when the category is 所有. The 所有 entry is appended last in every case, so
            // the list is never left empty.
            ddlDepartment.Items.Clear();
            if (ddlIndustry.Text != "所有")
            {
                dsinfo = departBLL.selectdepartment(ddlIndustry.Text);
                ddlDepartment.DataSource = dsinfo.ds.Tables[0];
                ddlDepartment.DataTextField = "department";
                ddlDepartment.DataBind();
            }
            ddlDepartment.Items.Add("所有");
        }
        #endregion

    }
}
