/*
 * Lets a staff member with the competitive-procurement management role list the bids waiting for
 * approval (待审批), open one to see its details, attachments and check trail, and submit an approval
 * decision. Page_Load checks the session user and the role, sets a link's visibility through
 * ShowCheckAll and binds the list in GvShow. Selecting a row stores the bid id and department in
 * labels that later postbacks read back. BtTijiaoClick passes the decision to AppCheck only when
 * GetChecker returns the current user for the 待审批 step, then redraws the trail with ShowCheck,
 * whose ShowChecking call decides whether the decision form is shown.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.m.cg.bid
{
    public partial class BidCheck2 : Page
    {
        private readonly CgClass cgClass = new CgClass();
        /// <summary>
        /// Read on first load only, to decide whether HyperLink1 is shown.
        /// </summary>
        private readonly CG.BLL.CGSystem CgSystemBLL = new CG.BLL.CGSystem();
        private readonly CG.BLL.CGBidlist BidListBLL = new CG.BLL.CGBidlist();
        private readonly CG.BLL.CGCheck checkBLL = new CG.BLL.CGCheck();
        private readonly CG.BLL.CGPermissioncCategories permissioncategoriesBLL = new CG.BLL.CGPermissioncCategories();
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();

        private readonly LsClass LsC = new LsClass();

        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();

        private readonly string type = "竞争性采购";
        /// <summary>
        /// Approver permission category; the type above matches the review page, but this role
        /// differs, so ExistStaff and PermitCheckState test a separate permission.
        /// </summary>
        private readonly string role = "竞争性采购管理";

        protected void Page_Load(object sender, EventArgs e)
        {
            // Only on the first request; postbacks keep the list and labels through view state.
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    // Redirect ends the response, so the cast below is not reached without a
                    // session user.
                    Response.Redirect("/m/Default.aspx");
                }
                mg = (GARTATRO.Model.Mg)Session["mg"];
                if (!permissioncategoriesBLL.ExistStaff(mg.MgId, role))
                {
                    // The return keeps both the link setting and the list from being applied for a
                    // user without the role.
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有审批权限。');window.location.href='/m/cg/application/Application.aspx'</script>");
                    return;
                }
                // Runs before GvShow, so the link state is set even when the pending list turns
                // out empty.
                ShowCheckAll();
                GvShow();
            }
        }

        private void GvShow()
        {
            dlShow.Visible = true;
            plList.Visible = false;

            if (Session["mg"] == null)
            {
                Response.Redirect("/m/Default.aspx");
            }

            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Loads this user's bids whose status is 待审批.
            dsinfo = BidListBLL.SelectBid(mg.MgId, "待审批");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            dlShow.DataSource = dsinfo.Ds;
            dlShow.DataBind();
            // An empty result binds no rows and only adds a notice.
            if (dlShow.Items.Count == 0)
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('暂时没有需要审批的采购申请。')</script>");
                return;
            }
        }

        /// <summary>
        /// HyperLink1 is visible only when GetShareCheck returns exactly "是"; any other value,
        /// including null, hides it.
        /// </summary>
        private void ShowCheckAll()
        {
            if (string.Equals(CgSystemBLL.GetShareCheck(), "是", StringComparison.Ordinal))
            {
                HyperLink1.Visible = true;
                return;
            }
            HyperLink1.Visible = false;
        }

        protected void DlShowItemCommand(object source, DataListCommandEventArgs e)
        {
            // Copies the row's bid id into the page-level label, so the submit, trail and download
            // handlers know which bid is open.
            lbAppiouid.Text = ((Label)e.Item.FindControl("lbAppiouid")).Text;
            dsinfo = BidListBLL.SelectBidList(lbAppiouid.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                dlShow.Visible = false;
                plList.Visible = true;
                var tb = dsinfo.Ds.Tables[0];
                lbTitle.Text = tb.Rows[0]["bidnoticetitle"].ToString();
                lbDepartment.Text = tb.Rows[0]["department"].ToString();
                // Cleared because bullet items persist in view state across selections.
                BulletedList1.Items.Clear();
                if (!string.IsNullOrWhiteSpace(tb.Rows[0]["bidplan"].ToString()))
                {
                    // Attachment names are '|'-separated; "a.doc|b.xls" gives two items.
                    var strs = tb.Rows[0]["bidplan"].ToString().Trim().Split('|');

                    for (int i = 0; i < strs.Length; i++)
                    {
                        BulletedList1.Items.Add(strs[i]);
                    }
                }

                ShowCheck();
            }
        }

        /// <summary>
        /// The decision is applied only when GetChecker, asked about this bid's 待审批 step, returns
        /// the current user's id as an exact ordinal match; otherwise the click only redraws the
        /// trail, and ShowChecking decides the form's visibility.
        /// </summary>
        protected void BtTijiaoClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/Default.aspx");
            }

            mg = (GARTATRO.Model.Mg)Session["mg"];
            if (string.Equals(checkBLL.GetChecker(lbAppiouid.Text, type, "待审批"), mg.MgId, StringComparison.Ordinal))
            {
                AppCheck(lbAppiouid.Text, rblAudited.SelectedValue, tbChecknote.Text.Trim());
            }

            ShowCheck();
        }

        /// <summary>
        /// The second DataBind lets DlCheckItemDataBound compare each row index with the count just
        /// written to lbCheckerCount; during the first bind the label still holds its previous
        /// value.
        /// </summary>
        private void ShowCheck()
        {
            dlCheck.DataSource = checkBLL.Select(lbAppiouid.Text, type);
            dlCheck.DataBind();
            lbCheckerCount.Text = dlCheck.Items.Count.ToString();
            dlCheck.DataBind();
            ShowChecking();
        }

        /// <summary>
        /// Stores the approval in one UpdateCheck1 call with the bid id, user id, selected decision
        /// and trimmed note. This page makes no SendMessageApp call, and an error only raises an
        /// alert.
        /// </summary>
        private void AppCheck(string strAppiouid, string strAudited, string strChecknote)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/Default.aspx");
            }

            mg = (GARTATRO.Model.Mg)Session["mg"];
            trinfo = BidListBLL.UpdateCheck1(strAppiouid, mg.MgId, strAudited, strChecknote);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
            }
        }

        /// <summary>
        /// The folder comes from the bid id held in lbAppiouid, and the file name is the clicked
        /// bullet's text.
        /// </summary>
        protected void BulletedList1Click(object sender, BulletedListEventArgs e)
        {
            LsC.DownFile(cgClass.GetCgPath(lbAppiouid.Text), BulletedList1.Items[e.Index].Text, Page);
        }

        /// <summary>
        /// Clears the selected bid's labels and note, empties the trail and rebinds the pending
        /// list.
        /// </summary>
        protected void BtBackClick(object sender, EventArgs e)
        {
            dlShow.Visible = true;
            plList.Visible = false;

            lbAppiouid.Text = "";
            lbTitle.Text = "";
            tbChecknote.Text = "";
            dlCheck.DataSource = null;
            dlCheck.DataBind();

            GvShow();
        }

        /// <summary>
        /// The decision form is shown only when PermitCheckState returns a positive value for this
        /// bid, role, user, department and the 待审批 status.
        /// </summary>
        private void ShowChecking()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/Default.aspx");
            }

            mg = (GARTATRO.Model.Mg)Session["mg"];
            var b1 = checkBLL.PermitCheckState(lbAppiouid.Text, role, mg.MgId, lbDepartment.Text, "待审批", type);
            if (b1 > 0)
            {
                tableChecking.Visible = true;
            }
            else
            {
                tableChecking.Visible = false;
            }
        }

        /// <summary>
        /// Follows the same rules as the review page: one status sentence per record, a connector
        /// image on every row after the first, and the end image and plCheckOver only on a finished
        /// last row.
        /// </summary>
        protected void DlCheckItemDataBound(object sender, DataListItemEventArgs e)
        {
            string strcheckerstatus = "";
            var lbShow = (Label)e.Item.FindControl("lbShow");
            var strcheckername = ((Label)e.Item.FindControl("lbcheckername")).Text;
            var strcheckdecided = ((Label)e.Item.FindControl("lbcheckdecided")).Text;
            var strchecknote = ((Label)e.Item.FindControl("lbchecknote")).Text;
            var strchecktime = ((Label)e.Item.FindControl("lbchecktime")).Text;

            var imageSx = (Image)e.Item.FindControl("Image1");
            var imageZz = (Image)e.Item.FindControl("Image2");
            var plCheckOver = (Panel)e.Item.FindControl("plCheckOver");

            // Reset, so only a finished last row sets the end marker.
            imageZz.ImageUrl = "";
            plCheckOver.Visible = false;

            switch (strcheckdecided)
            {
                case "审核通过":
                    strcheckerstatus = strcheckername + "审核通过，";
                    if (!string.IsNullOrWhiteSpace(strchecknote))
                    {
                        strcheckerstatus = strcheckerstatus + "审核留言：" + strchecknote + " ";
                    }
                    strcheckerstatus = strcheckerstatus + "审核时间：" + strchecktime;
                    // Row 0 has nothing above it to connect to.
                    if (e.Item.ItemIndex > 0)
                    {
                        imageSx.ImageUrl = "/css/images/shixian.png";
                    }

                    // Example: when lbCheckerCount is "2", only the row at index 1 can show the
                    // end marker.
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        imageZz.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }

                    break;

                case "审批通过":
                    strcheckerstatus = strcheckername + "审批通过，";
                    if (!string.IsNullOrWhiteSpace(strchecknote))
                    {
                        strcheckerstatus = strcheckerstatus + "审批留言：" + strchecknote + " ";
                    }
                    strcheckerstatus = strcheckerstatus + "审批时间：" + strchecktime;
                    if (e.Item.ItemIndex > 0)
                    {
                        imageSx.ImageUrl = "/css/images/shixian.png";
                    }

                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        imageZz.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }

                    break;

                // Pending rows get the other connector image and never the end marker.
                case "待审核":
                    strcheckerstatus = "等待" + strcheckername + "审核";
                    if (e.Item.ItemIndex > 0)
                    {
                        imageSx.ImageUrl = "/css/images/xuxian.png";
                    }

                    break;

                case "待审批":
                    strcheckerstatus = "等待" + strcheckername + "审批";
                    if (e.Item.ItemIndex > 0)
                    {
                        imageSx.ImageUrl = "/css/images/xuxian.png";
                    }

                    break;

                case "审核未通过":
                    strcheckerstatus = strcheckername + "审核未通过，";
                    if (!string.IsNullOrWhiteSpace(strchecknote))
                    {
                        strcheckerstatus = strcheckerstatus + "审核留言：" + strchecknote + " ";
                    }
                    strcheckerstatus = strcheckerstatus + "审核时间：" + strchecktime;
                    if (e.Item.ItemIndex > 0)
                    {
                        imageSx.ImageUrl = "/css/images/shixian.png";
                    }

                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        imageZz.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }

                    break;

                case "审批未通过":
                    strcheckerstatus = strcheckername + "审批未通过，";
                    if (!string.IsNullOrWhiteSpace(strchecknote))
                    {
                        strcheckerstatus = strcheckerstatus + "审批留言：" + strchecknote + " ";
                    }
                    strcheckerstatus = strcheckerstatus + "审批时间：" + strchecktime;
                    if (e.Item.ItemIndex > 0)
                    {
                        imageSx.ImageUrl = "/css/images/shixian.png";
                    }

                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        imageZz.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }

                    break;

                // A transfer row counts as finished for both the connector and the end marker.
                case "转审":
                    strcheckerstatus = strcheckername + "：转审，";
                    if (!string.IsNullOrWhiteSpace(strchecknote))
                    {
                        strcheckerstatus = strcheckerstatus + "说明：" + strchecknote + " ";
                    }
                    strcheckerstatus = strcheckerstatus + "操作时间：" + strchecktime;
                    if (e.Item.ItemIndex > 0)
                    {
                        imageSx.ImageUrl = "/css/images/shixian.png";
                    }

                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        imageZz.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }

                    break;
            }

            // Decision text that matches no case leaves the line empty.
            lbShow.Text = strcheckerstatus;
        }
    }
}
