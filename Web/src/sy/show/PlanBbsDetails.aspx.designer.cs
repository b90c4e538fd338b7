namespace Web.sy.show
{
    public partial class PlanBbsDetails
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm fom;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl zong;

        protected global::System.Web.UI.WebControls.Label lbCourse;

        protected global::System.Web.UI.WebControls.Label lbId;

        protected global::System.Web.UI.WebControls.Label lbSemester;

        protected global::System.Web.UI.WebControls.Label lbGrade;

        protected global::System.Web.UI.WebControls.Label lbPaixu;

        protected global::System.Web.UI.WebControls.Label lbCoursecode;

        protected global::System.Web.UI.WebControls.HyperLink hlYulan;

        protected global::System.Web.UI.WebControls.Label lbTitle;

        protected global::System.Web.UI.WebControls.HiddenField HiddenField1;

        protected global::System.Web.UI.WebControls.GridView GridView1;

        protected global::System.Web.UI.WebControls.FileUpload FileUpload1;

        protected global::System.Web.UI.WebControls.Button btUpload;

        protected global::System.Web.UI.WebControls.TextBox tbZhunbei;

        protected global::System.Web.UI.WebControls.RadioButtonList rblState;

        protected global::System.Web.UI.WebControls.Button btAddNotice;
    }
}
