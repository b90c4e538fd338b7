/*
 * Issues equipment to a person in two stages. The first search finds the recipient through
 * GetLender. After that, lbStaffnumber holds the recipient's number, and because label text
 * survives postbacks it serves as the page's state. Later searches then add one-item pending
 * records (state "预领") through PreLend, using either a device number from the query string or
 * scanned text. GridView1 lists these pending records through Gvbind and lets each quantity and
 * note be edited or a record be deleted. BtLendClick commits them, and ViewIouid then shows the
 * resulting voucher in a popup and clears the recipient.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using Web.App_Code;
using GARTATRO.Model;
using GARTATRO.BLL;
using SB.BLL;

namespace Web.sb.admin
{
    /// <summary>
    /// 领出
    /// </summary>
    public partial class LGet : System.Web.UI.Page
    {
        private readonly SbClass sbClass = new SbClass();
        private readonly SBGet sb_GetBLL = new SBGet();
        private readonly LSStaff staffBLL = new LSStaff();
        private readonly SBStorage storageBLL = new SBStorage();

        private readonly SBLendandreturn sb_LendandreturnBLL = new SBLendandreturn();
        private readonly SBSystem systemBLL = new SBSystem();
        private DataSetInfo dsinfo = new DataSetInfo();
        private TransitInfo trinfo = new TransitInfo(); //实例化事务类
        private Mg mg = new Mg();

        private readonly LsClass LsC = new LsClass();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }

            // The session and rights are checked on every request, postbacks included, before any
            // handler runs.
            mg = (Mg)Session["mg"];
            LsC.PermissionsAdmin(Page, "设备", mg.MgLogin, mg.MgRank);

            if (!Page.IsPostBack)
            {
                // A device number from the query string is kept in a label until a recipient is
                // chosen. It is HTML-encoded because the label renders its text as markup.
                if (Request.QueryString["devicenumber"] != null)
                {
                    lbDeviceNumber.Text = HttpUtility.HtmlEncode(Request.QueryString["devicenumber"]);
                }
                Page.SetFocus(tbStaff);
            }
        }

        /// <summary>
        /// 查询按钮
        /// </summary>
        protected void BtSelectClick(object sender, EventArgs e)
        {
            // An empty recipient number means the input is treated as a staff search; otherwise it
            // is treated as a device to add.
            if (string.IsNullOrWhiteSpace(lbStaffnumber.Text))
            {
                GetLender();
            }
            else
            {
                if (!string.IsNullOrWhiteSpace(lbDeviceNumber.Text))
                {
                    // Decoding undoes the encoding applied in Page_Load. Clearing the label first
                    // means the query-string device is used only once.
                    var devicenumber = HttpUtility.HtmlDecode(lbDeviceNumber.Text);
                    lbDeviceNumber.Text = "";
                    PreLend(devicenumber);
                }
                else if (!string.IsNullOrWhiteSpace(tbStaff.Text))
                {
                    // SbClass turns scanned or typed text into a device number before the same
                    // checks run.
                    PreLend(sbClass.GetDeviceNumber(tbStaff.Text));
                }
            }

            // The input is cleared after every search, whichever branch ran.
            tbStaff.Text = "";
            Page.SetFocus(tbStaff);
        }

        /// <summary>
        /// 修改
        /// </summary>
        protected void GridView1_RowEditing(object sender, GridViewEditEventArgs e)
        {
            GridView1.EditIndex = e.NewEditIndex;
            Gvbind();
        }

        /// <summary>
        /// 修改
        /// </summary>
        protected void GridView1_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            //取系统管理员名
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }

            mg = (Mg)Session["mg"];

            // 取备注
            var strGetnote = ((TextBox)GridView1.Rows[e.RowIndex].Cells[7].Controls[1]).Text.Trim();

            // 取领出数量
            int nGetnumber;
            // Convert.ToInt32 throws on empty, non-numeric or out-of-range text, such as "abc" or
            // "99999999999". The catch turns each of these into an alert, and no update is made.
            try
            {
                nGetnumber = Convert.ToInt32(((TextBox)GridView1.Rows[e.RowIndex].Cells[6].Controls[1]).Text.Trim(), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('借用数量不是数字。')</script>");
                return;
            }

            // 取编号
            var strDevicenumber = GridView1.Rows[e.RowIndex].Cells[1].Text;

            // The update is keyed by device number and the current recipient, and the
            // administrator's name is recorded with it.
            trinfo = sb_GetBLL.PreGetAdminUpdate(strDevicenumber, nGetnumber, strGetnote, lbStaffnumber.Text, mg.MgName);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }

            if (trinfo.SuccessRows > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('更新成功。')</script>");
            }
            // Edit mode ends and the grid is rebound even when no row was reported as updated.
            GridView1.EditIndex = -1;

            Gvbind();
        }

        /// <summary>
        /// 取消修改
        /// </summary>
        protected void GridView1_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            GridView1.EditIndex = -1;
            Gvbind();
        }

        /// <summary>
        /// 领出
        /// </summary>
        protected void BtLendClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/adminm/Default.aspx");
            }
            mg = (Mg)Session["mg"];

            // Get commits the recipient's pending records. A non-empty Iouid in the result
            // identifies the voucher that was created.
            trinfo = sb_GetBLL.Get(lbStaffnumber.Text, mg.MgName);

            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }

            if (!string.IsNullOrWhiteSpace(trinfo.Iouid))
            {
                // The Literal emits a call to doSubmit2 that opens the voucher popup. Literal text
                // persists across postbacks, which is why BtCClick overwrites it with the close
                // call.
                Literal1.Text = "<script language='javascript'>doSubmit2();</script>";//弹出
                ViewIouid(trinfo.Iouid);
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('未查到领用信息')</script>");
            }
        }

        /// <summary>
        /// PreLend(预领)
        /// </summary>
        /// <param name="strDeviceNumber">物品编号</param>
        private void PreLend(string strDeviceNumber)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/adminm/Default.aspx");
            }
            mg = (Mg)Session["mg"];


            // The checks run in order: the device must exist, its category's type must be the
            // issuable type, and actual inventory must be above zero. The first check that fails
            // sets a message and stops.
            if (storageBLL.RowsDeviceNumber(strDeviceNumber) > 0)
            {
                var categories = storageBLL.GetCategories(strDeviceNumber);
                // SBSystem.GetType here takes the category string; it is not the object GetType.
                if (!string.Equals(systemBLL.GetType(categories), "领用", StringComparison.Ordinal))
                {
                    lbMessage.Text = "此物品不可领用。";
                    return;
                }
                if (storageBLL.GetActualinventory(strDeviceNumber) > 0)
                {
                    // Each accepted device adds a pending record for quantity 1 with an empty
                    // note. The quantity can be changed afterwards through row editing.
                    trinfo = sb_GetBLL.PreGetAdmin(strDeviceNumber, 1, lbStaffnumber.Text, lbStaffname.Text, "", "预领", mg.MgName);
                    if (trinfo.StrException != null)
                    {
                        // The exception text is HTML-encoded because it goes into a label rendered
                        // as markup, not into a script.
                        lbMessage.Text = "设备查询异常。异常提示：" + HttpUtility.HtmlEncode(trinfo.StrException);
                        return;
                    }

                    Gvbind();
                }
                else
                {
                    lbMessage.Text = "此物品没有库存，无法领用。";
                }
            }
            else
            {
                lbMessage.Text = "没有此物品，请核查物品编号再进行操作。";
            }
        }

        /// <summary>
        /// 查询领用人
        /// </summary>
        private void GetLender()
        {
            if (string.IsNullOrWhiteSpace(lbStaffnumber.Text))
            {
                if (string.IsNullOrWhiteSpace(tbStaff.Text))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请输入人员信息查询')</script>");
                    return;
                }

                // The search text may match several people, so the result is used only when
                // exactly one row comes back.
                dsinfo = staffBLL.SelectStaff(tbStaff.Text.Trim());
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                    return;
                }

                if (dsinfo.Ds.Tables[0].Rows.Count == 1)
                {
                    //是否有超期物品
                    if (sb_LendandreturnBLL.SelectLendStateDayConn("已借", 0, dsinfo.Ds.Tables[0].Rows[0]["人员编号"].ToString()) > 0)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.Ds.Tables[0].Rows[0]["姓名"].ToString()) + "有超期未还的设备，无法借用。')</script>");
                        lbStaffnumber0.Text = "";
                        lbStaffnumber.Text = "";
                        lbStaffname.Text = "";

                        return;
                    }

                    // Filling these labels switches BtSelectClick into device mode on later
                    // postbacks.
                    lbStaffnumber0.Text = "领用人：";
                    lbStaffnumber.Text = dsinfo.Ds.Tables[0].Rows[0]["人员编号"].ToString();
                    lbStaffname.Text = dsinfo.Ds.Tables[0].Rows[0]["姓名"].ToString();
                    Gvbind();
                    // The placeholder now asks for a device number, matching the new mode.
                    tbStaff.Attributes.Add("placeholder", "物品编号");
                }
                else
                {
                    // Two or more matches ask for the unique staff number; zero matches ask for
                    // the person to be added first.
                    if (dsinfo.Ds.Tables[0].Rows.Count > 1)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('查到多条记录，请输入人员编号查询。')</script>");
                        return;
                    }
                    else
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没查到记录，请先添加人员，再执行领用操作。')</script>");
                        return;
                    }
                }

                // This line is reached only after a single match passes the overdue check.
                tbStaff.Text = "";
            }
        }





        /// <summary>
        /// 重新绑定数据
        /// </summary>
        private void Gvbind()
        {

            // Lists only the current recipient's records in the pending state; committed records
            // do not appear.
            dsinfo = sb_GetBLL.SelectGet(lbStaffnumber.Text.Trim(), "预领");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }

            GridView1.DataSource = dsinfo.Ds.Tables[0];
            GridView1.DataBind();

            // The issue button is shown only while at least one pending record exists.
            if (GridView1.Rows.Count > 0)
            {
                lbMessage.Text = "";
                btGet.Visible = true;
            }
            else
            {
                lbMessage.Text = "目前没有预领设备。";
                btGet.Visible = false;
            }
            Page.SetFocus(tbStaff);
        }

        /// <summary>
        /// 返回
        /// </summary>
        protected void BtnBackClick(object sender, EventArgs e)
        {
            // Redirecting to the page without a query string drops all label state and starts a
            // new issue.
            Response.Redirect("LGet.aspx");
        }

        /// <summary>
        /// 删除
        /// </summary>
        protected void GridView1RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            // Deletion is refused while any row is in edit mode, until that edit is cancelled.
            if (GridView1.EditIndex > -1)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请先取消更新状态再删除。')</script>");
                return;
            }

            // Cell 10 holds the record key. GridView1RowCreated hides it in the browser, but its
            // text is still available on the server.
            trinfo = sb_GetBLL.DelGet(GridView1.Rows[e.RowIndex].Cells[10].Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }

            Gvbind();
        }

        /// <summary>
        /// 显示凭证
        /// </summary>
        private void ViewIouid(string strIouid)
        {
            // The one-argument SelectGet loads the voucher's lines by its ID.
            dsinfo = sb_GetBLL.SelectGet(strIouid);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }

            GridView2.DataSource = dsinfo.Ds;
            GridView2.DataBind();

            // The recipient, voucher ID and manager are all taken from the first row of the
            // voucher data.
            geterid.Text = dsinfo.Ds.Tables[0].Rows[0]["geterid"].ToString();
            geter.Text = dsinfo.Ds.Tables[0].Rows[0]["geter"].ToString();

            lbIouid.Text = dsinfo.Ds.Tables[0].Rows[0]["iouid"].ToString();
            lbManaer.Text = dsinfo.Ds.Tables[0].Rows[0]["manager"].ToString();

            // Clearing the recipient returns the page to staff-search mode for the next issue.
            lbStaffnumber0.Text = "";
            lbStaffnumber.Text = "";
            lbStaffname.Text = "";

            tbStaff.Attributes.Add("placeholder", "人员编号/电话/智能卡/邮箱");
        }


        /// <summary>
        /// 创建行
        /// </summary>
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hiding the key cell here applies to every row type, so header and data columns stay
            // aligned.
            e.Row.Cells[10].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // The width is 100 divided by the cell count with integer division, hidden cell
            // included. For example, 11 cells give 9% each.
            int col = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
                e.Row.Cells[i].Attributes.Add("style", "width:" + col.ToString(mg.Cu()) + "%");
        }

        /// <summary>
        /// 打印
        /// </summary>
        protected void BtnPrintClick(object sender, EventArgs e)
        {
            // The voucher ID is passed in the strIouid query parameter, which LGetPrint reads.
            Response.Redirect("LGetPrint.aspx?strIouid=" + lbIouid.Text);
        }

        /// <summary>
        /// 创建行
        /// </summary>
        protected void GridView2RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // The voucher grid has no hidden column, so every cell gets an equal share, e.g. 4
            // cells give 25% each.
            int col = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
                e.Row.Cells[i].Attributes.Add("style", "width:" + col.ToString(mg.Cu()) + "%");
        }

        /// <summary>
        /// 关闭
        /// </summary>
        protected void BtCClick(object sender, EventArgs e)
        {
            // Replaces the popup-opening script so that it does not run again on later postbacks.
            Literal1.Text = "<script language='javascript'>btnclose();</script>";//关闭
            Gvbind();
        }
    }
}
