namespace Web.sb.show
{
    public partial class warehousing_nopass_checked
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.Panel plZong;
        protected global::System.Web.UI.WebControls.Label lbMessage;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell allowpage;
        protected global::System.Web.UI.WebControls.Button btCheck;
        protected global::System.Web.UI.WebControls.Button btNoChecd;
        protected global::System.Web.UI.WebControls.Panel Panel1;
        protected global::System.Web.UI.WebControls.Label lbDevicename;
        protected global::System.Web.UI.WebControls.Label lbDevicenumber;
        protected global::System.Web.UI.WebControls.Label lbCategories;
        protected global::System.Web.UI.WebControls.ImageButton imgBt;
        protected global::System.Web.UI.WebControls.Label lbConfiguration;
        protected global::System.Web.UI.WebControls.Label lbInitialinventory;
        protected global::System.Web.UI.WebControls.Label lbUnit;
        protected global::System.Web.UI.WebControls.Label lbSn;
        protected global::System.Web.UI.WebControls.Label lbType;
        protected global::System.Web.UI.WebControls.Label lbTestingdays;
        protected global::System.Web.UI.WebControls.Label lbTestingtime;
        protected global::System.Web.UI.WebControls.Label lbUnitprice;
        protected global::System.Web.UI.WebControls.Label lbManager;
        protected global::System.Web.UI.WebControls.Label lbIntostoragetime;
        protected global::System.Web.UI.WebControls.Label lbTransactor;
        protected global::System.Web.UI.WebControls.Label lbSupplier;
        protected global::System.Web.UI.WebControls.Label lbInvoice;
        protected global::System.Web.UI.WebControls.Label lbProducers;
        protected global::System.Web.UI.WebControls.Label lbWarrantydate;
        protected global::System.Web.UI.WebControls.Label lbAuditernumber;
        protected global::System.Web.UI.WebControls.Label lbAuditer;
        protected global::System.Web.UI.WebControls.Label lbAudited;
        protected global::System.Web.UI.WebControls.Label lbState;
        protected global::System.Web.UI.WebControls.Label lbLocation;
        protected global::System.Web.UI.WebControls.Button btTijiao;
        protected global::System.Web.UI.WebControls.Label lbId;
    }
}
