namespace Web.cg.show.bid
{
    public partial class BidView
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.HtmlControls.HtmlTable table_NoticeView;
        protected global::System.Web.UI.WebControls.Label lbTitle1;
        protected global::System.Web.UI.WebControls.Label lbBidid;
        protected global::System.Web.UI.WebControls.Label lbTitle;
        protected global::System.Web.UI.WebControls.BulletedList blFangan;
        protected global::System.Web.UI.WebControls.Label lbBidagent;
        protected global::System.Web.UI.WebControls.Label lbContacts;
        protected global::System.Web.UI.WebControls.Label lbBidagenttel;
        protected global::System.Web.UI.WebControls.Label lbBidagentemail;
        protected global::System.Web.UI.WebControls.Label lbBidnoticeid;
        protected global::System.Web.UI.WebControls.BulletedList blFujian;
        protected global::System.Web.UI.WebControls.HyperLink hlBidWeb;
        protected global::System.Web.UI.WebControls.Label lbBiddatestar;
        protected global::System.Web.UI.WebControls.Label lbBidopendate;
        protected global::System.Web.UI.WebControls.Label lbWinbider;
        protected global::System.Web.UI.WebControls.Label lbWinbidprice;
        protected global::System.Web.UI.WebControls.Label lbNumChinese;
        protected global::System.Web.UI.WebControls.BulletedList blWinbidnotice;
        protected global::System.Web.UI.WebControls.Label lbState;
        protected global::System.Web.UI.WebControls.Label lbManager;
        protected global::System.Web.UI.WebControls.Label lbManagername;
        protected global::System.Web.UI.WebControls.Label lbManagertime;
        protected global::System.Web.UI.WebControls.Label lbCheckTitle;
        protected global::System.Web.UI.WebControls.Label lbCheckerCount;
        protected global::System.Web.UI.WebControls.DataList dlCheck;
    }
}
