/*
 * Manages which staff hold the "财务" (finance) permission in a department. Access and the
 * department list come from the user's "采购" entries, checked once on first load. Adding validates
 * a staff number against the selected department and inserts a role record. Deleting uses the
 * hidden first column as key. Both actions refresh the list through showgv. The link buttons
 * navigate between the role pages.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CG.BLL;
using GARTATRO.Model;
using GARTATRO.BLL;

namespace Web.cg.show
{
    public partial class permissionsCW : System.Web.UI.Page
    {
        GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();
        GARTATRO.BLL.LS_Permission lsPermissionBLL = new GARTATRO.BLL.LS_Permission();
        CG.BLL.CG_Permissioncategories permissionBLL = new CG.BLL.CG_Permissioncategories();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        /// <summary>
        /// Role written by btAdd and used by showgv to filter the list to this page's records.
        /// </summary>
        String strRole = "财务";
        protected void Page_Load(object sender, EventArgs e)
        {
            // Setup runs once; later postbacks rely on view state for the dropdown and grid.
            if (!Page.IsPostBack)
            {
                //判断登录
                if (Session["mg"] == null)
                {
                    // A single-argument Redirect stops the request, so a missing session never
                    // reaches the cast.
                    Response.Redirect("/default.aspx");

                }
                mg = (GARTATRO.Model.mg)Session["mg"];
                // The permission looked up here is "采购", not this page's strRole. So access and
                // the department list follow the user's "采购" departments.
                dsinfo = lsPermissionBLL.selectPermission_staff(mg.mgid, "采购");
                if (dsinfo.strException != null)
                {
                    Response.Redirect("desk.aspx");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    // The dropdown text comes from the "managedepartment" column. With no rows the
                    // user is sent to desk.aspx instead.
                    ddlDepartment.DataSource = dsinfo.ds.Tables[0];
                    ddlDepartment.DataTextField = "managedepartment";
                    ddlDepartment.DataBind();
                    showgv();
                }
                else
                {
                    Response.Redirect("desk.aspx");
                    return;
                }
            }
           
        }
        //添加人员
        protected void btAdd_Click(object sender, EventArgs e)
        {
            String contocca = tbStaffnumber.Text.Trim();
            String staffname = "";
            // An empty entry stops here with a prompt, so no lookup is made.
            if (String.IsNullOrWhiteSpace(contocca))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请输入人员编号')</script>");
                return;
            }
            // The staff lookup must return exactly one row. Zero rows, or several rows for the
            // same number, produce the same failure alert.
            dsinfo = staffBLL.selectstaff_zhengjian(contocca);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('人员查询失败')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count == 1)
            {

                // Rejects people whose recorded department differs from the one chosen in the
                // dropdown, compared as plain strings.
                if (dsinfo.ds.Tables[0].Rows[0]["所属机构"].ToString() != ddlDepartment.Text)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('仅可设置指定机构内的人员。')</script>");
                    return;
                }
                staffname = dsinfo.ds.Tables[0].Rows[0]["姓名"].ToString();
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('人员查询失败')</script>");
                return;
            }
            // This overload takes no rank or quota, unlike the calls on the contract and
            // application pages.
            trinfo = permissionBLL.insPermission(tbStaffnumber.Text.Trim(), strRole, ddlDepartment.Text, staffname);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // The refresh is needed because the grid holds only what was bound before the insert.
            showgv();
            tbStaffnumber.Text = "";
            this.Page.SetFocus(tbStaffnumber);
        }
        //查询列表
        private void showgv()
        {
            // The list shows only this role within the selected department.
            dsinfo = permissionBLL.selectPermission(strRole, ddlDepartment.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            gvList.DataSource = dsinfo.ds;
            gvList.DataBind();
        }
        //删除列表中的记录
        protected void gvList_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // The record key comes from cell 0 of the clicked row, which is hidden on screen.
            trinfo = permissionBLL.delPermission(gvList.Rows[e.RowIndex].Cells[0].Text);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            showgv();
        }
        //设置列表中的隐藏列表头显示
        protected void gvList_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // The first cell of every created row, header included, is hidden.
            e.Row.Cells[0].Visible = false;
        }
        /*选择不同的机构*/
        protected void ddlDepartment_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A new department choice changes both the visible list and the department new staff
            // must belong to.
            showgv();
        }
        //申请权限
        protected void lbtSQ_Click(object sender, EventArgs e)
        {
            // Navigation to the other role pages; each target page runs its own first-load checks.
            Response.Redirect("permissionsSQ.aspx");
        }
        //合同权限
        protected void lbtHT_Click(object sender, EventArgs e)
        {
            Response.Redirect("permissionsHT.aspx");
        }
        //采购权限
        protected void lbtCG_Click(object sender, EventArgs e)
        {
            Response.Redirect("permissionsCG.aspx");
        }
        //财务权限
        protected void lbtCW_Click(object sender, EventArgs e)
        {
            Response.Redirect("permissionsCW.aspx");
        }
    }
}
