/*
 * Lists teacher check records filtered by semester, course, teacher, document type and month, and
 * lets the user delete a record, export the list to Excel or open a print view. Access is limited
 * to users whose rank contains one of two admin roles. On first load the month list and semester
 * list are filled, and showsemester chains to showCourse and then showplan, so each list is bound
 * before the next one reads it. showplan, btExcel_Click and btPrintView_Click each build the same
 * filter from the controls. The grid's row handlers hide the id cell and put an average in the
 * footer.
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
using GARTATRO.Model;
using SY.BLL;

//授课管理系统
namespace Web.sy.admin
{
    public partial class login_teachercheck : System.Web.UI.Page
    {
        lspublic lspub = new lspublic();
        LS_xls xlsBLL = new LS_xls();

        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();

        SY_Semester sy_semesterBLL = new SY_Semester();
        SY_Coursegrade sy_coursegradeBLL = new SY_Coursegrade();

        SY_Teachercheck sy_teachercheckBLL = new SY_Teachercheck();

        //平均值
        double dZongfen;
        /// <summary>
        /// dZongfen sums column 6 and dRow counts data rows as gv binds. The page object is new for
        /// each request, so both start at 0 every time.
        /// </summary>
        int dRow;

        protected void Page_Load(object sender, EventArgs e)
        {
            #region 检查session
            if (Session["mg"] == null)
            {
                // Redirect ends the response, so the rank check below runs only when an mg is
                // present.
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            //设置权限
            if ((mg.mgrank.Contains("超级管理员") == false) && (mg.mgrank.Contains("教务管理员") == false))
            {
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                // On a postback, events such as btExcel_Click or gv_RowDeleting are raised after
                // Page_Load, and returning here does not stop them. The script is therefore
                // written directly and Response.End ends the request.
                if (Page.IsPostBack)
                {
                    Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                    Response.End();
                }
                return;
            }
            #endregion

            if (!Page.IsPostBack)
            {
                showcheckdate();

                showsemester();
            }
        }

        void showcheckdate()
        {
            #region 选择月份
            ddlCheckdate.Items.Clear();
            // Lists the current month and the five before it as year-month with no zero padding,
            // so month 3 is written as 3. Then "所有" is put first, which makes it the default
            // selection.
            for (int i = 0; i > -6; i--)
            {
                ddlCheckdate.Items.Add(DateTime.Now.AddMonths(i).Year.ToString() + "-" + DateTime.Now.AddMonths(i).Month.ToString());
            }
            ddlCheckdate.Items.Insert(0, "所有");
            #endregion
        }

        /// <summary>
        /// Binds all semesters and selects the first one whose state is "是". Setting Text matches
        /// item values, which equal the names here because no value field is set. It then binds
        /// courses and the check list through showCourse.
        /// </summary>
        void showsemester()
        {
            //读取所有学期
            dsinfo = sy_semesterBLL.selectsemester();
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            ddlSemester.DataSource = dsinfo.ds.Tables[0];
            ddlSemester.DataTextField = "semestername";
            ddlSemester.DataBind();

            //选择当前学期
            for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
            {
                if (dsinfo.ds.Tables[0].Rows[i]["state"].ToString() == "是")
                {
                    ddlSemester.Text = dsinfo.ds.Tables[0].Rows[i]["semestername"].ToString();
                    break;
                }
            }

            showCourse();
        }

        void showCourse()
        {
            // Loads the courses of type "常规" for the selected semester. showplan then reads
            // ddlcourse.SelectedValue, a course code, so the courses must be bound first.
            dsinfo = sy_coursegradeBLL.selectCourse(ddlSemester.Text, "常规");
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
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
            // Choosing a new semester rebinds the courses and, through showCourse, the check list.
            showCourse();
        }

        void showplan()
        {
            #region 查询

            // The document type picked in rblXiangmu maps to a project code; an unknown or empty
            // choice keeps "jxja". btExcel_Click and btPrintView_Click repeat this mapping and
            // must stay in step with it.
            string projectname = "jxja";
            switch (rblXiangmu.SelectedValue)
            {
                case "教案":
                    projectname = "jxja";
                    break;
                case "随笔":
                    projectname = "jxsb";
                    break;
                case "计划":
                    projectname = "jxjh";
                    break;
                case "总结":
                    projectname = "jxzj";
                    break;
            }

            // The check date is either "所有" or a year-month text from showcheckdate, passed on
            // unchanged.
            dsinfo = sy_teachercheckBLL.selectchecklist(ddlSemester.Text, ddlcourse.SelectedValue, tbTeacher.Text.Trim(), projectname, ddlCheckdate.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // The print and export buttons show only when rows were found.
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
            #endregion
        }

        protected void btCha_Click(object sender, EventArgs e)
        {
            #region 查询
            showplan();
            #endregion
        }

        protected void gvview_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Cell 0 is hidden in every row, header and footer included; gv_RowDeleting still
            // reads the record id from it.
            e.Row.Cells[0].Visible = false;
        }

        //鼠标滑动表格更换颜色
        protected void gvview_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {

                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

                dZongfen += Convert.ToDouble(e.Row.Cells[6].Text);
                dRow += 1;
            }
            if (e.Row.RowType == DataControlRowType.Footer)
            {
                if (dRow > 0)
                {
                    e.Row.Cells[1].Text = "平均分";
                    // The footer shows the average rounded to two places, here 255/3 = 85; with no
                    // data rows the footer stays blank.
                    e.Row.Cells[6].Text = Math.Round(dZongfen / dRow, 2).ToString();
                }
            }
        }

        protected void gv_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // The id comes from the hidden first cell of the row being deleted.
            string id = gv.Rows[e.RowIndex].Cells[0].Text;

            trinfo = sy_teachercheckBLL.delcheck(id);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            else
            {
                // Rebinding after a delete refreshes the grid and the footer average.
                showplan();
            }
        }

        protected void btExcel_Click(object sender, EventArgs e)
        {
            #region 导出
            string projectname = "jxja";
            switch (rblXiangmu.SelectedValue)
            {
                case "教案":
                    projectname = "jxja";
                    break;
                case "随笔":
                    projectname = "jxsb";
                    break;
                case "计划":
                    projectname = "jxjh";
                    break;
                case "总结":
                    projectname = "jxzj";
                    break;
            }

            dsinfo = sy_teachercheckBLL.selectchecklist(ddlSemester.Text, ddlcourse.SelectedValue, tbTeacher.Text.Trim(), projectname, ddlCheckdate.Text);
            if (dsinfo.strException != null)
            {
                // On a query error the export stops with no message.
                return;
            }

            // Columns are renamed to Chinese headings for the spreadsheet. Each name must be in
            // the query result; a missing one gives null and the rename throws.
            dsinfo.ds.Tables[0].Columns["semester"].ColumnName = "学期";
            dsinfo.ds.Tables[0].Columns["coursename"].ColumnName = "课程";
            dsinfo.ds.Tables[0].Columns["checkdate1"].ColumnName = "检查日期";
            dsinfo.ds.Tables[0].Columns["teacherid"].ColumnName = "教师编号";
            dsinfo.ds.Tables[0].Columns["teachername"].ColumnName = "教师姓名";
            dsinfo.ds.Tables[0].Columns["process"].ColumnName = "完成进度";
            dsinfo.ds.Tables[0].Columns["score"].ColumnName = "分数";
            dsinfo.ds.Tables[0].Columns["checknote"].ColumnName = "检查备注";
            dsinfo.ds.Tables[0].Columns["checkername"].ColumnName = "检查人";

            // The id column is dropped, so only the shown fields are exported.
            dsinfo.ds.Tables[0].Columns.Remove("id");
            lspub.DtToExcel(dsinfo.ds.Tables[0], Page);
            #endregion
        }

        protected void btPrintView_Click(object sender, EventArgs e)
        {
            #region 
            string projectname = "jxja";
            switch (rblXiangmu.SelectedValue)
            {
                case "教案":
                    projectname = "jxja";
                    break;
                case "随笔":
                    projectname = "jxsb";
                    break;
                case "计划":
                    projectname = "jxjh";
                    break;
                case "总结":
                    projectname = "jxzj";
                    break;
            }

            // The filters go as one comma-joined value of course code, teacher, project code and
            // check date; the semester is sent separately.
            string xiangmu1 = ddlcourse.SelectedValue + "," + tbTeacher.Text.Trim() + "," + projectname + "," + ddlCheckdate.Text;

            // Server.Transfer runs planprint.aspx within this same request, so the browser's
            // address stays on this page.
            Server.Transfer("/sy/show/planprint.aspx?type=teachercheck&pro=" + Server.UrlEncode(xiangmu1) + "&sem=" + Server.UrlEncode(ddlSemester.Text));
            #endregion
        }
    }
}
