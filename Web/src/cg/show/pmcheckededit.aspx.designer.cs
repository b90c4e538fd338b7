namespace Web.cg.show
{
    public partial class pmcheckededit
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl zong;
        protected global::System.Web.UI.WebControls.LinkButton linkpmcheckappadd;
        protected global::System.Web.UI.WebControls.LinkButton linkpmcheckapplist;
        protected global::System.Web.UI.WebControls.LinkButton Linkpmcheckedadd;
        protected global::System.Web.UI.WebControls.LinkButton Linkpmchecked;
        protected global::System.Web.UI.WebControls.Label lbCheckappid;
        protected global::System.Web.UI.WebControls.Label lbConid;
        protected global::System.Web.UI.WebControls.Label lbCategories;
        protected global::System.Web.UI.WebControls.TextBox tbConname;
        protected global::System.Web.UI.HtmlControls.HtmlTextArea content1;
        protected global::System.Web.UI.WebControls.FileUpload FileUpload1;
        protected global::System.Web.UI.WebControls.Button btUpload;
        protected global::System.Web.UI.WebControls.Label lbFileNameList;
        protected global::System.Web.UI.WebControls.CheckBoxList cblFileList;
        protected global::System.Web.UI.WebControls.DropDownList ddlCheckconclusion;
        protected global::System.Web.UI.WebControls.GridView GridView2;
        protected global::System.Web.UI.WebControls.TextBox tbName;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator9;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator29;
        protected global::System.Web.UI.WebControls.TextBox tbDepartment;
        protected global::System.Web.UI.WebControls.TextBox tbPost;
        protected global::System.Web.UI.WebControls.TextBox tbTel;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator2;
        protected global::System.Web.UI.WebControls.Button btTijiao;
        protected global::System.Web.UI.WebControls.DropDownList ddlState;
        protected global::System.Web.UI.WebControls.Button btAddNotice;
    }
}
