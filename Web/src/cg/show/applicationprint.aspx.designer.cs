namespace Web.cg.show
{
    public partial class applicationprint
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.Label lbTitle;

        protected global::System.Web.UI.WebControls.Label lbAppiouid;

        protected global::System.Web.UI.WebControls.Label lbBudget;

        protected global::System.Web.UI.WebControls.Label lbStaffid;

        protected global::System.Web.UI.WebControls.Label lbStaff;

        protected global::System.Web.UI.WebControls.Label lbApplicationdate;

        protected global::System.Web.UI.WebControls.Label lbState;

        protected global::System.Web.UI.WebControls.Label lbFujian;

        protected global::System.Web.UI.WebControls.BulletedList BulletedList1;

        protected global::System.Web.UI.WebControls.GridView gvAppList;

        protected global::System.Web.UI.WebControls.Label lbCheckTitle;

        protected global::System.Web.UI.WebControls.Label lbCheckerCount;

        protected global::System.Web.UI.WebControls.DataList dlCheck;
    }
}
