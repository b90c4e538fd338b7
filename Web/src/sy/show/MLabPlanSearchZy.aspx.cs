/*
 * Lists the lab plans of one lab for the current semester, filtered by grade and class, and lets
 * the manager cancel a plan row. The first load runs ViewLab, then ShowSemester, which chains
 * through ShowGrade and ShowClass to ViewLabPlan, with each step reading the control the previous
 * one filled. Cancelling a row records a change through SYLabPlanChange from that row's cell texts
 * and then reloads the grid. Rows whose status cell reads 完成 get no cancel link. Export and print
 * reuse the grid's four filters.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.Model;

namespace Web.sy.show
{
    public partial class MLabPlanSearchZy : Page
    {
        readonly LsClass LsC = new LsClass();
        /// <summary>
        /// Result of the change-recording call; read only in GridView1RowDeleting.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Holds the result of the last BLL query; each step overwrites it.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Set from Session["mg"] on the first load and in GridView1RowDeleting; on other postbacks
        /// it is the new Mg built here.
        /// </summary>
        private Mg mg = new Mg();

        readonly SY.BLL.SYLabPlan sy_labplanBLL = new SY.BLL.SYLabPlan();
        readonly SY.BLL.SYLab sy_labBLL = new SY.BLL.SYLab();
        readonly SY.BLL.SYSemester sy_semesterBLL = new SY.BLL.SYSemester();
        readonly SY.BLL.SYClass sy_classBLL = new SY.BLL.SYClass();
        readonly SY.BLL.SYLabPlanChange labplanchangeBLL = new SY.BLL.SYLabPlanChange();
        readonly SY.BLL.SYTeacherClass sy_teacherclassBLL = new SY.BLL.SYTeacherClass();


        protected void Page_Load(object sender, EventArgs e)
        {
            // Controls are filled only on the first request; view state carries them across
            // postbacks.
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }
                mg = (Mg)Session["mg"];

                ViewLab();

                ShowSemester();
            }
        }

        private void ViewLab()
        {
            // The type argument 专业 picks which of this manager's labs are listed; the first lab is
            // preselected below.
            dsinfo = sy_labBLL.SelectLab(mg.MgId, "专业");
            if (dsinfo.StrException == null)
            {
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    rblLab.DataSource = dsinfo.Ds.Tables[0];
                    rblLab.DataTextField = "labname";
                    rblLab.DataBind();
                    if (rblLab.Items.Count > 0) { rblLab.Items[0].Selected = true; }
                }
            }
        }
        private void ShowSemester()
        {
            // Only the first semester row is used; with none, the rest of the chain does not run.
            dsinfo = sy_semesterBLL.Select("是");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
            }
            else
            {
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    lbSemester.Text = dsinfo.Ds.Tables[0].Rows[0]["semestername"].ToString();
                    ShowGrade();
                }
            }
        }
        private void ShowGrade()
        {
            ddlGrade.Items.Clear();
            if (!string.IsNullOrWhiteSpace(lbSemester.Text))
            {
                dsinfo = sy_classBLL.SelectClassSemester(lbSemester.Text);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                }
                else
                {
                    // Grades come from two sources: the class table for this semester, then
                    // teacher-class rows appended after them.
                    this.ddlGrade.DataSource = dsinfo.Ds.Tables[0];
                    this.ddlGrade.DataTextField = "grade";
                    this.ddlGrade.DataBind();

                    dsinfo = sy_teacherclassBLL.SelectSt(lbSemester.Text, "");
                    if (dsinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    }
                    else
                    {
                        for (int g = 0; g < dsinfo.Ds.Tables[0].Rows.Count; g++)
                        {
                            ddlGrade.Items.Add(dsinfo.Ds.Tables[0].Rows[g]["grade"].ToString());
                        }
                        // 所有 goes to index 0 after both sources, so it is the default grade.
                        this.ddlGrade.Items.Insert(0, "所有");
                        ShowClass();
                    }
                }
            }
        }

        private void ShowClass()
        {
            ddlClass.Items.Clear();
            // With grade 所有 there is no class lookup, and the class list holds only 所有.
            if (ddlGrade.Text != "所有")
            {
                dsinfo = sy_classBLL.SelectClass(lbSemester.Text, ddlGrade.Text);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    // Early return leaves the class list empty and the grid unrefreshed.
                    return;
                }
                else
                {
                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                    {
                        // The first row's classname is split on '、'; for example A、B yields A and
                        // B, and 所有 is inserted ahead of them.
                        string[] strArr = dsinfo.Ds.Tables[0].Rows[0]["classname"].ToString().Split('、');
                        ddlClass.DataSource = strArr;
                        ddlClass.DataBind();
                    }
                }
            }

            ddlClass.Items.Insert(0, "所有");

            ViewLabPlan();
        }
        private void ViewLabPlan()
        {
            // No lab selected, as when the lab list came back empty, means no query.
            if (rblLab.SelectedItem == null)
            {
                return;
            }
            dsinfo = sy_labplanBLL.SelectDetails(rblLab.SelectedItem.Text, lbSemester.Text, ddlGrade.Text, ddlClass.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
            }
            else
            {
                // Print and export show only when rows exist; otherwise lb_m shows a no-data
                // message.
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
                // Bound on zero rows too, so old results are cleared.
                GridView1.DataSource = dsinfo.Ds.Tables[0];
                GridView1.DataBind();
            }
        }

        protected void BtChaClick(object sender, EventArgs e)
        {
            ViewLabPlan();
        }

        protected void DdlGradeSelectedIndexChanged(object sender, EventArgs e)
        {
            ShowClass();
        }

        protected void BtExcelClick(object sender, EventArgs e)
        {
            // Queries again with the current filters rather than reading the grid.
            dsinfo = sy_labplanBLL.SelectDetails(rblLab.SelectedItem.Text, lbSemester.Text, ddlGrade.Text, ddlClass.Text);
            if (dsinfo.StrException == null)
            {
                // Eight columns are removed by name; DataColumnCollection.Remove throws if any of
                // them is absent from the result.
                dsinfo.Ds.Tables[0].Columns.Remove("id");
                dsinfo.Ds.Tables[0].Columns.Remove("planid");
                dsinfo.Ds.Tables[0].Columns.Remove("实验准备");
                dsinfo.Ds.Tables[0].Columns.Remove("教师编号");
                dsinfo.Ds.Tables[0].Columns.Remove("准时实验");
                dsinfo.Ds.Tables[0].Columns.Remove("准备充分");
                dsinfo.Ds.Tables[0].Columns.Remove("仪器完好");
                dsinfo.Ds.Tables[0].Columns.Remove("评价时间");
                LsC.DtToExcel(dsinfo.Ds.Tables[0], Page);
            }
        }

        protected void BtPrintViewClick(object sender, EventArgs e)
        {
            string strpro = ddlGrade.Text + "," + ddlClass.Text + "," + rblLab.SelectedItem.Text;
            // Same parameters as in MLabPlanSearch except the type value labplan_zy.
            Server.Transfer("PlanPrint.aspx?type=labplan_zy&pro=" + Server.UrlEncode(strpro) + "&sem=" + Server.UrlEncode(lbSemester.Text));
        }

        /// <summary>
        /// Handles the grid's delete command by recording a 取消 change instead of removing a row;
        /// the manager is re-read from session first.
        /// </summary>
        protected void GridView1RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];

            // Values are taken by fixed cell position (1 to 6, 8 and 10) plus Label1, so moving
            // grid columns changes what is stored; cell 4 must parse as a 16-bit integer or
            // Convert.ToInt16 throws.
            trinfo = labplanchangeBLL.Ins(GridView1.Rows[e.RowIndex].Cells[2].Text, GridView1.Rows[e.RowIndex].Cells[3].Text, Convert.ToInt16(GridView1.Rows[e.RowIndex].Cells[4].Text, mg.Cu()), "取消", GridView1.Rows[e.RowIndex].Cells[5].Text, GridView1.Rows[e.RowIndex].Cells[6].Text, ((Label)GridView1.Rows[e.RowIndex].FindControl("Label1")).Text, GridView1.Rows[e.RowIndex].Cells[10].Text, GridView1.Rows[e.RowIndex].Cells[1].Text,GridView1.Rows[e.RowIndex].Cells[8].Text, "管理员取消","", mg.MgId, mg.MgName);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
            }
            else
            {
                // Reloading after success shows the row in its new state.
                ViewLabPlan();
            }
        }

        protected void GridView1_DataBound(object sender, EventArgs e)
        {
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (GridView1.Rows[i].RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)
                {
                    LinkButton lb_del = (LinkButton)GridView1.Rows[i].FindControl("LinkButton_del");
                    // Rows whose cell 9 reads 完成 lose the cancel link; every other data row keeps
                    // it.
                    if (GridView1.Rows[i].Cells[9].Text=="完成")
                    {
                        lb_del.Visible = false;
                    }
                    else
                    {
                        lb_del.Visible = true;
                    }
                    Label lb = (Label)GridView1.Rows[i].FindControl("Label1");
                    // A Label1 value of 0 is shown blank.
                    if (lb.Text == "0") { lb.Text = ""; }
                }
            }
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Cells 0 and 1 are hidden but still counted in the width split: 12 cells give 8% each
            // while only 10 are shown.
            e.Row.Cells[0].Visible = false;
            e.Row.Cells[1].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            int intCount = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + intCount.ToString(mg.Cu()) + "%");
            }
        }


    }
}
