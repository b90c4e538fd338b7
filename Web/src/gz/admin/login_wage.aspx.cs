/*
 * Shows one project's wage records with paging and filters for staff, department and a date range,
 * and lets the user export them to Excel, open them in a print page, or delete the rows they tick.
 * Only a session user whose rank contains one of the two checked rank strings gets past Page_Load.
 * On first load the project list, department list and SMS button are set up; if the query string
 * carries a Page number, the filters are restored from it and the list is shown at once. That
 * query string is the one viewList builds for its paging links. On every postback Page_Load copies
 * the filter controls into the fields, and then the button handlers fill the rest of the fields
 * and call viewList.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using GZ.BLL;
using GARTATRO.BLL;
using System.IO;
using System.Data;

namespace Web.gz.admin
{
    public partial class login_wage : System.Web.UI.Page
    {
        /// <summary>
        /// A new page instance is created for each request, so these helpers and the fields below
        /// hold nothing from one request to the next.
        /// </summary>
        GZ.BLL.GZ_Wage wageBLL = new GZ.BLL.GZ_Wage();
        GARTATRO.BLL.LS_Departmentandpost departBLL = new GARTATRO.BLL.LS_Departmentandpost();
        GZ.BLL.GZ_Project projectBLL = new GZ.BLL.GZ_Project();
        GARTATRO.BLL.LS_Allowpaging Allowpages = new GARTATRO.BLL.LS_Allowpaging();
        GARTATRO.BLL.LS_Sms smsBLL = new GARTATRO.BLL.LS_Sms();
        GARTATRO.BLL.LS_xls xlsBLL = new GARTATRO.BLL.LS_xls();
        /// <summary>
        /// The default instance is replaced with the session object once the session check passes.
        /// </summary>
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        lspublic lspub = new lspublic();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GZ.BLL.GZ_System gzsystemBLL = new GZ.BLL.GZ_System();

        /// <summary>
        /// Holds the current file name, which viewList uses as the target of the paging links.
        /// </summary>
        string strPageName = "";
        DataSet ds;
        string strStaff;
        string strProjectA;
        /// <summary>
        /// Rows per page. It comes from tbNum on postbacks and from the query string on paging
        /// links, and becomes 100 when the query string gives 0.
        /// </summary>
        int Record_Per_Page;
        /// <summary>
        /// Page number. Only the first-load path with a query string sets it, so on postbacks it
        /// stays 0 when viewList runs.
        /// </summary>
        int nPage;
        string strDepartment;
        string strDateStar;
        string strDateEnd;


        protected void Page_Load(object sender, EventArgs e)
        {
            // The session and rank are checked again on postbacks because every button handler
            // relies on mg and on the filter fields filled here. The project is not read here;
            // each handler reads rblProjectA itself.
            if (Page.IsPostBack == true)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/admin/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];
                if ((mg.mgrank.Contains("超级管理员") == false && mg.mgrank.Contains("工资管理员") == false))
                {
                    Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                    // Ending the response here stops any button handler from running for a user
                    // who lacks the rank.
                    Response.End();
                }
                // Text that is not a number makes Convert.ToInt32 throw a FormatException.
                Record_Per_Page = Convert.ToInt32(tbNum.Text.Trim(), mg.cu());
                strStaff = tbStaff.Text.Trim();
                strDepartment = ddlDepartment.Text;
                strDateStar = date1.Text.Trim();
                strDateEnd = date2.Text.Trim();
            }

            if (Page.IsPostBack == false)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/admin/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];
                if ((mg.mgrank.Contains("超级管理员") == false && mg.mgrank.Contains("工资管理员") == false))
                {
                    // On first load the page returns and still renders with empty lists while the
                    // script sends the parent window away.
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                    return;
                }
                //读取项目
                dsinfo = projectBLL.selecttree();
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                // A wage administrator sees only the projects whose comma-separated managers
                // column has an entry exactly equal to their login. For example, managers "a,b"
                // with login "b" matches, but " b" with a leading space does not, because the
                // entries are not trimmed. The break adds each project at most once.
                if (mg.mgrank.Contains("工资管理员") == true)
                {
                    rblProjectA.Items.Clear();
                    for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                    {
                        string[] manager = dsinfo.ds.Tables[0].Rows[i]["managers"].ToString().Split(',');
                        for (int h = 0; h < manager.Count(); h++)
                        {
                            if (manager[h] == mg.mglogin)
                            {
                                rblProjectA.Items.Add(dsinfo.ds.Tables[0].Rows[i]["project"].ToString());

                                break;
                            }
                        }
                    }
                    if (rblProjectA.Items.Count > 0)
                    {
                        rblProjectA.Items[0].Selected = true;
                    }
                    else
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('您暂时还没有管理权限，请联系超级管理员设置。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                        return;
                    }
                }
                else
                {
                    // Any other permitted rank gets every project, bound through the project
                    // column.
                    rblProjectA.DataSource = dsinfo.ds.Tables[0];
                    rblProjectA.DataTextField = "project";
                    rblProjectA.DataBind();
                    if (rblProjectA.Items.Count > 0)
                    {
                        rblProjectA.Items[0].Selected = true;
                    }
                    else
                    {
                        // No return follows this alert, so the department list and SMS setup below
                        // still run with an empty project list.
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请到模块管理中添加模块');window.location.href='login_projectA.aspx'</script>");
                    }
                }



                //读取部门
                dsinfo = departBLL.selectdepartment();
                ddlDepartment.DataSource = dsinfo.ds.Tables[0];
                ddlDepartment.DataTextField = "department";
                ddlDepartment.DataBind();
                // One extra item is added after the bound departments, and its text is passed to
                // the query as the department like any other item.
                ddlDepartment.Items.Add("所有");


                // Convert.ToInt32 returns 0 for a null string, so a request without a Page
                // parameter takes the default branch below.
                nPage = Convert.ToInt32(Request.QueryString["Page"], mg.cu());
                if (nPage > 0)
                {
                    Record_Per_Page = Convert.ToInt32(Request.QueryString["Record_Per_Page"], mg.cu());
                    if (Record_Per_Page == 0)
                    { Record_Per_Page = 100; }

                    // These parameter names match the ones viewList writes into its paging links,
                    // so a paging click brings back the same filters.
                    strStaff = Server.UrlDecode(Request.QueryString["staff"]);
                    strDepartment = Server.UrlDecode(Request.QueryString["dep"]);
                    strProjectA = Server.UrlDecode(Request.QueryString["pro"]);
                    strDateStar = Server.UrlDecode(Request.QueryString["star"]);
                    strDateEnd = Server.UrlDecode(Request.QueryString["end"]);
                    // viewList reads only the fields, so the controls can be refilled after it
                    // runs.
                    viewList();

                    date1.Text = strDateStar;
                    date2.Text = strDateEnd;
                    tbStaff.Text = strStaff;
                    tbNum.Text = Record_Per_Page.ToString();
                    ddlDepartment.Text = strDepartment;
                    rblProjectA.Text = strProjectA;
                }
                else
                {
                    // By default the date range runs from one month ago up to today.
                    date1.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd", mg.cu());
                    date2.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.cu());
                    lbbiaoti.Text = rblProjectA.Text;
                }
                //是否有发送工资条的权限                
                dsinfo = smsBLL.selectsmsset_status("T");
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    btSmsview.Visible = true;
                }
                else
                {
                    btSmsview.Visible = false;
                }
            }

        }

        protected void btnQuery_Click(object sender, EventArgs e)
        {
            // These lines refresh the filter fields from the controls, because the query button
            // must use the current input.
            Record_Per_Page = Convert.ToInt32(tbNum.Text.Trim(), mg.cu());
            strStaff = tbStaff.Text.Trim();
            strDepartment = ddlDepartment.Text;
            strDateStar = date1.Text.Trim();
            strDateEnd = date2.Text.Trim();
            strProjectA = rblProjectA.Text;

            DateTime dtEnd, dtStar;
            // Both dates must parse. If either one fails, the query stops with an alert.
            if (!DateTime.TryParse(strDateEnd, mg.cu(), System.Globalization.DateTimeStyles.None, out dtEnd) || !DateTime.TryParse(strDateStar, mg.cu(), System.Globalization.DateTimeStyles.None, out dtStar))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('日期格式不正确。')</script>");
                return;
            }
            TimeSpan daydif = dtEnd - dtStar;
            // If the settings table has no rows, the allowed span defaults to one year.
            int daymax = 1;

            dsinfo = gzsystemBLL.selectgzinfo();
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                try
                {
                    // The allowed span comes from daterangeadmin in the first settings row. A
                    // value that is not an integer stops the query with an alert.
                    daymax = Convert.ToInt32(dsinfo.ds.Tables[0].Rows[0]["daterangeadmin"].ToString().Trim(), mg.cu());
                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('数据库中最大查询时段设置有误，请重新设置。')</script>");
                    return;
                }
            }
            // The limit is daymax × 366 days. With daymax 2 the limit is 732, so a 740-day span is
            // refused and a 730-day span is allowed.
            if (daydif.Days > daymax * 366)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('查询时间间隔超过" + daymax.ToString() + "年。')</script>");
                return;
            }
            // nPage is 0 here, so the query asks for the page-0 result.
            viewList();
        }

        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The row's own background colour is stored in the client-side variable c, and
                // onmouseout puts it back.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        //工资导出Excel
        protected void btExcel_Click(object sender, EventArgs e)
        {
            strStaff = tbStaff.Text.Trim();
            strDepartment = ddlDepartment.Text;
            strDateStar = date1.Text.Trim();
            strDateEnd = date2.Text.Trim();

            // This overload takes no page size or page number, and the export runs only when
            // selectWage reports no error.
            dsinfo = wageBLL.selectWage(rblProjectA.Text, strStaff, strDepartment, strDateStar, strDateEnd);
            if (dsinfo.strException == null)
            {
                lspub.DtToExcel(dsinfo.ds.Tables[0], Page);
            }
        }

        //打印
        protected void btPrintView_Click(object sender, EventArgs e)
        {
            strStaff = tbStaff.Text.Trim();
            strDepartment = ddlDepartment.Text;
            strDateStar = date1.Text.Trim();
            strDateEnd = date2.Text.Trim();

            // The print page gets the filters as staff, dep and pro (URL-encoded), plus DateStar
            // and DateEnd, which are appended as typed.
            string url = "staff=" + Server.UrlEncode(strStaff) + "&dep=" + Server.UrlEncode(strDepartment) + "&pro=" + Server.UrlEncode(rblProjectA.Text) + "&";
            Response.Redirect("login_wageprint.aspx?" + url + "DateStar="+strDateStar+"&DateEnd="+strDateEnd);
        }

        //展示信息
        private void viewList()
        {
            // The query uses only the filter fields, so every caller sets strProjectA,
            // Record_Per_Page, nPage and the rest before calling this.
            dsinfo = wageBLL.selectWage(strProjectA, Record_Per_Page, nPage, strStaff, strDepartment, strDateStar, strDateEnd);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // dsrowscount is the total number of matching rows across all pages, not the number of
            // rows on this page.
            lbRowscountview.Text = "共查到 " + dsinfo.dsrowscount.ToString() + " 行数据。";

            ds = dsinfo.ds;
            // The last two grid rows have their first-cell control hidden below, so a result with
            // two rows or fewer is shown as empty and the output panel is hidden.
            if (ds.Tables[0].Rows.Count > 2)
            {
                GridView1.DataSource = ds;
                GridView1.DataBind();
                plOutput.Visible =true;
                Panel1.Visible = true;
                GridView1.Rows[GridView1.Rows.Count-1].Cells[0].Controls[0].Visible =false;//工资汇总表没有该按钮
                GridView1.Rows[GridView1.Rows.Count - 2].Cells[0].Controls[0].Visible = false;//全部工资表没有该按钮
            }
            else
            {
                plOutput.Visible =false;
                GridView1.DataSource = null;
                GridView1.DataBind();
                allowpage.InnerHtml = "";
            }
                       
            // Paging links appear only when the total is larger than the page size. For example,
            // 250 rows at 100 per page gives links, and their query string carries the filters
            // that Page_Load reads back.
            if (Record_Per_Page < dsinfo.dsrowscount)
            {
                strPageName = Path.GetFileName(Request.Path);
                string urlpart = "staff=" + Server.UrlEncode(strStaff) + "&dep=" + Server.UrlEncode(strDepartment) + "&pro=" + Server.UrlEncode(strProjectA) + "&star=" + Server.UrlEncode(strDateStar) + "&end=" + Server.UrlEncode(strDateEnd) + "&";

                GARTATRO.Model.allowpaging paging = Allowpages.AllowpageList(dsinfo.dsrowscount, Record_Per_Page, nPage, strPageName, urlpart);
                allowpage.InnerHtml = paging.strHtml;
            }
            else
            { allowpage.InnerHtml = ""; }

        }

        //全部选择
        protected void CheckBox2_CheckedChanged(object sender, EventArgs e)
        {
            // The header check box sets every row except the last two, the same two rows that
            // viewList treats as not deletable.
            CheckBox checkAll = (CheckBox)GridView1.HeaderRow.FindControl("CheckBox2");
            if (checkAll.Checked)
            {
                for (int i = 0; i < GridView1.Rows.Count-2; i++)
                {
                    CheckBox ch = (CheckBox)GridView1.Rows[i].FindControl("CheckBox1");
                    ch.Checked = true;
                }
            }
            else
            {
                for (int i = 0; i < GridView1.Rows.Count-2; i++)
                {
                    CheckBox ch = (CheckBox)GridView1.Rows[i].FindControl("CheckBox1");
                    ch.Checked = false;
                }
            }
        }

        //删除勾选项
        protected void btDelAll_Click(object sender, EventArgs e)
        {
            //获取是否有勾选的部件
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                // This loop covers every row, including the last two, and deletes one row per
                // call. The ID is taken from Cells[1], the column that RowCreated hides.
                CheckBox ch = (CheckBox)GridView1.Rows[i].FindControl("CheckBox1");
                if (ch.Checked == true)
                {
                    trinfo = wageBLL.delDataId(rblProjectA.Text, GridView1.Rows[i].Cells[1].Text.Trim());
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        // The loop stops at the first error, and any rows deleted before it stay
                        // deleted.
                        return;
                    }
                }

            }

            //刷新数据
            Record_Per_Page = Convert.ToInt32(tbNum.Text.Trim());
            // After deleting, the filters are read again and the list is reloaded at nPage 0.
            strStaff = tbStaff.Text.Trim();
            strDepartment = ddlDepartment.Text;
            strDateStar = date1.Text.Trim();
            strDateEnd = date2.Text.Trim();
            strProjectA = rblProjectA.Text;
            viewList();
        }

        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // This runs for every row type, so the header cell of that column is hidden too.
            e.Row.Cells[1].Visible = false;   //隐藏工资原始数据ID
        }

        //切换模块自动查询
        protected void rblProjectA_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Changing the project clears the grid and resets the filters to their defaults
            // without running a query. The user has to press the query button again.
            Panel1.Visible = false;

            lbbiaoti.Text = rblProjectA.Text;
            GridView1.DataSource = null;
            GridView1.DataBind();
            lbRowscountview.Text = "";
            allowpage.InnerHtml = "";

            ddlDepartment.ClearSelection();
            // The first department item is selected again, which clears any earlier choice.
            ddlDepartment.Items[0].Selected = true;
            tbStaff.Text = "";
            date1.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd", mg.cu());
            date2.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.cu());
            // The page size goes back to the same 100 that Page_Load uses when none is given.
            tbNum.Text = "100";
            plOutput.Visible = false;


        }

        protected void btSmsview_Click(object sender, EventArgs e)
        {

        }

        protected void ddlSms_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        protected void btSms_Click(object sender, EventArgs e)
        {

        }

        protected void btSmsAll_Click(object sender, EventArgs e)
        {

        }

    }
}
