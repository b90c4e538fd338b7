namespace Web.cg.show.contract
{
    public partial class Contract
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.Panel plZong;
        protected global::System.Web.UI.WebControls.Panel plList;
        protected global::System.Web.UI.WebControls.Panel plBid;
        protected global::System.Web.UI.WebControls.GridView gvBid;
        protected global::System.Web.UI.WebControls.Panel plNoBid;
        protected global::System.Web.UI.WebControls.GridView gvBidNot;
        protected global::System.Web.UI.WebControls.GridView GridView1;
    }
}
