namespace Web.zb.show.quota
{
    public partial class Quota
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.LinkButton linklist;
        protected global::System.Web.UI.WebControls.DropDownList ddlYears;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divSearch;
        protected global::System.Web.UI.WebControls.TextBox tbSearch;
        protected global::System.Web.UI.WebControls.Button btSearch;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl thisBG;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl showMask;
        protected global::System.Web.UI.WebControls.Label LbIouId;
        protected global::System.Web.UI.WebControls.Button btDel;
        protected global::System.Web.UI.WebControls.Label LbMoney;
        protected global::System.Web.UI.WebControls.TextBox tbTitle;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected global::System.Web.UI.WebControls.TextBox TbMoney;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;
        protected global::System.Web.UI.WebControls.TextBox TbNote;
        protected global::System.Web.UI.WebControls.Button BtEdit;
        protected global::System.Web.UI.WebControls.Button BtC;
        protected global::System.Web.UI.WebControls.Literal Literal1;
    }
}
