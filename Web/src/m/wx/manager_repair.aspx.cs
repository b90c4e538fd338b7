/*
 * Lets a user whose staff category is 维修人员 work through the requests assigned to them in the 维修中
 * state. Selecting a row loads the requester's contacts, with a checkbox for each usable channel
 * and the first one pre-checked, and loads the request's detail history. btNext requires a chosen
 * state, sends notifications and writes a detail row with optional text and photo. Only after that
 * row is saved does it either close the request as 维修完成 or stay on it and refresh the history.
 * Data moves between these steps through the page fields and the detailsSaved flag.
 */
using System;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using GARTATRO.Model;
using GARTATRO.BLL;
using System.Data.SqlClient;

namespace Web.m.wx
{
    public partial class manager_repair : System.Web.UI.Page
    {
        //声明后台代码使用的相应数据类的对象实例
        private ls_class ls_class = new ls_class();
        private WeChatGetUserIdOpen WeChatGetUserIdOpen = new WeChatGetUserIdOpen();
        private GARTATRO.BLL.LS_Messagetype messagetypeBLL = new GARTATRO.BLL.LS_Messagetype();
        GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        WX.BLL.WX_Repair repairBLL = new WX.BLL.WX_Repair();
        wx_class wx_class = new wx_class();
        WX.BLL.WX_Repairdetails WX_RepairdetailsBLL = new WX.BLL.WX_Repairdetails();
        lspublic lspub = new lspublic();
        /// <summary>
        /// Set only after the detail row is written. A new page object is built for each request,
        /// so it starts false on every postback, and btNext stops when the upload or the insert
        /// failed.
        /// </summary>
        private bool detailsSaved;

        /// <summary>
        /// On first load only, redirects when there is no session object or the user is not 维修人员,
        /// then binds the list.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {

            if (!Page.IsPostBack)
            {

                if (Session["mg"] == null) { Response.Redirect("/m/default.aspx"); }
                mg = (GARTATRO.Model.mg)Session["mg"];

                //判断登录用户是否为维修人员
                if (wx_class.getstaffcategory(mg.mgid) != "维修人员") { Response.Redirect("/m/main.aspx"); }

                lbbiaoti.Text = Session["company"].ToString() + "网上报修系统";

                viewList();
            }
        }

        private void viewList()
        {
            // viewList loads mg itself because it is also reached from backlist on postbacks,
            // where Page_Load does not fill it.
            if (Session["mg"] == null) { Response.Redirect("/m/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];

            // Lists only requests whose repairman id is the current user and whose state is 维修中,
            // so closed requests drop out after backlist.
            dsinfo = repairBLL.selectRepair_repairman(mg.mgid, "维修中");
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            DataList1.DataSource = dsinfo.ds;
            DataList1.DataBind();
            if (dsinfo.ds.Tables[0].Rows.Count == 0)
            {
                lbInfo.Text = "未查到数据。";
            }
            else { lbInfo.Text = "共查到" + dsinfo.ds.Tables[0].Rows.Count.ToString() + "条记录"; }
        }

        /// <summary>
        /// Parses the request number in lbId and binds its history to DataList2; it does nothing
        /// when no request is selected.
        /// </summary>
        private void viewdetails()
        {
            if (lbId.Text.Trim() != "")
            {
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

        //返回列表
        protected void btBack_Click(object sender, EventArgs e)
        {
            backlist();
        }
        //操作
        protected void btNext_Click(object sender, EventArgs e)
        {

            // A state must be picked in rbl2 before anything is sent or written.
            if (string.IsNullOrWhiteSpace(rbl2.SelectedValue))
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请选择处理状态')</script>");
                return;
            }
            // Notifications are sent first so that the channel sentence can be appended to the
            // detail text.
            string message = sendmessage();
            if (!string.IsNullOrWhiteSpace(message))
            {
                message = " 已通过" + message + "方式给申请人发送通知";
            }
            insRepairdetails(message);
            // If the picture upload or the insert failed, an alert has already been registered,
            // and neither the state change nor the panel refresh runs.
            if (!detailsSaved)
            {
                return;
            }

            // 维修完成 updates the request state and returns to the list. Any other choice keeps the
            // edit panel, clears the text box and rebinds the history so the new row appears.
            if (rbl2.SelectedValue == "维修完成")
            {
                update_state_manager();
                backlist();
            }
            else
            {
                tb_Trouble.Text = "";
                viewdetails();
            }
        }

        /// <summary>
        /// Builds the detail text from tb_Trouble, with a state word when the box is empty, appends
        /// the notification sentence, stores an optional picture and inserts the row.
        /// </summary>
        private void insRepairdetails(string strMessage)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            string sResult = tb_Trouble.Text.Trim();
            // Empty text with 维修中 selected becomes 维修中。 and with 维修完成 becomes 维修完成。; any other
            // value leaves it empty.
            if (string.IsNullOrWhiteSpace(sResult))
            {
                switch (rbl2.SelectedValue)
                {
                    case "维修中":
                        sResult = "维修中。";
                        break;
                    case "维修完成":
                        sResult = "维修完成。";
                        break;
                }
            }
            // For example, 维修完成。 plus " 已通过A方式给申请人发送通知" is the text that gets stored.
            sResult = sResult + strMessage;

            // Four empty slots, so the insert below gets empty strings when no file was chosen.
            string[] A_rfile = new string[4] { "", "", "", "" };
            if (!string.IsNullOrWhiteSpace(FileUpload1.FileName))
            {
                A_rfile = ls_class.uploadpic("wx", FileUpload1);
                // uploadpic reports success with "OK" in slot 0. On failure, slot 3 holds the
                // message shown, and detailsSaved stays false.
                if (A_rfile[0] != "OK")
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + A_rfile[3] + "')</script>");
                    return;
                }
            }

            // Slots 2 and 1 of the upload result fill the insert's fifth and sixth arguments, the
            // same slots the receiving page leaves empty.
            trinfo = WX_RepairdetailsBLL.ins(Convert.ToInt32(lbId.Text, mg.cu()), mg.mgid, mg.mgname, sResult, A_rfile[2], A_rfile[1],"");
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // Reached only after the insert succeeded.
            detailsSaved = true;
        }

        //发送通知消息
        private string sendmessage()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            StringBuilder sbMessage = new StringBuilder();
            if (cbEmail.Checked)
            {
                // rbl2.Text returns the list's selected value, so every helper gets the chosen
                // state along with the typed text.
                sbMessage.Append(wx_class.sendemail_prossing(lbStaffname.Text, lbEmail.Text.Trim(), rbl2.Text, tb_Trouble.Text.Trim(), mg.mgname));
            }
            if (cbSMS.Checked)
            {
                sbMessage.Append(wx_class.sendsms_prossing(mg.mgname, lbSMS.Text.Trim(), rbl2.Text, tb_Trouble.Text.Trim()));
            }
            if (cbChat.Checked)
            {
                sbMessage.Append(wx_class.sendwechat_prossing(lbStaffname.Text, lbChat.Text, lbTrouble.Text.Trim(), lbDate.Text, mg.mgname, tb_Trouble.Text.Trim(), rbl2.SelectedValue));
            }
            // Trailing 、 separators are trimmed, so "A、B、" becomes "A、B"; with nothing checked the
            // result is an empty string.
            return sbMessage.ToString().TrimEnd('、');
        }

        //修改申请单状态
        private void update_state_manager()
        {
            //修改主表连状态 开始
            if (lbState.Text != rbl2.SelectedValue)
            {
                // The write is skipped when the chosen state equals the one shown for the request.
                // For example, lbState 维修中 with 维修完成 chosen triggers it.
                trinfo = repairBLL.updateRepair_state(lbId.Text, rbl2.SelectedValue);
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
            }
        }

        //返回首页
        private void backlist()
        {
            // Returns to list mode and clears the selected request and the typed text, so a later
            // postback carries nothing over from them.
            Panelview.Visible = true;
            PanelEdit.Visible = false;
            lbId.Text = "";
            lbDate.Text = "";
            lbTrouble.Text = "";
            tb_Trouble.Text = "";
            // Because the data source is cleared first, a failed reload in viewList shows an empty
            // list rather than stale rows.
            DataList1.DataSource = null;
            DataList1.DataBind();

            viewList();
        }

        //显示单个信息
        protected void DataList1_ItemCommand(object source, DataListCommandEventArgs e)
        {
            // Hidden labels in the row template carry the request fields; their ids must match the
            // markup, or FindControl returns null and the assignments throw.
            Label lbIndex = (Label)e.Item.FindControl("Labela1");
            Label date = (Label)e.Item.FindControl("Label7");
            Label Trouble = (Label)e.Item.FindControl("Label8");
            Label staffid = (Label)e.Item.FindControl("Label12");
            Label staffname = (Label)e.Item.FindControl("Label13");
            Label repairmanid = (Label)e.Item.FindControl("Label1");
            Label state = (Label)e.Item.FindControl("Label9");
            Label folder = (Label)e.Item.FindControl("folder");
            Label attachment = (Label)e.Item.FindControl("attachment");
            lbId.Text = lbIndex.Text;
            lbDate.Text = date.Text;
            lbTrouble.Text = Trouble.Text;
            lbStaffid.Text = staffid.Text;
            lbStaffname.Text = staffname.Text;
            lbRepairmanid.Text = repairmanid.Text;
            lbState.Text = state.Text;
            // The photo URL is built only when both folder and file name are present; the path is
            // URL-encoded into a single query value.
            if (!string.IsNullOrWhiteSpace(folder.Text) && !string.IsNullOrWhiteSpace(attachment.Text))
            {
                Imagetitle.Visible = true;
                Imagetitle.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() + "wx\\" + folder.Text + "\\" + attachment.Text);
            }
            else
            {
                Imagetitle.Visible = false;
            }
            // Clears any text typed for a previously opened request.
            tb_Trouble.Text = "";
            // viewmessage resets every channel box before the history is loaded.
            viewmessage(lbStaffid.Text.Trim());
            viewdetails();

            Panelview.Visible = false;
            PanelEdit.Visible = true;
        }

        //修改通知联系方式
        private void viewmessage(string strStaffid)
        {
            // Every box starts hidden and unchecked; the loop below reveals each channel that has
            // contact data.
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
            // With no staff row, all contacts stay empty and no box is shown.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["邮箱"].ToString()))
                { lbEmail.Text = dsinfo.ds.Tables[0].Rows[0]["邮箱"].ToString(); }
                if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["电话"].ToString()))
                { lbSMS.Text = dsinfo.ds.Tables[0].Rows[0]["电话"].ToString(); }
                string openid = dsinfo.ds.Tables[0].Rows[0]["openid"].ToString();
                if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["openid"].ToString()))
                { lbChat.Text = dsinfo.ds.Tables[0].Rows[0]["openid"].ToString(); }

                // dsinfo is replaced here, so the staff row has already been read out above.
                dsinfo = messagetypeBLL.selectmessagetype();
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }

                //根据 选择信息 设置 默认通讯方式 
                for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                {
       
                        // Every usable type is made visible, but only the first usable one in
                        // table order is pre-checked. For example, rows 短信 then 邮件 with both
                        // contacts present show both boxes and check SMS.
                        switch (dsinfo.ds.Tables[0].Rows[i]["messagetype"].ToString())
                        {
                            case "邮件":
                                // continue moves on to the next type row; because nothing follows
                                // the switch, it acts like break.
                                if (string.IsNullOrWhiteSpace(lbEmail.Text))
                                    continue ;
                                cbEmail.Visible = true;
                                if (cbEmail.Checked == false && cbSMS.Checked == false && cbChat.Checked == false) { cbEmail.Checked = true; }
                                break;
                            case "短信":
                                if (string.IsNullOrWhiteSpace(lbSMS.Text))
                                    continue;
                                cbSMS.Visible = true;
                                if (cbEmail.Checked == false && cbSMS.Checked == false && cbChat.Checked == false) { cbSMS.Checked = true; }
                                break;
                            case "微信":
                                if (string.IsNullOrWhiteSpace(lbChat.Text))
                                {
                                    break;
                                }
                                else
                                {
                                    // WeChat appears only when an openid exists and GetSubscribe
                                    // returns "1".
                                    if (WeChatGetUserIdOpen.GetSubscribe(lbChat.Text) == "1") {
                                        cbChat.Visible = true;
                                        if (cbEmail.Checked == false && cbSMS.Checked == false && cbChat.Checked == false) { cbChat.Checked = true; } 
                                    }
                                    break;
                                }
                        }
                }
            }
        }

        protected void imgBHome_Click(object sender, ImageClickEventArgs e)
        {
            Response.Redirect("/m/main.aspx");
        }

        protected void imgBExit_Click(object sender, ImageClickEventArgs e)
        {
            // Removes every session key, so the session guards send any later request back to the
            // start page.
            Session.RemoveAll();
            Response.Redirect("/m/default.aspx");
        }
        /// <summary>
        /// 用户对连单绑定时（实现new字号）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void DataList1_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            // Only data rows carry the labels; header and footer items are skipped.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {

                Label Update = ((Label)e.Item.FindControl("lbUpdate"));
                Label New = ((Label)e.Item.FindControl("lbNew"));
                Label upstaffid = ((Label)e.Item.FindControl("lbupstaffid"));

                if (Update.Text.Trim() != "")
                {
                    try
                    {
                        // The marker shows when the last update is under two days old and came
                        // from the requester in Label12; for example, 1.5 days qualifies. A date
                        // that does not parse throws, and the empty catch ignores it.
                        if ((DateTime.Now - Convert.ToDateTime(Update.Text.Trim(), mg.cu())).TotalDays < 2 && upstaffid.Text == ((Label)e.Item.FindControl("Label12")).Text)
                        {
                            New.Visible = true;
                        }
                    }
                    catch
                    { }
                }
            }
        }

        /// <summary>
        /// For each history row, a picture path builds an /share/img.aspx URL; without both folder
        /// and file name the image is hidden.
        /// </summary>
        protected void DataList2_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            Label folder = ((Label)e.Item.FindControl("folder"));
            Label attachment = ((Label)e.Item.FindControl("attachment"));
            Image Imagetitle = ((Image)e.Item.FindControl("Image1"));
            if (!string.IsNullOrWhiteSpace(folder.Text) && !string.IsNullOrWhiteSpace(attachment.Text))
            {
                Imagetitle.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() + "wx\\" + folder.Text + "\\" + attachment.Text);
            }
            else
            {
                Imagetitle.Visible = false;
            }
        }
    }
}
