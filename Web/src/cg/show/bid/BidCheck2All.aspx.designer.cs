namespace Web.cg.show.bid
{
    public partial class BidCheck2All
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink1;
        protected global::System.Web.UI.WebControls.Panel pnApp;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.HtmlControls.HtmlTable tb_checdedmore;
        protected global::System.Web.UI.WebControls.RadioButtonList rblAudited_more;
        protected global::System.Web.UI.WebControls.Button btCheck;
        protected global::System.Web.UI.WebControls.Panel pnApplist;
        protected global::System.Web.UI.WebControls.Label lbBiaoti;
        protected global::System.Web.UI.WebControls.Label lbIouid;
        protected global::System.Web.UI.WebControls.Label lbDepartment;
        protected global::System.Web.UI.WebControls.BulletedList BulletedList1;
        protected global::System.Web.UI.WebControls.Label lbCheckTitle;
        protected global::System.Web.UI.WebControls.Label lbCheckerCount;
        protected global::System.Web.UI.WebControls.DataList dlCheck;
        protected global::System.Web.UI.HtmlControls.HtmlTable tableChecking;
        protected global::System.Web.UI.WebControls.RadioButtonList rblAudited;
        protected global::System.Web.UI.WebControls.TextBox tbChecknote;
        protected global::System.Web.UI.WebControls.Button btTijiao;
        protected global::System.Web.UI.WebControls.Button btBack;
    }
}
