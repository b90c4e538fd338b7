namespace Web.cg.show
{
    public partial class pmchecked
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.Panel plZong;
        protected global::System.Web.UI.WebControls.LinkButton linkpmcheckappadd;
        protected global::System.Web.UI.WebControls.LinkButton linkpmcheckapplist;
        protected global::System.Web.UI.WebControls.LinkButton Linkpmcheckedadd;
        protected global::System.Web.UI.WebControls.LinkButton Linkpmchecked;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell allowpage;
    }
}
