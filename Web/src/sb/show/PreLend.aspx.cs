/*
 * Lets the session's mg holder queue devices for pre-lending. The holder picks a category and name
 * to list matching stock in GridView1, opens a device's details, then adds it singly or in bulk.
 * GridView2 lists the holder's existing 预借 records, which can be edited or deleted. Every path
 * that creates a record goes through ProLend, which checks for overdue loans, stock and the
 * testing cycle before calling PreLendAdmin. After each change the handlers call GvShow and
 * ShowPreLend to reread both grids. The session holds mg and, under dt1, the last stock table,
 * which BtSearchClick narrows on each search.
 */
using SB.BLL;
using GARTATRO.BLL;
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlTypes;

namespace Web.sb.show
{
    public partial class PreLend : System.Web.UI.Page
    {
        readonly SB.BLL.SBSystem sb_systemBLL = new SB.BLL.SBSystem();
        readonly SBStorage storageBLL = new SBStorage();
        readonly SBLendandreturn lendandreturnBLL = new SBLendandreturn();
        readonly SBTesting testingBLL = new SBTesting();
        readonly LsClass LsC = new LsClass();
        /// <summary>
        /// These are rebuilt with each request, so nothing in them survives a postback; handlers
        /// reload mg from the session before using its id or name.
        /// </summary>
        GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        readonly LSPublic pubBLL = new LSPublic();
        /// <summary>
        /// Passed unchanged as the manager argument to both PreLendAdmin and PreLendAdminUpdate.
        /// </summary>
        readonly string strManager = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            // Setup runs on first load only; postbacks rely on the dropdown and grids keeping
            // their state.
            if (!Page.IsPostBack)
            {
                ViewLendOvertime();
                // Only categories of type 借用 fill the dropdown, with the number column as value;
                // GvShow later filters stock by that value.
                dsinfo = sb_systemBLL.SelectCategoriesType("借用");
                ddlCategories.DataSource = dsinfo.Ds.Tables[0];
                ddlCategories.DataTextField = "categories";
                ddlCategories.DataValueField = "number";
                ddlCategories.DataBind();
                // With no categories the search area is hidden and the browser is sent to
                // Desk.aspx; the return skips the default date and the pre-lend grid.
                if (ddlCategories.Items.Count == 0)
                {
                    DivSearch.Visible = false;
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('暂无借用设备');window.location.href='Desk.aspx'</script>");
                    return;
                }
                tbProlendshijian.Text = lendandreturnBLL.PlansReturnDate();
                ShowPreLend();
                // Clears a stock table left from an earlier visit, so BtSearchClick filters only
                // what GvShow stores in this visit.
                Session.Remove("dt1");
            }
        }
        /// <summary>
        /// 查看是否超期未还
        /// </summary>
        private void ViewLendOvertime()
        {
            // Redirect with one argument ends the response, so the cast below runs only when the
            // session holds an mg.
            if (Session["mg"] == null) Response.Redirect("/Default.aspx");
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Any 已借 record counted with day argument 0 triggers an alert and navigation to
            // OverView.aspx. The return only leaves this method, so Page_Load still builds the
            // page that the script then leaves.
            if (lendandreturnBLL.SelectLendStateDayConn("已借", 0, mg.MgId) > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('您有超期未还的设备，无法借用。');window.location.href='OverView.aspx'</script>");
                return;
            }
        }
        protected void TbSubClick(object sender, EventArgs e)
        {
            GvShow();
        }
        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            GridView1.EditIndex = -1;
            // Column 3 of the stock grid holds the device number; the details are reread from
            // storage instead of the grid text.
            dsinfo = storageBLL.SelectStorageDevicenumber(GridView1.Rows[e.NewSelectedIndex].Cells[3].Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            // Fills the detail panel in add mode (btPreLend shown, btDel hidden), with
            // actualinventory as the shown quantity. An empty result leaves the panel unchanged.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
                btPreLend.Visible = true;
                btDel.Visible = false;
                DataTable dt2 = dsinfo.Ds.Tables[0];
                lbDevicenumber.Text = dt2.Rows[0]["devicenumber"].ToString();
                lbDevicename.Text = dt2.Rows[0]["devicename"].ToString();
                lbConfiguration.Text = dt2.Rows[0]["configuration"].ToString();
                lbCategories.Text = dt2.Rows[0]["categories"].ToString();
                lbSn.Text = dt2.Rows[0]["sn"].ToString();
                lbType.Text = dt2.Rows[0]["type"].ToString();
                lbUnit.Text = dt2.Rows[0]["unit"].ToString();
                lbInitialinventory.Text = dt2.Rows[0]["actualinventory"].ToString();
                // The small picture under sb\s\ is served through Img.aspx. AlternateText keeps
                // the bare file name so ImgBtClick can build the large-picture link.
                string picurl = dt2.Rows[0]["picurl"].ToString().Trim();
                if (!string.IsNullOrWhiteSpace(picurl))
                {
                    imgBt.Visible = true;
                    imgBt.ImageUrl = "/share/Img.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "sb\\s\\" + picurl);
                    imgBt.AlternateText = picurl;
                }
                else
                {
                    imgBt.Visible = false;
                    imgBt.ImageUrl = "";
                    imgBt.AlternateText = picurl;
                }
            }
        }

        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The old colour is kept in the script variable c so that mouseout can restore it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        protected void GridView2_RowEditing(object sender, GridViewEditEventArgs e)
        {
            // The grid is rebound after setting EditIndex so the chosen row renders its edit
            // templates.
            GridView2.EditIndex = e.NewEditIndex;
            ShowPreLend();
        }
        protected void GridView2_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            if (Session["mg"] == null) Response.Redirect("/Default.aspx");
            mg = (GARTATRO.Model.Mg)Session["mg"];
            string strLendnote = ((TextBox)GridView2.Rows[e.RowIndex].FindControl("TextBox2")).Text.Trim();
            // A 送检借出 note is refused here and left to an administrator.
            if (strLendnote == "送检借出")
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请联系管理员办理设备检测借出。')</script>");
                return;
            }
            int nshuliang;
            try
            {
                // Empty or non-numeric text throws and aborts the update with an alert.
                nshuliang = Convert.ToInt32(((TextBox)GridView2.Rows[e.RowIndex].FindControl("TextBox1")).Text.Trim(), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('借用数量不是数字。')</script>");
                return;
            }
            // The value in column 1 is the record key given to PreLendAdminUpdate; the select
            // handler reads the same column as a device number.
            string id = this.GridView2.Rows[e.RowIndex].Cells[1].Text;
            DateTime dateend;
            try
            {
                // 获取选中日期 加一天再减一秒
                DateTime dt5 = Convert.ToDateTime(((TextBox)GridView2.Rows[e.RowIndex].FindControl("TextBox3")).Text.Trim(), mg.Cu());
                // The picked day parses to midnight. Adding one day and taking off one second
                // gives 23:59:59 of that same day, so the deadline covers the whole chosen day.
                dt5 = dt5.AddDays(1);
                dateend = dt5.AddSeconds(-1);
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('归还时间不是时间格式，请检查。')</script>");
                return;
            }
            lendandreturnBLL.PreLendAdminUpdate(id, nshuliang, strLendnote, mg.MgId, dateend, strManager);
            // Leaves edit mode and rebinds so the row shows the stored values.
            GridView2.EditIndex = -1;
            ShowPreLend();
        }
        protected void GridView2_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            GridView2.EditIndex = -1;
            ShowPreLend();
        }

        protected void GridView2RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Delete proceeds only when no row of GridView2 is in edit mode.
            if (GridView2.EditIndex > -1)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请先取消更新状态再删除。')</script>");
                return;
            }
            if (Session["mg"] == null) Response.Redirect("/Default.aspx");
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Label1 holds the record's quantity. DelLend receives it along with column 1 and the
            // hidden column 10.
            decimal numbers = Convert.ToDecimal(((Label)GridView2.Rows[e.RowIndex].FindControl("Label1")).Text.Trim(), mg.Cu());
            trinfo = lendandreturnBLL.DelLend(GridView2.Rows[e.RowIndex].Cells[1].Text, numbers, GridView2.Rows[e.RowIndex].Cells[10].Text);
            // trinfo holds the result of DelLend, so this check sees its outcome.
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            // Both grids are reread after the delete, so the stock list and the pre-lend list
            // match the store.
            ShowPreLend();
            GvShow();
        }
        private void GvShow()
        {
            // Filters by the selected category value and the trimmed name. The table is stored in
            // session dt1 as the base for BtSearchClick. On an exception nothing changes: the grid
            // and panel keep their previous state.
            dsinfo = storageBLL.SelectStorage(ddlCategories.SelectedItem.Value, tbDevicename.Text.Trim());
            if (dsinfo.StrException == null)
            {
                Session["dt1"] = dsinfo.Ds.Tables[0];
                GridView1.DataSource = dsinfo.Ds;
                GridView1.DataBind();
                // The panel pl is shown only when at least one stock row is bound.
                if (GridView1.Rows.Count > 0)
                {
                    pl.Visible = true;
                    return;
                }
                pl.Visible = false;
                return;
            }
        }
        private void ShowPreLend()
        {
            if (Session["mg"] == null) Response.Redirect("/Default.aspx");
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Loads this mg's 预借 records. On an exception it returns and leaves GridView2 as it
            // was; with no rows, divshowprelend is hidden.
            dsinfo = lendandreturnBLL.SelectLend(mg.MgId, "预借");
            if (dsinfo.StrException != null) return;
            GridView2.DataSource = dsinfo.Ds.Tables[0];
            GridView2.DataBind();
            if (GridView2.Rows.Count == 0)
            {
                divshowprelend.Visible = false;
                return;
            }
            divshowprelend.Visible = true;
        }
        protected void BtPreLendClick(object sender, EventArgs e)
        {
            // A single add from the detail panel always asks for quantity 1 with an empty note,
            // then rereads both grids.
            ProLend(lbDevicenumber.Text, 1, "");
            GvShow();
            ShowPreLend();
        }
        protected void GridView2SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Leaves edit mode and rebinds before the selected row is read, so its cells come from
            // freshly bound rows.
            GridView2.EditIndex = -1;
            ShowPreLend();
            dsinfo = storageBLL.SelectStorageDevicenumber(GridView2.Rows[e.NewSelectedIndex].Cells[1].Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // Fills the panel in delete mode. The shown quantity is this record's Label1
                // rather than stock, and LbLendId keeps column 11 for BtDelClick.
                Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
                btPreLend.Visible = false;
                btDel.Visible = true;
                DataTable dt2 = dsinfo.Ds.Tables[0];
                lbDevicenumber.Text = dt2.Rows[0]["devicenumber"].ToString();
                lbDevicename.Text = dt2.Rows[0]["devicename"].ToString();
                lbConfiguration.Text = dt2.Rows[0]["configuration"].ToString();
                lbCategories.Text = dt2.Rows[0]["categories"].ToString();
                lbSn.Text = dt2.Rows[0]["sn"].ToString();
                lbType.Text = dt2.Rows[0]["type"].ToString();
                lbUnit.Text = dt2.Rows[0]["unit"].ToString();
                lbInitialinventory.Text = ((Label)GridView2.Rows[e.NewSelectedIndex].FindControl("Label1")).Text.Trim();
                LbLendId.Text = GridView2.Rows[e.NewSelectedIndex].Cells[11].Text;
                string picurl = dt2.Rows[0]["picurl"].ToString().Trim();
                if (!string.IsNullOrWhiteSpace(picurl))
                {
                    imgBt.Visible = true;
                    imgBt.ImageUrl = "/share/Img.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "sb\\s\\" + picurl);
                    imgBt.AlternateText = picurl;
                }
                else
                {
                    imgBt.Visible = false;
                    imgBt.ImageUrl = "";
                    imgBt.AlternateText = picurl;
                }
            }
        }
        protected void BtDelClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null) Response.Redirect("/Default.aspx");
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Deletes with the values the panel kept: device number, record quantity and LbLendId.
            trinfo = lendandreturnBLL.DelLend(lbDevicenumber.Text, Convert.ToDecimal(lbInitialinventory.Text.Trim(), mg.Cu()), LbLendId.Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            // The success alert appears only when SuccessRows is above zero; the panel script and
            // grid refresh run either way.
            if (trinfo.SuccessRows > 0) Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('删除成功。')</script>");
            Literal1.Text = "<script language='javascript'>btnclose();</script>";
            ShowPreLend();
            GvShow();
        }
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Column 1 is hidden in every row, the header included.
            e.Row.Cells[1].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // The width uses integer division. For 12 cells, 100/12 = 8, so each gets 8% and 96%
            // is assigned; the hidden cell counts in the division.
            int cellWidth = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                //设置每列的宽度
                e.Row.Cells[i].Attributes.Add("style", "width:" + cellWidth.ToString(mg.Cu()) + "%");
            }
        }
        protected void CheckBox2CheckedChanged(object sender, EventArgs e)
        {
            // The header CheckBox2 sets each row's CheckBox1 to its own state.
            if (((CheckBox)GridView1.HeaderRow.FindControl("CheckBox2")).Checked == true)
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = true;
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
        protected void BtAllPreLendClick(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(tbProlendshuliang.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填写借出数量。')</script>");
                return;
            }
            int nshuliang;
            // Each row's quantity is capped at its Label1 stock. A request of 5 with stock 3 lends
            // 3; a request of 2 lends 2.
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                CheckBox cbA = (CheckBox)GridView1.Rows[i].FindControl("CheckBox1");
                Label lbshuliang = (Label)GridView1.Rows[i].FindControl("Label1");
                // Parsing runs for every row, checked or not. A bad value in any row ends the
                // loop, and rows already pre-lent stay pre-lent. All alerts share one key, so only
                // the first registered in a request reaches the browser.
                try
                {
                    if (Convert.ToInt32(tbProlendshuliang.Text.Trim(), mg.Cu()) > Convert.ToInt32(lbshuliang.Text, mg.Cu()))
                    {
                        nshuliang = Convert.ToInt32(lbshuliang.Text, mg.Cu());
                    }
                    else
                    {
                        nshuliang = Convert.ToInt32(tbProlendshuliang.Text.Trim(), mg.Cu());
                    }
                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('借出数量有误。')</script>");
                    return;
                }
                if (cbA.Checked == true) ProLend(GridView1.Rows[i].Cells[3].Text, nshuliang, tbProlendshuoming.Text.Trim());
            }
            GvShow();
            ShowPreLend();
        }
        /// <summary>
        /// Checks in order overdue loans, device existence, numeric stock and test cycle, stock
        /// above zero, and test age. The record is created only after all of them pass.
        /// </summary>
        private void ProLend(string strDevicenumber, int nshuliang, string shuoming)
        {
            if (Session["mg"] == null) Response.Redirect("/Default.aspx");
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Repeated here so each add, bulk ones included, is refused while any overdue loan
            // exists.
            if (lendandreturnBLL.SelectLendStateDayConn("已借", 0, mg.MgId) > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('您有超期未还的设备，无法借用。')</script>");
                return;
            }
            dsinfo = storageBLL.SelectStorageDevicenumber(strDevicenumber);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                int kucun;
                int testingdays;
                try
                {
                    kucun = Convert.ToInt32(dsinfo.Ds.Tables[0].Rows[0]["actualinventory"].ToString(), mg.Cu());
                    testingdays = Convert.ToInt32(dsinfo.Ds.Tables[0].Rows[0]["testingdays"].ToString().Trim(), mg.Cu());
                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('设备" + HttpUtility.JavaScriptStringEncode(strDevicenumber) + "库存或检测周期不为数字格式，请联系管理员处理。')</script>");
                    return;
                }
                if (kucun > 0)
                {
                    // A test cycle of zero or less skips the testing check.
                    if (testingdays > 0)
                    {
                        dsinfo = testingBLL.SelectTestingDevicenumber(strDevicenumber);
                        if (dsinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                            return;
                        }
                        if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                        {
                            // Age is taken from the first returned row's testingtime. With a
                            // 30-day cycle and 28.6 days elapsed, truncation gives 28, which is
                            // below 30.
                            TimeSpan dtamount = DateTime.Now - Convert.ToDateTime(dsinfo.Ds.Tables[0].Rows[0]["testingtime"].ToString(), mg.Cu());
                            if (Math.Truncate(dtamount.TotalDays) >= testingdays)
                            {
                                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('设备" + HttpUtility.JavaScriptStringEncode(strDevicenumber) + "为强制检测设备，并且已经到达检测期，不可借出。')</script>");
                                return;
                            }
                            // With 30 - 28 = 2 days left, this shows a warning only and falls
                            // through to create the record.
                            if ((testingdays - Math.Truncate(dtamount.TotalDays)) < 3)
                            {
                                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('设备" + HttpUtility.JavaScriptStringEncode(strDevicenumber) + "距检测期不足3天，请确认是否需要借出，如借出请在检测周期内归还。')</script>");
                            }
                        }
                    }
                    // Creates the 预借 record with mg's id and name and the note. On success,
                    // Literal1 emits the btnclose call.
                    trinfo = lendandreturnBLL.PreLendAdmin(strDevicenumber, nshuliang, mg.MgId, mg.MgName, shuoming, "预借", strManager);
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                        return;
                    }
                    Literal1.Text = "<script language='javascript'>btnclose();</script>";
                    return;
                }
                // Reached when the device exists but its stock is zero or less.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('设备" + HttpUtility.JavaScriptStringEncode(strDevicenumber) + "没有库存，无法借用。')</script>");
                return;
            }
            // Reached when no storage row matches the device number.
            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有设备" + HttpUtility.JavaScriptStringEncode(strDevicenumber) + "，请核查设备编号再进行操作。')</script>");
        }

        protected void ImgBtClick(object sender, ImageClickEventArgs e)
        {
            // The large picture under sb\l\ uses the file name kept in AlternateText. The script
            // is written ahead of the page output and opens ImgShow.aspx in a new window.
            string url = "/share/ImgShow.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "sb\\l\\" + imgBt.AlternateText);
            Response.Write("<script>window.open('" + HttpUtility.JavaScriptStringEncode(url) + "','_blank')</script>");
        }

        protected void GridView2RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Column 10 is hidden from view, yet GridView2RowDeleting still passes its text to
            // DelLend.
            e.Row.Cells[10].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            int cellWidth = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                //设置每列的宽度
                e.Row.Cells[i].Attributes.Add("style", "width:" + cellWidth.ToString(mg.Cu()) + "%");
            }
        }

        protected void BtSearchClick(object sender, EventArgs e)
        {
            // The filtered table replaces session dt1, so each search narrows the last result
            // until GvShow reloads from storage.
            DataTable dt = pubBLL.DtSearch((DataTable)(Session["dt1"]), tbSearch.Text.Trim());
            Session["dt1"] = dt;
            GridView1.DataSource = dt;
            GridView1.DataBind();
            if (GridView1.Rows.Count > 0)
            {
                pl.Visible = true;
            }
            else
            {
                pl.Visible = false;
            }

        }
    }
}
