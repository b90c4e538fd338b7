namespace Web.sb.admin
{
    public partial class login_warehousing_into
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Panel Panel1;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.Button btUpload;
        protected global::System.Web.UI.WebControls.Button btMore;
        protected global::System.Web.UI.WebControls.Label lbMessage;
        protected global::System.Web.UI.WebControls.TextBox tbSn;
        protected global::System.Web.UI.WebControls.Button btSelectStorage;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator2;
        protected global::System.Web.UI.WebControls.Button btAddnumber;
        protected global::System.Web.UI.WebControls.DropDownList ddlCategories;
        protected global::System.Web.UI.WebControls.Button btCopyDevice;
        protected global::System.Web.UI.WebControls.TextBox tbDevicenumber;
        protected global::System.Web.UI.WebControls.Button btGetDevicenumber;
        protected global::System.Web.UI.WebControls.Button btCode;
        protected global::System.Web.UI.WebControls.DropDownList ddlCodeMod;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator19;
        protected global::System.Web.UI.WebControls.Label lbDevicenumber;
        protected global::System.Web.UI.WebControls.TextBox tbDevicename;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator20;
        protected global::System.Web.UI.WebControls.ImageButton imgBt;
        protected global::System.Web.UI.WebControls.FileUpload FileUpload1;
        protected global::System.Web.UI.WebControls.TextBox tbInitialinventory;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator13;
        protected global::System.Web.UI.WebControls.DropDownList ddlUnit;
        protected global::System.Web.UI.WebControls.DropDownList ddlLocation;
        protected global::System.Web.UI.WebControls.TextBox tbTestingDays;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator5;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator18;
        protected global::System.Web.UI.WebControls.TextBox tbFistTestingTime;
        protected global::System.Web.UI.WebControls.TextBox tbType;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator22;
        protected global::System.Web.UI.WebControls.TextBox tbConfiguration;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator28;
        protected global::System.Web.UI.WebControls.TextBox tbProducers;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator23;
        protected global::System.Web.UI.WebControls.TextBox tbUnitprice;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator17;
        protected global::System.Web.UI.WebControls.TextBox tbInvoice;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator27;
        protected global::System.Web.UI.WebControls.TextBox tbSupplier;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator24;
        protected global::System.Web.UI.WebControls.TextBox tbTransactor;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator25;
        protected global::System.Web.UI.WebControls.TextBox tbWarrantydate;
        protected global::System.Web.UI.WebControls.TextBox tbAcountingdocumentsid;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator26;
        protected global::System.Web.UI.WebControls.RadioButtonList rdlState;
        protected global::System.Web.UI.WebControls.Button btAddDevice;
    }
}
