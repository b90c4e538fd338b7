/*
 * Lets a repair worker take on repair requests that are still in the 派发中 state. Page_Load checks
 * the session and the 维修人员 staff category, then lists the pending requests. Choosing a row copies
 * its fields into hidden labels, loads the applicant's contact details and the request's history,
 * and shows the edit panel instead of the list. Confirming sends any ticked notifications and adds
 * a history entry. It then sets the request to 维修中, assigns it to the current user and shows the
 * refreshed list.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.BLL;
using GARTATRO.Model;
using System.Text;

namespace Web.m.wx
{
    public partial class ManagerReceiving : Page
    {
        private readonly WeChatGetUserIdOpen WeChatGetUserIdOpen = new WeChatGetUserIdOpen();
        private readonly LSMessageType messagetypeBLL = new LSMessageType();
        private readonly WX.BLL.WXRepairDetails WX_RepairdetailsBLL = new WX.BLL.WXRepairDetails();
        private readonly LSStaff staffBLL = new LSStaff();
        /// <summary>
        /// trinfo and dsinfo hold the result of the latest business call; every method overwrites
        /// them, so each is read only right after the call that set it.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Starts as a fresh instance and is replaced from Session["mg"] by the methods that need
        /// it; on a postback, code that reads it without reloading gets that fresh instance.
        /// </summary>
        private Mg mg = new Mg();

        private readonly WX.BLL.WXRepair repairBLL = new WX.BLL.WXRepair();

        private readonly LsClass LsC = new LsClass();
        private readonly WxClass wx_class = new WxClass();
        private readonly WX.BLL.WXSystem wxsystemBLL = new WX.BLL.WXSystem();
        /// <summary>
        /// 打开此网页内容
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null || Session["company"] == null)
                {
                    // The one-argument Response.Redirect ends the request, so the cast below is
                    // not reached when either session value is missing.
                    Response.Redirect("/m/Default.aspx");
                }

                mg = (Mg)Session["mg"];
                // Only staff whose category is exactly 维修人员 may use this page; anyone else is sent
                // back to the main menu.
                if (!string.Equals(wxsystemBLL.GetStaffCategory(mg.MgId), "维修人员"))
                {
                    Response.Redirect("/m/Main.aspx");
                }

                lbbiaoti.Text = Session["company"] + "网上报修系统";


                ViewList();
            }
        }

        /// <summary>
        /// 分派列表
        /// </summary>
        private void ViewList()
        {
            // Loads every request in the 派发中 state; BtNextClick moves a taken request out of that
            // state, so it drops off this list.
            dsinfo = repairBLL.SelectRepairState("派发中");
            if (dsinfo.StrException != null)
            {
                // A business-layer error is shown as a browser alert and the list is left unbound.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            DataList1.DataSource = dsinfo.Ds;
            DataList1.DataBind();
            // Binding comes before the count check so an empty result also clears the list;
            // otherwise the label shows the count, e.g. 3 rows give 共查到3条记录.
            if (dsinfo.Ds.Tables[0].Rows.Count == 0)
            {
                lbInfo.Text = "未查到数据。";
                return;
            }

            lbInfo.Text = "共查到" + dsinfo.Ds.Tables[0].Rows.Count.ToString(mg.Cu()) + "条记录";
        }

        /// <summary>
        /// 记录列表
        /// </summary>
        private void ViewDetails()
        {
            // lbId is filled by DataList1ItemCommand and cleared by BackList; when it is blank
            // nothing is loaded and DataList2 keeps its previous rows.
            if (!string.IsNullOrWhiteSpace(lbId.Text))
            {
                dsinfo = WX_RepairdetailsBLL.Select(lbId.Text.Trim());
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }

                DataList2.DataSource = dsinfo.Ds;
                DataList2.DataBind();
            }
        }

        /// <summary>
        /// 返回列表
        /// </summary>
        protected void BtBackClick(object sender, EventArgs e)
        {
            BackList();
        }

        /// <summary>
        /// 处理
        /// </summary>
        protected void BtNextClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/Default.aspx");
            }
            mg = (Mg)Session["mg"];

            // Notifications are sent first so their channel names can go into the history entry;
            // e.g. a result of 邮件 becomes " 已通过邮件方式给申请人发送通知", while an empty result leaves the
            // suffix empty.
            string strMessage = SendMessage();
            if (!string.IsNullOrWhiteSpace(strMessage))
            {
                strMessage = " 已通过" + strMessage + "方式给申请人发送通知";
            }

            //修改记录
            InsRepairDetails(strMessage);


            //修改状态
            trinfo = repairBLL.UpdateRepairState(lbId.Text, "维修中");
            // Setting 维修中 takes the request off the 派发中 list; with the assignment to the current
            // user's id and name below, it then appears in this worker's list on ManagerRepair. An
            // error here stops before the assignment.
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }


            //修改专员
            trinfo = repairBLL.UpdateRepairMan(lbId.Text, mg.MgId, mg.MgName);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }

            BackList();
        }


        /// <summary>
        /// 新增记录
        /// </summary>
        private void InsRepairDetails(string strMessage)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/Default.aspx");
            }
            mg = (Mg)Session["mg"];

            // lbId must hold the selected request's integer id, since Convert.ToInt32 throws on
            // other text. The entry text is 已接单， plus the notification suffix, with empty strings
            // for the last three arguments.
            trinfo = WX_RepairdetailsBLL.Ins(Convert.ToInt32(lbId.Text, mg.Cu()), mg.MgId, mg.MgName, "已接单，" + strMessage, "", "", "");
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
        }

        /// <summary>
        /// 消息发送
        /// </summary>
        private string SendMessage()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/Default.aspx");
            }
            mg = (Mg)Session["mg"];

            // Each ticked channel appends what its send call returns, in the order email, SMS,
            // WeChat, always with the status 维修中.
            var strsend = new StringBuilder();

            //邮件
            if (cbEmail.Checked)
            {
                strsend.Append(wx_class.SendEmailProssing(lbStaffname.Text, lbEmail.Text.Trim(), "维修中", "", mg.MgName));
            }

            //手机
            if (cbSMS.Checked)
            {
                strsend.Append(wx_class.SendSmsProssing(mg.MgName, lbSMS.Text.Trim(), "维修中", ""));
            }

            //微信
            if (cbChat.Checked)
            {
                strsend.Append(wx_class.SendWechatProssing(lbStaffname.Text, lbChat.Text, lbTrouble.Text.Trim(), lbDate.Text, mg.MgName, "", "维修中"));
            }

            // Trailing 、 characters are removed from the joined text; when nothing was ticked the
            // result is empty.
            return strsend.ToString().TrimEnd('、');
        }

        /// <summary>
        /// 返回列表
        /// </summary>
        private void BackList()
        {
            Panelview.Visible = true;
            PanelEdit.Visible = false;

            lbId.Text = "";
            lbDate.Text = "";
            lbTrouble.Text = "";

            // Unbinding first means that if ViewList stops on an error the list is empty rather
            // than showing stale rows.
            DataList1.DataSource = null;
            DataList1.DataBind();
            ViewList();
        }

        /// <summary>
        /// 选择事项
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        protected void DataList1ItemCommand(object source, DataListCommandEventArgs e)
        {
            // Copies the clicked row's labels into the page; BtNextClick reads them on the next
            // postback, and lbId and lbStaffid must be set before ViewDetails and ViewMessage read
            // them.
            lbId.Text = ((Label)e.Item.FindControl("Labela1")).Text;
            lbDate.Text = ((Label)e.Item.FindControl("Label7")).Text;
            lbTrouble.Text = ((Label)e.Item.FindControl("Label8")).Text;
            lbStaffid.Text = ((Label)e.Item.FindControl("Label12")).Text;
            lbStaffname.Text = ((Label)e.Item.FindControl("Label13")).Text;

            lbRepairmanid.Text = ((Label)e.Item.FindControl("Label1")).Text;
            lbState.Text = ((Label)e.Item.FindControl("Label9")).Text;

            string strFolder = ((Label)e.Item.FindControl("folder")).Text;
            string strAttachment = ((Label)e.Item.FindControl("attachment")).Text;
            // The picture is shown only when both folder and attachment are non-blank; the path
            // FileMappath() + wx\folder\attachment is URL-encoded and passed to /share/img.aspx,
            // e.g. folder a and file b.jpg give a path ending wx\a\b.jpg.
            if (!string.IsNullOrWhiteSpace(strFolder) && !string.IsNullOrWhiteSpace(strAttachment))
            {
                Imagetitle.ImageUrl = @"/share/img.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + @"wx\" + strFolder + @"\" + strAttachment);
                Imagetitle.Visible = true;
            }
            else
            {
                Imagetitle.Visible = false;
            }

            ViewMessage(lbStaffid.Text.Trim());


            ViewDetails();

            Panelview.Visible = false;
            PanelEdit.Visible = true;
        }

        /// <summary>
        /// 查询申请人的工作邮箱、电话、OPENID
        /// </summary>
        private void ViewMessage(string strStaffid)
        {
            // Clears every channel first so nothing from a previously selected request remains; on
            // this page the checkboxes stay hidden and only their Checked state is set below.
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
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            // Without a staff row the contacts stay blank and no channel is ticked.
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

                string strOpenid = dsinfo.Ds.Tables[0].Rows[0]["openid"].ToString();
                if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["openid"].ToString()))
                {
                    lbChat.Text = dsinfo.Ds.Tables[0].Rows[0]["openid"].ToString();
                }

                dsinfo = messagetypeBLL.SelectMessageType();
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }

                // Walks the message types in table order and ticks the first channel the applicant
                // can receive, then returns, so at most one is checked. Example: rows 短信 then 邮件,
                // no phone but an email: 短信 breaks out of the switch, the loop moves on, and 邮件
                // ticks cbEmail.
                for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                {
                    if (cbEmail.Checked || cbSMS.Checked || cbChat.Checked)
                    {
                        continue;
                    }

                    switch (dsinfo.Ds.Tables[0].Rows[i]["messagetype"].ToString())
                    {
                        case "邮件":
                            if (string.IsNullOrWhiteSpace(lbEmail.Text))
                            {
                                break;
                            }

                            cbEmail.Checked = true;
                            return;
                        case "短信":
                            if (string.IsNullOrWhiteSpace(lbSMS.Text))
                            {
                                break;
                            }

                            cbSMS.Checked = true;
                            return;
                        case "微信":
                            if (string.IsNullOrWhiteSpace(lbChat.Text))
                            {
                                break;
                            }

                            // WeChat counts only when GetSubscribe returns "1" for the openid.
                            if (!string.Equals(WeChatGetUserIdOpen.GetSubscribe(lbChat.Text), "1"))
                            {
                                break;
                            }

                            cbChat.Checked = true;
                            return;
                    }

                }


            }
        }

        protected void ImgBHomeClick(object sender, ImageClickEventArgs e)
        {
            Response.Redirect("/m/Main.aspx");
        }

        protected void ImgBExitClick(object sender, ImageClickEventArgs e)
        {
            // Clears the whole session before going to the start page, so Page_Load redirects any
            // later first visit.
            Session.RemoveAll();
            Response.Redirect("/m/Default.aspx");
        }

        //加载
        protected void DataList1ItemDataBound(object sender, DataListItemEventArgs e)
        {
            // Only data rows are checked; header, footer and separator items are skipped.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                var lbUpdate = (Label)e.Item.FindControl("lbUpdate");
                var lbNew = (Label)e.Item.FindControl("lbNew");
                var lbupstaffid = (Label)e.Item.FindControl("lbupstaffid");
                if (!string.IsNullOrWhiteSpace(lbUpdate.Text))
                {
                    try
                    {
                        // Shows lbNew when the last update is under two days old and lbupstaffid
                        // equals the row's Label12 value; e.g. 36 hours ago gives TotalDays 1.5,
                        // which passes. A date that fails to parse is caught and the marker stays
                        // hidden.
                        if ((DateTime.Now - Convert.ToDateTime(lbUpdate.Text.Trim(), mg.Cu())).TotalDays < 2 &&
                            lbupstaffid.Text == ((Label)e.Item.FindControl("Label12")).Text)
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

        protected void DataList2_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            // Runs for each history entry: the picture is built the same way as Imagetitle when
            // folder and attachment are both present, otherwise the image is hidden.
            var lbFloder = (Label)e.Item.FindControl("folder");
            var lbAttachment = (Label)e.Item.FindControl("attachment");
            var imgA = (Image)e.Item.FindControl("Image1");
            if (!string.IsNullOrWhiteSpace(lbFloder.Text) && !string.IsNullOrWhiteSpace(lbAttachment.Text))
            {
                imgA.ImageUrl = @"/share/img.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + @"wx\" + lbFloder.Text + @"\" + lbAttachment.Text);
            }
            else
            {
                imgA.Visible = false;
            }
        }


    }
}
