/*
 * Lists equipment returned by the signed-in user within the range given in tbStar and tbEnd, which
 * defaults to the past year on the first request. gvshow reads the user from session and parses
 * both dates with TryParse; bad input shows an alert and leaves the grid as it was. Valid dates go
 * to SBLendandreturn.SelectReturnStaffId through OlderInfo.Old. An exception text in the result is
 * alerted, and otherwise the data set is bound to GridView1.
 */
using System;
using System.Data;
using System.Globalization;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Web.sb.show
{
    public class search_return : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm fom;
        protected TextBox tbStar;
        protected TextBox tbEnd;
        protected Button tbSub;
        protected GridView GridView1;

        private SB.BLL.SB_Lendandreturn lendandreturnBLL = new SB.BLL.SB_Lendandreturn();
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        private GARTATRO.Model.mg mg = new GARTATRO.Model.mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                tbEnd.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.cu());               
                tbStar.Text = DateTime.Now.AddYears(-1).ToString("yyyy-MM-dd", mg.cu());
                gvshow();
            }
        }
        protected void tbSub_Click(object sender, EventArgs e)
        {
            gvshow();
        }
        /// <summary>
        /// The previous background colour is kept in a page-level script variable c on mouseover
        /// and restored from it on mouseout, so rows regain their own colour.
        /// </summary>
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover",
                    "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout",
                    "this.style.backgroundColor=c");
            }
        }



        #region 设备归还信息，显示
        /// <summary>
        /// 设备归还信息，显示
        /// </summary>
        private void gvshow()
        {

            // Response.Redirect(url) ends the response, so the cast below only runs with a stored
            // user.
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];


            DateTime dt1, dt2;
            // Surrounding spaces are trimmed first; if the start date fails, the end date is not
            // parsed and the method returns before either value is used.
            if (!DateTime.TryParse(tbStar.Text.Trim(), mg.cu(), DateTimeStyles.None, out dt1)
                || !DateTime.TryParse(tbEnd.Text.Trim(), mg.cu(), DateTimeStyles.None, out dt2))
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                    "<script>alert('日期格式不正确')</script>");
                return;
            }

            dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBLendandreturn().SelectReturnStaffId(mg.mgid, dt1, dt2));
            // A non-null exception text stops here, so GridView1 keeps whatever it showed before.
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                    "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();

        }
        #endregion


    }
}
