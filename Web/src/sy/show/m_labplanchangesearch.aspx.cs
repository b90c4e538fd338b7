/*
 * Lists lab plan change records for one lab within the semester returned for "是", filtered by
 * grade and class, with Excel export and a print view. On first load the lab list is bound with
 * its first item selected. Then showsemester, showGrade, showClass and viewlabplan run in a chain,
 * each feeding the next through lbSemester, ddlGrade and ddlClass. Changing the grade reruns
 * showClass and so the query, while btCha reruns only the query. Export and print repeat the same
 * four filters.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Web.sy.show
{
    public partial class m_labplanchangesearch : System.Web.UI.Page
    {
        GARTATRO.BLL.LS_xls xlsBLL = new GARTATRO.BLL.LS_xls();
        lspublic lspub = new lspublic();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        SY.BLL.SY_Lab sy_labBLL = new SY.BLL.SY_Lab();
        SY.BLL.SY_Semester sy_semesterBLL = new SY.BLL.SY_Semester();
        SY.BLL.SY_Class sy_classBLL = new SY.BLL.SY_Class();
        SY.BLL.SY_Labplanchange sy_labplanchangeBLL = new SY.BLL.SY_Labplanchange();
        SY.BLL.SY_Teacherclass sy_teacherclassBLL = new SY.BLL.SY_Teacherclass();


        protected void Page_Load(object sender, EventArgs e)
        {
            if (this.Page.IsPostBack == false)
            {
                if (Session["mg"] == null)
                {
                    // The one-argument Redirect ends the request, so mg below is only read when a
                    // session value exists.
                    Response.Redirect("/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];
                viewLab();
                showsemester();
            }
        }

        private void viewLab()
        {
            // mg.mgid is only filled on the first request, the one place this runs. The first lab
            // is selected so that viewlabplan has a lab to query.
            dsinfo = sy_labBLL.selectlab(mg.mgid, "实验");
            if (dsinfo.strException == null && dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                rblLab.DataSource = dsinfo.ds.Tables[0];
                rblLab.DataTextField = "labname";
                rblLab.DataBind();
                if (rblLab.Items.Count > 0)
                {
                    rblLab.Items[0].Selected = true;
                }
            }
        }


        #region 学期、年级、班级
        private void showsemester()
        {
            dsinfo = sy_semesterBLL.selectsemester("是");
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            // Only the first returned row is used as the semester. With no rows, lbSemester keeps
            // its markup text and showGrade is not reached.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                lbSemester.Text = dsinfo.ds.Tables[0].Rows[0]["semestername"].ToString();
                showGrade();
            }
        }
        private void showGrade()
        {
            // Grade items come from two sources: class-table grades are bound first and select_st
            // grades are appended after, with no check for repeats.
            ddlGrade.Items.Clear();
            if (lbSemester.Text != "")
            {
                //学期班级表
                dsinfo = sy_classBLL.selectClass_semester(lbSemester.Text);
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                    return;
                }
                ddlGrade.DataSource = dsinfo.ds.Tables[0];
                ddlGrade.DataTextField = "grade";
                ddlGrade.DataBind();


                //教研室年级表
                dsinfo = sy_teacherclassBLL.select_st(lbSemester.Text, "");
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                    return;
                }
                for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                {
                    ddlGrade.Items.Add(dsinfo.ds.Tables[0].Rows[i]["grade"].ToString());
                }
                // As the first item, "所有" becomes the selected grade after this rebuild, so on
                // first load showClass skips the class query.
                ddlGrade.Items.Insert(0, "所有");

                showClass();
            }
        }
        private void showClass()
        {
            ddlClass.Items.Clear();
            // For "所有" no classes are queried, and the list holds only "所有".
            if (ddlGrade.Text != "所有")
            {
                dsinfo = sy_classBLL.selectClass(lbSemester.Text, ddlGrade.Text);
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    // The first row's classname holds all classes joined by '、', so "c1、c2"
                    // becomes two items; any other rows are ignored.
                    string[] allclass = dsinfo.ds.Tables[0].Rows[0]["classname"].ToString().Split('、');
                    ddlClass.DataSource = allclass;
                    ddlClass.DataBind();
                }
            }
            ddlClass.Items.Insert(0, "所有");
            // Errors earlier in showClass return before this call, which leaves the grid
            // unchanged.
            viewlabplan();
        }



        #endregion




        //查看上课计划
        private void viewlabplan()
        {
            // With no lab selected there is no query, and the grid keeps its previous contents.
            if (rblLab.SelectedItem == null)
            {
                return;
            }
            dsinfo = sy_labplanchangeBLL.selectlab_Labplanchange_cn(rblLab.SelectedItem.Text, lbSemester.Text, ddlGrade.Text, ddlClass.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            // The export and print buttons are shown only when rows exist. The grid is bound
            // either way, so an empty result clears it.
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
            GridView1.DataSource = dsinfo.ds.Tables[0];
            GridView1.DataBind();
        }


        protected void btCha_Click(object sender, EventArgs e)
        {
            viewlabplan();
        }
        protected void ddlGrade_SelectedIndexChanged(object sender, EventArgs e)
        {
            showClass();
        }
        protected void btExcel_Click(object sender, EventArgs e)
        {
            // Repeats the query with the current filters instead of reusing the grid data. A query
            // error produces no file and no message.
            dsinfo = sy_labplanchangeBLL.selectlab_Labplanchange_cn(rblLab.SelectedItem.Text, lbSemester.Text, ddlGrade.Text, ddlClass.Text);
            if (dsinfo.strException == null)
            {
                lspub.DtToExcel(dsinfo.ds.Tables[0], this.Page);
            }
        }
        protected void btPrintView_Click(object sender, EventArgs e)
        {
            // Packs grade, class and lab into one comma-joined value, such as "所有,所有,L1" when both
            // filters are unset, and passes the semester as a separate parameter. Server.Transfer
            // runs planprint.aspx within the same request.
            string canshu = ddlGrade.Text + "," + ddlClass.Text + "," + rblLab.SelectedItem.Text;
            Server.Transfer("planprint.aspx?type=labplanchange&pro=" + this.Server.UrlEncode(canshu) + "&sem=" + this.Server.UrlEncode(lbSemester.Text));
        }


        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // A "0" in Label1 is shown as empty text, walking every row currently in
            // GridView1.Rows.
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (GridView1.Rows[i].RowType == DataControlRowType.DataRow)
                {
                    Label clabel = ((Label)GridView1.Rows[i].FindControl("Label1"));
                    if (clabel.Text == "0")
                        clabel.Text = "";
                }
            }
        }
    }
}
