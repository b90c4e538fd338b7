namespace Web.cg.show
{
    public partial class SupplementPmcheckapp
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl zong;
        protected global::System.Web.UI.WebControls.Label lbCheckappid;
        protected global::System.Web.UI.WebControls.Label lbAppiouid;
        protected global::System.Web.UI.WebControls.Label lbTitle;
        protected global::System.Web.UI.WebControls.FileUpload FileUpload1;
        protected global::System.Web.UI.WebControls.Label lbFileNameList;
        protected global::System.Web.UI.WebControls.LinkButton LinkButton1;
        protected global::System.Web.UI.WebControls.Button btDel;
        protected global::System.Web.UI.WebControls.DropDownList ddlState;
        protected global::System.Web.UI.WebControls.TextBox tbFinalprice;
        protected global::System.Web.UI.WebControls.TextBox tbCheckdate;
        protected global::System.Web.UI.WebControls.Button btAddNotice;
    }
}
