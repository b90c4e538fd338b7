/*
 * Runs an admin page that lists, adds, edits and deletes categories through CG_Categories and
 * shows them in gvCategories. The add, delete and update handlers each re-check the session user
 * with canManage, then call one business-layer method and inspect the returned transitinfo. A
 * non-null strException is shown as a browser alert, and a positive rowscount makes showcategories
 * rebind the grid. showcategories is the only read path, used on first load, after each successful
 * change and on each edit-mode switch.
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
using GARTATRO.Model;

using CG.BLL;

namespace Web.cg.admin
{
    public partial class login_Categories : System.Web.UI.Page
    {
        CG_Categories categoriesBLL = new CG_Categories();
        transitinfo trinfo = new transitinfo();
        datasetinfo dsinfo = new datasetinfo();
        mg mg = new mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    // With a single argument, Response.Redirect ends the response, so the cast
                    // below is not reached when no user is in the session.
                    Response.Redirect("../../admin/default.aspx");
                }
                mg = (mg)Session["mg"];
                // Only users whose mgrank contains one of the two admin rank strings see the grid;
                // anyone else gets an alert, is sent to the main navigation page, and the grid is
                // never bound.
                if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("采购管理员"))
                {
                    this.ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='../../navigation/admin/main.aspx'</script>");
                    return;
                }

                showcategories();
            }
        }

        protected void btAddCategories_Click(object sender, EventArgs e)
        {
            // Postbacks skip the check in Page_Load, so the rank is tested again here from the
            // session before each change.
            if (!canManage())
            {
                return;
            }
            trinfo = categoriesBLL.insCategories(tbAddCategories.Text.Trim(), tbCategoriesnumber.Text.Trim());
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            // A zero rowscount with no exception leaves the grid and the typed values unchanged,
            // and shows no message.
            if (trinfo.rowscount > 0)
            {
                showcategories();
                tbAddCategories.Text = "";
                tbCategoriesnumber.Text = "";
                this.Page.SetFocus(tbAddCategories);
            }
        }

        protected void gvCategories_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            if (!canManage())
            {
                return;
            }
            // Cell 0 holds the category id as text. RowCreated hides that cell from display, but
            // its text is still read here, and Convert.ToInt32 throws on non-numeric text.
            trinfo = categoriesBLL.delCategories(Convert.ToInt32(gvCategories.Rows[e.RowIndex].Cells[0].Text));
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            if (trinfo.rowscount > 0)
            {
                showcategories();
                this.Page.SetFocus(tbAddCategories);
            }
        }

        protected void gvCategories_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            if (!canManage())
            {
                return;
            }
            // In edit mode, cells 1 and 2 must each hold a TextBox at control index 1, or the cast
            // fails.
            string strCategories = ((TextBox)(gvCategories.Rows[e.RowIndex].Cells[1].Controls[1])).Text.Trim();
            string categoriesnumber = ((TextBox)(gvCategories.Rows[e.RowIndex].Cells[2].Controls[1])).Text.Trim();

            trinfo = categoriesBLL.updateCategories(Convert.ToInt32(gvCategories.Rows[e.RowIndex].Cells[0].Text), strCategories, categoriesnumber);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            if (trinfo.rowscount > 0)
            {
                // EditIndex is reset before rebinding so the row renders read-only again; if the
                // update fails, the row stays in edit mode.
                gvCategories.EditIndex = -1;
                showcategories();
                this.Page.SetFocus(tbAddCategories);
            }
        }

        protected void gvCategories_RowEditing(object sender, GridViewEditEventArgs e)
        {
            gvCategories.EditIndex = e.NewEditIndex;
            showcategories();
            this.Page.SetFocus(tbAddCategories);
        }

        protected void gvCategories_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            gvCategories.EditIndex = -1;
            showcategories();
            this.Page.SetFocus(tbAddCategories);
        }

        private bool canManage()
        {
            mg = Session["mg"] as mg;
            // A missing session user gives false here instead of throwing, unlike the cast in
            // Page_Load.
            return mg != null && (mg.mgrank.Contains("超级管理员") || mg.mgrank.Contains("采购管理员"));
        }

        private void showcategories()
        {
            dsinfo = categoriesBLL.selectCategories();
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }

            gvCategories.DataSource = dsinfo.ds;
            gvCategories.DataBind();
        }

        protected void gv_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The row's original colour is saved in the page-global script variable c and
                // restored on mouseout.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        protected void gvCategories_RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
        }
}
}
