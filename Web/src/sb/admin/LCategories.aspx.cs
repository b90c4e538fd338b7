/*
 * Manages the category list for administrators. The page sends the user to the login page when
 * there is no Session["mg"] value, checks rights on every request, and fills the grid from
 * SBSystem.SelectCategories on first load. The add, edit, update and delete handlers each call an
 * SBSystem method. Any StrException is shown in a browser alert and the handler stops; otherwise
 * it rebinds through ShowCategories so the grid matches the stored data. Rows are keyed by the
 * hidden first cell, and the third cell holds the category number checked for usage before
 * deletion.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using Web.App_Code;
using GARTATRO.Model;
using GARTATRO.BLL;
using SB.BLL;

namespace Web.sb.admin
{
    /// <summary>
    /// 类别
    /// </summary>
    public partial class LCategories : System.Web.UI.Page
    {
        private readonly LsClass LsC = new LsClass();
        private readonly SBWarehousing WarehosingBLL = new SBWarehousing();
        private readonly SBStorage StorageBLL = new SBStorage();
        private readonly SBSystem sbsystemBLL = new SBSystem();
        /// <summary>
        /// Every add, delete and update call replaces this object, and the handlers then read
        /// StrException and SuccessRows from it.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo(); //实例化事务类

        private DataSetInfo dsinfo = new DataSetInfo();
        private Mg mg = new Mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                // Response.Redirect with one argument ends the response, so the cast below is not
                // reached when the session value is missing.
                Response.Redirect("/admin/Default.aspx");
            }

            // Session["mg"] and the rights are read on every request, postbacks included.
            mg = (Mg)Session["mg"];
            LsC.PermissionsAdmin(Page, "设备", mg.MgLogin, mg.MgRank);

            // Binding only on first load lets the GridView rebuild its rows from view state on
            // postbacks, and the row handlers read cell text from those rebuilt rows.
            if (!Page.IsPostBack)
            {
                //加载
                ShowCategories();
            }
        }

        /// <summary>
        /// 创建行
        /// </summary>
        protected void GvCategoriesRowCreated(object sender, GridViewRowEventArgs e)
        {
            // The first cell holds the row key that delete and update read. Hiding it in
            // RowCreated covers header, data and footer rows alike, and its text can still be read
            // on the server.
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division spreads the width evenly over all cells, the hidden one included.
            // With 5 cells each gets 20%; with 6 cells each gets 16%, leaving 4% unassigned.
            int col = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
                e.Row.Cells[i].Attributes.Add("style", "width:" + col.ToString(mg.Cu()) + "%");
        }

        /// <summary>
        /// 添加类别
        /// </summary>
        protected void BtAddCategoriesClick(object sender, EventArgs e)
        {
            // A category needs a type, so adding is refused with an alert when the type list has
            // no entries.
            if (ddlType.Items.Count > 0)
            {
                // Name and number are trimmed before the insert; the type is the drop-down's
                // selected value.
                trinfo = sbsystemBLL.InsCategories(tbAddCategories.Text.Trim(), tbCategoriesnumber.Text.Trim(), ddlType.Text);
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                    return;
                }
                // The inputs are cleared and the grid rebound only when at least one row was
                // inserted; otherwise the form stays as typed.
                if (trinfo.SuccessRows > 0)
                {
                    ShowCategories();
                    lbMessageCategories.Text = " 添加成功！";
                    tbAddCategories.Text = "";
                    tbCategoriesnumber.Text = "";
                    Page.SetFocus(tbAddCategories);
                }
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请先添加类别')</script>");
            }
        }

        /// <summary>
        /// 删除类别
        /// </summary>
        protected void GvCategoriesRowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Deletion is allowed only when both the warehousing count and the storage count for
            // this category number (cell 2) are zero.
            if (WarehosingBLL.SelectRowsCount(gvCategories.Rows[e.RowIndex].Cells[2].Text) == 0
            && StorageBLL.SelectRowsCount(gvCategories.Rows[e.RowIndex].Cells[2].Text) == 0)
            {
                // The delete runs only when neither the warehousing nor the storage table
                // references the category number; otherwise no delete is attempted.
                trinfo = sbsystemBLL.DelCategories(gvCategories.Rows[e.RowIndex].Cells[0].Text);
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                    return;
                }
            }

            // The success message and the rebind follow only a row count above zero.
            if (trinfo.SuccessRows > 0)
            {
                lbMessageCategories.Text = "删除成功。";
                ShowCategories();
                Page.SetFocus(tbAddCategories);
            }
        }

        /// <summary>
        /// 修改类别
        /// </summary>
        protected void GvCategoriesRowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            // 取类别和类型
            var acategories = ((TextBox)gvCategories.Rows[e.RowIndex].Cells[1].Controls[1]).Text.Trim();
            // The type comes from the edit template's drop-down, found by ID. The name TextBox is
            // taken by position at Controls[1], so reordering the template markup changes which
            // control is cast.
            var atype = ((DropDownList)gvCategories.Rows[e.RowIndex].Cells[3].FindControl("ddlColumntype")).Text.Trim();

            trinfo = sbsystemBLL.UpdateCategories(gvCategories.Rows[e.RowIndex].Cells[0].Text, acategories, atype);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }

            // EditIndex goes back to -1 only on success, so a failed update leaves the row in edit
            // mode.
            if (trinfo.SuccessRows > 0)
            {
                lbMessageCategories.Text = "修改成功。";
                gvCategories.EditIndex = -1;
                ShowCategories();
                Page.SetFocus(tbAddCategories);
            }
        }

        /// <summary>
        /// 进入修改
        /// </summary>
        protected void GvCategoriesRowEditing(object sender, GridViewEditEventArgs e)
        {
            // The new EditIndex takes effect only after rebinding, which renders that row with its
            // edit template.
            gvCategories.EditIndex = e.NewEditIndex;
            ShowCategories();
            Page.SetFocus(tbAddCategories);

        }

        /// <summary>
        /// 取消修改
        /// </summary>
        protected void GvCategoriesRowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            gvCategories.EditIndex = -1;
            ShowCategories();
            Page.SetFocus(tbAddCategories);
        }

        /// <summary>
        /// 显示物品类别
        /// </summary>
        private void ShowCategories()
        {
            // On error the method returns before binding, so the grid keeps the rows it rendered
            // last.
            dsinfo = sbsystemBLL.SelectCategories();
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            gvCategories.DataSource = dsinfo.Ds;
            gvCategories.DataBind();
        }

        /// <summary>
        /// 绑定GV行时 光标变形
        /// </summary>
        protected void GvRowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // On mouseover the row's current background is saved in a page-global variable c,
                // and on mouseout it is put back.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
    }
}
