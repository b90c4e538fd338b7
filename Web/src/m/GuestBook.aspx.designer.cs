namespace Web.m
{
    public partial class GuestBook
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.Label lbbiaoti;
        protected global::System.Web.UI.WebControls.DataList DataList1;
        protected global::System.Web.UI.WebControls.TextBox TextBox1;
        protected global::System.Web.UI.WebControls.Button btAddGuestbook;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator7;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator5;
        protected global::System.Web.UI.WebControls.ImageButton imgBHome;
        protected global::System.Web.UI.WebControls.ImageButton imgBExit;
    }
}
