namespace Web.zb.show.usecheck2
{
    public partial class QuotaUseCheck
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm fom;
        protected System.Web.UI.WebControls.DropDownList DdlYears;
        protected System.Web.UI.HtmlControls.HtmlGenericControl DivAgency;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divSearch;
        protected System.Web.UI.WebControls.TextBox tbSearch;
        protected System.Web.UI.WebControls.Button btSearch;
        protected System.Web.UI.WebControls.DropDownList DdlAgency;
        protected System.Web.UI.WebControls.TextBox date1;
        protected System.Web.UI.WebControls.TextBox date2;
        protected System.Web.UI.WebControls.DropDownList DdlChecker;
        protected System.Web.UI.WebControls.TextBox TbMoney;
        protected System.Web.UI.WebControls.DropDownList DdlOrder;
        protected System.Web.UI.WebControls.Button btQuery2;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator2;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator5;
        protected System.Web.UI.WebControls.Button BtCheck2;
        protected System.Web.UI.WebControls.GridView GridView1;
        protected System.Web.UI.WebControls.Button BtCheck;
        protected System.Web.UI.WebControls.Label LbNum;
        protected System.Web.UI.WebControls.Label LbSum;
        protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
        protected System.Web.UI.WebControls.LinkButton BtSubmit;
    }
}
