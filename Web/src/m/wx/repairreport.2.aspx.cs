/*
 * Runs a repair-request page for the session user: the user submits a fault text with an optional
 * picture, sees a list of their own requests, and can open one to view its detail entries. From
 * the detail panel the user can add a follow-up while the request is not "完成", cancel it while it
 * is "已申请", or rate it once it is "完成" and unrated. The selected request id travels between
 * postbacks in the lbId label, and backlist restores the list panel after a cancel or a rating.
 * Uploads go through ls_class.uploadpic. Its four-slot result is checked at index 0 for "OK", and
 * slots 2 and 1 are stored with the request or detail entry. Pictures are shown through
 * /share/img.aspx with a URL-encoded path built from lspub.filemappath(), the "wx" folder and the
 * row's folder and attachment names.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using GARTATRO.Model;
using LS.DBUtility;
using GARTATRO.BLL;
using WX.BLL;


namespace Web.m.wx
{
    public partial class repairreport : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // The title, note, list and queue count load only on the first GET.
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/m/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];
                // The title is the session company name followed by the text for an online
                // repair-report system.
                lbbiaoti.Text = Session["company"].ToString() + "网上报修系统";
                showinfo();
                viewList();
                // This runs after viewList, so the queue message replaces any no-data text
                // viewList wrote. selectconn supplies the number of requests ahead of this user.
                lbInfo.Text = "您前面有" + repairBLL.selectconn(mg.mgid) + "件报修正在处理中，请耐心等待。";
            }
        }

        /// <summary>
        /// 显示添加备忘录的相关信息
        /// </summary>
        private void showinfo()
        {
            // Only the first row's wxnote is shown as the note.
            dsinfo = wx_systemBLL.selectinfo();
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                lbNote.Text = dsinfo.ds.Tables[0].Rows[0]["wxnote"].ToString();
            }

        }
        

        /// <summary>
        /// Provides uploadpic, which is called with the "wx" area name and a FileUpload control.
        /// </summary>
        private ls_class ls_class = new ls_class();

        private WX.BLL.WX_System wx_systemBLL = new WX.BLL.WX_System();

        /// <summary>
        /// 报修添加点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btAddGuestbook_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Without a chosen file, insTouble receives these four empty strings for the picture
            // fields.
            string[] strup = { "", "", "", "" };
            if (!string.IsNullOrWhiteSpace(FileUpload1.FileName))
            {
                // On a failed upload, slot 3 carries the message shown to the user, and nothing is
                // inserted.
                strup = this.ls_class.uploadpic("wx", FileUpload1);
                if (!string.Equals(strup[0], "OK"))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + strup[3] + "')</script>");
                    return;
                }
            }
            // Stores the trimmed text with mg.mgid, mg.mgname, mg.mgdep and upload slots 2 and 1.
            trinfo = repairBLL.insTouble(TextBox1.Text.Trim(), mg.mgid, mg.mgname, mg.mgdep, strup[2], strup[1]);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // After a successful insert the box is cleared, and both the queue count and the list
            // are refreshed.
            TextBox1.Text = "";
            lbInfo.Text = "您前面有" + repairBLL.selectconn(mg.mgid) + "件报修正在处理中，请耐心等待。";
            viewList();

        }

        /// <summary>
        /// Request operations used here: insert, list, count, lookup by id, delete and rating
        /// update.
        /// </summary>
        private WX.BLL.WX_Repair repairBLL = new WX.BLL.WX_Repair();
        /// <summary>
        /// 显示查询的报修内容
        /// </summary>
        private void viewList()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Lists only the requests for mg.mgid.
            dsinfo = repairBLL.selectRepair(mg.mgid);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            DataList1.DataSource = dsinfo.ds;
            DataList1.DataBind();
            // An empty list writes a no-data message into lbInfo.
            if (dsinfo.ds.Tables[0].Rows.Count == 0)
            {
                lbInfo.Text = "没有查到数据。";
            }
        }

        protected void imgBHome_Click(object sender, ImageClickEventArgs e)
        {
            Response.Redirect("/m/main.aspx");
        }

        protected void imgBExit_Click(object sender, ImageClickEventArgs e)
        {
            Session.RemoveAll();
            Response.Redirect("/m/default.aspx");
        }

        protected void btBack_Click(object sender, EventArgs e)
        {
            backlist();
        }

        /// <summary>
        /// 退回有关界面
        /// </summary>
        private void backlist()
        {
            // Returns to the list panel and clears the detail fields, so the next opened request
            // starts empty.
            Panelview.Visible = true;
            PanelEdit.Visible = false;
            lbId.Text = "";
            lbDate.Text = "";
            lbTrouble.Text = "";
            tb_Trouble.Text = "";
            // Unbinds the list first, then viewList rebinds it from a fresh query.
            DataList1.DataSource = null;
            DataList1.DataBind();
            viewList();
        }

        protected void btNext_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Same upload handling as a new request, but using FileUpload2 for the follow-up
            // picture.
            string[] strup = { "", "", "", "" };
            if (!string.IsNullOrWhiteSpace(FileUpload2.FileName))
            {
                strup = this.ls_class.uploadpic("wx", FileUpload2);
                if (!string.Equals(strup[0], "OK"))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + strup[3] + "')</script>");
                    return;
                }
            }
            // Re-reads the request by the id in lbId, so the state is checked as stored rather
            // than as the list showed it.
            dsinfo = repairBLL.selectRepair_id(lbId.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }

            // The follow-up is added only when exactly one row matches and its repairstate is not
            // "完成". Otherwise nothing is inserted and no message appears, but the box is still
            // cleared.
            if (dsinfo.ds.Tables[0].Rows.Count == 1)
            {
                if (dsinfo.ds.Tables[0].Rows[0]["repairstate"].ToString().Trim() != "完成")
                {
                    // lbId must hold an integer here; it is filled from Label4 when a request is
                    // opened.
                    trinfo = WX_RepairdetailsBLL.ins(Convert.ToInt32(lbId.Text, mg.cu()), mg.mgid, mg.mgname, tb_Trouble.Text.Trim(), strup[2], strup[1], "");
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }

                }
            }
            tb_Trouble.Text = "";
            // Rebinds DataList2 so it shows the current detail entries.
            viewdetails();
        }

        /// <summary>
        /// 显示详细信息
        /// </summary>
        private void viewdetails()
        {
            // Skips the query when no request is selected, leaving DataList2 as it was.
            if (lbId.Text.Trim() != "")
            {
                // Loads the detail entries for the numeric id in lbId.
                dsinfo = WX_RepairdetailsBLL.selectRepairdetails(Convert.ToInt32(lbId.Text.Trim(), mg.cu()), "");
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }

                DataList2.DataSource = dsinfo.ds;
                DataList2.DataBind();

            }

        }

        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        /// <summary>
        /// Detail-entry operations used here: insert, list by request id and delete by request id.
        /// </summary>
        private WX.BLL.WX_Repairdetails WX_RepairdetailsBLL = new WX.BLL.WX_Repairdetails();

        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        private GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        /// <summary>
        /// Provides filemappath(), the prefix of every picture path on this page.
        /// </summary>
        private lspublic lspub = new lspublic();

        protected void DataList1_ItemCommand(object source, DataListCommandEventArgs e)
        {
            // Copies the clicked row's id, date and fault text into the detail panel. lbId then
            // carries the id across later postbacks.
            lbId.Text = ((Label)e.Item.FindControl("Label4")).Text;
            lbDate.Text = ((Label)e.Item.FindControl("Labela1")).Text;
            lbTrouble.Text = ((Label)e.Item.FindControl("Label12")).Text;
            string strFolder = ((Label)e.Item.FindControl("folder")).Text;
            string strAttachment = ((Label)e.Item.FindControl("attachment")).Text;
            // The picture shows only when both names are present. Example: folder "f1" and
            // attachment "p.jpg" give filemappath() + "wx\f1\p.jpg", URL-encoded into the imgurl
            // query value.
            if ((!string.IsNullOrWhiteSpace(strFolder)) && (!string.IsNullOrWhiteSpace(strAttachment)))
            {
                string str_img = lspub.filemappath() + "wx\\" + strFolder + "\\" + strAttachment;

                Imagetitle.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(str_img);
                Imagetitle.Visible = true;

            }
            else
            {
                Imagetitle.Visible = false;
            }
            viewdetails();
            Panelview.Visible = false;
            PanelEdit.Visible = true;
            // Label13 holds the row's state. A "完成" request accepts no follow-up and offers rating
            // only when Label1_ev is none of the three rating texts.
            if (((Label)e.Item.FindControl("Label13")).Text == "完成")
            {
                tb_Trouble.Visible = false;
                btNext.Visible = false;
                Label lb_ev = (Label)e.Item.FindControl("Label1_ev");
                if (lb_ev.Text == "好评" || lb_ev.Text == "中评" || lb_ev.Text == "差评")
                {
                    lbEvview.Text = "评价：已评";
                    plEv.Visible = false;
                }
                else
                {
                    lbEvview.Text = "";
                    plEv.Visible = true;
                }
            }
            else
            {
                // Any other state allows follow-ups and hides the rating panel.
                tb_Trouble.Visible = true;
                btNext.Visible = true;
                lbEvview.Text = "";
                plEv.Visible = false;
            }
            // Only a request still in the "已申请" state offers the cancel button.
            if (((Label)e.Item.FindControl("Label13")).Text == "已申请")
            {
                btDel.Visible = true;
            }
            else
            {
                btDel.Visible = false;
            }
        }

        /// <summary>
        /// 取消报修
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btDel_Click1(object sender, EventArgs e)
        {
            // Deletes the request first and then its detail entries. A failure at either step
            // stops with an alert and leaves the detail panel open.
            trinfo = repairBLL.delid(lbId.Text);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            trinfo = WX_RepairdetailsBLL.deltrouble(lbId.Text);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            backlist();
        }

        /// <summary>
        /// 报修评价
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btEvaluate_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Stores the chosen rating text on the request, then logs an "已评价" detail entry under
            // mg.mgid and mg.mgname.
            trinfo = repairBLL.updateRepair(lbId.Text, rblEvaluate.Text);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            trinfo = WX_RepairdetailsBLL.ins(Convert.ToInt32(lbId.Text, mg.cu()), mg.mgid, mg.mgname, "已评价", "", "", "");
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // Returns to the refreshed list only after both writes succeed.
            backlist();
        }

        protected void rblEvaluate_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Uses an ordinal comparison, so any choice other than exactly "好评" triggers the
            // warning that a rating cannot be withdrawn once submitted.
            if (!string.Equals(rblEvaluate.Text, "好评", StringComparison.Ordinal))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('您将对本次维修事项给予“" + rblEvaluate.Text + "”的评价，评价提交后无法撤销，请慎重评价。')</script>");
            }
        }

        protected void DataList1_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Only data rows (Item and AlternatingItem) are checked for the new marker.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lbUpdate = (Label)e.Item.FindControl("lbUpdate");
                Label lbNew = (Label)e.Item.FindControl("lbNew");
                Label lbupstaffid = (Label)e.Item.FindControl("lbupstaffid");
                if (!string.IsNullOrWhiteSpace(lbUpdate.Text))
                {
                    // A date that fails to parse is ignored, and the row simply gets no marker.
                    try
                    {
                        // Shows the marker when the update is under 2 days old and lbupstaffid
                        // differs from mg.mgid. Example: an update 1.5 days ago by another id
                        // shows it, while one 2.0 days old, or one by the user's own id, does not.
                        if ((DateTime.Now - Convert.ToDateTime(lbUpdate.Text.Trim(), mg.cu())).TotalDays < 2 && lbupstaffid.Text != mg.mgid)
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
            Label folder = (Label)e.Item.FindControl("folder");
            Label attachment = (Label)e.Item.FindControl("attachment");

            Image img = (Image)e.Item.FindControl("Image1");

            // Both names must be non-blank for the picture; otherwise Image1 is hidden.
            if ((!string.IsNullOrWhiteSpace(folder.Text)) && (!string.IsNullOrWhiteSpace(attachment.Text)))
            {
                // Uses the same path scheme as the detail header picture: filemappath(), "wx",
                // folder and attachment, URL-encoded for /share/img.aspx.
                img.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() + "wx\\" + folder.Text + "\\" + attachment.Text);


            }
            else
            {
                img.Visible = false;
            }
        }
    }
}
