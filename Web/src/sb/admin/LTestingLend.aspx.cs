/*
 * Runs a two-step admin flow for lending devices out for testing. First one person is looked up as
 * the sender, then device numbers are entered one by one and stored as pre-lend records. Those
 * records can be edited or deleted in GridView1 and are then confirmed as a single loan, whose
 * voucher is shown in GridView2 for printing. Whether lbStaffnumber is empty decides the mode:
 * empty means the text box takes a person, filled means it takes device numbers. Each action
 * re-reads the signed-in manager from Session["mg"], and a devicenumber query string can seed the
 * first device.
 */
using GARTATRO.BLL;
using LS.Common;
using GARTATRO.Model;
using System;
using System.Web.UI;
using System.Web.UI.WebControls;


namespace Web.sb.admin
{
    public partial class LTestingLend : Page
    {
        /// <summary>
        /// The page object is built again on every request, so these business-layer objects are new
        /// for each postback and keep no state between clicks.
        /// </summary>
        private readonly LsClass LsC = new LsClass();
        private readonly SbClass sbClass = new SbClass();
        private readonly LSStaff staffBLL = new LSStaff();
        private readonly SB.BLL.SBStorage storageBLL = new SB.BLL.SBStorage();
        private readonly SB.BLL.SBLendandreturn sb_LendandreturnBLL = new SB.BLL.SBLendandreturn();

        /// <summary>
        /// Result holders reused by every call below; a non-null StrException on them means the
        /// call failed, and the message is shown in an alert.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        private TransitInfo trinfo = new TransitInfo();
        private Mg mg = new Mg();

        #region "事件开始"
        /// <summary>
        /// Redirects to the login page when no manager is in session, then checks this manager's
        /// rank for the "设备" module before anything else runs.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
                Response.Redirect("/admin/Default.aspx");//返回登录
            mg = (Mg)Session["mg"];
            LsC.PermissionsAdmin(this.Page, "设备", mg.MgLogin, mg.MgRank);
            if (!IsPostBack)
            {
                if (Request.QueryString["devicenumber"] != null)
                {
                    // Stored HTML-encoded in the label; BtSelectClick decodes it again before
                    // using it as a device number.
                    lbDeviceNumber.Text = Server.HtmlEncode(Request.QueryString["devicenumber"]);
                }
            }
        }

        //查询
        protected void BtSelectClick(object sender, EventArgs e)
        {
            // An empty staff label means no sender is chosen yet, so the input is treated as a
            // person; otherwise it is treated as a device.
            if (string.IsNullOrWhiteSpace(lbStaffnumber.Text))
            {
                GetLender();
            }
            else
            {
                if (!string.IsNullOrWhiteSpace(lbDeviceNumber.Text))
                {
                    string strDeviceNumber = Server.HtmlDecode(lbDeviceNumber.Text);
                    // The label is cleared before PreLend so the device from the query string is
                    // used only once; later clicks take devices from tbStaff.
                    lbDeviceNumber.Text = "";
                    PreLend(strDeviceNumber);
                }
                else
                {
                    if (!string.IsNullOrWhiteSpace(tbStaff.Text))//是设备，进行预约送检
                    {
                        // The typed text goes through GetDeviceNumber, and its result is what
                        // PreLend checks against storage.
                        PreLend(sbClass.GetDeviceNumber(tbStaff.Text));
                    }
                }
            }
            // The box is cleared and focused on every click, so the next person or device can be
            // entered straight away.
            tbStaff.Text = "";
            Page.SetFocus(tbStaff);
        }

        //查询送检人信息
        private void GetLender()
        {
            if (string.IsNullOrWhiteSpace(lbStaffnumber.Text))
            {
                if (string.IsNullOrWhiteSpace(tbStaff.Text))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请输入人员信息，查询')</script>");
                    return;
                }
                // A sender is accepted only when the trimmed search returns exactly one row: with
                // 0 rows the user is told to add the person first, and with 2 or more to search by
                // staff number.
                dsinfo = staffBLL.SelectStaff(tbStaff.Text.Trim());
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count == 1)
                {
                    // Filling these labels switches the page into device mode, and GvBind then
                    // shows this sender's existing pre-lend rows.
                    lbStaffnumber0.Text = "送检人：";
                    lbStaffnumber.Text = dsinfo.Ds.Tables[0].Rows[0]["人员编号"].ToString();
                    lbStaffname.Text = dsinfo.Ds.Tables[0].Rows[0]["姓名"].ToString();
                    GvBind();
                    tbStaff.Attributes.Add("placeholder", "设备编号");
                }
                else
                {
                    if (dsinfo.Ds.Tables[0].Rows.Count > 1)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('查到多条记录，请输入人员编号查询。')</script>");
                        return;
                    }
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没查到记录，请先添加人员，再执行借出操作。')</script>");
                    return;
                }
                tbStaff.Text = "";
            }
        }

        //送检借出
        private void PreLend(string strDeviceNumber)
        {
            // A device is added only if three checks pass: it exists in storage, its actual
            // inventory is above zero, and its testing days are not zero. Each failure sets its
            // own lbMessage text.
            if (Session["mg"] == null)
                Response.Redirect("/admin/Default.aspx");//返回登录
            mg = (Mg)Session["mg"];
            //获取是设备，如果不是设备，查询的时候就找不到，提示没有查到相关的记录
            if (storageBLL.RowsDeviceNumber(strDeviceNumber) > 0)
            {
                decimal quantity = storageBLL.GetActualinventory(strDeviceNumber);
                if (quantity > 0)
                {
                    if (storageBLL.GetTestingdays(strDeviceNumber) != 0)
                    {
                        // The whole actual inventory is passed as the quantity, so a device with 3
                        // in stock gets a "预借" record of 3. The manager's name is stored as the
                        // handler.
                        trinfo = sb_LendandreturnBLL.PreLendAdmin(strDeviceNumber, quantity, lbStaffnumber.Text, lbStaffname.Text, "送检借出", "预借", mg.MgName);
                        if (trinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                            return;
                        }
                        GvBind();
                    }
                    else
                    {
                        lbMessage.Text = "此设备不需要送检。";
                    }
                }
                else
                {
                    lbMessage.Text = "此设备没有库存，无法送检。";
                }
            }
            else
            {
                lbMessage.Text = "没有此设备，请核查设备编号再进行操作。";
            }
        }

        //修改
        protected void GridView1_RowEditing(object sender, GridViewEditEventArgs e)
        {
            // Setting EditIndex and rebinding is what makes the row render its edit template.
            GridView1.EditIndex = e.NewEditIndex;
            GvBind();
        }

        protected void GridView1_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            if (Session["mg"] == null)
                Response.Redirect("/admin/Default.aspx");//返回登录
            mg = (Mg)Session["mg"];
            //借出类型
            string strLendtype = ((TextBox)GridView1.Rows[e.RowIndex].Cells[7].Controls[1]).Text.Trim();
            // Only "送检借出" rows may be changed here; any other lend type is refused with a message.
            if (strLendtype != "送检借出")
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请联系管理员办理设备检测借出。')</script>");
                return;
            }
            //借用数量
            decimal quantity;
            try
            {
                // The quantity is parsed with the manager's culture from mg.Cu(); any parse
                // failure stops the update with an alert.
                quantity = Convert.ToDecimal(((TextBox)GridView1.Rows[e.RowIndex].Cells[6].Controls[1]).Text.Trim(), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('借用数量不是数字。')</script>");
                return;
            }
            //设备编号
            string strDeviceNumber = GridView1.Rows[e.RowIndex].Cells[1].Text;
            //归还日期             
            DateTime dDateReturned;
            try
            {
                dDateReturned = Convert.ToDateTime(((TextBox)GridView1.Rows[e.RowIndex].Cells[8].Controls[1]).Text.Trim(), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('归还时间不是时间格式，请检查。')</script>");
                return;
            }
            // The update is keyed by device number and the current sender's staff number, not by
            // the hidden lending id.
            trinfo = sb_LendandreturnBLL.PreLendAdminUpdate(strDeviceNumber, quantity, strLendtype, lbStaffnumber.Text, dDateReturned, mg.MgName);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // A success alert appears only when rows were changed, but edit mode is left and the
            // grid rebound in both cases.
            if (trinfo.SuccessRows > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('更新成功。')</script>");
            }
            GridView1.EditIndex = -1;
            GvBind();
        }

        protected void GridView1_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            GridView1.EditIndex = -1;
            GvBind();
        }

        //预借绑定
        private void GvBind()
        {
            // Lists this sender's records still in "预借" state; btLend shows only when there is at
            // least one to confirm.
            dsinfo = sb_LendandreturnBLL.SelectLendTesting(lbStaffnumber.Text.Trim(), "预借");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.Ds.Tables[0];
            GridView1.DataBind();
            if (GridView1.Rows.Count > 0)
            {
                lbMessage.Text = string.Empty;
                btLend.Visible = true;
            }
            else
            {
                lbMessage.Text = "未查到预送检记录。";
                btLend.Visible = false;
            }
        }

        //删除
        protected void GridView1RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            if (Session["mg"] == null)
                Response.Redirect("/admin/Default.aspx");//返回登录
            // Deleting is refused while a row is in edit mode.
            if (GridView1.EditIndex > -1)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请先取消更新状态再删除。')</script>");
                return;
            }
            //借还关系编号
            string strLendingid = GridView1.Rows[e.RowIndex].Cells[10].Text;
            trinfo = sb_LendandreturnBLL.DelLend(strLendingid);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            GvBind();
        }

        protected void BtLendClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
                Response.Redirect("/admin/Default.aspx");//返回登录
            mg = (Mg)Session["mg"];
            // Confirms all of this sender's pre-lend records. A non-empty Iouid is the voucher for
            // the new loan, and an empty one means nothing was lent.
            trinfo = sb_LendandreturnBLL.LendTesting(lbStaffnumber.Text, mg.MgName);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            if (!(string.IsNullOrWhiteSpace(trinfo.Iouid)))
            {
                // Puts a call to the page's doSubmit2 script into the response, next to the
                // voucher details loaded by ViewIouid.
                Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
                ViewIouid(trinfo.Iouid);
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('未查到借出信息')</script>");
            }
        }

        //设置属性
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[10].Visible = false;//不显示借还关系编号
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division spreads the width evenly and rounds down; with 11 cells each gets
            // 100/11 = 9%, so the row totals 99%.
            int w = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + w.ToString(mg.Cu()) + "%");
            }
        }
        #endregion
        #region "过程开始"
        /// <summary>
        /// Fills GridView2 and the print labels from the first row of the loan lookup, then clears
        /// the sender labels. Clearing them puts the page back in person mode for the next sender.
        /// </summary>
        private void ViewIouid(string strIouid)
        {
            dsinfo = sb_LendandreturnBLL.SelectLend(strIouid);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // The whole DataSet is bound, and GridView2 shows its first table.
            GridView2.DataSource = dsinfo.Ds;
            GridView2.DataBind();
            //打印内容
            lbLenderid.Text = dsinfo.Ds.Tables[0].Rows[0]["借用人编号"].ToString();
            lbLender.Text = dsinfo.Ds.Tables[0].Rows[0]["借用人"].ToString();
            lbIouid.Text = dsinfo.Ds.Tables[0].Rows[0]["借用凭证"].ToString();
            lbManaer.Text = dsinfo.Ds.Tables[0].Rows[0]["办理人"].ToString();

            lbStaffnumber0.Text = "";
            lbStaffnumber.Text = "";
            lbStaffname.Text = "";
            // Resets the box hint to the person search fields, matching the cleared sender.
            tbStaff.Attributes.Add("placeholder", "人员编号/电话/智能卡/邮箱");

        }

        protected void BtnPrintClick(object sender, EventArgs e)
        {
            // Sends the voucher shown in lbIouid to the print page as a query string value.
            Response.Redirect("LLendPrint.aspx?strIouid=" + lbIouid.Text + "");
        }

        protected void GridView2RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Uses the same equal-width rule as GridView1, with widths rounded down.
            int w = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + w.ToString(mg.Cu()) + "%");
            }
        }

        protected void BtCClick(object sender, EventArgs e)
        {
            // Rebinds GridView1, which is empty for the cleared sender so btLend hides, then emits
            // a call to the page's btnclose script.
            GvBind();
            Literal1.Text = "<script language='javascript'>btnclose();</script>";
        }
        #endregion
        //过程结束
    }
}
