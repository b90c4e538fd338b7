/*
 * Shows a per-course overview for the signed-in user's "社团" courses in the current semester and
 * can export it. Page_Load first checks the session, then asks staffBLL for the user's staff
 * record and compares its StrStaffNum with a fixed literal; on a mismatch it clears the session
 * and sends the parent window to the quit page. It then fills the semester label, the course list
 * and the grid. ShowPlan also shows or hides the Excel and print buttons depending on whether any
 * rows came back. BtExcelClick repeats the overview query and reshapes its rows into a four-column
 * table for export.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using GARTATRO.Model;
using GARTATRO.BLL;


namespace Web.sy.show
{
    public class MStOverView : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm fom;
        protected Label lbSemester;
        protected LinkButton lb_Plan;
        protected Button btPrintView;
        protected Button btExcel;
        protected RadioButtonList rblCourse;
        protected GridView GridView1;

        /// <summary>
        /// Used only by BtExcelClick for the export.
        /// </summary>
        readonly LsClass LsC = new LsClass();
        DataSetInfo dsinfo = new DataSetInfo();
        Mg mg = new Mg();
        private readonly SY.BLL.SYSemester sy_semesterBLL = new SY.BLL.SYSemester();
        private readonly SY.BLL.SYCoursegrade sy_coursegradeBLL = new SY.BLL.SYCoursegrade();
        private readonly SY.BLL.SYPlan sy_planBLL = new SY.BLL.SYPlan();
        private readonly GARTATRO.BLL.LSStaff staffBLL = new GARTATRO.BLL.LSStaff();

        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }
                mg = (Mg)Session["mg"];

                dsinfo = staffBLL.GetStaffStaffId(mg.MgId);
                if (dsinfo.StrException != null)
                {
                    // Any failure of the staff lookup shows a fixed message instead of the
                    // exception text and stops before the semester and course lists are filled.
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + "系统出现异常2，请联系管理员处理。" + "')</script>");
                    return;
                }
                else
                {
                    // Compared against a fixed literal; when they differ, the session is emptied
                    // and the parent frame navigates to the quit page.
                    if (dsinfo.StrStaffNum != "lsoafn3s07sd4sk3swk7wafosddaw4ahfcWFF8HGFAW3EAGHAWRdd17asd44d6gf5dfs9x1kfs3sddlg72wrfey8j7023v46g4h4h5frh21b356d7g8dfmr555g2fgg04ls5rre")
                    {
                        Session.RemoveAll();
                        // Targets window.parent, so the whole enclosing window leaves, not only
                        // this page's frame.
                        ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>window.parent.location.href='/share/quit.htm'</script>");
                    }
                }
                ShowSemester();
                ShowCourse();
                ShowPlan();
            }
        }

        void ShowSemester()
        {
            dsinfo = sy_semesterBLL.Select("是");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                lbSemester.Text = dsinfo.Ds.Tables[0].Rows[0]["semestername"].ToString();
            }


        }

        void ShowCourse()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Only "社团" courses for this semester and staff id are listed; the first is
            // preselected so ShowPlan has a course code.
            dsinfo = sy_coursegradeBLL.SelecStaffId(lbSemester.Text, mg.MgId, "社团");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            rblCourse.DataSource = dsinfo.Ds;
            rblCourse.DataTextField = "coursename";
            rblCourse.DataValueField = "coursecode";
            rblCourse.DataBind();
            if (rblCourse.Items.Count > 0)
            {
                rblCourse.Items[0].Selected = true;
            }

            ShowPlan();

        }
        protected void RblCourseSelectedIndexChanged(object sender, EventArgs e)
        {
            ShowPlan();
        }

        protected void RblGradeSelectedIndexChanged(object sender, EventArgs e)
        {
            ShowPlan();

        }
        void ShowPlan()
        {
            // With no course the grid is emptied and both buttons are hidden, so no export button
            // is offered without a selection.
            if (rblCourse.Items.Count > 0)
            {
                dsinfo = sy_planBLL.SelectOverView(lbSemester.Text, rblCourse.SelectedValue);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                // The export and print buttons appear only when the overview returned at least one
                // row.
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
            else
            {
                GridView1.DataSource = null;
                GridView1.DataBind();
                btExcel.Visible = false;
                btPrintView.Visible = false;
            }
        }
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides the first column in header and data rows alike; the width share below still
            // counts it.
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer share per cell, so 4 cells give width:25% each.
            int a = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + a.ToString(mg.Cu()) + "%");
            }



        }



        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // On hover, saves the row's current background in the page-level script variable
                // c, and restores it on mouse out.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        protected void BtExcelClick(object sender, EventArgs e)
        {
            // Queries again instead of reading the grid, so the export shows the data at click
            // time for the course selected in the posted form.
            dsinfo = sy_planBLL.SelectOverView(lbSemester.Text, rblCourse.SelectedValue);
            // On an error nothing is exported and no alert is shown.
            if (dsinfo.StrException == null)
            {
                DataTable dt = new DataTable();
                dt.Columns.Add("学期");
                dt.Columns.Add("社团");
                dt.Columns.Add("指导教师");
                dt.Columns.Add("完成进度");
                for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                {
                    DataRow dr = dt.NewRow();
                    dr["学期"] = dsinfo.Ds.Tables[0].Rows[i]["semestername"].ToString();
                    // The "社团" column is filled from the source's grade column, not from the
                    // course list.
                    dr["社团"] = dsinfo.Ds.Tables[0].Rows[i]["grade"].ToString();
                    dr["指导教师"] = dsinfo.Ds.Tables[0].Rows[i]["teachername"].ToString();
                    dr["完成进度"] = dsinfo.Ds.Tables[0].Rows[i]["process"].ToString();

                    dt.Rows.Add(dr);
                }
                // Hands the filled table and the current page to LsC.DtToExcel.
                LsC.DtToExcel(dt, Page);
            }
        }

        protected void BtPrintViewClick(object sender, EventArgs e)
        {

        }

        protected void LbPlanClick(object sender, EventArgs e)
        {
            Server.Transfer("MStTeacherSet.aspx");
        }
    }
}
