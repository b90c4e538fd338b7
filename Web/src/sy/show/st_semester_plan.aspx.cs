/*
 * Lets a signed-in user write, save and submit a club activity plan for each of their classes in
 * the current semester, and shows the review records for the selected class. Page_Load sets the
 * semester label first, then fills the class radio list, loads the plan for the first class and
 * binds the review grid. Each radio value packs grade, class and course code, and every handler
 * splits it back. A plan in state "编辑" opens in an editable text area; any other state is shown
 * read-only through show(). Saving keeps the state "编辑" and submitting sets "待审核".
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Web.sy.show
{
public partial class st_semester_plan : System.Web.UI.Page
{
    GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
    /// <summary>
    /// Shared by all query methods; each one reads it right after its own call.
    /// </summary>
    GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
    GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
    SY.BLL.SY_Semester sy_semesterBLL = new SY.BLL.SY_Semester();
    SY.BLL.SY_Teacherclass sy_teacherclassBLL = new SY.BLL.SY_Teacherclass();
    SY.BLL.SY_Check sy_checkBLL = new SY.BLL.SY_Check();
    SY.BLL.SY_Semester_plan sy_semester_planBLL = new SY.BLL.SY_Semester_plan();
    #region 页面载入
    /// <summary>
    /// 页面载入
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void Page_Load(object sender, EventArgs e)
    {
        // The radio list keeps its items in view state, so it is filled only on the first request.
        if (!Page.IsPostBack)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            // Later methods read mg.mgid and mg.mgname from this field or reload it from the
            // session.
            this.mg = ((GARTATRO.Model.mg)Session["mg"]);
            showsemester();
            showteacherclass();
            showplan();
            showcheck();
        }
    }
    #endregion
    #region ==班级列表===
    /// <summary>
    /// 班级列表
    /// </summary>
    private void showteacherclass()
    {
        // The semester label must already be set; this returns the user's classes for that
        // semester.
        dsinfo = sy_teacherclassBLL.select_st(lbSemester.Text, mg.mgid);
        if (dsinfo.strException != null)
        {
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
            return;
        }
        for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
        {
            ListItem li = new ListItem();
            li.Text = dsinfo.ds.Tables[0].Rows[i]["grade"].ToString();
            // For example, grade "A", class "3" and course "C01" give the value "A,3,C01". A part
            // that contains a comma yields more than three pieces, and every handler then skips
            // its work.
            li.Value = dsinfo.ds.Tables[0].Rows[i]["grade"].ToString() + "," + dsinfo.ds.Tables[0].Rows[i]["class"].ToString() + "," + dsinfo.ds.Tables[0].Rows[i]["coursecode"].ToString();
            // Items are added without clearing, which works only because this runs on the first
            // load alone.
            rblCourse.Items.Add(li);
        }
        if (rblCourse.Items.Count > 0)
        {
            // Selecting the first class lets showplan and showcheck run without user input.
            rblCourse.Items[0].Selected = true;
        }
    }
    #endregion
    #region ==显示当前学期==
    /// <summary>
    /// 显示当前学期
    /// </summary>
    private void showsemester()
    {
        dsinfo = sy_semesterBLL.selectsemester("是");
        if (dsinfo.strException != null)
        {
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
            return;
        }
        if (dsinfo.ds.Tables[0].Rows.Count > 0)
        {
            lbSemester.Text = dsinfo.ds.Tables[0].Rows[0]["semestername"].ToString();
        }
    }
    #endregion
    #region ==显示计划==
    /// <summary>
    /// 显示计划
    /// </summary>
    private void showplan()
    {
        // Starts from an empty editor so a class with no stored plan gets a blank form.
        content1.InnerHtml = "";
        this.plView.Visible = false;
        this.plEDit.Visible = true;
        string[] strvalue = rblCourse.SelectedValue.Split(',');
        // An empty selection splits into one piece, so nothing loads and the panel visibility
        // stays as it was.
        if (strvalue.Length == 3)
        {
            pl.Visible = true;
            // Arguments go in the order course code, grade, class, with the "stjh" plan type.
            dsinfo = sy_semester_planBLL.select_Semester_Plan(lbSemester.Text, strvalue[2], strvalue[0], strvalue[1], "stjh");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // The id is kept in a label so the save and submit handlers can update this record
                // on a later postback.
                this.lbId.Text = dsinfo.ds.Tables[0].Rows[0]["id"].ToString();
                if (dsinfo.ds.Tables[0].Rows[0]["state"].ToString() == "编辑")
                {
                    plEDit.Visible = true;
                    plView.Visible = false;
                    // Stored text is HTML-encoded when saved, so it is decoded for editing; the
                    // InnerText setter encodes it again for the page.
                    content1.InnerText = Server.HtmlDecode(dsinfo.ds.Tables[0].Rows[0]["sycontents"].ToString());
                }
                else
                {
                    this.show();
                }
            }
            showcheck();
        }
    }
    #endregion
    #region 班级改变触发事件
    /// <summary>
    /// 班级改变触发事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void rblCourse_SelectedIndexChanged(object sender, EventArgs e)
    {
        showplan();
    }
    #endregion
    #region 显示审核信息
    /// <summary>
    /// 显示审核信息
    /// </summary>
    private void showcheck()
    {
        // The grid is cleared first so a skipped or failed query never leaves another class's
        // review rows.
        GridView1.Visible = false;
        GridView1.DataSource = null;
        GridView1.DataBind();
        string[] strvalue = rblCourse.SelectedValue.Split(',');
        if (strvalue.Length == 3)
        {
            dsinfo = sy_checkBLL.selectCheck1(lbSemester.Text, strvalue[2], strvalue[0], strvalue[1], "社团活动计划审核");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView1.Visible = true;
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
        }
    }
    #endregion

    #region ==提交==
    /// <summary>
    /// ==提交==
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btCheck_Click(object sender, EventArgs e)
    {
        if (Session["mg"] == null)
        {
            Response.Redirect("/default.aspx");
        }
        this.mg = ((GARTATRO.Model.mg)Session["mg"]);
        // Encodes the text area so the stored text can be decoded again by showplan and show.
        string strcontents = HttpUtility.HtmlEncode(content1.InnerText);
        string[] strvalue = rblCourse.SelectedValue.Split(',');
        if (strvalue.Length == 3)
        {
            dsinfo = sy_semester_planBLL.select_Semester_Plan(lbSemester.Text, strvalue[2], strvalue[0], strvalue[1], "stjh");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // Only a plan still in "编辑" is updated; a plan in any other state is left
                // unchanged.
                if (dsinfo.ds.Tables[0].Rows[0]["state"].ToString() == "编辑")
                {
                    // The record id comes from lbId, set by the last showplan call.
                    trinfo = sy_semester_planBLL.update_contents(this.lbId.Text, strcontents, "待审核");
                    if (trinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                    if (trinfo.rowsnum > 0)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('保存成功。')</script>");
                    }
                    else
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('保存失败。')</script>");
                    }
                }
            }
            else
            {
                // For example, semester "S1" and grade "A" give the title "S1A活动计划".
                string sytitle = lbSemester.Text + strvalue[0] + "活动计划";
                trinfo = sy_semester_planBLL.ins_Semester_plan(lbSemester.Text, strvalue[2], strvalue[0], strvalue[1], this.mg.mgid, this.mg.mgname, sytitle, strcontents, "", "待审核", "stjh");
                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
            }
        }
        // Switches to the read-only view after any submit that reaches this point.
        this.show();
    }
    #endregion

    #region 保存
    /// <summary>
    /// 保存
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btAddNotice_Click(object sender, EventArgs e)
    {
        if (Session["mg"] == null)
        {
            Response.Redirect("/default.aspx");
        }
        this.mg = ((GARTATRO.Model.mg)Session["mg"]);
        string strcontents = HttpUtility.HtmlEncode(content1.InnerText);
        string[] strvalue = rblCourse.SelectedValue.Split(',');
        if (strvalue.Length == 3)
        {
            dsinfo = sy_semester_planBLL.select_Semester_Plan(lbSemester.Text, strvalue[2], strvalue[0], strvalue[1], "stjh");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                if (dsinfo.ds.Tables[0].Rows[0]["state"].ToString() == "编辑")
                {
                    // A draft save keeps the state "编辑", so the plan stays editable.
                    trinfo = sy_semester_planBLL.update_contents(this.lbId.Text, strcontents, "编辑");
                    if (trinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                    if (trinfo.rowsnum > 0)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('保存成功。')</script>");
                    }
                    else
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('保存失败。')</script>");
                    }
                }
                else
                {
                    // A plan already past "编辑" cannot be saved here, so it is shown read-only
                    // instead.
                    this.show();
                }
            }
            else
            {
                string sytitle = lbSemester.Text + strvalue[0] + "活动计划";
                trinfo = sy_semester_planBLL.ins_Semester_plan(lbSemester.Text, strvalue[2], strvalue[0], strvalue[1], this.mg.mgid, this.mg.mgname, sytitle, strcontents, "", "编辑", "stjh");
                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
            }
            // Reloading after an insert puts the new record's id into lbId, so a later submit
            // updates that record instead of inserting another.
            showplan();

        }
    }
    #endregion

    #region 显示方法
    /// <summary>
    /// 显示方法
    /// </summary>
    private void show()
    {
        string[] strvalue = rblCourse.SelectedValue.Split(',');
        if (strvalue.Length == 3)
        {
            dsinfo = sy_semester_planBLL.select_Semester_Plan(lbSemester.Text, strvalue[2], strvalue[0], strvalue[1], "stjh");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {

                plView.Visible = true;
                plEDit.Visible = false;
                // Builds a header line from the stored semester, grade and teacher name.
                lbInfo.Text = "学期:" + dsinfo.ds.Tables[0].Rows[0]["semestername"].ToString() + " 社团名称：" + dsinfo.ds.Tables[0].Rows[0]["grade"].ToString() + " 指导教师：" + dsinfo.ds.Tables[0].Rows[0]["teachername"].ToString();
                lbBiaoti.Text = dsinfo.ds.Tables[0].Rows[0]["sytitle"].ToString();
                // Decodes the stored text and renders it as HTML in the view area.
                this.viewneirong.InnerHtml = Server.HtmlDecode(dsinfo.ds.Tables[0].Rows[0]["sycontents"].ToString());
            }
            else
            {
                plView.Visible = false;
                this.viewneirong.InnerHtml = "";
                lbInfo.Text = "";
            }

            // Refreshes the review records after every view change.
            showcheck();
        }
    }
    #endregion
    //异常处理
    protected void Page_Error(object sender, EventArgs e)
    {
        Server.GetLastError();
        // Request validation rejects posted text that looks like markup; for that error only, a
        // short message with a back link replaces the page.
        if (System.Web.HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)
        {
            System.Web.HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
            // Clearing the error stops the usual error page from being shown.
            System.Web.HttpContext.Current.Server.ClearError();
        }
    }

    protected void bt_sum_Click(object sender, EventArgs e)
    {
        // Server.Transfer hands the request to the summary page on the server, so the browser
        // address does not change.
        Server.Transfer("st_semester_sum.aspx");
    }
}
}
