namespace Web.m.zb.use
{
    public partial class QuotaSearch
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink3;
        protected global::System.Web.UI.WebControls.DropDownList DdlYears;
        protected global::System.Web.UI.WebControls.Button Button1;
        protected global::System.Web.UI.WebControls.DropDownList DdlAgency;
        protected global::System.Web.UI.WebControls.DropDownList DdlQuotaProjectA;
        protected global::System.Web.UI.WebControls.DataList dlShow;
        protected global::System.Web.UI.WebControls.ImageButton imgBHome;
        protected global::System.Web.UI.WebControls.ImageButton imgBExit;
    }
}
