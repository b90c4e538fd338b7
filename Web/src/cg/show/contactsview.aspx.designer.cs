namespace Web.cg.show
{
    public partial class contactsview
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm fom;

        protected global::System.Web.UI.WebControls.Label lbid;

        protected global::System.Web.UI.WebControls.Label lbTitle;

        protected global::System.Web.UI.WebControls.Label lbOtherid;

        protected global::System.Web.UI.WebControls.Label lbCompany;

        protected global::System.Web.UI.WebControls.Label lbCorporate;

        protected global::System.Web.UI.WebControls.Label lbConsigner;

        protected global::System.Web.UI.WebControls.Label lbAddress;

        protected global::System.Web.UI.WebControls.Label lbTel;

        protected global::System.Web.UI.WebControls.Label lbEmail;

        protected global::System.Web.UI.WebControls.Label lbDepositbank;

        protected global::System.Web.UI.WebControls.Label lbBankaccount;

        protected global::System.Web.UI.WebControls.Label lbBusinesslicense;

        protected global::System.Web.UI.WebControls.BulletedList blFujian;

        protected global::System.Web.UI.WebControls.Label lbPrice;

        protected global::System.Web.UI.WebControls.Label lbSignname;

        protected global::System.Web.UI.WebControls.Label lbSigndate;

        protected global::System.Web.UI.WebControls.Label lbEnddate;

        protected global::System.Web.UI.WebControls.Label lbState;

        protected global::System.Web.UI.WebControls.Label lbManager;

        protected global::System.Web.UI.WebControls.Label lbManagername;

        protected global::System.Web.UI.WebControls.Label lbManagertime;

        protected global::System.Web.UI.WebControls.Label lbCheckTitle;

        protected global::System.Web.UI.WebControls.Label lbCheckerCount;

        protected global::System.Web.UI.WebControls.DataList dlCheck;
    }
}
