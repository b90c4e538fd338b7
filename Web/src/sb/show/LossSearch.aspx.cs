/*
 * Lists loss records for the signed-in user within a date range and status chosen on the page, and
 * lets a row be withdrawn. Page_Load fills the two date boxes on first load, and the initial load,
 * each search and each delete all end in GvShow, which re-reads Session["mg"], queries SBLoss and
 * rebinds GridView1. GridView1RowCreated hides the first cell, which still carries the record key
 * the delete handler reads.
 */
using System;
using System.Web;
using GARTATRO.BLL;
using GARTATRO.Model;
using SB.BLL;

namespace Web.sb.show
{
    public partial class LossSearch : System.Web.UI.Page
    {
        readonly SBLoss lossBLL = new SBLoss();
        TransitInfo trinfo = new TransitInfo();
        DataSetInfo dsinfo = new DataSetInfo();
        Mg mg = new Mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // date2 gets today and date1 the same day one year earlier, so the first listing
                // covers the last twelve months.
                date2.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.Cu());
                date1.Text = DateTime.Now.AddYears(-1).ToString("yyyy-MM-dd", mg.Cu());
                GvShow();
            }
        }

        protected void TbSubClick(object sender, EventArgs e)
        {
            GvShow();
        }

        protected void GridView1RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            //如果是绑定数据行 
            if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        protected void GridView1RowDeleting(object sender, System.Web.UI.WebControls.GridViewDeleteEventArgs e)
        {
            // The key comes from the first cell, the one GridView1RowCreated hides from view.
            trinfo = lossBLL.DelLoss(GridView1.Rows[e.RowIndex].Cells[0].Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
            }
            else
            {
                // When no row was affected no message is shown, but the grid is still re-read.
                if (trinfo.SuccessRows > 0)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('取消报损成功。')</script>");
                }
                GvShow();
            }
        }
        private void GvShow()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            try
            {
                // Any exception here, from either date parse or from the query itself, reaches the
                // catch and shows the date-format message. The status argument is the list's
                // selected value, while the column toggle below compares the selected item's
                // display text.
                dsinfo = lossBLL.SelectLossLenderId(mg.MgId, RadioButtonList1.Text, Convert.ToDateTime(date1.Text, mg.Cu()), Convert.ToDateTime(date2.Text, mg.Cu()));
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('日期格式不正确')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
            if (RadioButtonList1.SelectedItem.Text != "待审核")
            {
                GridView1.Columns[12].Visible = false;
            }
            else
            {
                GridView1.Columns[12].Visible = true;
            }
        }

        protected void GridView1RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division: with 13 cells, 100 / 13 gives 7, so each cell gets width:7%, and
            // the hidden first cell still counts toward the total.
            int cellmun = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + cellmun.ToString(mg.Cu()) + "%");
            }
        }
    }
}
