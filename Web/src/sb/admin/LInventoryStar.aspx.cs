/*
 * Generates inventory count records for one category or for the "所有" entry. Page_Load checks the
 * session manager and rights, then fills the category dropdown on the first load. The generate
 * button passes the selected value to the inventory layer and alerts either the returned error
 * text or success.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using GARTATRO.Model;
using GARTATRO.BLL;
using System.Data.SqlClient;

namespace Web.sb.admin
{
    public partial class LInventoryStar : System.Web.UI.Page
    {

        private readonly SB.BLL.SBSystem sb_systemBLL = new SB.BLL.SBSystem();
        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();
        private Mg mg = new Mg();
        private readonly LsClass LsC = new LsClass();
        private readonly SB.BLL.SBInventory sb_inventoryBLL = new SB.BLL.SBInventory();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {

                this.Response.Redirect("/admin/Default.aspx");
            }

            // Rights are checked on every request, so the generate postback is covered as well.
            mg = (Mg)Session["mg"];
            LsC.PermissionsAdmin(this.Page, "设备", mg.MgLogin, mg.MgRank);
            if (!this.Page.IsPostBack)
            {
                dsinfo = sb_systemBLL.SelectCategories();
                // If categories can't be read, the error is alerted and the dropdown is left
                // unfilled.
                if (dsinfo.StrException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                    return;
                }

                ddlCategories.DataSource = dsinfo.Ds.Tables[0];
                ddlCategories.DataTextField = "categories";
                ddlCategories.DataValueField = "number";
                ddlCategories.DataBind();
                // Inserted at index 0, so "所有" is the selection on a fresh page.
                ddlCategories.Items.Insert(0,"所有");

            }
        }



        /// <summary>
        /// Creates count records for the chosen category, where index 0 "所有" passes its own text as
        /// the value, and reports success only when no exception text comes back.
        /// </summary>
        protected void BtShengchengClick(object sender, EventArgs e)
        {
            // The returned TransitInfo is kept in trinfo, and only its StrException is read here.
            trinfo=sb_inventoryBLL.Inventory(ddlCategories.SelectedItem.Value);
            if (trinfo.StrException!= null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('生成成功。')</script>");

        }
    }
}
