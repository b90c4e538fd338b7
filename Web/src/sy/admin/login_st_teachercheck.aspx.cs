/*
 * Lists inspection records of teachers' work for courses of category 社团 and shows the average
 * score. On first load, showcheckdate fills the check-month filter. showsemester then fills
 * semesters, calls showCourse, which calls showplan. A semester change reruns the chain from
 * showCourse. showplan maps the chosen work item to a code, queries with every filter and binds
 * the grid. While rows bind, the fields dZongfen and dRow collect the total score and row count
 * for the footer average. Export, print preview and deletion use the same filters. Each of them
 * repeats the same item-to-code mapping.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LS;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.sy.admin
{
    public partial class login_st_teachercheck : System.Web.UI.Page
    {
        /// <summary>
        /// Sum of the score cell over data rows, added to in gvview_RowDataBound. It starts at zero
        /// for each page instance.
        /// </summary>
        private double dZongfen; //计算总分用
        /// <summary>
        /// Count of data rows bound. The footer divides by it.
        /// </summary>
        private int dRow;   //记录总条数
        lspublic lspub = new lspublic();
        GARTATRO.BLL.LS_xls xlsBLL = new GARTATRO.BLL.LS_xls();
        GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();
        GARTATRO.Model.transitinfo trinfo = new transitinfo();
        GARTATRO.Model.datasetinfo dsinfo = new datasetinfo();
        GARTATRO.Model.mg mg = new mg();
        SY.BLL.SY_Semester sy_semesterBLL = new SY.BLL.SY_Semester();
        SY.BLL.SY_Coursegrade sy_coursegradeBLL = new SY.BLL.SY_Coursegrade();
        SY.BLL.SY_Class sy_classBLL = new SY.BLL.SY_Class();
        SY.BLL.SY_Teachercheck sy_teachercheckBLL = new SY.BLL.SY_Teachercheck();
        protected void Page_Load(object sender, EventArgs e)
        {
            // A missing session user sends the request to the login page, and the one-argument
            // redirect ends the response there.
            if (Session["mg"] == null) { Response.Redirect("/admin/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Only role text containing either administrator role name gets past this check.
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("教务管理员"))
            {
                string script = "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>";
                // On a postback, Response.End stops the request before any button or grid handler
                // can run. On first load, the return skips all binding.
                if (Page.IsPostBack)
                {
                    Response.Write(script);
                    Response.End();
                }
                ClientScript.RegisterStartupScript(GetType(), "", script);
                return;
            }
            // Filters are built only on the first request, so later postbacks keep the user's
            // selections.
            if (!Page.IsPostBack)
            {
                showcheckdate();
                showsemester();
            }
        }
        private void showcheckdate()
        {
            ddlCheckdate.Items.Clear();
            // i runs from 0 down to -5, giving the current month and the five before it as
            // year-month with no zero padding. For current month 3, the months are 3, 2, 1, then
            // 12, 11, 10 of the previous year.
            for (int i = 0; i > -6; i--)
            {
                ddlCheckdate.Items.Add(DateTime.Now.AddMonths(i).Year.ToString() + "-" + DateTime.Now.AddMonths(i).Month.ToString());
            }
            // Inserted at index 0, so 所有 is the default check-month filter.
            ddlCheckdate.Items.Insert(0, "所有");
        }
        //显示学期
        private void showsemester()
        {
            dsinfo = sy_semesterBLL.selectsemester();
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            ddlSemester.DataSource = dsinfo.ds.Tables[0];
            ddlSemester.DataTextField = "semestername";
            ddlSemester.DataBind();
            for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
            {
                // Preselects the first semester whose state equals 是. If none does, the first
                // bound semester stays selected.
                if (dsinfo.ds.Tables[0].Rows[i]["state"].ToString() == "是")
                {
                    ddlSemester.Text = dsinfo.ds.Tables[0].Rows[i]["semestername"].ToString();
                    // break, not return, so showCourse below still runs after the active semester
                    // is picked.
                    break;
                }
            }
            showCourse();
        }
        //显示课程
        private void showCourse()
        {
            // Courses of category 社团 for the selected semester. The course code is the value
            // showplan filters by.
            dsinfo = sy_coursegradeBLL.selectCourse(ddlSemester.Text, "社团");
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
        /// <summary>
        /// A semester change rebuilds only the course list and the grid. The month list and teacher
        /// box keep their values.
        /// </summary>
        protected void ddlSemester_SelectedIndexChanged(object sender, EventArgs e)
        {
            showCourse();
        }
        private void showplan()
        {
            // Maps the selected work item to its code. With nothing selected or an unmatched
            // value, it stays stja.
            string items = "stja";
            switch (rblXiangmu.SelectedValue)
            {
                case "教案": items = "stja"; break;
                case "随笔": items = "stsb"; break;
                case "计划": items = "stjh"; break;
                case "总结": items = "stzj"; break;
            }
            // The trimmed teacher text is passed as typed. The month filter may be 所有.
            dsinfo = sy_teachercheckBLL.selectchecklist(ddlSemester.Text, ddlcourse.SelectedValue, tbTeacher.Text.Trim(), items, ddlCheckdate.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // Export and print buttons are shown only when rows exist. Otherwise a no-data message
            // is shown.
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
            // The whole DataSet is bound, and the grid displays its first table.
            gv.DataSource = dsinfo.ds;
            gv.DataBind();
        }
        protected void btCha_Click(object sender, EventArgs e)
        {
            showplan();
        }
        protected void gvview_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides cell 0 in every row type, including header and footer. That cell holds the
            // record id that gv_RowDeleting reads.
            e.Row.Cells[0].Visible = false;
        }
        protected void gvview_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Saves the row's colour in a page-level script variable c on hover and restores
                // it on leaving.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                // Cell 6 holds the score, and its text must parse as a number. For example, rows
                // scoring 80 and 85.5 make the sum 165.5 and dRow 2.
                dZongfen += Convert.ToDouble(e.Row.Cells[6].Text);
                dRow += 1;
            }
            if (e.Row.RowType == DataControlRowType.Footer)
            {
                // The dRow check avoids dividing by zero on an empty grid. With the sums above,
                // the footer shows 165.5 / 2 = 82.75, rounded to two places.
                if (dRow > 0)
                {
                    e.Row.Cells[1].Text = "平均分";
                    e.Row.Cells[6].Text = Math.Round(dZongfen / dRow, 2).ToString();
                }
            }
        }
        protected void gv_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Takes the id from the hidden first cell of the row being deleted.
            string strid = gv.Rows[e.RowIndex].Cells[0].Text;
            trinfo = sy_teachercheckBLL.delcheck(strid);
            // On failure it alerts and leaves the grid unrefreshed.
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            showplan();
        }
        protected void btExcel_Click(object sender, EventArgs e)
        {
            string items = "stja";
            switch (rblXiangmu.SelectedValue)
            {
                case "教案": items = "stja"; break;
                case "随笔": items = "stsb"; break;
                case "计划": items = "stjh"; break;
                case "总结": items = "stzj"; break;
            }
            // Queried again with the same filters, because the grid's data source is not kept
            // across postbacks.
            dsinfo = sy_teachercheckBLL.selectchecklist(ddlSemester.Text, ddlcourse.SelectedValue, tbTeacher.Text.Trim(), items, ddlCheckdate.Text);
            // If the query reports an error, nothing is exported and no alert appears.
            if (dsinfo.strException == null)
            {
                // Renames columns to spreadsheet headers. Each rename expects the column to exist
                // in the result.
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
                lspub.DtToExcel(dsinfo.ds.Tables[0], this.Page);
            }
        }
        protected void btPrintView_Click(object sender, EventArgs e)
        {
            string items = "stja";
            switch (rblXiangmu.SelectedValue)
            {
                case "教案": items = "stja"; break;
                case "随笔": items = "stsb"; break;
                case "计划": items = "stjh"; break;
                case "总结": items = "stzj"; break;

            }
            // Packs four filters into one comma-separated value. For example, course C01, an empty
            // teacher box, item 随笔 and month 所有 give C01,,stsb,所有, so an empty teacher still keeps
            // its position.
            string pro = ddlcourse.SelectedValue + "," + tbTeacher.Text.Trim() + "," + items + "," + ddlCheckdate.Text;
            // The semester travels as its own URL-encoded parameter, and Server.Transfer runs the
            // print page in the same request.
            Server.Transfer("/sy/show/planprint.aspx?type=teachercheck&pro=" + Server.UrlEncode(pro) + "&sem=" + Server.UrlEncode(ddlSemester.Text));
        }
    }
}
