/*
 * Lists teacher check records for a chosen semester, course, teacher, item type and month, with an
 * average-score footer, row deletion, Excel export and a print view. Page_Load requires a session
 * user and passes an admin permission check. On first load it fills the month list and starts the
 * chain ShowSemester → ShowCourse → ShowPlan, so each list is bound before the next query reads
 * it. Changing the semester reruns ShowCourse and so ShowPlan. Querying, exporting and printing
 * each rebuild the same filter from the controls.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Security.Cryptography;
using LS;
using GARTATRO.Model;
using SY.BLL;

namespace Web.sy.admin
{
    public partial class LTeacherCheck : System.Web.UI.Page
    {
        readonly LsClass LsC = new LsClass();
        /// <summary>
        /// dZongfen and dRow total the scores and count the data rows during one GridView binding;
        /// a new page object for each request starts both at zero.
        /// </summary>
        private decimal dZongfen;
        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();
        private Mg mg = new Mg();
        readonly SYSemester sy_semesterBLL = new SYSemester();
        readonly SYCoursegrade sy_coursegradeBLL = new SYCoursegrade();
        readonly SYTeacherCheck sy_teachercheckBLL = new SYTeacherCheck();
        private int dRow;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            LsC.PermissionsAdmin(Page, "教务", mg.MgLogin, mg.MgRank);
            if (!Page.IsPostBack)
            {
                ShowCheckDate();
                ShowSemester();
            }
        }
        private void ShowCheckDate()
        {
            ddlCheckdate.Items.Clear();
            // i runs from 0 to -5, giving the current month and the five before it as year-month
            // with no zero padding: in March of year Y the entries are Y-3, Y-2, Y-1, (Y-1)-12,
            // (Y-1)-11, (Y-1)-10. "所有" is then inserted first, so it is the default choice.
            for (int i = 0; i > (-6); i--)
            {
                ddlCheckdate.Items.Add(DateTime.Now.AddMonths(i).Year.ToString(mg.Cu()) + "-" + DateTime.Now.AddMonths(i).Month.ToString(mg.Cu()));
            }
            ddlCheckdate.Items.Insert(0, "所有");
        }
        private void ShowSemester()
        {
            dsinfo = sy_semesterBLL.Select();
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            ddlSemester.DataSource = dsinfo.Ds.Tables[0];
            ddlSemester.DataTextField = "semestername";
            ddlSemester.DataBind();
            // The first semester whose state is "是" becomes selected; if none is, the first bound
            // row stays selected.
            for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
            {
                if (dsinfo.Ds.Tables[0].Rows[i]["state"].ToString() == "是")
                {
                    ddlSemester.Text = dsinfo.Ds.Tables[0].Rows[i]["semestername"].ToString();
                    break;
                }
            }
            ShowCourse();

        }
        private void ShowCourse()
        {
            // Only courses of kind "常规" for the selected semester are listed, and coursecode is
            // the value ShowPlan sends as the course filter.
            dsinfo = sy_coursegradeBLL.SelectCourse(ddlSemester.Text, "常规");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            ddlcourse.DataSource = dsinfo.Ds;
            ddlcourse.DataTextField = "coursename";
            ddlcourse.DataValueField = "coursecode";
            ddlcourse.DataBind();
            ShowPlan();

        }
        protected void DdlSemesterSelectedIndexChanged(object sender, EventArgs e)
        {
            ShowCourse();

        }

        private void ShowPlan()
        {
            // Maps the radio choice to a type code, and no selection or an unlisted value falls
            // back to "jxja". BtExcelClick and BtPrintViewClick repeat this mapping, so a new item
            // must be added in all three places.
            var type = "jxja";
            switch (rblXiangmu.SelectedValue)
            {
                case "教案":
                    type = "jxja";
                    break;
                case "随笔":
                    type = "jxsb";
                    break;
                case "计划":
                    type = "jxjh";
                    break;
                case "总结":
                    type = "jxzj";
                    break;
            }

            dsinfo = sy_teachercheckBLL.SelectCheckList(ddlSemester.Text, ddlcourse.SelectedValue, tbTeacher.Text.Trim(), type, ddlCheckdate.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // The print and Excel buttons show only when the query returned rows; otherwise a
            // message is shown instead.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                btPrintView.Visible = true;
                btExcel.Visible = true;
                lb_m.Text = "";
            }
            else
            {
                btPrintView.Visible = false;
                btExcel.Visible = false;
                lb_m.Text = "没有查到数据。";
            }
            gv.DataSource = dsinfo.Ds;
            gv.DataBind();
        }

        protected void BtChaClick(object sender, EventArgs e)
        {
            ShowPlan();
        }

        protected void GvviewRowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            // Runs for every row, header and footer included, and hides the first column, whose
            // text GvRowDeleting reads as the record id.
            e.Row.Cells[0].Visible = false;
        }

        protected void GvViewRowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                // Cell 6 holds the score and must parse as a decimal in mg's culture.
                dZongfen += Convert.ToDecimal(e.Row.Cells[6].Text, mg.Cu());
                dRow += 1;
            }
            // The footer is bound after all data rows, so the average covers them all: scores 80,
            // 90 and 95 give 265 / 3 = 88.33. With no data rows the footer stays blank, and no
            // division by zero occurs.
            if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.Footer && dRow > 0)
            {
                e.Row.Cells[1].Text = "平均分";
                e.Row.Cells[6].Text = Math.Round(dZongfen / dRow, 2).ToString(mg.Cu());
            }
        }
        protected void GvRowDeleting(object sender, System.Web.UI.WebControls.GridViewDeleteEventArgs e)
        {
            var id = gv.Rows[e.RowIndex].Cells[0].Text;
            // After a successful delete the list is queried again, so the grid and average reflect
            // the removal; on error the grid is left as it was.
            trinfo = sy_teachercheckBLL.DelCheck(id);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            ShowPlan();
        }

        protected void BtExcelClick(object sender, EventArgs e)
        {
            var type = "jxja";
            switch (rblXiangmu.SelectedValue)
            {
                case "教案":
                    type = "jxja";
                    break;
                case "随笔":
                    type = "jxsb";
                    break;
                case "计划":
                    type = "jxjh";
                    break;
                case "总结":
                    type = "jxzj";
                    break;
            }
            dsinfo = sy_teachercheckBLL.SelectCheckList(ddlSemester.Text, ddlcourse.SelectedValue, tbTeacher.Text.Trim(), type, ddlCheckdate.Text);
            if (dsinfo.StrException == null)
            {
                // Renames the query columns to the export headers and drops id; each named column
                // must exist in the result, and on a query error nothing is exported.
                dsinfo.Ds.Tables[0].Columns["semester"].ColumnName = "学期";
                dsinfo.Ds.Tables[0].Columns["coursecode"].ColumnName = "课程";
                dsinfo.Ds.Tables[0].Columns["checkdate1"].ColumnName = "检查日期";
                dsinfo.Ds.Tables[0].Columns["teacherid"].ColumnName = "教师编号";
                dsinfo.Ds.Tables[0].Columns["teachername"].ColumnName = "教师姓名";
                dsinfo.Ds.Tables[0].Columns["process"].ColumnName = "完成进度";
                dsinfo.Ds.Tables[0].Columns["score"].ColumnName = "分数";
                dsinfo.Ds.Tables[0].Columns["checknote"].ColumnName = "检查备注";
                dsinfo.Ds.Tables[0].Columns["checkername"].ColumnName = "检查人";
                dsinfo.Ds.Tables[0].Columns.Remove("id");

                LsC.DtToExcel(dsinfo.Ds.Tables[0], Page);
            }
        }

        protected void BtPrintViewClick(object sender, EventArgs e)
        {
            var type = "jxja";
            switch (rblXiangmu.SelectedValue)
            {
                case "教案":
                    type = "jxja";
                    break;
                case "随笔":
                    type = "jxsb";
                    break;
                case "计划":
                    type = "jxjh";
                    break;
                case "总结":
                    type = "jxzj";
                    break;
            }
            // The filters are joined with commas in the order course, teacher, type, month, and
            // the semester is sent separately.
            var pro = ddlcourse.SelectedValue + "," + tbTeacher.Text.Trim() + "," + type + "," + ddlCheckdate.Text;
            // Server.Transfer runs the print page within this request, so the browser address does
            // not change.
            Server.Transfer("/sy/show/PlanPrint.aspx?type=teachercheck" + "&pro=" + Server.UrlEncode(pro) + "&sem=" + Server.UrlEncode(ddlSemester.Text));

        }
    }
}
