namespace Web.admin
{
    public partial class LSystem
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Label lbCompany;
        protected global::System.Web.UI.WebControls.LinkButton lbxieyi;
        protected global::System.Web.UI.WebControls.TextBox tbDepartment;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;
        protected global::System.Web.UI.WebControls.TextBox tbTel;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator2;
        protected global::System.Web.UI.WebControls.TextBox tbEmail;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator3;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator5;
        protected global::System.Web.UI.WebControls.TextBox tbBeian;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator9;
        protected global::System.Web.UI.WebControls.TextBox tbDir;
        protected global::System.Web.UI.WebControls.CheckBox cbDir;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator10;
        protected global::System.Web.UI.WebControls.TextBox tbPasswordTest;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator6;
        protected global::System.Web.UI.WebControls.RadioButtonList rblPsdGrade;
        protected global::System.Web.UI.WebControls.TextBox tbStaffLoginNum;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator7;
        protected global::System.Web.UI.WebControls.TextBox tbManagerLoginNum;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator8;
        protected global::System.Web.UI.WebControls.RadioButtonList rblDefaultStyle_w;
        protected global::System.Web.UI.WebControls.Button btxiugai;
        protected global::System.Web.UI.HtmlControls.HtmlTable tbIC;
        protected global::System.Web.UI.WebControls.TextBox tbIcstar1;
        protected global::System.Web.UI.WebControls.TextBox tbIcstar2;
        protected global::System.Web.UI.WebControls.TextBox tbIcstar3;
        protected global::System.Web.UI.WebControls.TextBox tbIcstar4;
        protected global::System.Web.UI.WebControls.TextBox tbIcend1;
        protected global::System.Web.UI.WebControls.TextBox tbIcend2;
        protected global::System.Web.UI.WebControls.TextBox tbIcend3;
        protected global::System.Web.UI.WebControls.TextBox tbIcend4;
        protected global::System.Web.UI.WebControls.Button btIc;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator15;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator16;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator17;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator18;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator19;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator20;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator21;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator22;
        protected global::System.Web.UI.WebControls.RangeValidator RangeValidator9;
        protected global::System.Web.UI.WebControls.RangeValidator RangeValidator10;
        protected global::System.Web.UI.WebControls.RangeValidator RangeValidator11;
        protected global::System.Web.UI.WebControls.RangeValidator RangeValidator12;
        protected global::System.Web.UI.WebControls.RangeValidator RangeValidator13;
        protected global::System.Web.UI.WebControls.RangeValidator RangeValidator14;
        protected global::System.Web.UI.WebControls.RangeValidator RangeValidator15;
        protected global::System.Web.UI.WebControls.RangeValidator RangeValidator16;
        protected global::System.Web.UI.WebControls.FileUpload FileUpload1;
        protected global::System.Web.UI.WebControls.Button updateLogo;
        protected global::System.Web.UI.WebControls.FileUpload FileUpload2;
        protected global::System.Web.UI.WebControls.Button updatebg;
    }
}
