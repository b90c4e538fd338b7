/*
 * Lets an admin search loan records in one of four modes, export or print the results, and submit
 * return-date extension requests for loans still out. SelectDate builds each query from the mode
 * in ddl and from the inputs that DdlSelectedIndexChanged shows, and the search, export, print,
 * edit and refresh handlers all go through it. Extensions come either in bulk, from the checked
 * rows of GridView1 with the page-level date box, or one row at a time through the grid's edit
 * mode. Both routes pass the hidden detail number in Cells[1] to InsLendDateChangeRatified. After
 * a submit, GridView2 in Panel2 lists this admin's requests. Page_Load loads the admin object from
 * Session["mg"], which then supplies the culture and identity used by the other methods.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;



namespace Web.sb.admin
{
    public partial class LLendSearch : System.Web.UI.Page
    {
        /// <summary>
        /// A new page instance is built for each request, so dsinfo and trinfo only hold the last
        /// BLL result of the current request.
        /// </summary>
        SB.BLL.SBSystem sb_systemBLL = new SB.BLL.SBSystem();
        SB.BLL.SBLendandreturn lendandreturnBLL = new SB.BLL.SBLendandreturn();
        GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        LsClass LsC = new LsClass();
        protected void Page_Load(object sender, EventArgs e)
        {
            // This check runs before the Session["mg"] cast below, so mg holds a logged-in admin
            // object for every handler that follows.
            if (Session["mg"] == null) Response.Redirect("/admin/Default.aspx");
            mg = (GARTATRO.Model.Mg)Session["mg"];
            LsC.PermissionsAdmin(Page, "设备", mg.MgLogin, mg.MgRank);
            if (!Page.IsPostBack)
            {
                // The categories list comes only from the "借用" type. "所有" is added at index 0
                // after binding, so it has no numeric value.
                dsinfo = sb_systemBLL.SelectCategoriesType("借用");
                ddlCategories.DataSource = dsinfo.Ds.Tables[0];
                ddlCategories.DataTextField = "categories";
                ddlCategories.DataValueField = "number";
                ddlCategories.DataBind();
                // Category values are the "number" column, so SelectDate passes a category number
                // to the BLL for every entry except the inserted "所有".
                ddlCategories.Items.Insert(0, "所有");
                // The default planned return date comes from the BLL. It is used by the bulk
                // extension in BtCheckedClick.
                tb_plansreturndate_e.Text = lendandreturnBLL.PlansReturnDate();
                tbGettime_Star.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd", mg.Cu());
                tbGettime_End.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.Cu());
            }
        }

        protected void BtExcelClick(object sender, EventArgs e)
        {
            var ds = SelectDate();
            // SelectDate returns null both for a date that fails to parse and for a BLL error, so
            // one message covers both cases.
            if (ds == null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('查询数据失败。')</script>");
                return;
            }
            LsC.DtToExcel(ds.Tables[0], Page);
        }

        protected void BtPrintViewClick(object sender, EventArgs e)
        {
            // SelectDate can return null on a date parse error or a BLL error. That is treated
            // here as no data.
            var ds = SelectDate();
            if (ds != null && ds.Tables[0].Rows.Count > 0)
            {
                // SelectDate runs the query again here, so the stored DataSet comes from a second
                // query. The session key is the same one the date-change page uses, and only the
                // PageType value differs.
                Session["selectsbData"] = SelectDate();
                Response.Redirect("LPrint.aspx?PageType=lend");
            }
            else Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有预览数据。')</script>");
        }

        /// <summary>
        /// Hides column 1, which holds the detail number, but it is still read from Cells[1] when
        /// requests are submitted.
        /// </summary>
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[1].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division gives each cell the same whole percentage. For example, 14 cells
            // get 7% each, which is 98% in total.
            int w = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + w.ToString(mg.Cu()) + "%");
            }
        }
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                // The configuration and lendnote labels are checked together: when the
                // configuration label is found, the lendnote label must also be in the row.
                var configuration_notv = (Label)e.Row.FindControl("configuration_notv");
                var configuration_v = (Label)e.Row.FindControl("configuration_v");
                if (configuration_notv != null)
                {
                    if (configuration_notv.Text.Length > 10)
                    {
                        configuration_v.ToolTip = configuration_notv.Text;
                        configuration_v.Text = configuration_notv.Text.Substring(0, 10) + "...";
                    }
                    else configuration_v.Text = configuration_notv.Text;
                    var lendnote_notv = (Label)e.Row.FindControl("lendnote_notv");
                    var lendnote_v = (Label)e.Row.FindControl("lendnote_v");
                    if (lendnote_notv.Text.Length > 10)
                    {
                        lendnote_v.ToolTip = lendnote_notv.Text;
                        lendnote_v.Text = lendnote_notv.Text.Substring(0, 10) + "...";
                    }
                    else lendnote_v.Text = lendnote_notv.Text;
                }
                // Both controls must exist in every data row, because their Visible property is
                // set without a null check.
                var LinkButton1 = (LinkButton)e.Row.FindControl("LinkButton1");
                var CheckBox = (CheckBox)e.Row.FindControl("CheckBox1");
                // Only loans in the "已借" (on loan) state can have their return date extended, so
                // the edit link and checkbox show only for them.
                if (e.Row.Cells[12].Text == "已借")
                {
                    LinkButton1.Visible = true;
                    CheckBox.Visible = true;
                }
                else
                {
                    LinkButton1.Visible = false;
                    CheckBox.Visible = false;
                }
            }
        }
        protected void LbtViewlenddatechangeClick(object sender, EventArgs e)
        {
            Panel2.Visible = true;
            ViewLendDateChange();
        }
        /// <summary>
        /// Lists all of this admin's requests in a single bind, with no paging and no filters.
        /// </summary>
        private void ViewLendDateChange()
        {
            if (Session["mg"] == null) Response.Redirect("/admin/Default.aspx");
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Lists the requests that this admin submitted, by admin name.
            dsinfo = lendandreturnBLL.SelectLendDateChangeManager(mg.MgName);
            GridView2.DataSource = dsinfo.Ds;
            GridView2.DataBind();
        }
        protected void GridView2RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                var configuration_v0_notv = (Label)e.Row.FindControl("configuration_notv0");
                var configuration_v0_v = (Label)e.Row.FindControl("configuration_v0");
                if (configuration_v0_notv != null)
                {
                    if (configuration_v0_notv.Text.Length > 10)
                    {
                        configuration_v0_v.ToolTip = configuration_v0_notv.Text;
                        configuration_v0_v.Text = configuration_v0_notv.Text.Substring(0, 10) + "...";
                    }
                    else configuration_v0_v.Text = configuration_v0_notv.Text;
                    var lendnote_notv = (Label)e.Row.FindControl("lendnote_notv0");
                    var lendnote_v = (Label)e.Row.FindControl("lendnote_v0");
                    if (lendnote_notv.Text.Length > 10)
                    {
                        lendnote_v.ToolTip = lendnote_notv.Text;
                        lendnote_v.Text = lendnote_notv.Text.Substring(0, 10) + "...";
                    }
                    else lendnote_v.Text = lendnote_notv.Text;
                }
            }
        }
        protected void CheckBox2CheckedChanged(object sender, EventArgs e)
        {
            // Only rows whose checkbox RowDataBound left visible, which are the on-loan rows,
            // become checked. The others are set to false.
            if (((CheckBox)GridView1.HeaderRow.FindControl("CheckBox2")).Checked)
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    var cb = (CheckBox)GridView1.Rows[i].FindControl("CheckBox1");
                    cb.Checked = cb.Visible;
                }
            }
            else
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = false;
                }
            }
        }
        /// <summary>
        /// Submits one extension request for each checked loan, all with the same date. The date
        /// must be later than now. A backend error rebinds the grid and stops; a row parse error
        /// only shows a message and moves to the next row.
        /// </summary>
        protected void BtCheckedClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null) Response.Redirect("/admin/Default.aspx");

            mg = (GARTATRO.Model.Mg)Session["mg"];
            DateTime date;
            try
            {
                // A single date from the page-level box applies to every checked row. The default
                // value comes from Page_Load.
                date = Convert.ToDateTime(tb_plansreturndate_e.Text.Trim(), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", $"<script>alert('计划归还日期格式不正确。')</script>");
                return;
            }
            // The date is compared with the current time. Today's date parses to midnight, which
            // has already passed, so it is rejected, while tomorrow's date is accepted.
            if (date > DateTime.Now)
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    var chk = (CheckBox)GridView1.Rows[i].FindControl("CheckBox1");
                    if (chk.Checked)
                    {
                        try
                        {
                            // Cells[1] is the hidden detail-number column. A value that is not a
                            // number throws into the catch below.
                            var DetailedNumber = Convert.ToInt32(GridView1.Rows[i].Cells[1].Text.Trim(), mg.Cu());
                            trinfo = lendandreturnBLL.InsLendDateChangeRatified(DetailedNumber, date, mg.MgId, mg.MgName);
                            if (trinfo.StrException != null)
                            {
                                // Requests submitted for earlier rows in this loop are kept. The
                                // grid is requeried so it shows their current state before the
                                // error appears.
                                GridView1.DataSource = SelectDate();
                                GridView1.DataBind();
                                Page.ClientScript.RegisterStartupScript(GetType(), "", $"<script>alert('{trinfo.StrException}')</script>");
                                return;
                            }
                        }
                        catch
                        {
                            // Only this row is skipped and the loop goes on. All of these alerts
                            // use the same type and empty key, and ASP.NET emits only the first
                            // script registered under a key, so this message stands in place of
                            // the later success alert.
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('数据格式有误。')</script>");
                        }
                    }
                }
                // After the loop, both grids are refreshed and Panel2 is shown, so the new
                // requests appear next to the search results.
                GridView1.DataSource = SelectDate();
                GridView1.DataBind();
                Panel2.Visible = true;
                ViewLendDateChange();
                Page.ClientScript.RegisterStartupScript(GetType(), "", $"<script>alert('提交成功。')</script>");
            }
            else Page.ClientScript.RegisterStartupScript(GetType(), "", $"<script>alert('归还时间必须大于当前时间。')</script>");
        }
        /// <summary>
        /// Query for the current search mode. "设备" searches by text only and ignores the dates.
        /// "借出凭证" also ignores the dates. Returns null on a bad date or a BLL error.
        /// </summary>
        protected DataSet SelectDate()
        {
            // A mode not in the switch leaves dsinfo as it was, which on a fresh request is the
            // empty object built with the page.
            if (ddl.SelectedValue == "设备")
            {
                // This mode searches by the text box alone; the date inputs are hidden and not
                // parsed.
                dsinfo = lendandreturnBLL.SelectLendDevice(tb.Text.Trim());
            }
            else
            {

                DateTime date_s, date_e;
                try
                {
                    // Both dates use the admin's culture. If either one fails, null is returned
                    // before any query is made. The start and end dates are not checked against
                    // each other.
                    date_s = Convert.ToDateTime(tbGettime_Star.Text.Trim(), mg.Cu());
                    date_e = Convert.ToDateTime(tbGettime_End.Text.Trim(), mg.Cu());
                }
                catch
                {
                    return null;
                }

                switch (ddl.SelectedValue)
                {
                    case "设备类别":
                        // When "所有" is selected, this passes the text "所有" as the category value.
                        dsinfo = lendandreturnBLL.SelectLendCategories(ddlCategories.SelectedItem.Value, date_s, date_e);
                        break;
                    case "借用人":
                        dsinfo = lendandreturnBLL.SelectLendStaff(tb.Text.Trim(), date_s, date_e);
                        break;
                    case "借出凭证":
                        // Like "设备", this mode uses only the text box, even though the dates were
                        // parsed above.
                        dsinfo = lendandreturnBLL.SelectLend(tb.Text.Trim());
                        break;
                }
            }
            // On a BLL error the result becomes null, and callers treat null as failure or as no
            // data.
            if (dsinfo.StrException != null)
            {
                return null;
            }
            return dsinfo.Ds;
        }

        /// <summary>
        /// Clears the results and shows only the inputs that the chosen search mode uses.
        /// </summary>
        protected void DdlSelectedIndexChanged(object sender, EventArgs e)
        {
            // Binding null clears the rows left from the previous mode before the inputs change.
            GridView1.DataSource = null;
            GridView1.DataBind();
            Panel1.Visible = false;
            switch (ddl.SelectedValue)
            {
                // Each case shows the inputs that SelectDate reads for that mode: categories and
                // dates here, text only for "设备" and "借出凭证", and text and dates for "借用人".
                case "设备类别":
                    ddlCategories.Visible = true;
                    spanDate.Visible = true;
                    tb.Visible = false;
                    break;
                case "设备":
                    ddlCategories.Visible = false;
                    spanDate.Visible = false;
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
                // A value not listed here returns and leaves the input visibility unchanged.
                default:
                    return;
            }
        }
        protected void BtChaClick(object sender, EventArgs e)
        {
            // A null result from SelectDate binds an empty grid, so a query error also shows the
            // no-data message.
            GridView1.DataSource = SelectDate();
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

        /// <summary>
        /// The grid is rebound before the edit-row controls are looked up. The new default date is
        /// the current planned date plus one month, for example 2024-01-31 becomes 2024-02-29.
        /// </summary>
        protected void GridView1_RowEditing(object sender, GridViewEditEventArgs e)
        {
            GridView1.EditIndex = e.NewEditIndex;
            //重新绑定GridView
            SelectDate();
            GridView1.DataSource = SelectDate();
            GridView1.DataBind();

            // The lookup happens after DataBind, because only the rebound row at EditIndex
            // contains the edit template's controls.
            var ldate = (Label)GridView1.Rows[e.NewEditIndex].FindControl("plansreturndate_note");
            var sdate = (TextBox)GridView1.Rows[e.NewEditIndex].FindControl("tb_plansreturndate_e");

            // The label must hold a date in the admin's culture. This conversion has no catch
            // around it.
            var RowDate = Convert.ToDateTime(ldate.Text, mg.Cu());
            RowDate = RowDate.AddMonths(1);
            sdate.Text = RowDate.ToString("yyyy-MM-dd", mg.Cu());
        }

        protected void GridView1_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            //取消编辑状态
            GridView1.EditIndex = -1;
            //重新绑定GridView
            SelectDate();
            GridView1.DataSource = SelectDate();
            GridView1.DataBind();
        }
        /// <summary>
        /// The date must parse and be later than now. Any parse or convert error shows the generic
        /// data-format message.
        /// </summary>
        protected void GridView1_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            if (Session["mg"] == null)
                Response.Redirect("/Default.aspx");
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // The grid row is its own naming container, so this finds the row's date box and not
            // the page-level box with the same ID.
            var i_e = (TextBox)GridView1.Rows[e.RowIndex].FindControl("tb_plansreturndate_e");
            try
            {
                var DetailedNumber = Convert.ToInt32(GridView1.Rows[e.RowIndex].Cells[1].Text, mg.Cu());
                var date = Convert.ToDateTime(i_e.Text.Trim(), mg.Cu());
                // As in the bulk submit, the date must be later than the current time, so today's
                // date is rejected.
                if (date > DateTime.Now)
                {
                    trinfo = lendandreturnBLL.InsLendDateChangeRatified(DetailedNumber, date, mg.MgId, mg.MgName);
                    // Edit mode ends before the rebind, so the row leaves editing whether or not
                    // the BLL call succeeded.
                    GridView1.EditIndex = -1;
                    SelectDate();
                    GridView1.DataSource = SelectDate();
                    GridView1.DataBind();
                    // The grid is rebound before the error is shown, so it reflects the state
                    // after the attempt.
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", $"<script>alert('{trinfo.StrException}')</script>");
                        return;
                    }
                    else if (trinfo.SuccessRows > 0)
                    {
                        Panel2.Visible = true;
                        ViewLendDateChange();
                        Page.ClientScript.RegisterStartupScript(GetType(), "", $"<script>alert('提交成功。')</script>");
                    }
                }
                else Page.ClientScript.RegisterStartupScript(GetType(), "", $"<script>alert('归还时间必须大于当前时间。')</script>");
            }
            catch
            {
                // This catch covers the detail-number and date parsing and anything the BLL call
                // or the rebind throws.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('数据格式有误。')</script>");
            }
        }
        protected void GridView2RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Unlike GridView1, no column is hidden here, so the width is shared among all cells.
            e.Row.Style.Add("word-break", "overflow-wrap");
            int w = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + w.ToString(mg.Cu()) + "%");
            }
        }
    }
}
