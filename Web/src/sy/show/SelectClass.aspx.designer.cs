namespace Web.sy.show
{
    public partial class SelectClass
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.Label lbSemester;
        protected global::System.Web.UI.WebControls.GridView GridView2;
        protected global::System.Web.UI.WebControls.RadioButtonList rblCourse;
        protected global::System.Web.UI.WebControls.RadioButtonList rblGrade;
        protected global::System.Web.UI.WebControls.CheckBoxList cblClass;
        protected global::System.Web.UI.WebControls.Button btSelectclass;
    }
}
