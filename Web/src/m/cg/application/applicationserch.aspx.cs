/*
 * Mobile page that lists the signed-in user's purchase applications and shows one in detail. The
 * list (dlShow) and the detail panel (plList) take turns being visible. dlShow_ItemCommand stores
 * the chosen application id in the lbAppiouid label, and the later postback handlers for download,
 * edit and delete read that label as their key. The detail view fills the header labels, the
 * attachment list and the item list with its summed budget. It then shows either edit and delete
 * buttons or the review trail, depending on the state. The trail rendering in
 * dlCheck_ItemDataBound relies on lbCheckerCount being set before dlCheck is bound.
 */
using CG.BLL;
using GARTATRO.Model;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.m.cg.application
{
    /// <summary>
    /// 采购申请查询
    /// </summary>
    public partial class applicationserch : System.Web.UI.Page
    {
        private cg_class cgClass = new cg_class();
        private CG_Check checkBLL = new CG_Check();
        private CG_Application applicationBLL = new CG_Application();
        /// <summary>
        /// Reused by every query on the page, so it always holds the result of the most recent
        /// call.
        /// </summary>
        datasetinfo dsinfo = new datasetinfo();
        transitinfo trinfo = new transitinfo();
        lspublic lspub = new lspublic();
        /// <summary>
        /// A fresh instance is built for each request, so handlers must reload it from
        /// Session["mg"] before using mgid.
        /// </summary>
        mg mg = new mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs only on the first request; on postbacks the bound lists and labels come back
            // from view state.
            if (!this.Page.IsPostBack)
            { 
                if (Session["mg"] == null) { Response.Redirect("/m/default.aspx"); }
                mg = (mg)Session["mg"];
                gvshow();
            }
        }
        //显示
        private void gvshow()
        {
            // gvshow is also called from postback handlers where Page_Load skipped the session
            // read, so it loads the user again here.
            if (Session["mg"] == null) { Response.Redirect("/m/default.aspx"); }
            mg = (mg)Session["mg"];
            dsinfo = applicationBLL.selectapplicationMonth(mg.mgid);
            if (dsinfo.strException != null)
            {
                // Returning here leaves the list and panel visibility as it was before the call.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return;
            }
            dlShow.DataSource = dsinfo.ds;
            dlShow.DataBind();
            dlShow.Visible = true;
            plList.Visible = false;
        }
        //显示详情
        protected void dlShow_ItemCommand(object source, DataListCommandEventArgs e)
        {
            // Visibility switches before the query runs, so an error alert is shown over the
            // detail panel with its attachment list already cleared.
            dlShow.Visible = false;
            plList.Visible = true;
            BulletedList1.Items.Clear();
            Label le = (Label)e.Item.FindControl("lbAppiouid");
            // This label's text survives postbacks and is the application id used by download,
            // edit, delete and the list queries below.
            lbAppiouid.Text = le.Text;
            //查询申请表
            dsinfo = applicationBLL.selectapplication_appiouid(lbAppiouid.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return;
            }
            // When no row matches, only the visibility change and the cleared attachment list take
            // effect.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                System.Data.DataTable dt = dsinfo.ds.Tables[0];
                lbStaffid.Text = dt.Rows[0]["staffid"].ToString();
                lbStaff.Text = dt.Rows[0]["staff"].ToString();
                lbApplicationdate.Text = dt.Rows[0]["applicationdate"].ToString();
                lbState.Text = dt.Rows[0]["state"].ToString();
                lbTitle.Text = dt.Rows[0]["title"].ToString();
                //附件
                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["attachment"].ToString()))
                {
                    lbFujian.Visible = true;
                    // The attachment field holds file names separated by '|'. For example,
                    // "a.doc|b.pdf" gives two entries, and a trailing '|' would add an empty one.
                    string[] fuj = dt.Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < fuj.Length; i++)
                    {
                        BulletedList1.Items.Add(fuj[i]);
                    }
                }
                else { lbFujian.Visible = false; }
                //查询申请采购物品清单
                showAppList();
                // Only applications in the "编辑" state get edit and delete buttons; every other
                // state shows the review trail instead.
                if (lbState.Text == "编辑")
                {
                    btDel.Visible = true;
                    btEdit.Visible = true;
                    lbCheckTitle.Visible = false;
                }
                else
                {
                    //查询审核情况
                    dsinfo = checkBLL.selectCheck(lbAppiouid.Text, "申请");
                    if (dsinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return;
                    }
                    lbCheckTitle.Visible = true;
                    btDel.Visible = false;
                    btEdit.Visible = false;
                    // This must be set before DataBind, because dlCheck_ItemDataBound compares
                    // each item index with this count to find the last entry.
                    this.lbCheckerCount.Text = dsinfo.ds.Tables[0].Rows.Count.ToString();
                    this.dlCheck.DataSource = dsinfo.ds;
                    this.dlCheck.DataBind();
                }
            }
        }
        protected void BulletedList1_Click(object sender, System.Web.UI.WebControls.BulletedListEventArgs e)
        {
            // e.Index is the clicked item's position in Items. Its text is the file name, looked
            // up in the folder derived from the application id.
            lspub.DownFile(cgClass.GetCgPath(lbAppiouid.Text), BulletedList1.Items[e.Index].Text, this.Page);
        }
        //返回主页
        protected void btBack_Click(object sender, EventArgs e)
        {
            // Restores the list view and clears the detail labels. Binding null to dlCheck and
            // dlList empties them, so no stale rows remain in view state.
            dlShow.Visible = true;
            plList.Visible = false;
            lbAppiouid.Text = "";
            lbStaffid.Text = "";
            lbBudget.Text = "";
            lbApplicationdate.Text = "";
            lbTitle.Text = "";
            gvshow();
            this.dlCheck.DataSource = null;
            this.dlCheck.DataBind();
            this.dlList.DataSource = null;
            this.dlList.DataBind();
        }
        //编辑申请
        protected void btEdit_Click(object sender, EventArgs e)
        {
            // Passes the current application id to the edit page as iouid.
            Response.Redirect("application.aspx?iouid=" + lbAppiouid.Text);
        }
        //删除申请
        protected void btDel_Click(object sender, EventArgs e)
        {
            // After a successful delete, gvshow reloads the list and switches back to it.
            trinfo = applicationBLL.delapplication(lbAppiouid.Text);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); return;
            }
            gvshow();
        }
        //显示申请采购物品清单
        private void showAppList()
        {
            // Budget is the sum of every item's "total" column. For example, rows of 120.5 and 80
            // give lbBudget "200.5", and an empty list gives "0".
            double ys = 0;
            //查询申请采购物品清单
            dsinfo = applicationBLL.selectApplist(lbAppiouid.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return;
            }
            for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
            {
                ys += Convert.ToDouble(dsinfo.ds.Tables[0].Rows[i]["total"].ToString());
            }
            lbBudget.Text = ys.ToString();
            this.dlList.DataSource = dsinfo.ds;
            this.dlList.DataBind();
        }
        //年下拉
        protected void ddlYears_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Re-runs the list query; gvshow takes only the user id, so the selected year is not
            // passed on.
            gvshow();
        }
        //审核信息显示
        protected void dlCheck_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            // Builds one line of the review trail from the item's decision text. Items after the
            // first get a connector image above them: a solid line for finished decisions and a
            // dashed line for pending ones. A finished decision on the last item also gets the
            // closing image and the plCheckOver panel.
            string sztext = string.Empty;
            Label lbShow = (Label)e.Item.FindControl("lbShow");
            Label lbName = (Label)e.Item.FindControl("lbcheckername");
            Label lbcheckdecided = (Label)e.Item.FindControl("lbcheckdecided");
            Label lbchecknote = (Label)e.Item.FindControl("lbchecknote");
            Label lbchecktime = (Label)e.Item.FindControl("lbchecktime");
            Image img1 = (Image)e.Item.FindControl("Image1");
            Image img2 = (Image)e.Item.FindControl("Image2");
            Panel pl = (Panel)e.Item.FindControl("plCheckOver");
            // Reset first so only the matching case sets the closing image and panel; a decision
            // text matching no case leaves lbShow empty.
            img2.ImageUrl = "";
            pl.Visible = false;
            switch (lbcheckdecided.Text)
            {
                case "审核通过":
                    sztext = lbName.Text + "审核通过，";
                    //判断留言
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text)) { sztext += "审核留言：" + lbchecknote.Text + " "; }
                    sztext += "审核时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        img1.ImageUrl = "/css/images/shixian.png";
                    }
                    // Example: with lbCheckerCount "3", the item at index 2 is the last one (2 ==
                    // 3 - 1) and shows the closing marker.
                    if (e.Item.ItemIndex == Convert.ToInt16(this.lbCheckerCount.Text) - 1) { img2.ImageUrl = "/css/images/shixian.png"; pl.Visible = true; }
                    break;
                case "审批通过": sztext = lbName.Text + "审批通过，"; //判断留言
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text)) { sztext += "审批留言：" + lbchecknote.Text + " "; }
                    sztext += "审批时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        img1.ImageUrl = "/css/images/shixian.png";
                    }
                    if (e.Item.ItemIndex == Convert.ToInt16(this.lbCheckerCount.Text) - 1) { img2.ImageUrl = "/css/images/shixian.png"; pl.Visible = true; }
                    break;
                case "待审核":
                    sztext = "等待" + lbName.Text + "审核";
                    // Pending entries never show the closing marker, even when they are last.
                    if (e.Item.ItemIndex > 0) { img1.ImageUrl = "/css/images/xuxian.png"; }
                    break;
                case "待审批":
                    sztext = "等待" + lbName.Text + "审批";
                    if (e.Item.ItemIndex > 0) { img1.ImageUrl = "/css/images/xuxian.png"; }
                    break;
                case "审核未通过": sztext = lbName.Text + "审核未通过，"; //判断留言
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text)) { sztext += "审核留言：" + lbchecknote.Text + " "; }
                    sztext += "审核时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0) { img1.ImageUrl = "/css/images/shixian.png"; }
                    if (e.Item.ItemIndex == Convert.ToInt16(this.lbCheckerCount.Text) - 1) { img2.ImageUrl = "/css/images/shixian.png"; pl.Visible = true; }
                    break;
                case "审批未通过": sztext = lbName.Text + "审批未通过，"; //判断留言
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text)) { sztext += "审批留言：" + lbchecknote.Text + " "; }
                    sztext += "审批时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0) { img1.ImageUrl = "/css/images/shixian.png"; }
                    if (e.Item.ItemIndex == Convert.ToInt16(this.lbCheckerCount.Text) - 1) { img2.ImageUrl = "/css/images/shixian.png"; pl.Visible = true; }
                    break;
                case "转审":
                    // A transfer uses "说明" and "操作时间" as labels instead of the review or approval
                    // wording.
                    sztext = lbName.Text + "：转审，"; //判断留言
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text)) { sztext += "说明：" + lbchecknote.Text + " "; }
                    sztext += "操作时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0) { img1.ImageUrl = "/css/images/shixian.png"; }
                    if (e.Item.ItemIndex == Convert.ToInt16(this.lbCheckerCount.Text) - 1) { img2.ImageUrl = "/css/images/shixian.png"; pl.Visible = true; }
                    break;
            }
            lbShow.Text = sztext;
        }
        protected void imgBHome_Click(object sender, ImageClickEventArgs e)
        {
            Response.Redirect("/m/main.aspx");
        }
        protected void imgBExit_Click(object sender, ImageClickEventArgs e)
        {
            // Clears every session value, not only the user, before going back to the login page.
            Session.RemoveAll();
            Response.Redirect("/m/default.aspx");
        }
    }
}
