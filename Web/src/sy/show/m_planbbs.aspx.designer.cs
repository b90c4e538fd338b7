namespace Web.sy.show
{
    public partial class m_planbbs
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.Label lbSemester;
        protected global::System.Web.UI.WebControls.Button btPrintView;
        protected global::System.Web.UI.WebControls.Button btExcel;
        protected global::System.Web.UI.WebControls.RadioButtonList rblCourse;
        protected global::System.Web.UI.WebControls.RadioButtonList rblGrade;
        protected global::System.Web.UI.WebControls.TextBox tbPlanname;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator9;
        protected global::System.Web.UI.WebControls.RadioButtonList rblTeacher;
        protected global::System.Web.UI.WebControls.Button btAddPlan;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divadd;
        protected global::System.Web.UI.WebControls.GridView GridView2;
    }
}
