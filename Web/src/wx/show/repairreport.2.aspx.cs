/*
 * Lets the signed-in user file repair requests, see their own requests and add follow-up entries
 * to a chosen one. Page_Load checks the session and may send the user on to repair.aspx. It then
 * fills the note, the request list and the count of requests ahead. btAddGuestbook_Click files a
 * request, with an optional picture, and refreshes the list and the count. Selecting a row in
 * GridView2 copies its cells into the detail panel and binds its entries through viewdetails;
 * btNext_Click adds an entry and btBack_Click returns to the list. Every handler works through
 * page fields that are created anew for each request.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.wx.show
{
    public partial class repairreport : System.Web.UI.Page
    {
        ls_class ls_class = new ls_class();
        WX.BLL.WX_Repairdetails WX_RepairdetailsBLL = new WX.BLL.WX_Repairdetails();
        GARTATRO.Model.transitinfo trinfo = new transitinfo();
        /// <summary>
        /// Holds the result of the last query; each method overwrites it, so read it right after
        /// the call that filled it.
        /// </summary>
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        WX.BLL.WX_Repair repairBLL = new WX.BLL.WX_Repair();
        WX.BLL.WX_System wx_systemBLL = new WX.BLL.WX_System();
        lspublic lspub = new lspublic();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Setup runs only on the first GET; postbacks rely on view state and on the handlers
            // to rebind.
            if (!Page.IsPostBack)
            {
                // Response.Redirect with one argument ends the response, so nothing below runs for
                // a visitor without a session.
                if (Session["mg"] == null)
                { Response.Redirect("/default.aspx"); }
                mg = (GARTATRO.Model.mg)Session["mg"];

                dsinfo = wx_systemBLL.selectRepairman(mg.mgid);
                // If selectRepairman returns any row, the user is sent to repair.aspx unless the
                // query string carries m=0. A missing m does not equal "0", so it also redirects.
                // A lookup error leaves the user on this page.
                if(dsinfo.strException==null && dsinfo.ds.Tables[0].Rows.Count>0 && Request.QueryString["m"] != "0")
                { Response.Redirect("repair.aspx"); }
                showinfo();
                viewList();
                // selectconn(mg.mgid) gives the number of requests ahead of this user;
                // btAddGuestbook_Click repeats this after filing.
                lbInfo.Text = "您前面有" + repairBLL.selectconn(mg.mgid).ToString() + "件报修正在处理中，请耐心等待。";
            }
        }

        /// <summary>
        /// Fills lbNote from the wxnote column of the first row of selectinfo. An empty result
        /// leaves the label unchanged, and an error shows an alert.
        /// </summary>
        private void showinfo()
        {
            dsinfo = wx_systemBLL.selectinfo();
            if (dsinfo.strException != null)
            { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                lbNote.Text = dsinfo.ds.Tables[0].Rows[0]["wxnote"].ToString();
            }
        }

        protected void btAddGuestbook_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            { Response.Redirect("/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];

            // Four empty strings mean no picture, so insTouble gets empty values in slots 2 and 1
            // when nothing was uploaded.
            string[] upyesno = new string[] { "", "", "", "" };
            if (!string.IsNullOrWhiteSpace(FileUpload1.FileName))
            {
                upyesno = ls_class.uploadpic("wx", FileUpload1);
                // uploadpic reports success with an exact, case-sensitive "OK" in slot 0 and an
                // error text in slot 3. On failure the request is not filed.
                if (!string.Equals(upyesno[0], "OK", StringComparison.Ordinal))
                { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + upyesno[3] + "')</script>"); return; }
            }

            // Slots 2 and 1 of the upload result are passed in that order, the same order
            // btNext_Click uses.
            trinfo = repairBLL.insTouble(TextBox1.Text.Trim(), mg.mgid, mg.mgname, mg.mgdep, upyesno[2],upyesno[1]);
            if(trinfo.strException!=null)
            { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); return; }
            // The box is cleared only after a successful insert, so a failed attempt keeps the
            // user's text.
            TextBox1.Text = "";

            lbInfo.Text = "您前面有" + repairBLL.selectconn(mg.mgid).ToString() + "件报修正在处理中，请耐心等待。";
            viewList();
        }

        /// <summary>
        /// Rebinds GridView2 to the user's requests and shows Panel1 only when at least one row
        /// came back.
        /// </summary>
        private void viewList()
        {
            if (Session["mg"] == null)
            { Response.Redirect("/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];

            dsinfo = repairBLL.selectRepair(mg.mgid);
            if (dsinfo.strException != null)
            { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
            GridView2.DataSource = dsinfo.ds;
            GridView2.DataBind();
            if (GridView2.Rows.Count > 0)
            { Panel1.Visible = true; }
            else
            { Panel1.Visible = false; }
        }

        /// <summary>
        /// Cells are read by position: 0 id, 1 the lb_Trouble label, 2 date, 3 state, 7 and 8 the
        /// two parts of the picture path. Reordering the columns in the markup breaks these
        /// indexes.
        /// </summary>
        protected void GridView2_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            lbId.Text = GridView2.Rows[e.NewSelectedIndex].Cells[0].Text.Trim();
            lbDate.Text = GridView2.Rows[e.NewSelectedIndex].Cells[2].Text;
            Label temp = (Label)(GridView2.Rows[e.NewSelectedIndex].Cells[1].FindControl("lb_Trouble"));
            lbTrouble.Text = temp.Text;

            //图片加载
            string fd = GridView2.Rows[e.NewSelectedIndex].Cells[7].Text.Trim();
            string at = GridView2.Rows[e.NewSelectedIndex].Cells[8].Text.Trim();
            if (!string.IsNullOrWhiteSpace(fd) && !string.IsNullOrWhiteSpace(at))
            {
                Imagetitle.Visible = true;
                // For example, folder A and file b.jpg give filemappath() + "wx\A\b.jpg", which is
                // URL-encoded into the imgurl parameter of /share/img.aspx.
                Imagetitle.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() + "wx\\" + fd + "\\" + at); }
            else { Imagetitle.Visible = false; }

            viewdetails();
            Panelview.Visible = false;
            PanelEdit.Visible = true;
            // A request in state 完成 takes no further entries, so the reply box and btNext are
            // hidden. btNext_Click checks the stored state again.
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

        /// <summary>
        /// Needs lbId set by GridView2_SelectedIndexChanging; with an empty lbId nothing is bound
        /// and DataList1 is left as it was.
        /// </summary>
        private void viewdetails()
        {
            if (!string.IsNullOrWhiteSpace(lbId.Text))
            {
                dsinfo = WX_RepairdetailsBLL.selectRepairdetails(Convert.ToInt32(lbId.Text.Trim(), mg.cu()), "");
                if (dsinfo.strException != null)
                { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
                DataList1.DataSource = dsinfo.ds;
                DataList1.DataBind();
            }
        }


        protected void GridView2_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Only requests still in state 已申请 may be deleted. The repair row is removed first and
            // its detail entries second, and an error in the first step skips the second.
            if (GridView2.Rows[e.RowIndex].Cells[3].Text == "已申请")
            {
                trinfo = repairBLL.delid(GridView2.Rows[e.RowIndex].Cells[0].Text);
                if (trinfo.strException != null)
                { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); return; }
                trinfo = WX_RepairdetailsBLL.deltrouble(GridView2.Rows[e.RowIndex].Cells[0].Text);
                if (trinfo.strException != null)
                { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); return; }
                viewList();
            }
            else
            { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('报修已经受理，不可删除。')</script>"); }
        }

        /// <summary>
        /// Cells 7 and 8 are hidden in every created row, not removed as columns, so their text
        /// stays in the row for SelectedIndexChanging to build the picture path.
        /// </summary>
        protected void GridView2_RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[7].Visible = false;
            e.Row.Cells[8].Visible = false;

            // Each call walks the rows already in GridView2.Rows, not just e.Row. It shows lkbDel
            // only where the state cell reads 已申请, the same rule GridView2_RowDeleting applies.
            for (int i = 0; i < GridView2.Rows.Count; i++)
            {
                if (GridView2.Rows[i].RowType == DataControlRowType.DataRow)
                {
                    LinkButton linkDel = (LinkButton)GridView2.Rows[i].FindControl("lkbDel");
                    if (GridView2.Rows[i].Cells[3].Text == "已申请") { linkDel.Visible = true; }
                    else { linkDel.Visible = false; }
                }
            }
        }

        /// <summary>
        /// Returns to the list and clears the selected request's fields and entries, so the next
        /// selection starts empty.
        /// </summary>
        protected void btBack_Click(object sender, EventArgs e)
        {
            Panelview.Visible = true;
            PanelEdit.Visible = false;
            lbId.Text = "";
            lbDate.Text = "";
            lbTrouble.Text = "";
            tb_Trouble.Text = "";
            DataList1.DataSource = null;
            DataList1.DataBind();
            viewList();
        }

        protected void btNext_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            { Response.Redirect("/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];

            string[] upyesno = new string[] { "", "", "", "" };
            if (!string.IsNullOrWhiteSpace(FileUpload2.FileName))
            {
                upyesno = ls_class.uploadpic("wx", FileUpload2);
                if (!string.Equals(upyesno[0], "OK", StringComparison.Ordinal))
                { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + upyesno[3] + "')</script>"); return; }
            }

            //判断是否已经完成
            dsinfo = repairBLL.selectRepair_id(lbId.Text);
            if (dsinfo.strException != null)
            { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
            // The state is read again because btNext's visibility was set when the row was
            // selected and may be out of date. An entry is added only when exactly one row comes
            // back and it is not 完成; otherwise nothing is added and no message is shown.
            if (dsinfo.ds.Tables[0].Rows.Count == 1 && dsinfo.ds.Tables[0].Rows[0]["repairstate"].ToString().Trim() != "完成")
            {
                string changes = tb_Trouble.Text.Trim();
                // The entry is tied to the selected request id and the current user, with the
                // picture slots in the same 2, 1 order as btAddGuestbook_Click.
                trinfo = WX_RepairdetailsBLL.ins(Convert.ToInt32(lbId.Text, mg.cu()), mg.mgid, mg.mgname, changes, upyesno[2],upyesno[1], "");
                if (trinfo.strException != null)
                { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); return; }
            }

            // Clearing and rebinding run even when the insert was skipped, so the list shows the
            // stored entries.
            tb_Trouble.Text = "";
            viewdetails();
        }

        protected void GridView2_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (Session["mg"] == null)
            { Response.Redirect("/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];

            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                LinkButton Trouble = (LinkButton)e.Row.Cells[1].FindControl("LinkButton_Trouble");
                // Text over 30 characters is cut to its first 30 plus "...", and the full text
                // becomes the row tooltip; a 45-character description shows as 33 characters.
                if (Trouble.Text.Length > 30)
                {
                    e.Row.ToolTip = Trouble.Text;
                    Trouble.Text = Trouble.Text.Substring(0, 30) + "...";
                }
                e.Row.Cells[1].Attributes.Add("style", "text-align:left");
                // The hover script keeps the old background in a global variable c and restores it
                // on mouseout.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

                //显示new
                Label lbUpdate = (Label)e.Row.FindControl("lbUpdate");
                Label lbNew = (Label)e.Row.FindControl("lbNew");
                Label lbupstaffid = (Label)e.Row.FindControl("lbupstaffid");
                if (!string.IsNullOrWhiteSpace(lbUpdate.Text))
                {
                    try
                    {
                        // lbNew is shown when the last update is under 2 days old and came from a
                        // staff id other than the current user's. For example, an update 36 hours
                        // ago by someone else shows it, and one from 3 days ago does not. A date
                        // that fails to parse is ignored and the label is left as it is.
                        if ((DateTime.Now - Convert.ToDateTime(lbUpdate.Text.Trim(), mg.cu())).TotalDays < 2 && lbupstaffid.Text != mg.mgid)
                        { lbNew.Visible = true; }
                    }
                    catch { }
                }
            }
        }

        //图片加载
        protected void DataList1_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            // Each entry gets its own picture URL, built the same way as Imagetitle. An entry
            // missing the folder or the attachment hides its image.
            Label folder = (Label)e.Item.FindControl("folder");
            Label attachment = (Label)e.Item.FindControl("attachment");
            Image Image1 = (Image)e.Item.FindControl("Image1");

            if (!string.IsNullOrWhiteSpace(folder.Text) && !string.IsNullOrWhiteSpace(attachment.Text))
            {
                Image1.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() + "wx\\" + folder.Text + "\\" + attachment.Text);
            }
            else { Image1.Visible = false; }
        }
    }
}
