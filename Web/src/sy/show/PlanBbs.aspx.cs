/*
 * Shows, for the current semester, the signed-in user's grade/course pairs whose course category
 * is not "实验", along with each pair's SYPlanBbs entries in GridView2. The first load requires the
 * "mg" session entry, sets lbSemester, builds rblCourse with "grade,coursecode" values and binds
 * the grid; changing the selection rebinds. While binding, each row's LinkButton1 becomes an edit
 * link, a view link or blank, depending on the row's owner id and state.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.Model;

namespace Web.sy.show
{
    public partial class PlanBbs : Page
    {
        private DataSetInfo dsinfo = new DataSetInfo();
        private Mg mg = new Mg();
        private readonly SY.BLL.SYSemester sy_semesterBLL = new SY.BLL.SYSemester();
        private readonly SY.BLL.SYTeacherClass sy_teacherclassBLL = new SY.BLL.SYTeacherClass();
        private readonly SY.BLL.SYCoursegrade sy_coursegradeBLL = new SY.BLL.SYCoursegrade();
        private readonly SY.BLL.SYPlanBbs sy_planbbsBLL = new SY.BLL.SYPlanBbs();


        #region 页面载入
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }

                mg = (Mg)Session["mg"];

                ShowSemester();
                ShowTeacherClass();
                ShowPlan();

            }
        }
        #endregion

        #region 获得教师课程和班级
        private void ShowTeacherClass()
        {
            // Queried with the extra argument "常规". Each returned course then needs its own
            // category lookup, so N rows cost N more queries.
            dsinfo = sy_teacherclassBLL.SelectTeacherCourseDis(lbSemester.Text, "", mg.MgId, "常规");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // The table is kept in dt because dsinfo is overwritten inside the loop by the
                // per-course category lookup.
                var dt = dsinfo.Ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    dsinfo = sy_coursegradeBLL.SelectCourseGrade(lbSemester.Text, dt.Rows[i]["coursecode"].ToString());
                    if (dsinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                        // Returning here keeps any items already added but skips both the
                        // preselection and the no-course redirect below.
                        return;
                    }

                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                    {
                        if (dsinfo.Ds.Tables[0].Rows[0]["categories"].ToString() != "实验")
                        {
                            ListItem li = new ListItem
                            {
                                Text = dt.Rows[i]["grade"] + "年级" + dt.Rows[i]["coursename"],
                                Value = dt.Rows[i]["grade"] + "," + dt.Rows[i]["coursecode"]
                            };

                            rblCourse.Items.Add(li);
                        }
                    }
                }
            }

            if (rblCourse.Items.Count > 0)
            {
                rblCourse.Items[0].Selected = true;
            }
            else
            {
                // When no course qualifies, the alert is followed by client-side navigation to
                // Plan.aspx.
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('暂无集体备课学科。');window.location.href='Plan.aspx'</script>");
            }
        }
        #endregion

        #region 显示学年
        private void ShowSemester()
        {

            dsinfo = sy_semesterBLL.Select("是");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                lbSemester.Text = dsinfo.Ds.Tables[0].Rows[0]["semestername"].ToString();
            }

        }
        #endregion

        #region 显示计划
        /// <summary>
        /// 显示计划
        /// </summary>
        private void ShowPlan()
        {
            var arr = rblCourse.SelectedValue.Split(',');

            // The value has two parts here. An empty selection splits into one element, so nothing
            // is bound.
            if (arr.Length == 2)
            {
                dsinfo = sy_planbbsBLL.SelectList(lbSemester.Text, arr[1], arr[0]);

                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }

                GridView2.DataSource = dsinfo.Ds;
                GridView2.DataBind();
            }
        }
        #endregion

        #region 科目班级改变
        protected void RblCourseSelectedIndexChanged(object sender, EventArgs e)
        {
            ShowPlan();
        }
        #endregion

        #region 计划明细
        protected void GridView2RowCreated(object sender, GridViewRowEventArgs e)
        {

            // Cells 0 and 1 hold the entry id and the owner id, which GridView2RowDataBound reads.
            // They are hidden but still counted in the width below: 8 cells give 12% each.
            e.Row.Cells[0].Visible = false;
            e.Row.Cells[1].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            int width = 100 / e.Row.Cells.Count;

            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + width.ToString(mg.Cu()) + "%");
            }
        }

        protected void GridView2RowDataBound(object sender, GridViewRowEventArgs e)
        {

            // mg is reloaded here because binding also runs from RblCourseSelectedIndexChanged on
            // postback, where the field is not loaded from the session.
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }

            mg = (Mg)Session["mg"];

            if (e.Row.RowType == DataControlRowType.DataRow)
            {

                LinkButton lb = (LinkButton)e.Row.FindControl("LinkButton1");

                // The owner's own rows get the edit link unless the state is "已发send"; the owner
                // check comes first, so an owner's "开放" row gets the edit link, not the view link.
                if (e.Row.Cells[1].Text.Trim() == mg.MgId && e.Row.Cells[5].Text.Trim() != "已发送")
                {
                    lb.PostBackUrl = "PlanBbsDetails.aspx?id=" + e.Row.Cells[0].Text;
                    lb.Text = "编辑教案";
                }
                else if (e.Row.Cells[5].Text.Trim() == "已发送" || e.Row.Cells[5].Text.Trim() == "开放")
                {
                    lb.Text = "查看";
                    lb.PostBackUrl = "PlanBbsDetailsView.aspx?id=" + e.Row.Cells[0].Text;
                }
                else
                {
                    // Blanks the text only; PostBackUrl keeps its markup value.
                    lb.Text = "";
                }


            }
        }
        #endregion
    }
}
