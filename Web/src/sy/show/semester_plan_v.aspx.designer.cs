namespace Web.sy.show
{
    public partial class semester_plan_v
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.Label lbCategories;
        protected global::System.Web.UI.WebControls.Label lbid;
        protected global::System.Web.UI.WebControls.Label lbBiaoti;
        protected global::System.Web.UI.WebControls.Label lbInfo;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl viewneirong;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divCheck;
        protected global::System.Web.UI.WebControls.RadioButtonList rblCheck;
        protected global::System.Web.UI.WebControls.TextBox tbChecknote;
        protected global::System.Web.UI.WebControls.Button btCheck;
        protected global::System.Web.UI.WebControls.Button btDel;
    }
}
