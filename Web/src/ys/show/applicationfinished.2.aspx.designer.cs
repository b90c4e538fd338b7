namespace Web.ys.show
{
    public partial class applicationfinished
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.Panel Panelview;
        protected global::System.Web.UI.WebControls.Panel Panel1;
        protected global::System.Web.UI.WebControls.GridView GridView2;
        protected global::System.Web.UI.WebControls.Panel PanelEdit;
        protected global::System.Web.UI.WebControls.Label lbId;
        protected global::System.Web.UI.WebControls.Label lbState;
        protected global::System.Web.UI.WebControls.Label lbName;
        protected global::System.Web.UI.WebControls.BulletedList BulletedList1;
        protected global::System.Web.UI.WebControls.Label lbPagetype;
        protected global::System.Web.UI.WebControls.Label lbPagedouble;
        protected global::System.Web.UI.WebControls.Label lbEachnumber;
        protected global::System.Web.UI.WebControls.Label lbCopyiesnumber;
        protected global::System.Web.UI.WebControls.Label lbPagenumber;
        protected global::System.Web.UI.WebControls.DataList DataList1;
        protected global::System.Web.UI.WebControls.Button btBack;
    }
}
