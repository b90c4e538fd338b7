/*
 * When GetShareCheck returns "是", any staff member holding role sees every bid in "待审批" and can
 * decide on one bid or on all ticked rows. If a bid's pending checker is someone else, the session
 * user first sets that checker's entry to "转审" with a note naming the operator, inserts their own
 * pending entry, and then records the decision. The history therefore shows who took over. pnApp
 * and pnApplist swap between list and detail, and lbIouid holds the selected bid id. A non-null
 * StrException from any BLL result is shown in a browser alert.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.Model;
using System.Data;

namespace Web.cg.show.bid
{
    public partial class BidCheck2All : Page
    {
        CG.BLL.CGSystem CgSystemBLL = new CG.BLL.CGSystem();
        CG.BLL.CGBidlist BidListBLL = new CG.BLL.CGBidlist();
        CG.BLL.CGCheck checkBLL = new CG.BLL.CGCheck();
        CG.BLL.CGPermissioncCategories permissioncategoriesBLL = new CG.BLL.CGPermissioncCategories();
        CgClass CgC = new CgClass();
        DataSetInfo dsinfo = new DataSetInfo();
        TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// A new page instance is built for each request, so mg reflects the session only after a
        /// handler in that request assigns it.
        /// </summary>
        Mg mg = new Mg();
        /// <summary>
        /// type is the check-record category passed to checkBLL. role is the permission checked by
        /// ExistStaff.
        /// </summary>
        readonly string type = "竞争性采购";
        readonly string role = "竞争性采购管理";

        protected void Page_Load(object sender, EventArgs e)
        {
            // The checks and the grid build run only on the first request, so the click handlers
            // repeat the permission test through PermitCheckAll.
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }
                mg = (Mg)Session["mg"];

                // ShowCheckAll only queues a client-side alert and redirect. The return below is
                // what stops the server from building the grid when sharing is off.
                ShowCheckAll();
                if (CgSystemBLL.GetShareCheck() != "是")
                {
                    return;
                }
                //权限检查
                if (!permissioncategoriesBLL.ExistStaff(mg.MgId, role))
                {
                    // Staff without role get an alert and a client redirect, and the return skips
                    // GvShow.
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有审批权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                    return;
                }
                GvShow();
            }
        }


        /// <summary>
        /// 一键审核页面权限判断
        /// </summary>
        private void ShowCheckAll()
        {
           
            if (CgSystemBLL.GetShareCheck() != "是")
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有查看权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
            }

        }

        /// <summary>
        /// Needs mg assigned from the session first, which both click handlers do before calling
        /// it. Both conditions must hold, so switching sharing off blocks actions even for holders
        /// of role.
        /// </summary>
        private bool PermitCheckAll()
        {
            return CgSystemBLL.GetShareCheck() == "是" && permissioncategoriesBLL.ExistStaff(mg.MgId, role);
        }
        /// <summary>
        /// 展示记录
        /// </summary>
        private void GvShow()
        {
            // SelectBid is given only the state with no staff id, so the list is not limited to
            // bids assigned to the session user. GridView1 is bound only here.
            pnApp.Visible = true;

            pnApplist.Visible = false;
            dsinfo = BidListBLL.SelectBid("待审批");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
            }
            else
            {
                GridView1.DataSource = dsinfo.Ds;
                GridView1.DataBind();
                if (GridView1.Rows.Count > 0)
                {
                    tb_checdedmore.Visible = true;
                }
                else
                {
                    tb_checdedmore.Visible = false;
                }
            }

        }

        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Cell 1 of the selected row must stay the bid id. It goes into lbIouid for the later
            // detail actions.
            lbIouid.Text = GridView1.Rows[e.NewSelectedIndex].Cells[1].Text;
            dsinfo = BidListBLL.SelectBidList(lbIouid.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
            }
            else
            {
                // When no detail row comes back, the page stays on the list panel.
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    pnApp.Visible = false;
                    pnApplist.Visible = true;
                    DataTable dt = dsinfo.Ds.Tables[0];
                    lbBiaoti.Text = dt.Rows[0]["bidnoticetitle"].ToString();
                    BulletedList1.Items.Clear();
                    if (!string.IsNullOrWhiteSpace(dt.Rows[0]["bidplan"].ToString()))
                    {
                        // '|' separates attachment names, so "a.doc|b.pdf" gives two items, and a
                        // trailing '|' gives a blank one.
                        string[] knzj = dt.Rows[0]["bidplan"].ToString().Trim().Split('|');
                        for (int i = 0; i < knzj.Length; i++)
                        {
                            BulletedList1.Items.Add(knzj[i]);
                        }
                    }
                    lbDepartment.Text = dt.Rows[0]["department"].ToString();
                    ShowCheck();
                }
            }
        }
        /// <summary>
        /// The count is set to "0" before the first bind, so DlCheckItemDataBound marks no entry as
        /// last. The real item count then drives the second bind, which reuses the same DataSource.
        /// Unlike a per-user check, PermitCheckState here gets no user or role, so the form appears
        /// whenever it returns a positive count for this bid in "待审批".
        /// </summary>
        private void ShowCheck()
        {

            lbCheckerCount.Text = "0";
            dlCheck.DataSource = checkBLL.Select(lbIouid.Text, type);
            dlCheck.DataBind();
            lbCheckerCount.Text = dlCheck.Items.Count.ToString();
            dlCheck.DataBind();
            if (checkBLL.PermitCheckState(lbIouid.Text, "待审批", type) > 0)
            {
                tableChecking.Visible = true;
            }
            else
            {
                tableChecking.Visible = false;
            }
        }

        protected void BtTijiaoClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            if (!PermitCheckAll())
            {
                return;
            }
            // The takeover rows are written only when someone other than the session user holds
            // the pending entry. When the user already holds it, only the decision is written.
            string toCheckerId = checkBLL.GetChecker(lbIouid.Text, type, "待审批");
            if (toCheckerId != mg.MgId)
            {
                //原审批人的审批状态设置成转审
                trinfo = checkBLL.Up(lbIouid.Text, toCheckerId, "转审", "由" + mg.MgId + " " + mg.MgName + "操作转审", "待审批", type);
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
                //插入自己的审批状态为待审批
                trinfo = checkBLL.Ins(type, lbIouid.Text, mg.MgId, mg.MgName, "0", "待审批", "");
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
            }
            // Reached in both branches. If Up or Ins failed, the method has already returned and
            // no decision is written.
            AppCheck(lbIouid.Text, rblAudited.SelectedValue, tbChecknote.Text.Trim());
            ShowCheck();
        }

        /// <summary>
        /// Writes one decision under the session user's id. A failure only queues an alert and the
        /// caller carries on.
        /// </summary>
        private void AppCheck(string strAppiouid, string strAudited, string strChecknote)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            trinfo = BidListBLL.UpdateCheck1(strAppiouid, mg.MgId, strAudited, strChecknote);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
            }
        }

        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The previous row colour is saved in the page-level JavaScript variable c and
                // restored on mouseout.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        protected void CheckBox2CheckedChanged(object sender, EventArgs e)
        {
            // Copies the header checkbox state to CheckBox1 in every bound row.
            if (((CheckBox)GridView1.HeaderRow.FindControl("CheckBox2")).Checked)
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = true;
                }
            }
            else
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = false;
                }
            }
        }
        protected void BulletedList1Click(object sender, BulletedListEventArgs e)
        {
            // Passes the bid id in lbIouid and the clicked attachment name to CgC.DownFile.
            CgC.DownFile(lbIouid.Text, BulletedList1.Items[e.Index].Text, Page);
        }
        /// <summary>
        /// 一键审核
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtCheckedClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            if (!PermitCheckAll())
            {
                return;
            }
            // For each ticked row, does the same takeover as the single decision when needed, then
            // applies rblAudited_more with an empty note. A failed Up or Ins alerts and returns,
            // leaving earlier rows decided and the grid not reloaded. A failed AppCheck only
            // alerts, and the loop continues.
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked)
                {
                    string tocheckerid = checkBLL.GetChecker(GridView1.Rows[i].Cells[1].Text, type, "待审批");
                    if (tocheckerid != mg.MgId)
                    {
                        //原审批人的审批状态设置成转审
                        trinfo = checkBLL.Up(GridView1.Rows[i].Cells[1].Text, tocheckerid, "转审", "由" + mg.MgId + " " + mg.MgName + "操作转审", "待审批", type);
                        if (trinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                            return;
                        }
                        //插入自己的审批状态为待审批
                        trinfo = checkBLL.Ins(type, GridView1.Rows[i].Cells[1].Text, mg.MgId, mg.MgName, "0", "待审批", "");
                        if (trinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                            return;
                        }
                    }
                    AppCheck(GridView1.Rows[i].Cells[1].Text, rblAudited_more.SelectedValue, "");

                }
            }
            GvShow();
        }

        /// <summary>
        /// Empties the selection and the history, then rebuilds the list. lbIouid is cleared, so
        /// detail actions need a new selection.
        /// </summary>
        protected void BtBackClick(object sender, EventArgs e)
        {
            pnApp.Visible = true;
            pnApplist.Visible = false;
            lbIouid.Text = "";
            lbBiaoti.Text = "";
            dlCheck.DataSource = null;
            dlCheck.DataBind();
            GvShow();
        }
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division spreads 100% over the cells: 5 cells get width:20% each, while 3
            // cells get 33% each, 99% in all.
            int cwidth = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + cwidth.ToString(mg.Cu()) + "%");
            }
        }
        /// <summary>
        /// Turns the bound labels of each history item into one line of text. Entries after the
        /// first get Image1: shixian.png for decided or transferred states, xuxian.png for pending
        /// ones. A state the switch does not list leaves lbShow empty.
        /// </summary>
        protected void DlCheckItemDataBound(object sender, DataListItemEventArgs e)
        {

            string show = "";
            Label lbShow = (Label)e.Item.FindControl("lbShow");
            Label lbcheckername = (Label)e.Item.FindControl("lbcheckername");
            Label lbcheckdecided = (Label)e.Item.FindControl("lbcheckdecided");
            Label lbchecknote = (Label)e.Item.FindControl("lbchecknote");
            Label lbchecktime = (Label)e.Item.FindControl("lbchecktime");
            Image image1 = (Image)e.Item.FindControl("Image1");
            Image image2 = (Image)e.Item.FindControl("Image2");
            Panel plCheckOver = (Panel)e.Item.FindControl("plCheckOver");
            // Reset first, so a pending last entry shows neither the closing image nor the panel.
            image2.ImageUrl = "";
            plCheckOver.Visible = false;
            switch (lbcheckdecided.Text)
            {
                case "审核通过":
                    show = lbcheckername.Text + "审核通过，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                    {
                        show = show + "审核留言：" + lbchecknote.Text + " ";
                    }

                    show = show + "审核时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        image1.ImageUrl = "/css/images/shixian.png";
                    }

                    // The last entry is at index count minus one, so a count of 2 marks index 1.
                    // During the first bind the count is "0", so no item matches.
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
                case "审批通过":
                    show = lbcheckername.Text + "审批通过，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                    {
                        show = show + "审批留言：" + lbchecknote.Text + " ";
                    }

                    show = show + "审批时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        image1.ImageUrl = "/css/images/shixian.png";
                    }

                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
                // Pending states never set Image2 or plCheckOver, even on the last entry.
                case "待审核":
                    show = "等待" + lbcheckername.Text + "审核";
                    if (e.Item.ItemIndex > 0)
                    {
                        image1.ImageUrl = "/css/images/xuxian.png";
                    }
                    break;
                case "待审批":
                    show = "等待" + lbcheckername.Text + "审批";
                    if (e.Item.ItemIndex > 0)
                    {
                        image1.ImageUrl = "/css/images/xuxian.png";
                    }
                    break;
                case "审核未通过":
                    show = lbcheckername.Text + "审核未通过，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                    {
                        show = show + "审核留言：" + lbchecknote.Text + " ";
                    }
                    show = show + "审核时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        image1.ImageUrl = "/css/images/shixian.png";
                    }
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
                case "审批未通过":
                    show = lbcheckername.Text + "审批未通过，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                    {
                        show = show + "审批留言：" + lbchecknote.Text + " ";
                    }
                    show = show + "审批时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        image1.ImageUrl = "/css/images/shixian.png";
                    }

                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
                // Takeovers written by the handlers above appear here with their "由… 操作转审" note,
                // and they close the chain when last.
                case "转审":
                    show = lbcheckername.Text + "：转审，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                    {
                        show = show + "说明：" + lbchecknote.Text + " ";
                    }
                    show = show + "操作时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        image1.ImageUrl = "/css/images/shixian.png";
                    }
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
            }
            lbShow.Text = show;
        }
    }
}
