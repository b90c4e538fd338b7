namespace Web.sb.admin
{
    public partial class LLendSearch
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.LinkButton lbtViewlenddatechange;
        protected global::System.Web.UI.WebControls.Label lbMessage;
        protected global::System.Web.UI.WebControls.DropDownList ddl;
        protected global::System.Web.UI.WebControls.DropDownList ddlCategories;
        protected global::System.Web.UI.WebControls.TextBox tb;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl spanDate;
        protected global::System.Web.UI.WebControls.TextBox tbGettime_Star;
        protected global::System.Web.UI.WebControls.TextBox tbGettime_End;
        protected global::System.Web.UI.WebControls.Button btCha;
        protected global::System.Web.UI.WebControls.Panel Panel1;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.TextBox tb_plansreturndate_e;
        protected global::System.Web.UI.WebControls.Button btCheck;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell allowpage;
        protected global::System.Web.UI.WebControls.Button btPrintView;
        protected global::System.Web.UI.WebControls.Button btExcel;
        protected global::System.Web.UI.WebControls.Panel Panel2;
        protected global::System.Web.UI.WebControls.GridView GridView2;
    }
}
