namespace Web.cg.show.maintenance
{
    public partial class MaintenanceDetailsAtt
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.LinkButton LinkButton2;
        protected global::System.Web.UI.WebControls.Label lbConid;
        protected global::System.Web.UI.WebControls.Label lbConname;
        protected global::System.Web.UI.WebControls.Label LbTitle;
        protected global::System.Web.UI.WebControls.Label LbId;
        protected global::System.Web.UI.WebControls.FileUpload FileUpload2;
        protected global::System.Web.UI.WebControls.Button BtUpload;
        protected global::System.Web.UI.WebControls.Repeater RPTAttachments;
        protected global::System.Web.UI.WebControls.Button BtAttAdd;
    }
}
