namespace Web.cg.show
{
    public partial class pmlistadd_nocon
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.Panel plZong;
        protected global::System.Web.UI.WebControls.LinkButton linkjpmlistadd;
        protected global::System.Web.UI.WebControls.LinkButton linkpmlist;
        protected global::System.Web.UI.WebControls.LinkButton linkpmlistadd_nocon;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell allowpage;
    }
}
