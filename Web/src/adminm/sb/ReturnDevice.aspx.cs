/*
 * Handles returning borrowed devices, starting from a device number. The entered number is looked
 * up among records with status "已借". When exactly one lender matches, that lender's id is stored
 * in lbStaffnumber and their lent items are listed. Clicking an item adds it to that lender's
 * pending-return list, which GvBind shows and where entries can be removed. BtRetrunClick confirms
 * the pending returns, and when a receipt id comes back, ViewIouid shows the receipt and clears
 * the lender labels.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.Model;
using GARTATRO.BLL;
using SB.BLL;


namespace Web.adminm.sb
{

    /// <summary>
    /// 归还/按设备编号
    /// </summary>
    public partial class ReturnDevice : Page {

        private readonly LsClass LsC = new LsClass();
        private readonly SBLendandreturn sb_LendandreturnBLL = new SBLendandreturn();
        /// <summary>
        /// Holds the manager taken from Session. Page fields are rebuilt on every request, so each
        /// handler that needs the manager reads it again.
        /// </summary>
        private Mg mg = new Mg();
        /// <summary>
        /// Shared result holder that each lookup overwrites. A non-null StrException marks a failed
        /// call; otherwise Ds.Tables[0] holds the rows.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        private TransitInfo trinfo = new TransitInfo();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/adminm/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Checks the logged-in manager's login and rank against the "设备" module before any
            // handler runs.
            LsC.PermissionsAdmin(Page, "设备", mg.MgLogin, mg.MgRank);
            // Title and focus are set only on the first request. On postbacks the label keeps its
            // text through view state.
            if (!Page.IsPostBack)
            {
                if (Session["company"] != null)
                {
                    lbbiaoti.Text = Session["company"] + "设备管理";
                }
                Page.SetFocus(tbStaff);
            }
        }

        /// <summary>
        /// 回主页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void ImgBHomeClick(object sender, ImageClickEventArgs e)
        {
            Response.Redirect("/adminm/Main.aspx");
        }

        /// <summary>
        /// 回登录界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void ImgBExitClick(object sender, ImageClickEventArgs e)
        {
            Session.RemoveAll();
            Response.Redirect("/adminm/Default.aspx");
        }

        /// <summary>
        /// 查询本条设备的借用信息
        /// </summary>
        private void GetLender()
        {
            // Looks up the trimmed device number, restricted to records in status "已借".
            dsinfo = sb_LendandreturnBLL.SelectLendDevice(tbStaff.Text.Trim(), "已借");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // A device found in several lent records cannot name one lender. In that case the
                // method returns before the lender labels or panels change.
                if (dsinfo.Ds.Tables[0].Rows.Count == 1)
                {
                    lbStaffnumber0.Text = "借用人：";
                    // lbStaffnumber now holds the lender id that the add, list, delete and confirm
                    // actions all read on later postbacks.
                    lbStaffnumber.Text = dsinfo.Ds.Tables[0].Rows[0]["lenderid"].ToString();
                    lbStaffname.Text = dsinfo.Ds.Tables[0].Rows[0]["lender"].ToString();
                    lbDeviceNumber.Text = tbStaff.Text.Trim();
                    DataList1.DataSource=dsinfo.Ds.Tables[0];
                    DataList1.DataBind();
                    lbnPreReturn.Visible = true;
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('查到多条记录，请切换到“按人员编号归还。')</script>");
                    return;
                }
            }
            else
            {
                // The typed device number is JavaScript-encoded before it goes into the alert, and
                // execution then falls through to reset the panels.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有" + HttpUtility.JavaScriptStringEncode(tbStaff.Text.Trim()) + "设备相关借用信息。')</script>");
            }
            // Reached after exactly one match or none. Hides the pending-return and receipt panels
            // and shows the lent-item list again.
            plPreReturn.Visible = false;
            plReturned.Visible = false;
            DataList1.Visible = true;
        }

        /// <summary>
        /// Lists every "已借" record for a staff id. BtnBackClick uses it to go from the
        /// pending-return view back to the lender's lent items.
        /// </summary>
        private  void GvLend(string strStaffid)
        {
            plPreReturn.Visible = false;
            plReturned.Visible = false;
            DataList1.Visible = true;
            dsinfo = sb_LendandreturnBLL.SelectLend(strStaffid, "已借");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // Binding happens before the row check, so an empty result clears the list and then
            // triggers the alert.
            DataList1.DataSource = dsinfo.Ds.Tables[0];
            DataList1.DataBind();
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                lbMessage.Text = "";
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + strStaffid + "没有借用记录。')</script>");
            }
        }
        /// <summary>
        /// 加入预归还表
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        protected void DataList1ItemCommand(object source, DataListCommandEventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/adminm/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Adds the clicked row's device, read from its lbDevicenumber label, to the pending
            // list of the lender in lbStaffnumber, recording the manager's name. Nothing is
            // redrawn on success; the list appears only through LbnPreReturnClick.
            trinfo = sb_LendandreturnBLL.PreReturn(lbStaffnumber.Text, ((Label)e.Item.FindControl("lbDevicenumber")).Text, 1, "", mg.MgName);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
        }

        /// <summary>
        /// 提交查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void TijiaoClick(object sender, EventArgs e)
        {
            GetLender();
        }

        protected void BtnBackClick(object sender, EventArgs e)
        {
            // Uses the lender id kept in lbStaffnumber, so it lists nothing useful until a lookup
            // has filled it.
            GvLend(lbStaffnumber.Text);
        }

        /// <summary>
        /// 显示预归还表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void LbnPreReturnClick(object sender, EventArgs e)
        {
            plPreReturn.Visible = true;
            GvBind(lbStaffnumber.Text);
            DataList1.Visible = false;
            plReturned.Visible = false;
        }

        /// <summary>
        /// 显示本人的全部预归还设备
        /// </summary>
        /// <param name="strStaffid"></param>
        private  void GvBind(string strStaffid)
        {
            // A blank id, as after ViewIouid clears the labels, binds null so the pending list
            // shows empty.
            if (!string.IsNullOrWhiteSpace(strStaffid))
            {
                dsinfo = sb_LendandreturnBLL.SelectReturnStaff(strStaffid, "待还");
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                dlPreReturn.DataSource = dsinfo.Ds.Tables[0];
                dlPreReturn.DataBind();
            }
            else
            {
                dlPreReturn.DataSource = null;
                dlPreReturn.DataBind();
            }
            // The confirm button follows the bound rows. For example, deleting the last pending
            // entry leaves Items.Count at 0 and hides it.
            if (dlPreReturn.Items.Count > 0)
            {
                btRetrun.Visible = true;
            }
            else
            {
                btRetrun.Visible = false;
            }
        }
        /// <summary>
        /// 确认归还
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtRetrunClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/adminm/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Confirms the returns for the lender in lbStaffnumber. On failure a fixed message is
            // shown instead of the exception text.
            trinfo = sb_LendandreturnBLL.UpdateReturn(lbStaffnumber.Text, mg.MgName);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有全部归还成功，请查询核对归还表及借出表。')</script>");
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('归还成功。')</script>");
            }
            // Runs whether or not StrException was set, so a receipt id returned alongside an
            // error is still displayed.
            if (!string.IsNullOrWhiteSpace(trinfo.Iouid))
            {
                ViewIouid(trinfo.Iouid);
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('未查到归还信息')</script>");
            }
        }

        /// <summary>
        /// Loads the receipt by id and binds the whole DataSet to DataList2. The header labels come
        /// from the first row of the first table.
        /// </summary>
        private  void ViewIouid(string strIouid)
        {
            dsinfo = sb_LendandreturnBLL.SelectReceiptId(strIouid);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            DataList2.DataSource = dsinfo.Ds;
            DataList2.DataBind();
            lbLenderid.Text = dsinfo.Ds.Tables[0].Rows[0]["lenderid"].ToString();
            lbLender.Text = dsinfo.Ds.Tables[0].Rows[0]["lender"].ToString();
            lbIouid.Text = dsinfo.Ds.Tables[0].Rows[0]["receiptid"].ToString();
            lbManaer.Text = dsinfo.Ds.Tables[0].Rows[0]["manager"].ToString();
            plPreReturn.Visible = false;
            plReturned.Visible = true;
            // Clearing the lender labels ends the current return. Until a new lookup runs, later
            // actions see an empty lender id.
            lbStaffnumber0.Text = "";
            lbStaffnumber.Text = "";
            lbStaffname.Text = "";
        }

        /// <summary>
        /// 暂存表删除
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        protected void DlPreReturntemCommand(object source, DataListCommandEventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/adminm/Default.aspx");
            }
            // Deletes the pending entry whose key is in the clicked row's Label1. The list is then
            // rebound for the same lender, so the confirm button hides when nothing is left.
            trinfo = sb_LendandreturnBLL.DelReturn(((Label)e.Item.FindControl("Label1")).Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            plPreReturn.Visible = true;
            GvBind(lbStaffnumber.Text);
            DataList1.Visible = false;
        }
    }
    
}
