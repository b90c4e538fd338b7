/*
 * Lets a repair worker handle the requests assigned to them that are in the 维修中 state. Page_Load
 * checks the session and the 维修人员 category, then lists the current user's requests. Selecting a
 * row fills hidden labels, offers the applicant's notification channels and shows the request's
 * history on the edit panel. Submitting needs a chosen status; it may upload a picture, then sends
 * the ticked notifications and appends a history entry. Only when that entry is saved does it
 * either set 维修完成 and return to the list, or clear the note and reload the history.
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
    public partial class ManagerRepair : Page
    {
        /// <summary>
        /// ls_class handles picture uploads; LsC is a second instance used only to build image
        /// paths.
        /// </summary>
        private readonly LsClass ls_class = new LsClass();
        private readonly WeChatGetUserIdOpen WeChatGetUserIdOpen = new WeChatGetUserIdOpen();
        private readonly LSMessageType messagetypeBLL = new LSMessageType();
        private readonly LSStaff staffBLL = new LSStaff();
        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();
        private Mg mg = new Mg();

        private readonly WX.BLL.WXRepair repairBLL = new WX.BLL.WXRepair();
        private readonly WxClass wx_class = new WxClass();
        private readonly WX.BLL.WXRepairDetails WX_RepairdetailsBLL = new WX.BLL.WXRepairDetails();

        private readonly LsClass LsC = new LsClass();
        private readonly WX.BLL.WXSystem wXSystem = new WX.BLL.WXSystem();
        /// <summary>
        /// Set by InsRepairDetails: false on entry and on every early exit, true only after the
        /// history row is inserted; BtNextClick reads it right after that call.
        /// </summary>
        private bool detailsSaved;
        /// <summary>
        /// 打开此网页内容
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null || Session["company"] == null)
                {
                    // Redirect ends the request, so the cast below only runs with both session
                    // values present.
                    Response.Redirect("/m/Default.aspx");
                }
                mg = (Mg)Session["mg"];

                // Only staff with category 维修人员 may stay; others are sent to the main menu.
                if (!string.Equals(wXSystem.GetStaffCategory(mg.MgId), "维修人员"))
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
            // The session is read again here because BackList calls this on postbacks, when the mg
            // field is still a fresh instance.
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/Default.aspx");
            }

            mg = (Mg)Session["mg"];
            // Lists requests assigned to this user's id and in the 維修中 state, which is where
            // ManagerReceiving puts a request when a worker takes it.
            dsinfo = repairBLL.SelectRepairRepairMan(mg.MgId, "维修中");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            DataList1.DataSource = dsinfo.Ds;
            DataList1.DataBind();
            // Binding precedes the count check so an empty result clears the list; e.g. 2 rows
            // show 共查到2条记录.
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
            // lbId is set on selection and cleared by BackList; a blank id loads nothing.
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
            // A status must be chosen before anything is uploaded, sent or written.
            if (string.IsNullOrWhiteSpace(rbl2.SelectedValue))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请选择处理状态')</script>");
                return;
            }

            string strMessage = "";

            //修改记录
            InsRepairDetails(strMessage);
            // False when the upload or the insert failed; both paths have already shown an alert,
            // so nothing else happens.
            if (!detailsSaved)
            {
                return;
            }


            // Only 维修完成 updates the state and leaves the edit panel; any other status records
            // progress, clears the note box and reloads the history so the new entry shows while
            // the same request stays open.
            if (string.Equals(rbl2.SelectedValue, "维修完成"))
            {
                //修改状态
                UpdateStateManager();

                BackList();
            }
            else
            {
                //不修改状态 清空备注
                tb_Trouble.Text = "";
                //重新加载记录
                ViewDetails();
            }
        }

        /// <summary>
        /// 新增记录
        /// </summary>
        private void InsRepairDetails(string strMessage)
        {
            // Cleared first so a failure on any path below reports false.
            detailsSaved = false;
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/Default.aspx");
            }
            mg = (Mg)Session["mg"];

            // A blank note becomes a default sentence for the chosen status, e.g. 维修完成 gives
            // 维修完成。; other statuses keep an empty string.
            string strTroubleDesc = tb_Trouble.Text.Trim();
            if (string.IsNullOrWhiteSpace(strTroubleDesc))
            {
                switch (rbl2.SelectedValue)
                {
                    case "维修中":
                        strTroubleDesc = "维修中。";
                        break;
                    case "维修完成":
                        strTroubleDesc = "维修完成。";
                        break;
                }
            }
            // With no upload, the two file arguments of the insert are empty strings.
            var strFile = new[] { "", "", "", "" };
            if (!string.IsNullOrWhiteSpace(FileUpload1.FileName))
            {
                // UploadPic returns an array whose first element is OK on success; otherwise its
                // fourth element is alerted and the method returns before any notification is sent
                // or entry saved.
                strFile = ls_class.UploadPic("wx", FileUpload1);
                if (!string.Equals(strFile[0], "OK"))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + strFile[3] + "')</script>");
                    return;
                }
            }

            // Notifications go out only after a successful upload and before the insert; e.g. a
            // result of 短信 adds " 已通过短信方式给申请人发送通知" to the entry text.
            string strSent = SendMessage();
            if (!string.IsNullOrWhiteSpace(strSent))
            {
                strMessage = strMessage + " 已通过" + strSent + "方式给申请人发送通知";
            }

            //已维修完成，通过微信、邮件还是短信等方式通知了申请人。
            strTroubleDesc = strTroubleDesc + strMessage;

            // lbId must hold an integer, or Convert.ToInt32 throws; the third and second upload
            // elements are passed in that order, followed by an empty string.
            trinfo = WX_RepairdetailsBLL.Ins(Convert.ToInt32(lbId.Text, mg.Cu()), mg.MgId, mg.MgName, strTroubleDesc, strFile[2], strFile[1], "");
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            detailsSaved = true;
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

            var strsend = new StringBuilder();

            //邮件
            if (cbEmail.Checked)
            {
                // rbl2.Text on a RadioButtonList returns its selected value, so email and SMS
                // carry the chosen status together with the current note.
                strsend.Append(wx_class.SendEmailProssing(lbStaffname.Text, lbEmail.Text.Trim(), rbl2.Text, tb_Trouble.Text.Trim(), mg.MgName));
            }

            //手机
            if (cbSMS.Checked)
            {
                strsend.Append(wx_class.SendSmsProssing(mg.MgName, lbSMS.Text.Trim(), rbl2.Text, tb_Trouble.Text.Trim()));
            }

            //微信
            if (cbChat.Checked)
            {
                // WeChat goes to the openid in lbChat with the request's trouble text, date, note
                // and the selected status.
                strsend.Append(wx_class.SendWechatProssing(lbStaffname.Text, lbChat.Text, lbTrouble.Text.Trim(), lbDate.Text, mg.MgName, tb_Trouble.Text.Trim(), rbl2.SelectedValue));
            }

            // Trailing 、 characters are removed; with no channel ticked the result is empty and no
            // suffix is added.
            return strsend.ToString().TrimEnd('、');
        }

        /// <summary>
        /// 修改状态
        /// </summary>
        private void UpdateStateManager()
        {
            // Writes only when the chosen status differs from the one captured at selection, e.g.
            // lbState 维修中 with 维修完成 selected; an error shows an alert, and BtNextClick still
            // returns to the list afterwards.
            if (lbState.Text != rbl2.SelectedValue)
            {
                trinfo = repairBLL.UpdateRepairState(lbId.Text, rbl2.SelectedValue);
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
            }
        }

        /// <summary>
        /// 返回列表
        /// </summary>
        private void BackList()
        {
            // Returns to the list panel and clears the selected request, including the note box,
            // so the next selection starts blank.
            Panelview.Visible = true;
            PanelEdit.Visible = false;

            lbId.Text = "";
            lbDate.Text = "";
            lbTrouble.Text = "";
            tb_Trouble.Text = "";

            // Unbinding first leaves an empty list, not stale rows, if ViewList stops on an error.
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
            // Copies the clicked row's labels into the page; later postbacks read the request id,
            // state and applicant from them, and lbId must be set before ViewDetails.
            lbId.Text = ((Label)e.Item.FindControl("Labela1")).Text;
            lbDate.Text = ((Label)e.Item.FindControl("Label7")).Text;
            lbTrouble.Text = ((Label)e.Item.FindControl("Label8")).Text;
            lbStaffid.Text = ((Label)e.Item.FindControl("Label12")).Text;
            lbStaffname.Text = ((Label)e.Item.FindControl("Label13")).Text;

            lbRepairmanid.Text = ((Label)e.Item.FindControl("Label1")).Text;
            lbState.Text = ((Label)e.Item.FindControl("Label9")).Text;

            //图片
            string strFolder = ((Label)e.Item.FindControl("folder")).Text;
            string strAttachment = ((Label)e.Item.FindControl("attachment")).Text;
            // The picture shows only when folder and attachment are both non-blank; their path
            // under FileMappath() + wx\ is URL-encoded and passed to /share/img.aspx.
            if (!string.IsNullOrWhiteSpace(strFolder) && !string.IsNullOrWhiteSpace(strAttachment))
            {
                Imagetitle.ImageUrl = @"/share/img.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + @"wx\" + strFolder + @"\" + strAttachment);
                Imagetitle.Visible = true;
            }
            else
            {
                Imagetitle.Visible = false;
            }

            tb_Trouble.Text = "";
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
            // Every channel starts hidden, unchecked and without an address, so nothing carries
            // over from a previous selection.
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

                // Each usable channel is made visible so the worker can choose, and only the first
                // usable one in table order is pre-ticked; continue skips a row whose contact is
                // missing. Example: rows 邮件, 短信, 微信 with email and phone present and WeChat not
                // subscribed: email and SMS show, email alone is ticked, WeChat stays hidden.
                for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                {
                    switch (dsinfo.Ds.Tables[0].Rows[i]["messagetype"].ToString())
                    {
                        case "邮件":
                            if (string.IsNullOrWhiteSpace(lbEmail.Text))
                            {
                                continue;
                            }
                            cbEmail.Visible = true;
                            if (!cbEmail.Checked && !cbSMS.Checked && !cbChat.Checked)
                            {
                                cbEmail.Checked = true;
                            }

                            break;
                        case "短信":
                            if (string.IsNullOrWhiteSpace(lbSMS.Text))
                            {
                                continue;
                            }
                            cbSMS.Visible = true;
                            if (!cbEmail.Checked && !cbSMS.Checked && !cbChat.Checked)
                            {
                                cbSMS.Checked = true;
                            }
                            break;
                        case "微信":
                            if (string.IsNullOrWhiteSpace(lbChat.Text))
                            {
                                continue;
                            }

                            // WeChat is offered only when GetSubscribe returns "1" for the openid.
                            if (!string.Equals(WeChatGetUserIdOpen.GetSubscribe(lbChat.Text), "1"))
                            {
                                continue;
                            }
                            cbChat.Visible = true;
                            if (!cbEmail.Checked && !cbSMS.Checked && !cbChat.Checked)
                            {
                                cbChat.Checked = true;
                            }
                            break;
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
            Session.RemoveAll();
            Response.Redirect("/m/Default.aspx");
        }

        //加载
        protected void DataList1ItemDataBound(object sender, DataListItemEventArgs e)
        {
            // Only data rows carry these labels; header, footer and separator items are skipped.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                var lbUpdate = (Label)e.Item.FindControl("lbUpdate");
                var lbNew = (Label)e.Item.FindControl("lbNew");
                var lbupstaffid = (Label)e.Item.FindControl("lbupstaffid");
                if (!string.IsNullOrWhiteSpace(lbUpdate.Text))
                {
                    try
                    {
                        // lbNew shows when the last update is under two days old and lbupstaffid
                        // matches the row's Label12; e.g. 30 hours ago gives TotalDays 1.25. An
                        // unparsable date is caught and leaves the marker hidden.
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

        /// <summary>
        /// Runs for every history entry: the picture is set like Imagetitle when folder and
        /// attachment are present, otherwise hidden.
        /// </summary>
        protected void DataList2_ItemDataBound(object sender, DataListItemEventArgs e)
        {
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
