/*
 * Runs a mobile page where repair staff browse repair requests and record progress on one of them.
 * Page_Load fills the filter dropdowns and the list once. When a row is clicked, its values are
 * copied into hidden labels on the edit panel. btNext_Click reads those labels to add a progress
 * entry, update the request's state and handler, and optionally notify the requester by email or
 * SMS. The logged-in user comes from Session["mg"]; each handler that needs it reloads it and
 * redirects to the login page when it is missing.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Text.RegularExpressions;

namespace Web.m.wx
{
    public partial class m_repair : System.Web.UI.Page
    {
        /// <summary>
        /// Page fields are rebuilt on every request, so mg holds the user only after a handler
        /// copies it from Session. dsinfo and trinfo always hold the result of the most recent data
        /// call, which is why each call's strException is checked before the next call overwrites
        /// them.
        /// </summary>
        GARTATRO.BLL.LS_Messagetype messagetypeBLL = new GARTATRO.BLL.LS_Messagetype();
        GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();
        GARTATRO.BLL.LS_Email emailBLL = new GARTATRO.BLL.LS_Email();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.BLL.LS_Departmentandpost departBLL = new GARTATRO.BLL.LS_Departmentandpost();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        WX.BLL.WX_Repair repairBLL = new WX.BLL.WX_Repair();
        WX.BLL.WX_System wxsystemBLL = new WX.BLL.WX_System();
        WX.BLL.WX_Repairdetails WX_RepairdetailsBLL = new WX.BLL.WX_Repairdetails();
        smsapi sms = new smsapi();
        GARTATRO.BLL.LS_Sms smsBLL = new GARTATRO.BLL.LS_Sms();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Filters and list are built only on the first GET; on postbacks the dropdowns keep
            // their items through view state and the event handlers refresh the list themselves.
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("../default.aspx"); return;
                }

                mg = (GARTATRO.Model.mg)Session["mg"];
                lbbiaoti.Text = Session["company"].ToString() + "网上报修系统";

                dsinfo = departBLL.selectdepartment();
                if (dsinfo.strException != null)
                {
                    // A data error shows an alert and stops loading, so the controls below are
                    // left unbound.
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>"); return;
                }
                ddlDepartment.DataSource = dsinfo.ds.Tables[0];
                ddlDepartment.DataTextField = "department";
                ddlDepartment.DataBind();
                // Inserting a plain string creates an item whose value equals its text, so
                // choosing "所有" passes that literal text to selectRepair as the department filter.
                ddlDepartment.Items.Insert(0, "所有");

                dsinfo = wxsystemBLL.selectRepairman_category("维修人员");
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>"); return;
                }
                // The handler filter is bound only when at least one "维修人员" row exists; otherwise
                // ddlManagerlist stays empty and its SelectedValue is an empty string.
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    ddlManagerlist.DataSource = dsinfo.ds.Tables[0];
                    ddlManagerlist.DataTextField = "staff";
                    ddlManagerlist.DataValueField = "staffid";
                    ddlManagerlist.DataBind();
                    ddlManagerlist.Items.Insert(0, "所有");
                    // The current user is preselected only if their id is in the list; otherwise
                    // the first item, "所有", stays selected.
                    if (ddlManagerlist.Items.FindByValue(mg.mgid) != null)
                    {
                        ddlManagerlist.SelectedValue = mg.mgid;
                    }
                }
                viewList();
            }
        }

        private void viewList()
        {
            // Filter values are read straight from the controls: department text, trimmed staff
            // name, the rbl1 state and the selected handler id.
            dsinfo = repairBLL.selectRepair(ddlDepartment.Text, tbStaff.Text.Trim(), rbl1.Text, ddlManagerlist.SelectedValue);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>"); return;
            }
            // Binding happens before the empty check, so an empty result also clears rows left
            // from a previous query.
            DataList1.DataSource = dsinfo.ds;
            DataList1.DataBind();
            if (dsinfo.ds.Tables[0].Rows.Count == 0)
            {
                lbInfo.Text = "未查到数据。";
                return;
            }

            // Clearing lbId means no request is selected while the list is shown.
            lbId.Text = "";
        }

        private void viewdetails()
        {
            // Details load only when lbId holds a request id, and that text must parse as a whole
            // number for Convert.ToInt32.
            if (lbId.Text.Trim() != "")
            {
                dsinfo = WX_RepairdetailsBLL.selectRepairdetails(Convert.ToInt32(lbId.Text.Trim()));
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>"); return;
                }
                DataList2.DataSource = dsinfo.ds;
                DataList2.DataBind();
            }
        }

        protected void btBack_Click(object sender, EventArgs e)
        {
            backlist();
        }

        protected void btNext_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("../default.aspx"); return;
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            // Convert.ToInt32 throws on blank, decimal or out-of-range text, such as "" or "1.5",
            // and the catch turns that into an alert before anything is saved.
            int n = 0;
            try
            {
                n = Convert.ToInt32(tbDuration.Text.Trim());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('维修时长不是整数。')</script>"); return;
            }

            // The stored note is HTML-encoded. A blank note gets default text for "处理中" or "完成"
            // and stays empty for any other state.
            string str = System.Web.HttpUtility.HtmlEncode(tb_Trouble.Text.Trim());
            if (string.IsNullOrWhiteSpace(str))
            {
                if (string.Equals(rbl2.SelectedValue, "处理中", StringComparison.Ordinal))
                {
                    str = "正在处理。";
                }
                else if (string.Equals(rbl2.SelectedValue, "完成", StringComparison.Ordinal))
                {
                    str = "处理完成。";
                }
            }

            // The progress entry is written first, under the current user and with the parsed
            // duration. A failure in any later step returns early without undoing what was already
            // written.
            trinfo = WX_RepairdetailsBLL.ins(Convert.ToInt32(lbId.Text), mg.mgid, mg.mgname, str, "", n);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>"); return;
            }

            // The request's state is written only when the chosen state differs from the one
            // loaded into lbState.
            if (!string.Equals(lbState.Text, rbl2.SelectedValue, StringComparison.Ordinal))
            {
                trinfo = repairBLL.updateRepair_state(lbId.Text, rbl2.SelectedValue);
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>"); return;
                }
            }

            // Whoever records progress becomes the request's handler: when lbRepairmanid holds a
            // different id, the request is reassigned to the current user.
            if (!string.Equals(lbRepairmanid.Text, mg.mgid, StringComparison.Ordinal))
            {
                trinfo = repairBLL.updateRepair_manage(lbId.Text, mg.mgid, mg.mgname);
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>"); return;
                }
            }

            // Email goes out only when the box is checked, a mail setting row exists with a
            // non-blank emailname, and rbl1 has a selection. The recipient is the address
            // viewmessage put into lbEmail.
            if (cbEmail.Checked)
            {
                dsinfo = emailBLL.selectemailset();
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('发送邮件异常')</script>"); return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["emailname"].ToString()) && !string.IsNullOrWhiteSpace(rbl1.Text))
                    {
                        string subject = mg.mgname + "，您的报修处理进度有更新";
                        // The body HTML-encodes the handler name, the state and the note as typed,
                        // so the email shows the typed note rather than the default text chosen
                        // above.
                        string body = "<DIV style=\"FONT-SIZE: 14px\">您的报修由" + HttpUtility.HtmlEncode(mg.mgname) + "负责处理，处理状态：" + HttpUtility.HtmlEncode(rbl2.Text) + "<BR>更新内容：" + HttpUtility.HtmlEncode(tb_Trouble.Text.Trim()) + "<BR><BR>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp; " + DateTime.Now.ToString() + "</DIV>";
                        trinfo = emailBLL.toEmail(lbEmail.Text.Trim(), subject, body);
                        if (trinfo.strException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>"); return;
                        }
                    }
                }
            }

            if (cbSMS.Checked)
            {
                string mobile = lbSMS.Text.Trim();
                // SMS needs an 11-digit number starting with 1; any other value in lbSMS, blank
                // included, skips SMS without a message.
                if (Regex.IsMatch(mobile, @"^1\d{10}$"))
                {
                    dsinfo = smsBLL.selectsmsset_status("T");//查询短信设置
                    if (dsinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>"); return;
                    }
                    // A notice template is looked up only when an SMS setting with status "T"
                    // exists, and sending happens only when a notice named "维修处理通知" is found.
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        dsinfo = smsBLL.selectsmsnotice("维修处理通知");//查询短信通知
                        if (dsinfo.strException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>"); return;
                        }
                        if (dsinfo.ds.Tables[0].Rows.Count > 0)
                        {
                            string workname = dsinfo.ds.Tables[0].Rows[0]["smsname"].ToString().Trim();
                            string smsnotice = dsinfo.ds.Tables[0].Rows[0]["template"].ToString().Trim();
                            string sign = dsinfo.ds.Tables[0].Rows[0]["smssign"].ToString().Trim();

                            string trouble = tb_Trouble.Text.Trim();
                            // The note is shortened for the message. A 25-character note becomes
                            // its first 16 characters plus "...", 19 in all. A note of 1 to 20
                            // characters gets "。" appended unless it already ends with one, and a
                            // blank note becomes "无。".
                            if (trouble.Length > 20)
                            {
                                trouble = trouble.Substring(0, 16) + "...";
                            }
                            else if (trouble.Length > 0)
                            {
                                if (!trouble.Substring(trouble.Length - 1, 1).EndsWith("。"))
                                {
                                    trouble = trouble + "。";
                                }
                            }
                            else
                            {
                                trouble = "无。";
                            }
                            // ASCII commas become full-width ones before the text is passed as a
                            // template parameter.
                            trouble = trouble.Replace(',', '，');

                            // Parameters go in this order: handler name, state text, shortened
                            // note; the result of smsMT is not checked here.
                            string[] pa = { mg.mgname, rbl2.Text, trouble };
                            sms.smsMT(pa, mobile, smsnotice, sign, workname);
                        }
                    }
                }
            }

            // After a successful save the inputs reset, with the duration set back to "0" so the
            // next entry parses.
            tb_Trouble.Text = "";
            tbDuration.Text = "0";
            // A finished request returns to the list. Otherwise the request is now "处理中"; if only
            // one option was offered (the "已申请" case set up in DataList1_ItemCommand), "完成" is
            // added before the details reload.
            if (string.Equals(rbl2.SelectedValue, "完成", StringComparison.Ordinal))
            {
                backlist();
            }
            else
            {
                if (rbl2.Items.Count == 1)
                {
                    rbl2.Items.Add("完成");
                }
                viewdetails();
            }
        }

        protected void rbl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("../default.aspx"); return;
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // The handler filter is hidden when browsing "已申请" requests. For other states it is
            // shown and reset to the current user when present, and the list is then re-queried.
            if (rbl1.SelectedValue == "已申请")
            {
                lbManagerlist.Visible = false;
                ddlManagerlist.Visible = false;
            }
            else
            {
                lbManagerlist.Visible = true;
                ddlManagerlist.Visible = true;
                if (ddlManagerlist.Items.FindByValue(mg.mgid) != null)
                {
                    ddlManagerlist.SelectedValue = mg.mgid;
                }
            }
            viewList();
        }

        protected void btnQuery2_Click(object sender, EventArgs e)
        {
            viewList();
        }

        //返回到列表
        private void backlist()
        {
            // Panels switch back to the list and the selected request's labels are cleared.
            // DataList1 is then emptied and re-queried so the list reflects the save.
            Panelview.Visible = true;
            PanelEdit.Visible = false;
            lbId.Text = "";
            lbDate.Text = "";
            lbTrouble.Text = "";
            tb_Trouble.Text = "";

            DataList1.DataSource = null;
            DataList1.DataBind();
            viewList();
        }

        protected void DataList1_ItemCommand(object source, DataListCommandEventArgs e)
        {
            // The clicked row's hidden labels are copied into the edit panel's labels, which keep
            // their text across postbacks. btNext_Click later relies on lbId, lbState and
            // lbRepairmanid holding this request.
            lbId.Text = ((Label)e.Item.FindControl("Labela1")).Text;
            lbDate.Text = ((Label)e.Item.FindControl("Label7")).Text;
            lbTrouble.Text = ((Label)e.Item.FindControl("Label8")).Text;
            lbStaffid.Text = ((Label)e.Item.FindControl("Label12")).Text;
            lbStaffname.Text = ((Label)e.Item.FindControl("Label13")).Text;
            lbRepairmanid.Text = ((Label)e.Item.FindControl("Label1")).Text;
            lbState.Text = ((Label)e.Item.FindControl("Label9")).Text;
            // A "完成" request is read-only: the note box and save button are hidden.
            if (lbState.Text == "完成")
            {
                tb_Trouble.Visible = false; btNext.Visible = false;
            }
            else
            {
                tb_Trouble.Visible = true; btNext.Visible = true;
            }

            // Allowed next states depend on the current one. "已申请" offers only "处理中", "处理中" offers
            // both, and any other state leaves rbl2 empty.
            rbl2.Items.Clear();
            switch (lbState.Text)
            {
                case "已申请":
                    rbl2.Items.Add("处理中");
                    break;
                case "处理中":
                    rbl2.Items.Add("处理中");
                    rbl2.Items.Add("完成");
                    break;
            }
            rbl2.SelectedIndex = 0;

            viewdetails();
            // The requester's contact details are looked up by the staff id taken from the row's
            // Label12.
            viewmessage(lbStaffid.Text.Trim());

            Panelview.Visible = false;
            PanelEdit.Visible = true;
        }

        private void viewmessage(string strStaffid)
        {
            // Every checkbox starts hidden and unchecked, and the contact labels start blank, so
            // nothing from a previously opened request carries over.
            cbEmail.Visible = false;
            cbSMS.Visible = false;
            cbChat.Visible = false;
            cbEmail.Checked = false;
            cbSMS.Checked = false;
            cbChat.Checked = false;
            lbEmail.Text = "";
            lbSMS.Text = "";
            lbChat.Text = "";
            dsinfo = staffBLL.selectstaff_zhengjian(strStaffid);
            if (dsinfo.strException != null)
            {
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>"); return;
                }
            }
            // With no staff row, all notice options stay hidden.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["邮箱"].ToString()))
                {
                    lbEmail.Text = dsinfo.ds.Tables[0].Rows[0]["邮箱"].ToString();
                }
                if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["电话"].ToString()))
                {
                    lbSMS.Text = dsinfo.ds.Tables[0].Rows[0]["电话"].ToString();
                }
                dsinfo = messagetypeBLL.selectmessagetype(); //消息类型
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>"); return;
                }
                // Each enabled message type shows its box. The first type in row order whose
                // contact value is present is pre-checked and later ones are not, so at most one
                // box starts checked. lbChat is cleared above and never filled here, so the "微信"
                // case only shows its box.
                for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                {
                    switch (dsinfo.ds.Tables[0].Rows[i]["messagetype"].ToString())
                    {
                        case "邮件":
                            cbEmail.Visible = true;
                            if (!string.IsNullOrWhiteSpace(lbEmail.Text))
                            {
                                if (!cbEmail.Checked && !cbSMS.Checked && !cbChat.Checked)
                                {
                                    cbEmail.Checked = true;
                                }
                            }
                            break;
                        case "短信":
                            cbSMS.Visible = true;
                            if (!string.IsNullOrWhiteSpace(lbSMS.Text))
                            {
                                if (!cbEmail.Checked && !cbSMS.Checked && !cbChat.Checked)
                                {
                                    cbSMS.Checked = true;
                                }
                            }
                            break;
                        case "微信":
                            cbChat.Visible = true;
                            if (!string.IsNullOrWhiteSpace(lbChat.Text))
                            {
                                if (!cbEmail.Checked && !cbSMS.Checked && !cbChat.Checked)
                                {
                                    cbChat.Checked = true;
                                }
                            }

                            break;
                    }
                }
            }
        }

        protected void imgBHome_Click(object sender, ImageClickEventArgs e)
        {
            Response.Redirect("../main.aspx");
        }

        protected void imgBExit_Click(object sender, ImageClickEventArgs e)
        {
            // Logging out drops all session data, so later requests fail the Session["mg"] check
            // and are sent back to the login page.
            Session.RemoveAll();
            Response.Redirect("../default.aspx");
        }

        protected void DataList1_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("../../default.aspx"); return;
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Only data rows and alternating rows are marked; header, footer and separator items
            // are skipped.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lbUpdate = (Label)e.Item.FindControl("lbUpdate");
                Label lbNew = (Label)e.Item.FindControl("lbNew");
                Label lbupstaffid = (Label)e.Item.FindControl("lbupstaffid");

                if (lbUpdate.Text.Trim() != "")
                {
                    try
                    {
                        // The new-update marker appears when the last update is under two days old
                        // and its staff id equals the row's Label12, the id DataList1_ItemCommand
                        // treats as the requester. For example, an update 36 hours ago gives 1.5
                        // days and shows the marker. An unparseable date is swallowed and the
                        // marker stays hidden.
                        if ((DateTime.Now - Convert.ToDateTime(lbUpdate.Text.Trim())).TotalDays < 2 && lbupstaffid.Text == ((Label)e.Item.FindControl("Label12")).Text)
                        {
                            lbNew.Visible = true;
                        }
                    }
                    catch
                    {

                    }
                }
            }
        }

    }
}
