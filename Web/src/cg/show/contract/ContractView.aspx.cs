/*
 * Shows one contract read-only, chosen by the iouid query-string value, filling every label from
 * the first row that ContractBLL.Select returns. It also lists the plan and attachment file names
 * and renders the approval trail. All of this happens only on the first load; with no iouid or no
 * matching row, the labels keep their markup values. Attachment clicks download through
 * CgC.DownFile using the same query-string id, so each postback must keep iouid in the URL. The
 * trail wording and images follow the same rules as the approval page.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.cg.show.contract {

    /// <summary>
    /// 类说明：合同查看
    /// </summary>
    public partial class ContractView : Page {
        private readonly LSPublic LSPublicBLL = new LSPublic();//公共函数
        /// <summary>
        /// mg is never loaded from the session here; it is used only for mg.Cu() in the count
        /// conversion of the trail handler.
        /// </summary>
        private readonly Mg mg = new Mg();
        private readonly CgClass CgC = new CgClass();
        private readonly CG.BLL.CGContract ContractBLL = new CG.BLL.CGContract();
        readonly CG.BLL.CGCheck CheckBLL = new CG.BLL.CGCheck();

        protected void Page_Load(object sender, EventArgs e) {
            if (!Page.IsPostBack) {
                if (Session["mg"] == null) {
                    // Response.Redirect(url) ends the request, so ViewBid only runs when a session
                    // user exists.
                    Response.Redirect("/Default.aspx");
                }
                ViewBid();
            }
        }

        #region 查询合同
        private void ViewBid() {//查看合同
            if (Request.QueryString["iouid"] != null) {
                DataTable dt = ContractBLL.Select(Request.QueryString["iouid"]);
                if (dt.Rows.Count > 0) {
                    lbid.Text = dt.Rows[0]["conid"].ToString();
                    lbTitle.Text = dt.Rows[0]["conname"].ToString();
                    // The column value is joined as an object, so a database null adds nothing and
                    // the label shows only "合同信息".
                    lbTitle1.Text = dt.Rows[0]["conname"] + "合同信息";
                    lbOtherid.Text = dt.Rows[0]["conotherid"].ToString();
                    lbCompany.Text = dt.Rows[0]["company"].ToString();
                    lbLiaison.Text = dt.Rows[0]["liaison"].ToString();
                    lbConsigner.Text = dt.Rows[0]["consigner"].ToString();
                    lbAddress.Text = dt.Rows[0]["address"].ToString();
                    lbTel.Text = dt.Rows[0]["tel"].ToString();
                    lbEmail.Text = dt.Rows[0]["email"].ToString();
                    lbDepositbank.Text = dt.Rows[0]["depositbank"].ToString();
                    lbBankaccount.Text = dt.Rows[0]["bankaccount"].ToString();
                    lbBusinesslicense.Text = dt.Rows[0]["businesslicense"].ToString();
                    blPlan.Items.Clear();
                    // Plan and attachment columns hold names joined by '|'. For example
                    // "x.pdf|y.doc" gives two items, while a blank value gives an empty list.
                    if (!string.IsNullOrWhiteSpace(dt.Rows[0]["contractplan"].ToString())) {
                        string[] strPlan = dt.Rows[0]["contractplan"].ToString().Trim().Split('|');
                        for (int i = 0; i < strPlan.Length; i++) {
                            blPlan.Items.Add(strPlan[i]);
                        }
                    }
                    blFujian.Items.Clear();
                    if (!string.IsNullOrWhiteSpace(dt.Rows[0]["attachment"].ToString())) {
                        string[] strAttachment = dt.Rows[0]["attachment"].ToString().Trim().Split('|');
                        for (int i = 0; i < strAttachment.Length; i++) {
                            blFujian.Items.Add(strAttachment[i]);
                        }
                    }
                    lbPrice.Text = dt.Rows[0]["price"].ToString();
                    lbNumChinese.Text = LSPublicBLL.NumtoChinese(lbPrice.Text);
                    lbSignname.Text = dt.Rows[0]["signname"].ToString();
                    lbSigndate.Text = dt.Rows[0]["signdate"].ToString();
                    lbEnddate.Text = dt.Rows[0]["enddate"].ToString();
                    lbState.Text = dt.Rows[0]["state"].ToString();
                    lbManager.Text = dt.Rows[0]["managerid"].ToString();
                    lbManagername.Text = dt.Rows[0]["managername"].ToString();
                    lbManagertime.Text = dt.Rows[0]["managerdate"].ToString();
                    lbCheckState.Text = dt.Rows[0]["checkstate"].ToString();
                    LbAudit.Text = dt.Rows[0]["audit"].ToString();
                    // The trail is bound twice. The first bind runs with a count of "0", so no
                    // item matches the last-item test (index equal to -1). After lbCheckerCount
                    // takes the real item count, the second bind marks the true last record.
                    dlCheck.DataSource = CheckBLL.Select(Request.QueryString["iouid"], "合同");
                    lbCheckerCount.Text = "0";
                    dlCheck.DataBind();
                    lbCheckerCount.Text = dlCheck.Items.Count.ToString();
                    dlCheck.DataBind();
                }
            }
        }
        #endregion

        #region 浏览合同附件
        protected void BlFujianClick(object sender, BulletedListEventArgs e) {
            // The sender is the clicked list, and e.Index picks the file name from its items.
            BulletedList bull = (BulletedList)sender;
            if (bull != null) {
                // The id comes from the query string again, because this page keeps no contract id
                // in a control.
                CgC.DownFile(Request.QueryString["iouid"], bull.Items[e.Index].Text, Page);
            }
        }
        #endregion

        #region 显示审核轨迹
        /// <summary>
        /// Builds one sentence per trail record from the template labels. Finished and "转审" records
        /// show their note (only when not blank) and time, while pending records show only the
        /// waiting checker's name.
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
            // By default no item shows the end image or panel. A finished or forwarded decision on
            // the last item, found as lbCheckerCount minus 1, turns both on.
            image2.ImageUrl = "";
            plCheckOver.Visible = false;

            switch (lbcheckdecided.Text) {
                case "审核通过":
                    strcontent = lbcheckername.Text + "审核通过，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text)) {
                        strcontent = strcontent + "审核留言：" + lbchecknote.Text + " ";
                    }
                    strcontent = strcontent + "审核时间：" + lbchecktime.Text;
                    // Item 0 never gets a connector image. Later items get one image for finished
                    // or forwarded records and the other for pending ones.
                    if (e.Item.ItemIndex > 0) {
                        image1.ImageUrl = "/css/images/shixian.png";
                    }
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
    }
}
