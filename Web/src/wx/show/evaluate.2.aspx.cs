/*
 * Code-behind for a page that lists repair evaluations within a date range, charts three totals
 * from the result and can batch-mark repairs with a good rating. The query button checks the two
 * date boxes and the span between them, then calls viewList, which fetches the data, binds the
 * grid and, when there are rows, fills a 3D chart. The evaluate button first runs the batch update
 * using the daysgood setting from the system record, then refreshes the same list. Both paths
 * overwrite the shared dsinfo field, and every error is shown to the user as a client-side alert
 * script.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using GARTATRO.Model;
using WX.BLL;

namespace Web.wx.show
{
    public partial class evaluate : System.Web.UI.Page
    {
        WX_System wx_systemBLL = new WX.BLL.WX_System();
        /// <summary>
        /// Holds the most recent result set. viewList and btEvaluate_Click each replace it, so
        /// nothing in it carries over between calls.
        /// </summary>
        datasetinfo dsinfo = new datasetinfo();
        mg mg = new mg();
        WX_Repair repairBLL = new WX.BLL.WX_Repair();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Defaults are filled only on the first request, so dates the user typed survive
            // postbacks. The default range is the month ending today.
            if (!Page.IsPostBack)
            {
                date1.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd");
                date2.Text = DateTime.Now.ToString("yyyy-MM-dd");
            }
        }

        //显示列表
        private void viewList()
        {
            try
            {
                // The bare catch covers both an unparsable date and any exception from
                // selectEvaluate, and both show the same date-format alert.
                dsinfo = repairBLL.selectEvaluate("所有", Convert.ToDateTime(date1.Text.Trim(), mg.cu()),
                    Convert.ToDateTime(date2.Text.Trim(), mg.cu()));
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('时间格式不正确。')</script>");
                return;
            }

            // selectEvaluate reports failures through strException rather than throwing. In that
            // case the grid is left unbound.
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException
                    + "')</script>");
                return;
            }

            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();

            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // Column names 1 to 3 become the chart's x labels, and column 0 is skipped.
                string[] x = new string[3];
                int[] y;
                for (int i = 1; i < 4; i++)
                {
                    x[i - 1] = dsinfo.ds.Tables[0].Columns[i].ColumnName;
                }

                y = new int[3];
                // Values come from columns 1 to 3 of the last row, which is also the only row when
                // the table has one. A cell that cannot convert to an int throws out of viewList.
                for (int i = 1; i < 4; i++)
                {
                    if (dsinfo.ds.Tables[0].Rows.Count == 1)
                    {
                        y[i - 1] = Convert.ToInt32(dsinfo.ds.Tables[0].Rows[0][i].ToString(), mg.cu());
                    }
                    else
                    {
                        y[i - 1] = Convert.ToInt32(dsinfo.ds.Tables[0].Rows[
                        dsinfo.ds.Tables[0].Rows.Count - 1][i].ToString(), mg.cu());
                    }
                }

                Chart1.Series["Series1"].Points.DataBindXY(x, y);
                // Each point is labelled with its axis label and its share of the three values'
                // total.
                Chart1.Series[0].Label = "#AXISLABEL：#PERCENT ";
                Chart1.ChartAreas["ChartArea1"].Area3DStyle.Enable3D = true;
            }
        }

        //查询
        protected void btnQuery2_Click(object sender, EventArgs e)
        {
            TimeSpan ts;
            try
            {
                ts = Convert.ToDateTime(date2.Text.Trim(), mg.cu()) - 
                    Convert.ToDateTime(date1.Text.Trim(), mg.cu());
            }
            catch (FormatException)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('时间格式不正确。')</script>");
                return;
            }
            // Spans over 366 days are rejected, so a 366-day span passes and 367 fails. If date2
            // is before date1, Days is negative and the span passes this check.
            int year = 1;
            if (ts.Days > year * 366)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查询时间间隔超过"
                    + year.ToString() + "年。')</script>");
                return;
            }
            viewList();
        }

        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // On mouseover the row's current colour is saved in the page-global JavaScript
                // variable c, and on mouseout it is restored. Header and footer rows get no
                // highlight.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        protected void btEvaluate_Click(object sender, EventArgs e)
        {
            // daysgood is read from the first row of the system info table. With no rows the
            // update is skipped, but the list is still refreshed.
            dsinfo = wx_systemBLL.selectinfo();
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // Any failure in the batch update, including a missing or non-numeric daysgood
                // value, is reported with an alert.
                try
                {
                    //批量更新
                    transitinfo trinfo = repairBLL.updateRepair("所有", Convert.ToInt32(dsinfo.ds.Tables[0].Rows[0]["daysgood"].ToString().Trim(), mg.cu()),
                        "好评");
                    // A reported strException is alerted, and the list refresh below still runs.
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    }
                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('批量更新失败。')</script>");
                }
            }
            //更新结束
            viewList();
        }
    }
}
