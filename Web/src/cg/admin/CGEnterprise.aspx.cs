/*
 * Lists procurement enterprise records by department for a signed-in administrator and lets them
 * delete records from the list. Page_Load runs the session and "采购" permission checks on every
 * request. Only the first request fills the department dropdown and the list. ViewList reloads the
 * list through the BLL after a department change or a deletion. It keeps the current department
 * filter each time.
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
    public partial class CGEnterprise : System.Web.UI.Page
    {
        readonly LsClass LsC = new LsClass();

        readonly CgEnterprise CgEnterpriseBLL = new CgEnterprise();

        TransitInfo trinfo = new TransitInfo();
        DataSetInfo dsinfo = new DataSetInfo();
        Mg mg = new Mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {

                Response.Redirect("/admin/Default.aspx");
            }
            // Response.Redirect(string) ends the response, so this cast only runs when a session
            // exists.
            mg = (Mg)Session["mg"];
            LsC.PermissionsAdmin(Page, "采购", mg.MgLogin, mg.MgRank);

            if (!Page.IsPostBack)
            {
                LsC.SetDepAll(DdlDepartment);
                ViewList();
            }
        }
        private void ViewList()
        {
            // "所有" is the value SetDepAll gives its every-department item (its text is 所有机构).
            if (DdlDepartment.SelectedItem.Value.Equals("所有"))
            {
                dsinfo = CgEnterpriseBLL.Select();
            }
            else
            {
                // Departments are matched by their display text, while the all-departments case is
                // tested on the item's value.
                dsinfo = CgEnterpriseBLL.Select(DdlDepartment.SelectedItem.Text);
            }


            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>"); return;
            }

            // The list binds only the first table of the result.
            DataList1.DataSource = dsinfo.Ds.Tables[0];
            DataList1.DataBind();
        }
        protected void DdlDepartment_SelectedIndexChanged(object sender, EventArgs e)
        {
            ViewList();
        }
        protected void DataList1ItemCommand(object source, DataListCommandEventArgs e)
        {
            // Id is read before the command name is checked, so every command's item needs an lbId
            // label.
            string Id = ((Label)e.Item.FindControl("lbId")).Text;
            if (e.CommandName == "delete")
            {
                // On failure the alert is shown and the list is left unchanged. On success
                // ViewList reloads it under the same filter.
                trinfo = CgEnterpriseBLL.Del(Id);
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>"); return;
                }
                ViewList();
            }
        }
    }
}
