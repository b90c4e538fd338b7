namespace Web.rl.admin
{
    public partial class login_inquire
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.DropDownList ddlZaizhi;
        protected global::System.Web.UI.WebControls.LinkButton lbtjiben;
        protected global::System.Web.UI.WebControls.LinkButton lbtkaohe;
        protected global::System.Web.UI.WebControls.LinkButton linkjianli;
        protected global::System.Web.UI.WebControls.LinkButton linkother;
        protected global::System.Web.UI.WebControls.LinkButton lbtTiaojian;
        protected global::System.Web.UI.HtmlControls.HtmlTable tableTiaojian;
        protected global::System.Web.UI.WebControls.DropDownList ddlList;
        protected global::System.Web.UI.WebControls.DropDownList ddlField;
        protected global::System.Web.UI.WebControls.Button btAddField;
        protected global::System.Web.UI.WebControls.ListBox lbFieldView;
        protected global::System.Web.UI.WebControls.Button Button1;
        protected global::System.Web.UI.WebControls.Button btClear;
        protected global::System.Web.UI.WebControls.TextBox tbValue1;
        protected global::System.Web.UI.WebControls.DropDownList ddlList1;
        protected global::System.Web.UI.WebControls.TextBox tbValue2;
        protected global::System.Web.UI.WebControls.Button btAddField1;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator2;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator3;
        protected global::System.Web.UI.WebControls.LinkButton lbTiaojian0;
        protected global::System.Web.UI.WebControls.LinkButton lbtXiangmu;
        protected global::System.Web.UI.HtmlControls.HtmlTable tableXiangmu;
        protected global::System.Web.UI.WebControls.CheckBoxList CheckBoxList1;
        protected global::System.Web.UI.WebControls.LinkButton lbTiaojian1;
        protected global::System.Web.UI.WebControls.Button btQuery1;
        protected global::System.Web.UI.WebControls.Label lbRowscountview;
        protected global::System.Web.UI.WebControls.Label lbTiaojian;
        protected global::System.Web.UI.WebControls.Label lbXiangmu;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell allowpage;
        protected global::System.Web.UI.WebControls.Panel plOutput;
        protected global::System.Web.UI.WebControls.Button btPrintView;
        protected global::System.Web.UI.WebControls.Button btExcel;
    }
}
