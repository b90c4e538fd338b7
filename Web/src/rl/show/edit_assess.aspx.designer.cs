namespace Web.rl.show
{
    public partial class edit_assess
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.DropDownList ddlAssessyears;
        protected global::System.Web.UI.WebControls.DropDownList ddlasse;
        protected global::System.Web.UI.WebControls.Button btAssess;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.RadioButtonList rbl1;
        protected global::System.Web.UI.WebControls.GridView GridView2;
    }
}
