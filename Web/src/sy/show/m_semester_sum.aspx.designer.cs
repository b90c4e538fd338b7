namespace Web.sy.show
{
    public partial class m_semester_sum
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.Label lbSemester;
        protected global::System.Web.UI.WebControls.Button bt_plan;
        protected global::System.Web.UI.WebControls.RadioButtonList rblCourse;
        protected global::System.Web.UI.WebControls.RadioButtonList rblGrade;
        protected global::System.Web.UI.WebControls.GridView GridView1;
    }
}
