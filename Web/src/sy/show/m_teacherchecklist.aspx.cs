/*
 * Builds a teaching-check report for the signed-in staff member. On first load it fills a month
 * filter and the semester list. After that, each selection cascades from semester to course list
 * to check list, so every control that showplan reads must be filled before it runs. The grid
 * shows the matching check records with the average score in its footer. The same filters drive an
 * Excel export, which runs a fresh query with renamed columns, and a transfer to a print page that
 * receives the filters packed into its query string.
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
using LS.Common;
using System.Security.Cryptography;

namespace Web.sy.show
{
    public partial class m_teacherchecklist : System.Web.UI.Page
    {
        lspublic lspub = new lspublic();
        LS_xls xlsBLL = new LS_xls();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        private GARTATRO.Model.mg mg = new GARTATRO.Model.mg();

        SY.BLL.SY_Semester sy_semesterBLL = new SY.BLL.SY_Semester();
        SY.BLL.SY_Coursegrade sy_coursegradeBLL = new SY.BLL.SY_Coursegrade();
        SY.BLL.SY_Teachercheck sy_teachercheckBLL = new SY.BLL.SY_Teachercheck();
        /// <summary>
        /// Setup runs only on the first request; on postbacks the controls keep their items through
        /// view state. Response.Redirect with one argument ends the response, so the cast is never
        /// reached without a session.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];
                // showcheckdate must run first, because showsemester ends by calling showplan,
                // which reads ddlCheckdate.Text.
                showcheckdate();
                showsemester();
            }
        }

        private void showcheckdate()
        {
            ddlCheckdate.Items.Clear();
            // Offsets 0 down to -5 give six entries, newest first, written as year-month with no
            // zero padding. With the current month at 2, the entries are year-2, year-1, then 12,
            // 11, 10 and 9 of the previous year.
            for (int i = 0; i > -6; i--)
            {
                ddlCheckdate.Items.Add(DateTime.Now.AddMonths(i).Year + "-" + DateTime.Now.AddMonths(i).Month);
            }
            // It is inserted at index 0, so it becomes the default selection; its text is passed
            // to selectchecklist the same way as a month.
            ddlCheckdate.Items.Insert(0, "所有");
        }

        private void showsemester()
        {
            dsinfo = sy_semesterBLL.selectsemester();
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // No DataValueField is set, so each item's value is also the semester name; that is
            // what lets ddlSemester.Text select an item by name below.
            ddlSemester.DataSource = dsinfo.ds.Tables[0];
            ddlSemester.DataTextField = "semestername";
            ddlSemester.DataBind();
            for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
            {
                // Picks the first semester whose state column is "是"; if none matches, the first
                // bound item stays selected.
                if (dsinfo.ds.Tables[0].Rows[i]["state"].ToString() == "是")
                {
                    ddlSemester.Text = dsinfo.ds.Tables[0].Rows[i]["semestername"].ToString();
                    break;
                }
            }
            showCourse();
        }

        private void showCourse()
        {
            // The session is read again because this also runs on ddlSemester postbacks, when the
            // mg field holds only a new, empty object.
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Loads the courses linked to this staff id for the chosen semester, with "常规" as the
            // third filter. The course code becomes each item's value, and showplan passes that
            // value to the query.
            dsinfo = sy_coursegradeBLL.select_staffid(ddlSemester.Text, mg.mgid, "常规");
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            ddlcourse.DataSource = dsinfo.ds;
            ddlcourse.DataTextField = "coursename";
            ddlcourse.DataValueField = "coursecode";
            ddlcourse.DataBind();
            showplan();
        }

        protected void ddlSemester_SelectedIndexChanged(object sender, EventArgs e)
        {
            showCourse();
        }

        private void showplan()
        {
            string type = "jxja";
            // Maps the selected label to the type code sent to the query; with no selection or an
            // unknown label the type stays jxja. btExcel_Click and btPrintView_Click repeat this
            // mapping, so a new item must be added in all three places.
            switch (rblXiangmu.SelectedValue)
            {
                case "教案":
                    type = "jxja";
                    break;
                case "随笔":
                    type = "jxsb";
                    break;
                case "计划":
                    type = "jxjh";
                    break;
                case "总结":
                    type = "jxzj";
                    break;
            }
            // With no courses bound, SelectedValue is an empty string and is passed as such.
            dsinfo = sy_teachercheckBLL.selectchecklist(ddlSemester.Text, ddlcourse.SelectedValue, tbTeacher.Text.Trim(), type, ddlCheckdate.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // The print and Excel buttons appear only when rows exist; otherwise the no-data
            // message is shown and the grid binds to the empty table.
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

        protected void gvview_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides the first column in every row, header and footer included. The cell stays in
            // Cells, so the index-based reads in gvview_RowDataBound still line up.
            e.Row.Cells[0].Visible = false;
        }

        /// <summary>
        /// Running score total and data-row count for the footer average; both start at zero with
        /// each new page object.
        /// </summary>
        double dZongfen = 0;
        int dRow = 0;
        protected void gvview_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");//改变背景颜色
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");//改变背景颜色
                dZongfen += Convert.ToDouble(e.Row.Cells[6].Text);
                dRow++;
            }
            // The footer is bound after all data rows, so it sees the full totals, and the dRow
            // check avoids dividing by zero. Example: scores 80, 91 and 86 sum to 257, and 257 / 3
            // rounds to 85.67.
            if (e.Row.RowType == DataControlRowType.Footer && dRow > 0)
            {
                e.Row.Cells[1].Text = "平均分";
                e.Row.Cells[6].Text = Math.Round(dZongfen / dRow, 2).ToString();
            }
        }

        /// <summary>
        /// Runs the query again with the current filters instead of reading the grid. It then
        /// renames the columns to their Chinese headers and drops id before handing the table to
        /// DtToExcel. Renaming by name needs every listed column in the result. A query error
        /// leaves the page as it is, with no alert.
        /// </summary>
        protected void btExcel_Click(object sender, EventArgs e)
        {
            string type = "jxja";
            switch (rblXiangmu.SelectedValue)
            {
                case "教案":
                    type = "jxja";
                    break;
                case "随笔":
                    type = "jxsb";
                    break;
                case "计划":
                    type = "jxjh";
                    break;
                case "总结":
                    type = "jxzj";
                    break;
            }
            dsinfo = sy_teachercheckBLL.selectchecklist(ddlSemester.Text, ddlcourse.SelectedValue, tbTeacher.Text.Trim(), type, ddlCheckdate.Text);
            if (dsinfo.strException == null)
            {
                dsinfo.ds.Tables[0].Columns["semester"].ColumnName = "学期";
                dsinfo.ds.Tables[0].Columns["coursename"].ColumnName = "课程";
                dsinfo.ds.Tables[0].Columns["checkdate1"].ColumnName = "检查日期";
                dsinfo.ds.Tables[0].Columns["teacherid"].ColumnName = "教师编号";
                dsinfo.ds.Tables[0].Columns["teachername"].ColumnName = "教师姓名";
                dsinfo.ds.Tables[0].Columns["process"].ColumnName = "完成进度";
                dsinfo.ds.Tables[0].Columns["score"].ColumnName = "分数";
                dsinfo.ds.Tables[0].Columns["checknote"].ColumnName = "检查备注";
                dsinfo.ds.Tables[0].Columns["checkername"].ColumnName = "检查人";
                dsinfo.ds.Tables[0].Columns.Remove("id");
                lspub.DtToExcel(dsinfo.ds.Tables[0], Page);
            }
        }

        protected void btPrintView_Click(object sender, EventArgs e)
        {
            string type = "jxja";
            switch (rblXiangmu.SelectedValue)
            {
                case "教案":
                    type = "jxja";
                    break;
                case "随笔":
                    type = "jxsb";
                    break;
                case "计划":
                    type = "jxjh";
                    break;
                case "总结":
                    type = "jxzj";
                    break;
            }
            // Packs the course code, trimmed teacher text, type code and month into one
            // comma-separated value, in that order, and sends the semester separately.
            // Server.Transfer hands the request to the print page on the server, so the browser
            // address does not change.
            string pro = ddlcourse.SelectedValue + "," + tbTeacher.Text.Trim() + "," + type + "," + ddlCheckdate.Text;
            Server.Transfer("/sy/show/planprint.aspx?type=teachercheck&pro=" + Server.UrlEncode(pro) + "&sem=" + Server.UrlEncode(ddlSemester.Text));
        }
    }
}
