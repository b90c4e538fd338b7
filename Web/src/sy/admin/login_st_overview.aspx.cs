/*
 * Shows the club (社团) course list and an overview grid for the semester returned by
 * sy_semesterBLL.selectsemester("是"), with Excel export and print preview. Page_Load lets a
 * session through only if its mgrank holds one of the two admin rank strings. On the first load it
 * then fills the semester label, the course radio list and the grid, in that order, because each
 * query filters on the control filled before it. The dsinfo field is shared by every query on the
 * page and holds only the latest result. A course change re-queries the grid from the label and
 * the newly selected course.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using GARTATRO.Model;

namespace Web.sy.admin
{
    public partial class login_st_overview : System.Web.UI.Page
    {
        /// <summary>
        /// Each query overwrites this result holder, so read it straight after the call that filled
        /// it.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        SY.BLL.SY_Semester sy_semesterBLL = new SY.BLL.SY_Semester();
        SY.BLL.SY_Coursegrade sy_coursegradeBLL = new SY.BLL.SY_Coursegrade();
        SY.BLL.SY_Plan sy_planBLL = new SY.BLL.SY_Plan();
        GARTATRO.BLL.LS_xls xlsBLL = new GARTATRO.BLL.LS_xls();
        lspublic lspub = new lspublic();
		
        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect ends the response, so nothing below runs for a request without a
            // session entry.
            if (Session["mg"] == null)
                Response.Redirect("/admin/default.aspx");
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Either rank string anywhere in mgrank is enough. Any other rank gets an alert and
            // the parent frame is sent to the admin main page.
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("教务管理员"))
            {
                // On a postback the script is written out directly and the response is ended, so
                // no event handler of this request runs.
                if (Page.IsPostBack)
                {
                    Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                    Response.End();
                }
                // On a first load the same alert is queued as a startup script, and the controls
                // are left unfilled.
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                return;
            }
            if (!Page.IsPostBack)
            {
                showsemester();
                showCourse();
                showplan();
            }
        }
        //显示当前学期
        private void showsemester()
        {
            // Only the first row's semestername is used. With no row, or on an error, the label
            // stays empty, Page_Load still goes on, and the later queries filter on an empty
            // semester.
            dsinfo = sy_semesterBLL.selectsemester("是");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
                lbSemester.Text = dsinfo.ds.Tables[0].Rows[0]["semestername"].ToString();
        }
        //显示课题类别
        private void showCourse()
        {
            // Courses are filtered by the label's semester text and the type "社团". Each item's
            // value is the course code and its text is the course name.
            dsinfo = sy_coursegradeBLL.selectCourse(lbSemester.Text,"社团");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            rblCourse.DataSource = dsinfo.ds;
            rblCourse.DataTextField = "coursename";
            rblCourse.DataValueField = "coursecode";
            rblCourse.DataBind();
            // Selecting the first item gives showplan a SelectedValue to query with. Without this
            // the list would have no selection.
            if (rblCourse.Items.Count > 0)
                rblCourse.Items[0].Selected = true;
            // The grid is bound here too, so a call to showCourse alone leaves the label, the list
            // and the grid in step.
            showplan();
        }
        //显示情况
        private void showplan()
        {
            // With no course item there is no code to query by. The grid is then bound to nothing,
            // so it shows no rows, and both buttons are hidden.
            if (rblCourse.Items.Count>0)
            {
                dsinfo = sy_planBLL.selectoverview(lbSemester.Text,rblCourse.SelectedValue);
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                // The buttons show only when the overview has rows. That also guarantees a course
                // item exists when their click handlers read rblCourse.SelectedItem.
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    btExcel.Visible = true;
                    btPrintView.Visible = true;
                }
                else
                {
                    btExcel.Visible = false;
                    btPrintView.Visible = false;
                }
                GridView1.DataSource = dsinfo.ds;
                GridView1.DataBind();
            }
            else
            {
                GridView1.DataSource = null;
                GridView1.DataBind();
                btExcel.Visible = false;
                btPrintView.Visible = false;
            }
        }
        protected void gv_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The row's own background colour is kept in the page-global JavaScript variable c
                // while the row is highlighted, and onmouseout puts it back.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

            }
        }

        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // This runs for every row type, header and footer included, so the first column
            // disappears as a whole and not just in data rows.
            e.Row.Cells[0].Visible = false;
        }
        //课题类别查询
        protected void rblCourse_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Each radio selection re-queries with the same label semester and the newly selected
            // course code.
            showplan();

        }
        //导出excel
        protected void btExcel_Click(object sender, EventArgs e)
        {
            // This three-argument overload gets the course's display text rather than its code,
            // plus "所有". The grid's query uses the code instead.
            dsinfo = sy_planBLL.selectoverview(lbSemester.Text, rblCourse.SelectedItem.Text,"所有");
            // When the query reports an error, nothing is exported and no message is shown.
            if (dsinfo.strException == null)
            {
                // A fresh table gives the export Chinese headers and exactly these five columns in
                // this order. Every value is copied as a string.
                DataTable dt = new DataTable();
                dt.Columns.Add("学期");
                dt.Columns.Add("学科类别");
                dt.Columns.Add("社团");
                dt.Columns.Add("指导教师");
                dt.Columns.Add("完成进度");
                for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                {
                    DataRow dr = dt.NewRow();
                    dr["学期"] = dsinfo.ds.Tables[0].Rows[i]["semestername"].ToString();
                    dr["学科类别"] = dsinfo.ds.Tables[0].Rows[i]["coursecode"].ToString();
                    dr["社团"] = dsinfo.ds.Tables[0].Rows[i]["grade"].ToString();
                    dr["指导教师"] = dsinfo.ds.Tables[0].Rows[i]["teachername"].ToString();
                    dr["完成进度"] = dsinfo.ds.Tables[0].Rows[i]["process"].ToString();
                    dt.Rows.Add(dr);
                }
                // The built table and this page are handed to lspub.DtToExcel for the export.
                lspub.DtToExcel(dt, this.Page);
            }
        }
        //打印预览
        protected void btPrintView_Click(object sender, EventArgs e)
        {
            // pro joins "所有" and the selected course text with a comma. For a course text X it
            // becomes "所有,X".
            string parm = "所有," + rblCourse.SelectedItem.Text ;
            // Server.Transfer runs planprint.aspx inside this request, so the browser address
            // stays the same. Both values are URL-encoded because they can hold non-ASCII text and
            // the comma separator.
            Server.Transfer("/sy/show/planprint.aspx?type=overview_st&pro=" + Server.UrlEncode(parm)
                       + "&sem=" + Server.UrlEncode(lbSemester.Text));
        }

    }
}
