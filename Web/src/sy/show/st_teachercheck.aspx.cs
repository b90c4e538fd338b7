/*
 * Shows the signed-in user's assessment results for the current semester, one course of type "社团"
 * at a time. On first load it sets the semester label and binds the course list; if any course
 * exists, it runs four views. Each view queries check records of one kind for the semester, the
 * selected course code and the user. It passes them through dsinfodengdi, which adds a grade band
 * per row plus an average row, then binds the result to a grid or shows the first row in labels.
 * Changing the course reruns the four views.
 */
using GARTATRO.Model;
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using LS.Common;
using System.Data;
namespace Web.sy.show
{
    public partial class st_teachercheck : System.Web.UI.Page
    {
        /// <summary>
        /// Shared by all views and overwritten by each, so each view reads it right after its own
        /// query.
        /// </summary>
        datasetinfo dsinfo = new datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        SY.BLL.SY_Semester sy_semesterBLL = new SY.BLL.SY_Semester();
        SY.BLL.SY_Teacherclass sy_teacherclassBLL = new SY.BLL.SY_Teacherclass();
        SY.BLL.SY_Teachercheck sy_teachercheckBLL = new SY.BLL.SY_Teachercheck();
        /// <summary>
        /// The views run only when a course exists, because with an empty list SelectedValue is
        /// empty and the queries would have no course to match.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null) { Response.Redirect("/default.aspx"); }
                mg = (GARTATRO.Model.mg)Session["mg"];
                showsemester();
                showCourse();
                if (rblCourse.Items.Count > 0)
                {
                    viewjiaoan();
                    viewsuibi();
                    viewjihua();
                    viewzongjie();
                }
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
                this.lbSemester.Text = dsinfo.ds.Tables[0].Rows[0]["semestername"].ToString();
            }
        }
        /// <summary>
        /// Binds distinct courses of type "社团" for the user and semester, showing coursename and
        /// carrying coursecode as the value the views query by. The first course is preselected.
        /// </summary>
        private void showCourse()
        {
            if (Session["mg"] == null) { Response.Redirect("/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];
            dsinfo = sy_teacherclassBLL.selectTeacher_Course_dis(lbSemester.Text, mg.mgid, "社团");
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            rblCourse.DataSource = dsinfo.ds.Tables[0];
            rblCourse.DataTextField = "coursename";
            rblCourse.DataValueField = "coursecode";
            rblCourse.DataBind();
            if (rblCourse.Items.Count > 0)
            {
                rblCourse.Items[0].Selected = true;
            }
        }
        /// <summary>
        /// Fetches "stjh" records and shows the band and note of the first row only. dsinfodengdi
        /// appends its average row at the end, so whenever records exist the first row is a real
        /// record. With none, the label reads "无等第".
        /// </summary>
        private void viewjihua()
        {
            if (Session["mg"] == null) { Response.Redirect("/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];
            dsinfo = sy_teachercheckBLL.selectchecklist(lbSemester.Text, rblCourse.SelectedValue, mg.mgid, "stjh");
            dsinfo = dsinfodengdi(dsinfo);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                lbJihuaScore.Text = dsinfo.ds.Tables[0].Rows[0]["dengdi"].ToString();
                // The note label is filled only when checknote is non-empty, prefixed with "备注：".
                if (dsinfo.ds.Tables[0].Rows[0]["checknote"].ToString() != "")
                {
                    lbJihuaNote.Text = "备注：" + dsinfo.ds.Tables[0].Rows[0]["checknote"].ToString();
                }
                else
                {
                    // Cleared so a note from the previously selected course does not remain.
                    lbJihuaNote.Text = "";
                }
            }
            else
            {
                lbJihuaScore.Text = "无等第";
            }
        }
        /// <summary>
        /// Adds a "dengdi" column and bands each row's score: 85 or more "优秀", 75 or more "良好", 60
        /// or more "及格", else "不及格". It then appends a row with process "平均等第", the mean score
        /// rounded to two places, and its band. For example, scores 90, 70 and 80 give "优秀", "及格"
        /// and "良好", a mean of 80 and "良好". Error results pass through unchanged. The dataset is
        /// changed in place and the same object is returned.
        /// </summary>
        protected datasetinfo dsinfodengdi(datasetinfo dsinfo)
        {
            if (dsinfo.strException != null)
            {
                return dsinfo;
            }
            double score = 0;
            double df = 0;
            // DataColumnCollection.Add throws if "dengdi" already exists, so each call needs a
            // freshly queried dataset, as every view supplies.
            dsinfo.ds.Tables[0].Columns.Add("dengdi");
            for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
            {
                try
                {
                    // An unparseable score, such as an empty string, stops the loop with an error;
                    // rows banded before it keep their bands, but callers see strException and
                    // show only the alert.
                    score = Convert.ToDouble(dsinfo.ds.Tables[0].Rows[i]["score"].ToString());
                    df = df + score;

                }
                catch
                {
                    dsinfo.strException = "读取成绩异常。";
                    return dsinfo;
                }
                if (score >= 85)
                {
                    dsinfo.ds.Tables[0].Rows[i]["dengdi"] = "优秀";
                }
                else if (score >= 75)
                {
                    dsinfo.ds.Tables[0].Rows[i]["dengdi"] = "良好";
                }
                else if (score >= 60)
                {
                    dsinfo.ds.Tables[0].Rows[i]["dengdi"] = "及格";
                }
                else
                {
                    dsinfo.ds.Tables[0].Rows[i]["dengdi"] = "不及格";
                }
            }
            // An empty table gets the column but no average row, so callers still see zero rows.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // The mean divides by the count before the average row is added, so it covers real
                // records only.
                double score2 = Math.Round((df / dsinfo.ds.Tables[0].Rows.Count), 2);
                DataRow newdr = dsinfo.ds.Tables[0].NewRow();
                newdr["process"] = "平均等第";
                newdr["score"] = score2;
                if (score2 >= 85)
                {
                    newdr["dengdi"] = "优秀";
                }
                else if (score2 >= 75)
                {
                    newdr["dengdi"] = "良好";
                }
                else if (score2 >= 60)
                {
                    newdr["dengdi"] = "及格";
                }
                else
                {
                    newdr["dengdi"] = "不及格";
                }
                dsinfo.ds.Tables[0].Rows.Add(newdr);
            }
            return dsinfo;
        }

        /// <summary>
        /// Same display as viewjihua for "stzj" records, with notes prefixed "考核备注：".
        /// </summary>
        private void viewzongjie()
        {
            if (Session["mg"] == null) { Response.Redirect("/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];
            dsinfo = sy_teachercheckBLL.selectchecklist(lbSemester.Text, rblCourse.SelectedValue, mg.mgid, "stzj");
            dsinfo = dsinfodengdi(dsinfo);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                lbZongjieScore.Text = dsinfo.ds.Tables[0].Rows[0]["dengdi"].ToString();
                if (dsinfo.ds.Tables[0].Rows[0]["checknote"].ToString() != "")
                {
                    lbZongjieNote.Text = "考核备注：" + dsinfo.ds.Tables[0].Rows[0]["checknote"].ToString();
                }
                else
                {
                    lbZongjieNote.Text = "";
                }
            }
            else
            {
                lbZongjieScore.Text = "无等第";
            }
        }
        /// <summary>
        /// Binds every "stsb" row plus the appended average row to the grid.
        /// </summary>
        private void viewsuibi()
        {
            if (Session["mg"] == null) { Response.Redirect("/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];
            dsinfo = sy_teachercheckBLL.selectchecklist(lbSemester.Text, rblCourse.SelectedValue, mg.mgid, "stsb");
            dsinfo = dsinfodengdi(dsinfo);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            gvSuibiScore.DataSource = dsinfo.ds.Tables[0];
            gvSuibiScore.DataBind();
        }
        /// <summary>
        /// Binds every "stja" row plus the average row to gvJiaoanview.
        /// </summary>
        private void viewjiaoan()
        {
            if (Session["mg"] == null) { Response.Redirect("/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];
            dsinfo = sy_teachercheckBLL.selectchecklist(lbSemester.Text, rblCourse.SelectedValue, mg.mgid, "stja");
            dsinfo = dsinfodengdi(dsinfo);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            gvJiaoanview.DataSource = dsinfo.ds.Tables[0];
            gvJiaoanview.DataBind();
        }

        /// <summary>
        /// Hides the first two cells of each created row, header included, so those columns stay in
        /// the bound data but are not displayed.
        /// </summary>
        protected void gvview_RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
            e.Row.Cells[1].Visible = false;
        }
        /// <summary>
        /// The semester label keeps its text from view state, so only the course value changes
        /// between queries.
        /// </summary>
        protected void rblCourse_SelectedIndexChanged(object sender, EventArgs e)
        {
            viewjiaoan();
            viewsuibi();
            viewjihua();
            viewzongjie();
        }
    }
}
