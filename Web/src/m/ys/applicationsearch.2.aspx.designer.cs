namespace Web.m.ys
{
    public partial class applicationsearch
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.Label lbbiaoti;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink1;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink2;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink3;
        protected global::System.Web.UI.WebControls.Panel Panelview;
        protected global::System.Web.UI.WebControls.DataList DataList1;
        protected global::System.Web.UI.WebControls.Panel PanelEdit;
        protected global::System.Web.UI.WebControls.Label lbId;
        protected global::System.Web.UI.WebControls.Label lbState;
        protected global::System.Web.UI.WebControls.Button btDel;
        protected global::System.Web.UI.WebControls.Label lbName;
        protected global::System.Web.UI.WebControls.BulletedList BulletedList1;
        protected global::System.Web.UI.WebControls.Label lbPagetype;
        protected global::System.Web.UI.WebControls.Label lbPagedouble;
        protected global::System.Web.UI.WebControls.Label lbEachnumber;
        protected global::System.Web.UI.WebControls.Label lbCopyiesnumber;
        protected global::System.Web.UI.WebControls.Label lbPagenumber;
        protected global::System.Web.UI.WebControls.DataList DataList2;
        protected global::System.Web.UI.WebControls.RadioButtonList rblEvaluate;
        protected global::System.Web.UI.WebControls.Button btEvaluate;
        protected global::System.Web.UI.WebControls.Button btBack;
        protected global::System.Web.UI.WebControls.ImageButton imgBHome;
        protected global::System.Web.UI.WebControls.ImageButton imgBExit;
    }
}
