/*
 * Lists one person's wages over a date range for a chosen project. The first load fills
 * rblProjectA with projects that have rows for mg.MgId, selects the first and queries the past
 * year up to today. With no such project it alerts and moves to /yw/Notice.aspx instead. The
 * query, Excel and print handlers turn the yyyy-MM-dd text of date1 and date2 into yyyyMMdd
 * integers and pass them on with the selected project.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.gz.show
{
    /// <summary>
    /// 工资--查看工资明细 更多工资
    /// </summary>
    public partial class WageMore : System.Web.UI.Page
    {
      

        private readonly GZ.BLL.GZWage wageBLL = new GZ.BLL.GZWage();
        private readonly GZ.BLL.GZSystem gzsystemBLL = new GZ.BLL.GZSystem();
        private readonly GZ.BLL.GZProject projectBLL = new GZ.BLL.GZProject();
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        /// <summary>
        /// LsC serves the Excel export and LsClass the print window; both are separate instances of
        /// the same class.
        /// </summary>
        private readonly LsClass LsC = new LsClass();
        private readonly LsClass LsClass = new LsClass();
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();


        protected void Page_Load(object sender, EventArgs e)
        {
            // The session check and list building happen only on the first request; later handlers
            // each re-read the session themselves.
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }
                mg = (GARTATRO.Model.Mg)Session["mg"];

                dsinfo = projectBLL.SelectTree();
                if (dsinfo.StrException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                DataTable dt = dsinfo.Ds.Tables[0];

                rblProjectA.Items.Clear();
                // A project is listed only when wageBLL.Rows counts more than zero rows for its
                // tablename and this person; Value keeps the tablename and Text the project name.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    //判断有没有工资数据
                    if (wageBLL.Rows(dt.Rows[i]["tablename"].ToString(), mg.MgId) > 0)
                    {
                        ListItem itm = new ListItem()
                        {
                            Value = dt.Rows[i]["tablename"].ToString(),
                            Text = dt.Rows[i]["project"].ToString()
                        };
                        rblProjectA.Items.Add(itm);
                        

                    }
                }
                if (rblProjectA.Items.Count > 0)
                {
                    rblProjectA.Items[0].Selected = true;
                    // The default span runs from one year ago to today. With dashes stripped,
                    // "yyyy-MM-dd" becomes an eight-digit yyyyMMdd number, so a later date always
                    // gives a larger integer.
                    date2.Text = DateTime.Now.ToString("yyyy-MM-dd");
                    date1.Text = DateTime.Now.AddYears(-1).ToString("yyyy-MM-dd");

                    int Dt1 = Convert.ToInt32(date1.Text.Trim().Replace("-", ""), mg.Cu());
                    int Dt2 = Convert.ToInt32(date2.Text.Trim().Replace("-", ""), mg.Cu());
                    DataTable dt2 = wageBLL.SelectWage(mg.MgId, Dt1, Dt2, rblProjectA.SelectedItem.Text, rblProjectA.SelectedItem.Value);

                    GridView2.DataSource = dt2;
                    GridView2.DataBind();

                    // pnBefore shows only when more than two rows come back; two or fewer are
                    // reported as no data.
                    if (dt2.Rows.Count >2)
                    {
                        lbMessage.Text = "";
                        pnBefore.Visible = true;
                    }
                    else
                    {
                        pnBefore.Visible = false;
                        lbMessage.Text = "没有查到数据！";
                    }
                }
                else
                {
                    // With no project holding wage rows, the alert runs and the browser moves to
                    // the notice page instead of showing an empty form.
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('暂时没有工资数据');window.location.href='/yw/Notice.aspx'</script>");
                    return;
                }
            }

        }

        //查询
        protected void TijiaoClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];

            TimeSpan n;
            try
            {
                // Both dates are parsed first so a malformed entry stops the query; n is end minus
                // start, and it is negative when the start is later.
                n = Convert.ToDateTime(date2.Text.Trim(), mg.Cu()) - Convert.ToDateTime(date1.Text.Trim(), mg.Cu());
            }
            catch (FormatException)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('日期格式有误。')</script>");
                return;
            }
            // The allowed span in years comes from SelectDateRangeStaff, with 0 read as 1, and is
            // checked as n2 * 366 days. With n2 = 1, a 366-day span passes and a 400-day span is
            // rejected.
            int n2 = gzsystemBLL.SelectDateRangeStaff();
            if (n2 == 0)
            {
                n2 = 1;
            }
            if (n.Days > n2 * 366)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查询时间间隔超过" + n2 + "年。')</script>");
                return;
            }

            // Text that parses as a date can still fail here, for example a slash-separated form
            // that is not an integer after dashes are removed.
            int Dt1;
            try
            {
                Dt1 = Convert.ToInt32(date1.Text.Trim().Replace("-", ""), mg.Cu());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('起始日期格式有误。')</script>");
                return;
            }
            int Dt2;
            try
            {
                Dt2 = Convert.ToInt32(date2.Text.Trim().Replace("-", ""), mg.Cu());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('终止日期格式有误。')</script>");
                return;
            }
            // SelectWage receives the project name and its table name, just as on first load.
            DataTable dt = wageBLL.SelectWage(mg.MgId, Dt1, Dt2, rblProjectA.SelectedItem.Text, rblProjectA.SelectedItem.Value);
            GridView2.DataSource = dt;
            GridView2.DataBind();
            if (dt.Rows.Count > 2)
            {
                lbMessage.Text = "";
                pnBefore.Visible = true;
            }
            else
            {
                pnBefore.Visible = false;
                lbMessage.Text = "没有查到数据！";
            }
        }


        //绑定数据到GridView行样式
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The previous colour is saved in a page-global script variable c on mouseover and
                // restored from it on mouseout; header and footer rows get no highlight.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }

        }

        //导出excel
        protected void BtExcelClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];

            int Dt1;
            try
            {
                Dt1 = Convert.ToInt32(date1.Text.Trim().Replace("-", ""), mg.Cu());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('起始日期格式有误。')</script>");
                return;
            }
            int Dt2;
            try
            {
                Dt2 = Convert.ToInt32(date2.Text.Trim().Replace("-", ""), mg.Cu());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('终止日期格式有误。')</script>");
                return;
            }

            DataTable dt = wageBLL.SelectWage(mg.MgId, Dt1, Dt2, rblProjectA.SelectedItem.Text, rblProjectA.SelectedItem.Value);
            // The same query result that the grid would show is handed to DtToExcel for the
            // download.
            LsC.DtToExcel(dt, this.Page);
        }

        //进期
        protected void BtJinqiClick(object sender, EventArgs e)
        {
            Response.Redirect("Wage.aspx");

        }

        //查看所有
        protected void BtPrintViewAllClick(object sender, EventArgs e)
        {
            int Dt1;
            try
            {
                Dt1 = Convert.ToInt32(date1.Text.Trim().Replace("-", ""), mg.Cu());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('起始日期格式有误。')</script>");
                return;
            }
            int Dt2;
            try
            {
                Dt2 = Convert.ToInt32(date2.Text.Trim().Replace("-", ""), mg.Cu());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('终止日期格式有误。')</script>");
                return;
            }
            // The print window receives WagePrint.aspx with the URL-encoded project name and both
            // integer dates; the table name is not part of the query string.
            LsClass.PrintB("WagePrint.aspx?pro=" + Server.UrlEncode(rblProjectA.SelectedItem.Text) + "&Dt1=" + Dt1 + "&Dt2=" + Dt2);

        }

        //选择改变
        protected void RblProjectASelectedIndexChanged(object sender, EventArgs e)
        {
            // Changing project only clears the grid and message; no data loads until the query
            // button is pressed.
            GridView2.DataSource = null;
            GridView2.DataBind();
            lbMessage.Text = "";
        }
        //修改Gridview的默认样式
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");

            // Integer division gives each cell an equal whole percentage, for example 4 cells at
            // 25% each.
            int percent = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + percent.ToString(mg.Cu()) + "%");
            }

        }
    }
}
