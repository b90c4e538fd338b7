namespace Web.dc.admin
{
    public partial class login_runtime
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.DropDownList ddlYear;
        protected global::System.Web.UI.WebControls.DropDownList ddlTitle;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.Label lbTitle;
        protected global::System.Web.UI.WebControls.Label lbId;
        protected global::System.Web.UI.WebControls.DropDownList ddlH1;
        protected global::System.Web.UI.WebControls.DropDownList ddlM1;
        protected global::System.Web.UI.WebControls.DropDownList ddlH2;
        protected global::System.Web.UI.WebControls.DropDownList ddlM2;
        protected global::System.Web.UI.WebControls.Button btAddProject;
    }
}
