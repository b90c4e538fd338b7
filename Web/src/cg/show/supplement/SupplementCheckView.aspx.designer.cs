namespace Web.cg.show.supplement
{
    public partial class SupplementCheckView
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm fom;

        protected global::System.Web.UI.HtmlControls.HtmlTable tbList;

        protected global::System.Web.UI.WebControls.HyperLink hlPrint;

        protected global::System.Web.UI.WebControls.Label lbTitle;

        protected global::System.Web.UI.WebControls.Label lbAppiouid;

        protected global::System.Web.UI.WebControls.Label lbBudget;

        protected global::System.Web.UI.WebControls.Label lbStaffid;

        protected global::System.Web.UI.WebControls.Label lbStaff;

        protected global::System.Web.UI.WebControls.Label lbApplicationdate;

        protected global::System.Web.UI.WebControls.Label lbBid;

        protected global::System.Web.UI.WebControls.Label lbContract;

        protected global::System.Web.UI.WebControls.Label lbMaintenance;

        protected global::System.Web.UI.WebControls.Label lbFunds;

        protected global::System.Web.UI.WebControls.Label lbPay;

        protected global::System.Web.UI.WebControls.Label lbState;

        protected global::System.Web.UI.WebControls.Label lbFujian;

        protected global::System.Web.UI.WebControls.BulletedList blApp;

        protected global::System.Web.UI.WebControls.Panel plAppList;

        protected global::System.Web.UI.WebControls.GridView gvAppList;

        protected global::System.Web.UI.WebControls.Button btEditBid;

        protected global::System.Web.UI.WebControls.Label BidTiTle;

        protected global::System.Web.UI.WebControls.Label lbBidagent;

        protected global::System.Web.UI.WebControls.Label lbContacts;

        protected global::System.Web.UI.WebControls.Label lbBidagenttel;

        protected global::System.Web.UI.WebControls.Label lbBidagentemail;

        protected global::System.Web.UI.WebControls.Label lbBidnoticeid;

        protected global::System.Web.UI.WebControls.BulletedList blBid;

        protected global::System.Web.UI.WebControls.HyperLink hlBidWeb;

        protected global::System.Web.UI.WebControls.Label lbBiddatestar;

        protected global::System.Web.UI.WebControls.Label lbBidopendate;

        protected global::System.Web.UI.WebControls.Label lbWinbider;

        protected global::System.Web.UI.WebControls.Label lbWinbidprice;

        protected global::System.Web.UI.WebControls.BulletedList blWin;

        protected global::System.Web.UI.WebControls.Button btEditContact;

        protected global::System.Web.UI.WebControls.Label lbContractTitle;

        protected global::System.Web.UI.WebControls.Label lbOtherid;

        protected global::System.Web.UI.WebControls.Label lbCompany;

        protected global::System.Web.UI.WebControls.Label lbBusinesslicense;

        protected global::System.Web.UI.WebControls.Label lbConsigner;

        protected global::System.Web.UI.WebControls.Label lbLiaison;

        protected global::System.Web.UI.WebControls.Label lbTel;

        protected global::System.Web.UI.WebControls.Label lbEmail;

        protected global::System.Web.UI.WebControls.Label lbAddress;

        protected global::System.Web.UI.WebControls.Label lbDepositbank;

        protected global::System.Web.UI.WebControls.Label lbBankaccount;

        protected global::System.Web.UI.WebControls.BulletedList blCon;

        protected global::System.Web.UI.WebControls.Label lbPrice;

        protected global::System.Web.UI.WebControls.GridView GridView2;

        protected global::System.Web.UI.WebControls.Label lbSignname;

        protected global::System.Web.UI.WebControls.Label lbCheckState;

        protected global::System.Web.UI.WebControls.Label lbSigndate;

        protected global::System.Web.UI.WebControls.Label lbEnddate;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divPmCheck;

        protected global::System.Web.UI.WebControls.Button btEditPmCheck;

        protected global::System.Web.UI.WebControls.Label lbFinalPrice;

        protected global::System.Web.UI.WebControls.Label lbCheckDate;

        protected global::System.Web.UI.WebControls.Label lbCheck;

        protected global::System.Web.UI.WebControls.LinkButton lbtCheck;

        protected global::System.Web.UI.WebControls.LinkButton lbtProjectChange;

        protected global::System.Web.UI.WebControls.Button btEditPay;

        protected global::System.Web.UI.WebControls.GridView gvPay;

        protected global::System.Web.UI.WebControls.DataList dtlCheckList;

        protected global::System.Web.UI.WebControls.Panel Panel1;

        protected global::System.Web.UI.WebControls.Button btSub;

        protected global::System.Web.UI.WebControls.Button btReturn;

        protected global::System.Web.UI.WebControls.Panel Panel2;

        protected global::System.Web.UI.WebControls.TextBox tbRetrun;

        protected global::System.Web.UI.WebControls.Button btReturnSub;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator11;

        protected global::System.Web.UI.WebControls.Button btBack;
    }
}
