namespace Web.sb.admin
{
    public partial class login_storageedit
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Label lbMessage;
        protected global::System.Web.UI.WebControls.DropDownList ddlCategories;
        protected global::System.Web.UI.WebControls.TextBox tbDevicename;
        protected global::System.Web.UI.WebControls.RadioButtonList rdlState;
        protected global::System.Web.UI.WebControls.CheckBox cb0;
        protected global::System.Web.UI.WebControls.Button tbSub;
        protected global::System.Web.UI.WebControls.Panel Panel1;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell allowpage;
        protected global::System.Web.UI.WebControls.Panel Panel2;
        protected global::System.Web.UI.WebControls.Label lbDevicenumber;
        protected global::System.Web.UI.WebControls.ImageButton imgBt;
        protected global::System.Web.UI.WebControls.FileUpload FileUpload1;
        protected global::System.Web.UI.WebControls.Label lbDevicename;
        protected global::System.Web.UI.WebControls.TextBox tbDevicenameEdit;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator21;
        protected global::System.Web.UI.WebControls.Label lbCategories;
        protected global::System.Web.UI.WebControls.DropDownList ddlCategoriesEdit;
        protected global::System.Web.UI.WebControls.Label lbSn;
        protected global::System.Web.UI.WebControls.TextBox tbSnEdit;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator2;
        protected global::System.Web.UI.WebControls.Label lbInitialinventory;
        protected global::System.Web.UI.WebControls.Label lbUnit;
        protected global::System.Web.UI.WebControls.TextBox tbInitialinventoryEdit;
        protected global::System.Web.UI.WebControls.Label lbUnitEdit;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator4;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator22;
        protected global::System.Web.UI.WebControls.Label lbType;
        protected global::System.Web.UI.WebControls.TextBox tbTypeEdit;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator24;
        protected global::System.Web.UI.WebControls.Label lbConfiguration;
        protected global::System.Web.UI.WebControls.Label lbLocation;
        protected global::System.Web.UI.WebControls.DropDownList ddlLocationEdit;
        protected global::System.Web.UI.WebControls.Label lbState;
        protected global::System.Web.UI.WebControls.RadioButtonList rdlStateEdit;
        protected global::System.Web.UI.WebControls.TextBox tbConfigurationEdit;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator28;
        protected global::System.Web.UI.WebControls.CheckBox cbEdit;
        protected global::System.Web.UI.WebControls.Button btEdit;
        protected global::System.Web.UI.WebControls.Button back;
    }
}
