namespace Web.cg.show
{
    public partial class bidserch_a
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.TextBox tbName;
        protected global::System.Web.UI.WebControls.TextBox tbStaffid;
        protected global::System.Web.UI.WebControls.DropDownList ddlBidagent;
        protected global::System.Web.UI.WebControls.DropDownList ddlState;
        protected global::System.Web.UI.WebControls.TextBox date1;
        protected global::System.Web.UI.WebControls.TextBox date2;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator2;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator5;
        protected global::System.Web.UI.WebControls.Button btQuery2;
        protected global::System.Web.UI.WebControls.Panel plZong;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell allowpage;
        protected global::System.Web.UI.WebControls.Panel Panel1;
        protected global::System.Web.UI.WebControls.Label lbBidid;
        protected global::System.Web.UI.WebControls.Label lbTitle;
        protected global::System.Web.UI.WebControls.Label lbCategories;
        protected global::System.Web.UI.WebControls.Label lbBidagent;
        protected global::System.Web.UI.WebControls.Label lbContacts;
        protected global::System.Web.UI.WebControls.Label lbBidagenttel;
        protected global::System.Web.UI.WebControls.Label lbBidagentemail;
        protected global::System.Web.UI.WebControls.Label lbBidnoticeid;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl viewneirong;
        protected global::System.Web.UI.WebControls.Label lbFujian;
        protected global::System.Web.UI.WebControls.BulletedList blFujian;
        protected global::System.Web.UI.WebControls.Label lbBidweb;
        protected global::System.Web.UI.WebControls.Label lbBiddatestar;
        protected global::System.Web.UI.WebControls.Label lbBidopendate;
        protected global::System.Web.UI.WebControls.Label lbWinbidnoticeid;
        protected global::System.Web.UI.WebControls.Label lbWinbider;
        protected global::System.Web.UI.WebControls.Label lbWinbidprice;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl Winbidnotice;
        protected global::System.Web.UI.WebControls.Label lbWinbidnotice;
        protected global::System.Web.UI.WebControls.BulletedList blWinbidnotice;
        protected global::System.Web.UI.WebControls.Label lbWinbiddateend;
        protected global::System.Web.UI.WebControls.Label lbState;
        protected global::System.Web.UI.WebControls.Label lbManager;
        protected global::System.Web.UI.WebControls.Label lbManagername;
        protected global::System.Web.UI.WebControls.Label lbManagertime;
        protected global::System.Web.UI.WebControls.Button btBack;
    }
}
