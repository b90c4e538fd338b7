namespace Web.ys.admin
{
    public partial class LWorker
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Label lbMessageManager;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.TextBox tbStaff;
        protected global::System.Web.UI.WebControls.Button btsearchStaff;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divstaff;
        protected global::System.Web.UI.WebControls.Label lbStaffid;
        protected global::System.Web.UI.WebControls.Label lbStaff;
        protected global::System.Web.UI.WebControls.Button btCheckergrade;
    }
}
