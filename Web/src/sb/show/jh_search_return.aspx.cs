/*
 * Searches equipment return records with the same flow as the lend search. Each request checks
 * Session["mg"] and the operator's 借用 categories, and the first load sets a one-month default
 * range. selectDate builds the query for the search, Excel export and print preview. This page has
 * no editing; its queries are SelectDevice, SelectCategories, SelectStaff and SelectReceiptId on
 * SBLendandreturn.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.sb.show
{
    /// <summary>
    ///     提供设备检索服务
    /// </summary>
    public class jh_search_return : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm fom;
        protected Label lbMessage;
        protected DropDownList ddl;
        protected DropDownList ddlCategories;
        protected TextBox tb;
        protected System.Web.UI.HtmlControls.HtmlGenericControl spanDate;
        protected TextBox tbGettime_Star;
        protected TextBox tbGettime_End;
        protected Button btCha;
        protected Panel Panel1;
        protected GridView GridView1;
        protected Button btPrintView;
        protected Button btExcel;

        /// <summary>
        ///     借还业务逻辑类的对象实例化
        /// </summary>
        private SB.BLL.SB_Lendandreturn lendandreturnBLL = new SB.BLL.SB_Lendandreturn();

        /// <summary>
        ///     集合数据类型类的对象实例化
        /// </summary>
        private datasetinfo dsinfo = new datasetinfo();

        /// <summary>
        ///     操作员类的对象实例化
        /// </summary>
        private mg mg = new mg();

        /// <summary>
        /// Supplies DtToExcel for export.
        /// </summary>
        private lspublic lspub = new lspublic();
        private SB.BLL.SB_Permission PermissionBLL = new SB.BLL.SB_Permission();

        /// <summary>
        ///     页面装载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                // Response.Redirect ends the request, so the cast below always has a session
                // value.
                Response.Redirect("/default.aspx");
            }
            mg = (mg) Session["mg"];
            // An error or zero categories under 借用 ends the response after the alert script sends
            // the browser to desk.aspx.
            dsinfo = PermissionBLL.selectCategories(mg.mgid, "借用");
            if (dsinfo.strException != null || dsinfo.ds.Tables[0].Rows.Count <= 0)
            {
                Response.Write("<script>alert('您没有管理权限。');window.location.href='desk.aspx'</script>");
                Response.End();
            }
            if (!Page.IsPostBack)
            {
                dsinfo = PermissionBLL.selectCategories(mg.mgid, "借用");
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                                                            "<script>alert('您没有管理权限。');window.location.href='desk.aspx'</script>");
                }
                else if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    ddlCategories.DataSource = dsinfo.ds.Tables[0];
                    ddlCategories.DataTextField = "categories";
                    ddlCategories.DataBind();
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                                                            "<script>alert('您没有管理权限。');window.location.href='desk.aspx'</script>");
                }
                // Defaults to the last month as yyyy-MM-dd text, which selectDate parses back with
                // mg.cu().
                tbGettime_Star.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd", mg.cu());
                tbGettime_End.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.cu());
                GridView1.DataSource = selectDate();
                GridView1.DataBind();
                if (GridView1.Rows.Count > 0)
                {
                    Panel1.Visible = true;
                    lbMessage.Text = "";
                }
                else
                {
                    Panel1.Visible = false;
                    lbMessage.Text = "没有查到数据。";
                }
            }
        }

        /// <summary>
        ///     导出表格按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btExcel_Click(object sender, EventArgs e)
        {
            // A null result from bad dates or a query error exports nothing.
            DataSet ds = selectDate();
            if (ds != null)
            {
                lspub.DtToExcel(ds.Tables[0], Page);
            }
        }

        /// <summary>
        ///     预览打印按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btPrintView_Click(object sender, EventArgs e)
        {
            DataSet ds = selectDate();
            if (ds != null && ds.Tables[0].Rows.Count > 0)
            {
                // Stores a fresh query result for jh_sbprint.aspx with PageType=return; the
                // redirect ends this request.
                Session["selectsbData"] = selectDate();
                Response.Redirect("jh_sbprint.aspx?PageType=return");
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有预览数据。')</script>");
            }
        }

        /// <summary>
        ///     查询数据
        /// </summary>
        /// <returns>返回集合</returns>
        protected DataSet selectDate()
        {
            #region 设备条码

            // The device result comes before the date parsing and has no case in the switch, so it
            // is returned as is unless a date fails to parse.
            if (ddl.SelectedValue == "设备")
            {
                dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBLendandreturn().SelectDevice(tb.Text.Trim()));
            }

            #endregion

            #region 归还时间

            DateTime lendtime_star;
            DateTime lendtime_end;
            try
            {
                // Both dates are parsed in every mode, even when hidden, and any parse failure
                // returns null.
                lendtime_star = Convert.ToDateTime(tbGettime_Star.Text.Trim(), mg.cu());
                lendtime_end = Convert.ToDateTime(tbGettime_End.Text.Trim(), mg.cu());
            }
            catch
            {
                return null;
            }

            #endregion

            switch (ddl.SelectedValue)
            {
                case "设备类别":
                    dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBLendandreturn().SelectCategories(ddlCategories.Text.Trim(), lendtime_star,
                                                               lendtime_end));
                    break;
                case "借用人":
                    dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBLendandreturn().SelectStaff(tb.Text.Trim(), lendtime_star, lendtime_end));
                    break;
                case "归还凭证":
                    dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBLendandreturn().SelectReceiptId(tb.Text.Trim()));
                    break;
            }
            // Query errors become null, which the callers show as no data.
            if (dsinfo.strException != null)
            {
                return null;
            }
            return dsinfo.ds;
        }

        /// <summary>
        ///     当搜索方式改变时发生的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void ddl_SelectedIndexChanged(object sender, EventArgs e)
        {
            GridView1.DataSource = null;
            GridView1.DataBind();
            Panel1.Visible = false;
            // The category list is shown only for category search, and the date range is hidden
            // only for voucher search.
            switch (ddl.SelectedValue)
            {
                case "设备类别":
                    ddlCategories.Visible = true;
                    spanDate.Visible = true;
                    tb.Visible = false;
                    break;
                case "设备":
                    ddlCategories.Visible = false;
                    spanDate.Visible = true;
                    tb.Visible = true;
                    break;
                case "借用人":
                    ddlCategories.Visible = false;
                    spanDate.Visible = true;
                    tb.Visible = true;
                    break;
                case "归还凭证":
                    ddlCategories.Visible = false;
                    spanDate.Visible = false;
                    tb.Visible = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        ///     检索数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btCha_Click(object sender, EventArgs e)
        {
            // Binds the current search and shows either the result panel or the no-data message.
            GridView1.DataSource = selectDate();
            GridView1.DataBind();
            if (GridView1.Rows.Count > 0)
            {
                Panel1.Visible = true;
                lbMessage.Text = "";
            }
            else
            {
                Panel1.Visible = false;
                lbMessage.Text = "没有查到数据。";
            }
        }
    }
}
