/*
 * Code-behind for a two-step requisition desk. A first submit resolves the typed person to exactly
 * one staff record and keeps that person in labels. Each later submit treats the same text box as
 * an item number and adds one pending "预领" entry for that person. The confirm button turns all
 * pending entries into a requisition batch and shows its receipt. The labels lbStaffnumber and
 * lbStaffname carry the chosen person between postbacks and decide which step a submit runs, and
 * the result fields dsinfo and trinfo are overwritten by each business-layer call.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.BLL;
using GARTATRO.Model;
using SB.BLL;

namespace Web.adminm.sb
{
    /// <summary>
    /// 设备领用
    /// </summary>
    public partial class Get : Page
    {
        #region 变量
        /// <summary>
        /// Only used for the page permission check.
        /// </summary>
        private readonly LsClass LsC = new LsClass();

        /// <summary>
        /// 设备系统业务规则层
        /// </summary>
        private readonly SBGet sb_GetBLL = new SBGet();

        /// <summary>
        /// 人员业务规则类
        /// </summary>
        private readonly LSStaff staffBLL = new LSStaff();

        /// <summary>
        /// 入库管理业务规则层
        /// </summary>
        private readonly SBStorage storageBLL = new SBStorage();

        /// <summary>
        /// 借出归还业务规则层
        /// </summary>
        private readonly SBLendandreturn sb_LendandreturnBLL = new SBLendandreturn();

        /// <summary>
        /// 基础设置业务规则层
        /// </summary>
        private readonly SBSystem systemBLL = new SBSystem();

        /// <summary>
        /// Shared holder for the result of every dataset lookup. Each call replaces it, so a value
        /// needed from an earlier lookup must be read out before the next call, as PreLend does
        /// with the inventory.
        /// </summary>
        DataSetInfo dsinfo = new DataSetInfo();
        TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Reloaded from Session["mg"] at the start of each handler that needs the manager's name,
        /// login, rank or culture.
        /// </summary>
        Mg mg = new Mg();
        #endregion

        #region 加载
        protected void Page_Load(object sender, EventArgs e)
        {
            // Session and permission checks run on every request, postbacks included.
            // Response.Redirect ends the request by default, so the cast of Session["mg"]
            // below is not reached when the session is missing.
            if (Session["mg"] == null)
            {
                Response.Redirect("/adminm/Default.aspx");
            }

            mg = (Mg)Session["mg"];
            // Runs in Page_Load, so it happens before any button or list event handler on every
            // request.
            LsC.PermissionsAdmin(Page, "设备", mg.MgLogin, mg.MgRank);

            if (!Page.IsPostBack)
            {
                if (Session["company"] != null)
                {
                    lbbiaoti.Text = Session["company"] + "设备管理";
                }

                if (Request.QueryString["devicenumber"] != null)
                {
                    // This label holds the number until the first item submit after a person is
                    // chosen. TijiaoClick then uses it in place of the text box.
                    lbDeviceNumber.Text = Request.QueryString["devicenumber"];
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

        #region 确认按钮
        /// <summary>
        /// The chosen person is read from lbStaffnumber. If it is empty, the input is a person
        /// lookup; otherwise the input is an item number to pre-requisition.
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
                    string devicenumber = lbDeviceNumber.Text;
                    // Cleared before PreLend so that the query-string number is used once and
                    // later submits read the text box.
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

        #region 预领
        /// <summary>
        /// 预领入库
        /// </summary>
        /// <param name="strDeviceNumber">设备编号</param>
        private void PreLend(string strDeviceNumber)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/adminm/Default.aspx");
            }

            mg = (Mg)Session["mg"];
            // Looks up the stock row for the item number. Zero rows means the number does not
            // exist.
            dsinfo = storageBLL.SelectStorageDevicenumber(strDeviceNumber);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                int inventory;
                try
                {
                    // The value is parsed with the manager's culture. Text such as "3.5" or an
                    // empty cell throws, and the request stops with the format alert.
                    inventory = Convert.ToInt32(dsinfo.Ds.Tables[0].Rows[0]["actualinventory"].ToString(), mg.Cu());
                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('库存量不是数字格式，请联系管理员处理。')</script>");
                    return;
                }
                // This call overwrites dsinfo. That is why the inventory was parsed from the stock
                // row first.
                dsinfo = systemBLL.SelectCategories(dsinfo.Ds.Tables[0].Rows[0]["categories"].ToString());
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                    return;
                }
                // Only categories whose type is exactly "领用" can be requisitioned. This is checked
                // before stock, so a wrong-type item with zero stock gets the "not
                // requisitionable" alert.
                if (dsinfo.Ds.Tables[0].Rows[0]["type"].ToString() != "领用")
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('此物品不可领用。')</script>");
                    return;
                }
                // For example, actualinventory "0" gives 0, which shows the no-stock alert, while
                // "2" passes. A submit never checks how many units are already pending for this
                // person.
                if (inventory > 0)
                {
                    // Each submit reserves a quantity of one with status "预领" for the chosen
                    // person, recorded under the manager's name. Scanning the same item twice adds
                    // two entries.
                    trinfo = sb_GetBLL.PreGetAdmin(strDeviceNumber, 1, lbStaffnumber.Text, lbStaffname.Text, "", "预领", mg.MgName);
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                        return;
                    }

                    tbStaff.Text = "";
                    Page.SetFocus(tbStaff);
                    GvBind();
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('此物品没有库存，无法领用。')</script>");
                    tbStaff.Text = "";
                    Page.SetFocus(tbStaff);
                }
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有此物品，请核查物品编号再进行操作。')</script>");
                tbStaff.Text = "";
                Page.SetFocus(tbStaff);
            }
        }
        #endregion

        #region 获取领用人
        //获取领用人姓名
        private void GetLender()
        {
            // Hides any receipt from a previous batch before a new person lookup starts.
            Panel2.Visible = false;
            //获取领用人姓名
            if (string.IsNullOrWhiteSpace(lbStaffnumber.Text))
            {
                if (string.IsNullOrWhiteSpace(tbStaff.Text))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请输入人员信息查询')</script>");
                    return;
                }
                // The lookup uses whatever was typed, so one input can match several staff rows.
                dsinfo = staffBLL.SelectStaff(tbStaff.Text.Trim());
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count == 1)
                {
                    string staffnumber = dsinfo.Ds.Tables[0].Rows[0]["人员编号"].ToString();
                    string staffname = dsinfo.Ds.Tables[0].Rows[0]["姓名"].ToString();
                    // A person with any result above zero from the "已借" lend-record count is
                    // refused. The labels are cleared so the next submit is again a person lookup.
                    if (sb_LendandreturnBLL.SelectLendStateDayConn("已借", 0, staffnumber) > 0)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(staffname) + "有超期未还的设备，无法借用。')</script>");
                        lbStaffnumber0.Text = "";
                        lbStaffnumber.Text = "";
                        lbStaffname.Text = "";
                        return;
                    }
                    else
                    {
                        // Filling these labels switches later submits to item mode. The
                        // placeholder then prompts for an item number, and the person's pending
                        // list is shown.
                        lbStaffnumber0.Text = "领用人：";
                        lbStaffnumber.Text = staffnumber;
                        lbStaffname.Text = staffname;
                        GvBind();
                        tbStaff.Attributes.Add("placeholder", "物品编号");
                    }
                }
                else if (dsinfo.Ds.Tables[0].Rows.Count > 1)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('查到多条记录，请输入人员编号查询。')</script>");
                    return;
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没查到记录，请先添加人员，再执行领用操作。')</script>");
                    return;
                }
                // Reached only on the single-match success path, because every other branch
                // returns before it.
                tbStaff.Text = "";
            }
        }
        #endregion

        #region 绑定列表
        /// <summary>
        /// 绑定
        /// </summary>
        private void GvBind()
        {
            // Lists only this person's entries still in "预领" status.
            dsinfo = sb_GetBLL.SelectGet(lbStaffnumber.Text.Trim(), "预领");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            DataList1.DataSource = dsinfo.Ds.Tables[0];
            DataList1.DataBind();

            // The confirm panel appears only when at least one entry is pending. An empty list
            // shows the message instead.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                lbMessage.Text = "";
                Panel1.Visible = true;
            }
            else
            {
                lbMessage.Text = "目前没有预领设备。";
                Panel1.Visible = false;
            }
            Page.SetFocus(tbStaff);
        }
        #endregion

        #region 领取
        protected void BtLendClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/adminm/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Converts all pending entries of the chosen person into a requisition. The returned
            // Iouid identifies the batch, and an empty Iouid means nothing was recorded.
            trinfo = sb_GetBLL.Get(lbStaffnumber.Text, mg.MgName);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            if (!string.IsNullOrWhiteSpace(trinfo.Iouid))
            {
                ViewIouid(trinfo.Iouid);
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('未查到领用信息')</script>");
            }
        }
        #endregion

        #region 查看凭条
        /// <summary>
        /// 查看领取凭条
        /// </summary>
        /// <param name="strIouid">领取批号</param>
        private void ViewIouid(string strIouid)
        {
            // Loads the batch by its receipt id for display.
            dsinfo = sb_GetBLL.SelectGet(strIouid);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            // The DataList is bound to the whole DataSet, which makes it show the DataSet's first
            // table. The header labels take the person, batch id and manager from the first row.
            DataList2.DataSource = dsinfo.Ds;
            DataList2.DataBind();
            lbLenderid.Text = dsinfo.Ds.Tables[0].Rows[0]["geterid"].ToString();
            lbLender.Text = dsinfo.Ds.Tables[0].Rows[0]["geter"].ToString();
            lbIouid.Text = dsinfo.Ds.Tables[0].Rows[0]["iouid"].ToString();
            lbManaer.Text = dsinfo.Ds.Tables[0].Rows[0]["manager"].ToString();

            Panel1.Visible = false;
            Panel2.Visible = true;
            // Clearing the person labels returns the page to person-lookup mode for the next
            // requisition.
            lbStaffnumber0.Text = "";
            lbStaffnumber.Text = "";
            lbStaffname.Text = "";
            tbStaff.Attributes.Add("placeholder", "人员编号/电话/智能卡/邮箱");
        }
        #endregion

        #region 返回
        protected void BtnBackClick(object sender, EventArgs e)
        {
            // A fresh GET resets every label, so the page starts again in person-lookup mode.
            Response.Redirect("Get.aspx");
        }
        #endregion

        #region 删除
        protected void DataList1ItemCommand(object source, DataListCommandEventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/adminm/Default.aspx");
            }
            // Runs for every item command of the list without checking CommandName. It deletes the
            // pending entry whose id is in the row's lbId label, then rebinds the list.
            trinfo = sb_GetBLL.DelGet(((Label)e.Item.FindControl("lbId")).Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            GvBind();
        }
        #endregion
    }
}
