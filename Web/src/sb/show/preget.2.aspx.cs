/*
 * Lets a signed-in user search stored devices by category and name, view one device's details,
 * place a pre-get request for one unit, and manage their own pending pre-get records. Page_Load
 * runs only on the first request: it checks the user for overdue borrowed items, fills the
 * category list, and binds the user's pending records. Postbacks then go through gvshow for search
 * results in GridView1 and gvbind for the user's records in GridView2. Both grids share one detail
 * panel, Panel3, and their select handlers swap btPreLend and btDel. The labels filled on
 * selection are what those buttons read on the next postback. The user record is always read from
 * Session["mg"].
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Web.sb.show
{
    public partial class preget : System.Web.UI.Page
    {
        /// <summary>
        /// A new page object is built for each request, so these business-layer helpers and the
        /// scratch fields below are fresh each time. Nothing in them survives between postbacks.
        /// </summary>
        SB.BLL.SB_Lendandreturn sb_LendandreturnBLL = new SB.BLL.SB_Lendandreturn();
        SB.BLL.SB_System sb_systemBLL = new SB.BLL.SB_System();
        SB.BLL.SB_Storage storageBLL = new SB.BLL.SB_Storage();
        SB.BLL.SB_Get getBLL = new SB.BLL.SB_Get();
        lspublic lspub = new lspublic();
        /// <summary>
        /// trinfo, dsinfo and mg are shared scratch fields that each handler overwrites. mg is
        /// reloaded from the session wherever the user id is needed.
        /// </summary>
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        string strDevicenumber = "";
        string strManager = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            // Postbacks skip this block and rely on view state for the dropdown and grids.
            // Rebinding here would reset the selected category and the edit state.
            if (!Page.IsPostBack)
            {
                // The overdue check only registers a client script and returns. The rest of
                // Page_Load still runs and the page renders before the browser alerts and
                // navigates away.
                viewLendOvertime();

                dsinfo = sb_systemBLL.selectCategories_type("领用");
                ddlCategories.DataSource = dsinfo.ds.Tables[0];
                // Only DataTextField is set, so each item's value equals its text, and gvshow can
                // read ddlCategories.Text as the category name.
                ddlCategories.DataTextField = "categories";
                ddlCategories.DataBind();

                gvbind();
            }
        }
        /// <summary>
        /// view Lend Overtime 
        /// </summary>
        private void viewLendOvertime()
        {
            // Response.Redirect(string) ends the response, so the cast below only runs with a
            // session present. The same guard appears in every handler that uses mg.
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // The numeric arguments are passed through as given. Any returned row counts as an
            // overdue item for this user and blocks the page.
            dsinfo = sb_LendandreturnBLL.select_Lend_StateDay(10, "已借", 0, mg.mgid);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "');window.location.href='overview.aspx'</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('您有超期未还的设备，无法领用。');window.location.href='overview.aspx'</script>");
                return;
            }
        }
        protected void tbSub_Click(object sender, EventArgs e)
        {
            gvshow();
        }
        /// <summary>
        /// Looks up the device whose number is in cell 2 of the chosen GridView1 row, counting the
        /// hidden first column. The panel is hidden first, so it stays hidden when the lookup fails
        /// or finds no row.
        /// </summary>
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            Panel3.Visible = false;

            dsinfo = storageBLL.select_storage_Devicenumber(GridView1.Rows[e.NewSelectedIndex].Cells[2].Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                Panel3.Visible = true;
                // Opened from search results, the panel offers pre-get and hides delete.
                btDel.Visible = false;
                btPreLend.Visible = true;
                DataTable dt = dsinfo.ds.Tables[0];
                lbDevicenumber.Text = dt.Rows[0]["devicenumber"].ToString();
                lbDevicename.Text = dt.Rows[0]["devicename"].ToString();
                lbConfiguration.Text = dt.Rows[0]["configuration"].ToString();

                lbCategories.Text = dt.Rows[0]["categories"].ToString();
                lbSn.Text = dt.Rows[0]["sn"].ToString();
                lbType.Text = dt.Rows[0]["type"].ToString();
                lbUnit.Text = dt.Rows[0]["unit"].ToString();
                // Here the inventory label shows stock on hand. Opened from GridView2, it holds
                // the record's quantity instead, and btDel reads it as such.
                lbInitialinventory.Text = dt.Rows[0]["actualinventory"].ToString();

                string strPicurl = dt.Rows[0]["picurl"].ToString().Trim();

                if (!string.IsNullOrWhiteSpace(strPicurl))
                {
                    imgBt.Visible = true;
                    // The thumbnail path is the mapped file root plus sb\s\ and the file name. It
                    // is URL-encoded so backslashes and spaces stay one query value, for example
                    // "a b.jpg" becomes part of a single imgurl parameter.
                    imgBt.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() + @"sb\s\" + strPicurl);
                    // AlternateText keeps the file name even when the image is hidden, because
                    // imgBt_Click rebuilds the large-image path from it.
                    imgBt.AlternateText = strPicurl;
                }
                else
                {
                    imgBt.Visible = false;
                    imgBt.ImageUrl = "";
                    imgBt.AlternateText = strPicurl;
                }
            }
        }
        protected void back_Click(object sender, EventArgs e)
        {
            Panel3.Visible = false;
            Page.SetFocus(tbSub);
        }
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Only data rows get the hover highlight. The previous colour is saved in the
                // page-global script variable c and put back on mouseout.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        protected void GridView2_RowEditing(object sender, GridViewEditEventArgs e)
        {
            // GridView2 is bound by hand, so changing EditIndex takes effect only after gvbind
            // rebinds it.
            GridView2.EditIndex = e.NewEditIndex;
            gvbind();
        }
        protected void GridView2_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            int actualinventory;
            try
            {
                // Reads the new quantity from TextBox1 in the edit template, parsed with the
                // user's culture from mg.cu(). Text that is not a number shows an alert and leaves
                // the row in edit mode.
                actualinventory = Convert.ToInt32(((TextBox)GridView2.Rows[e.RowIndex].FindControl("TextBox1")).Text.Trim(), mg.cu());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('领用数量不是数字。')</script>");
                return;
            }
            // Cell 1 of GridView2 holds the device number. The select and delete handlers read the
            // same column.
            string strDevicenumber = GridView2.Rows[e.RowIndex].Cells[1].Text;
            string strRemarks = ((TextBox)GridView2.Rows[e.RowIndex].FindControl("TextBox2")).Text.Trim();
            getBLL.preGet_Admin_Update(strDevicenumber, actualinventory, strRemarks, mg.mgid, strManager);

            // The grid leaves edit mode and rebinds after the update call whatever it returned.
            GridView2.EditIndex = -1;
            gvbind();
        }
        protected void GridView2_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            GridView2.EditIndex = -1;
            gvbind();
        }
        protected void GridView2_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Deleting is refused while any row is being edited. The user must cancel first.
            if (GridView2.EditIndex > -1)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请先取消更新状态再删除。')</script>");
                return;
            }
            // Label1 holds the row's displayed quantity. It is sent to delGet with the device
            // number and user id.
            int actualinventory = Convert.ToInt32(((Label)GridView2.Rows[e.RowIndex].FindControl("Label1")).Text.Trim(), mg.cu());
            string devicenumber = GridView2.Rows[e.RowIndex].Cells[1].Text;
            trinfo = getBLL.delGet(devicenumber, actualinventory, mg.mgid);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                return;
            }
            // The success alert shows only when rows were affected. The grid is rebound in either
            // case.
            if (trinfo.rowsnum > 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('删除成功。')</script>");
            }
            gvbind();
        }
        private void gvbind()
        {
            // Hides the detail panel and search results so only the pending list can show.
            Panel3.Visible = false;
            divstorage.Visible = false;
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            dsinfo = getBLL.select_Get(mg.mgid, "预领");
            if (dsinfo.strException != null)
            {
                // On a lookup error GridView2 keeps whatever it showed before, with no message.
                return;
            }
            GridView2.DataSource = dsinfo.ds.Tables[0];
            GridView2.DataBind();
            // With no records the list section is hidden and the user is told there is nothing
            // pending.
            if (dsinfo.ds.Tables[0].Rows.Count == 0)
            {
                divshowprelend.Visible = false;
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('您目前没有预领记录。')</script>");
                return;
            }
            divshowprelend.Visible = true;
        }

        private void gvshow()
        {
            Panel3.Visible = false;
            // Hides the pending list, the reverse of gvbind, so at most one of the two sections is
            // visible.
            divshowprelend.Visible = false;
            dsinfo = storageBLL.select_storage(ddlCategories.Text, tbDevicename.Text.Trim());
            if (dsinfo.strException != null)
            {
                return;
            }
            // The whole DataSet is bound, and the GridView shows its first table, the same one
            // counted below.
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                divstorage.Visible = true;
            }
            else
            {
                divstorage.Visible = false;
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('未查到记录')</script>");
            }

        }
        protected void btPreLend_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            strDevicenumber = lbDevicenumber.Text;
            // Stock is fetched again by the device number in the label, so the checks use current
            // data rather than what was shown at selection.
            dsinfo = storageBLL.select_storage_Devicenumber(strDevicenumber);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // This is a plain text comparison: "0" passes, while "30" or an empty value blocks
                // the pre-get.
                if (dsinfo.ds.Tables[0].Rows[0]["testingdays"].ToString().Trim() != "0")
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('此设备为强制检测设备，只可借用，不可领用。')</script>");
                    return;
                }

                int actualinventory = 0;
                try
                {
                    actualinventory = Convert.ToInt32(dsinfo.ds.Tables[0].Rows[0]["actualinventory"].ToString(), mg.cu());
                }
                catch
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('库存数不为数字格式，请联系管理员处理。')</script>");
                    return;
                }
                // Exactly one unit is requested, so any positive stock, for example 1, is enough.
                if (actualinventory > 0)
                {
                    //调用添加预领
                    trinfo = getBLL.preGet_Admin(strDevicenumber, 1, mg.mgid, mg.mgname, "", "预领", strManager);
                    if (trinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                        return;
                    }
                    //预领后重绑定源库存
                    gvshow();
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('库存不足，无法预领。')</script>");
                    return;
                }

            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有此设备，请核查设备编号再进行操作。')</script>");
            }
        }

        /// <summary>
        /// Same lookup as the GridView1 handler, keyed by cell 1 of the pending row. This time the
        /// panel offers delete instead of pre-get.
        /// </summary>
        protected void GridView2_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            Panel3.Visible = false;

            dsinfo = storageBLL.select_storage_Devicenumber(GridView2.Rows[e.NewSelectedIndex].Cells[1].Text);

            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                Panel3.Visible = true;
                btPreLend.Visible = false;
                btDel.Visible = true;
                DataTable dt = dsinfo.ds.Tables[0];
                lbDevicenumber.Text = dt.Rows[0]["devicenumber"].ToString();
                lbDevicename.Text = dt.Rows[0]["devicename"].ToString();
                lbConfiguration.Text = dt.Rows[0]["configuration"].ToString();
                lbCategories.Text = dt.Rows[0]["categories"].ToString();
                lbSn.Text = dt.Rows[0]["sn"].ToString();
                lbType.Text = dt.Rows[0]["type"].ToString();
                lbUnit.Text = dt.Rows[0]["unit"].ToString();
                // The quantity comes from the pending row, taken as the second child control of
                // cell 6 cast to Label, not from storage stock.
                lbInitialinventory.Text = ((Label)GridView2.Rows[e.NewSelectedIndex].Cells[6].Controls[1]).Text.Trim();
                string strPicurl = dt.Rows[0]["picurl"].ToString().Trim();

                if (!string.IsNullOrWhiteSpace(strPicurl))
                {
                    imgBt.Visible = true;
                    imgBt.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() + @"sb\s\" + strPicurl);
                    imgBt.AlternateText = strPicurl;
                }
                else
                {
                    imgBt.Visible = false;
                    imgBt.ImageUrl = "";
                    imgBt.AlternateText = strPicurl;
                }
            }
        }
        protected void btDel_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            Panel3.Visible = false;
            // Uses the device number and quantity that the GridView2 selection put into the
            // labels.
            int actualinventory = Convert.ToInt32(lbInitialinventory.Text.Trim(), mg.cu());
            string devicenumber = lbDevicenumber.Text;
            trinfo = getBLL.delGet(devicenumber, actualinventory, mg.mgid);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                return;
            }
            if (trinfo.rowsnum > 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('删除成功。')</script>");
            }
            gvbind();
            Panel3.Visible = false;
        }

        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Runs for every row, header included, so the first column never renders. It still
            // occupies Cells[0], which is why device numbers are read from index 2.
            e.Row.Cells[0].Visible = false;
        }
        protected void imgBt_Click(object sender, ImageClickEventArgs e)
        {
            // The large image uses the sb\l\ folder with the same file name that the thumbnail
            // stored in AlternateText.
            string strImgUrl = "/share/imgshow.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() + @"sb\l\" + imgBt.AlternateText);
            // Response.Write output goes ahead of the page markup, so the new window opens as the
            // response loads.
            Response.Write("<script>window.open('" + strImgUrl + "','_blank')</script>");
        }
        protected void lbtPreget_Click(object sender, EventArgs e)
        {
            // Shows the user's pending list again, hiding the search results and the detail panel.
            gvbind();
        }
    }
}
