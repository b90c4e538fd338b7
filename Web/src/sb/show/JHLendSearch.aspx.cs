/*
 * Searches lending records by equipment category, equipment, borrower or voucher, and shows the
 * hits in GridView1. From there they can be exported to Excel or passed to JHPrint.aspx through
 * Session["selectsbData"]. Every request first checks that the user holds the borrowing permission
 * category. Rows that are still lent can be edited to request a new planned return date. A
 * submitted request is saved through the lending BLL, and the manager's pending change requests
 * are then listed in GridView2 inside Panel2. SelectDate is the single query path that the search,
 * export, preview and edit handlers all rebind through.
 */
using LS.Common;
using GARTATRO.Model;
using System;
using System.Data;
using System.Web.UI.WebControls;

namespace Web.sb.show
{
    public partial class JHLendSearch : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // This check runs on postbacks as well, so a user who loses the permission is stopped
            // on the next click; Response.End halts the page before any event handler runs.
            dsinfo = PermissionBLL.SelectCategories(mg.MgId, "借用");
            if (dsinfo.StrException != null || dsinfo.Ds.Tables[0].Rows.Count == 0)
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='Desk.aspx'</script>");
                Response.End();
                return;
            }
            if (this.Page.IsPostBack)
            {
                return;
            }
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];

            // On the first load the same permission rows fill the category dropdown: text from
            // categoriesname, value from categories.
            dsinfo = PermissionBLL.SelectCategories(mg.MgId, "借用");
            if (dsinfo.StrException != null)
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='Desk.aspx'</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                ddlCategories.DataSource = dsinfo.Ds;
                ddlCategories.DataTextField = "categoriesname";
                ddlCategories.DataValueField = "categories";
                ddlCategories.DataBind();
            }
            else
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='Desk.aspx'</script>");
                return;
            }
            // The date range defaults to the past month up to today, formatted with the user's
            // culture from mg.Cu() so SelectDate can parse it back.
            tbGettime_Star.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd", mg.Cu());
            tbGettime_End.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.Cu());
        }
        protected void BtExcelClick(object sender, EventArgs e)
        {
            // A null result means the dates failed to parse or the query reported an exception; an
            // empty table still goes to the export.
            DataSet ds = SelectDate();
            if (ds == null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有查到数据。')</script>");
                return;
            }
            LsC.DtToExcel(ds.Tables[0], Page);
        }
        protected void BtPrintViewClick(object sender, EventArgs e)
        {
            DataSet ds = SelectDate();
            if (ds != null && ds.Tables[0].Rows.Count > 0)
            {
                // JHPrint.aspx binds this DataSet on its first load and then removes it from the
                // session, so each preview uses the latest search.
                Session["selectsbData"] = ds;
                Response.Redirect("JHPrint.aspx?PageType=lend");
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有预览数据。')</script>");
            }
        }
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Column 0 holds the lending id; it is hidden from view but still read in
            // GridView1_RowUpdating.
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division spreads the width evenly; for example, 12 cells give 100 / 12 = 8,
            // so each cell gets 8% and the remainder is left unused.
            int cw = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + cw.ToString(mg.Cu()) + "%");
            }
        }

        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType != DataControlRowType.DataRow)
            {
                return;
            }
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            // Each long-text column has a hidden label holding the full value and a visible label
            // showing it. Text over 10 characters is cut to its first 10 plus "...", with the full
            // text as a tooltip. A 15-character note shows 10 characters and "...".
            Label visible_or_not = (Label)e.Row.FindControl("configuration_notv");
            Label visible = (Label)e.Row.FindControl("configuration_v");
            if (visible_or_not != null)
            {
                if (visible_or_not.Text.Length > 10)
                {
                    visible.ToolTip = visible_or_not.Text;
                    visible.Text = visible_or_not.Text.Substring(0, 10) + "...";
                }
                else
                {
                    visible.Text = visible_or_not.Text;
                }
                // These note labels are looked up only when the configuration label exists, and
                // are then assumed present in the same template.
                Label vnote = (Label)e.Row.FindControl("lendnote_notv");
                Label vud = (Label)e.Row.FindControl("lendnote_v");
                if (vnote.Text.Length > 10)
                {
                    vud.ToolTip = vnote.Text;
                    vud.Text = vnote.Text.Substring(0, 10) + "...";
                }
                else
                {
                    vud.Text = vnote.Text;
                }
            }
            LinkButton LinkButton1 = (LinkButton)e.Row.FindControl("LinkButton1");
            // Only rows whose status cell (column 11) reads exactly as lent show LinkButton1,
            // which lets the user start an edit.
            if (string.Equals(e.Row.Cells[11].Text, "已借", StringComparison.Ordinal))
            {
                LinkButton1.Visible = true;
            }
            else
            {
                LinkButton1.Visible = false;
            }
        }

        protected void GridView1_RowEditing(object sender, GridViewEditEventArgs e)
        {
            // EditIndex must be set before rebinding so the edited row renders its edit template
            // and tb_plansreturndate_e exists to be filled.
            GridView1.EditIndex = e.NewEditIndex;
            SelectDate();
            GridView1.DataSource = SelectDate();
            GridView1.DataBind();
            Label LabelDate = (Label)GridView1.Rows[e.NewEditIndex].FindControl("plansreturndate_note");
            TextBox tbDate = (TextBox)GridView1.Rows[e.NewEditIndex].FindControl("tb_plansreturndate_e");
            // The current planned return date is parsed from the row's label and moved one month
            // later as a suggestion. AddMonths keeps the day of the month, or clamps it to the
            // last day of a shorter month.
            DateTime SetData = Convert.ToDateTime(LabelDate.Text, mg.Cu());
            SetData = SetData.AddMonths(1);
            tbDate.Text = SetData.ToString("yyyy-MM-dd", mg.Cu());
        }
        protected void GridView1_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            // Setting EditIndex to -1 and rebinding returns every row to read-only display.
            GridView1.EditIndex = -1;
            SelectDate();
            GridView1.DataSource = SelectDate();
            GridView1.DataBind();
        }
        protected void GridView1_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            TextBox tb_plansreturndate_e = (TextBox)GridView1.Rows[e.RowIndex].FindControl("tb_plansreturndate_e");
            try
            {
                // The id comes from the hidden column 0; a non-numeric id or an unparsable date
                // lands in the catch below.
                int iouid = Convert.ToInt32(GridView1.Rows[e.RowIndex].Cells[0].Text, mg.Cu());
                DateTime PlansReturnDate_new = Convert.ToDateTime(tb_plansreturndate_e.Text.Trim(), mg.Cu());
                // Only a date strictly later than the current moment is accepted; today's date at
                // midnight is already in the past.
                if (PlansReturnDate_new > DateTime.Now)
                {
                    // The request is sent with the current user's id and name. The grid leaves
                    // edit mode and is rebound before the outcome is reported, so the alert
                    // appears over the refreshed list.
                    trinfo = lendandreturnBLL.InsLendDateChangeRatified(iouid, PlansReturnDate_new, mg.MgId, mg.MgName);
                    GridView1.EditIndex = -1;
                    SelectDate();
                    GridView1.DataSource = SelectDate();
                    GridView1.DataBind();
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    }
                    else if(trinfo.SuccessRows > 0)
                    {
                        // Once at least one row is written, the pending change requests are shown
                        // right away, just as LbtViewlenddatechangeClick shows them.
                        Panel2.Visible = true;
                        ViewLendDateChange();
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('提交成功。')</script>");
                    }
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('归还时间必须大于当前时间。')</script>");
                }
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('数据格式有误。')</script>");
            }
        }

        protected void LbtViewlenddatechangeClick(object sender, EventArgs e)
        {
            Panel2.Visible = true;
            ViewLendDateChange();
        }
        ////// 查看借用延期申请画面
        private void ViewLendDateChange()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Requests are filtered by the signed-in user's name, not by the id.
            dsinfo = lendandreturnBLL.SelectLendDateChangeManager(mg.MgName);
            GridView2.DataSource = dsinfo.Ds;
            GridView2.DataBind();
        }
        protected void GridView2RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType != DataControlRowType.DataRow)
            {
                return;
            }
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            // The same truncation as GridView1RowDataBound, applied to the controls with the
            // 0-suffixed names in GridView2's templates.
            Label visible_or_not = (Label)e.Row.FindControl("configuration_notv0");
            Label visible = (Label)e.Row.FindControl("configuration_v0");
            if (visible_or_not != null)
            {
                if (visible_or_not.Text.Length > 10)
                {
                    visible.ToolTip = visible_or_not.Text;
                    visible.Text = visible_or_not.Text.Substring(0, 10) + "...";
                }
                else
                {
                    visible.Text = visible_or_not.Text;
                }
                Label vnote = (Label)e.Row.FindControl("lendnote_notv0");
                Label vud = (Label)e.Row.FindControl("lendnote_v0");
                if (vnote.Text.Length > 10)
                {
                    vud.ToolTip = vnote.Text;
                    vud.Text = vnote.Text.Substring(0, 10) + "...";
                }
                else
                {
                    vud.Text = vnote.Text;
                }
            }
        }

        ////// 查询方法
        protected DataSet SelectDate()
        {
            // An equipment search needs no dates. Its result is kept in dsinfo, and the switch
            // below falls to default and leaves it in place.
            if (string.Equals(ddl.SelectedValue, "设备", StringComparison.Ordinal))
            {
                dsinfo = lendandreturnBLL.SelectLendDevice(tb.Text.Trim());
            }
            DateTime dtstart, dtend;
            try
            {
                // Both date boxes must parse in the user's culture before any search, including a
                // voucher search that ignores them; a parse failure returns null.
                dtstart = Convert.ToDateTime(tbGettime_Star.Text.Trim(), mg.Cu());
                dtend = Convert.ToDateTime(tbGettime_End.Text.Trim(), mg.Cu());
            }
            catch
            {
                return null;
            }
            switch (ddl.SelectedValue)
            {
                // The category search uses the dropdown's value field, not the displayed name.
                case "设备类别": dsinfo = lendandreturnBLL.SelectLendCategories(ddlCategories.SelectedItem.Value, dtstart, dtend);
                    break;
                case "借用人": dsinfo = lendandreturnBLL.SelectLendStaff(tb.Text.Trim(), dtstart, dtend);
                    break;
                case "借出凭证": dsinfo = lendandreturnBLL.SelectLend(tb.Text.Trim());
                    break;
                default: break;
            }
            // Callers treat null as no data; a successful query with zero rows returns its empty
            // DataSet instead.
            if (dsinfo.StrException != null)
            {
                return null;
            }
            return dsinfo.Ds;
        }

        ////// 查询条件更改画面
        protected void DdlSelectedIndexChanged(object sender, EventArgs e)
        {
            // Changing the search type clears the old results and hides the export and preview
            // buttons until a new search returns rows.
            GridView1.DataSource = null;
            GridView1.DataBind();
            btPrintView.Visible = false;
            btExcel.Visible = false;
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
                    tb.Text = string.Empty;
                    break;
                case "借用人":
                    ddlCategories.Visible = false;
                    spanDate.Visible = true;
                    tb.Visible = true;
                    tb.Text = string.Empty;
                    break;
                case "借出凭证":
                    ddlCategories.Visible = false;
                    // A voucher search ignores dates, so the date span is hidden; the category and
                    // equipment searches keep it.
                    spanDate.Visible = false;
                    tb.Visible = true;
                    tb.Text = string.Empty;
                    break;
                default: break;
            }
        }
        ////// 查询按钮
        protected void BtChaClick(object sender, EventArgs e)
        {
            GridView1.DataSource = SelectDate();
            GridView1.DataBind();
            // The export and preview buttons appear only when the bound grid has rows; a null from
            // SelectDate binds an empty grid and shows the no-data message.
            if (GridView1.Rows.Count > 0)
            {
                lbMessage.Text = "";
                btExcel.Visible = true;
                btPrintView.Visible = true;
            }
            else
            {
                lbMessage.Text = "没有查到数据。";
                btExcel.Visible = false;
                btPrintView.Visible = false;
            }
        }
        
        protected void GridView2RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Unlike GridView1, no column is hidden here, so the width is split across every cell.
            e.Row.Style.Add("word-break", "overflow-wrap");
            int cw = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + cw.ToString(mg.Cu()) + "%");
            }
        }

        private readonly SB.BLL.SBLendandreturn lendandreturnBLL = new SB.BLL.SBLendandreturn();
        /// <summary>
        /// Holds the result of the latest date-change submission; its exception text and
        /// SuccessRows drive the alert shown.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();

        private Mg mg = new GARTATRO.Model.Mg();
        private readonly LsClass LsC = new LsClass();
        private readonly SB.BLL.SBPermission PermissionBLL = new SB.BLL.SBPermission();
    }
}
