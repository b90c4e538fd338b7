namespace Web.cg.show
{
    public partial class contractedit1
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl zong;
        protected global::System.Web.UI.WebControls.LinkButton linklist;
        protected global::System.Web.UI.WebControls.Label lbConid;
        protected global::System.Web.UI.WebControls.Label lbDepartment;
        protected global::System.Web.UI.WebControls.TextBox tbConname;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator9;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator28;
        protected global::System.Web.UI.WebControls.TextBox tbCompany;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator29;
        protected global::System.Web.UI.WebControls.TextBox tbAddress;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator30;
        protected global::System.Web.UI.WebControls.TextBox tbTel;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator2;
        protected global::System.Web.UI.WebControls.TextBox tbEmail;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator3;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator14;
        protected global::System.Web.UI.WebControls.TextBox tbBusinesslicense;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator31;
        protected global::System.Web.UI.WebControls.FileUpload FileUpload1;
        protected global::System.Web.UI.WebControls.Button btUpload;
        protected global::System.Web.UI.WebControls.Label lbFileNameList;
        protected global::System.Web.UI.WebControls.CheckBoxList cblFileList;
        protected global::System.Web.UI.WebControls.TextBox tbPrice;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator20;
        protected global::System.Web.UI.WebControls.RadioButtonList rblCheckstate;
        protected global::System.Web.UI.WebControls.DropDownList ddlState;
        protected global::System.Web.UI.WebControls.Button btAddNotice;
    }
}
