namespace Web.m.gz
{
    public partial class Wage
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Label lbbiaoti;
        protected global::System.Web.UI.WebControls.RadioButtonList rblProjectA;
        protected global::System.Web.UI.WebControls.DetailsView DetailsView1;
        protected global::System.Web.UI.WebControls.LinkButton lbtUp;
        protected global::System.Web.UI.WebControls.Label lbUp;
        protected global::System.Web.UI.WebControls.LinkButton lbtNext;
        protected global::System.Web.UI.WebControls.Label lbNext;
        protected global::System.Web.UI.WebControls.ImageButton imgBHome;
        protected global::System.Web.UI.WebControls.ImageButton imgBExit;
    }
}
