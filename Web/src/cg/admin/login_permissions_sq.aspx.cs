/*
 * Shows and edits the permission list for one fixed role, filtered by department, for users whose
 * session "mg" rank contains one of two admin titles. Page_Load checks access and sets isManager,
 * and every data-changing handler checks that flag before acting. On the first load Page_Load
 * fills the department list and then the grid. Adding a permission, deleting one or changing the
 * department calls the CG permission BLL, and each successful change reloads the grid through
 * showgv. The dsinfo and trinfo fields hold the result of the latest BLL call, which each call
 * replaces; a non-null strException on them is shown to the user in a script alert.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.cg.admin
{
    public partial class login_permissions_sq : System.Web.UI.Page
    {
        private GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();
        CG.BLL.CG_Permissioncategories cgPermissionBLL = new CG.BLL.CG_Permissioncategories();
        GARTATRO.BLL.LS_Departmentandpost departBLL = new GARTATRO.BLL.LS_Departmentandpost();
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        /// <summary>
        /// Role value passed to both the permission query and the insert, so this page only lists
        /// and adds entries of this role.
        /// </summary>
        string strRole = "申请";
        /// <summary>
        /// Quota sent with a new permission; it stays 0 when the quota box is empty or its text is
        /// not an integer.
        /// </summary>
        private int nQuota=0;
        /// <summary>
        /// Set only after the rank check in Page_Load passes; a page instance lives for one
        /// request, so the flag must be set again on each postback before the event handlers run.
        /// </summary>
        private bool isManager = false;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (this.Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
                return;
            }
            mg = (GARTATRO.Model.mg)this.Session["mg"];
            // A rank passes if it contains either title anywhere in its text, not only when it
            // equals the title.
            if (mg == null || mg.mgrank == null || (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("采购管理员")))
            {
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                return;
            }
            isManager = true;
            if (!this.Page.IsPostBack)
            {
                // Departments must be bound first because showgv filters by ddlDepartment.Text.
                viewdepartment();
                showgv();
            }
        }

        private void showgv()
        {
            dsinfo = cgPermissionBLL.selectPermission(strRole, ddlDepartment.Text);

            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }

            gv.DataSource = dsinfo.ds;
            gv.DataBind();
        }

        private void viewdepartment()
        {
            dsinfo = departBLL.selectdepartment();
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            ddlDepartment.DataSource = dsinfo.ds.Tables[0];
            ddlDepartment.DataTextField = "department";
            ddlDepartment.DataBind();
            // Inserted after DataBind so it stays at index 0 and is the initial selection;
            // btAdd_Click rejects it as a target department.
            ddlDepartment.Items.Insert(0, "所有");
        }

        protected void gv_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            if (!isManager)
            {
                return;
            }
            // The first cell holds the key of the permission row; gv_RowCreated hides that column
            // from display.
            trinfo = cgPermissionBLL.delPermission(gv.Rows[e.RowIndex].Cells[0].Text);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // The grid is reloaded only when the delete changed at least one row.
            if (trinfo.rowsnum > 0)
            {
                showgv();
            }
        }

        protected void gv_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Runs for every row, header included, so the key column never shows.
            e.Row.Cells[0].Visible = false;
        }

        protected void btAdd_Click(object sender, EventArgs e)
        {
            if (!isManager)
            {
                return;
            }
            if (string.Equals(ddlDepartment.Text, "所有"))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请选择下属机构')</script>");
                return;
            }
            if (string.IsNullOrWhiteSpace(tbAdd.Text))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请输入人员编号')</script>");
                return;
            }

            // Looks up the staff number with surrounding spaces removed, the same trimmed value
            // later stored by insPermission.
            dsinfo = this.staffBLL.selectstaff_zhengjian(tbAdd.Text.Trim());

            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('人员查询失败')</script>");
                return;
            }

            string name = "";
            // Exactly one match is required; zero or several matches give the same failure alert
            // as a query error.
            if (dsinfo.ds.Tables[0].Rows.Count == 1)
            {
                name = dsinfo.ds.Tables[0].Rows[0]["姓名"].ToString();
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('人员查询失败')</script>");
                return;
            }

            if (!string.IsNullOrWhiteSpace(tbQuotaApp.Text))
            {
                try
                {
                    // For example "12" gives 12, while "1.5" or "abc" throws, the catch ignores
                    // it, and nQuota keeps its starting value of 0.
                    nQuota =Convert.ToInt32(tbQuotaApp.Text.Trim());
                }
                catch
                {
                }
            }

            trinfo = cgPermissionBLL.insPermission(tbAdd.Text.Trim(), ddlRank.SelectedItem.Value, strRole, ddlDepartment.Text, nQuota,name);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            // After a successful insert the grid is refreshed and the staff number box is cleared
            // and focused for the next entry; the quota and rank fields keep their values.
            showgv();
            tbAdd.Text = "";
            this.Page.SetFocus(tbAdd);
        }

        protected void ddlDepartment_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!isManager)
            {
                return;
            }
            showgv();
        }

        /// <summary>
        /// These link handlers move between the sibling permission pages by redirecting, which
        /// starts a new request.
        /// </summary>
        protected void lbtGL_Click(object sender, EventArgs e)
        {
            this.Response.Redirect("login_permissions_gl.aspx");
        }

        protected void lbtSQ_Click(object sender, EventArgs e)
        {
            this.Response.Redirect("login_permissions_sq.aspx");
        }

        protected void lbtHT_Click(object sender, EventArgs e)
        {
            this.Response.Redirect("login_permissions_ht.aspx");
        }

        protected void lbtCG_Click(object sender, EventArgs e)
        {
            this.Response.Redirect("login_permissions_cg.aspx");
        }

        protected void lbtCW_Click(object sender, EventArgs e)
        {
            this.Response.Redirect("login_permissions_cw.aspx");
        }

        protected void lbtCWGL_Click(object sender, EventArgs e)
        {
            this.Response.Redirect("login_permissions_cwgl.aspx");
        }
    }
}
