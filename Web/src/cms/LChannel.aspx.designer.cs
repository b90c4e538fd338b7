namespace Web.cms
{
    public partial class LChannel
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TreeView TreeView2;
        protected global::System.Web.UI.WebControls.Label LbChannelNameManager;
        protected global::System.Web.UI.WebControls.GridView GvChannel;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl DivList;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl SpanChildChannel;
        protected global::System.Web.UI.WebControls.Label LbOrder;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl add;
        protected global::System.Web.UI.WebControls.Label LbChannelName;
        protected global::System.Web.UI.WebControls.TextBox TbChannelName;
        protected global::System.Web.UI.WebControls.TextBox TbChannelCode;
        protected global::System.Web.UI.WebControls.CheckBox CbFlag;
        protected global::System.Web.UI.WebControls.Button BtAdd;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl thisBG;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl showMask;
        protected global::System.Web.UI.WebControls.Label LbId;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl DivIndex;
        protected global::System.Web.UI.WebControls.DropDownList DdlTemplateIndex;
        protected global::System.Web.UI.WebControls.Button BtEditIndex;
        protected global::System.Web.UI.HtmlControls.HtmlTable TbChannel;
        protected global::System.Web.UI.WebControls.TextBox TbChannelNameEdit;
        protected global::System.Web.UI.WebControls.RadioButtonList RbtFlag;
        protected global::System.Web.UI.WebControls.DropDownList DdlChannelTemplate;
        protected global::System.Web.UI.WebControls.DropDownList DdlContentTemplate;
        protected global::System.Web.UI.WebControls.TextBox TbPageTitle;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator2;
        protected global::System.Web.UI.WebControls.TextBox TbPageKey;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;
        protected global::System.Web.UI.WebControls.TextBox TbSummary;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator5;
        protected global::System.Web.UI.WebControls.FileUpload FileUpload1;
        protected global::System.Web.UI.WebControls.Button BtEdit;
        protected global::System.Web.UI.WebControls.Button BtC;
        protected global::System.Web.UI.WebControls.Literal Literal1;
    }
}
