namespace Web.share
{
    public partial class default_login0
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl userlogin_body;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Label biaoti;
        protected global::System.Web.UI.WebControls.TextBox tbUserName;
        protected global::System.Web.UI.WebControls.TextBox tbPassword;
        protected global::System.Web.UI.WebControls.Label lbyanzheng;
        protected global::System.Web.UI.WebControls.TextBox tbValidate;
        protected global::System.Web.UI.HtmlControls.HtmlImage Img1;
        protected global::System.Web.UI.WebControls.Image Image1;
        protected global::System.Web.UI.WebControls.Label lbNoticeDate;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator2;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;
        protected global::System.Web.UI.WebControls.ImageButton imgLogin;
    }
}
