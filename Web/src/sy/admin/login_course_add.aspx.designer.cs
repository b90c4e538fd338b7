namespace Web.sy.admin
{
    public partial class login_course_add
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.GridView GridView2;

        protected global::System.Web.UI.WebControls.TextBox tbCourse;

        protected global::System.Web.UI.WebControls.TextBox tbCode;

        protected global::System.Web.UI.WebControls.RadioButtonList rblAddCategories;

        protected global::System.Web.UI.WebControls.Button btCoursegrade;

        protected global::System.Web.UI.WebControls.HyperLink HyperLink1;
    }
}
