/*
 * Handles lending equipment to a staff member in steps that share state through page labels kept
 * across postbacks. First the borrower is looked up and stored in lbStaffnumber and lbStaffname.
 * While a borrower is set, each device number entered, or passed in the query string, becomes a
 * "预借" (pre-lend) record after checks on stock, lending type and testing period. Gvbind lists
 * these records in GridView1, where rows can be edited or deleted. The lend button turns all of
 * the borrower's pre-lends into a loan. ViewIouid then shows the resulting voucher in GridView2
 * and clears the borrower so a new lookup can start. A borrower must be set before devices can be
 * added.
 */
using System;
using System.Web;

namespace Web.sb.admin
{
    public partial class LLend : System.Web.UI.Page
    {
        private readonly LsClass LsC = new LsClass();
        private readonly GARTATRO.BLL.LSStaff staffBLL = new GARTATRO.BLL.LSStaff();
        private readonly SB.BLL.SBStorage storageBLL = new SB.BLL.SBStorage();
        private readonly SB.BLL.SBLendandreturn sb_LendandreturnBLL = new SB.BLL.SBLendandreturn();
        private readonly SB.BLL.SBSystem systemBLL = new SB.BLL.SBSystem();
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        private readonly SB.BLL.SBTesting testingBLL = new SB.BLL.SBTesting();
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        private readonly SbClass sbClass = new SbClass();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Every entry point repeats this login check. The redirect ends the response, so mg is
            // never read from an empty session.
            if (Session["mg"] == null) { Response.Redirect("/admin/Default.aspx"); }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            LsC.PermissionsAdmin(Page, "设备", mg.MgLogin, mg.MgRank);
            if (!Page.IsPostBack)
            {
                if (Request.QueryString["devicenumber"] != null)
                {
                    // A device number from the query string is HTML-encoded for display and
                    // decoded again in BtSelectClick before use, so the original value reaches
                    // PreLend.
                    lbDeviceNumber.Text = HttpUtility.HtmlEncode(Request.QueryString["devicenumber"]);
                }
                // The same text box serves first for the staff lookup and then for device numbers,
                // so focus is returned to it after each step.
                Page.SetFocus(tbStaff);
            }
        }
        protected void BtSelectClick(object sender, EventArgs e)
        {
            // The one input box is read by state. With no borrower it is a staff lookup. With a
            // borrower, a pending query-string device is pre-lent first, and whatever was typed on
            // that click is discarded. Otherwise the typed text is taken as a device number.
            if (string.IsNullOrWhiteSpace(lbStaffnumber.Text))
            {
                GetLender();
            }
            else if (!string.IsNullOrWhiteSpace(lbDeviceNumber.Text))
            {//传过来的设备ID
                string deviceNumber = HttpUtility.HtmlDecode(lbDeviceNumber.Text);
                // The label is cleared before pre-lending, so the query-string device is processed
                // only once.
                lbDeviceNumber.Text = "";
                PreLend(deviceNumber);
            }
            else if (!string.IsNullOrWhiteSpace(tbStaff.Text))
            {
                // Typed or scanned input is normalised through GetDeviceNumber before the stock
                // checks in PreLend.
                PreLend(sbClass.GetDeviceNumber(tbStaff.Text));
            }
            tbStaff.Text = "";
            Page.SetFocus(tbStaff);
        }

        protected void GridView1_RowEditing(object sender, System.Web.UI.WebControls.GridViewEditEventArgs e)
        {
            // Entering edit mode requires a rebind so the row renders its edit template.
            GridView1.EditIndex = e.NewEditIndex;
            Gvbind();
        }

        protected void GridView1_RowUpdating(object sender, System.Web.UI.WebControls.GridViewUpdateEventArgs e)
        {
            if (Session["mg"] == null) { Response.Redirect("/admin/Default.aspx"); }
            mg = (GARTATRO.Model.Mg)Session["mg"];

            //取出TextBox数据
            string strCategories = ((System.Web.UI.WebControls.TextBox)(GridView1.Rows[e.RowIndex].Cells[7]
                        .Controls[1])).Text.Trim();
            // Lending for testing ("送检借出") is refused here, and no values are saved.
            if (strCategories == "送检借出")
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请联系管理员办理设备检测借出。')</script>");
                return;
            }

            decimal strActualoutbound;
            try
            {
                // The quantity must parse as Int32 even though it is kept as decimal, so input
                // like "1.5" or "abc" triggers the not-a-number alert.
                strActualoutbound = Convert.ToInt32(((System.Web.UI.WebControls.TextBox)(GridView1.Rows[e.RowIndex].Cells[6]
                    .Controls[1])).Text.Trim(), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('借用数量不是数字。')</script>");
                return;
            }
            string strDevicenumber = GridView1.Rows[e.RowIndex].Cells[1].Text;
            DateTime strReturntime;
            try
            {
                // The return time is parsed with the culture from mg.Cu(), so the accepted date
                // format follows that culture.
                strReturntime = Convert.ToDateTime(((System.Web.UI.WebControls.TextBox)(GridView1.Rows[e.RowIndex].Cells[8].Controls[1])).Text.Trim(), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('归还时间不是时间格式，请检查。')</script>");
                return;
            }
            //执行修改
            trinfo = sb_LendandreturnBLL.PreLendAdminUpdate(strDevicenumber, strActualoutbound, strCategories, lbStaffnumber.Text, strReturntime, mg.MgName);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }

            // The success alert appears only when rows were changed. With zero rows the page
            // leaves edit mode without any message.
            if (trinfo.SuccessRows > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('更新成功。')</script>");
            }

            GridView1.EditIndex = -1;
            Gvbind();
        }

        protected void GridView1_RowCancelingEdit(object sender, System.Web.UI.WebControls.GridViewCancelEditEventArgs e)
        {
            GridView1.EditIndex = -1;
            Gvbind();
        }

        protected void GridView1RowDeleting(object sender, System.Web.UI.WebControls.GridViewDeleteEventArgs e)
        {
            if (Session["mg"] == null) { Response.Redirect("/admin/Default.aspx"); }
            // Deleting is blocked while any row is in edit mode, so a half-edited row is not
            // removed from under the editor.
            if (GridView1.EditIndex > -1)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请先取消更新状态再删除。')</script>");
                return;
            }
            // The record key comes from cell 11, the column that GridView1RowCreated hides.
            trinfo = sb_LendandreturnBLL.DelLend(GridView1.Rows[e.RowIndex].Cells[11].Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            Gvbind();
        }

        protected void BtLendClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null) { Response.Redirect("/admin/Default.aspx"); }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            //执行借出
            trinfo = sb_LendandreturnBLL.Lend(lbStaffnumber.Text, mg.MgName);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            if (!string.IsNullOrWhiteSpace(trinfo.Iouid))
            {
                // Injects the client function doSubmit2 through Literal1, then fills the voucher
                // view for the new loan.
                Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
                ViewIouid(trinfo.Iouid);
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('未查到借出信息')</script>");
            }

        }

        /// <summary>
        /// 预借动作
        /// </summary>
        /// <param name="strDeviceNumber"></param>
        private void PreLend(string strDeviceNumber)
        {
            if (Session["mg"] == null) { Response.Redirect("/admin/Default.aspx"); }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Checks run in order: the device exists, its category is of the lendable type, stock
            // is above zero, then the testing period. The first failure writes its message to
            // lbMessage and stops.
            if (storageBLL.RowsDeviceNumber(strDeviceNumber) > 0)
            {
                //查询库存
                decimal decActualinventory = storageBLL.GetActualinventory(strDeviceNumber);
                int intTestingdays = storageBLL.GetTestingdays(strDeviceNumber);
                string strCategories = storageBLL.GetCategories(strDeviceNumber);
                string strWarning = "";
                if (systemBLL.GetType(strCategories) != "借用")
                {
                    lbMessage.Text = "此设备不可借用。";
                    return;
                }
                if (decActualinventory > 0)
                {
                    if (intTestingdays > 0)
                    {
                        //预检测周期天数检查
                        string strTestingtime = testingBLL.GetTestingTime(strDeviceNumber);
                        // A device with no recorded test time skips the period check and can be
                        // pre-lent.
                        if (strTestingtime != string.Empty)
                        {
                            TimeSpan varTimeLong = DateTime.Now - Convert.ToDateTime(strTestingtime, mg.Cu());
                            // Example with a 30-day cycle: a last test 28.6 days ago truncates to
                            // 28, which is below 30, so lending is allowed. 30 - 28 = 2 is below
                            // 3, so a warning is set. At 30 or more days lending is blocked.
                            if (Math.Truncate(varTimeLong.TotalDays) >= intTestingdays)
                            {
                                lbMessage.Text = "此设备为强制检测设备，并且已经到达检测期，不可借出。";
                                return;
                            }
                            if ((intTestingdays - Math.Truncate(varTimeLong.TotalDays)) < 3)
                            {
                                strWarning = "此设备距检测期不足3天，请确认是否需要借出，如借出请在检测周期内归还。";
                            }
                        }
                    }
                    //进行借出操作。
                    trinfo = sb_LendandreturnBLL.PreLendAdmin(strDeviceNumber, 1, lbStaffnumber.Text, lbStaffname.Text, "", "预借", mg.MgName);
                    if (trinfo.StrException != null)
                    {
                        lbMessage.Text = "设备查询异常。异常提示：" + trinfo.StrException;
                        return;
                    }
                    Gvbind();
                    // The warning is written after Gvbind because Gvbind overwrites lbMessage.
                    if (strWarning.Length > 0) { lbMessage.Text = strWarning; }
                }
                else { lbMessage.Text = "此设备没有库存，无法借用。"; }
            }
            else { lbMessage.Text = "没有此设备，请核查设备编号再进行操作。"; }
        }

        protected void GridView1RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            // Cell 11 carries the record key used for deleting and is hidden from display in every
            // row type.
            e.Row.Cells[11].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division: with 12 cells each gets 100 / 12 = 8%, counting the hidden cell.
            int num = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + num.ToString(mg.Cu()) + "%");
            }
        }
        
        /// <summary>
        /// 获取借用人
        /// </summary>
        private void GetLender()
        {
            if (string.IsNullOrWhiteSpace(lbStaffnumber.Text))
            {
                if (string.IsNullOrWhiteSpace(tbStaff.Text))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请输入人员信息，查询')</script>");
                    return;
                }
                dsinfo = staffBLL.SelectStaff(tbStaff.Text.Trim());
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                    return;
                }
                // Exactly one matching staff record is required. Several matches ask for the staff
                // number, and none asks to add the person first.
                if (dsinfo.Ds.Tables[0].Rows.Count == 1)
                {
                    string strStaffnumber = dsinfo.Ds.Tables[0].Rows[0]["人员编号"].ToString();
                    string strStaffname = dsinfo.Ds.Tables[0].Rows[0]["姓名"].ToString();
                    // 判断该用户是否还有超时未归还设备
                    if (sb_LendandreturnBLL.SelectLendStateDayConn("已借", 0, strStaffnumber) > 0)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "",
                            "<script>alert('" + HttpUtility.JavaScriptStringEncode(strStaffname) + "有超期未还的设备，无法借用。')</script>");
                        lbStaffnumber0.Text = "";
                        lbStaffnumber.Text = "";
                        lbStaffname.Text = "";
                        return;
                    }
                    // Setting these labels switches the page to device-entry mode for later clicks
                    // of BtSelectClick.
                    lbStaffnumber0.Text = "借用人：";
                    lbStaffnumber.Text = strStaffnumber;
                    lbStaffname.Text = strStaffname;
                    Gvbind();
                    // The placeholder changes to prompt for a device number once the borrower is
                    // chosen.
                    tbStaff.Attributes.Add("placeholder", "设备编号");
                }
                else if (dsinfo.Ds.Tables[0].Rows.Count > 1)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('查到多条记录，请输入人员编号查询。')</script>");
                    return;
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没查到记录，请先添加人员，再执行借出操作。')</script>");
                    return;
                }
                // Reached only on the single-match success path, because every other branch
                // returns first.
                tbStaff.Text = "";
            }
        }

        private void Gvbind()
        {
            // Lists only the current borrower's records in pre-lend ("预借") state; with no borrower
            // set the trimmed label is empty.
            dsinfo = sb_LendandreturnBLL.SelectLend(lbStaffnumber.Text.Trim(), "预借");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.Ds.Tables[0];
            GridView1.DataBind();

            // The lend button is shown only while pre-lends exist, so BtLendClick is not offered
            // for an empty list.
            if (GridView1.Rows.Count > 0)
            {
                lbMessage.Text = "";
                btLend.Visible = true;
            }
            else
            {
                lbMessage.Text = "目前没有预借设备。";
                btLend.Visible = false;
            }
            Page.SetFocus(tbStaff);
        }

        /// <summary>
        /// 查看借出单
        /// </summary>
        /// <param name="strIouid"></param>
        private void ViewIouid(string strIouid)
        {
            dsinfo = sb_LendandreturnBLL.SelectLend(strIouid);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            // Binding the whole DataSet shows its first table. The header labels below read
            // borrower, voucher and handler from that table's first row.
            GridView2.DataSource = dsinfo.Ds;
            GridView2.DataBind();

            lbLenderid.Text = dsinfo.Ds.Tables[0].Rows[0]["借用人编号"].ToString();
            lbLender.Text = dsinfo.Ds.Tables[0].Rows[0]["借用人"].ToString();
            lbIouid.Text = dsinfo.Ds.Tables[0].Rows[0]["借用凭证"].ToString();
            lbManaer.Text = dsinfo.Ds.Tables[0].Rows[0]["办理人"].ToString();

            // Clearing the borrower labels returns the page to staff-lookup mode for the next
            // loan. The placeholder is restored to the staff-search prompt.
            lbStaffnumber0.Text = "";
            lbStaffnumber.Text = "";
            lbStaffname.Text = "";
            tbStaff.Attributes.Add("placeholder", "人员编号/电话/智能卡/邮箱");
        }

        protected void BtnPrintClick(object sender, EventArgs e)
        {
            // Opens the print page for the voucher shown in lbIouid, which is filled only after a
            // successful lend.
            Response.Redirect("LLendPrint.aspx?strIouid=" + lbIouid.Text);
        }

        protected void GridView2RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            int num = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + num.ToString(mg.Cu()) + "%");
            }
        }
        protected void BtCClick(object sender, EventArgs e)
        {
            // Rebinds the pre-lend list, which is now empty for a cleared borrower, then calls the
            // client-side btnclose function.
            Gvbind();
            Literal1.Text = "<script language='javascript'>btnclose();</script>";
        }
    }
}
