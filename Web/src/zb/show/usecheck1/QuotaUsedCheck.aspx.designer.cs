namespace Web.zb.show.usecheck1
{
    public partial class QuotaUsedSearch
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm fom;

        protected global::System.Web.UI.WebControls.Label LbRowSum;

        protected global::System.Web.UI.WebControls.DropDownList DdlNum;

        protected global::System.Web.UI.WebControls.DropDownList DdlYears;

        protected global::System.Web.UI.WebControls.DropDownList DdlAgency;

        protected global::System.Web.UI.WebControls.DropDownList DdlState;

        protected global::System.Web.UI.WebControls.TextBox date1;

        protected global::System.Web.UI.WebControls.TextBox date2;

        protected global::System.Web.UI.WebControls.TextBox TbMoney;

        protected global::System.Web.UI.WebControls.DropDownList DdlOrder;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;

        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator2;

        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator5;

        protected global::System.Web.UI.WebControls.DropDownList DdlDisburseType;

        protected global::System.Web.UI.WebControls.DropDownList DdlEconomicCategory;

        protected global::System.Web.UI.WebControls.DropDownList DdlFunctionalCategory;

        protected global::System.Web.UI.WebControls.DropDownList DdlFundCategory;

        protected global::System.Web.UI.WebControls.Button btQuery2;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl allowpage;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divSearch;

        protected global::System.Web.UI.WebControls.TextBox tbSearch;

        protected global::System.Web.UI.WebControls.Button btSearch;

        protected global::System.Web.UI.WebControls.GridView GridView1;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl allowpage1;

        protected global::System.Web.UI.WebControls.Button BtExcel;
    }
}
