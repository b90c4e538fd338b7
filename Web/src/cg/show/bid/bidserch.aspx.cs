/*
 * Lists procurement bid records for a chosen year, department and purchaser, lets the user filter
 * or export the rows shown, and opens a detail popup with the approval steps of a selected record.
 * Page_Load fills the three drop-downs in order, because each later list depends on the earlier
 * selection, and then calls GvShow. GvShow queries the business layer and keeps the result table
 * in Session under "dt1". Text search and Excel export both work on that session table, so a
 * search narrows what a later export writes. Selecting a grid row calls ViewBid, which fills the
 * detail labels and then calls ShowCheck, whose DataList binding drives DlCheckItemDataBound.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using GARTATRO.Model;
using CG.BLL;

namespace Web.cg.show.bid
{
    public partial class BidSerch : System.Web.UI.Page
    {

        private readonly CGCheck checkBLL = new CGCheck();
        private readonly CgClass CgC = new CgClass();
        private readonly GARTATRO.BLL.LSPublic pubBLL = new GARTATRO.BLL.LSPublic();
        private readonly LsClass LsC = new LsClass();
        private readonly CGBidlist bidlistBLL = new CGBidlist();
        private DataSetInfo dsinfo = new DataSetInfo();//查询信息
        /// <summary>
        /// Assigned from Session only in Page_Load's first-load branch; other requests use the
        /// instance created here, whose Cu() is the format provider for number formatting and
        /// parsing below.
        /// </summary>
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Controls keep their values in view state, so setup and the first query run only on
            // the initial request.
            if (!this.Page.IsPostBack)
            {
                // Without a logged-in user in Session, the request is sent to the site start page.
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }
                mg = (GARTATRO.Model.Mg)Session["mg"];
                // Clears any table left in Session by an earlier visit, so search and export start
                // from this page's own query.
                Session.Remove("dt1");
                CgC.ShowYears(ddlYears);//初始化年份
                CgC.SetDepM(DdlDepartment, mg.MgId);//初始化机构
                // The purchaser list is filtered by the department that SetDepM has just selected,
                // so this call must come after it.
                CgC.SetManager(ddlManager, "采购", DdlDepartment.SelectedItem.Value);//初始化采购员
                GvShow();
            }
        }


        protected void BtnQuery2Click(object sender, EventArgs e)
        {
            GvShow();
        }



        private void GvShow()
        {
            // Each of the three drop-downs must have a selected item; on an empty list
            // SelectedItem is null and this line throws.
            dsinfo = bidlistBLL.SelectBidM(ddlYears.SelectedItem.Value, ddlManager.SelectedItem.Value, DdlDepartment.SelectedItem.Value);
            // A non-null StrException means the query failed; its text is shown in a browser alert
            // and the grid keeps its previous content.
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // Columns are renamed to Chinese header text only when rows exist; an empty table
            // keeps its database column names.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                dsinfo.Ds.Tables[0].Columns["bidnoticetitle"].ColumnName = "项目名称";
                dsinfo.Ds.Tables[0].Columns["bidid"].ColumnName = "采购编号";
                dsinfo.Ds.Tables[0].Columns["bidagent"].ColumnName = "代理公司";
                dsinfo.Ds.Tables[0].Columns["contacts"].ColumnName = "联系人";
                dsinfo.Ds.Tables[0].Columns["bidnoticeid"].ColumnName = "公告文号";
                dsinfo.Ds.Tables[0].Columns["biddatestar"].ColumnName = "公告日期";
                dsinfo.Ds.Tables[0].Columns["bidopendate"].ColumnName = "评审日期";
                dsinfo.Ds.Tables[0].Columns["state"].ColumnName = "状态";
                BtExcel.Visible = true;
                // With exactly one row the search box is hidden; with two or more rows it is
                // shown.
                if (dsinfo.Ds.Tables[0].Rows.Count > 1)
                {
                    divSearch.Visible = true;
                }
                else
                {
                    divSearch.Visible = false;
                }
            }
            else
            {
                BtExcel.Visible = false;
                divSearch.Visible = false;
            }
            // The table, with its renamed columns, is stored for BtSearchClick and BtExcelClick,
            // which read it back from Session["dt1"].
            Session["dt1"] = dsinfo.Ds.Tables[0];
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
        }



        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                // Clicking anywhere on a row posts a "Select$n" command to the GridView (the row's
                // grandparent control), which raises GridView1_SelectedIndexChanging with
                // NewSelectedIndex n.
                e.Row.Attributes["OnClick"] = ClientScript.GetPostBackEventReference(e.Row.Parent.Parent, "Select$" + e.Row.RowIndex.ToString());
            }
        }

        protected void DdlDepartment_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The purchaser list is rebuilt for the new department before the grid is queried
            // again.
            CgC.SetManager(ddlManager, "采购", DdlDepartment.SelectedItem.Value);
            GvShow();
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division spreads the width evenly: with 8 cells each gets 100 / 8 = 12%,
            // leaving 4% unassigned. This runs for header and data rows alike.
            int wigh = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + wigh.ToString(mg.Cu()) + "%");                
            }
        }


        protected void BtExcelClick(object sender, EventArgs e)
        {
            // Exports whatever table Session holds; after a search, that is the filtered table.
            LsC.DtToExcel((DataTable)Session["dt1"],this.Page);
        }



        protected void BtSearchClick(object sender, EventArgs e)
        {
            DataTable dt = (DataTable)Session["dt1"];
            // The result replaces the session table, so each later search starts from this result
            // rather than the full query; only GvShow restores the full table.
            dt = pubBLL.DtSearch(dt, tbSearch.Text.Trim());
            Session["dt1"] = dt;
            GridView1.DataSource = dt;
            GridView1.DataBind();
            // Unlike GvShow, this keeps the search box visible whenever at least one row remains.
            if (GridView1.Rows.Count > 0)
            {
                BtExcel.Visible = true;
                divSearch.Visible = true;
            }
            else
            {
                BtExcel.Visible = false;
                divSearch.Visible = false;
            }
        }

        protected void BtCClick(object sender, EventArgs e)
        {
            // Writes a script that calls the client-side btnclose function when the page renders.
            Literal1.Text = "<script language='javascript'>btnclose();</script>";
        }


        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // The trimmed text of the row's second cell is used as the lookup key, so the grid's
            // column order decides what ViewBid receives.
            ViewBid(GridView1.Rows[e.NewSelectedIndex].Cells[1].Text.Trim());//查看
        }




        /// <summary>
        /// Loads one record by key and fills the detail popup from its first row; if no row comes
        /// back, nothing on the page changes.
        /// </summary>
        private void ViewBid(string Iouid)
        {
            dsinfo = bidlistBLL.SelectBidList(Iouid);
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // The client-side doSubmit2 function is called on render only when a row was
                // found.
                Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
                DataTable dt = dsinfo.Ds.Tables[0];
                lbBidid.Text = dt.Rows[0]["bidid"].ToString();
                lbBidagent.Text = dt.Rows[0]["bidagent"].ToString();
                lbContacts.Text = dt.Rows[0]["contacts"].ToString();
                lbBidagenttel.Text = dt.Rows[0]["bidagenttel"].ToString();
                lbBidagentemail.Text = dt.Rows[0]["bidagentemail"].ToString();
                lbTitle.Text = dt.Rows[0]["bidnoticetitle"].ToString();
                lbTitle1.Text = dt.Rows[0]["bidnoticetitle"].ToString() + "采购信息";
                lbBidnoticeid.Text = dt.Rows[0]["bidnoticeid"].ToString();
                // The bullet lists keep their items in view state across postbacks, so they are
                // cleared first; otherwise a new selection would append to the previous files.
                blFangan.Items.Clear();
                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["bidplan"].ToString()))
                {
                    // Pipe-separated file names become bullet items: "a.doc|b.pdf" gives two
                    // entries, while "a.doc|" gives "a.doc" and an empty item.
                    string[] Files = dt.Rows[0]["bidplan"].ToString().Trim().Split('|');
                    for (int i = 0; i < Files.Length; i++)
                    {
                        blFangan.Items.Add(Files[i]);
                    }
                }
                blFujian.Items.Clear();
                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["attachment"].ToString()))
                {
                    string[] Files = dt.Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < Files.Length; i++)
                    {
                        blFujian.Items.Add(Files[i]);
                    }
                }

                // When the value is blank the link is hidden, and its earlier NavigateUrl is left
                // unchanged.
                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["bidweb"].ToString()))
                {
                    hlBidWeb.Visible = true;
                    hlBidWeb.NavigateUrl = dt.Rows[0]["bidweb"].ToString();
                }
                else
                {
                    hlBidWeb.Visible = false;
                }
                lbBiddatestar.Text = dt.Rows[0]["biddatestar"].ToString();
                lbBidopendate.Text = dt.Rows[0]["bidopendate"].ToString();
                lbWinbider.Text = dt.Rows[0]["winbider"].ToString();
                // The amount gets the "元" suffix before NumtoChinese is called, so that method
                // receives the suffixed text.
                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["winbidprice"].ToString()))
                {
                    lbWinbidprice.Text = dt.Rows[0]["winbidprice"].ToString() + "元";
                    lbNumChinese.Text = pubBLL.NumtoChinese(lbWinbidprice.Text);
                }
                else
                {
                    lbWinbidprice.Text = "";
                    lbNumChinese.Text = "";
                }

                blWinbidnotice.Items.Clear();
                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["winattachment"].ToString()))
                {
                    string[] Files = dt.Rows[0]["winattachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < Files.Length; i++)
                    {
                        blWinbidnotice.Items.Add(Files[i]);
                    }
                }

                lbState.Text = dt.Rows[0]["state"].ToString();
                lbManager.Text = dt.Rows[0]["manager"].ToString();
                lbManagername.Text = dt.Rows[0]["managername"].ToString();
                lbManagertime.Text = dt.Rows[0]["managertime"].ToString();


                // Runs after the labels are filled and uses the same key to load the approval
                // steps.
                ShowCheck(Iouid);//显示审核
            }
        }


        /// <summary>
        /// The clicked item's text is the file name, and lbBidid, set by ViewBid, names the record
        /// the file belongs to.
        /// </summary>
        protected void BlFujianClick(object sender, BulletedListEventArgs e)
        {
            BulletedList bl = (BulletedList)sender;
            if (bl != null)
            {
                CgC.DownFile(lbBidid.Text, bl.Items[e.Index].Text, this.Page);//下载文件
            }
        }


        private void ShowCheck(string Iouid)
        {
            // The list is bound twice. The first bind sets Items.Count so lbCheckerCount can be
            // filled; the second bind reruns DlCheckItemDataBound with that count, which it needs
            // to recognise the last step. During the first bind the count is 0, so no item matches
            // as last.
            lbCheckerCount.Text = "0";
            dlCheck.DataSource = checkBLL.Select(Iouid,"竞争性采购");//读取审核
            dlCheck.DataBind();
            lbCheckerCount.Text = dlCheck.Items.Count.ToString();
            dlCheck.DataBind();
        }


        /// <summary>
        /// Builds the status text for one approval step from the labels bound in the item template
        /// and sets its connector images. Image1 appears on every step after the first, with one
        /// image for decided or forwarded steps and another for waiting ones. Image2 and
        /// plCheckOver appear only when the last step is decided or forwarded.
        /// </summary>
        protected void DlCheckItemDataBound(object sender, DataListItemEventArgs e)
        {
            string StrCheckState = "";
            Label lbShowCheckState = (Label)e.Item.FindControl("lbShow");
            Label lbcheckername = (Label)e.Item.FindControl("lbcheckername");
            Label lbcheckdecided = (Label)e.Item.FindControl("lbcheckdecided");
            Label lbchecknote = (Label)e.Item.FindControl("lbchecknote");
            Label lbchecktime = (Label)e.Item.FindControl("lbchecktime");
            Image Image1 = (Image)e.Item.FindControl("Image1");
            Image Image2 = (Image)e.Item.FindControl("Image2");
            Panel plCheckOver = (Panel)e.Item.FindControl("plCheckOver");
            // Image2 and the panel are reset first, so only the case branches below can turn them
            // on.
            Image2.ImageUrl = "";
            plCheckOver.Visible = false;
            string decided = lbcheckdecided.Text;
            // A decision text that matches no case leaves the status empty and sets no images.
            switch (decided)
            {
                case ("审核通过"):
                    StrCheckState = lbcheckername.Text + "审核通过，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                    {
                        StrCheckState += "审核留言：" + lbchecknote.Text + " ";
                    }
                    StrCheckState += "审核时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0) { Image1.ImageUrl = "/css/images/shixian.png"; }
                    // lbCheckerCount holds the count from ShowCheck's first bind; with 3 steps,
                    // item 2 is the last and gets the closing image and panel.
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    { Image2.ImageUrl = "/css/images/shixian.png"; plCheckOver.Visible = true; }
                    break;
                case ("审批通过"):
                    StrCheckState = lbcheckername.Text + "审批通过，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                    {
                        StrCheckState += "审批留言：" + lbchecknote.Text + " ";
                    }
                    StrCheckState += "审批时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0) { Image1.ImageUrl = "/css/images/shixian.png"; }
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    { Image2.ImageUrl = "/css/images/shixian.png"; plCheckOver.Visible = true; }
                    break;
                // Waiting steps never show the closing image or panel, even when they are last.
                case ("待审核"):
                    StrCheckState = "等待" + lbcheckername.Text + "审核";
                    if (e.Item.ItemIndex > 0) { Image1.ImageUrl = "/css/images/xuxian.png"; }
                    break;
                case ("待审批"):
                    StrCheckState = "等待" + lbcheckername.Text + "审批";
                    if (e.Item.ItemIndex > 0) { Image1.ImageUrl = "/css/images/xuxian.png"; }
                    break;
                case ("审核未通过"):
                    StrCheckState = lbcheckername.Text + "审核未通过，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                    {
                        StrCheckState += "审核留言：" + lbchecknote.Text + " ";
                    }
                    StrCheckState += "审核时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0) { Image1.ImageUrl = "/css/images/shixian.png"; }
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    { Image2.ImageUrl = "/css/images/shixian.png"; plCheckOver.Visible = true; }
                    break;
                case ("审批未通过"):
                    StrCheckState = lbcheckername.Text + "审批未通过，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                    {
                        StrCheckState += "审批留言：" + lbchecknote.Text + " ";
                    }
                    StrCheckState += "审批时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0) { Image1.ImageUrl = "/css/images/shixian.png"; }
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    { Image2.ImageUrl = "/css/images/shixian.png"; plCheckOver.Visible = true; }
                    break;
                // The "转审" case uses its own wording but the same image rules as a decided step.
                case ("转审"):
                    StrCheckState = lbcheckername.Text + "：转审，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                    {
                        StrCheckState += "说明：" + lbchecknote.Text + " ";
                    }
                    StrCheckState += "操作时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0) { Image1.ImageUrl = "/css/images/shixian.png"; }
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    { Image2.ImageUrl = "/css/images/shixian.png"; plCheckOver.Visible = true; }
                    break;
            }
            lbShowCheckState.Text = StrCheckState;
        }

    }
}
