namespace Web.m.sb
{
    public partial class PreGet
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.Label lbbiaoti;
        protected global::System.Web.UI.WebControls.RadioButtonList rblCaozuo;
        protected global::System.Web.UI.WebControls.RadioButtonList rblChaxun;
        protected global::System.Web.UI.WebControls.DropDownList ddlCategories;
        protected global::System.Web.UI.WebControls.TextBox tbDevicename;
        protected global::System.Web.UI.WebControls.Button tbSub;
        protected global::System.Web.UI.WebControls.LinkButton lbtPreget;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divstorage;
        protected global::System.Web.UI.WebControls.DataList DataList1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divshowprelend;
        protected global::System.Web.UI.WebControls.Label lbShowprelend;
        protected global::System.Web.UI.WebControls.DataList DataList2;
        protected global::System.Web.UI.WebControls.Button btnBack;
        protected global::System.Web.UI.WebControls.ImageButton imgBHome;
        protected global::System.Web.UI.WebControls.ImageButton imgBExit;
    }
}
