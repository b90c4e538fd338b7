/*
 * Searches warehousing records by one of several fields, shows them in a grid and opens a detail
 * view of a clicked row. The query result is cached in Session["dt1"]. The in-page text search,
 * the Excel export and the print preview all read that cached table, so they work only after
 * BtChaClick has run a query. Clicking a row posts back through the onclick script added in
 * GridView1RowDataBound, reads the hidden id from the first cell and fills the detail labels and
 * image. First load requires the Mg object in Session["mg"]; without it the request goes to the
 * site's default page.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.Model;
using SB.BLL;
using GARTATRO.BLL;

namespace Web.sb.show
{
    /// <summary>
    /// 查看审核
    /// </summary>
    public partial class WarehousingCheckSearch : Page
    {
        private readonly SBSystem sb_systemBLL = new SBSystem();
        private readonly SBWarehousing warehousingBLL = new SBWarehousing();
        /// <summary>
        /// Holds the result of the latest BLL call; each handler overwrites it, so it carries
        /// nothing from one handler to the next.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Replaced from Session["mg"] only on first load; on postbacks it stays a new Mg, and that
        /// is what SelectDt and RowCreated then format with.
        /// </summary>
        private Mg mg = new Mg();
        private readonly LsClass LsC = new LsClass();
        private readonly LSPublic pubBLL = new LSPublic();


        protected void Page_Load(object sender, EventArgs e)
        {
            // The setup below runs only on the first request; postbacks rely on the controls
            // keeping their items and texts.
            if (Page.IsPostBack)
            {
            }
            else
            {
                if (Session["mg"] == null)
                {
                    // Response.Redirect with one argument ends the request, so the cast below runs
                    // only when a session value exists.
                    Response.Redirect("/Default.aspx");
                }
                mg = (Mg)Session["mg"];

                // Category list: display text comes from "categories", value from "number".
                dsinfo = sb_systemBLL.SelectCategories();
                ddlCategories.DataSource = dsinfo.Ds.Tables[0];
                ddlCategories.DataTextField = "categories";
                ddlCategories.DataValueField = "number";
                ddlCategories.DataBind();
                // Inserted at index 0 with "所有" as both text and value; SelectDt passes that
                // string as the category when no single category is chosen.
                ddlCategories.Items.Insert(0, "所有");

                // Default range runs from one month ago to today, written as yyyy-MM-dd so
                // SelectDt can parse it back with the same mg.Cu() argument.
                tbGettime_Star.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd", mg.Cu());
                tbGettime_End.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.Cu());

                // Drops a result cached by an earlier visit so export, print and search cannot act
                // on it before a new query runs.
                Session.Remove("dt1");
            }
        }


        /// <summary>
        /// 入库查询
        /// </summary>
        /// <returns></returns>
        protected DataTable SelectDt()
        {
            // Device search uses the text alone and ignores the date range, matching
            // DdlSelectedIndexChanged hiding spanDate in this mode.
            if (ddl.SelectedValue == "设备")
            {
                dsinfo = warehousingBLL.SelectDevice(tb.Text.Trim());
            }
            else
            {
                DateTime starTime;
                DateTime endTime;
                // An unparsable date makes the method return null, which BtChaClick binds as an
                // empty grid and reports as no data.
                try
                {
                    starTime = Convert.ToDateTime(tbGettime_Star.Text.Trim(), mg.Cu());
                    endTime = Convert.ToDateTime(tbGettime_End.Text.Trim(), mg.Cu());
                }
                catch
                {
                    return null;
                }

                var strname = tb.Text.Trim();
                // For category search the chosen category value replaces the text box; the mode
                // string itself goes to SelectList as the field selector.
                if (ddl.SelectedValue == "设备类别")
                    strname = ddlCategories.SelectedValue;

                dsinfo = warehousingBLL.SelectList(strname, starTime, endTime, ddl.SelectedValue);
            }


            // A BLL error yields null, which the user sees only as the no-data message.
            if (dsinfo.StrException != null)
            {
                return null;
            }
            
            if (dsinfo.Ds.Tables[0] == null)
                return null;

            // Cached so search, Excel export and print preview can reuse the result without
            // querying again.
            Session["dt1"] = dsinfo.Ds.Tables[0];
            return dsinfo.Ds.Tables[0];
        }


        protected void DdlSelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing the grid and hiding the export and search areas stops the old result from
            // showing under the new mode's inputs.
            GridView1.DataSource = null;
            GridView1.DataBind();
            DivOut.Visible = false;
            DivSearch.Visible = false;

            // Each mode sets which inputs are visible. Only category mode shows the dropdown, and
            // only device mode hides the date range. Modes that use the text box also empty it.
            switch (ddl.SelectedValue)
            {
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


        protected void BtChaClick(object sender, EventArgs e)
        {
            var dt = SelectDt();

            // dt may be null; binding null renders no rows, so the no-data branch below also
            // covers failed queries.
            GridView1.DataSource = dt;
            GridView1.DataBind();

            // Export and in-result search areas are shown only when rows came back.
            if (GridView1.Rows.Count > 0)
            {
                lbMessage.Text = "";
                DivOut.Visible = true;
                DivSearch.Visible = true;
            }
            else
            {
                lbMessage.Text = "没有查到数据。";
                DivOut.Visible = false;
                DivSearch.Visible = false;
            }
        }


        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Cell 0 holds the record id; RowCreated hides it from view, but its text is still
            // read here.
            var strId = GridView1.Rows[e.NewSelectedIndex].Cells[0].Text;

            dsinfo = warehousingBLL.SelectId(strId);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    @"<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            // A missing record leaves the detail area unchanged.
            if (dsinfo.Ds.Tables[0].Rows.Count <= 0)
                return;
            
            // Emits a startup call to the client function doSubmit2 once the record is found.
            Literal1.Text = "<script language='javascript'>doSubmit2();</script>";

            var dt = dsinfo.Ds.Tables[0];

            // Only the first row is used; these column names must match what SelectId returns.
            lbDevicenumber.Text = dt.Rows[0]["devicenumber"].ToString();
            lbDevicename.Text = dt.Rows[0]["devicename"].ToString();
            lbConfiguration.Text = dt.Rows[0]["configuration"].ToString();
            lbCategories.Text = dt.Rows[0]["categories"].ToString();
            lbSn.Text = dt.Rows[0]["sn"].ToString();
            lbType.Text = dt.Rows[0]["type"].ToString();
            lbTestingdays.Text = dt.Rows[0]["testingdays"].ToString();
            lbTestingtime.Text = dt.Rows[0]["testingtime"].ToString();
            lbUnitprice.Text = dt.Rows[0]["unitprice"].ToString();
            lbUnit.Text = dt.Rows[0]["unit"].ToString();
            lbInitialinventory.Text = dt.Rows[0]["initialinventory"].ToString();
            lbTransactor.Text = dt.Rows[0]["transactor"].ToString();
            lbSupplier.Text = dt.Rows[0]["supplier"].ToString();
            lbInvoice.Text = dt.Rows[0]["invoice"].ToString();
            lbAcountingdocumentsid.Text = dt.Rows[0]["accountingdocumentsid"].ToString();
            lbProducers.Text = dt.Rows[0]["producers"].ToString();
            lbWarrantydate.Text = dt.Rows[0]["warrantydate"].ToString();
            lbAuditernumber.Text = dt.Rows[0]["auditernumber"].ToString();
            lbAuditer.Text = dt.Rows[0]["auditer"].ToString();
            lbAudited.Text = dt.Rows[0]["audited"].ToString();
            lbManager.Text = dt.Rows[0]["manager"].ToString();
            lbIntostoragetime.Text = dt.Rows[0]["intostoragetime"].ToString();
            lbLocation.Text = dt.Rows[0]["locationname"].ToString();
            lbState.Text = dt.Rows[0]["state"].ToString();
            //图片
            var strimgurl = dt.Rows[0]["picurl"].ToString().Trim();
            // The thumbnail comes from the sb\s\ folder under LsC.FileMappath(); e.g. picurl
            // "a.jpg" gives FileMappath()+"sb\s\a.jpg", URL-encoded into the Img.aspx query
            // string.
            if (!string.IsNullOrWhiteSpace(strimgurl))
            {
                imgBt.Visible = true;
                imgBt.ImageUrl = "/share/Img.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "sb\\s\\" + strimgurl);
                // The file name is kept in AlternateText so ImgBtClick can rebuild the large-image
                // path on a later postback.
                imgBt.AlternateText = strimgurl;
            }
            else
            {
                imgBt.Visible = false;
                imgBt.ImageUrl = "";
                imgBt.AlternateText = strimgurl;
            }
        }


        /// <summary>
        /// 导出Excel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtExcelClick(object sender, EventArgs e)
        {

            // Exports whatever table is cached, which after BtSearchClick is the filtered one.
            LsC.DtToExcel((DataTable)Session["dt1"], Page);
        }

        
        /// <summary>
        /// 预览打印
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtPrintViewClick(object sender, EventArgs e)
        {
            // Print preview needs a non-empty cached result and hands the table to JHPrint.aspx
            // through Session["selectsbData"].
            if (Session["dt1"] != null && ((DataTable)Session["dt1"]).Rows.Count > 0)
            {
                Session["selectsbData"] = (DataTable)Session["dt1"];
                Response.Redirect("JHPrint.aspx?PageType=warehousing");
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",@"<script>alert('没有预览数据。')</script>");
            }
        }


        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {

            // Hides the id column in every row, header included, so it never shows but stays
            // readable for GridView1SelectedIndexChanging.
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");//自动换行

            // Integer division over all cells, the hidden one included: with 8 cells each gets
            // 100/8 = 12%, so the seven visible ones total 84%.
            var width = 100 / e.Row.Cells.Count;
            for (var i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + width.ToString(mg.Cu()) + "%");
            }
        }


        /// <summary>
        /// 图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void ImgBtClick(object sender, ImageClickEventArgs e)
        {
            var imgurl = "/share/ImgShow.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "sb\\l\\" + imgBt.AlternateText);

            Response.Write("<script>" + "window.open('" + imgurl + "','_blank')" + "</script>");
        }


        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                //表格行鼠标效果，如果要使用 OnClick 事件，那么这一句必须放到它的前面。

                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                // Restores the color that onmouseover saved in the client-side global c.
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                // Clicking a row posts back a Select$ command with the row index to the GridView
                // (the row's parent's parent), which raises GridView1SelectedIndexChanging.
                e.Row.Attributes["OnClick"] = ClientScript.GetPostBackEventReference(e.Row.Parent.Parent, "Select$" + e.Row.RowIndex);
            }
        }

        protected void BtSearchClick(object sender, EventArgs e)
        {
            // Filters the cached table and stores the filtered one back, so repeated searches
            // narrow the result further; running the main query again restores the full set.
            var dt = (DataTable)Session["dt1"];

            dt = pubBLL.DtSearch(dt, tbSearch.Text.Trim()); //搜索
            Session["dt1"] = dt;

            GridView1.DataSource = dt;
            GridView1.DataBind();

            if (GridView1.Rows.Count > 0)
            {
                lbMessage.Text = "";
                DivOut.Visible = true;
                DivSearch.Visible = true;
            }
            else
            {
                lbMessage.Text = "没有查到数据。";
                DivOut.Visible = false;
                DivSearch.Visible = false;
            }
        }

        protected void LinkButton3Click(object sender, EventArgs e)
        {
            // Switches to the audit page.
            Response.Redirect("WarehousingChecked.aspx");
        }
    }
}
