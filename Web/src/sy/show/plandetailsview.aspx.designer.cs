namespace Web.sy.show
{
    public partial class plandetailsview
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.Label lbBiaoti;
        protected global::System.Web.UI.WebControls.Label lbInfo;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl viewneirong;
        protected global::System.Web.UI.WebControls.Label lbZhunbei;
        protected global::System.Web.UI.WebControls.BulletedList BulletedList1;
        protected global::System.Web.UI.WebControls.Label lbClassid;
        protected global::System.Web.UI.WebControls.Label lbPingjia;
    }
}
