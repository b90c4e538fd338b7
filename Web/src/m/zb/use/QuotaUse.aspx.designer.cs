namespace Web.m.zb.use
{
    public partial class QuotaUse
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink3;
        protected global::System.Web.UI.WebControls.Label LbTitle;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.HtmlControls.HtmlTable TbYear;
        protected global::System.Web.UI.WebControls.DropDownList DdlYears;
        protected global::System.Web.UI.WebControls.DropDownList DdlAgency;
        protected global::System.Web.UI.WebControls.Label LbMessage;
        protected global::System.Web.UI.HtmlControls.HtmlTable Panel1;
        protected global::System.Web.UI.WebControls.DropDownList DdlQuotaProject;
        protected global::System.Web.UI.WebControls.Label LbSum;
        protected global::System.Web.UI.WebControls.Label LbUsed;
        protected global::System.Web.UI.WebControls.Label LbRemain;
        protected global::System.Web.UI.WebControls.TextBox TbMoney;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;
        protected global::System.Web.UI.WebControls.TextBox TbNote;
        protected global::System.Web.UI.WebControls.Button btAdd;
        protected global::System.Web.UI.WebControls.ImageButton imgBHome;
        protected global::System.Web.UI.WebControls.ImageButton imgBExit;
    }
}
