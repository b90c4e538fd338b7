namespace Web.kh.show
{
    public partial class Kh
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm fom;

        protected global::System.Web.UI.WebControls.RadioButtonList RadioButtonList1;

        protected global::System.Web.UI.WebControls.DropDownList ddlYear1;

        protected global::System.Web.UI.WebControls.DropDownList ddlYear2;

        protected global::System.Web.UI.WebControls.Button tijiao;

        protected global::System.Web.UI.WebControls.Label lbRowscountview;

        protected global::System.Web.UI.WebControls.GridView GridView1;

        protected global::System.Web.UI.WebControls.Panel plOutput;

        protected global::System.Web.UI.WebControls.Button btPrintView;

        protected global::System.Web.UI.WebControls.Button btToExcel;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl tongji;

        protected global::System.Web.UI.HtmlControls.HtmlTableCell rank;

        protected global::System.Web.UI.DataVisualization.Charting.Chart Chart1;
    }
}
