/*
 * Lists check records for the signed-in user's courses, filtered by semester, course, teacher
 * text, check month and the item type picked in rblXiangmu. On first load it fills the month list,
 * then the semester list, which cascades into showCourse and then showplan, so the grid is filled
 * without a click. The radio choice is mapped to a plan-type code in three places (showplan, Excel
 * export, print view), and these copies must stay in step. While the grid binds, each data row
 * adds its score to fields that the footer turns into an average. Export reruns the query and
 * renames columns; print view transfers to another page with the filters packed into the query
 * string.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using GARTATRO.Model;

using SY.BLL;

namespace Web.sy.show
{
    public partial class m_st_teacherchecklist : System.Web.UI.Page
    {
        lspublic lspub = new lspublic();
        GARTATRO.BLL.LS_xls xlsBLL = new GARTATRO.BLL.LS_xls();
        datasetinfo dsinfo = new datasetinfo();
        mg mg = new mg();
        SY_Semester sy_semesterBLL = new SY_Semester();
        SY_Coursegrade sy_coursegradeBLL = new SY_Coursegrade();
        SY_Teachercheck sy_teachercheckBLL = new SY_Teachercheck();
        /// <summary>
        /// Score sum and data-row count fed by RowDataBound; both start at zero with each new page
        /// instance, so they cover one request's binding.
        /// </summary>
        double dZongfen;
        int dRow;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Postback handlers such as ddlSemester_SelectedIndexChanged pass mg.mgid, so the
            // session user is restored here; without a session, mg stays the default instance.
            if (this.Page.IsPostBack && Session["mg"] != null)
            { mg = (GARTATRO.Model.mg)Session["mg"]; }
            if (!this.Page.IsPostBack)
            {
                // Response.Redirect(url) ends the response, so the cast below is not reached
                // without a session.
                if (Session["mg"] == null)
                { Response.Redirect("/default.aspx"); }
                mg = (GARTATRO.Model.mg)Session["mg"];
                showcheckdate();
                showsemester();
            }
        }
        private void showcheckdate()
        {
            ddlCheckdate.Items.Clear();
            // i runs 0, -1 … -5, giving six months, newest first; months are not zero-padded, and
            // AddMonths rolls the year back across January.
            for (int i = 0; i > -6; i--)
            {
                ddlCheckdate.Items.Add(DateTime.Now.AddMonths(i).Year.ToString() + "-" + DateTime.Now.AddMonths(i).Month.ToString());
            }
            // Inserted at index 0 so it is the default selection; its text is passed to
            // selectchecklist like any month.
            ddlCheckdate.Items.Insert(0, "所有");
        }
        /// <summary>
        /// 学期
        /// </summary>
        private void showsemester()
        {
            dsinfo = sy_semesterBLL.selectsemester();
            if (dsinfo.strException != null)
            { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>"); return; }
            ddlSemester.DataSource = dsinfo.ds.Tables[0];
            ddlSemester.DataTextField = "semestername";
            ddlSemester.DataBind();
            // Selects the first semester whose state column equals the literal; if none matches,
            // the first bound item stays selected.
            for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
            {
                if (dsinfo.ds.Tables[0].Rows[i]["state"].ToString() == "是")
                {
                    ddlSemester.Text = dsinfo.ds.Tables[0].Rows[i]["semestername"].ToString();
                    break;
                }
            }
            // Cascades into showCourse and then showplan, so a semester change refreshes both the
            // courses and the grid.
            showCourse();
        }
        /// <summary>
        /// 课程
        /// </summary>
        private void showCourse()
        {
            // Only courses tied to the selected semester and the session user's id are returned.
            dsinfo = sy_coursegradeBLL.select_staffid(ddlSemester.Text, mg.mgid, "社团");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                    "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>"); return;
            }
            ddlcourse.DataSource = dsinfo.ds;
            ddlcourse.DataTextField = "coursename";
            ddlcourse.DataValueField = "coursecode";
            ddlcourse.DataBind();

            // With no courses, SelectedValue is an empty string and is still passed to the query.
            showplan();
        }
        protected void ddlSemester_SelectedIndexChanged(object sender, EventArgs e)
        {
            showCourse();
        }
        private void showplan()
        {
            string strPlantype = "stja";

            // An unknown or empty selection keeps the default, which is the same code as the first
            // case.
            switch (rblXiangmu.SelectedValue)
            {
                case "教案":
                    strPlantype = "stja";
                    break;
                case "随笔":
                    strPlantype = "stsb";
                    break;
                case "计划":
                    strPlantype = "stjh";
                    break;
                case "总结":
                    strPlantype = "stzj";
                    break;
                default: break;
            }

            dsinfo = sy_teachercheckBLL.selectchecklist(ddlSemester.Text, ddlcourse.SelectedValue,
                tbTeacher.Text.Trim(), strPlantype, ddlCheckdate.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                    "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>"); return;
            }
            // Export and print buttons are shown only when there are rows to act on.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                btPrintView.Visible = true;
                btExcel.Visible = true;
                lb_m.Text = "";
            }
            else
            {
                btPrintView.Visible = false;
                btExcel.Visible = false;
                lb_m.Text = "没有查到数据。";
            }

            gv.DataSource = dsinfo.ds;
            gv.DataBind();
        }
        protected void btCha_Click(object sender, EventArgs e)
        {
            showplan();
        }
        /// <summary>
        /// Hides column 0 in every row type, so header, data and footer cells stay aligned.
        /// </summary>
        protected void gvview_RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
        }
        protected void gvview_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                dZongfen += Convert.ToDouble(e.Row.Cells[6].Text);
                dRow += 1;
            }
            // The footer is bound after all data rows, so the totals are complete; dRow > 0 avoids
            // dividing by zero, leaving the footer blank. For the example above it shows 265 / 3
            // rounded to 88.33.
            if (e.Row.RowType == DataControlRowType.Footer && dRow > 0)
            {
                e.Row.Cells[1].Text = "平均分";
                e.Row.Cells[6].Text = Math.Round(dZongfen / dRow, 2).ToString();
            }
        }
        /// <summary>
        /// Reruns the query from the current control values rather than reading the grid.
        /// </summary>
        protected void btExcel_Click(object sender, EventArgs e)
        {
            string strPlantype = "stja";

            switch (rblXiangmu.SelectedValue)
            {
                case "教案":
                    strPlantype = "stja";
                    break;
                case "随笔":
                    strPlantype = "stsb";
                    break;
                case "计划":
                    strPlantype = "stjh";
                    break;
                case "总结":
                    strPlantype = "stzj";
                    break;
                default: break;
            }

            dsinfo = sy_teachercheckBLL.selectchecklist(ddlSemester.Text, ddlcourse.SelectedValue,
                tbTeacher.Text.Trim(), strPlantype, ddlCheckdate.Text);
            // On a query error nothing is exported and no alert is shown.
            if (dsinfo.strException == null)
            {
                // Column names become spreadsheet headers; each column named here must exist,
                // since the name indexer returns null for a missing one.
                dsinfo.ds.Tables[0].Columns["semester"].ColumnName = "学期";
                dsinfo.ds.Tables[0].Columns["coursename"].ColumnName = "课程";
                dsinfo.ds.Tables[0].Columns["checkdate1"].ColumnName = "检查日期";
                dsinfo.ds.Tables[0].Columns["teacherid"].ColumnName = "教师编号";
                dsinfo.ds.Tables[0].Columns["teachername"].ColumnName = "教师姓名";
                dsinfo.ds.Tables[0].Columns["process"].ColumnName = "完成进度";
                dsinfo.ds.Tables[0].Columns["score"].ColumnName = "分数";
                dsinfo.ds.Tables[0].Columns["checknote"].ColumnName = "检查备注";
                dsinfo.ds.Tables[0].Columns["checkername"].ColumnName = "检查人";
                // The id column is dropped so it does not appear in the export.
                dsinfo.ds.Tables[0].Columns.Remove("id");

                lspub.DtToExcel(dsinfo.ds.Tables[0], this.Page);
            }
        }
        protected void btPrintView_Click(object sender, EventArgs e)
        {
            string strPlantype = "stja";

            switch (rblXiangmu.SelectedValue)
            {
                case "教案":
                    strPlantype = "stja";
                    break;
                case "随笔":
                    strPlantype = "stsb";
                    break;
                case "计划":
                    strPlantype = "stjh";
                    break;
                case "总结":
                    strPlantype = "stzj";
                    break;
                default: break;
            }
            // Course, teacher, plan type and month are joined with commas in this order; the
            // semester is sent as its own parameter.
            string strEmpinfo = ddlcourse.SelectedValue + "," + tbTeacher.Text.Trim() +"," + strPlantype + "," +ddlCheckdate.Text ;
            // Server.Transfer runs the target page inside this request, so the browser's address
            // does not change.
            Server.Transfer("/sy/show/planprint.aspx?type=teachercheck&pro=" +Server.UrlEncode(strEmpinfo ) + "&sem=" + Server.UrlEncode(ddlSemester.Text));
           
        }
    }
}
