namespace Web.zb.show.usecheck2
{
    public partial class QuotaUsedSearchCheck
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

        protected global::System.Web.UI.WebControls.DropDownList DdlChecker;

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

        protected global::System.Web.UI.WebControls.Label LbAgency;

        protected global::System.Web.UI.WebControls.Label LbId;

        protected global::System.Web.UI.WebControls.Label LbProject;

        protected global::System.Web.UI.WebControls.Label LbSum;

        protected global::System.Web.UI.WebControls.RadioButtonList RblState;

        protected global::System.Web.UI.WebControls.LinkButton BtSubmit;
    }
}
