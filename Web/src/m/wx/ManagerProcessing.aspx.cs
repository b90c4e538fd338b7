/*
 * Serves a mobile Web Forms page where business staff work through repair requests. They filter
 * and list requests, open one, choose its next state, notify the applicant or repair staff, and
 * record a processing detail. The opened request lives in hidden labels (lbId, lbState, lbStaffid
 * and others), which keep it across postbacks. The usual order is: DataList1ItemCommand loads a
 * row and offers the allowed next states, Rbl2SelectedIndexChanged shows the inputs for the chosen
 * state, and BtNextClick sends notices, saves the detail and only then updates state and handler.
 * The dsinfo and trinfo fields are scratch results that each query overwrites.
 */
using System;
using System.Data;
using System.Linq;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Web.m.wx
{
    public partial class ManagerProcessing : System.Web.UI.Page
    {
        private readonly LsClass ls_class = new LsClass();
        private readonly WxClass wx_class = new WxClass();
        private readonly WeChatGetUserIdOpen WeChatGetUserIdOpen = new WeChatGetUserIdOpen();
        private readonly GARTATRO.BLL.LSMessageType messagetypeBLL = new GARTATRO.BLL.LSMessageType();
        private readonly WX.BLL.WXRepairDetails WX_RepairdetailsBLL = new WX.BLL.WXRepairDetails();
        private readonly GARTATRO.BLL.LSStaff staffBLL = new GARTATRO.BLL.LSStaff();
        /// <summary>
        /// Holds the result of the latest update call; each write overwrites it and reads its
        /// StrException right after.
        /// </summary>
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        /// <summary>
        /// Holds the latest query result and is shared by every method, so ViewMessage or
        /// ViewDetails replaces whatever an earlier call left here.
        /// </summary>
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        /// <summary>
        /// Starts empty on each request and is replaced from Session["mg"] only by Page_Load,
        /// InsRepairDetails and SendMessage.
        /// </summary>
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        private readonly WX.BLL.WXRepair repairBLL = new WX.BLL.WXRepair();
        private readonly WX.BLL.WXSystem wxsystemBLL = new WX.BLL.WXSystem();
        private readonly LsClass LsC = new LsClass();
        /// <summary>
        /// Set by InsRepairDetails only after the detail row is written; BtNextClick returns early
        /// when it is false, so state and handler never change unless a detail was recorded.
        /// </summary>
        private bool detailsSaved;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Controls keep their items and values in view state, so lookups, binding and the
            // initial list run only on the first request.
            if (Page.IsPostBack) return;

            if (null == Session["mg"] || null == Session["company"])
            {
                // Response.Redirect(string) ends the response, so code below never runs without
                // both session values.
                Response.Redirect("/m/Default.aspx");
            }

            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Any staff whose category is not "业务人员" is sent to the main menu instead of this
            // page.
            if (wxsystemBLL.GetStaffCategory(mg.MgId) != "业务人员")
            {
                Response.Redirect("/m/Main.aspx");
                return;
            }

            lbbiaoti.Text = Session["company"] + "网上报修系统";

            LsC.SetDepAll(ddlDepartment);

            // One query of repair staff feeds the filter drop-down and both assignment lists, with
            // name as text and staffid as value.
            dsinfo = wxsystemBLL.SelectRepairManCategory("维修人员");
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

            // Every repair staff member starts ticked, so dispatching with no changes notifies all
            // of them.
            for (int i = 0; i < cblManagerlist_add.Items.Count; i++)
            {
                cblManagerlist_add.Items[i].Selected = true;
            }

            // Items.Insert(0, string) makes an item whose text and value are both "所有"; ViewList
            // passes that value through as the "no filter" choice, and Rbl1SelectedIndexChanged
            // selects it by value.
            ddlManagerlist.Items.Insert(0, "所有");

            ViewList();
        }

        /// <summary>
        /// Reloads the request list from the department, applicant text, state and repair-man
        /// filters, then shows the row count. It is called after every filter change and after
        /// returning from the edit panel.
        /// </summary>
        private void ViewList()
        {
            dsinfo = repairBLL.SelectRepair(ddlDepartment.Text, tbStaff.Text.Trim(), rbl1.Text, ddlManagerlist.SelectedValue);
            if (dsinfo.StrException != null)
            {
                // JavaScriptStringEncode escapes quotes and line breaks so the error text stays
                // inside the single-quoted alert argument.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }

            DataList1.DataSource = dsinfo.Ds;
            DataList1.DataBind();

            // An empty table shows the "no records" text instead of a count.
            if (dsinfo.Ds.Tables[0].Rows.Count == 0)
            {
                lbInfo.Text = "未查到记录。";
            }
            else
            {
                lbInfo.Text = "共查到" + dsinfo.Ds.Tables[0].Rows.Count.ToString(mg.Cu()) + "条记录。";
            }
        }

        /// <summary>
        /// Loads the processing history of the opened request into DataList2. It does nothing while
        /// lbId is blank, which is the case after BackList clears it.
        /// </summary>
        private void ViewDetails()
        {
            if (!string.IsNullOrWhiteSpace(lbId.Text))
            {
                dsinfo = WX_RepairdetailsBLL.Select(lbId.Text.Trim());//获取处理详情
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                    return;
                }

                DataList2.DataSource = dsinfo.Ds;
                DataList2.DataBind();
            }
        }

        /// <summary>
        /// Copies the clicked row's labels into the edit panel's hidden labels, shows its
        /// attachment, offers the next states allowed from the current one, and switches from the
        /// list panel to the edit panel. The labels written here are what every later handler
        /// reads.
        /// </summary>
        protected void DataList1ItemCommand(object source, DataListCommandEventArgs e)
        {
            lbId.Text = ((Label)e.Item.FindControl("Labela1")).Text;
            lbDate.Text = ((Label)e.Item.FindControl("Label7")).Text;
            lbTrouble.Text = ((Label)e.Item.FindControl("Label8")).Text;
            lbStaffid.Text = ((Label)e.Item.FindControl("Label12")).Text;
            lbStaffname.Text = ((Label)e.Item.FindControl("Label13")).Text;
            lbManagerid.Text = ((Label)e.Item.FindControl("managerid")).Text;
            lbRepairmanid.Text = ((Label)e.Item.FindControl("Label1")).Text;
            lbState.Text = ((Label)e.Item.FindControl("Label9")).Text;
            string folder = ((Label)e.Item.FindControl("folder")).Text;
            string attachment = ((Label)e.Item.FindControl("attachment")).Text;
            // Shows the image only when both folder and file name are present; otherwise a stale
            // image from an earlier row is hidden.
            if ((!string.IsNullOrWhiteSpace(folder)) && (!string.IsNullOrWhiteSpace(attachment)))
            {
                // The full path FileMappath() + "wx\" + folder + "\" + attachment is URL-encoded
                // as one query value; for example, folder "f1" and file "a.jpg" give a path ending
                // in wx\f1\a.jpg.
                Imagetitle.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "wx\\" + folder + "\\" + attachment);
                Imagetitle.Visible = true;
            }
            else
            {
                Imagetitle.Visible = false;
            }

            // Cleared first so options from a previously opened request don't remain.
            rbl2.Items.Clear();

            switch (lbState.Text)
            {
                // A new request can only move to "处理中". That option is preselected and the
                // applicant's channels are loaded, so the handler can reply at once.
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
                    
                    // For states past the first, no input panel shows until a next state is picked
                    // in rbl2.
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

                // Here the offered choices are only "处理中" and "完成".
                case "维修完成":
                    rbl2.Items.Add("处理中");
                    rbl2.Items.Add("完成");

                    plEdit.Visible = false;
                    break;
            }

            ViewDetails();

            // The list panel is hidden while editing; BackList reverses this.
            Panelview.Visible = false;
            PanelEdit.Visible = true;
        }

        /// <summary>
        /// Shows a notice checkbox only for channels that appear in the message-type table and for
        /// which the applicant has a contact value. All checkboxes and contact labels are reset
        /// first, so nothing from a previous applicant remains. It returns early, leaving all
        /// hidden, when either query fails or the staff id matches no row.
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

            dsinfo = staffBLL.GetStaffStaffId(strStaffid);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // Email, phone and openid are copied only when non-blank; the labels stay ""
                // otherwise, which later keeps that channel hidden.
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

                dsinfo = messagetypeBLL.SelectMessageType();
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                    return;
                }
                // The first usable channel, in table order, is checked only when none is checked
                // yet. At most one default gets ticked.
                for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                {
                    switch (dsinfo.Ds.Tables[0].Rows[i]["messagetype"].ToString())
                    {
                        case "邮件":
                            if (!string.IsNullOrWhiteSpace(lbEmail.Text))
                            {
                                cbEmail.Visible = true;
                                if ((!cbEmail.Checked) && (!cbSMS.Checked) && (!cbChat.Checked))
                                {
                                    cbEmail.Checked = true;
                                }
                            }
                            break;

                        case "短信":
                            if (!string.IsNullOrWhiteSpace(lbSMS.Text))
                            {
                                cbSMS.Visible = true;
                                if ((!cbEmail.Checked) && (!cbSMS.Checked) && (!cbChat.Checked))
                                {
                                    cbSMS.Checked = true;
                                }
                            }
                            break;

                        case "微信":
                            // WeChat also needs the openid to report subscription as "1", since a
                            // notice can't reach an unsubscribed user.
                            if ((!string.IsNullOrWhiteSpace(lbChat.Text)) && (WeChatGetUserIdOpen.GetSubscribe(lbChat.Text) == "1"))
                            {
                                cbChat.Visible = true;
                                if ((!cbEmail.Checked) && (!cbSMS.Checked) && (!cbChat.Checked))
                                {
                                    cbChat.Checked = true;
                                }
                            }
                            break;
                    }
                }
            }
        }

        protected void BtnQuery2Click(object sender, EventArgs e)
        {
            ViewList();
        }

        protected void BtBackClick(object sender, EventArgs e)
        {
            BackList();
        }

        private void BackList()
        {
            Panelview.Visible = true;
            PanelEdit.Visible = false;
            //编辑区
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

            DataList1.DataSource = null;//清空数据
            DataList1.DataBind();

            ViewList();
        }

        /// <summary>
        /// Builds the detail text for the chosen state, uploads an optional picture, and inserts
        /// one detail row for the opened request. Any validation or save failure shows an alert and
        /// leaves detailsSaved false. strMessage is the notification summary built by BtNextClick.
        /// </summary>
        private void InsRepairDetails(string strMessage)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/Default.aspx");
                return;
            }

            mg = (GARTATRO.Model.Mg)Session["mg"];

            detailsSaved = false;
            string str_managerid = "";
            string str_trouble = tb_Trouble.Text.Trim();

            switch (rbl2.SelectedValue)
            {
                case "处理中":
                    // With no typed text, a default text is used so the detail is never just the
                    // notification summary.
                    if (string.IsNullOrWhiteSpace(str_trouble))
                    {
                        str_trouble = "正在处理。";
                    }
                    str_trouble = str_trouble + strMessage;
                    break;

                case "派发中":
                    // Dispatch needs a task description and returns without saving when it is
                    // blank.
                    if (string.IsNullOrWhiteSpace(str_trouble))
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请输入派发的任务。')</script>");
                        return;
                    }
                    str_trouble = "发布任务：" + str_trouble;
                    // For dispatch the notification summary is also passed to Ins as its last
                    // argument; other states pass "".
                    str_managerid = strMessage;
                    break;

                case "维修中":
                    // The repair man is written to the request before the detail row; if that
                    // update fails, nothing is saved.
                    if (string.IsNullOrEmpty(rblManagerlist_add.SelectedValue))
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请选择维修人员')</script>");
                        return;
                    }

                    trinfo = repairBLL.UpdateRepairMan(lbId.Text, rblManagerlist_add.SelectedItem.Value, rblManagerlist_add.SelectedItem.Text);
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                        return;
                    }
                    str_trouble = str_trouble + strMessage;
                    break;

                case "完成":
                    // For example, typed text "换了灯泡" plus summary " 已通过邮件方式给申请人发送通知" gives
                    // "处理完成，请及时作出评价。换了灯泡 已通过邮件方式给申请人发送通知".
                    str_trouble = "处理完成，请及时作出评价。" + str_trouble + strMessage;
                    break;
            }

            #region 图片
            // Without an upload, the empty strings are stored as the picture fields.
            string[] picinfo = new string[4] { "", "", "", "" };
            if (!string.IsNullOrWhiteSpace(FileUpload1.FileName))
            {
                picinfo = ls_class.UploadPic("wx", FileUpload1);
                // Element 0 is the upload status and element 3 the error text; on success,
                // elements 2 and 1 are passed to Ins as the stored file values.
                if (picinfo[0] != "OK")
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(picinfo[3]) + "')</script>");
                    return;
                }
            }
            #endregion 图片

            // Convert.ToInt32 throws on a non-numeric lbId, which can only be set by
            // DataList1ItemCommand.
            trinfo = WX_RepairdetailsBLL.Ins(Convert.ToInt32(lbId.Text, mg.Cu()), mg.MgId, mg.MgName, str_trouble, picinfo[2], picinfo[1], str_managerid);

            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            detailsSaved = true;
        }

        /// <summary>
        /// Writes the new state only when it differs from lbState, then records the current user as
        /// handler when someone else was. lbState is updated after a successful write so the next
        /// comparison uses the saved state. A state-update failure returns before the handler is
        /// checked.
        /// </summary>
        private void UpdateStateManager()
        {
            if (lbState.Text != rbl2.SelectedValue)
            {
                trinfo = repairBLL.UpdateRepairState(lbId.Text, rbl2.SelectedValue);//维修状态
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                    return;
                }
                lbState.Text = rbl2.SelectedValue;
            }
            if (lbManagerid.Text != mg.MgId)
            {
                trinfo = repairBLL.UpdateRepairManage(lbId.Text, mg.MgId, mg.MgName);// 经办人
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                    return;
                }
            }
        }

        /// <summary>
        /// Sends the applicant a notice on each ticked channel and joins the results of all
        /// channels. rbl2.Text is the selected value, since ListControl.Text returns SelectedValue.
        /// The result is "" when no channel is ticked.
        /// </summary>
        private string SendMessage()//通知申请人
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/Default.aspx");
                return "";
            }

            mg = (GARTATRO.Model.Mg)Session["mg"];

            System.Text.StringBuilder all = new System.Text.StringBuilder();

            if (cbEmail.Checked == true)
            {
                all.Append(wx_class.SendEmailProssing(lbStaffname.Text, lbEmail.Text.Trim(), rbl2.Text, tb_Trouble.Text.Trim(), mg.MgName));
            }

            if (cbSMS.Checked == true)
            {
                all.Append(wx_class.SendSmsProssing(mg.MgName, lbSMS.Text.Trim(), rbl2.Text, tb_Trouble.Text.Trim()));
            }

            if (cbChat.Checked == true)
            {
                all.Append(wx_class.SendWechatProssing(lbStaffname.Text, lbChat.Text, lbTrouble.Text.Trim(), lbDate.Text, mg.MgName, tb_Trouble.Text.Trim(), rbl2.SelectedValue));
            }

            // TrimEnd drops any trailing '、' separators from the joined results, so the caller can
            // wrap them in a sentence.
            return all.ToString().TrimEnd('、');
        }


        /// <summary>
        /// Notifies one repair staff member, trying channels in message-type table order and
        /// stopping at the first that returns a non-blank result. At most one channel result is
        /// returned, and "" means either no channel succeeded or the type query failed. WeChat is
        /// tried only when the staff row has an openid.
        /// </summary>
        private string SendMessageRepairMan(string strStaffid)//通知维修人维修
        {
            string strresult = "";

            dsinfo = messagetypeBLL.SelectMessageType();
            if (dsinfo.StrException == null && dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                foreach (var item in dsinfo.Ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("messagetype")).ToArray())
                {
                    switch (item)
                    {
                        case "邮件":
                            strresult = wx_class.SendEmailRepairMan(strStaffid, rbl2.Text, tb_Trouble.Text.Trim(), Session["company"].ToString(), lbId.Text);
                            break;

                        case "短信":
                            strresult = wx_class.SendSmsRepairMan(strStaffid, tb_Trouble.Text.Trim(), lbId.Text);
                            break;

                        case "微信":
                            GARTATRO.Model.DataSetInfo staffinfo = staffBLL.GetStaffStaffId(strStaffid);
                            if (staffinfo.StrException == null && staffinfo.Ds.Tables[0].Rows.Count > 0 && !string.IsNullOrWhiteSpace(staffinfo.Ds.Tables[0].Rows[0]["openid"].ToString()))
                            {
                                strresult = wx_class.SendWechatRepairMan(staffinfo.Ds.Tables[0].Rows[0]["openid"].ToString(), tb_Trouble.Text.Trim(), lbId.Text);
                            }
                            break;
                    }
                    // Because strresult is only replaced by a call that ran, a WeChat entry
                    // skipped for lack of an openid keeps the earlier blank result and the loop
                    // moves on.
                    if (!string.IsNullOrWhiteSpace(strresult)) break;
                }
            }
            return strresult;
        }

        /// <summary>
        /// Carries out the chosen next state: sends notices, saves the detail through
        /// InsRepairDetails, and then, only if saved, updates state and handler. Notices go out
        /// before the save, so a failed save leaves them sent while state stays as it was.
        /// </summary>
        protected void BtNextClick(object sender, EventArgs e)
        {
            string message = "";

            switch (rbl2.SelectedValue)
            {
                // SelectedValue is "" when no radio item is selected.
                case "":
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请选择处理状态')</script>");
                    return;

                case "处理中":
                    message = SendMessage();
                    if (!string.IsNullOrWhiteSpace(message))
                    {
                        message = " 已通过" + message + "方式给申请人发送通知";
                    }
                    InsRepairDetails(message);//维修明细
                    break;

                case "派发中":
                    if (string.IsNullOrWhiteSpace(tb_Trouble.Text))
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填写工作任务')</script>");
                        return;
                    }

                    System.Text.StringBuilder str = new System.Text.StringBuilder();
                    // Each ticked staff member is notified separately; for example, if A returns
                    // "邮件" and B returns "", str becomes "A(邮件)、" and message becomes " 任务已发布给：A".
                    for (int i = 0; i < cblManagerlist_add.Items.Count; i++)
                    {
                        if (cblManagerlist_add.Items[i].Selected)
                        {
                            message = SendMessageRepairMan(cblManagerlist_add.Items[i].Value);
                            if (!string.IsNullOrWhiteSpace(message))
                            {
                                str.Append(cblManagerlist_add.Items[i].Text + "(" + message + ")、");
                            }
                        }
                    }

                    if (string.IsNullOrWhiteSpace(str.ToString()))
                    {
                        // The alert reports the failed notices, but the detail row is still saved
                        // with the last blank result as its summary.
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('任务已发布，但通知维修人未成功')</script>");
                    }

                    if (!string.IsNullOrWhiteSpace(str.ToString()))
                    {
                        message = " 任务已发布给：" + str.ToString().TrimEnd('、');
                    }

                    InsRepairDetails(message);//维修明细
                    break;

                case "维修中":
                    // This check and the one in InsRepairDetails both stop an assignment with no
                    // repair man selected.
                    if (rblManagerlist_add.SelectedItem == null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请选择维修人员')</script>");
                        return;
                    }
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

                    // The applicant is also notified, and both outcomes are joined with "；" in the
                    // stored detail.
                    string message_p = SendMessage();
                    if (!string.IsNullOrWhiteSpace(message_p))
                    {
                        message = message + "；已通过" + message_p + "方式给申请人发送通知";
                    }

                    InsRepairDetails(message);//维修明细
                    break;

                case "完成":
                    message = SendMessage();
                    if (!string.IsNullOrWhiteSpace(message))
                    {
                        message = " 已通过" + message + "方式给申请人发送通知";
                    }
                    InsRepairDetails(message);//维修明细
                    break;
            }

            // Stops here when validation, upload or the insert failed, leaving the state and the
            // form as they were.
            if (!detailsSaved) return;

            UpdateStateManager();

            // A finished request closes the edit panel and reloads the list instead of staying
            // open.
            if (rbl2.SelectedValue == "完成")
            {
                BackList();
                return;
            }

            // Rebuilds the choices for the state just saved, the same as DataList1ItemCommand does
            // when a row is opened. No item is selected afterwards, so the next submit must pick
            // one.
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

                case "维修中":
                    rbl2.Items.Clear();
                    rbl2.Items.Add("处理中");
                    rbl2.Items.Add("维修中");
                    rbl2.Items.Add("完成");
                    break;

                case "维修完成":
                    rbl2.Items.Clear();
                    rbl2.Items.Add("处理中");
                    rbl2.Items.Add("完成");
                    break;
            }

            // Clears the typed text and hides inputs and channel boxes, so the next step starts
            // blank until a new state is picked.
            tb_Trouble.Text = "";

            plEdit.Visible = false;
            lbManagerlist_add.Visible = false;
            cblManagerlist_add.Visible = false;
            rblManagerlist_add.Visible = false;
            cbEmail.Visible = false;
            cbSMS.Visible = false;
            cbChat.Visible = false;

            ViewDetails();//刷新明细
        }

        /// <summary>
        /// Shows the repair-man filter only for states where a repair man is assigned, and resets
        /// it to "所有" so a hidden filter can't narrow the list.
        /// </summary>
        protected void Rbl1SelectedIndexChanged(object sender, EventArgs e)
        {
            if (rbl1.SelectedValue == "维修中" || rbl1.SelectedValue == "维修完成")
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

        /// <summary>
        /// Shows the "new" marker on a list row when its last update is under two days old and the
        /// updater id equals the row's Label12 id. For example, an update 36 hours ago gives
        /// TotalDays 1.5, so the marker shows. An unparseable date is caught and ignored, so the
        /// marker stays as the markup sets it.
        /// </summary>
        protected void DataList1ItemDataBound(object sender, DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lbUpdate = (Label)e.Item.FindControl("lbUpdate");
                Label lbNew = (Label)e.Item.FindControl("lbNew");
                Label lbupstaffid = (Label)e.Item.FindControl("lbupstaffid");
                if (!string.IsNullOrWhiteSpace(lbUpdate.Text))
                {
                    try
                    {
                        if ((DateTime.Now - Convert.ToDateTime(lbUpdate.Text.Trim(), mg.Cu())).TotalDays < 2 && lbupstaffid.Text == ((Label)e.Item.FindControl("Label12")).Text)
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
        /// Shows the inputs that BtNextClick needs for the picked state. The typed text is cleared
        /// first.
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
                    // Dispatch pre-fills the task text with the applicant's trouble description
                    // and shows the ticked staff list.
                    tb_Trouble.Text = lbTrouble.Text;
                    plEdit.Visible = true;
                    cblManagerlist_add.Visible = true;
                    lbManagerlist_add.Visible = true;
                    rblManagerlist_add.Visible = false;
                    break;

                case "维修中":
                    // Assignment shows the single-choice repair-man list; the applicant's channels
                    // are loaded, as they are also notified.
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

        protected void ImgBHomeClick(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            Response.Redirect("/m/Main.aspx");
        }

        protected void ImgBExitClick(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            // The whole session is cleared before going to the login page, so Page_Load's session
            // check fails on the next visit.
            Session.RemoveAll();
            Response.Redirect("/m/Default.aspx");
        }

        /// <summary>
        /// Builds each history row's picture URL the same way as the title image, and hides the
        /// image when the row has no attachment.
        /// </summary>
        protected void DataList2_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            Label folder = (Label)e.Item.FindControl("folder");
            Label attachment = (Label)e.Item.FindControl("attachment");
            Image Image1 = (Image)e.Item.FindControl("Image1");

            if ((!string.IsNullOrWhiteSpace(folder.Text)) && (!string.IsNullOrWhiteSpace(attachment.Text)))
            {
                Image1.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "wx\\" + folder.Text + "\\" + attachment.Text);
            }
            else
            {
                Image1.Visible = false;
            }
        }
    }
}
