/*
 * Shows the session user's review grades for one club course in the current semester. Four
 * categories ("stja", "stsb", "stjh", "stzj") are each fetched with SelectCheckList and passed
 * through DsinfoDengdi, which adds a grade-band column and an average row. The first two are bound
 * to grids; for plan and summary only the first row's band and note reach labels. All queries key
 * on lbSemester.Text and the selected course code, so ShowSemester runs before ShowCourse and both
 * before the views. Each view re-reads the user from Session["mg"].
 */
using GARTATRO.Model;
using System;
using System.Linq;
using System.Data;
using System.Web.UI.WebControls;

namespace Web.sy.show
{
    public partial class StTeacherCheck : System.Web.UI.Page
    {
        /// <summary>
        /// Shared by every query method and overwritten by each call.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        private Mg mg = new Mg();
        private readonly SY.BLL.SYSemester sy_semesterBLL = new SY.BLL.SYSemester();
        private readonly SY.BLL.SYTeacherClass sy_teacherclassBLL = new SY.BLL.SYTeacherClass();
        private readonly SY.BLL.SYTeacherCheck sy_teachercheckBLL = new SY.BLL.SYTeacherCheck();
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
                ShowCourse();
                // With no courses the four views are skipped and their labels keep markup text.
                if (rblCourse.Items.Count > 0)
                {
                    ViewJiaoan();
                    ViewSuibi();
                    ViewJihua();
                    ViewZongjie();
                }
            }
        }
        /// <summary>
        /// 显示学期名称
        /// </summary>
        private void ShowSemester()
        {
            dsinfo = sy_semesterBLL.Select("是");
            if (dsinfo.StrException != null)
            {
                //异常信息
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                lbSemester.Text = dsinfo.Ds.Tables[0].Rows[0]["semestername"].ToString();
            }
        }
        private void ShowCourse()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Only courses of the "社团" category for this semester and user.
            dsinfo = sy_teacherclassBLL.SelectTeacherCourseDis(lbSemester.Text, mg.MgId, "社团");
            if (dsinfo.StrException != null)
            {
                //异常信息
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            rblCourse.DataSource = dsinfo.Ds.Tables[0];
            rblCourse.DataTextField = "coursename";
            // The course code becomes SelectedValue, which every SelectCheckList call passes on.
            rblCourse.DataValueField = "coursecode";
            rblCourse.DataBind();
            if (rblCourse.Items.Count > 0)
            {
                rblCourse.Items[0].Selected = true;
            }
        }
        /// <summary>
        /// 计划得分情况
        /// </summary>
        private void ViewJihua()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            dsinfo = sy_teachercheckBLL.SelectCheckList(lbSemester.Text, rblCourse.SelectedValue, mg.MgId, "stjh");
            // DsinfoDengdi returns a failed result untouched, so one StrException check afterwards
            // covers both the query and grade parsing.
            dsinfo = DsinfoDengdi(dsinfo);            
            if (dsinfo.StrException != null)
            {
                //异常信息
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // Row 0 is the first returned record, not the average row, which DsinfoDengdi
                // appends last.
                lbJihuaScore.Text = dsinfo.Ds.Tables[0].Rows[0]["dengdi"].ToString();
                if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["checknote"].ToString()))
                {
                    lbJihuaNote.Text = "备注：" + dsinfo.Ds.Tables[0].Rows[0]["checknote"].ToString();
                }
                else
                {
                    lbJihuaNote.Text = "";
                }
            }
            else
            {
                // No records: the label shows "无等第" and the note is cleared.
                lbJihuaScore.Text = "无等第";
                lbJihuaNote.Text = "";
            }
        }
        /// <summary>
        /// 显示等第
        /// </summary>
        protected DataSetInfo DsinfoDengdi(DataSetInfo dsinfo)
        {
            if (dsinfo.StrException != null)
            {
                return dsinfo;
            }
            decimal d,a;
            a = 0;
            dsinfo.Ds.Tables[0].Columns.Add("dengdi");
            for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
            {
                try
                {
                    // Parses with the culture from mg.Cu().
                    d = Convert.ToDecimal(dsinfo.Ds.Tables[0].Rows[i]["score"].ToString(), mg.Cu());
                    a += d;
                }
                catch
                {
                    dsinfo.StrException = "读取成绩异常。";
                    return dsinfo;
                }
                // Bounds are inclusive: 85 is 优秀, 84.99 is 良好.
                if (d >= 85)
                {
                    dsinfo.Ds.Tables[0].Rows[i]["dengdi"] = "优秀";
                }
                else if (d >= 75)
                {
                    dsinfo.Ds.Tables[0].Rows[i]["dengdi"] = "良好";
                }
                else
                {
                    if (d >= 60)
                    {
                        dsinfo.Ds.Tables[0].Rows[i]["dengdi"] = "及格";
                    }
                    else
                    {
                        dsinfo.Ds.Tables[0].Rows[i]["dengdi"] = "不及格";
                    }
                }
            }
            // An empty table gets no average row, which also avoids dividing by zero.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // Math.Round rounds midpoints to even by default; e.g. 80, 80, 81 give 241/3 =
                // 80.333… → 80.33.
                decimal pingjun = Math.Round(a / dsinfo.Ds.Tables[0].Rows.Count, 2);
                // Columns not set here stay DBNull in the average row.
                DataRow dr = dsinfo.Ds.Tables[0].NewRow();
                dr["process"] = "平均等第";
                dr["score"] = pingjun;
                if (pingjun >= 85)
                {
                    dr["dengdi"] = "优秀";
                }
                else if (pingjun >= 75)
                {
                    dr["dengdi"] = "良好";
                }
                else
                {
                    if (pingjun >= 60)
                    {
                        dr["dengdi"] = "及格";
                    }
                    else
                    {
                        dr["dengdi"] = "不及格";
                    }
                }
                dsinfo.Ds.Tables[0].Rows.Add(dr);
            }
            return dsinfo;
        }
        /// <summary>
        /// 总结得分情况
        /// </summary>
        private void ViewZongjie()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            dsinfo = sy_teachercheckBLL.SelectCheckList(lbSemester.Text, rblCourse.SelectedValue, mg.MgId, "stzj");
            dsinfo = DsinfoDengdi(dsinfo);            
            if (dsinfo.StrException != null)
            {
                //异常信息
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                lbZongjieScore.Text = dsinfo.Ds.Tables[0].Rows[0]["dengdi"].ToString();
                if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["checknote"].ToString()))
                {
                    // Same as ViewJihua but with a different note prefix.
                    lbZongjieNote.Text =  "考核备注：" + dsinfo.Ds.Tables[0].Rows[0]["checknote"].ToString();
                }
                else
                {
                    lbZongjieNote.Text = "";
                }
            }
            else
            {
                lbZongjieScore.Text ="无等第";
                lbZongjieNote.Text = "";
            }
        }
        /// <summary>
        /// 随笔得分情况
        /// </summary>
        private void ViewSuibi()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            dsinfo = sy_teachercheckBLL.SelectCheckList(lbSemester.Text, rblCourse.SelectedValue, mg.MgId, "stsb");
            dsinfo = DsinfoDengdi(dsinfo);
            if (dsinfo.StrException != null)
            {
                //异常信息
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // The grid shows every record plus the average row.
            gvSuibiScore.DataSource = dsinfo.Ds.Tables[0];
            gvSuibiScore.DataBind();
        }
        /// <summary>
        /// 活动计划得分情况
        /// </summary>
        private void ViewJiaoan()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            dsinfo = sy_teachercheckBLL.SelectCheckList(lbSemester.Text, rblCourse.SelectedValue, mg.MgId, "stja");
            dsinfo = DsinfoDengdi(dsinfo);
            if (dsinfo.StrException != null)
            {
                //异常信息
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            gvJiaoanview.DataSource = dsinfo.Ds.Tables[0];
            gvJiaoanview.DataBind();
        }
        protected void GvviewRowCreated(object sender, GridViewRowEventArgs e)
        {
            // The first two columns are hidden, yet the width share below counts them, e.g. 6
            // cells give 16% each and the four visible columns fill 64%.
            e.Row.Cells[0].Visible = false;//第0列隐藏
            e.Row.Cells[1].Visible = false;//第1列隐藏
            e.Row.Style.Add("word-break", "overflow-wrap");//打散，允许自动折行
            int j = 100 / e.Row.Cells.Count;//因为它列宽是平均的
            for (int i = 0; i < e.Row.Cells.Count; i++)//循环动态设置各列宽为平均,防止过长暴行
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + j.ToString(mg.Cu()) + "%");
            }
        }
        /// <summary>
        /// Reloads all four categories for the newly selected course.
        /// </summary>
        protected void RblCourseSelectedIndexChanged(object sender, EventArgs e)
        {
            ViewJiaoan();
            ViewSuibi();
            ViewJihua();
            ViewZongjie();
        }
    }
}
