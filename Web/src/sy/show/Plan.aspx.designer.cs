namespace Web.sy.show
{
    public partial class Plan
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm fom;

        protected global::System.Web.UI.WebControls.Label lbSemester;

        protected global::System.Web.UI.WebControls.RadioButtonList rblCourse;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divadd;

        protected global::System.Web.UI.WebControls.Label lbCatrgories;

        protected global::System.Web.UI.WebControls.TextBox tbPlanname;

        protected global::System.Web.UI.WebControls.Button btAddPlan;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator11;

        protected global::System.Web.UI.WebControls.GridView GridView2;

        protected global::System.Web.UI.WebControls.Button btCheck;

        protected global::System.Web.UI.WebControls.LinkButton lbcChecked;

        protected global::System.Web.UI.WebControls.GridView GridView1;
    }
}
