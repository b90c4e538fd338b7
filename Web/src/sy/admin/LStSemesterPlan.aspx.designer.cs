namespace Web.sy.admin
{
    public partial class LStSemesterPlan
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.DropDownList ddlSemester;
        protected global::System.Web.UI.WebControls.DropDownList ddlcourse;
        protected global::System.Web.UI.WebControls.Button btCha;
        protected global::System.Web.UI.WebControls.Label lb_m;
        protected global::System.Web.UI.WebControls.Button bt_sum;
        protected global::System.Web.UI.WebControls.Button btPrintView;
        protected global::System.Web.UI.WebControls.Button btExcel;
        protected global::System.Web.UI.WebControls.GridView GridView1;
    }
}
