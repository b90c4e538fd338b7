namespace Web.cg.show
{
    public partial class maintenanceadd
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.Panel plZong;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.Panel plAdd;
        protected global::System.Web.UI.WebControls.DropDownList ddlApp;
        protected global::System.Web.UI.WebControls.TextBox tbMaintenanceCom;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator9;
        protected global::System.Web.UI.WebControls.TextBox tbMaintenanceEnddate;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator12;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator5;
        protected global::System.Web.UI.WebControls.TextBox tbMaintenanceContacts;
        protected global::System.Web.UI.WebControls.TextBox tbMaintenanceTel;
        protected global::System.Web.UI.WebControls.Button btAdd;
        protected global::System.Web.UI.WebControls.Panel plUP;
        protected global::System.Web.UI.WebControls.Label lbappiouid;
        protected global::System.Web.UI.WebControls.Label lbTitle;
        protected global::System.Web.UI.WebControls.TextBox tbupmaintenanceenddate;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;
        protected global::System.Web.UI.WebControls.TextBox tbupmaintenancecom;
        protected global::System.Web.UI.WebControls.TextBox tbupmaintenancecontacts;
        protected global::System.Web.UI.WebControls.TextBox tbupmaintenancetel;
        protected global::System.Web.UI.WebControls.DropDownList ddlState;
        protected global::System.Web.UI.WebControls.Button btUp;
        protected global::System.Web.UI.WebControls.Button btBack;
    }
}
