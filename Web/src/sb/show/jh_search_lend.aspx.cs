/*
 * Searches equipment lend records and lets the operator request a new planned return date. Every
 * request first checks Session["mg"] and the operator's 借用 categories. The first load fills the
 * category dropdown, sets the date range to the last month and runs a search. selectDate builds
 * the query from the search-mode dropdown, the text box, the category and the dates, and the
 * search, Excel export, print preview and edit and cancel handlers all use it to rebind GridView1.
 * Saving an edited row submits a change request through SBLendandreturn and then lists the
 * operator's change records in GridView2.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.sb.show
{
    /// <summary>
    ///     提供设备检索服务
    /// </summary>
    public class jh_search_lend : System.Web.UI.Page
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
        protected Panel Panel2;
        protected GridView GridView2;

        /// <summary>
        ///     借还业务逻辑类的对象实例化
        /// </summary>
        private SB.BLL.SB_Lendandreturn lendandreturnBLL = new SB.BLL.SB_Lendandreturn();

        /// <summary>
        ///     处理业务结果类的对象实例化
        /// </summary>
        private transitinfo trinfo = new transitinfo();

        /// <summary>
        ///     集合数据类型类的对象实例化
        /// </summary>
        private datasetinfo dsinfo = new datasetinfo();

        /// <summary>
        ///     操作员类的对象实例化
        /// </summary>
        private mg mg = new mg();
        /// <summary>
        /// Supplies DtToExcel for the export button.
        /// </summary>
        private lspublic lspub = new lspublic();
        /// <summary>
        /// Page_Load asks it for the operator's categories under 借用, and the page is blocked when
        /// that result is empty or fails.
        /// </summary>
        private SB.BLL.SB_Permission PermissionBLL = new SB.BLL.SB_Permission();

        /// <summary>
        ///     页面装载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect ends the request here, so the cast below only runs when a session
            // value is present.
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (mg) Session["mg"];
            // The operator needs at least one category under 借用. On an error or zero rows the
            // written script alerts and sends the browser to desk.aspx, and Response.End stops all
            // further processing, postbacks included.
            dsinfo = PermissionBLL.selectCategories(mg.mgid, "借用");
            if (dsinfo.strException != null || dsinfo.ds.Tables[0].Rows.Count <= 0)
            {
                Response.Write("<script>alert('您没有借用管理权限。');window.location.href='desk.aspx'</script>");
                Response.End();
            }
            if (!Page.IsPostBack)
            {
                // Queried again on first load to fill the category dropdown from the table's
                // categories column.
                dsinfo = PermissionBLL.selectCategories(mg.mgid, "借用");
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                                                            "<script>alert('您没有借用管理权限。');window.location.href='desk.aspx'</script>");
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
                                                            "<script>alert('您没有借用管理权限。');window.location.href='desk.aspx'</script>");
                }
                // The default range runs from one month before now to now, both as yyyy-MM-dd text
                // that selectDate parses back with the same mg.cu() argument.
                tbGettime_Star.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd", mg.cu());
                tbGettime_End.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.cu());
                GridView1.DataSource = selectDate();
                GridView1.DataBind();
                // GridView1 has no rows both when selectDate returned null (unparsable dates or a
                // query error) and when nothing matched; both cases show the same no-data message.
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
            // A null result, from unparsable dates or a query error, exports nothing and shows no
            // message.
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
            // The data is queried a second time for Session["selectsbData"], which jh_sbprint.aspx
            // receives with PageType=lend; the redirect ends this request.
            if (ds != null && ds.Tables[0].Rows.Count > 0)
            {
                Session["selectsbData"] = selectDate();
                Response.Redirect("jh_sbprint.aspx?PageType=lend");
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有预览数据。')</script>");
            }
        }

        /// <summary>
        ///     在GridView1产生行之前的生命周期事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides the first column on every row, header included; RowUpdating still reads this
            // cell's text as the record id it passes to InsLendDateChangeRatified.
            e.Row.Cells[0].Visible = false;
        }

        /// <summary>
        ///     在GridView1中绑定每一行之后发生的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The global script variable c keeps the row's own color during hover so that
                // mouseout can restore it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                var rbl_configuration_notv = (Label) e.Row.FindControl("configuration_notv");
                var rbl_configuration_v = (Label) e.Row.FindControl("configuration_v");
                // Text longer than 10 characters is cut to its first 10 plus "..." and the full
                // text goes into the tooltip. For example, 12 characters show as the first 10 plus
                // "...", while exactly 10 show unchanged. The note labels are handled only when
                // the configuration label exists.
                if (rbl_configuration_notv != null)
                {
                    if (rbl_configuration_notv.Text.Length > 10)
                    {
                        rbl_configuration_v.ToolTip = rbl_configuration_notv.Text;
                        rbl_configuration_v.Text = rbl_configuration_notv.Text.Substring(0, 10) + "...";
                    }
                    else
                    {
                        rbl_configuration_v.Text = rbl_configuration_notv.Text;
                    }

                    var rbl_lendnote_notv = (Label) e.Row.FindControl("lendnote_notv");
                    var rbl_lendnote_v = (Label) e.Row.FindControl("lendnote_v");
                    if (rbl_lendnote_notv.Text.Length > 10)
                    {
                        rbl_lendnote_v.ToolTip = rbl_lendnote_notv.Text;
                        rbl_lendnote_v.Text = rbl_lendnote_notv.Text.Substring(0, 10) + "...";
                    }
                    else
                    {
                        rbl_lendnote_v.Text = rbl_lendnote_notv.Text;
                    }
                }
                var lb_LinkButton1 = (LinkButton) e.Row.FindControl("LinkButton1");
                // The LinkButton is shown only when the twelfth cell's text is exactly 已借, which
                // needs that column to be a plain text column at index 11.
                if (e.Row.Cells[11].Text == "已借")
                {
                    lb_LinkButton1.Visible = true;
                }
                else
                {
                    lb_LinkButton1.Visible = false;
                }
            }
        }

        /// <summary>
        ///     在GridView1更新之前发生的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GridView1_RowEditing(object sender, GridViewEditEventArgs e)
        {
            // Rebinding after EditIndex is set renders the edit template, so the edit text box
            // exists before it is filled below.
            GridView1.EditIndex = e.NewEditIndex;
            selectDate();
            GridView1.DataSource = selectDate();
            GridView1.DataBind();
            var rt_plansreturndate_note =
                (Label) GridView1.Rows[e.NewEditIndex].FindControl("plansreturndate_note");
            var tb_plansreturndate_edit =
                (TextBox) GridView1.Rows[e.NewEditIndex].FindControl("tb_plansreturndate_e");
            // Proposes the current planned return date plus one month. AddMonths keeps the day of
            // the month and clamps it to the end of a shorter month, so the 31st followed by a
            // 30-day month becomes the 30th.
            DateTime plansreturndate = Convert.ToDateTime(rt_plansreturndate_note.Text, mg.cu());
            plansreturndate = plansreturndate.AddMonths(1);
            tb_plansreturndate_edit.Text = plansreturndate.ToString("yyyy-MM-dd", mg.cu());
        }

        /// <summary>
        ///     在GridView1取消修改时发生的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GridView1_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            GridView1.EditIndex = -1;
            selectDate();
            GridView1.DataSource = selectDate();
            GridView1.DataBind();
        }

        /// <summary>
        ///     修改领用设备数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GridView1_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            // Same session gate as Page_Load; the redirect ends the request before the cast.
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (mg) Session["mg"];
            var tb_plansreturndate_edit =
                (TextBox) GridView1.Rows[e.RowIndex].FindControl("tb_plansreturndate_e");
            // The catch covers both the parsing and the submit call, so any exception from either
            // one shows the data-format alert.
            try
            {
                // The record id comes from the hidden first cell of the edited row.
                int autoid = Convert.ToInt32(GridView1.Rows[e.RowIndex].Cells[0].Text, mg.cu());
                var plansreturndate = Convert.ToDateTime(tb_plansreturndate_edit.Text.Trim(), mg.cu());
                // The date must be strictly later than the current moment. A date typed as today
                // parses to midnight, so it is rejected.
                if (plansreturndate > DateTime.Now)
                {
                    trinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBLendandreturn().InsLendDateChangeRatified(autoid, plansreturndate, mg.mgid,
                                                                         mg.mgname));
                    // The grid leaves edit mode and rebinds before the result is checked, so it
                    // resets whether or not the submit failed.
                    GridView1.EditIndex = -1;
                    selectDate();
                    GridView1.DataSource = selectDate();
                    GridView1.DataBind();
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "",
                                                                "<script>alert('" +
                                                                HttpUtility.JavaScriptStringEncode(trinfo.strException) +
                                                                "')</script>");
                    }
                    else
                    {
                        // With no exception and zero affected rows, no message is shown and
                        // GridView2 stays as it was.
                        if (trinfo.rowsnum > 0)
                        {
                            Panel2.Visible = true;
                            viewlenddatechange();
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('提交成功。')</script>");
                        }
                    }
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                                                            "<script>alert('归还时间必须大于当前时间。')</script>");
                }
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('数据格式有误。')</script>");
            }
        }

        /// <summary>
        ///     查看修改归还时间的凭证
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void lbtViewlenddatechange_Click(object sender, EventArgs e)
        {
            // Shows the operator's date-change records on demand; RowUpdating opens the same
            // listing after a successful submit.
            Panel2.Visible = true;
            viewlenddatechange();
        }

        /// <summary>
        ///     查看修改归还时间的凭证
        /// </summary>
        private void viewlenddatechange()
        {
            // Records are looked up by mg.mgname rather than by mg.mgid, so this needs the session
            // value.
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (mg) Session["mg"];
            dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBLendandreturn().SelectLendDateChangeManager(mg.mgname));
            // Binding the whole DataSet makes GridView2 show its first table.
            GridView2.DataSource = dsinfo.ds;
            GridView2.DataBind();
        }

        /// <summary>
        ///     在GridView2中绑定每一行之后发生的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GridView2_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                // Same 10-character truncation as GridView1, but using the controls whose ids end
                // in 0; this grid has no LinkButton to toggle.
                var rbl_configuration_notv = (Label) e.Row.FindControl("configuration_notv0");
                var rbl_configuration_v = (Label) e.Row.FindControl("configuration_v0");
                if (rbl_configuration_notv != null)
                {
                    if (rbl_configuration_notv.Text.Length > 10)
                    {
                        rbl_configuration_v.ToolTip = rbl_configuration_notv.Text;
                        rbl_configuration_v.Text = rbl_configuration_notv.Text.Substring(0, 10) + "...";
                    }
                    else
                    {
                        rbl_configuration_v.Text = rbl_configuration_notv.Text;
                    }

                    var rbl_lendnote_notv = (Label) e.Row.FindControl("lendnote_notv0");
                    var rbl_lendnote_v = (Label) e.Row.FindControl("lendnote_v0");
                    if (rbl_lendnote_notv.Text.Length > 10)
                    {
                        rbl_lendnote_v.ToolTip = rbl_lendnote_notv.Text;
                        rbl_lendnote_v.Text = rbl_lendnote_notv.Text.Substring(0, 10) + "...";
                    }
                    else
                    {
                        rbl_lendnote_v.Text = rbl_lendnote_notv.Text;
                    }
                }
            }
        }

        /// <summary>
        ///     查询数据
        /// </summary>
        /// <returns>返回集合</returns>
        protected DataSet selectDate()
        {
            #region 设备条码

            // The device search runs before the dates are parsed, and the switch below has no case
            // for it, so its result reaches the return. It is still replaced by null if either
            // date box fails to parse.
            if (ddl.SelectedValue == "设备")
            {
                dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBLendandreturn().SelectLendDevice(tb.Text.Trim()));
            }

            #endregion

            #region 领用时间

            DateTime lendtime_star;
            DateTime lendtime_end;
            try
            {
                // Both date boxes are parsed in every mode, even when spanDate is hidden, so the
                // text they keep must stay parseable.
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
                    dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBLendandreturn().SelectLendCategories(ddlCategories.Text.Trim(), lendtime_star,
                                                                   lendtime_end));
                    break;
                case "领用人":
                    dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBLendandreturn().SelectLendStaff(tb.Text.Trim(), lendtime_star, lendtime_end));
                    break;
                case "领出凭证":
                    dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBLendandreturn().SelectLend(tb.Text.Trim()));
                    break;
            }
            // A query error reported in strException becomes null, which the callers treat as no
            // data.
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
            // Clears the old results so that they never appear under a different search mode.
            GridView1.DataSource = null;
            GridView1.DataBind();
            Panel1.Visible = false;
            // Shows the category list for category search and the text box for the other modes.
            // The date range is hidden only for voucher search.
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
                case "借出凭证":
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
            // Runs the search with the current inputs and sets the panel and message the same way
            // the first load does.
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
