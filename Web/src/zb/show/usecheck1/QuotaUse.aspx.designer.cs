// ReSharper disable once CheckNamespace
namespace Web.zb.show.usecheck1
{
    public partial class QuotaUse
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm fom;
        protected System.Web.UI.HtmlControls.HtmlGenericControl DivTitle;
        protected System.Web.UI.WebControls.GridView GridView1;
        protected System.Web.UI.HtmlControls.HtmlGenericControl DivYears;
        protected System.Web.UI.WebControls.DropDownList DdlYears;
        protected System.Web.UI.WebControls.DropDownList DdlAgency;
        protected System.Web.UI.WebControls.Label LbMessage;
        protected System.Web.UI.WebControls.Panel Panel1;
        protected System.Web.UI.WebControls.DropDownList DdlQuotaProject;
        protected System.Web.UI.WebControls.Label LbSum;
        protected System.Web.UI.WebControls.Label LbUsed;
        protected System.Web.UI.WebControls.Label LbRemain;
        protected System.Web.UI.WebControls.TextBox TbMoney;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;
        protected System.Web.UI.WebControls.TextBox TbNote;
        protected System.Web.UI.WebControls.Button btAdd;
    }
}
