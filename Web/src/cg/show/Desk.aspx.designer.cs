namespace Web.cg.show
{
    public partial class Desk
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.ImageButton ImageButton1;
        protected global::System.Web.UI.WebControls.ImageButton ImageButton4;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divImgStaff;
        protected global::System.Web.UI.WebControls.ImageButton imageStaff;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divImgNotice;
        protected global::System.Web.UI.WebControls.ImageButton imageNotice;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divImgGuestbook;
        protected global::System.Web.UI.WebControls.ImageButton imageGuestbook;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divTitle;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divAppprocessing;
        protected global::System.Web.UI.WebControls.Label lbAppprocessingnumber;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink3;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divBidAdd;
        protected global::System.Web.UI.WebControls.Label lbBidAdd;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink4;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divBid;
        protected global::System.Web.UI.WebControls.Label lbBid;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink5;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divBidChecked;
        protected global::System.Web.UI.WebControls.Label lbBidChecked;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink16;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divContractAdd;
        protected global::System.Web.UI.WebControls.Label lbContractAdd;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink6;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divContractEdit;
        protected global::System.Web.UI.WebControls.Label lbContractEdit;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink7;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divContractFinish;
        protected global::System.Web.UI.WebControls.Label lbContractFinishNumber;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink8;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divPay;
        protected global::System.Web.UI.WebControls.Label lbPay;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink9;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divMaintenance;
        protected global::System.Web.UI.WebControls.Label lbMaintenance;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink10;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divCheck;
        protected global::System.Web.UI.WebControls.Label lbChecknumber;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divCheck2;
        protected global::System.Web.UI.WebControls.Label lbChecknumber2;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink11;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divCheck3;
        protected global::System.Web.UI.WebControls.Label lbChecknumber3;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink12;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divCheck4;
        protected global::System.Web.UI.WebControls.Label lbChecknumber4;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink13;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divCheck5;
        protected global::System.Web.UI.WebControls.Label lbChecknumber5;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink14;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divCheck6;
        protected global::System.Web.UI.WebControls.Label lbChecknumber6;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink15;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divContractCheck;
        protected global::System.Web.UI.WebControls.Label lbContractCheckNumber;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink2;
    }
}
