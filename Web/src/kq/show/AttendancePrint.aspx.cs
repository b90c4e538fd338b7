/*
 * Builds a print view of attendance data for the date range given in the query string. The heading
 * is made from the session company name and the HTML-encoded dates. The PageType value picks the
 * query: "attendance" loads detail rows, and "attendancelist" loads the summary that
 * AttendanceList transfers here with. The result is bound to GridView1, whose RowCreated handler
 * hides the first column and splits the widths evenly, as the list pages do.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Web.kq.show
{
    /// <summary>
    /// 点击打印按钮，转到本页面，显示max行的。
    /// </summary>
    public partial class AttendancePrint : System.Web.UI.Page
    {
        private readonly KQ.BLL.KQAttendanceDetails AttendancedetailsBLL = new KQ.BLL.KQAttendanceDetails();
        private readonly KQ.BLL.KQAttendanceList attendancelistBLL = new KQ.BLL.KQAttendanceList();
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (Session["mg"] == null){Response.Redirect("/Default.aspx");}
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Nothing is queried or bound unless the company session value is non-blank.
            if (!string.IsNullOrWhiteSpace(Session["company"].ToString()))
            {
                string strDateStar = Request.QueryString["DateStar"];
                string strDateEnd = Request.QueryString["DateEnd"];
                // Any other PageType leaves dsinfo as the instance created by the field
                // initializer.
                switch (Request.QueryString["PageType"])
                {
                    case "attendance":
                        dsinfo = AttendancedetailsBLL.SelectAttendanceDetails(mg.MgId, strDateStar, strDateEnd);
                        lbTitle.Text = Session["company"].ToString() + HttpUtility.HtmlEncode(strDateStar) + "至" + HttpUtility.HtmlEncode(strDateEnd) + "考勤记录明细表";
                        break;
                    case "attendancelist":
                        dsinfo = attendancelistBLL.SelectAttendance(mg.MgId, strDateStar, strDateEnd);
                        lbTitle.Text = Session["company"].ToString() + HttpUtility.HtmlEncode(strDateStar) + "至" + HttpUtility.HtmlEncode(strDateEnd) + "考勤统计表";
                        break;
                }
                if (dsinfo.StrException != null)
                {
                    // JavaScriptStringEncode stops quotes or line breaks in the exception text
                    // from ending the alert's string literal.
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                    return;
                }
                GridView1.DataSource = dsinfo.Ds;
                GridView1.DataBind();
                // HeaderRow can be null when no rows were bound, hence the check.
                if (GridView1.HeaderRow != null) { GridView1.HeaderRow.Visible = true; }   //设置为false显示不出头，用于自动分页。 
            }
        }
        /// <summary>
        /// Column 0 is hidden on every row, as on the list page, and each cell gets 100 divided by
        /// the cell count as its percentage width.
        /// </summary>
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            //使不显示的列，不保留位置
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            int a;
            a = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + a.ToString(mg.Cu()) + "%");
            }
        }
    }
}
