/*
 * Shows a read-only printable view of one application, chosen by the iouid query-string value. The
 * view includes its details, attachment names, item list and budget, plus its check history unless
 * the state is "编辑". All the work happens in the first Page_Load, and no handlers here respond to
 * postbacks. The check history uses the same two-pass binding as the search page, so
 * DlCheckItemDataBound can mark the last entry from the count in lbCheckerCount.
 */
using System;
using System.Web.UI.WebControls;
using CG.BLL;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.cg.show.application
{
    public partial class ApplicationPrint : System.Web.UI.Page
    {
        private readonly CGCheck checkBLL = new CGCheck();

        private readonly CGApplication applicationBLL = new CGApplication();

        /// <summary>
        /// Holds the application lookup result. StrException is checked before Ds is read.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();

        /// <summary>
        /// Created here rather than read from the session. Only its Cu() value is used, when
        /// parsing the item count and formatting column widths.
        /// </summary>
        private readonly Mg mg = new Mg();

        /// <summary>
        /// 页面Load
        /// </summary>
        /// <param name="sender">参数</param>
        /// <param name="e">参数</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    // Without a session object the user goes to the start page. The one-argument
                    // Redirect ends the response, so nothing below runs.
                    Response.Redirect("/Default.aspx");
                }
                // A missing or blank iouid leaves the page with no data bound.
                var iouid = Request.QueryString["iouid"];
                if (!string.IsNullOrWhiteSpace(iouid))
                {
                    // The label gets the HTML-encoded id, while this first lookup uses the raw
                    // value. Later lookups read the label, so they see the same id only when
                    // encoding leaves it unchanged.
                    lbAppiouid.Text = Server.HtmlEncode(iouid);
                    dsinfo = applicationBLL.SelectApplicationAppIouid(iouid);
                    if (dsinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                        return;
                    }
                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                    {
                        var dt = dsinfo.Ds.Tables[0];
                        lbStaffid.Text = dt.Rows[0]["staffid"].ToString();//人员ID
                        lbStaff.Text = dt.Rows[0]["staff"].ToString();//人员姓名
                        lbApplicationdate.Text = dt.Rows[0]["applicationdate"].ToString();//申请时间
                        lbState.Text = dt.Rows[0]["state"].ToString();//状态
                        lbTitle.Text = dt.Rows[0]["title"].ToString();//事由

                        if (!string.IsNullOrWhiteSpace(dt.Rows[0]["attachment"].ToString()))
                        {
                            lbFujian.Visible = true;
                            // Names joined by '|' are split into separate list items.
                            // "a.pdf|b.doc" gives two entries, and nothing here handles a click on
                            // them.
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
                        ShowAppList();//列表显示
                        // For an application still in "编辑" state, the check title is hidden and
                        // the check history is never bound.
                        if (string.Equals(lbState.Text, "编辑", StringComparison.Ordinal))
                        {
                            lbCheckTitle.Visible = false;
                            return;
                        }
                        lbCheckTitle.Visible = true;

                        // The first bind runs with the count at "0", so no item matches the
                        // last-index test. The real count is then stored and the list is bound
                        // again.
                        lbCheckerCount.Text = "0";
                        dlCheck.DataSource = checkBLL.Select(lbAppiouid.Text, "申请");//审核信息
                        dlCheck.DataBind();
                        lbCheckerCount.Text = dlCheck.Items.Count.ToString();//审核的条数
                        // The second DataBind reuses the DataSource set above, and now the last
                        // item's index equals the count minus one.
                        dlCheck.DataBind();
                    }
                }
            }
        }

        /// <summary>
        /// 单体列表
        /// </summary>
        private void ShowAppList()/*显示出差单唯一识别码单体列表*/
        {
            // The budget is shown as plain text, with no Chinese uppercase amount.
            lbBudget.Text = applicationBLL.GetPlanSum(lbAppiouid.Text).ToString();//预算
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
            // Builds each check record's text from labels already bound in the item template.
            // Image2 and plCheckOver are not reset here, so any item that isn't the last keeps
            // whatever the template gives it.
            var msg = "";//审核信息
            var lb = (Label)e.Item.FindControl("lbShow");
            var lbCheckerName = (Label)e.Item.FindControl("lbcheckername");//姓名
            var lbCheckCecided = (Label)e.Item.FindControl("lbcheckdecided");//Decided
            var lbCheckNote = (Label)e.Item.FindControl("lbchecknote");//note
            var lbCheckTime = (Label)e.Item.FindControl("lbchecktime");//时间
            var img1 = (Image)e.Item.FindControl("Image1");
            var img2 = (Image)e.Item.FindControl("Image2");
            var pl = (Panel)e.Item.FindControl("plCheckOver");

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
                    // The first item has nothing before it, so it gets no connector.
                    if (e.Item.ItemIndex > 0)
                    {
                        img1.ImageUrl = "/css/images/shixian.png";
                    }
                    // With lbCheckerCount at "3" and every record decided, only item 2 matches 3 -
                    // 1 and gets the closing line and panel.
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
                // unfinished chain has no closing line.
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
                // A transfer is drawn as a finished step: a solid connector, plus the end marker
                // when it is the last item.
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
        /// GridView行创建
        /// </summary>
        /// <param name="sender">参数</param>
        /// <param name="e">参数</param>
        protected void GvAppListRowCreated(object sender, GridViewRowEventArgs e)/*列宽*/
        {
            e.Row.Style.Add("word-break", "overflow-wrap");//代替IE样式white-space:pre-wrap
            // Integer division splits the row evenly. With 6 cells each gets 100 / 6 = 16%, which
            // covers 96%. This applies to every created row, header included.
            var widPercent = 100 / e.Row.Cells.Count;
            for (var i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + widPercent.ToString(mg.Cu()) + "%");
            }
        }
    }
}
