/*
 * Shows one day's lab schedule for the labs checked in cblLab, and lets the user evaluate or
 * cancel a selected session. Page_Load binds the lab list from the Session "mg" object's mgid with
 * every item checked, puts today's date in lbDay and calls viewlabplan. The date controls rerun
 * viewlabplan, and so does each write. lbDay is the shared state: it holds the shown date as
 * yyyy-MM-dd text, and empty means no date has been chosen yet. Selecting a grid row copies its
 * cells into the detail labels, which btpingjia_Click and btQuerenquxiao_Click then send to the
 * business layer.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using GARTATRO.Model;
using SY.BLL;
using System.Text;

namespace Web.sy.show
{
    public partial class m_labplan : System.Web.UI.Page
    {
        /// <summary>
        /// These fields are created anew on each request, so mg only holds the Session value after
        /// Page_Load's first-request branch or btQuerenquxiao_Click assigns it.
        /// </summary>
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        
        SY.BLL.SY_Labplan sy_labplanBLL = new SY.BLL.SY_Labplan();
        SY.BLL.SY_Lab sy_labBLL = new SY.BLL.SY_Lab();
        SY.BLL.SY_Plan sy_planBLL = new SY.BLL.SY_Plan();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (this.Page.IsPostBack == false)
            {
                if (Session["mg"] == null)
                {
                    // Response.Redirect with one argument ends the response, so the cast below
                    // only runs when a session value exists.
                    Response.Redirect("/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];


                // viewLab must run before viewlabplan, which reads the checked items of cblLab;
                // with no labs bound, viewlabplan alerts and returns.
                viewLab();


                lbDay.Text = DateTime.Now.Date.ToString("yyyy-MM-dd");
                viewlabplan();
            }
        }
        private void viewLab()
        {
            // The list is bound only when the query succeeds and returns rows; otherwise cblLab
            // stays empty. Every item is checked so that the first schedule covers all labs.
            dsinfo = sy_labBLL.selectlab(mg.mgid, "实验");
            if (dsinfo.strException == null && dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                cblLab.DataSource = dsinfo.ds.Tables[0];
                cblLab.DataTextField = "labname";
                cblLab.DataBind();
                for (int i = 0; i < cblLab.Items.Count; i++)
                {
                    cblLab.Items[i].Selected = true;
                }
            }
        }


        //显示课程表
        private void viewlabplan()
        {
            // An empty lbDay is the state left by the "指定日期" option before a date is entered, so
            // the grid is cleared instead of queried.
            if (lbDay.Text == "")
            {
                GridView1.DataSource = null;
                GridView1.DataBind();
            }
            else
            {
                DateTime daynow = DateTime.Now.Date;
                try
                {
                    // Text that does not parse leaves daynow at today, so an unreadable date shows
                    // today's schedule without a message.
                    daynow = Convert.ToDateTime(lbDay.Text, mg.cu());
                }
                catch
                { }

                //取得选择的实验室
                StringBuilder labstr = new StringBuilder();
                // Builds a pipe-joined list of the checked lab names: with A and B checked it
                // becomes "A|B|", and TrimEnd below turns it into "A|B".
                for (int i = 0; i < cblLab.Items.Count; i++)
                {
                    if (cblLab.Items[i].Selected == true)
                    {
                        labstr.Append(cblLab.Items[i]?.ToString() + "|");
                    }
                }
                if (labstr.Length == 0)
                {
                    // Returning here skips the hide of tbdetails at the end, so an open detail
                    // table stays visible; the query error path below does the same.
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请选择要查看的实验室。')</script>");
                    return;
                }

                dsinfo = sy_labplanBLL.selectlab_lab_details(labstr.ToString().TrimEnd('|'), daynow, "器材确认");
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                    return;
                }
                GridView1.DataSource = dsinfo.ds.Tables[0];
                GridView1.DataBind();
            }
            // Reached on the empty-date path and after a successful bind, so the details of a row
            // that may no longer be listed are hidden.
            tbdetails.Visible = false;
        }
        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Cells are hidden per row instead of per column, so they still exist in each row and
            // SelectedIndexChanging can read the record id, plan id and course code from cells 0,
            // 1 and 11.
            e.Row.Cells[0].Visible = false;
            e.Row.Cells[1].Visible = false;
            e.Row.Cells[11].Visible = false;
        }


        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Hiding plQuxiao drops a cancel form opened for a previous row. The mapping below
            // fixes the grid's cell order, and the class id is read from the Label1 template
            // control instead of a cell's text.
            plQuxiao.Visible = false;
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

            //日期限制
            DateTime daynow = DateTime.Now;
            try
            {
                daynow = Convert.ToDateTime(lbDay.Text, mg.cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('日期格式不正确。')</script>");
                return;
            }
            // Only the calendar difference counts. A date one day ahead gives ts.Days = 1 and
            // hides the evaluation table, while today or any past date gives 0 or less and shows
            // it.
            TimeSpan ts = daynow.Date - DateTime.Now.Date;
            if (ts.Days > 0)
            {
                tbPingjia.Visible = false;
            }
            else
            {
                tbPingjia.Visible = true;
            }
        }
        protected void cblLab_SelectedIndexChanged(object sender, EventArgs e)
        {
            tbDate.Text = "";
            // Only "今天" and "明天" query directly. "指定日期" empties lbDay and the grid and waits for
            // btCha_Click to supply the date from tbDate. Any other value only clears tbDate.
            switch (rblDate.SelectedValue)
            {
                case "今天":
                    lbDay.Text = DateTime.Now.Date.ToString("yyyy-MM-dd");
                    viewlabplan();
                    break;
                case "明天":
                    lbDay.Text = DateTime.Now.Date.AddDays(1).ToString("yyyy-MM-dd");
                    viewlabplan();
                    break;
                case "指定日期":
                    lbDay.Text = "";
                    GridView1.DataSource = "";
                    GridView1.DataBind();
                    tbdetails.Visible = false;
                    break;
                default:
                    break;
            }
        }

        protected void btCha_Click(object sender, EventArgs e)
        {

            // The typed text is stored as it is; viewlabplan falls back to today if it does not
            // parse.
            lbDay.Text = tbDate.Text.Trim();
            viewlabplan();

        }


        protected void btpingjia_Click(object sender, EventArgs e)
        {
            // The evaluation update runs first, and if it reports an error the plan state update
            // is not attempted. If the state update then fails, the evaluation is not reverted
            // here.
            trinfo = sy_labplanBLL.updatepingjia(lbId.Text, rblZhun.SelectedValue, rblBei.SelectedValue,rblHao.SelectedValue);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                return;
            }

            trinfo = sy_planBLL.updatestate(lbPlanid.Text, "完成", tbAtt.Text.Trim());
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                return;
            }
            tbdetails.Visible = false;
            // Refreshing with the current lbDay and lab selection shows the changed row.
            viewlabplan();
        }
        protected void btQuxiao_Click(object sender, EventArgs e)
        {
            plQuxiao.Visible = true;
        }

        protected void btQuerenquxiao_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            // mg is reloaded here because field values do not carry over between requests, and the
            // insert needs mgid and mgname.
            mg = (GARTATRO.Model.mg)Session["mg"];


            SY.BLL.SY_Labplanchange labplanchangerBLL = new SY.BLL.SY_Labplanchange();
            // Every value except the cancel-course inputs comes from the labels filled when a row
            // was selected, and lbPlanclassid is converted to a 16-bit integer.
            trinfo = labplanchangerBLL.insLabplanchange(lbLab.Text, lbDay.Text, Convert.ToInt16(lbPlanclassid.Text.Trim(), mg.cu()), "实验取消", lbCoursecode.Text, lbGrade.Text, lbClassid.Text, lbTeachername.Text, lbPlanid.Text, lbPlanname.Text, ddlCourse.Text, tbQiaoxiaoCourse.Text.Trim(), mg.mgid,mg.mgname);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                return;
            }
            plQuxiao.Visible = false;
            tbdetails.Visible = false;
            viewlabplan();
        }



        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // A Label1 value of "0" is shown as empty text. The loop walks every row already in
            // GridView1.Rows, not only e.Row.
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
