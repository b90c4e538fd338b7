namespace Web.rl.show
{
    public partial class editqita
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.DetailsView dvOtherinfo;
        protected global::System.Web.UI.WebControls.DropDownList ddlList;
        protected global::System.Web.UI.WebControls.TextBox tbJiben1;
        protected global::System.Web.UI.WebControls.Button btTijiao;
    }
}
