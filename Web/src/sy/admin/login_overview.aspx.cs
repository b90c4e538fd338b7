/*
 * Shows plan completion for the current semester, one course and one grade at a time, with Excel
 * export and a print view. A first request runs four steps in order: the semester name goes into
 * lbSemester, courses of type "常规" for that semester fill rblCourse, the selected course's grades
 * fill rblGrade, and showplan queries with all three. Changing the course reruns the last two
 * steps, and changing the grade reruns only the last. An empty list at any step leaves the grid
 * empty, with export and print hidden.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using GARTATRO.Model;

namespace Web.sy.admin {
    public class login_overview : System.Web.UI.Page {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected Label lbSemester;
        protected Button btPrintView;
        protected Button btExcel;
        protected RadioButtonList rblCourse;
        protected RadioButtonList rblGrade;
        protected GridView GridView1;
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        SY.BLL.SY_Semester sy_semesterBLL = new SY.BLL.SY_Semester();
        SY.BLL.SY_Coursegrade sy_coursegradeBLL = new SY.BLL.SY_Coursegrade();
        SY.BLL.SY_Class sy_classBLL = new SY.BLL.SY_Class();
        SY.BLL.SY_Plan sy_planBLL = new SY.BLL.SY_Plan();
        GARTATRO.BLL.LS_xls xlsBLL = new GARTATRO.BLL.LS_xls();
        lspublic lspub = new lspublic();
        protected void Page_Load(object sender, EventArgs e) {
            if (Session["mg"] == null) {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // mgrank must contain "超级管理员" or "教务管理员"; otherwise a postback is ended before any
            // handler runs, and a first request returns with nothing bound.
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("教务管理员")) {
                if (this.Page.IsPostBack) {
                    Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                    Response.End();
                }
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                return;
            }
            if (!this.Page.IsPostBack) {
                showsemester();
                showCourse();
                showGrade();
                showplan();
            }
        }
        void showsemester() {
            // Asks only for semesters with state "是" and shows the first one returned; with none,
            // lbSemester keeps its existing text, and later queries use that text.
            dsinfo = sy_semesterBLL.selectsemester("是");
            if (dsinfo.strException != null) {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0) {
                lbSemester.Text = dsinfo.ds.Tables[0].Rows[0]["semestername"].ToString();
            }
        }
        void showCourse() {
            // Binding to the DataSet uses its first table; DataValueField makes SelectedValue the
            // coursecode that later queries take.
            dsinfo = sy_coursegradeBLL.selectCourse(lbSemester.Text, "常规");
            if (dsinfo.strException != null) {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            rblCourse.DataSource = dsinfo.ds;
            rblCourse.DataTextField = "coursename";
            rblCourse.DataValueField = "coursecode";
            rblCourse.DataBind();
            if (rblCourse.Items.Count > 0) {
                rblCourse.Items[0].Selected = true;
            }
        }
        /// <summary>
        /// The course's grades come as one "、"-separated field in the first row, so "七年级、八年级" gives
        /// two buttons; the first is selected so showplan has a grade.
        /// </summary>
        void showGrade() {
            rblGrade.Items.Clear();
            // With no course, rblGrade stays cleared and showplan takes its empty branch.
            if (rblCourse.Items.Count > 0) {
                dsinfo = sy_coursegradeBLL.selectCoursegrade(lbSemester.Text, rblCourse.SelectedValue);
                if (dsinfo.strException != null) {
                    this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0) {
                    rblGrade.DataSource = dsinfo.ds.Tables[0].Rows[0]["grade"].ToString().Split('、');
                    rblGrade.DataBind();
                }
                if (rblGrade.Items.Count > 0) {
                    rblGrade.Items[0].Selected = true;
                }
            }
        }
        void showplan() {
            // SelectedItem is read only when a grade exists, since it is null on an empty list.
            if (rblGrade.Items.Count > 0) {
                dsinfo = sy_planBLL.selectoverview(lbSemester.Text, rblCourse.SelectedValue, rblGrade.SelectedItem.Text);
                if (dsinfo.strException != null) {
                    this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0) {
                    btExcel.Visible = true;
                    btPrintView.Visible = true;
                }
                else {
                    btExcel.Visible = false;
                    btPrintView.Visible = false;
                }
                GridView1.DataSource = dsinfo.ds;
                GridView1.DataBind();
            } else {
                // Rebinding to null clears rows left in view state from an earlier course.
                GridView1.DataSource = null;
                GridView1.DataBind();
                btExcel.Visible = false;
                btPrintView.Visible = false;
            }
        }

        protected void gv_RowDataBound(object sender, GridViewRowEventArgs e) {
            if (e.Row.RowType == DataControlRowType.DataRow) {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }  
        }
        /// <summary>
        /// Hides the first column in every created row, header and footer included, while its data
        /// stays bound.
        /// </summary>
        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e) {
            e.Row.Cells[0].Visible = false;  
        }
        protected void rblCourse_SelectedIndexChanged(object sender, EventArgs e) {
            // The grade list must be rebuilt before showplan, which reads the new grade selection.
            showGrade();
            showplan();
        }
        protected void rblGrade_SelectedIndexChanged(object sender, EventArgs e) {
            showplan();
        }
        protected void btExcel_Click(object sender, EventArgs e) {
            // Exports every grade of the selected course, not just the selected grade, by passing
            // "所有".
            dsinfo = sy_planBLL.selectoverview(lbSemester.Text, rblCourse.SelectedValue, "所有");
            if (dsinfo.strException != null) {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // Copies six source columns into a table with Chinese headers, so the file shows only
            // these columns, in this order.
            DataTable dt = new DataTable();
            dt.Columns.Add("学期");
            dt.Columns.Add("学科");
            dt.Columns.Add("年级");
            dt.Columns.Add("班级");
            dt.Columns.Add("任课教师");
            dt.Columns.Add("完成进度");

            for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++) {
                DataRow dr = dt.NewRow();
                dr["学期"] = dsinfo.ds.Tables[0].Rows[i]["semestername"].ToString(); ;
                dr["学科"] = dsinfo.ds.Tables[0].Rows[i]["coursename"].ToString();
                dr["年级"] = dsinfo.ds.Tables[0].Rows[i]["grade"].ToString();
                dr["班级"] = dsinfo.ds.Tables[0].Rows[i]["class"].ToString();
                dr["任课教师"] = dsinfo.ds.Tables[0].Rows[i]["teachername"].ToString();
                dr["完成进度"] = dsinfo.ds.Tables[0].Rows[i]["process"].ToString();
                dt.Rows.Add(dr);
            }
            lspub.DtToExcel(dt, this.Page);
        }
        protected void btPrintView_Click(object sender, EventArgs e) {
            // For example, grade "七年级" gives "七年级," followed by the course code; the print page
            // receives it URL-encoded with the semester name.
            string pro = rblGrade.SelectedItem.Text + "," + rblCourse.SelectedValue;
            // Server.Transfer keeps the browser's address on this page.
            Server.Transfer("/sy/show/planprint.aspx?type=overview&pro=" + Server.UrlEncode(pro) + "&sem=" + Server.UrlEncode(lbSemester.Text));
        }
    }
}
