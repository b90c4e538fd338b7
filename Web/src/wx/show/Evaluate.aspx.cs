/*
 * Shows evaluation figures for a date range as a grid and a 3D chart, and offers a batch update
 * that rates records as good. The query button parses the two date boxes and rejects spans over
 * 366 days before calling ViewList. The batch button updates through repairBLL and then also calls
 * ViewList, so both share its binding and charting. ViewList reads the last result row's columns 1
 * to 3 as chart data. The page keeps nothing in the session; handlers share only the dsinfo field
 * within one request.
 */
using System;
using System.Web.UI.WebControls;
using GARTATRO.Model;

namespace Web.wx.show
{
    public partial class Evaluate : System.Web.UI.Page
    {
        private readonly WX.BLL.WXSystem wx_systemBLL = new WX.BLL.WXSystem();
        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly Mg mg = new Mg();
        private readonly WX.BLL.WXRepair repairBLL = new WX.BLL.WXRepair();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Defaults are filled only on the first request, so dates the user typed survive
            // postbacks: one month ago to today.
            if (Page.IsPostBack) return;
            date1.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd", mg.Cu());
            date2.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.Cu());
        }

        private void ViewList()
        {
            try
            {
                // This catch covers unparsable dates and anything SelectEvaluate throws, and
                // reports both as a date format error.
                dsinfo = repairBLL.SelectEvaluate("所有", Convert.ToDateTime(date1.Text.Trim(), mg.Cu()), Convert.ToDateTime(date2.Text.Trim(), mg.Cu()));
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('时间格式不正确。')</script>");
                return;
            }
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
            // An empty result still binds the grid, clearing old rows, but leaves the chart as it
            // was.
            if (dsinfo.Ds.Tables[0].Rows.Count <= 0) return;
            var mytable = new string[3];
            // Column 0 is skipped; the names of columns 1 to 3 become the chart's X labels.
            for (int i = 1; i < 4; i++)
            {
                mytable[i - 1] = dsinfo.Ds.Tables[0].Columns[i].ColumnName;
            }
            var nums = new int[3];
            for (int i = 1; i < 4; i++)
            {
                // Both branches read the last row, since with one row index 0 is the last; with 5
                // rows the values come from row 4.
                if (dsinfo.Ds.Tables[0].Rows.Count == 1)
                {
                    nums[i - 1] = Convert.ToInt32(dsinfo.Ds.Tables[0].Rows[0][i].ToString(), mg.Cu());
                }
                else
                {
                    nums[i - 1] = Convert.ToInt32(dsinfo.Ds.Tables[0].Rows[dsinfo.Ds.Tables[0].Rows.Count - 1][i].ToString(), mg.Cu());
                }
            }
            Chart1.Series["Series1"].Points.DataBindXY(mytable, nums);
            // Each point shows its axis label and its share of the total, e.g. values 2, 3 and 5
            // show 20%, 30% and 50%.
            Chart1.Series[0].Label = "#AXISLABEL：#PERCENT ";
            Chart1.ChartAreas["ChartArea1"].Area3DStyle.Enable3D = true;
        }

        protected void BtnQuery2Click(object sender, EventArgs e)
        {
            TimeSpan cha;
            try
            { cha = Convert.ToDateTime(date2.Text.Trim(), mg.Cu()) - Convert.ToDateTime(date1.Text.Trim(), mg.Cu()); }
            catch (FormatException)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('时间格式不正确。')</script>");
                return;
            }
            // The limit is nian*366 days, so a 366-day span passes and a 367-day span is rejected.
            int nian = 1; //检索时间不超过nian年
            if (cha.Days > nian*366)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('查询时间间隔超过" + nian + "年。')</script>");
                return;
            }
            ViewList();
        }

        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Stores the row's colour in the page-global c on hover and restores it on leave.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        /// <summary>
        ///     一键评价，好评快捷键
        /// </summary>
        protected void BtEvaluateClick(object sender, EventArgs e)
        {
            // The first settings row's daysgood becomes the integer passed to UpdateRepair with
            // the fixed scope and rating strings; with no settings row the update is skipped but
            // the list still reloads.
            dsinfo = wx_systemBLL.SelectInfo();
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                try
                {
                    var trinfo = repairBLL.UpdateRepair("所有", Convert.ToInt32(dsinfo.Ds.Tables[0].Rows[0]["daysgood"].ToString().Trim(), mg.Cu()), "好评");
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    }
                }
                catch
                {
                    // Reached when daysgood is not an integer or UpdateRepair throws.
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('批量更新失败。')</script>");
                }
            }
            // Reloads from the current date boxes, so an invalid date there shows the format alert
            // even after a successful update.
            ViewList();
        }

        /// <summary>
        ///     设置列模板
        /// </summary>
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            //自动换行
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division: 4 cells give 25% each, 3 cells give 33% each, leaving 1%
            // unassigned.
            int num = 100/e.Row.Cells.Count; //计算列宽百分比
            for (int i = 0; i < e.Row.Cells.Count; i++) //遍历每一列，设置宽度 
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + num.ToString(mg.Cu()) + "%");
            }
        }
    }
}
