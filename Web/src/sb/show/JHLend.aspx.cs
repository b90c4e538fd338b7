/*
 * Runs a two-step lending desk: the first entry in tbStaff picks a borrower, each later entry adds
 * one device to that borrower's "预借" (pre-lend) list, and the Lend button turns the list into a
 * loan and shows its voucher. Page_Load checks every request against the session "mg" object and
 * the categories PermissionBLL grants for "借用", and binds those categories into cblCategories;
 * PreLend later rejects any device whose category is not in that list. The borrower number is kept
 * in lbStaffnumber across postbacks and decides which step BtSelectClick takes. ViewIouid clears
 * it after a loan, so the next entry starts a new borrower. Gvbind reloads GridView1 from the
 * stored pre-lend rows after each change.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using ZXing;
using System.Drawing.Imaging;
using System.Drawing.Printing;

namespace Web.sb.show
{
    public class JHLend : Page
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
        protected HtmlGenericControl thisBG;
        protected HtmlGenericControl showMask;
        protected Button btnPrint;
        protected Label lbIouid;
        protected Label lbLenderid;
        protected Label lbLender;
        protected Label lbManaer;
        protected GridView GridView2;
        protected Literal Literal1;

        private readonly SbClass sbClass = new SbClass();
        private readonly GARTATRO.BLL.LSStaff staffBLL = new GARTATRO.BLL.LSStaff();
        private readonly SB.BLL.SBStorage storageBLL = new SB.BLL.SBStorage();
        private readonly SB.BLL.SBLendandreturn sb_LendandreturnBLL = new SB.BLL.SBLendandreturn();
        private readonly SB.BLL.SBSystem systemBLL = new SB.BLL.SBSystem();
        /// <summary>
        /// Scratch result shared by every query on the page; each method overwrites it, so read it
        /// right after the call that filled it.
        /// </summary>
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        /// <summary>
        /// Scratch result of the write calls (pre-lend, update, delete, lend), overwritten the same
        /// way as dsinfo.
        /// </summary>
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        private readonly SB.BLL.SBTesting testingBLL = new SB.BLL.SBTesting();
        private readonly SB.BLL.SBPermission PermissionBLL = new SB.BLL.SBPermission();
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();

        /// <summary>
        /// The permission check runs on postbacks too, so access lost during a session takes effect
        /// on the next click; Response.End stops the request before any event handler runs.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
                Response.Redirect("/Default.aspx");
            mg = (GARTATRO.Model.Mg)Session["mg"];
            dsinfo = PermissionBLL.SelectCategories(mg.MgId, "借用");
            if (dsinfo.StrException != null || dsinfo.Ds.Tables[0].Rows.Count == 0)
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='Desk.aspx'</script>");
                Response.End();
                return;
            }
            // First load only: bind the permitted categories, take an optional device number from
            // the query string and focus the input box.
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                    Response.Redirect("/Default.aspx");
                mg = (GARTATRO.Model.Mg)Session["mg"];

                dsinfo = PermissionBLL.SelectCategories(mg.MgId, "借用");
                if (dsinfo.StrException != null)
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='Desk.aspx'</script>");
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    cblCategories.DataSource = dsinfo.Ds;
                    cblCategories.DataTextField = "categoriesname";
                    cblCategories.DataValueField = "categories";
                    cblCategories.DataBind();
                    // Every category starts checked, but PreLend only tests whether a category is
                    // present in the list, not whether it is checked.
                    for (var i = 0; i < cblCategories.Items.Count; i++)
                    {
                        cblCategories.Items[i].Selected = true;
                    }
                }
                else
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='Desk.aspx'</script>");
                    return;
                }

                if (Request.QueryString["devicenumber"] != null)
                {
                    // The query-string device is held HTML-encoded in a label until a borrower has
                    // been chosen; BtSelectClick decodes it and adds it on the next click.
                    lbDeviceNumber.Text = HttpUtility.HtmlEncode(Request.QueryString["devicenumber"]);
                }
                Page.SetFocus(tbStaff);
            }
        }
        /// <summary>
        /// One button serves three cases: with no borrower yet the text is looked up as a person;
        /// with a borrower and a pending query-string device, that device is added once; otherwise
        /// the text is treated as a device code. Example: opening the page with ?devicenumber=A1,
        /// the first click picks the borrower and the second adds A1, ignoring whatever was typed
        /// on that click.
        /// </summary>
        protected void BtSelectClick(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(lbStaffnumber.Text))
            {
                GetLender();
            }
            else
            {
                if (!string.IsNullOrWhiteSpace(lbDeviceNumber.Text))
                {
                    var strDeviceNumber = HttpUtility.HtmlDecode(lbDeviceNumber.Text);
                    // The label is emptied before PreLend so the query-string device is added only
                    // once.
                    lbDeviceNumber.Text = "";
                    PreLend(strDeviceNumber);
                }
                else
                {
                    if (!string.IsNullOrWhiteSpace(tbStaff.Text))
                    {
                        var deviceNumber = sbClass.GetDeviceNumber(tbStaff.Text);
                        PreLend(deviceNumber);
                    }
                }
            }
            // The box is emptied on every path so the next scan starts blank.
            tbStaff.Text = "";
            Page.SetFocus(tbStaff);
        }
        protected void GridView1_RowEditing(object sender, GridViewEditEventArgs e)
        {
            // GridView1 is filled from data on each change, so it has to be rebound to show the
            // edit row.
            GridView1.EditIndex = e.NewEditIndex;
            Gvbind();
        }
        /// <summary>
        /// Reads the edited row by position: cell 1 device number, 6 quantity, 7 note, 8 planned
        /// return date, each taken as the second child control of the cell cast to TextBox. The
        /// column order and edit templates in the markup must match.
        /// </summary>
        protected void GridView1_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            if (Session["mg"] == null)
                Response.Redirect("/Default.aspx");
            mg = (GARTATRO.Model.Mg)Session["mg"];

            var strLendnote = ((TextBox)GridView1.Rows[e.RowIndex].Cells[7].Controls[1]).Text.Trim();
            // Rows noted "送检借出" (lent for testing) cannot be changed here; the alert sends the
            // user to an administrator.
            if (strLendnote == "送检借出")
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                   "<script>alert('请联系管理员办理设备检测借出。')</script>");
                return;
            }

            int nLendnumber;
            try
            {
                nLendnumber = Convert.ToInt32(((TextBox)GridView1.Rows[e.RowIndex].Cells[6].Controls[1]).Text.Trim(), mg.Cu());
            }
            catch
            {
                // On a parse failure EditIndex is left as it is, so the row stays in edit mode for
                // correction.
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                   "<script>alert('借用数量不是数字。')</script>");
                return;
            }
            var strDeviceNumber = GridView1.Rows[e.RowIndex].Cells[1].Text;
            DateTime dtPlansreturndate;
            try
            {
                dtPlansreturndate = Convert.ToDateTime(((TextBox)GridView1.Rows[e.RowIndex].Cells[8].Controls[1]).Text.Trim(), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                   "<script>alert('归还时间不是时间格式，请检查。')</script>");
                return;
            }

            // The borrower comes from lbStaffnumber and the operator name from mg.MgName.
            trinfo = sb_LendandreturnBLL.PreLendAdminUpdate(strDeviceNumber, nLendnumber, strLendnote, lbStaffnumber.Text, dtPlansreturndate, mg.MgName);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                   "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            // The success alert appears only when rows changed, but edit mode closes for any
            // result without an exception.
            if (trinfo.SuccessRows > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                   "<script>alert('更新成功。')</script>");
            }
            GridView1.EditIndex = -1;
            Gvbind();
        }
        protected void GridView1_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            GridView1.EditIndex = -1;
            Gvbind();
        }
        protected void GridView1RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Deletion is refused while any row is in edit mode.
            if (GridView1.EditIndex > -1)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                "<script>alert('请先取消更新状态再删除。')</script>");
                return;
            }

            // Cell 11 holds the key passed to DelLend; GridView1RowCreated hides that cell, but
            // its text is still read here.
            trinfo = sb_LendandreturnBLL.DelLend(GridView1.Rows[e.RowIndex].Cells[11].Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                   "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }

            Gvbind();
        }
        /// <summary>
        /// Re-reads the borrower's pre-lend rows and passes the whole DataSet to UpLend, so the
        /// loan covers exactly what is stored, not what the grid showed. When UpLend returns a
        /// voucher id, ViewIouid shows it.
        /// </summary>
        protected void BtLendClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
                Response.Redirect("/Default.aspx");
            mg = (GARTATRO.Model.Mg)Session["mg"];

            dsinfo = sb_LendandreturnBLL.SelectLend(lbStaffnumber.Text, "预借");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                  "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }

            // With no pre-lend rows the handler ends without a message.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // Literal1 is filled before UpLend runs, so this script is rendered in the
                // response whatever UpLend returns.
                Literal1.Text = "<script language='javascript'>doSubmit2();</script>";

                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    trinfo = sb_LendandreturnBLL.UpLend(dsinfo.Ds, mg.MgName);
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "",
                         "<script>alert('没有全部借出成功，请查询核对预借表及借出表。')</script>");
                        return;
                    }

                    if (!string.IsNullOrWhiteSpace(trinfo.Iouid))
                    {
                        ViewIouid(trinfo.Iouid);
                    }
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('没查到预借记录，请先添加设备到预借。')</script>");
                    return;
                }
            }
        }
        /// <summary>
        /// Checks run in this order, and each failure writes lbMessage and returns before anything
        /// is stored: the device exists, its category is in cblCategories, systemBLL reports that
        /// category as "借用", actual inventory is above zero, and any forced-testing deadline has
        /// not passed. It then stores one unit as "预借" with an empty note.
        /// </summary>
        private void PreLend(string strDeviceNumber)
        {
            if (Session["mg"] == null)
                Response.Redirect("/Default.aspx");
            mg = (GARTATRO.Model.Mg)Session["mg"];

            if (storageBLL.RowsDeviceNumber(strDeviceNumber) > 0)
            {
                var category = storageBLL.GetCategories(strDeviceNumber);
                if (cblCategories.Items.FindByValue(category) == null)
                {
                    lbMessage.Text = "您没有此设备的管理权限。";
                    return;
                }

                var actualinventory = storageBLL.GetActualinventory(strDeviceNumber);
                var testingDays = storageBLL.GetTestingdays(strDeviceNumber);
                var warning = "";

                if (systemBLL.GetType(category) != "借用")
                {
                    lbMessage.Text = "此设备不可借用。";
                    return;
                }
                if (actualinventory <= 0)
                {
                    lbMessage.Text = "此设备没有库存，无法借用。";
                    return;
                }
                // A positive testingDays marks a forced-testing device; it is checked only when a
                // testing record exists. Whole days since the last testingtime are compared with
                // it. Example: testingDays 30 and the last test 28.6 days ago gives 28, so the
                // device can be lent, and 30 − 28 = 2 < 3 adds the warning; at 30.2 days, 30 ≥ 30
                // blocks it.
                if (testingDays > 0)
                {
                    dsinfo = testingBLL.SelectTestingDevicenumber(strDeviceNumber);
                    if (dsinfo.StrException != null)
                    {
                        lbMessage.Text = "设备查询异常。异常提示：" + dsinfo.StrException;
                        return;
                    }
                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                    {
                        var ss = DateTime.Now - Convert.ToDateTime(dsinfo.Ds.Tables[0].Rows[0]["testingtime"].ToString(), mg.Cu());
                        if (Math.Truncate(ss.TotalDays) >= testingDays)
                        {
                            lbMessage.Text = "此设备为强制检测设备，并且已经到达检测期，不可借出。";
                            return;
                        }
                        if (testingDays - Math.Truncate(ss.TotalDays) < 3)
                        {
                            warning = "此设备距检测期不足3天，请确认是否需要借出，如借出请在检测周期内归还。";
                        }
                    }
                }
                // Each accepted scan stores quantity 1; GridView1_RowUpdating is where the
                // quantity can be changed.
                trinfo = sb_LendandreturnBLL.PreLendAdmin(strDeviceNumber, 1, lbStaffnumber.Text, lbStaffname.Text, "", "预借", mg.MgName);
                if (trinfo.StrException != null)
                {
                    lbMessage.Text = "设备查询异常。异常提示：" + trinfo.StrException;
                    return;
                }

                Gvbind();
                // The warning is set after Gvbind because Gvbind overwrites lbMessage.
                if (warning.Length > 0)
                {
                    lbMessage.Text = warning;
                }
            }
            else
            {
                lbMessage.Text = "没有此设备，请核查设备编号再进行操作。";
            }
        }
        /// <summary>
        /// Resolves the typed text to exactly one staff record; zero or several matches only alert.
        /// A borrower whose count from SelectLendStateDayConn for "已借" is positive is refused, and
        /// the borrower labels are emptied so the next click starts over.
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
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                     "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                    return;
                }

                if (dsinfo.Ds.Tables[0].Rows.Count == 1)
                {
                    if (sb_LendandreturnBLL.SelectLendStateDayConn("已借", 0, dsinfo.Ds.Tables[0].Rows[0]["人员编号"].ToString()) > 0)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "",
                            "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.Ds.Tables[0].Rows[0]["姓名"].ToString()) + "有超期未还的设备，无法借用。')</script>");
                        lbStaffnumber0.Text = "";
                        lbStaffnumber.Text = "";
                        lbStaffname.Text = "";
                        return;
                    }
                    lbStaffnumber0.Text = "借用人：";
                    lbStaffnumber.Text = dsinfo.Ds.Tables[0].Rows[0]["人员编号"].ToString();
                    lbStaffname.Text = dsinfo.Ds.Tables[0].Rows[0]["姓名"].ToString();
                    Gvbind();
                    // The placeholder now asks for a device number; ViewIouid sets it back to the
                    // staff prompt.
                    tbStaff.Attributes.Add("placeholder", "设备编号");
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
                // Reached only on the single-match path; BtSelectClick empties the box on every
                // path anyway.
                tbStaff.Text = "";
            }
        }
        /// <summary>
        /// Loads the current borrower's "预借" rows into GridView1. Panel1 is shown only when there
        /// is at least one row; on a query exception the grid keeps its previous binding.
        /// </summary>
        private void Gvbind()
        {
            dsinfo = sb_LendandreturnBLL.SelectLend(lbStaffnumber.Text.Trim(), "预借");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                 "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }

            GridView1.DataSource = dsinfo.Ds.Tables[0];
            GridView1.DataBind();

            if (GridView1.Rows.Count > 0)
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
        /// <summary>
        /// Looks up the loan by voucher id and copies borrower, voucher and operator from the first
        /// returned row into the voucher labels. It then empties the borrower labels, so the next
        /// BtSelectClick goes back to GetLender.
        /// </summary>
        private void ViewIouid(string strIouid)
        {
            dsinfo = sb_LendandreturnBLL.SelectLend(strIouid);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            GridView2.DataSource = dsinfo.Ds;
            GridView2.DataBind();

            lbLenderid.Text = dsinfo.Ds.Tables[0].Rows[0]["借用人编号"].ToString();
            lbLender.Text = dsinfo.Ds.Tables[0].Rows[0]["借用人"].ToString();
            lbIouid.Text = dsinfo.Ds.Tables[0].Rows[0]["借用凭证"].ToString();
            lbManaer.Text = dsinfo.Ds.Tables[0].Rows[0]["办理人"].ToString();

            lbStaffnumber0.Text = "";
            lbStaffnumber.Text = "";
            lbStaffname.Text = "";
            tbStaff.Attributes.Add("placeholder", "人员编号/电话/智能卡/邮箱");
        }

        protected void BtnBackClick(object sender, EventArgs e)
        {
            // Redirecting to the page itself drops the view state, which resets the borrower and
            // any pending device.
            Response.Redirect("JHLend.aspx");
        }
        /// <summary>
        /// Hides the key column in every row, including the header. Widths come from integer
        /// division over all cells, the hidden one included: 12 cells give 100 / 12 = 8% each.
        /// </summary>
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[11].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            var width = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + width.ToString(mg.Cu()) + "%");
            }
        }
        protected void GridView2RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            var width = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + width.ToString(mg.Cu()) + "%");
            }
        }
        protected void BtnPrintClick(object sender, EventArgs e)
        {
            // Hands the voucher id shown by ViewIouid to the print page in the query string.
            Response.Redirect("JHLendPrint.aspx?strIouid=" + lbIouid.Text);
        }
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Stores the row's colour in the page-global variable c on hover, and onmouseout
                // restores it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

            }
        }
    }
}
