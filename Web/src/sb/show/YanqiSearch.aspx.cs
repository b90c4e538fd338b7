/*
 * Lists the current user's lend-date change requests for a chosen status and date range, and lets
 * rows still marked 未审核 be deleted. ViewLendDateChange runs the query on first load, on the search
 * link and after each delete, reading the user from Session["mg"]. Row events truncate long text
 * columns, hide the id column and hide the delete link.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.Model;
using SB.BLL;

namespace Web.sb.show
{
    /// <summary>
    /// 延期查询
    /// </summary>    
    public partial class YanqiSearch : Page
    {
        private readonly SBLendandreturn lendandreturnBLL = new SBLendandreturn();
        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();
        private Mg mg = new Mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Page.IsPostBack)
            {

            }
            else
            {
                // Default range covers the past year up to today, in yyyy-MM-dd so
                // ViewLendDateChange can parse it back.
                date2.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.Cu());
                date1.Text = DateTime.Now.AddYears(-1).ToString("yyyy-MM-dd", mg.Cu());
                ViewLendDateChange();
            }
        }


        /// <summary>
        /// 延期申请查询
        /// </summary>
        private void ViewLendDateChange()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];

            try
            {
                // Filters by the user's MgId, the selected RadioButtonList1 value and the two
                // dates. The bare catch turns any exception here, whether a bad date or a failed
                // query, into the date-format alert and leaves the grid as it was.
                dsinfo = lendandreturnBLL.SelectLendDateChangeLenderId(mg.MgId, RadioButtonList1.Text, Convert.ToDateTime(date1.Text, mg.Cu()), Convert.ToDateTime(date2.Text, mg.Cu()));

            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", @"<script>alert('日期格式不正确')</script>");
                return;
            }
            GridView2.DataSource = dsinfo.Ds;
            GridView2.DataBind();

        }

        protected void GridView2RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Cell 15 holds the request id used by GridView2RowDeleting; it is hidden from view.
            e.Row.Cells[15].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");//自动换行

            // Every cell, the hidden one included, gets 100/count percent by integer division;
            // with 17 cells that is 5% each.
            var width = 100 / e.Row.Cells.Count;
            for (var i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + width.ToString(mg.Cu()) + "%");
            }
        }

        protected void GridView2RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType != DataControlRowType.DataRow) return;

            //表格行鼠标效果
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

            //描述、备注
            var conf_notv0 = (Label)e.Row.FindControl("configuration_notv0");
            var conf_v0 = (Label)e.Row.FindControl("configuration_v0");
            // The null check skips rows without these template labels. Texts over 10 characters
            // are cut to 10 plus "..." with the full text as tooltip; e.g. a 14-character note
            // shows its first 10, and the tooltip holds all 14.
            if (conf_notv0 != null)
            {
                if (conf_notv0.Text.Length > 10)
                {
                    conf_v0.ToolTip = conf_notv0.Text;
                    conf_v0.Text = conf_notv0.Text.Substring(0, 10) + "...";
                }
                else
                {
                    conf_v0.Text = conf_notv0.Text;
                }

                var lendnote_notv0 = (Label)e.Row.FindControl("lendnote_notv0");
                var lendnote_v0 = (Label)e.Row.FindControl("lendnote_v0");
                if (lendnote_notv0.Text.Length > 10)
                {
                    lendnote_v0.ToolTip = lendnote_notv0.Text;
                    lendnote_v0.Text = lendnote_notv0.Text.Substring(0, 10) + "...";
                }
                else
                {
                    lendnote_v0.Text = lendnote_notv0.Text;
                }
               
            }

            var btn_del = (LinkButton)e.Row.FindControl("LinkButton1");
            // Delete is offered only while the status column, cell 11, reads "未审核".
            if (e.Row.Cells[11].Text != "未审核")
            {
                btn_del.Visible = false;
            }
        }

        protected void GridView2RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Deletes by the hidden id, then requeries before reporting any error, so the grid
            // shows the state after the attempt.
            trinfo = lendandreturnBLL.DelLendDateChange(GridView2.Rows[e.RowIndex].Cells[15].Text);
            ViewLendDateChange();

            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", @"<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
        }

        
        protected void LbtViewlenddatechangeClick(object sender, EventArgs e)
        {
            // Reruns the query with the current status and dates.
            ViewLendDateChange();
        }
    }
}
