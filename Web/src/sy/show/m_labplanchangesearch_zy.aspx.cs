/*
 * Lists lab-plan change records for one lab, the current semester, a grade and a class, and lets
 * the user export them to Excel or open a print view. On first load, the labs for the session's mg
 * id are listed. A chain then runs: showsemester fills the semester label, showGrade fills the
 * grades, showClass fills the classes, and viewlabplan queries and binds the grid. Every query
 * result passes through the shared dsinfo field.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using GARTATRO.BLL;
namespace Web.sy.show
{
    public partial class m_labplanchangesearch_zy : System.Web.UI.Page
    {
        LS_xls xlsBLL = new LS_xls();
        lspublic lspub = new lspublic();
        /// <summary>
        /// Shared result holder that every query overwrites, so each method reads it right after
        /// its own call. Like all page fields it is rebuilt on each request, which is why the
        /// export handler queries again.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        SY.BLL.SY_Lab sy_labBLL = new SY.BLL.SY_Lab();
        SY.BLL.SY_Semester sy_semesterBLL = new SY.BLL.SY_Semester();
        SY.BLL.SY_Class sy_classBLL = new SY.BLL.SY_Class();
        SY.BLL.SY_Labplanchange sy_labplanchangeBLL = new SY.BLL.SY_Labplanchange();
        SY.BLL.SY_Teacherclass sy_teacherclassBLL = new SY.BLL.SY_Teacherclass();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                //获取权限信息
                if (Session["mg"] == null)
                {
                    Response.Redirect("/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];
                // viewLab must run first: showsemester's chain ends in viewlabplan, which needs a
                // selected lab.
                viewLab();
                showsemester();
            }
        }
        //加载Lab
        private void viewLab()
        {
            // Lists labs for the mg id with "专业" as the second filter. On an error or no rows
            // nothing is bound and no alert shows, so viewlabplan later reports no data.
            dsinfo = sy_labBLL.selectlab(mg.mgid, "专业");
            if (dsinfo.strException == null)
            {
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    rblLab.DataSource = dsinfo.ds.Tables[0];
                    rblLab.DataTextField = "labname";
                    rblLab.DataBind();
                    if (rblLab.Items.Count > 0)
                    {
                        // Pre-selecting the first lab keeps rblLab.SelectedItem non-null for
                        // viewlabplan and the button handlers.
                        rblLab.Items[0].Selected = true;
                    }
                }
            }
        }
        //加载学期信息
        private void showsemester()
        {
            // Only the first returned row is used. With no rows lbSemester stays empty, and the
            // grade, class and grid steps never run.
            dsinfo = sy_semesterBLL.selectsemester("是");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            else
            {
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    lbSemester.Text = dsinfo.ds.Tables[0].Rows[0]["semestername"].ToString();
                    showGrade();
                }
            }
        }
        //加载年级
        private void showGrade()
        {
            ddlGrade.Items.Clear();
            if (lbSemester.Text != "")
            {
                dsinfo = sy_classBLL.selectClass_semester(lbSemester.Text);
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                else
                {
                    ddlGrade.DataSource = dsinfo.ds.Tables[0];
                    ddlGrade.DataTextField = "grade";
                    ddlGrade.DataBind();

                    //接下来还得把权限里的年级加上（之前的权限有些可能都毕业了）
                    dsinfo = sy_teacherclassBLL.select_st(lbSemester.Text, "");
                    if (dsinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                        return;
                    }

                    // Grades from select_st are appended after the semester's grades with no
                    // duplicate check, so a grade present in both results is listed twice.
                    for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                    {
                        ddlGrade.Items.Add(dsinfo.ds.Tables[0].Rows[i]["grade"].ToString());
                    }

                    // Inserted last so it sits at index 0. With no item explicitly selected, a
                    // DropDownList reports index 0, so after load ddlGrade.Text is "所有" and
                    // showClass skips the class lookup.
                    ddlGrade.Items.Insert(0, "所有");

                    showClass();
                }
            }                      
        }
        //加载班级
        private void showClass()
        {
            ddlClass.Items.Clear();
            if (ddlGrade.Text != "所有")
            {
                dsinfo = sy_classBLL.selectClass(lbSemester.Text, ddlGrade.Text);
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                else
                {
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        // Classes come from the first row's classname split on '、'. "A、B、C" gives
                        // three items, while an empty value gives one empty item.
                        string[] classString = dsinfo.ds.Tables[0].Rows[0]["classname"].ToString().Split('、');
                        ddlClass.DataSource = classString;
                        ddlClass.DataBind();
                    }
                }
            }
            // Added after binding so it is always first. On a lookup error the method returns
            // above, leaving ddlClass empty and the grid unchanged.
            ddlClass.Items.Insert(0, "所有");
            viewlabplan();
        }
        //查看当前实验室的实验安排
        private void viewlabplan()
        {
            // Covers the case where viewLab bound nothing: both buttons are hidden, the no-data
            // text is shown and no query runs.
            if (rblLab.SelectedItem == null)
            {
                this.btPrintView.Visible = false;
                this.btExcel.Visible = false;
                this.lb_m.Text = "没有查到数据。";
                return;
            }
            // Grade and class texts, including "所有", go to the query unchanged.
            dsinfo = sy_labplanchangeBLL.selectlab_Labplanchange_cn(rblLab.SelectedItem.Text, lbSemester.Text, ddlGrade.Text, ddlClass.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            else
            {
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    this.btPrintView.Visible = true;
                    this.btExcel.Visible = true;
                    this.lb_m.Text = "";
                }
                else
                {
                    this.btPrintView.Visible = false;
                    this.btExcel.Visible = false;
                    this.lb_m.Text = "没有查到数据。";
                }
            }
            // Binding runs even for an empty table so old rows disappear. After a query error the
            // method has already returned and the previous grid stays.
            GridView1.DataSource = dsinfo.ds.Tables[0];
            GridView1.DataBind();
        }
        //查询
        protected void btCha_Click(object sender, EventArgs e)
        {
            viewlabplan();
        }
        //当年级下拉列表框内容发生转变的时候
        protected void ddlGrade_SelectedIndexChanged(object sender, EventArgs e)
        {
            showClass();
        }
        protected void btExcel_Click(object sender, EventArgs e)
        {
            // Re-queries with the current selections. The button is visible only after a lab query
            // found rows, so SelectedItem is set. On an error nothing is exported.
            dsinfo = sy_labplanchangeBLL.selectlab_Labplanchange_cn(rblLab.SelectedItem.Text, lbSemester.Text, ddlGrade.Text, ddlClass.Text);
            if (dsinfo.strException == null)
            {   //导出到excel里面
                lspub.DtToExcel(dsinfo.ds.Tables[0], this.Page);
            }
        }
        protected void btPrintView_Click(object sender, EventArgs e)
        {
            // Joins grade, class and lab text with commas: "所有", "所有" and lab L1 give "所有,所有,L1",
            // which is then URL-encoded for planprint.aspx.
            string pro = ddlGrade.Text + "," + ddlClass.Text + "," + rblLab.SelectedItem.Text;
            Server.Transfer("planprint.aspx?type=labplanchange&pro=" + Server.UrlEncode(pro) + "&sem=" + Server.UrlEncode(lbSemester.Text));
        }
        //隐藏当列表教师编号等于0的时候
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Walks every row already in GridView1.Rows, not just e.Row, and blanks any data row's
            // Label1 that reads "0".
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (GridView1.Rows[i].RowType == DataControlRowType.DataRow)
                {
                    Label lbid = (Label)GridView1.Rows[i].FindControl("Label1");
                    if (lbid.Text == "0")
                    {
                        lbid.Text = "";
                    }
                }
            } 
        }       
    }
}
