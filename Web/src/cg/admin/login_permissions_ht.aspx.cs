/*
 * Manages the 合同 (strRole) grants in CG_Permissioncategories, per department chosen in
 * ddlDepartment, with a rank picked in ddlRank at insert time. The first request runs checkAdmin,
 * fills the department list and binds gv through showgv. Delete, add and department-change
 * postbacks recheck rank and rebind through showgv after the BLL call. An add refuses the 所有
 * department, resolves the staff number to exactly one row for its 姓名, and calls the six-argument
 * insPermission. dsinfo and trinfo are overwritten by each BLL call.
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
    /// 合同权限管理
    /// </summary>
    public partial class login_permissions_ht : System.Web.UI.Page
    {
        private LS_Staff staffBLL = new LS_Staff();
        private CG_Permissioncategories cgPermissionBLL = new CG_Permissioncategories();
        private LS_Departmentandpost departBLL = new LS_Departmentandpost();
        /// <summary>
        /// Insert or delete result; a non-null strException means failure and rowsnum is checked
        /// after deletes.
        /// </summary>
        private transitinfo trinfo = new transitinfo();
        private datasetinfo dsinfo = new datasetinfo();
        private mg mg = new mg();
        /// <summary>
        /// Role name sent with every select and insert on this page.
        /// </summary>
        string strRole = "合同";
        protected void Page_Load(object sender, EventArgs e)
        {
            // The department list is bound before the grid because showgv reads
            // ddlDepartment.Text, which starts as 所有.
            if (!Page.IsPostBack)
            {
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
        /// Passes only when mgrank contains 超级管理员 or 采购管理员 as a substring. A missing session user
        /// is redirected, which ends the request. A failed rank registers an alert that sends the
        /// parent window to the admin main page, and returns false.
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
        /// Loads grants for strRole and the selected department into gv; a BLL error is alerted and
        /// gv is not rebound.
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
        /// Inserts 所有 at index 0 after binding, so the list starts on that entry.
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
        /// Deletes by the key in the first cell of the clicked row, a cell hidden by gv_RowCreated.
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
            // A delete that changed no row leaves the grid as it was.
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
            // Checks in order: rank, a real department (ordinal match against 所有), a non-blank
            // number, the staff lookup, then a single match. Any failure alerts and stops.
            if (!checkAdmin())
            {
                return;
            }
            if (string.Equals(ddlDepartment.Text, "所有", StringComparison.Ordinal))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请选择下属机构')</script>");
                return;
            }
            if (string.IsNullOrWhiteSpace(tbAdd.Text))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请输入人员编号')</script>");
                return;
            }
            // The trimmed number is both the lookup key and the stored staff number.
            dsinfo = staffBLL.selectstaff_zhengjian(tbAdd.Text.Trim());
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('人员查询失败')</script>");
                return;
            }
            string strStaff;
            // Zero or several matching rows both yield the failed-query alert.
            if (dsinfo.ds.Tables[0].Rows.Count != 1)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('人员查询失败')</script>");
                return;
            }
            else
                strStaff = dsinfo.ds.Tables[0].Rows[0]["姓名"].ToString();

            // Unlike the other pages, this call also sends ddlRank's selected value and a literal
            // 0 before the looked-up name.
            trinfo = cgPermissionBLL.insPermission(tbAdd.Text.Trim(), ddlRank.SelectedItem.Value, strRole, ddlDepartment.Text, 0, strStaff);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            // After success the grid reloads and the input is cleared and refocused.
            showgv();
            tbAdd.Text = "";    // 增加成功后清空 TextBox
            this.Page.SetFocus(tbAdd);  //设下光标
        }
        #endregion
        #region//编辑
        /// <summary>
        /// Department changes recheck rank and reload the grid with the new filter.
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
        /// Link buttons redirect to the sibling permission pages; lbtHT reloads this page.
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
