// ReSharper disable once CheckNamespace
namespace Web.zb.show.usecheck1
{
    public partial class QuotaSearch
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm fom;
        protected System.Web.UI.WebControls.Label LbRowSum;
        protected System.Web.UI.WebControls.DropDownList DdlNum;
        protected System.Web.UI.WebControls.DropDownList DdlYears;
        protected System.Web.UI.WebControls.DropDownList DdlAgency;
        protected System.Web.UI.WebControls.DropDownList DdlDisburseType;
        protected System.Web.UI.WebControls.DropDownList DdlEconomicCategory;
        protected System.Web.UI.WebControls.DropDownList DdlFunctionalCategory;
        protected System.Web.UI.WebControls.DropDownList DdlFundCategory;
        protected System.Web.UI.WebControls.TextBox date1;
        protected System.Web.UI.WebControls.TextBox date2;
        protected System.Web.UI.WebControls.Button btQuery2;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator2;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator5;
        protected System.Web.UI.HtmlControls.HtmlGenericControl allowpage;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divSearch;
        protected System.Web.UI.WebControls.TextBox tbSearch;
        protected System.Web.UI.WebControls.Button btSearch;
        protected System.Web.UI.WebControls.GridView GridView1;
        protected System.Web.UI.HtmlControls.HtmlGenericControl allowpage1;
        protected System.Web.UI.WebControls.Button BtPrint;
        protected System.Web.UI.HtmlControls.HtmlGenericControl SpHeight;
        protected System.Web.UI.WebControls.TextBox TbHeight;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator10;
        protected System.Web.UI.WebControls.Button BtExcel;
    }
}
