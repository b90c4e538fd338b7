/*
 * Drives an admin review page for staff work-experience entries, with a pending list (GridView1),
 * a reviewed list (GridView2) and a detail grid (GridView3) for one selected staff member.
 * Page_Load checks the session user and the permission on every request and, on the first load
 * only, fills both department filters and binds the pending list. Rows in the pending list are
 * keyed by the staff number in cell 2, while the reviewed list deletes by the hidden value in cell
 * 9. GridView3 both shows the selected staff member's entries and supplies the staff number that
 * the approve and reject buttons send.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
namespace Web.rl.admin
{
    public partial class LCheckWorkExperience : System.Web.UI.Page
    {
        /// <summary>
        /// These fields are rebuilt for each request; dsinfo and trinfo hold only the result of the
        /// latest business call.
        /// </summary>
        readonly LsClass LsC = new LsClass();
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        readonly RL.BLL.RLList rl_listBLL = new RL.BLL.RLList();
        readonly RL.BLL.RLWorkExperience workexperienceBLL = new RL.BLL.RLWorkExperience();
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            // A one-argument Response.Redirect ends the response, so the permission call never
            // runs with the empty default mg.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            else
            {
                mg = (GARTATRO.Model.Mg)Session["mg"];
            }
            LsC.PermissionsAdmin(this.Page, "人力资源", mg.MgLogin, mg.MgRank);
            if (!this.Page.IsPostBack)
            {
                lbRowscountview.Text = "";
                lbRowscountview2.Text = "";
                ddlDepartment.Items.Clear();
                // One department query feeds both drop-downs, and each gets the catch-all entry
                // appended last, so the first department is selected by default.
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
                ViewList();
            }
        }
        protected void CheckBox2CheckedChanged(object sender, EventArgs e)
        {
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
            ViewList();
        }
        /// <summary>
        /// Lists pending entries filtered only by staff text and department; this page has no year
        /// filter. On an error it returns before binding, so the grid and count label keep their
        /// previous content. On success it closes the detail panel and shows the bulk buttons only
        /// when rows exist.
        /// </summary>
        private void ViewList()
        {
            dsinfo = workexperienceBLL.SelectList(tbStaff.Text.Trim(), ddlDepartment.Text, "未审核");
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
            // The delete key is the staff number in cell 2, passed to the staff-level delete; no
            // success alert is shown, and the list is reloaded only when there is no error.
            trinfo = workexperienceBLL.DelEditWorkExperienceStaff(GridView1.Rows[e.RowIndex].Cells[2].Text);
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            ViewList();
        }
        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            divstaff.Visible = true;

            // Selecting a row loads that staff member's entries into GridView3, keyed by the staff
            // number in cell 2.
            dsinfo = workexperienceBLL.SelectEditEditWorkExperienceMark(GridView1.Rows[e.NewSelectedIndex].Cells[2].Text);
            GridView3.DataSource = dsinfo.Ds;
            GridView3.DataBind();
        }
        protected void BtCheckedClick(object sender, EventArgs e)
        {
            // Only acts when GridView3 has rows. The staff number comes from the first cell of its
            // first row, and the update call carries only that number, the reviewer id and the
            // status.
            if (GridView3.Rows.Count > 0)
            {
                StaffChecked(GridView3.Rows[0].Cells[0].Text, "审核通过");
                ViewList();
            }
        }
        /// <summary>
        /// On success it unbinds GridView3 and hides the panel. GridView3 then has no rows, so
        /// approve or reject do nothing until a row is selected again. On an error the detail view
        /// stays open.
        /// </summary>
        private void StaffChecked(string Staffnumber, string strChecded)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            else
            {
                mg = (GARTATRO.Model.Mg)Session["mg"];
            }
            trinfo = workexperienceBLL.UpdateChecked(mg.MgId, strChecded, Staffnumber);
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            this.GridView3.DataSource = null;
            this.GridView3.DataBind();
            divstaff.Visible = false;
        }
        protected void BtNotCheckedClick(object sender, EventArgs e)
        {
            if (GridView3.Rows.Count > 0)
            {
                // The reject status is the fixed prefix plus the trimmed reason; an empty box
                // leaves just the prefix.
                StaffChecked(GridView3.Rows[0].Cells[0].Text, "审核未通过，原因是：" + tbNotChecked.Text.Trim());
                ViewList();
            }
        }
        /// <summary>
        /// Each checked row is approved by its cell 2 staff number, and every successful call also
        /// clears GridView3. An error on one row doesn't stop the loop.
        /// </summary>
        protected void BtChecdedClick(object sender, EventArgs e)
        {
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (((CheckBox)(GridView1.Rows[i].FindControl("CheckBox1"))).Checked)
                {
                    StaffChecked(GridView1.Rows[i].Cells[2].Text.Trim(), "审核通过");
                }
            }
            ViewList();
        }
        /// <summary>
        /// Deletes checked rows by staff number and returns at the first error without reloading.
        /// </summary>
        protected void BtDelClick(object sender, EventArgs e)
        {
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (((CheckBox)(GridView1.Rows[i].FindControl("CheckBox1"))).Checked)
                {
                    trinfo = workexperienceBLL.DelEditWorkExperienceStaff(GridView1.Rows[i].Cells[2].Text);
                    if (trinfo.StrException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                        return;
                    }
                }
            }
            ViewList();
        }
        #region 已审核查看区
        protected void BtnQuery2Click(object sender, EventArgs e)
        {
            ViewListChecked();
        }
        /// <summary>
        /// Reviewed rows are deleted by the hidden cell 9 value through DelEditWorkExperience, a
        /// different call from the pending list's staff-number delete.
        /// </summary>
        protected void BtDel2Click(object sender, EventArgs e)
        {
            for (int i = 0; i < GridView2.Rows.Count; i++)
            {
                if (((CheckBox)(GridView2.Rows[i].FindControl("CheckBox3"))).Checked)
                {
                    trinfo = workexperienceBLL.DelEditWorkExperience(GridView2.Rows[i].Cells[9].Text);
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
        /// Lists entries whose status matches the value selected in rbl1, filtered by this area's
        /// staff text and department. On an error the previous grid stays.
        /// </summary>
        private void ViewListChecked()
        {
            dsinfo = workexperienceBLL.SelectList(tbStaff2.Text.Trim(), ddlDepartment2.Text, rbl1.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            lbRowscountview2.Text = "共查到 " + dsinfo.Ds.Tables[0].Rows.Count.ToString(mg.Cu()) + " 行数据。";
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
        protected void GridView2RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            trinfo = workexperienceBLL.DelEditWorkExperience(GridView2.Rows[e.RowIndex].Cells[9].Text);
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            ViewListChecked();
        }
        #endregion
        #region 切换按钮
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
        /// <summary>
        /// Cell 9 is hidden on every row type but still counts in the width split: with 10 cells, k
        /// = 100 / 10 = 10, so each cell gets 10%.
        /// </summary>
        protected void GridView2RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[9].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            int k = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + k.ToString(mg.Cu()) + "%");
            }
        }
        /// <summary>
        /// No cell is hidden in GridView3, so every column shares the integer width split; with 7
        /// cells, each gets 14%.
        /// </summary>
        protected void GridView3_RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            int k = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + k.ToString(mg.Cu()) + "%");
            }
        }
    }
}
