namespace Web.sy.show
{
    public partial class PlanPrint
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.Label lbTitle;

        protected global::System.Web.UI.WebControls.Label lbbianhao;

        protected global::System.Web.UI.WebControls.Label lbDate;

        protected global::System.Web.UI.WebControls.GridView GridView1;
    }
}
