/*
 * Lists records for the user in Session["mg"] between two dates in GridView1. On the first load
 * the date boxes default to the range from one year back through today, and gvshow rereads them on
 * each search.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SB.BLL;

namespace Web.sb.show
{
    public partial class search_get : System.Web.UI.Page
    {
        SB_Get getBLL = new SB_Get();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // Both boxes are filled as yyyy-MM-dd, formatted with mg.cu(): the end is today
                // and the start is the same day one year earlier.
                tbEnd.Text = Convert.ToDateTime(System.DateTime.Now).ToString("yyyy-MM-dd", mg.cu());
                tbStar.Text = Convert.ToDateTime(System.DateTime.Now).AddYears(-1).ToString("yyyy-MM-dd", mg.cu());
                gvshow();
            }
        }

        protected void tbSub_Click(object sender, EventArgs e)
        {
            gvshow();
        }
        //==================================
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        private void gvshow()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            // The try covers both parsing and the query, so any exception from SelectGetStaffId or
            // Old is also reported as a bad date format.
            try
            {
                DateTime timestar = Convert.ToDateTime(tbStar.Text.Trim(), mg.cu());
                DateTime timesend = Convert.ToDateTime(tbEnd.Text.Trim(), mg.cu());

                // The query result passes through OlderInfo.Old before binding, and its
                // strException is checked below.
                dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBGet().SelectGetStaffId(mg.mgid, timestar, timesend));

            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('输入日期格式不正确')</script>");
                return;
            }

            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();

        }
    }
}
