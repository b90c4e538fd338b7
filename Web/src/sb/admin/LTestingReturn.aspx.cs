/*
 * Handles returning devices after testing for one staff member. A staff number, taken from the
 * query string or typed into tbNumber, decides whose loans are shown. Each later device number
 * typed in is queued as a pending return by PreReturn, and GvBind reloads that pending list into
 * GridView1. BtReturnClick commits the return with a test date, and when a receipt id comes back,
 * ViewIouid shows the receipt. The staff number is carried across postbacks in the lbStaffnumber
 * label, because the string fields below start empty on every request.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using GARTATRO.Model;
using GARTATRO.BLL;
using SB.BLL;

namespace Web.sb.admin
{
    public partial class LTestingReturn : System.Web.UI.Page
    {
        LsClass LsC = new LsClass();
        LSStaff staffBLL = new LSStaff();
        SBLendandreturn SbLendandreturnBLL = new SBLendandreturn();

        /// <summary>
        /// Replaced from Session["mg"] at the start of each handler that reads it; until then it is
        /// a default instance.
        /// </summary>
        Mg mg = new Mg();
        DataSetInfo dsinfo = new DataSetInfo();
        TransitInfo trinfo = new TransitInfo();

        /// <summary>
        /// These hold values only within one request, since the page object is rebuilt per request.
        /// Later postbacks read the staff number back from lbStaffnumber instead.
        /// </summary>
        string strDevicenumber = "";
        string strLendid = "";
        string strLender = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            LsC.PermissionsAdmin(Page, "设备", mg.MgLogin, mg.MgRank);

            if (!Page.IsPostBack)
            {
                strDevicenumber = Request.QueryString["devicenumber"];
                strLendid = Request.QueryString["lendid"];
                strLender = Request.QueryString["lender"];
                // A link carrying both lender and lendid fills in the staff labels and queues the
                // device at once. If devicenumber is absent, PreReturn receives null for it.
                if (!string.IsNullOrWhiteSpace(strLender) && strLendid != null)
                {
                    lbStaffnumber0.Text = "人员编号：";
                    // Query string values are HTML-encoded before they go into label text.
                    lbStaffnumber.Text = HttpUtility.HtmlEncode(strLendid);
                    lbStaffname0.Text = "员工姓名：";
                    lbStaffname.Text = HttpUtility.HtmlEncode(strLender);
                    PreReturn(strLendid, strDevicenumber);
                }
                // The default date is formatted with the manager's culture, and BtReturnClick
                // parses it back with the same culture.
                tbTestDate.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.Cu());
            }
        }

        protected void BtSelectClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            lbMessage.Text = "";
            // Input happens in two stages. While the staff label is empty, tbNumber text is read
            // as a staff number; once the label is filled, it is read as a device number. With
            // both empty, the click only clears lbMessage.
            if (string.IsNullOrWhiteSpace(lbStaffnumber.Text))
            {
                if (!string.IsNullOrWhiteSpace(tbNumber.Text))
                {
                    string staffname = staffBLL.GetStaffName(tbNumber.Text.Trim());
                    // An empty name from GetStaffName is treated as an unknown staff number, which
                    // leads to the alert below.
                    if (staffname != String.Empty)
                    {
                        lbStaffnumber0.Text = "人员编号：";
                        lbStaffnumber.Text = tbNumber.Text.Trim();
                        lbStaffname0.Text = "员工姓名：";
                        lbStaffname.Text = staffname;
                        tbNumber.Text = "";
                        Page.SetFocus(tbNumber);
                        // Shows any rows already pending for this staff member straight away.
                        GvBind();
                        return;
                    }
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有此员工，请先在员工管理中添加员工，再执行借出操作。')</script>");
                    tbNumber.Text = "";
                    Page.SetFocus(tbNumber);
                    return;
                }
            }
            else
            {
                strLendid = lbStaffnumber.Text.Trim();
                SbClass sbClass = new SbClass();
                // The typed text is replaced by whatever sbClass.GetDeviceNumber returns for it,
                // and that result is both shown and used as the device number.
                tbNumber.Text = sbClass.GetDeviceNumber(tbNumber.Text);
                strDevicenumber = tbNumber.Text;
                PreReturn(strLendid, strDevicenumber);
            }
        }

        protected void GridView1RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            // Cell 0 holds the id passed to DelReturn; GridView1RowCreated hides that column from
            // display.
            trinfo = SbLendandreturnBLL.DelReturn(GridView1.Rows[e.RowIndex].Cells[0].Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // The success alert appears only when rows changed, but the grid is rebound either way
            // unless DelReturn reported an exception.
            if (trinfo.SuccessRows > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('删除成功。')</script>");
            }
            GvBind();
        }

        protected void BtReturnClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            DateTime testTime;
            // Text that cannot be parsed, such as an empty box, falls back to the current time
            // instead of stopping the return.
            try
            {
                testTime = Convert.ToDateTime(tbTestDate.Text.Trim(), mg.Cu());
            }
            catch
            {
                testTime = DateTime.Now;
            }
            
            string strStaffnumber = lbStaffnumber.Text.Trim();
            // Only the staff number, manager name and date are passed; which rows
            // UpdateReturnTesting returns is decided there.
            trinfo = SbLendandreturnBLL.UpdateReturnTesting(strStaffnumber, mg.MgName, testTime);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // A blank receipt id means no receipt view is shown and no message is given.
            if (!string.IsNullOrWhiteSpace(trinfo.Iouid))
            {
                ViewIouid(trinfo.Iouid);
            }
        }

        private void ViewIouid(string strIouid)
        {
            dsinfo = SbLendandreturnBLL.SelectReceiptId(strIouid);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // Emits a call to the client function doSubmit2 defined in the page markup. Row 0
                // supplies the lender shown and the receipt id, which is kept in lbReceiptid for
                // BtnPrintClick.
                Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
                DataList1.DataSource = dsinfo.Ds;
                DataList1.DataBind();
                lbLender.Text = "借用人编号：" + HttpUtility.HtmlEncode(dsinfo.Ds.Tables[0].Rows[0]["lenderid"].ToString()) + "  姓名：" + HttpUtility.HtmlEncode(dsinfo.Ds.Tables[0].Rows[0]["lender"].ToString());
                lbReceiptid.Text = dsinfo.Ds.Tables[0].Rows[0]["receiptid"].ToString();
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('归还不成功。')</script>");
            }
        }

        private void GvBind()
        {
            dsinfo = new DataSetInfo();
            // Lists this staff member's rows with the status string "待还". divReturn, which holds
            // the return controls, is visible only while such rows exist.
            dsinfo = SbLendandreturnBLL.SelectReturnTesting(lbStaffnumber.Text.Trim(), "待还");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.Ds.Tables[0];
            GridView1.DataBind();
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                divReturn.Visible = true;
                lbMessage.Text = string.Empty;
            }
            else
            {
                lbMessage.Text = "未查到进行中的检后入库记录。";
                divReturn.Visible = false;
            }
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");

            // Splits 100% evenly with integer division, counting hidden cell 0. For example, 8
            // cells gives 100 / 8 = 12 each, 96% in total.
            int width = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                // Uses mg from the field, which Page_Load fills from the session on every request.
                e.Row.Cells[i].Attributes.Add("style", "width:" + width.ToString(mg.Cu()) + "%");
            }
        }

        private void PreReturn(string _strLendid, string _strDevicenumber)
        {
            // Both callers set strLendid and strDevicenumber to the same values they pass in, so
            // the duplicate check and the lookup below see the same staff and device.
            if (SbLendandreturnBLL.RowsReturnTesting(strLendid, strDevicenumber, "待还") > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('该设备已经添加到待还，请不要重复添加。')</script>");
            }
            else
            {
                // Finds the lent record ("已借") for this staff and device. If one is found, its
                // DataSet is handed to PreReturnAdminTesting together with the reason string.
                dsinfo = SbLendandreturnBLL.SelectLendTesting(_strLendid, _strDevicenumber, "已借");
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    trinfo = SbLendandreturnBLL.PreReturnAdminTesting(dsinfo.Ds, "检测合格归还");
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有此设备，请核查设备编号再进行操作。')</script>");
                }
            }
            // Reached after a duplicate, a queued row or an unknown device. It is skipped only
            // when a business call reports an exception.
            GvBind();
            tbNumber.Text = "";
            Page.SetFocus(tbNumber);
        }

        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                // Each pair holds the full text in the _notv label and the shown text in the _v
                // label. For example, a 14-character value shows its first 10 characters plus
                // "...", with the full text as the tooltip.
                Label configuration_notv = (Label)e.Row.FindControl("configuration_notv");
                Label configuration_v = (Label)e.Row.FindControl("configuration_v");
                // The lendnote pair is handled only when configuration_notv exists in the row.
                if(configuration_notv!= null)
                {
                    if (configuration_notv.Text.Length > 10)
                    {
                        configuration_v.ToolTip = configuration_notv.Text;
                        configuration_v.Text = configuration_notv.Text.Substring(0, 10) + "...";
                    }
                    else
                    {
                        configuration_v.Text = configuration_notv.Text;
                    }

                    Label lendnote_notv = (Label)e.Row.FindControl("lendnote_notv");
                    Label lendnote_v = (Label)e.Row.FindControl("lendnote_v");
                    if (lendnote_notv.Text.Length > 10)
                    {
                        lendnote_v.ToolTip = lendnote_notv.Text;
                        lendnote_v.Text = lendnote_notv.Text.Substring(0, 10) + "...";
                    }
                    else
                    {
                        lendnote_v.Text = lendnote_notv.Text;
                    }
                }
            }
        }

        protected void BtCClick(object sender, EventArgs e)
        {
            GvBind();
            // Rebinds the pending list, then calls the client function btnclose to close the
            // receipt view.
            Literal1.Text = "<script language='javascript'>btnclose();</script>";
        }

        protected void BtnPrintClick(object sender, EventArgs e)
        {
            // lbReceiptid is set by ViewIouid; if no receipt has been shown, the query value is
            // empty.
            Response.Redirect("LReturnPrint.aspx?strReceiptid=" + lbReceiptid.Text);
        }
    }
}
