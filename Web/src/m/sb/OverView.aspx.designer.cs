namespace Web.m.sb
{
    public partial class OverView
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.ImageButton imgBHome;
        protected global::System.Web.UI.WebControls.Label lbbiaoti;
        protected global::System.Web.UI.WebControls.ImageButton imgBExit;
        protected global::System.Web.UI.WebControls.RadioButtonList rblCaozuo;
        protected global::System.Web.UI.WebControls.RadioButtonList rblChaxun;
        protected global::System.Web.UI.WebControls.Label lbTitle;
        protected global::System.Web.UI.WebControls.DataList DataList1;
        protected global::System.Web.UI.WebControls.DataList DataList2;
        protected global::System.Web.UI.WebControls.DataList DataList3;
        protected global::System.Web.UI.WebControls.DataList DataList4;
    }
}
