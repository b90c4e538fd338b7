/*
 * Lists the requests in state "维修中" that are assigned to the signed-in repair staff member, and
 * lets them log progress or completion. Page_Load checks the session and the "维修人员" category, and
 * viewList binds GridView2 filtered by mg.mgid. Selecting a row fills the edit panel, the channel
 * checkboxes and the history list. btNext requires a status in rbl2, sends notifications and saves
 * a history entry with an optional uploaded picture. Only once that entry is saved, as signalled
 * through detailsSaved, does it either move the request to the chosen state or refresh the
 * history.
 */
using GARTATRO.BLL;
using GARTATRO.Model;
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using WX.BLL;
using YSBLL;

namespace Web.wx.show
{
    public partial class repair : System.Web.UI.Page
    {
        ls_class ls_class = new ls_class();
        WeChatGetUserIdOpen WeChatGetUserIdOpen = new WeChatGetUserIdOpen();
        GARTATRO.BLL.LS_Messagetype messagetypeBLL = new GARTATRO.BLL.LS_Messagetype();
        WX.BLL.WX_Repairdetails WX_RepairdetailsBLL = new WX.BLL.WX_Repairdetails();
        GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        WX.BLL.WX_Repair repairBLL = new WX.BLL.WX_Repair();
        wx_class wx_class = new wx_class();
        /// <summary>
        /// Starts false on each request because a new page instance handles every request. Only a
        /// successful insert in insRepairdetails sets it, and btNext stops while it is still false.
        /// </summary>
        private bool detailsSaved;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                // Response.Redirect ends the response, so the cast below is reached only with a
                // session value.
                if (Session["mg"] == null)
                {
                    Response.Redirect("/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];
                // Anyone whose staff category is not "维修人员" has the session cleared and gets an
                // alert and a parent-window navigation to /default.aspx, and the list is not
                // bound.
                if (wx_class.getstaffcategory(mg.mgid) != "维修人员")
                {
                    Session.Clear();
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有操作权限。');window.parent.location.href='/default.aspx'</script>");
                    return;
                }
                viewList();
            }
        }
        /// <summary>
        /// Reloads mg from the session before querying, which also gives GridView2_RowDataBound a
        /// filled mg for its date parse during the DataBind below.
        /// </summary>
        void viewList()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Filters by the current user's mgid and the "维修中" state, so requests taken on with
            // that state appear here and drop out once their state changes.
            dsinfo = repairBLL.selectRepair_repairman(mg.mgid, "维修中");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView2.DataSource = dsinfo.ds;
            GridView2.DataBind();
            if (dsinfo.ds.Tables[0].Rows.Count == 0)
            {
                this.lbMessage.Text = "未查到记录。";
            }
            else
            {
                this.lbMessage.Text = "共查到" + dsinfo.ds.Tables[0].Rows.Count.ToString() + "条记录。";
            }
        }
        /// <summary>
        /// Loads the history rows for the id in lbId into DataList1. A blank id leaves the list as
        /// it is, and a non-numeric id makes Convert.ToInt32 throw. btNext calls this again after
        /// saving so the new entry shows.
        /// </summary>
        void viewdetails()
        {
            if (!String.IsNullOrWhiteSpace(this.lbId.Text))
            {
                dsinfo = WX_RepairdetailsBLL.selectRepairdetails(Convert.ToInt32(this.lbId.Text.Trim(), mg.cu()));
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                this.DataList1.DataSource = dsinfo.ds;
                this.DataList1.DataBind();
            }
        }
        /// <summary>
        /// These column indices must match GridView2's layout: 0 id, 1 staff id, 2 staff name, 4
        /// date, 5 trouble template, 6 state, 7 manager id, 10 repairman id, 14 folder, 15
        /// attachment. Adding or moving a column shifts all of them.
        /// </summary>
        protected void GridView2_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            this.lbId.Text = GridView2.Rows[e.NewSelectedIndex].Cells[0].Text.Trim();
            this.lbDate.Text = GridView2.Rows[e.NewSelectedIndex].Cells[4].Text;
            this.lbTrouble.Text = ((Label)this.GridView2.Rows[e.NewSelectedIndex].Cells[5].FindControl("lb_Trouble")).Text;
            this.lbStaffid.Text = GridView2.Rows[e.NewSelectedIndex].Cells[1].Text;
            this.lbStaffname.Text = GridView2.Rows[e.NewSelectedIndex].Cells[2].Text;
            this.lbManagerid.Text = GridView2.Rows[e.NewSelectedIndex].Cells[7].Text;
            this.lbRepairmanid.Text = GridView2.Rows[e.NewSelectedIndex].Cells[10].Text;
            this.lbState.Text = GridView2.Rows[e.NewSelectedIndex].Cells[6].Text;
            // Cells 14 and 15 are hidden by GridView2_RowCreated yet still hold text, and both
            // must be non-blank for the picture. E.g. folder "a" and attachment "b.jpg" give
            // filemappath() + "wx\a\b.jpg", URL-encoded into /share/img.aspx.
            string folder = GridView2.Rows[e.NewSelectedIndex].Cells[14].Text.Trim();
            string attachment = GridView2.Rows[e.NewSelectedIndex].Cells[15].Text.Trim();
            if (!String.IsNullOrWhiteSpace(folder) && !String.IsNullOrWhiteSpace(attachment))
            {
                this.Imagetitle.Visible = true;
                this.Imagetitle.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() + "wx\\" + folder + "\\" + attachment);
            }
            else
            {
                this.Imagetitle.Visible = false;
            }
            // Clears any note typed for a previously selected request before the edit panel is
            // shown.
            this.tb_Trouble.Text = "";
            viewmessage(this.lbStaffid.Text.Trim());
            viewdetails();
            this.Panelview.Visible = false;
            this.PanelEdit.Visible = true;
        }

        /// <summary>
        /// Resets all channels, reads email, phone and openid for the staff id, then walks the
        /// message types in their returned order. Each type whose contact is present makes its box
        /// visible, and WeChat also needs Getsubscribe to return "1". Only the first such box is
        /// pre-checked, and the user can still add or drop channels. E.g. types "邮件" then "短信",
        /// with both contacts known, show both boxes and check only cbEmail.
        /// </summary>
        void viewmessage(string strStaffid)
        {
            this.cbEmail.Visible = false;
            this.cbSMS.Visible = false;
            this.cbChat.Visible = false;
            this.cbEmail.Checked = false;
            this.cbSMS.Checked = false;
            this.cbChat.Checked = false;
            this.lbEmail.Text = "";
            this.lbSMS.Text = "";
            this.lbChat.Text = "";
            dsinfo = staffBLL.selectstaff_zhengjian(strStaffid);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // With no staff row found, every box stays hidden and unchecked, so sendmessage sends
            // nothing.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                if (!String.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["邮箱"].ToString()))
                {
                    this.lbEmail.Text = dsinfo.ds.Tables[0].Rows[0]["邮箱"].ToString();
                }
                if (!String.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["电话"].ToString()))
                {
                    this.lbSMS.Text = dsinfo.ds.Tables[0].Rows[0]["电话"].ToString();
                }
                string openstaff = dsinfo.ds.Tables[0].Rows[0]["openid"].ToString();
                if (!String.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["openid"].ToString()))
                {
                    this.lbChat.Text = dsinfo.ds.Tables[0].Rows[0]["openid"].ToString();
                }
                dsinfo = messagetypeBLL.selectmessagetype();
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                for (int j = 0; j < dsinfo.ds.Tables[0].Rows.Count; j++)
                {
                    switch (dsinfo.ds.Tables[0].Rows[j]["messagetype"].ToString())
                    {
                        case "邮件":
                            if (!String.IsNullOrWhiteSpace(this.lbEmail.Text))
                            {
                                this.cbEmail.Visible = true;
                                if (this.cbEmail.Checked == false && this.cbSMS.Checked == false && this.cbChat.Checked == false)
                                {
                                    this.cbEmail.Checked = true;
                                }
                            }
                            break;
                        case "短信":
                            if (!String.IsNullOrWhiteSpace(this.lbSMS.Text))
                            {
                                this.cbSMS.Visible = true;
                                if (this.cbEmail.Checked == false && this.cbSMS.Checked == false && this.cbChat.Checked == false)
                                {
                                    this.cbSMS.Checked = true;
                                }
                            }
                            break;
                        case "微信":
                            if (!String.IsNullOrWhiteSpace(this.lbChat.Text) && WeChatGetUserIdOpen.Getsubscribe(this.lbChat.Text) == "1")
                            {
                                this.cbChat.Visible = true;
                                if (this.cbEmail.Checked == false && this.cbSMS.Checked == false && this.cbChat.Checked == false)
                                {
                                    this.cbChat.Checked = true;
                                }
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Runs for header and data rows alike, hiding columns 8, 14 and 15 from display while
        /// their server-side text stays readable.
        /// </summary>
        protected void GridView2_RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[8].Visible = false;
            e.Row.Cells[14].Visible = false;
            e.Row.Cells[15].Visible = false;
        }
        protected void btBack_Click(object sender, EventArgs e)
        {
            backlist();
        }
        /// <summary>
        /// Returns to the list, clearing the request labels, the note box and the history list,
        /// then viewList rebinds so a completed request no longer shows.
        /// </summary>
        void backlist()
        {
            this.Panelview.Visible = true;
            this.PanelEdit.Visible = false;
            this.lbId.Text = "";
            this.lbDate.Text = "";
            this.lbTrouble.Text = "";
            this.tb_Trouble.Text = "";
            this.DataList1.DataSource = null;
            this.DataList1.DataBind();
            viewList();
        }
        /// <summary>
        /// Builds the history text from the note box. When the box is blank it uses the selected
        /// status instead: "维修中" gives "维修中。", "维修完成" gives "维修完成。", and any other value leaves the
        /// text empty. The notification summary is then appended; e.g. a blank note, "维修完成" and
        /// summary " 已通过X方式给申请人发送通知" give "维修完成。 已通过X方式给申请人发送通知".
        /// </summary>
        void insRepairdetails(string strMessage)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            string Dealinfo = tb_Trouble.Text.Trim();
            if (String.IsNullOrWhiteSpace(Dealinfo))
            {
                switch (this.rbl2.SelectedValue)
                {
                    case "维修中":
                        Dealinfo = @"维修中。";
                        break;
                    case "维修完成":
                        Dealinfo = @"维修完成。";
                        break;
                }
            }
            Dealinfo = Dealinfo + strMessage;
            // info keeps four empty strings when no file is chosen, so the insert then passes ""
            // for those arguments. With a file, uploadpic must return "OK" in info[0]; otherwise
            // its info[3] text is alerted and nothing is saved.
            string[] info = new string[] { "", "", "", "" };
            if (!string.IsNullOrWhiteSpace(FileUpload1.FileName))
            {
                info = this.ls_class.uploadpic("wx", FileUpload1);
                if (info[0] != "OK")
                {
                    this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + info[3] + "')</script>");
                    return;
                }
            }
            // info[2] and info[1] go into the history row alongside the text. detailsSaved is set
            // only after this insert reports no exception.
            trinfo = WX_RepairdetailsBLL.ins(Convert.ToInt32(lbId.Text, mg.cu()), mg.mgid, mg.mgname, Dealinfo, info[2], info[1], "");
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            detailsSaved = true;
        }
        /// <summary>
        /// Calls the wx_class sender for each checked box with the chosen status and the note;
        /// rbl2.Text is a list control's selected value. The returned strings are concatenated and
        /// any trailing '、' is trimmed, e.g. "A、B、" becomes "A、B". Nothing checked gives "".
        /// </summary>
        string sendmessage()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            System.Text.StringBuilder returnstr = new System.Text.StringBuilder();
            if (cbEmail.Checked == true)
            {
                returnstr.Append(this.wx_class.sendemail_prossing(lbStaffname.Text, this.lbEmail.Text.Trim(), this.rbl2.Text, this.tb_Trouble.Text.Trim(), mg.mgname));
            }
            if (cbSMS.Checked == true)
            {
                returnstr.Append(this.wx_class.sendsms_prossing(mg.mgname, this.lbSMS.Text.Trim(), this.rbl2.Text, this.tb_Trouble.Text.Trim()));
            }
            if (cbChat.Checked == true)
            {
                returnstr.Append(this.wx_class.sendwechat_prossing(lbStaffname.Text, this.lbChat.Text, this.lbTrouble.Text.Trim(), this.lbDate.Text, mg.mgname, this.tb_Trouble.Text.Trim(), this.rbl2.SelectedValue));
            }
            return returnstr.ToString().TrimEnd('、');
        }

        /// <summary>
        /// Writes rbl2's value as the new state only when it differs from lbState, the state read
        /// from cell 6 at selection. btNext calls this only for "维修完成" while the list holds "维修中"
        /// rows, so the update normally runs.
        /// </summary>
        void update_state_manager()
        {
            // 维修完成，进行状态转移。
            if (this.lbState.Text != this.rbl2.SelectedValue)
            {
                trinfo = repairBLL.updateRepair_state(this.lbId.Text, this.rbl2.SelectedValue);
                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
            }
        }

        /// <summary>
        /// A status must be chosen first. Notifications are sent before the history entry because
        /// their summary is part of its text, and if the entry is not saved the state is left as it
        /// is. "维修完成" updates the state and returns to the list. Any other status clears the note
        /// and refreshes the history, staying on the same request.
        /// </summary>
        protected void btNext_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(this.rbl2.SelectedValue))
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请选择处理状态')</script>");
                return;
            }
            string strMessage = sendmessage();
            if (!String.IsNullOrWhiteSpace(strMessage))
            {
                strMessage = @" 已通过" + strMessage + "方式给申请人发送通知";
            }
            insRepairdetails(strMessage);
            if (!detailsSaved)
            {
                return;
            }
            if (rbl2.SelectedValue == "维修完成")
            {
                update_state_manager();
                backlist();
            }
            else
            {
                this.tb_Trouble.Text = "";
                this.viewdetails();
            }
        }

        /// <summary>
        /// Field initializers run when the page is created, so lspub is ready for the selection
        /// handler and DataList1_ItemDataBound although it is declared here.
        /// </summary>
        lspublic lspub = new lspublic();
        /// <summary>
        /// This handler does not reload mg itself; it relies on viewList having set mg just before
        /// DataBind.
        /// </summary>
        protected void GridView2_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                LinkButton LinkButton_Trouble = (LinkButton)e.Row.Cells[5].FindControl("LinkButton_Trouble");
                // Trouble text over 30 characters shows its first 30 plus "..." with the full text
                // as the row tooltip; e.g. 40 characters become 33.
                if (LinkButton_Trouble.Text.Length > 30)
                {
                    e.Row.ToolTip = LinkButton_Trouble.Text;
                    LinkButton_Trouble.Text = LinkButton_Trouble.Text.Substring(0, 30) + @"...";
                }
                e.Row.Cells[5].Attributes.Add("style", @"text-align:left");
                // The hover script stores the previous background in the script variable c and
                // restores it on mouseout.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                Label lbUpdate = (Label)e.Row.FindControl("lbUpdate");
                Label lbNew = (Label)e.Row.FindControl("lbNew");
                Label lbupstaffid = (Label)e.Row.FindControl("lbupstaffid");
                // lbNew appears when the last update is under two days old and lbupstaffid matches
                // the staff id in cell 1. An unparsable date is caught and leaves lbNew as it was.
                if (!String.IsNullOrWhiteSpace(lbUpdate.Text))
                {
                    try
                    {
                        if (((DateTime.Now - Convert.ToDateTime(lbUpdate.Text.Trim(), mg.cu())).TotalDays < 2) && lbupstaffid.Text == e.Row.Cells[1].Text.Trim())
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
        /// Each history item shows its picture via /share/img.aspx when both the folder and
        /// attachment labels are non-blank, using the same wx\folder\attachment path form.
        /// Otherwise Image1 is hidden.
        /// </summary>
        protected void DataList1_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            Label folder = (Label)e.Item.FindControl("folder");
            Label attachment = (Label)e.Item.FindControl("attachment");
            Image Image1 = (Image)e.Item.FindControl("Image1");
            if (!String.IsNullOrWhiteSpace(folder.Text) && !String.IsNullOrWhiteSpace(attachment.Text))
            {
                Image1.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() + "wx\\" + folder.Text + "\\" + attachment.Text);
            }
            else
            {
                Image1.Visible = false;
            }
        }
    }
}
