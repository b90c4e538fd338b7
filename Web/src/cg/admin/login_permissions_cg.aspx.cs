/*
 * Manages the 采购 (strRole) grants held by CG_Permissioncategories, filtered by department. On
 * first load, checkAdmin gates access, viewdepartment fills ddlDepartment, and showgv binds gv for
 * strRole and the chosen department. Every postback handler (delete, add, department change) runs
 * checkAdmin again before acting, then calls showgv to rebind. dsinfo and trinfo are shared result
 * holders that each BLL call overwrites, so each is read right after the call that filled it.
 * Adding a grant first looks up the typed staff number and stores it together with the single
 * matching 姓名 value.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using CG.BLL;


using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.cg.admin
{
    /// <summary>
    /// 采购权限管理
    /// </summary>
    public partial class login_permissions_cg : System.Web.UI.Page
    {
        private LS_Staff staffBLL = new LS_Staff();
        private CG_Permissioncategories cgPermissionBLL = new CG_Permissioncategories();
        private LS_Departmentandpost departBLL = new LS_Departmentandpost();
        /// <summary>
        /// Holds the result of insert and delete calls: a non-null strException marks failure, and
        /// rowsnum is read after a delete.
        /// </summary>
        private transitinfo trinfo = new transitinfo();
        private datasetinfo dsinfo = new datasetinfo();
        private mg mg = new mg();
        /// <summary>
        /// Passed to every select and insert, so this page only lists and creates grants of this
        /// role.
        /// </summary>
        string strRole = "采购";    //权限权限名称
        protected void Page_Load(object sender, EventArgs e)
        {
            // Setup runs only on the first request; on postbacks the handlers below reload the
            // grid themselves. viewdepartment must run before showgv because showgv reads
            // ddlDepartment.Text, which is the 所有 entry on first load.
            if (!Page.IsPostBack)
            {
                // When the rank check fails, nothing is bound and the registered script moves the
                // parent window away.
                if (!checkAdmin())
                {
                    return;
                }
                //初始化 所有部门
                viewdepartment();

                //初始化gridview
                showgv();
                
            }
        }
        /// <summary>
        /// Returns true only when the session user's mgrank contains 超级管理员 or 采购管理员. With no
        /// session user, Response.Redirect(string) ends the request, so the cast below is not
        /// reached. Otherwise, on failure it registers an alert that sends the parent frame to the
        /// admin main page, and returns false so the caller stops.
        /// </summary>
        private bool checkAdmin()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            // Reloads the mg field from the session on every check; Contains is a substring test,
            // so any rank text that includes either phrase passes.
            mg = (mg)Session["mg"];
            //只有管理员能进来
            if (!(mg.mgrank.Contains("超级管理员") || mg.mgrank.Contains("采购管理员")))
            {
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                return false;
            }
            return true;
        }
        /// <summary>
        /// Fetches grants for strRole and the department shown in ddlDepartment and binds them to
        /// gv; on error it alerts the BLL message and leaves the grid unbound for this request.
        /// </summary>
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
        #region//初始化 所有部门
        /// <summary>
        /// Binds the department column of the first table, then inserts 所有 at index 0 so it is the
        /// first item and is selected after a fresh load.
        /// </summary>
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
            ddlDepartment.Items.Insert(0, "所有");
        }
        #endregion
        #region//删除 （左侧）
        /// <summary>
        /// The key is read from the Text of the clicked row's first cell, which gv_RowCreated hides
        /// from display.
        /// </summary>
        protected void gv_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            if (!checkAdmin())
            {
                return;
            }
            trinfo = cgPermissionBLL.delPermission(gv.Rows[e.RowIndex].Cells[0].Text);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // The grid is rebound only when at least one row was deleted; with zero rows the list
            // stays as is and no message is shown.
            if (trinfo.rowsnum > 0)
            {
                showgv();
            }
        }

        // 隐藏 Key
        protected void gv_RowCreated(object sender, GridViewRowEventArgs e) { e.Row.Cells[0].Visible = false; }
        #endregion
        #region//添加 （右侧）

        //添加 权限管理员
        protected void btAdd_Click(object sender, EventArgs e)
        {
            // Adding a grant is a chain of checks (rank, non-blank number, staff lookup); any
            // failure alerts and returns before insPermission is called.
            if (!checkAdmin())
            {
                return;
            }
            if (string.IsNullOrWhiteSpace(tbAdd.Text))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请输入人员编号')</script>");
                return;
            }
            
            // The trimmed input is both the lookup key and the stored staff number.
            dsinfo = staffBLL.selectstaff_zhengjian(tbAdd.Text.Trim());
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('人员查询失败')</script>");
                return;
            }
            string strStaff;
            // Exactly one match is required: zero or several rows both give the same failed-query
            // alert.
            if (dsinfo.ds.Tables[0].Rows.Count != 1)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('人员查询失败')</script>");
                return;
            }
            else
                strStaff = dsinfo.ds.Tables[0].Rows[0]["姓名"].ToString();

            // Stores the grant under the currently selected department, which may be the 所有 entry,
            // because this page does not reject it.
            trinfo = cgPermissionBLL.insPermission(tbAdd.Text.Trim(), strRole, ddlDepartment.Text, strStaff);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            // After a successful insert the grid is rebuilt, the box is cleared and focus returns
            // to it for the next number.
            showgv();
            tbAdd.Text = "";    // 增加成功后清空 TextBox
            this.Page.SetFocus(tbAdd);  //设下光标
        }
        #endregion
        #region//编辑
        /// <summary>
        /// Changing the department re-runs the rank check and reloads the grid for the new
        /// selection.
        /// </summary>
        protected void ddlDepartment_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!checkAdmin())
            {
                return;
            }
            showgv();
        }
        #endregion

        #region  //按钮导航

        /// <summary>
        /// Each link button redirects to one of the sibling permission pages; lbtCG points back to
        /// this page.
        /// </summary>
        protected void lbtGL_Click(object sender, EventArgs e)
        {
            Response.Redirect("login_permissions_gl.aspx");
        }

        protected void lbtSQ_Click(object sender, EventArgs e)
        {
            Response.Redirect("login_permissions_sq.aspx");
        }
        protected void lbtHT_Click(object sender, EventArgs e)
        {
            Response.Redirect("login_permissions_ht.aspx");
        }

        protected void lbtCG_Click(object sender, EventArgs e)
        {
            Response.Redirect("login_permissions_cg.aspx");
        }
        protected void lbtCW_Click(object sender, EventArgs e)
        {
            Response.Redirect("login_permissions_cw.aspx");
        }

        protected void lbtCWGL_Click(object sender, EventArgs e)
        {
            Response.Redirect("login_permissions_cwgl.aspx");
        }
        #endregion
    }
}
