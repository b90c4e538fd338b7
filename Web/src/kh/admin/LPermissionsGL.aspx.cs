/*
 * Manages who holds the "考核" role permission in each department: it lists holders, adds a staff
 * member by number, and deletes rows. Page_Load requires a session "mg" object and a passing
 * LsC.PermissionsAdmin check; on the first load it fills the department list and binds the grid.
 * Adding inserts a permission for the typed number under strRole and the selected department, and
 * deleting removes a row by its hidden first column. Both rebind through ShowGv, which also clears
 * the staff lookup area.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Web.kh.admin
{
    public class LPermissionsGL : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected DropDownList ddlDepartment;
        protected TextBox tbAdd;
        protected Button btsearchStaff;
        protected HtmlGenericControl spaninfo;
        protected Label lbStaffnumbernote;
        protected Label lbStaffnumber;
        protected Label lbStaffnamenote;
        protected Label lbStaffname;
        protected Button btCheckergrade;
        protected GridView gv;

        readonly LsClass LsC = new LsClass();
        readonly GARTATRO.BLL.LSStaff staffBLL = new GARTATRO.BLL.LSStaff();
        readonly GARTATRO.BLL.LSPermission lsPermissionBLL = new GARTATRO.BLL.LSPermission();
        GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        readonly string strRole = "考核";

        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect with one argument ends the response, so the cast below never runs
            // without a session object.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            LsC.PermissionsAdmin(Page, "考核", mg.MgLogin, mg.MgRank);//权限验证
            if (!Page.IsPostBack)
            {
                // The department list and grid are filled only on the first load, so postbacks
                // keep the selected department.
                LsC.SetDepAll(ddlDepartment);
                ShowGv();
            }
        }
        /// <summary>
        /// 查询权限后绑定
        /// </summary>
        private void ShowGv()
        {
            // Selects holders of this role in the department currently chosen in the dropdown.
            gv.DataSource = lsPermissionBLL.SelectPermission(strRole, ddlDepartment.Text);
            gv.DataBind();
            // Rebinding always clears the lookup fields and hides the staff panel.
            RestStaff();
        }

        protected void GvRowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // The first cell holds the key passed to Del; GvRowCreated hides that column from
            // display.
            trinfo = lsPermissionBLL.Del(gv.Rows[e.RowIndex].Cells[0].Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // Rebinds only when at least one row was removed.
            if (trinfo.SuccessRows > 0)
            {
                ShowGv();
            }
        }

        protected void GvRowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer percentage per column, with the hidden column included in the count: 4 cells
            // give 25% each, and 3 cells give 33% each.
            Int32 itdh = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + itdh.ToString(mg.Cu()) + "%");
            }
        }

        protected void DdlDepartmentSelectedIndexChanged(object sender, EventArgs e)
        {
            ShowGv();
        }

        protected void LbtGLClick(object sender, EventArgs e)
        {
            // Shared by several link buttons: the ID's first three characters are dropped and the
            // rest names the target page, so an ID of "lbtGL" redirects to LPermissionsGL.aspx.
            LinkButton btn = (LinkButton)sender;
            if (btn != null && btn.ID.Length > 3)
            {
                Response.Redirect("LPermissions" + btn.ID.Substring(3, btn.ID.Length - 3) + ".aspx");
            }
        }

        protected void BtCheckerGradeClick(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(tbAdd.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请输入人员编号')</script>");
                return;
            }
            // The permission is added for the trimmed staff number under this page's role and the
            // selected department; any error text is shown in an alert and the grid is left as it
            // was.
            trinfo = lsPermissionBLL.Ins(tbAdd.Text.Trim(), strRole, ddlDepartment.Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            ShowGv();
        }

        protected void BtSearchStaffClick(object sender, EventArgs e)
        {
            // Blank input shows the "not found" alert, while an unknown staff number quietly
            // clears the panel through RestStaff.
            if (!string.IsNullOrWhiteSpace(tbAdd.Text))
            {
                string tempName = staffBLL.GetStaffName(tbAdd.Text.Trim());
                if (!string.IsNullOrWhiteSpace(tempName))
                {
                    lbStaffnumbernote.Text = "人员编号：";
                    lbStaffnumber.Text = tbAdd.Text.Trim();
                    lbStaffnamenote.Text = "员工姓名：";
                    lbStaffname.Text = tempName;
                    spaninfo.Visible = true;
                    // Moves focus to the add button so the user can confirm the person just found.
                    this.Page.SetFocus(btCheckergrade);
                }
                else
                {
                    RestStaff();
                }
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有查到此员工。')</script>");
            }
        }

        private void RestStaff()
        {
            tbAdd.Text = "";
            lbStaffnumbernote.Text = "";
            lbStaffnumber.Text = "";
            lbStaffnamenote.Text = "";
            lbStaffname.Text = "";
            this.Page.SetFocus(tbAdd);
            spaninfo.Visible = false;
        }
    }
}
