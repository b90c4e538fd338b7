/*
 * Lists repair requests still in the dispatch state "派发中" so that maintenance staff can accept
 * one. The first load checks the session user's staff category and then binds the grid. Clicking a
 * row posts back a Select command, and GridView2SelectedIndexChanging copies that row's hidden and
 * visible cells into labels, picks one notification channel and loads the detail history. The
 * accept button then notifies the applicant, logs an "accepted" detail entry, moves the request to
 * "维修中" and records the current user as repair man before it rebuilds the list.
 */
using System;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.BLL;
using GARTATRO.Model;
using WX.BLL;

namespace Web.wx.show
{
    public partial class Receiving : Page
    {
        private readonly WxClass wx_class = new WxClass();
        private readonly WeChatGetUserIdOpen WeChatGetUserIdOpen = new WeChatGetUserIdOpen();
        private readonly LSMessageType messagetypeBLL = new LSMessageType();
        private readonly WXRepairDetails WX_RepairdetailsBLL = new WXRepairDetails();
        private readonly LSStaff staffBLL = new LSStaff();
        /// <summary>
        /// These result holders are shared by all handlers and overwritten by each call. A non-null
        /// StrException means the last call failed, and its message is shown in an alert.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();
        private Mg mg = new Mg();
        private readonly WXRepair repairBLL = new WXRepair();
        private readonly LsClass LsC = new LsClass();
        private readonly WXSystem wXSystem = new WXSystem();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Only the first GET runs the session and role checks and the first bind; postbacks
            // keep the grid from view state.
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null) { Response.Redirect("/Default.aspx"); }
                mg = (Mg)Session["mg"];
                // Only staff whose category is exactly "维修人员" (ordinal comparison) may use the
                // page. Anyone else has the whole session cleared and the parent frame sent to
                // /Default.aspx after a no-permission alert.
                if (!string.Equals(wXSystem.GetStaffCategory(mg.MgId), "维修人员", StringComparison.Ordinal))
                {
                    Session.Clear();
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有操作权限。');window.parent.location.href='/Default.aspx'</script>");
                    return;
                }
                ViewList();
            }
        }

        /// <summary>
        /// 查询
        /// </summary>
        private void ViewList()
        {
            // Loads every request whose state is "派发中". On failure the alert is shown and the grid
            // keeps whatever it was last bound to.
            dsinfo = repairBLL.SelectRepairState("派发中");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            GridView2.DataSource = dsinfo.Ds;
            GridView2.DataBind();

            //显示记录
            if (dsinfo.Ds.Tables[0].Rows.Count == 0) { lbMessage.Text = "未查到记录。"; }
            else { lbMessage.Text = "共查到" + dsinfo.Ds.Tables[0].Rows.Count.ToString(mg.Cu()) + "条记录。"; }
        }

        /// <summary>
        /// 查询维修详情
        /// </summary>
        private void ViewDetails()
        {
            // Does nothing when no request is selected, so DataList1 keeps its previous binding;
            // BackList clears it explicitly.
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

        protected void GridView2SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Queues a call to the client-side doSubmit2 function for the next render; BackList
            // replaces it with btnclose.
            Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
            // Cells are read by position, so these indexes must follow the grid's column order.
            // Cells 0, 12 and 13 are hidden in GridView2RowCreated but still carry their text on
            // the server.
            lbId.Text = GridView2.Rows[e.NewSelectedIndex].Cells[0].Text.Trim();
            lbDate.Text = GridView2.Rows[e.NewSelectedIndex].Cells[4].Text;
            // The description is taken from the template label Label1, which holds the full text;
            // GridView2RowDataBound puts the shortened version into Label2.
            Label txt = (Label)GridView2.Rows[e.NewSelectedIndex].Cells[5].FindControl("Label1");
            lbTrouble.Text = txt.Text;
            lbStaffid.Text = GridView2.Rows[e.NewSelectedIndex].Cells[1].Text;
            lbStaffname.Text = GridView2.Rows[e.NewSelectedIndex].Cells[2].Text;
            lbState.Text = GridView2.Rows[e.NewSelectedIndex].Cells[6].Text;

            // HtmlDecode turns the "&nbsp;" that a bound cell shows for an empty value into a
            // non-breaking space, and Trim removes it. An empty folder or attachment therefore
            // becomes "" and the image is hidden.
            string strfolder = Server.HtmlDecode(GridView2.Rows[e.NewSelectedIndex].Cells[12].Text).Trim();
            string attachment = Server.HtmlDecode(GridView2.Rows[e.NewSelectedIndex].Cells[13].Text).Trim();
            if (!string.IsNullOrWhiteSpace(strfolder) && !string.IsNullOrWhiteSpace(attachment))
            {
                Imagetitle.Visible = true;
                // The picture is served through /share/img.aspx with the full server path
                // URL-encoded. For example, folder "a" and attachment "b.jpg" give FileMappath() +
                // "wx\a\b.jpg".
                Imagetitle.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "wx\\" + strfolder + "\\" + attachment);
            }
            else
            {
                Imagetitle.Visible = false;
            }

            // Uses the applicant's staff id from cell 1. It runs before ViewDetails, and both
            // overwrite dsinfo.
            ViewMessage(lbStaffid.Text.Trim());
            ViewDetails();
        }

        /// <summary>
        /// 查询用户信息
        /// </summary>
        /// <param name="strStaffid"></param>
        private void ViewMessage(string strStaffid)
        {
            // The channel checkboxes stay hidden on this page; one channel is picked without user
            // input for BtNextClick to use.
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
                // Only non-blank contact values are copied, so a blank label later means that
                // channel cannot be used.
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

                //查询用户信息条数，再检查信息完整性
                dsinfo = messagetypeBLL.SelectMessageType();
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                // Walks the configured message types in the order returned and checks the first
                // one the applicant can receive. For example, types 短信 then 邮件 with an email but
                // no phone skip SMS, check email, and then leave the loop.
                for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                {
                    if (cbEmail.Checked || cbSMS.Checked || cbChat.Checked) { continue; }
                    bool zt = false;
                    switch (dsinfo.Ds.Tables[0].Rows[i]["messagetype"].ToString())
                    {
                        case "邮件":
                            if (string.IsNullOrWhiteSpace(lbEmail.Text)) { break; }
                            cbEmail.Checked = true;
                            zt = true;
                            break;
                        case "短信":
                            if (string.IsNullOrWhiteSpace(lbSMS.Text)) { break; }
                            cbSMS.Checked = true;
                            zt = true;
                            break;
                        case "微信":
                            // WeChat counts only when an openid exists and GetSubscribe returns
                            // exactly "1" for it.
                            if (string.IsNullOrWhiteSpace(lbChat.Text) || !string.Equals(WeChatGetUserIdOpen.GetSubscribe(lbChat.Text), "1", StringComparison.Ordinal)) { break; }
                            cbChat.Checked = true;
                            zt = true;
                            break;
                    }
                    // Leaves the loop as soon as one channel is checked, so at most one box is
                    // ever checked.
                    if (zt) { break; }
                }
            }
        }

        protected void GridView2RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides the id cell, cell 7 and the folder and attachment cells in header and data
            // rows alike. The hidden cells still count in the width split below.
            e.Row.Cells[0].Visible = false;
            e.Row.Cells[7].Visible = false;
            e.Row.Cells[12].Visible = false;
            e.Row.Cells[13].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer percentage per cell: 14 cells give 100 / 14 = 7% each, which totals 98%.
            int width = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + width.ToString(mg.Cu()) + "%");
            }
        }

        protected void BtCClick(object sender, EventArgs e)
        {
            BackList();
        }

        /// <summary>
        /// 返回
        /// </summary>
        private void BackList()
        {
            // Closes the client dialog and clears the selection labels, so ViewDetails does
            // nothing until a new row is chosen.
            Literal1.Text = "<script language='javascript'>btnclose();</script>";
            lbId.Text = "";
            lbDate.Text = "";
            lbTrouble.Text = "";
            DataList1.DataSource = null;
            // Binding null empties the detail list.
            DataList1.DataBind();
            // Rebinds the list, so an accepted request, now "维修中", drops out of the "派发中" list.
            ViewList();
        }

        /// <summary>
        /// 添加维修跟踪数据
        /// </summary>
        private void InsRepairDetails(string strMessage)
        {
            if (Session["mg"] == null) { Response.Redirect("/Default.aspx"); }
            mg = (Mg)Session["mg"];

            // The id from cell 0 of the selected row is parsed as an int. The entry text is "已接单，"
            // followed by the notification note, and the last three arguments are empty strings.
            trinfo = WX_RepairdetailsBLL.Ins(Convert.ToInt32(lbId.Text, mg.Cu()), mg.MgId, mg.MgName, "已接单，" + strMessage, "", "", "");
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
        }

        /// <summary>
        /// 发送消息
        /// </summary>
        /// <returns></returns> 
        private string SendMessage()
        {
            if (Session["mg"] == null) { Response.Redirect("/Default.aspx"); }
            mg = (Mg)Session["mg"];

            // Each checked channel's send result is appended in the order email, SMS, WeChat.
            StringBuilder tzfs = new StringBuilder();

            //发送邮件通知
            if (cbEmail.Checked)
            {
                tzfs.Append(wx_class.SendEmailProssing(lbStaffname.Text, lbEmail.Text.Trim(), "维修中", "", mg.MgName));
            }
            //发送短信
            if (cbSMS.Checked)
            {
                tzfs.Append(wx_class.SendSmsProssing(mg.MgName, lbSMS.Text.Trim(), "维修中", ""));
            }

            //发送微信
            if (cbChat.Checked)
            {
                // The WeChat message also carries the trouble text and request date from the
                // selected row.
                tzfs.Append(wx_class.SendWechatProssing(lbStaffname.Text, lbChat.Text, lbTrouble.Text.Trim(), lbDate.Text, mg.MgName, "", "维修中"));
            }
            // Trailing '、' separators are trimmed. For example, if the appended parts are "A、" and
            // "B、", the joined "A、B、" is returned as "A、B".
            return tzfs.ToString().TrimEnd('、');
        }

        /// <summary>
        /// 保存
        /// </summary>
        protected void BtNextClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null) { Response.Redirect("/Default.aspx"); }
            mg = (Mg)Session["mg"];
            // Notifications go out first so that the tracking entry can name the channels used.
            // For example, "A、B" becomes " 已通过A、B方式给申请人发送通知"; with nothing sent, the entry is just
            // "已接单，".
            string tzfs = SendMessage();
            if (!string.IsNullOrWhiteSpace(tzfs)) { tzfs = " 已通过" + tzfs + "方式给申请人发送通知"; }
            InsRepairDetails(tzfs);

            // The state change and the repair-man assignment are separate updates. If one fails,
            // the alert is shown, the following steps are skipped, and BackList is not called.
            trinfo = repairBLL.UpdateRepairState(lbId.Text, "维修中");
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // Assigns the request to the current session user by id and name.
            trinfo = repairBLL.UpdateRepairMan(lbId.Text, mg.MgId, mg.MgName);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            BackList();
        }

        protected void GridView2RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // mg is read here because the date parsing below passes mg.Cu(), and this handler runs
            // during DataBind.
            if (Session["mg"] == null) { Response.Redirect("/Default.aspx"); }
            mg = (Mg)Session["mg"];

            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                Label txt = (Label)e.Row.Cells[5].FindControl("Label1");
                Label txt2 = (Label)e.Row.Cells[5].FindControl("Label2");
                // Descriptions over 30 characters are shown as their first 30 characters plus
                // "...". A 45-character text becomes 33 characters, and the full text goes into
                // the row tooltip.
                if (txt.Text.Length > 30)
                {
                    e.Row.ToolTip = txt.Text;
                    txt2.Text = txt.Text.Substring(0, 30) + "...";
                }
                e.Row.Cells[5].Attributes.Add("style", "text-align:left");
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                // e.Row.Parent.Parent is the GridView itself. Clicking anywhere on the row posts
                // back "Select$<row index>", which raises GridView2SelectedIndexChanging.
                e.Row.Attributes["OnClick"] = ClientScript.GetPostBackEventReference(e.Row.Parent.Parent, "Select$" + e.Row.RowIndex);

                Label lbUpdate = (Label)e.Row.FindControl("lbUpdate");
                Label lbNew = (Label)e.Row.FindControl("lbNew");
                Label lbupstaffid = (Label)e.Row.FindControl("lbupstaffid");
                if (!string.IsNullOrWhiteSpace(lbUpdate.Text))
                {
                    try
                    {
                        // The lbNew marker appears only when the last update is less than 2 days
                        // old and lbupstaffid equals the applicant id in cell 1. For example, an
                        // update 36 hours old is 1.5 days and qualifies. A date that fails to
                        // parse is ignored and leaves the marker hidden.
                        if ((DateTime.Now - Convert.ToDateTime(lbUpdate.Text.Trim(), mg.Cu())).TotalDays < 2 && lbupstaffid.Text == e.Row.Cells[1].Text.Trim())
                        {
                            lbNew.Visible = true;
                        }
                    }
                    catch { }
                }
            }
        }

        protected void DataList1ItemDataBound(object sender, DataListItemEventArgs e)
        {
            Label folder = (Label)e.Item.FindControl("folder");
            Label attachment = (Label)e.Item.FindControl("attachment");
            Image Image1 = (Image)e.Item.FindControl("Image1");

            // Each detail entry shows its picture only when both folder and attachment are
            // non-blank, using the same path scheme as the header image; otherwise the image is
            // hidden.
            if (!string.IsNullOrWhiteSpace(folder.Text) && !string.IsNullOrWhiteSpace(attachment.Text))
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
