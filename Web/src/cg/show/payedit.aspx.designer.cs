namespace Web.cg.show
{
    public partial class payedit
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.LinkButton linkpayadd;
        protected global::System.Web.UI.WebControls.LinkButton linkpayedit;
        protected global::System.Web.UI.WebControls.DropDownList ddlContract;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.Panel plZong;
        protected global::System.Web.UI.WebControls.Label lbConid;
        protected global::System.Web.UI.WebControls.Label lbPayid;
        protected global::System.Web.UI.WebControls.Label lbConname;
        protected global::System.Web.UI.WebControls.Label lbTitle;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl content1;
        protected global::System.Web.UI.WebControls.Label lbFujian;
        protected global::System.Web.UI.WebControls.BulletedList blFujian;
        protected global::System.Web.UI.WebControls.Label lbMoney;
        protected global::System.Web.UI.WebControls.Label lbCumulativescale;
        protected global::System.Web.UI.WebControls.Label lbPlanpay;
        protected global::System.Web.UI.WebControls.TextBox tbPayDate;
        protected global::System.Web.UI.WebControls.DropDownList ddlState;
        protected global::System.Web.UI.WebControls.Button btAddNotice;
    }
}
