/*
 * Lets the signed-in user search stock, pre-claim a device with status 预领, and edit or withdraw
 * their own pending claims. GridView1 shows search results cached in Session["dt1"], so
 * BtSearchClick can filter them without another query, and GridView2 shows the user's pending
 * claims through GvBind. Selecting a row in either grid fills the same detail labels and emits a
 * doSubmit2 call through Literal1. The button that selection enables, btPreLend or btDel, later
 * reads those labels, so a selection must come before either action. Every alert is registered
 * with the page type and an empty key, so only the first one registered in a request reaches the
 * browser.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.BLL;
using GARTATRO.Model;
using SB.BLL;

namespace Web.sb.show
{
    public partial class PreGet : System.Web.UI.Page
    {
        readonly SBLendandreturn sb_LendandreturnBLL = new SBLendandreturn();
        readonly SBSystem sb_systemBLL = new SBSystem();
        readonly SBStorage storageBLL = new SBStorage();
        readonly SBGet getBLL = new SBGet();
        readonly LsClass LsC = new LsClass();
        /// <summary>
        /// trinfo and dsinfo are overwritten by each business call and hold only the latest result;
        /// mg is replaced from Session["mg"] by the handlers that need the signed-in user.
        /// </summary>
        TransitInfo trinfo = new TransitInfo();
        DataSetInfo dsinfo = new DataSetInfo();
        Mg mg = new Mg();
        readonly LSPublic pubBLL = new LSPublic();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // The overdue check only registers client script, so loading continues on the
                // server. If that check fires, its alert takes the shared script key, and the
                // empty-category alert below is then dropped.
                ViewLendOvertime();

                // Categories of type 领用 fill the drop-down, with categories as the text and number
                // as the value; GvShow later sends that value to the storage search.
                dsinfo = sb_systemBLL.SelectCategoriesType("领用");
                ddlCategories.DataSource = dsinfo.Ds.Tables[0];
                ddlCategories.DataTextField = "categories";
                ddlCategories.DataValueField = "number";
                ddlCategories.DataBind();
                // With no categories nothing can be claimed: the search area is hidden, the
                // browser is sent to Desk.aspx, and GvBind is skipped.
                if (ddlCategories.Items.Count == 0)
                {
                    DivSearch.Visible = false;
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('暂无领用设备');window.location.href='Desk.aspx'</script>");
                    return;
                }
                GvBind();
                // Clearing the cached table means a search filter can act only on results fetched
                // by GvShow during this visit.
                Session.Remove("dt1");
            }
        }

        /// <summary>
        /// Blocks claiming when the day query returns any loan with status 已借: it alerts and sends
        /// the browser to OverView.aspx. A query error does the same, showing the error message.
        /// </summary>
        private void ViewLendOvertime()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            dsinfo = sb_LendandreturnBLL.SelectLendStateDay(10, "已借", 0, mg.MgId);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "');window.location.href='OverView.aspx'</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('您有超期未还的设备，无法领用。');window.location.href='OverView.aspx'</script>");
                return;
            }
        }

        protected void TbSubClick(object sender, EventArgs e)
        {
            GvShow();
        }

        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)//选择GridView指定行
        {
            GridView1.EditIndex = -1;
            // Cell 2 holds the device number, since GridView1RowCreated hides cell 0. e.Cancel is
            // never set, so the selection itself goes ahead.
            dsinfo = storageBLL.SelectStorageDevicenumber(GridView1.Rows[e.NewSelectedIndex].Cells[2].Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // This runs only when the device is found: the popup is opened, the claim button
                // is shown and the delete button hidden, and lbInitialinventory receives the
                // current stock from actualinventory.
                Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
                btDel.Visible = false;
                btPreLend.Visible = true;
                DataTable dt1 = dsinfo.Ds.Tables[0];
                lbDevicenumber.Text = dt1.Rows[0]["devicenumber"].ToString();
                lbDevicename.Text = dt1.Rows[0]["devicename"].ToString();
                lbConfiguration.Text = dt1.Rows[0]["configuration"].ToString();
                lbCategories.Text = dt1.Rows[0]["categories"].ToString();
                lbSn.Text = dt1.Rows[0]["sn"].ToString();
                lbType.Text = dt1.Rows[0]["type"].ToString();
                lbUnit.Text = dt1.Rows[0]["unit"].ToString();
                lbInitialinventory.Text = dt1.Rows[0]["actualinventory"].ToString();

                // A non-blank picurl shows a thumbnail served by /share/Img.aspx from the sb\s\
                // folder under LsC.FileMappath(). The file name is stored in AlternateText even
                // when it is blank, because ImgBtClick reads it from there.
                string imgurl = dt1.Rows[0]["picurl"].ToString().Trim();
                if (!string.IsNullOrWhiteSpace(imgurl))
                {
                    imgBt.Visible = true;
                    imgBt.ImageUrl = "/share/Img.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "sb\\s\\" + imgurl);
                    imgBt.AlternateText = imgurl;
                }
                else
                {
                    imgBt.Visible = false;
                    imgBt.ImageUrl = "";
                    imgBt.AlternateText = imgurl;
                }
            }
        }
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)//如果是绑定数据行 
            {
                // The hover colour swap keeps the old colour in a page-global c. Clicking anywhere
                // on the row posts back Select$index to e.Row.Parent.Parent, the grid, which
                // raises GridView1SelectedIndexChanging.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                //点击行实现选中事件
                e.Row.Attributes["OnClick"] = ClientScript.GetPostBackEventReference(
                    e.Row.Parent.Parent, "Select$" + e.Row.RowIndex.ToString());
            }
        }

        protected void GridView2_RowEditing(object sender, GridViewEditEventArgs e)
        {
            // Rebinding is needed for the edit template of the chosen row to render.
            GridView2.EditIndex = e.NewEditIndex;
            GvBind();
        }
        protected void GridView2_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            int num;
            try
            {
                // A quantity that does not parse as an integer alerts and returns with EditIndex
                // unchanged, so the row stays in edit mode.
                num = Convert.ToInt32(((TextBox)GridView2.Rows[e.RowIndex].FindControl("TextBox1")).Text.Trim(), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('领用数量不是数字。')</script>");
                return;
            }
            // Cell 1 holds the device number; after the update, edit mode is cleared and GridView2
            // is re-read.
            string DevicenumberID = GridView2.Rows[e.RowIndex].Cells[1].Text;
            string Memo = ((TextBox)GridView2.Rows[e.RowIndex].FindControl("TextBox2")).Text.Trim();
            getBLL.PreGetAdminUpdate(DevicenumberID, num, Memo, mg.MgId, "");
            GridView2.EditIndex = -1;
            GvBind();
        }
        protected void GridView2_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            GridView2.EditIndex = -1;
            GvBind();
        }
        protected void GridView2RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Deleting is refused while any row is being edited.
            if (GridView2.EditIndex > -1)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请先取消更新状态再删除。')</script>");
                return;
            }
            // The quantity comes from Label1, the read-only template label, and the claim id from
            // cell 9, which GridView2RowCreated hides.
            decimal num = Convert.ToDecimal(((Label)GridView2.Rows[e.RowIndex].FindControl("Label1")).Text.Trim(), mg.Cu());
            trinfo = getBLL.DelGet(GridView2.Rows[e.RowIndex].Cells[1].Text, num, GridView2.Rows[e.RowIndex].Cells[9].Text);
            // The result of the DelGet call above decides the error alert and the success alert.
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            else
            {
                if (trinfo.SuccessRows > 0)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('删除成功。')</script>");
                }
                // Both grids are refreshed: GridView2 loses the deleted row, and GridView1 repeats
                // the storage search with the current category and name, which also replaces any
                // filtered table in Session["dt1"].
                GvBind();
                GvShow();
            }
        }

        private void GvShow()
        {
            // The search uses the selected category value and the trimmed device name. On an error
            // nothing is bound and no alert is shown, so the grid keeps its previous rows.
            dsinfo = storageBLL.SelectStorage(ddlCategories.SelectedItem.Value, tbDevicename.Text.Trim());
            if (dsinfo.StrException != null)
            {
                return;
            }
            // The full result is cached before binding so that BtSearchClick can filter it; pl is
            // shown only when the bind produced rows.
            Session["dt1"] = dsinfo.Ds.Tables[0];
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
            if (GridView1.Rows.Count > 0)
            {
                pl.Visible = true;
            }
            else
            {
                pl.Visible = false;
            }
        }

        private void GvBind()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Reads the user's own claims with status 预领; divshowprelend is hidden when none
            // remain.
            dsinfo = getBLL.SelectGet(mg.MgId, "预领");
            if (dsinfo.StrException != null)
            {
                return;
            }
            GridView2.DataSource = dsinfo.Ds.Tables[0];
            GridView2.DataBind();
            if (GridView2.Rows.Count == 0)
            {
                divshowprelend.Visible = false;
                return;
            }
            else
            {
                divshowprelend.Visible = true;
            }
        }

        protected void BtPreLendClick(object sender, EventArgs e)
        {
            // Claims exactly one unit of the device shown in the popup, with an empty note; both
            // grids are re-read whatever ProGet decided.
            ProGet(lbDevicenumber.Text, 1, "");
            GvShow();
            GvBind();
        }

        private void ProGet(string Devicenumber, int Shuliang, string Shuoming)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // The checks run in a fixed order, and the first failure alerts and stops: the device
            // must exist, GetTestingdays must return 0, and stock must be above 0. For example, a
            // device with 30 testing days stops at the second check, and one with stock 0 stops at
            // the third.
            if (storageBLL.RowsDeviceNumber(Devicenumber) <= 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有此设备，请核查设备编号再进行操作。')</script>");
                return;
            }
            if (storageBLL.GetTestingdays(Devicenumber) != 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('此设备为强制检测设备，只可借用，不可领用。')</script>");
                return;
            }
            if (storageBLL.GetActualinventory(Devicenumber) <= 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('库存不足，无法预领。')</script>");
                return;
            }
            trinfo = getBLL.PreGetAdmin(Devicenumber, Shuliang, mg.MgId, mg.MgName, Shuoming, "预领", "");
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            // Only a successful PreGetAdmin emits btnclose, so on every failure path the popup
            // stays open behind the alert.
            Literal1.Text = "<script language='javascript'>btnclose();</script>";
        }
        protected void GridView2SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Edit mode is cleared and the grid rebound before the selected row is read, so the
            // cells read below come from freshly bound data.
            GridView2.EditIndex = -1;
            GvBind();
            dsinfo = storageBLL.SelectStorageDevicenumber(GridView2.Rows[e.NewSelectedIndex].Cells[1].Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
                btPreLend.Visible = false;
                btDel.Visible = true;
                DataTable dt1 = dsinfo.Ds.Tables[0];
                lbDevicenumber.Text = dt1.Rows[0]["devicenumber"].ToString();
                lbDevicename.Text = dt1.Rows[0]["devicename"].ToString();
                lbConfiguration.Text = dt1.Rows[0]["configuration"].ToString();
                lbCategories.Text = dt1.Rows[0]["categories"].ToString();
                lbSn.Text = dt1.Rows[0]["sn"].ToString();
                lbType.Text = dt1.Rows[0]["type"].ToString();
                lbUnit.Text = dt1.Rows[0]["unit"].ToString();
                // Unlike the GridView1 handler, lbInitialinventory here gets the claimed quantity
                // from Label1 in cell 6, and LbGetId gets the hidden claim id; BtDelClick later
                // sends both to DelGet. btDel is shown instead of btPreLend.
                lbInitialinventory.Text = ((Label)GridView2.Rows[e.NewSelectedIndex].Cells[6].FindControl("Label1")).Text.Trim();
                LbGetId.Text = GridView2.Rows[e.NewSelectedIndex].Cells[9].Text;
                string imgurl = dt1.Rows[0]["picurl"].ToString().Trim();
                if (!string.IsNullOrWhiteSpace(imgurl))
                {
                    imgBt.Visible = true;
                    imgBt.ImageUrl = "/share/Img.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "sb\\s\\" + imgurl);
                    imgBt.AlternateText = imgurl;
                }
                else
                {
                    imgBt.Visible = false;
                    imgBt.ImageUrl = "";
                    imgBt.AlternateText = imgurl;
                }
            }
        }

        protected void BtDelClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // The device number, quantity and claim id come from the labels filled by
            // GridView2SelectedIndexChanging, carried across the postback in view state.
            trinfo = getBLL.DelGet(lbDevicenumber.Text, Convert.ToDecimal(lbInitialinventory.Text.Trim(), mg.Cu()), LbGetId.Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            else
            {
                if (trinfo.SuccessRows > 0)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('删除成功。')</script>");
                }
                // On this path the popup is closed even when no row was affected, and both grids
                // are re-read.
                Literal1.Text = "<script language='javascript'>btnclose();</script>";
                GvBind();
                GvShow();
            }
        }

        protected void GridView1RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Each cell, including the hidden first one and the header cells, gets 100 / count
            // percent by integer division: 10 cells give 10% and 12 cells give 8%.
            int cellmun = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + cellmun.ToString(mg.Cu()) + "%");
            }
        }
        protected void ImgBtClick(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            // Opens the image from the sb\l\ folder using the name stored in AlternateText.
            // Response.Write puts the script ahead of the page markup in the response.
            string url = "/share/ImgShow.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "sb\\l\\" + imgBt.AlternateText);
            Response.Write("<script>window.open('" + url + "','_blank')</script>");
        }
        protected void GridView2RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            // Cell 9 carries the claim id read by the delete and select handlers, so every
            // GridView2 row needs at least ten cells.
            e.Row.Cells[9].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            int cellmun = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + cellmun.ToString(mg.Cu()) + "%");
            }
        }

        protected void BtSearchClick(object sender, EventArgs e)
        {
            // The filter applies to whatever table is cached, and its result replaces that table,
            // so successive searches narrow further; only GvShow puts the full result back.
            DataTable dt1 = pubBLL.DtSearch((DataTable)Session["dt1"], tbSearch.Text.Trim());
            Session["dt1"] = dt1;
            GridView1.DataSource = dt1;
            GridView1.DataBind();
            if (GridView1.Rows.Count > 0)
            {
                pl.Visible = true;
            }
            else
            {
                pl.Visible = false;
            }
        }

        protected void GridView2RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            //如果是绑定数据行 
            if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
    }
}
