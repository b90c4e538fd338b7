/*
 * Handles the equipment return desk: an operator enters a staff number or a device number in
 * tbNumber, and the page settles on a single lender in rblStaff. Each device entry then queues one
 * borrowed unit into that lender's pending-return list. GridView2 shows what the lender still
 * holds under status '已借', and GridView1 shows the pending '待还' rows, which can be edited, deleted
 * or committed by BtReturnClick into a receipt. The receipt appears in a popup and LReturnPrint
 * reloads it by the id passed in the query string. GvBind, GvLend and ProReturn all read the
 * lender from rblStaff.Items[0], so it must already hold the chosen lender when they run.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;

namespace Web.sb.admin
{
    #region 归还大页
    public partial class LReturn : System.Web.UI.Page
    {
        readonly LsClass LsC = new LsClass();
        readonly SbClass sbClass = new SbClass();
        readonly GARTATRO.BLL.LSStaff StaffBLL = new GARTATRO.BLL.LSStaff();
        readonly SB.BLL.SBLendandreturn SbLendandreturnBLL = new SB.BLL.SBLendandreturn();
        /// <summary>
        /// mg, dsinfo and trinfo are shared by all handlers. mg is reloaded from Session["mg"] on
        /// each request, and dsinfo and trinfo are overwritten by every business-layer call, so any
        /// read of them after GvBind or GvLend sees the results of those calls.
        /// </summary>
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Each handler repeats this check before casting Session["mg"], sending requests with
            // no session entry to /admin/Default.aspx.
            if (Session["mg"] == null)
            {
               Response.Redirect("/admin/Default.aspx");
            }

            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Passes the page, the module name '设备' and the user's MgLogin and MgRank to
            // LsC.PermissionsAdmin on every request, postbacks included.
            LsC.PermissionsAdmin(this.Page, "设备", mg.MgLogin, mg.MgRank);
            // 如果不是首次加载页面的话
            if (!this.Page.IsPostBack)
            {
                // Focus starts in tbNumber, the field that every lookup and return reads.
                this.Page.SetFocus(tbNumber);
            }
        }
        protected void BtSelectClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // 如果用于申领的rblStaff中没有申领信息的话。也就是第一次加载的话
            if (rblStaff.Items.Count != 1)
            {
                // The input is first tried as a staff number; a non-empty name makes that person
                // the only lender, and both grids are bound for them.
                string strStaffName = StaffBLL.GetStaffName(tbNumber.Text.Trim()); 
                if (strStaffName != string.Empty)
                {
                    rblStaff.Items.Clear();
                    ListItem li1 = new ListItem
                    {
                        Value = tbNumber.Text.Trim(),
                        Text = tbNumber.Text.Trim() + " " + strStaffName
                    };
                    rblStaff.Items.Add(li1);
                    rblStaff.Items[0].Selected = true;
                    GvBind();
                    GvLend();
                }
                else
                {
                    // Otherwise the input is taken as a device number: it is passed through
                    // sbClass.GetDeviceNumber and written back to tbNumber, then the distinct
                    // lenders currently holding it are fetched.
                    tbNumber.Text = sbClass.GetDeviceNumber(tbNumber.Text);
                    dsinfo = SbLendandreturnBLL.SelectLendDevicenumberDistinctLender(tbNumber.Text);
                    if (dsinfo.StrException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    }
                    else
                    {
                        if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                        {
                            rblStaff.Items.Clear();
                            for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                            {
                                // Lender id 'system' is left out of the choice, so a device held
                                // only by that id yields an empty list and nothing further
                                // happens.
                                if (!string.Equals(dsinfo.Ds.Tables[0].Rows[i]["lenderid"].ToString(), "system", StringComparison.Ordinal))
                                {
                                    ListItem li1 = new ListItem
                                    {
                                        Value = dsinfo.Ds.Tables[0].Rows[i]["lenderid"].ToString(),
                                        Text = dsinfo.Ds.Tables[0].Rows[i]["lenderid"].ToString() + " " + dsinfo.Ds.Tables[0].Rows[i]["lender"].ToString()
                                    };
                                    rblStaff.Items.Add(li1);
                                }
                            }
                            // A single remaining lender is selected, one unit is returned right
                            // away and the box is cleared for the next entry. With several
                            // lenders, the device number waits in LbDeviceNumber until
                            // RblStaffSelectedIndexChanged picks one of them.
                            if (rblStaff.Items.Count == 1)
                            {
                                rblStaff.Items[0].Selected = true;
                                ProReturn(tbNumber.Text.Trim());
                                GvLend();
                                tbNumber.Text = "";
                                this.Page.SetFocus(tbNumber);
                            }
                            else if (rblStaff.Items.Count > 1)
                            {
                                LbDeviceNumber.Text = tbNumber.Text;
                            }
                        }
                    }
                }
            }
            else
            {
                ProReturn(tbNumber.Text.Trim());
                GvLend();
                tbNumber.Text = "";
                this.Page.SetFocus(tbNumber);
            }
        }
        /// <summary>
        /// Queues one unit of DeviceNumber for return by the lender in rblStaff.Items[0]. It walks
        /// that lender's '已借' rows for the device, skips rows whose lendnote is '送检借出', and calls
        /// PreReturn with quantity 1 on each remaining row until one reports SuccessRows above
        /// zero. For example, with three rows where the first is '送检借出' and the second succeeds,
        /// only the second row is touched. GvBind then refreshes the pending list; a query error or
        /// no matching rows leaves the page unchanged and shows no alert.
        /// </summary>
        private void ProReturn(string DeviceNumber)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            dsinfo = SbLendandreturnBLL.SelectLend(rblStaff.Items[0].Value, DeviceNumber, "已借");
            if (dsinfo.StrException == null)
            {
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                    {
                        if (!string.Equals(dsinfo.Ds.Tables[0].Rows[i]["lendnote"].ToString(), "送检借出", StringComparison.Ordinal))
                        {
                            trinfo = SbLendandreturnBLL.PreReturn(dsinfo.Ds.Tables[0].Rows[i]["id"].ToString(), "", mg.MgName, 1);
                            if (trinfo.SuccessRows > 0)
                            {
                                break;//归还一件就写到归还表里。
                            }
                        }
                    }
                    GvBind();
                }
            }
        }
        //设定修改
        protected void GridView1_RowEditing(object sender, GridViewEditEventArgs e)
        {
            // Rebinding after setting EditIndex switches the row into its edit template; canceling
            // does the same with -1.
            GridView1.EditIndex = e.NewEditIndex;
            GvBind();
        }

        protected void GridView1_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            GridView1.EditIndex = -1;
            GvBind();
        }
        /// <summary>
        /// Saves an edited pending row. The quantity comes from the TextBox at Controls[1] of cell
        /// 7 and the note from cell 8, while hidden cell 0 supplies the first argument of
        /// UpdateReturn.
        /// </summary>
        protected void GridView1_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            decimal decimalQuantity;
            try
            {
                // Parsing uses mg.Cu(); any text Convert.ToDecimal rejects, including an empty
                // box, shows an alert and leaves the row in edit mode.
                decimalQuantity = Convert.ToDecimal(((TextBox)GridView1.Rows[e.RowIndex].Cells[7].Controls[1]).Text.Trim(), mg.Cu());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('借用数量不是数字。')</script>");
                return; ;
            }
            string strDeviceNumber = GridView1.Rows[e.RowIndex].Cells[1].Text;
            string strNotes = ((TextBox)GridView1.Rows[e.RowIndex].Cells[8].Controls[1]).Text.Trim();
            SbLendandreturnBLL.UpdateReturn(GridView1.Rows[e.RowIndex].Cells[0].Text, decimalQuantity, strNotes, mg.MgName);
            GridView1.EditIndex = -1;
            GvBind();
        }
        protected void GridView1RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            // Cell 11, hidden in GridView1RowCreated, holds the value DelReturnA is given; when an
            // error is reported, the alert is shown and the grid is not rebound.
            trinfo = SbLendandreturnBLL.DelReturnA(GridView1.Rows[e.RowIndex].Cells[11].Text);
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            GvBind();
        }
        //归还后，有归还单
        private void ViewIouid(string strIouid)
        {
            // Loads the receipt for strIouid. When it has rows, Literal1 emits a call to the
            // client function doSubmit2, DataList1 lists the items, and the lender and receipt id
            // are taken from the first row; lbReceiptid keeps that id for BtnPrintClick.
            dsinfo = SbLendandreturnBLL.SelectReceiptId(strIouid);
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
                DataList1.DataSource = dsinfo.Ds;
                DataList1.DataBind();
                lbLender.Text = "借用人编号：" + dsinfo.Ds.Tables[0].Rows[0]["lenderid"].ToString() + "  姓名：" + dsinfo.Ds.Tables[0].Rows[0]["lender"].ToString();
                lbReceiptid.Text = dsinfo.Ds.Tables[0].Rows[0]["receiptid"].ToString();
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('归还不成功。')</script>");
            }
        }
        /// <summary>
        /// Commits the pending returns of the lender in rblStaff.Items[0] through UpdateReturn with
        /// the operator's name. A reported exception gives a fixed alert asking the operator to
        /// check the return and lend tables, and on success a non-blank Iouid opens the receipt
        /// through ViewIouid.
        /// </summary>
        protected void BtReturnClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            trinfo = SbLendandreturnBLL.UpdateReturn(rblStaff.Items[0].Value, mg.MgName);
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有全部归还成功，请查询核对归还表及借出表。')</script>");
                return;
            }
            if (!string.IsNullOrWhiteSpace(trinfo.Iouid))
            {
                ViewIouid(trinfo.Iouid);
            }
        }
        private void GvBind()
        {
            // Binds GridView1 to the '待还' rows of the lender in rblStaff.Items[0] and shows Panel1
            // only when there is at least one row; an error shows an alert and leaves the grid and
            // panel as they were.
            dsinfo = SbLendandreturnBLL.SelectReturn(rblStaff.Items[0].Value, "待还");
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.Ds.Tables[0];
            GridView1.DataBind();
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                Panel1.Visible = true;
            }
            else
            {
                Panel1.Visible = false;
            }
        }
        private void GvLend()
        {
            // Binds GridView2 to what the lender still holds under '已借'. When rows remain, it also
            // refreshes GridView1; when none remain, it resets the page to its start state by
            // clearing tbNumber and rblStaff, so the next BtSelectClick performs a new lookup.
            dsinfo = SbLendandreturnBLL.SelectLend(rblStaff.Items[0].Value, "已借");
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            GridView2.DataSource = dsinfo.Ds.Tables[0];
            GridView2.DataBind();
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                Panel2.Visible = true;
                GvBind();
            }
            else
            {
                Panel2.Visible = false;
                tbNumber.Text = "";
                rblStaff.Items.Clear();
                this.Page.SetFocus(tbNumber);
            }
        }
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Adds a hover highlight that stores the previous background color in the client
                // variable c and restores it on mouseout.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

                Label lbNotTv = (Label)e.Row.FindControl("configuration_notv");
                Label lbV = (Label)e.Row.FindControl("configuration_v");
                // Long texts are shortened in the visible labels: a 14-character configuration
                // becomes its first 10 characters plus '...' with the full text in the tooltip,
                // while texts of 10 characters or fewer are copied unchanged. The lendnote labels
                // are handled the same way, but only when configuration_notv exists in the row.
                if (lbNotTv != null)
                {
                    if (lbNotTv.Text.Length > 10)
                    {
                        lbV.ToolTip = lbNotTv.Text;
                        lbV.Text = lbNotTv.Text.Substring(0, 10) + "...";
                    }
                    else
                    {
                        lbV.Text = lbNotTv.Text;
                    }
                    Label lbNotTv2 = (Label)e.Row.FindControl("lendnote_notv");
                    Label lbV2 = (Label)e.Row.FindControl("lendnote_v");
                    if (lbNotTv2.Text.Length > 10)
                    {
                        lbV2.ToolTip = lbNotTv2.Text;
                        lbV2.Text = lbNotTv2.Text.Substring(0, 10) + "...";
                    }
                    else
                    {
                        lbV2.Text = lbNotTv2.Text;
                    }
                }
            }
        }
        protected void CheckBox2CheckedChanged(object sender, EventArgs e)
        {
            // Copies the state of the header CheckBox2 onto every row's CheckBox1, ticking or
            // clearing all rows for BtReturnAllClick.
            CheckBox cb2 = (CheckBox)GridView2.HeaderRow.FindControl("CheckBox2");
            if (cb2.Checked)
            {
                for (int i = 0; i < GridView2.Rows.Count; i++)
                {
                    CheckBox cb1 = ((CheckBox)GridView2.Rows[i].FindControl("CheckBox1"));
                    cb1.Checked = true;
                }
            }
            else
            {
                for (int i = 0; i < GridView2.Rows.Count; i++)
                {
                    CheckBox cb1 = ((CheckBox)GridView2.Rows[i].FindControl("CheckBox1"));
                    cb1.Checked = false;
                }
            }
        }
        protected void GridView2SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            // Selecting a GridView2 row queues its whole lendnumber_v quantity for return, passing
            // hidden cell 1 to PreReturn. Rows whose configuration_notv text is '送检借出', or whose
            // lendnumber_v is blank, are skipped.
            mg = (GARTATRO.Model.Mg)Session["mg"];
            Label notc = (Label)GridView2.Rows[e.NewSelectedIndex].FindControl("configuration_notv");
            Label lendnumber = (Label)GridView2.Rows[e.NewSelectedIndex].FindControl("lendnumber_v");
            if (notc != null && lendnumber != null && !string.Equals(notc.Text, "送检借出", StringComparison.Ordinal) && !string.IsNullOrWhiteSpace(lendnumber.Text))
            {
                trinfo = SbLendandreturnBLL.PreReturn(GridView2.Rows[e.NewSelectedIndex].Cells[1].Text, "", mg.MgName, Convert.ToDecimal(lendnumber.Text.Trim()));
                GvBind();
            }
        }
        protected void BtReturnAllClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            // Applies the same rule to every row whose CheckBox1 is ticked, calling PreReturn once
            // per qualifying row, then rebinds GridView1 once at the end.
            mg = (GARTATRO.Model.Mg)Session["mg"];
            for (int i = 0; i < GridView2.Rows.Count; i++)
            {
                CheckBox cb1 = ((CheckBox)GridView2.Rows[i].FindControl("CheckBox1"));
                if (cb1.Checked)
                {
                    Label notc = (Label)GridView2.Rows[i].FindControl("configuration_notv");
                    Label lendnumber_v = (Label)GridView2.Rows[i].FindControl("lendnumber_v");
                    if (notc != null && lendnumber_v != null && !string.Equals(notc.Text, "送检借出", StringComparison.Ordinal) && !string.IsNullOrWhiteSpace(lendnumber_v.Text))
                    {
                        trinfo = SbLendandreturnBLL.PreReturn(GridView2.Rows[i].Cells[1].Text, "", mg.MgName, Convert.ToDecimal(lendnumber_v.Text.Trim()));
                    }
                }
            }
            GvBind();
        }
        protected void GridView2RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides cell 1 in every row, header included, though the selection handlers still read
            // its text. Widths split 100% by integer division over all cells, hidden ones counted:
            // 9 cells give 11% each, 99% in total.
            e.Row.Cells[1].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            int w = (100 / e.Row.Cells.Count);
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + w.ToString(mg.Cu()) + "%");
            }
        }
        protected void GridView2RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

                Label lbNotTv = (Label)e.Row.FindControl("configuration_notv");
                Label lbV = (Label)e.Row.FindControl("configuration_v");
                if (lbNotTv != null)
                {
                    if (lbNotTv.Text.Length > 10)
                    {
                        lbV.ToolTip = lbNotTv.Text;
                        lbV.Text = lbNotTv.Text.Substring(0, 10) + "...";
                    }
                    else
                    {
                        lbV.Text = lbNotTv.Text;
                    }
                    Label lbNotTv2 = (Label)e.Row.FindControl("lendnote_notv");
                    Label lbV2 = (Label)e.Row.FindControl("lendnote_v");
                    if (lbNotTv2.Text.Length > 10)
                    {
                        lbV2.ToolTip = lbNotTv2.Text;
                        lbV2.Text = lbNotTv2.Text.Substring(0, 10) + "...";
                    }
                    else
                    {
                        lbV2.Text = lbNotTv2.Text;
                    }
                }
            }
        }
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides cells 0 and 11, which RowUpdating and RowDeleting read, so GridView1 needs at
            // least 12 cells; with exactly 12, each gets 100 / 12 = 8%.
            e.Row.Cells[0].Visible = false;
            e.Row.Cells[11].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            int w = (100 / e.Row.Cells.Count);
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + w.ToString(mg.Cu()) + "%");
            }
        }
        protected void RblStaffSelectedIndexChanged(object sender, EventArgs e)
        {
            // Keeps only the lender the operator picked, so rblStaff holds a single item, then
            // returns one unit of the device saved in LbDeviceNumber and refreshes both grids.
            ListItem li1 = rblStaff.SelectedItem;
            rblStaff.Items.Clear();
            rblStaff.Items.Add(li1);
            rblStaff.Items[0].Selected = true;
            ProReturn(LbDeviceNumber.Text);
            GvLend();
            tbNumber.Text = "";
            this.Page.SetFocus(tbNumber);
        }

        protected void BtCClick(object sender, EventArgs e)
        {
            // Rebinds both grids and emits a call to the client function btnclose through
            // Literal1.
            GvBind();
            GvLend();
            Literal1.Text = "<script language='javascript'>btnclose();</script>";
        }

        protected void BtnPrintClick(object sender, EventArgs e)
        {
            // Sends the receipt id shown in lbReceiptid to LReturnPrint as the strReceiptid query
            // value.
            Response.Redirect("LReturnPrint.aspx?strReceiptid=" + lbReceiptid.Text);
        }

    }
    #endregion
    #region 归还打印页
    public partial class LReturnPrint : System.Web.UI.Page
    {
        readonly LsClass LsC = new LsClass();
        readonly SB.BLL.SBLendandreturn sb_LendandreturnBLL = new SB.BLL.SBLendandreturn();
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Requires both Session["mg"] and Session["company"]; the company text becomes the
            // prefix of the voucher title. The receipt is reloaded by the strReceiptid query
            // value, and a blank value, a query error or an empty result each end with an alert
            // and no data shown.
            if (Session["mg"] == null || Session["company"] == null)
            {
               Response.Redirect("/admin/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            LsC.PermissionsAdmin(this.Page, "设备", mg.MgLogin, mg.MgRank);
            string strReceiptid = Request.QueryString["strReceiptid"];
            if (!string.IsNullOrWhiteSpace(strReceiptid))
            {
                dsinfo = sb_LendandreturnBLL.SelectReceiptId(strReceiptid);
                if (dsinfo.StrException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    DataList1.DataSource = dsinfo.Ds;
                    DataList1.DataBind();
                    lbTitle.Text= Session["company"].ToString() + "设备归还凭证";
                    lbLender.Text = "借用人编号：" + dsinfo.Ds.Tables[0].Rows[0]["lenderid"].ToString() + "  姓名：" + dsinfo.Ds.Tables[0].Rows[0]["lender"].ToString();
                    lbReceiptid.Text = "归还凭证编号：" + dsinfo.Ds.Tables[0].Rows[0]["receiptid"].ToString();
                    lbLerderWord.Text = "接收人：_________________";
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没查到借用数据。')</script>");
                    return;
                }
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('系统出现异常2，请联系管理员处理。')</script>");
                return;
            }
        }
    }
    #endregion
}
