/*
 * Maintains which staff hold the "竞争性采购" role in the departments the current user may manage.
 * SetDepAll fills ddlDepartment for the user, and ShowPermission rebinds gvList for the selected
 * department after the first load, every add and delete, and every department change. Adding a
 * staff member checks that the number exists and belongs to one of the user's departments before
 * Ins writes it with the chosen rank.
 */
using System;
using GARTATRO.BLL;
using GARTATRO.Model;
using CG.BLL;

namespace Web.cg.show.permissions
{
    public partial class PermissionsZB : System.Web.UI.Page
    {
        private readonly LSStaff staffBLL = new LSStaff();
        private readonly CGPermissioncCategories permissionBLL = new CGPermissioncCategories();
        private TransitInfo trinfo = new TransitInfo();
        private Mg mg = new Mg();
        private readonly string strRole = "竞争性采购";
        private readonly CgClass CgC = new CgClass();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null) { Response.Redirect("/Default.aspx"); }
                mg = (Mg)Session["mg"];

                // With no departments to choose from, the user is sent to the desk page instead of
                // seeing the grid.
                CgC.SetDepAll(ddlDepartment, mg.MgId);
                if (ddlDepartment.Items.Count > 0)
                {
                    CgC.ShowPermission(strRole, ddlDepartment.SelectedItem.Value, gvList);
                }
                else
                {
                    Response.Redirect("/cg/show/Desk.aspx");
                }
            }
        }

        protected void BtAddClick(object sender, EventArgs e)
        {
            string strStaffnumber = tbStaffnumber.Text.Trim();
            if (string.IsNullOrWhiteSpace(strStaffnumber))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请输入人员编号')</script>");
                return;
            }
            string depstr=staffBLL.GetStaffDep(strStaffnumber);
            // A blank department from GetStaffDep is treated as an unknown staff number.
            if (string.IsNullOrWhiteSpace(depstr))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('人员编号有误')</script>");
                return;
            }
            bool blpanduan=false;
            // If the first item's value is "所有", any staff member may be added. Otherwise the
            // staff member's department must exactly equal one of the listed values, and a staff
            // member from an unlisted department is refused.
            if (string.Equals(ddlDepartment.Items[0].Value, "所有", StringComparison.Ordinal))
            {
                blpanduan = true;
            }
            else
            {
                for (var iii = 0; iii < ddlDepartment.Items.Count; iii++)
                {
                    if (string.Equals(depstr, ddlDepartment.Items[iii].Value, StringComparison.Ordinal))
                    {
                        blpanduan = true; break;
                    }
                }
            }
            if (!blpanduan)
            {
                // The staff number is JavaScript-encoded before it goes into the alert string.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('您没有权限对" + System.Web.HttpUtility.JavaScriptStringEncode(strStaffnumber) + "进行设置')</script>");
                return;
            }
            // Grants the role in the department selected in the dropdown, which can differ from
            // the staff member's own department, with the chosen rank and 0 as the last argument.
            trinfo = permissionBLL.Ins(strStaffnumber, ddlRank.SelectedItem.Value, strRole, ddlDepartment.SelectedItem.Value, 0);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            CgC.ShowPermission(strRole, ddlDepartment.SelectedItem.Value, gvList);
            // Clears the box and puts the focus back on it for the next entry.
            tbStaffnumber.Text = "";
            Page.SetFocus(tbStaffnumber);
        }

        protected void GvListRowDeleting(object sender, System.Web.UI.WebControls.GridViewDeleteEventArgs e)
        {
            // The text of cell 0 is the key passed to Del; that cell is hidden by
            // GvListRowCreated.
            trinfo = permissionBLL.Del(gvList.Rows[e.RowIndex].Cells[0].Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            CgC.ShowPermission(strRole, ddlDepartment.SelectedItem.Value, gvList);
        }

        protected void GvListRowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            // Cell 0 is hidden but still counted below, so the visible widths add up to less than
            // 100%; with 4 cells, the three visible ones get 25% each, 75% in total.
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");//单词间换行
            int intCell = (100 / e.Row.Cells.Count);
            for (var i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + intCell.ToString(mg.Cu()) + "%");
            }
        }

        protected void DdlDepartmentSelectedIndexChanged(object sender, EventArgs e)
        {
            CgC.ShowPermission(strRole, ddlDepartment.SelectedItem.Value, gvList);
        }
    }
}
