namespace Web.m.cg.application
{
    public partial class ApplicationCheck
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink3;
        protected global::System.Web.UI.WebControls.DataList dlShow;
        protected global::System.Web.UI.WebControls.Panel plList;
        protected global::System.Web.UI.WebControls.Label lbAppiouid;
        protected global::System.Web.UI.WebControls.Button btBack;
        protected global::System.Web.UI.WebControls.Label lbTitle;
        protected global::System.Web.UI.WebControls.Label lbBudget;
        protected global::System.Web.UI.WebControls.Label lbStaffid;
        protected global::System.Web.UI.WebControls.Label lbStaff;
        protected global::System.Web.UI.WebControls.Label lbDepartment;
        protected global::System.Web.UI.WebControls.Label lbApplicationdate;
        protected global::System.Web.UI.WebControls.Label lbState;
        protected global::System.Web.UI.WebControls.Label lbFujian;
        protected global::System.Web.UI.WebControls.BulletedList BulletedList1;
        protected global::System.Web.UI.WebControls.DataList dlList;
        protected global::System.Web.UI.WebControls.Label lbCheckTitle;
        protected global::System.Web.UI.WebControls.Label lbCheckerCount;
        protected global::System.Web.UI.WebControls.DataList dlCheck;
        protected global::System.Web.UI.HtmlControls.HtmlTable tableChecking;
        protected global::System.Web.UI.WebControls.RadioButtonList rblAudited;
        protected global::System.Web.UI.WebControls.TextBox tbChecknote;
        protected global::System.Web.UI.WebControls.Button btTijiao;
    }
}
