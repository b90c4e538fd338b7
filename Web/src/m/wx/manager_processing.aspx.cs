/*
 * Lets staff whose category is "业务人员" work through repair requests. They filter a list of
 * requests, open one in an edit panel, and move it through 处理中, 派发中, 维修中 and 完成. Page_Load fills
 * the filters and calls viewList. DataList1_ItemCommand copies the chosen row into labels and
 * offers the next states, and rbl2_SelectedIndexChanged shows the inputs for the picked state.
 * btNext_Click sends notifications and then calls insRepairdetails to write a history entry; only
 * if that succeeds does update_state_manager save the state and handler. Between postbacks the
 * open request lives in label texts such as lbId and lbState, and detailsFailed links
 * insRepairdetails to btNext_Click.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using WX.BLL;
using GARTATRO.Model;
using System.Text;
using System.Net.Mail;
using System.Data.SqlClient;
using System.Data.OleDb;

namespace Web.m.wx
{
    public partial class manager_processing : System.Web.UI.Page
    {
        ls_class ls_class = new ls_class();
        wx_class wx_class = new wx_class();
        WeChatGetUserIdOpen WeChatGetUserIdOpen = new WeChatGetUserIdOpen();
        GARTATRO.BLL.LS_Messagetype messagetypeBLL = new GARTATRO.BLL.LS_Messagetype();
        WX.BLL.WX_Repairdetails WX_RepairdetailsBLL = new WX.BLL.WX_Repairdetails();
        GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();
        /// <summary>
        /// trinfo and dsinfo are overwritten by most queries and updates on this page. Each caller
        /// checks strException right after its call, before the next call replaces the object.
        /// </summary>
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.BLL.LS_Departmentandpost departBLL = new GARTATRO.BLL.LS_Departmentandpost();
        /// <summary>
        /// A new page instance is built per request, so on a postback this field holds the session
        /// value only after Page_Load, insRepairdetails or sendmessage has reloaded it.
        /// update_state_manager relies on insRepairdetails having run first.
        /// </summary>
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        WX.BLL.WX_Repair repairBLL = new WX.BLL.WX_Repair();
        WX.BLL.WX_System wxsystemBLL = new WX.BLL.WX_System();
        lspublic lspub = new lspublic();
        /// <summary>
        /// insRepairdetails sets this to true on entry and back to false only after the history
        /// insert succeeds. Any early return therefore leaves it true, and btNext_Click stops
        /// before changing the request's state.
        /// </summary>
        private bool detailsFailed = false;

        /// <summary>
        /// 页面加载事件
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Setup runs on the first request only; later postbacks keep the bound lists and
            // selections.
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    // Response.Redirect(string) ends the response, so the cast below is not
                    // reached without a session value.
                    Response.Redirect("/m/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];
               
                // Only staff whose category is exactly "业务人员" stay on this page; everyone else is
                // sent to the main page.
                if (wx_class.getstaffcategory(mg.mgid)!="业务人员")
                {
                    Response.Redirect("/m/main.aspx");
                }
                lbbiaoti.Text = Session["company"].ToString() + "网上报修系统";
                
                //部门填充列表
                dsinfo = departBLL.selectdepartment();
                // If the department query fails, the alert is shown and the repairman lists and
                // the request list are not loaded on this request.
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                ddlDepartment.DataSource = dsinfo.ds.Tables[0];
                ddlDepartment.DataTextField = "department";
                ddlDepartment.DataBind();
                // "所有" is inserted after binding, so it becomes the first and default entry in the
                // department filter.
                ddlDepartment.Items.Insert(0, "所有");
                //维修人员
                dsinfo = wxsystemBLL.selectRepairman_category("维修人员");
                if (dsinfo.strException == null)
                {
                    ddlManagerlist.DataSource = dsinfo.ds.Tables[0];
                    ddlManagerlist.DataTextField = "staff";
                    ddlManagerlist.DataValueField = "staffid";
                    ddlManagerlist.DataBind();

                    rblManagerlist_add.DataSource = dsinfo.ds.Tables[0];
                    rblManagerlist_add.DataTextField = "staff";
                    rblManagerlist_add.DataValueField = "staffid";
                    rblManagerlist_add.DataBind();

                    cblManagerlist_add.DataSource = dsinfo.ds.Tables[0];
                    cblManagerlist_add.DataTextField = "staff";
                    cblManagerlist_add.DataValueField = "staffid";
                    cblManagerlist_add.DataBind();
                }
                // Every repairman starts checked, so dispatching notifies all of them unless some
                // are unticked. backlist restores this default.
                for (int i = 0; i < cblManagerlist_add.Items.Count; i++)
                {
                    cblManagerlist_add.Items[i].Selected = true;
                }
                // The inserted item has both text and value "所有", which rbl1_SelectedIndexChanged
                // selects by value to clear the repairman filter.
                ddlManagerlist.Items.Insert(0, "所有");//添加“所有”
                viewList();
            }
        }
        /// <summary>
        /// 查看维修列表
        /// </summary>
        private void viewList()
        {
            // Filters by department text, trimmed staff text, the selected state in rbl1, and the
            // selected repairman value. The "所有" entries are passed as they are.
            dsinfo = repairBLL.selectRepair(ddlDepartment.Text, tbStaff.Text.Trim(), rbl1.Text, ddlManagerlist.SelectedValue);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            DataList1.DataSource = dsinfo.ds;
            DataList1.DataBind();
            // With rows the label reads, for example, "共查到3条记录。" for three records.
            if (dsinfo.ds.Tables[0].Rows.Count == 0)
            {
                lbInfo.Text = "未查到记录。";
                return;
            }
            else
            {
                lbInfo.Text = "共查到" + dsinfo.ds.Tables[0].Rows.Count.ToString() + "条记录。";
            }
        }
        /// <summary>
        /// 查看维修历史
        /// </summary>
        private void viewdetails()
        {
            // Nothing is bound until a request has been opened and lbId holds its id; backlist
            // clears it again.
            if (lbId.Text.Trim()!="")
            {
                // The id text is parsed to an integer, so a non-numeric lbId throws here.
                dsinfo = WX_RepairdetailsBLL.selectRepairdetails(Convert.ToInt32(lbId.Text.Trim(), mg.cu()));
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                DataList2.DataSource = dsinfo.ds;
                DataList2.DataBind();
            }
        }
        /// <summary>
        /// 选择要处理的记录，进入处理界面
        /// </summary>
        protected void DataList1_ItemCommand(object source, DataListCommandEventArgs e)
        {
            // Copies the clicked row's hidden labels into the edit panel's labels. Later postbacks
            // read the open request from these labels rather than reloading it.
            lbId.Text = ((Label)e.Item.FindControl("Labela1")).Text;
            lbDate.Text = ((Label)e.Item.FindControl("Label7")).Text;
            lbTrouble.Text = ((Label)e.Item.FindControl("Label8")).Text;
            lbStaffid.Text = ((Label)e.Item.FindControl("Label12")).Text;
            lbStaffname.Text = ((Label)e.Item.FindControl("Label13")).Text;
            lbManagerid.Text = ((Label)e.Item.FindControl("managerid")).Text;
            lbRepairmanid.Text = ((Label)e.Item.FindControl("Label1")).Text;
            lbState.Text = ((Label)e.Item.FindControl("Label9")).Text;

            string fileaddress = ((Label)e.Item.FindControl("folder")).Text;
            string fileName = ((Label)e.Item.FindControl("attachment")).Text;
            if (!string.IsNullOrWhiteSpace(fileaddress) && !string.IsNullOrWhiteSpace(fileName))
            {
                // The image path is built from filemappath, then "wx\", the folder, a backslash
                // and the file name. The whole path is URL-encoded and passed to /share/img.aspx;
                // for folder "a" and file "b.jpg" the encoded value ends in "wx\a\b.jpg".
                Imagetitle.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() + "wx\\" + fileaddress + "\\" + fileName);
                Imagetitle.Visible = true;
            }
            else
            {
                Imagetitle.Visible = false;
            }


            // The options offered in rbl2 depend on the stored state. A state that matches no case
            // leaves rbl2 empty, so btNext_Click's "" case applies.
            rbl2.Items.Clear();
            switch (lbState.Text)
            {
                // A new request can only move to 处理中. It is preselected and the note panel is
                // opened at once, because no change event will fire for an option that is already
                // selected.
                case "已申请":
                    rbl2.Items.Add("处理中");
                    rbl2.Items[0].Selected = true;
                    plEdit.Visible = true;

                    cblManagerlist_add.Visible = false;
                    lbManagerlist_add.Visible = false;
                    rblManagerlist_add.Visible = false;

                    viewmessage(lbStaffid.Text.Trim());//提示通知保修人
                    break;
                case "处理中":
                    rbl2.Items.Add("处理中");
                    rbl2.Items.Add("派发中");
                    rbl2.Items.Add("维修中");
                    rbl2.Items.Add("完成");
                    // For requests already in progress the note panel stays hidden until an option
                    // is picked in rbl2, which triggers rbl2_SelectedIndexChanged.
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
            
            // Loads the history for the id just copied into lbId, then swaps the list panel for
            // the edit panel.
            viewdetails();
            Panelview.Visible = false;
            PanelEdit.Visible = true;
        }
        /// <summary>
        /// 对方是否可接受通知
        /// </summary>
        private void viewmessage(string strStaffid)
        {
            // Every channel is hidden and cleared first, so nothing from a previously opened
            // request carries over when the lookups below find nothing.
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
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // With no staff row all three checkboxes stay hidden, and the message-type query is
            // skipped.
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
                if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["openid"].ToString()))
                {
                    lbChat.Text = dsinfo.ds.Tables[0].Rows[0]["openid"].ToString();
                }

                //是否设置
                dsinfo = messagetypeBLL.selectmessagetype();
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                {
                    switch (dsinfo.ds.Tables[0].Rows[i]["messagetype"].ToString())
                    {
                        case "邮件":
                            if (string.IsNullOrWhiteSpace(lbEmail.Text))
                            {
                                break;
                            }
                            cbEmail.Visible = true;
                            // Only the first channel made visible is checked by default, in the
                            // row order of the message-type table. Later channels appear
                            // unchecked. For example, with both 邮件 and 短信 enabled and available,
                            // only the first one listed is ticked.
                            if (!cbEmail.Checked && !cbSMS.Checked && !cbChat.Checked)
                            {
                                cbEmail.Checked = true;
                            }
                            break;
                        case "短信":
                            if (string.IsNullOrWhiteSpace(lbSMS.Text))
                            {
                                break;
                            }
                            cbSMS.Visible = true;
                            if (!cbEmail.Checked && !cbSMS.Checked && !cbChat.Checked)
                            {
                                cbSMS.Checked = true;
                            }
                            break;
                        case "微信":
                            // WeChat also needs GetSubscribe to return "1" for the openid. Any
                            // other return leaves the checkbox hidden.
                            if (!string.IsNullOrWhiteSpace(lbChat.Text))
                            {
                                //是否关注，是否屏蔽
                                if (WeChatGetUserIdOpen.GetSubscribe(lbChat.Text) == "1")
                                {
                                    cbChat.Visible = true;
                                    if (!cbEmail.Checked && !cbSMS.Checked && !cbChat.Checked)
                                    {
                                        cbChat.Checked = true;
                                    }
                                }
                            }
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// 查看
        /// </summary>
        protected void btnQuery2_Click(object sender, EventArgs e)
        {
            viewList();
        }
        /// <summary>
        /// 退回列表界面
        /// </summary>
        protected void btBack_Click(object sender, EventArgs e)
        {
            backlist();
        }
        /// <summary>
        /// 退回列表操作
        /// </summary>
        private void backlist()
        {
            // Returns to the list, clears the open request's labels and note, and restores the
            // default repairman selections: all checked in the multi-choice list and none in the
            // single-choice list.
            Panelview.Visible = true;
            PanelEdit.Visible = false;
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
            // The list is unbound before viewList rebinds it, so if viewList fails on its query no
            // stale rows remain.
            DataList1.DataSource = null;
            DataList1.DataBind();
            viewList();

        }
        /// <summary>
        /// 添加维修过程历史
        /// </summary>
        private void insRepairdetails(string strMessage)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            // Marks the attempt as failed up front; see detailsFailed. Each return below leaves it
            // set.
            detailsFailed = true;
            string strStaffid = "";
            // strMessage is the notification summary built by btNext_Click; each case below joins
            // it to the note in its own way.
            string strResult = tb_Trouble.Text.Trim();

            //添加记录
            switch (rbl2.SelectedValue)
            {
                case "处理中":                    
                    if (strResult == "")
                    {
                        // An empty note becomes "正在处理。", so the entry is never just the
                        // notification summary.
                        strResult = "正在处理。";
                    }
                    strResult += strMessage;
                    break;
                case "派发中":
                    if (strResult == "")
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请输入派发的任务。')</script>");
                        return;
                    }
                    else
                    {
                        strResult = "发布任务：" + strResult;
                        // For 派发中 the dispatch summary is also passed to ins as its last argument,
                        // instead of staying empty as it does for the other states.
                        strStaffid = strMessage;
                    }
                    break;
                case "维修中":
                    if (string.IsNullOrEmpty(rblManagerlist_add.SelectedValue))
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请选择维修人员')</script>");
                        return;
                    }

                    //分配维修员
                    trinfo = repairBLL.updateRepairman(lbId.Text, rblManagerlist_add.SelectedItem.Value, rblManagerlist_add.SelectedItem.Text);
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                    strResult += strMessage;
                    break;
                case "完成":
                    // For 完成 the fixed prefix comes first, then the note, then the notification
                    // summary.
                    strResult = "处理完成，请及时作出评价。" + strResult + strMessage;
                    break;
            }
            // Without an upload, ins receives empty strings for the file fields.
            string[] strResult_updatepic = new string[] { "", "", "", "" };
            if (!string.IsNullOrWhiteSpace(FileUpload1.FileName))
            {
                // uploadpic returns at least four entries. Element 0 is "OK" on success, element 3
                // is shown as the error otherwise, and elements 2 and 1 are passed to ins.
                strResult_updatepic = ls_class.uploadpic("wx", FileUpload1);
                if (!(strResult_updatepic[0] == "OK"))
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + strResult_updatepic[3] + "')</script>");
                    return;
                }
            }
            // The id is parsed as an integer here as well.
            trinfo = WX_RepairdetailsBLL.ins(Convert.ToInt32(lbId.Text,mg.cu()), mg.mgid, mg.mgname, strResult, strResult_updatepic[2], strResult_updatepic[1], strStaffid);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            detailsFailed = false;

        }

        /// <summary>
        /// 修改维修状态
        /// </summary>
        private void update_state_manager()
        {
            // The state is written only when it differs from the one shown. lbState is then
            // updated so a later save in the same edit panel compares against the new state.
            if (lbState.Text != rbl2.SelectedValue)
            {
                trinfo = repairBLL.updateRepair_state(lbId.Text, rbl2.SelectedValue);
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
                lbState.Text = rbl2.SelectedValue;
            }
            //保修单处理人
            if (lbManagerid.Text != mg.mgid)
            {
                trinfo = repairBLL.updateRepair_manage(lbId.Text, mg.mgid, mg.mgname);
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
            }

        }
        /// <summary>
        /// 给保修人员发送通知
        /// </summary>
        private string sendmessage()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            // Each checked channel's send result is appended in the order e-mail, SMS, WeChat. The
            // outcome can be empty when nothing is checked or every send returns nothing.
            StringBuilder sb = new StringBuilder();
            //邮件
            if (cbEmail.Checked)
            {
                sb.Append(wx_class.sendemail_prossing(lbStaffname.Text, lbEmail.Text.Trim(), rbl2.Text, tb_Trouble.Text.Trim(), mg.mgname));
            }
            //短信
            if (cbSMS.Checked)
            {
                sb.Append(wx_class.sendsms_prossing(mg.mgname, lbSMS.Text.Trim(), rbl2.Text, tb_Trouble.Text.Trim()));
            }
            //微信
            if (cbChat.Checked)
            {
                sb.Append(wx_class.sendwechat_prossing(lbStaffname.Text, lbChat.Text, lbTrouble.Text.Trim(), lbDate.Text, mg.mgname, tb_Trouble.Text.Trim(), rbl2.SelectedValue));
            }
            // Removes any trailing "、" from the joined text so callers can embed it in a sentence.
            return sb.ToString().TrimEnd('、');
        }
        /// <summary>
        /// 给维修人员发送通知
        /// 仅发一种消息
        /// </summary>
        private string sendmessage_repairman(string strStaffid)
        {
            // Empty until a send returns text. The empty string tells callers the repairman was
            // not notified.
            string strTypes = "";
            //是否设置
            dsinfo = messagetypeBLL.selectmessagetype();
            if (dsinfo.strException == null)
            {
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    // Tries the enabled channels in table order. The loop ends at the first
                    // non-empty result, so at most one message is sent to the repairman.
                    string[] sysmym = dsinfo.ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("messagetype")).ToArray();
                    foreach (string f in sysmym)
                    {
                        switch (f)
                        {
                            case "邮件":
                                strTypes = wx_class.sendemail_repairman(strStaffid, rbl2.Text, tb_Trouble.Text.Trim(), Session["company"].ToString(), lbId.Text);
                                break;
                            case "短信":
                                strTypes = wx_class.sendsms_repairman(strStaffid, tb_Trouble.Text.Trim(), lbId.Text);
                                break;
                            case "微信":
                                // WeChat needs the repairman's openid, looked up into a local so
                                // the shared dsinfo, which is already holding the message-type
                                // rows being looped over, is not replaced.
                                GARTATRO.Model.datasetinfo dsRepairman = staffBLL.selectstaff_zhengjian(strStaffid);
                                if (dsRepairman.strException == null && dsRepairman.ds.Tables[0].Rows.Count > 0)
                                {
                                    strTypes = wx_class.sendwechat_repairman(dsRepairman.ds.Tables[0].Rows[0]["openid"].ToString(), tb_Trouble.Text.Trim(), lbId.Text);
                                }
                                break;
                        }

                        if (!string.IsNullOrWhiteSpace(strTypes))
                        {
                            break;
                        }
                    }
                }
            }
            return strTypes;
        }
        /// <summary>
        /// Sends the notifications for the chosen state and records them in the history. Only if
        /// that record is written does it save the state and handler, then either return to the
        /// list or refresh the edit panel.
        /// </summary>
        protected void btNext_Click(object sender, EventArgs e)
        {
            string strResult = "";
            switch (rbl2.SelectedValue)
            {
                // SelectedValue is the empty string when no option is picked or rbl2 has no items.
                case "":
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请选择处理状态')</script>");
                    return;
                case "处理中":
                    strResult = sendmessage();
                    if (!string.IsNullOrWhiteSpace(strResult))
                    {
                        // The summary reads, for example, " 已通过<channels>方式给申请人发送通知", and is
                        // appended to the history note.
                        strResult = " 已通过" + strResult + "方式给申请人发送通知";
                    }
                    insRepairdetails(strResult);
                    break;
                case "派发中":
                    if (string.IsNullOrWhiteSpace(tb_Trouble.Text))
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请填写工作任务')</script>");
                        return;
                    }

                    StringBuilder sb = new StringBuilder();
                    //发送信息通知维修人员返修
                    for (int i = 0; i < cblManagerlist_add.Items.Count; i++)
                    {
                        if (cblManagerlist_add.Items[i].Selected)
                        {

                            strResult = sendmessage_repairman(cblManagerlist_add.Items[i].Value);
                            if (!string.IsNullOrWhiteSpace(strResult))
                            {
                                sb.Append(cblManagerlist_add.Items[i].Text + "(" + strResult + ")、");
                            }

                        }
                    }
                    if (string.IsNullOrWhiteSpace(sb.ToString()))
                    {
                        // This alert does not return: the history entry is still written, with an
                        // empty summary.
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('任务已发布，但通知维修人未成功')</script>");
                    }

                    if (!string.IsNullOrWhiteSpace(sb.ToString()))
                    {
                        strResult = " 任务已发布给：" + sb.ToString().TrimEnd('、');
                    }

                    insRepairdetails(strResult);
                    break;
                case "维修中":
                    if (rblManagerlist_add.SelectedItem == null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请选择维修人员')</script>");
                        return;
                    }
                    // The repairman is notified here, before insRepairdetails assigns them. The
                    // applicant is notified afterwards, and both outcomes go into one summary.
                    strResult = sendmessage_repairman(rblManagerlist_add.SelectedItem.Value);
                    if (string.IsNullOrWhiteSpace(strResult))
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('任务已分配，但通知维修人未成功')</script>");
                    }

                    if (!string.IsNullOrWhiteSpace(strResult))
                    {
                        strResult = " 该任务已经分配给" + rblManagerlist_add.SelectedItem.Text + "，已通过" + strResult + "发送通知";
                    }
                    else
                    {
                        strResult = " 该任务已经分配给" + rblManagerlist_add.SelectedItem.Text + "，但通知维修人未成功";
                    }


                    string strResult2 = sendmessage();
                    if (!string.IsNullOrWhiteSpace(strResult2))
                    {
                        strResult = strResult + "；已通过" + strResult2 + "方式给申请人发送通知";
                    }

                    insRepairdetails(strResult);
                    break;
                case "完成":
                    strResult = sendmessage();
                    if (!string.IsNullOrWhiteSpace(strResult))
                    {
                        strResult = " 已通过" + strResult + "方式给申请人发送通知";
                    }
                    insRepairdetails(strResult);
                    break;
            }
            // A failed history write stops here, so neither the state nor the handler changes.
            if (detailsFailed)
            {
                return;
            }
            update_state_manager();
            // A finished request closes the edit panel and reloads the list.
            if (rbl2.SelectedValue == "完成")
            {
                backlist();
                return;
            }

            // The state is read before the switch below clears rbl2, because clearing the items
            // also clears SelectedValue.
            string strState = rbl2.SelectedValue;
            switch (strState)
            {
                case "处理中":
                    // The options are rebuilt for the new state with the same sets
                    // DataList1_ItemCommand uses, leaving nothing selected for the next step.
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
            // Note, inputs and channels are hidden until another option is picked; the history is
            // then reloaded to show the new entry.
            tb_Trouble.Text = "";
            plEdit.Visible = false;

            lbManagerlist_add.Visible = false;
            cblManagerlist_add.Visible = false;
            rblManagerlist_add.Visible = false;

            cbEmail.Visible = false;
            cbSMS.Visible = false;
            cbChat.Visible = false;

            viewdetails();//显示维修历史


        }
        /// <summary>
        /// 改变状态选择过滤
        /// </summary>
        protected void rbl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The repairman filter is shown only for states that have a repairman.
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
            // Resetting to "所有" keeps a hidden filter from narrowing the list.
            ddlManagerlist.SelectedValue = "所有";
            viewList();
        }
        /// <summary>
        /// 判断是否更新
        /// </summary>
        protected void DataList1_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            // Header, footer and separator items have no data labels and are skipped.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lbUpdate = (Label)e.Item.FindControl("lbUpdate");
                Label lbNew = (Label)e.Item.FindControl("lbNew");
                Label lbupstaffid = (Label)e.Item.FindControl("lbupstaffid");

                if (!string.IsNullOrWhiteSpace(lbUpdate.Text))
                {
                    try
                    {
                        TimeSpan ts = DateTime.Now - Convert.ToDateTime(lbUpdate.Text.Trim(), mg.cu());
                        // The "new" marker shows when the update is under two days old and the
                        // updater is the applicant. An update 1.5 days ago shows it; one 3 days
                        // ago does not.
                        if (ts.TotalDays < 2 && lbupstaffid.Text == ((Label)e.Item.FindControl("Label12")).Text)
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
        /// Shows the inputs for the picked target state and clears the note first, so text typed
        /// for another option is not saved.
        /// </summary>
        protected void rbl2_SelectedIndexChanged(object sender, EventArgs e)
        {
            tb_Trouble.Text = "";
            switch (rbl2.SelectedValue)
            {
                case "处理中":
                    plEdit.Visible = true;

                    cblManagerlist_add.Visible = false;
                    lbManagerlist_add.Visible = false;
                    rblManagerlist_add.Visible = false;

                    viewmessage(lbStaffid.Text.Trim());//提示通知保修人
                    break;
                case "派发中":
                    // The note is prefilled with the fault description as the dispatched task;
                    // btNext_Click requires it to be non-empty. Applicant channels are not
                    // recalculated for dispatch.
                    tb_Trouble.Text = lbTrouble.Text;
                    plEdit.Visible = true;

                    cblManagerlist_add.Visible = true;
                    lbManagerlist_add.Visible = true;
                    rblManagerlist_add.Visible = false;
                    break;
                case "维修中":
                    // Assigning a repairman hides the note panel and shows the single-choice
                    // repairman list, together with the applicant's notification channels.
                    plEdit.Visible = false;

                    lbManagerlist_add.Visible = true;
                    rblManagerlist_add.Visible = true;
                    cblManagerlist_add.Visible = false;

                    viewmessage(lbStaffid.Text.Trim());//提示通知保修人
                    break;
                case "完成":
                    plEdit.Visible = true;

                    cblManagerlist_add.Visible = false;
                    lbManagerlist_add.Visible = false;
                    rblManagerlist_add.Visible = false;

                    viewmessage(lbStaffid.Text.Trim());//提示通知保修人

                    break;
            }
        }

        protected void imgBHome_Click(object sender, ImageClickEventArgs e)
        {
            Response.Redirect("/m/main.aspx");
        }

        protected void imgBExit_Click(object sender, ImageClickEventArgs e)
        {
            // Clears every session value before going back to the sign-in page, so Page_Load
            // redirects on any later visit until the session is set again.
            Session.RemoveAll();
            Response.Redirect("/m/default.aspx");
        }

        /// <summary>
        /// Builds each history row's image URL the same way DataList1_ItemCommand does, and hides
        /// the image when the folder or the file name is blank.
        /// </summary>
        protected void DataList2_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            Label lblImageLocation = (Label)e.Item.FindControl("folder");
            Label lblImagepath = (Label)e.Item.FindControl("attachment");
            Image Image1 = (Image)e.Item.FindControl("Image1");
            if (!string.IsNullOrWhiteSpace(lblImageLocation.Text) && !string.IsNullOrWhiteSpace(lblImagepath.Text))
            {
                Image1.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() + "wx\\" + lblImageLocation.Text + "\\" + lblImagepath.Text);
            }
            else
            {
                Image1.Visible = false;
            }
        }
    }
}
