/*
 * Runs a page where business staff move repair requests through their states and notify the people
 * involved. Page_Load checks the session user, fills the department and repair-staff lists and
 * shows the filtered request grid. Clicking a grid row copies that row into the detail labels,
 * limits the state options in rbl2 to those allowed from the current state, and loads the
 * request's detail history. BtNextClick sends any notifications, then has InsRepairDetails write a
 * detail row, and only if that row was saved does it update the state and manager. It then closes
 * the dialog or reloads the list. The dsinfo and trinfo fields are shared scratch results that
 * every BLL call overwrites.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using System.Data;
using GARTATRO.Model;

namespace Web.wx.show
{
    public partial class Processing : System.Web.UI.Page
    {
        /// <summary>
        /// ls_class and LsC are two separate LsClass instances: ls_class handles uploads, and LsC
        /// handles department binding and file paths.
        /// </summary>
        readonly LsClass ls_class = new LsClass();
        readonly WxClass wx_class = new WxClass();
        readonly  WeChatGetUserIdOpen WeChatGetUserIdOpen=new WeChatGetUserIdOpen();
        readonly GARTATRO.BLL.LSMessageType messagetypeBLL=new GARTATRO.BLL.LSMessageType();
        readonly WX.BLL.WXRepairDetails WX_RepairdetailsBLL = new WX.BLL.WXRepairDetails();
        readonly GARTATRO.BLL.LSStaff staffBLL=new GARTATRO.BLL.LSStaff();
        /// <summary>
        /// Holds the result of the last update call; its StrException is non-null when that call
        /// failed.
        /// </summary>
        GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        /// <summary>
        /// Holds the result of the last query call (Ds plus StrException); each query in this class
        /// overwrites it.
        /// </summary>
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        /// <summary>
        /// This is a fresh Mg on each request and is only replaced by the session user in Page_Load
        /// (first load), InsRepairDetails and SendMessage, so code that reads mg.MgId depends on
        /// one of those having run earlier in the same request.
        /// </summary>
        Mg mg = new Mg();
        readonly WX.BLL.WXRepair repairBLL = new WX.BLL.WXRepair();
        readonly WX.BLL.WXSystem wxsystemBLL = new WX.BLL.WXSystem();
        readonly LsClass LsC = new LsClass();
        /// <summary>
        /// Set to true only at the end of a successful InsRepairDetails; BtNextClick reads it to
        /// decide whether to continue with the state update.
        /// </summary>
        private bool detailsSaved;
        protected void Page_Load(object sender, EventArgs e)
        {
            // Initial setup runs only on the first GET; on postbacks the controls keep their
            // values from view state.
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }
                mg = (Mg)Session["mg"];
                // Only staff whose category is exactly "业务人员" may use the page; everyone else is
                // sent to Desk.aspx.
                if (!string.Equals(wxsystemBLL.GetStaffCategory(mg.MgId), "业务人员", StringComparison.Ordinal))
                {
                    Response.Redirect("Desk.aspx");
                }
                LsC.SetDepAll(ddlDepartment);
                // The same repair-staff table feeds the grid filter dropdown, the single-pick list
                // used for "维修中" and the multi-pick list used for "派发中".
                dsinfo=wxsystemBLL.SelectRepairManCategory("维修人员");
                if (dsinfo.StrException == null)
                {
                    ddlManagerlist.DataSource = dsinfo.Ds.Tables[0];
                    ddlManagerlist.DataTextField = "staff";
                    ddlManagerlist.DataValueField = "staffid";
                    ddlManagerlist.DataBind();
                    rblManagerlist_add.DataSource = dsinfo.Ds.Tables[0];
                    rblManagerlist_add.DataTextField = "staff";
                    rblManagerlist_add.DataValueField = "staffid";
                    rblManagerlist_add.DataBind();
                    cblManagerlist_add.DataSource = dsinfo.Ds.Tables[0];
                    cblManagerlist_add.DataTextField = "staff";
                    cblManagerlist_add.DataValueField = "staffid";
                    cblManagerlist_add.DataBind();

                }
                // Every repair staff member starts selected, so a dispatch goes to all of them
                // unless the user unticks some; Back restores this default.
                for (int i = 0; i < cblManagerlist_add.Items.Count; i++)
                {
                    cblManagerlist_add.Items[i].Selected = true;
                }
                // "所有" is inserted at index 0 after binding, so it becomes the default filter
                // value; Rbl1SelectedIndexChanged resets the filter to it.
                ListItem item = new ListItem { Text = "所有", Value = "所有" };
                ddlManagerlist.Items.Insert(0, item);

                ViewList();
            }
        }
        
        /// <summary>
        /// Queries requests by department, trimmed staff text, the rbl1 state and the manager
        /// filter, then binds GridView2. On error it shows an alert and leaves the grid unchanged.
        /// </summary>
        private void ViewList()
        {
            dsinfo = repairBLL.SelectRepair(ddlDepartment.Text, tbStaff.Text.Trim(), rbl1.Text, ddlManagerlist.SelectedValue);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            GridView2.DataSource = dsinfo.Ds;
            GridView2.DataBind();
            if (dsinfo.Ds.Tables[0].Rows.Count == 0)
            {
                lbMessage.Text = "未查到记录。";
            }
            else
            {
                // The count is formatted with mg's culture; for example, 3 rows give "共查到3条记录。".
                lbMessage.Text = "共查到" + dsinfo.Ds.Tables[0].Rows.Count.ToString(mg.Cu()) + "条记录。";
            }
        }

        /// <summary>
        /// Loads the detail history of the request whose id is in lbId; it does nothing while lbId
        /// is blank, for example after Back clears it.
        /// </summary>
        private void ViewDetails()
        {
            if (!string.IsNullOrWhiteSpace(lbId.Text))
            {
                dsinfo = WX_RepairdetailsBLL.Select(lbId.Text.Trim());
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                DataList1.DataSource = dsinfo.Ds;
                DataList1.DataBind();
            }
        }

        /// <summary>
        /// Handles a row selection, which also comes from the whole-row click set up in
        /// GridView2RowDataBound. It fills the dialog labels from fixed cell positions, so these
        /// indexes must match the grid's column order.
        /// </summary>
        protected void GridView2SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Writes a client call to doSubmit2 into Literal1, which runs when the response loads.
            Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
            lbId.Text = GridView2.Rows[e.NewSelectedIndex].Cells[0].Text.Trim();
            lbDate.Text = GridView2.Rows[e.NewSelectedIndex].Cells[4].Text;
            lbTrouble.Text = ((Label)GridView2.Rows[e.NewSelectedIndex].Cells[5].FindControl("lb_Trouble")).Text;
            lbStaffid.Text = GridView2.Rows[e.NewSelectedIndex].Cells[1].Text;
            lbStaffname.Text = GridView2.Rows[e.NewSelectedIndex].Cells[2].Text;
            lbManagerid.Text = GridView2.Rows[e.NewSelectedIndex].Cells[7].Text;
            lbRepairmanid.Text = GridView2.Rows[e.NewSelectedIndex].Cells[10].Text;
            lbState.Text = GridView2.Rows[e.NewSelectedIndex].Cells[6].Text;
            // Cells 14 and 15 are hidden in GridView2RowCreated but still supply the picture
            // folder and file name; HtmlDecode is applied before the blank check.
            string folder = Server.HtmlDecode(GridView2.Rows[e.NewSelectedIndex].Cells[14].Text).Trim();
            string attachment = Server.HtmlDecode(GridView2.Rows[e.NewSelectedIndex].Cells[15].Text).Trim();
            if(!string.IsNullOrWhiteSpace(folder) && !string.IsNullOrWhiteSpace(attachment))
            {
                // The picture is served through /share/img.aspx, and the whole path is URL-encoded
                // as its imgurl value. For folder "a" and file "b.jpg" the path is FileMappath() +
                // "wx\a\b.jpg".
                Imagetitle.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "wx\\" +
                                                                                    folder + "\\"
                                                                                    + attachment);
                Imagetitle.Visible = true;
            }
            else
            {
                Imagetitle.Visible = false;
            }
            // rbl2 is rebuilt from scratch, so it offers only the states reachable from the
            // current one; if the state matches no case it stays empty.
            rbl2.Items.Clear();
            switch (lbState.Text)
            {
                // A new request ("已申请") can only move to "处理中". That option is preselected, and
                // the edit panel and notification choices open at once without waiting for a
                // change in rbl2.
                case "已申请":
                        rbl2.Items.Add("处理中");
                        rbl2.Items[0].Selected = true;
                        plEdit.Visible = true;
                        cblManagerlist_add.Visible = false;
                        lbManagerlist_add.Visible = false;
                        rblManagerlist_add.Visible = false;
                        ViewMessage(lbStaffid.Text.Trim());
                        break;
                case "处理中":
                        rbl2.Items.Add("处理中");
                        rbl2.Items.Add("派发中");
                        rbl2.Items.Add("维修中");
                        rbl2.Items.Add("完成");
                        plEdit.Visible = false;
                        break;
                case "派发中":
                        rbl2.Items.Add("处理中");
                        rbl2.Items.Add("派发中");
                        rbl2.Items.Add("维修中");
                        rbl2.Items.Add("完成");
                        plEdit.Visible = false;
                        break;
                case "维修中":
                        rbl2.Items.Add("处理中");
                        rbl2.Items.Add("维修中");
                        rbl2.Items.Add("完成");
                        plEdit.Visible = false;
                        break;
                case "维修完成":
                        rbl2.Items.Add("处理中");
                        rbl2.Items.Add("完成");
                        plEdit.Visible = false;
                        break;
            }
            ViewDetails();
        }
        /// <summary>
        /// Resets the three notification checkboxes, then shows each channel that is both enabled
        /// in the message-type table and usable for this staff member. Only the first usable
        /// channel, in table order, is ticked; for example, with rows "短信" then "邮件" and both
        /// contacts present, SMS is ticked and email is shown unticked.
        /// </summary>
        private void ViewMessage(string strStaffid)
        {
            cbEmail.Visible = false;
            cbSMS.Visible = false;
            cbChat.Visible = false;
            cbEmail.Checked = false;
            cbSMS.Checked = false;
            cbChat.Checked = false;
            lbEmail.Text = "";
            lbSMS.Text = "";
            lbChat.Text = "";
            // If no staff row is found, every checkbox stays hidden and unticked, so SendMessage
            // sends nothing.
            dsinfo = staffBLL.GetStaffStaffId(strStaffid);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["邮箱"].ToString()))
                {
                    lbEmail.Text = dsinfo.Ds.Tables[0].Rows[0]["邮箱"].ToString();
                }
                if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["电话"].ToString()))
                {
                    lbSMS.Text = dsinfo.Ds.Tables[0].Rows[0]["电话"].ToString();
                }

                if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["openid"].ToString()))
                {
                    lbChat.Text = dsinfo.Ds.Tables[0].Rows[0]["openid"].ToString();
                }

                // The staff contact labels are already filled when this second query overwrites
                // dsinfo, and the loop below reads only those labels.
                dsinfo = messagetypeBLL.SelectMessageType();
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                {
                    switch (dsinfo.Ds.Tables[0].Rows[i]["messagetype"].ToString())
                    {
                        case "邮件":
                            if (!string.IsNullOrWhiteSpace(lbEmail.Text))
                            {
                                cbEmail.Visible = true;
                                if (!cbEmail.Checked && !cbSMS.Checked && !cbChat.Checked)
                                {
                                    cbEmail.Checked = true;
                                }
                            }
                            break;
                        case "短信":
                            if (!string.IsNullOrWhiteSpace(lbSMS.Text))
                            {
                                cbSMS.Visible = true;
                                if (cbEmail.Checked == false && cbSMS.Checked == false && cbChat.Checked == false)
                                {
                                    cbSMS.Checked = true;
                                }
                            }
                            break;
                        case "微信":
                            // WeChat also requires that GetSubscribe for the openid returns
                            // exactly "1"; this is an extra remote call made each time the "微信"
                            // type is enabled.
                            if (!string.IsNullOrWhiteSpace(lbChat.Text) && string.Equals(WeChatGetUserIdOpen.GetSubscribe(lbChat.Text),"1",StringComparison.Ordinal))
                            {
                                cbChat.Visible = true;
                                if (cbEmail.Checked == false && cbSMS.Checked == false && cbChat.Checked == false)
                                {
                                    cbChat.Checked = true;
                                }
                            }
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Runs for header, data and footer rows alike, so every row type must have at least 16
        /// cells for these indexes.
        /// </summary>
        protected void GridView2RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
            e.Row.Cells[8].Visible = false;
            e.Row.Cells[14].Visible = false;
            e.Row.Cells[15].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division shares 100% evenly; hidden cells also receive a width. With 16
            // cells each cell gets "width:6%", which totals 96%.
            int width = 100/e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:"+width.ToString(mg.Cu())+"%");
            }
        }
        protected void BtnQuery2Click(object sender, EventArgs e)
        {
            ViewList();
        }
        protected void BtCClick(object sender, EventArgs e)
        {
            Back();
        }
        /// <summary>
        /// Closes the dialog on the client, clears the selected request and the task text, and
        /// restores the default staff selections. It then reloads the grid so changed states
        /// appear.
        /// </summary>
        protected void Back()
        {
            Literal1.Text = "<script language='javascript'>btnclose();</script>";
            lbId.Text = "";
            lbDate.Text = "";
            lbTrouble.Text = "";
            tb_Trouble.Text = "";
            for (int i = 0; i < cblManagerlist_add.Items.Count; i++)
            {
                cblManagerlist_add.Items[i].Selected = true;
            }
            cblManagerlist_add.Visible = false;
            rblManagerlist_add.Visible = false;
            rblManagerlist_add.ClearSelection();
            lbManagerlist_add.Visible = false;
            DataList1.DataSource = null;
            DataList1.DataBind();
            ViewList();
        }
        /// <summary>
        /// Writes one detail row for the current request. The details text depends on the chosen
        /// state, and strMessage is the notice summary built by BtNextClick. Any early return
        /// leaves detailsSaved false, and BtNextClick then skips the state update.
        /// </summary>
        private void InsRepairDetails(string strMessage)
        {
            if(Session["mg"]==null || Session["company"]==null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Reset before any check so a result from earlier in the request cannot count as a
            // save.
            detailsSaved = false;
            string staffid = "";
            string strDetails = tb_Trouble.Text.Trim();
            switch (rbl2.SelectedValue)
            {
                case "处理中":
                    // When processing, blank input becomes the default text "正在处理。", and the
                    // notice summary is appended.
                    if (string.IsNullOrWhiteSpace(strDetails)) 
                    {
                        strDetails = "正在处理。";
                    }
                    strDetails = strDetails + strMessage;
                    break;
                case "派发中": //管理员派发
                    if(string.IsNullOrWhiteSpace(strDetails))
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请输入派发的任务。')</script>");
                        return; 
                    }
                    strDetails = "发布任务：" + strDetails;
                    // For a dispatch, the caller's text is passed to Ins as its staffid argument
                    // and is not appended to the details.
                    staffid = strMessage;
                    break;
                case "维修中": //维修人员接受
                    if (string.IsNullOrEmpty(rblManagerlist_add.SelectedValue))
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请选择维修人员')</script>");
                        return;
                    }
                    // Accepting a repair first records the chosen repair staff on the request. If
                    // that fails, no detail row is written.
                    trinfo = repairBLL.UpdateRepairMan(lbId.Text, rblManagerlist_add.SelectedItem.Value, rblManagerlist_add.SelectedItem.Text);
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                    strDetails = strDetails + strMessage;
                    break;
                case "完成": //维修人员反馈完成
                    strDetails = "处理完成，请及时作出评价。" + strDetails + strMessage;
                    break;
            }
            // Without an upload, Ins receives empty strings for both attachment values.
            string[] enclosure = { "", "", "", "" };
            if(!string.IsNullOrWhiteSpace(FileUpload1.FileName))
            {
                // UploadPic returns "OK" at index 0 on success and the error text at index 3 on
                // failure; on success, indexes 2 and 1 are passed on to Ins.
                enclosure = ls_class.UploadPic("wx",FileUpload1);
                if (!string.Equals(enclosure[0], "OK", StringComparison.Ordinal))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + enclosure[3] + "')</script>");
                    return;
                }
            }
            // lbId holds the numeric request id taken from the grid; it is parsed with mg's
            // culture.
            trinfo = WX_RepairdetailsBLL.Ins(Convert.ToInt32(lbId.Text, mg.Cu()), mg.MgId, mg.MgName,strDetails, enclosure[2], enclosure[1], staffid);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            detailsSaved = true;
        }
        /// <summary>
        /// Runs only after a saved detail row. It writes the new state only when it differs from
        /// the one shown, then records the current user as manager if someone else held the
        /// request. A failed state update returns before the manager check.
        /// </summary>
        private void UpdateStateManager()
        {
            if (lbState.Text != rbl2.SelectedValue)
            {
                trinfo = repairBLL.UpdateRepairState(lbId.Text, rbl2.SelectedValue);
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
                // Keeps lbState in line with the stored state, so a second submit with the same
                // value skips the update.
                lbState.Text = rbl2.SelectedValue;
            }
            if (lbManagerid.Text != mg.MgId)
            {
                trinfo = repairBLL.UpdateRepairManage(lbId.Text, mg.MgId, mg.MgName);
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
            }
        }
        /// <summary>
        /// Sends notices to the applicant over each ticked channel and joins the channel results.
        /// "完成" uses the evaluation templates for email and SMS; other states use the processing
        /// templates with the state and task text.
        /// </summary>
        private string SendMessage()
        {
            if (Session["mg"]==null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            StringBuilder strMessage=new StringBuilder();
            if (string.Equals(rbl2.Text, "完成", StringComparison.Ordinal))
            {
                if (cbEmail.Checked)
                {
                    strMessage.Append(wx_class.SendEmailEvaluate(lbStaffname.Text, lbEmail.Text.Trim()));
                }
                if (cbSMS.Checked)
                {
                    strMessage.Append(wx_class.SendSmsEvaluate(lbStaffname.Text, lbSMS.Text.Trim()));
                }
                if (cbChat.Checked)
                {
                    strMessage.Append(wx_class.SendWechatProssing(lbStaffname.Text, lbChat.Text, lbTrouble.Text.Trim(), lbDate.Text, mg.MgName, tb_Trouble.Text.Trim(), rbl2.SelectedValue));
                }
            }
            else
            {
                if (cbEmail.Checked)
                {
                    strMessage.Append(wx_class.SendEmailProssing(lbStaffname.Text, lbEmail.Text.Trim(), rbl2.Text, tb_Trouble.Text.Trim(), mg.MgName));
                }
                if (cbSMS.Checked)
                {
                    strMessage.Append(wx_class.SendSmsProssing(mg.MgName, lbSMS.Text.Trim(), rbl2.Text, tb_Trouble.Text.Trim()));
                }
                if (cbChat.Checked)
                {
                    strMessage.Append(wx_class.SendWechatProssing(lbStaffname.Text, lbChat.Text, lbTrouble.Text.Trim(), lbDate.Text, mg.MgName, tb_Trouble.Text.Trim(), rbl2.SelectedValue));
                }
            }
            // Trailing "、" characters are stripped so the result fits into sentences such as "
            // 已通过…方式给申请人发送通知".
            return strMessage.ToString().TrimEnd('、');
        }
        /// <summary>
        /// Notifies one repair staff member through the enabled message types in table order. It
        /// stops at the first channel whose result is not blank and returns that result, or a blank
        /// string if no channel produced one.
        /// </summary>
        private string SendMessageRepairMan(string strStaffid)
        {
            string strMessage = "";
            dsinfo = messagetypeBLL.SelectMessageType();
            if (dsinfo.StrException == null && dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                var arrMessageType = dsinfo.Ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("messagetype")).ToArray();
                foreach (string MessageType in arrMessageType)
                {
                    switch (MessageType)
                    {
                        case "邮件":
                            strMessage = wx_class.SendEmailRepairMan(strStaffid,rbl2.Text,tb_Trouble.Text.Trim(), Session["company"].ToString(),lbId.Text);
                            break;
                        case "短信":
                            strMessage = wx_class.SendSmsRepairMan(strStaffid, tb_Trouble.Text.Trim(), lbId.Text);
                            break;
                        case "微信":
                            // WeChat needs the staff member's openid, so it is looked up
                            // separately; if there is no openid this type is skipped.
                            GARTATRO.Model.DataSetInfo staffinfo = staffBLL.GetStaffStaffId(strStaffid);
                            if (staffinfo.StrException == null && staffinfo.Ds.Tables[0].Rows.Count > 0 && !string.IsNullOrWhiteSpace(staffinfo.Ds.Tables[0].Rows[0]["openid"].ToString()))
                            {
                                strMessage = wx_class.SendWechatRepairMan(staffinfo.Ds.Tables[0].Rows[0]["openid"].ToString(), tb_Trouble.Text.Trim(), lbId.Text);
                            }
                            break;
                    }
                    if (!string.IsNullOrWhiteSpace(strMessage))
                    {
                        break;
                    }
                }
            }
            return strMessage;
        }
        /// <summary>
        /// Performs the state change chosen in rbl2: notify, record, then update state and manager.
        /// The notifications are sent before InsRepairDetails runs, so a later failure there leaves
        /// notices sent but no detail row and no state change.
        /// </summary>
        protected void BtNextClick(object sender, EventArgs e)
        {
            string message = "";
            switch (rbl2.SelectedValue)
            {
                // An empty SelectedValue means no option in rbl2 is chosen.
                case "":
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请选择处理状态')</script>");
                    return;
                case "处理中":
                    message = SendMessage();
                    if (!string.IsNullOrWhiteSpace(message))
                    {
                        message = " 已通过" + message + "方式给申请人发送通知";
                    }
                    InsRepairDetails(message);
                    break;
                case "派发中":
                    if (string.IsNullOrWhiteSpace(tb_Trouble.Text))
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填写工作任务')</script>");
                        return; 
                    }
                // Builds entries of the form "name(channel)、" for each selected repair staff
                // member whose notice succeeded; people whose notice failed are left out of the
                // summary.
                var strDistribution = new StringBuilder();
                    for (int i = 0; i < cblManagerlist_add.Items.Count; i++)
                    {
                            if (cblManagerlist_add.Items[i].Selected)
                            {
                                message = SendMessageRepairMan(cblManagerlist_add.Items[i].Value);
                                if (!string.IsNullOrWhiteSpace(message))
                                {
                                    strDistribution.Append(cblManagerlist_add.Items[i].Text + "(" + message + ")、");
                                }
                            }
                    }
                    // The warning only reports that no notice went out; the detail row is still
                    // written below, with message holding the last blank result from the loop.
                    if (string.IsNullOrWhiteSpace(strDistribution.ToString()))
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('任务已发布，但通知维修人未成功')</script>");
                    }
                    if (!string.IsNullOrWhiteSpace(strDistribution.ToString()))
                    {
                        message = " 任务已发布给：" + strDistribution.ToString().TrimEnd('、');
                    }
                    InsRepairDetails(message);
                    break;
                case "维修中":  //维修人员接受
                    if (rblManagerlist_add.SelectedItem == null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请选择维修人员')</script>");
                        return;
                    }
                    // The single chosen repair staff member is notified first, then the applicant
                    // via SendMessage; both outcomes are joined into one detail text.
                    message = SendMessageRepairMan(rblManagerlist_add.SelectedItem.Value);
                    if (string.IsNullOrWhiteSpace(message))
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('任务已分配，但通知维修人未成功')</script>");
                    }
                        if (!string.IsNullOrWhiteSpace(message))
                        {
                            message = " 该任务已经分配给" + rblManagerlist_add.SelectedItem.Text + "，已通过" + message + "发送通知";
                        }
                        else
                        {
                            message = " 该任务已经分配给" + rblManagerlist_add.SelectedItem.Text + "，但通知维修人未成功";
                        }
                        var strMessage2 = SendMessage();
                        if (!string.IsNullOrWhiteSpace(strMessage2))
                        {
                            message = message + "；已通过" + strMessage2 + "方式给申请人发送通知";
                        }
                        InsRepairDetails(message);
                    break;
                case "完成":  //维修人员反馈完成
                    message = SendMessage();
                    if (!string.IsNullOrWhiteSpace(message))
                    {
                        message = " 已通过" + message + "方式给申请人发送通知";
                    }
                    InsRepairDetails(message);
                    break;
            }
            // Stops here when InsRepairDetails returned early, so a failed upload or a missing
            // choice leaves the state and manager unchanged.
            if (!detailsSaved) return;
            UpdateStateManager();
            // After "完成" only the dialog is closed on the client; the grid is not reloaded here.
            if (string.Equals(rbl2.SelectedValue, "完成", StringComparison.Ordinal))
            {
                Literal1.Text = "<script language='javascript'>btnclose();</script>";
            }
            else
            {
                // Rebuilds rbl2 with the options for the new state, in the same way as
                // GridView2SelectedIndexChanging.
                switch (rbl2.SelectedValue)
                {
                    case "处理中":
                        rbl2.Items.Clear();
                        rbl2.Items.Add("处理中");
                        rbl2.Items.Add("派发中");
                        rbl2.Items.Add("维修中");
                        rbl2.Items.Add("完成");
                        break;
                    case "派发中":
                        rbl2.Items.Clear();
                        rbl2.Items.Add("处理中");
                        rbl2.Items.Add("派发中");
                        rbl2.Items.Add("维修中");
                        rbl2.Items.Add("完成");
                        break;
                     case "维修中"://维修人员接受
                         rbl2.Items.Clear();
                        rbl2.Items.Add("处理中");
                        rbl2.Items.Add("维修中");
                        rbl2.Items.Add("完成");
                        break;
                    case "维修完成"://维修人员反馈完成
                        rbl2.Items.Clear();
                        rbl2.Items.Add("处理中");
                        rbl2.Items.Add("完成");
                        break;
                }
                // Hides all edit and notification controls so the next step starts from a clean
                // dialog.
                tb_Trouble.Text = "";
                plEdit.Visible = false;
                lbManagerlist_add.Visible = false;
                cblManagerlist_add.Visible = false;
                rblManagerlist_add.Visible = false;
                cbEmail.Visible = false;
                cbSMS.Visible = false;
                cbChat.Visible = false;
                if(rbl2.SelectedValue=="处理中")
                {
                    ViewDetails();
                }
                else
                {
                    Back();
                }
            }
        }
        /// <summary>
        /// The manager filter applies only to the "维修中" and "维修完成" list filters. It is reset to
        /// "所有" on every change, so a hidden filter cannot narrow the results.
        /// </summary>
        protected void Rbl1SelectedIndexChanged(object sender, EventArgs e)
        {
            if(string.Equals(rbl1.SelectedValue, "维修中", StringComparison.Ordinal) ||
               string.Equals(rbl1.SelectedValue, "维修完成", StringComparison.Ordinal))
            {
                lbManagerlist.Visible = true;
                ddlManagerlist.Visible = true;
            }
            else
            {
                lbManagerlist.Visible = false;
                ddlManagerlist.Visible = false;
            }
            ddlManagerlist.SelectedValue = "所有";
            ViewList();
        }
        protected void GridView2RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Problem text longer than 30 characters is cut to 30 plus "..." and the full text
                // goes into the row tooltip; for example, a 45-character text shows 30 characters
                // plus "...".
                var lbTrouble = (LinkButton)e.Row.Cells[5].FindControl("LinkButton_Trouble");
               
                if (lbTrouble.Text.Length > 30)
                {
                    e.Row.ToolTip = lbTrouble.Text;
                    lbTrouble.Text = lbTrouble.Text.Substring(0, 30) + "...";
                }
                
                e.Row.Cells[5].Attributes.Add("style", "text-align:left");
                // The old background colour is saved in a page-wide script variable c, and
                // onmouseout restores it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                // Row.Parent.Parent is the GridView, so a click anywhere on the row posts back
                // "Select$index" and raises GridView2SelectedIndexChanging.
                e.Row.Attributes["OnClick"] = ClientScript.GetPostBackEventReference(e.Row.Parent.Parent, "Select$" + e.Row.RowIndex);
                var lbUpdate = (Label)e.Row.FindControl("lbUpdate");
                var lbNew = (Label)e.Row.FindControl("lbNew");
                var lbupstaffid = (Label)e.Row.FindControl("lbupstaffid");
                if (!string.IsNullOrWhiteSpace(lbUpdate.Text))
                {
                    try
                    {
                        // The "new" marker shows when the last update is less than two days old
                        // and was made by the applicant in cell 1; for example, an update 36 hours
                        // ago by that applicant shows it.
                        var ts = (DateTime.Now - Convert.ToDateTime(lbUpdate.Text.Trim(), mg.Cu()));
                        if (ts.TotalDays < 2 && lbupstaffid.Text == e.Row.Cells[1].Text.Trim())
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

        /// <summary>
        /// Shows the controls needed for the chosen target state. Processing and completion show
        /// the text panel and notification options; dispatch prefills the task with the problem
        /// text and shows the multi-pick staff list; accepting a repair shows the single-pick list
        /// instead of the text panel.
        /// </summary>
        protected void Rbl2SelectedIndexChanged(object sender, EventArgs e)
        {
            tb_Trouble.Text = "";
            switch (rbl2.SelectedValue)
            {
                case "处理中":
                    plEdit.Visible = true;
                    cblManagerlist_add.Visible = false;
                    lbManagerlist_add.Visible = false;
                    rblManagerlist_add.Visible = false;
                    ViewMessage(lbStaffid.Text.Trim());
                    break;
                case "派发中":
                    tb_Trouble.Text =lbTrouble.Text;
                    plEdit.Visible = true;
                    cblManagerlist_add.Visible = true;
                    lbManagerlist_add.Visible = true;
                    rblManagerlist_add.Visible = false;
                    break;
                case "维修中":
                    plEdit.Visible = false;
                    lbManagerlist_add.Visible = true;
                    rblManagerlist_add.Visible = true;
                    cblManagerlist_add.Visible = false;
                    ViewMessage(lbStaffid.Text.Trim());
                    break;
                case "完成":
                    plEdit.Visible = true;
                    cblManagerlist_add.Visible = false;
                    lbManagerlist_add.Visible = false;
                    rblManagerlist_add.Visible = false;
                    ViewMessage(lbStaffid.Text.Trim());
                    break;
            }
        }

        /// <summary>
        /// Each detail row shows its picture through /share/img.aspx when both the folder and file
        /// labels are filled; otherwise the image is hidden.
        /// </summary>
        protected void DataList1ItemDataBound(object sender, DataListItemEventArgs e)
        {
            var folder = (Label)e.Item.FindControl("folder");
            var attachment = (Label)e.Item.FindControl("attachment");
            var image1 = (Image)e.Item.FindControl("Image1");
            if (!string.IsNullOrWhiteSpace(folder.Text) && !string.IsNullOrWhiteSpace(attachment.Text))
            {
                image1.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "wx\\" + folder.Text + "\\"
                       + attachment.Text);
            }
            else
            {
                image1.Visible = false;
            }
        }
    }
}
