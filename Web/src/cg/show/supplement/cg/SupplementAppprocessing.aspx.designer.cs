namespace Web.cg.show.supplement.cg
{
    public partial class SupplementAppprocessing
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.Label lbTitle;
        protected global::System.Web.UI.WebControls.Label lbAppiouid;
        protected global::System.Web.UI.WebControls.Label lbBudget;
        protected global::System.Web.UI.WebControls.Label lbDepartment;
        protected global::System.Web.UI.WebControls.Label lbStaffid;
        protected global::System.Web.UI.WebControls.Label lbStaff;
        protected global::System.Web.UI.WebControls.Label lbApplicationdate;
        protected global::System.Web.UI.WebControls.Label lbState;
        protected global::System.Web.UI.WebControls.Label lbFujian;
        protected global::System.Web.UI.WebControls.BulletedList BulletedList1;
        protected global::System.Web.UI.WebControls.GridView gvAppList;
        protected global::System.Web.UI.WebControls.RadioButtonList RblType;
        protected global::System.Web.UI.WebControls.RadioButtonList rblBid;
        protected global::System.Web.UI.WebControls.RadioButtonList rblFunds;
        protected global::System.Web.UI.WebControls.Button btTijiao;
    }
}
