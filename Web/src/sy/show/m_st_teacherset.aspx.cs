/*
 * Manages teacher assignments for the signed-in user's courses in the one semester returned for
 * the flag passed to selectsemester. The semester label feeds showCourse, which binds the course
 * radio list and auto-selects its first course. showteacherclass rebinds the grid for that course
 * and is called at the end of every handler, so the grid always shows stored data. Inline edits
 * resolve a typed staff id to exactly one person before updating. The add button inserts a named
 * row with placeholder values, and the confirm button stamps a status on every row that has a
 * teacher.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using GARTATRO.BLL;
using GARTATRO.Model;

using SY.BLL;

namespace Web.sy.show
{
    public partial class m_st_teacherset : System.Web.UI.Page
    {
        LS_Staff staffBLL = new LS_Staff();
        /// <summary>
        /// trinfo holds results of write calls and dsinfo results of reads; each call overwrites
        /// them.
        /// </summary>
        transitinfo trinfo = new transitinfo();
        datasetinfo dsinfo = new datasetinfo();
        mg mg = new mg();
        SY_Semester sy_semesterBLL = new SY_Semester();
        SY_Coursegrade sy_coursegradeBLL = new SY_Coursegrade();
        SY_Teacherclass sy_teacherclassBLL = new SY_Teacherclass();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                if (Session["mg"] == null)
                { Response.Redirect("/default.aspx"); }
                mg = (GARTATRO.Model.mg)Session["mg"];
                // Order matters: showsemester sets lbSemester.Text, which showCourse reads.
                showsemester();
                showCourse();
            }
        }
        /// <summary>
        /// 学期
        /// </summary>
        private void showsemester()
        {
            // Only the first returned row is used; with no rows the label keeps its previous text.
            dsinfo = sy_semesterBLL.selectsemester("是");
            if (dsinfo.strException != null)
            { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>"); return; }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                lbSemester.Text = dsinfo.ds.Tables[0].Rows[0]["semestername"].ToString();
            }
        }
        /// <summary>
        /// 课程
        /// </summary>
        private void showCourse()
        {
            // mg is not restored on postback in Page_Load, so this method reads the session
            // itself.
            if (Session["mg"] == null)
            { Response.Redirect("/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];
            dsinfo = sy_coursegradeBLL.select_staffid(lbSemester.Text, mg.mgid, "社团");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                    "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>"); return;
            }
            rblCourse.DataSource = dsinfo.ds;
            rblCourse.DataTextField = "coursename";
            rblCourse.DataValueField = "coursecode";
            rblCourse.DataBind();
            // Selecting the first course shows its grid at once; with no courses the grid is not
            // bound.
            if (rblCourse.Items.Count > 0)
            {
                rblCourse.Items[0].Selected = true;
                showteacherclass(lbSemester.Text, rblCourse.SelectedValue);
            }
        }
        protected void rblCourse_SelectedIndexChanged(object sender, EventArgs e)
        {
            showteacherclass(lbSemester.Text, rblCourse.SelectedValue);
        }
        /// <summary>
        /// The grid must be rebound after EditIndex changes for the edit template to render.
        /// </summary>
        protected void GridView1_RowEditing(object sender, GridViewEditEventArgs e)
        {
            GridView1.EditIndex = e.NewEditIndex;
            showteacherclass(lbSemester.Text, rblCourse.SelectedValue);
        }
        protected void GridView1_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            // A blank id skips the lookup, so an empty id and an empty name are written, clearing
            // the teacher.
            string strTeacherid = ((TextBox)GridView1.Rows[e.RowIndex].FindControl("tbEditTeachd")).Text.Trim();
            string strTeachername = "";
            if (strTeacherid != "")
            {
                dsinfo = staffBLL.selectstaff(strTeacherid);
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                        "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>"); return;
                }
                // Exactly one match supplies the stored id and name; zero or several matches alert
                // and return, leaving the row in edit mode.
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    if (dsinfo.ds.Tables[0].Rows.Count == 1)
                    {
                        strTeacherid = dsinfo.ds.Tables[0].Rows[0]["人员编号"].ToString();
                        strTeachername = dsinfo.ds.Tables[0].Rows[0]["姓名"].ToString();
                    }
                    else
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查到多条记录，请填写人员编号。')</script>");
                        return;
                    }
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有查到此人员。')</script>");
                    return;
                }
            }
            // The row key comes from cell 0, which RowCreated hides only from view.
            trinfo = sy_teacherclassBLL.updateteacherclass(GridView1.Rows[e.RowIndex].Cells[0].Text,
                strTeacherid, strTeachername);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                                "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>"); return;
            }

            // Edit mode ends only after a successful update.
            GridView1.EditIndex = -1;
            showteacherclass(lbSemester.Text, rblCourse.SelectedValue);
        }
        protected void GridView1_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            GridView1.EditIndex = -1;
            showteacherclass(lbSemester.Text, rblCourse.SelectedValue);
        }
        /// <summary>
        /// Rows are updated one by one; the first failure alerts and stops, and earlier rows stay
        /// updated.
        /// </summary>
        protected void btChecked_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                // Only rows whose teacher label is non-empty get the status update.
                if (((Label)GridView1.Rows[i].Cells[2].FindControl("lbviewTeacher")).Text.Trim() != "")
                {
                    trinfo = sy_teacherclassBLL.updateteacherclass(GridView1.Rows[i].Cells[0].Text, "已审核");
                    if (trinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                                        "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>"); return;
                    }
                }
            }

            showteacherclass(lbSemester.Text, rblCourse.SelectedValue);
        }
        private void showteacherclass(string strSemester, string strClurse)
        {
            // With an empty course the grid and button keep their current state.
            if (strClurse != "")
            {
                dsinfo = sy_teacherclassBLL.selectSemester(strSemester, strClurse);
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                        "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>"); return;
                }

                GridView1.DataSource = dsinfo.ds;
                GridView1.DataBind();
                // The confirm button is shown only when the course has rows.
                if (GridView1.Rows.Count > 0)
                {
                    btChecked.Visible = true;
                }
                else
                {
                    btChecked.Visible = false;
                }
            }
        }
        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
        }
        protected void btAdd_Click(object sender, EventArgs e)
        {
            // The server repeats this check, so a blank name is refused even without client
            // validation.
            if (tbName.Text.Trim() == "")
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请填名称。')</script>"); return;
            }
            // The row is created with "0" and two empty strings as its remaining values; the
            // teacher is set later by editing.
            trinfo = sy_teacherclassBLL.insteacher(lbSemester.Text, rblCourse.SelectedValue, tbName.Text.Trim()
                , "0", "", "");
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                    "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>"); return;
            }
            showteacherclass(lbSemester.Text, rblCourse.SelectedValue);
        }
    }
}
