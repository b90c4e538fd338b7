/*
 * Lets a super administrator assign each staff member a checker grade, list the assignments in
 * GridView1, and edit or delete them in place. Assigning works like the category page: a lookup
 * fills the staff labels, then btCheckergrade_Click inserts the grade from ddlCheckergrade using
 * those labels. Editing uses the grid's EditIndex: RowEditing and RowCancelingEdit change it and
 * rebind, and RowUpdating reads the staff number and the edit row's dropdown, saves, and leaves
 * edit mode. Every change rebinds through showcheckergrade and clears the search through
 * reststaff, and BLL failures arrive in strException and are shown as alerts.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.sb.admin
{
    public partial class login_permissions_sh : Page
    {
        SB.BLL.SB_System sbsystemBLL = new SB.BLL.SB_System();
        GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Redirect ends the response, so the cast below only sees a session value.
            if (Session["mg"] == null)
            { Response.Redirect("/admin/default.aspx"); }

            mg = (GARTATRO.Model.mg)Session["mg"];
            // Only super-administrator ranks pass; on a postback the denial ends the response
            // before any grid or button handler runs.
            if (!mg.mgrank.Contains("超级管理员"))
            {
                string deniedScript = "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>";
                if (Page.IsPostBack)
                {
                    Response.Write(deniedScript);
                    Response.End();
                }
                ClientScript.RegisterStartupScript(GetType(), "", deniedScript);
                return;
            }

            if (!Page.IsPostBack)
            {
                showcheckergrade();
            }
        }

        protected void btsearchStaff_Click(object sender, EventArgs e)
        {
            // IsNullOrWhiteSpace treats a whitespace-only number as empty, just as the lb page's
            // trimmed comparison does.
            if (!string.IsNullOrWhiteSpace(tbStaffnumber.Text))
            {
                string staffname = staffBLL.getstaffname(tbStaffnumber.Text.Trim());
                // Unlike the lb page, a whitespace-only name also counts as not found.
                if (!string.IsNullOrWhiteSpace(staffname))
                {
                    lbStaffnumbernote.Text = "人员编号：";
                    lbStaffnumber.Text = tbStaffnumber.Text.Trim();
                    lbStaffnamenote.Text = "员工姓名：";
                    lbStaffname.Text = staffname;
                    Page.SetFocus(btCheckergrade);
                    return;
                }
                // A failed lookup clears the search box as well as the labels, because it goes
                // through reststaff.
                reststaff();
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有查到此员工。')</script>");
                return;
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有查到此员工。')</script>");
                return;
            }
        }

        protected void btCheckergrade_Click(object sender, EventArgs e)
        {
            // An empty lbStaffnumber means no successful search since the last reset, so the
            // insert is refused.
            if (!string.IsNullOrWhiteSpace(lbStaffnumber.Text))
            {
                // The staff number and name come from the search labels, and the grade from
                // ddlCheckergrade's selected text.
                trinfo = sbsystemBLL.ins_checkergrade(lbStaffnumber.Text, lbStaffname.Text, ddlCheckergrade.Text);
                if (trinfo.strException != null)
                { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); return; }

                // With no rows inserted and no exception, the page shows nothing and keeps the
                // search result.
                if (trinfo.rowsnum > 0)
                {
                    lbMessageManager.Text = "设置管理级别成功";
                    showcheckergrade();
                    reststaff();
                    Page.SetFocus(tbStaffnumber);

                    return;
                }
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请先查询员工。')</script>");
                return;
            }
        }

        protected void GridView1_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            // Setting -1 leaves edit mode, and the grid must be rebound for the row to render in
            // its normal template again.
            GridView1.EditIndex = -1;
            showcheckergrade();
            reststaff();
            Page.SetFocus(tbStaffnumber);
        }

        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Cell 0 holds the staff number, so this removes that staff member's grade.
            string staffnumber = this.GridView1.Rows[e.RowIndex].Cells[0].Text;
            trinfo = sbsystemBLL.del_checkergrade(staffnumber);
            if (trinfo.strException != null)
            { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); return; }

            if (trinfo.rowsnum > 0)
            {
                lbMessageManager.Text = "删除管理级别成功";
                showcheckergrade();
                reststaff();
                Page.SetFocus(tbStaffnumber);
            }
        }

        protected void GridView1_RowEditing(object sender, GridViewEditEventArgs e)
        {
            // Rebinding after setting EditIndex is what renders the chosen row with its edit
            // template.
            GridView1.EditIndex = e.NewEditIndex;
            showcheckergrade();
            reststaff();
            Page.SetFocus(tbStaffnumber);
        }

        protected void GridView1_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            string staffnumber = this.GridView1.Rows[e.RowIndex].Cells[0].Text;
            // The cast expects the third cell's second child control to be the edit template's
            // DropDownList; if the template layout changes, this throws instead of saving.
            string rank = ((DropDownList)GridView1.Rows[e.RowIndex].Cells[2].Controls[1]).Text.Trim();
            trinfo = sbsystemBLL.update_checkergrade(staffnumber, rank);
            if (trinfo.strException != null)
            { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); return; }

            if (trinfo.rowsnum > 0)
            {
                lbMessageManager.Text = "修改管理级别成功";
            }
            // Edit mode is left and the grid rebound even when no row changed, so only the success
            // message depends on rowsnum. On an exception the method returns earlier and the row
            // stays in edit mode.
            GridView1.EditIndex = -1;
            showcheckergrade();
            reststaff();
            Page.SetFocus(tbStaffnumber);
        }

        /// <summary>
        /// Also called from the edit and cancel handlers, so starting an edit discards any staff
        /// member found but not yet assigned.
        /// </summary>
        private void reststaff()
        {
            tbStaffnumber.Text = "";
            lbStaffnumbernote.Text = "";
            lbStaffnumber.Text = "";
            lbStaffnamenote.Text = "";
            lbStaffname.Text = "";
        }

        private void showcheckergrade()
        {
            dsinfo = sbsystemBLL.select_checkergrade();
            if (dsinfo.strException != null)
            { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }

            this.GridView1.DataSource = dsinfo.ds;
            this.GridView1.DataBind();
        }

        protected void gv_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The previous background is held in the page-wide script variable c for
                // onmouseout to restore.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");//当鼠标停留时更改背景色  
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");//当鼠标移开时还原背景色  
            }
        }

        protected void gvCategories_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides the first cell of each row, header included, for the grid that raises it;
            // hidden cells still carry their text for code.
            e.Row.Cells[0].Visible = false;
        }
        protected void lbtGL_Click(object sender, EventArgs e)
        {
            // The ID's first three characters are dropped, so lbtLB leads to
            // login_permissions_LB.aspx.
            LinkButton lbt = (LinkButton)sender;
            if (lbt != null && lbt.ID.Length > 3)
                Response.Redirect("login_permissions_" + lbt.ID.Substring(3, lbt.ID.Length - 3) + ".aspx");
        }
    }
}
