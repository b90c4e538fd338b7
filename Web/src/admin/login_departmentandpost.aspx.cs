/*
 * Page code-behind that lists departments in a grid and lets a user add, rename and delete them
 * through a business-layer object. The add, delete and update handlers read the manager from
 * Session["mg"] and act only when its rank contains the super-administrator text. Every handler
 * then calls viewdepartment to rebind the grid from a fresh query. The shared trinfo and dsinfo
 * fields hold the result of the latest business call, and strException is set when that call
 * failed.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.admin
{
    public partial class login_departmentandpost : System.Web.UI.Page
    {
        GARTATRO.BLL.LS_Departmentandpost departBLL = new GARTATRO.BLL.LS_Departmentandpost();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                viewdepartment();
            }
        }
        protected void btAddDepartment_Click(object sender, EventArgs e)
        {
            // Response.Redirect with one argument ends the request, so the cast below only runs
            // when a manager object is in session.
            if (Session["mg"] == null)
            {
                Response.Redirect("default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Contains matches the rank text anywhere in mgrank. Any rank lacking it gets an
            // alert, and nothing is inserted.
            if (mg.mgrank.Contains("超级管理员") == false)
            {
                this.ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有修改权限。')</script>");
                return;
            }
            string department = tbAddDepartment.Text.Trim();
            // insdepartment reports two counts: rowscount, which the next alert treats as an
            // existing department with the same name, and rowsnum, the rows inserted.
            trinfo = departBLL.insdepartment(department);
            if (trinfo.strException != null)
            {
                // JavaScriptStringEncode stops quotes in the message from breaking the alert's
                // string literal.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                return;
            }
            if (trinfo.rowscount > 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('机构：'+'" + HttpUtility.JavaScriptStringEncode(department) + "'+' 已经存在。不能重复添加。')</script>");
                tbAddDepartment.Text = "";
                return;
            }
            // Only a positive insert count rebinds the grid and clears the box; with zero the page
            // posts back unchanged. Focus returns to the box for the next entry.
            if (trinfo.rowsnum > 0)
            {
                viewdepartment();
                tbAddDepartment.Text = "";
                this.Page.SetFocus(tbAddDepartment);
            }
        }
        /// <summary>
        /// Binds the whole dataset from selectdepartment to the grid. On failure it shows the alert
        /// and does not rebind the grid.
        /// </summary>
        private void viewdepartment()
        {
            dsinfo = departBLL.selectdepartment();
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
        }
        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            if (mg.mgrank.Contains("超级管理员") == true)
            {
                // The name to delete is read from the Vdep label in cell 1 of the deleted row and
                // passed to deldepartment as the key.
                string Vdep = ((Label)GridView1.Rows[e.RowIndex].Cells[1].FindControl("Vdep")).Text;
                trinfo = departBLL.deldepartment(Vdep);
                if (trinfo.strException == null)
                {
                    // After a delete with no exception, if the staff lookup for the "未设置"
                    // department returns more than zero, a department with that name is inserted
                    // again.
                    if (staffBLL.selectconnDepartment("未设置") > 0)
                    {
                        trinfo = departBLL.insdepartment("未设置");
                    }
                }
            }
            // The grid is rebound whether or not the delete ran, so a refused or failed delete
            // just redraws the current list.
            viewdepartment();
        }
        protected void GridView1_RowEditing(object sender, GridViewEditEventArgs e)
        {
            // Setting EditIndex and rebinding puts the clicked row into its edit template. Cancel
            // uses -1 to return every row to display mode.
            GridView1.EditIndex = e.NewEditIndex;
            viewdepartment();
        }
        protected void GridView1_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            GridView1.EditIndex = -1;
            viewdepartment();
        }
        protected void GridView1_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            TextBox tbTitle = (TextBox)GridView1.Rows[e.RowIndex].FindControl("tbTitle");
            TextBox etbRemarks = (TextBox)GridView1.Rows[e.RowIndex].FindControl("etbRemarks");
            if (Session["mg"] == null)
            {
                Response.Redirect("default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            if (mg.mgrank.Contains("超级管理员") == true)
            {
                // lbEdep holds the current name and tbEdep the edited one. updatedepartment
                // receives them old-then-new, e.g. ("Sales", "Marketing").
                string Hdep = ((Label)GridView1.Rows[e.RowIndex].FindControl("lbEdep")).Text;
                string Edep = ((TextBox)GridView1.Rows[e.RowIndex].FindControl("tbEdep")).Text;
                trinfo = departBLL.updatedepartment(Hdep, Edep);
            }
            // Edit mode is left and the grid redrawn even when the rank check fails or the update
            // reports an error.
            GridView1.EditIndex = -1;
            viewdepartment();
        }
    }
}
