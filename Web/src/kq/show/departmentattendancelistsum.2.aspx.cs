/*
 * Shows the rows from selectAttendance_sum for a department, staff text and date range in one
 * unpaged grid, with print and Excel export of the same query. Page_Load works only on the first
 * request: it checks the session user's permissions, fills ddlDepartment and sets the default
 * dates. Each handler reads the filters straight from the controls into the shared fields before
 * it queries. Because of this, nothing carries between postbacks except what the controls keep
 * themselves.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace Web.kq.show
{
    public partial class departmentattendancelistsum : System.Web.UI.Page
    {
        GARTATRO.BLL.LS_Permission lsPBLL = new GARTATRO.BLL.LS_Permission();
        GARTATRO.BLL.LS_Departmentandpost departBLL = new GARTATRO.BLL.LS_Departmentandpost();
        KQ.BLL.KQ_Attendancelist attendancelistBLL = new KQ.BLL.KQ_Attendancelist();

        GARTATRO.BLL.LS_xls xlsBLL = new GARTATRO.BLL.LS_xls();
        lspublic lspub = new lspublic();

        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        /// <summary>
        /// Only the first request replaces this with Session["mg"]; on postbacks, btnQuery_Click
        /// parses dates with the instance created here.
        /// </summary>
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        System.Data.DataSet ds;
        string strStaff;
        string strDepartment;
        string strDateStar;
        string strDateEnd;
        protected void Page_Load(object sender, EventArgs e)
        {

            if (!Page.IsPostBack)
            {
                // Response.Redirect ends the request here, so the cast below runs only when a
                // session object is present.
                if (Session["mg"] == null)
                    Response.Redirect("/default.aspx");
                mg = (GARTATRO.Model.mg)Session["mg"];
                dsinfo = lsPBLL.selectPermission_staff(mg.mgid, "考勤");

                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    lbRowscountview.Text = "";
                    ddlDepartment.DataSource = dsinfo.ds.Tables[0];
                    ddlDepartment.DataTextField = "managedepartment";
                    ddlDepartment.DataBind();
                    dsinfo = departBLL.selectdepartment();
                    if (dsinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                        return;
                    }
                    // 所有 is offered only when the permitted department rows equal the count of all
                    // departments.
                    if (dsinfo.ds.Tables[0].Rows.Count == ddlDepartment.Items.Count)
                    {
                        ddlDepartment.Items.Add("所有");
                    }
                    // No format provider is passed, so these defaults use the current thread
                    // culture.
                    date1.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd");
                    date2.Text = DateTime.Now.ToString("yyyy-MM-dd");
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('您没有查询的权限。')</script>");
                    pnAll.Visible = false;
                }

            }
        }

        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {


                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

            }
        }
        protected void btnQuery_Click(object sender, EventArgs e)
        {

            strStaff = tbStaff.Text.Trim();
            strDepartment = ddlDepartment.Text;
            strDateStar = date1.Text.Trim();
            strDateEnd = date2.Text.Trim();
            DateTime dtEnd, dtStar;
            // Both dates must parse and lie at most 366 whole days apart; an end date before the
            // start gives a negative span and passes.
            if (!DateTime.TryParse(strDateEnd, mg.cu(), System.Globalization.DateTimeStyles.None, out dtEnd) || !DateTime.TryParse(strDateStar, mg.cu(), System.Globalization.DateTimeStyles.None, out dtStar))
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('日期格式不正确。')</script>");
                return;
            }
            if ((dtEnd - dtStar).Days>366)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查询间隔不要超过一年。')</script>");
                return;
            }
            viewList();

        }

        protected void btPrintView_Click(object sender, EventArgs e)
        {

            strStaff = tbStaff.Text.Trim();
            strDepartment = ddlDepartment.Text;
            strDateStar = date1.Text.Trim();
            strDateEnd = date2.Text.Trim();
            string p = "staff=" + Server.UrlEncode(strStaff) + "&dep=" + Server.UrlEncode(strDepartment) + "&";
            // Unlike the detail page's Server.Transfer, this sends the browser to the print page;
            // PageType=attendancelistsum selects the summary query there, and the dates go
            // unencoded.
            Response.Redirect("departmentattendanceprint.aspx?" + p + "DateStar=" + strDateStar + "&DateEnd=" + strDateEnd + "&PageType=attendancelistsum");

        }

        protected void btExcel_Click(object sender, EventArgs e)
        {

            strStaff = tbStaff.Text.Trim();
            strDepartment = ddlDepartment.Text;
            strDateStar = date1.Text.Trim();
            strDateEnd = date2.Text.Trim();
            // On a query error nothing is exported and no alert is shown.
            dsinfo=attendancelistBLL.selectAttendance_sum(strStaff, strDepartment, strDateStar, strDateEnd);
            if (dsinfo.strException == null)
                lspub.DtToExcel(dsinfo.ds.Tables[0],Page);
          
        }
        /// <summary>
        /// Runs the summary query and sets the label and grid; on error it alerts with the message
        /// escaped for a JavaScript string and leaves both unchanged.
        /// </summary>
        private void viewList()
        {


            dsinfo = attendancelistBLL.selectAttendance_sum(strStaff, strDepartment, strDateStar, strDateEnd);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            lbRowscountview.Text = "共查到 " + dsinfo.dsrowscount.ToString() + " 行数据。";
            // The grid appears only with more than two rows; a result of one or two rows hides the
            // panel and grid while the label still reports the count.
            if (dsinfo.ds.Tables[0].Rows.Count > 2)
            {
                plOutput.Visible = true;
                GridView1.Visible = true;
                GridView1.DataSource = dsinfo.ds;
                GridView1.DataBind();
            }
            else
            {
                plOutput.Visible = false;
                GridView1.Visible = false;
            }


        }
    }
}
