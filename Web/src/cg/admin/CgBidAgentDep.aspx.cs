/*
 * Lists bid agencies for one department in a DataList and deletes entries from it through
 * CGBidAgent. On the first request, the department drop-down is filled with LsC.SetDepAll before
 * the list is bound, because ShowBidAgent reads the selected item. Changing the department or
 * deleting an item rebinds the list.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;



using GARTATRO.Model;
using CG.BLL;

namespace Web.cg.admin
{
    public partial class CgBidAgentDep : System.Web.UI.Page
    {
        TransitInfo trinfo = new TransitInfo();
        readonly CGBidAgent bidagentBLL = new CGBidAgent();
        Mg mg = new Mg();
        readonly LsClass LsC = new LsClass();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {

                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            LsC.PermissionsAdmin(Page, "采购", mg.MgLogin, mg.MgRank);

            // Only the first request fills the drop-down and binds; later binds come from the
            // handlers below.
            if (!Page.IsPostBack)
            {
                LsC.SetDepAll(DdlDepartment);
                ShowBidAgent();
            }
        }

        private void ShowBidAgent()
        {

            // The department filter uses the selected item's value ("所有" for every department). The DelDep
            // result is not checked for a failure to load.
            DataList1.DataSource = bidagentBLL.SelectDep(DdlDepartment.SelectedItem.Value);
            DataList1.DataBind();
        }
        protected void DdlDepartment_SelectedIndexChanged(object sender, EventArgs e)
        {
            ShowBidAgent();
        }
        protected void DataList1ItemCommand(object source, DataListCommandEventArgs e)
        {
            // The id is read from the item's lbId label before the command name is checked; only
            // the "delete" command does anything with it.
            String id = ((Label)e.Item.FindControl("lbId")).Text;
            if (e.CommandName == "delete")
            {
                trinfo = bidagentBLL.DelDep(id);
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>"); return;
                }
                // Rebinds with the department still selected, so the deleted item drops out of the
                // current view.
                ShowBidAgent();
            }
        }
    }
}
