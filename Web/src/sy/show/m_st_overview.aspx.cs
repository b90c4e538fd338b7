/*
 * Lists the club courses of the signed-in staff member for the current semester, shows each one's
 * plan progress in a grid and can export that overview to Excel. On the first load the staff
 * record is checked first. If it does not match, the session is cleared and the browser's parent
 * window is sent to the quit page. Then showsemester fills lbSemester, showCourse binds rblCourse
 * from it, and showplan queries the overview for the chosen course. showplan also shows or hides
 * the Excel and print buttons depending on whether rows came back. The Excel handler runs the same
 * query again and reshapes its rows into a table with fixed column headers.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
namespace Web.sy.show
{
    public partial class m_st_overview : System.Web.UI.Page
    {
        lspublic lspub = new lspublic();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        SY.BLL.SY_Semester sy_semesterBLL = new SY.BLL.SY_Semester();
        SY.BLL.SY_Coursegrade sy_coursegradeBLL = new SY.BLL.SY_Coursegrade();
        SY.BLL.SY_Plan sy_planBLL = new SY.BLL.SY_Plan();
        GARTATRO.BLL.LS_xls xlsBLL = new GARTATRO.BLL.LS_xls();
        GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];
                // Looks up the staff record for the session's id; any exception stops the rest of
                // the load and shows a generic alert instead of the exception text.
                GARTATRO.Model.datasetinfo _d = staffBLL.selectstaff_zhengjian(mg.mgid);
                if (_d.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('系统出现异常2，请联系管理员处理。')</script>");
                    return;
                }
                // On a mismatch the session is emptied and a browser-side redirect of the parent
                // frame is registered; the script runs only after the response, so the server code
                // below still executes.
                if (_d.strstaffnum != "<STAFF_CHECK_TOKEN>")
                {
                    Session.RemoveAll();
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.parent.location.href='/share/quit.htm'</script>");
                }
                showsemester();
                showCourse();
                showplan();

            }
        }
        private void showsemester()
        {
            dsinfo = sy_semesterBLL.selectsemester("是");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                this.lbSemester.Text = dsinfo.ds.Tables[0].Rows[0]["semestername"].ToString();
            }
        }
        private void showCourse()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Same lookup as the regular-course page, but the fixed category argument selects club
            // courses.
            dsinfo = sy_coursegradeBLL.select_staffid(lbSemester.Text, mg.mgid, "社团");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            this.rblCourse.DataSource = dsinfo.ds;
            rblCourse.DataTextField = "coursename";
            rblCourse.DataValueField = "coursecode";
            rblCourse.DataBind();
            if (rblCourse.Items.Count > 0)
            {
                rblCourse.Items[0].Selected = true;
            }
            showplan();
        }


        protected void rblCourse_SelectedIndexChanged(object sender, EventArgs e)
        {
            showplan();
        }
        protected void rblGrade_SelectedIndexChanged(object sender, EventArgs e)
        {
            showplan();
        }

        private void showplan()
        {
            // With no courses there is no SelectedValue to query, so the grid is emptied and both
            // export buttons are hidden.
            if (rblCourse.Items.Count > 0)
            {
                dsinfo = sy_planBLL.selectoverview(lbSemester.Text, rblCourse.SelectedValue);
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                // The buttons appear only when there is something to export; a result with zero
                // rows hides both.
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    btExcel.Visible = true;
                    btPrintView.Visible = true;
                }
                else
                {
                    btExcel.Visible = false;
                    btPrintView.Visible = false;
                }
                GridView1.DataSource = dsinfo.ds;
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

        /// <summary>
        /// Hides the first column in the header and in every data row.
        /// </summary>
        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
        }


        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Row highlight on hover; the global c stores the prior colour so onmouseout can
                // restore it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        protected void btExcel_Click(object sender, EventArgs e)
        {
            // Queries again with the current label and selected course rather than reading the
            // grid; if that query reports an exception, nothing is exported and no message is
            // shown.
            dsinfo = sy_planBLL.selectoverview(lbSemester.Text, rblCourse.SelectedValue);
            if (dsinfo.strException == null)
            {
                DataTable dt = new DataTable();
                dt.Columns.Add("学期");
                dt.Columns.Add("社团");
                dt.Columns.Add("指导教师");
                dt.Columns.Add("完成进度");
                // Copies the source columns semestername, grade, teachername and process, in that
                // order, into the four headed columns; with zero rows the table has headers only.
                for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                {
                    DataRow dr = dt.NewRow();
                    dr["学期"] = dsinfo.ds.Tables[0].Rows[i]["semestername"].ToString();
                    dr["社团"] = dsinfo.ds.Tables[0].Rows[i]["grade"].ToString();
                    dr["指导教师"] = dsinfo.ds.Tables[0].Rows[i]["teachername"].ToString();
                    dr["完成进度"] = dsinfo.ds.Tables[0].Rows[i]["process"].ToString();
                    dt.Rows.Add(dr);
                }
                lspub.DtToExcel(dt, this.Page);
            }
        }

        protected void btPrintView_Click(object sender, EventArgs e)
        {

        }

        protected void lb_Plan_Click(object sender, EventArgs e)
        {
            // Moves to the club teacher-assignment page on the server side, so the browser keeps
            // showing this page's URL.
            Server.Transfer("m_st_teacherset.aspx");
        }
    }
}
