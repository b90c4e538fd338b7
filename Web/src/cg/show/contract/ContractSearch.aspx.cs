/*
 * Searches signed contracts by id text, name text, year, department and manager, and shows the
 * details and review trail of a clicked contract. The query result is stored in Session["dt1"],
 * where the in-grid search, the Excel export and later searches read it. Clicking a row posts back
 * a grid select. That calls ViewBid, which fills the detail labels and attachment lists, binds the
 * review records and emits a script call to open the detail layer. Review records are bound twice
 * so each item can tell whether it is the last one.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using GARTATRO.Model;
using CG.BLL;
using GARTATRO.BLL;

namespace Web.cg.show.contract
{
    public partial class ContractSearch : Page
    {
        private readonly CGCheck CheckBLL = new CGCheck();
        private readonly CgClass CgC = new CgClass();
        private readonly LSPublic LSPublicBLL = new LSPublic();
        DataSetInfo dsinfo = new DataSetInfo();
        private readonly CGContract ContractBLL = new CGContract();
        private readonly LsClass LsC = new LsClass();
        /// <summary>
        /// Page_Load assigns this from session only on first load, so on postbacks it is still this
        /// initial instance. The row-created and review-item handlers use it there as the format
        /// provider.
        /// </summary>
        Mg mg = new Mg();

        /// <summary>
        /// 页面加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Setup runs once per visit; postbacks keep the dropdown selections through view
            // state.
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }
                mg = (Mg)Session["mg"];
                // Drops any table left in session by an earlier visit, so export and search start
                // from this visit's query.
                Session.Remove("dt1"); //清理数据缓存表
                CgC.ShowYears(ddlYears);
                // Order matters: departments are filled for the user first, because the manager
                // list is built from the selected department.
                CgC.SetDepM(DdlDepartment, mg.MgId);
                CgC.SetManager(ddlManager, "采购", DdlDepartment.SelectedItem.Value);
                GvShow();
            }
        }

        /// <summary>
        /// 显示签订合同
        /// </summary>
        private void GvShow()
        {
            // Every filter is read fresh from the controls, so a query always uses the current
            // dropdown and text values.
            string conid = tbName.Text.Trim();
            string conname = tbCom.Text.Trim();
            string years = ddlYears.SelectedItem.Value;
            string manager = ddlManager.SelectedItem.Value;
            string Department = DdlDepartment.SelectedItem.Value;
            dsinfo = ContractBLL.SelectCheckM(conid, conname, years, manager, Department);
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            // Columns are renamed to Chinese captions only when rows exist. The renamed table is
            // what the grid shows and what is exported to Excel.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                dsinfo.Ds.Tables[0].Columns["conid"].ColumnName = "合同编号";
                dsinfo.Ds.Tables[0].Columns["conname"].ColumnName = "合同名称";
                dsinfo.Ds.Tables[0].Columns["price"].ColumnName = "合同价";
                dsinfo.Ds.Tables[0].Columns["company"].ColumnName = "单位名称";
                dsinfo.Ds.Tables[0].Columns["consigner"].ColumnName = "签字人";
                dsinfo.Ds.Tables[0].Columns["signdate"].ColumnName = "生效日期";
                dsinfo.Ds.Tables[0].Columns["enddate"].ColumnName = "结束时间";
                dsinfo.Ds.Tables[0].Columns["state"].ColumnName = "状态";
                BtExcel.Visible = true;
                // The in-grid search box appears only with more than one row; a single row has
                // nothing to narrow.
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
            // 绑定数据
            Session["dt1"] = dsinfo.Ds.Tables[0];
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
        }

        /// <summary>
        /// 鼠标经过变色
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Data rows get hover colours and a click script. The script posts back "Select$index"
            // to the row's grandparent, which is the GridView, raising
            // GridView1_SelectedIndexChanging for that row.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                //鼠标单击事件
                e.Row.Attributes["OnClick"] = ClientScript.GetPostBackEventReference(e.Row.Parent.Parent, "Select$" + e.Row.RowIndex);
            }
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtnQuery2Click(object sender, EventArgs e)
        {
            GvShow();
        }

        /// <summary>
        /// 选择部门时
        /// 职员信息改变
        /// </summary>
        protected void DdlDepartment_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Changing department rebuilds the manager list for that department, then reruns the
            // query with the new selection.
            CgC.SetManager(ddlManager, "采购", DdlDepartment.SelectedItem.Value);
            GvShow();
        }

        /// <summary>
        /// 创建标题行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Same even split as in the bid grids: 100 divided by the cell count, truncated. For
            // example, 8 cells give 12% each.
            int num = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + num.ToString(mg.Cu()) + "%");
            }
        }

        /// <summary>
        /// 生成excle
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtExcelClick(object sender, EventArgs e)
        {
            // Exports whatever table is in session: the last query result or the table
            // BtSearchClick narrowed.
            DataTable dt = (DataTable)Session["dt1"];
            LsC.DtToExcel(dt, this.Page);
        }

        /// <summary>
        /// 查找
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtSearchClick(object sender, EventArgs e)
        {
            string searcht = tbSearch.Text.Trim();
            DataTable dtn = (DataTable)Session["dt1"];
            // Filters the session table by the typed text and writes the result back. Repeated
            // searches therefore narrow an already narrowed table, until the next query replaces
            // it.
            dtn = LSPublicBLL.DtSearch(dtn, searcht);
            Session["dt1"] = dtn;
            GridView1.DataSource = dtn;
            GridView1.DataBind();
            // Here one row is enough to keep the search box visible. With zero rows both the box
            // and the export button are hidden, so only a new query brings them back.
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

        /// <summary>
        /// 选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Cell 0 holds the contract id, the first column after renaming, and is passed to
            // ViewBid.
            ViewBid(GridView1.Rows[e.NewSelectedIndex].Cells[0].Text.Trim());
        }

        /// <summary>
        /// 关闭查看层
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtCClick(object sender, EventArgs e)
        {
            // Emits a client call to btnclose() with the next render.
            Literal1.Text = "<script language='javascript'>btnclose();</script>";
        }

        //----自定义过程------------------------------------

        /// <summary>
        /// 查看
        /// </summary>
        /// <param name="Iouid"></param>
        private void ViewBid(string Iouid)
        {
            // Select returns the contract's rows; only the first is read. With no rows nothing
            // changes, and no script to open the layer is emitted.
            DataTable tab = new DataTable();
            tab = ContractBLL.Select(Iouid);
            if (tab.Rows.Count > 0)
            {
                // Emits a client call to doSubmit2() with the next render, alongside the filled
                // labels.
                Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
                lbid.Text = tab.Rows[0]["conid"].ToString();
                lbTitle.Text = tab.Rows[0]["conname"].ToString();
                lbTitle1.Text = tab.Rows[0]["conname"].ToString() + "合同信息";

                lbOtherid.Text = tab.Rows[0]["conotherid"].ToString();
                lbCompany.Text = tab.Rows[0]["company"].ToString();
                lbLiaison.Text = tab.Rows[0]["liaison"].ToString();
                lbConsigner.Text = tab.Rows[0]["consigner"].ToString();
                lbAddress.Text = tab.Rows[0]["address"].ToString();
                lbTel.Text = tab.Rows[0]["tel"].ToString();
                lbEmail.Text = tab.Rows[0]["email"].ToString();
                lbDepositbank.Text = tab.Rows[0]["depositbank"].ToString();
                lbBankaccount.Text = tab.Rows[0]["bankaccount"].ToString();
                lbBusinesslicense.Text = tab.Rows[0]["businesslicense"].ToString();

                blPlan.Items.Clear();
                // Plan files are stored as one '|'-separated string. For example, "a.doc|b.pdf"
                // gives two items, and a trailing '|' adds an empty item. A blank value leaves the
                // list cleared.
                if (!string.IsNullOrWhiteSpace(tab.Rows[0]["contractplan"].ToString()))
                {
                    string[] str1 = tab.Rows[0]["contractplan"].ToString().Trim().Split('|');
                    for (int i = 0; i < str1.Length; i++)
                    {
                        blPlan.Items.Add(str1[i]);
                    }
                }

                blFujian.Items.Clear();
                if (!string.IsNullOrWhiteSpace(tab.Rows[0]["attachment"].ToString()))
                {
                    string[] str2 = tab.Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < str2.Length; i++)
                    {
                        blFujian.Items.Add(str2[i]);
                    }
                }

                lbPrice.Text = tab.Rows[0]["price"].ToString();
                // The Chinese amount is built from the label's price text, so it matches exactly
                // what is displayed.
                lbNumChinese.Text = LSPublicBLL.NumtoChinese(lbPrice.Text);
                lbSignname.Text = tab.Rows[0]["signname"].ToString();
                lbSigndate.Text = tab.Rows[0]["signdate"].ToString();
                lbEnddate.Text = tab.Rows[0]["enddate"].ToString();
                lbState.Text = tab.Rows[0]["state"].ToString();

                lbManager.Text = tab.Rows[0]["managerid"].ToString();
                lbManagername.Text = tab.Rows[0]["managername"].ToString();
                lbManagertime.Text = tab.Rows[0]["managerdate"].ToString();
                lbCheckState.Text = tab.Rows[0]["checkstate"].ToString();
                LbAudit.Text = tab.Rows[0]["audit"].ToString();
                LbFixedPrice.Text = tab.Rows[0]["fixedprice"].ToString();

                // The label is "0" during the first bind, so DlCheckItemDataBound's last-item test
                // (index equal to count minus 1) matches no item. The count is then set from the
                // bound items and the list is bound again. For example, with 3 records, item 2
                // gets the end marker on the second pass.
                lbCheckerCount.Text = "0";
                dlCheck.DataSource = CheckBLL.Select(Iouid, "合同");
                dlCheck.DataBind();
                lbCheckerCount.Text = dlCheck.Items.Count.ToString();
                dlCheck.DataBind();
            }
        }

        /// <summary>
        /// 附件下载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BlFujianClick(object sender, BulletedListEventArgs e)
        {
            BulletedList bl = (BulletedList)sender;
            if (bl != null)
            {
                // Downloads by contract id from lbid, which ViewBid set, plus the clicked item's
                // file name.
                CgC.DownFile(lbid.Text, bl.Items[e.Index].Text, this.Page);
            }
        }

        /// <summary>
        /// 审核状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void DlCheckItemDataBound(object sender, DataListItemEventArgs e)
        {
            // Builds one line of the review trail from each record's decision, checker, note and
            // time. For example, decision "审核通过", checker A, note "ok" and time T give
            // "A审核通过，审核留言：ok 审核时间：T". Image1 links to the previous item, so the first item gets
            // none.
            string str = "";
            Label lbShow = (Label)e.Item.FindControl("lbShow");
            Label lbcheckername = (Label)e.Item.FindControl("lbcheckername");
            Label lbcheckdecided = (Label)e.Item.FindControl("lbcheckdecided");
            Label lbchecknote = (Label)e.Item.FindControl("lbchecknote");
            Label lbchecktime = (Label)e.Item.FindControl("lbchecktime");
            Image Image1 = (Image)e.Item.FindControl("Image1");
            Image Image2 = (Image)e.Item.FindControl("Image2");
            Panel plCheckOver = (Panel)e.Item.FindControl("plCheckOver");

            // The end image and the finished panel are reset for every item, and only the last
            // decided item turns them back on.
            Image2.ImageUrl = "";
            plCheckOver.Visible = false;

            switch (lbcheckdecided.Text)
            {

                // Decided states ("审核通过", "审批通过", "审核未通过", "审批未通过", "转审") draw shixian.png above
                // items after the first. On the last item (index equal to lbCheckerCount minus 1)
                // they also draw it below and show plCheckOver.
                case "审核通过":
                    str = lbcheckername.Text + "审核通过，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                    {
                        str = str + "审核留言：" + lbchecknote.Text + " ";
                    }
                    str = str + "审核时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        Image1.ImageUrl = "/css/images/shixian.png";
                    }
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        Image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
                case "审批通过":
                    str = lbcheckername.Text + "审批通过，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                    {
                        str = str + "审批留言：" + lbchecknote.Text + " ";
                    }
                    str = str + "审批时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        Image1.ImageUrl = "/css/images/shixian.png";
                    }
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        Image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
                // Pending states ("待审核", "待审批") only draw xuxian.png above items after the first.
                // They never show plCheckOver, even as the last item.
                case "待审核":
                    str = "等待" + lbcheckername.Text + "审核";
                    if (e.Item.ItemIndex > 0)
                    {
                        Image1.ImageUrl = "/css/images/xuxian.png";
                    }
                    break;
                case "待审批":
                    str = "等待" + lbcheckername.Text + "审批";
                    if (e.Item.ItemIndex > 0)
                    {
                        Image1.ImageUrl = "/css/images/xuxian.png";
                    }
                    break;
                case "审核未通过":
                    str = lbcheckername.Text + "审核未通过，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                    {
                        str = str + "审核留言：" + lbchecknote.Text + " ";
                    }
                    str = str + "审核时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        Image1.ImageUrl = "/css/images/shixian.png";
                    }
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        Image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
                case "审批未通过":
                    str = lbcheckername.Text + "审批未通过，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                    {
                        str = str + "审批留言：" + lbchecknote.Text + " ";
                    }
                    str = str + "审批时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        Image1.ImageUrl = "/css/images/shixian.png";
                    }
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        Image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
                // A handover record uses "说明" for its note and "操作时间" for its time, instead of the
                // review wording.
                case "转审":
                    str = lbcheckername.Text + "：转审，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                    {
                        str = str + "说明：" + lbchecknote.Text + " ";
                    }
                    str = str + "操作时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        Image1.ImageUrl = "/css/images/shixian.png";
                    }
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        Image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
            }
            // An unlisted decision leaves str empty, so that item shows no text.
            lbShow.Text = str;
        }
    }
}
