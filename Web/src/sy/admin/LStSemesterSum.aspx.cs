/*
 * Shows the records the business layer returns for the code "stzj" per semester and course, with
 * export, print preview and a detail view. The first GET fills the semester dropdown and
 * preselects the row marked "是", then ShowCourse loads that semester's courses and calls ShowPlan
 * to bind GridView1. Postbacks rerun only ShowPlan from the current dropdown values. BtSumClick
 * transfers back to LStSemesterPlan, which is built the same way around the code "stjh".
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
    public partial class LStSemesterSum : System.Web.UI.Page
    {
        private readonly SY.BLL.SYSemesterPlan sy_semester_planBLL = new SY.BLL.SYSemesterPlan();
        readonly LsClass LsC = new LsClass();
        /// <summary>
        /// Reassigned by every query method and read only right after each assignment.
        /// </summary>
        DataSetInfo dsinfo = new DataSetInfo();
        Mg mg = new Mg();
        readonly SY.BLL.SYSemester sy_semesterBLL = new SY.BLL.SYSemester();
        readonly SY.BLL.SYCoursegrade sy_coursegradeBLL = new SY.BLL.SYCoursegrade();
        /// <summary>
        /// The session and rights check runs on every request; all other setup runs only on the
        /// first request; on postback the controls keep their bound state through view state.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            #region 检查权限
            // Without a session value, Response.Redirect ends the response, so the cast below is
            // reached only when a session value is present.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // The rights check runs before the IsPostBack test, so every postback is checked
            // again.
            LsC.PermissionsAdmin(Page, "教务", mg.MgLogin, mg.MgRank);
            #endregion
            if (!Page.IsPostBack)
            {

                ShowSemester();
                ShowCourse();
                // The semester list is checked only after ShowCourse has already run; an empty
                // list sends the browser to LSemester.aspx through a startup script.
                if (ddlSemester.Items.Count == 0)
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('请先设置学期。');window.location.href='LSemester.aspx'</script>");
                    return;
                }


            }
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


            // The loop stops at the first row whose state equals "是" and selects it by name. If no
            // row has that value, the first bound item stays selected.
            for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
            {
                if (dsinfo.Ds.Tables[0].Rows[i]["state"].ToString() == "是")
                {
                    ddlSemester.Text = dsinfo.Ds.Tables[0].Rows[i]["semestername"].ToString();
                    break;
                }
            }

        }

        /// <summary>
        /// 显示学科
        /// </summary>
        private void ShowCourse()
        {
            // The courses come from the chosen semester's name; coursecode becomes each item value
            // that ShowPlan passes on.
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

            // Fills the grid on first load for whichever course DataBind left selected, which is
            // the first one if any exist.
            ShowPlan();

        }


        /// <summary>
        /// 学科选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Ddlcourse_SelectedIndexChanged(object sender, EventArgs e)
        {
            ShowPlan();
        }



        /// <summary>
        /// 显示总结
        /// </summary>
        private void ShowPlan()
        {
            // The filter is the semester name, the selected course code (empty when no course
            // exists) and the fixed code "stzj".
            dsinfo = sy_semester_planBLL.Select(ddlSemester.Text, ddlcourse.SelectedValue, "stzj");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            // The buttons and the no-data message follow the row count of the first table.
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
            // The empty result is bound too, so a search with no matches clears the previous rows.
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
        }

        protected void BtChaClick(object sender, EventArgs e)
        {
            ShowPlan();
        }

        /// <summary>
        /// 导入到execl
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtExcelClick(object sender, EventArgs e)
        {
            // Export reruns the query through the overload that takes "所有" and the code; on
            // failure it drops out with no alert.
            dsinfo = sy_semester_planBLL.Select(ddlSemester.Text, ddlcourse.SelectedValue, "所有", "stzj");
            if (dsinfo.StrException == null)
            {
                // Each renamed column must be in the result: a missing name gives null from
                // Columns, and the assignment throws.
                dsinfo.Ds.Tables[0].Columns["semestername"].ColumnName = "学期";
                dsinfo.Ds.Tables[0].Columns["coursename"].ColumnName = "学科类别";
                dsinfo.Ds.Tables[0].Columns["grade"].ColumnName = "社团";
                dsinfo.Ds.Tables[0].Columns["teachername"].ColumnName = "指导教师";
                dsinfo.Ds.Tables[0].Columns["state"].ColumnName = "状态";
                // id and classname are kept out of the table passed to DtToExcel; Remove throws
                // for an absent column.
                dsinfo.Ds.Tables[0].Columns.Remove("id");
                dsinfo.Ds.Tables[0].Columns.Remove("classname");

                LsC.DtToExcel(dsinfo.Ds.Tables[0], Page);
            }
        }


        /// <summary>
        /// 打印预览
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtPrintViewClick(object sender, EventArgs e)
        {
            // The fields are comma-joined as all, course code, record code; for course C01 this
            // gives "所有,C01,stzj".
            string pro = "所有," + ddlcourse.SelectedValue + ",stzj";
            // Server.Transfer executes the print page within this request and keeps the browser
            // URL.
            Server.Transfer("/sy/show/PlanPrint.aspx?type=semesterplan&pro=" + Server.UrlEncode(pro) + "&sem=" + Server.UrlEncode(ddlSemester.Text));
        }

        /// <summary>
        /// 查看详细
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Cell 0 is hidden by GridView1RowCreated but keeps its bound text, which is sent as
            // the record id.
            Server.Transfer("/sy/show/SemesterPlanV.aspx?id=" + GridView1.Rows[e.NewSelectedIndex].Cells[0].Text + "&type=admin");
        }

        protected void BtSumClick(object sender, EventArgs e)
        {
            Server.Transfer("LStSemesterPlan.aspx");
        }



        protected void GvRowDataBound(object sender, GridViewRowEventArgs e)
        {

            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The previous background is kept in the script variable c and restored on
                // mouseout.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Applied to every row type, so header, data and footer keep the same visible columns.
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");

            // Integer division counts the hidden cell: with 7 cells each gets 14%, leaving the six
            // visible cells at 84%.
            int w = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + w.ToString(mg.Cu()) + "%");
            }

        }


    }
}
