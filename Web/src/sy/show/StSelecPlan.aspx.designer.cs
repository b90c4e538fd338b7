namespace Web.sy.show
{
    public partial class StSelecPlan
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.DropDownList ddlSemester;
        protected global::System.Web.UI.WebControls.DropDownList ddlCourse;
        protected global::System.Web.UI.WebControls.DropDownList ddlGrade;
        protected global::System.Web.UI.WebControls.Button btCha;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divfuzhi;
        protected global::System.Web.UI.WebControls.Label lbSemester_now;
        protected global::System.Web.UI.WebControls.Label lbCourse_now;
        protected global::System.Web.UI.WebControls.CheckBoxList cblClass;
        protected global::System.Web.UI.WebControls.Button btTiaojiao;
    }
}
