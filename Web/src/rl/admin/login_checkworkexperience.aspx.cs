/*
 * Lets an administrator with the super-administrator or HR-administrator role review staff
 * work-experience entries. GridView1 lists unreviewed ("未审核") entries by staff and department and
 * is keyed by the staff number in cell 2. Selecting a row fills GridView3 in the divstaff panel,
 * and the first cell of GridView3 then supplies the staff number for approval or rejection. Review
 * results and GridView1 deletes work per staff number. The second grid, filtered by rbl1's status,
 * deletes single entries by the hidden id in cell 9.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.BLL;
using GARTATRO.Model;
using RL.BLL;
using System.Data;

namespace Web.rl.admin
{
    public partial class login_checkworkexperience : System.Web.UI.Page
    {
        DataSet ds = new DataSet();
        datasetinfo dsinfo = new datasetinfo();
        transitinfo trinfo = new transitinfo();
        LS_Allowpaging Allowpages = new LS_Allowpaging();
        RL_List rl_listBLL = new RL_List();
        LS_xls xlsBLL = new LS_xls();
        RL_Workexperience workexperienceBLL = new RL_Workexperience();
        mg mg = new mg();
        /// <summary>
        /// Same gate as the assessment review page: with no session admin the request goes to the
        /// login page, a missing role on a postback ends the response before any event handler
        /// runs, and on first load only an alert script is registered.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (mg)Session["mg"];
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("人力资源管理员"))
            {
                if (Page.IsPostBack)
                {
                    Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                    Response.End();
                }
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                return;
            }
            if (!Page.IsPostBack)
            {
                lbRowscountview.Text = "";
                lbRowscountview2.Text = "";
                ddlDepartment.Items.Clear();
                // The department lookup fills both search dropdowns, each ending with 所有 ("all"),
                // before the first unreviewed list is shown.
                dsinfo = rl_listBLL.select_FieldName("A4", "0");
                ddlDepartment.DataSource = dsinfo.ds.Tables[0];
                ddlDepartment.DataTextField = "fielditems";
                ddlDepartment.DataBind();
                ddlDepartment.Items.Add("所有");
                ddlDepartment2.DataSource = dsinfo.ds.Tables[0];
                ddlDepartment2.DataTextField = "fielditems";
                ddlDepartment2.DataBind();
                ddlDepartment2.Items.Add("所有");
                viewList();
            }
        }

        /// <summary>
        /// Header checkbox: sets CheckBox1 in every GridView1 row to its own state for the bulk
        /// buttons.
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
            viewList();
        }
        /// <summary>
        /// Queries unreviewed entries by the trimmed staff text and the department, with no year
        /// filter. On error an alert is shown and the grid keeps its old content. Otherwise the
        /// count label reads 共查到 N 行数据。, the detail panel is hidden, and the bulk buttons appear
        /// only when N is above zero.
        /// </summary>
        private void viewList()
        {
            dsinfo = workexperienceBLL.selectList(tbStaff.Text.Trim(), ddlDepartment.Text, "未审核");
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            lbRowscountview.Text = "共查到 " + dsinfo.ds.Tables[0].Rows.Count.ToString() + " 行数据。";
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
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

        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
     
            // Deletes by the staff number in cell 2, through the _staff variant of the delete, not
            // by a single entry id.
            trinfo = workexperienceBLL.deleditworkexperience_staff(GridView1.Rows[e.RowIndex].Cells[2].Text);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            viewList();
        }

        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            divstaff.Visible = true;
            // Looks up the selected staff member's entries by the staff number in cell 2 and binds
            // them to GridView3 inside the now visible panel.
            dsinfo = workexperienceBLL.selectediteditworkexperienceMark(GridView1.Rows[e.NewSelectedIndex].Cells[2].Text);
            GridView3.DataSource = dsinfo.ds;
            GridView3.DataBind();
        }

        /// <summary>
        /// Approves the staff number in the first cell of GridView3's first row; nothing happens
        /// while GridView3 is empty.
        /// </summary>
        protected void btChecked_Click(object sender, EventArgs e)
        {
            if (GridView3.Rows.Count > 0)
            {
                staffchecked( GridView3.Rows[0].Cells[0].Text, "审核通过");
                viewList();
            }
        }
        /// <summary>
        /// Sends the session admin's mgid, the review text and the staff number to update_Checked.
        /// Only on success is GridView3 emptied and the panel hidden; an error shows an alert,
        /// leaves the panel open and returns from this method only.
        /// </summary>
        private void staffchecked(string Staffnumber,string strChecded)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (mg)Session["mg"];
            trinfo = workexperienceBLL.update_Checked(mg.mgid, strChecded, Staffnumber);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            GridView3.DataSource = null;
            GridView3.DataBind();
            divstaff.Visible = false;
        }
        /// <summary>
        /// The rejection text is 审核未通过，原因是： followed by the trimmed tbNotChecked entry, sent for
        /// the staff number in GridView3's first row.
        /// </summary>
        protected void btNotChecked_Click(object sender, EventArgs e)
        {
            staffchecked(GridView3.Rows[0].Cells[0].Text, "审核未通过，原因是：" + tbNotChecked.Text.Trim());
            viewList();
        }
        /// <summary>
        /// Bulk approve by the staff number in cell 2 of each checked row; a failure raises an
        /// alert but the loop carries on, and the list is reloaded at the end.
        /// </summary>
        protected void btChecded_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked)
                {
                    staffchecked(GridView1.Rows[i].Cells[2].Text.Trim(),"审核通过");
                }
            }
            viewList();
        }

        /// <summary>
        /// Bulk delete by staff number; it stops at the first error without reloading the grid.
        /// </summary>
        protected void btDel_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked)
                {
                    trinfo = workexperienceBLL.deleditworkexperience_staff(GridView1.Rows[i].Cells[2].Text);
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                }
            }
            viewList();
        }

        protected void btnQuery2_Click(object sender, EventArgs e)
        {
            viewList_Checked();
        }

        /// <summary>
        /// Deletes each checked GridView2 entry by the hidden id in cell 9, using the per-entry
        /// delete rather than the per-staff delete used for GridView1.
        /// </summary>
        protected void btDel2_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < GridView2.Rows.Count; i++)
            {
                if (((CheckBox)GridView2.Rows[i].FindControl("CheckBox3")).Checked)
                {
                    trinfo = workexperienceBLL.deleditworkexperience(GridView2.Rows[i].Cells[9].Text);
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
        /// Fills GridView2 from tbStaff2, ddlDepartment2 and the selected rbl1 status. On error the
        /// grid keeps its old content, and btDel2 is shown only when rows were found.
        /// </summary>
        private void viewList_Checked()
        {
            dsinfo = workexperienceBLL.selectList(tbStaff2.Text.Trim(), ddlDepartment2.Text, rbl1.Text);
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
        /// Single-entry delete by hidden cell 9 followed by a reload; no success alert is shown
        /// here.
        /// </summary>
        protected void GridView2_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            trinfo = workexperienceBLL.deleditworkexperience(GridView2.Rows[e.RowIndex].Cells[9].Text);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            viewList_Checked();
        }

        /// <summary>
        /// Navigation between the three review pages; lbtjianli reloads this page as a fresh
        /// request.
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

        /// <summary>
        /// Hides id column 9 in the header and in every GridView2 row; the delete handlers above
        /// still read it.
        /// </summary>
        protected void GridView2_RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[9].Visible = false;
        }
    }

}
