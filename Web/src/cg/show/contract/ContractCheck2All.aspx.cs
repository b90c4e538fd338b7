/*
 * Shows the contracts waiting for approval, lets the user open one to see its details and approval
 * trail and record a decision, or tick several rows and decide them together. A user gets in only
 * when CgSystemBLL.GetShareCheck() returns "是" and ExistStaff confirms the "合同管理" role, and both
 * postback write handlers check this again before changing anything. Before a decision is stored,
 * if the pending checker is someone else, that pending record is marked "转审" and a new pending
 * record is added for the current user. Only then does AppCheck pass the decision to
 * ContractBLL.UpCheck1. The label lbIouid carries the opened contract id between postbacks, and
 * lbCheckerCount carries the trail length into the trail item handler.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.cg.show.contract {

    /// <summary>
    /// 类说明：合同审批
    /// </summary>
    public partial class ContractCheck2All : Page {

        private readonly LSPublic LsPublicBLL = new LSPublic();//公共函数
        private readonly CgClass CgC = new CgClass();//公共函数
        private readonly CG.BLL.CGSystem CgSystemBLL = new CG.BLL.CGSystem();
        private readonly CG.BLL.CGContract ContractBLL = new CG.BLL.CGContract();
        private readonly CG.BLL.CGCheck CheckBLL = new CG.BLL.CGCheck();
        private readonly CG.BLL.CGPermissioncCategories PermissionCategoriesBLL = new CG.BLL.CGPermissioncCategories();
        /// <summary>
        /// dsinfo, trinfo and mg are reassigned by each handler that uses them and hold nothing
        /// from one request to the next.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        private TransitInfo trinfo = new TransitInfo();
        private Mg mg = new Mg();
        /// <summary>
        /// Passed as the form type to every CheckBLL call, so trail and pending-checker lookups
        /// only cover contract records.
        /// </summary>
        private readonly string type = "合同";
        /// <summary>
        /// Role name that ExistStaff must confirm for the session user before the list is shown or
        /// any decision is written.
        /// </summary>
        private readonly string role = "合同管理";

        protected void Page_Load(object sender, EventArgs e) {
            if (!Page.IsPostBack) {
                if (Session["mg"] == null) {
                    // Response.Redirect(url) ends the request, so the cast below only runs when a
                    // session user exists.
                    Response.Redirect("/Default.aspx");
                }
                mg = (Mg)Session["mg"];
                // Registers an alert and redirect script when sharing is off, but does not stop
                // this method. Both scripts use the same type and empty key, so if that one is
                // registered, the role alert below is ignored by ClientScriptManager.
                ShowCheckAll();//判断是否被设置了只显示自己的申请
                if (!PermissionCategoriesBLL.ExistStaff(mg.MgId, role)) {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有审批权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                } else if (string.Equals(CgSystemBLL.GetShareCheck(), "是", StringComparison.Ordinal)) {
                    // The grid is filled only when the role check passes and sharing is on, which
                    // is the same pair of conditions the write handlers recheck.
                    GvShow();
                }
            }
        }

        #region 判断是否被设置了只显示自己的申请
        private void ShowCheckAll() {
            if (!string.Equals(CgSystemBLL.GetShareCheck(), "是", StringComparison.Ordinal)) {
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有查看权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
            }
        }

        #endregion

        #region 显示待审批合同
        /// <summary>
        /// Switches back to the list panel and binds every contract whose state is "待审批". On a
        /// returned exception message it alerts and returns, leaving the grid as it was.
        /// </summary>
        private void GvShow() {
            pnApp.Visible = true;
            pnApplist.Visible = false;
            dsinfo = ContractBLL.SelectContract("待审批");

            if (dsinfo.StrException != null) {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();

            if (GridView1.Rows.Count > 0) {
                // The batch approval table is offered only when there is at least one row to tick.
                tb_checdedmore.Visible = true;
            } else {
                tb_checdedmore.Visible = false;
            }
        }
        #endregion

        #region 获取选定的合同
        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e) {
            // Cell 1 of the row holds the contract id. Keeping it in lbIouid lets the later
            // postbacks for submit, file download and trail refresh read it without the grid.
            lbIouid.Text = GridView1.Rows[e.NewSelectedIndex].Cells[1].Text;
            DataTable dt = ContractBLL.Select(lbIouid.Text);
            if (dt.Rows.Count > 0) {
                pnApp.Visible = false;
                pnApplist.Visible = true;
                lbCompany.Text = dt.Rows[0]["company"].ToString();
                lbPrice.Text = dt.Rows[0]["price"].ToString();
                // The price label text, not the raw column value, is passed to NumtoChinese, so
                // both labels show the same figure.
                lbNumChinese.Text = LsPublicBLL.NumtoChinese(lbPrice.Text);
                lbBiaoti.Text = dt.Rows[0]["conname"].ToString();

                BulletedList1.Items.Clear();
                // contractplan holds file names joined by '|'. For example "a.doc|b.pdf" gives two
                // list items, while an empty or whitespace value gives none. The Trim only removes
                // spaces at the two ends.
                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["contractplan"].ToString())) {
                    string[] strPlan = dt.Rows[0]["contractplan"].ToString().Trim().Split('|');
                    for (int i = 0; i < strPlan.Length; i++) {
                        BulletedList1.Items.Add(strPlan[i]);
                    }
                }

                lbDepartment.Text = dt.Rows[0]["department"].ToString();
                // Runs only when the contract row was found, so an unknown id leaves the list
                // panel showing.
                ShowCheck();
            }
        }
        #endregion

        #region 显示表单审批轨迹
        private void ShowCheck() {
            // The trail is bound twice. In the first bind lbCheckerCount is "0", so the last-item
            // test in DlCheckItemDataBound compares against -1 and marks nothing. For example,
            // with 3 records the count becomes "3" and the second bind marks item 2 as the end.
            lbCheckerCount.Text = "0";
            dlCheck.DataSource = CheckBLL.Select(lbIouid.Text, type);
            dlCheck.DataBind();
            lbCheckerCount.Text = dlCheck.Items.Count.ToString();
            dlCheck.DataBind();
            //如果还没有审核过，就显示“选择意见”和“留言及提交”的板块
            if (CheckBLL.PermitCheckState(lbIouid.Text, "待审批", type) > 0) {
                // The decision controls are shown only while PermitCheckState reports at least one
                // "待审批" contract record for this id.
                tableChecking.Visible = true;
            } else {
                tableChecking.Visible = false;
            }
        }
        #endregion

        #region 提交合同申请
        //提交表单
        protected void BtTijiaoClick(object sender, EventArgs e) {
            // A postback skips the first-load checks in Page_Load, so the session and both
            // permissions are checked again here. A failed permission check returns without any
            // message.
            if (Session["mg"] == null) {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            if (!string.Equals(CgSystemBLL.GetShareCheck(), "是", StringComparison.Ordinal) || !PermissionCategoriesBLL.ExistStaff(mg.MgId, role)) {
                return;
            }

            // GetChecker gives the id of the pending checker. When it differs from the current
            // user, the record is forwarded so that the decision is stored against the current
            // user.
            string strChecker = CheckBLL.GetChecker(lbIouid.Text, type, "待审批");
            if (!string.Equals(strChecker, mg.MgId, StringComparison.Ordinal)) {
                // Marks that checker's pending record as "转审", with a note naming the acting
                // user's id and name.
                trinfo = CheckBLL.Up(lbIouid.Text, strChecker, "转审", "由" + mg.MgId + " " + mg.MgName + "操作转审",
                    "待审批", type);
                if (trinfo.StrException != null) {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
                // Adds a new pending record under the current user. Each step returns on an
                // exception message, so AppCheck is reached only after both steps succeed.
                trinfo = CheckBLL.Ins(type, lbIouid.Text, mg.MgId, mg.MgName, "0", "待审批", "");
                if (trinfo.StrException != null) {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
            }
            // Stores the decision chosen in rblAudited with the trimmed note, then ShowCheck
            // rebinds the trail and works out again whether the decision controls should stay
            // visible.
            AppCheck(lbIouid.Text, rblAudited.SelectedValue, tbChecknote.Text.Trim());
            ShowCheck();
        }

        //审批此合同
        private void AppCheck(string strAppiouid, string strAudited, string strChecknote) {
            // The session user is read again here so that the id given to UpCheck1 is the current
            // session user's id. This is also true when the call comes from the batch loop.
            if (Session["mg"] == null) {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];

            trinfo = ContractBLL.UpCheck1(strAppiouid, mg.MgId, strAudited, strChecknote);
            if (trinfo.StrException != null) {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
            }
        }
        #endregion

        #region 用鼠标移动到GridView显示行
        /// <summary>
        /// Only data rows get the hover script. The row's original background is saved in the
        /// browser global c on mouseover and put back on mouseout.
        /// </summary>
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e) {
            if (e.Row.RowType == DataControlRowType.DataRow) {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }            
        }
        #endregion

        #region 一键全选
        protected void CheckBox2CheckedChanged(object sender, EventArgs e) {
            // The header checkbox decides the state. Every row's CheckBox1 is set to match it, so
            // ticking or clearing the header overrides any row the user changed.
            CheckBox chkAll = (CheckBox)GridView1.HeaderRow.FindControl("CheckBox2"); //检查标题是否被选中。
            if (chkAll.Checked) {
                for (int i = 0; i < GridView1.Rows.Count; i++) {
                    CheckBox chk = (CheckBox)GridView1.Rows[i].FindControl("CheckBox1");
                    chk.Checked = true;
                }
            } else {
                for (int i = 0; i < GridView1.Rows.Count; i++) {
                    CheckBox chk = (CheckBox)GridView1.Rows[i].FindControl("CheckBox1");
                    chk.Checked = false;
                }
            }
        }
        #endregion

        #region 下载合同计划文件
        protected void BulletedList1Click(object sender, BulletedListEventArgs e) {
            // e.Index picks the clicked plan file name. It is passed with the contract id kept in
            // lbIouid.
            CgC.DownFile(lbIouid.Text, BulletedList1.Items[e.Index].Text, Page);
        }
        #endregion

        #region 批量审批
        protected void BtCheckedClick(object sender, EventArgs e) {
            // The same session and permission checks as BtTijiaoClick, because this handler also
            // writes decisions.
            if (Session["mg"] == null) {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            if (!string.Equals(CgSystemBLL.GetShareCheck(), "是", StringComparison.Ordinal) || !PermissionCategoriesBLL.ExistStaff(mg.MgId, role)) {
                return;
            }

            for (int i = 0; i < GridView1.Rows.Count; i++) {
                CheckBox chk = (CheckBox)GridView1.Rows[i].FindControl("CheckBox1");
                if (chk.Checked) {
                    // Each ticked row goes through the same forward-then-decide steps as a single
                    // submit, using the id in cell 1 and an empty note.
                    string strChecker = CheckBLL.GetChecker(GridView1.Rows[i].Cells[1].Text, type, "待审批");
                    if (!string.Equals(strChecker, mg.MgId, StringComparison.Ordinal)) {
                        trinfo = CheckBLL.Up(GridView1.Rows[i].Cells[1].Text, strChecker, "转审", "由" + mg.MgId + " " + mg.MgName + "操作转审", "待审批",
                            type);
                        if (trinfo.StrException != null) {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                            // An exception stops the whole batch: earlier rows are already
                            // decided, later rows are skipped, and the grid is not reloaded.
                            return;
                        }
                        trinfo = CheckBLL.Ins(type, GridView1.Rows[i].Cells[1].Text, mg.MgId, mg.MgName, "0", "待审批", "");
                        if (trinfo.StrException != null) {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                            return;
                        }
                    }
                    // AppCheck only alerts on failure, so its errors do not stop the loop. All
                    // rows share the one decision chosen in rblAudited_more.
                    AppCheck(GridView1.Rows[i].Cells[1].Text, rblAudited_more.SelectedValue, "");
                }
            }
            // Reloads the "待审批" list so that it matches the stored states after the batch.
            GvShow();
        }
        #endregion

        #region 返回
        /// <summary>
        /// Returns from the detail panel to the list, clearing the contract labels and the trail so
        /// that the next opened contract starts empty.
        /// </summary>
        protected void BtBackClick(object sender, EventArgs e) {
            pnApp.Visible = true;
            pnApplist.Visible = false;
            lbIouid.Text = "";
            lbCompany.Text = "";
            lbPrice.Text = "";
            lbNumChinese.Text = "";
            lbBiaoti.Text = "";
            dlCheck.DataSource = null;
            dlCheck.DataBind();
            GvShow();
        }
        #endregion

        #region 显示审核轨迹
        /// <summary>
        /// Builds one sentence per trail record from the labels bound in the item template,
        /// choosing wording and images from the decision text. Text that matches no case leaves
        /// lbShow empty.
        /// </summary>
        protected void DlCheckItemDataBound(object sender, DataListItemEventArgs e) {
            string strcontent = "";
            Label lbShow = (Label)e.Item.FindControl("lbShow");
            Label lbcheckername = (Label)e.Item.FindControl("lbcheckername");
            Label lbcheckdecided = (Label)e.Item.FindControl("lbcheckdecided");
            Label lbchecknote = (Label)e.Item.FindControl("lbchecknote");
            Label lbchecktime = (Label)e.Item.FindControl("lbchecktime");
            Image image1 = (Image)e.Item.FindControl("Image1");
            Image image2 = (Image)e.Item.FindControl("Image2");
            Panel plCheckOver = (Panel)e.Item.FindControl("plCheckOver");
            // Defaults for every item: no end image and no end panel. Only a finished or forwarded
            // decision on the last item turns them on.
            image2.ImageUrl = "";
            plCheckOver.Visible = false;

            // Finished and "转审" items get one connector image, while pending items get the other.
            // The connector is never set on item 0. A note is added only when it is not blank; for
            // example "<name>审核通过，审核留言：ok 审核时间：<time>".
            switch (lbcheckdecided.Text) {
                case "审核通过":
                    strcontent = lbcheckername.Text + "审核通过，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text)) {
                        strcontent = strcontent + "审核留言：" + lbchecknote.Text + " ";
                    }
                    strcontent = strcontent + "审核时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0) {
                        image1.ImageUrl = "/css/images/shixian.png";
                    }
                    // The last item is the one whose index equals lbCheckerCount minus 1. This is
                    // why ShowCheck sets the count before it binds a second time.
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1) {
                        image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
                case "审批通过":
                    strcontent = lbcheckername.Text + "审批通过，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text)) {
                        strcontent = strcontent + "审批留言：" + lbchecknote.Text + " ";
                    }
                    strcontent = strcontent + "审批时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0) {
                        image1.ImageUrl = "/css/images/shixian.png";
                    }
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1) {
                        image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
                case "待审核":
                    // Pending items never set the end image or panel, even when they are the last
                    // item.
                    strcontent = "等待" + lbcheckername.Text + "审核";
                    if (e.Item.ItemIndex > 0) {
                        image1.ImageUrl = "/css/images/xuxian.png";
                    }
                    break;
                case "待审批":
                    strcontent = "等待" + lbcheckername.Text + "审批";
                    if (e.Item.ItemIndex > 0) {
                        image1.ImageUrl = "/css/images/xuxian.png";
                    }
                    break;
                case "审核未通过":
                    strcontent = lbcheckername.Text + "审核未通过，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text)) {
                        strcontent = strcontent + "审核留言：" + lbchecknote.Text + " ";
                    }
                    strcontent = strcontent + "审核时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0) {
                        image1.ImageUrl = "/css/images/shixian.png";
                    }
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1) {
                        image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
                case "审批未通过":
                    strcontent = lbcheckername.Text + "审批未通过，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text)) {
                        strcontent = strcontent + "审批留言：" + lbchecknote.Text + " ";
                    }
                    strcontent = strcontent + "审批时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0) {
                        image1.ImageUrl = "/css/images/shixian.png";
                    }
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1) {
                        image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
                case "转审":
                    strcontent = lbcheckername.Text + "：转审，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text)) {
                        strcontent = strcontent + "说明：" + lbchecknote.Text + " ";
                    }
                    strcontent = strcontent + "操作时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0) {
                        image1.ImageUrl = "/css/images/shixian.png";
                    }
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1) {
                        image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
            }
            lbShow.Text = strcontent;
        }
        #endregion

        #region 重设GridView样式
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e) {
            // Column 6 is hidden in every row type, including the header, so the grid needs at
            // least seven columns.
            e.Row.Cells[6].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            //使得每一列所占宽度都相同
            int width = 100 / e.Row.Cells.Count;
            // The width is 100 divided by the cell count using integer division, with the hidden
            // cell counted. For example, 8 cells give 12% each, so the 7 visible cells fill 84%.
            for (int i = 0; i < e.Row.Cells.Count; i++) {
                e.Row.Cells[i].Attributes.Add("style", "width:" + width.ToString(mg.Cu()) + "%");
            }
        }
        #endregion
    }
}
