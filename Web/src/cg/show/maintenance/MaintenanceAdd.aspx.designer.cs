namespace Web.cg.show.maintenance
{
    public partial class MaintenanceAdd
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink2;
        protected global::System.Web.UI.WebControls.DropDownList ddlApp;
        protected global::System.Web.UI.WebControls.TextBox tbMaintenanceCom;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator9;
        protected global::System.Web.UI.WebControls.TextBox tbMaintenanceEnddate;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator12;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator5;
        protected global::System.Web.UI.WebControls.TextBox tbMaintenanceContacts;
        protected global::System.Web.UI.WebControls.TextBox tbMaintenanceTel;
        protected global::System.Web.UI.WebControls.Button btAdd;
    }
}
