namespace Web.sb.admin
{
    public partial class LWarehousingAudit
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.RadioButtonList rbl;
        protected global::System.Web.UI.WebControls.Label lbMessage;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.HtmlControls.HtmlTable tb_checdedmore;
        protected global::System.Web.UI.WebControls.RadioButtonList rblAudited_more;
        protected global::System.Web.UI.WebControls.Button btCheck;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl thisBG;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl showMask;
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
        protected global::System.Web.UI.WebControls.Label lbAcountingdocumentsid;
        protected global::System.Web.UI.WebControls.Label lbProducers;
        protected global::System.Web.UI.WebControls.Label lbWarrantydate;
        protected global::System.Web.UI.WebControls.Label lbAuditernumber;
        protected global::System.Web.UI.WebControls.Label lbAuditer;
        protected global::System.Web.UI.WebControls.Label lbAudited;
        protected global::System.Web.UI.WebControls.Label lbState;
        protected global::System.Web.UI.WebControls.Label lbLocation;
        protected global::System.Web.UI.WebControls.RadioButtonList rblAudited;
        protected global::System.Web.UI.WebControls.Button btTijiao;
        protected global::System.Web.UI.WebControls.Label lbId;
        protected global::System.Web.UI.WebControls.Literal Literal1;
    }
}
