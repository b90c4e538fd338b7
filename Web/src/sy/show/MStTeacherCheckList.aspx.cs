/*
 * Lists the staff checks of the signed-in user's club courses and lets them print or export that
 * list to Excel. Page_Load fills the month filter and then calls ShowSemester, which calls
 * ShowCourse, which calls ShowPlan, so the first load fills every list and the grid. ShowPlan,
 * BtExcelClick and BtPrintViewClick each build the same filters from semester, course, teacher
 * text, check kind and month. The grid's row events hide the first column and write the average of
 * column 6 into the footer. The signed-in user is read from Session["mg"] into mg before any query
 * runs.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.sy.show
{
    public class MStTeacherCheckList : Page
    {
        readonly LsClass LsC = new LsClass();
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        /// <summary>
        /// Running total of column 6 and the count of data rows, added to by GvViewRowDataBound
        /// during a bind and read for the footer average; they start at zero because each request
        /// builds a new page object.
        /// </summary>
        decimal dZongfen;
        int dRow;
        readonly SY.BLL.SYSemester sy_semesterBLL = new SY.BLL.SYSemester();
        readonly SY.BLL.SYCoursegrade sy_coursegradeBLL = new SY.BLL.SYCoursegrade();
        readonly SY.BLL.SYTeacherCheck sy_teachercheckBLL = new SY.BLL.SYTeacherCheck();

        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm fom;
        protected RadioButtonList rblXiangmu;
        protected Button btPrintView;
        protected Button btExcel;
        protected DropDownList ddlSemester;
        protected DropDownList ddlcourse;
        protected DropDownList ddlCheckdate;
        protected TextBox tbTeacher;
        protected Button btCha;
        protected Label lb_m;
        protected GridView gv;

        protected void Page_Load(object sender, EventArgs e)
        {
            // ShowCourse uses mg.MgId and the row binding uses mg.Cu(), so a postback must reload
            // the user from the session before any handler runs.
            if (Page.IsPostBack && Session["mg"] != null)
            { mg = (GARTATRO.Model.Mg)Session["mg"]; }
            if (!Page.IsPostBack)
            {
                // Response.Redirect with one argument ends the response, so a visitor with no
                // session never reaches the cast below.
                if (Session["mg"] == null)
                { Response.Redirect("/Default.aspx"); }
                // The first load copies the session user into mg here. Postbacks copy it
                // above.
                mg = (GARTATRO.Model.Mg)Session["mg"];

                // The month list must be filled before ShowSemester, because that call chain ends
                // in ShowPlan, which reads ddlCheckdate.Text.
                ShowCheckDate();
                ShowSemester();
            }
        }
        void ShowCheckDate()
        {
            ddlCheckdate.Items.Clear();
            // The loop runs for i = 0 to -5 and adds the current month and the five before it,
            // newest first, each as the year, a dash and the month number with no zero padding.
            for (int i = 0; i > -6; i--)
            {
                ddlCheckdate.Items.Add(DateTime.Now.AddMonths(i).Year.ToString() + "-" + DateTime.Now.AddMonths(i).Month.ToString());
            }
            // Inserted at index 0, this entry becomes the default selection, so the first query is
            // not limited to one month.
            ddlCheckdate.Items.Insert(0, "所有");
        }
        void ShowSemester()
        {
            dsinfo = sy_semesterBLL.Select();
            if (dsinfo.StrException != null)
            { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>"); return; }
            ddlSemester.DataSource = dsinfo.Ds.Tables[0];
            ddlSemester.DataTextField = "semestername";
            ddlSemester.DataBind();
            for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
            {
                // Selects the first semester whose state column is "是". No DataValueField is set,
                // so the value equals the name and setting Text selects it. If no row matches, the
                // first item stays selected.
                if (dsinfo.Ds.Tables[0].Rows[i]["state"].ToString() == "是")
                {
                    ddlSemester.Text = dsinfo.Ds.Tables[0].Rows[i]["semestername"].ToString(); break;
                }
            }
            ShowCourse();
        }
        /// <summary>
        /// Fills the course list from the semester, the user's MgId and the "社团" category, then
        /// reloads the grid. A DropDownList with items always has a selection, so ShowPlan gets the
        /// first course; an empty list gives an empty SelectedValue.
        /// </summary>
        void ShowCourse()
        {
            //0课程名称，1课程代码，2任课老师
            dsinfo = sy_coursegradeBLL.SelecStaffId(ddlSemester.Text, mg.MgId, "社团");
            if (dsinfo.StrException != null)
            { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>"); return; }
            ddlcourse.DataSource = dsinfo.Ds;
            ddlcourse.DataTextField = "coursename";
            ddlcourse.DataValueField = "coursecode";
            ddlcourse.DataBind();

            ShowPlan();
        }
        protected void DdlSemesterSelectedIndexChanged(object sender, EventArgs e)
        {
            ShowCourse();
        }
        void ShowPlan()
        {
            //教案、随笔、计划、总结
            string strType = "stja";
            // Maps the chosen radio item to a check-kind code. "stja" stays the code when nothing
            // is selected or the value is unknown. BtExcelClick and BtPrintViewClick repeat this
            // mapping, so all three must change together.
            switch (rblXiangmu.SelectedValue)
            {
                case "教案":
                    strType = "stja";
                    break;
                case "随笔":
                    strType = "stsb";
                    break;
                case "计划":
                    strType = "stjh";
                    break;
                case "总结":
                    strType = "stzj";
                    break;
                default:
                    break;
            }
            dsinfo = sy_teachercheckBLL.SelectCheckList(ddlSemester.Text, ddlcourse.SelectedValue,
                tbTeacher.Text.Trim(), strType, ddlCheckdate.Text);
            // On a query error the alert is shown and the grid, buttons and message keep their
            // previous state.
            if (dsinfo.StrException != null)
            { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>"); return; }
            // Print and Excel are offered only when rows exist; otherwise the label reports that
            // nothing was found.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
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
            gv.DataSource = dsinfo.Ds;
            gv.DataBind();
        }
        protected void BtChaClick(object sender, EventArgs e)
        {
            ShowPlan();
        }
        protected void GvviewRowCreated(object sender, GridViewRowEventArgs e)
        {
            // Runs for every row, header and footer included, so the first column is hidden all
            // the way down.
            e.Row.Cells[0].Visible = false;
        }
        protected void GvViewRowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

                // Column 6 must hold a number written in the mg.Cu() culture. For scores 80, 85
                // and 86 the total becomes 251 and dRow becomes 3.
                dZongfen += Convert.ToDecimal(e.Row.Cells[6].Text, mg.Cu());
                dRow++;

            }
            if (e.Row.RowType == DataControlRowType.Footer)
            {
                // With rows 80, 85 and 86 the footer shows 251 / 3 rounded to 83.67. The dRow
                // check stops a division by zero when nothing was bound.
                if (dRow > 0)
                {
                    e.Row.Cells[1].Text = "平均分";
                    e.Row.Cells[6].Text = Math.Round((dZongfen / dRow), 2).ToString(mg.Cu());

                }
            }
        }
        protected void BtExcelClick(object sender, EventArgs e)
        {
            //教案、随笔、计划、总结
            string strType = "stja";
            // Queries again with the current filters instead of reading the grid, so the export
            // matches what a fresh search would return.
            switch (rblXiangmu.SelectedValue)
            {
                case "教案":
                    strType = "stja";
                    break;
                case "随笔":
                    strType = "stsb";
                    break;
                case "计划":
                    strType = "stjh";
                    break;
                case "总结":
                    strType = "stzj";
                    break;
                default:
                    break;
            }
            dsinfo = sy_teachercheckBLL.SelectCheckList(ddlSemester.Text, ddlcourse.SelectedValue,
                tbTeacher.Text.Trim(), strType, ddlCheckdate.Text);

            // On an error nothing is exported and no message is shown. Renaming needs each listed
            // column to exist in the result, and the "id" column is removed so it is not exported.
            if (dsinfo.StrException == null)
            {
                dsinfo.Ds.Tables[0].Columns["semester"].ColumnName = "学期";
                dsinfo.Ds.Tables[0].Columns["coursecode"].ColumnName = "课程";
                dsinfo.Ds.Tables[0].Columns["checkdate1"].ColumnName = "检查日期";
                dsinfo.Ds.Tables[0].Columns["teacherid"].ColumnName = "教师编号";
                dsinfo.Ds.Tables[0].Columns["teachername"].ColumnName = "教师姓名";
                dsinfo.Ds.Tables[0].Columns["process"].ColumnName = "完成进度";
                dsinfo.Ds.Tables[0].Columns["score"].ColumnName = "分数";
                dsinfo.Ds.Tables[0].Columns["checknote"].ColumnName = "检查备注";
                dsinfo.Ds.Tables[0].Columns["checkername"].ColumnName = "检查人";
                dsinfo.Ds.Tables[0].Columns.Remove("id");
                LsC.DtToExcel(dsinfo.Ds.Tables[0], Page);
            }
        }
        protected void BtPrintViewClick(object sender, EventArgs e)
        {
            //教案、随笔、计划、总结
            string strType = "stja";
            switch (rblXiangmu.SelectedValue)
            {
                case "教案":
                    strType = "stja";
                    break;
                case "随笔":
                    strType = "stsb";
                    break;
                case "计划":
                    strType = "stjh";
                    break;
                case "总结":
                    strType = "stzj";
                    break;
                default:
                    break;
            }

            // Packs course, teacher, kind code and month, in that order, into one comma-separated
            // "pro" value and sends the semester separately. Server.Transfer hands the request to
            // the print page on the server.
            string strPrc = ddlcourse.SelectedValue + "," + tbTeacher.Text.Trim() + ","
                + strType + "," + ddlCheckdate.Text;
            Server.Transfer("/sy/show/PlanPrint.aspx?type=teachercheck&pro=" + Server.UrlEncode(strPrc) + "&sem=" + Server.UrlEncode(ddlSemester.Text));

        }
    }
}
