/*
 * Lets an administrator whose session rank includes the super-administrator or HR-administrator
 * role review staff assessment records. GridView1 lists unreviewed ("未审核") records filtered by
 * staff, department and year. Selecting a row copies its cells into labels in the divstaff panel,
 * and the approve or reject buttons pass those labels to staffchecked, then clear the panel and
 * reload the grid. Checked rows can also be approved or deleted in bulk. GridView2 lists records
 * of any year whose status matches the rbl1 selection, and every grid action identifies a record
 * by the hidden cell at index 10.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.BLL;
using GARTATRO.Model;
using RL.BLL;

namespace Web.rl.admin
{
    public partial class login_checkassess : System.Web.UI.Page
    {
        /// <summary>
        /// Holds the result of the most recent lookup; each list or department query overwrites it.
        /// </summary>
        datasetinfo dsinfo = new datasetinfo();
        /// <summary>
        /// Holds the result of the most recent update or delete; handlers read strException and
        /// rowsnum from it.
        /// </summary>
        transitinfo trinfo = new transitinfo();
        RL_List rl_listBLL = new RL_List();
        RL_Assess rl_assessBLL = new RL_Assess();
        /// <summary>
        /// Replaced in Page_Load and staffchecked by the admin object stored in the session.
        /// </summary>
        mg mg = new mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (mg)Session["mg"];
            // Access needs either the super-administrator or the HR-administrator role text inside
            // mgrank.
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("人力资源管理员"))
            {
                // On a postback the alert-and-redirect script is written directly and the response
                // is ended, so no button or grid handler runs for a user without the role.
                if (Page.IsPostBack)
                {
                    Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                    Response.End();
                }
                // On the first request the same script is registered to run after the page loads,
                // and returning here skips filling the lists and the grid.
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                return;
            }
            if (!Page.IsPostBack)
            {
                lbRowscountview.Text = "";
                lbRowscountview2.Text = "";
                ddlAssessyears.Items.Clear();
                // The year list is the current year, the nine previous years and "所有". For
                // example, in 2024 the list holds 2024 down to 2015.
                int year = System.DateTime.Now.Year;
                for (int i = 0; i < 10; i++)
                    ddlAssessyears.Items.Add((year - i).ToString());
                // Setting Text selects the item with that value, the current year.
                ddlAssessyears.Text = year.ToString();
                // Appended after the selection is set, so 所有 ("all") is offered last while the
                // current year stays selected.
                ddlAssessyears.Items.Add("所有");
                ddlDepartment.Items.Clear();
                // One department lookup feeds both the unreviewed search and the reviewed search,
                // each with 所有 added as the final choice.
                dsinfo = rl_listBLL.select_FieldName("A4", "0");
                ddlDepartment.DataSource = dsinfo.ds.Tables[0];
                ddlDepartment.DataTextField = "fielditems";
                ddlDepartment.DataBind();
                ddlDepartment.Items.Add("所有");
                ddlDepartment2.DataSource = dsinfo.ds.Tables[0];
                ddlDepartment2.DataTextField = "fielditems";
                ddlDepartment2.DataBind();
                ddlDepartment2.Items.Add("所有");
                // The first load shows unreviewed records for the current year, with an empty
                // staff filter and the first department in the list.
                viewList(tbStaff.Text.Trim(), ddlDepartment.Text, ddlAssessyears.Text);
            }
        }
        /// <summary>
        /// Header checkbox of GridView1: copies its state to CheckBox1 in every data row, so it
        /// selects or clears all rows at once for the bulk buttons.
        /// </summary>
        protected void CheckBox2_CheckedChanged(object sender, EventArgs e)
        {
            if (((CheckBox)GridView1.HeaderRow.FindControl("CheckBox2")).Checked)
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = true;
                }
            }
            else
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = false;
                }
            }
        }
        protected void btnQuery_Click(object sender, EventArgs e)
        {
            viewList(tbStaff.Text.Trim(), ddlDepartment.Text, ddlAssessyears.Text);
        }
        /// <summary>
        /// Loads records with status 未审核 that match the given staff text, department and year into
        /// GridView1. On a lookup error the message is shown as an alert, and the grid, count label
        /// and buttons keep their previous state.
        /// </summary>
        private void viewList(string strStaff, string strDepartment, string strYears)
        {
            dsinfo = rl_assessBLL.selectList(strStaff, strDepartment, strYears, "未审核");
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // For example, 3 matching rows give the text 共查到 3 行数据。.
            lbRowscountview.Text = "共查到 " + dsinfo.ds.Tables[0].Rows.Count.ToString() + " 行数据。";
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
            // Rebinding also hides the detail panel, so a row has to be selected again before
            // approving or rejecting.
            divstaff.Visible = false;
            if (GridView1.Rows.Count > 0)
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
        /// <summary>
        /// Deletes the record whose id is in hidden cell 10 of the clicked row. The success alert
        /// appears only when rowsnum is above zero, and the grid is reloaded unless the delete
        /// reported an error.
        /// </summary>
        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            trinfo = rl_assessBLL.deleditassess(GridView1.Rows[e.RowIndex].Cells[10].Text);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            if (trinfo.rowsnum > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('删除成功。')</script>");
            }
            viewList(tbStaff.Text.Trim(), ddlDepartment.Text, ddlAssessyears.Text);
        }
        /// <summary>
        /// Copies the selected row's cells 2–6 and 10 into the detail labels, which btChecked_Click
        /// and btNotChecked_Click later read.
        /// </summary>
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            divstaff.Visible = true;
            lbStaffnumber.Text = GridView1.Rows[e.NewSelectedIndex].Cells[2].Text;
            lbStaffName.Text = GridView1.Rows[e.NewSelectedIndex].Cells[3].Text;
            lbDepartment.Text = GridView1.Rows[e.NewSelectedIndex].Cells[4].Text;
            lbProject.Text = GridView1.Rows[e.NewSelectedIndex].Cells[5].Text;
            lbprojectcontent.Text = GridView1.Rows[e.NewSelectedIndex].Cells[6].Text;
            lbId.Text = GridView1.Rows[e.NewSelectedIndex].Cells[10].Text;
        }
        /// <summary>
        /// Hides column 10 in the header and in every row; the cell still carries the record id
        /// that the delete, select and bulk handlers read.
        /// </summary>
        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[10].Visible = false;
        }
        protected void btChecked_Click(object sender, EventArgs e)
        {
            staffchecked(lbId.Text.Trim(), lbStaffnumber.Text.Trim(), lbProject.Text, lbprojectcontent.Text, "审核通过");
            staffassessset();
            viewList(tbStaff.Text.Trim(), ddlDepartment.Text, ddlAssessyears.Text);
        }
        /// <summary>
        /// Passes the review text check, the record id, the session admin's mgid, the staff number,
        /// the project and the content to update_Checked. An error is shown as an alert and ends
        /// only this call, so callers carry on with their next steps.
        /// </summary>
        private void staffchecked(string strId, string strStaffId, string strYears, string strAssess, string check)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (mg)Session["mg"];
            trinfo = rl_assessBLL.update_Checked(strId, mg.mgid, check, strStaffId, strYears, strAssess);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
        }
        /// <summary>
        /// Empties every detail label, including lbId, and hides the panel, so the approve and
        /// reject buttons have no record until a row is selected again.
        /// </summary>
        private void staffassessset()
        {
            lbStaffnumber.Text = "";
            lbStaffName.Text = "";
            lbDepartment.Text = "";
            lbProject.Text = "";
            lbprojectcontent.Text = "";
            lbId.Text = "";
            divstaff.Visible = false;
        }
        /// <summary>
        /// The stored result is 审核未通过，原因是： ("review failed, reason:") followed by the trimmed text
        /// of tbNotChecked.
        /// </summary>
        protected void btNotChecked_Click(object sender, EventArgs e)
        {
            staffchecked(lbId.Text.Trim(), lbStaffnumber.Text.Trim(), lbProject.Text, lbprojectcontent.Text, "审核未通过，原因是：" + tbNotChecked.Text.Trim());
            staffassessset();
            viewList(tbStaff.Text.Trim(), ddlDepartment.Text, ddlAssessyears.Text);
        }
        /// <summary>
        /// Bulk approve: calls staffchecked with cells 10, 2, 5 and 6 of each checked row. A failed
        /// row raises an alert, but the loop goes on to the remaining rows before the list is
        /// reloaded.
        /// </summary>
        protected void btChecded_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked)
                {
                    staffchecked(GridView1.Rows[i].Cells[10].Text.Trim(), GridView1.Rows[i].Cells[2].Text.Trim(), GridView1.Rows[i].Cells[5].Text.Trim(), GridView1.Rows[i].Cells[6].Text.Trim(), "审核通过");
                }
            }
            viewList(tbStaff.Text.Trim(), ddlDepartment.Text, ddlAssessyears.Text);
        }
        /// <summary>
        /// Bulk delete of the checked GridView1 rows by their hidden id; the error check returns
        /// before the reload, so after an error the grid is not refreshed.
        /// </summary>
        protected void btDel_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked)
                {
                    trinfo = rl_assessBLL.deleditassess(GridView1.Rows[i].Cells[10].Text.Trim());
                }
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
            }
            viewList(tbStaff.Text.Trim(), ddlDepartment.Text, ddlAssessyears.Text);
        }
        protected void btnQuery2_Click(object sender, EventArgs e)
        {
            viewList_Checked();
        }
        protected void GridView2_RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[10].Visible = false;
        }
        /// <summary>
        /// Deletes each checked GridView2 row by its hidden id and stops at the first error, before
        /// the grid is reloaded.
        /// </summary>
        protected void btDel2_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < GridView2.Rows.Count; i++)
            {
                if (((CheckBox)GridView2.Rows[i].FindControl("CheckBox3")).Checked)
                {
                    trinfo = rl_assessBLL.deleditassess(GridView2.Rows[i].Cells[10].Text.Trim());
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                }
            }
            viewList_Checked();
        }
        protected void CheckBox4_CheckedChanged(object sender, EventArgs e)
        {
            if (((CheckBox)GridView2.HeaderRow.FindControl("CheckBox4")).Checked)
            {
                for (int i = 0; i < GridView2.Rows.Count; i++)
                {
                    ((CheckBox)GridView2.Rows[i].FindControl("CheckBox3")).Checked = true;
                }
            }
            else
            {
                for (int i = 0; i < GridView2.Rows.Count; i++)
                {
                    ((CheckBox)GridView2.Rows[i].FindControl("CheckBox3")).Checked = false;
                }
            }
        }
        /// <summary>
        /// Fills GridView2 from tbStaff2 and ddlDepartment2, with the year fixed to 所有 and the
        /// review status taken from the selected rbl1 item. An error leaves the grid as it was, and
        /// btDel2 is shown only when rows were found.
        /// </summary>
        private void viewList_Checked()
        {
            dsinfo = rl_assessBLL.selectList(tbStaff2.Text.Trim(), ddlDepartment2.Text, "所有", rbl1.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            lbRowscountview2.Text = "共查到 " + dsinfo.ds.Tables[0].Rows.Count.ToString() + " 行数据。";
            GridView2.DataSource = dsinfo.ds;
            GridView2.DataBind();
            if (GridView2.Rows.Count > 0)
            {
                btDel2.Visible = true;
            }
            else
            {
                btDel2.Visible = false;
            }
        }
        /// <summary>
        /// Single-row delete in GridView2, keyed by hidden cell 10, followed by a reload of the
        /// reviewed list.
        /// </summary>
        protected void GridView2_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            trinfo = rl_assessBLL.deleditassess(GridView2.Rows[e.RowIndex].Cells[10].Text);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            if (trinfo.rowsnum > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('删除成功。')</script>");
            }
            viewList_Checked();
        }
        /// <summary>
        /// The three link handlers switch between the basic-data, assessment and work-experience
        /// review pages; lbtkaohe reloads this page as a fresh request.
        /// </summary>
        protected void lbtjiben_Click(object sender, EventArgs e)
        {
            Response.Redirect("login_checkarchivaldata.aspx");
        }

        protected void lbtkaohe_Click(object sender, EventArgs e)
        {
            Response.Redirect("login_checkassess.aspx");
        }

        protected void lbtjianli_Click(object sender, EventArgs e)
        {
            Response.Redirect("login_checkworkexperience.aspx");
        }
    }
}
