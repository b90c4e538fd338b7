/*
 * Lets an admin manage one category of course-grade entries for the current semester: add an
 * entry, delete it, and assign a manager and labs to it. Page_Load checks the session and
 * permissions, then on the first request fills the semester label, course dropdown, lab checklist
 * and grid. ShowSemester must run before ShowCourseGrade, because the grid query reads
 * lbSemester.Text. Selecting a grid row opens the edit panel with that row's values, and
 * BtEDitClick saves them back and restores the main panel. The shared dsinfo and trinfo fields
 * hold only the result of the most recent query or write.
 */
using GARTATRO.BLL;
using GARTATRO.Model;
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.sy.admin
{
    public partial class LStCourse : Page
    {
        private readonly LsClass LsC = new LsClass();
        private readonly SY.BLL.SYCourse sy_courseBLL = new SY.BLL.SYCourse();
        private readonly LSStaff staffBLL = new LSStaff();
        /// <summary>
        /// Overwritten by every write call; each caller checks StrException straight after its own
        /// call.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();
        private Mg mg = new Mg();
        private readonly SY.BLL.SYSemester sy_semesterBLL = new SY.BLL.SYSemester();
        private readonly SY.BLL.SYCoursegrade sy_coursegradeBLL = new SY.BLL.SYCoursegrade();
        private readonly SY.BLL.SYLab sy_labBLL = new SY.BLL.SYLab();

        protected void Page_Load(object sender, EventArgs e)
        {   //权限验证
            // Without a session entry the page redirects, and the return keeps mg from being read
            // from an empty session.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
                return;
            }
            mg = (Mg)Session["mg"];
            LsC.PermissionsAdmin(Page, "教务", mg.MgLogin, mg.MgRank);
            // Controls are bound only on the first request, so postbacks keep the user's dropdown
            // and checkbox choices. If no semester row is found, the label stays empty and the
            // grid is queried with an empty semester.
            if (!Page.IsPostBack)
            {
                ShowSemester();
                ShowCourse();
                ShowLab();
                ShowCourseGrade();
            }
        }

        //绑定学科下拉内容
        private void ShowCourse()
        {
            dsinfo = sy_courseBLL.SelectCourse("社团");
            if (dsinfo.StrException != null)
            {
                // A non-null StrException marks a failed query; the message is JavaScript-encoded
                // so quotes in it cannot break the alert script.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
            }
            else
            {
                ddlCourse.DataSource = dsinfo.Ds.Tables[0];
                ddlCourse.DataTextField = "coursename";
                // The selected value passed to Ins is the course code, while the dropdown shows
                // the course name.
                ddlCourse.DataValueField = "coursecode";
                ddlCourse.DataBind();
            }
        }

        //显示当前学期
        private void ShowSemester()
        {
            dsinfo = sy_semesterBLL.Select("是");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
            }
            else
            {
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    // Only the first returned row is used, even if several match.
                    lbSemester.Text = dsinfo.Ds.Tables[0].Rows[0]["semestername"].ToString();
                }
            }
        }

        //绑定实验室下拉内容
        private void ShowLab()
        {
            dsinfo = sy_labBLL.SelectLab();
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
            }
            else
            {
                cblEditLab.DataSource = dsinfo.Ds;
                // No value field is set, so each item's value equals its text; labs are matched
                // and saved by name, not by key.
                cblEditLab.DataTextField = "labname";
                cblEditLab.DataBind();
            }
        }

        //显示学科
        private void ShowCourseGrade()
        {
            dsinfo = sy_coursegradeBLL.SelectCourse(lbSemester.Text, "社团");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
            }
            else
            {
                GridView2.DataSource = dsinfo.Ds;
                GridView2.DataBind();
            }
        }

        //添加社团
        protected void BtCourseGradeClick(object sender, EventArgs e)
        {
            // An empty dropdown would give an empty SelectedValue, so adding is refused until a
            // category exists.
            if (ddlCourse.Items.Count == 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请先设置社团类别。')</script>");
                return;
            }
            trinfo = sy_coursegradeBLL.Ins(lbSemester.Text, ddlCourse.SelectedValue, "", "社团");
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
            }
            else
            {
                // The grid is rebound only after a successful insert, so it shows the new row.
                ShowCourseGrade();
            }
        }

        //绑定时加宽度
        protected void GridView2RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Column 0 holds the record id; it is hidden from view but its text is still read
            // server-side by delete and select.
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division counts the hidden cell too, e.g. 7 cells give 100/7 = 14% each, 98%
            // in total.
            int xd = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + xd.ToString(mg.Cu()) + "%");
            }
        }

        //删除绑定的实验室
        protected void GridView2RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            SY.BLL.SYPlan syplan = new SY.BLL.SYPlan();
            // The row's column 1 value is checked against plan data first; any matching row blocks
            // the delete, so the delete runs only when nothing refers to it.
            dsinfo = syplan.SelectCourse(GridView2.Rows[e.RowIndex].Cells[1].Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('此学科存在实验数据，不能删除。')</script>");
                return;
            }
            string id = (GridView2.Rows[e.RowIndex].Cells[0]).Text;
            trinfo = sy_coursegradeBLL.DelCourseGrade(id);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            // Rebinding after the delete removes the row from the grid.
            ShowCourseGrade();
        }

        //选择绑定实验室
        protected void GridView2SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Swaps the main panel for the edit panel and clears earlier lab ticks, so only this
            // row's labs end up checked.
            plEditCourse.Visible = true;
            plZong.Visible = false;
            cblEditLab.ClearSelection();
            lbEditId.Text = (GridView2.Rows[e.NewSelectedIndex].Cells[0]).Text.Trim();
            lbEditCourse.Text = (GridView2.Rows[e.NewSelectedIndex].Cells[1]).Text.Trim();
            // An empty cell renders as "&nbsp;", so the teacher box is filled only when a manager
            // exists, e.g. "1001" and "Name" become "1001，Name".
            if ((GridView2.Rows[e.NewSelectedIndex].Cells[3]).Text.Trim() != "&nbsp;")
            {
                tbEditTeacher.Text = (GridView2.Rows[e.NewSelectedIndex].Cells[3]).Text.Trim() + "，" + (GridView2.Rows[e.NewSelectedIndex].Cells[4]).Text.Trim();
            }
            // The lab cell is a list joined by '、'; each piece is HTML-decoded and matched to a
            // checkbox by text, and names with no matching box are ignored. For example, "A、B"
            // ticks boxes A and B.
            string[] lab = (GridView2.Rows[e.NewSelectedIndex].Cells[5]).Text.Trim().Split('、');
            for (int i = 0; i < lab.Length; i++)
            {
                if (lab[i] != "&nbsp;")
                {
                    ListItem li = cblEditLab.Items.FindByText(HttpUtility.HtmlDecode(lab[i]));
                    if (li != null)
                    {
                        li.Selected = true;
                    }
                }
            }
        }

        //绑定实验室和管理人员
        protected void BtEDitClick(object sender, EventArgs e)
        {
            // The box holds either a staff number or a name, or the "number，name" form built on
            // select, which is cut at the full-width comma, e.g. "1001，Name" gives "1001".
            string id = tbEditTeacher.Text.Trim();
            if (id.Contains("，"))
            {
                id = id.Substring(0, id.IndexOf("，"));
            }
            string staffname = "";
            // A blank box skips the lookup, so id and staffname go to the update empty.
            if (!string.IsNullOrWhiteSpace(id))
            {
                dsinfo = staffBLL.GetStaffA(id);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                    return;
                }
                // Exactly one match is required: no match or several matches abort with an alert.
                // A single match replaces id and staffname with the stored number and name.
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    if (dsinfo.Ds.Tables[0].Rows.Count == 1)
                    {
                        id = dsinfo.Ds.Tables[0].Rows[0]["人员编号"].ToString();
                        staffname = dsinfo.Ds.Tables[0].Rows[0]["姓名"].ToString();
                    }
                    else
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('查到多条记录，请填写人员编号。')</script>");
                        return;
                    }
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有查到此人员。')</script>");
                    return;
                }
            }

            // Selected lab names are joined with '、' and the trailing separator is trimmed, e.g. A
            // and B give "A、B", and no selection gives "". This is the format that
            // GridView2SelectedIndexChanging splits.
            StringBuilder sblab = new StringBuilder();
            for (int i = 0; i < cblEditLab.Items.Count; i++)
            {
                if (cblEditLab.Items[i].Selected)
                {
                    sblab.Append(cblEditLab.Items[i].Text + "、");
                }
            }
            trinfo = sy_coursegradeBLL.UpdateManager(lbEditId.Text, id, staffname, sblab.ToString().TrimEnd('、'), "");
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
            }
            else
            {
                // On success the grid is rebound and the edit fields are cleared before the main
                // panel is shown again. On failure the edit panel stays open with its input
                // intact.
                GridView2.EditIndex = -1;
                ShowCourseGrade();
                lbEditId.Text = "";
                tbEditTeacher.Text = "";
                lbEditCourse.Text = "";
                cblEditLab.ClearSelection();
                plEditCourse.Visible = false;
                plZong.Visible = true;
            }
        }

        //调用移上表格变颜色的js
        protected void GridView2RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Only data rows get the hover effect. Mouseover stores the row's current colour in
            // the script variable c, and mouseout restores it.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
    }
}
