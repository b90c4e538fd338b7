namespace Web.rl.admin
{
    public partial class login_contract
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Label lbMessage;
        protected global::System.Web.UI.WebControls.RadioButtonList rblState;
        protected global::System.Web.UI.WebControls.TextBox tbStaff;
        protected global::System.Web.UI.WebControls.Button btSelect0;
        protected global::System.Web.UI.WebControls.LinkButton lbtViewTiaojian;
        protected global::System.Web.UI.WebControls.Panel Panel2;
        protected global::System.Web.UI.WebControls.TextBox tbContractid;
        protected global::System.Web.UI.WebControls.TextBox tbContractname;
        protected global::System.Web.UI.WebControls.TextBox tbStar1;
        protected global::System.Web.UI.WebControls.TextBox tbStar2;
        protected global::System.Web.UI.WebControls.TextBox tbEnd1;
        protected global::System.Web.UI.WebControls.TextBox tbEnd2;
        protected global::System.Web.UI.WebControls.Button btSelect;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div2;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.Button btDelAll;
        protected global::System.Web.UI.WebControls.Button btPrintView;
        protected global::System.Web.UI.WebControls.Button btExcel;
        protected global::System.Web.UI.WebControls.TextBox tbAddStaff;
        protected global::System.Web.UI.WebControls.Button btChaStaff;
        protected global::System.Web.UI.WebControls.RadioButtonList rblStaff;
        protected global::System.Web.UI.WebControls.TextBox tbAddContractid;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator14;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator5;
        protected global::System.Web.UI.WebControls.TextBox tbAddContractname;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator11;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator4;
        protected global::System.Web.UI.WebControls.TextBox tbAddstar;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator12;
        protected global::System.Web.UI.WebControls.TextBox tbAddEnd;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator13;
        protected global::System.Web.UI.WebControls.TextBox strAddNote;
        protected global::System.Web.UI.WebControls.FileUpload FileUpload1;
        protected global::System.Web.UI.WebControls.Button btAddContract;
    }
}
