namespace Web.sy.admin
{
    public partial class LCourse
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Panel plZong;
        protected global::System.Web.UI.WebControls.Label lbSemester;
        protected global::System.Web.UI.WebControls.GridView GridView2;
        protected global::System.Web.UI.WebControls.DropDownList ddlCourse;
        protected global::System.Web.UI.WebControls.CheckBoxList cblGrade;
        protected global::System.Web.UI.WebControls.Button btCoursegrade;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink1;
        protected global::System.Web.UI.WebControls.Button Button2;
        protected global::System.Web.UI.WebControls.RadioButtonList rblCourse;
        protected global::System.Web.UI.WebControls.RadioButtonList rblGrade;
        protected global::System.Web.UI.WebControls.GridView GridView3;
        protected global::System.Web.UI.WebControls.Button btChecked;
        protected global::System.Web.UI.WebControls.Panel plEditCourse;
        protected global::System.Web.UI.WebControls.Label lbEditCourse;
        protected global::System.Web.UI.WebControls.Label lbEditId;
        protected global::System.Web.UI.WebControls.CheckBoxList cblEditGrade;
        protected global::System.Web.UI.WebControls.TextBox tbEditTeacher;
        protected global::System.Web.UI.WebControls.CheckBoxList cblEditLab;
        protected global::System.Web.UI.WebControls.Button btEDit;
    }
}
