namespace Web.sy.admin
{
    public partial class login_lab
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox tbAddlabname;
        protected global::System.Web.UI.WebControls.CheckBoxList cblDays;
        protected global::System.Web.UI.WebControls.RadioButtonList rblAddCategories;
        protected global::System.Web.UI.WebControls.Button Button1;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected global::System.Web.UI.WebControls.Label lbMessageManager;
        protected global::System.Web.UI.WebControls.GridView gvUserlocation;
    }
}
