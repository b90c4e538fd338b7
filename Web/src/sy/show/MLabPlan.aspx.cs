/*
 * Shows the lab plans of the current user's labs for one day and lets the user evaluate or cancel
 * a selected plan. On the first request, Page_Load requires Session["mg"], fills the lab checklist
 * with every item ticked, sets lbDay to today and loads the grid through ViewLabPlan. lbDay is the
 * shared state: the date radio list and the query button write it, and ViewLabPlan reads it.
 * Selecting a grid row copies that row's cells into the detail labels. The evaluation and cancel
 * buttons then pass those label values to business-layer calls and reload the grid.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;

namespace Web.sy.show
{
    public class MLabPlan : Page
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.CheckBoxList cblLab;
        protected global::System.Web.UI.WebControls.RadioButtonList rblDate;
        protected global::System.Web.UI.WebControls.TextBox tbDate;
        protected global::System.Web.UI.WebControls.Button btCha;
        protected global::System.Web.UI.WebControls.Label lbDay;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.HtmlControls.HtmlTable tbdetails;
        protected global::System.Web.UI.WebControls.Label lbGrade;
        protected global::System.Web.UI.WebControls.Label lbClassid;
        protected global::System.Web.UI.WebControls.Label lbCourse;
        protected global::System.Web.UI.WebControls.Label lbCoursecode;
        protected global::System.Web.UI.WebControls.Label lbId;
        protected global::System.Web.UI.WebControls.Label lbPlanid;
        protected global::System.Web.UI.WebControls.Label lbPlanclassid;
        protected global::System.Web.UI.WebControls.Label lbLab;
        protected global::System.Web.UI.WebControls.Button btQuxiao;
        protected global::System.Web.UI.WebControls.Panel plQuxiao;
        protected global::System.Web.UI.WebControls.DropDownList ddlCourse;
        protected global::System.Web.UI.WebControls.TextBox tbQiaoxiaoCourse;
        protected global::System.Web.UI.WebControls.Button btQuerenquxiao;
        protected global::System.Web.UI.WebControls.Label lbPlanname;
        protected global::System.Web.UI.WebControls.Label lbTeachername;
        protected global::System.Web.UI.WebControls.Label lbSyzhunbei;
        protected global::System.Web.UI.HtmlControls.HtmlTable tbPingjia;
        protected global::System.Web.UI.WebControls.RadioButtonList rblZhun;
        protected global::System.Web.UI.WebControls.Button btpingjia;
        protected global::System.Web.UI.WebControls.RadioButtonList rblBei;
        protected global::System.Web.UI.WebControls.RadioButtonList rblHao;
        protected global::System.Web.UI.WebControls.TextBox tbAtt;

        /// <summary>
        /// Every business-layer call returns one of these result holders, and a failure is reported
        /// through StrException. Each handler checks StrException before it reads Ds.
        /// </summary>
        GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        /// <summary>
        /// mg is set from Session only in Page_Load's first request and in BtQuerenquxiaoClick. On
        /// other postbacks, the mg.Cu() calls use the instance created here.
        /// </summary>
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        private readonly SY.BLL.SYLabPlan sy_labplanBLL = new SY.BLL.SYLabPlan();
        private readonly SY.BLL.SYLab sy_labBLL = new SY.BLL.SYLab();
        private readonly SY.BLL.SYPlan sy_planBLL = new SY.BLL.SYPlan();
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
                // lbDay must be set before ViewLabPlan runs, because ViewLabPlan takes its day
                // from this label.
                lbDay.Text = DateTime.Now.Date.ToString("yyyy-MM-dd");
                ViewLabPlan();
            }
        }

        private void ViewLab()
        {
            // Asks for the labs of this user's MgId with the "实验" filter. On an exception or zero
            // rows, the checklist stays empty and ViewLabPlan will then show its "select a lab"
            // alert.
            dsinfo = this.sy_labBLL.SelectLab(mg.MgId, "实验");
            if (dsinfo.StrException == null && dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                cblLab.DataSource = dsinfo.Ds.Tables[0];
                cblLab.DataTextField = "labname";
                cblLab.DataBind();
                // Every lab starts ticked, so the first view covers all of the user's labs.
                for (int i = 0; i < cblLab.Items.Count; i++)
                {
                    cblLab.Items[i].Selected = true;
                }
            }
        }

        private void ViewLabPlan()
        {
            // An empty day clears the grid and hides the details without querying.
            if (String.IsNullOrWhiteSpace(lbDay.Text))
            {
                GridView1.DataSource = null;
                GridView1.DataBind();
                tbdetails.Visible = false;
                return;
            }
            // If the day text cannot be parsed with mg.Cu(), the empty catch leaves labday at
            // today's date. For example, "abc" lists today's plans.
            DateTime labday = DateTime.Now.Date;
            try
            {
                labday = Convert.ToDateTime(this.lbDay.Text, mg.Cu());
            }
            catch { }
            // Builds a pipe-separated list from the ticked items; concatenating a ListItem uses
            // its Text. With labs A and B ticked, this gives "A|B|", and TrimEnd turns it into
            // "A|B".
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < cblLab.Items.Count; i++)
            {
                if (cblLab.Items[i].Selected)
                {
                    sb.Append(cblLab.Items[i] + "|");
                }
            }
            // With no lab ticked, the user sees an alert and the grid keeps its previous contents.
            if (sb.Length == 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请选择要查看的实验室。')</script>");
                return;
            }
            // The third argument, "器材确认", goes to SelectDetails along with the lab list and the
            // day.
            dsinfo = this.sy_labplanBLL.SelectDetails(sb.ToString().TrimEnd('|'), labday, "器材确认");
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.Ds.Tables[0];
            GridView1.DataBind();
            // The details table is hidden after every rebind, because the row that filled it may
            // no longer be where it was.
            tbdetails.Visible = false;
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides columns 0, 1 and 11, but GridView1SelectedIndexChanging still reads their
            // text. These indexes must match the grid's column layout.
            e.Row.Cells[0].Visible = false;
            e.Row.Cells[1].Visible = false;
            e.Row.Cells[11].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division counts the hidden cells too. With 12 cells each gets 8%, so the
            // widths add up to 96%, not 100%.
            int cellWidth = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + cellWidth.ToString(mg.Cu()) + "%");
            }
        }

        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            plQuxiao.Visible = false;
            // Reads cells by fixed index. Cell 6 is skipped, and the class id comes instead from
            // the Label1 template control.
            lbId.Text = GridView1.Rows[e.NewSelectedIndex].Cells[0].Text;
            lbPlanid.Text = GridView1.Rows[e.NewSelectedIndex].Cells[1].Text;
            lbPlanclassid.Text = GridView1.Rows[e.NewSelectedIndex].Cells[2].Text;
            lbLab.Text = GridView1.Rows[e.NewSelectedIndex].Cells[3].Text;
            lbCourse.Text = GridView1.Rows[e.NewSelectedIndex].Cells[4].Text;
            lbCoursecode.Text = GridView1.Rows[e.NewSelectedIndex].Cells[11].Text;
            lbGrade.Text = GridView1.Rows[e.NewSelectedIndex].Cells[5].Text;
            lbClassid.Text = ((Label)GridView1.Rows[e.NewSelectedIndex].FindControl("Label1")).Text;
            lbTeachername.Text = GridView1.Rows[e.NewSelectedIndex].Cells[7].Text;
            lbPlanname.Text = GridView1.Rows[e.NewSelectedIndex].Cells[8].Text;
            lbSyzhunbei.Text = GridView1.Rows[e.NewSelectedIndex].Cells[9].Text;
            tbdetails.Visible = true;
            DateTime labDay;
            try
            {
                labDay = Convert.ToDateTime(lbDay.Text, mg.Cu());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('日期格式不正确。')</script>");
                return;
            }
            // ts.Days is zero or negative when the day is today or earlier. Only then is the
            // evaluation table shown. Yesterday gives -1 and it is shown; tomorrow gives 1 and it
            // is hidden.
            TimeSpan ts = labDay.Date - DateTime.Now.Date;
            if (ts.Days <= 0)
            {
                tbPingjia.Visible = true;
            }
            else
            {
                tbPingjia.Visible = false;
            }
        }

        /// <summary>
        /// Acts on rblDate.SelectedValue, not on the checklist's own value. "今天" and "明天" set lbDay
        /// and reload. "指定日期" clears lbDay and the grid and waits for the query button. Any other
        /// value only clears tbDate.
        /// </summary>
        protected void CblLabSelectedIndexChanged(object sender, EventArgs e)
        {
            tbDate.Text = "";
            string s = rblDate.SelectedValue;
            switch (s)
            {
                case "今天":
                    lbDay.Text = DateTime.Now.Date.ToString("yyyy-MM-dd", mg.Cu());
                    ViewLabPlan();
                    return;
                case "明天":
                    lbDay.Text = DateTime.Now.Date.AddDays(1).ToString("yyyy-MM-dd", mg.Cu());
                    ViewLabPlan();
                    return;
                case "指定日期":
                    break;
                default:
                    return;
            }
            lbDay.Text = "";
            GridView1.DataSource = "";
            GridView1.DataBind();
            tbdetails.Visible = false;
        }

        protected void BtChaClick(object sender, EventArgs e)
        {
            // The trimmed input becomes the day. Empty text clears the grid, and text that cannot
            // be parsed falls back to today in ViewLabPlan.
            lbDay.Text = tbDate.Text.Trim();
            ViewLabPlan();
        }

        protected void BtPingjiaClick(object sender, EventArgs e)
        {
            // Runs two updates in order. If UpdatePingjia fails, UpdateState is not called. If
            // UpdateState fails, the evaluation has already been saved.
            trinfo = this.sy_labplanBLL.UpdatePingjia(lbId.Text, rblZhun.SelectedValue, rblBei.SelectedValue, rblHao.SelectedValue);
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // Marks the plan from lbPlanid as "完成" and stores the trimmed tbAtt text with it.
            trinfo = this.sy_planBLL.UpdateState(lbPlanid.Text, "完成", tbAtt.Text.Trim());
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            tbdetails.Visible = false;
            ViewLabPlan();
        }
        protected void BtQuxiaoClick(object sender, EventArgs e)
        {
            // Only reveals the cancel panel; nothing is saved until BtQuerenquxiaoClick runs.
            plQuxiao.Visible = true;
        }

        protected void BtQuerenquxiaoClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            // mg is reloaded here because Ins needs MgId and MgName.
            mg = (GARTATRO.Model.Mg)Session["mg"];
            SY.BLL.SYLabPlanChange labplanchangeBLL = new SY.BLL.SYLabPlanChange();
            // The detail labels from the selected row are recorded as a "实验取消" change. Plan-class
            // text that is empty or not numeric makes Convert.ToInt16 throw before Ins runs.
            trinfo = labplanchangeBLL.Ins(lbLab.Text, lbDay.Text, Convert.ToInt16(lbPlanclassid.Text.Trim(), mg.Cu()), "实验取消", lbCoursecode.Text, lbGrade.Text, lbClassid.Text, lbTeachername.Text, lbPlanid.Text, lbPlanname.Text, ddlCourse.Text, tbQiaoxiaoCourse.Text.Trim(), mg.MgId, mg.MgName);
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            plQuxiao.Visible = false;
            tbdetails.Visible = false;
            ViewLabPlan();
        }

        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Walks GridView1.Rows rather than e.Row. In data rows it shows a Label1 value of "0"
            // as empty, and this blank is what row selection copies into lbClassid.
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
    }
}
