/*
 * Searches warehousing records, either by device text alone or by a chosen field within a date
 * range, and binds the result to GridView1. The table returned by the last query is cached in
 * Session["dt1"], which the Excel export, the print preview and the in-result text search all
 * read; the search also overwrites it with its filtered table. Clicking a grid row posts a Select
 * command back, and the hidden first cell's id loads one record into the detail labels and picture
 * button. Every request first requires Session["mg"] and a permission check.
 */
using System;
using System.Data;

namespace Web.sb.admin
{
    public partial class LWarehousingSerch : System.Web.UI.Page
    {
        SB.BLL.SBSystem sb_systemBLL = new SB.BLL.SBSystem();
        SB.BLL.SBWarehousing warehousingBLL = new SB.BLL.SBWarehousing();

        /// <summary>
        /// Reused for every business call; each call replaces it with a result whose StrException
        /// is non-null on failure and whose Ds holds the data.
        /// </summary>
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        /// <summary>
        /// Replaced from Session["mg"] in Page_Load; its Cu() is the format provider used for every
        /// date and number conversion on this page.
        /// </summary>
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        LsClass LsC = new LsClass();
        GARTATRO.BLL.LSPublic pubBLL = new GARTATRO.BLL.LSPublic();

        /// <summary>
        /// Every request reads the session and checks the rights, so mg.Cu() comes from the
        /// logged-in manager.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect(string) ends the response, so the cast below runs only when a
            // manager is in the session.
            if (Session["mg"] == null) { Response.Redirect("/admin/Default.aspx"); }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            LsC.PermissionsAdmin(this.Page, "设备", mg.MgLogin, mg.MgRank);

            // The category list, the default dates and the cache reset happen only on the first
            // GET; postbacks keep the user's inputs.
            if (!IsPostBack)
            {
                dsinfo = sb_systemBLL.SelectCategories();
                ddlCategories.DataSource = dsinfo.Ds.Tables[0];
                ddlCategories.DataTextField = "categories";
                ddlCategories.DataValueField = "number";
                ddlCategories.DataBind();
                // Items.Insert(int, string) sets both text and value to "所有", so choosing it in
                // category mode passes "所有" to SelectList as the search text.
                ddlCategories.Items.Insert(0, "所有");

                // The start date is one month back, with AddMonths clamping the day, so a request
                // on the 31st of a month following a 30-day month starts on the 30th.
                tbGettime_Star.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd", mg.Cu());
                tbGettime_End.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.Cu());

                // Clears results cached by an earlier visit so that export and preview cannot show
                // them before a new search.
                Session.Remove("dt1");
            }
        }

        /// <summary>
        /// Returns null when a date fails to parse, when the business call reports an exception, or
        /// when its first table is null; in those cases Session["dt1"] keeps whatever it held
        /// before.
        /// </summary>
        protected DataTable SelectDt()
        {
            // Device mode ignores both the date range and the category list.
            if (ddl.SelectedValue == "设备")
            {
                dsinfo = warehousingBLL.SelectDevice(tb.Text.Trim());
            }
            else
            {
                DateTime starTime, endTime;
                // Both dates are parsed with mg.Cu(); an empty or malformed box makes the method
                // return null, which BtChaClick shows as no data.
                try
                {
                    starTime = Convert.ToDateTime(tbGettime_Star.Text.Trim(), mg.Cu());
                    endTime = Convert.ToDateTime(tbGettime_End.Text.Trim(), mg.Cu());
                }
                catch
                {
                    return null;
                }

                string searchtext = tb.Text.Trim();
                if (ddl.SelectedValue == "设备类别")
                {
                    // Category mode searches by the selected category's "number" value, not by the
                    // text box.
                    searchtext = ddlCategories.SelectedItem.Value;
                }

                // The selected mode text is passed through as the field selector for SelectList.
                dsinfo = warehousingBLL.SelectList(searchtext, starTime, endTime, ddl.SelectedValue);
            }

            if (dsinfo.StrException != null || dsinfo.Ds.Tables[0] == null)
            {
                return null;
            }

            Session["dt1"] = dsinfo.Ds.Tables[0];
            return dsinfo.Ds.Tables[0];
        }

        /// <summary>
        /// A mode change clears the grid and hides the export area, so results from the old mode
        /// cannot be exported under the new one.
        /// </summary>
        protected void DdlSelectedIndexChanged(object sender, EventArgs e)
        {
            GridView1.DataSource = null;
            GridView1.DataBind();
            divOut.Visible = false;

            switch (ddl.SelectedValue)
            {
                // Only category mode shows the category list; it keeps the text box's content,
                // while the other modes empty it.
                case "设备类别":
                    ddlCategories.Visible = true;
                    spanDate.Visible = true;
                    tb.Visible = false;
                    break;
                case "设备":
                    ddlCategories.Visible = false;
                    spanDate.Visible = false;
                    tb.Visible = true;
                    tb.Text = "";
                    break;
                case "入库人":
                    ddlCategories.Visible = false;
                    spanDate.Visible = true;
                    tb.Visible = true;
                    tb.Text = "";
                    break;
                case "经手人":
                    ddlCategories.Visible = false;
                    spanDate.Visible = true;
                    tb.Visible = true;
                    tb.Text = "";
                    break;
                case "审核人":
                    ddlCategories.Visible = false;
                    spanDate.Visible = true;
                    tb.Visible = true;
                    tb.Text = "";
                    break;
                case "供货商":
                    ddlCategories.Visible = false;
                    spanDate.Visible = true;
                    tb.Visible = true;
                    tb.Text = "";
                    break;
                case "生产商":
                    ddlCategories.Visible = false;
                    spanDate.Visible = true;
                    tb.Visible = true;
                    tb.Text = "";
                    break;
            }
        }

        /// <summary>
        /// A null table from SelectDt binds as an empty grid, so Rows.Count is 0 and the no-data
        /// message shows.
        /// </summary>
        protected void BtChaClick(object sender, EventArgs e)
        {
            DataTable dt = SelectDt();
            GridView1.DataSource = dt;
            GridView1.DataBind();
            if (GridView1.Rows.Count > 0)
            {
                lbMessage.Text = "";
                divOut.Visible = true;
                divSearch.Visible = true;
            }
            else
            {
                lbMessage.Text = "没有查到数据。";
                divOut.Visible = false;
                divSearch.Visible = false;
            }
        }

        protected void GridView1SelectedIndexChanging(object sender, System.Web.UI.WebControls.GridViewSelectEventArgs e)
        {
            // The first cell holds the record id; GridView1RowCreated hides it from display.
            string id = GridView1.Rows[e.NewSelectedIndex].Cells[0].Text;

            dsinfo = warehousingBLL.SelectId(id);
            if (dsinfo.StrException != null)
            {
                // JavaScriptStringEncode escapes quotes and backslashes so the message stays
                // inside the alert's string literal.
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }

            // When no row matches, the labels keep their previous values and no script is emitted.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // Emits a call to the client function doSubmit2 when the page renders.
                Literal1.Text = "<script language='javascript'>doSubmit2();</script>";

                DataTable idTable = dsinfo.Ds.Tables[0];
                lbDevicenumber.Text = idTable.Rows[0]["devicenumber"].ToString();
                lbDevicename.Text = idTable.Rows[0]["devicename"].ToString();
                lbConfiguration.Text = idTable.Rows[0]["configuration"].ToString();
                lbCategories.Text = idTable.Rows[0]["categories"].ToString();
                lbSn.Text = idTable.Rows[0]["sn"].ToString();
                lbType.Text = idTable.Rows[0]["type"].ToString();
                lbTestingdays.Text = idTable.Rows[0]["testingdays"].ToString();
                lbTestingtime.Text = idTable.Rows[0]["testingtime"].ToString();
                lbUnitprice.Text = idTable.Rows[0]["unitprice"].ToString();
                lbUnit.Text = idTable.Rows[0]["unit"].ToString();
                lbInitialinventory.Text = idTable.Rows[0]["initialinventory"].ToString();
                lbTransactor.Text = idTable.Rows[0]["transactor"].ToString();
                lbSupplier.Text = idTable.Rows[0]["supplier"].ToString();
                lbInvoice.Text = idTable.Rows[0]["invoice"].ToString();
                lbAcountingdocumentsid.Text = idTable.Rows[0]["accountingdocumentsid"].ToString();
                lbProducers.Text = idTable.Rows[0]["producers"].ToString();
                lbWarrantydate.Text = idTable.Rows[0]["warrantydate"].ToString();
                lbAuditernumber.Text = idTable.Rows[0]["auditernumber"].ToString();
                lbAuditer.Text = idTable.Rows[0]["auditer"].ToString();
                lbAudited.Text = idTable.Rows[0]["audited"].ToString();
                lbManager.Text = idTable.Rows[0]["manager"].ToString();
                lbIntostoragetime.Text = idTable.Rows[0]["intostoragetime"].ToString();
                lbLocation.Text = idTable.Rows[0]["locationname"].ToString();
                lbState.Text = idTable.Rows[0]["state"].ToString();

                // The trimmed picture name is kept in AlternateText even when blank, because
                // ImgBtClick rebuilds the large-picture URL from it.
                string imageUrl = idTable.Rows[0]["picurl"].ToString().Trim();
                if (!string.IsNullOrWhiteSpace(imageUrl))
                {
                    imgBt.Visible = true;
                    // The thumbnail comes from the sb\s\ folder; for picurl "a.jpg" the query
                    // carries the URL-encoded path FileMappath() + "sb\s\a.jpg".
                    imgBt.ImageUrl = "/share/Img.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + @"sb\s\" + imageUrl);
                    imgBt.AlternateText = imageUrl;
                }
                else
                {
                    imgBt.Visible = false;
                    imgBt.ImageUrl = "";
                    imgBt.AlternateText = imageUrl;
                }
            }
        }

        protected void BtExcelClick(object sender, EventArgs e)
        {
            // Exports whatever Session["dt1"] holds: the last query, a table narrowed by
            // BtSearchClick, or nothing if no search has run since the first load.
            LsC.DtToExcel((DataTable)Session["dt1"], this.Page);
        }

        protected void BtPrintViewClick(object sender, EventArgs e)
        {
            // The table reaches LPrint.aspx through Session["selectsbData"], and the PageType
            // query value tells that page which kind of data it holds.
            if (Session["dt1"] != null && ((DataTable)Session["dt1"]).Rows.Count > 0)
            {
                Session["selectsbData"] = (DataTable)Session["dt1"];
                Response.Redirect("LPrint.aspx?PageType=warehousing");
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有预览数据。')</script>");
            }
        }

        /// <summary>
        /// Runs for every row, the header included, so the id column is hidden in the header too.
        /// </summary>
        protected void GridView1RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");

            // Integer division counts the hidden cell as well, so 7 cells give 14% each and the
            // visible columns fill 84%.
            int width = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + width.ToString(mg.Cu()) + "%");
            }
        }

        protected void ImgBtClick(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            // The full picture comes from the sb\l\ folder, with the file name read back from
            // AlternateText as set by the row selection.
            string imageUrl = "/share/ImgShow.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + @"sb\l\" + imgBt.AlternateText);
            // The script is written before the page output, so the picture opens in a new window
            // while this page re-renders.
            Response.Write("<script>window.open('" + System.Web.HttpUtility.JavaScriptStringEncode(imageUrl) + "','_blank')</script>");
        }

        protected void RblSelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 reloads this search page, and indexes 1 and 2 open the edit page with id 1
            // or 2.
            switch (rbl.SelectedIndex)
            {
                case 0:
                    Response.Redirect("LWarehousingSerch.aspx");
                    break;
                case 1:
                    Response.Redirect("LWarehousingEdit.aspx?id=1");
                    break;
                case 2:
                    Response.Redirect("LWarehousingEdit.aspx?id=2");
                    break;
            }
        }
        protected void GridView1RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)
            {
                // The row's original background is stored in the page-global variable c and
                // restored on mouse-out.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

                // Row.Parent.Parent is the GridView, so clicking anywhere on a row posts back
                // "Select$index" and raises GridView1SelectedIndexChanging.
                e.Row.Attributes["OnClick"] = ClientScript.GetPostBackEventReference(e.Row.Parent.Parent, "Select$" + e.Row.RowIndex);
            }
        }
        protected void BtSearchClick(object sender, EventArgs e)
        {
            // Filters the cached table rather than querying again and then overwrites the cache,
            // so repeated searches narrow further; a new query from BtChaClick restores the full
            // result.
            DataTable dt = pubBLL.DtSearch((DataTable)Session["dt1"], tbSearch.Text.Trim());
            Session["dt1"] = dt;
            GridView1.DataSource = dt;
            GridView1.DataBind();
            if (GridView1.Rows.Count > 0)
            {
                lbMessage.Text = "";
                divOut.Visible = true;
                divSearch.Visible = true;
            }
            else
            {
                lbMessage.Text = "没有查到数据。";
                divOut.Visible = false;
                divSearch.Visible = false;
            }
        }
    }
}
