/*
 * Manages the 财务管理 (strRole) grants in CG_Permissioncategories without any department choice: both
 * listing and inserting pass the fixed 所有 value as the department. The first request runs
 * checkAdmin and then showgv. Delete and add postbacks recheck the rank, call the BLL, and rebind
 * through showgv. Before inserting, an add resolves the staff number to one staff row and stores
 * its 姓名. dsinfo and trinfo are overwritten by each BLL call.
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
    /// 财务管理账户权限登录/退出
    /// </summary>
    public partial class login_permissions_cwgl : System.Web.UI.Page
    {
        private LS_Staff staffBLL = new LS_Staff();
        private CG_Permissioncategories cgPermissionBLL = new CG_Permissioncategories();
        private LS_Departmentandpost departBLL = new LS_Departmentandpost();
        /// <summary>
        /// Holds insert or delete results; strException marks failure and rowsnum is read after a
        /// delete.
        /// </summary>
        private transitinfo trinfo = new transitinfo();
        private datasetinfo dsinfo = new datasetinfo();
        private mg mg = new mg();
        /// <summary>
        /// Role used for every select and insert on this page.
        /// </summary>
        string strRole = "财务管理";
        protected void Page_Load(object sender, EventArgs e)
        {
            // With no department list to fill, the first request only checks rank and binds the
            // grid.
            if (!Page.IsPostBack)
            {
                if (!checkAdmin())
                {
                    return;
                }
                //初始化gridview
                showgv();
                
            }
        }
        /// <summary>
        /// True only when mgrank contains 超级管理员 or 采购管理员 as a substring. Without a session user the
        /// redirect ends the request. On a rank failure it registers an alert that moves the parent
        /// window to the admin main page, and returns false.
        /// </summary>
        private bool checkAdmin()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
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
        /// Lists grants for strRole with the department fixed to 所有 and binds gv; on a BLL error it
        /// alerts and skips binding.
        /// </summary>
        private void showgv()
        {
            // 所有 is the same value the other pages insert as their unfiltered dropdown entry.
            dsinfo = cgPermissionBLL.selectPermission(strRole, "所有");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            gv.DataSource = dsinfo.ds;
            gv.DataBind();
        }
        #region//删除 （左侧）
        /// <summary>
        /// Removes the grant whose key sits in the clicked row's first cell, a cell gv_RowCreated
        /// hides.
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
            // The grid reloads only if the delete changed at least one row.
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
            // Checks run in order (rank, non-blank number, staff lookup, single match), and each
            // failure alerts and returns.
            if (!checkAdmin())
            {
                return;
            }
            if (string.IsNullOrWhiteSpace(tbAdd.Text))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请输入人员编号')</script>");
                return;
            }

            // The trimmed number drives the lookup and is also the stored staff number.
            dsinfo = staffBLL.selectstaff_zhengjian(tbAdd.Text.Trim());
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('人员查询失败')</script>");
                return;
            }
            string strStaff;
            // A match count other than one, zero included, is reported as a failed query.
            if (dsinfo.ds.Tables[0].Rows.Count != 1)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('人员查询失败')</script>");
                return;
            }
            else
                strStaff = dsinfo.ds.Tables[0].Rows[0]["姓名"].ToString();

            // Every grant from this page is saved under the 所有 department.
            trinfo = cgPermissionBLL.insPermission(tbAdd.Text.Trim(), strRole, "所有", strStaff);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            // A successful add reloads the grid and clears and refocuses the input.
            showgv();
            tbAdd.Text = "";    // 增加成功后清空 TextBox
            this.Page.SetFocus(tbAdd);  //设下光标
        }
        #endregion
        #region//编辑
        /// <summary>
        /// Only rechecks rank and reloads the grid, which is unaffected by any department since
        /// showgv uses the fixed value.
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
        /// Link buttons redirect to the sibling permission pages; lbtCWGL reloads this page.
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
