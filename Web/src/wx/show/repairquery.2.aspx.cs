/*
 * Lists completed repair requests, filtered by department, staff text, repairman and date range,
 * and lets the user open one request's details. Page_Load fills both filter drop-downs, sets the
 * range to the last month and calls viewList. Each later query and each return from the detail
 * view goes through viewList again. Selecting a grid row copies its id, date and description into
 * the detail panel, loads its detail entries through viewdetails and swaps the two panels;
 * btBack_Click swaps them back. The print and Excel buttons reuse the same filters, either by
 * redirecting to repairprint.aspx or by exporting the first table of the export query.
 */
using System;
using System.Web;

using System.Web.UI.WebControls;
using System.Data;
using GARTATRO.BLL;
using WX.BLL;
using GARTATRO.Model;
using WX.Model;
using FluentScheduler;
using qcloudsms_csharp;
using qcloudsms_csharp.json;

namespace Web.wx.show
{
    public partial class repairquery : System.Web.UI.Page
    {
        string strDateStar;
        string strDateEnd;
        string strStaff;
        string strDepartment;
        wx_class wx_class = new wx_class();
        DateTime dtDateStar = DateTime.Now.AddDays(-1);
        DateTime dtDateEnd = DateTime.Now;
        WX.BLL.WX_System wx_systemBLL = new WX.BLL.WX_System();
        lspublic lspub = new lspublic();
        /// <summary>
        /// Shared result holder that each BLL call replaces; every caller checks strException
        /// before it reads ds.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.BLL.LS_Departmentandpost departBLL = new GARTATRO.BLL.LS_Departmentandpost();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        WX.BLL.WX_Repair repairBLL = new WX.BLL.WX_Repair();
        GARTATRO.BLL.LS_xls xlsBLL = new GARTATRO.BLL.LS_xls();
        WX.BLL.WX_Repairdetails WX_RepairdetailsBLL = new WX.BLL.WX_Repairdetails();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Filters and grid are filled only on the first request; on postbacks the controls
            // keep their state through view state.
            if (!this.Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    // Response.Redirect(url) ends the request, so the cast below runs only when
                    // the session entry exists.
                    this.Response.Redirect("/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];

                //加载部门
                dsinfo = departBLL.selectdepartment();
                if (dsinfo.strException != null)
                {
                    // The exception text goes into an alert and loading stops, so the repairman
                    // list, default dates and grid stay unfilled.
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                // Only DataTextField is set, so each item's value equals its department name, and
                // ddlDepartment.Text later returns that name.
                ddlDepartment.DataSource = dsinfo.ds.Tables[0];
                ddlDepartment.DataTextField = "department";
                ddlDepartment.DataBind();
                // Inserted at index 0, this placeholder is the default selection, and its value is
                // the same '所有' text that viewList then passes on.
                ddlDepartment.Items.Insert(0, "所有");

                //加载维修人员
                dsinfo = wx_systemBLL.selectRepairman_category("维修人员");
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                ddlRepairman.DataSource = dsinfo.ds.Tables[0];
                ddlRepairman.DataTextField = "staff";
                // The value field is staffid, so SelectedValue sends a staff id to the queries;
                // the '所有' item inserted below has '所有' as its value.
                ddlRepairman.DataValueField = "staffid";
                ddlRepairman.DataBind();
                ddlRepairman.Items.Insert(0, "所有");

                // Default range is one month back to today, in the same yyyy-MM-dd form that the
                // queries parse back.
                date1.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd");
                date2.Text = DateTime.Now.ToString("yyyy-MM-dd");

                viewList();
            }

        }

        private void viewList()
        {
            // The state filter is fixed to '完成'; the other filters come straight from the
            // controls, and both dates are parsed again from the text boxes on each call.
            dsinfo = repairBLL.selectRepair(ddlDepartment.Text, tbStaff.Text.Trim(), "完成", ddlRepairman.SelectedValue, Convert.ToDateTime(date1.Text.Trim(), mg.cu()), Convert.ToDateTime(date2.Text.Trim(), mg.cu()));

            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }

            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
            // The print and export buttons are shown only when there are rows to print or export.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                lbMessage.Text = "共查到" + dsinfo.ds.Tables[0].Rows.Count.ToString() + "条记录。";
                btExcel.Visible = true;
                btPrintView.Visible = true;
            }
            else
            {
                lbMessage.Text = "未查到记录。";
                btExcel.Visible = false;
                btPrintView.Visible = false;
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
            // With year = 1 the limit is 366 days: 2023-01-01 to 2024-01-02 is 366 days and
            // passes, while one more day gives 367 and is rejected.
            if (ts.Days > year * 366)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查询时间间隔超过" + year.ToString() + "年。')</script>");
                return;
            }
            viewList();
        }
        protected void btPrintView_Click(object sender, EventArgs e)
        {
            strStaff = tbStaff.Text.Trim();
            strDepartment = ddlDepartment.Text;
            strDateStar = date1.Text.Trim();
            strDateEnd = date2.Text.Trim();
            // Each filter value is URL-encoded because the department, staff and state values can
            // contain spaces or non-ASCII text; the trailing '&' joins the date parameters
            // appended next.
            string url = "state=" + Server.UrlEncode("完成") + "&man=" + Server.UrlEncode(ddlRepairman.SelectedValue) + "&staff=" + Server.UrlEncode(strStaff) + "&dep=" + Server.UrlEncode(strDepartment) + "&";
            // The dates are appended as typed; PageType=processing goes to repairprint.aspx along
            // with the other parameters.
            this.Response.Redirect("repairprint.aspx?" + url + "DateStar=" + strDateStar + "&DateEnd=" + strDateEnd + "&PageType=processing");
        }
        protected void btExcel_Click(object sender, EventArgs e)
        {
            try
            {
                // Both dates are parsed up front so that a bad date stops the export with an alert
                // before any query runs.
                dtDateStar = Convert.ToDateTime(date1.Text.Trim(), mg.cu());
                dtDateEnd = Convert.ToDateTime(date2.Text.Trim(), mg.cu());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('时间格式不正确。')</script>");
                return;
            }

            dsinfo = repairBLL.selectRepair_out(ddlDepartment.Text, tbStaff.Text.Trim(), "完成", ddlRepairman.SelectedValue, dtDateStar, dtDateEnd);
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
            // Cell 0 holds the request id and cell 1 its date; viewdetails reads the id back from
            // lbId.
            lbId.Text = GridView1.Rows[e.NewSelectedIndex].Cells[0].Text;
            // The label in cell 5 is read rather than the link, because RowDataBound may have
            // shortened the link text to 30 characters.
            Label ll = (Label)GridView1.Rows[e.NewSelectedIndex].Cells[5].FindControl("lb_Trouble");
            lbTrouble.Text = ll.Text;
            lbDate.Text = GridView1.Rows[e.NewSelectedIndex].Cells[1].Text;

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
            // empty; the grid is then reloaded with the current filters.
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
        /// Runs for every created row, header included, so columns 9 and 10 disappear from the
        /// whole table.
        /// </summary>
        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            //隐藏列（消息文件夹、消息文件）
            e.Row.Cells[9].Visible = false;
            e.Row.Cells[10].Visible = false;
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
                // The path is the root from lspub.filemappath(), then 'wx\', the folder and the
                // file, all URL-encoded into one imgurl parameter for /share/img.aspx.
                img.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() + "wx\\" + lbmsgfolder.Text + "\\" + lbmsgfile.Text);
            }
            else
            {
                img.Visible = false;
            }
        }


    }
}
