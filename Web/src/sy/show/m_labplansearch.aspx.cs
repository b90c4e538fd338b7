/*
 * Shows lab-plan details for a chosen lab, the current semester, a grade and a class, with Excel
 * export and a print view. First load lists labs for the session's mg id. showsemester, showGrade,
 * showClass and viewlabplan then run as a chain, each feeding the next through control values.
 * Each query result lands in the shared dsinfo field.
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
namespace Web.sy.show
{
    public partial class m_labplansearch : System.Web.UI.Page
    {
        LS_xls xlsBLL = new LS_xls();
        lspublic lspub = new lspublic();
        /// <summary>
        /// Overwritten by every query and rebuilt with the page on each request, so the export
        /// handler cannot reuse the grid's result and queries again.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        SY.BLL.SY_Labplan sy_labplanBLL = new SY.BLL.SY_Labplan();
        SY.BLL.SY_Lab sy_labBLL = new SY.BLL.SY_Lab();
        SY.BLL.SY_Semester sy_semesterBLL = new SY.BLL.SY_Semester();
        SY.BLL.SY_Class sy_classBLL = new SY.BLL.SY_Class();
        SY.BLL.SY_Teacherclass sy_teacherclassBLL = new SY.BLL.SY_Teacherclass();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                //获取权限信息
                if (Session["mg"] == null)
                {
                    Response.Redirect("/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];
                // Order matters: the lab list must exist before the semester chain reaches
                // viewlabplan.
                viewLab();
                showsemester();
            }
        }
        //加载Lab
        private void viewLab()
        {
            // Labs are filtered by the mg id and "实验". A failed or empty result binds nothing and
            // shows no alert.
            dsinfo = sy_labBLL.selectlab(mg.mgid, "实验");
            if (dsinfo.strException == null)
            {
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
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
        }
        //加载学期信息
        private void showsemester()
        {
            dsinfo = sy_semesterBLL.selectsemester("是");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            else
            {
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    // Only the first semester row counts. Without rows the label stays empty and
                    // nothing below it is loaded.
                    lbSemester.Text = dsinfo.ds.Tables[0].Rows[0]["semestername"].ToString();
                    showGrade();
                }
            }
        }
        //加载年级
        private void showGrade()
        {
            ddlGrade.Items.Clear();
            if (lbSemester.Text != "")
            {
                dsinfo = sy_classBLL.selectClass_semester(lbSemester.Text);
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                else
                {
                    ddlGrade.DataSource = dsinfo.ds.Tables[0];
                    ddlGrade.DataTextField = "grade";
                    ddlGrade.DataBind();

                    //接下来还得把权限里的年级加上（之前的权限有些可能都毕业了）
                    dsinfo = sy_teacherclassBLL.select_st(lbSemester.Text, "");
                    if (dsinfo.strException != null) 
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                        return;
                    }

                    // Teacher-class grades are appended after the semester grades with no
                    // duplicate check.
                    for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++) 
                    {
                        ddlGrade.Items.Add(dsinfo.ds.Tables[0].Rows[i]["grade"].ToString());
                    }

                    // Nothing is explicitly selected, so the DropDownList treats index 0 as
                    // selected. The grade therefore starts as "所有", and showClass adds only the
                    // "所有" class.
                    ddlGrade.Items.Insert(0, "所有");

                    showClass();
                }
            }                      
        }
        //加载班级
        private void showClass()
        {
            ddlClass.Items.Clear();
            if (ddlGrade.Text != "所有")
            {
                dsinfo = sy_classBLL.selectClass(lbSemester.Text, ddlGrade.Text);
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                else
                {
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        // Only the first row's classname is used, split on '、': "A、B" yields two
                        // classes, and an empty value yields one empty item.
                        string[] classString = dsinfo.ds.Tables[0].Rows[0]["classname"].ToString().Split('、');
                        ddlClass.DataSource = classString;
                        ddlClass.DataBind();
                    }
                }
            }
            // Always placed first, except when the lookup fails and the method returns before this
            // line, which also skips the grid reload.
            ddlClass.Items.Insert(0, "所有");
            viewlabplan();
        }
        //查看当前实验室的实验安排
        private void viewlabplan()
        {
            // Without a selected lab the method returns before querying and leaves the buttons,
            // message label and grid as they were.
            if (rblLab.SelectedItem == null)
            {
                return;
            }
            dsinfo = sy_labplanBLL.selectlab_lab_details(rblLab.SelectedItem.Text, lbSemester.Text, ddlGrade.Text, ddlClass.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            else
            {
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    this.btPrintView.Visible = true;
                    this.btExcel.Visible = true;
                    this.lb_m.Text = "";
                }
                else
                {
                    this.btPrintView.Visible = false;
                    this.btExcel.Visible = false;
                    this.lb_m.Text = "没有查到数据。";
                }
            }
            // An empty table is bound too, clearing old rows. A query error returns earlier and
            // keeps the previous grid.
            GridView1.DataSource = dsinfo.ds.Tables[0];
            GridView1.DataBind();
        }
        //查询
        protected void btCha_Click(object sender, EventArgs e)
        {
            viewlabplan();
        }
        //当年级下拉列表框内容发生转变的时候
        protected void ddlGrade_SelectedIndexChanged(object sender, EventArgs e)
        {
            showClass();
        }
        protected void btExcel_Click(object sender, EventArgs e)
        {
            // A fresh query is needed because dsinfo is new on each postback. The button only
            // shows when a lab query returned rows.
            dsinfo = sy_labplanBLL.selectlab_lab_details(rblLab.SelectedItem.Text, lbSemester.Text, ddlGrade.Text, ddlClass.Text);
            if (dsinfo.strException == null)
            {
                // The export drops id, planid and 教师编号. DataColumnCollection.Remove throws an
                // ArgumentException for a missing name, so the query must return all three.
                dsinfo.ds.Tables[0].Columns.Remove("id");
                dsinfo.ds.Tables[0].Columns.Remove("planid");
                dsinfo.ds.Tables[0].Columns.Remove("教师编号");
                //导出到excel里面
                lspub.DtToExcel(dsinfo.ds.Tables[0], this.Page);
            }
        }
        protected void btPrintView_Click(object sender, EventArgs e)
        {
            // Grade, class and lab texts joined by commas: "所有", "所有" and L2 become "所有,所有,L2".
            string pro = ddlGrade.Text + "," + ddlClass.Text + "," + rblLab.SelectedItem.Text;
            // Server.Transfer runs planprint.aspx within this request with type=labplan, so the
            // browser URL stays the same.
            Server.Transfer("planprint.aspx?type=labplan&pro=" + Server.UrlEncode(pro) + "&sem=" + Server.UrlEncode(lbSemester.Text));
        }
        //隐藏当列表教师编号等于0的时候
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Scans all rows already in the grid, not only e.Row, and clears every data row's
            // Label1 whose text is "0".
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (GridView1.Rows[i].RowType == DataControlRowType.DataRow)
                {
                    Label lbid = (Label)GridView1.Rows[i].FindControl("Label1");
                    if (lbid.Text == "0")
                    {
                        lbid.Text = "";
                    }
                }
            } 
        }       
    }
}
