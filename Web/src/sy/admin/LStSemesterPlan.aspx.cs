/*
 * Lists the records the business layer returns for the code "stjh" in a chosen semester and
 * course, and lets an admin export, print or open them. On the first GET, ShowSemester fills the
 * semester dropdown and preselects a semester, then ShowCourse loads that semester's courses and
 * calls ShowPlan, which binds GridView1 and shows or hides the export and print buttons. Later
 * postbacks rerun only ShowPlan, reading the semester text and the course code from the two
 * dropdowns. Each query assigns the shared dsinfo field and is read right after, so no result
 * carries over between methods. BtSumClick moves to the summary page, which has the same layout.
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
    public partial class LStSemesterPlan : System.Web.UI.Page
    {
        private readonly SY.BLL.SYSemesterPlan sy_semester_planBLL = new SY.BLL.SYSemesterPlan();
        readonly LsClass LsC = new LsClass();
        DataSetInfo dsinfo = new DataSetInfo();
        Mg mg = new Mg();
        readonly SY.BLL.SYSemester sy_semesterBLL = new SY.BLL.SYSemester();
        readonly SY.BLL.SYCoursegrade sy_coursegradeBLL = new SY.BLL.SYCoursegrade();
        /// <summary>
        /// The session and rights check runs on every request; all other setup runs only on the
        /// first GET; on postback the dropdowns and grid are restored from view state and only the
        /// event handlers query again.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            #region 检查权限
            // Response.Redirect(string) ends the response, so without a session value the cast and
            // the rights check below never run.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Runs before the IsPostBack test, so every click and dropdown change is checked again
            // with the session's MgLogin and MgRank.
            LsC.PermissionsAdmin(Page, "教务", mg.MgLogin, mg.MgRank);
            #endregion
            if (!Page.IsPostBack)
            {

                ShowSemester();
                ShowCourse();
                // This check comes after ShowCourse has already queried with an empty semester
                // text; the startup script then alerts and sends the browser to LSemester.aspx.
                if (ddlSemester.Items.Count == 0)
                {
                    // Every alert here uses the same type and the empty key, and ClientScript
                    // emits only the first script registered under a given type and key in a
                    // request.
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
            // On failure the alert is registered and the dropdown is left unbound.
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            // No DataValueField is set, so each item's value equals its semestername and
            // ddlSemester.Text yields the name that the later queries receive.
            ddlSemester.DataSource = dsinfo.Ds.Tables[0];
            ddlSemester.DataTextField = "semestername";
            ddlSemester.DataBind();


            // Preselects the first row whose state is "是": for example, states 否, 是, 是 select the
            // second semester and stop there. With no match, the first bound item stays selected.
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
            // The courses come from the chosen semester's name and a fixed category. coursecode
            // becomes each item's value, so ddlcourse.SelectedValue is a code, or empty when no
            // course comes back.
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

            // Chained here so the grid is filled for the preselected course on the first load.
            ShowPlan();

        }


        /// <summary>
        /// 学科选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void DdlCourseSelectedIndexChanged(object sender, EventArgs e)
        {
            ShowPlan();
        }



        /// <summary>
        /// 显示计划
        /// </summary>
        private void ShowPlan()
        {
            // Filters by semester name, course code and the fixed code "stjh"; the summary page
            // makes the same call with "stzj".
            dsinfo = sy_semester_planBLL.Select(ddlSemester.Text, ddlcourse.SelectedValue, "stjh");
            // On failure it returns before touching the buttons or GridView1, so they keep the
            // state restored from view state.
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            // Export and print are offered only when at least one row matched. The empty result is
            // still bound, which clears the grid.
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
            // Queries again through the four-argument overload, passing "所有" before the code,
            // instead of reusing the grid's data.
            dsinfo = sy_semester_planBLL.Select(ddlSemester.Text, ddlcourse.SelectedValue, "所有", "stjh");
            // A failed query is dropped without an alert, and the click just re-renders the page.
            if (dsinfo.StrException == null)
            {
                // Each named column must exist: Columns[name] returns null for a missing one, and
                // setting ColumnName then throws.
                dsinfo.Ds.Tables[0].Columns["semestername"].ColumnName = "学期";
                dsinfo.Ds.Tables[0].Columns["coursename"].ColumnName = "学科类别";
                dsinfo.Ds.Tables[0].Columns["grade"].ColumnName = "社团";
                dsinfo.Ds.Tables[0].Columns["teachername"].ColumnName = "指导教师";
                dsinfo.Ds.Tables[0].Columns["state"].ColumnName = "状态";
                // id and classname are removed from the table handed to DtToExcel; Remove throws
                // if either is absent.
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
            // Packs the filter into one comma-separated value in the order all, course code,
            // record code. For example, course C01 gives "所有,C01,stjh".
            string pro = "所有," + ddlcourse.SelectedValue + ",stjh";
            // Server.Transfer runs the print page in this same request, so the browser address
            // does not change.
            Server.Transfer("/sy/show/PlanPrint.aspx?type=semesterplan&pro=" + Server.UrlEncode(pro) + "&sem=" + Server.UrlEncode(ddlSemester.Text));
        }

        /// <summary>
        /// 查看详细
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Reads the id from the first cell, which GridView1RowCreated hides from display but
            // which still carries its bound text.
            Server.Transfer("/sy/show/SemesterPlanV.aspx?id=" + GridView1.Rows[e.NewSelectedIndex].Cells[0].Text + "&type=admin");
        }

        protected void BtSumClick(object sender, EventArgs e)
        {
            Server.Transfer("LStSemesterSum.aspx");
        }

        protected void GvRowDataBound(object sender, GridViewRowEventArgs e)
        {

            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Saves the row's current background in a page-global script variable c, so that
                // onmouseout can restore it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Runs for header, data and footer rows alike, so the hidden first column stays
            // aligned across all of them.
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");

            // Integer division counts all cells, the hidden one included: 6 cells give 16% each,
            // so the five visible cells take 80% of the row.
            int w = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                // mg.Cu() supplies the culture for formatting.
                e.Row.Cells[i].Attributes.Add("style", "width:" + w.ToString(mg.Cu()) + "%");
            }

        }


    }
}
