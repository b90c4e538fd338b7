namespace Web.kh.show
{
    public partial class departmentkh
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
        protected global::System.Web.UI.WebControls.DropDownList ddlYear1;
        protected global::System.Web.UI.WebControls.DropDownList ddlYear2;
        protected global::System.Web.UI.WebControls.DropDownList ddlDepartment;
        protected global::System.Web.UI.WebControls.TextBox tbStaff;
        protected global::System.Web.UI.WebControls.Button tijiao;
        protected global::System.Web.UI.WebControls.Label lbRowscountview;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;
        protected global::System.Web.UI.WebControls.TextBox tbNum;
        protected global::System.Web.UI.WebControls.Button btnQuery;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.Panel Panel1;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell allowpage;
        protected global::System.Web.UI.WebControls.Panel plOutput;
        protected global::System.Web.UI.WebControls.Button btPrintView;
        protected global::System.Web.UI.WebControls.Button btToExcel;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl tongji;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell rank;
        protected global::System.Web.UI.DataVisualization.Charting.Chart Chart1;
    }
}
