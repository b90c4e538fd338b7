/*
 * Runs the admin page for lending devices to one staff member in two steps: first find the
 * borrower, then scan device numbers that are added as pre-lend ("预借") rows, which one button
 * turns into actual lends and an IOU that can be printed. One text box and one button serve both
 * steps. Whether lbStaffnumber holds a borrower decides if the input is read as a person or as a
 * device. The category check list is filled on first load from the admin's lending permissions. It
 * limits which devices can be pre-lent and which rows GridView1 shows, and its ticked items decide
 * which rows are actually lent. The dsinfo and trinfo fields hold the latest lookup result and
 * each call overwrites them, so values must be read out before the next query.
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
    public class jh_lend : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm fom;
        protected CheckBoxList cblCategories;
        protected TextBox tbStaff;
        protected Button btSelect;
        protected RequiredFieldValidator RequiredFieldValidator3;
        protected Label lbMessage;
        protected Label lbStaffnumber0;
        protected Label lbStaffnumber;
        protected Label lbStaffname;
        protected Label lbDeviceNumber;
        protected Panel Panel1;
        protected GridView GridView1;
        protected Button btLend;
        protected Panel Panel2;
        protected Button btnPrint;
        protected Label lbIouid;
        protected Label lbLenderid;
        protected Label lbLender;
        protected Label lbManaer;
        protected GridView GridView2;
        protected Button btnBack;

        /// <summary>
        /// These objects are created anew with each page instance, that is, on each request. State
        /// that must survive postbacks lives in control view state instead, such as the text of
        /// lbStaffnumber and lbDeviceNumber.
        /// </summary>
        sbClass sbClass = new sbClass();
        LS_Staff staffBLL = new LS_Staff();
        SB_Storage storageBLL = new SB_Storage();
        SB_Lendandreturn sb_LendandreturnBLL = new SB_Lendandreturn();
        SB_System systemBLL = new SB_System();
        /// <summary>
        /// Shared result holder. Page_Load, preLend, gvbind, btLend_Click and viewIouid all assign
        /// it, so preLend copies stock and test period out of it before the category query replaces
        /// it.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        /// <summary>
        /// Shared result holder for write calls; getLender also uses it to carry the overdue count
        /// in rowscount.
        /// </summary>
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        SB_Testing testingBLL = new SB_Testing();
        SB_Permission PermissionBLL = new SB_Permission();
        /// <summary>
        /// Replaced from Session["mg"] before use. mgid drives the permission lookups, mgname is
        /// passed on as the operator, and cu() is the format provider used for number and date
        /// parsing.
        /// </summary>
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on every request, postbacks included; with no session, the redirect ends the
            // response so nothing below runs.
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (mg)Session["mg"];
            // Permission gate: the admin needs at least one category granted for lending ("借用");
            // otherwise an alert sends them to desk.aspx and Response.End stops the page.
            dsinfo = PermissionBLL.selectCategories(mg.mgid, "借用");
            if (dsinfo.strException != null || dsinfo.ds.Tables[0].Rows.Count <= 0)
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='desk.aspx'</script>");
                Response.End();
            }
            if (!Page.IsPostBack)
            {
                dsinfo = PermissionBLL.selectCategories(mg.mgid, "借用");
                if (dsinfo.strException != null)
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='desk.aspx'</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    // The list holds exactly the permitted categories, all ticked at first.
                    // preLend and gvbind test only whether a category is in the list, while
                    // btLend_Click also tests the tick.
                    cblCategories.DataSource = dsinfo.ds;
                    cblCategories.DataTextField = "categories";
                    cblCategories.DataBind();
                    for (int i = 0; i < cblCategories.Items.Count; i++)
                    {
                        cblCategories.Items[i].Selected = true;
                    }
                }
                else
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='desk.aspx'</script>");
                    return;
                }
                // A device number from the query string waits in lbDeviceNumber until a borrower
                // is chosen; btSelect_Click pre-lends it on the next click. It is HTML-encoded
                // here and decoded again before use.
                if (Request.QueryString["devicenumber"] != null)
                {
                    lbDeviceNumber.Text = HttpUtility.HtmlEncode(Request.QueryString["devicenumber"]);
                }
                this.Page.SetFocus(tbStaff);
            }
        }

        /// <summary>
        /// Dispatches the shared input by state. With no borrower yet, the text is a staff lookup.
        /// Once a borrower is set, a pending query-string device takes precedence and the typed
        /// text is discarded. Otherwise the text is turned into a device number by
        /// sbClass.GetDeviceNumber and pre-lent.
        /// </summary>
        protected void btSelect_Click(object sender, EventArgs e)
        {
            // 人员为空
            if (string.IsNullOrWhiteSpace(lbStaffnumber.Text))
            {
                getLender();
            }// 有预借
            else if (!string.IsNullOrWhiteSpace(lbDeviceNumber.Text))
            {
                string strDevicenumber = lbDeviceNumber.Text;
                // Cleared before preLend runs, so the query-string device is tried only once, even
                // if preLend refuses it.
                lbDeviceNumber.Text = "";
                preLend(HttpUtility.HtmlDecode(strDevicenumber));
            }
            else if (!string.IsNullOrWhiteSpace(tbStaff.Text))
            {
                preLend(sbClass.GetDeviceNumber(tbStaff.Text));
            }
            // Cleared in every branch so the next scan starts empty.
            tbStaff.Text = "";
            this.Page.SetFocus(tbStaff);
        }

        protected void GridView1_RowEditing(object sender, GridViewEditEventArgs e)
        {
            // Entering edit mode needs a rebind so the row renders with editable cells.
            GridView1.EditIndex = e.NewEditIndex;
            gvbind();
        }

        /// <summary>
        /// Saves an edited pre-lend row. Cells are read by position: 1 holds the device number, 6
        /// the quantity, 7 the IOU text and 8 the return time, so the grid's column order must stay
        /// in step with these indexes.
        /// </summary>
        protected void GridView1_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (mg)Session["mg"];

            string iouid = ((TextBox)GridView1.Rows[e.RowIndex].Cells[7].Controls[1]).Text.Trim();
            // Rows marked as lent for testing cannot be changed on this page.
            if (iouid == "送检借出")
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请联系管理员办理设备检测借出。')</script>");
                return;
            }
            //数量是否是数字格式
            int actualinventory = 0;
            try
            {
                // Any parse failure, empty text included, ends with an alert and leaves the row in
                // edit mode.
                actualinventory = Convert.ToInt32(((TextBox)GridView1.Rows[e.RowIndex].Cells[6].Controls[1]).Text.Trim(), mg.cu());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('借用数量不是数字。')</script>");
                return;
            }
            string devicenumber = GridView1.Rows[e.RowIndex].Cells[1].Text;
            DateTime backtime = DateTime.Now;
            try
            {
                backtime = Convert.ToDateTime(((TextBox)GridView1.Rows[e.RowIndex].Cells[8].Controls[1]).Text.Trim(), mg.cu());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('归还时间不是时间格式，请检查。')</script>");
                return;
            }

            trinfo = sb_LendandreturnBLL.preLend_Admin_Update(devicenumber, actualinventory, iouid, lbStaffnumber.Text,
                backtime, mg.mgname);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // A zero row count gives no alert, but the code below still leaves edit mode and
            // rebinds.
            if (trinfo.rowsnum > 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('更新成功。')</script>");
            }
            GridView1.EditIndex = -1;
            gvbind();
        }

        protected void GridView1_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            GridView1.EditIndex = -1;
            gvbind();
        }

        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Deletion is refused while any row is being edited; the user must cancel the edit
            // first.
            if (GridView1.EditIndex > -1)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请先取消更新状态再删除。')</script>");
                return;
            }

            // Cell 11 is hidden by GridView1_RowCreated but still carries the key that DelLend
            // deletes by. OlderInfo.Old turns the result into the transitinfo checked below.
            trinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBLendandreturn().DelLend(GridView1.Rows[e.RowIndex].Cells[11].Text));
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            gvbind();
        }

        /// <summary>
        /// Turns the borrower's pre-lend rows into actual lends. Only rows in ticked categories are
        /// sent, so unticking a category keeps its rows visible in GridView1 but holds them back.
        /// If the borrower has no pre-lend rows at all, no message is shown.
        /// </summary>
        protected void btLend_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (mg)Session["mg"];

            dsinfo = sb_LendandreturnBLL.select_Lend(lbStaffnumber.Text, "预借");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                //过滤勾选的设备类别
                DataTable sourceTable = dsinfo.ds.Tables[0];
                // Clone copies only the schema; values are copied cell by cell through ToString.
                DataTable resultTable = sourceTable.Clone();
                for (int i = 0; i < sourceTable.Rows.Count; i++)
                {
                    // A row passes only when its trimmed category is both in the list and ticked.
                    // For example, a row in category A goes through only if A appears in the list
                    // and is checked.
                    if (cblCategories.Items.FindByText(sourceTable.Rows[i]["categories"].ToString().Trim()) != null && cblCategories.Items.FindByText(sourceTable.Rows[i]["categories"].ToString().Trim()).Selected)
                    {
                        DataRow dr = resultTable.NewRow();
                        for (int s = 0; s < resultTable.Columns.Count; s++)
                        {
                            dr[s] = sourceTable.Rows[i][s].ToString();
                        }
                        resultTable.Rows.Add(dr);
                    }
                }
                DataSet ds = new DataSet();
                ds.Tables.Add(resultTable);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // upLend may lend some rows and fail on others. Any exception text is replaced
                    // by a generic alert, and strTable, when filled, is the IOU id to show.
                    trinfo = sb_LendandreturnBLL.upLend(ds, mg.mgname);
                    if (trinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有全部借出成功，请查询核对预借表及借出表。')</script>");
                    }
                    else
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('借出成功。')</script>");
                    }
                    // The IOU is shown even after a partial failure, as long as upLend returned an
                    // id.
                    if (!string.IsNullOrWhiteSpace(trinfo.strTable))
                    {
                        viewIouid(trinfo.strTable);
                    }
                    else
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('未查到借出信息')</script>");
                    }
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没查到预借记录，请先添加设备到预借。')</script>");
                }
            }
        }

        //预借
        private void preLend(string strDeviceNumber)
        {
            // Checks one scanned device against rules in this order: it exists, its category is
            // permitted, stock and test period are numbers, its category type is lending, stock is
            // above zero and the test has not expired. A device that passes becomes a one-unit
            // pre-lend row for the current borrower. Each failure ends with a message in
            // lbMessage.
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (mg)Session["mg"];

            dsinfo = storageBLL.select_storage_Devicenumber(strDeviceNumber);
            if (dsinfo.strException != null)
            {
                lbMessage.Text = "设备查询异常。异常提示：" + dsinfo.strException;
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {   //判断设备是否在当前管理类别列表中
                // This checks list membership, not the tick, so a device in an unticked category
                // can still be pre-lent.
                if (cblCategories.Items.FindByText(dsinfo.ds.Tables[0].Rows[0]["categories"].ToString().Trim()) == null)
                {
                    lbMessage.Text = "您没有此设备的管理权限。";
                    return;
                }
                int inventory = 0;//当前库存
                int testingdays = 0;//检测周期
                try
                {
                    // Read out now because the category query below replaces dsinfo.
                    inventory = Convert.ToInt32(dsinfo.ds.Tables[0].Rows[0]["actualinventory"].ToString(), mg.cu());
                    testingdays = Convert.ToInt32(dsinfo.ds.Tables[0].Rows[0]["testingdays"].ToString().Trim(), mg.cu());
                }
                catch
                {
                    lbMessage.Text = "此设备库存或检测周期不为数字格式，请联系管理员处理。";
                    return;
                }

                //设备类型是否是借用和类别是否启用
                dsinfo = systemBLL.selectCategories(dsinfo.ds.Tables[0].Rows[0]["categories"].ToString());
                if (dsinfo.strException != null)
                {
                    lbMessage.Text = "设备查询异常。异常提示：" + dsinfo.strException;
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows[0]["type"].ToString() != "借用")
                {
                    lbMessage.Text = "此设备不可借用。";
                    return;
                }

                if (inventory > 0)
                {
                    string warning = "";
                    //判断设备是否过检测期
                    if (testingdays > 0)
                    {
                        // A test period of zero or less skips this block. A device with no test
                        // record also skips the expiry check and is pre-lent.
                        dsinfo = testingBLL.select_testing_devicenumber(strDeviceNumber);//查询检测记录
                        if (dsinfo.strException != null)
                        {
                            lbMessage.Text = "设备查询异常。异常提示：" + dsinfo.strException;
                            return;
                        }
                        if (dsinfo.ds.Tables[0].Rows.Count > 0)
                        {
                            TimeSpan ts = DateTime.Now - Convert.ToDateTime(dsinfo.ds.Tables[0].Rows[0]["testingtime"].ToString(), mg.cu());
                            // Counts whole days since the first returned record's test time. With
                            // testingdays 30, 30.2 elapsed days truncate to 30 and the device is
                            // refused. With 28.6 days, 28 remain after truncation, leaving 2 days;
                            // that is under 3, so the warning is set.
                            if (Math.Truncate(ts.TotalDays) >= testingdays)
                            {
                                lbMessage.Text = "此设备为强制检测设备，并且已经到达检测期，不可借出。";
                                return;
                            }
                            else
                            {
                                if (testingdays - Math.Truncate(ts.TotalDays) < 3)
                                {
                                    warning = "此设备距检测期不足3天，请确认是否需要借出，如借出请在检测周期内归还。";
                                }
                            }
                        }
                    }
                    //添加到预借表
                    trinfo = sb_LendandreturnBLL.preLend_Admin(strDeviceNumber, 1, lbStaffnumber.Text, lbStaffname.Text,
                        "", "预借", mg.mgname);
                    if (trinfo.strException != null)
                    {
                        lbMessage.Text = "设备查询异常。异常提示：" + trinfo.strException;
                        return;
                    }
                    // gvbind runs first because it clears lbMessage when rows exist; the warning
                    // is written after it so it stays visible.
                    gvbind();
                    if (warning.Length > 0)
                    {
                        lbMessage.Text = warning;
                    }
                }
                else
                {
                    lbMessage.Text = "此设备没有库存，无法借用。";
                }
            }
            else
            {
                lbMessage.Text = "没有此设备，请核查设备编号再进行操作。";
            }
        }
        //查询人
        private void getLender()
        {
            // Resolves tbStaff into exactly one borrower through selectstaff_notname. Hiding
            // Panel2 first clears the IOU left from the previous lend.
            Panel2.Visible = false;
            if (string.IsNullOrWhiteSpace(lbStaffnumber.Text))
            {
                if (string.IsNullOrWhiteSpace(tbStaff.Text))
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请输入人员信息，查询')</script>");
                    return;
                }
                dsinfo = staffBLL.selectstaff_notname(tbStaff.Text.Trim());
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                // Only a single match is accepted. Before the borrower is set, their lends in
                // state "已借" are counted, and any count above zero blocks them.
                if (dsinfo.ds.Tables[0].Rows.Count == 1)
                {   //判断借用人是否超期未还设备
                    // Only rowscount is filled here, from the count the call returns.
                    trinfo = new GARTATRO.Model.transitinfo { rowscount = new SB.BLL.SBLendandreturn().SelectLendStateDayConn("已借", 0, dsinfo.ds.Tables[0].Rows[0]["人员编号"].ToString()) };
                    if (trinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        lbStaffnumber0.Text = "";
                        // Clearing the labels keeps btSelect_Click in staff-lookup mode for the
                        // next input.
                        lbStaffnumber.Text = "";
                        lbStaffname.Text = "";
                        return;
                    }
                    if (trinfo.rowscount > 0)
                    {
                        // The name is JavaScript-encoded because it is placed inside the alert's
                        // string literal.
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.ds.Tables[0].Rows[0]["姓名"].ToString()) + "有超期未还的设备，无法借用。')</script>");
                        lbStaffnumber0.Text = "";
                        lbStaffnumber.Text = "";
                        lbStaffname.Text = "";
                        return;
                    }
                    lbStaffnumber0.Text = "借用人：";
                    // Setting lbStaffnumber switches btSelect_Click to device mode on later
                    // postbacks; the new placeholder shows that change.
                    lbStaffnumber.Text = dsinfo.ds.Tables[0].Rows[0]["人员编号"].ToString();
                    lbStaffname.Text = dsinfo.ds.Tables[0].Rows[0]["姓名"].ToString();
                    gvbind();
                    tbStaff.Attributes.Add("placeholder", "设备编号");
                }
                else if (dsinfo.ds.Tables[0].Rows.Count > 1)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查到多条记录，请输入人员编号查询。')</script>");
                    return;
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没查到记录，请先添加人员，再执行借出操作。')</script>");
                    return;
                }
                // Reached only on the single-match success path, since every other branch returns
                // first.
                tbStaff.Text = "";
            }
        }

        private void gvbind()
        {
            // Lists the borrower's pre-lend rows, keeping those whose category is in the list,
            // ticked or not. Panel1's visibility and the empty message follow the unfiltered
            // count. If every row belongs to an unlisted category, the panel shows an empty grid.
            dsinfo = sb_LendandreturnBLL.select_Lend(lbStaffnumber.Text.Trim(), "预借");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            //过滤勾选的设备类别
            DataTable sourceTable = dsinfo.ds.Tables[0];
            DataTable resultTable = sourceTable.Clone();
            for (int i = 0; i < sourceTable.Rows.Count; i++)
            {
                if (cblCategories.Items.FindByText(sourceTable.Rows[i]["categories"].ToString().Trim()) != null)
                {
                    DataRow dr = resultTable.NewRow();
                    for (int s = 0; s < resultTable.Columns.Count; s++)
                    {
                        dr[s] = sourceTable.Rows[i][s].ToString();
                    }
                    resultTable.Rows.Add(dr);
                }
            }
            GridView1.DataSource = resultTable;
            GridView1.DataBind();
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                lbMessage.Text = "";
                Panel1.Visible = true;
            }
            else
            {
                lbMessage.Text = "目前没有预借设备。";
                Panel1.Visible = false;
            }
            this.Page.SetFocus(tbStaff);
        }

        private void viewIouid(string strIouid)
        {
            // Shows the IOU for the id that upLend returned: GridView2 lists its rows and the
            // header labels come from the first row.
            dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBLendandreturn().SelectLend(strIouid));
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView2.DataSource = dsinfo.ds;
            GridView2.DataBind();

            lbLenderid.Text = dsinfo.ds.Tables[0].Rows[0]["lenderid"].ToString();
            lbLender.Text = dsinfo.ds.Tables[0].Rows[0]["lender"].ToString();
            lbIouid.Text = dsinfo.ds.Tables[0].Rows[0]["iouid"].ToString();
            lbManaer.Text = dsinfo.ds.Tables[0].Rows[0]["manager"].ToString();
            // Swaps the pre-lend panel for the IOU panel. Clearing the borrower labels returns
            // btSelect_Click to staff-lookup mode, so the next input starts a new lend; the IOU
            // stays on screen until getLender hides it.
            Panel1.Visible = false;
            Panel2.Visible = true;
            lbStaffnumber0.Text = "";
            lbStaffnumber.Text = "";
            lbStaffname.Text = "";
            tbStaff.Attributes.Add("placeholder", "人员编号/电话/智能卡/邮箱");
        }

        protected void btnBack_Click(object sender, EventArgs e)
        {
            // Loading the page anew, not as a postback, drops the view state, which resets the
            // borrower, any pending device and both panels.
            Response.Redirect("jh_lend.aspx");
        }

        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides the key column on every row type, header included, while its text stays
            // readable for GridView1_RowDeleting.
            e.Row.Cells[11].Visible = false;
        }

        protected void btnPrint_Click(object sender, EventArgs e)
        {
            // The IOU id is passed in the query string as the label's plain text.
            Response.Redirect("jh_lendprint.aspx?strIouid=" + lbIouid.Text);
        }

        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            //鼠标移动
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The previous colour is kept in a page-global script variable c, which mouseout
                // restores.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        } 
    }
}
