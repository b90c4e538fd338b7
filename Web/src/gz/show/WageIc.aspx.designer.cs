namespace Web.gz.show
{
    public partial class WageIc
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::System.Web.UI.WebControls.TextBox TextBox1;
        protected global::System.Web.UI.Timer t;
        protected global::System.Web.UI.WebControls.ImageButton imgbtExit;
        protected global::System.Web.UI.WebControls.Label lbhead;
        protected global::System.Web.UI.WebControls.ImageButton imgBtNext;
        protected global::System.Web.UI.WebControls.Label lbbiaoti;
        protected global::System.Web.UI.WebControls.Label lbStaffinfo;
        protected global::System.Web.UI.WebControls.RadioButtonList rblProjectA;
        protected global::System.Web.UI.WebControls.Label lbMessage;
        protected global::System.Web.UI.WebControls.Label lbbianhao;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl spandanwei;
        protected global::System.Web.UI.WebControls.GridView GridView1;
    }
}
