namespace Web.cg.show.supplement
{
    public partial class SupplementCheckM
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl zong;
        protected global::System.Web.UI.WebControls.LinkButton linklist;
        protected global::System.Web.UI.WebControls.DropDownList ddlDepartment;
        protected global::System.Web.UI.WebControls.RadioButtonList rblState;
        protected global::System.Web.UI.WebControls.GridView GridView1;
    }
}
