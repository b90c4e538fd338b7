namespace Web.sb.show{
    public partial class StoragEeditCheck{
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm fom;
        protected global::System.Web.UI.WebControls.LinkButton LinkButton3;
        protected global::System.Web.UI.WebControls.Label lbMessage;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.HtmlControls.HtmlTable tb_checdedmore;
        protected global::System.Web.UI.WebControls.RadioButtonList rblAudited_more;
        protected global::System.Web.UI.WebControls.Label lbNochecktext;
        protected global::System.Web.UI.WebControls.TextBox tbNoChecktext;
        protected global::System.Web.UI.WebControls.Button btCheck;
    }
}
