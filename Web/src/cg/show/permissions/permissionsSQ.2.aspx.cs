/*
 * Manages "申请" role permissions for staff in the departments that the current user manages through
 * an LS_Permission "采购" row. On first load, those departments fill ddlDepartment; users with no
 * rows, or whose query fails, are redirected to desk.aspx. btAdd_Click looks up the staff number,
 * requires the person to belong to the selected department, reads an optional quota, and inserts
 * the permission with the chosen rank. The grid lists the "申请" permissions of the selected
 * department and deletes rows by the id in its hidden first column.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Web.cg.show.permissions
{
    public partial class permissionsSQ : System.Web.UI.Page
    {
        GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();
        GARTATRO.BLL.LS_Permission lsPermissionBLL = new GARTATRO.BLL.LS_Permission();
        CG.BLL.CG_Permissioncategories permissionBLL = new CG.BLL.CG_Permissioncategories();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();

        /// <summary>
        /// The same role is used for inserting and for listing, so the grid shows only permissions
        /// of this role.
        /// </summary>
        string strRole = "申请";
        /// <summary>
        /// The quota stays 0 when the quota box is blank. A new page instance, and so a fresh 0, is
        /// created for each request.
        /// </summary>
        int nQuota = 0;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];

                dsinfo = lsPermissionBLL.selectPermission_staff(mg.mgid, "采购");
                if (dsinfo.strException != null)
                {
                    Response.Redirect("desk.aspx");
                    return;
                }

                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    // Each of the user's permission rows becomes one department item, taken from
                    // its "managedepartment" column.
                    ddlDepartment.DataSource = dsinfo.ds.Tables[0];
                    ddlDepartment.DataTextField = "managedepartment";
                    ddlDepartment.DataBind();
                    showgv();
                }
                else
                {
                    Response.Redirect("desk.aspx");
                }
            }
        }

        protected void btAdd_Click(object sender, EventArgs e)
        {
            string strStaff = tbStaffnumber.Text.Trim(),
                strName = "";
            if (string.IsNullOrWhiteSpace(strStaff))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请输入人员编号')</script>");
                return;
            }

            dsinfo = staffBLL.selectstaff_zhengjian(strStaff);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('人员查询失败')</script>");
                return;
            }

            // Exactly one staff row is required. Zero matches and several matches both report a
            // failed lookup.
            if (dsinfo.ds.Tables[0].Rows.Count == 1)
            {
                // The person's "所属机构" must exactly equal the selected department, using an ordinal
                // comparison, which keeps permissions within that department.
                if (!String.Equals(dsinfo.ds.Tables[0].Rows[0]["所属机构"].ToString(), ddlDepartment.Text))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('仅可设置指定机构内的人员。')</script>");
                    return;
                }
                strName = dsinfo.ds.Tables[0].Rows[0]["姓名"].ToString();
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('人员查询失败')</script>");
                return;
            }

            if (!string.IsNullOrWhiteSpace(tbQuotaApp.Text))
            {
                try
                {
                    // Non-numeric or out-of-range input, such as "12a" or "3000000000", makes
                    // Convert.ToInt32 throw. The exception is caught and reported as an invalid
                    // quota.
                    nQuota = Convert.ToInt32(tbQuotaApp.Text.Trim());
                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请输入正确的额度')</script>");
                    return;
                }
            }

            // Inserts the permission using the selected rank value, the fixed role, the
            // department, the quota and the looked-up name.
            trinfo = permissionBLL.insPermission(strStaff, ddlRank.SelectedItem.Value, strRole, ddlDepartment.Text, nQuota, strName);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            showgv();

            // After a successful add, the number box is cleared and focused for the next entry. On
            // failure the typed number is kept.
            tbStaffnumber.Text = "";
            Page.SetFocus(tbStaffnumber);
        }

        void showgv()
        {
            dsinfo = permissionBLL.selectPermission(strRole, ddlDepartment.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            gvList.DataSource = dsinfo.ds;
            gvList.DataBind();
        }

        protected void gvList_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // The permission id is read from the first cell, which gvList_RowCreated hides in
            // every row.
            trinfo = permissionBLL.delPermission(gvList.Rows[e.RowIndex].Cells[0].Text);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            showgv();
        }

        protected void gvList_RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
        }
        protected void ddlDepartment_SelectedIndexChanged(object sender, EventArgs e)
        {
            showgv();
        }
    }
}
