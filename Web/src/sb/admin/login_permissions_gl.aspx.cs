/*
 * Lists the staff permissions held under the fixed role in strRole for a chosen department. A
 * super administrator or that role's administrator can add a permission by staff number or delete
 * one from the grid. Page_Load checks the session rank, then on first load fills the department
 * list before the grid, because the grid query reads the selected department. Each BLL call
 * reports failure through strException, which is shown as an alert, and every change rebinds the
 * grid through showgv.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.sb.admin
{
    public partial class login_permissions_gl : Page
    {
        GARTATRO.BLL.LS_Permission lsPermissionBLL = new GARTATRO.BLL.LS_Permission();
        GARTATRO.BLL.LS_Departmentandpost departBLL = new GARTATRO.BLL.LS_Departmentandpost();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();

        /// <summary>
        /// Used both in the rank check and as the role passed to selectPermission and
        /// insPermission, so every row listed or added here carries this one role.
        /// </summary>
        string strRole = "设备";

        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect ends the response, so the cast below only runs when a session
            // value exists.
            if (Session["mg"] == null)
            { Response.Redirect("/admin/default.aspx"); }

            mg = (GARTATRO.Model.mg)Session["mg"];
            // The rank passes if it contains the super-administrator text, or strRole followed by
            // the administrator suffix.
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains(strRole + "管理员"))
            {
                string deniedScript = "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>";
                // On a postback the script is written and the response ended, so no click or
                // delete handler runs; on a first request the script is registered and data
                // binding is skipped.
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
                viewdepartment();
                showgv();
            }
        }

        private void showgv()
        {
            // On first load ddlDepartment has the all-departments item selected at index 0, so the
            // query runs with that text.
            dsinfo = lsPermissionBLL.selectPermission(strRole, ddlDepartment.Text);
            if (dsinfo.strException != null)
            { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }

            gv.DataSource = dsinfo.ds;
            gv.DataBind();
        }

        private void viewdepartment()
        {
            // On failure this returns before the all-departments item is inserted, leaving the
            // list empty, so showgv then queries with an empty department.
            dsinfo = departBLL.selectdepartment();
            if (dsinfo.strException != null)
            { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }

            ddlDepartment.DataSource = dsinfo.ds.Tables[0];
            ddlDepartment.DataTextField = "department";
            ddlDepartment.DataBind();

            // Inserted after DataBind at index 0, so it is the first item and the default
            // selection.
            ddlDepartment.Items.Insert(0, "所有");
        }

        protected void gv_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Cells[0] is the first column, hidden by gv_RowCreated; its text is the key passed to
            // delPermission. The grid is rebound only when a row was actually removed.
            trinfo = lsPermissionBLL.delPermission(gv.Rows[e.RowIndex].Cells[0].Text);
            if (trinfo.strException != null)
            { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); return; }

            if (trinfo.rowsnum > 0)
            { showgv(); }
        }

        protected void gv_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Runs for every row including the header, so the key column never shows but stays in
            // the row for gv_RowDeleting to read.
            e.Row.Cells[0].Visible = false;
        }

        protected void btAdd_Click(object sender, EventArgs e)
        {
            // Adding needs a concrete department, so the all-departments item is refused.
            if (ddlDepartment.Text == "所有")
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请先选择下属机构')</script>");
                return;
            }

            if (string.IsNullOrWhiteSpace(tbAdd.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请输入人员编号')</script>");
                return;
            }

            trinfo = lsPermissionBLL.insPermission(tbAdd.Text.Trim(), strRole, ddlDepartment.Text);
            if (trinfo.strException != null)
            { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); return; }

            showgv();

            // Clearing and refocusing happen only after a successful insert; on an error the typed
            // number stays for correction.
            tbAdd.Text = "";
            Page.SetFocus(tbAdd);
        }

        protected void ddlDepartment_SelectedIndexChanged(object sender, EventArgs e)
        {
            showgv();
        }

        protected void lbtGL_Click(object sender, EventArgs e)
        {
            // The page name is the ID after its three-letter prefix, so lbtLB gives
            // login_permissions_LB.aspx. IDs of three characters or fewer do nothing.
            LinkButton lbt = (LinkButton)sender;
            if (lbt != null && lbt.ID.Length > 3)
                Response.Redirect("login_permissions_" + lbt.ID.Substring(3, lbt.ID.Length - 3) + ".aspx");
        }
    }
}
