/*
 * Lets a manager view, add and delete permission entries for one module and one subordinate
 * department. The module comes from the role query code, which Page_Load turns into a label.
 * Access is allowed only for a rank containing 超级管理员 or the label followed by 管理员. On the first
 * load the department list is filled before the grid, because showgv reads the selected
 * department. Each postback handler checks the rank again through hasRight before it calls
 * LS_Permission, then rebinds the grid so it shows the stored entries.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.admin
{
    /// <summary>
    /// 模块权限管理
    /// </summary>
    public partial class login_permissions : System.Web.UI.Page
    {
        GARTATRO.BLL.LS_Permission lsPermissionBLL = new GARTATRO.BLL.LS_Permission();
        GARTATRO.BLL.LS_Departmentandpost departBLL = new GARTATRO.BLL.LS_Departmentandpost();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            //判断所属机构，显示权限
            if (Session["mg"] == null)
            {Response.Redirect("/admin/default.aspx");}
            mg = (GARTATRO.Model.mg)Session["mg"];

            // Without a role query value the page does nothing at all, so the grid stays empty.
            if (Request.QueryString["role"] != null)
            {
                switch (Request.QueryString["role"])
                {
                    case "gz":
                        lbRole.Text = "工资"; break;
                    case "sb":
                        lbRole.Text = "设备"; break;
                    case "wx":
                        lbRole.Text = "维修"; break;
                    case "kq":
                        lbRole.Text = "考勤"; break;
                    case "rl":
                        lbRole.Text = "人力资源"; break;
                    case "kh":
                        lbRole.Text = "考核"; break;
                    case "dc":
                        lbRole.Text = "问卷"; break;
                    case "sy":
                        lbRole.Text = "教务"; break;
                    case "cg":
                        lbRole.Text = "采购"; break;
                    case "ys":
                        lbRole.Text = "文印"; break;
                    default:
                        break;
                }
                // For example role=gz sets the label to 工资, so a rank containing 工资管理员 passes. An
                // unknown code leaves the label text unchanged.
                if(!mg.mgrank.Contains("超级管理员")&&!mg.mgrank.Contains(lbRole.Text+"管理员"))
                    {
                        Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>"); Response.End();
                    }
                // On postbacks the label, list and grid keep their values, so only the first
                // request loads them.
                if (!Page.IsPostBack)
                {
                    viewdepartment(); 
                    showgv();
                }
            }

        }
        private void showgv()        {
            if (!string.IsNullOrWhiteSpace(lbRole.Text))
            {
                // The selected department text, including the leading 所有 entry, is passed together
                // with the module label.
                dsinfo = lsPermissionBLL.selectPermission(lbRole.Text, ddlDepartment.Text);
                if (dsinfo.strException != null)
                { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
                gv.DataSource = dsinfo.ds;
                gv.DataBind();
            }

        }
        //显示下属机构
         private void viewdepartment()
        {
            dsinfo = departBLL.selectdepartment();
            if (dsinfo.strException != null)
            { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
            ddlDepartment.DataSource = dsinfo.ds.Tables[0];
            ddlDepartment.DataTextField = "department";
            ddlDepartment.DataBind();
            // 所有 is added after binding, so it stays at index 0 and is selected by default.
            ddlDepartment.Items.Insert(0, "所有");
        }
         /// <summary>
         /// Checks the rank against the current label again, so an event handler does nothing if
         /// the session has ended or the rank no longer matches.
         /// </summary>
         private bool hasRight()
         {
             if (Session["mg"] == null) return false;
             GARTATRO.Model.mg cur = (GARTATRO.Model.mg)Session["mg"];
             return cur.mgrank.Contains("超级管理员") || cur.mgrank.Contains(lbRole.Text + "管理员");
         }
         protected void gv_RowDeleting(object sender, GridViewDeleteEventArgs e)
         {
             if (!hasRight()) return;

             // The key is read from the text of the hidden first cell of the clicked row.
             trinfo = lsPermissionBLL.delPermission(gv.Rows[e.RowIndex].Cells[0].Text);
             if (trinfo.strException != null)
             { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); return; }
             // The grid is refreshed only when at least one row was deleted.
             if (trinfo.rowsnum > 0)
             { showgv(); }
         }
         protected void gv_RowCreated(object sender, GridViewRowEventArgs e)
         {
             // Hides the first column in every row, including header and footer. The cell is still
             // bound, so deletion can read its text.
             e.Row.Cells[0].Visible = false;
         }
        protected void btAdd_Click(object sender, EventArgs e)
         {
             if (!hasRight()) return;
             if (!string.IsNullOrWhiteSpace(lbRole.Text))
             {
                 // 所有 is not a real department, so a new entry needs a concrete one.
                 if (string.Equals(ddlDepartment.Text, "所有", StringComparison.Ordinal))
                 {
                     this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请先选择下属机构')</script>"); return;
                 }
                 if (string.IsNullOrWhiteSpace(tbAdd.Text))
                 {
                     this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请输入人员编号')</script>"); return;
                 }
                 trinfo = lsPermissionBLL.insPermission(tbAdd.Text.Trim(), lbRole.Text, ddlDepartment.Text);
                 if (trinfo.strException != null)
                 { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); return; }
                 // The grid is rebound first, then the box is cleared and focused for the next
                 // number.
                 showgv();
                 tbAdd.Text = "";
                 this.Page.SetFocus(tbAdd);
             }
         }
         protected void ddlDepartment_SelectedIndexChanged(object sender, EventArgs e)
         {
             showgv();
         }

    }
}
