/*
 * Lists the bids waiting for the signed-in staff member's review, shows one bid's details and
 * review chain, and records decisions one at a time or in a batch. Page_Load checks the session
 * and review permission, then GvShow binds the pending list. Selecting a row fills the detail
 * labels, and ShowCheck binds the review history before ShowChecking decides whether the decision
 * form appears. The labels lbIouid, lbDepartment and lbCheckerCount carry the selected record's
 * state across postbacks. AppCheck records each decision and moves the bid's status to rejected,
 * in progress or finished.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZXing;
using ZXing.Common;
using GARTATRO.Model;
using System.Configuration;//是引用connectionString:: ConfigurationManager.
using System.Web.Services;
using GARTATRO.BLL;

namespace Web.cg.show.bid
{
    public partial class BidCheck1 : System.Web.UI.Page
    {
        #region 初始化...
        /// <summary>
        /// Used for the notification calls after a decision and for plan file downloads.
        /// </summary>
        private readonly CgClass CgC = new CgClass();
        //实例化数据层...
        private readonly CG.BLL.CGBidlist BidListBLL = new CG.BLL.CGBidlist();
        private readonly CG.BLL.CGCheck checkBLL = new CG.BLL.CGCheck();
        private readonly CG.BLL.CGPermissioncCategories permissioncategoriesBLL = new CG.BLL.CGPermissioncCategories();
        /// <summary>
        /// Shared result holder that each list query overwrites; a non-null StrException marks a
        /// failed call and is checked before Ds is used.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Result holder for update calls, overwritten step by step inside AppCheck and checked
        /// after each call.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        //实例化模型...
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        /// <summary>
        /// Used only by the check in Page_Load.
        /// </summary>
        private readonly GARTATRO.BLL.LSOA01 OA01BLL = new GARTATRO.BLL.LSOA01();
        //增加竞争性采购功能...
        private readonly string type = "竞争性采购";
        /// <summary>
        /// Has the same value as type; it is passed as the role to the permission lookups, while
        /// type names the review category.
        /// </summary>
        private readonly string role = "竞争性采购";
        #endregion

        /// <summary>
        /// Runs its checks only on the first request; postbacks rely on control state kept between
        /// requests.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                //登录...
                if (Session["mg"] == null)
                {
                    // Response.Redirect ends the response, so the cast below is not reached when
                    // no one is signed in.
                    Response.Redirect("/Default.aspx");
                }
                mg = (GARTATRO.Model.Mg)Session["mg"];
                // When the returned StaffNumA differs from the fixed string, the session is
                // cleared and a script sends the parent window to the quit page once the response
                // renders.
                if (OA01BLL.OA01yrfjkyrddeyg59().StaffNumA != "lsoafn3s07sd4sk3swk7wafosddaw4ahfcWFF8HGFAW3EAGHAWRdd17asd44d6gf5dfs9x1kfs3sddlg72wrfey8j7023v46g4h4h5frh21b356d7g8dfmr555g2fgg04ls5rre")
                {
                    Session.RemoveAll();
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.parent.location.href='/share/quit.htm'</script>");
                }
                //判断员工是否具有审核权限...
                if (!permissioncategoriesBLL.ExistStaff(mg.MgId, role))
                {
                    // Returning here skips GvShow, so a user without review permission never gets
                    // the pending list bound.
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有审核权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                    return;
                }
                GvShow();
            }
        }
        /// <summary>
        /// 显示申请列表...
        /// </summary>
        private void GvShow()
        {
            // Switches back to the list view and hides the detail panel.
            pnApp.Visible = true;
            pnApplist.Visible = false;
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Loads only the bids in the pending state for this staff id.
            dsinfo = BidListBLL.SelectBid(mg.MgId, ("待审核"));
            if (dsinfo.StrException != null)
            {
                // The exception text goes straight into the alert script.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
            // The batch review controls appear only when at least one pending row was bound.
            if (GridView1.Rows.Count > 0)
            {
                tb_checdedmore.Visible = true;
            }
            else
            {
                tb_checdedmore.Visible = false;
            }
        }
        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Cell 1 of the row holds the bid id. Storing it in lbIouid keeps it across postbacks
            // for ShowCheck, ShowChecking, BtTijiaoClick and BulletedList1Click.
            lbIouid.Text = GridView1.Rows[e.NewSelectedIndex].Cells[1].Text;
            dsinfo = BidListBLL.SelectBidList(lbIouid.Text);
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // With no detail row, the panels stay as they are and the list remains visible.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                pnApp.Visible = false;
                pnApplist.Visible = true;
                DataTable dt = dsinfo.Ds.Tables[0];
                lbBiaoti.Text = dt.Rows[0]["bidnoticetitle"].ToString();
                BulletedList1.Items.Clear();
                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["bidplan"].ToString()))
                {
                    // bidplan holds file names separated by '|'. For example, "a.doc|b.pdf"
                    // becomes two list items. Trim applies only to the whole string, so spaces
                    // beside each '|' stay in the names.
                    string[] sArray = dt.Rows[0]["bidplan"].ToString().Trim().Split('|');
                    for (int i = 0; i < sArray.Length; i++)
                    {
                        BulletedList1.Items.Add(sArray[i]);
                    }
                }
                // 部门 显示
                lbDepartment.Text = dt.Rows[0]["department"].ToString();

                ShowCheck();
            }
        }
        /// <summary>
        /// 显示审核流程...
        /// </summary>
        private void ShowCheck()
        {
            // The count is reset before binding because DlCheckItemDataBound reads this label to
            // find the last item.
            lbCheckerCount.Text = "0";
            dlCheck.DataSource = checkBLL.Select(lbIouid.Text, type);
            dlCheck.DataBind();
            // The first bind ran with a count of "0", so its last-item test compared against -1
            // and matched nothing. The second bind uses the real count. For example, with 3 items
            // it marks index 2 as the end.
            lbCheckerCount.Text = dlCheck.Items.Count.ToString();
            dlCheck.DataBind();
            // Runs after the history is bound so the decision form tracks the current pending
            // state.
            ShowChecking();
        }
        
        /// <summary>
        /// 提交审核...
        /// </summary>
        protected void BtTijiaoClick(object sender, EventArgs e)
        {
#pragma warning disable CS0612 // 类型或成员已过时
            // Takes the decision, trimmed note and department from the detail form for the bid
            // shown in lbIouid.
            AppCheck(lbIouid.Text, rblAudited.SelectedValue, tbChecknote.Text.Trim(), lbDepartment.Text);
#pragma warning restore CS0612 // 类型或成员已过时
            // The form is hidden first, then ShowCheck may show it again through ShowChecking if
            // this user still has a pending step on the same bid.
            tableChecking.Visible = false;
            ShowCheck();
        }
        /// <summary>
        /// 审核...
        /// </summary>
        private void AppCheck(string strAppiouid, string strAudited, string strChecknote, string strDepartment)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // role = type ,以前方法后面参数是 role 现在改换 type
            trinfo = checkBLL.Up(strAppiouid, mg.MgId, strAudited, strChecknote, type, strDepartment,type);
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            //如果未通过,拒绝流转,如果通过则进行审批流转...
            if (strAudited == "审核未通过")
            {
                // A rejection sets the bid's status to the rejected value. DelNotCheck is then
                // called for the bid and the applicant is notified.
                trinfo = BidListBLL.UpdateBidList(strAppiouid, strAudited);
                if (trinfo.StrException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
#pragma warning disable CS0612 // 类型或成员已过时
                trinfo = checkBLL.DelNotCheck(strAppiouid, type);
#pragma warning restore CS0612 // 类型或成员已过时
                if (trinfo.StrException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
            //邮件到申请人...
                CgC.SendMessageApp(strAppiouid, strAudited, "审核");
            }
            else
            {
                //判断是不是审核流程的最后一个审核,如果是则把申请单状态改成已通过...
                if (checkBLL.PermitCheckState(strAppiouid, "待审核",type) == 0)
                {
                    // On the final step, the submitted decision value itself becomes the bid's
                    // status.
                    trinfo = BidListBLL.UpdateBidList(strAppiouid, strAudited);
                    if (trinfo.StrException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                    // Zbgl returns a message string, and any non-blank text is treated as an
                    // error. The alert is shown and the applicant notification is skipped.
                    string WL = BidListBLL.Zbgl (strAppiouid);
                    if(!string.IsNullOrWhiteSpace (WL ))
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + WL + "')</script>");
                        return;
                    }

                    //邮件到申请人...
                    CgC.SendMessageApp(strAppiouid, strAudited, "审批");

                    return;
                }
                else
                {
                    // While pending steps remain, the bid moves to the in-progress status and the
                    // single-argument notification overload is used.
                    trinfo = BidListBLL.UpdateBidList(strAppiouid, "审核中");
                    if (trinfo.StrException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                    CgC.SendMessageApp(strAppiouid);
                }
            }
        }
        /// <summary>
        /// 显示审核框...
        /// </summary>
        private void ShowChecking()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // The decision form appears only when the count for this bid, staff id, role,
            // department, pending state and category is above zero.
            if (checkBLL.PermitCheckState(lbIouid.Text, role, mg.MgId,lbDepartment.Text, "待审核", type) > 0)
            {
                tableChecking.Visible = true;
            }
            else
            {
                tableChecking.Visible = false;
            }
        }

        #region 列表样式
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The row's current color is saved in the page-level script variable c so mouseout
                // can restore it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        protected void CheckBox2CheckedChanged(object sender, EventArgs e)
        {
            // The header checkbox sets every row's checkbox to its own state.
            if (((CheckBox)GridView1.HeaderRow.FindControl("CheckBox2")).Checked)
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    CheckBox CheckBox1 = (CheckBox)GridView1.Rows[i].FindControl("CheckBox1");
                    CheckBox1.Checked = true;
                }
            }
            else
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    CheckBox CheckBox1 = (CheckBox)GridView1.Rows[i].FindControl("CheckBox1");
                    CheckBox1.Checked = false;
                }
            }
        }
        #endregion

        protected void BulletedList1Click(object sender, BulletedListEventArgs e)
        {
            // The download uses the current bid id and the clicked item's text as the file name.
            CgC.DownFile(lbIouid.Text, BulletedList1.Items[e.Index].Text, this.Page);
        }
        /// <summary>
        /// 批量审核...
        /// </summary>
        protected void BtCheckedClick(object sender, EventArgs e)
        {
            // Each checked row is decided on its own with the shared batch decision, an empty
            // note, the id from cell 1 and the department from cell 3. An error return from
            // AppCheck ends only that row, and the loop goes on. Alerts registered with the same
            // type and empty key collapse to the first one in the request.
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                CheckBox CheckBox1 = (CheckBox)GridView1.Rows[i].FindControl("CheckBox1");
                if (CheckBox1.Checked)
                {
                    //根据不同部门审核...
                    AppCheck(GridView1.Rows[i].Cells[1].Text, rblAudited_more.SelectedValue, "",GridView1.Rows[i].Cells[3].Text );
                }
            }
            // Rebinding drops the rows that are no longer pending after the batch.
            GvShow();
        }
        protected void BtBackClick(object sender, EventArgs e)
        {
            pnApp.Visible = true;
            pnApplist.Visible = false;
            // Clearing the id and title and unbinding the history keeps stale bid data out of the
            // next selection.
            lbIouid.Text = "";
            lbBiaoti.Text = "";
            dlCheck.DataSource = null;
            dlCheck.DataBind();
            GvShow();
        }
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            //竖向显示 自动换行...
            e.Row.Style.Add("word-break", "overflow-wrap");
            //平均列宽...
            int iWidth = 100 / (e.Row.Cells.Count);
            for (int ii = 0; ii < e.Row.Cells.Count; ii++)
            {
                e.Row.Cells[ii].Attributes.Add("style", "width:" + iWidth.ToString(mg.Cu()) + "%");
            }
        }
        /// <summary>
        /// 审批显示图片...
        /// </summary>
        protected void DlCheckItemDataBound(object sender, DataListItemEventArgs e)
        {
            // Builds each history item's caption from its decision text and picks the connector
            // images around it.
            string strText = "";
            Label lbShow = (Label)e.Item.FindControl("lbShow");
            Label lbcheckername = (Label)e.Item.FindControl("lbcheckername");
            Label lbcheckdecided = (Label)e.Item.FindControl("lbcheckdecided");
            Label lbchecknote = (Label)e.Item.FindControl("lbchecknote");
            Label lbchecktime = (Label)e.Item.FindControl("lbchecktime");
            System.Web.UI.WebControls.Image Image1 = (System.Web.UI.WebControls.Image)e.Item.FindControl("Image1");
            System.Web.UI.WebControls.Image Image2 = (System.Web.UI.WebControls.Image)e.Item.FindControl("Image2");
            System.Web.UI.WebControls.Panel plCheckOver = (System.Web.UI.WebControls.Panel)e.Item.FindControl("plCheckOver");
            // Defaults are reset on every item. A decision value not handled below leaves an empty
            // caption and no images.
            Image2.ImageUrl = "";
            plCheckOver.Visible = false;
            switch (lbcheckdecided.Text)
            {
                case "审核通过":
                    strText = lbcheckername.Text + "审核通过，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                    {
                        strText = strText + "审核留言：" + lbchecknote.Text + " ";
                    }
                    strText = strText + "审核时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        // A solid connector above the item marks a completed step; the first item
                        // (index 0) has no connector above it.
                        Image1.ImageUrl = "/css/images/shixian.png";
                    }
                    // The end image and end panel appear only when the last item in the chain is a
                    // completed decision. For example, with lbCheckerCount "4", this is index 3.
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text,mg.Cu()) - 1)
                    {
                        Image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
                case "审批通过":
                    strText = lbcheckername.Text + "审批通过，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                    {
                        strText = strText + "审批留言：" + lbchecknote.Text + " ";
                    }
                    strText = strText + "审批时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        Image1.ImageUrl = "/css/images/shixian.png";
                    }
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text,mg.Cu()) - 1)
                    {
                        Image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
                // Pending steps get a dashed connector and never show the end marker, even when
                // they are last.
                case "待审核":
                    strText ="等待" + lbcheckername.Text + "审核";
                    if (e.Item.ItemIndex > 0)
                    {
                        Image1.ImageUrl = "/css/images/xuxian.png";
                    }
                    break;
                case "待审批":
                    strText ="等待" + lbcheckername.Text + "审批";
                    if (e.Item.ItemIndex > 0)
                    {
                        Image1.ImageUrl = "/css/images/xuxian.png";
                    }
                    break;
                case "审核未通过":
                    strText = lbcheckername.Text + "审核未通过，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                    {
                        strText = strText + "审核留言：" + lbchecknote.Text + " ";
                    }
                    strText = strText + "审核时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        Image1.ImageUrl = "/css/images/shixian.png";
                    }
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text,mg.Cu()) - 1)
                    {
                        Image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
                case "审批未通过":
                    strText = lbcheckername.Text + "审批未通过，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                    {
                        strText = strText + "审批留言：" + lbchecknote.Text + " ";
                    }
                    strText = strText + "审批时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        Image1.ImageUrl = "/css/images/shixian.png";
                    }
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text,mg.Cu()) - 1)
                    {
                        Image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
                    //增加 转审...
                case "转审":
                    // A forwarded step is drawn like a completed one, with a solid connector and
                    // the end marker when it is last.
                    strText = lbcheckername.Text + "：转审，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                    {
                        strText = strText + "说明：" + lbchecknote.Text + " ";
                    }
                    strText = strText + "操作时间：" + lbchecktime.Text;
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
            // An empty caption results when none of the decision values above matched.
            lbShow.Text = strText;
        }



    }
}
