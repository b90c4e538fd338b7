/*
 * Lists lesson plan attendance records for administrators, filtered by four cascading drop-down
 * lists: semester, course, grade and class. Page_Load checks the session rank and, on first load
 * only, fills the lists in order, because each list's query reads the selection of the lists above
 * it. The shared dsinfo field is overwritten by each query and read straight after that query. The
 * grid result then switches the print and Excel buttons on or off, and both export paths re-read
 * the current selections rather than the bound grid.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Net.Sockets;
using SY.BLL;
using GARTATRO.Model;

namespace Web.sy.admin
{
    public partial class login_att : System.Web.UI.Page
    {
        GARTATRO.BLL.LS_xls xlsBLL = new GARTATRO.BLL.LS_xls();
        lspublic lspub = new lspublic();
        /// <summary>
        /// Holds the result of whichever query ran last. Each method reads strException and ds
        /// right after its own call, so no method may rely on data left here by another.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        SY_Semester sy_semesterBLL = new SY_Semester();
        SY_Coursegrade sy_coursegradeBLL = new SY_Coursegrade();
        SY_Class sy_classBLL = new SY_Class();
        SY_Plan sy_planBLL = new SY_Plan();
        /// <summary>
        /// Set only when the rank check passes. Every event handler returns at once while this is
        /// false, and Page_Load runs before those handlers.
        /// </summary>
        bool isAdmin = false;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            //执行管理员验证			
            if (Session["mg"] == null)
            {
                // Redirect ends the current response, so the cast below runs only when the session
                // entry exists.
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Either of the two rank names anywhere in mgrank grants access. Otherwise a script
            // alerts and reloads the parent window, and isAdmin stays false.
            if (mg.mgrank.Contains("超级管理员") == false && mg.mgrank.Contains("教务管理员") == false)
            {
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                return;
            }
            isAdmin = true;
            // Postbacks keep the lists in view state, so rebinding them here would discard the
            // user's selections.
            if (!Page.IsPostBack)
            {
                showsemester();
                showCourse();
                showplan();
            }
        }

        //显示学期
        void showsemester()
        {
            dsinfo = sy_semesterBLL.selectsemester();
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            ddlSemester.DataSource = dsinfo.ds.Tables[0];
            ddlSemester.DataTextField = "semestername";
            ddlSemester.DataBind();
            // Selects the first semester whose state column is "是". If no row matches, the list
            // keeps its default first item.
            for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
            {
                if (dsinfo.ds.Tables[0].Rows[i]["state"].ToString() == "是")
                {
                    ddlSemester.Text = dsinfo.ds.Tables[0].Rows[i]["semestername"].ToString();
                    break;
                }
            }

        }

        //显示学科下拉列表
        void showCourse()
        {
            // Only courses of type "常规" for the chosen semester are listed, with the course code
            // as each item's value.
            dsinfo = sy_coursegradeBLL.selectCourse(ddlSemester.Text, "常规");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            ddlcourse.DataSource = dsinfo.ds;
            ddlcourse.DataTextField = "coursename";
            ddlcourse.DataValueField = "coursecode";
            ddlcourse.DataBind();
            // Starts the chain showGrade, showClass, showplan, so every lower list and the grid
            // follow the new course.
            showGrade();
        }
        void showGrade()
        {
            ddlGrade.Items.Clear();
            if (ddlcourse.Items.Count > 0)
            {
                dsinfo = sy_coursegradeBLL.selectCoursegrade(ddlSemester.Text, ddlcourse.SelectedValue);
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    // Only the first row is used. Its grade cell holds several grades joined by
                    // "、", so "A、B" yields the items "A" and "B".
                    string[] str = dsinfo.ds.Tables[0].Rows[0]["grade"].ToString().Split('、');
                    ddlGrade.DataSource = str;
                    ddlGrade.DataBind();
                }
            }
            // "所有" is always appended last. With no course or no grade row it is the only item,
            // which makes showClass skip its query.
            ddlGrade.Items.Add("所有");
            showClass();
        }
        //显示班级
        void showClass()
        {
            ddlClass.Items.Clear();
            // With "所有" selected no class query runs, and the class list holds only "所有".
            if (ddlGrade.Text != "所有")
            {
                // ddlSemester has no DataValueField, so SelectedValue equals the semester name
                // used elsewhere through Text.
                dsinfo = sy_classBLL.selectClass(ddlSemester.SelectedValue, ddlGrade.Text);
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    string[] str = dsinfo.ds.Tables[0].Rows[0]["classname"].ToString().Split('、');
                    ddlClass.DataSource = str;
                    ddlClass.DataBind();
                }

            }
            ddlClass.Items.Add("所有");
            showplan();
        }

        void showplan()
        {
            // ddlcourse.SelectedValue is the course code. Grade and class may be "所有", and
            // selectPlan_att receives them as they are.
            dsinfo = sy_planBLL.selectPlan_att(ddlSemester.Text, ddlcourse.SelectedValue, ddlGrade.Text, ddlClass.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
           
            // Hides the print and Excel buttons when nothing matched, so they cannot be used on an
            // empty result.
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
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
        }

        protected void ddlcourse_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!isAdmin) return;
            showGrade();
        }
        protected void ddlGrade_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!isAdmin) return;
            showClass();
        }
        protected void btCha_Click(object sender, EventArgs e)
        {
            if (!isAdmin) return;
            showplan();
        }
        //导出excel表
        protected void btExcel_Click(object sender, EventArgs e)
        {
            if (!isAdmin) return;
            // Runs the query again with the current selections instead of reading the grid, which
            // holds no data on a postback.
            dsinfo = sy_planBLL.selectPlan_att(ddlSemester.Text, ddlcourse.SelectedValue, ddlGrade.Text, ddlClass.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // Renames the columns so the exported sheet has Chinese headers. A missing column name
            // would throw here.
            dsinfo.ds.Tables[0].Columns["semestername"].ColumnName = "学期";
            dsinfo.ds.Tables[0].Columns["coursename"].ColumnName = "学科";
            dsinfo.ds.Tables[0].Columns["grade"].ColumnName = "年级";
            dsinfo.ds.Tables[0].Columns["classname"].ColumnName = "班级";
            dsinfo.ds.Tables[0].Columns["planname"].ColumnName = "课题";
            dsinfo.ds.Tables[0].Columns["teachername"].ColumnName = "任课教师";
            dsinfo.ds.Tables[0].Columns["classdate1"].ColumnName = "授课日期";
            dsinfo.ds.Tables[0].Columns["classid"].ColumnName = "节次";
            dsinfo.ds.Tables[0].Columns["att"].ColumnName = "缺勤学生";
            // The id column is dropped so it does not appear in the exported sheet.
            dsinfo.ds.Tables[0].Columns.Remove("id");
            if (dsinfo.strException == null)
            {
                lspub.DtToExcel(dsinfo.ds.Tables[0], this.Page);
            }
        }
        //打印
        protected void btPrintView_Click(object sender, EventArgs e)
        {
            if (!isAdmin) return;
            // DropDownList.Text returns the selected value, so the course part is the course code.
            // Example: "所有,所有," followed by that code.
            string pro = ddlGrade.Text + "," + ddlClass.Text + "," + ddlcourse.Text;
            // Server.Transfer runs the print page within this request and passes the filters
            // through the query string.
            Server.Transfer("/sy/show/planprint.aspx?type=att&pro=" + Server.UrlEncode(pro) + "&sem=" + Server.UrlEncode(ddlSemester.Text));
        }

        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Header and footer rows get no hover script. The original colour is kept in the
            // script variable c and restored on mouseout.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                //当鼠标停留时更改背景色   
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                //当鼠标移开时还原背景色   
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
    }
}
