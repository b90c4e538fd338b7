/*
 * Shows, for the semester marked current, the plan overview of one chosen subject of kind "社团". It
 * can export that overview to Excel or open a print preview. On the first request Page_Load runs
 * ShowSemester, ShowCourse and ShowPlan in that order: the semester label feeds the subject list,
 * and the selected subject feeds the grid query. Later postbacks only rerun ShowPlan on a subject
 * change, or re-query for export. The export and print handlers read the label and radio list as
 * view state kept them.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.sy.admin
{
    public partial class LStOverView : Page
    {
        /// <summary>
        /// Reused by every query in this page; each method overwrites it before checking
        /// StrException.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        private Mg mg = new Mg();
        private readonly SY.BLL.SYSemester sy_semesterBLL = new SY.BLL.SYSemester();
        private readonly SY.BLL.SYCoursegrade sy_coursegradeBLL = new SY.BLL.SYCoursegrade();
        private readonly SY.BLL.SYPlan sy_planBLL = new SY.BLL.SYPlan();
        private readonly LsClass LsC = new LsClass();

        protected void Page_Load(object sender, EventArgs e)
        {   //权限验证
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            else
            {
                mg = (Mg)Session["mg"];
                LsC.PermissionsAdmin(Page, "教务", mg.MgLogin, mg.MgRank);
                if (!Page.IsPostBack)
                {
                    ShowSemester();
                    ShowCourse();
                    ShowPlan();
                }
            }
        }

        //显示当前学期
        private void ShowSemester()
        {
            // Asks for semesters with the flag value "是", the same value LStPlan matches in the
            // state column. Only the first returned row's name is shown, and with no rows the
            // label keeps its existing text.
            dsinfo = sy_semesterBLL.Select("是");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
            }
            else
            {
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    lbSemester.Text = dsinfo.Ds.Tables[0].Rows[0]["semestername"].ToString();
                }
            }
        }

        //绑定学科下拉内容
        private void ShowCourse()
        {
            // Must run after ShowSemester, because the query takes the semester from the label.
            dsinfo = sy_coursegradeBLL.SelectCourse(lbSemester.Text, "社团");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
            }
            else
            {
                rblCourse.DataSource = dsinfo.Ds;
                rblCourse.DataTextField = "coursename";
                rblCourse.DataValueField = "coursecode";
                rblCourse.DataBind();
                // Selecting the first item gives ShowPlan a subject code to query. With an empty
                // list nothing is selected, and ShowPlan takes its empty branch.
                if (rblCourse.Items.Count > 0)
                {
                    rblCourse.Items[0].Selected = true;
                }
                ShowPlan();
            }
        }

        //绑定课题
        private void ShowPlan()
        {
            // With no subjects, the grid is cleared by binding null and both buttons are hidden
            // instead of querying.
            if (rblCourse.Items.Count > 0)
            {
                dsinfo = sy_planBLL.SelectOverView(lbSemester.Text, rblCourse.SelectedValue);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                }
                else
                {
                    // The export and print buttons are shown only when the overview has at least
                    // one row.
                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                    {
                        btExcel.Visible = true;
                        btPrintView.Visible = true;
                    }
                    else
                    {
                        btExcel.Visible = false;
                        btPrintView.Visible = false;
                    }
                    GridView1.DataSource = dsinfo.Ds;
                    GridView1.DataBind();
                }
            }
            else
            {
                GridView1.DataSource = null;
                GridView1.DataBind();
                btExcel.Visible = false;
                btPrintView.Visible = false;
            }
        }

        //绑定时加鼠标移动颜色动态效果
        protected void GvRowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        //绑定时加宽度
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides the first column and gives each cell an equal integer width. For example, 4
            // cells give 25% each.
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            int xd = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + xd.ToString(mg.Cu()) + "%");
            }
        }

        //学科选择变更
        protected void RblCourseSelectedIndexChanged(object sender, EventArgs e)
        {
            // Re-queries only the grid. The semester label keeps the text set on the first
            // request.
            ShowPlan();
        }

        //点Excel导出按钮
        protected void BtExcelClick(object sender, EventArgs e)
        {
            // Queries again rather than reading the grid, using the label's semester and the
            // selected subject code.
            dsinfo = sy_planBLL.SelectOverView(lbSemester.Text, rblCourse.SelectedValue);
            // When the query reports an exception, the click produces no export and no alert.
            if (dsinfo.StrException == null)
            {
                // Builds a new table with display headings and copies five source columns as
                // strings; any other columns in the result are not exported.
                DataTable dt = new DataTable();
                dt.Columns.Add("学期");
                dt.Columns.Add("学科类别");
                dt.Columns.Add("社团");
                dt.Columns.Add("指导教师");
                dt.Columns.Add("完成进度");
                for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                {
                    DataRow dr = dt.NewRow();
                    dr["学期"] = dsinfo.Ds.Tables[0].Rows[i]["semestername"].ToString();
                    dr["学科类别"] = dsinfo.Ds.Tables[0].Rows[i]["coursecode"].ToString();
                    dr["社团"] = dsinfo.Ds.Tables[0].Rows[i]["grade"].ToString();
                    dr["指导教师"] = dsinfo.Ds.Tables[0].Rows[i]["teachername"].ToString();
                    dr["完成进度"] = dsinfo.Ds.Tables[0].Rows[i]["process"].ToString();
                    dt.Rows.Add(dr);
                }
                LsC.DtToExcel(dt, Page);
            }
        }

        //点预览打印按钮
        protected void BtPrintViewClick(object sender, EventArgs e)
        {
            // Builds the pro parameter as "所有," followed by the subject code; for example, code
            // A01 gives "所有,A01". Both values are URL-encoded, and Server.Transfer continues the
            // request on the print page.
            string s = "所有," + rblCourse.SelectedValue;
            Server.Transfer("/sy/show/PlanPrint.aspx?type=overview_st&pro=" + Server.UrlEncode(s) + "&sem=" + Server.UrlEncode(lbSemester.Text));
        }
    }
}
