namespace Web.cg.show.maintenance
{
    public partial class MaintenanceDetailsAdd
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.Panel plZong;
        protected global::System.Web.UI.WebControls.LinkButton LinkButton2;
        protected global::System.Web.UI.WebControls.Label lbConid;
        protected global::System.Web.UI.WebControls.Label lbConname;
        protected global::System.Web.UI.WebControls.TextBox tbTitle;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator9;
        protected global::System.Web.UI.WebControls.HiddenField HiddenField1;
        protected global::System.Web.UI.WebControls.Button BtGoAtt;
        protected global::System.Web.UI.WebControls.Button btAddNotice;
    }
}
