/*
 * Lists the recorded lab-plan changes for one lab of type "实验", filtered by the current semester,
 * a grade and a class, with Excel export and a print preview. On the first request Page_Load
 * requires Session["mg"], fills the lab radio list, then runs ShowSemester, ShowGrade, ShowClass
 * and ViewLabPlan in turn, each filling the control the next one reads. Changing the grade reruns
 * ShowClass, which rebuilds the class list and queries again. Querying, exporting and printing all
 * read the same four values: the lab's text, the semester label, and the grade and class texts,
 * where "所有" leads both dropdowns.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.sy.show
{
    public class MLabPlanChangeSearch : Page
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.RadioButtonList rblLab;
        protected global::System.Web.UI.WebControls.Button btPrintView;
        protected global::System.Web.UI.WebControls.Button btExcel;
        protected global::System.Web.UI.WebControls.Label lbSemester;
        protected global::System.Web.UI.WebControls.DropDownList ddlGrade;
        protected global::System.Web.UI.WebControls.DropDownList ddlClass;
        protected global::System.Web.UI.WebControls.Button btCha;
        protected global::System.Web.UI.WebControls.Label lb_m;
        protected global::System.Web.UI.WebControls.GridView GridView1;

        /// <summary>
        /// LsC is used only by BtExcelClick, to write the result table to the response as Excel.
        /// </summary>
        private readonly LsClass LsC = new LsClass();
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        /// <summary>
        /// mg is read from Session only on the first request. The GridView1RowCreated calls to
        /// mg.Cu() on later postbacks use this initial instance.
        /// </summary>
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        private readonly SY.BLL.SYLab sy_labBLL = new SY.BLL.SYLab();
        private readonly SY.BLL.SYSemester sy_semesterBLL = new SY.BLL.SYSemester();
        private readonly SY.BLL.SYClass sy_classBLL = new SY.BLL.SYClass();
        private readonly SY.BLL.SYLabPlanChange sy_labplanchangeBLL = new SY.BLL.SYLabPlanChange();
        private readonly SY.BLL.SYTeacherClass sy_teacherclassBLL = new SY.BLL.SYTeacherClass();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }
                mg = (GARTATRO.Model.Mg)Session["mg"];
                ViewLab();
                ShowSemester();
            }
        }
        private void ViewLab()
        {
            // Asks for this user's labs with the "实验" filter. On an exception or zero rows the
            // radio list stays empty, and ViewLabPlan then returns without querying.
            dsinfo = this.sy_labBLL.SelectLab(mg.MgId, "实验");
            if (dsinfo.StrException == null && dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                rblLab.DataSource = dsinfo.Ds.Tables[0];
                rblLab.DataTextField = "labname";
                rblLab.DataBind();
                if (rblLab.Items.Count > 0)
                {
                    // The first lab is preselected so that ViewLabPlan has a SelectedItem on the
                    // first load.
                    rblLab.Items[0].Selected = true;
                }
            }
        }

        //显示学期
        private void ShowSemester()
        {
            // Takes the semester name from the first row returned for "是". With no rows the label
            // stays empty and the chain stops, so the grid is never filled.
            dsinfo = this.sy_semesterBLL.Select("是");
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                lbSemester.Text = dsinfo.Ds.Tables[0].Rows[0]["semestername"].ToString();
                ShowGrade();
            }
        }
        //显示年级
        private void ShowGrade()
        {
            // Clearing first means a failed lookup below leaves the grade list empty rather than
            // stale.
            ddlGrade.Items.Clear();
            if (!String.IsNullOrWhiteSpace(lbSemester.Text))
            {
                dsinfo = this.sy_classBLL.SelectClassSemester(lbSemester.Text);
                if (dsinfo.StrException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                // Grades come from two sources: the semester's classes, then the teacher-class
                // rows appended after them. The same grade can appear in both and is not
                // deduplicated.
                ddlGrade.DataSource = dsinfo.Ds.Tables[0];
                ddlGrade.DataTextField = "grade";
                ddlGrade.DataBind();
                dsinfo = this.sy_teacherclassBLL.SelectSt(lbSemester.Text, "");
                if (dsinfo.StrException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                {
                    ddlGrade.Items.Add(dsinfo.Ds.Tables[0].Rows[i]["grade"].ToString());
                }
                // "所有" is inserted at index 0 so it is the default selection and ShowClass skips
                // the class lookup.
                ddlGrade.Items.Insert(0, "所有");
                ShowClass();
            }
        }
        //显示班级
        private void ShowClass()
        {
            ddlClass.Items.Clear();
            // For a specific grade, only the first returned row's classname is used, split on '、'.
            // For example, "A、B" gives the items "A" and "B".
            if (ddlGrade.Text != "所有")
            {
                dsinfo = this.sy_classBLL.SelectClass(lbSemester.Text, ddlGrade.Text);
                if (dsinfo.StrException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    string[] strClass = dsinfo.Ds.Tables[0].Rows[0]["classname"].ToString().Split('、');
                    ddlClass.DataSource = strClass;
                    ddlClass.DataBind();
                }
            }
            // "所有" is inserted after binding so it leads the list. It is also the only item when
            // the grade is "所有" or no class row exists.
            ddlClass.Items.Insert(0, "所有");
            ViewLabPlan();
        }
        private void ViewLabPlan()
        {
            // With no lab selected this returns without touching the grid, buttons or message.
            if (rblLab.SelectedItem == null)
            {
                return;
            }
            dsinfo = this.sy_labplanchangeBLL.Select(rblLab.SelectedItem.Text, lbSemester.Text, ddlGrade.Text, ddlClass.Text);
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // The print and Excel buttons are shown only when rows exist; otherwise the message
            // label reports that nothing was found.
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
            GridView1.DataSource = dsinfo.Ds.Tables[0];
            GridView1.DataBind();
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
            // Runs the same query again rather than reading the grid. On an exception nothing
            // happens and the user gets no alert.
            dsinfo = this.sy_labplanchangeBLL.Select(rblLab.SelectedItem.Text, lbSemester.Text, ddlGrade.Text, ddlClass.Text);
            if (dsinfo.StrException == null)
            {
                LsC.DtToExcel(dsinfo.Ds.Tables[0], this.Page);
            }
        }

        protected void BtPrintViewClick(object sender, EventArgs e)
        {
            // Packs grade, class and lab into one comma-joined value. For example, "所有,所有,L1" is
            // URL-encoded as pro, and the semester is passed separately as sem.
            string prostr = ddlGrade.Text + "," + ddlClass.Text + "," + rblLab.SelectedItem.Text;
            Server.Transfer("PlanPrint.aspx?type=labplanchange&pro=" + Server.UrlEncode(prostr) + "&sem=" + Server.UrlEncode(lbSemester.Text));
        }

        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Walks GridView1.Rows rather than e.Row, and shows a Label1 value of "0" as empty.
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (GridView1.Rows[i].RowType == DataControlRowType.DataRow)
                {
                    Label PlanClassID = (Label)GridView1.Rows[i].FindControl("Label1");
                    if (PlanClassID.Text == "0")
                    {
                        PlanClassID.Text = "";
                    }
                }
            }

        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division over every cell: 7 cells get 14% each, which adds up to 98%.
            int cellWidth = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + cellWidth.ToString(mg.Cu()) + "%");
            }
        }
    }
}
