namespace Web.gz.show{
    public partial class Wage{
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm fom;
        protected System.Web.UI.WebControls.Button btmore;
        protected System.Web.UI.WebControls.RadioButtonList rblProjectA;
        protected System.Web.UI.WebControls.Label lbMessage;
        protected System.Web.UI.WebControls.Panel pnCurrent;
        protected System.Web.UI.WebControls.Label lbbiaoti;
        protected System.Web.UI.WebControls.Label lbbianhao;
        protected System.Web.UI.HtmlControls.HtmlGenericControl spandanwei;
        protected System.Web.UI.WebControls.GridView GridView1;
        protected System.Web.UI.WebControls.Button btUp;
        protected System.Web.UI.WebControls.Button btNext;
        protected System.Web.UI.WebControls.Label lbUp;
        protected System.Web.UI.WebControls.Label lbNext;
        protected System.Web.UI.WebControls.Label lb0;
        protected System.Web.UI.WebControls.Button btPrintView;
    }
}
