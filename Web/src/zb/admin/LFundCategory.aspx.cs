/*
 * Manages fund-category codes in a GridView for a logged-in admin: listing, adding, renaming and
 * deleting them. Data calls go through ZBSystemBLL, whose results carry either an exception string
 * or a count of affected rows. Access depends on the session's mg entry and a PermissionsAdmin
 * call made on every request, and the grid is bound directly only on the first request. After a
 * successful change, and on edit or cancel, the handlers call Show to reload and rebind gv. The
 * second cell of each row holds the code used as the key.
 */
using System;

namespace Web.zb.admin
{
    public partial class LFundCategory : System.Web.UI.Page
    {
        readonly LsClass LsC = new LsClass();
        readonly GARTATRO.BLL.LSPublic LSPublicBLL = new GARTATRO.BLL.LSPublic();
        readonly ZB.BLL.ZBSystem ZBSystemBLL = new ZB.BLL.ZBSystem();
        /// <summary>
        /// These three fields are overwritten by the results of later calls; their starting
        /// instances are only placeholders until then.
        /// </summary>
        GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            // A redirect with only a URL ends the response, so the session cast below never runs
            // without an mg entry.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            LsC.PermissionsAdmin(Page, "资金指标", mg.MgLogin, mg.MgRank);

            // On postback the grid is not reloaded here; each handler calls Show itself when
            // something changes.
            if (!Page.IsPostBack)
            {
                Show();
            }
        }
        protected void BtAddClick(object sender, EventArgs e)
        {
            trinfo = ZBSystemBLL.InsFundCategory(TbCode.Text.Trim(), TbName.Text.Trim());
            // A non-null StrException marks a failed insert: the message goes to a browser alert
            // and the inputs stay filled.
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // The grid refreshes and the inputs clear only when at least one row was inserted.
            if (trinfo.SuccessRows > 0)
            {
                Show();
                lbMessage.Text = " 添加成功！";
                TbCode.Text = "";
                TbName.Text = "";
                Page.SetFocus(TbCode);
            }
        }
        #region gridview
        protected void GvRowDeleting(object sender, System.Web.UI.WebControls.GridViewDeleteEventArgs e)
        {
            // A code still referenced in zb_quota's fundcategorycode column, per a Rows result
            // above zero, is not deleted.
            if (LSPublicBLL.Rows("zb_quota", "fundcategorycode", gv.Rows[e.RowIndex].Cells[1].Text) > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('该项已经使用，不能删除。')</script>");
                return;
            }
            trinfo = ZBSystemBLL.DelFundCategory(gv.Rows[e.RowIndex].Cells[1].Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            if (trinfo.SuccessRows > 0)
            {
                lbMessage.Text = "删除成功。";
                Show();
                Page.SetFocus(TbCode);
            }
        }

        protected void GvRowUpdating(object sender, System.Web.UI.WebControls.GridViewUpdateEventArgs e)
        {
            // The new name is taken from the edit template's TextBox1 in the third cell, which is
            // present only while the row is being edited.
            var name= ((System.Web.UI.WebControls.TextBox)gv.Rows[e.RowIndex].Cells[2].FindControl("TextBox1")).Text.Trim();
            trinfo = ZBSystemBLL.UpdateFundCategory(gv.Rows[e.RowIndex].Cells[1].Text,name);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",  "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            if (trinfo.SuccessRows > 0)
            {
                lbMessage.Text = "修改成功。";
                // Clearing EditIndex before Show makes the rebind render the row in read mode.
                gv.EditIndex = -1;
                Show();
                Page.SetFocus(TbCode);
            }
        }

        protected void GvRowEditing(object sender, System.Web.UI.WebControls.GridViewEditEventArgs e)
        {
            // The grid only switches to the edit template when Show rebinds it after EditIndex is
            // set.
            gv.EditIndex = e.NewEditIndex;
            Show();
        }

        protected void GvRowCancelingEdit(object sender, System.Web.UI.WebControls.GridViewCancelEditEventArgs e)
        {
            gv.EditIndex = -1;
            Show();
            Page.SetFocus(TbCode);
        }
        private void Show()
        {
            dsinfo = ZBSystemBLL.SelectFundCategory();
            if (dsinfo.StrException != null)
            {
                // A failed load leaves gv unbound, keeping its earlier contents.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            gv.DataSource = dsinfo.Ds;
            gv.DataBind();
        }

        protected void GvRowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)
            {
                // The background colour at hover time is kept in the script variable c and put
                // back on mouseout.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        protected void GvRowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            // The first cell is hidden on every row type, header included, but still counts in the
            // width split.
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Widths use integer division, so 3 cells give 33% each and 6 cells give 16%, leaving
            // part of the row unassigned.
            int cellsUnit = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + cellsUnit.ToString(mg.Cu()) + "%");
            }
        }
        #endregion
    }
}
