/*
 * Searches device 领用 records, shows them in a grid, and offers Excel export and a print preview.
 * Every request first checks that the logged-in account has 领用 categories. On first load the page
 * then fills the category drop-down, sets the date range to the last month and runs a search.
 * selectDate is the single query path shared by the search button, the export and the preview: it
 * parses the two date boxes and dispatches on the search mode chosen in ddl. Changing the mode
 * clears the grid and switches which inputs are visible.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using GARTATRO.BLL;
using GARTATRO.Model;
using SB.BLL;

namespace Web.sb.show
{
    public partial class jh_search_get : System.Web.UI.Page
    {
        SB_Get getBLL = new SB_Get();
        datasetinfo dsinfo = new datasetinfo();
        lspublic lspub = new lspublic();
        mg mg = new GARTATRO.Model.mg();
        SB_Permission PermissionBLL = new SB_Permission();
        
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            //登录账户管理权限检测（每次请求）
            dsinfo = PermissionBLL.selectCategories(mg.mgid, "领用");
            // A failed lookup, or an account with no permitted categories, gets an alert and a
            // redirect to desk.aspx. Response.End stops the page, so no event handler or search
            // runs.
            if (dsinfo.strException != null || dsinfo.ds.Tables[0].Rows.Count <= 0)
            {
                Response.Write("<script>alert('您没有管理权限。');window.location.href='desk.aspx'</script>");
                Response.End();
            }
            if (!Page.IsPostBack)
            {
                #region
                // The same lookup runs again on first load, and its rows become the ddlCategories
                // items with the categories column as display text. No value field is set, so each
                // item's value is that same text.
                dsinfo = PermissionBLL.selectCategories(mg.mgid, "领用");
                //登录账户管理权限检测
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('您没有管理权限。');window.location.href='desk.aspx'</script>");
                }
                else if (dsinfo.ds.Tables[0].Rows.Count <= 0)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('您没有管理权限。');window.location.href='desk.aspx'</script>");
                }
                else
                {
                    ddlCategories.DataSource = dsinfo.ds.Tables[0];
                    ddlCategories.DataTextField = "categories";
                    ddlCategories.DataBind();
                }
                // The default range runs from one calendar month back to today. AddMonths clamps
                // to a shorter month's last day. Both ends use the yyyy-MM-dd format with mg.cu(),
                // so selectDate can parse them back with the same provider.
                this.tbGettime_Star.Text = System.DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd", mg.cu());
                this.tbGettime_End.Text = System.DateTime.Now.ToString("yyyy-MM-dd", mg.cu());
                #endregion
                this.GridView1.DataSource = selectDate();
                this.GridView1.DataBind();
                // The panel is shown according to the rows actually rendered. A null DataSet from
                // a bad date or a query error binds as zero rows and shows the no-data message.
                if (this.GridView1.Rows.Count > 0)
                {
                    this.Panel1.Visible = true;
                    lbMessage.Text = "";
                }
                else
                {
                    this.Panel1.Visible = false;
                    lbMessage.Text = "没有查到数据。";
                }
            }
        }
        /// <summary>
        /// Exports the first table of a fresh query. When selectDate returns null, nothing is
        /// exported and no message is shown.
        /// </summary>
        protected void btExcel_Click(object sender, System.EventArgs e)
        {
            DataSet ds = selectDate();
            if (ds != null)
            {
                lspub.DtToExcel(ds.Tables[0], this.Page);
            }
        }
        protected void btPrintView_Click(object sender, System.EventArgs e)
        {//预览+转向
            DataSet ds = selectDate();
            if (ds != null && ds.Tables[0].Rows.Count > 0)
            {
                // The query runs again here, and that result is handed to jh_sbprint through
                // session; that page binds it and then removes it.
                Session["selectsbData"] = this.selectDate();
                Response.Redirect("jh_sbprint.aspx?PageType=get");
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有预览数据。')</script>");
            }
        }
        /// <summary>
        /// Returns the current search result, or null when either date box fails to parse or the
        /// query reports strException. An empty box becomes an empty string after Trim, so
        /// Convert.ToDateTime throws and the method returns null. The 领出凭证 mode looks up by the
        /// text box only and ignores the dates, but the dates are still parsed first, so invalid
        /// dates return null in that mode too.
        /// </summary>
        protected DataSet selectDate()
        {
            DateTime Gettime_Start, Gettime_End;
            //日期格式转换
            try
            {
                Gettime_Start = System.Convert.ToDateTime(tbGettime_Star.Text.Trim(), mg.cu());
                Gettime_End = System.Convert.ToDateTime(tbGettime_End.Text.Trim(), mg.cu());
            }
            catch
            {
                return null;
            }

            // Category mode passes the selected category text, and the device and 领用人 modes pass
            // the free-text box. The results of those three calls are wrapped by OlderInfo.Old
            // into the datasetinfo that select_Get also returns.
            switch (this.ddl.SelectedValue)
            {
                case "设备类别":
                    dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBGet().SelectGetCategories(ddlCategories.Text.Trim(), Gettime_Start, Gettime_End));
                    break;
                case "设备":
                    dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBGet().SelectGetDevice(this.tb.Text.Trim(), Gettime_Start, Gettime_End));
                    break;
                case "领用人":
                    dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBGet().SelectGeter(this.tb.Text.Trim(), Gettime_Start, Gettime_End));
                    break;
                case "领出凭证":
                    dsinfo = getBLL.select_Get(this.tb.Text.Trim());
                    break;
            }
            if (dsinfo.strException != null)
            {
                return null;
            }
            else
            {
                return dsinfo.ds;
            }
        }
        /// <summary>
        /// Switching the search mode drops the previous results and shows only the inputs the new
        /// mode uses. The category list is shown for 设备类别 and the text box for the other modes. The
        /// date span is shown for every mode except 领出凭证. No query runs until the search button is
        /// pressed.
        /// </summary>
        protected void ddl_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            this.GridView1.DataSource = null;
            this.GridView1.DataBind();
            this.Panel1.Visible = false;
            switch (this.ddl.SelectedValue)
            {
                case "设备类别":
                    this.ddlCategories.Visible = true;
                    this.spanDate.Visible = true;
                    this.tb.Visible = false;
                    break;
                case "设备":
                    this.ddlCategories.Visible = false;
                    this.spanDate.Visible = true;
                    this.tb.Visible = true;
                    break;
                case "领用人":
                    this.ddlCategories.Visible = false;
                    this.spanDate.Visible = true;
                    this.tb.Visible = true;
                    break;
                case "领出凭证":
                    this.ddlCategories.Visible = false;
                    this.spanDate.Visible = false;
                    this.tb.Visible = true;
                    break;
            }
        }
        /// <summary>
        /// Runs selectDate with the current inputs and applies the same panel and message rule as
        /// the first load.
        /// </summary>
        protected void btCha_Click(object sender, System.EventArgs e)
        {
            this.GridView1.DataSource = selectDate();
            this.GridView1.DataBind();
            if (this.GridView1.Rows.Count > 0)
            {
                this.Panel1.Visible = true;
                lbMessage.Text = "";
            }
            else
            {
                this.Panel1.Visible = false;
                lbMessage.Text = "没有查到数据。";
            }
        }
    }
}
