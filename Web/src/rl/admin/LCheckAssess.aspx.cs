/*
 * Drives an admin review page for staff assessment records, split into a pending list (GridView1)
 * and a reviewed list (GridView2). Page_Load checks the session user and the permission on every
 * request, and on the first load only it fills the year and department filters and binds the
 * pending list. Each action handler calls the RLAssess business object with a record id read from
 * hidden cell 10 of a grid row, then rebinds the matching list through ViewList or
 * ViewListChecked. Business errors come back in StrException and are shown as a browser alert
 * built with JavaScriptStringEncode.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Web.rl.admin
{
    public partial class LCheckAssess : System.Web.UI.Page
    {
        /// <summary>
        /// A page instance serves one request, so these fields are rebuilt each time; dsinfo and
        /// trinfo are overwritten by every business call and hold only the latest result.
        /// </summary>
        readonly LsClass LsC = new LsClass();
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        readonly RL.BLL.RLList rl_listBLL = new RL.BLL.RLList();
        readonly RL.BLL.RLAssess rl_assessBLL = new RL.BLL.RLAssess();
        /// <summary>
        /// mg is replaced by the session object in Page_Load and StaffChecked before any of its
        /// members are read.
        /// </summary>
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect with one argument ends the response, so without a session object
            // the permission call below is never reached with the empty default mg.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            else
            {
                mg = (GARTATRO.Model.Mg)Session["mg"];
            }
            // The permission check runs on every request, postbacks included.
            LsC.PermissionsAdmin(this.Page, "人力资源", mg.MgLogin, mg.MgRank);
            // Filters and the first list are built only on the first GET; on postbacks the
            // drop-downs keep their items and selections from view state, and the handlers read
            // them from there.
            if (!this.Page.IsPostBack)
            {
                lbRowscountview.Text = "";
                lbRowscountview2.Text = "";

                //年份范围
                ddlAssessyears.Items.Clear();
                // With a current year Y, the items run Y, Y-1, … down to Y-9.
                int myears = System.DateTime.Now.Year;
                for (int i = 0; i < 10; i++)
                {
                    // The list holds the current year and the nine previous years, then the current
                    // year is selected by text, and the catch-all entry is added last.
                    ddlAssessyears.Items.Add((myears - i).ToString(mg.Cu()));
                }
                ddlAssessyears.Text = myears.ToString(mg.Cu());
                ddlAssessyears.Items.Add("所有");

                ddlDepartment.Items.Clear();
                // One department query feeds both drop-downs. Each gets the catch-all entry
                // appended after binding, so that entry is last and the first department is
                // selected by default.
                dsinfo = rl_listBLL.SelectFieldName("A4", "0");
                ddlDepartment.DataSource = dsinfo.Ds.Tables[0];
                ddlDepartment.DataTextField = "fielditems";
                ddlDepartment.DataBind();
                ddlDepartment.Items.Add("所有");
                //审核
                ddlDepartment2.DataSource = dsinfo.Ds.Tables[0];
                ddlDepartment2.DataTextField = "fielditems";
                ddlDepartment2.DataBind();
                ddlDepartment2.Items.Add("所有");
                //未审核
                ViewList(tbStaff.Text.Trim(), ddlDepartment.Text, ddlAssessyears.Text);
            }
        }
        protected void CheckBox2CheckedChanged(object sender, EventArgs e)
        {
            // The header checkbox sets every row checkbox of GridView1 to its own state; only rows
            // bound on this page are touched.
            CheckBox hb_cb = (CheckBox)GridView1.HeaderRow.FindControl("CheckBox2");
            if (hb_cb.Checked)
            {
                for (int k = 0; k < GridView1.Rows.Count; ++k)
                {
                    ((CheckBox)GridView1.Rows[k].FindControl("CheckBox1")).Checked = true;
                }
            }
            else
            {
                for (int k = 0; k < GridView1.Rows.Count; ++k)
                {
                    ((CheckBox)GridView1.Rows[k].FindControl("CheckBox1")).Checked = false;
                }
            }
        }
        protected void BtnQueryClick(object sender, EventArgs e)
        {
            ViewList(tbStaff.Text.Trim(), ddlDepartment.Text, ddlAssessyears.Text);
        }
        /// <summary>
        /// Queries only records in the pending status with the staff, department and year filters.
        /// On an error it returns before binding, so the grid and count label keep their previous
        /// content. On success the detail panel is hidden, and the bulk approve and delete buttons
        /// are shown only when at least one row is bound.
        /// </summary>
        private void ViewList(string strStaff, string strDepartment,string strYears)
        {
            dsinfo = rl_assessBLL.SelectList(strStaff, strDepartment, strYears, "未审核");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            lbRowscountview.Text = "共查到 " + dsinfo.Ds.Tables[0].Rows.Count.ToString() + " 行数据。";
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
            divstaff.Visible = false;
            if (this.GridView1.Rows.Count > 0)
            {
                btChecded.Visible = true;
                btDel.Visible = true;
            }
            else
            {
                btChecded.Visible = false;
                btDel.Visible = false;
            }
        }
        protected void GridView1RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Cell 10 is the column hidden in GridView1RowCreated, and its text is the record key.
            // The success alert appears only when at least one row was affected; after an error
            // the list isn't reloaded.
            trinfo = rl_assessBLL.DelEditAssess(GridView1.Rows[e.RowIndex].Cells[10].Text);
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            if (trinfo.SuccessRows > 0)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('删除成功。')</script>");
            }
            ViewList(tbStaff.Text.Trim(), ddlDepartment.Text, ddlAssessyears.Text);
        }
        /// <summary>
        /// Selecting a row copies cells 2 to 6 and the id cell into labels. Those labels are the
        /// only input the approve and reject buttons read, so they act on the last selected row.
        /// </summary>
        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            divstaff.Visible = true;
            this.lbStaffnumber.Text = GridView1.Rows[e.NewSelectedIndex].Cells[2].Text;
            this.lbStaffName.Text = GridView1.Rows[e.NewSelectedIndex].Cells[3].Text;
            this.lbDepartment.Text = GridView1.Rows[e.NewSelectedIndex].Cells[4].Text;
            this.lbProject.Text = GridView1.Rows[e.NewSelectedIndex].Cells[5].Text;
            this.lbprojectcontent.Text = GridView1.Rows[e.NewSelectedIndex].Cells[6].Text;
            this.lbId.Text = GridView1.Rows[e.NewSelectedIndex].Cells[10].Text;
        }
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Cell 10 is hidden on every row type, header included, so the id stays in the row
            // without being shown.
            e.Row.Cells[10].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Each cell gets an integer share of the width: with 12 cells, k = 100 / 12 = 8, so
            // each cell is 8% and the row totals 96%. The hidden cell is counted too.
            int k = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + k.ToString(mg.Cu()) + "%");
            }
        }
        protected void BtCheckedClick(object sender, EventArgs e)
        {
            // Approves the record in the detail labels, then clears the labels and hides the
            // panel, then reloads the pending list. If StaffChecked shows an error, these later
            // steps still run.
            StaffChecked(this.lbId.Text.Trim(), this.lbStaffnumber.Text.Trim(), this.lbProject.Text, this.lbprojectcontent.Text, "审核通过");
            StaffAssessSet();
            this.ViewList(tbStaff.Text.Trim(), ddlDepartment.Text, ddlAssessyears.Text);
        }
        /// <summary>
        /// Rereads the session user so the reviewer id sent with the status belongs to the current
        /// session. An error only registers an alert and returns, so the caller carries on.
        /// </summary>
        private void StaffChecked(string strId, string strStaffId, string strYears, string strAssess, string check)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            else
            {
                mg = (GARTATRO.Model.Mg)Session["mg"];
            }
            trinfo = rl_assessBLL.UpdateChecked(strId, mg.MgId, check, strStaffId, strYears, strAssess);
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
        }
        private void StaffAssessSet()
        {
            this.lbStaffnumber.Text = "";
            this.lbStaffName.Text = "";
            this.lbDepartment.Text = "";
            this.lbProject.Text = "";
            this.lbprojectcontent.Text = "";
            this.lbId.Text = "";
            divstaff.Visible = false;
        }
        protected void BtNotCheckedClick(object sender, EventArgs e)
        {
            // The reject status is the fixed prefix followed by the trimmed reason; an empty box
            // yields the prefix alone.
            StaffChecked(this.lbId.Text.Trim(), this.lbStaffnumber.Text.Trim(), this.lbProject.Text, this.lbprojectcontent.Text, "审核未通过，原因是："+ tbNotChecked.Text.Trim());
            StaffAssessSet();
            this.ViewList(tbStaff.Text.Trim(), ddlDepartment.Text, ddlAssessyears.Text);
        }
        /// <summary>
        /// Each checked row is sent on its own with its hidden id and cells 2, 5 and 6. An error on
        /// one row doesn't stop the loop, and later alerts registered with the same type and empty
        /// key are ignored, so only the first one shows.
        /// </summary>
        protected void BtChecdedClick(object sender, EventArgs e)
        {
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (((CheckBox)(GridView1.Rows[i].FindControl("CheckBox1"))).Checked)
                {
                    StaffChecked(GridView1.Rows[i].Cells[10].Text.Trim(), GridView1.Rows[i].Cells[2].Text.Trim(), GridView1.Rows[i].Cells[5].Text.Trim(), GridView1.Rows[i].Cells[6].Text.Trim(), "审核通过");
                }
            }
            ViewList(tbStaff.Text.Trim(), ddlDepartment.Text, ddlAssessyears.Text);
        }
        /// <summary>
        /// Deletes checked rows one by one by hidden id and returns at the first error, leaving the
        /// list as it was bound before.
        /// </summary>
        protected void BtDelClick(object sender, EventArgs e)
        {
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (((CheckBox)(GridView1.Rows[i].FindControl("CheckBox1"))).Checked)
                {
                    trinfo = rl_assessBLL.DelEditAssess(GridView1.Rows[i].Cells[10].Text.Trim());
                }
                if (trinfo.StrException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                    return;
                }
            }
            ViewList(tbStaff.Text.Trim(), ddlDepartment.Text, ddlAssessyears.Text);
        }
        #region 已审核查看区
        /// <summary>
        /// Searches the reviewed area with its own filters, which are independent of the pending
        /// area's filters.
        /// </summary>
        protected void BtnQuery2Click(object sender, EventArgs e)
        {
            ViewListChecked();
        }
        /// <summary>
        /// Deletes checked reviewed rows by hidden id, stopping at the first error without
        /// reloading.
        /// </summary>
        protected void BtDel2Click(object sender, EventArgs e)
        {
            for (int i = 0; i < GridView2.Rows.Count; i++)
            {
                if (((CheckBox)(GridView2.Rows[i].FindControl("CheckBox3"))).Checked)
                {
                    trinfo = rl_assessBLL.DelEditAssess(GridView2.Rows[i].Cells[10].Text.Trim());
                    if (trinfo.StrException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                        return;
                    }
                }
            }
            ViewListChecked();
        }
        protected void CheckBox4_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox hb_cb = (CheckBox)GridView2.HeaderRow.FindControl("CheckBox4");
            if (hb_cb.Checked)
            {
                for (int k = 0; k < GridView2.Rows.Count; ++k)
                {
                    ((CheckBox)GridView2.Rows[k].FindControl("CheckBox3")).Checked = true;
                }
            }
            else
            {
                for (int k = 0; k < GridView2.Rows.Count; ++k)
                {
                    ((CheckBox)GridView2.Rows[k].FindControl("CheckBox3")).Checked = false;
                }
            }
        }
        /// <summary>
        /// The year argument is fixed to the catch-all, so this area doesn't filter by year; the
        /// status comes from the value selected in rbl1. On an error the previous grid and count
        /// stay.
        /// </summary>
        private void ViewListChecked()
        {
            dsinfo = rl_assessBLL.SelectList(tbStaff2.Text.Trim(), ddlDepartment2.Text, "所有", rbl1.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            lbRowscountview2.Text = "共查到 " + dsinfo.Ds.Tables[0].Rows.Count.ToString() + " 行数据。";
            GridView2.DataSource = dsinfo.Ds;
            GridView2.DataBind();
            if (this.GridView2.Rows.Count > 0)
            {
                btDel2.Visible = true;
            }
            else
            {
                btDel2.Visible = false;
            }
        }
        /// <summary>
        /// Same flow as GridView1RowDeleting, but it reloads the reviewed list with its own
        /// filters.
        /// </summary>
        protected void GridView2RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            trinfo = rl_assessBLL.DelEditAssess(GridView2.Rows[e.RowIndex].Cells[10].Text);
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            if (trinfo.SuccessRows > 0)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('删除成功。')</script>");
            }
            ViewListChecked();
        }
        #endregion
        #region 切换按钮
        /// <summary>
        /// These switch between three review pages by redirect; the assessment link reloads this
        /// page as a fresh GET, which resets every filter and list.
        /// </summary>
        protected void LbtJibenClick(object sender, EventArgs e)
        {
            Response.Redirect("LCheckArchivalData.aspx");
        }
        protected void LbtKaoheClick(object sender, EventArgs e)
        {
            Response.Redirect("LCheckAssess.aspx");
        }
        protected void LbtJianliClick(object sender, EventArgs e)
        {
            Response.Redirect("LCheckWorkExperience.aspx");
        }
        #endregion
    }
}
