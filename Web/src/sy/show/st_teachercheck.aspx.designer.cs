namespace Web.sy.show
{
    public partial class st_teachercheck
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.Label lbSemester;
        protected global::System.Web.UI.WebControls.RadioButtonList rblCourse;
        protected global::System.Web.UI.WebControls.GridView gvJiaoanview;
        protected global::System.Web.UI.WebControls.GridView gvSuibiScore;
        protected global::System.Web.UI.WebControls.Label lbJihuaScore;
        protected global::System.Web.UI.WebControls.Label lbJihuaNote;
        protected global::System.Web.UI.WebControls.Label lbZongjieScore;
        protected global::System.Web.UI.WebControls.Label lbZongjieNote;
    }
}
