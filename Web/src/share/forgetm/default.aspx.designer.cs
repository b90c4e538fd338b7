namespace Web.share.forgetm
{
    public partial class _default
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Label biaoti;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl table_NoticeView;
        protected global::System.Web.UI.HtmlControls.HtmlTable table1;
        protected global::System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
        protected global::System.Web.UI.HtmlControls.HtmlTable tableforget;
        protected global::System.Web.UI.WebControls.TextBox tbUser;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator2;
        protected global::System.Web.UI.WebControls.TextBox tbName;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator3;
        protected global::System.Web.UI.WebControls.TextBox tbMobile;
        protected global::System.Web.UI.WebControls.Button btForget;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator14;
        protected global::System.Web.UI.WebControls.TextBox tbYanzheng;
        protected global::System.Web.UI.WebControls.Button btyanzheng;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator7;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator16;
        protected global::System.Web.UI.HtmlControls.HtmlTable tablepassreset;
        protected global::System.Web.UI.WebControls.TextBox tbResetpass1;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator5;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator15;
        protected global::System.Web.UI.WebControls.TextBox tbResetpass2;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator6;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidator1;
        protected global::System.Web.UI.WebControls.Button btReset;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divinfo;
        protected global::Web.share.Foot foot1;
    }
}
