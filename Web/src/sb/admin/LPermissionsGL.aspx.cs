/*
 * Lets an administrator list, grant and remove staff permission entries for the role held in
 * strRole, scoped to the department selected in the drop-down. Page_Load sends requests without
 * the "mg" session value to the login page and stops requests without admin rank; on first load it
 * fills the departments and binds the grid. Search looks up a name for the typed staff number and
 * reveals it, the grant button inserts that number, and row deletion removes by the first cell's
 * text. Every data change rebinds through ShowGv, which also clears the search inputs.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.sb.admin
{
    public class LPermissionsGL : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected LinkButton lbtGL;
        protected LinkButton lbtLB;
        protected LinkButton lbtSH;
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

        private readonly LsClass LsC = new LsClass();
        private readonly LSStaff staffBLL = new LSStaff();
        private readonly LSPermission lsPermissionBLL = new LSPermission();
        private TransitInfo trinfo = new TransitInfo();
        private Mg mg = new Mg();
        /// <summary>
        /// Serves both as the permission type passed to the BLL calls and, joined with the admin
        /// suffix, as the rank text HasAdminRank accepts.
        /// </summary>
        private readonly string strRole = "设备";//类型
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            //确认管理员权限
            if (!HasAdminRank())
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/Main.aspx'</script>");
                // Returning here skips the first-load department fill and grid binding.
                return;
            }
            if (!Page.IsPostBack)
            {
                LsC.SetDepAll(ddlDepartment);
                ShowGv();
            }
        }

        /// <summary>
        /// Passes when the rank equals the super-admin string exactly or contains strRole plus the
        /// admin suffix, e.g. a rank containing "设备管理员"; a null session object or rank fails.
        /// </summary>
        private bool HasAdminRank()
        {
            return mg != null && mg.MgRank != null
                && (string.Equals(mg.MgRank, "超级管理员", StringComparison.Ordinal) || mg.MgRank.Contains(strRole + "管理员"));
        }

        /// <summary>
        /// The grid depends on the current department text, so every change to department or data
        /// calls this; it also resets the staff search panel.
        /// </summary>
        private void ShowGv()
        {
            gv.DataSource = lsPermissionBLL.SelectPermission(strRole, ddlDepartment.Text);
            gv.DataBind();

            RestStaff();
        }
        protected void GvRowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Each postback handler rechecks rank because postbacks run separately from the
            // first-load check.
            if (!HasAdminRank())
            {
                return;
            }
            // The first column's text is the value handed to Del; GvRowCreated only hides that
            // column.
            trinfo = lsPermissionBLL.Del(gv.Rows[e.RowIndex].Cells[0].Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
            }
            else
            {
                // The grid refreshes only when Del reports at least one affected row; zero rows
                // leaves it unchanged with no message.
                if (trinfo.SuccessRows > 0)
                {
                    ShowGv();
                }
            }
        }
        protected void GvRowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Widths split evenly by integer division over all cells, hidden first cell included;
            // e.g. 6 cells give 16% each and the remaining 4% is unassigned.
            int cellW = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + cellW.ToString(mg.Cu()) + "%");
            }
        }
        protected void DdlDepartmentSelectedIndexChanged(object sender, EventArgs e)
        {
            if (!HasAdminRank())
            {
                return;
            }
            ShowGv();
        }
        protected void LbtGLClick(object sender, EventArgs e)
        {
            LinkButton lb = (LinkButton)sender;
            // The ID's first three characters are dropped and the rest names the target page, e.g.
            // lbtLB redirects to LPermissionsLB.aspx; IDs of three or fewer characters do nothing.
            if (lb != null && lb.ID.Length > 3)
            {
                Response.Redirect("LPermissions" + lb.ID.Substring(3, lb.ID.Length - 3) + ".aspx");
            }
        }
        protected void BtCheckerGradeClick(object sender, EventArgs e)
        {
            if (!HasAdminRank())
            {
                return;
            }
            if (string.IsNullOrWhiteSpace(tbAdd.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请输入人员编号')</script>");
                return;
            }
            // Inserts the trimmed number for this role and the selected department; on an
            // exception the inputs stay filled so the entry can be retried.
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
            if (!HasAdminRank())
            {
                return;
            }
            if (!string.IsNullOrWhiteSpace(tbAdd.Text))
            {
                string staffname = staffBLL.GetStaffName(tbAdd.Text.Trim());
                // A non-blank name fills the labels, shows the panel and moves focus to the grant
                // button; a blank one clears everything through RestStaff.
                if (!string.IsNullOrWhiteSpace(staffname))
                {
                    lbStaffnumbernote.Text = "人员编号：";
                    lbStaffnumber.Text = tbAdd.Text.Trim();
                    lbStaffnamenote.Text = "员工姓名：";
                    lbStaffname.Text = staffname;
                    spaninfo.Visible = true;
                    Page.SetFocus(btCheckergrade);
                }
                else
                {
                    RestStaff();
                }
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有查到此员工。')</script>");
            }
        }
        /// <summary>
        /// Empties the input and labels, hides the info panel and returns focus to the input box.
        /// </summary>
        private void RestStaff()
        {
            tbAdd.Text = "";
            lbStaffnumbernote.Text = "";
            lbStaffnumber.Text = "";
            lbStaffnamenote.Text = "";
            lbStaffname.Text = "";
            Page.SetFocus(tbAdd);
            spaninfo.Visible = false;
        }
    }
}
