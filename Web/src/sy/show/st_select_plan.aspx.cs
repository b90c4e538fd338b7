/*
 * Shows the club-category ("社团") plans stored for a chosen semester, course and grade, links
 * finished rows to a detail page, and copies the shown plan rows into the current semester for the
 * user's classes that have no plan there. Page_Load fills the semester, course and grade dropdowns
 * in a cascade, where each query uses the previous list's selection, then binds GridView1.
 * Changing the semester or pressing the query button repeats the later steps. When the grid has
 * rows, viewClass_now lists target classes and btTiaojiao_Click inserts the copies. All queries
 * share the dsinfo field, and each failure becomes a browser alert.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Web.sy.show
{
public partial class st_select_plan : System.Web.UI.Page
{

    GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
    /// <summary>
    /// Every query method overwrites this shared result holder, so a method reads it right after
    /// its own call and before calling another query method.
    /// </summary>
    GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
    lspublic lspub = new lspublic();
    /// <summary>
    /// Loaded from Session["mg"] before each use that needs the user's mgid or mgname.
    /// </summary>
    GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
    SY.BLL.SY_Semester sy_semesterBLL = new SY.BLL.SY_Semester();
    SY.BLL.SY_Teacherclass sy_teacherclassBLL = new SY.BLL.SY_Teacherclass();
    SY.BLL.SY_Coursegrade sy_coursegradeBLL = new SY.BLL.SY_Coursegrade();
    SY.BLL.SY_Plan sy_planBLL = new SY.BLL.SY_Plan();
    #region 页面载入
    /// <summary>
    /// 页面载入
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void Page_Load(object sender, EventArgs e)
    {
        // The dropdowns keep their items in view state, so they are built only on the first
        // request; postbacks are handled by the event handlers.
        if (!Page.IsPostBack)
        {

            // Response.Redirect(string) ends the response, so the session cast below only runs
            // when the session holds a value.
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            this.mg = ((GARTATRO.Model.mg)Session["mg"]);
            // The order matters: the current-semester label and the semester list must exist
            // before courses are read, grades need the selected course, and the grid needs all
            // three selections.
            viewSemeSter_now();
            showsemester();
            showCourse();
            showGrade();
            showgv();
        }
    }
    #endregion

    #region ===显示科目===
    /// <summary>
    /// ===显示科目===
    /// </summary>
    private void showCourse()
    {
        // Lists the courses of the selected semester for the club category; on an error the list
        // keeps its previous items.
        dsinfo = sy_coursegradeBLL.selectCourse(ddlSemester.Text, "社团");
        if (dsinfo.strException != null)
        {
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
            return;
        }
        // Item text is the course name and the value is the course code; later queries use the
        // code through SelectedValue.
        ddlCourse.DataSource = dsinfo.ds.Tables[0];
        ddlCourse.DataTextField = "coursename";
        ddlCourse.DataValueField = "coursecode";
        ddlCourse.DataBind();
    }
    #endregion
    #region ===显示学期名称===
    /// <summary>
    /// ==显示学期名称===
    /// </summary>
    private void showsemester()
    {
        dsinfo = sy_semesterBLL.selectsemester();
        if (dsinfo.strException != null)
        {
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
            return;
        }
        // With no value field set, each item's value equals its name, so setting ddlSemester.Text
        // below selects an item by its name.
        ddlSemester.DataSource = dsinfo.ds.Tables[0];
        ddlSemester.DataTextField = "semestername";
        ddlSemester.DataBind();
        // Picks the first row whose state column is "是"; if none matches, the first item stays
        // selected.
        for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
        {
            if (dsinfo.ds.Tables[0].Rows[i]["state"].ToString() == "是")
            {
                ddlSemester.Text = dsinfo.ds.Tables[0].Rows[i]["semestername"].ToString();
                break;
            }
        }
    }
    #endregion

    #region ===显示班级===
    /// <summary>
    /// ==显示班级==
    /// </summary>
    private void showGrade()
    {
        // Cleared first so grades from an earlier course never survive when the course list is
        // empty.
        ddlGrade.Items.Clear();
        if (ddlCourse.Items.Count > 0)
        {
            // Asks for the distinct grades of the selected course in the selected semester, with
            // an empty third argument and the club category.
            dsinfo = sy_teacherclassBLL.selectTeacher_Course_dis(ddlSemester.Text, ddlCourse.SelectedValue, "", "社团");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // Binding a DataSet uses its first table; item text and value are both the grade.
            ddlGrade.DataSource = dsinfo.ds;
            ddlGrade.DataTextField = "grade";
            ddlGrade.DataBind();
        }
    }
    #endregion
    #region ===计划表显示===
    /// <summary>
    /// ==计划表显示==
    /// </summary>
    private void showgv()
    {
        if (ddlGrade.Items.Count > 0)
        {
            // Reads plans for the three current selections; the grid rows become the source rows
            // for copying.
            dsinfo = sy_planBLL.selectPlan(ddlSemester.Text, ddlCourse.SelectedValue, ddlGrade.Text,"0");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return ;
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
            if (GridView1.Rows.Count > 0)
            {
                // DropDownList.Text returns the selected value, so this label holds the course
                // code, not the name; viewClass_now and btTiaojiao_Click pass it on as the course.
                lbCourse_now.Text = ddlCourse.Text;
                // Shown first, then viewClass_now hides the copy area again when no class
                // qualifies as a target.
                divfuzhi.Visible = true;
                viewClass_now();
            }
            else
            {
                divfuzhi.Visible = false;
            }
        }
        else
        {

            // With no grades there is nothing to query, so the grid and the copy area are emptied.
            GridView1.DataSource = null;
            GridView1.DataBind();
            divfuzhi.Visible = false;
        }
    }
    #endregion
    #region 选择学期
    /// <summary>
    /// 选择学期
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void ddlSemester_SelectedIndexChanged(object sender, EventArgs e)
    {
        // A new semester changes the available courses, so the whole cascade below the semester is
        // rebuilt.
        showCourse();
        showGrade();
        showgv();
    }
    #endregion

    #region 查询事件
    /// <summary>
    /// 查询事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btCha_Click(object sender, EventArgs e)
    {
        showgv(); 
    }
    #endregion

    #region 行创建时
    /// <summary>
    /// 行创建时
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
    {
        // Cells 0, 2 and 7 are hidden in every row, header included, but keep their text, so
        // RowDataBound still reads the row id from cell 0 and the lookup key from cell 7.
        e.Row.Cells[0].Visible = false;
        e.Row.Cells[2].Visible = false;
        e.Row.Cells[7].Visible = false;
    }
    protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
    {

        // Runs for every bound row, header included, with one query each, using cell 7 as the key;
        // only data rows are changed below.
        dsinfo = sy_coursegradeBLL.selectCoursegrade(ddlSemester.Text, e.Row.Cells[7].Text);
        if (dsinfo.strException != null)
        {
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
            return;
        }
        if (dsinfo.ds.Tables[0].Rows.Count > 0)
        {
            // The category of the first matching row chooses the detail page; with no matching row
            // the row keeps its markup defaults.
            string _categories = dsinfo.ds.Tables[0].Rows[0]["categories"].ToString();

            switch (_categories)
            {
                case "实验":
                    if (e.Row.RowType == DataControlRowType.DataRow)
                    {
                        Label Label_select = (Label)e.Row.FindControl("Label_select");
                        HyperLink HyperLink_select = (HyperLink)e.Row.FindControl("HyperLink_select");
                        // Only rows whose cell 5 reads "完成" after trimming get a link; others show
                        // the label. For example, cell 0 "42" in category "专业" gives
                        // "st_plandetailsview_zy.aspx?id=42".
                        if (e.Row.Cells[5].Text.Trim() == "完成")
                        {
                            Label_select.Visible = false;
                            HyperLink_select.Visible = true;
                            HyperLink_select.NavigateUrl = "st_plandetailsview_sy.aspx?id=" + e.Row.Cells[0].Text;
                        }
                        else
                        {
                            Label_select.Visible = true;
                            HyperLink_select.Visible = false;
                        }
                    }
                    break;
                case "专业":
                    if (e.Row.RowType == DataControlRowType.DataRow)
                    {
                        Label Label_select = (Label)e.Row.FindControl("Label_select");
                        HyperLink HyperLink_select = (HyperLink)e.Row.FindControl("HyperLink_select");
                        if (e.Row.Cells[5].Text.Trim() == "完成")
                        {
                            Label_select.Visible = false;
                            HyperLink_select.Visible = true;
                            HyperLink_select.NavigateUrl = "st_plandetailsview_zy.aspx?id=" + e.Row.Cells[0].Text;
                        }
                        else
                        {
                            Label_select.Visible = true;
                            HyperLink_select.Visible = false;
                        }
                    }
                    break;
                default:
                    if (e.Row.RowType == DataControlRowType.DataRow)
                    {
                        Label Label_select = (Label)e.Row.FindControl("Label_select");
                        HyperLink HyperLink_select = (HyperLink)e.Row.FindControl("HyperLink_select");
                        if (e.Row.Cells[5].Text.Trim() == "完成")
                        {
                            Label_select.Visible = false;
                            HyperLink_select.Visible = true;
                            HyperLink_select.NavigateUrl = "st_plandetailsview_pt.aspx?id=" + e.Row.Cells[0].Text;
                        }
                        else
                        {
                            Label_select.Visible = true;
                            HyperLink_select.Visible = false;
                        }
                    }
                    break;
            }
        }

    }
    #endregion
    /// <summary>
    /// 显示当前学期
    /// </summary>
    private void viewSemeSter_now()
    {
        // Asks for the semester flagged "是" and shows the first one returned; copies always go
        // into this semester, even when the dropdown shows another.
        dsinfo = sy_semesterBLL.selectsemester("是");
        if (dsinfo.strException != null)
        {
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
            return;
        }
        if (dsinfo.ds.Tables[0].Rows.Count > 0)
        {
            lbSemester_now.Text = dsinfo.ds.Tables[0].Rows[0]["semestername"].ToString();
        }
    }
    /// <summary>
    /// 显示班级
    /// </summary>
    private void viewClass_now()
    {
        if (Session["mg"] == null)
        {
            Response.Redirect("/default.aspx");
        }
        this.mg = ((GARTATRO.Model.mg)Session["mg"]);
        cblClass.Items.Clear();
      
        // Lists the current user's classes for the shown course in the current semester.
        dsinfo = sy_teacherclassBLL.select_st(lbSemester_now.Text, mg.mgid, lbCourse_now.Text);
        if (dsinfo.strException != null)
        {
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
            return;
        }
        if (dsinfo.ds.Tables[0].Rows.Count > 0)
        {
            // The class table is kept in dt because dsinfo is overwritten inside the loop by each
            // plan lookup.
            System.Data.DataTable dt = dsinfo.ds.Tables[0] as System.Data.DataTable;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                dsinfo = sy_planBLL.selectPlan(lbSemester_now.Text, lbCourse_now.Text, dt.Rows[i]["grade"].ToString(), "0");
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                // Only classes with no plan yet in the current semester are offered as copy
                // targets.
                if (dsinfo.ds.Tables[0].Rows.Count == 0)
                {
                    cblClass.Items.Add(dt.Rows[i]["grade"].ToString());
                }
            }
        }
        // The copy area stays visible only when at least one target class remains.
        if (cblClass.Items.Count == 0)
        {
            this.divfuzhi.Visible = false;
        }
        else
        {
            this.divfuzhi.Visible = true;
        }
    }
    #region 复制计划按钮
    /// <summary>
    /// 复制计划按钮
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btTiaojiao_Click(object sender, EventArgs e)
    {

        if (Session["mg"] == null)
        {
            Response.Redirect("/default.aspx");
        }
        this.mg = ((GARTATRO.Model.mg)Session["mg"]);
        // For example, 3 grid rows and 2 checked classes make 6 inserts, numbered 1 to 3 within
        // each class.
        for (int j = 0; j < cblClass.Items.Count; j++)
        {
            if (!cblClass.Items[j].Selected) continue;
            for (int k = 0; k < GridView1.Rows.Count; k++)
            {
                // Copies the plan whose id is in hidden cell 0, with sequence number k + 1 and
                // state "编辑", into the current semester for the checked class.
                trinfo = sy_planBLL.insPlan_copy(GridView1.Rows[k].Cells[0].Text, k + 1, lbSemester_now.Text, lbCourse_now.Text, cblClass.Items[j].Value, "0", mg.mgid, mg.mgname, "编辑");
                if (trinfo.strException != null)
                {
                    // Stops at the first failure; this method does not undo inserts already made.
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
            }
        }
        // The checkbox list is not rebuilt here; hiding the copy area ends this copy round.
        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('复制完成')</script>");
        divfuzhi.Visible = false;
    }
    #endregion

}
}
