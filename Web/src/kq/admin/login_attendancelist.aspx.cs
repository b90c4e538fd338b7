/*
 * Lists attendance summary rows for attendance administrators, filtered by staff, department and
 * date range, with paging, Excel export, a print view and bulk delete. A first request that
 * carries a Page query value rebuilds the filter from the query string and calls viewList. A first
 * request without it only fills in default dates. On postbacks Page_Load reloads the filter fields
 * from the form controls before any button handler runs, and the handlers then query through
 * KQ_Attendancelist. viewList reads the shared filter fields, binds the grid, builds paging links
 * that carry the filter in the query string, and writes the filter back into the controls.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;

namespace Web.kq.admin
{
    public partial class login_attendancelist : System.Web.UI.Page
    {
        /// <summary>
        /// Business-layer objects used for the department list, attendance queries and deletes, and
        /// paging HTML.
        /// </summary>
        GARTATRO.BLL.LS_Departmentandpost departBLL = new GARTATRO.BLL.LS_Departmentandpost();
        KQ.BLL.KQ_Attendancelist attendancelistBLL = new KQ.BLL.KQ_Attendancelist();
        GARTATRO.BLL.LS_Allowpaging Allowpages = new GARTATRO.BLL.LS_Allowpaging();
        GARTATRO.BLL.LS_xls xlsBLL = new GARTATRO.BLL.LS_xls();

        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        lspublic lspub = new lspublic();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        /// <summary>
        /// Filter and paging state for one request. A new page instance handles each request, so
        /// these fields start empty or zero every time and must be filled before viewList runs.
        /// </summary>
        string strStaff;
        int Record_Per_Page;
        int nPage;
        string strDepartment;
        string strDateStar;
        string strDateEnd;
        string strPageName;
        

       

        protected void Page_Load(object sender, EventArgs e)
        {
            // The first request and postbacks fill the filter from different sources: the query
            // string on the first request and the form controls on postbacks.
            if (!Page.IsPostBack)
            {
                // A request without a session object under "mg" is sent to the admin login page.
                if (Session["mg"] == null)
                {
                    Response.Redirect("/admin/default.aspx");
                }


                mg = (GARTATRO.Model.mg)Session["mg"];
                // Only ranks containing 超级管理员 or 考勤管理员 may use the page. Any other rank gets an
                // alert, and the parent frame is sent to the main page.
                if ((!mg.mgrank.Contains("超级管理员")) && (!mg.mgrank.Contains("考勤管理员")))
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                    return;
                }


                // Binds the department names from the first table's "department" column. "所有" is
                // then appended as the last item and is passed to the query as strDepartment like
                // any other name.
                dsinfo = departBLL.selectdepartment();
                ddlDepartment.DataSource = dsinfo.ds.Tables[0];
                ddlDepartment.DataTextField = "department";
                ddlDepartment.DataBind();
                ddlDepartment.Items.Add("所有");

                // Convert.ToInt32 returns 0 for a missing value, so a plain first visit takes the
                // else branch. With "?Page=3", nPage is 3 and the list is loaded at once.
                nPage = Convert.ToInt32(Request.QueryString["Page"], mg.cu());
                if (nPage > 0)
                {
                    // Defaults to 20 rows per page unless the link supplies Record_Per_Page.
                    Record_Per_Page = 20;
                    if (Request.QueryString["Record_Per_Page"] != null)
                    {
                        Record_Per_Page = Convert.ToInt32(Request.QueryString["Record_Per_Page"], mg.cu());
                    }


                    // These keys match the ones viewList writes into its paging links, so
                    // following a link restores the same filter.
                    strStaff = Server.UrlDecode(Request.QueryString["staff"]);
                    strDepartment = Server.UrlDecode(Request.QueryString["dep"]);
                    strDateStar = Server.UrlDecode(Request.QueryString["star"]);
                    strDateEnd = Server.UrlDecode(Request.QueryString["end"]);

                    viewList();
                }
                else
                {
                    // The default range runs from one month ago to today, in yyyy-MM-dd.
                    date1.Text = System.DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd", mg.cu());
                    date2.Text = System.DateTime.Now.ToString("yyyy-MM-dd", mg.cu());

                }
            }
            else
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/admin/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];
                if ((!mg.mgrank.Contains("超级管理员")) && (!mg.mgrank.Contains("考勤管理员")))
                {
                    Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                    Response.End();
                }
                // Expects tbNum to hold digits. Convert.ToInt32 throws on any other text. nPage is
                // not set on this path and stays 0.
                Record_Per_Page = Convert.ToInt32(tbNum.Text.Trim(), mg.cu()); ;
                // Filled here because Page_Load runs before the click handlers, so viewList also
                // has a filter when a handler does not set one.
                strStaff = tbStaff.Text.Trim();
                strDepartment = ddlDepartment.Text;
                strDateStar = date1.Text.Trim();
                strDateEnd = date2.Text.Trim();
            }
        }

        protected void btnQuery_Click(object sender, EventArgs e)
        {
            strStaff = tbStaff.Text.Trim();
            strDepartment = ddlDepartment.Text;
            strDateStar=date1.Text.Trim();
            strDateEnd=date2.Text.Trim();

            DateTime dtEnd, dtStar;
            // Both dates must parse; otherwise the user gets an alert and no query runs.
            if (!DateTime.TryParse(strDateEnd, mg.cu(), System.Globalization.DateTimeStyles.None, out dtEnd) || !DateTime.TryParse(strDateStar, mg.cu(), System.Globalization.DateTimeStyles.None, out dtStar))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('日期格式不正确。')</script>");
                return;
            }
            // Only end minus start is limited. A 367-day span is refused and 366 is allowed. An
            // end date before the start gives a negative span, which passes this check.
            if ((dtEnd - dtStar).Days > 366)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('查询间隔不要超过一年。')</script>");
                return;
            }

            viewList();
        }
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Adds a hover highlight to data rows only. The original colour is saved in the
            // page-level script variable c and restored on mouse out.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                //当鼠标移开时，索引行改变背景色 
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

                

            }
        }


        protected void btExcel_Click(object sender, EventArgs e)
        {
            strStaff = tbStaff.Text.Trim();
            strDepartment = ddlDepartment.Text;
            strDateStar = date1.Text.Trim();
            strDateEnd = date2.Text.Trim();

            // Uses the overload without paging, so every matching row is exported. A BLL error
            // ends the click silently.
            dsinfo = attendancelistBLL.selectAttendance(strStaff, strDepartment,strDateStar, strDateEnd);
            if (dsinfo.strException == null)
            {
                lspub.DtToExcel(dsinfo.ds.Tables[0], this.Page);
            }
        }

        protected void btPrintView_Click(object sender, EventArgs e)
        {
            strStaff = tbStaff.Text.Trim();
            strDepartment = ddlDepartment.Text;
            strDateStar = date1.Text.Trim();
            strDateEnd = date2.Text.Trim();

            // Staff and department are URL-encoded, while the dates are passed as typed under
            // DateStar and DateEnd. PageType=attendancelist makes the print page run the matching
            // summary query.
            string strurl = "staff=" + Server.UrlEncode(strStaff) + "&dep=" + Server.UrlEncode(strDepartment) + "&";

            Response.Redirect("login_attendanceprint.aspx?" + strurl + "DateStar=" + strDateStar + "&DateEnd=" + strDateEnd+"&PageType=attendancelist");
        }
        private void viewList()
        {
            

            // Fetches one page using Record_Per_Page and nPage. dsrowscount carries the total
            // number of matches for the count label and the paging.
            dsinfo = attendancelistBLL.selectAttendance(Record_Per_Page, nPage, strStaff, strDepartment,strDateStar,strDateEnd);
            if (dsinfo.strException != null)
            {
                // On a BLL error the message is shown and the grid keeps whatever it held before.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;

            }
         

            //总行数
            lbRowscountview.Text = "共查到 " + dsinfo.dsrowscount.ToString() + " 行数据。";

            //翻页
            if (Record_Per_Page < dsinfo.dsrowscount)
            {
                // Paging is only built when the total exceeds the page size. For example, 45 rows
                // at 20 per page get links and 20 rows do not. The links point back to this page,
                // so the first-request branch of Page_Load rebuilds the state from them.
                strPageName = System.IO.Path.GetFileName(Request.Path);
                string fyurl = "staff=" + Server.UrlEncode(strStaff) + "&dep=" + Server.UrlEncode(strDepartment) + "&star=" + Server.UrlEncode(strDateStar) + "&end=" + Server.UrlEncode(strDateEnd) + "&";

                // Builds the paging HTML from the total, page size, current page, page name and
                // the query prefix that carries the filter.
                GARTATRO.Model.allowpaging ap = Allowpages.AllowpageList(dsinfo.dsrowscount, Record_Per_Page, nPage, strPageName, fyurl);
               
                allowpage.InnerHtml = ap.strHtml;
            }
            else
            {
                allowpage.InnerHtml = "";
            }
           
            //查询有结果
            if (dsinfo.ds.Tables[0].Rows.Count > 2)
            {
                // Reached only for more than two rows, so a table of one or two rows is shown as
                // having no records. The last two bound rows have their first cell's control
                // hidden, and CheckBox2_CheckedChanged also skips them.
                GridView1.DataSource = dsinfo.ds;
                GridView1.DataBind();

                plOutput.Visible = true;
                Panel1.Visible = true;
                GridView1.Rows[GridView1.Rows.Count - 1].Cells[0].Controls[0].Visible = false;
                GridView1.Rows[GridView1.Rows.Count - 2].Cells[0].Controls[0].Visible = false;


                // Writes the filter used for this result back into the controls, so the form
                // matches the list after a paging link load.
                ddlDepartment.Text = strDepartment;
                tbNum.Text=Record_Per_Page.ToString(mg.cu());
                tbStaff.Text = strStaff;

                date1.Text = strDateStar;
                // Empty dates are replaced with the same defaults as a first visit.
                if (string.IsNullOrWhiteSpace(strDateStar))
                {
                    date1.Text = System.DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd", mg.cu());
                }
                date2.Text = strDateEnd;
                if (string.IsNullOrWhiteSpace(strDateEnd))
                {
                    date2.Text = System.DateTime.Now.ToString("yyyy-MM-dd", mg.cu());
                }

               
            }
            else
            {//没有记录
                // The no-result case hides the output panel, empties the grid and clears any
                // paging links.
                plOutput.Visible = false;
               
                GridView1.DataSource = null;
                GridView1.DataBind();

                allowpage.InnerHtml = "";
            }
        }

        protected void CheckBox2_CheckedChanged(object sender, EventArgs e)
        {
            // The header checkbox sets every row's CheckBox1 to its own state, except the last two
            // rows.
            if (((CheckBox)GridView1.HeaderRow.FindControl("CheckBox2")).Checked)
            {
                for (int i = 0; i < GridView1.Rows.Count - 2; i++)
                {
                    ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = true;

                }
            }
            else
            {
                for (int i = 0; i < GridView1.Rows.Count - 2; i++)
                {
                    ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = false;

                }
            }

        }

        protected void btDelAll_Click(object sender, EventArgs e)
        {
            // Deletes each checked row by the id in cell 1. The first failure shows its message
            // and stops, and rows deleted before it stay deleted. Afterwards the list is reloaded
            // with the current filter.
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked)
                {
                   
                    trinfo = attendancelistBLL.del_id(Convert.ToInt32(GridView1.Rows[i].Cells[1].Text.Trim(), mg.cu()));
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }

                }
            }
            strStaff = tbStaff.Text.Trim();
            strDepartment = ddlDepartment.Text;
            strDateStar = date1.Text.Trim();
            strDateEnd = date2.Text.Trim();
            viewList();
        }

        //序号列
        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides column 1 on every row type, including the header. btDelAll_Click still reads
            // the id from that cell.
            e.Row.Cells[1].Visible = false;

        }


    }
}
