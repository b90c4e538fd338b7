/*
 * Runs a user's repair-request page: the user submits a fault description with an optional
 * picture, lists their own requests, and opens one to add follow-up entries, delete it or rate it.
 * Page_Load needs both Session["mg"] and Session["company"]; it sets the title, the notice text
 * and the waiting count, then binds the list. Selecting a row copies its id into lbId, and the
 * follow-up, delete and rating handlers all act on that label, so they work on whichever request
 * was opened last. UploadPic returns four strings, with "OK" first on success and the error text
 * fourth, and its third and second strings are stored with the entry. BackList returns to the list
 * panel.
 */
using GARTATRO.BLL;
using LS.Common;
using GARTATRO.Model;
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using WX.BLL;

namespace Web.m.wx
{
    public partial class RepairReport : System.Web.UI.Page
    {
        /// <summary>
        /// This instance is used only for uploads, while LsC below is used for paths and file
        /// deletion.
        /// </summary>
        private readonly LsClass ls_class = new LsClass();
        private readonly WXRepairDetails WX_RepairdetailsBLL = new WXRepairDetails();
        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();
        private Mg mg = new Mg();
        private readonly WXRepair repairBLL = new WXRepair();
        private readonly WXSystem wx_systemBLL = new WXSystem();
        private readonly LsClass LsC = new LsClass();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                // Redirect ends the response, so the title and the cast below are reached only
                // when both session entries exist.
                if (Session["mg"] == null || Session["company"] == null)
                {
                    Response.Redirect("/m/Default.aspx");
                }
                mg = (Mg)Session["mg"];
                lbbiaoti.Text = Session["company"].ToString() + "网上报修系统";
                Showinfo();
                ViewList();
                // This line runs after ViewList, so the waiting count replaces the "no data" text
                // that ViewList may set.
                lbInfo.Text = "您前面有" + repairBLL.WaitingSum(mg.MgId) + "件报修正在处理中，请耐心等待。";
            }
        }

        /// <summary>
        /// Puts the wxnote column of the first row into lbNote; with no rows lbNote keeps its
        /// existing text, and a query error is shown in an alert.
        /// </summary>
        private void Showinfo()
        {
            dsinfo = wx_systemBLL.SelectInfo();
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                lbNote.Text = dsinfo.Ds.Tables[0].Rows[0]["wxnote"].ToString();
            }
        }


        protected void BtAddGuestbookClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Without a chosen file these four empty strings stay in place, so InsTouble receives
            // empty picture values.
            string[] strupfile = { "", "", "", "" };
            if (!string.IsNullOrWhiteSpace(FileUpload1.FileName))
            {
                strupfile = ls_class.UploadPic(@"wx", FileUpload1);
                // Any first element other than the exact, case-sensitive "OK" stops the submission
                // and alerts the fourth element.
                if (!string.Equals(strupfile[0], "OK", StringComparison.Ordinal))
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + strupfile[3] + "')</script>");
                    return;
                }
            }

            trinfo = repairBLL.InsTouble(TextBox1.Text.Trim(), mg.MgId, mg.MgName, mg.MgdDep, strupfile[2], strupfile[1]);
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // The text box is cleared only after a successful insert, so a failed insert keeps
            // what the user typed.
            TextBox1.Text = "";
            lbInfo.Text = "您前面有" + repairBLL.WaitingSum(mg.MgId) + "件报修正在处理中，请耐心等待。";
            // ViewList runs after the count is set, so an empty list replaces the count with its
            // own message.
            ViewList();//数据源
        }


        /// <summary>
        /// Binds DataList1 to the user's requests, and each bound row passes through
        /// DataList1ItemDataBound to mark recent updates.
        /// </summary>
        private void ViewList()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            dsinfo = repairBLL.SelectRepair(mg.MgId);
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            DataList1.DataSource = dsinfo.Ds;
            DataList1.DataBind();
            if (dsinfo.Ds.Tables[0].Rows.Count == 0)
            {
                lbInfo.Text = "没有查到数据。";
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

        protected void BtBackClick(object sender, EventArgs e)
        {
            BackList();
        }

        /// <summary>
        /// Shows the list panel again and clears the opened request's labels. A blank lbId makes
        /// ViewDetails and BtDelClick1 do nothing until another row is selected.
        /// </summary>
        private void BackList()
        {
            Panelview.Visible = true;
            PanelEdit.Visible = false;
            lbId.Text = "";
            lbDate.Text = "";
            lbTrouble.Text = "";
            tb_Trouble.Text = "";
            // Binding null first empties the list, so if the ViewList query fails no old rows stay
            // visible.
            DataList1.DataSource = null;
            DataList1.DataBind();
            ViewList();//数据源
        }

        /// <summary>
        /// Stores a follow-up entry only when exactly one row matches lbId and its trimmed
        /// repairstate is not "完成". Otherwise nothing is written and no message appears, but the
        /// box is still cleared and the details are reloaded.
        /// </summary>
        protected void BtNextClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            string[] strupfile = { "", "", "", "" };
            if (!string.IsNullOrWhiteSpace(FileUpload2.FileName))
            {
                strupfile = ls_class.UploadPic(@"wx", FileUpload2);
                if (!string.Equals(strupfile[0], "OK", StringComparison.Ordinal))
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + strupfile[3] + "')</script>");
                    return;
                }
            }


            dsinfo = repairBLL.SelectRepairId(lbId.Text);
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count == 1)
            {
                if (dsinfo.Ds.Tables[0].Rows[0]["repairstate"].ToString().Trim() != "完成")
                {
                    // lbId must hold an integer, and the last argument is always empty here.
                    trinfo = WX_RepairdetailsBLL.Ins(Convert.ToInt32(lbId.Text, mg.Cu()), mg.MgId, mg.MgName, tb_Trouble.Text.Trim(), strupfile[2], strupfile[1], "");
                    if (trinfo.StrException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                }
            }
            tb_Trouble.Text = "";
            ViewDetails();
        }

        /// <summary>
        /// Reloads DataList2 with the entries of the opened request, and does nothing when lbId is
        /// blank.
        /// </summary>
        private void ViewDetails()
        {
            if (!string.IsNullOrWhiteSpace(lbId.Text))
            {
                dsinfo = WX_RepairdetailsBLL.SelectRepairDetails(Convert.ToInt32(lbId.Text.Trim(), mg.Cu()), "");
                if (dsinfo.StrException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                DataList2.DataSource = dsinfo.Ds;
                DataList2.DataBind();
            }
        }

        protected void DataList1ItemCommand(object source, DataListCommandEventArgs e)
        {
            // Label4, Labela1 and Label12 of the clicked row hold the id, date and description
            // that the edit panel and later handlers use.
            lbId.Text = ((Label)e.Item.FindControl("Label4")).Text;
            lbDate.Text = ((Label)e.Item.FindControl("Labela1")).Text;
            lbTrouble.Text = ((Label)e.Item.FindControl("Label12")).Text;
            string folder = ((Label)e.Item.FindControl("folder")).Text;
            string attachment = ((Label)e.Item.FindControl("attachment")).Text;
            if (!string.IsNullOrWhiteSpace(folder) && !string.IsNullOrWhiteSpace(attachment))
            {
                // The path is joined with backslashes: folder "a" and attachment "b.jpg" give
                // FileMappath() followed by wx\a\b.jpg as the imgurl value.
                Imagetitle.ImageUrl = "/share/img.aspx?imgurl=" + LsC.FileMappath() + @"wx\" + folder + @"\" + attachment;
                Imagetitle.Visible = true;
            }
            else
            {
                Imagetitle.Visible = false;
            }
            ViewDetails();
            Panelview.Visible = false;
            PanelEdit.Visible = true;
            // Label13 holds the state: "完成" hides the follow-up box and shows the rating panel,
            // and every other state does the reverse.
            if (((Label)e.Item.FindControl("Label13")).Text == "完成")
            {
                tb_Trouble.Visible = false;
                btNext.Visible = false;
                plEv.Visible = true;
            }
            else
            {
                tb_Trouble.Visible = true;
                btNext.Visible = true;
                plEv.Visible = false;
            }
            // The delete button appears only for requests still in state "已申请".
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
        /// Deletes the opened request in this order: its own picture, the request row, each detail
        /// entry's picture, then the detail rows. Files are removed before their rows because the
        /// folder and attachment names come from those rows. Any error stops the chain with an
        /// alert, and earlier steps are not undone.
        /// </summary>
        protected void BtDelClick1(object sender, EventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(lbId.Text))
            {
                dsinfo = repairBLL.SelectRepairId(lbId.Text);
                if (dsinfo.StrException == null)
                {
                    LsC.DelFile(@"wx\" + dsinfo.Ds.Tables[0].Rows[0]["folder"].ToString(), dsinfo.Ds.Tables[0].Rows[0]["attachment"].ToString());
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }

                trinfo = repairBLL.DelId(lbId.Text);
                if (trinfo.StrException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }

                dsinfo = WX_RepairdetailsBLL.Select(lbId.Text);
                if (dsinfo.StrException == null)
                {
                    for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                    {
                        LsC.DelFile(@"wx\" + dsinfo.Ds.Tables[0].Rows[i]["folder"].ToString(), dsinfo.Ds.Tables[0].Rows[i]["attachment"].ToString());
                    }
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }


                trinfo = WX_RepairdetailsBLL.DelTrouble(lbId.Text);
                if (trinfo.StrException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }

            }
            // Also reached when lbId is blank, which just returns to the list.
            BackList();
        }

        /// <summary>
        /// Saves the rating with UpdateRepair, then logs an "已评价" detail entry with empty picture
        /// values. If the second call fails, the first is not rolled back here and the page stays
        /// on the details.
        /// </summary>
        protected void BtEvaluateClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            trinfo = repairBLL.UpdateRepair(lbId.Text, rblEvaluate.Text);
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            trinfo = WX_RepairdetailsBLL.Ins(Convert.ToInt32(lbId.Text, mg.Cu()), mg.MgId, mg.MgName, "已评价", "", "", "");
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            BackList();
        }

        protected void RblEvaluateSelectedIndexChanged(object sender, EventArgs e)
        {
            // Any rating other than "好评" alerts that a submitted rating cannot be withdrawn.
            if (rblEvaluate.Text != "好评")
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('您将对本次维修事项给予“" + rblEvaluate.Text + "”的评价，评价提交后无法撤销，请慎重评价。')</script>");
            }
        }

        /// <summary>
        /// Shows lbNew when lbUpdate holds a date less than two days old and lbupstaffid differs
        /// from the user's id. For example, an update made 30 hours ago by someone else shows the
        /// marker, and the same update by the user does not.
        /// </summary>
        protected void DataList1ItemDataBound(object sender, DataListItemEventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lbupdate = (Label)e.Item.FindControl("lbUpdate");
                Label lbNew = (Label)e.Item.FindControl("lbNew");
                Label lbupstaffid = (Label)e.Item.FindControl("lbupstaffid");
                if (!string.IsNullOrWhiteSpace(lbupdate.Text))
                {
                    try
                    {
                        // A date that fails to parse is caught below and leaves lbNew as it is
                        // instead of breaking the bind.
                        if ((DateTime.Now - Convert.ToDateTime(lbupdate.Text.Trim(), mg.Cu())).TotalDays < 2
                            && lbupstaffid.Text != mg.MgId)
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
        /// Sets each entry's picture address with the whole path URL-encoded as the imgurl value;
        /// entries missing either folder or attachment hide Image1.
        /// </summary>
        protected void DataList2ItemDataBound(object sender, DataListItemEventArgs e)
        {
            Label fol = (Label)e.Item.FindControl("folder");
            Label att = (Label)e.Item.FindControl("attachment");
            Image img = (Image)e.Item.FindControl("Image1");
            if (!string.IsNullOrWhiteSpace(fol.Text) && !string.IsNullOrWhiteSpace(att.Text))
            {
                img.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + @"wx\" + fol.Text + @"\" + att.Text);
            }
            else
            {
                img.Visible = false;
            }
        }

    }
}
