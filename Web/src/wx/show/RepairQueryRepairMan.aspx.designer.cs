namespace Web.wx.show
{
    public partial class RepairQueryRepairMan
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.TextBox date1;
        protected global::System.Web.UI.WebControls.TextBox date2;
        protected global::System.Web.UI.WebControls.Button btQuery2;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator2;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator5;
        protected global::System.Web.UI.WebControls.Label lbMessage;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell allowpage;
        protected global::System.Web.UI.WebControls.Panel plOutput;
        protected global::System.Web.UI.WebControls.Button btPrintView;
        protected global::System.Web.UI.WebControls.Button btExcel;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl thisBG;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl showMask;
        protected global::System.Web.UI.WebControls.Label lbId;
        protected global::System.Web.UI.WebControls.Label lbDate;
        protected global::System.Web.UI.WebControls.Label lbTrouble;
        protected global::System.Web.UI.WebControls.Image Imagetitle;
        protected global::System.Web.UI.WebControls.DataList DataList1;
        protected global::System.Web.UI.WebControls.Button BtC;
        protected global::System.Web.UI.WebControls.Literal Literal1;
    }
}
