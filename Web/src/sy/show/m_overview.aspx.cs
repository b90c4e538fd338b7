/*
 * Shows plan progress for one course and grade in the current semester, with Excel export, a print
 * view and a link to the teacher-setting page. First load checks the session and a staff record
 * for the mg id, then runs showsemester, showCourse, showGrade and showplan in that order, each
 * reading what the previous one filled. Picking a course rebuilds the grades and the grid, and
 * picking a grade only reloads the grid. Every query result passes through the shared dsinfo
 * field.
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
    public partial class m_overview : System.Web.UI.Page
    {
        lspublic lspub = new lspublic();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        SY.BLL.SY_Semester sy_semesterBLL = new SY.BLL.SY_Semester();
        SY.BLL.SY_Coursegrade sy_coursegradeBLL = new SY.BLL.SY_Coursegrade();
        SY.BLL.SY_Plan sy_planBLL = new SY.BLL.SY_Plan();
        LS_xls xlsBLL = new LS_xls();
        LS_Staff staffBLL = new LS_Staff();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                //获取权限信息
                if (Session["mg"] == null)
                {
                    Response.Redirect("/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];

                // On a lookup error a fixed alert is registered and the method returns, so no list
                // is built.
                GARTATRO.Model.datasetinfo staffinfo = staffBLL.selectstaff_zhengjian(mg.mgid);
                if (staffinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('系统出现异常2，请联系管理员处理。')</script>");
                    return;
                }
                // When the returned staff number differs from the fixed value, the whole session
                // is cleared. A startup script then points the parent window at /share/quit.htm.
                if (staffinfo.strstaffnum != "LICENSE_KEY_PLACEHOLDER")
                {
                    Session.RemoveAll();
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.parent.location.href='/share/quit.htm'</script>");
                }

                // Order matters: the course and grade queries need the semester label, the grade
                // query needs a selected course, and the plan query needs a selected grade.
                showsemester();
                showCourse();
                showGrade();
                showplan();
            }
        }

        //加载学期信息
        private void showsemester()
        {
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
                }
            }

        }
        //加载课程信息
        private void showCourse()
        {
            //获取权限信息
            if (Session["mg"] == null)
            {
                // Reads the session entry directly rather than the mg field; with no entry the
                // browser is sent to /default.aspx.
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Courses for the semester label and mg id, filtered by "常规".
            dsinfo = sy_coursegradeBLL.select_staffid(lbSemester.Text, mg.mgid, "常规");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // Bound to the whole DataSet; with no DataMember set, the list control uses its first
            // table.
            rblCourse.DataSource = dsinfo.ds;
            rblCourse.DataTextField = "coursename";
            rblCourse.DataValueField = "coursecode";
            rblCourse.DataBind();
            if (rblCourse.Items.Count > 0)
            {
                // Selecting the first course gives rblCourse.SelectedValue a course code for the
                // grade and plan queries.
                rblCourse.Items[0].Selected = true;
            }
        }
        protected void rblCourse_SelectedIndexChanged(object sender, EventArgs e)
        {
            showGrade();
            showplan();
        }
        //加载班级信息
        private void showGrade()
        {
            rblGrade.Items.Clear();
            // With no course, rblGrade stays empty and showplan then clears the grid.
            if (rblCourse.Items.Count > 0)
            {
                dsinfo = sy_coursegradeBLL.selectCoursegrade(lbSemester.Text, rblCourse.SelectedValue);
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                else
                {
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        // Grades come from the first row's grade column split on '、': "G1、G2"
                        // gives two radio items, and an empty value gives one empty item.
                        string[] arrGrade = dsinfo.ds.Tables[0].Rows[0]["grade"].ToString().Split('、');
                        rblGrade.DataSource = arrGrade;
                        rblGrade.DataBind();
                    }
                }
                // Selecting the first grade keeps SelectedItem non-null for showplan. A query
                // error returns above, before this point.
                if (rblGrade.Items.Count > 0) 
                {
                    rblGrade.Items[0].Selected = true;
                }
            }
        }
        protected void rblGrade_SelectedIndexChanged(object sender, EventArgs e)
        {
            showplan();
        }
        //加载某学期的计划信息
        private void showplan()
        {
            // With no grades the else branch binds null, clearing the grid, and hides both
            // buttons.
            if (rblGrade.Items.Count > 0)
            {
                dsinfo = sy_planBLL.selectoverview(lbSemester.Text, rblCourse.SelectedValue, rblGrade.SelectedItem.Text);
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;

                }
                else
                {
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        btExcel.Visible = true;
                        btPrintView.Visible = true;
                    }
                    else
                    {
                        btExcel.Visible = false;
                        btPrintView.Visible = false;
                    }
                }
                // Bound even when empty, so old rows disappear. After a query error the method has
                // returned and the previous grid stays.
                GridView1.DataSource = dsinfo.ds;
                GridView1.DataBind();
            }
            else
            {
                GridView1.DataSource = null;
                GridView1.DataBind();
                btExcel.Visible = false;
                btPrintView.Visible = false;
            }
        }

        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Runs for every row, header included, so the first column is hidden consistently.
            e.Row.Cells[0].Visible = false;
        }
        //在数据绑定时发生
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // For data rows only, mouse-over saves the row's background in the page-global
            // JavaScript variable c and sets '#99CCFF'; mouse-out restores c.
            if (e.Row.RowType == DataControlRowType.DataRow)//如果行类型为GridViewRow则为行的绑定处理
            {
                //下面两行是对所有的单元格加事件，当然你也可以对某几个单元格添加
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }   
        protected void btExcel_Click(object sender, EventArgs e)
        {
            // The export always queries with "所有" as the grade, so it covers every grade of the
            // selected course, not only the shown one.
            dsinfo = sy_planBLL.selectoverview(lbSemester.Text, rblCourse.SelectedValue, "所有");
            if (dsinfo.strException == null)
            {
                // Copies six source columns into a new table under Chinese headers, one output row
                // per result row in result order. A missing source column makes the row indexer
                // throw.
                DataTable dt2 = new DataTable();
                dt2.Columns.Add("学期");
                dt2.Columns.Add("学科");
                dt2.Columns.Add("年级");
                dt2.Columns.Add("班级");
                dt2.Columns.Add("任课教师");
                dt2.Columns.Add("完成进度");
                for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                {
                    DataRow dr = dt2.NewRow();
                    dr["学期"] = dsinfo.ds.Tables[0].Rows[i]["semestername"].ToString();
                    dr["学科"] = dsinfo.ds.Tables[0].Rows[i]["coursename"].ToString();
                    dr["年级"] = dsinfo.ds.Tables[0].Rows[i]["grade"].ToString();
                    dr["班级"] = dsinfo.ds.Tables[0].Rows[i]["class"].ToString();
                    dr["任课教师"] = dsinfo.ds.Tables[0].Rows[i]["teachername"].ToString();
                    dr["完成进度"] = dsinfo.ds.Tables[0].Rows[i]["process"].ToString();
                    dt2.Rows.Add(dr);
                }
                lspub.DtToExcel(dt2, this.Page);
            }

        }
        protected void btPrintView_Click(object sender, EventArgs e)
        {
            // Sends the grade text and the course code joined by a comma, e.g. grade G and code C
            // give "G,C", with type=overview.
            string pro = rblGrade.SelectedItem.Text + "," + rblCourse.SelectedValue;
            Server.Transfer("planprint.aspx?type=overview&pro=" + Server.UrlEncode(pro) + "&sem=" + Server.UrlEncode(lbSemester.Text));
        }

        protected void lb_Plan_Click(object sender, EventArgs e)
        {
            Server.Transfer("m_teacherset.aspx");
        }
    }
}
