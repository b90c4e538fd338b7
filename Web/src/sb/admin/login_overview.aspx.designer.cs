namespace Web.sb.admin
{
    public partial class login_overview
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Panel pnPreLend;
        protected global::System.Web.UI.WebControls.GridView gvPreLend;
        protected global::System.Web.UI.WebControls.Panel pnPreGet;
        protected global::System.Web.UI.WebControls.GridView gvpreGet;
        protected global::System.Web.UI.WebControls.Panel pnPreReturn;
        protected global::System.Web.UI.WebControls.GridView gvPreReturn;
        protected global::System.Web.UI.WebControls.Panel pnLendexpire;
        protected global::System.Web.UI.WebControls.GridView gvLendexpire;
        protected global::System.Web.UI.WebControls.Label lbPreLend;
        protected global::System.Web.UI.WebControls.Label lbPreGet;
        protected global::System.Web.UI.WebControls.Label lbPreReturn;
        protected global::System.Web.UI.WebControls.Label lbLendexpire;
    }
}
