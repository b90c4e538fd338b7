/*
 * Lets a signed-in user grant and revoke the "申请" role for staff, each grant carrying a rank and
 * an optional quota amount. The first load fills the department list from the session user's id
 * and shows existing grants. An add checks the staff member's department against that list and
 * parses the quota before Ins stores it. A delete passes the hidden row key to Del. After each
 * successful change or department switch, ShowPermission redraws the grid for this role.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.cg.show.permissions
{
    public partial class PermissionsSQ : System.Web.UI.Page
    {
        /// <summary>
        /// Quota sent to Ins; a page object is created per request, so this starts at 0 each time
        /// and stays 0 when the quota box is empty.
        /// </summary>
        int nQuota = 0;
        readonly GARTATRO.BLL.LSStaff staffBLL = new GARTATRO.BLL.LSStaff();
        readonly CG.BLL.CGPermissioncCategories permissionBLL = new CG.BLL.CGPermissioncCategories();
        /// <summary>
        /// Result of the last Ins or Del; a non-null StrException is shown to the user and stops
        /// further steps.
        /// </summary>
        GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        readonly CgClass CgC = new CgClass();
        /// <summary>
        /// The one role this page manages, passed to every Ins and ShowPermission call.
        /// </summary>
        readonly string strRole = "申请";
        protected void Page_Load(object sender, EventArgs e)
        {
            // Only the first request loads the session user and the department list.
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }
                else
                {
                    mg = (GARTATRO.Model.Mg)Session["mg"];
                }
                CgC.SetDepAll(ddlDepartment, mg.MgId);
                // A user without departments is redirected to the desk page.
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
            string staffnumber = tbStaffnumber.Text.Trim();
            if (string.IsNullOrWhiteSpace(staffnumber))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请输入人员编号')</script>");
                return;
            }
            string dep = staffBLL.GetStaffDep(staffnumber);
            // GetStaffDep returning blank means the staff number is not known.
            if (string.IsNullOrWhiteSpace(dep))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('人员编号有误')</script>");
                return;
            }
            bool f = false;
            // "所有" as the first item's value lets any staff member through; otherwise the staff
            // member's department must match a listed value, e.g. "D2" passes only if "D2" is an
            // item.
            if (ddlDepartment.Items[0].Value == "所有")
            {
                f = true;
            }
            else
            {
                for (int i = 0; i < ddlDepartment.Items.Count; i++)
                {
                    if (dep == ddlDepartment.Items[i].Value)
                    {
                        f = true;
                        break;
                    }
                }
            }
            if (!f)
            {
                // Encoded so that quotes in the typed number cannot end the alert's string.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('您没有权限对" + System.Web.HttpUtility.JavaScriptStringEncode(staffnumber) + "进行设置')</script>");
                return;
            }
            else
            {
                // The quota is optional: "1500" becomes 1500, while "12.5" or a value beyond Int32
                // makes Convert.ToInt32 throw and the user is asked for a valid amount.
                if (!string.IsNullOrWhiteSpace(tbQuotaApp.Text))
                {
                    try
                    {
                        nQuota = Convert.ToInt32(tbQuotaApp.Text.Trim());
                    }
                    catch
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请输入正确的额度')</script>");
                        return;
                    }
                }
                // Stores rank, role, selected department and quota; the department is the selected
                // one, not necessarily the staff member's own.
                trinfo = permissionBLL.Ins(staffnumber, ddlRank.SelectedItem.Value, strRole, ddlDepartment.SelectedItem.Value, nQuota);
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
                // On success, the grid is refreshed and the number box is cleared and focused.
                CgC.ShowPermission(strRole, ddlDepartment.SelectedItem.Value, gvList);
                tbStaffnumber.Text = "";
                Page.SetFocus(tbStaffnumber);
            }
        }
        protected void GvListRowDeleting(object sender, System.Web.UI.WebControls.GridViewDeleteEventArgs e)
        {
            // Cell 0 holds the key that Del expects; GvListRowCreated hides it.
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
            // Hides the key cell in header and data rows alike.
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer width per cell counting the hidden one: 7 cells give 14% each.
            int w = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + w.ToString() + "%");
            }
        }

        protected void DdlDepartmentSelectedIndexChanged(object sender, EventArgs e)
        {
            // Shows grants for the newly selected department.
            CgC.ShowPermission(strRole, ddlDepartment.SelectedItem.Value, gvList);
        }
    }
}
