namespace Web.admin
{
    public partial class login_desk
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divGongzi;
        protected global::System.Web.UI.WebControls.ImageButton imgGongzi;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divShebei;
        protected global::System.Web.UI.WebControls.ImageButton imgShebei;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divBaoxiu;
        protected global::System.Web.UI.WebControls.ImageButton imgBaoxiu;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divKaoqin;
        protected global::System.Web.UI.WebControls.ImageButton imgKaoqin;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divDangan;
        protected global::System.Web.UI.WebControls.ImageButton imgDangan;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divKaohe;
        protected global::System.Web.UI.WebControls.ImageButton imgKaohe;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divWenjuan;
        protected global::System.Web.UI.WebControls.ImageButton imgWeujuan;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divShouke;
        protected global::System.Web.UI.WebControls.ImageButton imgShouke;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divCaigou;
        protected global::System.Web.UI.WebControls.ImageButton imgCaigou;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divWenyin;
        protected global::System.Web.UI.WebControls.ImageButton imgWenyin;
        protected global::System.Web.UI.WebControls.ImageButton ImageStaff;
        protected global::System.Web.UI.WebControls.ImageButton ImageNotice;
        protected global::System.Web.UI.WebControls.ImageButton ImageGuestbook;
        protected global::System.Web.UI.WebControls.ImageButton ImageBackup;
    }
}
