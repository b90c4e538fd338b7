namespace Web.cg.show
{
    public partial class AppProcessing
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl thisBG;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl showMask;
        protected global::System.Web.UI.WebControls.Label lbTitle;
        protected global::System.Web.UI.WebControls.Label lbAppiouid;
        protected global::System.Web.UI.WebControls.Label lbDepartment;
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
        protected global::System.Web.UI.WebControls.RadioButtonList RblType;
        protected global::System.Web.UI.WebControls.RadioButtonList rblBid;
        protected global::System.Web.UI.WebControls.RadioButtonList rblContract;
        protected global::System.Web.UI.WebControls.RadioButtonList rblmaintenance;
        protected global::System.Web.UI.WebControls.RadioButtonList rblFunds;
        protected global::System.Web.UI.WebControls.RadioButtonList rblManager;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divManager;
        protected global::System.Web.UI.WebControls.DropDownList ddlManager;
        protected global::System.Web.UI.WebControls.Button btTijiao;
        protected global::System.Web.UI.WebControls.Literal Literal1;
    }
}
