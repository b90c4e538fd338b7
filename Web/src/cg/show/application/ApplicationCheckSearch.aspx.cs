/*
 * Lists applications filtered by name, year, month and checker, and opens a selected row into a
 * detail view showing its attachments, item list, budget and check history. Page_Load fills the
 * year and month pickers and calls GvShow. The query, back and delete handlers call GvShow again
 * to refill GridView1 and switch back to the list panel. Selecting a row stores its id in
 * lbAppiouid; the download and delete handlers read the id from that label, and back clears it.
 * The check history is bound twice, so DlCheckItemDataBound can read the final item count from
 * lbCheckerCount when it marks the last entry.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;
using CG.BLL;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.cg.show.application
{
    public partial class ApplicationCheckSearch : System.Web.UI.Page
    {
        private readonly LSPublic lspublicBLL = new LSPublic();

        private readonly CGSystem cgsystemBLL = new CGSystem();

        private readonly CGCheck checkBLL = new CGCheck();

        private readonly CGApplication applicationBLL = new CGApplication();

        /// <summary>
        /// Holds the latest query result, and each query overwrites it. StrException is checked
        /// before Ds is read.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();

        /// <summary>
        /// Holds the result of each delete step in BtDelClick; a non-null StrException stops the
        /// remaining steps.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();

        /// <summary>
        /// Replaced by the session object in GvShow and in the selection handler.
        /// DlCheckItemDataBound passes its Cu() value when parsing the item count.
        /// </summary>
        private Mg mg = new Mg();

        private readonly CgClass CgC = new CgClass();//系统方法类

        /// <summary>
        /// 页面Load
        /// </summary>
        /// <param name="sender">参数</param>
        /// <param name="e">参数</param>
        protected void Page_Load(object sender, EventArgs e)//载入
        {
            // Setup runs only on the first request, so a postback doesn't reset the filters the
            // user has chosen.
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    // Without a session object the user is sent to the start page. The
                    // one-argument Redirect ends the response, so the setup below is skipped.
                    Response.Redirect("/Default.aspx");
                }
                // The year list must be filled before GvShow reads ddlYears.SelectedValue.
                CgC.ShowYears(ddlYears);
                // Items are looked up by text built from the current month number, which has no
                // leading zero; in May the text is "5月". If no item has that text, the dropdown
                // keeps its default selection.
                var item = ddlMonth.Items.FindByText(DateTime.Now.Month + "月");

                #region--设置计算机时间为默认月份

                if (item != null)
                {
                    ddlMonth.SelectedIndex = ddlMonth.Items.IndexOf(item);
                }

                #endregion--设置计算机时间为默认月份
                GvShow();
            }
        }

        /// <summary>
        /// GridView展示
        /// </summary>
        private void GvShow()//Gv的显示
        {
            // Checked again here because GvShow also runs from postback handlers, where the
            // session may have expired.
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            var checkerId = mg.MgId;//检查者
            // When the shared-check setting is exactly "是" (ordinal compare), the query gets the
            // literal "所有" instead of the user's id.
            if (string.Equals(cgsystemBLL.GetShareCheck(), "是", StringComparison.Ordinal))//共享审核
            {
                checkerId = "所有";
            }

            // Filters are the trimmed name text and the selected year and month values, all passed
            // as strings.
            dsinfo = applicationBLL.SelecApplication(tbName.Text.Trim(), ddlYears.SelectedValue, ddlMonth.SelectedValue, checkerId);
            // On a query error the message appears in a browser alert, and the grid and panels
            // stay as they were.
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
            // Showing pnApp and hiding tbList returns the page to the list view. The delete and
            // back handlers depend on this.
            pnApp.Visible = true;
            tbList.Visible = false;
        }

        /// <summary>
        /// 查询按钮
        /// </summary>
        /// <param name="sender">参数</param>
        /// <param name="e">参数</param>
        protected void BtnQuery2Click(object sender, EventArgs e)//btn2查询
        {
            GvShow();
        }

        /// <summary>
        /// GridView选择索引更改
        /// </summary>
        /// <param name="sender">参数</param>
        /// <param name="e">参数</param>
        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)//Gv2索引更改
        {
            // Row selection needs the session too, because the delete-button check below compares
            // against the current user's id.
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            pnApp.Visible = false;
            tbList.Visible = true;
            // Attachments from the previously opened application are cleared first, because the
            // code below only ever adds items.
            BulletedList1.Items.Clear();
            // The row's first cell must hold the application id, because every detail lookup below
            // uses it.
            lbAppiouid.Text = GridView1.Rows[e.NewSelectedIndex].Cells[0].Text;//出差单唯一识别码
            dsinfo = applicationBLL.SelectApplicationAppIouid(lbAppiouid.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // If the id matches no row, the detail table is shown with whatever the labels already
            // held.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                var dt = dsinfo.Ds.Tables[0];
                lbStaffid.Text = dt.Rows[0]["staffid"].ToString();//人员ID
                lbStaff.Text = dt.Rows[0]["staff"].ToString();//人员姓名
                lbApplicationdate.Text = dt.Rows[0]["applicationdate"].ToString();//申请时间
                lbState.Text = dt.Rows[0]["state"].ToString();//状态
                lbTitle.Text = dt.Rows[0]["title"].ToString();//事由

                // The print link passes the id as the iouid query-string value, which
                // ApplicationPrint reads.
                hlPrint.NavigateUrl =
                    "ApplicationPrint.aspx?iouid=" + lbAppiouid.Text;//打印

                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["attachment"].ToString()))
                {
                    lbFujian.Visible = true;
                    // Attachment names are stored in one field joined by '|'. For example,
                    // "a.pdf|b.doc" becomes two list items, and clicking either one downloads it.
                    var fileName = dt.Rows[0]["attachment"].ToString().Trim().Split('|');//附件名称
                    for (var i = 0; i < fileName.Length; i++)
                    {
                        BulletedList1.Items.Add(fileName[i]);//附件下载
                    }
                }
                else
                {
                    lbFujian.Visible = false;
                }
                // lbAppiouid must already be set, because ShowAppList reads the id from it.
                ShowAppList();//单体列表

                // First binding pass with the count at "0": DlCheckItemDataBound compares each
                // index with -1, so no item gets the end marker yet.
                lbCheckerCount.Text = "0";//审核的条数
                dlCheck.DataSource = checkBLL.Select(lbAppiouid.Text, "申请");//审核信息
                dlCheck.DataBind();
                // The real count is stored before the second pass. With 3 records, the second pass
                // marks index 2 (3 - 1) as the last.
                lbCheckerCount.Text = dlCheck.Items.Count.ToString();//审核的条数
                dlCheck.DataSource = checkBLL.Select(lbAppiouid.Text, "申请");//审核信息
                dlCheck.DataBind();

                // Delete stays hidden unless bid is blank. It is then shown when the last row's
                // checker is the current user, or is "system" while shared checking is on.
                btDel.Visible = false;//删除按钮
                if (string.IsNullOrWhiteSpace(dt.Rows[0]["bid"].ToString()) && dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    // The checker is read from the last row of the same application result table.
                    var firsChecker = dsinfo.Ds.Tables[0].Rows[dsinfo.Ds.Tables[0].Rows.Count - 1]["checker"].ToString();
                    if (string.Equals(firsChecker, mg.MgId, StringComparison.Ordinal))
                    {
                        btDel.Visible = true;
                    }
                    if (string.Equals(cgsystemBLL.GetShareCheck(), "是", StringComparison.Ordinal) && string.Equals(firsChecker, "system", StringComparison.Ordinal))//共享审核
                    {
                        btDel.Visible = true;
                    }
                }
            }
        }

        /// <summary>
        /// 数据绑定RowDataBound
        /// </summary>
        /// <param name="sender">参数</param>
        /// <param name="e">参数</param>
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)//Gv2数据绑定
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The previous background colour is kept in the page-level script variable c and
                // restored on mouseout. Header and footer rows don't get this effect.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        /// <summary>
        /// BulletedList1click,BL1click,下载附件
        /// </summary>
        /// <param name="sender">参数</param>
        /// <param name="e">参数</param>
        protected void BulletedList1Click(object sender, BulletedListEventArgs e)//BL1click，下载附件
        {
            // e.Index points into BulletedList1's items, so the list must still hold the names
            // added when the row was selected. The file is located by the application id and the
            // clicked name.
            CgC.DownFile(lbAppiouid.Text, BulletedList1.Items[e.Index].Text, Page);
        }

        /// <summary>
        /// 页面出错
        /// </summary>
        /// <param name="sender">参数</param>
        /// <param name="e">参数</param>
        protected void Page_Error(object sender, EventArgs e)//错误事件处理
        {
            Server.GetLastError();
            // Only ASP.NET request-validation failures are handled here. The user gets a message
            // with a back link, and the error is cleared so the request finishes normally; any
            // other error goes to default handling.
            if (System.Web.HttpContext.Current.Server.GetLastError() is System.Web.HttpRequestValidationException)
            {
                System.Web.HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                System.Web.HttpContext.Current.Server.ClearError();
            }
        }

        /// <summary>
        /// 返回按钮
        /// </summary>
        /// <param name="sender">参数</param>
        /// <param name="e">参数</param>
        protected void BtBackClick(object sender, EventArgs e)//Btback返回
        {
            // Back returns to the list, clears the detail labels and re-runs the query with the
            // current filters. It then unbinds the check history and item list so no old rows stay
            // bound.
            pnApp.Visible = true;
            tbList.Visible = false;
            lbAppiouid.Text = "";//出差单唯一识别码
            lbStaffid.Text = "";//人员ID
            lbBudget.Text = "";//预算
            lbNumChinese.Text = "";//人名币大写
            lbApplicationdate.Text = "";//申请时间
            lbTitle.Text = "";//事由
            GvShow();//显示
            dlCheck.DataSource = null;//审核
            dlCheck.DataBind();
            gvAppList.DataSource = null;//列表
            gvAppList.DataBind();
        }

        /// <summary>
        /// 单体列表
        /// </summary>
        private void ShowAppList()/*显示出差单唯一识别码单体列表*/
        {
            // lbBudget must be filled before NumtoChinese, which converts the label's text rather
            // than the number.
            lbBudget.Text = applicationBLL.GetPlanSum(lbAppiouid.Text).ToString();//预算
            lbNumChinese.Text = lspublicBLL.NumtoChinese(lbBudget.Text);//人名币大写
            gvAppList.DataSource = applicationBLL.SelectAppList(lbAppiouid.Text);
            gvAppList.DataBind();
        }

        /// <summary>
        /// 审核信息显示
        /// </summary>
        /// <param name="sender">参数</param>
        /// <param name="e">参数</param>
        protected void DlCheckItemDataBound(object sender, DataListItemEventArgs e)//审核信息显示
        {
            // Builds one line of text for each check record from labels already bound in the item
            // template, and sets the connector images. img1 links an item to the one before it;
            // img2 and plCheckOver close the chain after the last item.
            var msg = "";//审核信息
            var lb = (Label)e.Item.FindControl("lbShow");
            var lbCheckerName = (Label)e.Item.FindControl("lbcheckername");//姓名
            var lbCheckCecided = (Label)e.Item.FindControl("lbcheckdecided");//Decided
            var lbCheckNote = (Label)e.Item.FindControl("lbchecknote");//note
            var lbCheckTime = (Label)e.Item.FindControl("lbchecktime");//时间
            var img1 = (Image)e.Item.FindControl("Image1");
            var img2 = (Image)e.Item.FindControl("Image2");
            var pl = (Panel)e.Item.FindControl("plCheckOver");
            // Reset for every item, so only the decided branches below can turn the end marker on.
            img2.ImageUrl = "";//删除虚线
            pl.Visible = false;

            // Decision text that matches no case leaves msg empty and sets no image.
            switch (lbCheckCecided.Text)
            {
                case "审核通过":
                    msg = lbCheckerName.Text + "审核通过，";
                    if (!string.IsNullOrWhiteSpace(lbCheckNote.Text))
                    {
                        msg = msg + "审核留言：" + lbCheckNote.Text + " ";

                    }
                    msg = msg + "审核时间：" + lbCheckTime.Text;
                    // The first item has nothing before it, so it never gets a connector.
                    if (e.Item.ItemIndex > 0)
                    {
                        img1.ImageUrl = "/css/images/shixian.png";
                    }
                    // With lbCheckerCount at "3" and all three records decided, only item 2
                    // matches 3 - 1 and gets the closing line and panel.
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        img2.ImageUrl = "/css/images/shixian.png";
                        pl.Visible = true;
                    }
                    break;
                case "审批通过":
                    msg = lbCheckerName.Text + "审批通过，";
                    if (!string.IsNullOrWhiteSpace(lbCheckNote.Text))
                    {
                        msg = msg + "审批留言：" + lbCheckNote.Text + " ";

                    }
                    msg = msg + "审批时间：" + lbCheckTime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        img1.ImageUrl = "/css/images/shixian.png";
                    }
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        img2.ImageUrl = "/css/images/shixian.png";
                        pl.Visible = true;
                    }
                    break;
                // Pending entries get a dashed connector and never the end marker, so an
                // unfinished chain shows no closing line.
                case "待审核":
                    msg = "等待" + lbCheckerName.Text + "审核";
                    if (e.Item.ItemIndex > 0)
                    {
                        img1.ImageUrl = "/css/images/xuxian.png";
                    }
                    break;
                case "待审批":
                    msg = "等待" + lbCheckerName.Text + "审批";
                    if (e.Item.ItemIndex > 0)
                    {
                        img1.ImageUrl = "/css/images/xuxian.png";
                    }
                    break;
                // A rejection is drawn like an approval: solid connector, and the end marker if it
                // is the last item.
                case "审核未通过":
                    msg = lbCheckerName.Text + "审核未通过，";
                    if (!string.IsNullOrWhiteSpace(lbCheckNote.Text))
                    {
                        msg = msg + "审核留言：" + lbCheckNote.Text + " ";

                    }
                    msg = msg + "审核时间：" + lbCheckTime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        img1.ImageUrl = "/css/images/shixian.png";
                    }
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        img2.ImageUrl = "/css/images/shixian.png";
                        pl.Visible = true;
                    }
                    break;
                case "审批未通过":
                    msg = lbCheckerName.Text + "审批未通过，";
                    if (!string.IsNullOrWhiteSpace(lbCheckNote.Text))
                    {
                        msg = msg + "审批留言：" + lbCheckNote.Text + " ";

                    }
                    msg = msg + "审批时间：" + lbCheckTime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        img1.ImageUrl = "/css/images/shixian.png";
                    }
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        img2.ImageUrl = "/css/images/shixian.png";
                        pl.Visible = true;
                    }
                    break;
                // A transfer is also drawn as a finished step, with a solid connector and, if
                // last, the end marker.
                case "转审":
                    msg = lbCheckerName.Text + "：转审，";
                    if (!string.IsNullOrWhiteSpace(lbCheckNote.Text))
                    {
                        msg = msg + "说明：" + lbCheckNote.Text + " ";
                    }
                    msg = msg + "操作时间：" + lbCheckTime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        img1.ImageUrl = "/css/images/shixian.png";
                    }
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        img2.ImageUrl = "/css/images/shixian.png";
                        pl.Visible = true;
                    }
                    break;
            }
            lb.Text = msg;
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="sender">参数</param>
        /// <param name="e">参数</param>
        protected void BtDelClick(object sender, EventArgs e)//删除出差申请
        {
            // Deletion goes in a fixed order: check records, then the application's item rows,
            // then its files through DelPath, then the application record. A failed step shows an
            // alert and stops, so the later steps don't run.
            trinfo = checkBLL.Del(lbAppiouid.Text);/*删除申请的审核意见*/
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            trinfo = applicationBLL.DelAppListIouid(lbAppiouid.Text);/*删除申请关联项目明细*/
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            CgC.DelPath(lbAppiouid.Text);
            trinfo = applicationBLL.DelApplication(lbAppiouid.Text);/*删除申请*/
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // After all steps succeed, GvShow refreshes the list and switches the page back from
            // the detail view.
            GvShow();
        }

        /// <summary>
        /// GridView行创建
        /// </summary>
        /// <param name="sender">参数</param>
        /// <param name="e">参数</param>
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)/*列宽*/
        {
            e.Row.Style.Add("word-break", "overflow-wrap");//代替IE样式white-space:pre-wrap
            // Widths use integer division. With 7 cells each gets 100 / 7 = 14%, which covers 98%
            // of the row. This runs for every created row, header included.
            var widPercent = 100 / e.Row.Cells.Count;
            for (var i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + widPercent.ToString(mg.Cu()) + "%");
            }
        }
    }
}
