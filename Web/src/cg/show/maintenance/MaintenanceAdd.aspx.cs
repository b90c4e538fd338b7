/*
 * Lets a staff member with the right permission category add a maintenance record for one of their
 * applications. Page_Load checks the session and the permission, and on first load ShowApp fills
 * the application dropdown for the current user. ShowContract then fills the company, end date,
 * contact and phone from that application's contract. BtAddClick checks the company and end date,
 * parses the date, inserts the record with a fixed status, clears the fields and calls ShowApp
 * again to rebuild the list. Each handler reads the user object from Session["mg"] rather than
 * keeping it between requests.
 */
using System;
using GARTATRO.Model;
using System.Data;

namespace Web.cg.show.maintenance
{
    public partial class MaintenanceAdd : System.Web.UI.Page
    {
        /// <summary>
        /// Holds the result of the insert; a non-null StrException is treated as failure and shown
        /// in an alert.
        /// </summary>
        TransitInfo trinfo = new TransitInfo();
        Mg mg = new Mg();

        readonly CG.BLL.CGApplication ApplicationBLL = new CG.BLL.CGApplication();
        readonly CG.BLL.CGPermissioncCategories CGPermissioncCategoriesBLL = new CG.BLL.CGPermissioncCategories();
        readonly CG.BLL.CGContract ContractBLL = new CG.BLL.CGContract();
        readonly CG.BLL.CGMaintenance MaintenanceBLL = new CG.BLL.CGMaintenance();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // The permission check runs on every request, postbacks included, and Response.End
            // stops the page once the alert-and-redirect script is written.
            if (!CGPermissioncCategoriesBLL.ExistStaff(mg.MgId, "采购"))
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                Response.End();
            }
            // Binding only on first load lets postbacks keep the dropdown selection and typed text
            // from view state.
            if (!this.Page.IsPostBack)
            {
                ShowApp();
            }
        }

        void ShowApp()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            ddlApp.DataSource = ApplicationBLL.SelectMaintenance(mg.MgId);
            ddlApp.DataTextField = "title";
            ddlApp.DataValueField = "appiouid";
            ddlApp.DataBind();
            // ShowContract is only called when the list has items; an empty list gets an alert
            // that navigates to MaintenanceList.aspx instead.
            if (ddlApp.Items.Count > 0)
            {
                ShowContract();
            }
            else
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('目前没有待添加的项目。');window.location.href='MaintenanceList.aspx'</script>");
            }
        }
        protected void DdlAppSelectedIndexChanged(object sender, EventArgs e)
        {
            ShowContract();
        }
        void ShowContract()
        {
            DataTable dt = ContractBLL.Select(ddlApp.SelectedValue);
            // With no contract row, the text boxes keep whatever they already held, such as values
            // from a previously selected application.
            if (dt.Rows.Count > 0)
            {
                tbMaintenanceCom.Text = dt.Rows[0]["company"].ToString();
                // The end date is only overwritten when the contract has a non-blank one, while
                // company, contact and phone are always overwritten.
                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["enddate"].ToString()))
                {
                    tbMaintenanceEnddate.Text = dt.Rows[0]["enddate"].ToString();
                }
                tbMaintenanceContacts.Text = dt.Rows[0]["consigner"].ToString();
                tbMaintenanceTel.Text = dt.Rows[0]["tel"].ToString();
            }
        }
        /// <summary>
        /// 提交
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtAddClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            if (string.IsNullOrWhiteSpace(tbMaintenanceCom.Text))
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填入维保机构名称')</script>");
                return;
            }
            if (string.IsNullOrWhiteSpace(tbMaintenanceEnddate.Text))
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('维保结束时间不能为空，长期或不定期填“9999-12-31”')</script>");
                return;
            }
            DateTime mend;
            try
            {
                // Parses with the format provider from mg.Cu(); any conversion exception is caught
                // and reported as a bad date format.
                mend = Convert.ToDateTime(tbMaintenanceEnddate.Text.Trim(),mg.Cu());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('维保结束时间格式不正确。')</script>");
                return;
            }
            // Passes both the selected value and the visible text of the application, the trimmed
            // fields and a fixed status string.
            trinfo =MaintenanceBLL.Ins(ddlApp.SelectedValue,ddlApp.SelectedItem.Text,tbMaintenanceCom.Text.Trim(), mend,tbMaintenanceContacts.Text.Trim(),tbMaintenanceTel.Text.Trim(), "维保中", mg.MgId, mg.MgName);
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // The fields are cleared before ShowApp so a blank contract end date does not leave
            // the previous entry in place.
            tbMaintenanceCom.Text = "";
            tbMaintenanceEnddate.Text = "";
            tbMaintenanceContacts.Text = "";
            tbMaintenanceTel.Text = "";
            ShowApp();
        }
    }
}
