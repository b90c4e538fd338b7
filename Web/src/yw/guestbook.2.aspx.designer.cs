namespace Web.yw
{
    public partial class guestbook
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm fom;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl GuestbookList;

        protected global::System.Web.UI.WebControls.GridView GridView1;

        protected global::System.Web.UI.HtmlControls.HtmlTableCell allowpage;

        protected global::System.Web.UI.WebControls.TextBox TextBox1;

        protected global::System.Web.UI.WebControls.Button btAddGuestbook;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator7;

        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator5;
    }
}
