/*
 * Code-behind for a two-step lending desk. The first submit resolves one borrower, each later
 * submit reserves one unit of an item as "预借", and the lend button converts those reservations
 * into a loan with a receipt. The borrower is kept in labels between postbacks, and that also
 * decides whether a submit is a person lookup or an item entry. Before reserving an item, the page
 * requires the category type "借用" and stock above zero. For items with a positive inspection
 * cycle, it also checks the date of the last inspection.
 */
using System;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.BLL;
using GARTATRO.Model;
using SB.BLL;

namespace Web.adminm.sb
{
    /// <summary>
    /// 设备借出
    /// </summary>
    public partial class Lend : Page
    {
        #region 变量
        /// <summary>
        /// Only used for the page permission check.
        /// </summary>
        private readonly LsClass LsC = new LsClass();

        /// <summary>
        /// 设备系统业务规则层
        /// </summary>
        private readonly SBLendandreturn sb_LendandreturnBLL = new SBLendandreturn();

        /// <summary>
        /// 人员业务规则类
        /// </summary>
        private readonly LSStaff staffBLL = new LSStaff();

        /// <summary>
        /// 入库管理业务规则层
        /// </summary>
        private readonly SBStorage storageBLL = new SBStorage();

        /// <summary>
        /// 检测处理业务规则层
        /// </summary>
        private readonly SBTesting testingBLL = new SBTesting();

        /// <summary>
        /// 基础设置业务规则层
        /// </summary>
        private readonly SBSystem systemBLL = new SBSystem();

        /// <summary>
        /// Shared result holders; each business-layer call replaces them, so earlier values must be
        /// read before the next call.
        /// </summary>
        DataSetInfo dsinfo = new DataSetInfo();
        TransitInfo trinfo = new TransitInfo();

        /// <summary>
        /// Reloaded from the session in each handler that needs the manager's identity or culture.
        /// </summary>
        Mg mg = new Mg();
        #endregion

        #region 加载
        protected void Page_Load(object sender, EventArgs e)
        {
            // Session and permission checks run on every request, postbacks included.
            if (Session["mg"] == null)
            {
                Response.Redirect("/adminm/Default.aspx");
            }

            mg = (Mg)Session["mg"];
            LsC.PermissionsAdmin(Page, "设备", mg.MgLogin, mg.MgRank);

            if (!Page.IsPostBack)
            {
                if (Session["company"] != null)
                {
                    lbbiaoti.Text = Session["company"] + "设备管理";
                }

                if (Request.QueryString["devicenumber"] != null)
                {
                    // The number is HTML-encoded for display in the label. TijiaoClick decodes it,
                    // so PreLend receives the original query value.
                    lbDeviceNumber.Text = HttpUtility.HtmlEncode(Request.QueryString["devicenumber"]);
                }

                Page.SetFocus(tbStaff);
            }
        }
        #endregion

        #region 首页
        protected void ImgBHomeClick(object sender, ImageClickEventArgs e)
        {
            Response.Redirect("/adminm/Main.aspx");
        }
        #endregion

        #region IMG退出
        protected void ImgBExitClick(object sender, ImageClickEventArgs e)
        {
            Session.RemoveAll();
            Response.Redirect("/adminm/Default.aspx");
        }
        #endregion

        #region 确认
        /// <summary>
        /// An empty lbStaffnumber means no borrower is chosen yet, and the input is treated as a
        /// person lookup. Otherwise the input is a device number.
        /// </summary>
        protected void TijiaoClick(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(lbStaffnumber.Text))
            {
                GetLender();
            }
            else
            {
                if (!string.IsNullOrWhiteSpace(lbDeviceNumber.Text))
                {
                    string devicenumber = HttpUtility.HtmlDecode(lbDeviceNumber.Text);
                    // Cleared first so that the query-string device is reserved only once. Later
                    // submits then read the text box.
                    lbDeviceNumber.Text = "";
                    PreLend(devicenumber);
                }
                else
                {
                    PreLend(tbStaff.Text.Trim());
                }
            }
        }
        #endregion

        #region 预借出

        /// <summary>
        /// 预借出
        /// </summary>
        /// <param name="strDeviceNumber">设备编号</param>
        private void PreLend(string strDeviceNumber)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/adminm/Default.aspx");
            }
            mg = (Mg)Session["mg"];

            // Looks up the stock row. No row means an unknown device number.
            dsinfo = storageBLL.SelectStorageDevicenumber(strDeviceNumber);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                int inventory, testingdays;
                try
                {
                    inventory = Convert.ToInt32(dsinfo.Ds.Tables[0].Rows[0]["actualinventory"].ToString(), mg.Cu());
                    // The inspection cycle in days, trimmed before parsing. A non-numeric value in
                    // either field stops with the combined format alert.
                    testingdays = Convert.ToInt32(dsinfo.Ds.Tables[0].Rows[0]["testingdays"].ToString().Trim(), mg.Cu());
                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('此设备库存或检测周期不为数字格式，请联系管理员处理。')</script>");
                    return;
                }
                // This overwrites dsinfo, so inventory and testingdays had to be taken from the
                // stock row first.
                dsinfo = systemBLL.SelectCategories(dsinfo.Ds.Tables[0].Rows[0]["categories"].ToString());
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                    return;
                }
                // Only categories whose type is exactly "借用" can be lent. This is checked before
                // stock.
                if (dsinfo.Ds.Tables[0].Rows[0]["type"].ToString() != "借用")
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('此设备不可借用。')</script>");
                    return;
                }

                if (inventory > 0)
                {
                    // A cycle of zero or less skips every inspection check.
                    if (testingdays > 0)
                    {
                        dsinfo = testingBLL.SelectTestingDevicenumber(strDeviceNumber);
                        if (dsinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "",
                                "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                            return;
                        }
                        // The age since the last inspection is truncated to whole days: 9.8 days
                        // counts as 9.
                        // Without an inspection record the date checks are skipped, as on LLend.
                        DateTime testingtime;
                        if (dsinfo.Ds.Tables[0].Rows.Count > 0 &&
                            DateTime.TryParse(dsinfo.Ds.Tables[0].Rows[0]["testingtime"].ToString(), mg.Cu(), DateTimeStyles.None, out testingtime))
                        {
                            TimeSpan ts = DateTime.Now - testingtime;
                            // For example, with a cycle of 30 days, 30.2 days since inspection
                            // truncates to 30, and 30 >= 30 blocks the loan.
                            if (Math.Truncate(ts.TotalDays) >= testingdays)
                            {
                                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('此设备为强制检测设备，并且已经到达检测期，不可借出。')</script>");
                                return;
                            }
                            // With a cycle of 30 and 28.4 days elapsed, the remaining time is 30 -
                            // 28 = 2, which is under 3, so a warning is shown. There is no return
                            // here, so the reservation still goes ahead.
                            if ((testingdays - Math.Truncate(ts.TotalDays)) < 3)
                            {
                                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('此设备距检测期不足3天，请确认是否需要借出，如借出请在检测周期内归还。')</script>");
                            }
                        }
                    }

                    // Reserves one unit with status "预借" for the chosen borrower, recorded under
                    // the manager's name. Each submit adds one more entry.
                    trinfo = sb_LendandreturnBLL.PreLendAdmin(strDeviceNumber, 1, lbStaffnumber.Text, lbStaffname.Text,
                        "", "预借", mg.MgName);
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "",
                            "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                        return;
                    }

                    tbStaff.Text = "";
                    Page.SetFocus(tbStaff);
                    GvBind();
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('此设备没有库存，无法借用。')</script>");
                    tbStaff.Text = "";
                    Page.SetFocus(tbStaff);
                }
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有此设备，请核查设备编号再进行操作。')</script>");
                tbStaff.Text = "";
                Page.SetFocus(tbStaff);
            }
        }
        #endregion

        #region 获取借用人
        /// <summary>
        /// 获取借用人
        /// </summary>
        private void GetLender()
        {
            // Hides the previous receipt panel before a new borrower lookup.
            Panel2.Visible = false;
            //获取借用人姓名
            if (string.IsNullOrWhiteSpace(lbStaffnumber.Text))
            {
                if (string.IsNullOrWhiteSpace(tbStaff.Text))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请输入人员信息，查询')</script>");
                    return;
                }
                // The search uses the raw typed text, which may match several staff rows.
                dsinfo = staffBLL.SelectStaff(tbStaff.Text.Trim());
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count == 1)
                {
                    string staffnumber = dsinfo.Ds.Tables[0].Rows[0]["人员编号"].ToString();
                    string staffname = dsinfo.Ds.Tables[0].Rows[0]["姓名"].ToString();
                    // The borrower is refused when the "已借" lend-record count with argument 0 is
                    // above zero. The labels are cleared so the page stays in person-lookup mode.
                    if (sb_LendandreturnBLL.SelectLendStateDayConn("已借", 0, staffnumber) > 0)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "",
                            "<script>alert('" + HttpUtility.JavaScriptStringEncode(staffname) + "有超期未还的设备，无法借用。')</script>");
                        lbStaffnumber0.Text = "";
                        lbStaffnumber.Text = "";
                        lbStaffname.Text = "";
                        return;
                    }
                    else
                    {
                        // Filling the labels switches later submits to device entry. The
                        // placeholder changes to match, and the borrower's pending list is shown.
                        lbStaffnumber0.Text = "借用人：";
                        lbStaffnumber.Text = staffnumber;
                        lbStaffname.Text = staffname;
                        GvBind();
                        tbStaff.Attributes.Add("placeholder", "设备编号");
                    }
                }
                else if (dsinfo.Ds.Tables[0].Rows.Count > 1)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('查到多条记录，请输入人员编号查询。')</script>");
                    return;
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('没查到记录，请先添加人员，再执行借出操作。')</script>");
                    return;
                }
                // Reached only when exactly one borrower was accepted; all other branches return.
                tbStaff.Text = "";
            }
        }
        #endregion

        #region 绑定列表
        /// <summary>
        /// 绑定列表
        /// </summary>
        private void GvBind()
        {
            // Shows only the chosen borrower's entries that are still in "预借" status.
            dsinfo = sb_LendandreturnBLL.SelectLend(lbStaffnumber.Text.Trim(), "预借");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            DataList1.DataSource = dsinfo.Ds.Tables[0];
            DataList1.DataBind();

            // The lend panel is visible only while something is pending.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                lbMessage.Text = "";
                Panel1.Visible = true;
            }
            else
            {
                lbMessage.Text = "目前没有预借设备。";
                Panel1.Visible = false;
            }
            Page.SetFocus(tbStaff);
        }
        #endregion

        #region 借出
        /// <summary>
        /// 借出
        /// </summary>
        protected void BtLendClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/adminm/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Lends every pending entry of the borrower. A non-empty Iouid identifies the
            // resulting loan batch.
            trinfo = sb_LendandreturnBLL.Lend(lbStaffnumber.Text, mg.MgName);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            if (!string.IsNullOrWhiteSpace(trinfo.Iouid))
            {
                ViewIouid(trinfo.Iouid);
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('未查到借出信息')</script>");
            }
        }
        #endregion

        #region 查看
        /// <summary>
        /// 查看
        /// </summary>
        /// <param name="strIouid">领取批号</param>
        private void ViewIouid(string strIouid)
        {
            // Loads the loan batch by its receipt id.
            dsinfo = sb_LendandreturnBLL.SelectLend(strIouid);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            // Binding a DataSet without a DataMember shows its first table.
            DataList2.DataSource = dsinfo.Ds;
            DataList2.DataBind();
            // SelectLend(iouid) returns the Chinese captions (DeviceNameL).
            lbLenderid.Text = dsinfo.Ds.Tables[0].Rows[0]["借用人编号"].ToString();
            lbLender.Text = dsinfo.Ds.Tables[0].Rows[0]["借用人"].ToString();
            lbIouid.Text = dsinfo.Ds.Tables[0].Rows[0]["借用凭证"].ToString();
            lbManaer.Text = dsinfo.Ds.Tables[0].Rows[0]["办理人"].ToString();

            Panel1.Visible = false;
            Panel2.Visible = true;
            // Clearing the borrower returns the page to person-lookup mode, and the placeholder
            // again asks for staff details.
            lbStaffnumber0.Text = "";
            lbStaffnumber.Text = "";
            lbStaffname.Text = "";
            tbStaff.Attributes.Add("placeholder", "人员编号/电话/智能卡/邮箱");
        }
        #endregion

        #region 返回
        protected void BtnBackClick(object sender, EventArgs e)
        {
            // A fresh GET resets every label and panel.
            Response.Redirect("Lend.aspx");
        }
        #endregion

        #region 删除
        protected void DataList1ItemCommand(object source, DataListCommandEventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/adminm/Default.aspx");
            }
            // Every item command deletes the pending entry identified by the row's lbId label,
            // whatever its CommandName. The list is then rebound.
            trinfo = sb_LendandreturnBLL.DelLend(((Label)e.Item.FindControl("lbId")).Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            GvBind();
        }
        #endregion
    }
}
