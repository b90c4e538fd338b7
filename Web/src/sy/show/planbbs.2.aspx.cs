/*
 * Lists the group lesson plans for the current semester, one course and grade at a time, and gives
 * each row an edit link, a view link or no link, based on its owner and status. On first load it
 * fills the semester label, then a radio list of this staff member's courses not marked "实验", then
 * the plan grid for the first course. A course change only reloads the grid. If no course
 * qualifies, the browser shows an alert and goes to plan.aspx.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LS.Common;
using GARTATRO.BLL;

namespace Web.sy.show
{
    public partial class planbbs : System.Web.UI.Page
    {
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        private GARTATRO.Model.mg mg = new GARTATRO.Model.mg();

        SY.BLL.SY_Semester sy_semesterBLL = new SY.BLL.SY_Semester();
        SY.BLL.SY_Teacherclass sy_teacherclassBLL = new SY.BLL.SY_Teacherclass();
        SY.BLL.SY_Coursegrade sy_coursegradeBLL = new SY.BLL.SY_Coursegrade();
        SY.BLL.SY_Planbbs sy_planbbsBLL = new SY.BLL.SY_Planbbs();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];
                // Order matters: the course query reads lbSemester.Text, and showplan reads the
                // course selection.
                showsemester();
                showteacherclass();
                showplan();
            }
        }

        private void showteacherclass()
        {
            // Fetches this staff member's grade and course rows for the semester, with "" and "常规"
            // as the other filters.
            dsinfo = sy_teacherclassBLL.selectTeacher_Course_dis(lbSemester.Text, "",mg.mgid,"常规");
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // The table is kept in dt because the course-grade query inside the loop reassigns
                // dsinfo.
                DataTable dt = dsinfo.ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    dsinfo = sy_coursegradeBLL.selectCoursegrade(lbSemester.Text, dt.Rows[i]["coursecode"].ToString());
                    if (dsinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                        return;
                    }
                    // A course is skipped when it has no course-grade row or when its categories
                    // value is "实验".
                    if (dsinfo.ds.Tables[0].Rows.Count > 0 && dsinfo.ds.Tables[0].Rows[0]["categories"].ToString() != "实验")
                    {
                        ListItem li = new ListItem();
                        li.Text = dt.Rows[i]["grade"].ToString() + "年级" + dt.Rows[i]["coursename"].ToString();
                        // The value packs grade and course code as "grade,coursecode", which
                        // showplan splits apart again; the display text is grade + "年级" + course
                        // name.
                        li.Value = dt.Rows[i]["grade"].ToString() + "," + dt.Rows[i]["coursecode"].ToString();
                        rblCourse.Items.Add(li);
                    }
                }
            }
            if (rblCourse.Items.Count > 0)
            {
                rblCourse.Items[0].Selected = true;
            }
            else
            {
                // This is a startup script, so the page still renders before the browser alerts
                // and navigates to plan.aspx.
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('暂无集体备课学科。');window.location.href='plan.aspx'</script>");
            }
        }

        private void showsemester()
        {
            dsinfo = sy_semesterBLL.selectsemester("是");
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                lbSemester.Text = dsinfo.ds.Tables[0].Rows[0]["semestername"].ToString();
            }
        }

        private void showplan()
        {
            string[] checkitem = rblCourse.SelectedValue.Split(',');
            // With no course selected, SelectedValue is empty and Split yields one part, so
            // nothing is queried and the grid stays unbound. A grade or code containing a comma
            // also fails this length check.
            if (checkitem.Length == 2)
            {
                dsinfo = sy_planbbsBLL.selectPlan_list(lbSemester.Text, checkitem[1], checkitem[0]);
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                GridView2.DataSource = dsinfo.ds;
                GridView2.DataBind();
            }
        }

        protected void rblCourse_SelectedIndexChanged(object sender, EventArgs e)
        {
            showplan();
        }

        protected void GridView2_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides the identifier and owner columns; GridView2_RowDataBound still reads both by
            // index.
            e.Row.Cells[0].Visible = false;
            e.Row.Cells[1].Visible = false;
        }

        protected void GridView2_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // The session is read again for each row because on postbacks the mg field is a fresh,
            // empty object; Page_Load sets it only on first load.
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                LinkButton lb = ((LinkButton)e.Row.FindControl("LinkButton1"));
                // Cell 0 is the plan id, cell 1 the owner's staff id and cell 5 the status. The
                // owner gets an edit link until the status is "已发送". Anyone, the owner included,
                // gets a view link once the status is "已发送" or "开放". All other rows get an empty
                // link text. PostBackUrl makes a click post the form to the target page.
                if (e.Row.Cells[1].Text.Trim() == mg.mgid && e.Row.Cells[5].Text.Trim() != "已发送")
                {
                    lb.PostBackUrl = "planbbsdetails.aspx?id=" + e.Row.Cells[0].Text;
                    lb.Text = "编辑教案";
                }
                else if (e.Row.Cells[5].Text.Trim() == "已发送" || e.Row.Cells[5].Text.Trim() == "开放")
                {
                    lb.Text = "查看";
                    lb.PostBackUrl = "planbbsdetailsview.aspx?id=" + e.Row.Cells[0].Text;
                }
                else
                {
                    lb.Text = "";
                }
            }
        }
    }
}
