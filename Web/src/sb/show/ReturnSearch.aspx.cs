/*
 * Shows the signed-in user's returns for a date range in a grid. The first load fills the range
 * with the past year and runs the query; the submit button reruns it with whatever dates were
 * entered. Row events add a hover highlight to data rows and split the width evenly across
 * columns.
 */
using GARTATRO.BLL;
using System;
using System.Data;
using System.Globalization;
using System.Web;
using System.Web.UI.WebControls;

namespace Web.sb.show
{
    public partial class ReturnSearch : System.Web.UI.Page
    {
        readonly SB.BLL.SBLendandreturn lendandreturnBLL = new SB.BLL.SBLendandreturn();
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        /// <summary>
        /// Starts as a new instance so Page_Load can format the default dates with its culture
        /// before GvShow replaces it with the session's copy.
        /// </summary>
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // The default range covers the past year up to today.
                tbEnd.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.Cu());
                tbStar.Text = DateTime.Now.AddYears(-1).ToString("yyyy-MM-dd", mg.Cu());
                // The query parses the two dates just written, so the first load always passes
                // validation.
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
                // The row's previous color is saved in the page-global variable c before the
                // highlight is set, so mouseout can restore it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        private void GvShow()
        {
            // A missing session sends the user to the start page; Response.Redirect(url) also ends
            // the response, so the cast below never sees null.
            if (Session["mg"] == null) Response.Redirect("/Default.aspx");
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // A badly formed date shows a message here instead of running the query.
            DateTime startTime, endTime;
            if (!DateTime.TryParse(tbStar.Text.Trim(), mg.Cu(), DateTimeStyles.None, out startTime) || !DateTime.TryParse(tbEnd.Text.Trim(), mg.Cu(), DateTimeStyles.None, out endTime))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('输入日期格式不正确')</script>");
                return;
            }
            // The query covers only the current user's returns.
            dsinfo = lendandreturnBLL.SelectReturnStaffId(mg.MgId, startTime, endTime);
            // A non-null StrException marks a failed query, so the grid is not rebound.
            if (dsinfo.StrException != null)
            {
                // The message is escaped so any quotes in it cannot break the alert's string
                // literal.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // The same equal-split width rule applies, and the remainder is dropped.
            int cellWidth = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                //设置每列的宽度
                e.Row.Cells[i].Attributes.Add("style", "width:" + cellWidth.ToString(mg.Cu()) + "%");
            }
        }
    }
}
