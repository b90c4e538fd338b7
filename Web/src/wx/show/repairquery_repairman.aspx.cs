/*
 * Shows the repair requests tied to the id in the session's "mg" entry over a date range, and lets
 * the user open one request's details. Page_Load sets the range to the last year and calls
 * viewList, which reads the session again, queries through selectRepairList and toggles the output
 * panel. Selecting a row copies its fields into the detail panel, shows a title image when the two
 * hidden path columns are filled, and loads detail entries through viewdetails. btBack_Click
 * reverses this. The print button transfers to repairprint.aspx with PageType=repairman, and the
 * Excel button exports the first table returned by the export query.
 */
using System;
using System.Web;

using System.Web.UI.WebControls;


using GARTATRO.BLL;
using WX.BLL;
using GARTATRO.Model;
using FluentScheduler;
using qcloudsms_csharp;
using qcloudsms_csharp.json;

namespace Web.wx.show
{
    public partial class repairquery_repairman : System.Web.UI.Page
    {
        

        string strDateStar;
        string strDateEnd;
        string strStaff;
        DateTime dtDateStar;
        DateTime dtDateEnd;
        lspublic lspub = new lspublic();
        /// <summary>
        /// Shared result holder that each BLL call replaces; every caller checks strException
        /// before it reads ds.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.BLL.LS_Departmentandpost departBLL = new GARTATRO.BLL.LS_Departmentandpost();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        WX.BLL.WX_Repair repairBLL = new WX.BLL.WX_Repair();
        GARTATRO.BLL.LS_Allowpaging Allowpages = new GARTATRO.BLL.LS_Allowpaging();
        GARTATRO.BLL.LS_xls xlsBLL = new GARTATRO.BLL.LS_xls();
        WX.BLL.WX_Repairdetails WX_RepairdetailsBLL = new WX.BLL.WX_Repairdetails();

        protected void Page_Load(object sender, EventArgs e)
        {

            // Defaults are set and the list is loaded only on the first request; postbacks rely on
            // view state.
            if (!this.Page.IsPostBack)
            {
                
                if (Session["mg"] == null)
                {
                    // Response.Redirect(url) ends the request, so the cast below runs only when
                    // the session entry exists.
                    this.Response.Redirect("/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];

                
                // One year back gives 365 or 366 days, so the default range also passes the
                // 366-day check in btnQuery2_Click.
                date1.Text = DateTime.Now.AddYears(-1).ToString("yyyy-MM-dd");
                date2.Text = DateTime.Now.ToString("yyyy-MM-dd");
                viewList();
            }

        }
        private void viewList()
        {
            if (Session["mg"] == null)
            {
                this.Response.Redirect("/default.aspx");
            }
            // Page fields are created anew for each request, so the session value is read again
            // here rather than trusting the field set in Page_Load.
            mg = (GARTATRO.Model.mg)Session["mg"];

            try
            {
                // The list is limited to the session's mgid and the two parsed dates.
                dsinfo = repairBLL.selectRepairList(mg.mgid, Convert.ToDateTime(date1.Text.Trim(), mg.cu()), Convert.ToDateTime(date2.Text.Trim(), mg.cu()));
            }
            catch
            {
                // Any exception thrown inside the try is reported with this date-format message,
                // whether it came from parsing or from the query call.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('时间格式不正确。')</script>");
                return;
            }


            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            lbMessage.Text = "共查到 " + dsinfo.ds.Tables[0].Rows.Count.ToString() + " 行数据。";
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
            // When no rows are found, the output panel is hidden and the allowpage cell is
            // cleared.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                plOutput.Visible = true;
            }
            else
            {
                plOutput.Visible = false;
                allowpage.InnerHtml = "";
            }

        }
        protected void btnQuery2_Click(object sender, EventArgs e)
        {
            TimeSpan ts;
            // A date that cannot be parsed is caught here, so viewList is reached only with two
            // valid dates.
            try
            { ts = Convert.ToDateTime(date2.Text.Trim(), mg.cu()) - Convert.ToDateTime(date1.Text.Trim(), mg.cu()); }
            catch (FormatException)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('时间格式不正确。')</script>");
                return;
            }
            int year = 1;//查询时间间年
            // With year = 1 the limit is 366 days: a span of 366 days passes and 367 days is
            // rejected.
            if (ts.Days > year * 366)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查询时间间隔超过" + year.ToString() + "年。')</script>");
                return;
            }
            viewList();

        }
        protected void btPrintView_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                this.Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            strDateStar = date1.Text.Trim();
            strDateEnd = date2.Text.Trim();
            // Server.Transfer runs repairprint.aspx within this same request; staff carries the
            // URL-encoded mgid, the dates go as typed, and PageType=repairman.
            Server.Transfer("repairprint.aspx?staff=" + Server.UrlEncode(mg.mgid) + "&DateStar=" + strDateStar + "&DateEnd=" + strDateEnd + "&PageType=repairman");
        }
        protected void btExcel_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                this.Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            strDateStar = date1.Text.Trim();
            strDateEnd = date2.Text.Trim();
            // Both dates are parsed up front so that a bad date stops the export with an alert
            // before any query runs.
            try
            {
                dtDateStar = Convert.ToDateTime(strDateStar, mg.cu());
                dtDateEnd = Convert.ToDateTime(strDateEnd, mg.cu()).AddDays(1);
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('时间格式不正确。')</script>");
                return;
            }

            dsinfo = repairBLL.selectRepairList_out(mg.mgid, Convert.ToDateTime(date1.Text.Trim(), mg.cu()), Convert.ToDateTime(date2.Text.Trim(), mg.cu()));
            // When the export query reports an exception, nothing is exported and no message is
            // shown.
            if (dsinfo.strException == null)
            {
                lspub.DtToExcel(dsinfo.ds.Tables[0], this.Page);
            }

        }

        /// <summary>
        /// 读取报修详情
        /// </summary>
        private void viewdetails()
        {
            // With no selected id there is nothing to look up, and the detail list keeps its
            // current contents.
            if (string.IsNullOrWhiteSpace(lbId.Text) == false)
            {
                dsinfo = WX_RepairdetailsBLL.selectRepairdetails(Convert.ToInt32(lbId.Text.Trim(), mg.cu()));
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                DataList1.DataSource = dsinfo.ds;
                DataList1.DataBind();
            }
        }

        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            lbId.Text = GridView1.Rows[e.NewSelectedIndex].Cells[0].Text;
            // The label in cell 5 is read rather than the link, because RowDataBound may have
            // shortened the link text.
            Label ll = (Label)GridView1.Rows[e.NewSelectedIndex].Cells[5].FindControl("lb_Trouble");
            lbTrouble.Text = ll.Text;
            lbDate.Text = GridView1.Rows[e.NewSelectedIndex].Cells[1].Text;

            // Cells 7 and 8 are the columns that RowCreated hides; when both are non-blank they
            // give the folder and file of the title image.
            if (string.IsNullOrWhiteSpace(GridView1.Rows[e.NewSelectedIndex].Cells[7].Text.Trim()) == false && string.IsNullOrWhiteSpace(GridView1.Rows[e.NewSelectedIndex].Cells[8].Text.Trim()) == false)
            {
                // Builds lspub.filemappath() + 'wx\' + folder + '\' + file, URL-encodes it and
                // passes it to /share/img.aspx as imgurl.
                Imagetitle.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() + "wx\\" +  GridView1.Rows[e.NewSelectedIndex].Cells[7].Text.Trim()  + "\\" +  GridView1.Rows[e.NewSelectedIndex].Cells[8].Text.Trim() );
                Imagetitle.Visible = true;
            }
            else { Imagetitle.Visible = false; }

            viewdetails();
            // Hides the list panel and shows the detail panel; btBack_Click reverses this.
            plzong.Visible = false;
            PanelEdit.Visible = true;
        }

        protected void btBack_Click(object sender, EventArgs e)
        {
            plzong.Visible = true;
            PanelEdit.Visible = false;
            // The labels are cleared and the detail list is unbound so the next selection starts
            // empty; the grid is then reloaded for the same range.
            lbId.Text = "";
            lbDate.Text = "";
            lbTrouble.Text = "";
            DataList1.DataSource = null;
            DataList1.DataBind();
            viewList();
        }
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                LinkButton lb = (LinkButton)e.Row.Cells[5].FindControl("LinkButton_Trouble");
                // A 45-character description shows its first 30 characters plus '...', and the row
                // tooltip keeps the full text.
                if (lb.Text.Length > 30)
                {
                    e.Row.ToolTip = lb.Text;
                    lb.Text = lb.Text.Substring(0, 30) + "...";
                }

                // The row's current background is kept in the page-level script variable c and
                // restored on mouseout.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                e.Row.Cells[5].Attributes.Add("style", "text-align:left");
            }
        }
        /// <summary>
        /// Runs for every created row, header included, so columns 7 and 8 disappear from the whole
        /// table.
        /// </summary>
        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            //隐藏列（消息文件夹、消息文件）
            e.Row.Cells[7].Visible = false;
            e.Row.Cells[8].Visible = false;
        }
        protected void DataList1_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            Label lbmsgfolder = (Label)e.Item.FindControl("folder");
            Label lbmsgfile = (Label)e.Item.FindControl("attachment");
            System.Web.UI.WebControls.Image img = (System.Web.UI.WebControls.Image)e.Item.FindControl("Image1");
            // An image is shown only when both the folder and the file name are non-blank;
            // otherwise the Image control is hidden.
            if (string.IsNullOrWhiteSpace(lbmsgfolder.Text) == false && string.IsNullOrWhiteSpace(lbmsgfile.Text) == false)
            {
                img.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() + "wx\\" + lbmsgfolder.Text + "\\" + lbmsgfile.Text);
            }
            else
            {
                img.Visible = false;
            }
        }


    }
}
