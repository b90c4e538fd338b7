namespace Web.sb.show
{
    public partial class prelend
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.Label lbMessage;
        protected global::System.Web.UI.WebControls.DropDownList ddlCategories;
        protected global::System.Web.UI.WebControls.TextBox tbDevicename;
        protected global::System.Web.UI.WebControls.Button tbSub;
        protected global::System.Web.UI.WebControls.LinkButton lbtPrelend;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divstorage;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divout;
        protected global::System.Web.UI.WebControls.TextBox tbProlendshuliang;
        protected global::System.Web.UI.WebControls.TextBox tbProlendshuoming;
        protected global::System.Web.UI.WebControls.TextBox tbProlendshijian;
        protected global::System.Web.UI.WebControls.Button btAllprelend;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator13;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divshowprelend;
        protected global::System.Web.UI.WebControls.GridView GridView2;
        protected global::System.Web.UI.WebControls.Panel Panel3;
        protected global::System.Web.UI.WebControls.Label lbDevicenumber;
        protected global::System.Web.UI.WebControls.Label lbDevicename;
        protected global::System.Web.UI.WebControls.ImageButton imgBt;
        protected global::System.Web.UI.WebControls.Label lbCategories;
        protected global::System.Web.UI.WebControls.Label lbSn;
        protected global::System.Web.UI.WebControls.Label lbInitialinventory;
        protected global::System.Web.UI.WebControls.Label lbUnit;
        protected global::System.Web.UI.WebControls.Label lbType;
        protected global::System.Web.UI.WebControls.Label lbConfiguration;
        protected global::System.Web.UI.WebControls.Button btPreLend;
        protected global::System.Web.UI.WebControls.Button btDel;
        protected global::System.Web.UI.WebControls.Button back;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell Td1;
    }
}
