namespace Web.admin
{
    public partial class LContactSet
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.GridView GridView2;
        protected global::System.Web.UI.WebControls.DropDownList ddlMessagetype;
        protected global::System.Web.UI.WebControls.DropDownList ddlOrder;
        protected global::System.Web.UI.WebControls.Button btMessagetype;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl Div3;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell Td3;
        protected global::System.Web.UI.HtmlControls.HtmlTable tableSMS;
        protected global::System.Web.UI.WebControls.DropDownList ddlCom;
        protected global::System.Web.UI.WebControls.CheckBox cbStatus;
        protected global::System.Web.UI.WebControls.TextBox tbUserid;
        protected global::System.Web.UI.WebControls.TextBox tbPassword;
        protected global::System.Web.UI.WebControls.TextBox tbChannel;
        protected global::System.Web.UI.WebControls.TextBox tbSign;
        protected global::System.Web.UI.WebControls.Button btSub;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl shuoming;
        protected global::System.Web.UI.HtmlControls.HtmlTable tableSMSNotice;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.Label lbSMSname;
        protected global::System.Web.UI.WebControls.DropDownList ddlSMSmodular;
        protected global::System.Web.UI.WebControls.DropDownList ddlSMStemplatecategories;
        protected global::System.Web.UI.WebControls.Button btTemplate;
        protected global::System.Web.UI.WebControls.Label lbTemplate;
        protected global::System.Web.UI.WebControls.TextBox tbSMStemplate;
        protected global::System.Web.UI.WebControls.TextBox tbSMSNoticeSign;
        protected global::System.Web.UI.WebControls.Button btSMSNotice;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl Div2;
        protected global::System.Web.UI.HtmlControls.HtmlTable tableWechat;
        protected global::System.Web.UI.WebControls.TextBox tbOpenAppID;
        protected global::System.Web.UI.WebControls.TextBox tbOpenAppSecret;
        protected global::System.Web.UI.WebControls.TextBox tbAppID;
        protected global::System.Web.UI.WebControls.TextBox tbAppSecret;
        protected global::System.Web.UI.WebControls.TextBox tbDomain;
        protected global::System.Web.UI.WebControls.Button btWechat;
        protected global::System.Web.UI.HtmlControls.HtmlTable tbWechatNotice;
        protected global::System.Web.UI.WebControls.GridView gvWechat;
        protected global::System.Web.UI.WebControls.DropDownList ddlWechatmodular;
        protected global::System.Web.UI.WebControls.DropDownList ddlWechattemplatecategories;
        protected global::System.Web.UI.WebControls.Button btWechatTemplate;
        protected global::System.Web.UI.WebControls.Label lbWechatTemplate;
        protected global::System.Web.UI.WebControls.TextBox tbWechattemplate;
        protected global::System.Web.UI.WebControls.Button btWechatNotice;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl Div4;
        protected global::System.Web.UI.HtmlControls.HtmlTable tableEmail;
        protected global::System.Web.UI.WebControls.TextBox tbEmailname;
        protected global::System.Web.UI.WebControls.TextBox tbUsername;
        protected global::System.Web.UI.WebControls.TextBox tbPasswd;
        protected global::System.Web.UI.WebControls.TextBox tbSmtpname;
        protected global::System.Web.UI.WebControls.TextBox tbSmtpport;
        protected global::System.Web.UI.WebControls.TextBox tbEmailsign;
        protected global::System.Web.UI.WebControls.TextBox TbTestEmail;
        protected global::System.Web.UI.WebControls.TextBox TbTestNote;
        protected global::System.Web.UI.WebControls.TextBox TbTestTime;
        protected global::System.Web.UI.WebControls.Button btSubEmail;
    }
}
