/*
 * Lets a top-rank administrator maintain the category list shown in gvCategories. The page opens
 * only when the session holds an "mg" object whose mgrank contains "超级管理员". Each add, update or
 * delete calls one SB_System method and gets back a transitinfo. A non-null strException is shown
 * in an alert and stops the handler. Otherwise a positive rowscount means the change was applied,
 * and the grid is refreshed through showcategories.
 */
using SB.BLL;
using GARTATRO.Model;
using System;
using System.Data;

namespace Web.sb.admin
{
    public partial class login_Categories : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // The single-argument Redirect ends the response, so the cast below runs only when a
            // session object exists.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // On a postback the alert is written straight to the response and Response.End stops
            // the page, so no grid or button handler runs. On first load the script is registered
            // instead, and the method returns before the grid is bound.
            if (!(mg.mgrank.Contains("超级管理员")))
            {
                if (Page.IsPostBack)
                {
                    Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                    Response.End();
                }
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                return;
            }
            // The grid is bound only on first load. After that, each handler that changes data or
            // edit state rebinds it.
            if (!Page.IsPostBack)
            {
                showcategories();
            }
        }//End Page_Load

        /// <summary>
        /// The BLL object and result holders are shared by the handlers. Each handler overwrites
        /// trinfo or dsinfo, so they keep no result from one call to the next.
        /// </summary>
        SB_System sbsystemBLL = new SB_System();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();

        protected void btAddCategories_Click(object sender, EventArgs e)
        {
            //添加项目和编号
            if (ddlType.Items.Count > 0)
            {
                // The new category's type is the text of the selected ddlType item, which is why
                // the insert needs at least one item in that list.
                trinfo = sbsystemBLL.insCategories(tbAddCategories.Text.Trim(), tbCategoriesnumber.Text.Trim(), ddlType.Text);
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
                // A zero rowscount with no exception leaves the grid, message and inputs as they
                // were.
                if (trinfo.rowscount > 0)
                {
                    showcategories();
                    lbMessageCategories.Text = " 添加成功！";
                    tbAddCategories.Text = "";
                    tbCategoriesnumber.Text = "";
                    Page.SetFocus(tbAddCategories);
                }

            }
            else
            {
                // An empty type list blocks the insert and asks the user to add a type first.
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请先添加类别')</script>");
                return;
            }
        }//End 添加

        protected void gvCategories_RowDeleting(object sender, System.Web.UI.WebControls.GridViewDeleteEventArgs e)
        {
            // The record id is read from cell 0, the column that RowCreated hides from display.
            trinfo = sbsystemBLL.delCategories(Convert.ToInt32(gvCategories.Rows[e.RowIndex].Cells[0].Text, mg.cu()));
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            if (trinfo.rowscount > 0)
            {
                lbMessageCategories.Text = "删除成功。";
                showcategories();
                Page.SetFocus(tbAddCategories);
            }
        }//End 删除

        protected void gvCategories_RowUpdating(object sender, System.Web.UI.WebControls.GridViewUpdateEventArgs e)
        {
            // Edited values are read by position: the TextBox at Controls[1] of cells 1 and 2, and
            // ddlColumntype in cell 3. Reordering the template columns or their controls breaks
            // these casts.
            string newCategories = ((System.Web.UI.WebControls.TextBox)(gvCategories.Rows[e.RowIndex].Cells[1].Controls[1])).Text.Trim();
            string newCategoriesnumber = ((System.Web.UI.WebControls.TextBox)(gvCategories.Rows[e.RowIndex].Cells[2].Controls[1])).Text.Trim();
            string newType = ((System.Web.UI.WebControls.DropDownList)(gvCategories.Rows[e.RowIndex].Cells[3].FindControl("ddlColumntype"))).Text.Trim();

            //修改类别
            trinfo = sbsystemBLL.updateCategories(Convert.ToInt32(gvCategories.Rows[e.RowIndex].Cells[0].Text, mg.cu()), newCategories, newCategoriesnumber, newType);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            if (trinfo.rowscount > 0)
            {
                lbMessageCategories.Text = "修改成功。";
                // Leaving edit mode happens only on success. After an exception or zero rows, the
                // row stays in edit so the input is kept.
                gvCategories.EditIndex = -1;
                showcategories();
                Page.SetFocus(tbAddCategories);
            }
        }//End 修改

        protected void gvCategories_RowEditing(object sender, System.Web.UI.WebControls.GridViewEditEventArgs e)
        {
            // A new EditIndex takes effect only when the grid is bound again.
            gvCategories.EditIndex = e.NewEditIndex;
            showcategories();
            Page.SetFocus(tbAddCategories);
        }//End 编辑

        protected void gvCategories_RowCancelingEdit(object sender, System.Web.UI.WebControls.GridViewCancelEditEventArgs e)
        {
            gvCategories.EditIndex = -1;
            showcategories();
            Page.SetFocus(tbAddCategories);
        }//End 取消编辑

        private void showcategories()
        {
            // On a failed load the grid keeps its previous binding and only the alert appears.
            dsinfo = sbsystemBLL.selectCategories();
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            gvCategories.DataSource = dsinfo.ds;
            gvCategories.DataBind();
        }//End ShowCategories

        protected void gv_RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)
            {
                // The row's current background is saved in the page-level script variable c on
                // mouseover and restored on mouseout. Only data rows get this, so header and
                // footer never change colour.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }//End 当鼠标指向行时，转换颜色

        protected void gvCategories_RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            // This runs for every row type, including header and footer, so the hidden id column
            // stays aligned across all of them.
            e.Row.Cells[0].Visible = false;
        }
    }
}
