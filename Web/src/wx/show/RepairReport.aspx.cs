/*
 * Shows the signed-in user's own repair requests and lets them file a new one with an optional
 * picture. The user can open a request to read its follow-up entries and add more, and can delete
 * one whose status is still "已申请". Every handler that needs the user reloads it from Session["mg"]
 * and sends the browser to /Default.aspx when it is absent. ViewList rebinds GridView2 after each
 * change. Selecting a row copies its id into lbId, which ViewDetails and BtNextClick read on later
 * postbacks, and Panelview and PanelEdit are toggled to switch between the list and the detail
 * view.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using GARTATRO;
using GARTATRO.Model;
using GARTATRO.BLL;
using WX.BLL;
using WX;

namespace Web.wx.show
{
    public partial class RepairReport : System.Web.UI.Page
    {

        LsClass ls_class = new LsClass();
        WX.BLL.WXRepairDetails WX_RepairdetailsBLL = new WX.BLL.WXRepairDetails();
        TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Shared result holder that every lookup on the page overwrites, so each method reads it
        /// straight after the call that filled it.
        /// </summary>
        DataSetInfo dsinfo = new DataSetInfo();
        Mg mg = new Mg();
        WX.BLL.WXRepair repairBLL = new WX.BLL.WXRepair();
        WX.BLL.WXSystem wx_systemBLL = new WX.BLL.WXSystem();
        LsClass LsC = new LsClass();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    // Response.Redirect with one argument ends the response, so the cast below
                    // runs only when the session holds a user.
                    Response.Redirect("/Default.aspx");
                }
                mg = (Mg)Session["mg"];


                dsinfo = wx_systemBLL.SelectRepairMan(mg.MgId);
                if (dsinfo.StrException == null)
                {
                    // When the lookup for this user returns any row, the page hands off to
                    // Repair.aspx unless the query string carries m=0; a failed lookup keeps the
                    // user on this page.
                    if (dsinfo.Ds.Tables[0].Rows.Count > 0 && Request.QueryString["m"] != "0")
                    {
                        Response.Redirect("Repair.aspx");
                    }
                }
                
                ShowInfo();
                ViewList();
                lbInfo.Text = "您前面有" + repairBLL.WaitingSum(mg.MgId) + "件报修正在处理中，请耐心等待。";
                
            }
        }

        #region ShowInfo()
        /// <summary>
        /// Fills lbNote from the wxnote column of the first row that SelectInfo returns; an error
        /// shows as an alert, and an empty table leaves the label as it was.
        /// </summary>
        private void ShowInfo()
        {
            dsinfo = wx_systemBLL.SelectInfo();
            if (dsinfo.StrException != null)
            { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>"); return; }


            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                lbNote.Text = dsinfo.Ds.Tables[0].Rows[0]["wxnote"].ToString();

            }
            
        }
        #endregion

        #region BtAddGuestbookClick(object sender, EventArgs e) 
        protected void BtAddGuestbookClick(object sender, EventArgs e)
        {

            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];

            // Default used when no file is chosen; UploadPic's result replaces it only when
            // FileUpload1 has a file name.
            string[] upg = { "", "", "", "" };
            // A result whose first entry is not exactly "OK" stops the handler with the fourth
            // entry as the alert text, so no request is stored after a failed upload.
            if (!string.IsNullOrWhiteSpace(FileUpload1.FileName)) { upg = ls_class.UploadPic("wx", FileUpload1); if (!string.Equals(upg[0], "OK", StringComparison.Ordinal)) { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + upg[3] + "')</script>"); return; } }

            trinfo = repairBLL.InsTouble(TextBox1.Text.Trim(), mg.MgId, mg.MgName, mg.MgdDep, upg[2], upg[1]);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }

            // The box is cleared and the queue recounted only after a successful insert, so the
            // typed text survives for a retry when the insert reports an error.
            TextBox1.Text = "";
            lbInfo.Text = "您前面有" + repairBLL.WaitingSum(mg.MgId) + "件报修正在处理中，请耐心等待。";
            ViewList();


        }
        #endregion


        #region ViewList()
        /// <summary>
        /// Binds all of the user's requests to GridView2; RowCreated and RowDataBound fire per row
        /// during DataBind, and Panel1 is shown only when at least one row was bound.
        /// </summary>
        private void ViewList()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];

            dsinfo = repairBLL.SelectRepair(mg.MgId);

            if (dsinfo.StrException != null)
            { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>"); return; }

            GridView2.DataSource = dsinfo.Ds;
            GridView2.DataBind();


            if (GridView2.Rows.Count > 0)
            {
                Panel1.Visible = true;
            }
            else
            {
                Panel1.Visible = false;
            }
        }
        #endregion

        #region GridView2SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        /// <summary>
        /// Copies the chosen row into the detail panel; cells 0, 7 and 8 are hidden by
        /// GridView2RowCreated but still carry the request id, folder and attachment name.
        /// </summary>
        protected void GridView2SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            lbId.Text = GridView2.Rows[e.NewSelectedIndex].Cells[0].Text.Trim();
            lbDate.Text = GridView2.Rows[e.NewSelectedIndex].Cells[2].Text;

            Label lbTroubleTemp = (Label)GridView2.Rows[e.NewSelectedIndex].Cells[1].FindControl("lb_Trouble");
            lbTrouble.Text = lbTroubleTemp.Text;


            // Bound fields render an empty value as &nbsp;, which HtmlDecode turns into a
            // non-breaking space that Trim removes, so an empty folder or attachment hides the
            // picture instead of building a broken path.
            string folder = Server.HtmlDecode(GridView2.Rows[e.NewSelectedIndex].Cells[7].Text).Trim();
            string attachment = Server.HtmlDecode(GridView2.Rows[e.NewSelectedIndex].Cells[8].Text).Trim();
            if (!string.IsNullOrWhiteSpace(folder) && !string.IsNullOrWhiteSpace(attachment))
            {
                // The path joins the FileMappath result, the wx folder, the row's folder and its
                // file name, and is URL-encoded as the imgurl parameter of the shared image page.
                Imagetitle.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "wx\\" + folder + "\\" + attachment);
                Imagetitle.Visible = true;
            }
            else
            {
                Imagetitle.Visible = false;
            }

            // Must run after lbId is set, because ViewDetails takes the request id from that
            // label.
            ViewDetails();

            Panelview.Visible = false;
            PanelEdit.Visible = true;


            // A request whose status cell reads "完成" gets no input box or submit button;
            // BtNextClick still rechecks the stored state before inserting.
            if (GridView2.Rows[e.NewSelectedIndex].Cells[3].Text == "完成")
            {
                tb_Trouble.Visible = false;
                btNext.Visible = false;
            }
            else
            {
                tb_Trouble.Visible = true;
                btNext.Visible = true;
            }

        }
        #endregion

        #region ViewDetails()
        /// <summary>
        /// Binds the follow-up entries of the request whose id is in lbId; an empty label binds
        /// nothing and leaves DataList1 as it was.
        /// </summary>
        private void ViewDetails()
        {
            if (!string.IsNullOrWhiteSpace(lbId.Text))
            {
                dsinfo = WX_RepairdetailsBLL.SelectRepairDetails(Convert.ToInt32(lbId.Text.Trim(), mg.Cu()), "");

                if (dsinfo.StrException != null)
                { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>"); return; }

                DataList1.DataSource = dsinfo.Ds;
                DataList1.DataBind();
            }
        }
        #endregion

        #region GridView2RowDeleting(object sender, GridViewDeleteEventArgs e)
        /// <summary>
        /// Only a status of "已申请" allows deletion, and any other status gets an alert. Files are
        /// removed before their rows because the folder and attachment names are read from those
        /// rows. The request's own picture and row go first, then every follow-up picture, then the
        /// follow-up rows. A failing step alerts and returns, so later steps are not done.
        /// </summary>
        protected void GridView2RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            if (GridView2.Rows[e.RowIndex].Cells[3].Text == "已申请")
            {
                string id = GridView2.Rows[e.RowIndex].Cells[0].Text;
                if (!string.IsNullOrWhiteSpace(id))
                {
                    dsinfo = repairBLL.SelectRepairId(id);
                    if (dsinfo.StrException == null)
                    { LsC.DelFile("wx\\" + dsinfo.Ds.Tables[0].Rows[0]["folder"], dsinfo.Ds.Tables[0].Rows[0]["attachment"].ToString()); }
                    else
                    { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>"); return; }


                    trinfo = repairBLL.DelId(id);
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                    dsinfo = WX_RepairdetailsBLL.Select(id);
                    if (dsinfo.StrException == null)
                    {
                        for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                        { LsC.DelFile("wx\\" + dsinfo.Ds.Tables[0].Rows[i]["folder"], dsinfo.Ds.Tables[0].Rows[i]["attachment"].ToString()); }
                    }
                    else
                    { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>"); return; }

                    trinfo = WX_RepairdetailsBLL.DelTrouble(id);
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }

                }
                ViewList();
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('报修已经受理，不可删除。')</script>");
            }
        }
        #endregion

        #region GridView2RowCreated(object sender, GridViewRowEventArgs e)
        /// <summary>
        /// Runs for header, data and footer rows alike, so hiding cells 0, 7 and 8 here keeps every
        /// row's columns aligned.
        /// </summary>
        protected void GridView2RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false; //隐藏列，第一列为行索引列从0算起
            e.Row.Cells[7].Visible = false; //隐藏列，第一列为行索引列从0算起
            e.Row.Cells[8].Visible = false; //隐藏列，第一列为行索引列从0算起

            // Walks the rows already in the grid and shows each delete link only where the status
            // cell reads "已申请".
            for (int i = 0; i < GridView2.Rows.Count; i++)
            {
                if (GridView2.Rows[i].RowType == DataControlRowType.DataRow)
                {
                    LinkButton lkbDel = (LinkButton)GridView2.Rows[i].FindControl("lkbDel");
                    if (GridView2.Rows[i].Cells[3].Text == "已申请")
                    {
                        lkbDel.Visible = true;
                    }
                    else
                    {
                        lkbDel.Visible = false;
                    }
                }
            }

            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer share of 100 over all cells, hidden ones included: with 9 cells, each gets
            // 100 / 9 = 11 percent.
            int n = (100 / e.Row.Cells.Count);
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + n.ToString(mg.Cu()) + "%");
            }
        }
        #endregion

        #region BtBackClick(object sender, EventArgs e)
        /// <summary>
        /// Returns to the list and clears the selected id, the detail labels and DataList1, so a
        /// later ViewDetails finds lbId empty and binds nothing.
        /// </summary>
        protected void BtBackClick(object sender, EventArgs e)
        {

            Panelview.Visible = true;
            PanelEdit.Visible = false;

            lbId.Text = "";
            lbDate.Text = "";
            lbTrouble.Text = "";
            tb_Trouble.Text = "";
            DataList1.DataSource = null;
            DataList1.DataBind();
            ViewList();
        }
        #endregion

        #region BtNextClick(object sender, EventArgs e)
        /// <summary>
        /// Adds a follow-up entry to the request in lbId. The optional upload is checked first, and
        /// then the stored request is read again. An entry is inserted only when exactly one row
        /// comes back and its trimmed repairstate is not "完成". In every case that reaches the end,
        /// the box is cleared and the details are rebound.
        /// </summary>
        protected void BtNextClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];

            string[] upg = { "", "", "", "" };
            if (!string.IsNullOrWhiteSpace(FileUpload2.FileName)) { upg = ls_class.UploadPic("wx", FileUpload2); if (!string.Equals(upg[0], "OK", StringComparison.Ordinal)) { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + upg[3] + "')</script>"); return; } }
            
            dsinfo = repairBLL.SelectRepairId(lbId.Text);
            if (dsinfo.StrException != null)
            { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>"); return; }

            if (dsinfo.Ds.Tables[0].Rows.Count == 1 && dsinfo.Ds.Tables[0].Rows[0]["repairstate"].ToString().Trim() != "完成")
            {
                string repairresults = tb_Trouble.Text.Trim();

                trinfo = WX_RepairdetailsBLL.Ins(Convert.ToInt32(lbId.Text, mg.Cu()), mg.MgId, mg.MgName, repairresults, upg[2], upg[1],"");
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
            }
            
            tb_Trouble.Text = "";
            ViewDetails();
        }
        #endregion

        #region GridView2RowDataBound(object sender, GridViewRowEventArgs e)
        /// <summary>
        /// Shortens long descriptions and flags recent updates; for example, a 45-character
        /// description shows its first 30 characters plus "..." and keeps the full text in the row
        /// tooltip.
        /// </summary>
        protected void GridView2RowDataBound(object sender, GridViewRowEventArgs e)
        {
            #region
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            #endregion
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                LinkButton LinkButton_Trouble = (LinkButton)e.Row.Cells[1].FindControl("LinkButton_Trouble");
                if (LinkButton_Trouble.Text.Length > 30)
                {
                    e.Row.ToolTip = LinkButton_Trouble.Text;
                    LinkButton_Trouble.Text = LinkButton_Trouble.Text.Substring(0, 30) + "...";
                }
                e.Row.Cells[1].Attributes.Add("style", "text-align:left");
                //改变鼠标经过时的行颜色
                //鼠标经过时，行背景色变

                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                // The mouseover script saves the old background in the page-global c, and this
                // handler puts it back.
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

                Label lbUpdate = (Label)e.Row.FindControl("lbUpdate");
                Label lbNew = (Label)e.Row.FindControl("lbNew");
                Label lbupstaffid = (Label)e.Row.FindControl("lbupstaffid");
                if (!string.IsNullOrWhiteSpace(lbUpdate.Text))
                {
                    try
                    {
                        // lbNew shows when the update time is less than 2 days old and lbupstaffid
                        // differs from the current user's MgId, such as an update 1.5 days ago by
                        // someone else; an unparsable time is swallowed by the empty catch.
                        double i = (DateTime.Now - Convert.ToDateTime(lbUpdate.Text.Trim(), mg.Cu())).TotalDays;
                        if (i < 2 && lbupstaffid.Text != mg.MgId)
                        {
                            lbNew.Visible = true;
                        }
                    }
                    catch { }
                }
            }
        }
        #endregion

        #region DataList1ItemDataBound  (object sender, DataListItemEventArgs e)
        /// <summary>
        /// Points each entry's image at the shared image page when both the folder and attachment
        /// labels hold text, and hides the image otherwise.
        /// </summary>
        protected void DataList1ItemDataBound(object sender, DataListItemEventArgs e)
        {
            Label folder = (Label)e.Item.FindControl("folder");
            Label attachment = (Label)e.Item.FindControl("attachment");


            Image Image1 = (Image)e.Item.FindControl("Image1");

            if (!string.IsNullOrWhiteSpace(folder.Text) && !string.IsNullOrWhiteSpace(attachment.Text))
            {
                Image1.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "wx\\" + folder.Text + "\\" + attachment.Text);
            }
            else
            {
                Image1.Visible = false;
            }

        }
        #endregion


    }
}
