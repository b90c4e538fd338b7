namespace Web.sb.admin
{
    public partial class login_keeping
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.LinkButton lbXianshi;
        protected global::System.Web.UI.WebControls.Panel plPost;
        protected global::System.Web.UI.WebControls.ListBox lbPost1;
        protected global::System.Web.UI.WebControls.Button btPostAllselect;
        protected global::System.Web.UI.WebControls.Button btPostselect;
        protected global::System.Web.UI.WebControls.Button btPostdel;
        protected global::System.Web.UI.WebControls.Button btPostAlldel;
        protected global::System.Web.UI.WebControls.ListBox lbPost2;
        protected global::System.Web.UI.WebControls.LinkButton lbYincang;
        protected global::System.Web.UI.WebControls.TextBox tbNumber;
        protected global::System.Web.UI.WebControls.Button btSelect;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
        protected global::System.Web.UI.WebControls.Panel plXiangqing;
        protected global::System.Web.UI.WebControls.Label lbDevicenumber;
        protected global::System.Web.UI.WebControls.Label lbDevicename;
        protected global::System.Web.UI.WebControls.ImageButton imgBt;
        protected global::System.Web.UI.WebControls.Label lbCategories;
        protected global::System.Web.UI.WebControls.Label lbSn;
        protected global::System.Web.UI.WebControls.Label lbInitialinventory;
        protected global::System.Web.UI.WebControls.Label lbUnit;
        protected global::System.Web.UI.WebControls.Label lbState;
        protected global::System.Web.UI.WebControls.Label lbType;
        protected global::System.Web.UI.WebControls.Label lbLocation;
        protected global::System.Web.UI.WebControls.Label lbConfiguration;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div1;
        protected global::System.Web.UI.WebControls.Label lbLocationnum;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div2;
        protected global::System.Web.UI.WebControls.Label lbDevicenumber0;
        protected global::System.Web.UI.WebControls.Label lbDevicename0;
        protected global::System.Web.UI.WebControls.TextBox tbshuliang;
        protected global::System.Web.UI.WebControls.Label lbUnit0;
        protected global::System.Web.UI.WebControls.Button btTiaojiao;
    }
}
