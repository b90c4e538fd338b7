namespace Web.sb.show
{
    public partial class JHReturn
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.CheckBoxList cblCategories;
        protected global::System.Web.UI.WebControls.TextBox tbNumber;
        protected global::System.Web.UI.WebControls.Button btSelect;
        protected global::System.Web.UI.WebControls.Label LbDeviceNumber;
        protected global::System.Web.UI.WebControls.Label lbStaffnumber0;
        protected global::System.Web.UI.WebControls.Label lbStaffnumber;
        protected global::System.Web.UI.WebControls.Label lbStaffname;
        protected global::System.Web.UI.WebControls.RadioButtonList rblStaff;
        protected global::System.Web.UI.WebControls.Panel Panel1;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.Button btReturn;
        protected global::System.Web.UI.WebControls.Panel Panel2;
        protected global::System.Web.UI.WebControls.GridView GridView2;
        protected global::System.Web.UI.WebControls.Button BtReturnAll;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl thisBG;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl showMask;
        protected global::System.Web.UI.WebControls.Button btnPrint;
        protected global::System.Web.UI.WebControls.Label lbLender;
        protected global::System.Web.UI.WebControls.Label lbReceiptid;
        protected global::System.Web.UI.WebControls.DataList DataList1;
        protected global::System.Web.UI.WebControls.Button BtC;
        protected global::System.Web.UI.WebControls.Literal Literal1;
    }
}
