/*
 * Shows the signed-in user's requests to change lending dates, filtered by the status in
 * RadioButtonList1 and the range in date1 and date2. Unreviewed requests can be deleted.
 * viewlenddatechange runs the query through SBLendandreturn and OlderInfo.Old and binds GridView2.
 * That happens on the first request, after each deletion and on the link click. During binding,
 * the configuration and note texts are cut to ten characters with the full text as a tooltip. The
 * row's LinkButton1 is hidden unless cell 11 reads 未审核. Deletion takes the request id from hidden
 * cell 15.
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
    public class search_yanqi : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm fom;
        protected RadioButtonList RadioButtonList1;
        protected TextBox date1;
        protected TextBox date2;
        protected Button tijiao;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected RequiredFieldValidator RequiredFieldValidator2;
        protected RegularExpressionValidator RegularExpressionValidator1;
        protected RegularExpressionValidator RegularExpressionValidator2;
        protected GridView GridView2;

        private SB.BLL.SB_Lendandreturn lendandreturnBLL = new SB.BLL.SB_Lendandreturn();
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        private GARTATRO.Model.mg mg = new GARTATRO.Model.mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // With today as day D, the initial range runs from D minus one year to D, written
                // as yyyy-MM-dd.
                date2.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.cu());               
                date1.Text = DateTime.Now.AddYears(-1).ToString("yyyy-MM-dd", mg.cu());
                viewlenddatechange();
            }
        }

        #region 设备借用时间变更信息，显示
        /// <summary>
        /// 设备借用时间变更信息，显示
        /// </summary>
        private void viewlenddatechange()
        {

            // Response.Redirect(url) ends the response, so the cast below only runs with a stored
            // user.
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];


            try
            {
                // Any exception from the two date conversions or from the query lands in the catch
                // and is reported as a date-format alert, leaving GridView2 unbound.
                dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBLendandreturn().SelectLendDateChangeLenderId(mg.mgid, RadioButtonList1.Text, Convert.ToDateTime(date1.Text, mg.cu()), Convert.ToDateTime(date2.Text, mg.cu())));
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                    "<script>alert('日期格式不正确')</script>");
                return;
            }

            GridView2.DataSource = dsinfo.ds;
            GridView2.DataBind();
        }
        #endregion

        #region 借用信息隐藏
        /// <summary>
        /// 借用信息隐藏
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GridView2_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Cell 15 carries the request id that GridView2_RowDeleting reads; it is hidden in
            // every row, header included. The grid must have at least sixteen cells per row, or
            // this indexer throws.
            e.Row.Cells[15].Visible = false;
        }
        #endregion

        protected void GridView2_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

                // Each pair holds a hidden label with the full text and a visible label that gets
                // the shortened form.
                Label config1 = (Label)e.Row.FindControl("configuration_notv0");
                Label config2 = (Label)e.Row.FindControl("configuration_v0");
                // Only the configuration label is checked; when it exists, the note labels are
                // assumed to exist in the same row.
                if (config1 != null)
                {
                    // A 14-character text becomes its first 10 characters plus "..." with all 14
                    // as the tooltip; exactly 10 characters are shown unchanged with no tooltip.
                    if (config1.Text.Length > 10)
                    {
                        config2.ToolTip = config1.Text;
                        config2.Text = config1.Text.Substring(0, 10) + "...";
                    }
                    else
                    {
                        config2.Text = config1.Text;
                    }

                    Label lendnote1 = (Label)e.Row.FindControl("lendnote_notv0");
                    Label lendnote2 = (Label)e.Row.FindControl("lendnote_v0");
                    if (lendnote1.Text.Length > 10)
                    {
                        lendnote2.ToolTip = lendnote1.Text;
                        lendnote2.Text = lendnote1.Text.Substring(0, 10) + "...";
                    }
                    else
                    {
                        lendnote2.Text = lendnote1.Text;
                    }

                }

                LinkButton lblist = (LinkButton)e.Row.FindControl("LinkButton1");
                // The link stays visible only when cell 11's text is exactly 未审核.
                if (e.Row.Cells[11].Text != "未审核")
                {
                    lblist.Visible = false;
                }

            }
        }


        #region 删除借用日期变更
        /// <summary>
        /// 删除借用日期变更
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GridView2_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Cell 15 is hidden by GridView2_RowCreated but its text still holds the id; it is
            // converted to int and back to a string for DelLendDateChange.
            int int_r = Convert.ToInt32(GridView2.Rows[e.RowIndex].Cells[15].Text, mg.cu()); //用于操作数据表

            trinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBLendandreturn().DelLendDateChange(int_r.ToString(mg.cu())));
            // The grid is rebound before the error check, so it refreshes whether or not the
            // deletion reported an exception.
            viewlenddatechange();
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                    "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
        }
        #endregion

        #region 查看借用信息列表
        /// <summary>
        /// 查看借用信息列表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void lbtViewlenddatechange_Click(object sender, EventArgs e)
        {
            // The link only rebinds the list with the current filters.
            viewlenddatechange();
        }
        #endregion



    }
}
