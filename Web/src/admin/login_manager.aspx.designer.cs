namespace Web.admin
{
    public partial class login_manager
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Panel Panel3;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell allowpage;
        protected global::System.Web.UI.WebControls.TextBox tbAddLoginName;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator12;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator4;
        protected global::System.Web.UI.WebControls.TextBox tbAddPassword;
        protected global::System.Web.UI.WebControls.TextBox tbAddManagerName;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator14;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator6;
        protected global::System.Web.UI.WebControls.TextBox tbAddManagerId;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator11;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator7;
        protected global::System.Web.UI.WebControls.CheckBoxList cblAddRank;
        protected global::System.Web.UI.WebControls.DropDownList ddlAddZhuangtai;
        protected global::System.Web.UI.WebControls.Button btAdd;
        protected global::System.Web.UI.WebControls.Panel Panel2;
        protected global::System.Web.UI.WebControls.TextBox tbEditLoginName;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator8;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator8;
        protected global::System.Web.UI.WebControls.Button btEditPassword;
        protected global::System.Web.UI.WebControls.Panel pnPassword;
        protected global::System.Web.UI.WebControls.TextBox tbEditPassword1;
        protected global::System.Web.UI.WebControls.TextBox tbEditPassword2;
        protected global::System.Web.UI.WebControls.Button btEditPasswordOK;
        protected global::System.Web.UI.WebControls.TextBox tbEditManagerName;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator10;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator10;
        protected global::System.Web.UI.WebControls.TextBox tbEditManagerId;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator4;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator11;
        protected global::System.Web.UI.WebControls.CheckBoxList cblEditRank;
        protected global::System.Web.UI.WebControls.Label lbEditRank;
        protected global::System.Web.UI.WebControls.DropDownList ddlEditZhuangtai;
        protected global::System.Web.UI.WebControls.Label lbEditZhuangtai;
        protected global::System.Web.UI.WebControls.Label lbEditId;
        protected global::System.Web.UI.WebControls.Button Button2;
    }
}
