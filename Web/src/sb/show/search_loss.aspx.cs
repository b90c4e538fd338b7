/*
 * Lists the signed-in user's equipment loss records, filtered by the status picked in
 * RadioButtonList1 and by the date range in date1 and date2, and lets a listed record be
 * cancelled. On the first request the range defaults to one year back through today and the grid
 * is filled. The submit button and every row deletion refill it through gvshow. gvshow reads the
 * user from session, runs the query through SBLoss and OlderInfo.Old, binds GridView1 and toggles
 * column 13. Deleting a row reads its id from the hidden first cell, calls del_Loss, alerts the
 * outcome and rebinds.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Web.sb.show
{
    public class search_loss : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm fom;
        protected RadioButtonList RadioButtonList1;
        protected TextBox date1;
        protected TextBox date2;
        protected Button tbSub;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected RequiredFieldValidator RequiredFieldValidator2;
        protected RegularExpressionValidator RegularExpressionValidator1;
        protected RegularExpressionValidator RegularExpressionValidator2;
        protected GridView GridView1;

        /// <summary>
        /// lossBLL performs deletions, trinfo receives the result of del_Loss, and dsinfo receives
        /// the query result that gvshow binds.
        /// </summary>
        private SB.BLL.SB_Loss lossBLL = new SB.BLL.SB_Loss();
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        private GARTATRO.Model.mg mg = new GARTATRO.Model.mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // With today as day D, date2 shows D and date1 shows D minus one year, both as
                // yyyy-MM-dd, so the first listing covers the past year.
                date2.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.cu());               
                date1.Text = DateTime.Now.AddYears(-1).ToString("yyyy-MM-dd", mg.cu());
                gvshow();
            }
        }
        protected void tbSub_Click(object sender, EventArgs e)
        {
            gvshow();
        }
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

        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Cell 0 is hidden by GridView1_RowCreated but its Text is still read here as the
            // record id; Convert.ToInt32 throws if that text is not a whole number.
            int int_r = Convert.ToInt32(GridView1.Rows[e.RowIndex].Cells[0].Text, mg.cu()); //用于操作数据表

            trinfo = lossBLL.del_Loss(int_r);
            // On an error the alert is shown and the method returns before gvshow, so the grid is
            // not rebound.
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                    "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            else
            {
                // A row count of zero gives no alert, but the grid is still rebound below.
                if (trinfo.rowsnum > 0)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                    "<script>alert('取消报损成功。')</script>");
                }
            }
            gvshow();
        }

        #region 设备报损信息，显示
        /// <summary>
        /// 设备报损信息，显示
        /// </summary>
        private void gvshow()
        {

            // Response.Redirect(url) ends the response, so the session cast below only runs when a
            // user is stored.
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];


            // The catch covers both date conversions and the query call, and any exception from
            // them shows the same date-format alert without rebinding.
            try
            {
                dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBLoss().SelectLossLenderId(mg.mgid, RadioButtonList1.Text, Convert.ToDateTime(date1.Text, mg.cu()), Convert.ToDateTime(date2.Text, mg.cu())));
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                    "<script>alert('日期格式不正确')</script>");
                return;
            }

            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();

            // Column 13 is shown only when the selected status text is exactly 待审核; the index
            // depends on the column order in the page markup.
            if (RadioButtonList1.SelectedItem.Text == "待审核")
            {
                GridView1.Columns[13].Visible = true;
            }
            else
            {
                GridView1.Columns[13].Visible = false;
            }

        }
        #endregion



        #region 报损信息隐藏
        /// <summary>
        /// 报损信息隐藏
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Runs for every row, header included, so the id column stays out of the rendered
            // table in all rows.
            e.Row.Cells[0].Visible = false;
        }
        #endregion



    }
}
