/*
 * Lists records for the signed-in staff member within a date range. The first load fills the start
 * and end boxes with a one-year window ending today and binds the grid, and each submit rebinds
 * with whatever dates were typed. GvShow reads the object stored in Session["mg"] at login, passes
 * its MgId and the parsed dates to SBGet.SelectGetStaffId, and binds the returned DataSet. Row
 * hooks add hover colouring and equal column widths.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using SB.BLL;
using GARTATRO.Model;


namespace Web.sb.show
{
    public class GetSearch : Page
    {
        protected HtmlHead Head1;
        protected HtmlForm fom;
        protected TextBox tbStar;
        protected TextBox tbEnd;
        protected Button tbSub;
        protected GridView GridView1;

        readonly SBGet getBLL = new SBGet();
        private DataSetInfo dsinfo = new DataSetInfo();
        Mg mg = new Mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                tbEnd.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.Cu());
                tbStar.Text = DateTime.Now.AddYears(-1).ToString("yyyy-MM-dd", mg.Cu());
                GvShow();
            }
        }

        protected void TbSubClick(object sender, EventArgs e)
        {
            GvShow();
        }

        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The old background is kept in the page-global variable c so that mouseout can
                // restore it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        void GvShow()
        {
            if (Session["mg"] == null)
            {
                // Response.Redirect ends the response here, so the cast below never runs when the
                // session has no "mg" entry.
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            DateTime star;
            DateTime end;
            try
            {
                star = Convert.ToDateTime(tbStar.Text.Trim(), mg.Cu());
                end = Convert.ToDateTime(tbEnd.Text.Trim(), mg.Cu());
                dsinfo = getBLL.SelectGetStaffId(mg.MgId, star, end);
            }
            catch
            {
                // The try also covers the SelectGetStaffId call, so any exception it throws shows
                // this same date-format alert.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('输入日期格式不正确')</script>");
                return;
            }
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division: with 7 cells each gets 14%, which leaves 2% unassigned.
            int num = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + num.ToString(mg.Cu()) + "%");
            }
        }
    }
}
