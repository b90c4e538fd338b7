namespace Web.cg.show.pm
{
    public partial class PmCheckView
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.HtmlControls.HtmlTable table_PmCheck;
        protected global::System.Web.UI.WebControls.Label lbConname;
        protected global::System.Web.UI.WebControls.Label lbCheckDate;
        protected global::System.Web.UI.WebControls.Label lbState;
        protected global::System.Web.UI.WebControls.Label lbFinalPrice;
        protected global::System.Web.UI.WebControls.Label lbProjectChange;
        protected global::System.Web.UI.WebControls.Label lbManager;
        protected global::System.Web.UI.WebControls.BulletedList BulletedList1;
    }
}
