/*
 * Lists teacher check records from sy_teachercheckBLL, filtered by semester, course, teacher text,
 * record kind and check month, with a footer average of the scores. On the first GET,
 * ShowCheckDate has to run first, because ShowSemester chains into ShowCourse and ShowPlan, which
 * already read the month dropdown. ShowPlan, BtExcelClick and BtPrintViewClick each map the
 * rblXiangmu choice to a table code with the same switch before using it. The fields dRow and
 * dZongfen collect score totals while the grid binds, and deleting a row rebinds the grid so the
 * average is recomputed.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using GARTATRO.Model;

namespace Web.sy.admin
{
    public partial class LStTeacherCheck : System.Web.UI.Page
    {
        private readonly SY.BLL.SYTeacherCheck sy_teachercheckBLL = new SY.BLL.SYTeacherCheck();
        readonly LsClass LsC = new LsClass();
        TransitInfo trinfo = new TransitInfo();
        DataSetInfo dsinfo = new DataSetInfo();
        Mg mg = new Mg();
        readonly SY.BLL.SYSemester sy_semesterBLL = new SY.BLL.SYSemester();
        readonly SY.BLL.SYCoursegrade sy_coursegradeBLL = new SY.BLL.SYCoursegrade();
        /// <summary>
        /// Counts the data rows bound in this request, and the footer divides by it. It starts at
        /// zero because each request gets a new page object.
        /// </summary>
        int dRow=0;//行数
        /// <summary>
        /// Running sum of the seventh-cell scores of those rows.
        /// </summary>
        decimal dZongfen=0;//总分
        protected void Page_Load(object sender, EventArgs e)
        {
            #region 检查权限
            if (Session["mg"] == null)
            {
                // Response.Redirect(string) ends the response, so the cast below runs only when a
                // session value exists.
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            LsC.PermissionsAdmin(Page, "教务", mg.MgLogin, mg.MgRank);
            #endregion
            // Unlike the other list pages, no check for an empty semester list follows these
            // loads.
            if (!Page.IsPostBack)
            {

                ShowCheckDate();
                ShowSemester();

            }
        }
        /// <summary>
        /// 检查日期
        /// </summary>
        private void ShowCheckDate()
        {
            ddlCheckdate.Items.Clear();
            // Builds the current month and the five before it, newest first, as year-month without
            // zero padding. For month 3 of year Y this gives Y-3, Y-2, Y-1, then (Y-1)-12,
            // (Y-1)-11, (Y-1)-10.
            for (int i = 0; i > -6; i--)
            {
                ddlCheckdate.Items.Add((DateTime.Now.AddMonths(i).Year.ToString()) + "-" + (DateTime.Now.AddMonths(i).Month.ToString()));
            }
            // Inserted at index 0, so "所有" is selected by default and is what ShowPlan first sends
            // as the month.
            ddlCheckdate.Items.Insert(0, "所有");
        }
        /// <summary>
        /// 显示学期
        /// </summary>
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


            // Selects the first semester whose state is "是"; with no match, the first bound item
            // stays selected.
            for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
            {
                if (dsinfo.Ds.Tables[0].Rows[i]["state"].ToString() == "是")
                {
                    ddlSemester.Text = dsinfo.Ds.Tables[0].Rows[i]["semestername"].ToString();
                    break;
                }
            }
            // The course load is chained from here rather than from Page_Load.
            ShowCourse();
        }

        /// <summary>
        /// 显示学科
        /// </summary>
        private void ShowCourse()
        {
            // coursecode becomes each item's value, which ShowPlan reads as
            // ddlcourse.SelectedValue.
            dsinfo = sy_coursegradeBLL.SelectCourse(ddlSemester.Text, "社团");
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
            // Reloads the courses for the new semester and rebinds the grid; the month, kind and
            // teacher filters stay as they are.
            ShowCourse();
        }

        /// <summary>
        /// 显示计划类型
        /// </summary>
        private void ShowPlan()
        {
            string tablename = "stja";
            // Maps the radio choice to a table code; with no selection or any other value, the
            // initial "stja" stands.
            switch (rblXiangmu.SelectedValue)
            {
                case "教案":
                    tablename = "stja";
                    break;
                case "随笔":
                    tablename = "stsb";
                    break;
                case "计划":
                    tablename = "stjh";
                    break;
                case "总结":
                    tablename = "stzj";
                    break;
                default:
                    break;
            }


            // The teacher filter is the trimmed free text of tbTeacher, even when empty; the month
            // is passed as its item text, such as "所有" or a year-month string.
            dsinfo = sy_teachercheckBLL.SelectCheckList(ddlSemester.Text, ddlcourse.SelectedValue, tbTeacher.Text.Trim(), tablename, ddlCheckdate.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            // Export and print are offered only when rows matched; otherwise the label shows the
            // no-data message.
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
            // Binding raises GvViewRowDataBound for each row, which fills dRow and dZongfen before
            // the footer is handled.
            gv.DataSource = dsinfo.Ds;
            gv.DataBind();

        }



        protected void BtChaClick(object sender, EventArgs e)
        {
            ShowPlan();
        }

        protected void GvviewRowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides the id column on every row type, keeping header, data and footer cells
            // aligned.
            e.Row.Cells[0].Visible = false;
        }

        protected void GvViewRowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

                // Every data row's seventh cell must hold a decimal parsable with the format
                // provider from mg.Cu(). Non-numeric text, such as an empty BoundField's "&nbsp;",
                // makes Convert.ToDecimal throw.
                dZongfen = dZongfen + Convert.ToDecimal(e.Row.Cells[6].Text, mg.Cu());
                dRow++;
            }

            #region 底部

            // The footer is bound after all data rows, so the totals are complete when it is
            // reached.
            if (e.Row.RowType == DataControlRowType.Footer)
            {
                // This guard avoids dividing by zero when no data rows were bound; the footer
                // cells are then left unchanged.
                if (dRow > 0)
                {

                    e.Row.Cells[1].Text = "平均分";
                    // Math.Round on a decimal rounds half to even by default. For example, scores
                    // 80, 90 and 85.5 give 255.5 / 3 = 85.1666…, shown as 85.17.
                    e.Row.Cells[6].Text = (Math.Round( dZongfen  / dRow,2)).ToString(mg.Cu());

                }
            }
            #endregion
        }

        protected void GvRowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // The id comes from the hidden first cell of the row being deleted.
            string strId = gv.Rows[e.RowIndex].Cells[0].Text;
            trinfo = sy_teachercheckBLL.DelCheck(strId);
            // On a failed delete, the alert is shown and the grid is not rebound.
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // A successful delete rebinds, which refreshes the rows and recomputes the footer
            // average from zero.
            ShowPlan();
        }

        /// <summary>
        /// 导入到execl
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtExcelClick(object sender, EventArgs e)
        {
            string tablename = "stja";
            // This repeats ShowPlan's mapping, so a new kind has to be added to all three switches
            // to keep the grid, export and print in step.
            switch (rblXiangmu.SelectedValue)
            {
                case "教案":
                    tablename = "stja";
                    break;
                case "随笔":
                    tablename = "stsb";
                    break;
                case "计划":
                    tablename = "stjh";
                    break;
                case "总结":
                    tablename = "stzj";
                    break;
                default:
                    break;
            }
            // Reruns the grid query with the same arguments; a failed query leaves without an
            // alert or an export.
            dsinfo = sy_teachercheckBLL.SelectCheckList(ddlSemester.Text, ddlcourse.SelectedValue, tbTeacher.Text.Trim(), tablename, ddlCheckdate.Text);
            if (dsinfo.StrException == null)
            {
                // Each named column must exist: otherwise Columns[name] is null and the assignment
                // throws.
                dsinfo.Ds.Tables[0].Columns["semester"].ColumnName = "学期";
                dsinfo.Ds.Tables[0].Columns["coursecode"].ColumnName = "课程";
                dsinfo.Ds.Tables[0].Columns["checkdate1"].ColumnName = "检查日期";
                dsinfo.Ds.Tables[0].Columns["teacherid"].ColumnName = "教师编号";
                dsinfo.Ds.Tables[0].Columns["teachername"].ColumnName = "教师姓名";
                dsinfo.Ds.Tables[0].Columns["process"].ColumnName = "完成进度";
                dsinfo.Ds.Tables[0].Columns["score"].ColumnName = "分数";
                dsinfo.Ds.Tables[0].Columns["checknote"].ColumnName = "检查备注";
                dsinfo.Ds.Tables[0].Columns["checkername"].ColumnName = "检查人";
                // Only id is removed from the table handed to DtToExcel.
                dsinfo.Ds.Tables[0].Columns.Remove("id");

                LsC.DtToExcel(dsinfo.Ds.Tables[0], Page);
            }
        }


        /// <summary>
        /// 打印
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtPrintViewClick(object sender, EventArgs e)
        {
            string tablename = "stja";
            switch (rblXiangmu.SelectedValue)
            {
                case "教案":
                    tablename = "stja";
                    break;
                case "随笔":
                    tablename = "stsb";
                    break;
                case "计划":
                    tablename = "stjh";
                    break;
                case "总结":
                    tablename = "stzj";
                    break;
                default:
                    break;
            }


            // Four comma-joined fields: course code, trimmed teacher text, table code and month.
            // With an empty teacher box and the month "所有", course C01 and kind 随笔 give
            // "C01,,stsb,所有".
            string pro = ddlcourse.SelectedValue + "," + tbTeacher.Text.Trim() + "," + tablename + "," + ddlCheckdate.Text;
            // Server.Transfer runs the print page in the same request, and the semester name is
            // URL-encoded as a separate parameter.
            Server.Transfer("/sy/show/PlanPrint.aspx?type=teachercheck&pro=" + Server.UrlEncode(pro) + "&sem=" + Server.UrlEncode(ddlSemester.Text));

        }


    }
}
