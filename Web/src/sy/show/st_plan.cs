/*
 * A page that lists the plans for one grade, class and course in the current semester, and lets
 * the user add, edit, delete or open them. On the first request, Page_Load checks the session
 * object, then fills the semester label, the radio list and the grid, in that order. Each later
 * handler reads the semester from lbSemester and splits the selected radio value into grade, class
 * and course code. Query results land in the shared dsinfo field and write results in trinfo; any
 * strException becomes a browser alert. Editing and deleting are allowed only for rows whose
 * status cell reads "编辑".
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
namespace Web.sy.show
{
    public class st_plan : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm fom;
        protected Label lbSemester;
        protected RadioButtonList rblCourse;
        protected HtmlGenericControl divadd;
        protected Label lbCatrgories;
        protected TextBox tbPlanname;
        protected Button btAddPlan;
        protected RequiredFieldValidator RequiredFieldValidator11;
        /// <summary>
        /// Cell 0 of each row holds the plan id that the handlers pass to the data layer, and cell
        /// 3 holds the status text that decides which actions are allowed.
        /// </summary>
        protected GridView GridView2;

        /// <summary>
        /// dsinfo and trinfo are overwritten by each query or write call. Callers check
        /// strException before they use the results.
        /// </summary>
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        /// <summary>
        /// This field is replaced by the Session "mg" object in Page_Load and btAddPlan; in every
        /// other handler it stays the instance created here.
        /// </summary>
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        SY.BLL.SY_Semester sy_semesterBLL = new SY.BLL.SY_Semester();
        SY.BLL.SY_Teacherclass sy_teacherclassBLL = new SY.BLL.SY_Teacherclass();
        SY.BLL.SY_Coursegrade sy_coursegradeBLL = new SY.BLL.SY_Coursegrade();
        SY.BLL.SY_Plan sy_planBLL = new SY.BLL.SY_Plan();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                // Response.Redirect(string) ends the response, so without a session object the
                // cast below is not reached.
                if (Session["mg"] == null)
                { Response.Redirect("/default.aspx"); }
                mg = (GARTATRO.Model.mg)Session["mg"];
                // The order matters: showteacherclass filters by lbSemester.Text, and showplan
                // needs the radio selection that showteacherclass makes.
                showsemester();  //显示学期
                showteacherclass();  //显示教师任课班级

                showplan();  //显示教师课程  
            }
        }

        /// <summary>
        /// Adds one radio item per row returned for the semester and user id; the text is the grade
        /// and the value is "grade,class,coursecode", for example grade 2019, class 3, course C01
        /// gives "2019,3,C01".
        /// </summary>
        private void showteacherclass()
        {
            dsinfo = sy_teacherclassBLL.select_st(lbSemester.Text, mg.mgid);
            // On a query error the list stays empty, so showplan finds no selection and shows
            // nothing.
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                    "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
            {
                ListItem item = new ListItem();
                item.Text = dsinfo.ds.Tables[0].Rows[i]["grade"].ToString();
                item.Value = dsinfo.ds.Tables[0].Rows[i]["grade"].ToString() + ","
                    + dsinfo.ds.Tables[0].Rows[i]["class"].ToString() + ","
                    + dsinfo.ds.Tables[0].Rows[i]["coursecode"].ToString();
                rblCourse.Items.Add(item);
            }
            // Selecting the first item gives showplan a course on first load; with no rows nothing
            // is selected.
            if (rblCourse.Items.Count > 0)
            {
                rblCourse.Items[0].Selected = true;
            }
        }

        /// <summary>
        /// 显示学期
        /// </summary>
        private void showsemester()
        {
            // Only the first row's semestername is used; with no rows the label keeps its markup
            // text, and the later queries run with that text.
            dsinfo = sy_semesterBLL.selectsemester("是");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                    "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                lbSemester.Text = dsinfo.ds.Tables[0].Rows[0]["semestername"].ToString();
            }
        }

        private void showplan()
        {
            // With no selection the split yields fewer than three parts, so the panel and grid are
            // left as they were.
            string[] selValues = rblCourse.SelectedValue.Split(new char[] { ',' });
            if (selValues.Length == 3)
            {
                divadd.Visible = true;
                // selValues[0] is the grade, [1] the class and [2] the course code, matching the
                // value built in showteacherclass.
                dsinfo = sy_coursegradeBLL.selectCoursegrade(lbSemester.Text, selValues[2]);
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                        "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                // Plans are listed only when the course has a course-grade row for the semester;
                // otherwise the grid keeps its previous binding.
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    dsinfo = sy_planBLL.selectPlan_list(lbSemester.Text, selValues[2], selValues[0], selValues[1]);
                    if (dsinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                            "<script>alert('" + dsinfo.strException + "')</script>");
                        return;
                    }
                    GridView2.DataSource = dsinfo.ds;
                    GridView2.DataBind();
                }
            }
        }

        protected void rblCourse_SelectedIndexChanged(object sender, EventArgs e)
        {
            showplan(); //显示教师课程
        }

        protected void btAddPlan_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            { Response.Redirect("/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // The new plan's order number is one past the number of rows now in the grid; for
            // example, four rows give 5.
            int paixu = GridView2.Rows.Count + 1;
            string[] selValues = rblCourse.SelectedValue.Split(new char[] { ',' });
            if (selValues.Length == 3)
            {
                // New plans start with status "编辑", the value that the grid handlers require
                // before they allow an edit or a delete.
                trinfo = sy_planBLL.insPlan(paixu, lbSemester.Text, selValues[2], selValues[0], selValues[1],
           mg.mgid, mg.mgname, tbPlanname.Text.Trim(), "编辑");
                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                        "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
                // Rebinding shows the new row and updates the count that the next add uses.
                showplan();
            }
        }

        /// <summary>
        /// Hides the first column, which holds the plan id, in every row, header included; the
        /// handlers still read the id from Cells[0].
        /// </summary>
        protected void GridView2_RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
        }

        protected void GridView2_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Only plans still in "编辑" status can be deleted; any other status shows an alert and
            // returns without rebinding.
            if (GridView2.Rows[e.RowIndex].Cells[3].Text.Trim() == "编辑")
            {
                trinfo = sy_planBLL.delPlan(GridView2.Rows[e.RowIndex].Cells[0].Text.Trim());
                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                        "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                        "<script>alert('计划提交审核后不能删除。')</script>");
                return;
            }
            showplan();
        }

        protected void GridView2_RowEditing(object sender, GridViewEditEventArgs e)
        {
            // Setting EditIndex and then rebinding renders the row's edit template. For a locked
            // row the index is reset to -1 and the grid rebound before the alert.
            if (GridView2.Rows[e.NewEditIndex].Cells[3].Text.Trim() == "编辑")
            {
                GridView2.EditIndex = e.NewEditIndex;
                showplan();
            }
            else
            {
                GridView2.EditIndex = -1;
                showplan();
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                    "<script>alert('计划提交审核后不能修改。')</script>");
            }
        }

        protected void GridView2_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            // Reads the values from the edit template's text boxes, which exist only while the row
            // is in edit mode.
            string planname = ((TextBox)GridView2.Rows[e.RowIndex].FindControl("tbeditplanname")).Text.Trim();
            int paixu;
            try
            {
                // The order text is parsed as a 16-bit number with the provider from mg.cu(); "12"
                // gives 12, while "abc" throws FormatException and leaves the row in edit mode.
                paixu = Convert.ToInt16(((TextBox)GridView2.Rows[e.RowIndex].FindControl("tbeditpaixu")).Text.Trim(), (IFormatProvider)mg.cu());
            }
            catch (FormatException)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('序号必须为数字。')</script>");
                return;
            }
            // The update is keyed by the plan id in cell 0 and writes the new order and name.
            trinfo = sy_planBLL.updatestate(GridView2.Rows[e.RowIndex].Cells[0].Text, paixu, planname);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                    "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // The grid leaves edit mode only after a successful update; on an error the row stays
            // editable.
            GridView2.EditIndex = -1;
            showplan();
        }

        protected void GridView2_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            GridView2.EditIndex = -1;
            showplan();
        }

        protected void GridView2_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The delete and update buttons are made visible only for rows in "编辑" status. The
                // detail button is set visible on every data row and is used without a null check.
                LinkButton linkdelete = (LinkButton)e.Row.FindControl("LinkButton3");
                LinkButton linkupdate = (LinkButton)e.Row.FindControl("LinkButton4");
                LinkButton link_detail = (LinkButton)e.Row.FindControl("LinkButton5");
                if (linkdelete != null && linkupdate != null && e.Row.Cells[3].Text.Trim() == "编辑")
                {
                    linkdelete.Visible = true;
                    linkupdate.Visible = true;
                }
                link_detail.Visible = true;
            }
        }

        /// <summary>
        /// Opens a detail page chosen by course category and plan status. For example, category
        /// "专业" with status "完成" goes to st_plandetailsview_zy.aspx, and any other status goes to
        /// st_plandetails_zy.aspx. A category outside the three cases does nothing.
        /// </summary>
        protected void GridView2_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            string[] selValues = rblCourse.SelectedValue.Split(new char[] { ',' });
            if (selValues.Length == 3)
            {
                dsinfo = sy_coursegradeBLL.selectCoursegrade(lbSemester.Text, selValues[2]);
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                        "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    // The category comes from the first course-grade row for this semester and
                    // course.
                    string categories = dsinfo.ds.Tables[0].Rows[0]["categories"].ToString();
                    switch (categories)
                    {
                        case "实验":
                            if (GridView2.Rows[e.NewSelectedIndex].Cells[3].Text == "完成")
                            {
                                // Server.Transfer hands the request to the target page on the
                                // server with the plan id in the query string and ends this page's
                                // processing, so the break is not reached after a transfer.
                                Server.Transfer("st_plandetailsview_sy.aspx?id=" + GridView2.Rows[e.NewSelectedIndex].Cells[0].Text);
                            }
                            else
                            {
                                Server.Transfer("st_plandetails.aspx?id=" + GridView2.Rows[e.NewSelectedIndex].Cells[0].Text);
                            }
                            break;
                        case "专业":
                            if (GridView2.Rows[e.NewSelectedIndex].Cells[3].Text == "完成")
                            {
                                Server.Transfer("st_plandetailsview_zy.aspx?id=" + GridView2.Rows[e.NewSelectedIndex].Cells[0].Text);
                            }
                            else
                            {
                                Server.Transfer("st_plandetails_zy.aspx?id=" + GridView2.Rows[e.NewSelectedIndex].Cells[0].Text);
                            }
                            break;
                        case "普通":
                            if (GridView2.Rows[e.NewSelectedIndex].Cells[3].Text == "完成")
                            {
                                Server.Transfer("st_plandetailsview_pt.aspx?id=" + GridView2.Rows[e.NewSelectedIndex].Cells[0].Text);
                            }
                            else
                            {
                                Server.Transfer("st_plandetails_pt.aspx?id=" + GridView2.Rows[e.NewSelectedIndex].Cells[0].Text);
                            }
                            break;
                    }
                }
            }
        }
    }
}
