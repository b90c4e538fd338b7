/*
 * Serves an admin page that lists attendance detail records filtered by staff text, department and
 * a date range, with paging, Excel export, a print-view redirect and bulk deletion. Page_Load
 * first requires a session user whose rank contains one of two administrator titles; anyone else
 * is redirected or the response is ended. On a first load it either restores the filters from the
 * query string, when Page is above zero, and runs viewList, or it fills in default dates. On a
 * postback it copies the filter controls into the private fields that the click handlers and
 * viewList read. viewList is the one path that queries, binds GridView1, builds the pager links
 * and writes the filters back into the controls.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Web.kq.admin
{
    public partial class login_attendance : System.Web.UI.Page
    {
        GARTATRO.BLL.LS_Departmentandpost departBLL = new GARTATRO.BLL.LS_Departmentandpost();
        KQ.BLL.KQ_Attendancedetails attendancedetailsBLL = new KQ.BLL.KQ_Attendancedetails();
        GARTATRO.BLL.LS_Allowpaging Allowpages = new GARTATRO.BLL.LS_Allowpaging();
        GARTATRO.BLL.LS_xls xlsBLL = new GARTATRO.BLL.LS_xls();
        DataSet ds = new DataSet();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        lspublic lspub = new lspublic();
        /// <summary>
        /// These fields hold state for one request only, because ASP.NET creates a new page
        /// instance per request. Page_Load or a click handler fills them, then viewList reads them.
        /// </summary>
        private string strStaff;    //工号或姓名拆分
        private int Record_Per_Page;
        private int nPage;
        private string strDepartment="";   //部门拆分
        private string strDateStar;
        private string strDateEnd;
        private string strPageName = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            // Cleared on every request, so a count from an earlier query does not stay on screen
            // when this request runs no query.
            this.lbRowscountview.Text = "";

                if ( Session["mg"]==null)
                {
                    
                    Response.Redirect("/admin/default.aspx");
                    
                }
                else
                {
                    mg = (GARTATRO.Model.mg)Session["mg"];

                    // The rank is matched by substring, so any rank text containing either title
                    // passes. Others get an alert, the parent frame is sent to the main page, and
                    // the response ends before any data loads.
                    if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("考勤管理员"))
                    {
                           Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                        Response.End();
                        return;
                    }
                }

            if (!this.Page.IsPostBack)
            {
                
            

                //基本数据
                dsinfo = departBLL.selectdepartment();
                ddlDepartment.DataSource = dsinfo.ds.Tables[0];
                ddlDepartment.DataTextField = "department";
                ddlDepartment.DataBind();
                // Appended after the bound department names, so it is always the last entry in the
                // list.
                ddlDepartment.Items.Add("所有");

                #region //判断是否是第一次做且分页选录
                // Convert.ToInt32 returns 0 for a missing Page parameter, so a plain first visit
                // takes the else branch. Pager links carry Page above zero together with the
                // encoded filters that the lines below decode.
                nPage = Convert.ToInt32(Request.QueryString["Page"],mg.cu());
                if (nPage > 0)
                {
                    strStaff =  Server.UrlDecode(Request.QueryString["staff"]);

                    strDepartment =  Server.UrlDecode(Request.QueryString["dep"]);

                    strDateStar  =  Server.UrlDecode(Request.QueryString["star"]);
                    strDateEnd  = Server.UrlDecode(Request.QueryString["end"]);

                    // The page size defaults to 20 unless the query string supplies
                    // Record_Per_Page.
                    Record_Per_Page = 20;
                    if (Request.QueryString["Record_Per_Page"] != null)
                    {
                        Record_Per_Page = Convert.ToInt32(Request.QueryString["Record_Per_Page"],mg.cu());
                    }

                    viewList();
                }
                else
                {
                    // The default range on a first visit runs from one month ago to today.
                    date1.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd", mg.cu());
                    date2.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.cu());
                }
                #endregion
                return;
            }
            else
            {
                // tbNum must hold an integer here, or Convert.ToInt32 throws. nPage is only set on
                // a first load, so on every postback it keeps its default of 0.
                Record_Per_Page = Convert.ToInt32(tbNum.Text.Trim(),mg.cu());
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
            strDateStar = date1.Text.Trim();
            strDateEnd = date2.Text.Trim();

            DateTime dtEnd, dtStar;
            // Both dates must parse with the same format provider, or the query is refused before
            // anything is bound.
            if (!DateTime.TryParse(strDateEnd, mg.cu(), System.Globalization.DateTimeStyles.None, out dtEnd) || !DateTime.TryParse(strDateStar, mg.cu(), System.Globalization.DateTimeStyles.None, out dtStar))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('日期格式不正确。')</script>");
                return;
            }
            //时间间隔不可超过1年
            if ((dtEnd - dtStar).Days > 366)
            {
                // Reached when the span exceeds 366 whole days. For example, 2023-01-01 to
                // 2024-01-02 is 366 days and passes, while 2023-01-01 to 2024-01-03 is 367 and
                // lands here.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查询间隔不要超过一年。')</script>");
                return;
            }

            viewList();
        }
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)//鼠标经过改变图表颜色
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // On mouseover the current colour is saved in the script variable c, and on
                // mouseout it is restored from c, so each row returns to its own colour.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        protected void btExcel_Click(object sender, EventArgs e)
        {
            strStaff = tbStaff.Text.Trim();
            strDepartment = ddlDepartment.Text;
            strDateStar = date1.Text.Trim();
            strDateEnd = date2.Text.Trim();

            // This overload takes no page size or page number, so the export covers every matching
            // row, not just the current page. If the query reports an exception, nothing is
            // written.
            dsinfo = attendancedetailsBLL.selectAttendancedetails(strStaff, strDepartment, strDateStar, strDateEnd);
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

            // Only staff and department go through UrlEncode. The dates are appended under the
            // names DateStar and DateEnd, unlike the star and end names that pager links use.
            string tmpUrl = "staff="+Server.UrlEncode(strStaff)+"&dep="+Server.UrlEncode(strDepartment) + "&";

            Response.Redirect("login_attendanceprint.aspx?" + tmpUrl + "DateStar=" + strDateStar + "&DateEnd=" + strDateEnd + "&PageType=attendance");
        }


        private void viewList()
        {
            //基本数据
            dsinfo = attendancedetailsBLL.selectAttendancedetails(Record_Per_Page, nPage, strStaff, strDepartment, strDateStar, strDateEnd);
            // On a query error the message is shown in an alert, and the grid, pager and controls
            // keep their previous state.
            if(dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }

            this.lbRowscountview.Text = "共查到 " + dsinfo.dsrowscount + " 行数据。";
            // Pager links appear only when the rows exceed one page. For example, 45 rows at 20
            // per page get links, while 15 rows clear the cell. tmpUrl carries the filters so the
            // next request's Page_Load can restore them.
            if (dsinfo.dsrowscount > Record_Per_Page)
            {
                string tmpUrl = "staff=" + Server.UrlEncode(strStaff) + "&dep=" + Server.UrlEncode(strDepartment) + "&star=" + Server.UrlEncode(strDateStar) + "&end=" + Server.UrlEncode(strDateEnd) + "&";


                GARTATRO.Model.allowpaging pinfo = Allowpages.AllowpageList(dsinfo.dsrowscount, Record_Per_Page, nPage, strPageName, tmpUrl);
                this.allowpage.InnerHtml = pinfo.strHtml;
            }
            else
            {
                this.allowpage.InnerHtml = "";
            }

            this.GridView1.DataSource = dsinfo.ds;
            this.GridView1.DataBind();
            // The filters are written back into the controls only when rows come back, and blank
            // dates are replaced with the same defaults as a first visit. An empty result hides
            // the output panel and the delete button.
            if (GridView1.Rows.Count > 0)
            {
                this.plOutput.Visible = true;
                this.btDelAll.Visible = true;
                ddlDepartment.Text = strDepartment;
                tbNum.Text = Record_Per_Page.ToString();
                tbStaff.Text = strStaff;
                date1.Text = strDateStar;
                if (strDateStar == "" || strDateStar == null)
                {
                    date1.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd");
                }
                date2.Text = strDateEnd;
                if (strDateEnd == "" || strDateEnd == null)
                {
                    date2.Text = DateTime.Now.ToString("yyyy-MM-dd");
                }
            }
            else
            {
                this.plOutput.Visible = false;
                this.btDelAll.Visible = false;
            }
        }

        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Runs for header, data and footer rows alike and hides column 1, which holds the
            // record id. btDelAll still reads the id from this cell.
            e.Row.Cells[1].Visible = false;  //id不显示


        }

        /// <summary>
        /// The header checkbox sets CheckBox1 in every row of the current page only, and each data
        /// row must contain CheckBox1 or the cast fails.
        /// </summary>
        protected void CheckBox2_CheckedChanged(object sender, EventArgs e)
        {
            //全选按钮
            if (((CheckBox)GridView1.HeaderRow.FindControl("CheckBox2")).Checked)
            {
                for (int i = 0; i < this.GridView1.Rows.Count; i++)
                {
                    ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = true;
                }
            }
            else
            {
                for (int i = 0; i < this.GridView1.Rows.Count; i++)
                {
                    ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = false;
                }
            }
        }

        protected void btDelAll_Click(object sender, EventArgs e)
        {
            // Sends one delete call per checked row, using the id in cell 1. The first failure
            // shows an alert and returns, so earlier rows stay deleted and the grid is not
            // refreshed.
            for (int i = 0; i < this.GridView1.Rows.Count; i++)
            {
                if (((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked == true)
                {
                    trinfo = attendancedetailsBLL.delData(Convert.ToInt32(this.GridView1.Rows[i].Cells[1].Text.Trim()));
                    if (trinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                }

            }
            // Re-reads the filters and rebinds with nPage at 0, so the deleted rows drop out of
            // the displayed list.
            strStaff = tbStaff.Text.Trim();
            strDepartment =  ddlDepartment.Text;
            strDateStar = date1.Text.Trim();
            strDateEnd = date2.Text.Trim();
            viewList();
        }
    }
}
