/*
 * Shows an approver every pending purchase application, not only those assigned to them, and lets
 * them decide on one by taking over its pending step. The page is usable only when GetShareCheck
 * returns '是' and the user passes the role check; Page_Load tests both before GvShow lists all
 * '待审批' applications. Opening a row fills lbAppiouid and the detail panel, and later postbacks for
 * submit, download and refresh read that id. On submit, if someone else holds the pending step,
 * their step is recorded as '转审' and a pending record is added for the current user before the
 * decision is saved and the trail redrawn.
 */
using System;
using System.Web.UI.WebControls;

namespace Web.m.cg.application {
    public class ApplicationCheck2All : System.Web.UI.Page {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm fom;
        protected HyperLink HyperLink3;
        protected HyperLink HyperLink1;
        protected DataList dlShow;
        protected Panel plList;
        protected Label lbAppiouid;
        protected Button btBack;
        protected Label lbTitle;
        protected Label lbBudget;
        protected Label lbStaffid;
        protected Label lbStaff;
        protected Label lbDepartment;
        protected Label lbApplicationdate;
        protected Label lbState;
        protected Label lbFujian;
        protected BulletedList BulletedList1;
        protected DataList dlList;
        protected Label lbCheckTitle;
        protected Label lbCheckerCount;
        protected DataList dlCheck;
        protected System.Web.UI.HtmlControls.HtmlTable tableChecking;
        protected RadioButtonList rblAudited;
        protected TextBox tbChecknote;
        protected Button btTijiao;
        readonly CgClass cgClass = new CgClass();
        readonly CG.BLL.CGSystem CgSystemBLL = new CG.BLL.CGSystem();
        readonly CG.BLL.CGPermissioncCategories permissioncategoriesBLL = new CG.BLL.CGPermissioncCategories();
        readonly CG.BLL.CGApplication applicationBLL = new CG.BLL.CGApplication();
        /// <summary>
        /// dsinfo and trinfo hold the last query or update result; a non-null StrException is shown
        /// in an alert and ends the current step.
        /// </summary>
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        readonly CG.BLL.CGCheck checkBLL = new CG.BLL.CGCheck();
        readonly LsClass LsC = new LsClass();
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        /// <summary>
        /// role is the permission category checked by ExistStaff; type tags the application kind in
        /// every check-record and application call.
        /// </summary>
        readonly string role = "申请管理";
        readonly string type = "申请";
        protected void Page_Load(object sender, EventArgs e) {
            // The checks and listing run only on the first request; postbacks are handled by the
            // event methods, which repeat the checks they need.
            if (!Page.IsPostBack) {
                if (Session["mg"] == null)
                    Response.Redirect("/m/Default.aspx");
                mg = (GARTATRO.Model.Mg)Session["mg"];
                // When sharing is off, ShowCheckAll alerts and redirects to Application.aspx, and
                // the return keeps the list from loading; the role check runs only when sharing is
                // on.
                if (CgSystemBLL.GetShareCheck() != "是") { ShowCheckAll(); return; }
                // Users lacking the role are sent back to Application.aspx with an alert, and the
                // list is not loaded.
                if (!permissioncategoriesBLL.ExistStaff(mg.MgId, role)) {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有审批权限。');window.location.href='Application.aspx'</script>");
                    return;
                }
                GvShow();
            }
        }
        /// <summary>
        /// 显示订单
        /// </summary>
        private void GvShow() {
            dlShow.Visible = true;
            plList.Visible = false;
            // This overload takes no user id, so the list holds every application in '待审批' state,
            // whoever is assigned to it.
            dsinfo = applicationBLL.SelectApplicationApping("待审批");
            if (dsinfo.StrException != null) {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            dlShow.DataSource = dsinfo.Ds;
            dlShow.DataBind();
            // A count of zero after binding means the query returned no rows, and an alert says
            // there is nothing to approve.
            if (dlShow.Items.Count == 0)
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('暂时没有需要审批的采购申请。')</script>");
        }
        /// <summary>
        /// 订单选择
        /// </summary>
        protected void DlShowItemCommand(object source, DataListCommandEventArgs e) {
            // The clicked row's label supplies the application id; keeping it in lbAppiouid lets
            // later postbacks know which application is open.
            lbAppiouid.Text = ((Label)e.Item.FindControl("lbAppiouid")).Text;
            dsinfo = applicationBLL.SelectApplicationAppIouid(lbAppiouid.Text);
            if (dsinfo.StrException != null) {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // Only the first returned row fills the detail labels; with no rows the list view
            // stays as it is.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0) {
                dlShow.Visible = false;
                plList.Visible = true;
                lbStaffid.Text = dsinfo.Ds.Tables[0].Rows[0]["staffid"].ToString();
                lbStaff.Text = dsinfo.Ds.Tables[0].Rows[0]["staff"].ToString();
                lbDepartment.Text = dsinfo.Ds.Tables[0].Rows[0]["department"].ToString();
                lbApplicationdate.Text = dsinfo.Ds.Tables[0].Rows[0]["applicationdate"].ToString();
                lbState.Text = dsinfo.Ds.Tables[0].Rows[0]["state"].ToString();
                lbTitle.Text = dsinfo.Ds.Tables[0].Rows[0]["title"].ToString();
                BulletedList1.Items.Clear();
                if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["attachment"].ToString())) {
                    lbFujian.Visible = true;
                    // The attachment string is trimmed and split on '|', so 'a.pdf|b.xls' gives
                    // two list items whose texts are later used as download file names.
                    string[] fjs = dsinfo.Ds.Tables[0].Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < fjs.Length; i++) {
                        BulletedList1.Items.Add(fjs[i]);
                    }
                } else {
                    lbFujian.Visible = false;
                }
                ShowAppList();
                ShowCheck();
            }
        }
        /// <summary>
        /// 是否有查看审批状态的权利
        /// </summary>
        private void ShowCheckAll() {
            // Registers the alert and redirect only for a setting other than '是'; Page_Load calls
            // it just in that case, so this repeats the caller's test.
            if (CgSystemBLL.GetShareCheck() != "是")
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有查看权限。');window.location.href='Application.aspx'</script>");
        }
        /// <summary>
        /// 提交
        /// </summary>
        protected void BtTijiaoClick(object sender, EventArgs e) {
            if (Session["mg"] == null)
                Response.Redirect("/m/Default.aspx");
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Both conditions are tested again on every submit because postbacks skip Page_Load's
            // checks; failing either returns with nothing saved and no refresh.
            if (CgSystemBLL.GetShareCheck() != "是" || !permissioncategoriesBLL.ExistStaff(mg.MgId, role))
                return;
            // chk is the MgId that GetChecker returns for this application's '待审批' step of this
            // kind.
            string chk = checkBLL.GetChecker(lbAppiouid.Text, type, "待审批");
            // When the current user is not that checker, the step is handed over first: Up is
            // called for chk with '转审' and a note naming this user's id and name, then Ins adds a
            // '待审批' record for this user with "0" and an empty note. Either failure alerts and
            // returns before AppCheck, so no decision is saved after a failed handover.
            if (chk != mg.MgId) {
                trinfo = checkBLL.Up(lbAppiouid.Text, chk, "转审", "由" + mg.MgId + " " + mg.MgName + "操作转审", "待审批", type);
                if (trinfo.StrException != null) {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
                trinfo = checkBLL.Ins(type, lbAppiouid.Text, mg.MgId, mg.MgName, "0", "待审批", "");
                if (trinfo.StrException != null) {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
            }
            // Reached directly when the user already holds the step, or after the handover; both
            // paths save through the same UpdateAppCheck1 call.
            AppCheck(lbAppiouid.Text, rblAudited.SelectedValue, tbChecknote.Text.Trim());
            ShowCheck();
        }
        /// <summary>
        /// 审批状态显示
        /// </summary>
        private void ShowCheck() {
            // Bound twice so lbCheckerCount holds the real row count during the second pass; with
            // 4 records only ItemIndex 3 is then treated as the last row.
            dlCheck.DataSource = checkBLL.Select(lbAppiouid.Text, type);
            lbCheckerCount.Text = "0";
            dlCheck.DataBind();
            lbCheckerCount.Text = dlCheck.Items.Count.ToString();
            dlCheck.DataBind();
            // This overload takes no role, user or department, so the form is shown whenever
            // PermitCheckState returns a positive count for the application's pending state.
            if (checkBLL.PermitCheckState(lbAppiouid.Text, "待审批", type) > 0)
                tableChecking.Visible = true;
            else
                tableChecking.Visible = false;
        }
        /// <summary>
        /// 审批操作
        /// </summary>
        private void AppCheck(string strAppiouid, string strAudited, string strChecknote) {
            if (Session["mg"] == null)
                Response.Redirect("/m/Default.aspx");
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // The selected radio value is the decision and the trimmed note is stored with it; an
            // error is alerted and ends the call.
            trinfo = applicationBLL.UpdateAppCheck1(strAppiouid, mg.MgId, strAudited, strChecknote);
            if (trinfo.StrException != null) {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
        }
        /// <summary>
        /// 文件下载
        /// </summary>
        protected void BulletedList1Click(object sender, BulletedListEventArgs e) {
            // Uses the open application's folder from GetCgPath and the clicked item's text as
            // file name, so it depends on lbAppiouid still holding an id.
            LsC.DownFile(cgClass.GetCgPath(lbAppiouid.Text), BulletedList1.Items[e.Index].Text, this.Page);
        }
        /// <summary>
        /// 返回
        /// </summary>
        protected void BtBackClick(object sender, EventArgs e) {
            // Clears the open application and its bound lists, then reloads the full pending list,
            // leaving no id for a submit until a row is chosen again.
            dlShow.Visible = true;
            plList.Visible = false;
            lbAppiouid.Text = "";
            lbStaffid.Text = "";
            lbApplicationdate.Text = "";
            lbTitle.Text = "";
            tbChecknote.Text = "";
            dlCheck.DataSource = null;
            dlCheck.DataBind();
            dlList.DataSource = null;
            dlList.DataBind();
            GvShow();
        }
        /// <summary>
        /// 申请具体物品
        /// </summary>
        private void ShowAppList() {
            // Budget text comes from GetPlanSum and the item lines from SelectAppList, both keyed
            // by the open application's id.
            lbBudget.Text = applicationBLL.GetPlanSum(lbAppiouid.Text).ToString();
            dlList.DataSource = applicationBLL.SelectAppList(lbAppiouid.Text);
            dlList.DataBind();
        }
        /// <summary>
        /// 审批状态显示函数处理
        /// </summary>
        protected void DlCheckItemDataBound(object sender, DataListItemEventArgs e) {
            string strMsg = "";
            Label lb = (Label)e.Item.FindControl("lbShow");
            Label lbcheckername = (Label)e.Item.FindControl("lbcheckername");
            Label lbcheckdecided = (Label)e.Item.FindControl("lbcheckdecided");
            Label lbchecknote = (Label)e.Item.FindControl("lbchecknote");
            Label lbchecktime = (Label)e.Item.FindControl("lbchecktime");
            Image lineImage = (Image)e.Item.FindControl("Image1");
            Image flowImage = (Image)e.Item.FindControl("Image2");
            Panel plCheckOver = (Panel)e.Item.FindControl("plCheckOver");
            // Each row starts without a flow image or end panel; only a finished decision on the
            // last row shows them.
            flowImage.ImageUrl = "";
            plCheckOver.Visible = false;
            // Finished decisions build name, optional note and time with a solid line; waiting
            // states ('待审核', '待审批') name who is awaited with a dashed line; any other text leaves
            // the message empty.
            switch (lbcheckdecided.Text) {
                case "审核通过":
                    strMsg = lbcheckername.Text + "审核通过，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                        strMsg = strMsg + "审核留言：" + lbchecknote.Text + " ";
                    strMsg = strMsg + "审核时间：" + lbchecktime.Text;
                    // Only rows after the first get a connecting line image.
                    if (e.Item.ItemIndex > 0)
                        lineImage.ImageUrl = "/css/images/shixian.png";
                    // Matches only the last row of the second bind, because lbCheckerCount is "0"
                    // during the first bind, which makes the target index -1.
                    if (e.Item.ItemIndex == (Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)) {
                        flowImage.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
                case "审批通过":
                    strMsg = lbcheckername.Text + "审批通过，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                        strMsg = strMsg + "审批留言：" + lbchecknote.Text + " ";
                    strMsg = strMsg + "审批时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0)
                        lineImage.ImageUrl = "/css/images/shixian.png";
                    if (e.Item.ItemIndex == (Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)) {
                        flowImage.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
                case "待审核":
                    strMsg = "等待" + lbcheckername.Text + "审核";
                    if (e.Item.ItemIndex > 0)
                        lineImage.ImageUrl = "/css/images/xuxian.png";
                    break;
                case "待审批":
                    strMsg = "等待" + lbcheckername.Text + "审批";
                    if (e.Item.ItemIndex > 0)
                        lineImage.ImageUrl = "/css/images/xuxian.png";
                    break;
                case "审核未通过":
                    strMsg = lbcheckername.Text + "审核未通过，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                        strMsg = strMsg + "审核留言：" + lbchecknote.Text + " ";
                    strMsg = strMsg + "审核时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0)
                        lineImage.ImageUrl = "/css/images/shixian.png";
                    if (e.Item.ItemIndex == (Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)) {
                        flowImage.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
                case "审批未通过":
                    strMsg = lbcheckername.Text + "审批未通过，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                        strMsg = strMsg + "审批留言：" + lbchecknote.Text + " ";
                    strMsg = strMsg + "审批时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0)
                        lineImage.ImageUrl = "/css/images/shixian.png";
                    if (e.Item.ItemIndex == (Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)) {
                        flowImage.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
                case "转审":
                    strMsg = lbcheckername.Text + "：转审，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                        strMsg = strMsg + "说明：" + lbchecknote.Text + " ";
                    strMsg = strMsg + "操作时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0)
                        lineImage.ImageUrl = "/css/images/shixian.png";
                    if (e.Item.ItemIndex == (Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)) {
                        flowImage.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
            }
            // lbShow receives the built message, which is empty when the decision text matches no
            // case.
            lb.Text = strMsg;
        }
    }
}
