namespace Web.cg.show.bid
{
    public partial class Bid
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm fom;

        protected global::System.Web.UI.WebControls.Panel plZong;

        protected global::System.Web.UI.WebControls.Panel plAdd;

        protected global::System.Web.UI.WebControls.GridView GridView2;

        protected global::System.Web.UI.WebControls.Panel plEdit;

        protected global::System.Web.UI.WebControls.GridView GridView1;
    }
}
