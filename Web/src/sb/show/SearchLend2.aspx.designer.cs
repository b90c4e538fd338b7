namespace Web.sb.show
{
    public partial class SearchLend2
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink1;
        protected global::System.Web.UI.WebControls.TextBox tbLendtime_Star;
        protected global::System.Web.UI.WebControls.TextBox tbLendtime_End;
        protected global::System.Web.UI.WebControls.Button tbSub;
        protected global::System.Web.UI.WebControls.GridView GridView1;
    }
}
